/*
 * Watches the tool and bolt grids every frame and shows the force button panel once a Tool and a
 * Bolt are placed. It tells the panel whether the tool is the torque wrench, and plain presses
 * lower the area marker. SubQuestion turns the panel's two counts into two scored entries.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework.UI;
using System.Collections.Generic;
using Newtonsoft.Json;
using GameFramework.Localization;
using GameFramework.DataTable;
using UniRx;
using UniRx.Triggers;
using System.Linq;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

namespace RepairMachine
{
    public class InstallPartsTaskForm : MTaskUIFormLogic
    {
        public VehicleConsultationGrid toolGrid;
        public VehicleConsultationGrid boltGrid;
        public ForceBtnPanel forceBtnPanel;

        public RectTransform area;
        

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // Runs on every frame where exactly one Tool sits in toolGrid and a Bolt sits in
            // boltGrid, activating the panel each such frame.
            this.UpdateAsObservable().Where(_ => toolGrid.GetChildItemCount() == 1 && toolGrid.GetItemName() == "Tool" && boltGrid.GetItemName() == "Bolt").
                Subscribe(_ => {
               

                forceBtnPanel.gameObject.SetActive(true);
            });


            //判断是否为扭力扳手
            this.UpdateAsObservable().Where(_ => toolGrid.GetChildItemCount() == 1).Subscribe(_ => {
                // Re-evaluated every frame while the grid holds one item, so swapping tools
                // switches which counter button B feeds.
                forceBtnPanel.isTorque = toolGrid.GetItemName() == "TorqueTool";
            });

            forceBtnPanel.clickNum.Where(a => a > 0 && a<4).Subscribe(a => {
                // Only counts 1 to 3 move the area, using y = -3.5 × count, so a count of 3 gives
                // -10.5. Higher counts leave it where it was.
                area.transform.localPosition = new Vector3(area.transform.localPosition.x, -3.5f * a, area.transform.localPosition.z);
            });
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            


        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);

          
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
            string ans = "";
            float score = 0;
            // Three or more plain presses earn 0.5. Fewer leave the answer empty and the score at
            // 0.
            if (forceBtnPanel.clickNum.Value >= 3)
            {
                score = 0.5f;
                ans = "使用了棘轮扳手紧固";
            }
            infos.Add(new QuestionAnswerInfo("棘轮扳手使用", ans, score.ToString(), GetResult(score)));
            ans = "";
            score = 0;
            if (forceBtnPanel.torqueClickNum.Value >= 3)
            {
                score = 0.5f;
                ans = "使用了扭力扳手紧固";
            }

            infos.Add(new QuestionAnswerInfo("扭力扳手使用", ans, score.ToString(), GetResult(score)));
            return infos;
        }
    }
}
