using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace XPlaneConnector
{
    /// <summary>
    /// Link to X-Plane over its UDP data port: dataref subscriptions (RREF), dataref writes
    /// (DREF), commands (CMND), aircraft load (ACFN) and reposition (PREL). Every packet starts
    /// with a four-letter label and one zero byte; numbers are little-endian.
    /// </summary>
    public class XPlaneConnector
    {
        private class Subscription
        {
            public DataRefElement Element;
            public int Frequency;
            public int FirstIndex;
            public Action<DataRefElement> OnChange;
            public bool OnlyChanges;
            public bool Received;
            // A string dataref is subscribed one character per index; null for a single value.
            public char[] Chars;
        }

        private static XPCLogger logger;
        private readonly IPEndPoint xplane;
        private readonly object _lock = new object();
        private readonly Dictionary<string, Subscription> subscriptions = new Dictionary<string, Subscription>();
        private readonly Dictionary<int, Subscription> byIndex = new Dictionary<int, Subscription>();
        private int nextIndex = 0;
        private UdpClient client;
        private CancellationTokenSource cts;
        private Task receiveTask;

        public XPlaneConnector(string ip, int port)
        {
            xplane = new IPEndPoint(IPAddress.Parse(ip), port);
            try
            {
                if (logger == null) logger = new XPCLogger();
            }
            catch (Exception ex)
            {
                Console.WriteLine("XPCLogger not available: " + ex.Message);
            }
        }

        public void Start(bool forceLinux = false)
        {
            lock (_lock)
            {
                // Any free local port: X-Plane answers to the address the requests come from.
                client = new UdpClient(0);
                // On Windows an ICMP "port unreachable" (X-Plane not running yet) otherwise fails
                // the next receive; this switch exists only there, so Linux mode skips it.
                if (!forceLinux && OperatingSystem.IsWindows())
                    client.Client.IOControl(unchecked((int)0x9800000C), new byte[4], null);
                cts = new CancellationTokenSource();
                receiveTask = ReceiveLoop(client, cts.Token);
            }
            Log("Started: X-Plane at " + xplane + ", local port " + ((IPEndPoint)client.Client.LocalEndPoint).Port + (forceLinux ? " (Linux mode)" : ""));
            // Subscriptions made before Start are sent now.
            foreach (Subscription sub in Snapshot())
                SendRequests(sub, sub.Frequency);
        }

        public void Stop(int timeout = 5000)
        {
            UdpClient udp = client;
            if (udp == null) return;
            // X-Plane keeps sending until each index is asked again at frequency 0.
            List<Subscription> all = Snapshot();
            foreach (Subscription sub in all)
                SendRequests(sub, 0);
            Log("RREF " + all.Count + " subscriptions stopped");
            cts.Cancel();
            try
            {
                receiveTask.Wait(timeout);
            }
            catch (Exception)
            {
            }
            lock (_lock)
            {
                client = null;
            }
            udp.Close();
            cts.Dispose();
            Log("Stopped");
        }

        /// <summary>
        /// Asks X-Plane for the dataref frequency times a second; onChange gets the same element on
        /// every answer, or only when the value differs if onlyChanges is set.
        /// </summary>
        public void Subscribe(string dataref, int frequency, Action<DataRefElement> onChange, bool onlyChanges = false)
        {
            Subscription sub = AddSubscription(dataref, 1, false, frequency, onChange, onlyChanges);
            Log("RREF " + dataref + " freq " + frequency + " index " + sub.FirstIndex);
            SendRequests(sub, frequency);
        }

        /// <summary>
        /// Subscribes the characters name[0] to name[size-1]; the element's Data holds the text up
        /// to the first zero.
        /// </summary>
        public void SubscribeAsString(string dataref, int size, int frequency, Action<DataRefElement> onChange)
        {
            Subscription sub = AddSubscription(dataref, size, true, frequency, onChange, false);
            Log("RREF " + dataref + " freq " + frequency + " index " + sub.FirstIndex);
            SendRequests(sub, frequency);
        }

        public void Unsubscribe(string dataref)
        {
            Subscription sub;
            lock (_lock)
            {
                if (!subscriptions.TryGetValue(dataref, out sub)) return;
                subscriptions.Remove(dataref);
                for (int i = 0; i < sub.Element.ArraySize; i++)
                    byIndex.Remove(sub.FirstIndex + i);
            }
            Log("RREF " + dataref + " stopped");
            SendRequests(sub, 0);
        }

        public void SendCommand(string command)
        {
            Log("CMND " + command);
            Send(Packet("CMND", w => w.Write(Encoding.UTF8.GetBytes(command))));
        }

        public void SetDataRefValue(string dataref, float value)
        {
            Log("DREF " + dataref + " = " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Send(Packet("DREF", w =>
            {
                w.Write(value);
                w.Write(Text(dataref, 500));
            }));
        }

        /// <summary>
        /// Loads the user aircraft (index 0) from a path relative to the X-Plane folder.
        /// </summary>
        public void ACFN(string acfPath, int livery)
        {
            Log("ACFN " + acfPath + " livery " + livery);
            Send(Packet("ACFN", w =>
            {
                w.Write(0);
                w.Write(Text(acfPath, 150));
                w.Write((short)0);
                w.Write(livery);
            }));
        }

        /// <summary>
        /// Places the user aircraft (index 0): type_start 6 uses lat/lon/elevation (m), heading and
        /// speed (m/s); 11 and the like use the airport id and runway index and direction.
        /// </summary>
        public void PREL(double lat, double lon, double psi, double ele, double spd, int typeStart, string aptId, int rwyIdx, int rwyDir)
        {
            Log(string.Format(System.Globalization.CultureInfo.InvariantCulture, "PREL type {0} apt '{1}' rwy {2}/{3} lat {4} lon {5} ele {6} psi {7} spd {8}", typeStart, aptId, rwyIdx, rwyDir, lat, lon, ele, psi, spd));
            Send(Packet("PREL", w =>
            {
                w.Write(typeStart);
                w.Write(0);
                w.Write(Text(aptId, 8));
                w.Write(rwyIdx);
                w.Write(rwyDir);
                w.Write(lat);
                w.Write(lon);
                w.Write(ele);
                w.Write(psi);
                w.Write(spd);
            }));
        }

        private Subscription AddSubscription(string dataref, int size, bool asString, int frequency, Action<DataRefElement> onChange, bool onlyChanges)
        {
            lock (_lock)
            {
                // A second subscription of the same dataref keeps its element and indexes.
                if (!subscriptions.TryGetValue(dataref, out Subscription sub))
                {
                    sub = new Subscription();
                    sub.Element = new DataRefElement { DataRef = dataref, ArraySize = size };
                    sub.FirstIndex = nextIndex;
                    sub.Chars = asString ? new char[size] : null;
                    nextIndex += size;
                    for (int i = 0; i < size; i++)
                        byIndex[sub.FirstIndex + i] = sub;
                    subscriptions[dataref] = sub;
                }
                sub.Frequency = frequency;
                sub.OnChange = onChange;
                sub.OnlyChanges = onlyChanges;
                return sub;
            }
        }

        private List<Subscription> Snapshot()
        {
            lock (_lock)
            {
                return subscriptions.Values.ToList();
            }
        }

        // RREF request: frequency (times a second, 0 stops), index, dataref in 400 bytes.
        private void SendRequests(Subscription sub, int frequency)
        {
            if (client == null) return;
            for (int i = 0; i < sub.Element.ArraySize; i++)
            {
                string name = sub.Chars == null ? sub.Element.DataRef : sub.Element.DataRef + "[" + i + "]";
                int index = sub.FirstIndex + i;
                Send(Packet("RREF", w =>
                {
                    w.Write(frequency);
                    w.Write(index);
                    w.Write(Text(name, 400));
                }));
            }
        }

        private async Task ReceiveLoop(UdpClient udp, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    UdpReceiveResult answer = await udp.ReceiveAsync(token);
                    Received(answer.Buffer);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                catch (SocketException)
                {
                    // Nothing listens on X-Plane's port yet; keep waiting.
                }
                catch (Exception ex)
                {
                    logger?.LogException(ex, "XPlaneConnector ReceiveLoop");
                }
            }
        }

        // RREF answer: "RREF" + one byte, then (int index, float value) pairs.
        private void Received(byte[] packet)
        {
            if (packet.Length < 5 || Encoding.ASCII.GetString(packet, 0, 4) != "RREF") return;
            List<Subscription> answered = new List<Subscription>();
            lock (_lock)
            {
                for (int pos = 5; pos + 8 <= packet.Length; pos += 8)
                {
                    int index = BinaryPrimitives.ReadInt32LittleEndian(packet.AsSpan(pos));
                    float value = BinaryPrimitives.ReadSingleLittleEndian(packet.AsSpan(pos + 4));
                    if (!byIndex.TryGetValue(index, out Subscription sub)) continue;
                    if (sub.Chars != null)
                    {
                        sub.Chars[index - sub.FirstIndex] = (char)(int)value;
                    }
                    else
                    {
                        if (sub.OnlyChanges && sub.Received && sub.Element.Value == value) continue;
                        sub.Element.Value = value;
                        sub.Received = true;
                    }
                    if (!answered.Contains(sub)) answered.Add(sub);
                }
                foreach (Subscription sub in answered.Where(s => s.Chars != null))
                {
                    int end = Array.IndexOf(sub.Chars, '\0');
                    sub.Element.Data = new string(sub.Chars, 0, end < 0 ? sub.Chars.Length : end);
                }
            }
            foreach (Subscription sub in answered)
            {
                try
                {
                    sub.OnChange?.Invoke(sub.Element);
                }
                catch (Exception ex)
                {
                    logger?.LogException(ex, "XPlaneConnector " + sub.Element.DataRef);
                }
            }
        }

        private void Send(byte[] packet)
        {
            UdpClient udp = client;
            if (udp == null)
            {
                Log("Not started, packet dropped");
                return;
            }
            try
            {
                udp.Send(packet, packet.Length, xplane);
            }
            catch (Exception ex)
            {
                logger?.LogException(ex, "XPlaneConnector Send");
            }
        }

        private static byte[] Packet(string label, Action<BinaryWriter> body)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write(Encoding.ASCII.GetBytes(label));
                w.Write((byte)0);
                body(w);
                w.Flush();
                return ms.ToArray();
            }
        }

        // Zero-terminated text in a fixed-size field.
        private static byte[] Text(string text, int size)
        {
            byte[] field = new byte[size];
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            Array.Copy(bytes, field, Math.Min(bytes.Length, size - 1));
            return field;
        }

        private static void Log(string message)
        {
            logger?.Log(message);
        }
    }
}
