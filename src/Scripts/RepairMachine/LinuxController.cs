/*
 * Simulates a Linux terminal in which the user must type a fixed sequence of commands, identified
 * by correctCommandIds, in order. Awake finds the child widgets and builds two object pools, one
 * for input lines and one for output text, then opens the first prompt. Start wires the window
 * toggles, the copy/paste menu, Enter handling, Ctrl+V and history trimming. Pressing Enter checks
 * the current line against the expected command and prints output through ProcessRun after short
 * delays. On success it pushes the command id into AnswerStream and advances commandindex. Every
 * rented line is tracked in objs, so trimming, CloseLinux and the ReSetLinux overloads can return
 * each one to its matching pool.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using System;
using UniRx.Toolkit;

namespace RepairMachine
{
    public class LinuxController : MonoBehaviour
    {
        Button terminalBtn;
        Button exploreBtn;
        Button commandShowBtn;
        GameObject terminal;
        GameObject explore;
        GameObject menu;
        GameObject commandPanel;
        Button pasteBtn, copyBtn, cancelBtn;

        /// <summary>
        /// Expected command ids in the order they must be entered; commandindex points into this
        /// array.
        /// </summary>
        public int[] correctCommandIds;

        /// <summary>
        /// The prompt line that currently accepts typing; it is replaced by a freshly rented line
        /// after each run.
        /// </summary>
        public ReactiveProperty<InputCommand> currentCommand = new ReactiveProperty<InputCommand>();

        /// <summary>
        /// 回答流
        /// </summary>
        Subject<int> answerStream = new Subject<int>();
        /// <summary>
        /// Emits each accepted command id and completes after the last one. It reads the field at
        /// each access, so after ReSetLinux replaces the subject, callers must read it again to see
        /// later answers.
        /// </summary>
        public IObservable<int> AnswerStream => answerStream.AsObservable();

        /// <summary>
        /// Every rented input line and output text, oldest first, so they can be returned to their
        /// pools in order.
        /// </summary>
        List<Transform> objs = new List<Transform>();

        // 指令索引
        int commandindex = 0;

        /// <summary>
        /// Set on Enter and cleared when ProcessRun finishes, so Enter is ignored while a run is
        /// pending.
        /// </summary>
        bool excutingCommand = false;

        ScrollRect scrollRect;
        Transform commandArea;

        #region Command object

        GameObject inputCommandObj;
        GameObject processObj;

        #endregion

        #region Object Pool

        UniRxObjectPool inputCommandPool;

        UniRxObjectPool processObjPool;

        #endregion

        #region Function

        /// <summary>
        /// True for the duration of a ReSetLinux call; the history trimming in Start skips while it
        /// is set.
        /// </summary>
        bool reset = false;

        #endregion

        void Awake()
        {
            terminalBtn = transform.Find("terminalBtn").GetComponent<Button>();
            exploreBtn = transform.Find("exploreBtn").GetComponent<Button>();
            commandShowBtn = transform.Find("CommandShowBtn").GetComponent<Button>();

            terminal = transform.Find("terminal").gameObject;
            explore = transform.Find("explore").gameObject;

            menu = transform.Find("terminal/menu").gameObject;
            commandPanel = transform.Find("CommandPanel").gameObject;

            pasteBtn = transform.Find("terminal/menu/PasteButton").GetComponent<Button>();
            copyBtn = transform.Find("terminal/menu/CopyButton").GetComponent<Button>();
            cancelBtn = transform.Find("terminal/menu/CancelButton").GetComponent<Button>();

            scrollRect = transform.Find("terminal/ScrollView").GetComponent<ScrollRect>();
            commandArea = transform.Find("terminal/ScrollView/Viewport/Content");

            inputCommandObj = transform.Find("terminal/ScrollView/Viewport/Content/InputCommand").gameObject;

            processObj = transform.Find("terminal/ScrollView/Viewport/Content/ProcessText").gameObject;

            inputCommandPool = new UniRxObjectPool(inputCommandObj, commandArea);
            processObjPool = new UniRxObjectPool(processObj, commandArea);

            // The first prompt is opened here so that Start can focus its input field.
            currentCommand.Value = CreateInputCommand();

        }

        void Start()
        {
            currentCommand.Value.inputField.ActivateInputField();
          
            // Each window button flips its panel's visibility and makes it the last sibling, so it
            // draws above its siblings.
            terminalBtn.onClick.AddListener(() =>
            {
                terminal.SetActive(!terminal.activeSelf);
                terminal.transform.SetAsLastSibling();
            });

            exploreBtn.onClick.AddListener(() =>
            {
                explore.SetActive(!explore.activeSelf);
                explore.transform.SetAsLastSibling();
            });

            commandShowBtn.onClick.AddListener(() =>
            {
                commandPanel.SetActive(!commandPanel.activeSelf);
                commandPanel.transform.SetAsLastSibling();
            });

            // Paste fills the prompt with the framework's current command, and only when one is
            // held.
            pasteBtn.OnClickAsObservable()
                .Where(_ => GameEntry.Command.HasCommand)
                .Subscribe(_ => {
                    currentCommand.Value.command.Value = GameEntry.Command.CurrentCommand.CommandStr;
                });

            cancelBtn.onClick.AddListener(() =>
            {
                currentCommand.Value.command.Value = "";
                currentCommand.Value.inputField.ActivateInputField();
            });

            // A right-click toggles the copy/paste menu at the pointer position; the left-click
            // handler below only hides it.
            terminal.GetComponent<Image>()
                .OnPointerClickAsObservable()
                .Where(eventData => eventData.button == PointerEventData.InputButton.Right)
                .Subscribe(a =>
                {
                    menu.SetActive(!menu.activeSelf);
                    menu.transform.position = a.position;
                });
           
            terminal.GetComponent<Image>()
                .OnPointerClickAsObservable()
                .Where(eventData => eventData.button == PointerEventData.InputButton.Left)
                .Subscribe(_ => menu.SetActive(false));


            // The terminal is hidden only after the handlers above are attached, so it starts
            // closed.
            terminal.SetActive(false); 

            // Enter handler: it runs only when no run is pending and the prompt is not empty.
            this.UpdateAsObservable()
                .Where(_ => 
                !excutingCommand && currentCommand.Value.command.Value != "")
                .Where(_=> Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                .Subscribe(args => {
                    excutingCommand = true;
                    // Past the end of correctCommandIds this is -1 (see GetCommandId).
                    int tempId = GetCommandId(commandindex);
                    
                    // A password prompt accepts only the literal "0"; the expected command is not
                    // consulted.
                    if (currentCommand.Value.isPassword)
                    {
                        CreateProcessText("Executing!");

                        if (currentCommand.Value.command.Value == "0")
                        {
                            currentCommand.Value.inputField.interactable = false;
                            ProcessRun("Succeed!", () =>
                            {
                                answerStream.OnNext(tempId);
                                // E.g. with ids {3, 5}: the first success emits 3 and moves to
                                // index 1; the second emits 5, completes the stream and moves to
                                // index 2, after which tempId is -1.
                                if (commandindex == correctCommandIds.Length - 1)
                                {
                                    answerStream.OnCompleted();
                                }
                                if (commandindex < correctCommandIds.Length)
                                {
                                    commandindex++;
                                }
                            });
                        }
                        else
                        {
                            ProcessRun("Failured!", null);
                        }

                    }
                    else
                    {
                        if (currentCommand.Value.command.Value == GameEntry.Command.GetCommandById(tempId))
                        {
                            currentCommand.Value.inputField.interactable = false;
                            // An expected id of 0 only opens a new prompt through SetText: it
                            // prints no output, emits no answer and leaves commandindex where it
                            // is.
                            if (tempId == 0)
                            {
                                currentCommand.Value = CreateInputCommand();
                                currentCommand.Value.SetText();
                                scrollRect.verticalScrollbar.value = 0;
                                excutingCommand = false;
                                return;
                            }
                            CreateProcessText("Executing!");
                            ProcessRun("Succeed!", () =>
                            {
                                answerStream.OnNext(tempId);
                                if (commandindex == correctCommandIds.Length - 1)
                                {
                                    answerStream.OnCompleted();
                                }
                                if (commandindex < correctCommandIds.Length)
                                {
                                    commandindex++;
                                }
                            });
                        }
                        else
                        {
                            CreateProcessText("Executing!");
                            ProcessRun("Failured!", null);
                        }
                    }

                });

            // Ctrl+V pastes the framework's current command, like the menu's Paste button.
            this.UpdateAsObservable()
                .Where(_ => currentCommand.Value != null && GameEntry.Command.HasCommand)
                .Where(_ => Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.V))
                .Subscribe(_ =>
                    currentCommand.Value.command.Value = GameEntry.Command.CurrentCommand.CommandStr
                );

            // Keeps the history at 30 items: while more remain, one oldest item per frame goes
            // back to the pool it came from, chosen by whether it has an InputCommand.
            this.UpdateAsObservable()
                .Where(_ => objs.Count > 30 && !reset)
                .Subscribe(_ =>
                {
                    var temp = objs[0];
                    objs.RemoveAt(0);
                    if (temp.GetComponent<InputCommand>() != null)
                    {
                        inputCommandPool.Return(temp);
                    }
                    else
                    {
                        processObjPool.Return(temp);
                    }
                });
        }

        /// <summary>
        /// 关闭指令面板
        /// </summary>
        public void CloseCommandPanel()
        {
            commandPanel.SetActive(false);
        }
        /// <summary>
        /// Prints info 0.5 s after the call, then 0.2 s later opens a new prompt, scrolls, clears
        /// excutingCommand and runs action. On success the answer is therefore emitted about 0.7 s
        /// after Enter, after the new prompt exists.
        /// </summary>
        void ProcessRun(string info, Action action)
        {
            Observable.Timer(System.TimeSpan.FromSeconds(0.5))
                .Do(_ =>
                {
                    CreateProcessText(info);
                })
                .Delay(System.TimeSpan.FromSeconds(0.2f))
                .Subscribe(_ =>
                {
                    currentCommand.Value = CreateInputCommand();
                    scrollRect.verticalScrollbar.value = 0;
                    excutingCommand = false;
                    action?.Invoke();
                }).AddTo(this);
        }
        void CreateProcessText(string str)
        {
            var t = processObjPool.Rent();

            t.GetComponentInChildren<Text>().text = str;
            UpdateScrollRect();
            // Tracked in objs so that trimming and resets can return it to the output pool.
            objs.Add(t);
        }
        InputCommand CreateInputCommand()
        {
            var t = inputCommandPool.Rent();

            var com = t.GetComponent<InputCommand>();
            // Rented lines may be reused, so their earlier state is reset before use.
            com.OnReset();
            com.SetObj(menu);

            UpdateScrollRect();
            
            objs.Add(t);

            return com;
        }

        void UpdateScrollRect()
        {
            // Waits to the end of the next frame, so the content has been laid out with the new
            // item before the scrollbar is set to 0.
            Observable.NextFrame(FrameCountType.EndOfFrame)
                .Subscribe(_ => scrollRect.verticalScrollbar.value = 0);
        }

        int GetCommandId(int index)
        {
            // Any index at or beyond the array length maps to -1.
            if (index > correctCommandIds.Length - 1)
            {
                return -1;
            }
            return correctCommandIds[index];
        }


        /// <summary>
        /// 重置
        /// </summary>
        public void ReSetLinux(int[] correctIds)
        {
            reset = true;
            // Checked against the old ids before they are swapped. A finished run has completed
            // the subject, which cannot emit again, so a new one is made; an unfinished run keeps
            // the same subject.
            if (commandindex >= correctCommandIds.Length)
            {
                answerStream = new Subject<int>();
            }
            commandindex = 0;
            // Returns every tracked item to its pool, using the same InputCommand test as the
            // trimming.
            while (objs.Count > 0)
            {
                var temp = objs[0];
                objs.RemoveAt(0);
                if (temp.GetComponent<InputCommand>() != null)
                {
                    inputCommandPool.Return(temp);
                }
                else
                {
                    processObjPool.Return(temp);
                }
            }

            excutingCommand = false;

            correctCommandIds = correctIds;

            // The new prompt is rented only after the history is emptied, so it becomes the first
            // item of the new history.
            currentCommand.Value = CreateInputCommand();
            terminal.gameObject.SetActive(false);

            reset = false;
        }

        /// <summary>
        /// 关闭命令行
        /// </summary>
        public void CloseLinux()
        {
            // Unlike the ReSetLinux overloads, this opens no new prompt and leaves commandindex,
            // correctCommandIds and the answer stream unchanged.
            terminal.gameObject.SetActive(false);
            while (objs.Count > 0)
            {
                if (objs[0].GetComponent<InputCommand>() != null)
                {
                    inputCommandPool.Return(objs[0]);
                }
                else
                {
                    processObjPool.Return(objs[0]);
                }
                objs.RemoveAt(0);
            }
        }

        /// <summary>
        /// Clears the history the same way as ReSetLinux(int[]), but keeps the current ids,
        /// commandindex and answer stream.
        /// </summary>
        public void ReSetLinux()
        {
            reset = true;
            while (objs.Count > 0)
            {
                var temp = objs[0];
                objs.RemoveAt(0);
                if (temp.GetComponent<InputCommand>() != null)
                {
                    inputCommandPool.Return(temp);
                }
                else
                {
                    processObjPool.Return(temp);
                }
            }

            excutingCommand = false;

            currentCommand.Value = CreateInputCommand();
            terminal.gameObject.SetActive(false);

            reset = false;
        }
    }
}
