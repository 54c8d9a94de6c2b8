using System.Text.RegularExpressions;
using Xunit;

namespace RepairMachine.Tests
{
    /// <summary>The simulated Linux terminal and the ROS task forms, done through the start: the scores that go out.</summary>
    [Collection("exam")]
    public class TerminalTests
    {
        readonly ExamServer server;
        public TerminalTests(ExamServer server) { this.server = server; }

        /// <summary>
        /// "#-1" picks the last InputCommand clone, the line the terminal is waiting on.
        /// </summary>
        const string Line = "/Linux/terminal/ScrollView/Viewport/Content/InputCommand(Clone)#-1/InputField";

        /// <summary>Logs in as task{n}, opens the form; a step "$ cmd" types cmd on the terminal's last line and presses Enter,
        /// a bare path under the form is a click, anything else is a host command.</summary>
        (string host, string server) Do(int n, string form, params string[] steps) => server.Run(ExamServer.Login("task" + n)
            .Concat(new[] { "worldclick TaskTrigger", "wait 0.1" })
            .Concat(steps.SelectMany(s => s.StartsWith("$ ") ? new[] { "type " + form + Line + " " + s.Substring(2), "key Return", "wait 0.8" }
                : new[] { s.Contains(' ') ? s : "click " + form + "/" + s }))
            .Concat(new[] { "quit" }));

        string Submit(int n, string form, params string[] steps) => Do(n, form, steps.Concat(new[] { "SubBtn", "wait 1" }).ToArray()).server;

        [Fact]
        public void StartCanScoresTheCommandsInOrder() => Assert.Equal("0.2 0.2 0.2 0.4", ExamServer.Scores(Submit(43, "StartCANAndSendProgramForm",
            "Linux/terminalBtn", "$ sudo ip link set can0 up type can bitrate 500000", "$ 0", "$ cd KnowHow/can_ws", "$ source devel/setup.bash",
            "$ roslaunch can_control can_send.launch")));

        [Fact]
        public void LidarPerformanceScoresRvizAndTheWrongFrameGetsNothing() => Assert.Equal("0.2 0.2 0.2 0.1 0.1 0 0.1", ExamServer.Scores(Submit(35,
            "LidarPerformanceDetectionTaskForm", "Linux/terminalBtn", "$ cd data/nvidia_ws", "$ source devel/setup.bash",
            "$ roslaunch rslidar_sdk start.launch", "Linux/terminalBtn", "$ rviz", "Rviz/AddBtn", "Rviz/AddDisplay/ByType/PointCloud2",
            "Rviz/AddDisplay/OkBtn", "type LidarPerformanceDetectionTaskForm/Rviz/FixedFrame map", "Rviz/NextBtn", "Rviz/Choose/Normal")));

        [Fact]
        public void DriveTestScoresCommandsKeysAndTheSteeringButNotStop() => Assert.Equal("0.15 0.15 0.15 0.15 0.05 0.05 0.05 0.05 0.2",
            ExamServer.Scores(Submit(45, "TestInstructionTaskForm", "Linux/terminalBtn", "$ sudo ip link set can0 up type can bitrate 500000", "$ 0",
                "$ cd KnowHow/can_ws", "Linux/terminalBtn", "$ source devel/setup.bash", "Linux/terminalBtn",
                "$ roslaunch can_control keyboard_control.launch", "wait 1", "hold W", "hold D", "wait 0.5", "up D", "up W",
                "press TestInstructionTaskForm/CarPanel/S", "release TestInstructionTaskForm/CarPanel/S",
                "press TestInstructionTaskForm/CarPanel/A", "release TestInstructionTaskForm/CarPanel/A",
                "CarPanel/Stop", "CarPanel/Next", "CarPanel/Choose/Normal")));

        [Fact]
        public void LidarMappingScoresBothCommandRunsAndTheJudgement() => Assert.Equal("0.15 0.15 0.15 0.15 0.15 0.15 0.1", ExamServer.Scores(Submit(34,
            "LidarMappingForm", "Linux/terminalBtn", "$ cd data/nvidia_ws", "$ source devel/setup.bash",
            "$ roslaunch aloam_velodyne aloam_velodyne_VLP_16.launch", "wait 0.5", "Linux/terminalBtn", "$ cd data/nvidia_ws",
            "$ source devel/setup.bash", "$ roslaunch velodyne_pointcloud VLP16_points.launch", "wait 1", "Rviz/Up", "Rviz/Left", "Rviz/Next",
            "Choose/Normal")));

        [Fact]
        public void CameraCalibrationScoresTheCameraAndTheBoardSize() => Assert.Equal("0.4 0.2 0.2 0.2", ExamServer.Scores(Submit(25, "ExecuteprogramForm",
            "ExploreBtn", "TerminalBtn", "Explore/Copy1", "Terminal", "Menu/Paste", "key Return", "wait 1.5",
            "TerminalBtn", "Explore/Copy2", "Terminal", "hold LeftControl", "key V", "up LeftControl", "key Return", "wait 1.5",
            "Explore/Copy3", "type ExecuteprogramForm/Size/X 8", "type ExecuteprogramForm/Size/Y 6", "type ExecuteprogramForm/Size/Square 0.108",
            "Size/Sure", "TerminalBtn", "Terminal", "Menu/Paste", "key Return", "wait 1.5")));

        [Fact]
        public void VisionCheckScoresEachCommandAndTheJudgement() => Assert.Equal("0.2 0.1 0.1 0.1 0.3 0.2", ExamServer.Scores(Submit(27,
            "FunctionalVerificationForm", "TerminalBtn", "ExploreBtn", "type FunctionalVerificationForm/Terminal/Input1 rocore", // a wrong line first
            "type FunctionalVerificationForm/Terminal/Input1 roscore", "wait 2.5",
            "TerminalBtn", "Explore/Copy1", "Terminal", "Menu/Paste", "key Return", "wait 2.5",
            "Explore/Copy2", "Terminal", "hold LeftControl", "key V", "up LeftControl", "key Return", "wait 2.5",
            "Explore/Copy3", "Terminal", "Menu/Paste", "key Return", "wait 2.5",
            "TerminalBtn", "Explore/Copy5", "Terminal", "Menu/Paste", "key Return", "wait 4.5", "Result/Normal", "Result/Sure")));

        [Fact]
        public void VisionCheckScoresTheLastJudgement() => Assert.Equal("0 0 0 0 0.3 0", ExamServer.Scores(Submit(27, "FunctionalVerificationForm",
            "TerminalBtn", "type FunctionalVerificationForm/Terminal/Input1 rqt_image_view", "wait 4.5", "Result/Normal", "Result/Sure",
            "Result/Abnormal", "Result/Sure")));

        [Fact]
        public void TerminalChecksCommandsAndPasswordPastesAndRecycles()
        {
            const string F = "StartCANAndSendProgramForm", P = F + "/Linux/CommandPanel/ScrollView/Viewport/Content", C = F + "/Linux/terminal/ScrollView/Viewport/Content";
            // "$ 1" is a wrong password and "$ 0" the right one. Their results are the two Text
            // lines checked below: Failured! first, then Succeed!.
            var (host, srv) = Do(43, F, new[] { "Linux/terminalBtn", "Linux/CommandShowBtn", "show " + P,
                    "click " + P + "/Command(Clone)#10/Button", "hold LeftControl", "key V", "up LeftControl", "key Return", "wait 0.8", // copied sudo
                    "show " + C + "/InputCommand(Clone)#-1", "$ 1", "show " + C + "/ProcessText(Clone)#-1", "$ sudo ip link set can0 up type can bitrate 500000", "$ 0",   // wrong, right password
                    "click " + P + "/Command(Clone)#2/Button", "hold Mouse1", "Linux/terminal", "up Mouse1", "Linux/terminal/menu/PasteButton",
                    "key Return", "wait 0.8", "show " + C + "/ProcessText(Clone)#-1" }                                           // menu paste: cd KnowHow/can_ws
                .Concat(Enumerable.Range(1, 10).Select(i => "$ ls"))
                .Concat(new[] { "show " + C, "ExitBtn", "show" }).ToArray());
            // The first ten Text entries are the command panel shown by "show P". They must
            // already be in sorted order.
            var sorted = Regex.Matches(host, "Text \\[\"(.*)\"\\]").Select(m => m.Groups[1].Value).Take(10).ToList();
            Assert.Equal(10, sorted.Count);
            Assert.Equal(sorted.OrderBy(s => s).ToList(), sorted);
            Assert.Equal(new[] { "Text [\"Failured!\"]", "Text [\"Succeed!\"]" }, host.Split('\n').Where(l => l.StartsWith("  Text [")).Select(l => l.Trim()).Take(2));
            Assert.Contains("Password [\"[sudo] password for nvidia:\"]", host);
            // Thirty InputCommand or ProcessText lines are left visible after the ten extra
            // commands.
            Assert.Equal(30, Regex.Matches(host, "^  (InputCommand|ProcessText)\\r?$", RegexOptions.Multiline).Count);   // the oldest lines went back to the pools
            // SubBtn is never pressed, so no SCORE line may reach the server.
            Assert.DoesNotContain("SCORE", srv);
            // After ExitBtn, the last listing must not show the form at top level.
            Assert.DoesNotContain("\nStartCANAndSendProgramForm", host.Substring(host.LastIndexOf("> show")));
        }
    }
}
