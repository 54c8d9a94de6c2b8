using System.IO;
using System.Threading;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 语音识别：在线程里识别录好的wav，识别结果回到主线程后匹配问题关键词，完成这段问诊
    /// </summary>
    public class ParseSpeech : GameFrameworkComponent
    {
        /// <summary>
        /// 识别线程写入的结果（语音序号，识别出的句子）
        /// </summary>
        private int parsedIndex;
        private string parsedText;

        /// <summary>
        /// 开启线程识别第index段语音
        /// </summary>
        public void StartThreadParseAudio(int index)
        {
            string path = GameEntry.RecordAudio.GetWavPath(index);
            byte[] wav = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            Thread thread = new Thread(() =>
            {
                string text = SpeechStub.Recognize(wav);
                parsedIndex = index;
                Volatile.Write(ref parsedText, text);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void Update()
        {
            string text = Interlocked.Exchange(ref parsedText, null);
            if (text == null)
                return;
            Log.Info("语音{0}识别结果：{1}", parsedIndex, text);
            GameEntry.AudioQuestionInfo.Match(parsedIndex, text);
            //客户已回应，可以进行下一段
            RecordLogic recordLogic = FindObjectOfType<RecordLogic>();
            if (recordLogic)
                recordLogic.isCompleted.Value = true;
        }
    }
}
