/*
 * Spinning task marker that is placed from its TaskTriggerData on show. When hit by a ray, it
 * opens the task's UI form and passes the task row as user data. A UIFormId of zero only logs a
 * warning.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class TaskTrigger : Entity, IRayable
    {
        public DRGameTask dRGameTask;
        GameObject tip;



        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            tip = transform.Find("Tip").gameObject;
            this.UpdateAsObservable().Subscribe(_ =>
            {
                // Turns 120 degrees per second, for example 2.4 degrees in a 0.02 s frame.
                transform.Rotate(Vector3.up, Time.deltaTime * 120);
            });
        }
        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            var tData = (TaskTriggerData)m_EntityData;
            dRGameTask = tData.drGameTask;
            transform.position = tData.position;
            tip.layer = Constant.Layer.MapLayerId;
        }

        public void ReveiveRay()
        {
            if (dRGameTask.UIFormId == 0)
            {
                Log.Warning("UIID数据为0");
                return;
            }
            GameEntry.UI.OpenUIForm(dRGameTask.UIFormId, dRGameTask);
        }
    }

}
