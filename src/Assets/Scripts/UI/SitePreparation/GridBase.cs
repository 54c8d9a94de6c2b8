namespace RepairMachine
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// 拖放格子：格子里的物品是它（或 itemParent）的子物体，拖起格子里的物品放到另一个格子上，
    /// 目标格子为空则放入，否则两个格子的物品互换；没放到格子上则回到原处。
    /// </summary>
    public class GridBase : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
    {
        /// <summary>
        /// 物品的父节点，不填则为格子自身
        /// </summary>
        public Transform itemParent;

        /// <summary>
        /// 正在拖动物品的格子（同一时间只有一个）
        /// </summary>
        private static GridBase dragging;

        private Transform dragItem;

        private Transform Holder => itemParent ? itemParent : transform;

        /// <summary>
        /// 格子里没有物品（拖动中的物品不算）
        /// </summary>
        public bool isEmpty => GetChildItem() == null;

        protected virtual void Start()
        {
        }

        /// <summary>
        /// 获取格子里的物品，没有则返回null
        /// </summary>
        public Transform GetChildItem()
        {
            return Holder.childCount > 0 ? Holder.GetChild(0) : null;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            dragItem = GetChildItem();
            if (dragItem == null)
                return;
            dragging = this;
            //拖动时放到画布最上层，不挡住目标格子的射线
            Canvas canvas = GetComponentInParent<Canvas>();
            if (canvas)
                dragItem.SetParent(canvas.transform, true);
            dragItem.SetAsLastSibling();
            SetRaycast(dragItem, false);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (dragItem != null)
                dragItem.position = eventData.position;
        }

        public void OnDrop(PointerEventData eventData)
        {
            GridBase from = dragging;
            if (from == null || from == this || from.dragItem == null)
                return;
            Transform old = GetChildItem();
            if (old != null)
                Put(old, from.Holder);
            Put(from.dragItem, Holder);
            from.dragItem = null;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            //没有放到格子上，回到原格子
            if (dragItem != null)
                Put(dragItem, Holder);
            dragItem = null;
            if (dragging == this)
                dragging = null;
        }

        private static void Put(Transform item, Transform parent)
        {
            item.SetParent(parent, false);
            item.localPosition = Vector3.zero;
            SetRaycast(item, true);
        }

        private static void SetRaycast(Transform item, bool enable)
        {
            Image image = item.GetComponent<Image>();
            if (image)
                image.raycastTarget = enable;
        }
    }
}
