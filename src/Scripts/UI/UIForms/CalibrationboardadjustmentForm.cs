/*
 * Drives a calibration-board alignment exercise. Buttons nudge and tilt the board transform, and a
 * slider moves it nearer or farther. Each action also raises a per-direction counter. OnInit wires
 * every control and records the board's starting depth. OnUpdate then rebuilds the X, Y and tilt
 * progress sliders from those counters every frame, turns each fill green and fixes a 0.25 score
 * once it passes 0.8, and enables calibrate when all four pass. Calibrate enables save, and
 * SubQuestion reports the four sliders with their scores.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework.UI;
using System.Collections.Generic;
using Newtonsoft.Json;
using GameFramework.Localization;
using GameFramework.DataTable;
using UniRx;
using DG.Tweening;
using System;

namespace RepairMachine
{
    public class CalibrationboardadjustmentForm : MTaskUIFormLogic
    {
        public Transform calibration;

        public Button moveUp_button;
        public Button moveDown_button;
        public Button moveLeft_button;
        public Button moveRight_button;
        public Slider farNear;

        public Button rotateUp_btn;
        public Button rotateDown_btn;
        public Button rotateLeft_btn;
        public Button rotateRight_btn;

        public Slider xValue;
        public Slider yValue;
        public Slider sizeValue;
        public Slider skiwValue;

        public Button calibrate;
        public Button save;
        public Button commit;

        /// <summary>
        /// Move counters rise by 0.1 per click and are capped at 0.5. They only grow, so pressing
        /// the opposite button never lowers one. OnUpdate sums left+right into the X slider and
        /// up+down into the Y slider.
        /// </summary>
        float leftValue;
        float rightValue;
        float upValue;
        float downValue;

        /// <summary>
        /// Tilt counters are capped at 0.25 each, so all four together top out at 1.0. Three at the
        /// cap give only 0.75, so passing 0.8 needs clicks in all four directions, e.g.
        /// 0.25+0.25+0.25+0.1 = 0.85.
        /// </summary>
        float roLeftValue;
        float roRightValue;
        float roUpValue;
        float roDownValue;

        public Button close_btn;

        /// <summary>
        /// Each score becomes 0.25 the first time its slider passes 0.8 in OnUpdate and is never
        /// reset, so it stays even if the value later drops.
        /// </summary>
        float score1;
        float score2;
        float score3;
        float score4;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            calibration.gameObject.SetActive(true);
            calibration.SetAsLastSibling();

            // Each move step shifts the board 0.005 local units, clamped to ±0.045, so nine clicks
            // from a centred start reach an edge. The counter keeps rising at the edge even when
            // the position no longer changes.
            moveLeft_button.OnClickAsObservable().Subscribe(_ => {
                Vector3 targetPos = calibration.localPosition;
                targetPos.x -= 0.005f;
                targetPos.x = Mathf.Clamp(targetPos.x, -0.045f, 0.045f);
                calibration.localPosition = targetPos;
                leftValue += 0.1f;
                leftValue = Mathf.Clamp(leftValue, 0f, 0.5f);
            });
            moveRight_button.OnClickAsObservable().Subscribe(_ => {
                Vector3 targetPos = calibration.localPosition;
                targetPos.x += 0.005f;
                targetPos.x = Mathf.Clamp(targetPos.x, -0.045f, 0.045f);
                 calibration.localPosition = targetPos;
                rightValue += 0.1f;
                rightValue = Mathf.Clamp(rightValue, 0f, 0.5f);
            });
            moveUp_button.OnClickAsObservable().Subscribe(_ => {
                Vector3 targetPos = calibration.localPosition;
                targetPos.y += 0.005f;
                targetPos.y = Mathf.Clamp(targetPos.y, -0.045f, 0.045f);
                calibration.localPosition = targetPos;
                upValue += 0.1f;
                upValue = Mathf.Clamp(upValue, 0f, 0.5f);
            });
            moveDown_button.OnClickAsObservable().Subscribe(_ => {
                Vector3 targetPos = calibration.localPosition;
                targetPos.y -= 0.005f;
                targetPos.y = Mathf.Clamp(targetPos.y, -0.045f, 0.045f);
                calibration.localPosition = targetPos;
                downValue += 0.1f;
                downValue = Mathf.Clamp(downValue, 0f, 0.5f);
            });

            // The depth baseline is read once here, so the slider sets depth relative to the start
            // instead of accumulating. a = 0.5 keeps startZ, a = 1 gives startZ + 0.05, and the
            // result is clamped to 0.03..0.11.
            float startZ = calibration.localPosition.z;
            farNear.OnValueChangedAsObservable().Subscribe(a =>
            {
                Vector3 targetPos = calibration.localPosition;
                targetPos.z = startZ + (a-0.5f) * 0.1f;
                targetPos.z = Mathf.Clamp(targetPos.z, 0.03f, 0.11f);
                calibration.localPosition = targetPos;
                // Reaching 0.9 on the depth slider is what fills the size slider: it tweens to 1
                // over 0.3 s, and nothing in this form lowers it again.
                if (a >= 0.9f)
                {
                    sizeValue.DOValue(1, 0.3f);
                }
            });

            rotateUp_btn.OnClickAsObservable().Subscribe(_ => {
                // Rotate works on local axes by default, so each 5-degree step turns the board
                // about its own current axes. The tilt slider shows the sum of all four tilt
                // counters.
                calibration.Rotate(Vector3.right, 5);
                roUpValue += 0.1f;
                roUpValue = Mathf.Clamp(roUpValue, 0f, 0.25f);
                skiwValue.value = roUpValue + roDownValue + roLeftValue + roRightValue;
            });
            rotateDown_btn.OnClickAsObservable().Subscribe(_ => {
                calibration.Rotate(Vector3.right, -5);
                roDownValue += 0.1f;
                roDownValue = Mathf.Clamp(roDownValue, 0f, 0.25f);
                skiwValue.value = roUpValue + roDownValue + roLeftValue + roRightValue;
            });
            rotateLeft_btn.OnClickAsObservable().Subscribe(_ => {
                calibration.Rotate(Vector3.up, 5);
                roLeftValue += 0.1f;
                roLeftValue = Mathf.Clamp(roLeftValue, 0f, 0.25f);
                skiwValue.value = roUpValue + roDownValue + roLeftValue + roRightValue;
            });
            rotateRight_btn.OnClickAsObservable().Subscribe(_ => {
                calibration.Rotate(Vector3.up, -5);
                roRightValue += 0.1f;
                roRightValue = Mathf.Clamp(roRightValue, 0f, 0.25f);
                skiwValue.value = roUpValue + roDownValue + roLeftValue + roRightValue;
            });


            // Save becomes usable only after calibrate is pressed, and calibrate itself is enabled
            // only by OnUpdate.
            calibrate.OnClickAsObservable().Subscribe(_ => {
                save.interactable = true;
            });
         
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            // These are recomputed every frame from the counters. With a 0.5 cap per direction, X
            // passes 0.8 only after clicks both ways, e.g. five left (0.5) and four right (0.4)
            // give 0.9.
            xValue.value = leftValue + rightValue;
            yValue.value = upValue + downValue;
            if (xValue.value > 0.8f)
            {
                // The fill image is looked up by path every frame while the value stays above 0.8,
                // and its colour is never set back.
                xValue.transform.Find("FillArea/Fill").GetComponent<Image>().color = Color.green;
                score1 = 0.25f;
            }
            if (yValue.value > 0.8f)
            {
                yValue.transform.Find("FillArea/Fill").GetComponent<Image>().color = Color.green;
                score2 = 0.25f;
            }
            if (sizeValue.value > 0.8f)
            {
                sizeValue.transform.Find("FillArea/Fill").GetComponent<Image>().color = Color.green;
                score3 = 0.25f;
            }
            if (skiwValue.value > 0.8f)
            {
                skiwValue.transform.Find("FillArea/Fill").GetComponent<Image>().color = Color.green;
                score4 = 0.25f;
            }

            // Once enabled here, calibrate stays enabled; nothing in this form disables it again.
            if(xValue.value > 0.8f && yValue.value > 0.8f && sizeValue.value > 0.8f && skiwValue.value > 0.8f)
            {
                calibrate.interactable = true;
            }
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
            // Each axis gets one of three status labels: the not-adjusted one when its value is
            // exactly 0, the turned-green one above 0.8, and the not-green one otherwise. The same
            // text is logged and then used in the report rows.
            Debug.Log("X轴:" + (xValue.value == 0 ? "未调整" : xValue.value > 0.8f ? "变绿" : "未变绿"));
            Debug.Log("Y轴:" + (yValue.value == 0 ? "未调整" : yValue.value > 0.8f ? "变绿" : "未变绿"));
            Debug.Log("Size轴:" + (sizeValue.value == 0 ? "未调整" : sizeValue.value > 0.8f ? "变绿" : "未变绿"));
            Debug.Log("skiw轴:" + (skiwValue.value == 0 ? "未调整" : skiwValue.value > 0.8f ? "变绿" : "未变绿"));
            // There is one report row per axis. Each pairs the status text with the score fixed
            // earlier by OnUpdate (0 or 0.25), which is also passed to GetResult.
            infos.Add(new QuestionAnswerInfo("标定板左右移动", "X轴:" + (xValue.value == 0 ? "未调整" : xValue.value > 0.8f ? "变绿" : "未变绿"), score1.ToString(), GetResult(score1)));
            infos.Add(new QuestionAnswerInfo("标定板上下移动", "Y轴:" + (yValue.value == 0 ? "未调整" : yValue.value > 0.8f ? "变绿" : "未变绿"), score2.ToString(), GetResult(score2)));
            infos.Add(new QuestionAnswerInfo("标定板前后移动", "Size轴:" + (sizeValue.value == 0 ? "未调整" : sizeValue.value > 0.8f ? "变绿" : "未变绿"), score3.ToString(), GetResult(score3)));
            infos.Add(new QuestionAnswerInfo("标定板在倾斜转动", "skiw轴:" + (skiwValue.value == 0 ? "未调整" : skiwValue.value > 0.8f ? "变绿" : "未变绿"), score4.ToString(), GetResult(score4)));
            return infos;
        }

    }

}
