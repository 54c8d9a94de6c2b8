/*
 * Turns every child button into a pick-up target for sundries. A click shows a hand image at the
 * button's position. After a short delay the button is disabled and hidden, and the shared
 * selected-goods counter is incremented.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    public class SiteCleaningQuestionController : MonoBehaviour
    {
        /// <summary>
        /// 按钮数组。
        /// </summary>
        private Button[] sundriesBtn;
        /// <summary>
        /// 手部图像对象。
        /// </summary>
        public GameObject handObj;
        /// <summary>
        /// 初始化按钮点击响应。
        /// </summary>
        /// <param name="selectedGoods">已选物品的数量。</param>
        public void Init(IntReactiveProperty selectedGoods)
        {
            sundriesBtn = GetComponentsInChildren<Button>();
            for (int i = 0; i < sundriesBtn.Length; i++)
            {
                // Copies the loop index so that each subscription keeps its own button.
                int tempI = i;
                // ThrottleFirst drops further clicks on the same button within 0.5 seconds of the
                // first, so a quick double click counts once.
                sundriesBtn[i].OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.5f)).Do((_) =>
                {
                    handObj.transform.localPosition = sundriesBtn[tempI].transform.localPosition;
                    handObj.SetActive(true);
                }).Delay(System.TimeSpan.FromSeconds(0.3f)).Subscribe((_) =>
                {
                    sundriesBtn[tempI].interactable = false;
                    selectedGoods.Value++;
                    handObj.SetActive(false);
                    sundriesBtn[tempI].gameObject.SetActive(false);
                });
            }
        }
    }
}
