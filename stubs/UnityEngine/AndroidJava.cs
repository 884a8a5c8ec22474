// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and the Android SDK
// behind it. There is no Java VM: every call is written to the log ("AndroidJava: Class.method(args)"),
// and calls that return a value return the type's empty value (an empty string, a new object).
// The requests made to the game's activity (UnityPlayer.currentActivity) that expect an answer
// get it on the next frame the way the real SDK answers: UnitySendMessage to the game's receiver,
// here the method "AndroidCallBack" of every live object that has one, with the "kind|..." string
// the SDK sends:
//   pay(pointId, ...)            -> "pay|<pointId>|0|0|none|1"   (not paid)
//   zennebexShow(pointId, where, level, ...) / zennebexPU(where, level, points)
//                                -> "ui_push|0|<pointId or points>|<where>_<level>" (nothing bought)
//   dialog_Exit()                -> "dialog_Exit|1" (the player stays in the game)
// The activity's launch arguments (androidArgs(name)) come from LaunchArgs, the settings of this
// stand-in device; a name not set there is "".
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly List<string> s_Answers = new List<string>();

        /// <summary>The launch arguments the activity hands the game (androidArgs), by name.</summary>
        public static readonly Dictionary<string, string> LaunchArgs = new Dictionary<string, string>
        {
            { "channelid", "0" }, { "gameid", "0" }, { "gameversion", "1.0" }, { "userid", "headless" },
            { "channelname", "headless" }, { "screenwidth", "1280" }, { "screenheight", "720" },
        };
        readonly string m_Class;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Class = className;
            Log("new " + className, args);
        }

        /// <summary>A Java object handed back by a call (not constructed by the game): not logged.</summary>
        AndroidJavaObject(string className, bool returned) { m_Class = className; }

        static void Log(string what, object[] args)
        {
            var sb = new StringBuilder("AndroidJava: ").Append(what).Append('(');
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0) sb.Append(", ");
                AndroidJavaObject o = args[i] as AndroidJavaObject;
                sb.Append(o != null ? o.m_Class : args[i] == null ? "null" : args[i].ToString());
            }
            Debug.Log(sb.Append(')').ToString());
        }

        static T Empty<T>(string className)
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className, true);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Log(m_Class + "." + methodName, args);
            if (m_Class.EndsWith(".currentActivity")) Answer(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Log(m_Class + "." + methodName, args);
            string value;
            if (typeof(T) == typeof(string) && methodName == "androidArgs" && LaunchArgs.TryGetValue(Arg(args, 0), out value))
                return (T)(object)value;
            return Empty<T>(m_Class + "." + methodName);
        }

        public void CallStatic(string methodName, params object[] args) { Log(m_Class + "." + methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Log(m_Class + "." + methodName, args);
            return Empty<T>(m_Class + "." + methodName);
        }

        public T Get<T>(string fieldName) { Log(m_Class + "." + fieldName, new object[0]); return Empty<T>(m_Class + "." + fieldName); }
        public T GetStatic<T>(string fieldName) { Log(m_Class + "." + fieldName, new object[0]); return Empty<T>(m_Class + "." + fieldName); }

        public void Dispose() { }

        static string Arg(object[] args, int i) { return i < args.Length && args[i] != null ? args[i].ToString() : ""; }

        /// <summary>Queues the SDK's answer to the requests the game waits on.</summary>
        static void Answer(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "pay": s_Answers.Add("pay|" + Arg(args, 0) + "|0|0|none|1"); break;
                case "zennebexShow": s_Answers.Add("ui_push|0|" + Arg(args, 0) + "|" + Arg(args, 1) + "_" + Arg(args, 2)); break;
                case "zennebexPU": s_Answers.Add("ui_push|0|" + Arg(args, 2) + "|" + Arg(args, 0) + "_" + Arg(args, 1)); break;
                case "dialog_Exit": s_Answers.Add("dialog_Exit|1"); break;
            }
        }

        internal static void DropAnswers() { s_Answers.Clear(); }

        /// <summary>Frame loop: sends the queued answers (UnitySendMessage "AndroidCallBack").</summary>
        internal static void DeliverAnswers()
        {
            if (s_Answers.Count == 0) return;
            string[] answers = s_Answers.ToArray();
            s_Answers.Clear();
            foreach (string a in answers)
            {
                Debug.Log("AndroidJava: UnitySendMessage AndroidCallBack(" + a + ")");
                foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                    go.SendMessage("AndroidCallBack", a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
