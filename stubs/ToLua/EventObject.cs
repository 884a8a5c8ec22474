// Stand-in for tolua's event plumbing: "obj.Event = obj.Event + f" in Lua builds an EventObject
// (op Add or Sub, and the Lua function) that the wrap's setter applies, and a delegate made for a
// Lua function has a LuaDelegate as its target so that the function can be found again.
namespace LuaInterface
{
    public enum EventOp
    {
        None, Add, Sub,
    }

    public class EventObject
    {
        public EventOp op = EventOp.None;
        public LuaFunction func;
        public readonly string name;

        public EventObject(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return "event " + name;
        }
    }

    public class LuaDelegate
    {
        public LuaFunction func;

        public LuaDelegate(LuaFunction func)
        {
            this.func = func;
        }
    }
}
