// Stand-in for the exam server (a game's server, not rebuilt): on 127.0.0.1, POST /login, /score, /upload and the /ws state web socket; prints one line per call.
using System;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

Console.SetOut(new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true });

string root = AppContext.BaseDirectory;
JObject data = JObject.Parse(File.ReadAllText(Path.Combine(root, "accounts.json")));
int port = args.Length > 0 ? int.Parse(args[0]) : (int?)data["port"] ?? 8600;

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(o => o.Limits.MaxRequestBodySize = null);
var app = builder.Build();
app.Urls.Add($"http://127.0.0.1:{port}");
app.UseWebSockets();

static IResult Answer(int code, string msg, JToken body = null) =>
    Results.Text(new JObject { ["code"] = code, ["msg"] = msg, ["data"] = body ?? JValue.CreateNull() }.ToString(Formatting.None),
        "application/json; charset=utf-8");

static async Task<IFormCollection> ReadForm(HttpRequest req) =>
    req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;

app.MapPost("/login", async (HttpRequest req) =>
{
    var form = await ReadForm(req);
    string account = form["account"], password = form["password"];
    var entry = data["accounts"].FirstOrDefault(a => (string)a["account"] == account);
    int code = entry == null ? 1001 : (string)entry["password"] != password ? 1002 : 200;
    string msg = code == 1001 ? "account not found" : code == 1002 ? "password wrong" : "ok";
    Console.WriteLine($"LOGIN {account} {code} {msg}");
    if (code != 200) return Answer(code, msg);
    var user = (JObject)data["defaultUser"].DeepClone();
    user.Merge(entry["user"]);
    user["questionData"] = new JArray(entry["exam"].Select((qid, i) =>
    {
        var q = (JObject)data["questions"][(string)qid].DeepClone();
        q.AddFirst(new JProperty("qid", (string)qid));
        q.AddFirst(new JProperty("id", i + 1));
        return q;
    }));
    user["token"] = Guid.NewGuid().ToString("N");
    user["tIp"] = $"127.0.0.1:{port}";
    return Answer(200, msg, user);
});

app.MapPost("/score", async (HttpRequest req) =>
{
    var form = await ReadForm(req);
    Console.WriteLine("SCORE " + form["data"].ToString().Replace("\r", " ").Replace("\n", " "));
    return Answer(200, "ok");
});

app.MapPost("/upload", async (HttpRequest req) =>
{
    var form = await ReadForm(req);
    string folder = Path.GetFileName(form["folder"].ToString()), fileName = Path.GetFileName(form["fileName"].ToString());
    if (fileName == "") return Answer(400, "no fileName");
    var file = form.Files["video"];
    byte[] bytes;
    if (file != null)
    {
        using var ms = new MemoryStream();
        await file.CopyToAsync(ms);
        bytes = ms.ToArray();
    }
    else
        bytes = Encoding.UTF8.GetBytes(form["video"].ToString());
    string dir = Path.Combine(root, "uploads", folder);
    Directory.CreateDirectory(dir);
    await File.WriteAllBytesAsync(Path.Combine(dir, fileName), bytes);
    Console.WriteLine($"UPLOAD {folder}/{fileName} {bytes.Length} bytes");
    return Answer(200, "ok");
});

app.Map("/ws", async (HttpContext ctx) =>
{
    if (!ctx.WebSockets.IsWebSocketRequest) { ctx.Response.StatusCode = 400; return; }
    using var ws = await ctx.WebSockets.AcceptWebSocketAsync();
    var buffer = new byte[8192];
    var message = new MemoryStream();
    try
    {
        while (ws.State == WebSocketState.Open)
        {
            var r = await ws.ReceiveAsync(buffer, CancellationToken.None);
            if (r.MessageType == WebSocketMessageType.Close)
            {
                await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                break;
            }
            message.Write(buffer, 0, r.Count);
            if (!r.EndOfMessage) continue;
            Console.WriteLine("WS " + Encoding.UTF8.GetString(message.ToArray()).Replace("\r", " ").Replace("\n", " "));
            message.SetLength(0);
        }
    }
    catch (Exception e) when (e is WebSocketException || e is OperationCanceledException) { }
});

await app.StartAsync();
Console.WriteLine($"EXAM SERVER listening on 127.0.0.1:{port}");
await app.WaitForShutdownAsync();
