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
                    case 0:
                        form.lockState = "LOCK档";
                        break;
                    case 1:
                        form.lockState = "ACC档";
                        break;
                    case 2:
                        form.lockState = "ON档";
                        break;
                    case 3:
                        form.lockState = "START档";
                        break;
                }
                if (toggleGroup.toggleIndex.Value == 3)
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
