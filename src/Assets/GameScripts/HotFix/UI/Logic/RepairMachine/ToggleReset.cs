/*
 * Unticks all child toggles and sets the sibling ToggleGroupSelected index to -1 whenever the
 * object is enabled. The toggles are collected once in Awake.
 */
using UnityEngine.UI;
using UnityEngine;

namespace RepairMachine
{
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class ToggleReset : UnityEngine.MonoBehaviour
    {
        Toggle[] toggles;
        ToggleGroupSelected tmep;
        void Awake()
        {
            tmep = GetComponent<ToggleGroupSelected>();
            toggles = GetComponentsInChildren<Toggle>();
        }
        void OnEnable()
        {
            for (int i = 0; i < toggles.Length; i++)
                toggles[i].isOn = false;
            tmep.toggleIndex.Value = -1;
        }
    }

}
