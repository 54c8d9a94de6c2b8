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
        public abstract void Clear();
    }

    public abstract class Variable<T> : Variable
    {
        public T Value { get; set; }
        public override void Clear() => Value = default;
        public override string ToString() => Value?.ToString() ?? "<Null>";
    }

    public sealed class VarString : Variable<string>
    {
        public static implicit operator VarString(string value) => new VarString { Value = value };
        public static implicit operator string(VarString value) => value?.Value;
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
    public interface IUIForm { }
}

namespace GameFramework.Entity
{
    // Note: no ShowEntitySuccessEventArgs here (it lives in UnityGameFramework.Runtime only; CarPanel imports both).
    public interface IEntity { }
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
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback)
        {
            LoadAssetSuccessCallback = loadAssetSuccessCallback ?? throw new GameFrameworkException("Load asset success callback is invalid.");
            LoadAssetFailureCallback = loadAssetFailureCallback;
        }
        public LoadAssetSuccessCallback LoadAssetSuccessCallback { get; }
        public LoadAssetFailureCallback LoadAssetFailureCallback { get; }
    }
}
