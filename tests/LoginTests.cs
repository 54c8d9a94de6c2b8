using Xunit;

namespace RepairMachine.Tests
{
    [Collection("exam")]
    public class LoginTests
    {
        readonly ExamServer server;
        public LoginTests(ExamServer server) { this.server = server; }

        [Fact]
        public void LoginNeedsTheNoticeThenGoesToTheExam()
        {
            // The first Login click comes before the notice is confirmed and must be refused with
            // a tip; the second one goes through.
            var (host, srv) = server.Run("type LoginForm/Account student1", "type LoginForm/Password 123456",
                "click LoginForm/Login", "show LoginForm/Tip", "click LoginForm/ShowSure", "click LoginForm/Notice/Sure",
                "click LoginForm/Login", "wait 2", "show", "quit");
            Assert.Contains("Tip [\"请先观看用户需知\" red]", host);
            Assert.Contains("LOGIN student1 200", srv);
            Assert.Contains("\"state\":\"2\"", srv);
            Assert.Contains("TaskTrigger", host);
        }

        [Fact]
        public void WrongPasswordShowsTheTableMessageAndLoginCanBeClickedAgain()
        {
            // 1234 is refused with server code 1002, and the form stays usable for a second try
            // that gets 200.
            var (host, srv) = server.Run(ExamServer.Login("student1", "1234").Concat(new[] { "show LoginForm",
                "type LoginForm/Password 123456", "click LoginForm/Login", "wait 2", "quit" }));
            Assert.Contains("Tip [\"账号或密码错误\" red]", host);
            Assert.Contains("Login [button]", host);
            Assert.Contains("Version [\"version v1.0.0\"]", host);
            Assert.Contains("LOGIN student1 1002", srv);
            Assert.Contains("LOGIN student1 200", srv);
        }

        [Fact]
        public void LoaddingFormShowsWhileTheSceneLoadsThenCloses()
        {
            // The loading form is shown right after Login and is gone a second later.
            var (host, _) = server.Run("type LoginForm/Account task53", "type LoginForm/Password 123456", "click LoginForm/ShowSure",
                "click LoginForm/Notice/Sure", "click LoginForm/Login", "show LoaddingForm", "wait 1", "show LoaddingForm", "quit");
            Assert.Contains("> show LoaddingForm\nLoaddingForm\n", host);
            Assert.Contains("no object at LoaddingForm", host);
        }

        [Fact]
        public void MainScreenShowsTheTraineeTheExamAndTheFirstTask()
        {
            // After 3 s the clock reads 59 : 5x; only that prefix is checked because the exact
            // second varies.
            var (host, _) = server.Run(ExamServer.Login("task53").Concat(new[] { "wait 3", "show", "quit" }));
            Assert.Contains("Name [\"张三\"]\n  ExNumber [\"20240053\"]\n  ExamTime [\"59 : 5", host);
            Assert.Contains("Title [\"智能网联汽车检测与运维中级考试\"]", host);
            Assert.Contains("ProgressText [\"考试进度：00.00%\"]", host);
            Assert.Contains("Guide [\"检查防冻液与制动液\"]", host);
            Assert.Contains("Player at (0.00, 0.00, 0.00)", host);
            // The marker starts at the first task, (12, 0, 22).
            Assert.Contains("TaskTrigger at (12.00, 0.00, 22.00)", host);
        }
    }
}
