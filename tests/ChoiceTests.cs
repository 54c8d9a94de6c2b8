using Xunit;

namespace RepairMachine.Tests
{
    /// <summary>The choice, procedure and voice-inquiry task forms, done through the start: the scores that go out.</summary>
    [Collection("exam")]
    public class ChoiceTests
    {
        /// <summary>
        /// Shared by every class in the "exam" collection, so xUnit runs these tests one after
        /// another against one server.
        /// </summary>
        readonly ExamServer server;
        public ChoiceTests(ExamServer server) { this.server = server; }

        /// <summary>Logs in as task{n}, clicks the marker, gives the form a frame, does the steps (a bare path under the form is a click) and submits.</summary>
        string Submit(int n, string form, params string[] steps) => server.Run(ExamServer.Login("task" + n)
            .Concat(new[] { "worldclick TaskTrigger", "wait 0.1" })
            .Concat(steps.Select(s => s.Contains(' ') ? s : "click " + form + "/" + s))
            .Concat(new[] { "click " + form + "/SubBtn", "wait 1", "quit" })).server;

        [Fact]
        public void IdentifyFaultPointsScoresTheVisionSensor() =>
            Assert.Contains("\"answer\":\"A、视觉传感器\",\"score\":\"1\",\"result\":\"True\"", Submit(28, "IdentifyFaultPointsTaskForm", "Choices/A"));

        [Fact]
        public void LdwsFaultPointScoresTheVisionSensor() =>
            Assert.Contains("\"answer\":\"视觉传感器\",\"score\":\"1\"", Submit(29, "IdentifythepointoffailureForm", "Choices/A"));

        [Fact]
        public void TestResultsNeedBothAnswers()
        {
            // The first SubBtn moves on to the second question; only the SubBtn that Submit
            // appends sends, so exactly one SCORE line carries both answers.
            var srv = Submit(46, "TestresultsconfirmedForm", "Fault/Yes", "SubBtn", "Next/Check");
            Assert.Single(srv.Split('\n'), l => l.StartsWith("SCORE"));
            // Each answer is worth half: 0.5 + 0.5 makes the full 1.
            Assert.Contains("\"answer\":\"存在故障\",\"score\":\"0.5\"", srv);
            Assert.Contains("\"answer\":\"检查\",\"score\":\"0.5\"", srv);
        }

        [Fact]
        public void GroomingScoresHairAndAccessories()
        {
            Assert.Contains("\"answer\":\"额前长发：剪短/两耳长发：剪短/后部长发：剪短/戒指：摘下/项链：摘下/皮带：内藏/胸牌：左侧佩戴\",\"score\":\"1\"",
                Submit(33, "JewelryTaskForm", "Hair/Front", "Hair/FrontPanel/Cut", "Hair/LeftEar", "Hair/EarPanel/Cut", "Hair/Back",
                    "Hair/BackPanel/Cut", "RemoveRing", "RemoveNecklace", "TuckBelt", "BadgeLeft"));
            // Keeping all three hair lengths while the accessories are right gives half: 0.5.
            Assert.Contains("\"answer\":\"额前长发：保留/两耳长发：保留/后部长发：保留/戒指：摘下/项链：摘下/皮带：内藏/胸牌：左侧佩戴\",\"score\":\"0.5\"",
                Submit(33, "JewelryTaskForm", "RemoveRing", "RemoveNecklace", "TuckBelt", "BadgeLeft"));
        }

        [Fact]
        public void ToolUseScoresGripAndDirectionAndSaysWhatWasNotChosen()
        {
            Assert.Contains("\"answer\":\"左手位置位置上；右手位置位置左；方向A方向\",\"score\":\"1\"",
                Submit(49, "ToolUseTaskForm", "LeftHand", "LeftPoints/Up", "RightHand", "RightPoints/Left", "DirA"));
            // An unmade choice appears as "没选" in the answer; one right-hand point alone earns
            // 0.4.
            Assert.Contains("\"answer\":\"左手位置没选；右手位置位置中；方向没选；\",\"score\":\"0.4\"",
                Submit(49, "ToolUseTaskForm", "RightHand", "RightPoints/Middle"));
        }

        [Fact]
        public void InstallPartsScoresRatchetThenTorqueWrench()
        {
            const string F = "InstallPartsTaskForm/";
            // The bolt needs its short wait before tightening. The ratchet has to go back to its
            // slot before the torque wrench can take ToolPlace, and each tool's three tightenings
            // earn its own 0.5.
            var srv = Submit(32, "InstallPartsTaskForm", $"drag {F}Shelf/ToolSlot/Tool {F}ToolPlace", $"drag {F}Shelf/BoltSlot/Bolt {F}BoltPlace",
                "wait 0.1", "ForcePanel/Tighten", "ForcePanel/Tighten", "ForcePanel/Tighten", $"drag {F}ToolPlace/Tool {F}Shelf/ToolSlot",
                $"drag {F}Shelf/TorqueSlot/TorqueTool {F}ToolPlace", "ForcePanel/Tighten", "ForcePanel/Tighten", "ForcePanel/Tighten");
            Assert.Contains("\"title\":\"棘轮扳手使用\",\"answer\":\"使用了棘轮扳手紧固\",\"score\":\"0.5\"", srv);
            Assert.Contains("\"title\":\"扭力扳手使用\",\"answer\":\"使用了扭力扳手紧固\",\"score\":\"0.5\"", srv);
        }

        /// <summary>
        /// The oscilloscope is cleared by Reselect and is missing from the answer, yet the score is
        /// 0.8: the extra pick still costs.
        /// </summary>
        [Fact]
        public void CalibrationToolsCostPointsForExtras() =>
            Assert.Contains("\"answer\":\"万用表,标定板8*6,笔记本电脑\",\"score\":\"0.8\"",
                Submit(14, "CalibrationToolSelectTaskForm", "Tools/Oscilloscope", "Reselect", "Tools/Board8x6", "Tools/Laptop", "Tools/Multimeter"));

        [Fact]
        public void ComponentPositioningScoresTheVisionSensor() =>
            Assert.Contains("\"answer\":\"视觉传感器\",\"score\":\"1\"", Submit(20, "ComponentpositioningForm", "Choices/Camera"));

        [Fact]
        public void InquiryMatchesEachSpokenQuestionAgainstItsOwnKeywordsAndARecordingMadeAgainReplacesTheFirst()
        {
            // The first recording ("你好") is replaced by the one made again before Next, so only
            // the two questions appear, joined by "/".
            var srv = Submit(30, "InquiryTaskForm", "Record/RecordBtn", "wait 3.5", "say 你好", "wait 2", "Record/RecordBtn", "wait 1",
                "Record/RecordBtn", "wait 3.5", "say 请问您的车有什么问题、故障？", "wait 2", "Record/RecordBtn",
                "wait 0.5", "Record/Next", "wait 1", "Record/RecordBtn", "wait 3.5", "say 您请稍等，我们需要对您的车进行检查", "wait 2",
                "Record/RecordBtn", "wait 0.5", "Record/Next", "wait 1");
            Assert.Contains("\"answer\":\"请问您的车有什么问题、故障？/您请稍等，我们需要对您的车进行检查\",\"score\":\"1\",\"result\":\"True\"", srv);
        }
    }
}
