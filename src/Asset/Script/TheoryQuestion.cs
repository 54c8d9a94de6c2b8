using GameFramework;
using GameFramework.Event;
using GameFramework.Resource;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 理论题信息
    /// </summary>
    public class TheoryQuestion
    {
        public int QId { get; set; } //题目ID   

        public string QTitle { get; set; } //题目内容

        public List<string> QOptions { get; set; }//题目选项
        public List<int> QAnswer { get; set; }//题目解答

        public TheoryQuestion(int id, string title, List<string> options, List<int> answer)
        {
            QId = id;
            QTitle = title;
            QOptions = options;
            QAnswer = answer;
        }
    }
}
