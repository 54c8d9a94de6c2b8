// Stand-in for UnityGameFramework.Runtime UI (not served; plain stand-in): UI groups, forms opened from views, form logic lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using GameFramework.UI;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>Base of the project's UI group helper (MUGUIGroupHelper).</summary>
    public abstract class UIGroupHelperBase : MonoBehaviour
    {
        public abstract void SetDepth(int depth);
    }

    /// <summary>Used when uiGroupHelperTypeName names no type.</summary>
    public class DefaultUIGroupHelper : UIGroupHelperBase
    {
        public override void SetDepth(int depth) { }
    }

    /// <summary>Base of every form script; the framework drives it through these protected methods.</summary>
    public abstract class UIFormLogic : MonoBehaviour
    {
        bool m_Available, m_Visible;
        UIForm m_UIForm;
        int m_OriginalLayer;

        public UIForm UIForm => m_UIForm;
        public string Name { get => gameObject.name; set => gameObject.name = value; }
        public bool Visible
        {
            get => m_Available && m_Visible;
            set
            {
                if (!m_Available) { Log.Warning("UI form '{0}' is not available.", Name); return; }
                if (m_Visible == value) return;
                m_Visible = value;
                InternalSetVisible(value);
            }
        }

        protected virtual void OnInit(object userData)
        {
            m_UIForm = GetComponent<UIForm>();
            m_OriginalLayer = gameObject.layer;
        }
        protected virtual void OnRecycle() { }
        protected virtual void OnOpen(object userData) { m_Available = true; Visible = true; }
        protected virtual void OnClose(bool isShutdown, object userData)
        {
            UIForm.SetLayerRecursively(gameObject, m_OriginalLayer);
            Visible = false;
            m_Available = false;
        }
        protected virtual void OnPause() { }
        protected virtual void OnResume() { }
        protected virtual void OnCover() { }
        protected virtual void OnReveal() { }
        protected virtual void OnUpdate(float elapseSeconds, float realElapseSeconds) { }
        protected virtual void OnDepthChanged(int uiGroupDepth, int depthInUIGroup) { }
        protected virtual void InternalSetVisible(bool visible) => gameObject.SetActive(visible);

        // Framework-side entry points; like UGF, an exception in a form's callback is logged, not thrown.
        void Guard(string what, Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                Log.Error("UI form '[{0}]{1}' {2} with exception '{3}'.", m_UIForm != null ? m_UIForm.SerialId : 0,
                    m_UIForm != null ? m_UIForm.UIFormAssetName : Name, what, e);
            }
        }
        internal void FwInit(object u) => Guard("OnInit", () => OnInit(u));
        internal void FwRecycle() => Guard("OnRecycle", OnRecycle);
        internal void FwOpen(object u) => Guard("OnOpen", () => OnOpen(u));
        internal void FwClose(bool s, object u) => Guard("OnClose", () => OnClose(s, u));
        internal void FwPause() => Guard("OnPause", OnPause);
        internal void FwResume() => Guard("OnResume", OnResume);
        internal void FwCover() => Guard("OnCover", OnCover);
        internal void FwReveal() => Guard("OnReveal", OnReveal);
        internal void FwUpdate(float e, float r) => Guard("OnUpdate", () => OnUpdate(e, r));
        internal void FwDepthChanged(int g, int d) => Guard("OnDepthChanged", () => OnDepthChanged(g, d));
    }

    /// <summary>Put on each opened form's root: serial id, asset name, group, logic.</summary>
    public sealed class UIForm : MonoBehaviour, IUIForm
    {
        public int SerialId { get; private set; }
        public string UIFormAssetName { get; private set; }
        internal UIGroup Group { get; private set; }
        public bool PauseCoveredUIForm { get; private set; }
        public UIFormLogic Logic { get; private set; }
        internal bool Paused, Covered, InUse;

        internal void OnInit(int serialId, string assetName, UIGroup group, bool pauseCovered, bool isNewInstance, object userData)
        {
            SerialId = serialId; UIFormAssetName = assetName; PauseCoveredUIForm = pauseCovered;
            if (isNewInstance) Group = group;
            if (!isNewInstance) return;
            Logic = GetComponent<UIFormLogic>();
            if (Logic == null) { Log.Error("UI form '{0}' can not get UI form logic.", gameObject.name); return; }
            Logic.FwInit(userData);
        }
        internal void OnDepthChanged(int groupDepth, int depthInGroup) { Logic?.FwDepthChanged(groupDepth, depthInGroup); }

        internal static void SetLayerRecursively(GameObject go, int layer)
        {
            go.layer = layer;
            for (int i = 0; i < go.transform.childCount; i++) SetLayerRecursively(go.transform.GetChild(i).gameObject, layer);
        }
    }

    internal sealed class UIGroup
    {
        internal readonly List<UIForm> Forms = new List<UIForm>(); // index 0 = top
        int m_Depth; bool m_Pause;
        public UIGroup(string name, int depth, UIGroupHelperBase helper) { Name = name; HelperBehaviour = helper; Depth = depth; }
        public string Name { get; }
        public UIGroupHelperBase HelperBehaviour { get; }
        public int Depth { get => m_Depth; set { m_Depth = value; HelperBehaviour.SetDepth(value); Refresh(); } }

        public void Refresh()
        {
            bool pause = m_Pause, cover = false;
            int depth = Forms.Count;
            foreach (var f in Forms.ToArray())
            {
                if (!Forms.Contains(f)) continue;
                f.OnDepthChanged(Depth, depth--);
                var logic = f.Logic;
                if (pause)
                {
                    if (!f.Covered) { f.Covered = true; logic?.FwCover(); }
                    if (!f.Paused) { f.Paused = true; logic?.FwPause(); }
                    continue;
                }
                if (f.Paused) { f.Paused = false; logic?.FwResume(); }
                if (f.PauseCoveredUIForm) pause = true;
                if (cover) { if (!f.Covered) { f.Covered = true; logic?.FwCover(); } }
                else { if (f.Covered) { f.Covered = false; logic?.FwReveal(); } cover = true; }
            }
            // keep the sibling order of the instances like the depth order (top form last)
            for (int i = Forms.Count - 1; i >= 0; i--) if (Forms[i]) Forms[i].transform.SetAsLastSibling();
        }

        public void Update(float elapse, float real)
        {
            foreach (var f in Forms.ToArray())
            {
                if (f.Paused) break;
                if (Forms.Contains(f) && f.Logic != null) f.Logic.FwUpdate(elapse, real);
            }
        }
    }

    /// <summary>UI forms: groups, open (view instance, OnInit once per instance, OnOpen), update, close, instance reuse.</summary>
    public sealed class UIComponent : GameFrameworkComponent
    {
        /// <summary>Full name of the UIGroupHelperBase type put on each group object (inspector value).</summary>
        public string uiGroupHelperTypeName = "UnityGameFramework.Runtime.DefaultUIGroupHelper";
        /// <summary>UI groups made at start (inspector value).</summary>
        public string[] uiGroupNames = Array.Empty<string>();

        void Start() { for (int i = 0; i < uiGroupNames.Length; i++) AddUIGroup(uiGroupNames[i], i); }

        readonly List<UIGroup> m_Groups = new List<UIGroup>();
        readonly List<UIForm> m_Instances = new List<UIForm>(); // every created instance, in use or cached
        readonly Queue<UIForm> m_RecycleQueue = new Queue<UIForm>();
        Transform m_InstanceRoot;
        int m_Serial;

        Transform InstanceRoot
        {
            get
            {
                if (m_InstanceRoot == null)
                {
                    var go = new GameObject("UI Form Instances");
                    go.transform.SetParent(transform, false);
                    m_InstanceRoot = go.transform;
                }
                return m_InstanceRoot;
            }
        }

        public bool HasUIGroup(string uiGroupName) => FindGroup(uiGroupName) != null;
        UIGroup FindGroup(string name) => m_Groups.FirstOrDefault(g => g.Name == name);

        public bool AddUIGroup(string uiGroupName) => AddUIGroup(uiGroupName, 0);
        public bool AddUIGroup(string uiGroupName, int depth)
        {
            if (string.IsNullOrEmpty(uiGroupName) || HasUIGroup(uiGroupName)) return false;
            var go = new GameObject(Utility.Text.Format("UI Group - {0}", uiGroupName));
            go.transform.SetParent(InstanceRoot, false);
            var type = FindType(uiGroupHelperTypeName);
            if (type == null || !typeof(UIGroupHelperBase).IsAssignableFrom(type))
            {
                Log.Error("Can not find UI group helper type '{0}'.", uiGroupHelperTypeName);
                type = typeof(DefaultUIGroupHelper);
            }
            var helper = (UIGroupHelperBase)go.AddComponent(type);
            helper.name = Utility.Text.Format("UI Group - {0}", uiGroupName);
            m_Groups.Add(new UIGroup(uiGroupName, depth, helper));
            return true;
        }

        internal static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            var t = Type.GetType(typeName);
            if (t != null) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(typeName);
                if (t != null) return t;
            }
            return null;
        }

        // ---- open ----
        public int OpenUIForm(string uiFormAssetName, string uiGroupName, int priority, bool pauseCoveredUIForm, object userData)
        {
            if (string.IsNullOrEmpty(uiFormAssetName)) throw new GameFrameworkException("UI form asset name is invalid.");
            if (string.IsNullOrEmpty(uiGroupName)) throw new GameFrameworkException("UI group name is invalid.");
            var group = FindGroup(uiGroupName);
            if (group == null)
            {
                Log.Warning("UI group '{0}' is not exist; adding it.", uiGroupName);
                AddUIGroup(uiGroupName);
                group = FindGroup(uiGroupName);
            }
            int serialId = ++m_Serial;
            var helperTransform = group.HelperBehaviour.transform;

            var form = m_Instances.FirstOrDefault(f => f && !f.InUse && f.UIFormAssetName == uiFormAssetName && f.Group == group);
            bool isNew = form == null;
            if (isNew)
            {
                GameObject template = null; string msg = null;
                try { template = Views.Load(uiFormAssetName); } catch (Exception e) { msg = e.Message; }
                if (template == null)
                {
                    msg ??= Utility.Text.Format("Can not load UI form '{0}': view not found.", uiFormAssetName);
                    Log.Warning("Open UI form failure, asset name '{0}', UI group name '{1}', pause covered UI form '{2}', error message '{3}'.",
                        uiFormAssetName, uiGroupName, pauseCoveredUIForm, msg);
                    return serialId;
                }
                var instance = (GameObject)UnityEngine.Object.Instantiate(template, helperTransform);
                form = instance.GetComponent<UIForm>() ?? instance.AddComponent<UIForm>();
                m_Instances.Add(form);
            }
            form.InUse = true;
            form.Paused = true; form.Covered = true;
            form.OnInit(serialId, uiFormAssetName, group, pauseCoveredUIForm, isNew, userData);
            group.Forms.Insert(0, form);
            form.Logic?.FwOpen(userData);
            group.Refresh();
            return serialId;
        }

        // ---- query ----
        IEnumerable<UIForm> Open => m_Groups.SelectMany(g => g.Forms);
        public bool HasUIForm(int serialId) => Open.Any(f => f.SerialId == serialId);
        public bool HasUIForm(string uiFormAssetName) => Open.Any(f => f.UIFormAssetName == uiFormAssetName);
        public UIForm GetUIForm(int serialId) => Open.FirstOrDefault(f => f.SerialId == serialId);
        public bool IsLoadingUIForm(string uiFormAssetName) => false;

        // ---- close ----
        public void CloseUIForm(int serialId) => CloseUIForm(serialId, null);
        public void CloseUIForm(int serialId, object userData)
        {
            var form = GetUIForm(serialId) ?? throw new GameFrameworkException(Utility.Text.Format("Can not find UI form '{0}'.", serialId));
            CloseUIForm(form, userData);
        }
        public void CloseUIForm(UIForm uiForm) => CloseUIForm(uiForm, null);
        public void CloseUIForm(UIForm uiForm, object userData) => InternalClose(uiForm, false, userData);

        void InternalClose(UIForm uiForm, bool isShutdown, object userData)
        {
            if (uiForm == null) throw new GameFrameworkException("UI form is invalid.");
            var group = uiForm.Group;
            if (group == null || !group.Forms.Remove(uiForm))
                throw new GameFrameworkException(Utility.Text.Format("Can not find UI form '{0}'.", uiForm.SerialId));
            uiForm.Logic?.FwClose(isShutdown, userData);
            group.Refresh();
            m_RecycleQueue.Enqueue(uiForm);
        }

        void Update()
        {
            while (m_RecycleQueue.Count > 0)
            {
                var f = m_RecycleQueue.Dequeue();
                if (!f) continue;
                f.Logic?.FwRecycle();
                f.Paused = f.Covered = false;
                f.InUse = false;
            }
            m_Instances.RemoveAll(f => !f);
            foreach (var g in m_Groups.ToArray()) g.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
