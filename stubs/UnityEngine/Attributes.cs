// Stand-in for the Unity engine (not rebuilt): inspector and component attributes (they only mark code).
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }

    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    // AddComponent adds the required type first when the object lacks it, as Unity does.
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type type) { types = new[] { type }; }
    }
}
