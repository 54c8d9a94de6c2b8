/*
 * Spins the object about its local up axis at 120 degrees per second, one turn every 3 seconds,
 * and opens its UI form on ReveiveRay.
 */
using UnityEngine;

namespace RepairMachine
{
    public class TaskDirective : MonoBehaviour
    {
        public UIFormId uiFormId;
        public void ReveiveRay()
        {
            GameEntry.UI.OpenUIForm(uiFormId, this);
        }

        void Update()
        {
            transform.Rotate(Vector3.up, Time.deltaTime * 120);
        }
    }
}
