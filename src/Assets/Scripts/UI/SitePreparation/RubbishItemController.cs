/*
 * Drives one clickable clutter item on the site: clicking it toggles a panel of keep, sort-out and
 * clean buttons. Each choice records a text answer that the work-site form reads later. Sorting
 * out scores 0.1 only for tool-box items, cleaning scores 0.1 only for rubbish items, and both
 * choices hide the item. Keeping leaves the item visible, greys the keep button and whitens the
 * other two.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    public class RubbishItemController : MonoBehaviour
    {
        /// <summary>
        /// 按钮组件，用于处理用户的点击事件。
        /// </summary>
        Button btn;
        /// <summary>
        /// 操作按钮的父对象，点击时显示或隐藏。
        /// </summary>
        GameObject controlBtnsObj;
        /// <summary>
        /// 保留按钮
        /// </summary>
        public Button keepBtn;
        /// <summary>
        /// 整理按钮
        /// </summary>
        public Button sortOutBtn;
        /// <summary>
        /// 清洁按钮
        /// </summary>
        public Button cleanBtn;
        /// <summary>
        /// 存储对问题的回答
        /// </summary>
        [HideInInspector]
        public string answer;
        /// <summary>
        /// 用于评分的属性
        /// </summary>
        [HideInInspector]
        public float score;

        public string rubbishName;

        public RubbishItemType type;

        private void Start()
        {
            btn = GetComponent<Button>();
            // The first child is taken as the button panel, so the hierarchy must keep that panel
            // at index zero.
            controlBtnsObj = transform.GetChild(0).gameObject;
            btn.onClick.AddListener(() =>
            {
                controlBtnsObj.SetActive(!controlBtnsObj.activeSelf);
            });

            // This default is set before any choice, so an untouched item still reports an answer.
            answer = rubbishName + "无操作";
            keepBtn.onClick.AddListener(() =>
             {
                 answer = rubbishName + ":保留";
                 controlBtnsObj.SetActive(false);
                 keepBtn.image.color = Color.gray;
                 sortOutBtn.image.color = Color.white;
                 cleanBtn.image.color = Color.white;
             }

             );

            sortOutBtn.onClick.AddListener(() =>
            {
                answer = rubbishName + ":整理";
                if (type == RubbishItemType.toolBox)
                {
                    // The score is assigned, not added, so it stays at 0.1 at most.
                    score = 0.1f;
                }

                controlBtnsObj.SetActive(false);
                // Hiding the item ends any further choice on it.
                gameObject.SetActive(false);
            });
            cleanBtn.onClick.AddListener(() =>
            {
                answer = rubbishName + ":清洁";

                if (type == RubbishItemType.rubbish)
                {
                    score = 0.1f;
                }

                controlBtnsObj.SetActive(false);
                gameObject.SetActive(false);
            });


        }
    }
}
