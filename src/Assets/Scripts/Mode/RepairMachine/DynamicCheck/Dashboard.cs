/*
 * Drives a speedometer dial. A coroutine loop changes the speed on each step according to the
 * needle state, then pushes the value to the street controller, the text label and the needle
 * rotation. OnEnable starts this loop only once a street controller is assigned, and Start calls
 * it for the first activation. Start also subscribes to the reactive speed so that maxSpeed keeps
 * the highest value seen.
 */
using Cysharp.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;
namespace RepairMachine {
    public class Dashboard : MonoBehaviour
    {
        /// <summary>
        /// 指针
        /// </summary>
        public Transform needle;
        public ReactiveProperty<float> speed = new ReactiveProperty<float>();
        /// <summary>
        /// 指针状态
        /// </summary>
        public SpeedState state;
        /// <summary>
        /// 字体
        /// </summary>
        public TextMesh speedText;
        /// <summary>
        /// 街道控制器
        /// </summary>
        public StreetController streetController;
        /// <summary>
        /// Divisor that turns speed into needle angle. At 60 the needle sits at -70 degrees, and at
        /// the 120 cap it sits at -140.
        /// </summary>
        private float rate=60f/70;
        public float maxSpeed;
        private void OnEnable()
        {
            if (streetController == null) return; // the car's OnInit sets it after the first OnEnable: Start runs the first time
            StartCoroutine(SpeedController());
            streetController.StartRun();
        }
        private void Start()
        {
            OnEnable();
            // maxSpeed only ever rises here, so it holds the peak speed reached, not the current
            // one.
            speed.Subscribe((float a) =>
            {
                if(maxSpeed < a)
                {
                    maxSpeed = a;
                }
            });
        }
        IEnumerator SpeedController()
        {
            Vector3 euler = needle.localEulerAngles;
            // The step size for the steady state. Its sign flips after each use, so speed
            // alternates by +0.01 and -0.01 around a constant value without drifting.
            float temp = 0.01f;
            while (true)
            {
                // Waits about one frame's duration. The increments below read Time.deltaTime again
                // after the wait.
                yield return new WaitForSeconds(Time.deltaTime);
                switch (state)
                {
                    case SpeedState.speedOn:
                        // Accelerates at 10 units per second of frame time, clamped to the 0 to
                        // 120 range on the next line.
                        speed.Value += Time.deltaTime * 10;
                        speed.Value = Mathf.Clamp(speed.Value, 0, 120);
                        break;
                    case SpeedState.speedAva:
                        // No clamp is applied in this state. The value moves by only ±0.01 around
                        // where it was.
                        speed.Value += temp;
                        temp = -temp;
                        break;
                    case SpeedState.speedDown:
                        speed.Value -= Time.deltaTime * 10;
                        speed.Value = Mathf.Clamp(speed.Value, 0, 120);
                        break;
                }
                streetController.speed = speed.Value;
                speedText.text = speed.Value.ToString("00") + " km/s";

                // The angle is negative and grows with speed.
                euler.z = -speed.Value / rate;

                needle.localEulerAngles = euler;
            }
        }
        /// <summary>
        /// Any state other than the three handled cases, including none, leaves the speed unchanged
        /// while the display is still refreshed.
        /// </summary>
        public enum SpeedState
        {
            none,
            speedOn,
            speedAva,
            speedDown

        }
    }
}
