using Xunit;

namespace RepairMachine.Tests
{
    /// <summary>The exam's own flow through the start: walking, markers, task order, theory questions, the clock, the tools.</summary>
    [Collection("exam")]
    public class FlowTests
    {
        readonly ExamServer server;
        public FlowTests(ExamServer server) { this.server = server; }

        /// <summary>
        /// C and R are the first two task forms; T prefixes clicks in the theory form.
        /// </summary>
        const string C = "ToolChooseTaskForm", R = "RepairToolPrepareTaskForm", T = "click TheoryTaskForm/";

        (string host, string srv) Exam(string account, params string[] commands) =>
            server.Run(ExamServer.Login(account, account == "student2" ? "654321" : "123456").Concat(commands).Append("quit"));

        /// <summary>Drags a tool of the form's tool row onto a slot of the form.</summary>
        static string Drag(string form, string tool, string slot) => $"drag {form}/Tools/{tool}/Item {form}/{slot}";

        [Fact]
        public void PlayerWalksToTheFloorClickAndAClickOverAFormDoesNotReachTheMarker()
        {
            // The exit button lies over the marker; had the click reached it, the form would open
            // again and show would find it.
            var (host, _) = Exam("student1", "worldclick Ground 3 0 4", "wait 2", "show Player",
                "worldclick TaskTrigger", $"click {C}/ExitBtn", "wait 0.5", $"show {C}");
            // The player stops 4.9 along the 5-unit line from (0,0,0) to the clicked (3,0,4), 0.1
            // short.
            Assert.Contains("Player at (2.94, 0.00, 3.92)", host);
            Assert.Contains($"no object at {C}", host);
        }

        [Fact]
        public void MarkerOfARowWithoutFormOnlyWarns()
        {
            // This account's first row has no form id, so the marker only logs a warning.
            var (host, _) = Exam("closed", "worldclick TaskTrigger", "wait 0.5", "show");
            Assert.Contains("[Warning] UIID数据为0", host);
            Assert.DoesNotContain("TaskForm", host);
        }

        [Fact]
        public void SubmittedTasksGoInOrderAndTheFirstSwapsTheClothes()
        {
            // Submitting the first task moves the marker to the second task and swaps the clothes
            // from First to Second.
            var (host, srv) = Exam("student1", "worldclick TaskTrigger",
                Drag(C, "Ratchet", "Choose/0"), Drag(C, "HexSocket", "Choose/1"), Drag(C, "Extension", "Choose/2"), $"click {C}/SubBtn", "wait 2", "show",
                "worldclick TaskTrigger", Drag(R, "Ratchet", "Site/0"), Drag(R, "Wrench", "Site/1"), Drag(R, "Joint", "Site/2"), Drag(R, "Cutter", "Site/3"),
                $"click {R}/SubBtn", "wait 1", "show TaskNoteForm", "show TheoryTaskForm/Count");
            Assert.Contains("SCORE {\"threeTitle\":\"作业准备\",\"fourTitle\":\"工具选择\",\"id\":\"47\",\"fraction\":\"10\",\"answer\":[{\"title\":\"拆卸工具选择\",\"answer\":\"棘轮扳手/六角套筒/转向接杆/\",\"score\":\"1\",\"result\":\"True\"", srv);
            Assert.Contains("SCORE {\"threeTitle\":\"作业准备\",\"fourTitle\":\"工具准备\",\"id\":\"41\",\"fraction\":\"10\",\"answer\":[{\"title\":\"维修工具准备\",\"answer\":\"0:棘轮扳手/1:普通扳手/2:万向节/3:偏口钳/\",\"score\":\"1\",\"result\":\"True\"", srv);
            Assert.Contains("完成任务：拆装工具选择", host);
            Assert.Contains("TaskTrigger at (0.00, 0.00, 18.00)", host);
            Assert.DoesNotContain("TaskTrigger at (-12.00, 0.00, 22.00)", host);
            Assert.Contains("  First (inactive)\n  Second\n", host);
            Assert.Contains("Guide [\"按顺序准备维修工具\"]", host);
            // 04.17% is 1/24 rounded to two places.
            Assert.Contains("考试进度：04.17%", host);
            Assert.Contains("Count [\"1/3\"]", host);
        }

        [Fact]
        public void IdentityThreeSitsOnlyPracticalTasksFromQNum()
        {
            // Wrench and ratchet are swapped and the fourth site is left empty: only one of four
            // is right, 0.25. The marker starts at the tool-preparation task, not the first one.
            var (host, srv) = Exam("student2", "show TaskTrigger", "worldclick TaskTrigger",
                Drag(R, "Ratchet", "Site/1"), Drag(R, "Wrench", "Site/0"), Drag(R, "Joint", "Site/2"), $"click {R}/SubBtn", "wait 1", "show TaskTrigger");
            Assert.Contains("远端问题数量：4", host);
            Assert.Contains("TaskTrigger at (0.00, 0.00, 18.00)", host);
            Assert.Contains("\"id\":\"41\",\"fraction\":\"10\",\"answer\":[{\"title\":\"维修工具准备\",\"answer\":\"0:普通扳手/1:棘轮扳手/2:万向节/3: 空/\",\"score\":\"0.25\"", srv);
            Assert.Contains("TaskTrigger at (16.00, 0.00, 22.00)", host);
        }

        [Fact]
        public void TheoryQuestionsSendEachAnswerAndItsScore()
        {
            // The second page's first question gets B then A; only A is sent. A+B on the
            // multi-choice question scores 0, so partial choices earn nothing.
            var (host, srv) = Exam("theory", T + "Question/B", T + "NextBtn", T + "Question/C", T + "NextBtn",
                T + "Question/A", T + "Question/B", T + "Question/C", T + "SubBtn", "wait 1",
                T + "Question/B", T + "Question/A", T + "NextBtn", T + "Question/A", T + "Question/B", T + "SubBtn", "wait 1", "show ExitForm");
            Assert.Contains("\"id\":\"101\",\"fraction\":\"20\",\"answer\":[{\"title\":\"激光雷达点云在RViz中显示时，需要添加的显示类型是？\",\"answer\":\"B.PointCloud2\",\"score\":\"1\",\"result\":\"True\",\"type\":\"the\"},"
                + "{\"title\":\"CAN总线两端各有一个终端电阻，并联后测得的阻值约为？\",\"answer\":\"C.120Ω\",\"score\":\"0\",\"result\":\"False\",\"type\":\"the\"},"
                + "{\"title\":\"以下哪些属于车辆防护用品？\",\"answer\":\"A.翼子板布B.座椅套C.方向盘套\",\"score\":\"1\",\"result\":\"True\"", srv);
            Assert.Contains("\"id\":\"102\",\"fraction\":\"20\",\"answer\":[{\"title\":\"万用表测量电压前，红表笔应插入哪个插孔？\",\"answer\":\"A.COM\",\"score\":\"0\","
                + "\"result\":\"False\",\"type\":\"the\"},{\"title\":\"车道保持辅助系统依靠哪些部件工作？\",\"answer\":\"A.前视摄像头B.转向电机\",\"score\":\"0\"", srv);
            Assert.Contains("你已经作答完毕", host);
        }

        [Fact]
        public void ExamClockCountsDownShowsTheGuideAfterThreeSecondsAndEndsTheExam()
        {
            // This account's exam lasts 4 s: the guide is hidden at first, shown within the first
            // seconds, and the clock reaches 00 : 00 and shows the exit form.
            var (host, _) = Exam("short", "show UserInfoForm/ExamTime", "show TaskNoteForm/TaskPanel/Guide", "worldclick Ground 2 0 2", "wait 2",
                "show UserInfoForm/Title", "show TaskNoteForm/TaskPanel/Guide", "wait 2", "show UserInfoForm/ExamTime", "show ExitForm");
            Assert.Contains("ExamTime [\"00 : 04\"]\n> show TaskNoteForm/TaskPanel/Guide\nGuide (inactive)", host);
            Assert.Contains("Title (inactive)\n> show TaskNoteForm/TaskPanel/Guide\nGuide [\"把拆装工具拖到选择框\"]", host);
            Assert.Contains("ExamTime [\"00 : 00\"]", host);
            Assert.Contains("你已经作答完毕", host);
        }

        [Fact]
        public void ChosenToolsGoToTheBackpackAndAPickedOneToTheHand()
        {
            const string B = "click ToolboxForm/";
            // Only the clicks on ToolboxGrid_0 after the first SubBtn choose tools; pointing at
            // the first chosen one shows its tip.
            var (host, _) = Exam("student1", B + "SubBtn", B + "Tools/ToolboxGrid_4", B + "Tools/ToolboxGrid_0", B + "Tools/ToolboxGrid_0",
                B + "Tools/ToolboxGrid_0", B + "Tools/ToolboxGrid_0", "point ToolboxForm/Chosen/0/ToolboxItem", "show TipForm/TipItem", B + "SubBtn",
                "show BackpackForm/Items", "click BackpackForm/Items/ToolboxGrid_0", "show TipForm/ItemImg",
                B + "ExitBtn", "show ToolboxForm");
            Assert.Contains("TitleText [\"棘轮扳手\"]", host);
            Assert.Contains("  ToolboxGrid_3 [button]\n    ToolboxItem [image Pliers]", host);
            // Checked only after the backpack is shown, so the toolbox's own grid does not count.
            Assert.DoesNotContain("ToolboxGrid_4 [button]", host.Substring(host.IndexOf("> show BackpackForm")));
            Assert.Contains("ItemImg [image Ratchet]", host);
            Assert.Contains("no object at ToolboxForm\n", host);
        }
    }
}
