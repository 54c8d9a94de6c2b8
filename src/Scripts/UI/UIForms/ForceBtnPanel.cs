/*
 * Tracks button presses in two reactive counters. B adds to the torque count or the plain count
 * depending on isTorque, and A takes one off the plain count. The first time the torque count
 * reaches three, a tip slides up.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

namespace RepairMachine
{
    public class ForceBtnPanel : MonoBehaviour
    {
        public Button forcedA;
        public Button forcedB;

        public IntReactiveProperty clickNum = new IntReactiveProperty();
        public IntReactiveProperty torqueClickNum = new IntReactiveProperty();

        public bool isTorque;

        public Text tipText;
        private void Start()
        {
            // The filter stops at zero, so the count never goes negative.
            forcedA.OnClickAsObservable().Where(_ => clickNum.Value > 0).Subscribe(_ => {
                clickNum.Value--;
            });

            forcedB.onClick.AddListener(() => {
                if (isTorque)
                {
                    torqueClickNum.Value++;
                }
                else
                {
                    clickNum.Value++;
                }
            });

            // First fires only once, so presses past three don't move the tip again. It rises 120
            // units from wherever it currently sits.
            torqueClickNum.First(a => a >= 3).Subscribe(_ => {
                tipText.gameObject.SetActive(true);
                float targetY = tipText.transform.localPosition.y;
                tipText.transform.DOLocalMoveY(targetY + 120f, 1f);
            });
        }
    }
}
