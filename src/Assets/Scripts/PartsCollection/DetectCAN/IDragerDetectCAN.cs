/*
 * Makes a UI piece draggable with the pointer and, on release, places it in the nearest slot
 * listed by the parent DetectCANlinevoltageForm. Start records the home position and rotation,
 * then Init adds three EventTrigger entries. Begin-drag frees the piece from its current slot and
 * clears that slot's reading. Drag makes the piece follow the pointer. End-drag hands the piece to
 * the first slot within 30 units through IDropCanDetectCAN.Judgment, which either snaps it in or
 * sends it home.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
namespace RepairMachine
{
    [RequireComponent(typeof(EventTrigger))]
    public class IDragerDetectCAN : MonoBehaviour
    {
        public DragerType dragerType;
        private EventTrigger trigger;
        public IDropCanDetectCAN droperCan;
        /// <summary>
        /// Home position recorded in Start; IDropCanDetectCAN.Judgment moves the piece back here
        /// when the target slot is full.
        /// </summary>
        public Vector3 original;
        public Vector3 originalEuler;
        //鼠标的偏移量
        private Vector3 offset;
        /// <summary>
        /// Parent form whose drops list is scanned on release.
        /// </summary>
        DetectCANlinevoltageForm dynamiccheck;
        void Start()
        {
            trigger = GetComponent<EventTrigger>();
            dynamiccheck = GetComponentInParent<DetectCANlinevoltageForm>();
            original = transform.position;
            originalEuler = transform.eulerAngles;
              // Must run after trigger is fetched, because Init adds its entries to
              // trigger.triggers.
              Init();
        }
         
        /// <summary>
        /// 事件绑定
        /// </summary>
        public virtual void Init()
        {

            EventTrigger.Entry entry_BeginDrag = new EventTrigger.Entry();

            //声明拖拽事件

            entry_BeginDrag.eventID = EventTriggerType.BeginDrag;

            entry_BeginDrag.callback.AddListener((eventdata) =>

            {

                PointerEventData pointerData = (PointerEventData)eventdata;

                //鼠标与转盘的偏移量

                offset = new Vector3(pointerData.position.x, pointerData.position.y, 0) - transform.position;
                // Restores the rotation recorded in Start while the piece is dragged.
                transform.eulerAngles = originalEuler;
                if (droperCan)
                {
                    // Clears the slot's reading on the form before the piece leaves, whether or
                    // not this piece is in contents.
                    droperCan.ResetState();
                    if (droperCan.contents.Contains(this))
                    {
                        droperCan.contents.Remove(this);
                        // Turns the slot's own EventTrigger back on once this piece has left it.
                        droperCan.SetDragActive(true);
                    }
                }
            });

            trigger.triggers.Add(entry_BeginDrag);


            EventTrigger.Entry entry_Drag = new EventTrigger.Entry();

            entry_Drag.eventID = EventTriggerType.Drag;

            entry_Drag.callback.AddListener((eventdata) =>

            {

                //鼠标的新位置坐标

                PointerEventData pointerData = (PointerEventData)eventdata;

                //+ offset是为了让鼠标与转盘相对位置没有变化

                transform.position = new Vector3(pointerData.position.x, pointerData.position.y, 0) - offset;

            });
            trigger.triggers.Add(entry_Drag);


            EventTrigger.Entry entry_EndDrag = new EventTrigger.Entry();

            entry_EndDrag.eventID = EventTriggerType.EndDrag;

            entry_EndDrag.callback.AddListener((eventdata) =>

            {

                // The first slot in list order that is within 30 units wins. For example, with
                // slots at distances 45 and 25, the first is skipped and the second takes the
                // piece. The pointer's pixel position is compared directly with
                // transform.position, so the threshold is in those same units.
                for (int i = 0; i < dynamiccheck.drops.Count; i++)
                {
                    if (dynamiccheck.drops[i].gameObject != gameObject)
                    {
                        if (Vector3.Distance(dynamiccheck.drops[i].transform.position, transform.position) <= 30)
                        {
                            // Set before Judgment because Judgment clears it again when the slot
                            // is full.
                            droperCan = dynamiccheck.drops[i];
                            dynamiccheck.drops[i].Judgment(dragerType, this);
                            return;
                        }
                    }
                }
                // No slot is in range, so the piece stays where it was released and belongs to no
                // slot.
                droperCan = null;
            });

            trigger.triggers.Add(entry_EndDrag);
        }


      
    }
}
