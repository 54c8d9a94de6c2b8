// Stand-in for the GameFramework core library (not served; plain stand-in): exceptions, reference pool, Utility, event args, variables.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameFramework
{
    public class GameFrameworkException : Exception
    {
        public GameFrameworkException() { }
        public GameFrameworkException(string message) : base(message) { }
        public GameFrameworkException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>An object that the reference pool hands out again after Clear().</summary>
    public interface IReference
    {
        void Clear();
    }

    public static class ReferencePool
    {
        static readonly Dictionary<Type, Queue<IReference>> s_Pools = new Dictionary<Type, Queue<IReference>>();

        public static T Acquire<T>() where T : class, IReference, new() => (T)Acquire(typeof(T));

        public static IReference Acquire(Type referenceType)
        {
            if (referenceType == null || !typeof(IReference).IsAssignableFrom(referenceType))
                throw new GameFrameworkException("Reference type is invalid.");
            lock (s_Pools)
                if (s_Pools.TryGetValue(referenceType, out var q) && q.Count > 0) return q.Dequeue();
            return (IReference)Activator.CreateInstance(referenceType, true);
        }

        public static void Release(IReference reference)
        {
            if (reference == null) throw new GameFrameworkException("Reference is invalid.");
            reference.Clear();
            lock (s_Pools)
            {
                if (!s_Pools.TryGetValue(reference.GetType(), out var q)) s_Pools[reference.GetType()] = q = new Queue<IReference>();
                if (!q.Contains(reference)) q.Enqueue(reference);
            }
        }

        public static void ClearAll() { lock (s_Pools) s_Pools.Clear(); }
    }

    public static partial class Utility
    {
        public static class Text
        {
            public static string Format(string format, params object[] args)
            {
                if (format == null) throw new GameFrameworkException("Format is invalid.");
                return args == null || args.Length == 0 ? format : string.Format(format, args);
            }
        }

        public static class Converter
        {
            public static string GetString(byte[] value) => GetString(value, 0, value?.Length ?? 0);
            public static string GetString(byte[] value, int startIndex, int length)
            {
                if (value == null) throw new GameFrameworkException("Value is invalid.");
                return Encoding.UTF8.GetString(value, startIndex, length);
            }
            public static byte[] GetBytes(string value) => Encoding.UTF8.GetBytes(value ?? throw new GameFrameworkException("Value is invalid."));
        }

        public static class Path
        {
            public static string GetRegularPath(string path) => path?.Replace('\\', '/');
            public static string GetRemotePath(string path)
            {
                var regular = GetRegularPath(path);
                if (regular == null) return null;
                return regular.Contains("://") ? regular : ("file:///" + regular).Replace("file:////", "file:///");
            }
        }

        public static class Json
        {
            public static string ToJson(object obj) => Newtonsoft.Json.JsonConvert.SerializeObject(obj);
            public static T ToObject<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
            public static object ToObject(Type objectType, string json) => Newtonsoft.Json.JsonConvert.DeserializeObject(json, objectType);
        }
    }

    public abstract class GameFrameworkEventArgs : EventArgs, IReference
    {
        public abstract void Clear();
    }

    public abstract class BaseEventArgs : GameFrameworkEventArgs
    {
        public abstract int Id { get; }
    }

    /// <summary>A typed value kept in a data node or an FSM.</summary>
    public abstract class Variable : IReference
    {
        public abstract Type Type { get; }
        public abstract object GetValue();
        public abstract void SetValue(object value);
        public abstract void Clear();
    }

    public abstract class Variable<T> : Variable
    {
        public T Value { get; set; }
        public override Type Type => typeof(T);
        public override object GetValue() => Value;
        public override void SetValue(object value) => Value = (T)value;
        public override void Clear() => Value = default;
        public override string ToString() => Value?.ToString() ?? "<Null>";
    }

    public sealed class VarBoolean : Variable<bool>
    {
        public static implicit operator VarBoolean(bool value) => new VarBoolean { Value = value };
        public static implicit operator bool(VarBoolean value) => value != null && value.Value;
    }
    public sealed class VarInt : Variable<int>
    {
        public static implicit operator VarInt(int value) => new VarInt { Value = value };
        public static implicit operator int(VarInt value) => value?.Value ?? 0;
    }
    public sealed class VarInt32 : Variable<int>
    {
        public static implicit operator VarInt32(int value) => new VarInt32 { Value = value };
        public static implicit operator int(VarInt32 value) => value?.Value ?? 0;
    }
    public sealed class VarLong : Variable<long>
    {
        public static implicit operator VarLong(long value) => new VarLong { Value = value };
        public static implicit operator long(VarLong value) => value?.Value ?? 0;
    }
    public sealed class VarFloat : Variable<float>
    {
        public static implicit operator VarFloat(float value) => new VarFloat { Value = value };
        public static implicit operator float(VarFloat value) => value?.Value ?? 0;
    }
    public sealed class VarSingle : Variable<float>
    {
        public static implicit operator VarSingle(float value) => new VarSingle { Value = value };
        public static implicit operator float(VarSingle value) => value?.Value ?? 0;
    }
    public sealed class VarDouble : Variable<double>
    {
        public static implicit operator VarDouble(double value) => new VarDouble { Value = value };
        public static implicit operator double(VarDouble value) => value?.Value ?? 0;
    }
    public sealed class VarString : Variable<string>
    {
        public static implicit operator VarString(string value) => new VarString { Value = value };
        public static implicit operator string(VarString value) => value?.Value;
    }
    public sealed class VarObject : Variable<object>
    {
        // No implicit conversion from object (C# forbids user conversions from object).
        public static VarObject Create(object value) => new VarObject { Value = value };
    }
}

namespace GameFramework.Event
{
    /// <summary>Base of every game event; Id tells the subscribers apart.</summary>
    public abstract class GameEventArgs : BaseEventArgs
    {
    }
}

namespace GameFramework.UI
{
    public interface IUIForm
    {
        int SerialId { get; }
        string UIFormAssetName { get; }
        object Handle { get; }
        IUIGroup UIGroup { get; }
        int DepthInUIGroup { get; }
        bool PauseCoveredUIForm { get; }
    }

    public interface IUIGroup
    {
        string Name { get; }
        int Depth { get; set; }
        bool Pause { get; set; }
        int UIFormCount { get; }
        IUIForm CurrentUIForm { get; }
        IUIGroupHelper Helper { get; }
        bool HasUIForm(int serialId);
        bool HasUIForm(string uiFormAssetName);
        IUIForm GetUIForm(int serialId);
        IUIForm GetUIForm(string uiFormAssetName);
        IUIForm[] GetAllUIForms();
    }

    public interface IUIGroupHelper
    {
        void SetDepth(int depth);
    }
}

namespace GameFramework.Entity
{
    // Note: no ShowEntitySuccessEventArgs here (it lives in UnityGameFramework.Runtime only; CarPanel imports both).
    public interface IEntity
    {
        int Id { get; }
        string EntityAssetName { get; }
        object Handle { get; }
        IEntityGroup EntityGroup { get; }
    }

    public interface IEntityGroup
    {
        string Name { get; }
        int EntityCount { get; }
        bool HasEntity(int entityId);
        IEntity GetEntity(int entityId);
        IEntity[] GetAllEntities();
    }
}

namespace GameFramework.Localization
{
    public enum Language { Unspecified = 0, ChineseSimplified, ChineseTraditional, English }
}

namespace GameFramework.Resource
{
    public enum LoadResourceStatus { Success = 0, NotExist, NotReady, DependencyError, TypeError, AssetError }

    public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);
    public delegate void LoadAssetFailureCallback(string assetName, LoadResourceStatus status, string errorMessage, object userData);

    public sealed class LoadAssetCallbacks
    {
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback) : this(loadAssetSuccessCallback, null) { }
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback)
        {
            LoadAssetSuccessCallback = loadAssetSuccessCallback ?? throw new GameFrameworkException("Load asset success callback is invalid.");
            LoadAssetFailureCallback = loadAssetFailureCallback;
        }
        public LoadAssetSuccessCallback LoadAssetSuccessCallback { get; }
        public LoadAssetFailureCallback LoadAssetFailureCallback { get; }
    }
}
