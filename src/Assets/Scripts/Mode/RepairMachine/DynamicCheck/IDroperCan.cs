/*
 * Acts as a drop slot in a meter-connection exercise. When a dragged item lands on it, the slot
 * either accepts the item and snaps it to its own position, or sends it back if the slot is full.
 * Depending on the slot's own type and the item's type, it then writes 1, 0 or -1 into the
 * matching field of the parent BatteryvoltagecheckForm and calls Jugement so the form
 * re-evaluates. ResetState writes -1 to that same field. Both contents and the form reference are
 * set in Start, so Judgment and ResetState depend on Start having run first.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.Utilities;
using UnityEngine.EventSystems;

namespace RepairMachine
{
    public class IDroperCan : MonoBehaviour
    {
        
        /// <summary>
        /// The maximum number of items this slot holds at once. The default is 1.
        /// </summary>
        public int limitCount=1;
        public DorperType dorperType;
        /// <summary>
        /// Replaced with a new empty list in Start, so any entries set in the inspector are
        /// dropped.
        /// </summary>
        public List<IDrager> contents;
        private BatteryvoltagecheckForm dynamiccheck;
        private void Start()
        {
            contents = new List<IDrager>();
            dynamiccheck = GetComponentInParent<BatteryvoltagecheckForm>();
        }
        /// <summary>
        /// Turns dragging of this slot's own object on or off through its EventTrigger. If there is
        /// no trigger, nothing happens.
        /// </summary>
        public void SetDragActive(bool enable)
        {
            if (GetComponent<EventTrigger>())
            {
                GetComponent<EventTrigger>().enabled = enable;
            }
              
        }
        /// <summary>
        /// Writes -1 to the form field owned by this slot type and re-runs the form's evaluation.
        /// </summary>
        public void ResetState()
        {
            switch (dorperType)
            {


                case DorperType.VΩ:
                    dynamiccheck.VΩ = -1;
                    break;

                case DorperType.COM:
                    dynamiccheck.com =-1;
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
            }
            dynamiccheck.Jugement();
        }
        public void Judgment(DragerType dragerType,IDrager drager)
        {
            // Dropping the slot onto itself is ignored. Nothing is added and the form is not
            // updated.
            if(drager.gameObject == gameObject)
            {
                return;
            }
            // With the default limit of 1, a second item is refused: it goes back to its original
            // position, loses its slot reference, and the form is not re-evaluated.
            if (contents.Count < limitCount)
            {
                drager.transform.position = transform.position;
                // Moves the item last among its siblings so it draws above them in the UI.
                drager.transform.SetAsLastSibling();
                contents.Add(drager);
            }
            else
            {
                drager.transform.position = drager.original;
                drager.droperCan = null;
                return;
            }
            // Each case maps the item type to a code for this slot. For example, a VΩ slot
            // receiving knob1 sets VΩ to 1, knob2 sets 0, and either pen sets -1. Any other item
            // type leaves the field as it was.
            switch (dorperType)
            {


                case DorperType.VΩ:
                    if (drager.dragerType == DragerType.knob2)
                    {
                        dynamiccheck.VΩ =  0;
                    }
                    if (drager.dragerType == DragerType.knob1)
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

                // Here the mapping is reversed: pen1 gives 1, pen2 gives 0, and either knob gives
                // -1.
                case DorperType.Positive:
                    if(drager.dragerType == DragerType.pen2)
                     { 
                        dynamiccheck.positive =  0;
                    }
                    if (drager.dragerType == DragerType.pen1)
                    {
                        dynamiccheck.positive =  1;
                    }
                    if(drager.dragerType == DragerType.knob1)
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
                        dynamiccheck.negitive =  0;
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

                // Only pen2 counts in a pen1 slot. It is turned 45 degrees, this slot's drag
                // trigger is disabled, and pen1 becomes 0. Other items still take up the slot but
                // leave pen1 unchanged.
                case DorperType.pen1:
                    if (drager.dragerType == DragerType.pen2)
                    {
                        drager.transform.eulerAngles += new Vector3(0, 0, 45);
                        SetDragActive(false);
                        dynamiccheck.pen1 = 0;
                    }
                    dynamiccheck.Jugement();
                    break;

                // This is the mirror of the pen1 slot: only pen1 is rotated and locks the slot,
                // setting pen2 to 0.
                case DorperType.pen2:
                    if (drager.dragerType == DragerType.pen1)
                    {
                        drager.transform.eulerAngles += new Vector3(0, 0, 45);
                        SetDragActive(false);
                        dynamiccheck.pen2 = 0;
                    }
                    dynamiccheck.Jugement();
                    break;
            }
        }
    }
}
