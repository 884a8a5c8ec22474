/*
 * Static registry mapping lower-cased command names to lists of handlers, so several C# or Lua
 * callbacks can share one name. Lookup and removal lower-case the name too, which makes names
 * case-insensitive. A name's entry is dropped once its last handler is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public static class CmdTable
{
    public static Dictionary<string, List<Command>> cmdTable = new Dictionary<string, List<Command>>();

    public delegate void Command(params string[] args);

    public static void RegisterCommand(string cmd, Command call)
    {
        string c = cmd.ToLower();
        List<Command> list = null;
        if (cmdTable.TryGetValue(c,out list))
        {
            // Duplicates are kept: registering the same delegate twice stores it twice, and each
            // UnRegisterCommand call removes only the first match.
            list.Add(call);
        }
        else
        {
            list = new List<Command>();
            list.Add(call);
            cmdTable[c] = list;
        }
    }

    public static List<Command> GetCommand(string cmd)
    {
        List<Command> callback = null;
        cmdTable.TryGetValue(cmd.ToLower(), out callback);
        // The returned list is the one held in the table, so changing it changes the registry;
        // null means no handler is registered.
        return callback;
    }

    public static void UnRegisterCommand(string cmd, Command call)
    {
        List<Command> list = GetCommand(cmd);
        if (list != null)
        {
            list.Remove(call);
            if (list.Count == 0)
            {
                cmdTable.Remove(cmd.ToLower());
            }
        }
    }

    public static void Destroy()
    {
        cmdTable.Clear();
    }



    #region AddTest For Lua


    public static void RegisterLuaCmd(string cmd, LuaFunction func)
    {
        string c = cmd.ToLower();
        List<Command> list = null;

        // Each call wraps the Lua function in a new delegate that pushes every argument in order
        // and makes a protected call; the wrapper is not returned, so it cannot be passed to
        // UnRegisterCommand and only Destroy removes it.
        Command callbackForLua = delegate(string[] args)
        {
            func.BeginPCall();
            for (int i = 0; i < args.Length; i++)
            {
                func.Push(args[i]);
            }
            func.PCall();
            func.EndPCall();
        };

        if (cmdTable.TryGetValue(c, out list))
        {
            list.Add(callbackForLua);
        }
        else
        {
            list = new List<Command>();
            list.Add(callbackForLua);
            cmdTable[c] = list;
        }
    }

    #endregion

}
