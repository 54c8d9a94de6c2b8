/*
 * Toggles the outline on the attached car part. The outline is forced off each time the component
 * is enabled, and SetOutlineSwitch flips it and returns the new state.
 */
using UnityEngine;
using cakeslice;

namespace RepairMachine
{
    [RequireComponent(typeof(Outline))]
    public class CarPartController : MonoBehaviour
    {
        public Outline outline;

        void OnEnable()
        {
            outline = GetComponent<Outline>();
            outline.enabled = false;
        }


        public bool SetOutlineSwitch()
        {
            outline.enabled = !outline.enabled;
            return outline.enabled;
        }
    }
}
