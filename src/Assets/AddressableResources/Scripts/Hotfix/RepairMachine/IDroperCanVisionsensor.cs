/*
 * A drop slot for dragged pens or knobs: Judgment snaps an item in while the slot has room, or
 * sends it back to its start position. For the supply and ground slots it then records which pen
 * landed in the enclosing form and asks the form to rejudge. ResetState clears the form field that
 * matches the slot type and rejudges. Both paths keep the meter reading in step with where the
 * pens sit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RepairMachine
{
    public class IDroperCanVisionsensor : MonoBehaviour
    {
        public DorperType dorperType;
        public List<IDragerVisionsensor> contents;
        public int limitCount = 1;

        private CheckthepowersupplyvoltageofthevisionsensorForm dynamiccheck;
        void Start()
        {
            contents = new List<IDragerVisionsensor>();
            // The slot must sit under the form in the hierarchy; otherwise dynamiccheck stays null
            // and ResetState and Judgment throw.
            dynamiccheck = GetComponentInParent<CheckthepowersupplyvoltageofthevisionsensorForm>();
        }

        /// <summary>
        /// 开启关闭旋钮拖拽响应
        /// </summary>
        /// <param name="enable"></param>
        public void SetDragActive(bool enable)
        {
            // Does nothing when the object has no EventTrigger.
            if (GetComponent<EventTrigger>())
            {
                GetComponent<EventTrigger>().enabled = enable;
            }
        }

        /// <summary>
        /// 重置状态为默认以及计算判断
        /// </summary>
        public void ResetState()
        {
            // Writes -1, meaning no pen, to the form field for this slot type, then rejudges so
            // the reading updates.
            switch (dorperType)
            {
                case DorperType.VΩ: dynamiccheck.VΩ = -1; break;
                case DorperType.COM: dynamiccheck.com = -1; break;
                case DorperType.Positive: dynamiccheck.positive = -1; break;
                case DorperType.Negetive: dynamiccheck.negitive = -1; break;
                case DorperType.pen1: dynamiccheck.pen1 = -1; break;
                case DorperType.pen2: dynamiccheck.pen2 = -1; break;
            }

            dynamiccheck.Jugement();
        }

        /// <summary>
        /// 判断每一个Drop内部是否放入了正确的Drag
        /// </summary>
        /// <param name="drager"></param>
        /// <returns></returns>
        public void Judgment(DragerType dragerType, IDragerVisionsensor drager)
        {
            // Ignores an item dropped onto itself.
            if (drager.gameObject == gameObject)
            {
                return;
            }
            // With the default limitCount of 1, the first item snaps to the slot's position and is
            // recorded; a second one is returned to drager.original and unlinked from the slot.
            if (contents.Count < limitCount)
            {
                drager.transform.position = transform.position;//放进去成功，直接吸附进去
                // Moves it last among its siblings so it draws over them.
                drager.transform.SetAsLastSibling();
                contents.Add(drager);
            }
            else
            {
                drager.transform.position = drager.original;//放不进去回到原位
                drager.droperCan = null;
                return;
            }


            // Other slot types only hold the item; no form field changes.
            switch (dorperType)
            {
                case DorperType.Positive://线束黑红两支笔分别接到测试点
                    // pen2 counts as the red pen (0) and pen1 as the black pen (1); a knob clears
                    // the field to -1, and other drag types leave it unchanged.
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

                case DorperType.Negetive://线束黑红两支笔分别接到测试点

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
            }

        }
    }
}
