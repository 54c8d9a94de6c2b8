using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    /// <summary>
    /// 拆卸步骤排序结果：按格子顺序读出拖入的步骤，与正确顺序比较
    /// </summary>
    public class removeSortResult : MonoBehaviour
    {
        /// <summary>
        /// 按顺序排列的步骤格子
        /// </summary>
        public StepGrid[] grids;
        /// <summary>
        /// 正确顺序：每个格子应放的步骤物体名
        /// </summary>
        public string[] answer;
        /// <summary>
        /// 顺序全对的得分
        /// </summary>
        public float score = 0.5f;

        /// <summary>
        /// 各格子里步骤的文字，用“/”隔开，空格子为“空”
        /// </summary>
        public string GetContent()
        {
            string[] steps = new string[grids.Length];
            for (int i = 0; i < grids.Length; i++)
            {
                Transform item = grids[i].GetChildItem();
                Text text = item ? item.GetComponentInChildren<Text>() : null;
                steps[i] = item == null ? "空" : text ? text.text : item.name;
            }
            return string.Join("/", steps);
        }

        public float GetScore()
        {
            for (int i = 0; i < grids.Length; i++)
            {
                Transform item = grids[i].GetChildItem();
                if (item == null || i >= answer.Length || item.name != answer[i])
                    return 0;
            }
            return score;
        }
    }
}
