extern alias server;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Net;
using rallario;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>What the test classes share: the checkout, temporary folders, the start, the player
/// program in a process of its own, and the stand-in server started in-process.</summary>
static class TestGame
{
    /// <summary>The checkout's root, the folder of Game.sln.</summary>
    public static string Repo()
    {
        DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "Game.sln"))) d = d.Parent;
        return d.FullName;
    }

    /// <summary>A new folder path under the temporary folder (not made).</summary>
    public static string TempFolder(string name)
    {
        return Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
    }

    public static void Remove(string folder)
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    /// <summary>The engine reset on a temporary root: its Assets and persistent folders.</summary>
    public static void Init(string root)
    {
        Headless.Init(Path.Combine(root, "Assets"), Path.Combine(root, "persistent"));
    }

    /// <summary>The start as the player program makes it, on the persistent folder, up to the main menu.</summary>
    public static void Boot(string persistent)
    {
        Headless.Init(Path.Combine(Repo(), "Assets"), persistent);
        SceneManager.LoadScene(0);
        Headless.RunFrames(300);
    }

    /// <summary>A new account past the tutorial: the guide's saved progress (GuideRecordMgr's) at
    /// its last step, so neither the hall's nor level 110101's guide steps run.</summary>
    public static void PastTutorial(string persistent)
    {
        Headless.Init(Path.Combine(Repo(), "Assets"), persistent);
        var guide = new StorageGuideDataModel();
        guide.Load(GoodsFactory.Types.TFire_GuideData.ToString());
        guide.AddLocalData((int)GuideRecordSaveTypes.GuideStep, 2);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The account's singletons outlive Headless.Init, and a start on a fresh folder seeds the
    /// account into them again: they are dropped (with any other singletons given), so that a
    /// start loads its own folder as a new process does.
    /// </summary>
    public static void ForgetAccount(params Type[] others)
    {
        foreach (Type t in new[] { typeof(LocalStorageMgr), typeof(CurrencyMgr), typeof(GunMgr), typeof(ItemMgr), typeof(RoleMgr), typeof(ExpLevelMgr), typeof(LevelPatternMgr), typeof(UserMgr) }.Concat(others))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (f.FieldType == t) f.SetValue(null, null);
            }
        }
    }

    /// <summary>The player program on the persistent folder, in a process of its own.</summary>
    public static string RunPlayer(string persistent, string input, out int exitCode)
    {
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = Repo(), RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        info.ArgumentList.Add(persistent);
        using (Process p = Process.Start(info))
        {
            p.ErrorDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
            p.StandardInput.Write(input);
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            exitCode = p.ExitCode;
            return output;
        }
    }

    /// <summary>Runs the player on the script, from the main menu on, and returns its dumps.</summary>
    public static string Play(string persistent, params string[] lines)
    {
        int exitCode;
        string output = RunPlayer(persistent, "wait 300\n" + string.Join("\n", lines) + "\nquit\n", out exitCode);
        Assert.Equal(0, exitCode);
        Assert.DoesNotContain("error:", output);
        return output;
    }

    /// <summary>The stand-in server started on a free port, HttpConfig.URL pointing at it.</summary>
    public static server::GameServer.Server StartServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var gameServer = new server::GameServer.Server();
        gameServer.Start(port);
        HttpConfig.URL = "http://127.0.0.1:" + port + "/";
        return gameServer;
    }

    /// <summary>Frames, with a little real time for the server's answers, until found gives something.</summary>
    public static T RunUntil<T>(Func<T> found) where T : class
    {
        T result = found();
        for (int i = 0; i < 600 && result == null; i++)
        {
            Headless.Step();
            System.Threading.Thread.Sleep(5);
            result = found();
        }
        if (result == null) Assert.Fail(string.Join("\n", Headless.Log.Skip(Math.Max(0, Headless.Log.Count - 25))));
        return result;
    }

    public static void RunUntil(Func<bool> done)
    {
        RunUntil(() => done() ? "done" : null);
    }

    /// <summary>A request through the game's HttpHelper and the server's answer to it.</summary>
    public static T Ask<T>(CSCmdType cmd, ProtoBuf.IExtensible body) where T : class
    {
        T answer = null;
        HttpHelper.HandlerDelegate listener = msg => answer = msg.Body<T>();
        HttpHelper.HH.AddListener(cmd + 1, listener);
        HttpHelper.HH.SendMsg(cmd, body);
        RunUntil(() => answer);
        HttpHelper.HH.RemoveListener(cmd + 1, listener);
        return answer;
    }

    public static string Label(Component root, string path)
    {
        return root.transform.Find(path).GetComponent<UILabel>().text;
    }
}
