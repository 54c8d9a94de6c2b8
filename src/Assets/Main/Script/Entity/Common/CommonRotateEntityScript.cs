/*
 * Exposes a child model that spins about its local vertical or forward axis, plus a child camera.
 * OnInit must run before Rotate, because OnInit is where the model is looked up.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameFramework.Event;
using UnityGameFramework.Runtime;
using DG.Tweening;
using static RepairMachine.Constant;

namespace RepairMachine
{
    public class CommonRotateEntityScript : Entity
    {
        private Transform model;
        public Camera modelCamera;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            model = transform.Find("Model");
            modelCamera = transform.Find("Camera").GetComponent<Camera>();
        }
        public void Rotate(float tmep,bool isHorizontal)
        {
            if (isHorizontal)
            {
                // Scaling by deltaTime times 10 turns tmep*10 degrees per second; for example,
                // tmep 3 over a 0.02 s frame turns 0.6 degrees.
                model.Rotate(Vector3.up * tmep * Time.deltaTime * 10);
            }
            else
            {
                model.Rotate(Vector3.forward * tmep * Time.deltaTime * 10);
            }
        }
    }
}
