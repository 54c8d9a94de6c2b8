/*
 * Lets the player pick consultation questions. On init, the indices 0 to 9 are reordered through
 * ScoreUtility.GetRandomList, and one item is created per question in that order, each tagged with
 * its original index. On submission, only items placed under vehicleConsultationGrid count. Each
 * of them with an id from 0 to 4 adds 0.2, and their texts are joined as the answer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RepairMachine
{
    /// <summary>
    /// 车辆问诊
    /// </summary>
    public class VehicleConsultationTaskForm : MTaskUIFormLogic
    {
        public GameObject itemObj;
        public Transform itemParent;
        public string[] itemContent =
        {
            "请问您的车辆是什么时候出现的故障？",
            "故障发生时的路况是什么样的？",
            "故障发生时，是谁正在驾驶车辆？",
            "故障发生时的详细状况是怎样的？",
            "故障发生前对车辆进行过维修、保养吗？",
            "故障发生后，您做了什么？",
            "故障发生时，车辆熄火了吗？",
            "您在开车之前检查车辆状况了吗？",
            "故障发生时，您启动车辆多久了？",
            "故障发生时，您行驶了多少公里？",
        };
        public VehicleConsultationGrid vehicleConsultationGrid;
        public List<int> selectedList = new List<int>();

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            //生成十个随机题目
            for (int i = 0; i < 10; i++)
            {
                selectedList.Add(i);
            }
            //随机列表
            var a = ScoreUtility.GetRandomList(selectedList);
            // a must hold at least itemContent.Length entries. Storing a[i] as itemId keeps
            // scoring tied to the original question index, whatever order the items are shown in.
            for (int i = 0; i < itemContent.Length; i++)
            {
                GameObject go = GameObject.Instantiate(itemObj, itemParent);
                go.SetActive(true);
                var item = go.GetComponentInChildren<VehicleConsultationItem>();
                item.itemText.text = itemContent[a[i]];
                item.itemId = a[i];
            }
        }
        float GetScore()
        {
            var items = vehicleConsultationGrid.GetComponentsInChildren<VehicleConsultationItem>();
            var p = 0f;
            for (int i = 0; i < items.Length; i++)
            {
                // For each item the inner loop adds 0.2 at most once, when itemId is 0 to 4. For
                // example, ids 1, 3 and 7 give 0.4, and all five give about 1.
                for (int j = 0; j < 5; j++)
                {
                    if (items[i].itemId == j)
                        p += 0.2f;
                }
            }
            return p;
        }
        string GetAnswer()
        {
            var items = vehicleConsultationGrid.GetComponentsInChildren<VehicleConsultationItem>();
            string str = "";
            for (int i = 0; i < items.Length; i++)
            {
                // Texts are joined with no separator, in hierarchy order, so an empty grid yields
                // an empty answer.
                str+=items[i].itemText.text;
            }
            return str;
        }
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            var a = new List<QuestionAnswerInfo>();
            var score = GetScore();
            // The score is passed both as text and to GetResult, so the recorded value and the
            // result come from the same number.
            a.Add(new QuestionAnswerInfo("问诊语句", GetAnswer(), score.ToString(), GetResult(score)));
            return a;
        }
    }
}
