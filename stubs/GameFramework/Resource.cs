// Stand-in for UnityGameFramework.Runtime resources and scenes (not served; plain stand-in): assets read from Assets/GameMain/, scenes without content.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameFramework;
using GameFramework.Event;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>LoadAsset answers on the next frame: a view template for .prefab, a TextAsset for text files,
    /// blank placeholders for art and clips (by the asked type or the extension); the failure callback when the file is missing.</summary>
    public sealed class ResourceComponent : GameFrameworkComponent
    {
        static readonly Dictionary<string, string> s_TypeByExtension = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".prefab", "UnityEngine.GameObject" }, { ".txt", "UnityEngine.TextAsset" }, { ".json", "UnityEngine.TextAsset" },
            { ".bytes", "UnityEngine.TextAsset" }, { ".xml", "UnityEngine.TextAsset" }, { ".csv", "UnityEngine.TextAsset" },
            { ".png", "UnityEngine.Texture2D" }, { ".jpg", "UnityEngine.Texture2D" }, { ".jpeg", "UnityEngine.Texture2D" },
            { ".tga", "UnityEngine.Texture2D" }, { ".psd", "UnityEngine.Texture2D" }, { ".spriteatlas", "UnityEngine.U2D.SpriteAtlas" },
            { ".anim", "UnityEngine.AnimationClip" }, { ".wav", "UnityEngine.AudioClip" }, { ".mp3", "UnityEngine.AudioClip" },
            { ".ogg", "UnityEngine.AudioClip" }, { ".mat", "UnityEngine.Material" },
        };

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks) => LoadAsset(assetName, null, 0, loadAssetCallbacks, null);
        public void LoadAsset(string assetName, int priority, LoadAssetCallbacks loadAssetCallbacks) => LoadAsset(assetName, null, priority, loadAssetCallbacks, null);

        public void LoadAsset(string assetName, Type assetType, int priority, LoadAssetCallbacks loadAssetCallbacks, object userData)
        {
            if (string.IsNullOrEmpty(assetName)) { Log.Error("Asset name is invalid."); return; }
            if (!assetName.StartsWith("Assets/", StringComparison.Ordinal)) { Log.Error("Asset name '{0}' is invalid.", assetName); return; }
            if (loadAssetCallbacks == null) throw new GameFrameworkException("Load asset callbacks is invalid.");
            float start = Time.unscaledTime;
            EngineLoop.Post(() =>
            {
                var asset = LoadNow(assetName, assetType, out var status, out var error);
                if (asset != null) loadAssetCallbacks.LoadAssetSuccessCallback(assetName, asset, Time.unscaledTime - start, userData);
                else if (loadAssetCallbacks.LoadAssetFailureCallback != null) loadAssetCallbacks.LoadAssetFailureCallback(assetName, status, error, userData);
                else Log.Error("Can not load asset '{0}': {1}", assetName, error);
            });
        }

        /// <summary>Stand-in only: the asset at once (null when missing).</summary>
        public static UnityEngine.Object LoadNow(string assetName, Type assetType, out LoadResourceStatus status, out string errorMessage)
        {
            status = LoadResourceStatus.Success; errorMessage = null;
            var type = assetType;
            if (type == null || type == typeof(UnityEngine.Object))
                type = s_TypeByExtension.TryGetValue(Path.GetExtension(assetName), out var tn) ? FindEngineType(tn) : null;
            type ??= typeof(TextAsset);
            bool isView = type == typeof(GameObject);
            bool exists = isView ? Views.Exists(assetName) : File.Exists(Views.FullPath(assetName));
            if (!exists)
            {
                status = LoadResourceStatus.NotExist;
                errorMessage = Utility.Text.Format("Asset '{0}' is not exist.", assetName);
                return null;
            }
            UnityEngine.Object asset = null;
            try { asset = Resources.LoadAsset(assetName, type); }
            catch (Exception e) { errorMessage = e.Message; }
            if (asset == null)
            {
                status = LoadResourceStatus.TypeError;
                errorMessage ??= Utility.Text.Format("Can not load asset '{0}' as '{1}'.", assetName, type.FullName);
            }
            return asset;
        }

        static Type FindEngineType(string fullName) => typeof(GameObject).Assembly.GetType(fullName);
    }

    /// <summary>Scenes have no content here: LoadScene only keeps the names and raise the events on later frames.</summary>
    public sealed class SceneComponent : GameFrameworkComponent
    {
        readonly List<string> m_Loaded = new List<string>();
        readonly List<string> m_Loading = new List<string>();
        readonly List<string> m_Unloading = new List<string>();

        public bool SceneIsLoaded(string sceneAssetName) => m_Loaded.Contains(sceneAssetName);
        public bool SceneIsLoading(string sceneAssetName) => m_Loading.Contains(sceneAssetName);
        public bool SceneIsUnloading(string sceneAssetName) => m_Unloading.Contains(sceneAssetName);
        public void LoadScene(string sceneAssetName, int priority, object userData)
        {
            if (string.IsNullOrEmpty(sceneAssetName)) { Log.Error("Scene asset name is invalid."); return; }
            if (!sceneAssetName.StartsWith("Assets/", StringComparison.Ordinal) || !sceneAssetName.EndsWith(".unity", StringComparison.Ordinal))
            { Log.Error("Scene asset name '{0}' is invalid.", sceneAssetName); return; }
            if (SceneIsUnloading(sceneAssetName)) throw new GameFrameworkException(Utility.Text.Format("Scene asset '{0}' is being unloaded.", sceneAssetName));
            if (SceneIsLoading(sceneAssetName)) throw new GameFrameworkException(Utility.Text.Format("Scene asset '{0}' is being loaded.", sceneAssetName));
            if (SceneIsLoaded(sceneAssetName)) throw new GameFrameworkException(Utility.Text.Format("Scene asset '{0}' is already loaded.", sceneAssetName));
            m_Loading.Add(sceneAssetName);
            float start = Time.unscaledTime;
            Later(2, () =>
            {
                m_Loading.Remove(sceneAssetName);
                m_Loaded.Add(sceneAssetName);
                Events?.FireNow(this, LoadSceneSuccessEventArgs.Create(sceneAssetName, Time.unscaledTime - start, userData));
            });
        }

        readonly List<(int frame, Action action)> m_Pending = new List<(int, Action)>();
        void Later(int frames, Action a) => m_Pending.Add((Time.frameCount + frames, a));

        void Update()
        {
            var due = m_Pending.Where(p => p.frame <= Time.frameCount).ToList();
            m_Pending.RemoveAll(p => p.frame <= Time.frameCount);
            foreach (var p in due)
                try { p.action(); } catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        EventComponent Events => GameEntry.GetComponent<EventComponent>();
    }

    public sealed class LoadSceneSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadSceneSuccessEventArgs).GetHashCode();
        public override int Id => EventId;
        public string SceneAssetName { get; private set; }
        public object UserData { get; private set; }
        public static LoadSceneSuccessEventArgs Create(string sceneAssetName, float duration, object userData)
        {
            var e = ReferencePool.Acquire<LoadSceneSuccessEventArgs>();
            e.SceneAssetName = sceneAssetName; e.UserData = userData;
            return e;
        }
        public override void Clear() { SceneAssetName = null; UserData = null; }
    }

    public sealed class LoadSceneFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadSceneFailureEventArgs).GetHashCode();
        public override int Id => EventId;
        public string SceneAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
        public override void Clear() { SceneAssetName = null; ErrorMessage = null; UserData = null; }
    }
}
