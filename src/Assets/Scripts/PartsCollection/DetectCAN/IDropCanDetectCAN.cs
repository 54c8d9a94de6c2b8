/*
 * Slot that accepts dragged probe pieces, turns the piece placed in it into a numeric code on the
 * parent DetectCANlinevoltageForm, and asks the form to re-evaluate through Jugement.
 * IDragerDetectCAN calls Judgment when a piece is released within range, and calls ResetState when
 * a piece is picked up from this slot. This keeps the form's CAN_H, CAN_L and negative fields in
 * step with the current placement. The contents list holds the placed pieces and is capped by
 * limitCount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RepairMachine
{
    public class IDropCanDetectCAN : MonoBehaviour
    {
        //将需要判断的CAN   负   1 2
        public DorperType dorperType;
        //最大数量
        public int limitCount = 1;

        /// <summary>
        /// 容器，顺序判断拼接，零件数量大于1，方可判断配置
        /// </summary>
        public List<IDragerDetectCAN> contents;

        DetectCANlinevoltageForm dynamiccheck;
        void Start()
        {
            // Created in Start, so a Judgment call before Start would find contents null.
            contents = new List<IDragerDetectCAN>();

          
            dynamiccheck = GetComponentInParent<DetectCANlinevoltageForm>();
        }

        /// <summary>
        /// Turns this slot's EventTrigger on or off when one is attached, and does nothing
        /// otherwise.
        /// </summary>
        public void SetDragActive(bool enable)
        {
            if (GetComponent<EventTrigger>())
            {
                GetComponent<EventTrigger>().enabled=enable;
            }
        }

        /// <summary>
        /// Undoes this slot's code on the form. CAN_H and CAN_L go to -1. The negative field drops
        /// from 3 to 2 when two black pieces were in, and to -1 otherwise. For example, negative 3
        /// becomes 2, and negative 0 becomes -1. For pen1 and pen2 nothing changes, but Jugement
        /// still runs.
        /// </summary>
        public void ResetState()
        {
            switch (dorperType)
            {
                case DorperType.CAN_H:
                    dynamiccheck.CAN_H = -1;
                    break;
                case DorperType.CAN_L:
                    dynamiccheck.CAN_L = -1;
                    break;
                case DorperType.Negetive:
                    dynamiccheck.negative = dynamiccheck.negative == 3 ? 2 : -1;
                    break;
            }
            dynamiccheck.Jugement();
        }

        //当零件放到插槽中
        public void Judgment(DragerType dragerType, IDragerDetectCAN drager)
        {
            //如果是同一个插槽，则不做判断，否则添加到列表中
            if (drager.gameObject == gameObject)
            {
                // A piece released onto its own object is ignored.
                return;
            }

            // Full slot: with limitCount 1 and one piece already in contents, the new piece goes
            // back to its home position and loses its slot reference.
            if (contents.Count >= limitCount)
            {
                drager.transform.position = drager.original;
                drager.droperCan = null;
                return;
            }
            
                drager.transform.position = transform.position;
                // Moves the piece to the end of its siblings so the UI draws it over the slot.
                drager.transform.SetAsLastSibling();
                contents.Add(drager);
            


            // Codes: ch1Red gives 0, ch2Red gives 1, and either black piece gives 2.
            switch (dorperType)
            {
                case DorperType.CAN_H:
                    switch (drager.dragerType)
                    {
                        case DragerType.ch1Red:
                            dynamiccheck.CAN_H = 0;
                            break;
                        case DragerType.ch2Red:
                            dynamiccheck.CAN_H = 1;
                            break;
                        case DragerType.ch1Black:
                            dynamiccheck.CAN_H = 2;
                            break;
                        case DragerType.ch2Black:
                            dynamiccheck.CAN_H = 2;
                            break;
                    }
                    dynamiccheck.Jugement();
                    break;
                case DorperType.CAN_L:
                    switch (drager.dragerType)
                    {
                        case DragerType.ch1Red:
                            dynamiccheck.CAN_L = 0;
                            break;
                        case DragerType.ch2Red:
                            dynamiccheck.CAN_L = 1;
                            break;
                        case DragerType.ch1Black:
                            dynamiccheck.CAN_L = 2;
                            break;
                        case DragerType.ch2Black:
                            dynamiccheck.CAN_L = 2;
                            break;
                    }
                    dynamiccheck.Jugement();
                    break;
                case DorperType.pen1:
                // Pen slots keep the piece but set no code and skip Jugement.
                case DorperType.pen2:
                    break;
                case DorperType.Negetive:
                    switch (drager.dragerType)
                    {
                        case DragerType.ch1Red:
                            dynamiccheck.negative = 0;
                            break;
                        case DragerType.ch2Red:
                            dynamiccheck.negative = 1;
                            break;
                        case DragerType.ch1Black:
                            // On the negative slot, a second black piece raises 2 to 3, so
                            // ResetState can step back to 2 when one of them leaves. For example,
                            // ch1Black then ch2Black gives 2, then 3.
                            if (dynamiccheck.negative == 2)
                            {
                                dynamiccheck.negative = 3;
                            }
                            else
                            {
                                dynamiccheck.negative =  2;
                            }

                            break;
                        case DragerType.ch2Black:
                            if (dynamiccheck.negative == 2)
                            {
                                dynamiccheck.negative = 3;
                            }
                            else
                            {
                                dynamiccheck.negative = 2;
                            }
                            break;
                    }

                    dynamiccheck.Jugement();
                    break;
            }
        }
    }

}
