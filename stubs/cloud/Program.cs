// Stand-in for the vendor's cloud services, for runs and tests on this machine only.
// It is not the vendor's service: one loopback HTTP + WebSocket server that keeps what it is sent
// and answers from it. The programs reach it through -cloudurl=http://127.0.0.1:PORT/, which turns
// https://HOST/PATH into http://127.0.0.1:PORT/HOST/PATH.
//
//   config.vendor.example/1/q/PREFIXES         feature bits whose names start with one of PREFIXES
//   discovery.vendor.example/1/register|unregister|query   internet discovery
//   events.eventservice.example/1/events/push  analytics events
//   push-manager.example/1/connect             the push connector's address
//   push-connector.example/ws                  push connector (WebSocket: subscribe, message, ackMessage)
//   updates.vendor.example/1/check, /1/files/NAME   update server
//   remotesupport.example/session              remote support (Moo over WebSocket)
//   remotesupport.example/upload               log upload
//
// Its own control endpoints, for whoever drives a run:
//   GET  _/state                   everything it holds, as JSON
//   POST _/bits                    JSON object: the bits to serve
//   POST _/release                 {"machine_value","display_value","branch","files":{NAME: base64}}
//   POST _/push?deviceId=ID        JSON object: sent to that subscribed device as a push message
//   POST _/remotesupport?name=CMD  sends the Moo request CMD (body: its JSON content) to the open session, returns the answer
//
// Usage: dotnet Cloud.dll PORT   (prints "listening on http://127.0.0.1:PORT/")

using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var port = int.Parse(args.Length > 0 ? args[0] : "8787");
var prefix = $"http://127.0.0.1:{port}/";
var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine("listening on " + prefix);

var gate = new object();
var bits = new JsonObject();
var bitRequests = new JsonArray();
var devices = new JsonObject();
var events = new JsonArray();
var subscribers = new Dictionary<string, WebSocket>();
var acks = new JsonArray();
var uploads = new JsonArray();
JsonObject release = null;
var releaseFiles = new Dictionary<string, byte[]>();
WebSocket remoteSupport = null;
var remoteAnswers = new Dictionary<string, TaskCompletionSource<string>>();
int nextId = 0;

while (true)
{
    var ctx = await listener.GetContextAsync();
    _ = Task.Run(() => Handle(ctx));
}

async Task Handle(HttpListenerContext ctx)
{
    var path = ctx.Request.Url.AbsolutePath.Trim('/');
    try
    {
        if (ctx.Request.IsWebSocketRequest)
        {
            var ws = (await ctx.AcceptWebSocketAsync(null)).WebSocket;
            if (path == "push-connector.example/ws") await PushConnector(ws);
            else if (path == "remotesupport.example/session") await RemoteSupportSession(ws);
            return;
        }
        var body = await new StreamReader(ctx.Request.InputStream).ReadToEndAsync();
        var (status, answer) = Route(path, ctx.Request, body);
        if (answer is Task<(int, object)> pending) (status, answer) = await pending;
        var bytes = answer as byte[] ?? Encoding.UTF8.GetBytes(answer is string s ? s : JsonSerializer.Serialize(answer));
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = answer is byte[] ? "application/octet-stream" : "application/json";
        await ctx.Response.OutputStream.WriteAsync(bytes);
        ctx.Response.Close();
    }
    catch (Exception e)
    {
        Console.WriteLine($"error on {path}: {e.Message}");
        try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch { }
    }
}

(int, object) Route(string path, HttpListenerRequest req, string body)
{
    JsonObject Obj() => body.Length == 0 ? new JsonObject() : JsonNode.Parse(body).AsObject();
    var success = new JsonObject { ["status"] = "Success" };
    lock (gate)
    {
        if (path == "_/state")
            return (200, new JsonObject
            {
                ["bits"] = bits.DeepClone(), ["bitRequests"] = bitRequests.DeepClone(), ["devices"] = devices.DeepClone(),
                ["events"] = events.DeepClone(), ["subscribers"] = new JsonArray(subscribers.Keys.Select(x => (JsonNode)x).ToArray()),
                ["acks"] = acks.DeepClone(), ["uploads"] = uploads.DeepClone(), ["remoteSupportOpen"] = remoteSupport != null,
            });
        if (path == "_/bits") { bits = Obj(); return (200, success); }
        if (path == "_/release")
        {
            release = Obj();
            releaseFiles = release["files"]?.AsObject().ToDictionary(x => x.Key, x => Convert.FromBase64String((string)x.Value)) ?? new();
            return (200, success);
        }
        if (path == "_/push")
        {
            var id = req.QueryString["deviceId"];
            if (!subscribers.TryGetValue(id ?? "", out var ws)) return (404, new JsonObject { ["status"] = "NotFound" });
            var messageId = "m" + Interlocked.Increment(ref nextId);
            var data = new JsonObject { ["messageId"] = messageId, ["body"] = body }.ToJsonString();
            Send(ws, new JsonObject { ["type"] = "message", ["data"] = data });
            return (200, new JsonObject { ["status"] = "Success", ["messageId"] = messageId });
        }
        if (path == "_/remotesupport")
            return (200, AskRemoteSupport(req.QueryString["name"], body));

        if ((path + "/").StartsWith("config.vendor.example/1/q/"))
        {
            var prefixes = (path + "/").Substring("config.vendor.example/1/q/".Length).TrimEnd('/').Split(',', StringSplitOptions.RemoveEmptyEntries);
            bitRequests.Add(Obj());
            var r = new JsonObject();
            foreach (var b in bits)
                if (prefixes.Any(p => b.Key.StartsWith(p))) r[b.Key] = b.Value?.DeepClone();
            return (200, r);
        }
        if (path == "discovery.vendor.example/1/register")
        {
            foreach (var d in Obj()["devices"].AsArray()) devices[(string)d["deviceId"]] = d.DeepClone();
            return (200, success);
        }
        if (path == "discovery.vendor.example/1/unregister")
        {
            foreach (var id in Obj()["deviceIds"].AsArray()) devices.Remove((string)id);
            return (200, success);
        }
        if (path == "discovery.vendor.example/1/query")
        {
            var q = Obj();
            var ids = q["serviceIds"].AsArray().Select(x => (string)x).ToHashSet();
            var domains = q["domains"].AsArray().Select(x => (string)x).ToHashSet();
            var found = devices.Select(x => x.Value).Where(d =>
                d["services"].AsArray().Any(s => ids.Contains((string)s["serviceId"])) &&
                (domains.Count == 0 || d["domains"].AsArray().Any(x => domains.Contains((string)x))));
            return (200, new JsonObject { ["status"] = "Success", ["devices"] = new JsonArray(found.Select(x => x.DeepClone()).ToArray()) });
        }
        if (path == "events.eventservice.example/1/events/push")
        {
            foreach (var e in Obj()["events"].AsArray()) events.Add(e.DeepClone());
            return (200, success);
        }
        if (path == "push-manager.example/1/connect")
            return (200, new JsonObject { ["address"] = $"ws://127.0.0.1:{port}/push-connector.example/ws", ["reconnectDelayMs"] = 1000 });
        if (path == "updates.vendor.example/1/check")
        {
            if (release == null) return (200, new JsonObject { ["status"] = "Success" });
            var v = new JsonObject { ["machine_value"] = release["machine_value"]?.DeepClone(), ["display_value"] = release["display_value"]?.DeepClone(), ["branch"] = release["branch"]?.DeepClone() };
            return (200, new JsonObject { ["status"] = "Success", ["version"] = v, ["files"] = new JsonArray(releaseFiles.Keys.Select(x => (JsonNode)x).ToArray()) });
        }
        if (path.StartsWith("updates.vendor.example/1/files/"))
            return releaseFiles.TryGetValue(path.Substring("updates.vendor.example/1/files/".Length), out var f) ? (200, f) : (404, "");
        if (path == "remotesupport.example/upload")
        {
            uploads.Add(new JsonObject { ["action"] = req.QueryString["action"], ["filename"] = req.QueryString["filename"], ["size"] = body.Length, ["content"] = body });
            return (200, success);
        }
    }
    return (404, new JsonObject { ["status"] = "NotFound" });
}

void Send(WebSocket ws, JsonNode msg)
{
    var b = Encoding.UTF8.GetBytes(msg.ToJsonString());
    lock (ws) ws.SendAsync(b, WebSocketMessageType.Binary, true, CancellationToken.None).Wait();
}

async Task<string> Receive(WebSocket ws)
{
    var ms = new MemoryStream();
    var buf = new byte[4096];
    WebSocketReceiveResult r;
    do
    {
        r = await ws.ReceiveAsync(buf, CancellationToken.None);
        if (r.MessageType == WebSocketMessageType.Close) return null;
        ms.Write(buf, 0, r.Count);
    } while (!r.EndOfMessage);
    return Encoding.UTF8.GetString(ms.ToArray());
}

async Task PushConnector(WebSocket ws)
{
    string device = null;
    try
    {
        string text;
        while ((text = await Receive(ws)) != null)
        {
            var m = JsonNode.Parse(text);
            lock (gate)
            {
                if ((string)m["type"] == "subscribe") subscribers[device = (string)m["data"]["deviceId"]] = ws;
                else if ((string)m["type"] == "ackMessage") acks.Add((string)m["data"]["messageId"]);
            }
        }
    }
    catch (WebSocketException) { }
    lock (gate) if (device != null && subscribers.GetValueOrDefault(device) == ws) subscribers.Remove(device);
}

// Moo over WebSocket, one message a frame: "MOO/1 VERB NAME", headers, a blank line, the body.
async Task RemoteSupportSession(WebSocket ws)
{
    lock (gate) remoteSupport = ws;
    try
    {
        string text;
        while ((text = await Receive(ws)) != null)
        {
            var head = text.Split("\n\n", 2);
            var lines = head[0].Split('\n');
            var id = lines.Skip(1).Select(l => l.Split(": ", 2)).FirstOrDefault(h => h[0] == "Request-Id")?[1];
            var answer = lines[0].Split(' ')[2] + "\n" + (head.Length > 1 ? head[1] : "");
            lock (gate)
                if (id != null && remoteAnswers.Remove(id, out var tcs)) tcs.TrySetResult(answer);
        }
    }
    catch (WebSocketException) { }
    lock (gate) if (remoteSupport == ws) remoteSupport = null;
}

// The answer is the response's name, a newline, then its content.
Task<(int, object)> AskRemoteSupport(string name, string content)
{
    if (remoteSupport == null) return Task.FromResult<(int, object)>((404, new JsonObject { ["status"] = "NotFound" }));
    var id = "r" + Interlocked.Increment(ref nextId);
    var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
    remoteAnswers[id] = tcs;
    var body = Encoding.UTF8.GetByteCount(content);
    var msg = $"MOO/1 REQUEST {name}\nRequest-Id: {id}\n" + (body > 0 ? $"Content-Type: application/json\nContent-Length: {body}\n" : "") + "\n" + content;
    var ws = remoteSupport;
    var bytes = Encoding.UTF8.GetBytes(msg);
    lock (ws) ws.SendAsync(bytes, WebSocketMessageType.Binary, true, CancellationToken.None).Wait();
    return Task.Run(async () => await Task.WhenAny(tcs.Task, Task.Delay(10000)) == tcs.Task
        ? ((int, object))(200, tcs.Task.Result)
        : ((int, object))(504, ""));
}
