/*
 * Steering panel. When index 1 is confirmed with the key at Start and the speed at least 60, it
 * turns StreetController.change on for 1.5 seconds and then off. It shows the form's result 3
 * seconds after that, 4.5 seconds after the click. score3 is set at once when the accelerator
 * index was 1 and the lane-keep index was 0.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class Dynamic_steeringwheel_result : MonoBehaviour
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
                if (toggleGroup.toggleIndex.Value == 1 && form.lockerState == (int)lockerToggles.Start && form.dashboard.speed.Value >= 60)
                {
                    form.Dynamiccheck_Car.GetComponentInChildren<StreetController>().change = true;
                    Observable.Timer(System.TimeSpan.FromSeconds(1.5f)).Subscribe(a_ =>
                    {
                        form.Dynamiccheck_Car.GetComponentInChildren<StreetController>().change = false;
                        Observable.Timer(System.TimeSpan.FromSeconds(3f)).Subscribe(b =>
                        {
                            form.result.SetActive(true);
                          
                        });
                    });
                    if (form.acceleratorState == 1 && form.lanekeepbuttonState == 0)
                    {
                        form.score3 = 0.3f;
                    }
                }

            });

        }

        /// <summary>
        /// Toggle callback: on shows the child at 方向盘/双手 and stores 0; off hides it and stores 1.
        /// </summary>
        public void OnValueChanged(bool ison)
        {

            form.Dynamiccheck_Car.transform.Find("方向盘/双手").gameObject.SetActive(ison);
            form.steeringwheelState = ison ? 0 : 1;

        }
    }
}
