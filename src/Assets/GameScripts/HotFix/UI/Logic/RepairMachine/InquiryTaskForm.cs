/*
 * Runs an inquiry step built from chat bubbles and a row of buttons. OnInit hands this form to
 * recordLogic. SetToggle leaves at most one button usable at a time. Bubbles are copied under
 * chatParent, either from a prebuilt client template picked by index or from the shared ChatItem
 * template, whose component is returned so the caller can fill it. On submission the score and
 * answer come from GameEntry.AudioQuestionInfo rather than from this form's own state.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

namespace RepairMachine
{
    public class InquiryTaskForm : MTaskUIFormLogic
    {
        /// <summary>
        /// 提示
        /// </summary>
        public Text text_Tip;
        public Button[] toogles;
        public Sprite[] sprites;
        public GameObject chatItem;
        public GameObject[] clientChatItems;
        public Transform chatParent;

        public RecordLogic recordLogic;
        float score;
        string answer;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            recordLogic.Init(this);
        }
        public void SetToggle(int index)
        {
            // Disables every button first, so only the one at index stays usable. An index at or
            // past the length, such as 3 with three buttons, leaves all of them disabled.
            for (int i = 0; i < toogles.Length; i++)
                toogles[i].interactable = false;
            if(index<toogles.Length)
                toogles[index].interactable = true;
        }
        /// <summary>
        /// 创建对话框
        /// </summary>
        public void CreateClientChatItem(int index)
        {
            // index must lie within clientChatItems. Activating the copy makes it visible even
            // when its template is kept inactive.
            GameObject chat = GameObject.Instantiate(clientChatItems[index], chatParent);
            chat.SetActive(true);
        }
        /// <summary>
        /// 创建对话框
        /// </summary>
        public ChatItem CreateChatItem()
        {
            GameObject chat = GameObject.Instantiate(chatItem.gameObject, chatParent);
            chat.SetActive(true);
            return chat.GetComponent<ChatItem>(); 
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            var a = new List<QuestionAnswerInfo>();
            // Both values are read at submission time, so they reflect whatever AudioQuestionInfo
            // holds at that moment.
            score = GameEntry.AudioQuestionInfo.Score; answer = GameEntry.AudioQuestionInfo.Answer;
            a.Add(new QuestionAnswerInfo("问诊", answer, score.ToString(), "True"));
            return a;
        }
    }
}
