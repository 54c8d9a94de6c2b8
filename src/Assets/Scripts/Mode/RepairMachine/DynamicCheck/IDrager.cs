/*
 * Makes an object draggable with the pointer and drops it onto a target from the parent
 * BatteryvoltagecheckForm's drops list. Starting a drag restores the object's rotation, resets the
 * multimeter knob, sets this pen's value to -1 and detaches the object from its previous target.
 * Ending a drag attaches it to the first target within 30 units and lets that target judge it, or
 * otherwise leaves it unattached.
 */
using Cysharp.Threading.Tasks;
using Sirenix.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
namespace RepairMachine
{
    [RequireComponent(typeof(EventTrigger))]
    public class IDrager : MonoBehaviour
    {
        
        public DragerType dragerType;
        EventTrigger trigger;
        public IDroperCan droperCan;
        public Vector3 original;
        public Vector3 originalEuler;
        Vector3 offset;
        /// <summary>
        /// Parent form whose drops, multimeter and pen fields the handlers use.
        /// </summary>
        private BatteryvoltagecheckForm dynamiccheck;
        private void Start()
        {
            trigger = GetComponent<EventTrigger>();
            dynamiccheck = GetComponentInParent<BatteryvoltagecheckForm>();
            // Position and rotation captured at Start; the rotation is restored at the start of
            // each drag.
            original = transform.position;
            originalEuler = transform.eulerAngles;
            Init();
        }
        /// <summary>
        /// Registers the three drag handlers on the EventTrigger. It expects trigger and
        /// dynamiccheck to be cached first, as Start does before calling it.
        /// </summary>
        public virtual void Init()
        {
            EventTrigger.Entry entry_BeginDrag = new EventTrigger.Entry();
            entry_BeginDrag.eventID = EventTriggerType.BeginDrag;
            entry_BeginDrag.callback.AddListener((UnityEngine.EventSystems.BaseEventData eventdata) =>
            {
                PointerEventData evdata = eventdata as PointerEventData;
                // Keeps the gap between pointer and object, so the object does not jump to the
                // pointer; z is fixed at 0.
                offset = new Vector3(evdata.position.x, evdata.position.y, 0) - transform.position;
                transform.eulerAngles = originalEuler;
                dynamiccheck.multimeter.SetKnob(dynamiccheck.multimeter.module);
                switch (dragerType)
                {
                    case DragerType.pen1:
                        dynamiccheck.pen1 = -1;
                        break;
                    case DragerType.pen2:
                        dynamiccheck.pen2 = -1;
                        break;
                }
                if (droperCan != null)
                {
                    droperCan.ResetState();
                    // The previous target is always reset; if it held this object, the object is
                    // removed from it and SetDragActive(true) is called on it.
                    if (droperCan.contents.Contains(this))
                    {
                        droperCan.contents.Remove(this);
                        droperCan.SetDragActive(true);
                    }
                }
            });
            trigger.triggers.Add(entry_BeginDrag);

            EventTrigger.Entry entry_Drag = new EventTrigger.Entry();
            entry_Drag.eventID = EventTriggerType.Drag;
            entry_Drag.callback.AddListener((UnityEngine.EventSystems.BaseEventData eventdata) =>
            {
                PointerEventData evdata = eventdata as PointerEventData;
                transform.position = new Vector3(evdata.position.x, evdata.position.y, 0) - offset;
            });
            trigger.triggers.Add(entry_Drag);

            EventTrigger.Entry entry_EndDrag = new EventTrigger.Entry();
            entry_EndDrag.eventID = EventTriggerType.EndDrag;
            entry_EndDrag.callback.AddListener((UnityEngine.EventSystems.BaseEventData eventdata) =>
            {
                // Checks targets in list order and skips one on this object itself. The first
                // target within 30 units takes the object, so overlapping targets resolve to the
                // earlier one.
                for (int i = 0; i < dynamiccheck.drops.Count; i++)
                {
                    if (dynamiccheck.drops[i].gameObject == gameObject)
                    {
                        continue;
                    }
                    if (Vector3.Distance(dynamiccheck.drops[i].transform.position, transform.position) <= 30)
                    {
                        droperCan = dynamiccheck.drops[i];
                        dynamiccheck.drops[i].Judgment(dragerType, this);
                        return;
                    }
                }
                // No target in range leaves the object unattached where it was dropped.
                droperCan = null;
            });
            trigger.triggers.Add(entry_EndDrag);
        }

    }
}
