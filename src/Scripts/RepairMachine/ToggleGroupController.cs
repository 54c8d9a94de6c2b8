/*
 * On Start, pairs each child Toggle with the GameObject at the same position in objs and keeps
 * that object active exactly while its toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace RepairMachine
{
    public class ToggleGroupController : MonoBehaviour
    {
        Toggle[] toggles;
        public GameObject[] objs;
        void Start()
        {
            toggles = GetComponentsInChildren<Toggle>();
            for (int i = 0; i < toggles.Length; i++)
            {
                // Copying i gives each subscription its own index, and objs must have at least as
                // many entries as there are toggles.
                var tempInt = i;
                toggles[i]
                    .OnValueChangedAsObservable()
                    .Subscribe(ison =>
                          {
                              objs[tempInt].SetActive(ison);
                          }
                    );
            }


        }
    }
}
