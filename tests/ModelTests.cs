using Xunit;

namespace RepairMachine.Tests
{
    /// <summary>The 3D-model task forms, each done right from the start; parts are clicked through the RawImage after pointing at them.</summary>
    [Collection("exam")]
    public class ModelTests
    {
        readonly ExamServer server;
        public ModelTests(ExamServer server) { this.server = server; }

        /// <summary>
        /// Returns only the server's output; the one-second wait before quitting gives the
        /// submission time to reach the server.
        /// </summary>
        string Do(int task, params string[] steps) =>
            server.Run(ExamServer.Login("task" + task).Concat(new[] { "worldclick TaskTrigger", "wait 0.1" }).Concat(steps)
                .Concat(new[] { "wait 1", "quit" })).server;

        /// <summary>A cover tried before the hood opens (its panel still hidden), then each cover with the hood and then the door open.</summary>
        internal static string[] Covers(string f, string[] outside, string[] inside) =>
            new[] { $"click {f}/Outside/Grille", $"click {f}/QuestionBtns/Hood", "wait 1.2" }.Concat(outside.Select(c => $"click {f}/Outside/{c}"))
                .Concat(new[] { $"click {f}/Reset", "wait 1.2", $"click {f}/QuestionBtns/CarDoor", "wait 1.2" })
                .Concat(inside.Select(c => $"click {f}/Inside/{c}")).Append($"click {f}/SubBtn").ToArray();

        internal static readonly string[] Outside = { "Grille", "LeftFender", "RightFender", "WheelChock" };
        internal static readonly string[] Inside = { "SeatCover", "WheelCover", "FloorMat", "GearCover" };

        [Fact]
        public void ProtectCarScoresEachCoverPutOn()
        {
            var srv = Do(39, Covers("ProtectCarTaskForm", Outside, Inside));
            Assert.Contains("\"id\":\"39\"", srv);
            // The answer lists the inside covers before the outside ones, though the outside ones
            // are clicked first, so its order does not follow the clicks. The grille clicked
            // before the hood opened appears only once.
            Assert.Contains("\"answer\":\"-座椅套-方向盘套-脚垫-换挡杆套-前格栅布-左翼子板布-右翼子板布-车轮挡块\",\"score\":\"1\"", srv);
        }

        [Fact]
        public void UnProtectCarScoresEachCoverTakenOff()
        {
            var srv = Do(50, Covers("UnProtectCarTaskForm", Outside, Inside));
            Assert.Contains("\"answer\":\"撤销了：-座椅套-方向盘套-脚垫-换挡杆套-前格栅布-左翼子板布-右翼子板布-车轮挡块\",\"score\":\"1\"", srv);
        }

        /// <summary>The camera on the car, then (a cross bolt picked and dropped) the hex bolt; "@" = the form's path.</summary>
        internal static readonly string[] PartsSelection =
        {
            "worldclick PartsSelectionTaskModel", "drag @ShowCar @Steps/Step0",
            "worldclick PartsSelectionTaskModel/Model/单目摄像头", "click @ShowCar", "click @FirstSub", "wait 0.1",
            "worldclick PartsSelectionTwoTaskModel/Model/十字螺丝钉", "click @ShowCar", "click @ShowCar",
            "worldclick PartsSelectionTwoTaskModel/Model/六角螺丝钉", "click @ShowCar",
        };

        [Fact]
        public void PartsSelectionScoresTheCameraThenTheHexBolt()
        {
            // Only commands written with "@" get the form path; the worldclick paths are left as
            // they are.
            var srv = Do(37, PartsSelection.Append("click @SubBtn").Select(c => c.Replace("@", "PartsSelectionTaskForm/")).ToArray());
            Assert.Contains("{\"title\":\"拆卸部件选择\",\"answer\":\"单目摄像头/\",\"score\":\"0.5\"", srv);
            // The cross bolt was shown and then dropped, so only the hex bolt is in the answer.
            Assert.Contains("{\"title\":\"拆卸螺栓选择\",\"answer\":\"六角螺丝钉/\",\"score\":\"0.5\"", srv);
        }

        /// <summary>Each form, left by ExitBtn (the parts selection after choosing the camera and going on to the bolts, the positioning
        /// after choosing the camera) and opened again at its marker, scores as on a first open.</summary>
        [Theory]
        [InlineData(39, "ProtectCarTaskForm", "1")]
        [InlineData(50, "UnProtectCarTaskForm", "1")]
        [InlineData(37, "PartsSelectionTaskForm", "0.5 0.5")]
        [InlineData(19, "ComponentpositioningChangeForm", "1")]
        [InlineData(44, "StraightLineAbilityTestForm", "0.15 0.15 0.25 0.25 0.2")]
        [InlineData(23, "DynamiccheckForm", "0.2 0.4 0.4")]
        [InlineData(24, "DynamiccheckResultForm", "0.2 0.2 0.3 0.1")]
        public void ReopenedFormScoresAsOnTheFirstOpen(int task, string form, string scores)
        {
            var steps = task switch
            {
                39 or 50 => Covers(form, Outside, Inside).SkipLast(1).ToArray(),
                37 => PartsSelection,
                19 => new[] { "worldclick PartsSelectionTaskModel/Model/单目摄像头", "click @ShowCar" },
                44 => VehicleTests.Acc(18), // the road shown again draws the front car anew (8.87 km/h with the seed): 9 km/h is right
                _ => VehicleTests.Drive.Concat(VehicleTests.LaneKeepOn).Concat(VehicleTests.HandsOff)
                    .Concat(task == 24 ? new[] { "click @result/Normal", "click @result/Enter" } : new string[0]).ToArray(),
            };
            // These steps are done before ExitBtn: 5 for task 37 (the camera chosen and FirstSub
            // pressed), 2 for task 19 (the camera chosen), and none otherwise. After reopening,
            // the full steps run from the start.
            var first = steps.Take(task switch { 37 => 5, 19 => 2, _ => 0 });
            // Submit adds no wait after TaskTrigger, so "wait 0.1" is prepended here. The expected
            // scores are the same ones the first-open tests get.
            Assert.Equal(scores, server.Scores(task, form, first.Prepend("wait 0.1")
                .Concat(new[] { "click @ExitBtn", "wait 0.5", "worldclick TaskTrigger", "wait 0.1" }).Concat(steps).ToArray()));
        }

        [Fact]
        public void PartsSelectionZoomsThePreviewWithTheWheelWithinItsLimits()
        {
            // Twenty steps in reach the limit (fov 10). One step back out gives 12, so a single
            // wheel step of 0.1 moves the field of view by 2.
            var zoom = Enumerable.Repeat("scroll 0.1", 20).Concat(new[] { "show PartsSelectionTaskModel/Camera", "scroll -0.1", "show PartsSelectionTaskModel/Camera" });
            var host = server.Run(ExamServer.Login("task37").Concat(new[] { "worldclick TaskTrigger", "wait 0.1" }).Concat(zoom).Append("quit")).host;
            Assert.Contains("[camera fov 10]", host);
            Assert.Contains("[camera fov 12]", host);
        }

        [Fact]
        public void ComponentPositioningScoresTheCameraAlone()
        {
            const string f = "ComponentpositioningChangeForm";
            // The lidar is shown and dropped before the camera is picked; the score of 1 means
            // only the last part kept counts.
            var srv = Do(19, "worldclick PartsSelectionTaskModel/Model/激光雷达", $"click {f}/ShowCar", $"click {f}/ShowCar",
                "worldclick PartsSelectionTaskModel/Model/单目摄像头", $"click {f}/ShowCar", $"click {f}/SubBtn");
            Assert.Contains("{\"title\":\"标定部件选择\",\"answer\":\"单目摄像头/\",\"score\":\"1\"", srv);
        }

        [Fact]
        public void BasicInspectionScoresDamagedCameraAndWholeHarness()
        {
            const string f = "BasicInspectionTaskForm";
            var (host, srv) = server.Run(ExamServer.Login("task10").Concat(new[] { "worldclick TaskTrigger", "wait 0.1",
                "worldclick BasicInspectionModel/Model/单目摄像头", $"click {f}/ShowCar", "wait 0.1", "show MonocularCamera",
                $"click {f}/CameraGroup/Damaged", $"click {f}/LineGroup/NotBroken", "key Mouse1", "wait 0.1", "show BasicInspectionModel",
                $"click {f}/SubBtn", "wait 1", "quit" }));
            // Both "show" commands must print a position: the camera view before the choices and
            // the model after "key Mouse1".
            Assert.Contains("MonocularCamera at", host);
            Assert.Contains("BasicInspectionModel at", host);
            Assert.Contains("\"answer\":\"传感器外观选择：外观有破损传感器线束外观选择:/线束无断裂\",\"score\":\"1\"", srv);
        }

        [Fact]
        public void CameraCheckScoresThreePanelsAndTheMinuteBonus()
        {
            const string f = "CameraCheckTaskForm";
            // Appearance is open without a tab click. Each panel gets two of its options, and each
            // panel scores 0.3.
            var srv = Do(15, "worldclick CameraCheckModel/Model/支架", $"click {f}/ShowCar", "wait 0.1",
                $"click {f}/Appearance/A0", $"click {f}/Appearance/A2", $"click {f}/Tabs/Mounting", $"click {f}/Mounting/M0",
                $"click {f}/Mounting/M2", $"click {f}/Tabs/Wiring", $"click {f}/Wiring/W0", $"click {f}/Wiring/W2", $"click {f}/SubBtn");
            Assert.Contains("\"answer\":\"镜头清洁无遮挡/外壳完好无裂纹\",\"score\":\"0.3\"", srv);
            Assert.Contains("\"answer\":\"支架安装牢固/安装位置居中\",\"score\":\"0.3\"", srv);
            Assert.Contains("\"answer\":\"线束无破损/插接器连接牢固\",\"score\":\"0.3\"", srv);
            // This fourth item carries the last 0.1 of the total of 1.
            Assert.Contains("\"answer\":\"是\",\"score\":\"0.1\"", srv);
        }
    }
}
