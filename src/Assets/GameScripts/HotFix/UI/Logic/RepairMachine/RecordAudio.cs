using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 录音：用麦克风录制，停止后保存为wav文件，可回放
    /// </summary>
    public class RecordAudio : GameFrameworkComponent
    {
        /// <summary>
        /// 最长录音时间（秒）
        /// </summary>
        const int MaxLength = 60;
        /// <summary>
        /// 采样率，语音识别常用16k
        /// </summary>
        const int Frequency = 16000;

        private AudioSource audioSource;
        private AudioClip recordClip;
        private readonly Dictionary<int, AudioClip> clips = new Dictionary<int, AudioClip>();

        /// <summary>
        /// 上一段录音的时长（秒）
        /// </summary>
        public float RecordTime { get; private set; }

        private void Start()
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// 开始录音（默认麦克风）
        /// </summary>
        public void StartRecode()
        {
            recordClip = Microphone.Start(null, false, MaxLength, Frequency);
        }

        /// <summary>
        /// 停止录音，保存为第index段语音
        /// </summary>
        public void StopAndSaveWav(int index)
        {
            //录满时麦克风已自动停止，整段都是录音
            int length = recordClip == null ? 0 : Microphone.IsRecording(null) ? Microphone.GetPosition(null) : recordClip.samples;
            Microphone.End(null);
            float[] samples = new float[length];
            if (length > 0)
            {
                recordClip.GetData(samples, 0);
                AudioClip clip = AudioClip.Create("Record" + index, length, 1, Frequency, false);
                clip.SetData(samples, 0);
                clips[index] = clip;
            }
            recordClip = null;
            RecordTime = Mathf.Round((float)length / Frequency);
            string path = GetWavPath(index);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, ToWav(samples));
            Log.Info("录音{0}保存到{1}，时长{2}s", index, path, RecordTime);
        }

        /// <summary>
        /// 第index段语音的wav文件路径
        /// </summary>
        public string GetWavPath(int index)
        {
            return Path.Combine(Application.persistentDataPath, "Audio", index + ".wav");
        }

        /// <summary>
        /// 回放第index段语音
        /// </summary>
        public void PlayAudio(int index)
        {
            if (!clips.TryGetValue(index, out AudioClip clip))
                return;
            audioSource.clip = clip;
            audioSource.Play();
        }

        public void StopAudio()
        {
            audioSource.Stop();
        }

        /// <summary>
        /// 单声道16位PCM的wav文件
        /// </summary>
        private static byte[] ToWav(float[] samples)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + samples.Length * 2);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(Frequency);
                writer.Write(Frequency * 2);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples.Length * 2);
                foreach (float sample in samples)
                    writer.Write((short)(Mathf.Clamp(sample, -1f, 1f) * short.MaxValue));
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
