/*
 * Scores the final fault-location choice: toggle 0, the vision sensor, scores 1, while the harness
 * or control module scores 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

namespace RepairMachine
{
    public class IdentifythepointoffailureForm : MTaskUIFormLogic
    {
        public ToggleGroupSelected groupSelected;

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> lists = new List<QuestionAnswerInfo>();
            float s = (groupSelected.toggleIndex.Value != 0 ? 0 : 1);
            string[] result = { "视觉传感器", "线束", "控制模块" };
            // The toggle index picks the label directly, so it must lie in 0..2.
            lists.Add(new QuestionAnswerInfo("故障点判断", result[groupSelected.toggleIndex.Value], s.ToString(), GetResult(s)));
            return lists;
        }
    }
}
