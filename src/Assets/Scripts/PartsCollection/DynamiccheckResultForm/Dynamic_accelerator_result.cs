/*
 * Panel for the accelerator choice, which takes effect only when the key was left at Start. It
 * sets the dashboard speed state from the toggle index and records the index as acceleratorState,
 * which Dynamic_steeringwheel_result checks when scoring.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class Dynamic_accelerator_result : ToggleGroupController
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

                // When the key is not at Start, acceleratorState keeps its previous value.
                if(form.lockerState != (int)lockerToggles.Start) { return; }
                switch (toggleGroup.toggleIndex.Value)
                {
                    case 0:
                        form.dashboard.state = Dashboard.SpeedState.speedOn;
                        break;
                    case 1:
                        form.dashboard.state = Dashboard.SpeedState.speedAva;
                        // The test is strictly above 60, so a speed of exactly 60 gives no score2.
                        if (form.dashboard.speed.Value > 60)
                        {
                            form.score2 = 0.3f;
                        }
                        break;
                    case 2:
                        form.dashboard.state = Dashboard.SpeedState.speedDown;
                        break;
                }
                form.acceleratorState = toggleGroup.toggleIndex.Value;
            });

        }
    }
}
