// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: attributes. RequireComponent keeps its component types (m_Type0..m_Type2) for AddComponent.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public Type m_Type0, m_Type1, m_Type2; public RequireComponent(Type t) { m_Type0 = t; } public RequireComponent(Type t, Type t2) : this(t) { m_Type1 = t2; } public RequireComponent(Type t, Type t2, Type t3) : this(t, t2) { m_Type2 = t3; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute {}
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute {}
    [AttributeUsage(AttributeTargets.All)] public sealed class ExecuteInEditMode : Attribute {}
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) {} public AddComponentMenu(string m, int o) {} }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute {}
    /// <summary>
    /// RangeAttribute drops its bounds in this stub; the engine keeps them as its min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float a, float b) {} }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) {} }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string t) {} }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute {}
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute {}
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string n) {} }
    public sealed class NonSerialized : Attribute {}
}
