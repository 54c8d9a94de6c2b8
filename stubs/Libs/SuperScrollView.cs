// Stand-in for SuperScrollView (LoopListView2 / LoopGridView): list views that fill themselves from a callback with items cloned from a named template; nothing scrolls, every item is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SuperScrollView
{
    /// <summary>What the list and grid items share: the init flag the callers test and where the item sits.</summary>
    public abstract class LoopItemBase : MonoBehaviour
    {
        [field: NonSerialized] public bool IsInitHandlerCalled { get; set; }
        [field: NonSerialized] public string ItemPrefabName { get; set; }
    }

    /// <summary>
    /// What the list and grid views share. An item template is found by name: a descendant of the view with
    /// that name (kept inactive). Items are cloned under <see cref="content"/> (else the
    /// template's parent), recycled on refresh, and named "TEMPLATE_INDEX" so the host can point at one.
    /// </summary>
    public abstract class LoopViewBase : MonoBehaviour
    {
        /// <summary>Where the items go (optional).</summary>
        public Transform content;

        readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        readonly Dictionary<string, List<LoopItemBase>> pool = new Dictionary<string, List<LoopItemBase>>();
        readonly List<LoopItemBase> recycled = new List<LoopItemBase>();
        readonly List<LoopItemBase> taken = new List<LoopItemBase>();
        protected readonly List<LoopItemBase> shown = new List<LoopItemBase>();
        [NonSerialized] protected int count;
        [NonSerialized] protected bool inited;

        protected abstract Type ItemType { get; }
        protected abstract LoopItemBase GetItem(int index);

        protected LoopItemBase NewItem(string prefabName)
        {
            // reuse an item recycled by this refresh first (kept active, as the real view does), then a pooled one
            var i = recycled.FindIndex(x => x && x.ItemPrefabName == prefabName);
            LoopItemBase item;
            if (i >= 0) { item = recycled[i]; recycled.RemoveAt(i); }
            else
            {
                var list = Pool(prefabName);
                list.RemoveAll(x => !x);
                if (list.Count > 0) { item = list[0]; list.RemoveAt(0); }
                else item = Create(prefabName);
                if (item == null) return null;
            }
            if (!item.gameObject.activeSelf) item.gameObject.SetActive(true);
            taken.Add(item);
            return item;
        }

        LoopItemBase Create(string prefabName)
        {
            var template = FindTemplate(prefabName);
            if (!template)
            {
                Debug.Log($"{GetType().Name} '{name}': no item template named '{prefabName}'");
                return null;
            }
            var parent = content ? content : (Inside(template.transform) ? template.transform.parent : transform);
            var go = Instantiate(template, parent);
            go.SetActive(true);
            var item = (LoopItemBase)go.GetComponent(ItemType) ?? (LoopItemBase)go.AddComponent(ItemType);
            item.ItemPrefabName = prefabName;
            return item;
        }

        GameObject FindTemplate(string prefabName)
        {
            if (templates.TryGetValue(prefabName, out var t) && t) return t;
            t = FindDescendant(transform, prefabName);
            if (t)
            {
                templates[prefabName] = t;
                if (Inside(t.transform)) t.SetActive(false);   // the template itself is never a shown item
            }
            return t;
        }

        bool Inside(Transform t)
        {
            for (var p = t.parent; p; p = p.parent) if (p == transform) return true;
            return false;
        }

        static GameObject FindDescendant(Transform root, string childName)
        {
            for (int i = 0; i < root.childCount; i++)
            {
                var c = root.GetChild(i);
                if (c.name == childName) return c.gameObject;
                var d = FindDescendant(c, childName);
                if (d) return d;
            }
            return null;
        }

        List<LoopItemBase> Pool(string prefabName)
        {
            if (!pool.TryGetValue(prefabName, out var list)) pool[prefabName] = list = new List<LoopItemBase>();
            return list;
        }

        /// <summary>Asks the callback again for every index (0..count-1), reusing the shown items.</summary>
        public void RefreshAllShownItem()
        {
            if (!inited) return;
            recycled.AddRange(shown);
            shown.Clear();
            for (int i = 0; i < count; i++)
            {
                var item = GetItem(i);
                if (item == null) continue;
                item.gameObject.name = item.ItemPrefabName + "_" + i;
                item.transform.SetAsLastSibling();
                shown.Add(item);
            }
            foreach (var item in taken) if (!shown.Contains(item)) recycled.Add(item);   // asked for but not returned
            taken.Clear();
            foreach (var item in recycled)
            {
                if (!item) continue;
                item.gameObject.SetActive(false);
                Pool(item.ItemPrefabName).Add(item);
            }
            recycled.Clear();
        }

        public void SetListItemCount(int itemCount, bool resetPos = true)
        {
            count = Math.Max(0, itemCount);
            RefreshAllShownItem();
        }
    }

    public class LoopListViewItem2 : LoopItemBase { }

    /// <summary>A vertical/horizontal list: InitListView(count, (view, index) => item).</summary>
    public class LoopListView2 : LoopViewBase
    {
        [NonSerialized] Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;

        protected override Type ItemType => typeof(LoopListViewItem2);

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
        {
            this.onGetItemByIndex = onGetItemByIndex;
            inited = true;
            SetListItemCount(itemTotalCount);
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            return (LoopListViewItem2)NewItem(itemPrefabName);
        }

        protected override LoopItemBase GetItem(int index) => onGetItemByIndex?.Invoke(this, index);
    }

    public class LoopGridViewItem : LoopItemBase { }

    /// <summary>A grid with a fixed column count: InitGridView(count, (view, index, row, column) => item).</summary>
    public class LoopGridView : LoopViewBase
    {
        /// <summary>Columns per row (the inspector's fixed column count).</summary>
        public int fixedColumnCount = 1;
        [NonSerialized] Func<LoopGridView, int, int, int, LoopGridViewItem> onGetItemByRowColumn;

        protected override Type ItemType => typeof(LoopGridViewItem);

        public void InitGridView(int itemTotalCount, Func<LoopGridView, int, int, int, LoopGridViewItem> onGetItemByRowColumn)
        {
            this.onGetItemByRowColumn = onGetItemByRowColumn;
            inited = true;
            SetListItemCount(itemTotalCount);
        }

        public LoopGridViewItem NewListViewItem(string itemPrefabName)
        {
            return (LoopGridViewItem)NewItem(itemPrefabName);
        }

        protected override LoopItemBase GetItem(int index)
        {
            int cols = Math.Max(1, fixedColumnCount), row = index / cols, col = index % cols;
            return onGetItemByRowColumn?.Invoke(this, index, row, col);
        }
    }
}
