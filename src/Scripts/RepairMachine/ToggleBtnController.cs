/*
 * Holds a button and an index and lets callers attach actions to the button's click; each AddEvent
 * call adds one more listener.
 */
using UnityEngine.UI;
using UnityEngine;
using UniRx;
using System;

namespace RepairMachine
{
    /// <summary>
    /// ToggleButton控制器
    /// </summary>
    public class ToggleBtnController : MonoBehaviour
    {
        public int index;
        public Button button;

        public void AddEvent(Action action)
        {
            button.onClick.AddListener(() => action?.Invoke());
        }
    }
}
