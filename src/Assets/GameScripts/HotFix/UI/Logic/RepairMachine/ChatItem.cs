/*
 * Shows one recorded voice clip in a chat list. SetData stores the clip index and shows its length
 * in seconds, and the replay button plays whichever index is stored.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework;

namespace RepairMachine
{
    public class ChatItem : UnityEngine.MonoBehaviour
    {
        public int voiceIndex = 0;
        public Button btn_Replay;
        public Text text_voice;

        private void Start()
        {
            // The lambda reads voiceIndex when clicked, not when registered, so a later SetData
            // changes which clip replays.
            btn_Replay.onClick.AddListener(()=> 
            {
                GameEntry.RecordAudio.PlayAudio(voiceIndex);
            });
        }
        public void SetData(int voiceIndex,float time)
        {
            this.voiceIndex = voiceIndex;
            text_voice.text = Utility.Text.Format("{0}s", time);
        }
    }
}
