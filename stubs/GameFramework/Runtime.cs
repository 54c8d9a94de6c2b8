// Stand-in for UnityGameFramework.Runtime (not served; plain stand-in): component registry, Log, events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameFramework;
using GameFramework.Event;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>The framework's static registry of the components on the GameEntry object.</summary>
    public static class GameEntry
    {
        static readonly List<GameFrameworkComponent> s_Components = new List<GameFrameworkComponent>();

        public static T GetComponent<T>() where T : GameFrameworkComponent => (T)GetComponent(typeof(T));

        /// <summary>
        /// Unlike Game Framework, which matches only the exact type, this stub falls back to a
        /// registered component derived from the type.
        /// </summary>
        public static GameFrameworkComponent GetComponent(Type type)
        {
            foreach (var c in s_Components) if (c.GetType() == type && c) return c;
            foreach (var c in s_Components) if (type.IsInstanceOfType(c) && c) return c;
            return null;
        }

        internal static void RegisterComponent(GameFrameworkComponent component)
        {
            if (component == null) { Log.Error("Game Framework component is invalid."); return; }
            var type = component.GetType();
            s_Components.RemoveAll(c => !c); // a component of a destroyed GameEntry object gives way
            if (s_Components.Any(c => c.GetType() == type))
            {
                Log.Error("Game Framework component type '{0}' is already exist.", type.FullName);
                return;
            }
            s_Components.Add(component);
        }
    }

    /// <summary>Base of every framework component; registers itself in Awake.</summary>
    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        protected virtual void Awake() => GameEntry.RegisterComponent(this);
    }

    /// <summary>Framework log: writes to stdout with the level as prefix.</summary>
    public static class Log
    {
        /// <summary>
        /// Writes to standard output, whereas Game Framework's Log goes through its log helper to
        /// the Unity console.
        /// </summary>
        static void Write(string level, object message) => Console.WriteLine("[" + level + "] " + message);
        static void Write(string level, string format, object[] args)
        {
            string text;
            try { text = args == null || args.Length == 0 ? format : string.Format(format ?? string.Empty, args); }
            catch (FormatException) { text = format + " " + string.Join(", ", args); }
            Write(level, (object)text);
        }

        public static void Info(string message) => Write("Info", (object)message);
        public static void Info(string format, params object[] args) => Write("Info", format, args);
        public static void Warning(object message) => Write("Warning", message);
        public static void Warning(string message) => Write("Warning", (object)message);
        public static void Warning(string format, params object[] args) => Write("Warning", format, args);
        public static void Error(string message) => Write("Error", (object)message);
        public static void Error(string format, params object[] args) => Write("Error", format, args);
    }

    /// <summary>Asset names ("Assets/GameMain/...") to files on disk: relative to the folder that holds Assets/.</summary>
    internal static class AssetFiles
    {
        public static string FullPath(string assetName) =>
            Path.IsPathRooted(assetName) ? assetName : Views.FullPath(assetName);
    }

    /// <summary>Game events: Fire dispatches on the next frame (in this component's Update), FireNow at once.</summary>
    public sealed class EventComponent : GameFrameworkComponent
    {
        readonly Dictionary<int, List<EventHandler<GameEventArgs>>> m_Handlers = new Dictionary<int, List<EventHandler<GameEventArgs>>>();
        readonly List<(object sender, GameEventArgs e, int frame)> m_Queue = new List<(object, GameEventArgs, int)>();

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            if (handler == null) throw new GameFrameworkException("Event handler is invalid.");
            if (!m_Handlers.TryGetValue(id, out var l)) m_Handlers[id] = l = new List<EventHandler<GameEventArgs>>();
            if (l.Contains(handler)) throw new GameFrameworkException(Utility.Text.Format("Event '{0}' not allow duplicate handler.", id));
            l.Add(handler);
        }

        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            if (handler == null) throw new GameFrameworkException("Event handler is invalid.");
            if (!m_Handlers.TryGetValue(id, out var l) || !l.Remove(handler))
                throw new GameFrameworkException(Utility.Text.Format("Event '{0}' not exists specified handler.", id));
        }

        public bool Check(int id, EventHandler<GameEventArgs> handler) => m_Handlers.TryGetValue(id, out var l) && l.Contains(handler);

        public void Fire(object sender, GameEventArgs e)
        {
            if (e == null) throw new GameFrameworkException("Event is invalid.");
            lock (m_Queue) m_Queue.Add((sender, e, Time.frameCount));
        }

        public void FireNow(object sender, GameEventArgs e)
        {
            if (e == null) throw new GameFrameworkException("Event is invalid.");
            try { Dispatch(sender, e); }
            finally { ReferencePool.Release(e); }
        }

        void Dispatch(object sender, GameEventArgs e)
        {
            if (!m_Handlers.TryGetValue(e.Id, out var l) || l.Count == 0) return;
            foreach (var h in l.ToArray())
                if (l.Contains(h)) h(sender, e); // a handler removed by an earlier one is skipped
        }

        void Update()
        {
            List<(object sender, GameEventArgs e, int frame)> due;
            lock (m_Queue)
            {
                // An event waits here for a later frame, whereas Game Framework's pool handles
                // everything queued whenever its Update runs.
                due = m_Queue.Where(q => q.frame < Time.frameCount).ToList();
                m_Queue.RemoveAll(q => q.frame < Time.frameCount);
            }
            foreach (var (sender, e, _) in due)
            {
                try { Dispatch(sender, e); }
                catch (Exception ex) { UnityEngine.Debug.LogException(ex); }
                finally { ReferencePool.Release(e); }
            }
        }
    }
}
