/*
 * Drop slot that records where a dragged L_IDrager lands and reports it to a DynamicCheck found in
 * its parents. Judgment accepts the piece only while the slot has room, snapping it into place;
 * otherwise it sends the piece back. After an accepted drop, Judgment writes a code into the
 * matching DynamicCheck field, picked by this slot's dorperType and the piece's dragerType, and
 * calls Jugement. ResetState writes -1 to that field and calls Jugement again, so DynamicCheck
 * re-evaluates after these methods change its fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RepairMachine
{
    public class L_IDroperCan : MonoBehaviour
    {
        public DorperType dorperType;//类型
        /// <summary>
        /// Pieces held by the slot, replaced by an empty list in Start. Judgment is the only method
        /// here that adds to it.
        /// </summary>
        public List<L_IDrager> contents;
        /// <summary>
        /// Judgment rejects a piece once contents holds this many; with 1, the slot holds a single
        /// piece.
        /// </summary>
        public int limitCount = 1;
        DynamicCheck dynamiccheck;
        void Start()
        {
            contents = new List<L_IDrager>();
            // A DynamicCheck must exist on this object or a parent, because the other methods
            // dereference it without a check.
            dynamiccheck = GetComponentInParent<DynamicCheck>();
        }
        /// <summary>
        /// 设置进入容器物体是否可拖拽
        /// </summary>
        /// <param name="enable"></param>
        public void SetDragActive(bool enable)
        {
            // Toggles the EventTrigger on this slot's GameObject, if it has one. The pen slots
            // call this with false after accepting a pen.
            if (GetComponent<UnityEngine.EventSystems.EventTrigger>())
                GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = enable;
        }

        /// <summary>
        /// 重置容器状态
        /// </summary>
        public void ResetState()
        {
            // Only the DynamicCheck field that matches this slot's type goes back to -1. Jugement
            // then runs even when the type has no case.
            switch (dorperType)
            {
                case DorperType.VΩ:
                    dynamiccheck.VΩ = -1;
                    break;
                case DorperType.COM:
                    dynamiccheck.com = -1;
                    break;
                case DorperType.Positive:
                    dynamiccheck.positive = -1;
                    break;
                case DorperType.Negetive:
                    dynamiccheck.negitive = -1;
                    break;
                case DorperType.pen1:
                    dynamiccheck.pen1 = -1;
                    break;
                case DorperType.pen2:
                    dynamiccheck.pen2 = -1;
                    break;
                default:
                    break;
            }
            dynamiccheck.Jugement();
        }

        public void Judgment(DragerType dragerType, L_IDrager drager)
        {
            // Dropping a piece onto its own object does nothing.
            if (drager.gameObject == this.gameObject)
                return;

            //drager没有进入该容器
            if (contents.Count < limitCount)
            {
                // Accepted: the piece moves to the slot's position and to the end of its parent's
                // children, which in Unity UI draws it last, on top.
                drager.transform.position = this.transform.position;
                drager.transform.SetAsLastSibling();
                contents.Add(drager);
            }
            else
            {
                // Rejected: the piece goes back to the position stored in original and its
                // droperCan reference is cleared. DynamicCheck is not touched.
                drager.transform.position = drager.original;
                drager.droperCan = null;
                return;
            }

            // Logs this slot's type to the Unity console.
            print(dorperType);

            // Example: knob1 on VΩ sets VΩ to 1, pen2 on Positive sets positive to 0, and knob2 on
            // Negetive sets negitive to -1. Pen slots react only to the opposite pen. The default
            // case ends without a Jugement call.
            switch (dorperType)
            {
                case DorperType.VΩ:
                    if (drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.VΩ = 0;
                    }
                    if (drager.dragerType == DragerType.knob1)
                    {
                        dynamiccheck.VΩ = 1;
                    }
                    if (drager.dragerType == DragerType.pen2)
                    {
                        dynamiccheck.VΩ = -1;
                    }
                    if (drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.VΩ = -1;
                    }
                    dynamiccheck.Jugement();
                    break;
                case DorperType.COM:
                    if (drager.dragerType == DragerType.knob1)
                    {
                        dynamiccheck.com = 1;
                    }
                    if (drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.com = 0;
                    }
                    if (drager.dragerType == DragerType.pen2)
                    {
                        dynamiccheck.com = -1;
                    }
                    if (drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.com = -1;
                    }
                    dynamiccheck.Jugement();
                    break;
                case DorperType.Positive:
                    if (drager.dragerType == DragerType.pen2)
                    {
                        dynamiccheck.positive = 0;
                    }
                    if (drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.positive = 1;
                    }
                    if (drager.dragerType == DragerType.knob1)
                    {
                        dynamiccheck.positive = -1;
                    }
                    if (drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.positive = -1;
                    }
                    dynamiccheck.Jugement();
                    break;
                case DorperType.Negetive:
                    if (drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.negitive = 1;
                    }
                    if (drager.dragerType == DragerType.pen2)
                    {
                        dynamiccheck.negitive = 0;
                    }
                    if (drager.dragerType == DragerType.knob1)
                    {
                        dynamiccheck.negitive = -1;
                    }
                    if (drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.negitive = -1;
                    }
                    dynamiccheck.Jugement();
                    break;
                // A pen2 piece turns 45 degrees about z, the slot's trigger is switched off and
                // pen1 becomes 0. Any other piece changes nothing but still triggers Jugement.
                case DorperType.pen1:
                    if (drager.dragerType == DragerType.pen2)
                    {
                        drager.transform.eulerAngles += new Vector3(0, 0, 45);
                        SetDragActive(false);
                        dynamiccheck.pen1 = 0;
                    }
                    dynamiccheck.Jugement();
                    break;
                case DorperType.pen2:
                    if (drager.dragerType == DragerType.pen1)
                    {
                        drager.transform.eulerAngles += new Vector3(0, 0, 45);
                        SetDragActive(false);
                        dynamiccheck.pen2 = 0;
                    }
                    dynamiccheck.Jugement();
                    break;
                default:
                    break;
            }
        }
    }
}
