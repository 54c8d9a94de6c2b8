/*
 * Lane-keep choice: with the key at Start, index 0 shows the car's child object at the path given
 * and any other index hides it. The index is stored as lanekeepbuttonState for the steering-wheel
 * scoring.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class Dynamic_lanekeepbutton_result : MonoBehaviour
    {
        public Button enterButton;
        ToggleGroupSelected toggleGroup;
        DynamiccheckResultForm form;

        private void Awake()
        {
            form = GetComponentInParent<DynamiccheckResultForm>();
            toggleGroup = GetComponent<ToggleGroupSelected>();
            enterButton.OnClickAsObservable().Subscribe(_ =>
            {
                gameObject.SetActive(false);
                // Otherwise the click only hides the panel, and the stored state stays unchanged.
                if (form.lockerState != (int)lockerToggles.Start) { return; }
                form.Dynamiccheck_Car.transform.Find("内饰/车道辅助").gameObject.SetActive(toggleGroup.toggleIndex.Value == 0);
                form.lanekeepbuttonState = toggleGroup.toggleIndex.Value;
            });
        }
    }
}
