// Stand-in for UnityEngine Debug, Random, Resources, TextAsset, the inspector attributes, SceneManagement, Assertions and Rendering (engine, not rebuilt): logs go to stdout, Random is seeded differently on each start unless UNITY_RANDOM_SEED fixes the seed, assets load from Assets/GameMain/.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine("[Exception] " + exception);
    }

    /// <summary>Range(int,int) excludes max, Range(float,float) includes it. Seeded anew on each start, as the engine's is; the environment variable UNITY_RANDOM_SEED fixes the seed.</summary>
    public static class Random
    {
        static System.Random rng = int.TryParse(Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED"), out var seed) ? new System.Random(seed) : new System.Random();
        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive == maxExclusive ? minInclusive
            : minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive) : rng.Next(maxExclusive + 1, minInclusive + 1);
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)(rng.Next(0, 1 << 24) / (double)((1 << 24) - 1)) * (maxInclusive - minInclusive);
    }

    /// <summary>A text file asset (Views make them for TextAsset fields; Resources.Load reads them).</summary>
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text ?? ""; }
        public string text { get; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        /// <summary>Stand-in only: an asset by its full asset path ("Assets/GameMain/..."): a view for GameObject (".prefab" -> ".json"),
        /// the file's text for TextAsset, a blank placeholder named after the path for art and clips; null when the file is missing.</summary>
        public static Object LoadAsset(string assetPath, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object) && (assetPath.EndsWith(".prefab") || assetPath.EndsWith(".json")))
                return Views.Load(assetPath);
            if (!File.Exists(Views.FullPath(assetPath))) return null;
            if (type == typeof(TextAsset) || type == typeof(Object))
                return new TextAsset(File.ReadAllText(Views.FullPath(assetPath))) { name = Path.GetFileNameWithoutExtension(assetPath) };
            if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
            var a = (Object)Activator.CreateInstance(type, true);
            a.name = Path.GetFileNameWithoutExtension(assetPath);
            if (a is Texture2D tex) tex.LoadImage(File.ReadAllBytes(Views.FullPath(assetPath)));
            return a;
        }
    }

    // Inspector attributes: markers only.
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }

    /// <summary>Marker: the components a behaviour expects beside it (the views list them).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception { public AssertionException(string message) : base(message) { } }
}

namespace UnityEngine.Rendering
{
    // Imported by one script without use; the namespace holds what a renderer would read.
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
