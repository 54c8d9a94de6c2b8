// Stand-in for UnityEngine Debug, Random, Resources, TextAsset, the inspector attributes, SceneManagement, Assertions and Rendering (engine, not rebuilt): logs go to stdout, Random is seeded and repeatable, assets load from Assets/GameMain/.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Console.WriteLine("[Exception] " + exception);
    }

    /// <summary>Range(int,int) excludes max, Range(float,float) includes it. Seeded with a fixed seed so runs repeat; InitState reseeds.</summary>
    public static class Random
    {
        static System.Random rng = new System.Random(12345);
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float value => (float)rng.NextDouble();
        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive == maxExclusive ? minInclusive
            : minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive) : rng.Next(maxExclusive + 1, minInclusive + 1);
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)(rng.Next(0, 1 << 24) / (double)((1 << 24) - 1)) * (maxInclusive - minInclusive);
    }

    /// <summary>A text file asset (Views make them for TextAsset fields; Resources.Load reads them).</summary>
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text ?? ""; m_Bytes = System.Text.Encoding.UTF8.GetBytes(this.text); }
        public string text { get; }
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        /// <summary>Resources.Load path (no extension) under Assets/GameMain/Resources/.</summary>
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            var baseName = "Assets/GameMain/Resources/" + path;
            var dir = Path.GetDirectoryName(Views.FullPath(baseName));
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                {
                    var asset = LoadAsset(baseName + Path.GetExtension(f), systemTypeInstance);
                    if (asset) return asset;
                }
            return null;
        }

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

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    // Inspector attributes: markers only.
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

    /// <summary>Marker: the components a behaviour expects beside it (the views list them).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => !string.IsNullOrEmpty(name);
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>There is no scene content here: loading a scene only changes the active scene's name and raises sceneLoaded next frame.</summary>
    public static class SceneManager
    {
        static Scene active = new Scene { name = "Launch" };
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var s = new Scene { name = sceneName };
            if (mode == LoadSceneMode.Single) active = s;
            EngineLoop.Post(() => sceneLoaded?.Invoke(s, mode));
        }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception { public AssertionException(string message) : base(message) { } }

    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) throw new AssertionException(message ?? "Assertion failed: expected true"); }
        public static void IsNotNull(object value, string message = null)
        {
            if (value == null || value is Object o && !o) throw new AssertionException(message ?? "Assertion failed: value is null");
        }
    }
}

namespace UnityEngine.Rendering
{
    // Imported by one script without use; the namespace holds what a renderer would read.
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
