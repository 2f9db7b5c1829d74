/*
 * Bridges browser WebSocket clients and the X-Plane interface in both directions. Map installs the
 * WebSocket middleware and Acceptor. Acceptor turns away foreign origins, accepts the socket and
 * builds one SocketHandler per connection. The constructor starts a dedicated thread running
 * ProcessThread, which pushes new or changed dataref values about every 100 ms. Meanwhile the
 * request's own task runs EchoLoop, which reads JSON commands and forwards them to
 * XPlaneConnector. Both sides find the user's Aviator_Session through a key kept in the HTTP
 * session, reaching that session under _lock, and both loops stop once the socket is no longer
 * Open.
 */
using Aviator;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Aviator
{
    public class SocketHandler
    {
        /// <summary>
        /// Checked by the send loop before each pass; volatile so a write from another thread is
        /// seen without locking.
        /// </summary>
        private volatile bool _shouldStop;
        /// <summary>
        /// Serializes reads and writes of contexto.Session between the send thread and the receive
        /// loop.
        /// </summary>
        private object _lock = new object();

        public Thread mainThread;

        /// <summary>
        /// Used both as the middleware's ReceiveBufferSize and as the size of EchoLoop's receive
        /// buffer, so one change keeps them equal.
        /// </summary>
        public const int BufferSize = 4096;// def: 4096
        private WebSocket socket;

        /// <summary>
        /// Kept so the send thread can reach the request's session after the constructor returns.
        /// </summary>
        private HttpContext contexto;

        /// <summary>constructor</summary>
        private SocketHandler(WebSocket socket, HttpContext hc)
        {
            // A failure here is logged and swallowed, so Acceptor still enters EchoLoop even if
            // the send thread never started.
            try
            {
                this.socket = socket;

                contexto = hc;

                string keyAviator_Session = hc.Session.GetString("Aviator_Session");

                // Sending runs on its own thread so the blocking SendAsync waits never hold up
                // EchoLoop's receives on the request task.
                mainThread = new Thread(ProcessThread);
                mainThread.Start();
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "SocketHandler Creator", "ERROR");
            }
        }

        public void ProcessThread()
        {
            Aviator_Session AviatorUserSession = null;

            try
            {
                // The receive loop reads the same request's session on its own thread.
                lock (_lock)
                {
                    // The session key ties this connection to the per-user cache of last-sent
                    // values.
                    string keyAviator_Session = contexto.Session.GetString("Aviator_Session");

                    AviatorUserSession = Aviator_Sessions.GetSession(keyAviator_Session);
                    if (AviatorUserSession == null)
                    {
                        AviatorUserSession = new Aviator_Session();
                        // The key is written back only when AddSession reports success; otherwise
                        // the new session still serves this connection but its key is not stored.
                        if (Aviator_Sessions.AddSession(AviatorUserSession))
                            contexto.Session.SetString("Aviator_Session", AviatorUserSession.key);
                    }
                }
                // Runs for both a found and a newly created session, before the first pass.
                AviatorUserSession.ClearSession();
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "SocketHandler GetSession", "ERROR");
            }

            // If the session could not be obtained, AviatorUserSession stays null, the loop never
            // runs and the thread ends with nothing sent.
            while (!_shouldStop && (AviatorUserSession != null && socket.State == WebSocketState.Open))
            {
                try
                {
                    DateTime tempoInicio = DateTime.Now;

                    // One pass compares every known dataref with the value last sent to this user,
                    // which is kept in userData by DataRef name.
                    foreach (XPlaneConnector.DataRefElement element in XPlaneConnector.XPInterface.data.Values)
                    {
                        bool enviar = false;

                        // First sighting of a dataref: its current value is cached and it is
                        // always sent.
                        if (!AviatorUserSession.userData.ContainsKey(element.DataRef))
                        {
                            if (element.ArraySize == 1)
                            {
                                try
                                {
                                    if (!AviatorUserSession.userData.ContainsKey(element.DataRef))
                                        AviatorUserSession.userData[element.DataRef] = element.Value;
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                try
                                {
                                    if (!AviatorUserSession.userData.ContainsKey(element.DataRef))
                                        AviatorUserSession.userData[element.DataRef] = element.Value;
                                }
                                catch
                                {

                                }
                            }

                            enviar = true;
                        }
                        else
                        {
                            try
                            {
                                // Scalars are compared as floats, arrays by their string form, and
                                // the cache takes the matching form on a change. If the stored
                                // object is not a boxed float, the cast throws, the empty catch
                                // swallows it and enviar stays false.
                                if (element.ArraySize == 1)
                                {
                                    enviar = (float)AviatorUserSession.userData[element.DataRef] != element.Value;
                                    if (enviar)
                                        AviatorUserSession.userData[element.DataRef] = element.Value;
                                }
                                else
                                {
                                    enviar = Convert.ToString(AviatorUserSession.userData[element.DataRef]) != element.AsString();
                                    if (enviar)
                                        AviatorUserSession.userData[element.DataRef] = element.AsString();
                                }
                            }
                            catch
                            {

                            }
                        }

                        // isToRefreshSession forces every element out in this pass, changed or
                        // not.
                        if (enviar || AviatorUserSession.isToRefreshSession)
                        {
                            string json = JsonConvert.SerializeObject(element);
                            // ASCII yields one byte per character, so json.Length is also the byte
                            // count; e.g. a 57-character JSON string becomes 57 bytes.
                            ArraySegment<byte> outgoing = new ArraySegment<byte>(Encoding.ASCII.GetBytes(json), 0, json.Length);
                            // Waiting here finishes each send before the next begins, so one
                            // connection never has two sends in progress.
                            socket.SendAsync(outgoing, WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                        }

                        // Yields the time slice between elements so a large dataref set does not
                        // monopolize a core.
                        Thread.Sleep(0);
                    }

                    // The flag is cleared after one full pass, so the forced resend happens once;
                    // the log reports the key, the element count and the pass time in
                    // milliseconds.
                    if (AviatorUserSession.isToRefreshSession)
                    {
                        AviatorUserSession.isToRefreshSession = false;

                        TimeSpan diff = DateTime.Now - tempoInicio;
                        AviatorLogger.Log("SocketHandler loop " + AviatorUserSession.key + " - " + XPlaneConnector.XPInterface.data.Values.Count.ToString() + " / " + (diff.TotalMilliseconds).ToString(), "INFO");
                    }
                }
                catch (Exception e)
                {
                    // An error aborts only the rest of this pass; the loop goes on to the next
                    // one.
                    AviatorLogger.LogException(e, "SocketHandler ProcessThread", "ERROR");
                }

                // The pause between passes: a value changing continuously reaches the client at
                // most about ten times a second, less when a pass itself takes time.
                Thread.Sleep(100);
            }
        }

        private async Task EchoLoop()
        {
            string keyAviator_Session;
            // Taken under _lock because ProcessThread may be reading or setting the same session
            // key at the same moment.
            lock (_lock) keyAviator_Session = contexto.Session.GetString("Aviator_Session");
            Aviator_Session AviatorUserSession = Aviator_Sessions.GetSession(keyAviator_Session);

            var buffer = new byte[BufferSize];
            // A message larger than the buffer arrives in parts; they are joined until its end.
            var message = new List<byte>();
            var seg = new ArraySegment<byte>(buffer);
            bool ws_error = false;

            WebSocketReceiveResult incoming = null;

            while (socket.State == WebSocketState.Open)
            {
                try
                {
                    ws_error = false;

                    try
                    {
                        // A receive that throws sets ws_error, and the loop retries only while the
                        // socket still reports Open.
                        incoming = await socket.ReceiveAsync(seg, CancellationToken.None);
                    }
                    catch
                    {
                        ws_error = true;
                    }

                    if (ws_error == false && incoming != null)
                    {
                        var data_received = new byte[incoming.Count];
                        // Only the first incoming.Count bytes are valid; the rest of the buffer
                        // may hold bytes from an earlier receive.
                        Array.Copy(seg.ToArray(), 0, data_received, 0, incoming.Count);
                        message.AddRange(data_received);
                        // Parts are accumulated until EndOfMessage; e.g. a 10000-byte message
                        // arrives as 4096 + 4096 + 1808 and is handled once.
                        if (!incoming.EndOfMessage)
                            continue;

                        // Trailing NUL characters are trimmed, and an empty result is ignored.
                        string msg = Encoding.Default.GetString(message.ToArray()).TrimEnd('\0');
                        message.Clear();

                        if (msg != string.Empty)
                        {
                            AviatorLogger.Log("Command received " + msg, "INFO");

                            // Malformed JSON, or a field that is missing or of the wrong kind,
                            // makes a conversion throw; the outer catch logs it and the next
                            // message is read.
                            dynamic obj = JsonConvert.DeserializeObject(msg);

                            string type = (string)obj.type;

                            if (type != null)
                            {
                                // A type not listed below is ignored without any reply.
                                switch (type)
                                {
                                    case "xpcommand"
                                    :
                                        {
                                            string comando = (string)obj.text;
                                            XPlaneConnector.XPInterface.SendCommand(comando);
                                        }
                                        break;
                                    case "xpsetvalue"
                                    :
                                        {
                                            string dataref = (string)obj.dataref;
                                            float value = (float)obj.value;

                                            XPlaneConnector.XPInterface.SetDataRefValue(dataref, value);
                                        }
                                        break;
                                    case "SCRS":
                                        XPlaneConnector.XPInterface.syncCRS();

                                        break;
                                    case "SLIV":
                                        XPlaneConnector.XPInterface.setLivery();

                                        break;
                                    case "ACFN":
                                        {
                                            int acf_id = (int)obj.acf_id;

                                            XPlaneConnector.XPInterface.ACFN(acf_id);

                                        }
                                        break;
                                    case "PREL":
                                        {
                                            int pos_id = (int)obj.pos_id;

                                            XPlaneConnector.XPInterface.PREL(pos_id);

                                        }
                                        break;
                                    case "PRELXY":
                                        {
                                            double pos_lat = (double)obj.pos_lat;
                                            double pos_lon = (double)obj.pos_lon;
                                            double pos_heading = (double)obj.pos_heading;
                                            double pos_altitude = (double)obj.pos_altitude;
                                            double pos_speed = (double)obj.pos_speed;

                                            // E.g. 1000 ft becomes 304.8 m and 250 kt becomes
                                            // about 128.61 m/s before the values are passed on.
                                            double p_alt_metros = pos_altitude * 0.3048;// 1 feet = 0.3048 metros
                                            double p_spd_mps = pos_speed * 0.514444;// 1 knot = 0.514444 m/s

                                            XPlaneConnector.XPInterface.PREL(pos_lat, pos_lon, pos_heading, p_alt_metros, p_spd_mps, 6);

                                        }
                                        break;
                                    case "PRELAPT":
                                        {
                                            string airport = (string)obj.airport;

                                            XPlaneConnector.XPInterface.PREL(airport, 0, 0);
                                        }
                                        break;
                                    case "ACPR":
                                        {
                                            int acf_id = (int)obj.acf_id;
                                            int pos_id = (int)obj.pos_id;

                                            // The aircraft call runs before the position call.
                                            XPlaneConnector.XPInterface.ACFN(acf_id);
                                            XPlaneConnector.XPInterface.PREL(pos_id);
                                        }
                                        break;
                                    case "FPOS":
                                        {
                                            string pos_name = (string)obj.pos_name;
                                            string pos_descrip = (string)obj.pos_descrip;
                                            string pos_url = (string)obj.pos_url;
                                            string pos_country = (string)obj.pos_country;
                                            string pos_city = (string)obj.pos_city;
                                            string pos_airport = (string)obj.pos_airport;
                                            string pos_runway = (string)obj.pos_runway;

                                            // Covers both a missing field (null) and an empty
                                            // string.
                                            if (string.IsNullOrEmpty(pos_url))
                                                pos_url = "img\\position.png";

                                            XPlaneConnector.XPInterface.FPOS(pos_name, pos_descrip, pos_url, pos_country, pos_city, pos_airport, pos_runway);
                                        }
                                        break;
                                    case "XPSTART":
                                        {
                                            XPlaneFiles.Start_XPlane();
                                        }
                                        break;
                                    case "PLANEVIEW":
                                        {
                                            string view_name = (string)obj.view_name;

                                            XPlaneConnector.XPInterface.SetPlaneView( view_name );
                                        }
                                        break;
                                }
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    AviatorLogger.LogException(e, "SocketHandler EchoLoop", "ERROR");
                }

                Thread.Sleep(0);
            }
        }

        /// <summary>
        /// Middleware for every request; the connection lives as long as EchoLoop runs, and all
        /// exceptions are logged here.
        /// </summary>
        private static async Task Acceptor(HttpContext hc, Func<Task> next)
        {
            try
            {
                if (!hc.WebSockets.IsWebSocketRequest)
                    return;
                // Only the server's own pages may open the socket: a browser sends the page's
                // origin, which must name this host.
                string origin = hc.Request.Headers["Origin"];
                if (!string.IsNullOrEmpty(origin) && !string.Equals(origin, hc.Request.Scheme + "://" + hc.Request.Host, StringComparison.OrdinalIgnoreCase))
                {
                    hc.Response.StatusCode = StatusCodes.Status403Forbidden;
                    return;
                }

                var socket = await hc.WebSockets.AcceptWebSocketAsync();

                var keyAviator_Session = hc.Session.GetString("Aviator_Session");

                var handler = new SocketHandler(socket, hc);
                // Awaiting EchoLoop keeps the request open until the socket leaves the Open state.
                await handler.EchoLoop();
                Thread.Sleep(0);
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "SocketHandler Acceptor", "ERROR");
            }
        }

        public static void Map(IApplicationBuilder app)
        {
            try
            {
                // The client gets a keep-alive ping every 120 seconds.
                var webSocketOptions = new WebSocketOptions()
                {
                    KeepAliveInterval = TimeSpan.FromSeconds(120),
                    ReceiveBufferSize = BufferSize // def: 4 * 1024
                };
                app.UseWebSockets(webSocketOptions);
                // Registered after UseWebSockets, so hc.WebSockets can recognize and accept
                // upgrade requests.
                app.Use(Acceptor);
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "SocketHandler Map", "ERROR");
            }
        }
    }
}
