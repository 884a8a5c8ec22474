// Stand-in for xLua's code-generation attributes: markers only, nothing reads them here.
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.All)]
    public class LuaCallCSharpAttribute : Attribute
    {
    }
}
