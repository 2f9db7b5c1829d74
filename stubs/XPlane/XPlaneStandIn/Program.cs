// Stands in for X-Plane's UDP data interface (the port X-Plane listens on, 49000 by default).
// It answers RREF subscriptions with the values it holds, keeps DREF writes as new values, and
// records CMND, ACFN and PREL packets (one log line each, decoded). Values start from a settings
// file ("dataref value" lines) and change only by DREF.
//
// Usage: XPlaneStandIn [--port 49000] [--datarefs <file>] [--log <file>]
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace XPlaneStandIn
{
    public static class Program
    {
        private class Subscription
        {
            public string DataRef;
            public int Frequency;
            public DateTime Due;
        }

        // At most this many (index, value) pairs go into one RREF answer.
        private const int MaxPairs = 100;

        private static readonly object gate = new object();
        // Numeric values by name ("name" or "name[i]").
        private static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        // Text (byte array) datarefs by name; "name[i]" answers the code of the i-th character.
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        // Subscriptions by the subscriber's address and its index.
        private static readonly Dictionary<(IPEndPoint, int), Subscription> subscriptions = new Dictionary<(IPEndPoint, int), Subscription>();
        private static StreamWriter logFile;
        // Log lines are written by their own thread, so a burst of requests is read in time.
        private static readonly BlockingCollection<string> logLines = new BlockingCollection<string>();

        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            int port = 49000;
            string settings = Path.Combine(AppContext.BaseDirectory, "datarefs.txt");
            string logPath = null;
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--port" && value != null) port = int.Parse(value);
                else if (args[i] == "--datarefs" && value != null) settings = value;
                else if (args[i] == "--log" && value != null) logPath = value;
                else
                {
                    Console.Error.WriteLine("Usage: XPlaneStandIn [--port 49000] [--datarefs <file>] [--log <file>]");
                    return 2;
                }
            }
            if (logPath != null) logFile = new StreamWriter(logPath, true) { AutoFlush = true };
            Task.Factory.StartNew(WriteLog, TaskCreationOptions.LongRunning);
            LoadSettings(settings);

            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            udp.Client.ReceiveBufferSize = 1 << 20;
            Log("X-Plane stand-in listening on 127.0.0.1:" + port + ", " + (values.Count + texts.Count) + " datarefs from " + Path.GetFullPath(settings));
            Task.Factory.StartNew(() => AnswerLoop(udp), TaskCreationOptions.LongRunning);
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet;
                try
                {
                    packet = udp.Receive(ref from);
                }
                catch (SocketException)
                {
                    // A subscriber went away (reported on Windows); keep serving the others.
                    continue;
                }
                try
                {
                    Handle(packet, from);
                }
                catch (Exception ex)
                {
                    Log("Bad packet from " + from + " (" + packet.Length + " bytes): " + ex.Message);
                }
            }
        }

        // "dataref value" per line; '#' starts a comment line; a quoted or non-numeric value is text.
        private static void LoadSettings(string path)
        {
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int space = line.IndexOfAny(new[] { ' ', '\t' });
                if (space < 0) continue;
                string name = line.Substring(0, space);
                string value = line.Substring(space + 1).Trim();
                if (!value.StartsWith("\"") && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
                    values[name] = number;
                else
                    texts[name] = value.Trim('"');
            }
        }

        private static void Handle(byte[] p, IPEndPoint from)
        {
            string label = Encoding.ASCII.GetString(p, 0, Math.Min(4, p.Length));
            switch (label)
            {
                case "RREF":
                    {
                        // int frequency, int index, char[400] dataref
                        int frequency = I32(p, 5);
                        int index = I32(p, 9);
                        string name = Str(p, 13, 400);
                        bool known;
                        lock (gate)
                        {
                            if (frequency > 0)
                                subscriptions[(from, index)] = new Subscription { DataRef = name, Frequency = frequency, Due = DateTime.UtcNow };
                            else
                                subscriptions.Remove((from, index));
                            known = Known(name);
                        }
                        Log("RREF from " + from + " index " + index + " freq " + frequency + " " + name + (frequency <= 0 ? " (stopped)" : known ? "" : " (not in the settings, answered 0)"));
                    }
                    break;
                case "DREF":
                    {
                        // float value, char[500] dataref
                        float value = F32(p, 5);
                        string name = Str(p, 9, 500);
                        lock (gate)
                        {
                            Set(name, value);
                        }
                        Log("DREF from " + from + " " + name + " = " + value);
                    }
                    break;
                case "CMND":
                    // the command name, to the end of the packet
                    Log("CMND from " + from + " " + Str(p, 5, p.Length - 5));
                    break;
                case "ACFN":
                    // int aircraft index, char[150] path, 2 bytes padding, int livery
                    Log("ACFN from " + from + " p " + I32(p, 5) + " path '" + Str(p, 9, 150) + "' livery " + I32(p, 161));
                    break;
                case "PREL":
                    // int type_start, int aircraft index, char[8] apt_id, int rwy_idx, int rwy_dir,
                    // double lat_deg, lon_deg, ele_mtr, psi_tru, spd_msc
                    Log("PREL from " + from + " type_start " + I32(p, 5) + " p " + I32(p, 9) + " apt_id '" + Str(p, 13, 8) + "' rwy_idx " + I32(p, 21) + " rwy_dir " + I32(p, 25)
                        + " lat " + F64(p, 29) + " lon " + F64(p, 37) + " ele_mtr " + F64(p, 45) + " psi_tru " + F64(p, 53) + " spd_msc " + F64(p, 61));
                    break;
                default:
                    Log(label + " from " + from + ": " + p.Length + " bytes, not handled by the stand-in");
                    break;
            }
        }

        // Sends every due subscription's value to its subscriber, frequency times a second.
        private static void AnswerLoop(UdpClient udp)
        {
            while (true)
            {
                DateTime now = DateTime.UtcNow;
                Dictionary<IPEndPoint, List<(int, float)>> due = new Dictionary<IPEndPoint, List<(int, float)>>();
                lock (gate)
                {
                    foreach (KeyValuePair<(IPEndPoint, int), Subscription> entry in subscriptions)
                    {
                        if (entry.Value.Due > now) continue;
                        entry.Value.Due = now.AddSeconds(1.0 / entry.Value.Frequency);
                        if (!due.TryGetValue(entry.Key.Item1, out List<(int, float)> pairs))
                            due[entry.Key.Item1] = pairs = new List<(int, float)>();
                        pairs.Add((entry.Key.Item2, Get(entry.Value.DataRef)));
                    }
                }
                foreach (KeyValuePair<IPEndPoint, List<(int, float)>> answer in due)
                {
                    for (int start = 0; start < answer.Value.Count; start += MaxPairs)
                    {
                        // "RREF," then (int index, float value) pairs
                        List<(int, float)> pairs = answer.Value.Skip(start).Take(MaxPairs).ToList();
                        byte[] packet = new byte[5 + 8 * pairs.Count];
                        Encoding.ASCII.GetBytes("RREF,").CopyTo(packet, 0);
                        for (int i = 0; i < pairs.Count; i++)
                        {
                            BinaryPrimitives.WriteInt32LittleEndian(packet.AsSpan(5 + 8 * i), pairs[i].Item1);
                            BinaryPrimitives.WriteSingleLittleEndian(packet.AsSpan(9 + 8 * i), pairs[i].Item2);
                        }
                        try
                        {
                            udp.Send(packet, packet.Length, answer.Key);
                        }
                        catch (SocketException ex)
                        {
                            Log("RREF answer to " + answer.Key + " failed: " + ex.Message);
                        }
                    }
                }
                Thread.Sleep(20);
            }
        }

        private static bool Known(string name)
        {
            return values.ContainsKey(name) || texts.ContainsKey(name) || (TextElement(name, out string text, out _) && text != null);
        }

        private static float Get(string name)
        {
            if (values.TryGetValue(name, out float value)) return value;
            if (TextElement(name, out string text, out int i) && text != null) return i < text.Length ? text[i] : 0;
            if (texts.TryGetValue(name, out text)) return text.Length > 0 ? text[0] : 0;
            return 0;
        }

        private static void Set(string name, float value)
        {
            if (TextElement(name, out string text, out int i) && text != null)
            {
                char[] chars = text.PadRight(i + 1, '\0').ToCharArray();
                chars[i] = (char)(int)value;
                texts[name.Substring(0, name.IndexOf('['))] = new string(chars).TrimEnd('\0');
            }
            else
            {
                values[name] = value;
            }
        }

        // For "name[i]" where name is a text dataref: its text and i.
        private static bool TextElement(string name, out string text, out int i)
        {
            text = null;
            i = 0;
            int open = name.IndexOf('[');
            if (open < 0 || !name.EndsWith("]") || !int.TryParse(name.Substring(open + 1, name.Length - open - 2), out i) || i < 0) return false;
            texts.TryGetValue(name.Substring(0, open), out text);
            return true;
        }

        private static int I32(byte[] p, int offset)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(p.AsSpan(offset));
        }

        private static float F32(byte[] p, int offset)
        {
            return BinaryPrimitives.ReadSingleLittleEndian(p.AsSpan(offset));
        }

        private static double F64(byte[] p, int offset)
        {
            return BinaryPrimitives.ReadDoubleLittleEndian(p.AsSpan(offset));
        }

        // Text up to the first zero byte within a field of at most size bytes.
        private static string Str(byte[] p, int offset, int size)
        {
            int length = Math.Max(0, Math.Min(size, p.Length - offset));
            int end = Array.IndexOf(p, (byte)0, offset, length);
            return Encoding.UTF8.GetString(p, offset, (end < 0 ? offset + length : end) - offset);
        }

        private static void Log(string message)
        {
            logLines.Add(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + message);
        }

        private static void WriteLog()
        {
            foreach (string line in logLines.GetConsumingEnumerable())
            {
                Console.WriteLine(line);
                logFile?.WriteLine(line);
            }
        }
    }
}
