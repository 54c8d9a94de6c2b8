/*
 * Handles confirmation of the steering-wheel choice on the dynamic check form, and shows or hides
 * the hands on the wheel as its toggle changes. Confirming always hides the panel. It triggers the
 * street shift, and may award the lane-keep score, only for option index 1 with ignition at Start
 * and speed above 20.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.Utilities;
using UniRx;
namespace RepairMachine
{
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class Dynamic_steeringwheel : MonoBehaviour
    {
        public Button enterButton;
        ToggleGroupSelected toggleGroup;
        DynamiccheckForm form;

        void Awake()
        {
            form = GetComponentInParent<DynamiccheckForm>();
            toggleGroup = GetComponent<ToggleGroupSelected>();
            enterButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    gameObject.SetActive(false);
                    if (toggleGroup.toggleIndex.Value == 1)
                    {
                        if(form.lockerState == (int)lockerToggles.Start&&form.dashboard.speed.Value>20 )
                        {
                            // Sets the street's change flag, so its running loop moves the street
                            // toward positive local z.
                            form.Dynamiccheck_Car.GetComponentInChildren<StreetController>().change = true;
                            if(form.acceleratorState==1 && form.lanekeepbuttonState ==0)
                            {
                                form.score3 = 0.4f;
                            }
                        }
                    }
                });
        }
        public void OnValueChanged(bool ison)
        {
            form.Dynamiccheck_Car.transform.Find("方向盘/双手").gameObject.SetActive(ison);
            // On gives 0 and off gives 1, which are the two cases the form's lane-keep answer
            // reads.
            form.steeringwheelState = ison ? 0 : 1;
        }
    }
}
