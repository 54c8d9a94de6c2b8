using System.Diagnostics;
using System.Text;
using Xunit;

namespace RepairMachine.Tests
{
    /// <summary>What goes to the exam server: the score, presence on the web socket, the recordings and the exit.</summary>
    [Collection("exam")]
    public class ExamTests
    {
        readonly ExamServer server;
        public ExamTests(ExamServer server) { this.server = server; }

        /// <summary>
        /// Counts lines containing the text, not occurrences, so two on one line count once.
        /// </summary>
        static int Count(string text, string part) => text.Split('\n').Count(l => l.Contains(part));

        [Fact]
        public void PresenceAndRecordingGoOutWhileTheExamRuns()
        {
            // 72 s is past the first recording at 60 s (see ServerDownTests) but short of the
            // second.
            var (host, srv) = server.Run(ExamServer.Login("task53").Concat(new[] { "wait 72", "quit" }));
            Assert.Contains("WS {\"state\":\"2\",\"id\":\"1053\",\"idNumber\":\"110101200001010011\",\"exNumber\":\"20240053\",\"name\":\"张三\"", srv);
            Assert.Equal(14, Count(srv, "WS {\"state\":\"4\"}"));
            Assert.Matches(@"UPLOAD 20240053/20240053-[-\d]+\.testlog \d+ bytes", srv);
            Assert.Equal(1, Count(srv, "UPLOAD"));
            Assert.Contains("发送了视频", host);
        }

        [Fact]
        public void LastTaskSendsItsScoreAndExitFinishesUploadsThenQuits()
        {
            var folder = Path.Combine(ExamServer.Root, "Assets", "StreamingAssets", "test_data", "20240053");
            Directory.CreateDirectory(folder);
            // A recording from an earlier run with no .testlog. Exit must handle it too:
            // afterwards its .testlog exists and no .mp4 is left.
            File.WriteAllText(Path.Combine(folder, "20240053-leftover.mp4"), "left by a run that never exited");
            // File.Delete does not throw when the file is absent; this clears what a previous test
            // run left.
            File.Delete(Path.Combine(folder, "20240053-leftover.testlog"));
            var (host, srv) = server.Run(ExamServer.Login("task53").Concat(new[] { "worldclick TaskTrigger", "wait 0.1",
                "click ViewOilTaskForm/SubBtn", "wait 1", "show ExitForm", "wait 20", "quit" }));
            Assert.Contains("SCORE {\"threeTitle\":\"车辆检查\",\"fourTitle\":\"油液检查\",\"id\":\"53\",\"fraction\":\"10\",\"answer\":[" +
                "{\"title\":\"防冻液检查\",\"answer\":\"防冻液-中:正常\",\"score\":\"0.5\",\"result\":\"True\",\"type\":null}," +
                "{\"title\":\"制动液检查\",\"answer\":\"制动液-中:正常\",\"score\":\"0.5\",\"result\":\"True\",\"type\":null}]}", srv);
            Assert.Contains("DataCount [\"待传输数据数：1\"]", host);
            // Order matters: state 3, then the upload, then state 5.
            Assert.Matches("WS {\"state\":\"3\",\"id\":\"1053\"[^\\n]*\\n(.*\\n)*UPLOAD 20240053/[^\\n]*\\n(.*\\n)*WS {\"state\":\"5\",\"id\":\"1053\"", srv);
            // The program has already ended on its own, so the typed quit is never echoed.
            Assert.DoesNotContain("> quit", host);
            Assert.True(File.Exists(Path.Combine(folder, "20240053-leftover.testlog")));
            Assert.Empty(Directory.GetFiles(folder, "*.mp4"));
        }
    }

    /// <summary>Stops the exam server in the middle of a run and starts it again (outside the shared server's collection,
    /// holding the same machine-wide lock).</summary>
    public class ServerDownTests
    {
        /// <summary>The program, taking commands while the test stops and starts the server.</summary>
        sealed class Host
        {
            /// <summary>
            /// Starts as soon as the Host is built, before the test stops any server.
            /// </summary>
            readonly Process process = ExamServer.Start(ExamServer.Bin("example", "RepairMachine.Example.dll"));
            readonly StringBuilder output = new StringBuilder();
            int mark;
            public Host()
            {
                // Output arrives on another thread; every reader takes the same lock.
                process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
                process.BeginOutputReadLine();
            }

            /// <summary>Types the commands and waits until the program has done them.</summary>
            public void Type(IEnumerable<string> commands)
            {
                // The program echoes commands as "> …", so seeing "> say markN" means everything
                // typed before it is done. After 60 s it returns anyway, without failing.
                foreach (var c in commands.Append("say mark" + ++mark)) process.StandardInput.WriteLine(c);
                for (var until = DateTime.Now.AddSeconds(60); DateTime.Now < until; Thread.Sleep(50))
                    lock (output) if (output.ToString().Contains("> say mark" + mark)) return;
            }

            /// <summary>Types the last commands and returns all that the program printed.</summary>
            public string Quit(params string[] commands)
            {
                foreach (var c in commands.Append("quit")) process.StandardInput.WriteLine(c);
                // Returns after 30 s even if the process is still running.
                process.WaitForExit(30000);
                lock (output) return output.ToString();
            }
        }

        [Fact]
        public void ScorePostedWhileTheServerIsDownIsSentWhenItIsBackAndTheSocketReconnects()
        {
            var first = new ExamServer();
            var host = new Host();
            host.Type(ExamServer.Login("task53").Append("worldclick TaskTrigger").Append("wait 0.1"));
            // The server goes down after the task form opens and before it is submitted.
            first.Dispose();
            host.Type(new[] { "click ViewOilTaskForm/SubBtn", "wait 1" });
            using var back = new ExamServer();
            // Ten seconds for the retry and the reconnect to reach the new server.
            var output = host.Quit("wait 10");
            var printed = string.Join("\n", back.Printed());
            Assert.Contains("[Info] http发送消息失败", output);
            Assert.Contains("SCORE {\"threeTitle\":\"车辆检查\",\"fourTitle\":\"油液检查\",\"id\":\"53\"", printed);
            Assert.Contains("WS {\"state\":\"2\",\"id\":\"1053\"", printed);
            // Only the presence messages sent after reconnecting reach the new server.
            Assert.Equal(2, printed.Split('\n').Count(l => l.Contains("WS {\"state\":\"4\"}")));
        }

        [Fact]
        public void RecordingWhoseUploadFailedIsSentWhenTheServerIsBackPastOneWhoseFileIsMissing()
        {
            var first = new ExamServer();
            var host = new Host();
            host.Type(ExamServer.Login("task53"));
            // Deletes the first recording's file while it is still being recorded.
            foreach (var f in Directory.GetFiles(Path.Combine(ExamServer.Root, "Assets", "StreamingAssets", "test_data", "20240053"), "*.mp4"))
                File.Delete(f); // the first recording leaves no file
            first.Dispose();
            host.Type(new[] { "wait 126" }); // queued at 60 s without its file; the second at 120 s, its upload fails
            using var back = new ExamServer();
            host.Quit("wait 11");
            // The recording without a file is passed over rather than blocking the queue, and only
            // the second one is uploaded.
            Assert.Single(back.Printed(), l => l.StartsWith("UPLOAD 20240053/"));
        }
    }
}
