/*
 * Runs a two-stage ordering task in which items are placed into grid slots and each filled slot is
 * compared with an answer key. The next button checks and scores the first tree, then swaps in the
 * second. SubQuestion checks and scores the second tree and returns one entry per stage. Scores
 * and answer texts sit in fields, so the first entry reports whatever the next button left in
 * score1 and ans1.
 */
using GameFramework;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    public class FaulttreeForm : MTaskUIFormLogic
    {
        private int questionNum;
        public Button sub_btn, exit_btn;
        public GameObject tip;
        public GameObject toggle1;
        public GameObject toggle2;
        public GameObject tree1;
        public GameObject tree2;
        public StepGrid[] grids1, grids2;
        private float score = 0, score1 = 0, score2 = 0;
        public Button nextBtn;

        private void Start()
        {
        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            nextBtn.OnClickAsObservable().Subscribe(_ =>
            {
                // Any empty slot shows the tip and stops here, with no scoring and no change of
                // stage.
                for (int i = 0; i < grids1.Length; i++)
                {
                    if (grids1[i].transform.childCount == 0)
                    {
                        tip.SetActive(true);
                        return;
                    }
                }
                for (int i = 0; i < grids1.Length; i++)
                {
                    if (grids1[i].GetComponentInChildren<Content_TestTreeItem>() != null)
                    {
                        // Slot i is compared with the key entry at the same index, so slot order
                        // must match the key. Each match adds 0.125; for example, three matches
                        // give 0.375.
                        if (grids1[i].GetComponentInChildren<Content_TestTreeItem>().value == answer1[i])
                        {
                            score1 += 0.125f;
                        }
                        // Placed values are joined with a trailing dash, for example "A-B-".
                        ans1 += grids1[i].GetComponentInChildren<Content_TestTreeItem>().value + "-";
                    }
                }

                // Hides the first tree and the next button and shows the second tree, so this
                // handler cannot run again unless the button is shown again.
                questionNum = 1;
                tree1.SetActive(false);
                toggle1.SetActive(false);
                tree2.SetActive(true);
                toggle2.SetActive(true);
                nextBtn.gameObject.SetActive(false);
            });
        }

        protected override System.Collections.Generic.List<QuestionAnswerInfo> SubQuestion()
        {
            for (int i = 0; i < grids2.Length; i++)
            {
                if (grids2[i].transform.childCount == 0)
                {
                    tip.SetActive(true);
                    // Returns null instead of a list while any second-stage slot is empty.
                    return null;
                }
            }
            for (int i = 0; i < grids2.Length; i++)
            {
                // Scores the second stage the same way, against answer2.
                if (grids2[i].GetComponentInChildren<Content_TestTreeItem>().value == answer2[i])
                {
                    score2 += 0.125f;
                }
                ans2 += grids2[i].GetComponentInChildren<Content_TestTreeItem>().value + "-";
            }
            var list = new System.Collections.Generic.List<QuestionAnswerInfo>();
            Debug.Log(score1 + "__" + ans1);
            Debug.Log(score2 + "__" + ans2);
            list.Add(new QuestionAnswerInfo("检查视觉传感外观", ans1, score1.ToString(), GetResult(score1)));
            list.Add(new QuestionAnswerInfo("检查视觉传感器供电电压", ans2, score2.ToString(), GetResult(score2)));
            return list;

        }


        /// <summary>
        /// Answer keys in slot order, four entries each.
        /// </summary>
        private string[] answer1 = new string[] { "检查视觉传感器安装位置", "检查视觉传感器线束接口", "检查视觉传感器线束外观", "检查视觉传感器供电电压" };
        private string[] answer2 = new string[] { "检查视觉传感器信号电压", "控制模块故障", "检查视觉传感器搭铁线电阻", "检查视觉传感器供电线电阻" };
        private string ans1 = string.Empty;
        private string ans2 = string.Empty;
    }

}
