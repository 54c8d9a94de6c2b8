/*
 * Simulates a terminal exercise. Copy buttons load preset command strings into a single-slot
 * clipboard. The user pastes into the terminal field through a context menu or Ctrl+V, and Enter
 * runs the pasted command after a one-second delay. The index stored by the last copy decides what
 * running does: closing the terminal, opening the camera window or showing the calibration board.
 * A size dialog builds the parameterised command and scores the three entered values, and
 * SubQuestion reports those scores along with whether the camera step ran.
 */
using GameFramework.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

namespace RepairMachine
{
    public class ExecuteprogramForm : MTaskUIFormLogic
    {
        public Button explore_btn;
        public Button terminal_btn;
        public GameObject explore;
        public GameObject termiinal;
        /// <summary>
        /// True only between a paste and the next Enter or cancel; Enter has no effect unless this
        /// is set.
        /// </summary>
        private bool commonding;

        public GameObject reference;
        public GameObject size;
        public InputField xSize;
        public InputField ySize;
        public InputField square;
        public Button sizeSub_btn;

        public GameObject menu;
        public Button pasteBtn;
        public Button cacelBtn;

        public Button copy_btn1;
        public Button copy_btn2;
        public Button copy_btn3;
        public Button copy_btn4;
        public Button copy_btn5;
        public Button copy_btn6;


        Clipboard clipboard;
        /// <summary>
        /// Index of the last copied command. The first two copy buttons set 0 and 1, the size
        /// dialog sets 2, and the others set 3, 4 and 5. It is read when Enter fires, not when
        /// pasting.
        /// </summary>
        int currentCommond;

        public GameObject cameraWindow;

        public GameObject calibration;
        public Button sub_btn;
        public Button close_btn;

        float score = 0;
        float score1 = 0;
        float score2 = 0;
        float score3 = 0;
        float score4 = 0;
        float score5 = 0;

        private void Start()
        {
            
        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            clipboard = new Clipboard();
            explore_btn.OnClickAsObservable().Subscribe(_ => {
                explore.SetActive(true);

                explore.transform.SetAsLastSibling();
            });

            terminal_btn.OnClickAsObservable().Subscribe(_ => {
                termiinal.SetActive(true);
                termiinal.transform.SetAsLastSibling();
            });

           
            // Clicking the terminal's SetAsFirstSibling component opens the paste/cancel menu at
            // the mouse position.
            termiinal.GetComponent<SetAsFirstSibling>().onclick += () =>
             {
                 menu.SetActive(true);
                 menu.transform.position = Input.mousePosition;
             };

            pasteBtn.OnClickAsObservable().Subscribe(_ => {
                menu.SetActive(false);

                // CopyOut empties the clipboard, so each copied command can be pasted once. A
                // second paste does nothing until something is copied again.
                if (clipboard.state)
                {
                    termiinal.GetComponentInChildren<InputField>().text = clipboard.CopyOut();
                    commonding = true;
                }
            });

            cacelBtn.OnClickAsObservable().Subscribe(_ =>
            {
                menu.SetActive(false);
               // Cancel pushes the terminal text back onto the clipboard before clearing the
               // field, so it can be pasted again. Even an empty field sets the clipboard state to
               // true, holding an empty string.
               clipboard.CopyIn(termiinal.GetComponentInChildren<InputField>().text);
                termiinal.GetComponentInChildren<InputField>().text = "";

                commonding = false;
            });

            #region 命令复制
            copy_btn1.OnClickAsObservable().Subscribe(_ =>
            {
                clipboard.CopyIn("source devel/setup.bash");

                currentCommond = 0;
            });

            copy_btn2.OnClickAsObservable().Subscribe(_ =>
            {
                clipboard.CopyIn("roslaunch usb_cam usb_cam-test.launch");
                currentCommond = 1;
            });

            copy_btn3.OnClickAsObservable().Subscribe(_ =>
            {
                // This button copies nothing itself; it opens the size dialog, whose submit button
                // builds the command.
                size.SetActive(true);
            });

            copy_btn5.OnClickAsObservable().Subscribe(_ =>
            {
                clipboard.CopyIn("http://wiki.ros.org/camera_calibration/Tutorials/MonocularCalibration?action=AttachFile&do=view&target=check-108.pdf");
                currentCommond = 4;
            });

            copy_btn6.OnClickAsObservable().Subscribe(_ =>
            {
                clipboard.CopyIn("--no-service-check");
                currentCommond = 5;
            });

            sizeSub_btn.OnClickAsObservable().Subscribe(_ =>
            {
                // All three fields must be filled. Otherwise the dialog stays open and neither the
                // clipboard nor the scores change.
                if (string.IsNullOrEmpty(xSize.text) || string.IsNullOrEmpty(ySize.text) || string.IsNullOrEmpty(square.text))
                {
                    return;
                }
                clipboard.CopyIn("rosrun camera_calibration cameracalibrator.py --size " + xSize.text+ "×"+ySize.text+" --square "+square.text+ " image:=/usb_cam/image_raw camera:=/usb_cam");

                // Scores compare the raw text exactly, so "8.0" or " 8" scores 0. Submitting again
                // overwrites all three scores.
                score2 = xSize.text == "8" ? 0.2f : 0;
                score3 = ySize.text == "6" ? 0.2f : 0;
                score4 = square.text == "0.108" ? 0.2f : 0;

                size.SetActive(false);

                currentCommond = 2;
            });

            copy_btn4.OnClickAsObservable().Subscribe(_ =>
            {
                 clipboard.CopyIn("rosdep install camera_calibration");
                currentCommond = 3;
            });
            #endregion
            //粘贴
            Observable.EveryUpdate().Where(_ => Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.V)).
               Subscribe(_ =>
               {
                   // Ctrl+V, polled every frame, does the same as the menu's paste. AddTo(this)
                   // ends the subscription when this component is destroyed.
                   if (clipboard.state)
                   {
                       termiinal.GetComponentInChildren<InputField>().text = clipboard.CopyOut();
                       commonding = true;
                   }
               }).AddTo(this);
            //执行
            Observable.EveryUpdate().Where(_ => Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.KeypadEnter))
                .Do(_ => {
                    // The field clears at the moment Enter is pressed, while the command's effect
                    // waits one second in the delayed subscriber below.
                    if (commonding)
                    {
                        termiinal.GetComponentInChildren<InputField>().text = "";
                    }
                })
                .Delay(TimeSpan.FromSeconds(1))
                .Subscribe(_ =>
                {
                    // commonding is checked again after the delay, so a cancel during that second
                    // stops the command. Only indices 0, 1 and 2 have an effect; any other index
                    // just clears commonding.
                    if (commonding)
                    {
                        switch (currentCommond)
                        {
                            case 0:
                               
                                termiinal.SetActive(false);
                                break;
                            case 1:
                                termiinal.SetActive(false);

                                cameraWindow.SetActive(true);

                                // Running the camera command is the only place score1 becomes 0.4.
                                score1 = 0.4f;

                                break;
                            case 2:
                                termiinal.SetActive(false);
                                calibration.gameObject.SetActive(true);
                                break;
                        }
                    }
                    
                    // Cleared after every Enter, so each run needs a fresh paste.
                    commonding = false;

                }).AddTo(this);
        }

       


        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
            //执行程序
            infos.Add(new QuestionAnswerInfo("打开摄像头", score1 == 0 ? "未打开摄像头窗口" : "打开了摄像头窗口", score1.ToString(), GetResult(score1)));
            
            // The X, Y and square rows show the raw entered text beside the score fixed when the
            // size dialog was last submitted.
            infos.Add(new QuestionAnswerInfo("输入标定板尺寸X", "X:" + xSize.text, score2.ToString(), GetResult(score2)));

            infos.Add(new QuestionAnswerInfo("输入标定板尺寸Y", "Y:" + ySize.text, score3.ToString(), GetResult(score3)));
            infos.Add(new QuestionAnswerInfo("输入标定板尺寸Size", "square:" + square.text, score4.ToString(), GetResult(score4)));

            return infos;
        }

        /// <summary>
        /// Single-slot clipboard. state marks whether a value is waiting. CopyIn overwrites any
        /// previous value, and CopyOut returns it, then clears both value and state.
        /// </summary>
        class Clipboard
        {
            public bool state;
            string value;

            public string Value { get => value; set => this.value = value; }

            public void CopyIn(string value)
            {
                Value = value;

                state = true;
            }
            public string CopyOut()
            {
                string value = Value;

                Value = null;

                state = false;

                return value;
            }
        }
    }
}
