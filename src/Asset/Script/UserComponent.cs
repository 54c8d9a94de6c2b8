using GameFramework;
using GameFramework.Event;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{

    public class UserComponent : GameFrameworkComponent
    {
        public UserInfo UserInfo { get; private set; }

        public IntReactiveProperty examTime;
        public List<QuestionData> QuestionDatas { get; private set; }

        public List<TheoryQuestion> theoryQuestions { get; private set; }

        public bool showTaskUI { get; set; } = false;

        public TextAsset questionJson;

      

        public void StartExam()
        {
            Observable.Interval(TimeSpan.FromSeconds(1))
                    .TakeWhile(_ => examTime.Value > 0)
                    .Subscribe(_ =>
                    {                     
                        examTime.Value--;                      
                    }).AddTo(this);
        }


        public void SetUserData(UserInfo userInfo)
        {
            UserInfo = userInfo;
            examTime = new IntReactiveProperty(UserInfo.RemainingTime);
            QuestionDatas = UserInfo.questionData;
            theoryQuestions = JsonConvert.DeserializeObject<List<TheoryQuestion>>(questionJson.text);

        }

       

        private void OnDestroy()
        {

        }

    }
}
