/*
 * Checks that GameVar values survive a quit and restart on the same folder, that a default is used
 * only for a name never set, and that the integer, boolean and text forms stay in step.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>GameVar: the game's named variables, kept in the (obscured) preferences across runs.</summary>
public class GameVarTests : IDisposable
{
    readonly string root = TestGame.TempFolder("gamevar");

    public void Dispose()
    {
        TestGame.Remove(root);
    }

    void Run()
    {
        TestGame.Init(root);
        // Init comes before GameVar.Start, and Run repeats both to stand for each new launch.
        GameVar.Start();
    }

    [Fact]
    public void ASetValueOutlivesTheRunAndTheDefaultOnlyFillsAnUnsetOne()
    {
        Run();
        GameVar.GetSafeGvar("kills", 0).Integer = 3;
        GameVar.GetSafeGvar("music", false).Boolean = true;
        Headless.Quit();

        Run();
        Assert.Equal(3, (int)GameVar.GetSafeGvar("kills", 7).Integer);
        Assert.True(GameVar.GetSafeGvar("music", false).Boolean);
        // deaths was never set, so its default of 7 is used, unlike kills, where 7 is ignored.
        Assert.Equal(7, (int)GameVar.GetSafeGvar("deaths", 7).Integer);
    }

    [Fact]
    public void OneIsTrueAndTrueIsOne()
    {
        Run();
        GameVar flag = GameVar.GetSafeGvar("flag", 0);
        flag.Integer = 1;
        Assert.True(flag.Boolean);
        flag.Boolean = false;
        Assert.Equal(0, (int)flag.Integer);
        // A false flag's text is False, the .NET bool spelling.
        Assert.Equal("False", (string)flag.StrValue);
    }
}
