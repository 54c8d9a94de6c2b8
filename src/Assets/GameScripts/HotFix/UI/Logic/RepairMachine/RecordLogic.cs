/*
 * Runs a step-by-step voice recording and replay flow for the inquiry form, driven by reactive
 * properties. The record button toggles isRecording. Turning it on runs a three-second countdown
 * coroutine before recording starts. Turning it off stops recording, saves audio under the current
 * recordedIndex, shows the replay button and hands the clip to a chat item and speech parsing. The
 * next button advances recordedIndex, which sets the prompt to parse against, moves the form's
 * toggle and adds the client chat item. Start caches the button visuals, so Init must run after
 * Start and before any of the callbacks fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using GameFramework;
using DG.Tweening;

namespace RepairMachine
{
    public class RecordLogic : UnityEngine.MonoBehaviour
    {
        public Button btn_Record;
        /// <summary>
        /// 回放
        /// </summary>
        public Button btn_Replay;
        /// <summary>
        /// 继续录制
        /// </summary>
        public Button btn_Next;
        //删除上一条
        public Button btn_Delete;
        public Text text_Tip;
        /// <summary>
        /// True while the user has asked to record, and false once they stop. Only the record
        /// button changes it.
        /// </summary>
        readonly BoolReactiveProperty isRecording = new BoolReactiveProperty();
        /// <summary>
        /// The step being recorded. It counts up from 0, and at 2 the record button no longer
        /// responds.
        /// </summary>
        readonly IntReactiveProperty recordedIndex = new IntReactiveProperty();
        public BoolReactiveProperty isCompleted = new BoolReactiveProperty();

        readonly int countdown = 3;

        Image Img_Record;
        Text text_Record;
        Text text_Replay;
        Coroutine timer;
        InquiryTaskForm inquiryTaskForm;

        private void Start()
        {
            Img_Record = btn_Record.image;
            text_Record = btn_Record.GetComponentInChildren<Text>(true);
            text_Replay = btn_Replay.GetComponentInChildren<Text>(true);
        }
        public void Init(InquiryTaskForm inquiryTaskForm)
        {
            this.inquiryTaskForm = inquiryTaskForm;
            //录音按钮
            btn_Record.OnClickAsObservable().Where(_ => recordedIndex.Value < 2).Subscribe(_ =>
            { 
                isRecording.Value = !isRecording.Value; 
            });
            ////录制完成执行
            isRecording.Skip(1).Where(isRecord => !isRecord).Subscribe(_ => 
            {
                Img_Record.sprite = inquiryTaskForm.sprites[0];
                GameEntry.RecordAudio.StopAndSaveWav(recordedIndex.Value);
                if (timer != null) StopCoroutine(timer);
                btn_Replay.gameObject.SetActive(true);
                // Shows the saved length with an "s" suffix, so a RecordTime of 4 shows as "4s".
                text_Replay.text = Utility.Text.Format("{0}s", GameEntry.RecordAudio.RecordTime);
                GetChatiem();
            });
            //开始录制
            isRecording.Where(isRecord => isRecord).ThrottleFirst(System.TimeSpan.FromSeconds(3)).Subscribe(_ => 
            {
                GameEntry.RecordAudio.StopAudio();
                timer = StartCoroutine(Recording());
            });
            ////声音下一段
            btn_Next.OnClickAsObservable().Subscribe(_ =>
            {
                recordedIndex.Value++;
                btn_Next.gameObject.SetActive(false);
            });
            // Skip(1) ignores the initial 0. When Next moves the index to a, the chat item for a -
            // 1 is created half a second later, so going from 0 to 1 creates client item 0.
            recordedIndex.Skip(1).Delay(TimeSpan.FromSeconds(0.5f)).Subscribe(a =>
            {
                inquiryTaskForm.CreateClientChatItem(a - 1);
                btn_Replay.gameObject.SetActive(false);
            });
            //索引变化
            recordedIndex.Subscribe(index =>
            {
                // This handler runs immediately on subscription with 0, which sets the first
                // prompt at Init.
                switch (index)
                {
                    case 0:
                        GameEntry.AudioQuestionInfo.SetParseAudio("车/问题/故障", "请问您的车有什么问题、故障？", 5);
                        break;
                    case 1:
                        btn_Next.GetComponentInChildren<Text>().text= "结束问诊";
                        GameEntry.AudioQuestionInfo.SetParseAudio("我们/车/检查", "您请稍等，我们需要对您的车进行检查", 5);
                        isCompleted.Value = false;
                        break;
                    case 2:
                        btn_Replay.gameObject.SetActive(false);
                        isCompleted.Value = false;
                        break;
                }
            });
            recordedIndex.Subscribe(a =>
            {
                inquiryTaskForm.SetToggle(a);
            });
            //音频回放
            btn_Replay.OnClickAsObservable().Subscribe(_ =>
            {
                GameEntry.RecordAudio.PlayAudio(recordedIndex.Value);
            });
            //删除语音
            btn_Delete.OnClickAsObservable().Subscribe(_ =>
            {
                btn_Replay.gameObject.SetActive(false);
            });
            // On subscription this emits the current false, so the next button starts out hidden.
            isCompleted.Subscribe(a =>
            {
                btn_Next.gameObject.SetActive(a);
            });
        }
        /// <summary>
        /// A chat item whose voiceIndex matches the current index is updated in place, so
        /// re-recording a step replaces its data. Otherwise a new item is created. Both paths reset
        /// the tip, clear isCompleted and start parsing that index's audio.
        /// </summary>
        void GetChatiem()
        {
            var chatItems = inquiryTaskForm.chatParent.GetComponentsInChildren<ChatItem>();
            for (int i = 0; i < chatItems.Length; i++)
            {
                if (chatItems[i].voiceIndex == recordedIndex.Value)
                {
                    chatItems[i].SetData(recordedIndex.Value, GameEntry.RecordAudio.RecordTime);
                    text_Tip.text = "准备录制";                
                    isCompleted.Value = false;
                    GameEntry.ParseSpeech.StartThreadParseAudio(recordedIndex.Value);
                    return;
                }
            }
            inquiryTaskForm.CreateChatItem().SetData(recordedIndex.Value, GameEntry.RecordAudio.RecordTime);
            text_Tip.text = "准备录制";
            isCompleted.Value = false;
            GameEntry.ParseSpeech.StartThreadParseAudio(recordedIndex.Value);
        }
        IEnumerator Recording()
        {
            text_Record.gameObject.SetActive(true);
            // With countdown 3, this shows 3, 2 and 1 for one second each before recording begins.
            for (int i = 0; i < countdown; i++)
            {
                text_Record.text = (countdown - i).ToString();
                yield return new WaitForSeconds(1);
            }
            text_Tip.text = "录制中";
            GameEntry.RecordAudio.StartRecode();
            text_Record.gameObject.SetActive(false);
            Img_Record.sprite = inquiryTaskForm.sprites[1];
        }
    }
}
