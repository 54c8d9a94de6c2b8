/*
 * Caches the ToggleGroupSelected that must sit on the same GameObject during Awake, and exposes an
 * enterButton for Inspector wiring.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class Dynamic_Locker_Visionsensor:ToggleGroupController
    {
        private ToggleGroupSelected toggleGroup;

        public Button enterButton;

        private void Awake()
        {
            toggleGroup = GetComponent<ToggleGroupSelected>();
        }
    }
}
