/*
 * Handles the confirm button of an ignition-switch picker. It hides the picker and copies the
 * selected toggle index onto the enclosing dynamic-check form. It also sets a matching display
 * label there and then starts or stops the car on that form.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
namespace RepairMachine
{
    /// <summary>
    /// The attribute makes Unity add a ToggleGroupSelected to this object if none is present, so
    /// the GetComponent call in Awake finds one.
    /// </summary>
    [RequireComponent(typeof(ToggleGroupSelected))]
    public class Dynamic_Locker_seatsetting : ToggleGroupController
    {
        private ToggleGroupSelected toggleGroup;
        private DynamiccheckResultForm form;
        public Button enterButton;
        private void Awake()
        {
            // The form is looked up once in a parent object, and the click handler dereferences it
            // without a null check.
            form = GetComponentInParent<DynamiccheckResultForm>();//得到动态检测界面
            toggleGroup = GetComponent<ToggleGroupSelected>();
            enterButton.OnClickAsObservable().Subscribe(_ => 
            {
                gameObject.SetActive(false);//点击确认按钮关闭界面
                form.lockerState = toggleGroup.toggleIndex.Value;

                // An index that matches none of the four lockerToggles cases leaves lockState as
                // it was, while lockerState is still overwritten.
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
                
                // Only the Start position starts the car; Lock, Acc and On all stop it.
                if (toggleGroup.toggleIndex.Value == (int)lockerToggles.Start)
                    form.StartCar();
                else
                    form.StopCar();

            });//点火开关

        }
    }
}
