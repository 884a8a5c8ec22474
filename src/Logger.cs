/*
 * Captures Unity log messages through Application.logMessageReceived and forwards them to an ICmd
 * console. Messages are queued in logList while cmd is null and replayed in order on the next
 * forwarded message once cmd is set. When the SaveLog CVar is on, each message is also appended to
 * a Debug.Log file under persistentDataPath. OnLogCallBack is invoked for every message. Start
 * hooks everything up and Dispose unhooks it and closes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LuaInterface;
using UnityEngine;


public class Logger : ILogger
{
    public static Logger Instance;
    public ICmd cmd;
    public List<string> history = new List<string>();
    public Action<string, string, LogType> OnLogCallBack;
    TextWriter textWriter;
    List<cacheLog> logList = new List<cacheLog>();
    CVar save;

    public Logger()
    {
        // A no-op default lets Log invoke the callback without a null check.
        OnLogCallBack = (a, b, c) => { };
        Instance = this;
    }

    public void Start()
    {        
        StringBuilder sb = StringBuilderCache.Acquire();
        sb.AppendFormat("{0}/{1}", Application.persistentDataPath, "Debug.Log");
        string filePath = StringBuilderCache.GetStringAndRelease(sb);        
        bool needNewFile = false;
        if (File.Exists(filePath))
        {
            FileInfo fi = new FileInfo(filePath);
            float size = fi.Length;
            size /= 1024f * 1024;
            // needNewFile becomes StreamWriter's append flag: an existing file of 1 MB or less is
            // appended to, while a larger or missing file is started fresh (3 MB means overwrite,
            // 0.5 MB means append).
            needNewFile = size > 1f ? false : true; 
        }
        try
        {
            textWriter = new StreamWriter(filePath, needNewFile, Encoding.UTF8);
        }
        catch
        {
            // If the file cannot be opened, logging continues without file output.
            textWriter = null;
        }        
        save = CVar.GetSafeCvar("SaveLog", true);        
        Application.logMessageReceived += Log;
        Debugger.logger = this;
        Debugger.Log("Logger start");
    }  
    public void Dispose()
    {
        Debugger.Log("Logger Destroy");
        cmd = null;
        Debugger.logger = null;
        Application.logMessageReceived -= Log;
        if (textWriter != null)
        {
            textWriter.Flush();
            textWriter.Close();
            textWriter = null;
        }
        Instance = null;
    }
	/// <summary>
	/// textWriter is checked first, so nothing is written when the file failed to open. The line is
	/// flushed immediately so the file stays current if the process ends abruptly.
	/// </summary>
	void Write(string str)
    {
        if (textWriter != null && save.Boolean )
        {
            textWriter.WriteLine(str);
            textWriter.Flush();
        }
    }
    /// <summary>
    /// Queued messages are replayed before the new one so the console keeps arrival order.
    /// </summary>
    void CmdLog(string str)
    {
        if (cmd != null)
        { 
            FlushLog();           
            cmd.Log(str);
        }
        else
        {
            logList.Add(new cacheLog(LogType.Log, str));
        }
    }
    void CmdWarning(string str)
    {
        if (cmd != null)
        {
            FlushLog(); 
            cmd.LogWarning(str);    
        }
        else
        {
            logList.Add(new cacheLog(LogType.Warning, str));
        }
    }
    void CmdError(string str)
    {
        if (cmd != null)
        {
            FlushLog();  
            cmd.LogError(str);            
        }
        else
        {
            logList.Add(new cacheLog(LogType.Error, str));
        }
    }
    /// <summary>
    /// Requires cmd to be non-null; messages are replayed by their stored type and the queue is
    /// then emptied.
    /// </summary>
    void FlushLog()
    {
        for (int i = 0; i < logList.Count; i++)
        {
            cacheLog t = logList[i];
            switch (t.type)
            {            
                case LogType.Warning:
                    cmd.LogWarning(t.msg);
                    break;            
                case LogType.Error:
                    cmd.LogError(t.msg);
                    break;
                default:
                    cmd.Log(t.msg);
                    break;
            }
        }
        logList.Clear();
    }
    /// <summary>
    /// Assert is shown as a warning and Exception as an error.
    /// </summary>
    void Log2Cmd(string str, LogType type)
    {       
        switch (type)
        {
            case LogType.Log:
                CmdLog(str);
                break;
            case LogType.Warning:
            case LogType.Assert:
                CmdWarning(str);    
                break;
            case LogType.Error:
            case LogType.Exception:
                CmdError(str);                
                break;            
        }  
    }
    /// <summary>
    /// For non-Log types, the stack is forwarded and written as a separate message, with
    /// Debugger.threadStack taking its place when set; an empty stack is skipped. threadStack is
    /// reset at the end, so an override applies to one message only.
    /// </summary>
    public void Log(string str, string stack , LogType type)
    {       
        Log2Cmd(str, type);
        Write(str);
        if (type != LogType.Log)
        {
            if (Debugger.threadStack != string.Empty)
            {
                stack = Debugger.threadStack;
            }          
            if (stack != string.Empty)
            {            
                Log2Cmd(stack, type);
                Write(stack);
            }
        }
        OnLogCallBack(str, stack, type);
        Debugger.threadStack = string.Empty;
    }
    
    /// <summary>
    /// Keeps only the latest 16 entries by dropping the oldest first.
    /// </summary>
    void AddToHistory(string str)
    {
        if (history.Count >= 16)
        {
            history.RemoveAt(0);
        }
        history.Add(str);
    }   
    public void GetHistory(StringBuilder sb)
    {
        for (int i = 0; i < history.Count; i++)
        {
            sb.AppendLine(history[i]);
        }
    }

    /// <summary>
    /// One queued message kept until a console is attached.
    /// </summary>
    class cacheLog
    {
        public LogType type;
        public string msg;
        public cacheLog(LogType type, string msg)
        {
            this.type = type;
            this.msg = msg;
        }
    }
}
