/*
 * Plays background music and short sound clips through one AudioSource found under a child named
 * Sound, so Init must run before any playback call. Music is opened through AssetFileMgr and
 * assigned in a load callback. Clip bundles are opened up front and kept in a dictionary by id,
 * and clips are pulled from them by name for one-shot playback. Play(name, isLoop) checks
 * EnableMusic and PlayClip(int, string) checks EnableSound. Dispose unloads the current music
 * bundle and the UI clip bundle.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

using Debug = LuaInterface.Debugger;

public class SoundMgr
{
    public static SoundMgr Instance { get; private set; }
    private AudioSource audio;
    /// <summary>
    /// Bundle of the music started by Play(name); it is unloaded when a different bundle replaces
    /// it, and on Dispose.
    /// </summary>
    private AssetFile file;
    /// <summary>
    /// Id of the UI clip bundle, 0 until ClipInit runs; PlayClip(string) plays from this bundle.
    /// </summary>
    public int UIClickID = 0;

    /// <summary>
    /// Open clip bundles keyed by their AssetFile id.
    /// </summary>
    Dictionary<int, AssetFile> dict = new Dictionary<int, AssetFile>();


    private CVar enableMusic;
    private CVar enableSound;
    public SoundMgr()
    {
        Instance = this;

        CmdTable.RegisterCommand("PlayMp3", CmdPlayMp3);

        // The flags are read on each play call, so a change takes effect on the next call.
        enableMusic = CVar.GetSafeCvar("EnableMusic", true);
        enableSound = CVar.GetSafeCvar("EnableSound", true);
    }

    private void CmdPlayMp3(params string[] args)
    {
        // args[1] is the music asset name; shorter argument lists are ignored.
        if (args.Length < 2) return;
        Play(args[1]);
    }


    [NoToLua]
    public void Init(Transform root)
    {
        Transform tr = root.FindChild("Sound");
        GameObject go = tr.gameObject;
        audio = go.GetComponent<AudioSource>();
        audio.loop = true;

        Debug.Log("SoundMgr start");
    }

    public void ClipInit()
    {
        UIClickID = OpenClipBundle("Audio/UIClip");
    }
    public void Play(string name)
    {
        AssetFileMgr.Instance.Open(name, OnMusicLoaded);
    }

    //play music
    public void Play(string name, bool isLoop)
    {
        // Does nothing while music is playing, so a new track never interrupts the current one.
        if (audio.isPlaying) return;
        AudioClip clip = null;
        Action<AssetFile> onLoad = delegate(AssetFile file)
        {
            clip = file.mainAsset as AudioClip;
            audio.clip = clip;
            audio.loop = isLoop;

            // With music disabled the clip is still assigned to the source but stopped.
            if (enableMusic.Boolean)
            {
                audio.Play();
            }
            else
            {
                audio.Stop();
            }
        };
        AssetFileMgr.Instance.Open(name, onLoad);
    }

    public void Stop()
    {
        audio.Stop();
    }

    public void Pause()
    {
        audio.Pause();
    }

    public void UnPause()
    {
        audio.UnPause();
    }
    
    //for sound clip start...
    public int OpenClipBundle(string name)
    {
        // A null callback is passed and the returned AssetFile is used directly.
        AssetFile file = AssetFileMgr.Instance.Open(name, null);
        // Dictionary.Add throws if a bundle with the same id is already registered, so each bundle
        // must be opened only once.
        dict.Add(file.id, file);
        return file.id;
    }
    
    public void CloseClipBundle(int id)
    {
        AssetFile file = null;
        // Unknown ids are ignored, so a second close of the same id does nothing.
        if (dict.TryGetValue(id, out file))
        {
            dict.Remove(file.id);
            file.UnLoad(true);
        }
    }
    
    public void PlayClip(string clipName)
    {
        PlayClip(UIClickID, clipName);
    }

    public void PlayClip(AudioClip clip)
    {
        audio.PlayOneShot(clip);
    }
    
    public void PlayClip(int id, string name)
    {
        if (!enableSound.Boolean)
        {
            return;
        }

        AssetFile file = null;
        // Plays nothing when the id is unknown or the bundle is not loaded yet.
        if (dict.TryGetValue(id, out file))
        {
            if (file.IsReady())
            {
                AudioClip clip = file.Load<AudioClip>(name);
                audio.PlayOneShot(clip);
            }
        }
    }
    //for sound clip stop
    
    public void SetVolume(float volume)
    {
        audio.volume = volume;
    }

    [NoToLua]
    public void Dispose()
    {
        Instance = null;
        if (file != null)
        {
            file.UnLoad(true);
        }
        
        CloseClipBundle(UIClickID);
        Debug.Log("SoundMgr destroy");
    }

    void OnMusicLoaded(AssetFile asset)
    {
        // Reloading the same bundle keeps it; only a different previous bundle is unloaded.
        if (file != null && file != asset)
        {
            file.UnLoad(true);
        }

        file = asset;
        AudioClip clip = file.mainAsset as AudioClip;
        audio.clip = clip;
        audio.Play();
    }
}
