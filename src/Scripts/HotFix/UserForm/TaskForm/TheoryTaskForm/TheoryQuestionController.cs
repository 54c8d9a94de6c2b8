/*
 * Shows one theory question with up to toggles.Length options and reads back which options are
 * ticked. SetData must run before GetAnswer, since it records how many options are in use.
 */
using System.Collections.Generic;
using GameFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    /// <summary> 理论题脚本 </summary>
    public class TheoryQuestionController : MonoBehaviour
    {
        /// <summary> 题目名称 </summary>
        public TextMeshProUGUI qTitle;
        /// <summary> 选项 </summary>
        public ToggleGroup toggleGroup;
        public TheoryOptionController[] toggles;
        /// <summary> 选项Toggle数量 </summary>
        private int optionCount;
        
        /// <summary>  设置题目信息和选项 </summary>
        public void SetData(string title, List<string> options, bool isSingle)
        {
            // options.Count must not exceed toggles.Length. Single-choice options share the
            // ToggleGroup, so only one can be on. Multiple-choice ones get no group and toggle
            // independently.
            for (var i = 0; i < options.Count; i++)
            {
                toggles[i].gameObject.SetActive(true);
                toggles[i].optionText.text = options[i];
                if (isSingle)
                {
                    toggles[i].toggle.group = toggleGroup;
                }
                else
                {
                    toggles[i].toggle.group = null;
                }
                // Every shown option starts unticked, clearing any answer left from a previous
                // question.
                toggles[i].toggle.isOn = false;
            }
            for (var i = options.Count; i < toggles.Length; i++)
            {
                toggles[i].gameObject.SetActive(false);
            }
            optionCount = options.Count;
            if (!isSingle)
            {
                title = Utility.Text.Format("{0}（多选题）", title);
            }
            qTitle.text = title;
        }
        /// <summary> 获得选择的答案(选中 + isOn 的toggle + 对应数字) </summary>
        public List<int> GetAnswer()
        {
            var chooseList = new List<int>();
            // Only the first optionCount toggles are read, so hidden leftovers are ignored.
            // Indices are zero-based, so ticking the first and third options gives [0, 2].
            for (var i = 0; i < optionCount; i++)
            {
                if (toggles[i].toggle.isOn)
                {
                    chooseList.Add(i);
                }
            }
            return chooseList;
        }
    }
}
