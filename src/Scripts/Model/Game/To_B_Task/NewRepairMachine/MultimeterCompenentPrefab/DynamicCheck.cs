using System.Collections.Generic;
using UnityEngine;

namespace RepairMachine
{
    /// <summary>
    /// 万用表检测任务界面（万用表自检）：承载万用表预制体（L_Multimeter、L_IDroperCan、L_IDrager），记录表线、表笔的连接状态，判定万用表读数并评分
    /// </summary>
    public class DynamicCheck : MTaskUIFormLogic
    {
        public L_Multimeter multimeter;
        public List<L_IDroperCan> drops = new List<L_IDroperCan>();
        /// <summary>
        /// VΩ对应的孔 0:红色 1:黑色 -1:未插入
        /// </summary>
        public int VΩ = -1;
        /// <summary>
        /// COM对应的孔 0:红色 1:黑色 -1:未插入
        /// </summary>
        public int com = -1;
        /// <summary>
        /// 正极连接的线 0红 1黑 -1没接线
        /// </summary>
        public int positive = -1;
        /// <summary>
        /// 负极连接的线 0红 1黑 -1没接线
        /// </summary>
        public int negitive = -1;
        /// <summary>
        /// 第一根检测表笔 0红 1黑 -1无表笔
        /// </summary>
        public int pen1 = -1;
        /// <summary>
        /// 第二根检测表笔 0红 1黑 -1无表笔
        /// </summary>
        public int pen2 = -1;

        private float score1 = 0;
        private string content1 = string.Empty;
        private float score2 = 0;
        private string content2 = string.Empty;

        /// <summary>
        /// 判定：根据表线、表笔和档位设置万用表读数（蓄电池电压13.7V）
        /// </summary>
        public void Jugement()
        {
            //红线插VΩ、黑线插COM为正接，反之为反接，其余为表线未接好
            int sign = VΩ == 0 && com == 1 ? 1 : VΩ == 1 && com == 0 ? -1 : 0;
            if (sign == 0)
                return;
            bool shorted = pen1 == 0 || pen2 == 0;
            bool onBattery = positive != -1 || negitive != -1;
            switch (multimeter.module)
            {
                case L_Multimeter.Module.Ω:
                    multimeter.valueText.text = shorted ? "0" : "1";
                    //表线正接、电阻档显示1；表笔对接显示0
                    if (sign == 1)
                    {
                        score1 = 0.5f;
                        content1 = "红色表笔拖拽至“VΩ”孔；黑色表笔拖拽至“COM”孔；将万用表调到电阻档，万用表显示为1;";
                        if (shorted)
                        {
                            score2 = 0.5f;
                            content2 = "将万用表红表笔和黑表笔对接，万用表显示电阻为0;";
                        }
                    }
                    break;
                case L_Multimeter.Module._20V:
                    //红笔接正极、黑笔接负极为正电压
                    float volt = positive == 0 && negitive == 1 ? 13.7f * sign : positive == 1 && negitive == 0 ? -13.7f * sign : 0;
                    multimeter.valueText.text = shorted ? "0" : volt.ToString();
                    break;
                default:
                    if (shorted || onBattery)
                        multimeter.valueText.text = "0";
                    break;
            }
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            score1 = 0;
            score2 = 0;
            content1 = string.Empty;
            content2 = string.Empty;
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> questionAnsweres = new List<QuestionAnswerInfo>();
            questionAnsweres.Add(new QuestionAnswerInfo("万用表调到电阻档", content1, score1.ToString(), GetResult(score1)));
            questionAnsweres.Add(new QuestionAnswerInfo("万用表红表笔和黑表笔对接", content2, score2.ToString(), GetResult(score2)));
            return questionAnsweres;
        }
    }
}
