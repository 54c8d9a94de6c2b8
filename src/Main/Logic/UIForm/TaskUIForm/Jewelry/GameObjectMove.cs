/*
 * Moves one object between two anchors as a toggle flips, and reports the choice on the global
 * MessageBroker as a JewelryAnswer keyed by the object's name. On places it at tfs[0] and off at
 * tfs[1], and the object is made active on the first real change.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
namespace RepairMachine
{
    public class GameObjectMove : MonoBehaviour
    {
        /// <summary>
        /// 控制选择的toggle
        /// </summary>
        public Toggle toggle;

        /// <summary>
        /// 将要移动的物体
        /// </summary>
        public GameObject temp;

        /// <summary>
        /// 目标位置
        /// </summary>
        public Transform[] tfs;
        void Start()
        {
            // UniRx emits the toggle's current value on subscribe. Skip(1) drops that value, so
            // nothing moves or publishes until the user changes the toggle.
            toggle.OnValueChangedAsObservable()
                .Skip(1)
                .Subscribe(a =>
                {
                    temp.gameObject.SetActive(true);
                    if (a == true)
                    {
                        temp.transform.position = tfs[0].position;
                        MessageBroker.Default.Publish<JewelryAnswer>(new JewelryAnswer(temp.name, a));
                    }
                    else
                    {
                        temp.transform.position = tfs[1].position;
                        MessageBroker.Default.Publish<JewelryAnswer>(new JewelryAnswer(temp.name, a));
                    }
                });
        }
    }
}
