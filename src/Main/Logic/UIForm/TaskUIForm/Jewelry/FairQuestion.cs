/*
 * Drives a three-part question panel. Each option button opens a panel from objs, and each answer
 * group shows one of its question's selection objects. Buttons 0 and 1 open objs[0] and objs[1];
 * every button from index 2 on opens the panel one index lower, so button 2 opens objs[1] and
 * button 3 opens objs[2]. Answer groups are paired by index with firstObjs, secondObjs and
 * thridObjs, and only indices inside the matching array are passed on, so -1 changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using SFramework;
using UniRx;
using System.Collections.Generic;

namespace RepairMachine
{
    public class FairQuestion : MonoBehaviour
    {
        /// <summary>
        /// 题目的选项
        /// </summary>
        public Button[] toggleBtnControllers;

        /// <summary>
        /// 所需要打开关闭的面板
        /// </summary>
        public GameObject[] objs;

        /// <summary>
        /// 第一题的selections
        /// </summary>
        public GameObject[] firstObjs;

        /// <summary>
        /// 第二题的selections
        /// </summary>
        public GameObject[] secondObjs;

        /// <summary>
        /// 第三题的selections
        /// </summary>
        public GameObject[] thridObjs;

        /// <summary>
        /// 将确认面板与selections组成的列表
        /// </summary>
        private List<GameObject[]> fairObjs;

        /// <summary>
        /// 答案
        /// </summary>
        public ToggleGroupSelected[] answerToggles;

        private void Start()
        {
            // The list order fixes which selection array each answer group at the same index
            // controls.
            fairObjs = new List<GameObject[]>() { firstObjs, secondObjs, thridObjs };
            for (int i = 0; i < toggleBtnControllers.Length; i++)
            {
                // Copied into a local so that each listener keeps its own index instead of the
                // shared loop variable.
                int tempInt = i;
                toggleBtnControllers[i].onClick.AddListener(() =>
                {
                    if (tempInt >= 2)
                    {
                        objs[tempInt -1].SetActive(true);
                        return;
                    }
                    objs[tempInt].SetActive(true);
                });
            }
            for (int i = 0; i < answerToggles.Length; i++)
            {
                int temp = i;
                answerToggles[i].toggleIndex
                        .Where(a=>a>-1&&a< fairObjs[temp].Length)
                        .Subscribe((a) =>
                      {
                          // Passes the paired selection array and the chosen index to SetObjsShow.
                          this.SetObjsShow(fairObjs[temp], a);
                      });
            }

        }
    }
}
