// Stand-in for XLua's LuaCallCSharp attribute (marks classes for Lua bindings; no Lua runs here).
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate)]
    public class LuaCallCSharpAttribute : Attribute { }
}
