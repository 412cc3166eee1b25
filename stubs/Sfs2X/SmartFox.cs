// Stand-in for SmartFoxServer 2X client's Sfs2X.SmartFox: one TCP connection speaking newline-delimited JSON; a reader thread queues events that ProcessEvents dispatches on the caller's thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
    /// <summary>
    /// The real SmartFox speaks the binary SFS2X protocol and tracks zones, rooms and users. This
    /// stub keeps one socket, exchanges JSON lines and raises only the connection, connection-lost,
    /// login, login-error and extension-response events.
    /// </summary>
    public class SmartFox
    {
        private readonly object _lock = new object();
        private readonly Queue<BaseEvent> _events = new Queue<BaseEvent>();
        private readonly Dictionary<string, EventListenerDelegate> _listeners = new Dictionary<string, EventListenerDelegate>();
        private TcpClient _tcp;
        private StreamWriter _writer;
        private bool _connected;

        public bool IsConnected
        {
            get { lock (_lock) { return _connected; } }
        }

        /// <summary>Connects in the background; the outcome arrives as SFSEvent.CONNECTION ("success") from ProcessEvents.</summary>
        public void Connect(string host, int port)
        {
            TcpClient tcp;
            lock (_lock)
            {
                if (_tcp != null)
                {
                    Log("Connect ignored: already connected or connecting");
                    return;
                }
                tcp = new TcpClient();
                _tcp = tcp;
            }
            Thread reader = new Thread(() => Run(tcp, host, port));
            reader.IsBackground = true;
            reader.Name = "SmartFox reader";
            reader.Start();
        }

        /// <summary>Closes the connection and queues SFSEvent.CONNECTION_LOST with reason "manual".</summary>
        public void Disconnect()
        {
            TcpClient tcp;
            bool wasConnected;
            lock (_lock)
            {
                tcp = _tcp;
                wasConnected = _connected;
                _tcp = null;
                _writer = null;
                _connected = false;
            }
            if (tcp == null)
                return;
            tcp.Close();
            if (wasConnected)
                Enqueue(SFSEvent.CONNECTION_LOST, "reason", "manual");
        }

        /// <summary>Writes the request as one JSON line; without a connection it is dropped with a log line.</summary>
        public void Send(IRequest request)
        {
            BaseRequest baseRequest = request as BaseRequest;
            if (baseRequest == null)
                throw new ArgumentException("Unsupported request: " + request);
            string line = baseRequest.ToMessage().ToJson();
            lock (_lock)
            {
                if (!_connected || _writer == null)
                {
                    Log("Send while not connected, dropped: " + line);
                    return;
                }
                try
                {
                    _writer.WriteLine(line);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    // The reader thread sees the broken connection and queues CONNECTION_LOST.
                    Log("Send failed: " + e.Message);
                }
            }
        }

        /// <summary>Dispatches the queued events, in arrival order, to the listeners of their type.</summary>
        public void ProcessEvents()
        {
            while (true)
            {
                BaseEvent evt;
                EventListenerDelegate listener;
                lock (_lock)
                {
                    if (_events.Count == 0)
                        return;
                    evt = _events.Dequeue();
                    _listeners.TryGetValue(evt.Type, out listener);
                }
                if (listener != null)
                    listener(evt);
            }
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (_lock)
            {
                EventListenerDelegate current;
                _listeners.TryGetValue(eventType, out current);
                _listeners[eventType] = current + listener;
            }
        }

        public void RemoveAllEventListeners()
        {
            lock (_lock)
            {
                _listeners.Clear();
            }
        }

        private void Run(TcpClient tcp, string host, int port)
        {
            StreamReader reader;
            try
            {
                tcp.Connect(host, port);
                NetworkStream stream = tcp.GetStream();
                reader = new StreamReader(stream, new UTF8Encoding(false));
                lock (_lock)
                {
                    if (_tcp != tcp)
                    {
                        // Disconnect() was called while connecting.
                        tcp.Close();
                        return;
                    }
                    _writer = new StreamWriter(stream, new UTF8Encoding(false));
                    _writer.NewLine = "\n";
                    _writer.AutoFlush = true;
                    _connected = true;
                }
            }
            catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                bool current;
                lock (_lock)
                {
                    current = _tcp == tcp;
                    if (current)
                        _tcp = null;
                }
                tcp.Close();
                if (current)
                    Enqueue(SFSEvent.CONNECTION, "success", false, "errorMessage", e.Message);
                return;
            }

            Enqueue(SFSEvent.CONNECTION, "success", true);
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                        HandleMessage(line);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // Closed under us: by Disconnect() or by the network.
            }

            bool lost;
            lock (_lock)
            {
                lost = _tcp == tcp;
                if (lost)
                {
                    _tcp = null;
                    _writer = null;
                    _connected = false;
                }
            }
            tcp.Close();
            if (lost)
                Enqueue(SFSEvent.CONNECTION_LOST, "reason", "unknown");
        }

        private void HandleMessage(string line)
        {
            SFSObject message;
            try
            {
                message = SFSObject.NewFromJsonData(line);
            }
            catch (System.Text.Json.JsonException e)
            {
                Log("Bad message from server (" + e.Message + "): " + line);
                return;
            }
            ISFSObject data = message.GetSFSObject("params") ?? new SFSObject();
            switch (message.GetUtfString("cmd"))
            {
                // The real LOGIN event also carries a "user" entry holding the logged-in User;
                // this stub sets only "success", "params" and "data".
                case "login":
                    if (message.GetBool("success"))
                        Enqueue(SFSEvent.LOGIN, "success", true, "params", data, "data", data);
                    else
                        Enqueue(SFSEvent.LOGIN_ERROR, "success", false, "errorMessage", message.GetUtfString("error") ?? "Login refused");
                    break;
                case "ext":
                    Enqueue(SFSEvent.EXTENSION_RESPONSE, "cmd", message.GetUtfString("name"), "params", data);
                    break;
                default:
                    Log("Unknown message from server: " + line);
                    break;
            }
        }

        private void Enqueue(string type, params object[] keysAndValues)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
                args[(string)keysAndValues[i]] = keysAndValues[i + 1];
            lock (_lock)
            {
                _events.Enqueue(new SFSEvent(type, args));
            }
        }

        private static void Log(string text)
        {
            Console.WriteLine("SmartFox: " + text);
        }
    }
}
