/*
 * Simulates following another car on a straight road. Setting carsDistance places the front car
 * ahead of the behind car. While startTest is true, each frame moves the front car by the speed
 * difference, shows the behind car's speed, and publishes the current gap. StartRun scrolls the
 * street at a rate derived from the behind car's speed.
 */
using UniRx;
using UnityEngine;
using DG.Tweening;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class StraightLineAbilityTest_road : Entity
    {
        public Transform frontCar;
        public Transform behindCar;
        public GameObject ready;
        public GameObject speedText;
        public SpriteRenderer zhishiying;
        public SpriteRenderer chedaofuzhu;
        public StreetController street;
        public ReactiveProperty<float> carsDistance = new ReactiveProperty<float>();
        public ReactiveProperty<float> frontSpeed = new ReactiveProperty<float>();
        public ReactiveProperty<float> behindSpeed= new ReactiveProperty<float>();
        public ReactiveProperty<bool> startTest = new ReactiveProperty<bool>(false);
        public ReactiveProperty<float> currentDistance = new ReactiveProperty<float>();
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            frontCar = transform.Find("前车");
            behindCar = transform.Find("后车");
            zhishiying = transform.Find("内饰/自适应巡航").GetComponent<SpriteRenderer>();
            chedaofuzhu = transform.Find("内饰/车道辅助").GetComponent<SpriteRenderer>();
            street= transform.Find("streets").GetComponent<StreetController>();
            ready = transform.Find("内饰/ready").gameObject;
            speedText = transform.Find("内饰/speed").gameObject;

            Observable.EveryUpdate().Where(start => startTest.Value == true).Subscribe(_ =>
            {
                // The front car moves along -x at 0.3 units per second for each unit of speed
                // difference; with front 60 and behind 50 it moves 3 units per second, and it
                // moves toward +x when the behind car is faster.
                frontCar.Translate(-Vector3.right* (frontSpeed.Value - behindSpeed.Value) * 0.3f * Time.deltaTime);
                speedText.GetComponent<TextMesh>().text = behindSpeed.Value.ToString("00.0");
                // The gap compares local x positions, which works because both cars are direct
                // children of this transform.
                currentDistance.Value = Mathf.Abs(frontCar.localPosition.x - behindCar.localPosition.x);
            }).AddTo(this);

            carsDistance.Subscribe(value =>
            {
                // The front car sits at behind minus (value × 7.5 + 1) on x; for example, value 2
                // puts it 16 units toward -x.
                frontCar.localPosition = behindCar.localPosition + new Vector3(-(value * 15 / 2 + 1), 0, 0);
            });
        }

        public void StartRun()
        {
            // The street speed is five times the behind car's speed; for example, 20 becomes 100.
            street.speed = behindSpeed.Value * 5;
            street.StartRun();
        }
        public void FrontCarSpeedDown()
        {

        }

    }

}
