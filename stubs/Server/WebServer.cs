// Stand-in for the game's web server: Facebook/guest login, the game server address, blank asset images and Bugsnag reports, on loopback.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class WebServer
{
    private readonly JsonObject _data;
    private readonly Accounts _accounts;
    private readonly byte[] _blankPng = BlankPng();
    private HttpListener _listener;
    private Uri _baseUri;

    public WebServer(JsonObject data, Accounts accounts)
    {
        _data = data;
        _accounts = accounts;
    }

    public void Start(string baseUrl)
    {
        _baseUri = new Uri(baseUrl);
        if (!_baseUri.IsLoopback)
            Program.Print("Web server: " + baseUrl + " is not a loopback address; listening on localhost anyway");
        string prefix = "http://localhost:" + _baseUri.Port + "/";
        _listener = new HttpListener();
        _listener.Prefixes.Add(prefix);
        _listener.Start();
        Program.Print("Web server listening on " + prefix + " (base " + baseUrl + ")");
        Thread loop = new Thread(Loop) { IsBackground = true, Name = "web" };
        loop.Start();
    }

    public void Stop()
    {
        if (_listener != null && _listener.IsListening)
            _listener.Stop();
    }

    private void Loop()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(_ => Serve(context));
        }
    }

    private void Serve(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        Program.Print(request.HttpMethod + " " + request.RawUrl + " HTTP/" + request.ProtocolVersion);
        try
        {
            string path = RelativePath(request.Url.AbsolutePath);
            if (path == "login" && request.HttpMethod == "POST")
                Json(context, Login(ReadForm(request)));
            else if (path == "serverip" && request.HttpMethod == "GET")
                Json(context, new JsonObject { ["ip"] = HostSettings.GameServerHost, ["port"] = HostSettings.GameServerPort });
            else if (path != null && path.StartsWith("assets/") && path.EndsWith(".png") && request.HttpMethod == "GET")
                Asset(context, path.Substring("assets/".Length));
            else if (path == "bugsnag" && request.HttpMethod == "POST")
                Bugsnag(context, ReadBody(request));
            else
                Status(context, 404, "Not found");
        }
        catch (Exception e)
        {
            Program.Print("  error: " + e.Message);
            Status(context, 500, e.Message);
        }
    }

    // Path below the base URL's path, without the leading slash; null when outside it.
    private string RelativePath(string absolutePath)
    {
        string basePath = _baseUri.AbsolutePath;
        if (!absolutePath.StartsWith(basePath))
            return null;
        return Uri.UnescapeDataString(absolutePath.Substring(basePath.Length));
    }

    /// <summary>
    /// Facebook (fb_id, fb_token, name) or guest (guest=1) login. The Facebook token must be the signed-in
    /// user's token (the RUMMY_FB_TOKEN setting). The answer is what FacebookWrapper.OnFBLoginResponse reads.
    /// </summary>
    private JsonObject Login(NameValueCollection form)
    {
        Account account;
        if (form["guest"] == "1")
        {
            account = _accounts.IssueGuest();
        }
        else
        {
            string fbId = form["fb_id"];
            string fbToken = form["fb_token"];
            if (string.IsNullOrEmpty(fbId) || string.IsNullOrEmpty(fbToken))
                return Error("Missing Facebook id or token");
            if (fbToken != HostSettings.FacebookToken)
                return Error("Facebook token rejected for user " + fbId);
            account = _accounts.IssueFacebook(fbId, form["name"]);
        }
        Program.Print("  login uid " + account.Uid + " (" + account.Name + (account.IsGuest ? ", guest" : "") + ")");

        JsonArray payments = new JsonArray();
        foreach (JsonNode item in _data["payments"].AsArray())
        {
            JsonObject payment = (JsonObject)item.DeepClone();
            string image = payment["img_url"]?.GetValue<string>();
            if (!string.IsNullOrEmpty(image) && !image.Contains("://"))
                payment["img_url"] = new Uri(_baseUri, "assets/" + image).ToString();
            payments.Add(payment);
        }
        return new JsonObject
        {
            ["status"] = "success",
            ["user"] = new JsonArray(new JsonObject
            {
                ["uid"] = account.Uid,
                ["token"] = account.Token,
                ["name"] = account.Name,
                ["guest"] = account.IsGuest
            }),
            ["FBAppLinkInvite"] = _data["FBAppLinkInvite"]?.DeepClone(),
            ["payments"] = payments,
            ["adsData"] = _data["adsData"].DeepClone()
        };
    }

    private static JsonObject Error(string message)
    {
        Program.Print("  login error: " + message);
        return new JsonObject { ["status"] = "error", ["msg"] = message };
    }

    private void Asset(HttpListenerContext context, string name)
    {
        string fileName = name.Substring(name.LastIndexOf('/') + 1);
        if (name.StartsWith("missing") || fileName.StartsWith("missing"))
        {
            Status(context, 404, "No such asset: " + name);
            return;
        }
        // Any requested PNG gets the same blank image, whatever its name, instead of an image
        // stored under that name; only a path or file name starting with "missing" gives a 404.
        Write(context, 200, "image/png", _blankPng);
    }

    /// <summary>
    /// Reports are only printed, one line per exception's errorClass and message, and answered with
    /// a fixed ok; Bugsnag's own service stores each event, while this stub keeps nothing.
    /// </summary>
    private static void Bugsnag(HttpListenerContext context, string body)
    {
        List<string> lines = new List<string>();
        try
        {
            JsonNode report = JsonNode.Parse(body);
            foreach (JsonNode evt in report?["events"]?.AsArray() ?? new JsonArray())
                foreach (JsonNode exception in evt?["exceptions"]?.AsArray() ?? new JsonArray())
                    lines.Add(exception?["errorClass"] + ": " + exception?["message"]);
        }
        catch (JsonException)
        {
            // Not JSON: printed whole below.
        }
        if (lines.Count == 0)
            lines.Add(body);
        foreach (string line in lines)
            Program.Print("  BUGSNAG " + line);
        Json(context, new JsonObject { ["status"] = "ok" });
    }

    private static NameValueCollection ReadForm(HttpListenerRequest request)
    {
        return HttpUtility.ParseQueryString(ReadBody(request));
    }

    private static string ReadBody(HttpListenerRequest request)
    {
        using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
            return reader.ReadToEnd();
    }

    private static void Json(HttpListenerContext context, JsonObject answer)
    {
        Write(context, 200, "application/json", Encoding.UTF8.GetBytes(answer.ToJsonString()));
    }

    private static void Status(HttpListenerContext context, int status, string text)
    {
        Program.Print("  " + status + " " + text);
        Write(context, status, "text/plain", Encoding.UTF8.GetBytes(text));
    }

    private static void Write(HttpListenerContext context, int status, string contentType, byte[] body)
    {
        try
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
        catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
        {
            Program.Print("  answer failed: " + e.Message);
        }
    }

    // A 1x1 opaque white PNG: signature, IHDR (RGBA, 8 bits), one zlib-compressed scanline, IEND.
    private static byte[] BlankPng()
    {
        using (MemoryStream png = new MemoryStream())
        {
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0 });
            using (MemoryStream pixels = new MemoryStream())
            {
                using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                    zlib.Write(new byte[] { 0, 255, 255, 255, 255 });
                Chunk(png, "IDAT", pixels.ToArray());
            }
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
    }

    private static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] typeBytes = Encoding.ASCII.GetBytes(type);
        WriteBigEndian(png, (uint)data.Length);
        png.Write(typeBytes);
        png.Write(data);
        uint crc = 0xFFFFFFFF;
        foreach (byte b in typeBytes) crc = Crc(crc, b);
        foreach (byte b in data) crc = Crc(crc, b);
        WriteBigEndian(png, crc ^ 0xFFFFFFFF);
    }

    private static uint Crc(uint crc, byte b)
    {
        crc ^= b;
        for (int k = 0; k < 8; k++)
            crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        return crc;
    }

    private static void WriteBigEndian(Stream stream, uint value)
    {
        stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
    }
}
