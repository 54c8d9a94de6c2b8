// Runs the program's own start (example/) on typed commands against the exam server stand-in, and keeps what both printed.
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RepairMachine.Tests
{
    public sealed class ExamServer : IDisposable
    {
        readonly Process process;
        readonly List<string> lines = new List<string>();
        public static readonly string Root = FindRoot();
        static readonly string Config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";

        /// <summary>
        /// Walks up from the test binaries to the first directory that holds Assets/GameMain.
        /// </summary>
        static string FindRoot()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets", "GameMain"))) return d.FullName;
            throw new InvalidOperationException("project root not found");
        }

        public static Process Start(string dll, string args = "")
        {
            var p = new Process
            {
                StartInfo = new ProcessStartInfo("dotnet", $"\"{dll}\" {args}")
                {
                    RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
                    StandardOutputEncoding = Encoding.UTF8, StandardInputEncoding = new UTF8Encoding(false),
                },
            };
            // The seed is read by the program started here, so the stub server and every program
            // run get the same scenarios.
            p.StartInfo.Environment["UNITY_RANDOM_SEED"] = "12345"; // the scenarios the tests act on (fluid levels, ACC, drive test, card order) are this seed's
            p.Start();
            return p;
        }

        /// <summary>
        /// For example, Root/example/bin/Debug/net10.0/RepairMachine.Example.dll.
        /// </summary>
        public static string Bin(string project, string dll) => Path.Combine(Root, project, "bin", Config, "net10.0", dll);

        /// <summary>One exam server a machine at a time: runs and tests share its port.</summary>
        readonly FileStream machineLock = TakeLock();

        /// <summary>
        /// FileShare.None makes the open fail while any other process holds the file. The open is
        /// retried every 200 ms for up to 15 minutes; after that the IOException is no longer
        /// caught. The field initializer runs before the constructor body, so the lock is held
        /// before the server starts and until Dispose.
        /// </summary>
        static FileStream TakeLock()
        {
            var path = Path.Combine(Path.GetTempPath(), "repairmachine-exam.lock");
            for (var until = DateTime.Now.AddMinutes(15); ; Thread.Sleep(200))
                try { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) when (DateTime.Now < until) { }
        }

        /// <summary>The commands that log in through LoginForm after confirming the user notice.</summary>
        public static string[] Login(string account, string password = "123456") => new[]
        {
            "type LoginForm/Account " + account, "type LoginForm/Password " + password,
            "click LoginForm/ShowSure", "click LoginForm/Notice/Sure", "click LoginForm/Login", "wait 2",
        };

        public ExamServer()
        {
            // the server's and the program's output are read on pool threads while a test blocks one: none may wait for a thread
            ThreadPool.SetMinThreads(16, 16);
            process = Start(Bin("stubs/ExamServer", "ExamServer.dll"));
            process.OutputDataReceived += (_, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            var until = DateTime.Now.AddSeconds(20);
            while (!Printed().Any(l => l.Contains("listening")) && DateTime.Now < until) Thread.Sleep(50);
        }

        public string[] Printed() { lock (lines) return lines.ToArray(); }

        /// <summary>Starts the program, types the commands, and returns what it printed and what the server printed meanwhile.</summary>
        public (string host, string server) Run(IEnumerable<string> commands) => Run(commands.ToArray());
        public (string host, string server) Run(params string[] commands)
        {
            // Only lines printed after this index belong to this run. This holds because the
            // assembly disables parallel tests.
            int from = Printed().Length;
            var p = Start(Bin("example", "RepairMachine.Example.dll"));
            // Standard output is read before any command is written, so a full output pipe cannot
            // stall the program while input is still being sent.
            var output = p.StandardOutput.ReadToEndAsync();
            foreach (var c in commands) p.StandardInput.WriteLine(c);
            // Closing input tells the program that no commands follow.
            p.StandardInput.Close();
            if (!p.WaitForExit(120000)) p.Kill();
            // what the program sent last may still be on its way: wait until the server has been quiet for a while
            for (int seen = -1, i = 0; i < 20 && seen != Printed().Length; i++) { seen = Printed().Length; Thread.Sleep(400); }
            return (output.Result, string.Join("\n", Printed().Skip(from)));
        }

        /// <summary>Logs in as task<id>, opens the task at its marker, types the commands ("@" = the form's path), submits;
        /// what the program and the server printed.</summary>
        public (string host, string server) Submit(int task, string form, params string[] commands) =>
            Run(Login("task" + task).Append("worldclick TaskTrigger")
                .Concat(commands.Select(c => c.Replace("@", form + "/"))).Concat(new[] { $"click {form}/SubBtn", "wait 1", "quit" }));

        /// <summary>As Submit; the scores of the SCORE line.</summary>
        public string Scores(int task, string form, params string[] commands) => Scores(Submit(task, form, commands).server);

        /// <summary>The scores of the one SCORE line that the server printed, in order.</summary>
        public static string Scores(string srv) => string.Join(" ", Regex.Matches(srv.Split('\n').Single(l => l.StartsWith("SCORE ")),
            "\"score\":\"([^\"]*)\"").Select(m => m.Groups[1].Value));

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the server has already exited; that case
            // is ignored.
            try { process.Kill(); process.WaitForExit(); } catch (InvalidOperationException) { }
            machineLock.Dispose();
        }
    }

    /// <summary>
    /// Every class in the "exam" collection shares one ExamServer for the whole run.
    /// </summary>
    [CollectionDefinition("exam")]
    public class ExamCollection : ICollectionFixture<ExamServer> { }
}
