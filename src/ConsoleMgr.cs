/*
 * Runs an in-game debug console that formats messages with color tags and type prefixes and
 * buffers them in a FastLabelData even while no console UI exists. It registers built-in commands
 * in CmdTable and dispatches each typed line to every handler listed under its lowercased first
 * word. The UI prefab is loaded asynchronously by Show(true), either from code or from a sharp
 * change in device acceleration. On load it is given the same textdata buffer, so earlier lines
 * appear. Its OnUIClosed event clears the console reference and beShow, which lets the UI be
 * loaded again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LuaInterface;
using System.Text;

/// <summary>
/// Log, LogWarning and LogError here are the calls Logger makes through its ICmd cmd field.
/// </summary>
public class ConsoleMgr : ICmd
{
    /// <summary>
    /// Once the history count passes this, the oldest half (50 entries) is dropped in one step.
    /// </summary>
    public const int maxHistoryNum = 100;
    List<string> history = new List<string>();
    /// <summary>
    /// Cursor into history; AddHistory moves it to the newest entry and OnUIClosed moves it back to
    /// the entry equal to current.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Most recent command added; it is restored into the input field when the UI reloads.
    /// </summary>
    private string current;
    /// <summary>
    /// Holds formatted lines independently of the UI, so messages logged while the console is
    /// closed are still shown when it opens; after Destroy sets it to null, LogMessage stops
    /// buffering.
    /// </summary>
    private  FastLabelData textdata = null;
    /// <summary>
    /// Set by the constructor and cleared by Destroy; the most recently constructed console wins.
    /// </summary>
    public static ConsoleMgr Instance
    {
        get;
        private set;
    }      
    /// <summary>
    /// Bracketed hex color tags indexed by the MessageTypes value after clamping to 0..5;
    /// FormatText closes each one with "[-]".
    /// </summary>
    private string[] colors = new string[]
     {
        "[FFFFFF]",
        "[FF0000]",
        "[FFF30c]",
        "[00FF00]",
        "[00FF00]",
        "[00FF00]",
     };
    /// <summary>
    /// textdata must exist before the banner LogMessage calls, because LogMessage skips buffering
    /// when it is null.
    /// </summary>
    public ConsoleMgr()
    {
        Instance = this;
        textdata = new FastLabelData(2000);
        LogMessage(" Debug Console", MessageTypes.System);
        LogMessage(" Type '/?' for available commands.", MessageTypes.System);
        // In non-debug builds beShow starts true, and Show(true) does nothing while beShow is
        // true.
        if (!UnityEngine.Debug.isDebugBuild)
        {
            beShow = true;
        }
        LogMessage(" ", MessageTypes.Normal);       
        
        InitCmd();
        // beUseLog is still false from its initializer here, so this sets Debugger.useLog to
        // false.
        Debugger.useLog = beUseLog;
        Debugger.Log("Console start");
    }
    /// <summary>
    /// Help is registered under both "/?" and "list"; the handler receives the whole token array,
    /// so "list tex" reaches Help's tex branch.
    /// </summary>
    private void InitCmd()
    {
        CmdTable.RegisterCommand("close", Close);
        CmdTable.RegisterCommand("clear", Clear);
        CmdTable.RegisterCommand("sys", ShowSysInfo);
        CmdTable.RegisterCommand("ShowDev", ShowDeviceInfo);
        CmdTable.RegisterCommand("set", SetVar);
        CmdTable.RegisterCommand("/?", Help);
        CmdTable.RegisterCommand("list", Help);
        CmdTable.RegisterCommand("memory", LogMem);
        CmdTable.RegisterCommand("ShowLevel", ShowLevel);
        CmdTable.RegisterCommand("GC", UnLoadAsset);           
        CmdTable.RegisterCommand("quit", Quit);
        CmdTable.RegisterCommand("showdebug", ShowDebugUI);
    }
    private void Quit(params string[] args)
    {
        Application.Quit();
    }
    private void ShowLevel(params string[] args)
    {
        Debugger.Log("Current level {0} count is {1}", UnGfx.loadedLevelName, UnGfx.loadedLevel);
    }
    /// <summary>
    /// Only the newest entry is checked for duplicates, so typing "sys" twice stores it once but
    /// "sys, clear, sys" stores three; a skipped duplicate leaves index and current unchanged.
    /// </summary>
    void AddHistory(string item)
    {
        if (history.Count > 0 && string.Compare(history[history.Count - 1], item) == 0)
        {
            return;
        }
        history.Add(item);
        // With a cap of 100, the 101st add removes entries 0..49 and leaves 51.
        if (history.Count > maxHistoryNum)
            history.RemoveRange(0, maxHistoryNum / 2);
        index = history.Count - 1;
        current = item;
    }
    /// <summary>
    /// Up steps toward older entries and down toward newer ones, clamped to the list bounds; with 3
    /// entries and index 0, another up stays at 0.
    /// </summary>
    void Fetch(bool up)
    {
        index += up ? -1 : 1;
        index = Mathf.Clamp(index, 0, history.Count - 1);
        if(console != null)
            console.input.value = history[index];
    }
    /// <summary>
    /// The clamp keeps any enum value inside the six-entry table: values above 5 use the last tag
    /// and negative values use the first.
    /// </summary>
    public string GetDisplayColor(MessageTypes type)
    {
        int t = Mathf.Clamp((int)type, 0, 5);
        return colors[t];
    }
    /// <summary>
    /// The line is buffered before the UI is told to redraw, so ShowText always sees it; only
    /// Command and Output messages pass true to ShowText.
    /// </summary>
    public void LogMessage(string text, MessageTypes type = MessageTypes.Normal)
    {
        string display = GetDisplayColor(type);        

        string final = FormatText(text, type, display);
       
        if (textdata != null)
        {           
            textdata.PushText(final);
        }     
        if (console != null)
        {
            bool autoBottom = type == MessageTypes.Command || type == MessageTypes.Output;
            console.ShowText(autoBottom);
        }             
    }
    /// <summary>
    /// Normal text gets neither a color tag nor a prefix, so the color argument is ignored for it;
    /// every other type is wrapped in color…"[-]". The builder comes from StringBuilderCache and
    /// must be returned through GetStringAndRelease.
    /// </summary>
    public static string FormatText(string text, MessageTypes type, string color )
    {
        StringBuilder sb = StringBuilderCache.Acquire();
        if (type != MessageTypes.Normal)
        {
            sb.Append(color);
        }
        switch (type)
        {
            case MessageTypes.Command:
                sb.Append(">>> ");
                sb.Append(text);
                break;
            case MessageTypes.Output:
                // Newlines are trimmed only at the ends, so "a\nb\n" becomes two lines, "= a" and
                // "= b"; Split always yields at least one element, so vs[vs.Length - 1] exists
                // even for an empty string.
                string[] vs = text.Trim('\n').Split('\n');
                for (int i = 0; i < vs.Length - 1; i++)
                {
                    sb.AppendLine("= " + vs[i]);
                }
                // The last line is appended without a line break, so the message does not end with
                // a blank line.
                sb.Append("= " + vs[vs.Length - 1]);
                break;
            case MessageTypes.System:
                sb.Append("# ");                
                sb.Append(text);
                break;
            case MessageTypes.Warning:
                sb.Append("* ");                
                sb.Append(text);
                break;
            case MessageTypes.Error:
                sb.Append("** ");                
                sb.Append(text);
                break;
            default:
                sb.Append(text);
                break;
        } 
        if (type != MessageTypes.Normal)
        {
            sb.Append("[-]");
        }               
        return StringBuilderCache.GetStringAndRelease(sb);
    }
    public void Log(string msg)
    {
        LogMessage(msg, MessageTypes.Normal);
    }
    public void Log(string msg, MessageTypes type)
    {
        LogMessage(msg, type);
    }
    public void LogWarning(string msg)
    {
        Log(msg, MessageTypes.Warning);
    } 
    /// <summary>
    /// Logs as Output, not Command, so command results get the "= " prefix on every line.
    /// </summary>
    public void LogCmd(string str)
    {
        Log(str, MessageTypes.Output);
    }
    public void LogError(string str)
    {
        Log(str, MessageTypes.Error);
    }
    /// <summary>
    /// Does nothing while the UI is not loaded, and the textdata buffer is not touched here.
    /// </summary>
    public void ClearLog()
    {
        if (console != null)
        {
            console.Clear();           
        }      
    }    

    /// <summary>
    /// Clearing console makes LogMessage, ClearLog and CheckSensor treat the UI as absent.
    /// FindIndex returns the first match for current, or -1 if it has been trimmed out of history.
    /// Resetting beShow allows Show(true) to load the UI again.
    /// </summary>
    void OnUIClosed()
    {
        console = null;       
        index = history.FindIndex(p => p == current);
        beShow = false;        
    }
    /// <summary>
    /// Clearing textdata first means nothing logged during or after teardown is buffered.
    /// </summary>
    public void Destroy()
    {        
        textdata = null;
        if (console != null)
        {
            console.Close();           
        }
        Instance = null;
        Debugger.Log("Console destroy");
    }    

    /// <summary>
    /// Bound to "GC". With exactly one argument ("GC name") it force-unloads textures matching
    /// name; otherwise it unloads unused assets and runs a collection. The reported figure is the
    /// managed heap before minus after, so 50 MB before and 30 MB after logs 20, and a growing heap
    /// gives a negative value.
    /// </summary>
    void UnLoadAsset(params string[] args)
    {
        long before = System.GC.GetTotalMemory(false);
        float numA = before / ( 1024f * 1024 );
        Debugger.Log("GC begin total heap memory : {0} mb", numA);

        if (args.Length == 2)
        {
            TexturesForcedUnloading(args[1]);
        }
        else
        {            
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        before -= System.GC.GetTotalMemory(false);
        numA = before / (1024f * 1024);
        Debugger.Log("GC over collect: {0} mb", numA);
    }
    /// <summary>
    /// Matching uses string.Contains, which is case-sensitive and substring-based, so "ui" matches
    /// "ui_bg" but not "UI_bg". The first pass unloads material main textures, and the second pass
    /// unloads any loaded Texture2D whose name matches.
    /// </summary>
    public static void TexturesForcedUnloading(string textureName)
    {
        Material[] allMats = Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];
        if (allMats != null)
        {
            for (int i = 0; i < allMats.Length; i++)
            {
                Material m = allMats[i];
                if (m != null)
                {
                    // mainTexture is read only on materials that report a _MainTex property.
                    if (m.HasProperty("_MainTex") && m.mainTexture != null)
                    {
                        if (m.mainTexture.name.Contains(textureName))
                        {
                            Debugger.Log(string.Format("Remove material {0} reference texture {1}", m.name, textureName));
                            Resources.UnloadAsset(m.mainTexture);
                        }
                    }                   
                }
            }
        }

        Texture2D[] allTextures = Resources.FindObjectsOfTypeAll(typeof(Texture2D)) as Texture2D[];
        if (allTextures != null)
        {
            for (int i = 0; i < allTextures.Length; i++)
            {
                Texture2D tex = allTextures[i];
                if (tex != null)
                {
                    if (tex.name.Contains(textureName))
                    {
                        Debugger.Log(string.Format("Try to unload <Texture2D> '{0}' (as is)", tex.name));
                        allTextures[i] = null;
                        Resources.UnloadAsset(tex);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Resources.FindObjectsOfTypeAll also counts assets and inactive objects, not just scene
    /// objects; GetTotalMemory(true) forces a collection before measuring.
    /// </summary>
    void LogMem(params string[] args)
    {
        Log("All " + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object)).Length);
        Log("Textures " + Resources.FindObjectsOfTypeAll(typeof(Texture)).Length);
        Log("AudioClips " + Resources.FindObjectsOfTypeAll(typeof(AudioClip)).Length);
        Log("Meshes " + Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length);
        Log("Materials " + Resources.FindObjectsOfTypeAll(typeof(Material)).Length);
        Log("GameObjects " + Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length);
        Log("Components " + Resources.FindObjectsOfTypeAll(typeof(Component)).Length);
        Log("Mono allocated memory : " + System.GC.GetTotalMemory(true) / (1024f * 1024) + " MB");
    }
    /// <summary>
    /// "clear cache" (case-insensitive) empties Unity's asset download cache through
    /// Caching.CleanCache; any other form clears the console UI.
    /// </summary>
    void Clear(params string[] args)
    {
        if (args.Length > 1 && args[1].ToLower() == "cache")
        {            
            UnityEngine.Caching.CleanCache();
        }
        else
        {
            ClearLog();
        }
    }
    /// <summary>
    /// Adds the texture at the named material property only if the property exists, the texture is
    /// non-null and the texture is not already in the list.
    /// </summary>
    void GetMaterialTex(List<Texture> list, Material mat, string name)
    {
        if (mat.HasProperty(name))
        {
            Texture tex = mat.GetTexture(name);

            if (tex != null && !list.Contains(tex))
            {
                list.Add(tex);
            }
        }
    }
    Texture[] GetAllTextures()
    {
        return Resources.FindObjectsOfTypeAll<Texture>();
    }

    /// <summary>
    /// Collects distinct shared materials from every loaded Renderer, skipping materials with any
    /// hideFlags set. The Contains check makes deduplication quadratic in the number of materials.
    /// </summary>
    Material[] GetAllMaterials()
    {
        List<Material> mats = new List<Material>();
        Renderer[] rends = Resources.FindObjectsOfTypeAll<Renderer>();
        if (rends == null) return null;
        for (int i = 0; i < rends.Length; i++)
        {
            for (int j = 0; j < rends[i].sharedMaterials.Length; j++)
            {
                Material m = rends[i].sharedMaterials[j];
                if (m != null && m.hideFlags == HideFlags.None && !mats.Contains(m))
                {
                    mats.Add(m);
                }
            }
        }

        return mats.ToArray();
    }
    /// <summary>
    /// Keeps only root objects (no parent) with no hideFlags; inactive roots are included here and
    /// filtered by the "go" listing.
    /// </summary>
    GameObject[] GetAllGameObjects()
    {
        List<GameObject> all = new List<GameObject>();
        GameObject[] roots = Resources.FindObjectsOfTypeAll<GameObject>();
        for (int i = 0; i < roots.Length; i++)
        {
            if (roots[i].transform.parent == null && roots[i].hideFlags == HideFlags.None)
            {
                all.Add(roots[i]);
            }
        }
        return all.ToArray();
    }
    /// <summary>
    /// args[0] is the command word itself, so a length of 1 means no subcommand was given.
    /// </summary>
    void Help(params string[] args)
    {       
        if (args.Length == 1)
        {
            var sb = StringBuilderCache.Acquire();
            sb.Append("Command List Count is: ");
            sb.AppendLine(CmdTable.cmdTable.Keys.Count.ToString());
            System.Collections.IEnumerator it = CmdTable.cmdTable.Keys.GetEnumerator();
            while (it.MoveNext())
            {
                string cmd = it.Current as string;
                sb.AppendLine(cmd);
            }

            sb.Append("End Of Command List");
            LogCmd(StringBuilderCache.GetStringAndRelease(sb));

        }
        else if (args[1] == "?")
        {
            Debugger.Log("List tex: Show all textures in memory");
            Debugger.Log("List mat: Show all materials in memory");
            Debugger.Log("List go: Show all gameobjects in memory");
            Debugger.Log("List atlas: Show all atlas in memory");
        }
        else if (args[1] == "tex")
        {
            // Entries with empty names are skipped but keep their array position, so listed
            // numbers can have gaps, and only named textures add to total.
            Texture[] all = GetAllTextures();
            LogCmd("Textures: " + (all.Length));
            float total = 0;
            if (args.Length == 2)
            {
                for (int i = 0; i < all.Length; i++)
                {
                    if (all[i].name != string.Empty)
                    {
                        float sizeBytes = UnGfx.GetTextureSizeBytes(all[i] );
                        total += sizeBytes;
                        TextureFormat fmt = UnGfx.GetTextureFormat(all[i]);                       
                        string str = string.Format("{0}. {1}, width {2} height {3} Format {4} Size: {5} KB", i, all[i].name, all[i].width, all[i].height, fmt, sizeBytes / 1024);
                        Debugger.Log(str);
                    }
                }
                Debugger.Log("Total texture memory is: {0}MB", total / (1024f * 1024));
            }
            else
            {
                // This local index shadows the history cursor field, so the search does not move
                // the history position. The match is a case-insensitive substring test that
                // returns the first hit.
                int index = System.Array.FindIndex(all, p => p.name.ToLower().Contains(args[2].ToLower()));
                if (index != -1)
                {

                    float sizeBytes = UnGfx.GetTextureSizeBytes(all[index]);
                    TextureFormat fmt = UnGfx.GetTextureFormat(all[index]);
                    Debugger.Log("{0} is exists in {1}, width {2} height {3} Format {4} size {5}", args[2], index, all[index].width, all[index].height, fmt, sizeBytes / 1024 );

                    if (args.Length == 4 && args[3] == "kill")
                    {
                        // DestroyImmediate with allowDestroyingAssets false lets Unity refuse to
                        // destroy objects that are assets.
                        UnityEngine.Object.DestroyImmediate(all[index], false);
                    }
                }
                else
                {
                    Debugger.Log("{0} is not exists", args[2]);
                }
            }
        }
        else if (args[1] == "mat")
        {
            Material[] all = GetAllMaterials();
            if (args.Length == 2)
            {
                for (int i = 0; i < all.Length; i++)
                {
                    if (all[i].name != string.Empty)
                    {
                        string str = string.Format("{0}. {1}", (i).ToString(), all[i].name);
                        Debugger.Log(str);
                    }
                }
            }
            else
            {
                // Unlike the tex and go branches, materials need an exact case-insensitive name
                // match.
                int index = System.Array.FindIndex(all, p => p.name.ToLower() == args[2].ToLower());
                if (index != -1)
                {
                    Debugger.Log("{0} is exists in {1}", args[2], index);
                }
                else
                {
                    Debugger.Log("{0} is not exists", args[2]);
                }
            }
        }
        else if (args[1] == "go")
        {
            GameObject[] all = GetAllGameObjects();
            if (args.Length == 2)
            {
                for (int i = 0; i < all.Length; i++)
                {
                    // Only roots that are active themselves are listed, while indices still count
                    // inactive roots.
                    if (all[i].name != string.Empty && all[i].activeSelf)
                    {
                        string str = string.Format("{0}. {1}", i, all[i].name);
                        Debugger.Log(str);
                    }
                }
            }
            else
            {
                int index = System.Array.FindIndex(all, p => p.name.ToLower().Contains(args[2].ToLower()));
                if (index != -1)
                {
                    Debugger.Log("{0} is exists in {1}", all[index].name, index);
                    if (args.Length == 4 && args[3] == "kill")
                    {
                        UnityEngine.Object.DestroyImmediate(all[index], false);
                    }
                }
                else
                {
                    Debugger.Log("{0} is not exists", args[2]);
                }
            }
        }
        else if (args[1] == "atlas")
        {
            UIAtlas[] atlass = Resources.FindObjectsOfTypeAll( typeof(UIAtlas) ) as UIAtlas[];
            foreach (UIAtlas t in atlass)
            {
                Debugger.Log("Atlas {0} have texture {1}", t.name, t.texture);
            }
        }
    }
    /// <summary>
    /// Expects "set name value", for example "set fps 30", which gives args {"set","fps","30"}.
    /// Only the command word is lowercased by OnInputString, so name must match the CVarTable key
    /// exactly as typed. The string is handed to CVar.StrValue for conversion, and variables with
    /// rom set are refused with a warning.
    /// </summary>
    public void SetVar(params string[] args)
    {
        if (args.Length < 3)
        {
            LogCmd("set cmd error");
            return;
        }
        LogCmd(string.Format("SetVar: {0} = {1}", args[1], args[2]));        

        if (!CVarTable.watchVarTable.ContainsKey(args[1]))
        {
            LogWarning(string.Format("invalid watch var name string: {0}", args[1]));
            return;
        }
        CVar item = CVarTable.watchVarTable[args[1]];
        if (!item.rom)
        {
            item.StrValue = args[2];
        }
        else
        {
            LogWarning(string.Format("watch var {0} is readonly", args[1]));
        }        
    }

    /// <summary>
    /// The whole report is built into one string and logged through LogCmd, so each line receives
    /// the "= " prefix.
    /// </summary>
    void ShowSysInfo(params string[] args)
    {
        StringBuilder sb = StringBuilderCache.Acquire();
        sb.AppendLine("Unity Ver: " + Application.unityVersion);
        sb.AppendLine("Platform: " + Application.platform);
        sb.AppendLine("Language: " + Application.systemLanguage);
        sb.AppendLine("System memory: " + SystemInfo.systemMemorySize);
        sb.AppendLine("Graphics memory: " + SystemInfo.graphicsMemorySize);
        sb.AppendFormat("Resolution: {0}x{1}\n{2}\n", Screen.width, Screen.height, System.Environment.CommandLine);
        sb.AppendLine(string.Format("Level: {0} [{1}]", UnGfx.loadedLevelName, UnGfx.loadedLevel));
        sb.AppendLine("Data Path: " + Application.dataPath);
        sb.AppendLine("Cache Path: " + Application.temporaryCachePath);
        sb.AppendLine("Persistent Path: " + Application.persistentDataPath);
        sb.AppendLine("net reachability: " + Application.internetReachability);
        LogCmd(StringBuilderCache.GetStringAndRelease(sb));        
    }
    void ShowDeviceInfo(params string[] args)
    {
        StringBuilder sb = StringBuilderCache.Acquire();
        sb.AppendFormat("Processor Type is: {0}\n", SystemInfo.processorType);
        sb.AppendFormat("Processor Count is: {0}\n", SystemInfo.processorCount);
        sb.AppendFormat("Model {0}, name {1}\n", SystemInfo.deviceModel, SystemInfo.deviceName);
        sb.AppendFormat("System memory is: {0}\n", SystemInfo.systemMemorySize);
        sb.AppendFormat("Deveice version: {0}\n", SystemInfo.graphicsDeviceVersion);
        sb.AppendFormat("Graphics Shader Level is: {0}\n", SystemInfo.graphicsShaderLevel);
        sb.AppendFormat("Graphics Memory Size is: {0}\n", SystemInfo.graphicsMemorySize);        
        // supportsStencil is an integer, so any value of 0 or less is reported as False.
        sb.AppendFormat("Support Stencil: {0}\n", SystemInfo.supportsStencil <= 0 ? "False" : "True");
        sb.AppendFormat("Support Image Effect: {0}\n", SystemInfo.supportsImageEffects);
        sb.AppendFormat("Support Max Texture Size is: {0}\n", SystemInfo.maxTextureSize);
        sb.AppendFormat("Support Render Texture: {0}\n", SystemInfo.supportsRenderTextures);
        sb.AppendFormat("Support Render Texture Count: {0}\n", SystemInfo.supportedRenderTargetCount);
        sb.AppendFormat("npot support: {0}\n", SystemInfo.npotSupport);        
        sb.AppendFormat("Support Instancing: {0}\n", SystemInfo.supportsInstancing);
        
        sb.AppendFormat("dt {0} 3d {1} Accelerometer {2} compute {3}\n", 
            SystemInfo.deviceType, SystemInfo.supports3DTextures, SystemInfo.supportsAccelerometer, SystemInfo.supportsComputeShaders);
        sb.AppendFormat("Gyro {0} r2cub {1} shadow {2} Sparse {3}\n",
           SystemInfo.supportsGyroscope, SystemInfo.supportsRenderToCubemap, SystemInfo.supportsShadows, SystemInfo.supportsSparseTextures);

        LogCmd(StringBuilderCache.GetStringAndRelease(sb));
    } 
   
    /// <summary>
    /// beShow is set before the asynchronous load starts, so repeated Show(true) calls during
    /// loading do not start a second load. Hiding only calls console.Close; beShow is cleared later
    /// in OnUIClosed.
    /// </summary>
    public void Show(bool flag)
    {
        if (!flag && beShow)
        {
            console.Close();
        }
        else if (flag && !beShow)
        {
            beShow = true;
            LoadUI();
        }
        
    }

    /// <summary>
    /// Input is blocked when the load is requested and unblocked first thing in the callback. The
    /// AssetFile is handed to a DestroyAsset component on the instance, and the prefab is parented
    /// under the first UIRoot. The shared textdata buffer is attached before ShowText so buffered
    /// lines are drawn.
    /// </summary>
    void LoadUI()
    {
        Action<AssetFile> loaded = (file) =>
        {
            UIManager.Instance.BlockInput( false );
            GameObject g = file.Load<GameObject>("Console");
            GameObject go = GameObject.Instantiate(g) as GameObject;
            go.name = "Console";
            Transform parent = UIRoot.list[0].gameObject.transform;            
            UnGfx.Attach(parent, go.transform);
            DestroyAsset destroy = go.AddComponent<DestroyAsset>();
            destroy.file = file;

        
            console = go.GetComponent(typeof(UIConsole)) as UIConsole;     
            console.OnInputEvent += OnInputString;
            console.OnUIClosed += OnUIClosed;
        
            console.OnClear += () =>
            {
            };
            console.OnWatchEvent += OnWatch;        
            console.fastLabel.SetTextData(textdata);
            // current is restored only when history has at least one entry.
            if (history.Count > 0)
            {
                console.input.value = current;
            }
            console.ShowText(true);
        };
        UIManager.Instance.BlockInput( true );
        AssetFileMgr.Instance.Open("UI/Prefab/Console", loaded);
    }
    /// <summary>
    /// Input is trimmed, empty lines are ignored, and the line is recorded and echoed before
    /// dispatch. Only the first token is lowercased for lookup; handlers get the original tokens,
    /// so "List tex" looks up "list" with args {"List","tex"}.
    /// </summary>
    private void OnInputString(string str)
    {        
        str = str.Trim();
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        AddHistory(str);
        LogMessage(str, MessageTypes.Command);
        List<string> cmdSets = new List<string>(str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        string cmdStr = cmdSets[0].ToLower();
        List<CmdTable.Command> toInvoke = null;
        CmdTable.cmdTable.TryGetValue(cmdStr, out toInvoke);
        if (toInvoke != null)
        {           
            for (int i = 0; i < toInvoke.Count; i++)
            {
                        
                CmdTable.Command  toI = toInvoke[i];
            
                // Each handler runs in its own try, so one failing handler does not stop the later
                // ones registered under the same name.
                try
                {
                    toI.Invoke(cmdSets.ToArray());                   
                }
                catch (Exception e)
                {
                    // Logger.Log uses a non-empty Debugger.threadStack in place of the stack it
                    // receives for non-Log types, so the handler's trace is printed with the
                    // error; the field is reset afterwards so later messages are unaffected.
                    Debugger.threadStack = e.StackTrace;
                    Debugger.LogError("cmd {0} execute failed {1}, call stack is:", cmdStr, e.Message );
                    Debugger.threadStack = string.Empty;
                }                
            }
        }
        else
        {
            LogMessage(string.Format("*** Unknown Command: {0} ***", cmdStr), MessageTypes.Warning);
        }                
    }

    /// <summary>
    /// Writes one "name:value" line per watch variable into the UI's vars label; it relies on
    /// console being loaded, since it is only subscribed to the UI's OnWatchEvent.
    /// </summary>
    void OnWatch()
    {
        StringBuilder sb = StringBuilderCache.Acquire();
        sb.Append( GetDisplayColor(MessageTypes.Normal) );
        foreach (KeyValuePair<string, CVar> p in CVarTable.watchVarTable)
        {
            sb.AppendFormat("{0}:{1}\n", p.Value.name, p.Value.StrValue);
        }
        sb.Append("[-]\n");
        console.varsLabel.text = StringBuilderCache.GetStringAndRelease(sb);
    }
    void Close(params string[] args)
    {
        Show(false);
    }

    /// <summary>
    /// CheckSensor compares against the previous call's reading, so shake detection depends on how
    /// often Update is called.
    /// </summary>
    public void Update()
    {      
        CheckSensor();        
    }
    /// <summary>
    /// Opens the console when any acceleration axis changes by 2 or more since the last sample
    /// while no UI is loaded; for example, x moving from -1.0 to 1.2 (delta 2.2) triggers it.
    /// Samples are stored on every call, whether or not the console is open.
    /// </summary>
    void CheckSensor()
    {
        float x = Input.acceleration.x;
        float y = Input.acceleration.y;
        float z = Input.acceleration.z;      
        if (console == null)
        {
            // During an in-progress load console is still null, so another shake vibrates again
            // even though Show(true) then does nothing.
            if ((Mathf.Abs(x - sensorX) >= 2f || Mathf.Abs(y - sensorY) >= 2f || Mathf.Abs(z - sensorZ) >= 2f))
            {
                Show(true);
                Handheld.Vibrate();
            }
        }
        sensorX = x;
        sensorY = y;
        sensorZ = z;
    }
    private void ShowDebugUI(params string[] args )
    {
        UIDebug.Instance.Show();
    }
    
    /// <summary>
    /// Null whenever the UI is not loaded; set in the LoadUI callback and cleared in OnUIClosed.
    /// </summary>
    private UIConsole console = null;
    /// <summary>
    /// True from the Show(true) request until OnUIClosed, which includes the time the prefab is
    /// still loading.
    /// </summary>
    private bool beShow = false;
    private bool beUseLog = false;
    /// <summary>
    /// Previous acceleration sample; starts at zero, so a resting device reading about 1 on one
    /// axis does not trigger a shake on the first call.
    /// </summary>
    private float sensorX, sensorY, sensorZ;
}
