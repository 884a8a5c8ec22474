/*
 * Checks that CmdTable finds a command whatever its case, keeps every handler registered under
 * that name in order, and removes handlers one at a time.
 */
using System.Collections.Generic;
using Xunit;

public class CmdTableTests
{
    [Fact]
    public void CommandsAreFoundWhateverTheirCaseAndOneNameRunsEveryHandler()
    {
        var heard = new List<string>();
        CmdTable.Command a = args => heard.Add("a:" + string.Join(",", args));
        CmdTable.Command b = args => heard.Add("b");
        CmdTable.RegisterCommand("LoadLevelTest", a);
        CmdTable.RegisterCommand("loadleveltest", b);

        foreach (CmdTable.Command c in CmdTable.GetCommand("LOADLEVELTEST")) c("3", "x");
        Assert.Equal(new[] { "a:3,x", "b" }, heard);

        CmdTable.UnRegisterCommand("LoadLevelTest", a);
        Assert.Single(CmdTable.GetCommand("loadleveltest"));
        CmdTable.UnRegisterCommand("LoadLevelTest", b);
        // Once the last handler is removed, the lookup gives null rather than an empty list.
        Assert.Null(CmdTable.GetCommand("loadleveltest"));
    }
}
