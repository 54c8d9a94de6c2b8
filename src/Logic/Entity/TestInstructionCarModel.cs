/*
 * Car model driven by horizontal and vertical values and a stop command, which also reports the
 * controls used through answerStream. Each merged source fires at most once: D or A for the first
 * positive or negative horizontal value, W or S for the vertical value, and Stop the first time
 * stopping is set. At init, a random 0 or 1 decides whether horizontal input also turns the car.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace RepairMachine
{
    public class TestInstructionCarModel : Entity
    {
        private FloatReactiveProperty h = new FloatReactiveProperty();
        private FloatReactiveProperty v = new FloatReactiveProperty();
        private BoolReactiveProperty isStop = new BoolReactiveProperty();
        private Transform car;
        private CharacterController carController;
        public IObservable<string> answerStream;
        public int randomNum;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // The integer overload excludes the max, so randomNum is 0 or 1.
            randomNum = UnityEngine.Random.Range(0, 2);

            car = transform.Find("Car");
            carController = car.GetComponent<CharacterController>();
       

            IObservable<string> dKey = h.First(a => a > 0).Select(_ => "D");
            IObservable<string> aKey = h.First(a => a < 0).Select(_ => "A");
            IObservable<string> wKey = v.First(a => a > 0).Select(_ => "W");
            IObservable<string> sKey = v.First(a => a < 0).Select(_ => "S");
            IObservable<string> stopfoot = isStop.First(a => a == true).Select(_ => "Stop");
            answerStream = dKey.Merge(aKey, wKey, sKey, stopfoot).AsObservable();
            
            this.LateUpdateAsObservable().Subscribe(_ =>
            {
                // For example, h 50 at 0.02 s gives 10 degrees, and the result is clamped to the
                // range -18 to 18.
                var r = Mathf.Clamp(h.Value * Time.deltaTime * 10, -18, 18);
                carController.SimpleMove(car.right * v.Value * -Time.deltaTime * 100);
                if (randomNum == 0)
                    car.Rotate(car.transform.up * r);
            });
        }



        public void StopCar()
        {
            // The zeros that follow emit nothing on the key streams, because 0 passes neither the
            // > 0 nor the < 0 filter.
            isStop.Value = true;
            h.Value = 0;
            v.Value = 0;
        }
        public void SetHorizontal(float value)
        {
            h.Value = value;
        }
        public void SetVertical(float value)
        {
            v.Value = value;
        }
    }

}
