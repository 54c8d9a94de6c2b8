/*
 * Entity that finds its Model and Camera children at init, then turns Model at a frame-rate
 * independent rate: about the up axis when isHorizontal is true, otherwise about the forward axis.
 */
using UnityEngine;

namespace RepairMachine
{
    public class PartsSelectionTaskModel : Entity
    {
        private Transform Model;
        public Camera modelCamera;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            Model = transform.Find("Model");
            modelCamera = transform.Find("Camera").GetComponent<Camera>();
        }


        public void Rotate(float tmep,bool isHorizontal)
        {
            if (isHorizontal)
            {
                // For example, tmep 3 at 0.02 s per frame turns 3 * 0.02 * 10 = 0.6 degrees.
                Model.Rotate(Vector3.up * tmep * Time.deltaTime * 10);
            }
            else
            {
                Model.Rotate(Vector3.forward * tmep * Time.deltaTime * 10);
            }
        }

    }
}
