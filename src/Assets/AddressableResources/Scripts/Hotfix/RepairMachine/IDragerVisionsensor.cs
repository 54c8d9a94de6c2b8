/*
 * Lets a UI object be dragged with the pointer and dropped onto one of the drop targets listed in
 * the parent CheckthepowersupplyvoltageofthevisionsensorForm. Start caches the EventTrigger and
 * the parent form, then Init adds press, drag and release listeners to the trigger. On press, the
 * object leaves any target it sits in. On release, it binds to a nearby target, which then judges
 * it by its dragerType.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RepairMachine
{
    [RequireComponent(typeof(EventTrigger))]
    public class IDragerVisionsensor : MonoBehaviour
    {
        public DragerType dragerType;
        private EventTrigger trigger;
        public IDroperCanVisionsensor droperCan;

        public Vector3 original;
        public Vector3 originalEuler;

        private Vector3 offset;

        private CheckthepowersupplyvoltageofthevisionsensorForm dynamiccheck;

        /// <summary>
        /// Start must run before any listener fires, because each listener reads trigger or
        /// dynamiccheck.
        /// </summary>
        void Start()
        {
            trigger = GetComponent<EventTrigger>();
            dynamiccheck = GetComponentInParent<CheckthepowersupplyvoltageofthevisionsensorForm>();
            original = transform.position;
            originalEuler = transform.eulerAngles;
            Init();
        }

        public virtual void Init()
        {
            EventTrigger.Entry entry_Click = new EventTrigger.Entry();
            entry_Click.eventID = EventTriggerType.PointerDown;
            entry_Click.callback.AddListener((eventdata) =>
            {
                PointerEventData p = eventdata as PointerEventData;
                // The grab point is kept during the drag. With the pointer at (100,50), the object
                // at (90,40,5) gives an offset of (10,10,-5), so the Drag handler keeps z at 5.
                offset = (new Vector3(p.position.x, p.position.y, 0) - transform.position);
                transform.eulerAngles = originalEuler;
                dynamiccheck.multimeter.SetKnob(dynamiccheck.multimeter.module);

                if (droperCan)
                {
                    droperCan.ResetState();
                    // The object is removed from the target's contents only if it is listed there,
                    // and SetDragActive(true) is then called on that target.
                    if (droperCan.contents.Contains(this))
                    {
                        droperCan.contents.Remove(this);
                        droperCan.SetDragActive(true);
                    }
                }

            });
            trigger.triggers.Add(entry_Click);

            EventTrigger.Entry entry_Drag = new EventTrigger.Entry();
            entry_Drag.eventID = EventTriggerType.Drag;
            entry_Drag.callback.AddListener((eventdata) =>
            {
                PointerEventData p = eventdata as PointerEventData;
                transform.position = new Vector3(p.position.x, p.position.y, 0) - offset;
            });
            trigger.triggers.Add(entry_Drag);

            EventTrigger.Entry entry_EndDrag = new EventTrigger.Entry();
            entry_EndDrag.eventID = EventTriggerType.PointerUp;
            entry_EndDrag.callback.AddListener((eventdata) =>
            {
                // The first target in list order within 30 units of this object's position is
                // chosen, and the object skips itself if it appears in the list.
                for (int i = 0; i < dynamiccheck.drops.Count; i++)
                {
                    if (dynamiccheck.drops[i].gameObject == gameObject) continue;

                    if (Vector3.Distance(dynamiccheck.drops[i].transform.position, transform.position) <= 30)
                    {
                        droperCan = dynamiccheck.drops[i];
                        dynamiccheck.drops[i].Judgment(dragerType, this);
                        return;
                    }
                }
                // If no target is near, the object is left with no target.
                droperCan = null;

            });
            trigger.triggers.Add(entry_EndDrag);

        }
    }
}
