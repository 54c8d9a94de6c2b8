using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class InputManagerComponent : GameFrameworkComponent
    {
        void Start()
        {
            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0))
                .Subscribe(_ => GameEntry.Ray.EmissionRay());
        }
    }

}
