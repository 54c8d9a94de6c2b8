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
            var (host, srv) = server.Run("type LoginForm/Account student1", "type LoginForm/Password 123456",
                "click LoginForm/Login", "show LoginForm/Tip", "click LoginForm/ShowSure", "click LoginForm/Notice/Sure",
                "click LoginForm/Login", "wait 2", "show", "quit");
            Assert.Contains("Tip [\"请先观看用户需知\" red]", host);
            Assert.Contains("LOGIN student1 200", srv);
            Assert.Contains("\"state\":\"2\"", srv);
            Assert.Contains("TaskTrigger", host);
        }
    }
}
