/*
 * Makes a multimeter probe draggable for the signal-voltage exercise through three EventTrigger
 * handlers registered in Init. Begin-drag detaches the probe from its socket and re-runs the
 * form's judgement. Drag follows the pointer. End-drag hands the probe to the first nearby socket
 * in the form's drops list, whose Judgment snaps it in place or sends it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace RepairMachine
{
    /// <summary>
    /// Start reads this EventTrigger, so Unity adds one alongside the script.
    /// </summary>
    [RequireComponent(typeof(EventTrigger))]
    public class IDragerVisionsensorSignal : MonoBehaviour
    {
        public DragerType dragerType = DragerType.pen1;
        EventTrigger trigger;
        [ReadOnly]
        public IDroperCanVisionsensorSignal droperCan;
        [ReadOnly]
        public Vector3 original;
        [ReadOnly]
        public Vector3 originalEuler;

        private Vector3 offset;

        CheckthesignalvoltageofthevisionsensorForm dynamiccheck;

        /// <summary>
        /// Caches the ancestor form, which every handler uses, and the resting position a rejected
        /// probe returns to.
        /// </summary>
        void Start()
        {
            trigger = GetComponent<EventTrigger>();
            dynamiccheck = GetComponentInParent<CheckthesignalvoltageofthevisionsensorForm>();

            original = transform.position;
            originalEuler = transform.eulerAngles;

            Init();
        }

        public virtual void Init()
        {

            //开始拖动
            EventTrigger.Entry entry1 = new EventTrigger.Entry();
            entry1.eventID = EventTriggerType.BeginDrag;
            entry1.callback.AddListener((eventdata) =>
            {
                PointerEventData data = eventdata as PointerEventData;
                // The pointer-to-probe offset keeps the grab point under the cursor instead of
                // jumping the pivot to it.
                offset = new Vector3(data.position.x, data.position.y, 0) - transform.position;
                transform.eulerAngles = originalEuler;
                // Re-applying the current mode restores the default reading and re-runs Jugement.
                dynamiccheck.multimeter.SetKnob(dynamiccheck.multimeter.module);

                // The socket's code is cleared even if this probe is not in its contents; removal
                // re-enables the socket's EventTrigger.
                if (droperCan)
                {
                    droperCan.ResetState();
                    if (droperCan.contents.Contains(this))
                    {
                        droperCan.contents.Remove(this);
                        droperCan.SetDragActive(true);
                    }
                }



            });
            trigger.triggers.Add(entry1);

            //拖动
            EventTrigger.Entry entry2 = new EventTrigger.Entry();
            entry2.eventID = EventTriggerType.Drag;
            entry2.callback.AddListener((eventdata) =>
            {
                PointerEventData data = eventdata as PointerEventData;
                transform.position = new Vector3(data.position.x, data.position.y, 0) - offset;
            });
            trigger.triggers.Add(entry2);

            EventTrigger.Entry entry3 = new EventTrigger.Entry();
            entry3.eventID = EventTriggerType.EndDrag;
            entry3.callback.AddListener((eventdata) =>
            {
                // The first socket in list order within 30 units wins; with none, the probe stays
                // where dropped and loses its socket link.
                for (int i = 0; i < dynamiccheck.drops.Count; i++)
                {
                    if (dynamiccheck.drops[i].gameObject == gameObject)
                        continue;
                    if (Vector3.Distance(dynamiccheck.drops[i].transform.position, transform.position) <= 30f)
                    {
                        droperCan = dynamiccheck.drops[i];
                        dynamiccheck.drops[i].Judgment(dragerType, this);
                        return;
                    }
                }
                droperCan = null;
            });
            trigger.triggers.Add(entry3);
        }

    }
}
