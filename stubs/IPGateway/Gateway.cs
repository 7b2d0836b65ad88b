// Stand-in for the IP gateway in front of the IO units: one user and password, one unit per MAC,
// each with three outputs and the inputs 1-4, tamper and temperature, served over HTTP on 127.0.0.1.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace IPGateway
{
    public class Gateway
    {
        private static readonly string[] _inputs = { "1", "2", "3", "4", "tamper", "temperature" };

        private class Unit
        {
            public bool Paired;
            public bool[] Outputs = new bool[3];
            public List<BlockingCollection<Dictionary<string, object>>> Pullpoints = new List<BlockingCollection<Dictionary<string, object>>>();
        }

        private readonly string _user;
        private readonly string _password;
        private readonly Dictionary<string, Unit> _units;
        private readonly ConcurrentDictionary<string, BlockingCollection<Dictionary<string, object>>> _pullpoints = new ConcurrentDictionary<string, BlockingCollection<Dictionary<string, object>>>();
        private readonly HttpListener _listener = new HttpListener();

        public Gateway(int port, string user, string password, IEnumerable<string> macs)
        {
            _user = user;
            _password = password;
            _units = macs.ToDictionary(mac => mac, mac => new Unit());
            Address = "http://127.0.0.1:" + port + "/";
        }

        public string Address { get; private set; }

        /// <summary>
        /// Each request is served on a thread of its own, so a pullpoint read that waits holds up no other.
        /// </summary>
        public void Start()
        {
            _listener.Prefixes.Add(Address);
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var context = _listener.GetContext();
                    new Thread(() => Serve(context)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(HttpListenerContext context)
        {
            int status = 400;
            object answer = null;
            try
            {
                var body = context.Request.HasEntityBody ? JsonDocument.Parse(context.Request.InputStream).RootElement : default;
                status = Answer(context.Request.Url.AbsolutePath.Trim('/').Split('/'), context.Request.QueryString["mac"], body, out answer);
            }
            catch (Exception)
            {
                // A body that is no JSON, or lacks what the route reads, stays 400.
            }
            try
            {
                context.Response.StatusCode = status;
                if (answer != null)
                {
                    var data = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client has gone, or the listener has answered it itself (411 for a POST without a length).
            }
        }

        private int Answer(string[] path, string queryMac, JsonElement body, out object answer)
        {
            answer = null;
            Unit unit;
            if (path.Length == 1 && path[0] == "devices")
            {
                lock (_units)
                    answer = _units.Select(pair => new Dictionary<string, string>()
                    {
                        { "mac", pair.Key },
                        { "paired", Text(pair.Value.Paired) },
                        { "output1", Text(pair.Value.Outputs[0]) },
                        { "output2", Text(pair.Value.Outputs[1]) },
                        { "output3", Text(pair.Value.Outputs[2]) }
                    }).ToList();
                return 200;
            }
            if (path[0] == "pullpoints")
            {
                BlockingCollection<Dictionary<string, object>> pullpoint;
                if (path.Length == 2)
                {
                    if (!_pullpoints.TryGetValue(path[1], out pullpoint))
                        return 404;
                    Dictionary<string, object> message;
                    answer = pullpoint.TryTake(out message, 1000) ? message : new Dictionary<string, object>();
                    return 200;
                }
                if (queryMac == null || !_units.TryGetValue(queryMac, out unit))
                    return 404;
                var id = Guid.NewGuid().ToString("N");
                pullpoint = _pullpoints[id] = new BlockingCollection<Dictionary<string, object>>();
                lock (_units)
                    unit.Pullpoints.Add(pullpoint);
                answer = id;
                return 200;
            }
            if (path.Length < 3 || !_units.TryGetValue(path[1], out unit))
                return 404;
            var route = path[0] + "/" + path[2];
            var name = path.Length == 4 ? path[3] : null;
            var state = body.ValueKind == JsonValueKind.Object && body.TryGetProperty("State", out var value) && value.GetBoolean();
            if (route == "devices/input")
            {
                if (!_inputs.Contains(name))
                    return 404;
                lock (_units)
                    foreach (var pullpoint in unit.Pullpoints)
                        pullpoint.Add(new Dictionary<string, object>() { { "input", name }, { "state", state } });
                return 200;
            }
            var output = Array.IndexOf(new[] { "1", "2", "3" }, name);
            if (route != "auth/verify" && route != "devices/pair" && (route != "devices/output" || output < 0))
                return 404;
            if (body.GetProperty("Login").GetString() != _user || body.GetProperty("Password").GetString() != _password)
                return 401;
            lock (_units)
            {
                if (route == "devices/pair")
                    unit.Paired = true;
                else if (route == "devices/output")
                    unit.Outputs[output] = state;
            }
            return 200;
        }

        private static string Text(bool value)
        {
            return value ? "true" : "false";
        }
    }
}
