using UnityEngine;

namespace RepairMachine
{
    /// <summary>
    /// 工具使用示意图：显示左手、右手所选位置上的手
    /// </summary>
    public class ToolUseViewControl : MonoBehaviour
    {
        /// <summary>
        /// 左手各位置的图：0上 1下
        /// </summary>
        public GameObject[] leftViews;
        /// <summary>
        /// 右手各位置的图：0左 1中 2右
        /// </summary>
        public GameObject[] rightViews;

        /// <summary>
        /// 初始化：两只手都不显示
        /// </summary>
        public void Init()
        {
            // Passing -1 matches no index, so every view is turned off.
            SetLeft(-1);
            SetRight(-1);
        }

        public void SetLeft(int index)
        {
            Show(leftViews, index);
        }

        public void SetRight(int index)
        {
            Show(rightViews, index);
        }

        /// <summary>
        /// Turns on only the view at index and hides the rest; an index outside the array hides
        /// them all.
        /// </summary>
        private void Show(GameObject[] views, int index)
        {
            for (int i = 0; i < views.Length; i++)
            {
                views[i].SetActive(i == index);
            }
        }
    }
}
