// Stand-in for UnityGameFramework.Runtime entities (not served; plain stand-in): ShowEntity/HideEntity from views, entity logic lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using GameFramework.Entity;
using GameFramework.Event;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>Base of every entity script; the framework drives it through these protected methods.</summary>
    public abstract class EntityLogic : MonoBehaviour
    {
        bool m_Available, m_Visible;
        Entity m_Entity;
        Transform m_CachedTransform, m_OriginalTransform;
        int m_OriginalLayer;

        public Entity Entity => m_Entity;
        public string Name { get => gameObject.name; set => gameObject.name = value; }
        public Transform CachedTransform => m_CachedTransform;
        public bool Visible
        {
            get => m_Available && m_Visible;
            set
            {
                if (!m_Available) { Log.Warning("Entity '{0}' is not available.", Name); return; }
                if (m_Visible == value) return;
                m_Visible = value;
                InternalSetVisible(value);
            }
        }

        protected virtual void OnInit(object userData)
        {
            if (m_CachedTransform == null) m_CachedTransform = transform;
            m_Entity = GetComponent<Entity>();
            m_OriginalLayer = gameObject.layer;
            m_OriginalTransform = CachedTransform.parent;
        }
        protected virtual void OnRecycle() { }
        protected virtual void OnShow(object userData) { m_Available = true; Visible = true; }
        protected virtual void OnHide(bool isShutdown, object userData)
        {
            UIForm.SetLayerRecursively(gameObject, m_OriginalLayer);
            Visible = false;
            m_Available = false;
        }
        protected virtual void OnDetached(EntityLogic childEntity, object userData) { }
        protected virtual void OnDetachFrom(EntityLogic parentEntity, object userData) => CachedTransform.SetParent(m_OriginalTransform);
        protected virtual void OnUpdate(float elapseSeconds, float realElapseSeconds) { }
        protected virtual void InternalSetVisible(bool visible) => gameObject.SetActive(visible);

        // Framework-side entry points; like UGF, an exception in an entity's callback is logged, not thrown.
        void Guard(string what, Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                Log.Error("Entity '[{0}]{1}' {2} with exception '{3}'.", m_Entity != null ? m_Entity.Id : 0,
                    m_Entity != null ? m_Entity.EntityAssetName : Name, what, e);
            }
        }
        internal void FwInit(object u) => Guard("OnInit", () => OnInit(u));
        internal void FwRecycle() => Guard("OnRecycle", OnRecycle);
        internal void FwShow(object u) => Guard("OnShow", () => OnShow(u));
        internal void FwHide(bool s, object u) => Guard("OnHide", () => OnHide(s, u));
        internal void FwDetached(EntityLogic c, object u) => Guard("OnDetached", () => OnDetached(c, u));
        internal void FwDetachFrom(EntityLogic p, object u) => Guard("OnDetachFrom", () => OnDetachFrom(p, u));
        internal void FwUpdate(float e, float r) => Guard("OnUpdate", () => OnUpdate(e, r));
    }

    /// <summary>Put on each shown entity's root: id, asset name, group, logic.</summary>
    public sealed class Entity : MonoBehaviour, IEntity
    {
        public int Id { get; private set; }
        public string EntityAssetName { get; private set; }
        internal EntityGroup Group { get; private set; }
        public EntityLogic Logic { get; private set; }
        internal bool InUse;
        internal Entity ParentEntity;
        internal readonly List<Entity> Children = new List<Entity>();

        internal bool OnInit(int entityId, string assetName, EntityGroup group, bool isNewInstance, Type logicType, object userData)
        {
            Id = entityId; EntityAssetName = assetName;
            if (isNewInstance) Group = group;
            else if (Group != group) { Log.Error("Entity group is inconsistent for non-new-instance entity."); return false; }
            if (Logic != null)
            {
                if (Logic.GetType() == logicType) { Logic.enabled = true; return true; }
                Destroy(Logic); Logic = null;
            }
            Logic = (EntityLogic)(gameObject.GetComponent(logicType) ?? gameObject.AddComponent(logicType));
            if (Logic == null) { Log.Error("Entity '{0}' can not add entity logic.", assetName); return false; }
            Logic.FwInit(userData);
            return true;
        }
    }

    internal sealed class EntityGroup
    {
        internal readonly List<Entity> Entities = new List<Entity>();
        public EntityGroup(string name, Transform root) { Name = name; Root = root; }
        public string Name { get; }
        public Transform Root { get; }
    }

    /// <summary>Entities: groups, show (view instance + logic, OnInit once per instance, OnShow), update, hide, instance reuse.</summary>
    public sealed class EntityComponent : GameFrameworkComponent
    {
        readonly List<EntityGroup> m_Groups = new List<EntityGroup>();
        readonly List<Entity> m_Instances = new List<Entity>();
        readonly Queue<Entity> m_RecycleQueue = new Queue<Entity>();
        Transform m_InstanceRoot;

        Transform InstanceRoot
        {
            get
            {
                if (m_InstanceRoot == null)
                {
                    var go = new GameObject("Entity Instances");
                    go.transform.SetParent(transform, false);
                    m_InstanceRoot = go.transform;
                }
                return m_InstanceRoot;
            }
        }

        EntityGroup FindGroup(string name) => m_Groups.FirstOrDefault(g => g.Name == name);
        public bool HasEntityGroup(string entityGroupName) => FindGroup(entityGroupName) != null;
        public bool AddEntityGroup(string entityGroupName) => AddEntityGroup(entityGroupName, 60f, 16, 60f, 0);
        public bool AddEntityGroup(string entityGroupName, float instanceAutoReleaseInterval, int instanceCapacity, float instanceExpireTime, int instancePriority)
        {
            if (string.IsNullOrEmpty(entityGroupName) || HasEntityGroup(entityGroupName)) return false;
            var go = new GameObject(Utility.Text.Format("Entity Group - {0}", entityGroupName));
            go.transform.SetParent(InstanceRoot, false);
            m_Groups.Add(new EntityGroup(entityGroupName, go.transform));
            return true;
        }

        // ---- show ----
        public void ShowEntity<T>(int entityId, string entityAssetName, string entityGroupName, int priority, object userData) where T : EntityLogic => ShowEntity(entityId, typeof(T), entityAssetName, entityGroupName, priority, userData);

        /// <summary>Like the real loader, the entity shows once its asset has loaded: on the next frame.</summary>
        public void ShowEntity(int entityId, Type entityLogicType, string entityAssetName, string entityGroupName, int priority, object userData) =>
            EngineLoop.Post(() => ShowLoadedEntity(entityId, entityLogicType, entityAssetName, entityGroupName, userData));

        void ShowLoadedEntity(int entityId, Type entityLogicType, string entityAssetName, string entityGroupName, object userData)
        {
            if (entityLogicType == null || !typeof(EntityLogic).IsAssignableFrom(entityLogicType))
            { Log.Error("Entity logic type is invalid."); return; }
            if (string.IsNullOrEmpty(entityAssetName)) throw new GameFrameworkException("Entity asset name is invalid.");
            if (string.IsNullOrEmpty(entityGroupName)) throw new GameFrameworkException("Entity group name is invalid.");
            if (HasEntity(entityId)) throw new GameFrameworkException(Utility.Text.Format("Entity id '{0}' is already exist.", entityId));
            var group = FindGroup(entityGroupName);
            if (group == null) { AddEntityGroup(entityGroupName); group = FindGroup(entityGroupName); }

            var entity = m_Instances.FirstOrDefault(e => e && !e.InUse && e.EntityAssetName == entityAssetName && e.Group == group);
            bool isNew = entity == null;
            if (isNew)
            {
                GameObject template = null; string msg = null;
                try { template = Views.Load(entityAssetName); } catch (Exception e) { msg = e.Message; }
                if (template == null)
                {
                    msg ??= Utility.Text.Format("Can not load entity '{0}': view not found.", entityAssetName);
                    Log.Warning("Show entity failure, entity id '{0}', asset name '{1}', entity group name '{2}', error message '{3}'.",
                        entityId, entityAssetName, entityGroupName, msg);
                    return;
                }
                var instance = (GameObject)UnityEngine.Object.Instantiate(template, group.Root);
                entity = instance.GetComponent<Entity>() ?? instance.AddComponent<Entity>();
                m_Instances.Add(entity);
            }
            entity.InUse = true;
            if (!entity.OnInit(entityId, entityAssetName, group, isNew, entityLogicType, userData)) { entity.InUse = false; return; }
            group.Entities.Add(entity);
            entity.Logic.FwShow(userData);
            Events?.Fire(this, ShowEntitySuccessEventArgs.Create(entity, entityLogicType, 0f, userData));
        }

        // ---- query ----
        IEnumerable<Entity> Shown => m_Groups.SelectMany(g => g.Entities);
        public bool HasEntity(int entityId) => Shown.Any(e => e.Id == entityId);
        public Entity GetEntity(int entityId) => Shown.FirstOrDefault(e => e.Id == entityId);
        public bool IsValidEntity(Entity entity) => entity != null && Shown.Contains(entity);

        // ---- hide ----
        public void HideEntity(int entityId) => HideEntity(entityId, null);
        public void HideEntity(int entityId, object userData)
        {
            var entity = GetEntity(entityId) ?? throw new GameFrameworkException(Utility.Text.Format("Can not find entity '{0}'.", entityId));
            InternalHide(entity, false, userData);
        }
        public void HideEntity(Entity entity) => HideEntity(entity, null);
        public void HideEntity(Entity entity, object userData)
        {
            if (entity == null) throw new GameFrameworkException("Entity is invalid.");
            HideEntity(entity.Id, userData);
        }

        void InternalHide(Entity entity, bool isShutdown, object userData)
        {
            foreach (var child in entity.Children.ToArray()) if (IsValidEntity(child)) InternalHide(child, isShutdown, userData);
            if (entity.ParentEntity != null) DetachEntity(entity.Id, userData);
            entity.Group.Entities.Remove(entity);
            entity.Logic?.FwHide(isShutdown, userData);
            m_RecycleQueue.Enqueue(entity);
        }

        // ---- detach ----
        public void DetachEntity(int childEntityId, object userData)
        {
            var child = GetEntity(childEntityId);
            var parent = child?.ParentEntity;
            if (parent == null) return;
            parent.Children.Remove(child); child.ParentEntity = null;
            parent.Logic?.FwDetached(child.Logic, userData);
            child.Logic?.FwDetachFrom(parent.Logic, userData);
        }

        EventComponent Events => GameEntry.GetComponent<EventComponent>();

        void Update()
        {
            while (m_RecycleQueue.Count > 0)
            {
                var e = m_RecycleQueue.Dequeue();
                if (!e) continue;
                e.Logic?.FwRecycle();
                e.InUse = false;
            }
            m_Instances.RemoveAll(e => !e);
            foreach (var e in Shown.ToArray())
                if (e && e.Logic != null && IsValidEntity(e)) e.Logic.FwUpdate(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    public sealed class ShowEntitySuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ShowEntitySuccessEventArgs).GetHashCode();
        public override int Id => EventId;
        public Type EntityLogicType { get; private set; }
        public Entity Entity { get; private set; }
        public static ShowEntitySuccessEventArgs Create(Entity entity, Type logicType, float duration, object userData)
        {
            var e = ReferencePool.Acquire<ShowEntitySuccessEventArgs>();
            e.Entity = entity; e.EntityLogicType = logicType;
            return e;
        }
        public override void Clear() { EntityLogicType = null; Entity = null; }
    }
}
