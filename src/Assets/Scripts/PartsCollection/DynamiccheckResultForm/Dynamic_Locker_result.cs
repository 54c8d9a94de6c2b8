/*
 * Panel for the key position in the driving check. On confirm it hides itself, stores the selected
 * toggle index as lockerState on the parent DynamiccheckResultForm, and sets the matching label
 * text. It starts the car only for the Start position and stops it for any other. The accelerator,
 * lane-keep and steering panels read lockerState to decide whether to act.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class Dynamic_Locker_result : ToggleGroupController
    {
        public Button enterButton;
        ToggleGroupSelected toggleGroup;
        DynamiccheckResultForm form;

        void Awake()
        {
            form = GetComponentInParent<DynamiccheckResultForm>();
            toggleGroup = GetComponent<ToggleGroupSelected>();
            enterButton.OnClickAsObservable().Subscribe(_ =>
            {
                gameObject.SetActive(false);
                form.lockerState = toggleGroup.toggleIndex.Value;
                switch (toggleGroup.toggleIndex.Value)
                {
                    case (int)lockerToggles.Lock:
                        form.lockState = "LOCK档";
                        break;
                    case (int)lockerToggles.Acc:
                        form.lockState = "ACC档";
                        break;
                    case (int)lockerToggles.On:
                        form.lockState = "ON档";
                        break;
                    case (int)lockerToggles.Start:
                        form.lockState = "START档";
                        break;
                }
                // Any choice other than Start stops the car, including an index the switch above
                // does not match.
                if (toggleGroup.toggleIndex.Value == (int)lockerToggles.Start)
                {
                    form.StartCar();
                }
                else
                {
                    form.StopCar();
                }

            });

        }


    }
}
