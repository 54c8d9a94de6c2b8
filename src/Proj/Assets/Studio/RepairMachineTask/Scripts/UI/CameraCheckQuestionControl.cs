using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    /// <summary>
    /// 摄像头检查的一道题（外观、安装、线路）：子物体中的Toggle是选项
    /// </summary>
    public class CameraCheckQuestionControl : MonoBehaviour
    {
        /// <summary>
        /// 正确答案：每个选项（按子物体中Toggle的顺序）是否应选中
        /// </summary>
        public bool[] answers;
        /// <summary>
        /// 答对的得分
        /// </summary>
        public float score = 0.3f;

        /// <summary>
        /// 选中选项的文字，用“/”隔开
        /// </summary>
        public string GetContent()
        {
            string content = string.Empty;
            // Inactive children are included, so the option order, and the text of options picked
            // on hidden parts, stays the same.
            foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
            {
                if (toggle.isOn)
                    content += (content.Length > 0 ? "/" : "") + toggle.GetComponentInChildren<Text>(true).text;
            }
            // With nothing picked, this returns "未选择" rather than an empty string.
            return content.Length > 0 ? content : "未选择";
        }

        /// <summary>
        /// 选中的选项与答案完全一致得分，否则为0
        /// </summary>
        public float GetScore()
        {
            Toggle[] toggles = GetComponentsInChildren<Toggle>(true);
            for (int i = 0; i < toggles.Length; i++)
            {
                // Options past the end of answers count as "should be off"; any mismatch, whether
                // missed or extra, scores 0.
                if (toggles[i].isOn != (i < answers.Length && answers[i]))
                    return 0;
            }
            return score;
        }
    }
}
