// Stand-in for UnityEngine.EventSystems (engine, not rebuilt): pointer events that the host sends to an object (PointerInput) reach its handlers the way Unity's input module delivers them; no raycasts, screen space = the x, y of world positions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public GameObject selectedObject
        {
            get => m_EventSystem.currentSelectedGameObject;
            set => m_EventSystem.SetSelectedGameObject(value, this);
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public InputButton button { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        /// <summary>No camera projects here (screen-space overlay canvases): null, as Unity gives for them.</summary>
        public Camera enterEventCamera => null;
        public Camera pressEventCamera => null;
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        /// <summary>Stand-in only: whether the host's pointer is over a UI object (PointerInput sets it; the host clears it for world clicks).</summary>
        public static bool pointerOverUI;

        /// <summary>The scene's event system (one is made when the scene has none).</summary>
        public static EventSystem current
        {
            get => s_Current ? s_Current : (s_Current = new GameObject("EventSystem").AddComponent<EventSystem>());
            set => s_Current = value;
        }

        /// <summary>The event system if there is one (none is made).</summary>
        internal static EventSystem existing => s_Current ? s_Current : null;

        [NonSerialized] GameObject m_Selected;
        [NonSerialized] bool m_Selecting;
        public GameObject currentSelectedGameObject => m_Selected ? m_Selected : null;
        public bool alreadySelecting => m_Selecting;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        /// <summary>Deselects the old object (IDeselectHandler) and selects the new one (ISelectHandler).</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_Selecting || selected == currentSelectedGameObject) return;
            m_Selecting = true;
            try
            {
                var old = currentSelectedGameObject;
                if (old) PointerInput.Execute<IDeselectHandler>(old, h => h.OnDeselect(pointer));
                m_Selected = selected;
                if (selected) PointerInput.Execute<ISelectHandler>(selected, h => h.OnSelect(pointer));
            }
            finally { m_Selecting = false; }
        }

        public bool IsPointerOverGameObject() => pointerOverUI;

        protected override void OnEnable() { if (!s_Current) s_Current = this; }
        protected override void OnDisable() { if (s_Current == this) s_Current = null; }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
        UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
        Submit = 15, Cancel = 16
    }

    /// <summary>Receives every pointer event and calls the entries of its type, in order.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [NonSerialized] List<Entry> m_Delegates;
        public List<Entry> triggers { get => m_Delegates ?? (m_Delegates = new List<Entry>()); set => m_Delegates = value; }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id) e.callback?.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Execute(EventTriggerType.Drop, eventData);
    }

    /// <summary>Stand-in only: the host's pointer. Each method points at an object (screen position = its transform's x, y;
    /// Input.mousePosition follows) and delivers what Unity's input module would: to every enabled component of the object
    /// implementing the handler, or of its nearest parent that has one. Returns whether any handler got the event.</summary>
    public static class PointerInput
    {
        /// <summary>Pointer moves (one frame each) between the two objects of Drag.</summary>
        public static int DragSteps = 5;
        static PointerEventData s_Data;

        /// <summary>The pointer's event data (kept between calls, as Unity keeps it per pointer).</summary>
        public static PointerEventData Data
        {
            get
            {
                if (s_Data == null || s_SystemOfData != EventSystem.current) { s_SystemOfData = EventSystem.current; s_Data = new PointerEventData(s_SystemOfData); }
                return s_Data;
            }
        }
        static EventSystem s_SystemOfData;

        /// <summary>Press and release on the object: down, up, and click when the click handler is the pressed one
        /// (a right click while the right button is held: host "hold Mouse1").</summary>
        public static void Click(GameObject target) => Click(target, Input.GetKey(KeyCode.Mouse1) ? 1 : 0);
        public static bool Click(GameObject target, int button)
        {
            if (!Reachable(target)) return false;
            bool down = Down(target, button);
            return Up(target, button) | down;
        }

        /// <summary>The pointer enters the object and its parents (up to what it already hovers).</summary>
        public static void Enter(GameObject target)
        {
            if (!Reachable(target)) return;
            MoveTo(target);
            Hover(target);
        }

        /// <summary>The pointer leaves the object (and its children) for its parent.</summary>
        public static void Exit(GameObject target)
        {
            if (target && Data.hovered.Contains(target)) Hover(target.transform.parent ? target.transform.parent.gameObject : null);
        }

        public static void Down(GameObject target) => Down(target, 0);
        public static bool Down(GameObject target, int button)
        {
            if (!Reachable(target)) return false;
            var d = Data;
            MoveTo(target);
            Hover(target);
            d.button = (PointerEventData.InputButton)button;
            d.eligibleForClick = true;
            if (GetEventHandler<ISelectHandler>(target) != EventSystem.current.currentSelectedGameObject)
                EventSystem.current.SetSelectedGameObject(null, d);
            var press = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(d));
            d.pointerPress = press ? press : GetEventHandler<IPointerClickHandler>(target);
            d.pointerDrag = GetEventHandler<IDragHandler>(target);
            Input.Hold(KeyCode.Mouse0 + button);
            return press || d.pointerPress || d.pointerDrag;
        }

        /// <summary>Release over the object: up to the pressed object, then click (same handler as pressed) or drop (while dragging), then end-drag.</summary>
        public static void Up(GameObject target) => Up(target, 0);
        public static bool Up(GameObject target, int button)
        {
            var d = Data;
            if (target) { MoveTo(target); Hover(target); }
            d.button = (PointerEventData.InputButton)button;
            bool any = false;
            if (d.pointerPress) any |= Execute<IPointerUpHandler>(d.pointerPress, h => h.OnPointerUp(d));
            var clickHandler = target ? GetEventHandler<IPointerClickHandler>(target) : null;
            if (d.pointerPress && d.pointerPress == clickHandler && d.eligibleForClick)
                any |= Execute<IPointerClickHandler>(d.pointerPress, h => h.OnPointerClick(d));
            else if (d.pointerDrag && d.dragging && target)
                any |= ExecuteHierarchy<IDropHandler>(target, h => h.OnDrop(d));
            d.eligibleForClick = false;
            d.pointerPress = null;
            if (d.pointerDrag && d.dragging) any |= Execute<IEndDragHandler>(d.pointerDrag, h => h.OnEndDrag(d));
            d.dragging = false;
            d.pointerDrag = null;
            Input.Release(KeyCode.Mouse0 + button);
            return any;
        }

        /// <summary>Press on `from`, begin-drag there, move the pointer to `to`'s position in DragSteps steps (a drag event and a frame
        /// each; the pointer enters `to` on the last), then release on `to` (up, drop on `to` or its first parent with a handler, end-drag).</summary>
        public static bool Drag(GameObject from, GameObject to)
        {
            if (!Reachable(from) || !to) return false;
            var d = Data;
            Vector2 p0 = from.transform.position, p1 = to.transform.position;
            bool any = Down(from, 0);
            EngineLoop.Frame();
            if (!d.pointerDrag) d.pointerDrag = GetEventHandler<IBeginDragHandler>(from) ?? GetEventHandler<IEndDragHandler>(from);
            if (d.pointerDrag)
            {
                SetPosition(p0, from);
                any |= Execute<IBeginDragHandler>(d.pointerDrag, h => h.OnBeginDrag(d));
                d.dragging = true;
            }
            int steps = Math.Max(1, DragSteps);
            for (int i = 1; i <= steps; i++)
            {
                bool last = i == steps;
                SetPosition(Vector2.Lerp(p0, p1, (float)i / steps), last ? to : from);
                if (last) Hover(to);
                if (d.pointerDrag && d.dragging)
                {
                    if (d.pointerPress != d.pointerDrag)
                    {
                        if (d.pointerPress) Execute<IPointerUpHandler>(d.pointerPress, h => h.OnPointerUp(d));
                        d.eligibleForClick = false; d.pointerPress = null;
                    }
                    any |= Execute<IDragHandler>(d.pointerDrag, h => h.OnDrag(d));
                }
                if (!last) EngineLoop.Frame();
            }
            EngineLoop.Frame();
            return Up(to, 0) | any;
        }

        // ---- delivery (what Unity's ExecuteEvents does) ----

        static bool ShouldSend(Component c) => c is Behaviour b ? b.isActiveAndEnabled : c.gameObject.activeInHierarchy;

        /// <summary>Calls f on every enabled component of the object implementing T; exceptions are logged, as Unity does.</summary>
        public static bool Execute<T>(GameObject target, Action<T> f) where T : class, IEventSystemHandler
        {
            if (!target) return false;
            var handlers = target.GetComponents<Component>().Where(c => c is T && ShouldSend(c)).Cast<T>().ToArray();
            foreach (var h in handlers)
                try { f(h); } catch (Exception e) { Debug.LogException(e); }
            return handlers.Length > 0;
        }

        /// <summary>The object itself or its nearest parent with an enabled T handler.</summary>
        public static GameObject GetEventHandler<T>(GameObject target) where T : class, IEventSystemHandler
        {
            for (var t = target ? target.transform : null; t != null; t = t.parent)
                if (t.gameObject.GetComponents<Component>().Any(c => c is T && ShouldSend(c))) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> f) where T : class, IEventSystemHandler
        {
            var h = GetEventHandler<T>(target);
            Execute(h, f);
            return h;
        }

        /// <summary>Active, and no CanvasGroup above it stops raycasts.</summary>
        static bool Reachable(GameObject target)
        {
            if (!target || !target.activeInHierarchy) return false;
            for (var t = target.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g && g.enabled && !g.blocksRaycasts) return false;
                if (g && g.ignoreParentGroups) break;
            }
            return true;
        }

        static void MoveTo(GameObject target) => SetPosition(target.transform.position, target);

        static void SetPosition(Vector2 p, GameObject over)
        {
            var d = Data;
            d.position = p;
            Input.SetMouse(p);
            EventSystem.pointerOverUI = over && over.transform is RectTransform;
        }

        /// <summary>Unity's exit/enter handling: exits from the old object up to the common parent, enters from the new one up to it.</summary>
        static bool Hover(GameObject target)
        {
            var d = Data;
            bool any = false;
            if (!target || !d.pointerEnter)
            {
                foreach (var h in d.hovered.ToArray()) any |= Execute<IPointerExitHandler>(h, x => x.OnPointerExit(d));
                d.hovered.Clear();
                d.pointerEnter = null;
                if (!target) return any;
            }
            if (d.pointerEnter == target) return any;
            GameObject common = null;
            if (d.pointerEnter)
                for (var t = target.transform; t != null && !common; t = t.parent)
                    if (d.pointerEnter.transform.IsChildOf(t)) common = t.gameObject;
            if (d.pointerEnter)
                for (var t = d.pointerEnter.transform; t != null && t.gameObject != common; t = t.parent)
                {
                    any |= Execute<IPointerExitHandler>(t.gameObject, x => x.OnPointerExit(d));
                    d.hovered.Remove(t.gameObject);
                }
            d.pointerEnter = target;
            for (var t = target.transform; t != null && t.gameObject != common; t = t.parent)
            {
                any |= Execute<IPointerEnterHandler>(t.gameObject, x => x.OnPointerEnter(d));
                if (!d.hovered.Contains(t.gameObject)) d.hovered.Add(t.gameObject);
            }
            return any;
        }
    }
}
