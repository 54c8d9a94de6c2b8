// Stand-in for AVPro Movie Capture (RenderHeads): the screen recorder is a device; a capture writes a small placeholder file where the movie would be.
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace RenderHeads.Media.AVProMovieCapture
{
    public class CaptureBase : MonoBehaviour
    {
        /// <summary>The folder the movie goes to (created if missing).</summary>
        public string _outputFolderPath = "";
        /// <summary>The movie's file name with its extension (RecordVideoComponent uses "EXAM-TIME.mp4").</summary>
        public string _forceFilename = "";

        [NonSerialized] bool capturing;
        [NonSerialized] float startTime;

        /// <summary>Full path of the last movie started.</summary>
        [field: NonSerialized] public string LastFilePath { get; private set; }

        public bool IsCapturing() => capturing;

        /// <summary>Starts a capture: writes the placeholder movie file at _outputFolderPath/_forceFilename.</summary>
        public bool StartCapture()
        {
            if (capturing) StopCapture();
            var name = string.IsNullOrEmpty(_forceFilename) ? $"MovieCapture-{DateTime.Now:yyyy-MM-dd-HH-mm-ss}.mp4" : _forceFilename;
            var folder = string.IsNullOrEmpty(_outputFolderPath) ? Directory.GetCurrentDirectory() : _outputFolderPath;
            try
            {
                Directory.CreateDirectory(folder);
                LastFilePath = Path.Combine(folder, name);
                // This writes a text note instead of a movie, whereas AVPro encodes screen frames
                // into the file.
                File.WriteAllText(LastFilePath, $"screen capture placeholder (no screen here): {name}\n", Encoding.UTF8);
            }
            catch (Exception e)
            {
                Debug.Log($"CaptureFromScreen: cannot write {name} in {folder}: {e.Message}");
                return false;
            }
            startTime = Time.time;
            capturing = true;
            return true;
        }

        /// <summary>Ends the capture: the placeholder gets the captured length (game time) appended, as a finished movie would.</summary>
        public void StopCapture(bool skipPendingFrames = false)
        {
            if (!capturing) return;
            capturing = false;
            try { if (File.Exists(LastFilePath)) File.AppendAllText(LastFilePath, $"length {Time.time - startTime:0.00} s\n"); }
            catch (IOException) { }
        }

        void OnDestroy() => StopCapture();
    }

    /// <summary>Captures the whole screen (the component on GameEntry that RecordVideoComponent drives).</summary>
    public class CaptureFromScreen : CaptureBase { }
}
