/*
 * Hides obj while the toggle is on, shows it while off, and publishes each state as a
 * JewelryAnswer named after obj. Because nothing is skipped, the current state is also published
 * once at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
namespace RepairMachine
{
    public class GameObjectShow : MonoBehaviour
    {
        public GameObject obj;

        public Toggle toggle;
        void Start()
        {
            toggle.OnValueChangedAsObservable()
                .Subscribe(a =>
                {
                    obj.SetActive(!a);
                    MessageBroker.Default.Publish<JewelryAnswer>(new JewelryAnswer(obj.name, a));
                });
        }

    }
}
