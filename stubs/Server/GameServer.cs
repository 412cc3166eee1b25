// Stand-in for the game's SmartFoxServer 2X extension: newline-delimited JSON over TCP on loopback; login, session start and daily bonus; prints every request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer
{
    private readonly JsonObject _data;
    private readonly Accounts _accounts;
    private TcpListener _listener;

    public GameServer(JsonObject data, Accounts accounts)
    {
        _data = data;
        _accounts = accounts;
    }

    public void Start(int port)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Program.Print("Game server listening on " + _listener.LocalEndpoint);
        Thread acceptor = new Thread(AcceptLoop) { IsBackground = true, Name = "game accept" };
        acceptor.Start();
    }

    public void Stop()
    {
        _listener?.Stop();
    }

    private void AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = _listener.AcceptTcpClient();
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            Thread reader = new Thread(() => new Connection(this, client).Run()) { IsBackground = true, Name = "game client" };
            reader.Start();
        }
    }

    private class Connection
    {
        private readonly GameServer _server;
        private readonly TcpClient _client;
        private readonly string _endpoint;
        private StreamWriter _writer;
        private Account _account;
        private long _money;
        private DateTime _nextBonusAt;

        public Connection(GameServer server, TcpClient client)
        {
            _server = server;
            _client = client;
            _endpoint = client.Client.RemoteEndPoint?.ToString();
        }

        public void Run()
        {
            Program.Print("CONNECT " + _endpoint);
            try
            {
                NetworkStream stream = _client.GetStream();
                StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                _writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                string line;
                // Each request is read as one line of JSON text, whereas the SmartFoxServer 2X
                // client and server exchange binary-encoded SFSObject packets, so only a client
                // that writes this line format can talk to this loop.
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                        Handle(line);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // The client went away.
            }
            _client.Close();
            Program.Print("DISCONNECT " + _endpoint);
        }

        private void Handle(string line)
        {
            JsonObject message;
            try
            {
                message = JsonNode.Parse(line) as JsonObject;
            }
            catch (System.Text.Json.JsonException)
            {
                message = null;
            }
            if (message == null)
            {
                Program.Print("BAD " + line);
                return;
            }
            JsonObject parameters = message["params"] as JsonObject ?? new JsonObject();
            string cmd = Text(message["cmd"]);
            // Only login and ext commands are acted on here; any other command, such as a room
            // join that SmartFoxServer 2X itself would handle, is printed and gets no answer.
            switch (cmd)
            {
                case "login":
                    Program.Print("REQ login " + new JsonObject
                    {
                        ["zone"] = Text(message["zone"]),
                        ["user"] = Text(message["user"]),
                        ["params"] = parameters.DeepClone()
                    }.ToJsonString());
                    Login(Text(message["user"]), Text(message["password"]));
                    break;
                case "ext":
                    string name = Text(message["name"]);
                    Program.Print("REQ " + name + " " + parameters.ToJsonString());
                    if (_account == null)
                        Program.Print("  (ignored: not logged in)");
                    else
                        Extension(name);
                    break;
                default:
                    Program.Print("REQ " + cmd + " " + line);
                    break;
            }
        }

        private void Login(string user, string password)
        {
            string error;
            Account account = _server._accounts.Check(user, password, out error);
            if (account == null)
            {
                Program.Print("  login refused: " + error);
                Send(new JsonObject { ["cmd"] = "login", ["success"] = false, ["error"] = error });
                return;
            }
            _account = account;
            // QLoginResponseS keys.
            Send(new JsonObject
            {
                ["cmd"] = "login",
                ["success"] = true,
                ["params"] = new JsonObject { ["success"] = true, ["uid"] = account.Uid }
            });

            // CMessageSessionStart keys: the data file's session with this player's id and name.
            JsonObject session = (JsonObject)_server._data["session"].DeepClone();
            JsonObject profile = (JsonObject)session["profile_public"];
            profile["uid"] = account.Uid;
            profile["username"] = account.Name;
            _money = (long)profile["money"];
            if (account.IsGuest)
                session["flag_daily_bonus"] = false;
            Ext("MSG_SESSION", session);

            // A session with the bonus ready starts with a timer that has already run out.
            long timer = (bool)session["flag_daily_bonus"] ? 0 : (long)_server._data["daily_timer"];
            _nextBonusAt = DateTime.UtcNow.AddSeconds(timer);
            Ext("MSG_DAILY_TIMER", new JsonObject { ["timer"] = timer });
            Program.Print("  logged in uid " + account.Uid + " (" + account.Name + (account.IsGuest ? ", guest" : "") + ")");
        }

        private void Extension(string name)
        {
            switch (name)
            {
                case "REQ_DAILY_BONUS":
                    DailyBonus();
                    break;
            }
        }

        // Guests get no daily bonus. A claim is granted once the timer has run out; after it the next one waits
        // next_daily_timer seconds.
        private void DailyBonus()
        {
            if (_account.IsGuest)
            {
                Program.Print("  daily bonus refused: guest");
                return;
            }
            if (DateTime.UtcNow < _nextBonusAt)
            {
                int left = (int)Math.Ceiling((_nextBonusAt - DateTime.UtcNow).TotalSeconds);
                Program.Print("  daily bonus refused: next in " + left + " s");
                Ext("MSG_DAILY_TIMER", new JsonObject { ["timer"] = left });
                return;
            }
            long bonus = (long)_server._data["session"]["daily_bonus_value"];
            _money += bonus;
            Ext("MSG_MONEY_BONUS", new JsonObject { ["money_bonus"] = bonus, ["money_total"] = _money });
            long next = (long)_server._data["next_daily_timer"];
            _nextBonusAt = DateTime.UtcNow.AddSeconds(next);
            Ext("MSG_DAILY_TIMER", new JsonObject { ["timer"] = next });
        }

        private void Ext(string name, JsonObject parameters)
        {
            Send(new JsonObject { ["cmd"] = "ext", ["name"] = name, ["params"] = parameters });
        }

        private void Send(JsonObject message)
        {
            string line = message.ToJsonString();
            lock (this)
            {
                try
                {
                    _writer.WriteLine(line);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    Program.Print("  send failed: " + e.Message);
                    return;
                }
            }
            Program.Print("  -> " + (message["name"] != null ? Text(message["name"]) : Text(message["cmd"])));
        }

        private static string Text(JsonNode node)
        {
            if (node == null)
                return null;
            JsonValue value = node as JsonValue;
            string text;
            if (value != null && value.TryGetValue(out text))
                return text;
            return node.ToJsonString();
        }
    }
}
