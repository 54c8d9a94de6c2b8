/*
 * Acts as a drop slot in the CAN bus terminal resistance check: each dragged piece is either
 * accepted, up to limitCount, and snapped onto the slot, or sent back to its start. Each accepted
 * drop writes a code to the field of the parent DetectionofCANbusterminalresistanceForm that
 * matches dorperType, then asks the form to re-evaluate through Jugement. ResetState puts that
 * field back to -1. Start must run before either method, because it creates contents and finds the
 * form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RepairMachine
{
    public class IDropCanCAN : MonoBehaviour
    {
        //填充限制数
        public int limitCount = 1;//默认是1
        //自己是谁
        public DorperType dorperType;

        /// <summary>
        /// Pieces accepted by this slot; its Count is compared with limitCount before a drop is
        /// accepted.
        /// </summary>
        public List<IDragerCAN> contents;

        /// <summary>
        /// The form whose fields this slot writes; it is found among this object's parents, so a
        /// slot outside that form has none.
        /// </summary>
        DetectionofCANbusterminalresistanceForm dynamiccheck;
        private void Start()
        {
            contents = new List<IDragerCAN>();//进来先把这个容器初始化
            dynamiccheck = GetComponentInParent<DetectionofCANbusterminalresistanceForm>();

        }

        /// <summary>
        /// 改变他的开关
        /// </summary>
        /// <param name="enable"></param>
        public void SetDragActive(bool enable)
        {
            // Only toggles the EventTrigger when this object has one; otherwise the call does
            // nothing.
            if(GetComponent<EventTrigger>())
            GetComponent<EventTrigger>().enabled = enable;
        }

        /// <summary>
        /// 重置状态
        /// </summary>
        public void ResetState()
        {
            // Only the field matching this slot's type is cleared to -1; the other slots' fields
            // and contents are left as they are.
            switch (dorperType)
            {
                case DorperType.VΩ:
                    dynamiccheck.VΩ = -1;
                    break;
                case DorperType.COM:
                    dynamiccheck.com= -1;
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
                    dynamiccheck.pen2= -1;
                    break;
                default:
                    break;
            }
            dynamiccheck. Jugement();
        }
        /// <summary>
        /// Called with the piece being dropped; the dragerType argument is not read, only
        /// drager.dragerType is.
        /// </summary>
        public void Judgment(DragerType dragerType, IDragerCAN drager)
        {
            //拿起来的物体就是放下去的物体 直接返回
            if (drager.gameObject == gameObject)
            {
                // Dropping a piece onto its own object changes nothing.
                return;
            }

            // With limitCount 1, the first drop sees Count 0 < 1 and is accepted; a second sees 1
            // < 1, fails, and is sent back.
            if (contents.Count < limitCount)//从前往后填
            {
                drager.transform.position = transform.position;//直接将物体的位置赋值给丢弃物体的位置
                drager.transform.SetAsLastSibling();//物体放下去 由于在同一个UI层级 直接置顶
                contents.Add(drager);//把这个物体添加进来 这就是它的内容物
            }
            else
            {
                // A rejected piece returns to its stored original position and loses its slot
                // reference, and the form is not re-evaluated.
                drager.transform.position = drager.original;
                drager.droperCan = null;
                return;
            }

            switch (dorperType)
            {
                // For the VΩ and COM slots, knob2 gives 0, knob1 gives 1 and either pen gives -1;
                // any other piece type leaves the previous value.
                case DorperType.VΩ:
                    if(drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.VΩ = 0;
                    }
                    if(drager.dragerType == DragerType.knob1)
                    {
                        dynamiccheck.VΩ = 1;
                    }
                    if(drager.dragerType == DragerType.pen2)
                    {
                        dynamiccheck.VΩ = -1;
                    }
                    if(drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.VΩ = -1;
                    }
                    dynamiccheck.Jugement();
                    break;
                case DorperType.COM:
                    
                    if(drager.dragerType == DragerType.knob1)
                    {
                        dynamiccheck.com = 1;
                    }
                    if(drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.com = 0;
                    }
                    if(drager.dragerType == DragerType.pen2)
                    {
                        dynamiccheck.com = -1;
                    }
                    if(drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.com = -1;
                    }
                    dynamiccheck.Jugement();
                    break;
                // For the Positive and Negetive slots the roles swap: pen2 gives 0, pen1 gives 1
                // and either knob gives -1.
                case DorperType.Positive:
                    if(drager.dragerType == DragerType.pen2)
                    {
                        dynamiccheck.positive = 0;
                    }
                    if(drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.positive = 1;
                    }
                    if(drager.dragerType == DragerType.knob1)
                    {
                        dynamiccheck.positive = -1;
                    }
                    if(drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.positive = -1;
                    }
                    dynamiccheck.Jugement();
                    break;
                case DorperType.Negetive:
                    if(drager.dragerType == DragerType.pen2)
                    {
                        dynamiccheck.negitive = 0;
                    }
                    if(drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.negitive = 1;
                    }
                    if(drager.dragerType == DragerType.knob1)
                    {
                        dynamiccheck.negitive = -1;
                    }
                    if(drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.negitive = -1;
                    }
                    dynamiccheck.Jugement();
                    break;
                // Only pen2 dropped here counts: it is turned 45 degrees and this slot's
                // EventTrigger is switched off; any other piece stays accepted but leaves pen1
                // unchanged.
                case DorperType.pen1:
                    if(drager.dragerType == DragerType.pen2)
                    {
                        //表笔拼装
                        drager.transform.eulerAngles += new Vector3(0, 0, 45);
                        SetDragActive(false);
                        dynamiccheck.pen1 = 0;
                    }
                    dynamiccheck.Jugement();
                    break;
                // Mirrors the pen1 case, but only pen1 dropped here counts; it sets pen2 to 0.
                case DorperType.pen2:
                    if(drager.dragerType == DragerType.pen1)
                    {
                        //表笔拼装
                        drager.transform.eulerAngles += new Vector3(0, 0, 45);
                        SetDragActive(false);
                        dynamiccheck.pen2 = 0;
                    }
                    dynamiccheck.Jugement();
                    break;
                default:
                    // Jugement is not called for a slot type outside the listed cases.
                    break;
            }
        }
    }
}
