/*
 * Simulates a terminal exercise and scores it. Copy buttons place a fixed command in a one-shot
 * Clipboard, which the context menu or Ctrl+V pastes into the current input. Three InputFields are
 * revealed in turn, and each end-edit handler checks the exact text, reveals canned output
 * children on timers, moves current on and sets a score. ResetTerminal returns the terminal to its
 * first input, and SubQuestion turns the six step scores into report rows.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Newtonsoft.Json;
using RepairMachine;
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace RepairMachine
{
   public class FunctionalVerificationForm : MTaskUIFormLogic
    {
        public Button explore_btn;
        public Button terminal_btn;
        public GameObject explore;
        public GameObject termiinal;
        /// <summary>
        /// Set true on each paste and false when the menu's cancel button is used.
        /// </summary>
        bool commonding;
        
        //终端信息
        public GameObject reference;
      
        public Button copy_btn1;
        public Button copy_btn2; 
        public Button copy_btn3;
        public Button copy_btn4;
        public Button copy_btn5;

       
        //剪贴板对象用于存储数据
        Clipboard clipboard;
        /// <summary>
        /// Receives the command text when roscore is entered, or the rejected text from the first
        /// input.
        /// </summary>
        private string roscore = "";
        /// <summary>
        /// Index of the last copy button pressed, from 0 to 4.
        /// </summary>
        int currentCommond = 0;

        private float score;
        /// <summary>
        /// Each score stays 0 until its step succeeds. The full set reported by SubQuestion totals
        /// 1.0 (0.2 + 0.1 + 0.1 + 0.1 + 0.3 + 0.2).
        /// </summary>
        private float score1;
        private float score2;
        private float score3;
        private float score4;
        private float score5;
        private float score6;
        
        #region 中间剪贴板
        /// <summary>
        /// 剪贴板
        /// </summary>
        private class Clipboard
        {
            /// <summary>
            /// 剪贴板是是否可用，true表示可用
            /// </summary>
            public bool state = false;
            /// <summary>
            /// 剪贴板中存储的内容
            /// </summary>
            private string value;

            public string Value
            {
                get
                {
                    return value;
                }

                set
                {
                    this.value = value;
                }
            }

            /// <summary>
            /// 向剪贴板里复制内容
            /// </summary>
            public void CopyIn(string value)
            {
                Value = value;
                state = true;
            }
            /// <summary>
            /// 从剪贴板获取内容
            /// </summary>
            public string CopyOut()
            {
                // Reading empties the clipboard, so each copy pastes once. After copy, paste,
                // paste, the second paste does nothing because state is false.
                var t = Value;
                Value = null;
                state = false;
                return t;
            }
        }
        #endregion

        public Button sub_btn;
        public Button close_btn;
        public InputField terminalInput1;
        public InputField terminalInput2;
        public InputField terminalInput3;
        /// <summary>
        /// Input that pastes and focus go to. It starts at terminalInput1 and moves to the second
        /// and third inputs as steps pass.
        /// </summary>
        InputField current;
        public GameObject cameraWindow;
        public GameObject result;

        public Button resultBtn;
        /// <summary>
        /// One row per step, in the order roscore, cd, source, roslaunch, rqt_image_view, camera
        /// check. The status text depends only on whether the score is 0, and the score text and
        /// GetResult use the same value.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> answers = new List<QuestionAnswerInfo>();

            answers.Add(new QuestionAnswerInfo("手动输入“roscore”命令", score1 == 0 ? "输入错误或未输入" : "执行成功", score1.ToString(),GetResult(score1)));
            answers.Add(new QuestionAnswerInfo("从手册命令并粘贴到终端：$ cd KnowHow/can_ws/ 并执行", score2 == 0 ? "输入错误或未输入" : "执行成功", score2.ToString(),GetResult(score2)));
            answers.Add(new QuestionAnswerInfo("从手册命令并粘贴到终端：$ source devel/setup.bash 并执行", score3 == 0 ? "输入错误或未输入" : "执行成功", score3.ToString(),GetResult(score3)));
            answers.Add(new QuestionAnswerInfo("从手册命令并粘贴到终端：$ roslaunch robot_vision usb_cam_640_360.launch 并执行", score4 == 0 ? "输入错误或未输入" : "执行成功", score4.ToString(),GetResult(score4)));
            answers.Add(new QuestionAnswerInfo("输入“rqt_image_view”命令，并执行", score5 == 0 ? "输入错误或未输入" : "执行成功", score5.ToString(),GetResult(score5)));
            answers.Add(new QuestionAnswerInfo("视觉传感器功能是否正常",score6 == 0 ? "不正常" : "正常", score6.ToString(),GetResult(score6)));

            return answers;
        }
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            //实例化剪贴板
            clipboard = new Clipboard();

            // This handler runs later, after current is assigned below.
            termiinal.GetComponent<SetAsFirstSibling>().onclick += () =>
            {
                current.Select();
            };
            current = terminalInput1;
            // Activating the panel and moving it to the end of its siblings draws it over the
            // other windows.
            explore_btn.OnClickAsObservable().Subscribe(_ =>
            {
                explore.SetActive(true);
                explore.transform.SetAsLastSibling();
            });
            // Reset runs each time the terminal opens, so partial input progress is lost on
            // reopening, while scores already earned are kept.
            terminal_btn.OnClickAsObservable().Subscribe(_ =>
            {
                termiinal.SetActive(true);
                ResetTerminal();
                termiinal.transform.SetAsLastSibling();
            });
            // A second click handler on the same terminal, which opens the paste menu at the mouse
            // position and focuses current.
            termiinal.GetComponent<SetAsFirstSibling>().onclick += () =>
            {
                menu.SetActive(true);
                menu.transform.position = Input.mousePosition;
                current.Select();
            };
            // A paste replaces the whole input text rather than inserting at the caret.
            pasteBtn.OnClickAsObservable().Subscribe(_ =>
            {
                menu.SetActive(false);
                if (clipboard.state)
                {
                    current.Select();
                    current.text = clipboard.CopyOut();
                    
                    commonding = true;
                }
            });
            // Cancel copies the current input's text into the clipboard so it can be pasted again.
            cancelBtn.OnClickAsObservable().Subscribe(_ =>
            {
                menu.SetActive(false);
                clipboard.CopyIn(current.text);
                commonding = false;

            });
            // Copy buttons fill the clipboard without pasting. Their strings must match the
            // end-edit checks below exactly.
            copy_btn1.OnClickAsObservable().Subscribe(_ =>
            {
                clipboard.CopyIn("cd KnowHow/can_ws");
                currentCommond = 0;
            });
            copy_btn2.OnClickAsObservable().Subscribe(_ =>
            {
                clipboard.CopyIn("source devel/setup.bash");
                currentCommond = 1;
            });
            copy_btn3.OnClickAsObservable().Subscribe(_ =>
            {
                clipboard.CopyIn("roslaunch robot_vision usb_cam_640_360.launch");
                currentCommond = 2;
            });
            copy_btn4.OnClickAsObservable().Subscribe(_ =>
            {
                clipboard.CopyIn("roscore");
                currentCommond = 3;
            });
            copy_btn5.OnClickAsObservable().Subscribe(_ =>
            {
                clipboard.CopyIn("rqt_image_view");
                currentCommond = 4;
            });
            // Checked every frame. Only the left Control key counts, and V must go down in that
            // same frame.
            this.UpdateAsObservable().Where(_ => Input.GetKey(KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(KeyCode.V)).Subscribe(_ =>
            {
                if (clipboard.state)
                {
                        // Unlike the menu paste, this does not call Select first.
                        current.text = clipboard.CopyOut();
                        commonding = true;
                }
            });


            // onEndEdit also fires when the field loses focus, so clicking away runs these checks
            // too. Each case compares the whole text exactly, including case.
            terminalInput1.OnEndEditAsObservable().Subscribe(value =>
            {
                switch (value)
                {

                    // Text shows at 0.5 s and the terminal hides at 2 s.
                    case "roscore":
                        score1 = 0.2f;
                        roscore = "roscore";

                        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(a =>
                        {
                            termiinal.transform.Find("Text").gameObject.SetActive(true);
                            Debug.Log(value);
                            Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(b =>
                            {
                                Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(c =>
                                {
                                    termiinal.SetActive(false);
                                });
                            });

                        });

                        break;

                    // No trailing slash: "cd KnowHow/can_ws/", as the report row writes it, falls
                    // to default and is cleared. On a match, Text shows at 0.5 s, result at 1 s,
                    // and the second input at 2 s, where it becomes current.
                    case "cd KnowHow/can_ws":
                        score2 = 0.1f;
                        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(a =>
                        {
                            termiinal.transform.Find("Text").gameObject.SetActive(true);
                            Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(b =>
                            {
                                  termiinal.transform.Find("result").gameObject.SetActive(true);
                                Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(c =>
                                {
                                    terminalInput2.gameObject.SetActive(true);
                                      current = terminalInput2;
                                       terminalInput2.Select();
                                });
                            });

                        });
                        break;

                    // Text shows at 0.5 s and result at 1 s. At 2 s the terminal closes and the
                    // camera window opens with score5 set. At 4 s the result panel appears.
                    case "rqt_image_view":
                      
                        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(a =>
                        {
                            termiinal.transform.Find("Text").gameObject.SetActive(true);
                            Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(b =>
                            {
                                termiinal.transform.Find("result").gameObject.SetActive(true);
                                Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(c =>
                                {
                                    termiinal.SetActive(false);
                                    cameraWindow.SetActive(true);
                                    score5 = 0.3f;
                                    Observable.Timer(TimeSpan.FromSeconds(2f)).Subscribe(d =>
                                    {
                                        result.SetActive(true);
                                        score5 = 0.3f;
                                    });
                                });
                            });
                        });
                        break;

                    // Any other text, including an empty one, is kept in roscore and cleared, and
                    // focus returns so the user can type again.
                    default:
                        roscore = terminalInput1.text;
                        terminalInput1.text = "";
                        terminalInput1.Select();
                        break;
                }
            });


            // Second step, reachable only after the cd command reveals this field.
            terminalInput2.OnEndEditAsObservable().Subscribe(value =>
            {
                if (value == "source devel/setup.bash")
                {
                    Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(a =>
                    {
                        termiinal.transform.Find("Text1").gameObject.SetActive(true);
                        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(b =>
                        {
                            termiinal.transform.Find("result1").gameObject.SetActive(true);
                            Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(c =>
                        {
                            terminalInput3.gameObject.SetActive(true);
                            current = terminalInput3;
                            terminalInput3.Select();
                            // The score is set only after the 2 s reveal, so a report taken before
                            // then still shows 0.
                            score3 = 0.1f;

                        });
                        });
                        
                    });
                }
                else
                {
                    terminalInput2.text = "";
                    terminalInput2.Select();
                }
            });


            // Third step. On success, at 2 s the terminal closes and resets, so the next opening
            // starts again at the first input.
            terminalInput3.OnEndEditAsObservable().Subscribe(value =>
            {
                if (value == "roslaunch robot_vision usb_cam_640_360.launch")
                {
                    Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(a =>
                    {
                        termiinal.transform.Find("Text2").gameObject.SetActive(true);
                        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(b =>
                        {termiinal.transform.Find("result2").gameObject.SetActive(true);
                            Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(c =>
                        {
                            termiinal.SetActive(false);
                            ResetTerminal();

                            score4 = 0.1f;


                        });


                        });

                    });
                }
                else
                {
                    terminalInput3.text = "";
                    terminalInput3.Select();
                }
            });
           
            // Recomputed on each click from the result panel's toggle: index 0 gives 0.2 and any
            // other index gives 0, so the last choice counts.
            resultBtn.OnClickAsObservable().Subscribe(_ =>
            {
                score6 = 0;
                if (result.GetComponentInChildren<ToggleGroupSelected>().toggleIndex.Value == 0)
                {
                    score6 = 0.2f;
                }
            });
        

        }

        /// <summary>
        /// Restores the terminal to its first step. Only the first input is visible, all inputs are
        /// empty, the six output children are hidden, and current is back on the first input.
        /// Transform.Find returns null for a missing name, so each named child must exist.
        /// </summary>
        private void ResetTerminal()
        {
            terminalInput1.gameObject.SetActive(true);
            terminalInput1.text = "";
            terminalInput2.gameObject.SetActive(false);
            terminalInput2.text = "";
            terminalInput3.gameObject.SetActive(false);
            terminalInput3.text = "";

            termiinal.transform.Find("Text").gameObject.SetActive(false);
            termiinal.transform.Find("result").gameObject.SetActive(false);
            termiinal.transform.Find("Text1").gameObject.SetActive(false);
            termiinal.transform.Find("result1").gameObject.SetActive(false);
            termiinal.transform.Find("Text2").gameObject.SetActive(false);
            termiinal.transform.Find("result2").gameObject.SetActive(false);
            current = terminalInput1;
            terminalInput1.Select();
        }


        /// <summary>
        /// Context menu shown at the mouse by the terminal click handler and hidden by either menu
        /// button.
        /// </summary>
        public GameObject menu;
        /// <summary>
        /// 默认隐藏
        /// </summary>
        public Button pasteBtn;
        /// <summary>
        /// 默认隐藏
        /// </summary>
        public Button cancelBtn;
    }
}
