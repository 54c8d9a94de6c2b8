/*
 * Confirms the lane-keep choice. When ignition is at Start, it shows the car's lane-assist
 * indicator for index 0 and stores the index as lanekeepbuttonState.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.Utilities;
using UniRx;
namespace RepairMachine {
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class Dynamic_lanekeepbutton : MonoBehaviour
    {
        public Button enterButton;
        ToggleGroupSelected toggleGroup;
        DynamiccheckForm form;
        void Awake()
        {
            form =GetComponentInParent<DynamiccheckForm>();
            toggleGroup = GetComponent<ToggleGroupSelected>();
            enterButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    gameObject.SetActive(false);
                    // Otherwise the panel only closes, leaving the indicator and the state as they
                    // were.
                    if(form.lockerState!=(int)lockerToggles.Start)
                    {
                        return;
                    }
                    form.Dynamiccheck_Car.transform.Find("内饰/车道辅助").gameObject.SetActive(toggleGroup.toggleIndex.Value==0);
                    // The form's speed check reads this value; 0 counts as on for the lane-keep
                    // score.
                    form.lanekeepbuttonState = toggleGroup.toggleIndex.Value;
                });
        }
    }
}
