/*
 * A socket on the signal-voltage board that holds up to limitCount probes. Judgment snaps an
 * accepted probe onto the socket, records which probe colour sits on the positive, ground or
 * signal wire in the form's fields, and then re-judges. ResetState undoes that record when a probe
 * is lifted. Probes also edit contents when they begin a drag, so both sides share this occupancy
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace RepairMachine
{
    public class IDroperCanVisionsensorSignal : MonoBehaviour
    {
        //插孔类型
        public DorperType dorperType = DorperType.VΩ;
        //限制个数
        public int limitCount = 1;

        /// <summary>
        /// Created in Start; probes add themselves through Judgment and remove themselves on
        /// begin-drag.
        /// </summary>
        [ReadOnly]
        public List<IDragerVisionsensorSignal> contents;

        CheckthesignalvoltageofthevisionsensorForm dynamiccheck;
        void Start()
        {
            contents = new List<IDragerVisionsensorSignal>();
            dynamiccheck = GetComponentInParent<CheckthesignalvoltageofthevisionsensorForm>();
        }

        /// <summary>
        /// Probes call this with true when they leave; a socket without an EventTrigger is left
        /// alone.
        /// </summary>
        public void SetDragActive(bool enable)
        {
            if (GetComponent<EventTrigger>())
            {
                GetComponent<EventTrigger>().enabled = enable;
            }
        }
        /// <summary>
        /// Resets only the form field named by this socket's type to -1, then re-runs Jugement so
        /// the meter reflects the removal.
        /// </summary>
        public void ResetState()
        {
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
                case DorperType.Signal:
                    dynamiccheck.signal = -1;
                    break;
            }

            dynamiccheck.Jugement();
        }

        public void Judgment(DragerType dragerType, IDragerVisionsensorSignal drager)
        {
            //同一个实体不作判断
            if (drager.gameObject == gameObject)
            {
                return;
            }

            //限制个数
            if (contents.Count < limitCount)
            {
                // With room left, the probe snaps to the socket centre and moves last among its
                // siblings so it draws above them.
                drager.transform.position = transform.position;
                drager.transform.SetAsLastSibling();
                contents.Add(drager);
            }
            else
            {
                //放回原位
                drager.transform.position = drager.original;
                drager.droperCan = null;
                return;
            }


            // Only Positive, Negetive and Signal sockets write a code: pen2 (red) gives 0, pen1
            // (black) gives 1 and a knob gives -1. Other socket types hold the probe without
            // re-judging. For example, pen2 on Signal and pen1 on Negetive give signal = 0 and
            // negitive = 1, the hookup Jugement credits.
            switch (dorperType)
            {
                //正极插孔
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

                //负极插孔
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
                //信号测量
                case DorperType.Signal:

                    if (drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.signal=1;
                    }
                    if (drager.dragerType == DragerType.pen2)
                    {
                        dynamiccheck.signal = 0;
                    }
                    if (drager.dragerType == DragerType.knob1)
                    {
                        dynamiccheck.signal = -1;
                    }
                    if (drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.signal = -1;
                    }
                    dynamiccheck.Jugement();
                    break;
            }
        }
    }
}
