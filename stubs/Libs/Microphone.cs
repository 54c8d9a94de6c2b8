// Stand-in for UnityEngine.Microphone (a device): one default microphone that records silence; the recording position runs on the game clock.
namespace UnityEngine
{
    public static class Microphone
    {
        const string DefaultDevice = "Stand-in microphone";

        static AudioClip clip;
        static bool recording, loop;
        static int frequency, lengthSamples;
        static float startTime;

        /// <summary>Starts recording into a new silent clip of lengthSec seconds (deviceName null or "" is the default device).</summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (!Known(deviceName)) { Debug.Log($"Microphone: no device '{deviceName}'"); return null; }
            Microphone.loop = loop;
            Microphone.frequency = frequency > 0 ? frequency : 44100;
            lengthSamples = System.Math.Max(1, lengthSec) * Microphone.frequency;
            clip = AudioClip.Create("Microphone", lengthSamples, 1, Microphone.frequency, false);
            startTime = Time.time;
            recording = true;
            return clip;
        }

        public static void End(string deviceName)
        {
            if (Known(deviceName)) recording = false;
        }

        /// <summary>Recording until End, or (without loop) until the clip is full.</summary>
        public static bool IsRecording(string deviceName)
        {
            if (!Known(deviceName) || !recording) return false;
            if (!loop && Elapsed() >= lengthSamples) recording = false;
            return recording;
        }

        /// <summary>The sample the recording has reached in its clip (0 once ended).</summary>
        public static int GetPosition(string deviceName)
        {
            if (!Known(deviceName) || !recording) return 0;
            long n = Elapsed();
            return (int)(loop ? n % lengthSamples : System.Math.Min(n, lengthSamples));
        }

        static long Elapsed() => (long)((Time.time - startTime) * frequency);

        static bool Known(string deviceName) => string.IsNullOrEmpty(deviceName) || deviceName == DefaultDevice;
    }
}
