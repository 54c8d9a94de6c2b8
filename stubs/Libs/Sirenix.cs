// Stand-in for Odin Inspector (Sirenix): the base class and the namespaces the scripts import; inspector-only, so no editor work.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    /// <summary>A MonoBehaviour whose non-Unity-serializable fields (dictionaries...) Odin serializes; here a plain MonoBehaviour,
    /// the view loader fills its fields like any other component's.</summary>
    public abstract class SerializedMonoBehaviour : MonoBehaviour { }
}

namespace Sirenix.Serialization
{
    /// <summary>Marks a field for Odin serialization (imported by several forms, used by none; it keeps the namespace).</summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
    public sealed class OdinSerializeAttribute : System.Attribute { }
}

namespace Sirenix.Utilities
{
    /// <summary>Odin's string helpers (the namespace is imported by several scripts).</summary>
    public static class StringExtensions { }
}
