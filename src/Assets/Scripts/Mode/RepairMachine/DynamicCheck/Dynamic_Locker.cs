/*
 * Confirms the ignition choice. It hides the panel, stores the selected index as the form's
 * lockerState, then starts the car for Start or stops it for any other choice.
 */
using Cysharp.Threading.Tasks;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class Dynamic_Locker : ToggleGroupController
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
                    // Stored before StartCar or StopCar runs, so the Start checks in the other
                    // panels see the new state.
                    form.lockerState=toggleGroup.toggleIndex.Value;
                    if(toggleGroup.toggleIndex.Value  == (int)lockerToggles.Start)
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
