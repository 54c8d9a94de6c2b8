/*
 * Mirrors the Toggle on the same GameObject onto obj: from Start on, obj is active exactly while
 * the toggle is on, beginning with the toggle's current state.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace RepairMachine
{
    /// <summary>
    /// 单个toggle控制器
    /// </summary>
    public class ToggleGroupSingleController : MonoBehaviour
    {
        Toggle toggles;
        public GameObject obj;
        void Start()
        {
            toggles = GetComponent<Toggle>();

            toggles
                .OnValueChangedAsObservable()
                .Subscribe(ison =>
                {
                    obj.SetActive(ison);
                }
                    );
        }
    }
}
