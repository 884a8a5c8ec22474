/*
 * Checks that item records written through StorageItemModel outlive a quit: the first run stacks
 * counts per item id under one key, and a second init on the same root loads that key and reads
 * them back.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The player's local storage: records kept in the (obscured) preferences across runs.</summary>
public class LocalStorageTests : IDisposable
{
    readonly string root = TestGame.TempFolder("storage");

    public void Dispose()
    {
        TestGame.Remove(root);
    }

    void Run()
    {
        TestGame.Init(root);
    }

    [Fact]
    public void ItemsOfOneKindStackAndComeBackAfterARestart()
    {
        Run();
        var items = new StorageItemModel();
        items.Load("TFire_Item");
        items.AddLocalData(3001, 2);
        // The expected total of 3 means this call without a count adds to the existing 3001 record
        // rather than making a second one, so two records are loaded back.
        items.AddLocalData(3001);
        items.AddLocalData(3002, 5);
        Headless.Quit();

        Run();
        var again = new StorageItemModel();
        again.Load("TFire_Item");
        Assert.Equal(2, again.Datas.Count);
        Assert.Equal(3, (int)again.GetLocalData(3001).Number);
        Assert.Equal(5, (int)again.GetLocalData(3002).Number);
    }
}
