using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The start as the player program (player/) makes it: the boot scene, Lua's Main, the loading
/// scene, then the hall opened by Main.lua, up to the main menu.
/// </summary>
public class StartTests : IDisposable
{
    readonly string persistent = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(persistent)) Directory.Delete(persistent, true);
    }

    static string Repo()
    {
        DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "Game.sln"))) d = d.Parent;
        return d.FullName;
    }

    static string Label(string path)
    {
        return HallSys.Instance.GetUIMainMenu().transform.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>The player program on the same persistent folder, in a process of its own.</summary>
    string RunPlayer(string input, out int exitCode)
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

    [Fact]
    public void TheMainMenuShowsTheSeededAccountAndASecondStartKeepsWhatTheFirstStored()
    {
        Headless.Init(Path.Combine(Repo(), "Assets"), persistent);
        SceneManager.LoadScene(0);
        Headless.RunFrames(300);

        // AccountInfo row 1 seeds gold, diamonds and the equipped rifle; combat is hero 1's
        // 1000 hp + 10 defence x 10, plus the rifle at level 1: 30 x 30 / (30 / 10 + 2) x 1.0.
        Assert.Equal("5000", Label("top/Sprite/spr_gold/Label"));
        Assert.Equal("200", Label("top/Sprite/spr_diamond/Label"));
        Assert.Equal("1280", Label("fight/Sprite/Label"));

        CurrencyMgr.Instance.UseGold(1000);
        Assert.Equal("4000", Label("top/Sprite/spr_gold/Label"));
        Headless.Quit();

        int exitCode;
        string dump = RunPlayer("wait 300\ndump MainMenu/top/Sprite\nquit\n", out exitCode);
        Assert.Equal(0, exitCode);
        Assert.Matches("spr_gold[^\n]*\n +Label label=\"4000\"", dump);
        Assert.Matches("spr_diamond[^\n]*\n +Label label=\"200\"", dump);
    }
}
