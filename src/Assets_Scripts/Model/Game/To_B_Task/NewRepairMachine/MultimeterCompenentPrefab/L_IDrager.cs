/*
 * Makes a UI element draggable through EventTrigger callbacks and, on release, attaches it to the
 * first drop target within 30 units. Start caches the trigger, the parent DynamicCheck and the
 * starting pose before Init registers the handlers, so Init relies on those fields already being
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace RepairMachine
{
    [RequireComponent(typeof(EventTrigger))]
    public class L_IDrager : MonoBehaviour
    {
        public DragerType dragerType;//类型
        EventTrigger trigger;
        /// <summary>
        /// Drop target holding this element: set when the element is released near a target, and
        /// cleared when it is released elsewhere.
        /// </summary>
        public L_IDroperCan droperCan = null;
        public Vector3 original;
        public Vector3 originalEuler;
        /// <summary>
        /// Gap between the pointer and the object at drag start, so the element keeps its grab
        /// point instead of jumping under the pointer.
        /// </summary>
        Vector3 offset;
        DynamicCheck dynamiccheck;
        void Start()
        {
            trigger = GetComponent<EventTrigger>();
            dynamiccheck = GetComponentInParent<DynamicCheck>();
            original = transform.position;
            originalEuler = transform.eulerAngles;
            Init();
        }
        public virtual void Init()
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.BeginDrag;
            entry.callback.AddListener((eventdata) =>
            {
                PointerEventData pointereventdata = eventdata as PointerEventData;
                // Pointer screen coordinates are used directly as positions with z forced to 0.
                // For example, a pointer at (500,300) over an object at (480,290) gives an offset
                // of (20,10).
                offset = new Vector3(pointereventdata.position.x, pointereventdata.position.y, 0) - transform.position;
                transform.eulerAngles = originalEuler;
                dynamiccheck.multimeter.SetKnob(dynamiccheck.multimeter.module);
                if (droperCan)
                {
                    droperCan.ResetState();
                    // The element is removed, and dragging is re-enabled on the target, only if
                    // the target still lists it in its contents.
                    if (droperCan.contents.Contains(this))
                    {
                        droperCan.contents.Remove(this);
                        droperCan.SetDragActive(true);
                    }
                }
            });
            trigger.triggers.Add(entry);

            EventTrigger.Entry entry1 = new EventTrigger.Entry();
            entry1.eventID = EventTriggerType.Drag;
            entry1.callback.AddListener((eventdata) =>
            {
                PointerEventData pointereventdata = eventdata as PointerEventData;
                transform.position = new Vector3(pointereventdata.position.x, pointereventdata.position.y, 0) - offset;
            });
            trigger.triggers.Add(entry1);

            EventTrigger.Entry entry2 = new EventTrigger.Entry();
            entry2.eventID = EventTriggerType.EndDrag;
            entry2.callback.AddListener((eventdata) =>
            {
                // Targets are checked in list order and the first one within 30 units wins. An
                // entry on this same GameObject is skipped. The 30 is in the same screen-derived
                // units as the positions.
                for (int i = 0; i < dynamiccheck.drops.Count; i++)
                {
                    if (dynamiccheck.drops[i].gameObject == this.gameObject)
                        continue;
                    if (Vector3.Distance(dynamiccheck.drops[i].transform.position, transform.position) <= 30)
                    {
                        droperCan = dynamiccheck.drops[i];
                        dynamiccheck.drops[i].Judgment(dragerType, this);
                        print(1);
                        return;
                    }
                }
                // With no target in range, the element stays unattached where it was dropped.
                droperCan = null;
            });
            trigger.triggers.Add(entry2);

        }
    }
}
