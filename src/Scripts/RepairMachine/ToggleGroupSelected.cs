/*
 * Tracks which child Toggle is selected. Awake collects the child toggles and writes the index of
 * whichever toggle turns on into a reactive integer, so other code can subscribe to toggleIndex.
 * GetToggleByIndex returns a toggle's GameObject for a valid index and null otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

namespace RepairMachine
{
    /// <summary>
    /// 选中的Toggle
    /// </summary>
    public class ToggleGroupSelected : MonoBehaviour
    {
        [NonSerialized]
        public Toggle[] toggles;

        /// <summary>
        /// 当前选择的Toggle
        /// </summary>
        public IntReactiveProperty toggleIndex = new IntReactiveProperty();
        /// <summary>
        /// 获取传入索引的Toggle
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public GameObject GetToggleByIndex(int index)
        {
            // With three toggles, an index of -1 or 3 returns null.
            if (index < 0 || index >= toggles.Length)
            {
                return null;
            }
            return toggles[index].gameObject;
        }

        private void Awake()
        {
            toggles = GetComponentsInChildren<Toggle>();
            for (int i = 0; i < toggles.Length; i++)
            {
                var tempInt = i;
                toggles[i]
                    .OnValueChangedAsObservable()
                    .Where(ison => ison == true)
                    .Subscribe(ison =>
                           {
                               toggleIndex.Value = tempInt;
                           }
                    );
            }


        }
    }
}
