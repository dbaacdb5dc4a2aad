// Stand-in for the SOLDERA SmartMeasure car (the measuring car BrilaTor's SmartMeasureCar and UdpTransferClient talk
// to). It speaks their format (README, "Written from callers, with assumptions"): UDP datagrams of ASCII text on port
// 55567 of 127.0.0.1 (the app finds it with SMC_DISCOVER_ADDRESS=127.0.0.1). "DISCOVER" is answered with the car's
// name; "CONNECT" makes the sender a receiver of the readings, one "Name=Value" line each, sent every 250 ms until its
// "DISCONNECT"; "WIFI?" is answered with the Wi-Fi settings' lines; "WIFI" followed by such lines stores them.
// It also offers itself on a pseudo-terminal as its USB serial port (stubs/SmartProgrammer/Pty.cs, raw mode), printing
// the ANDROID_USB_DEVICES entry to use (vendor 0403, device 6001: the ids the Android head's search takes for the car),
// and answers the same lines there: a block of whole lines read from it counts as one datagram. While no one has the
// port open nothing is sent there (as a DISCONNECT).
//
//   MeasureCar [NAME]
//
// NAME: the name it answers a discover with ("SmartMeasure" by default).
// Standard input sets the speed the car is pushed at, a line "speed N" (mm/s, as the calibration page reads Speed;
// 0 at the start). From it the car works out its readings: Speed (mm/s), Distance (whole cm run so far), Time (the
// time it has moved, hh:mm:ss) and LokSpeed (the scale speed at 1:87 in km/h, Speed * 0.3132). The others are its
// state in memory: its own address, firmware, battery and track voltage, a level straight track (Grade, Slope,
// Radius 0), the locomotive address it has taken automatically. Each request and answer is logged on standard output
// as "> TEXT from ADDRESS" (the pseudo-terminal's device file for the port) and "< TEXT"; the readings sent every
// 250 ms are not.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MeasureCar
{
    class Car
    {
        const ushort Port = 55567;
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        readonly string name;
        readonly UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port));
        // Who gets the readings: UDP senders (IPEndPoint) or the pseudo-terminal (its master side, an int).
        readonly HashSet<object> receivers = new HashSet<object>();
        readonly int master;
        public string DevicePath { get; }
        readonly object stateLock = new object();

        // Computed from the speed: the distance run (mm) and the time moved, brought up to date by Advance.
        double speed, distance, moved;
        DateTime last = DateTime.UtcNow;

        // The car's own state.
        readonly Dictionary<string, string> settings = new Dictionary<string, string>
        {
            ["Address"] = "1", ["Firmware"] = "1.0.0", ["Battery"] = "4.1", ["Voltage"] = "16.0",
            ["Grade"] = "0.0", ["Slope"] = "0.0", ["Radius"] = "0.0", ["LokAddress"] = "3", ["LokAddressAuto"] = "1",
        };
        static readonly string[] WiFiNames = { "WiFiInfrastructureSsid", "WiFiInfrastructureEncryptionPassphrase", "IsWiFiInfrastructureAutoChannel", "WiFiInfrastructureChannel", "WiFiClientSsid", "WiFiClientEncryptionPassphrase" };
        readonly Dictionary<string, string> wifi = new Dictionary<string, string>
        {
            ["WiFiInfrastructureSsid"] = "SmartMeasure", ["WiFiInfrastructureEncryptionPassphrase"] = "", ["IsWiFiInfrastructureAutoChannel"] = "1",
            ["WiFiInfrastructureChannel"] = "6", ["WiFiClientSsid"] = "", ["WiFiClientEncryptionPassphrase"] = "",
        };

        public Car(string name)
        {
            this.name = name;
            master = SmartProgrammer.Pty.Open(out string devicePath);
            DevicePath = devicePath;
        }

        void Advance()
        {
            DateTime now = DateTime.UtcNow;
            double seconds = (now - last).TotalSeconds;
            last = now;
            distance += speed * seconds;
            if (speed > 0)
                moved += seconds;
        }

        public void SetSpeed(double mmPerSecond)
        {
            lock (stateLock)
            {
                Advance();
                speed = mmPerSecond;
            }
            Console.WriteLine($"speed {mmPerSecond.ToString(Invariant)} mm/s");
        }

        string Readings()
        {
            lock (stateLock)
            {
                Advance();
                var text = new StringBuilder();
                foreach (var setting in settings)
                    text.Append($"{setting.Key}={setting.Value}\n");
                text.Append($"Speed={speed.ToString("0.0", Invariant)}\n");
                text.Append($"Distance={(ulong)(distance / 10)}\n");
                text.Append($"Time={TimeSpan.FromSeconds((int)moved):hh\\:mm\\:ss}\n");
                text.Append($"LokSpeed={(ushort)Math.Round(speed * 3.6 * 87 / 1000)}\n");
                return text.ToString();
            }
        }

        void Send(string text, object to)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            if (to is IPEndPoint endPoint)
                udp.Send(data, data.Length, endPoint);
            else
                lock (receivers) SmartProgrammer.Pty.Write(master, data);
        }

        void Answer(string text, object to)
        {
            Send(text, to);
            Console.WriteLine($"< {text.TrimEnd('\n').Replace("\n", " | ")}");
        }

        /// <summary>Answers the app's requests until the socket closes.</summary>
        public void Run()
        {
            new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(250);
                    string readings = Readings();
                    object[] to;
                    lock (receivers) to = receivers.ToArray();
                    foreach (object receiver in to)
                        Send(readings, receiver);
                }
            }) { IsBackground = true }.Start();

            new Thread(RunPty) { IsBackground = true }.Start();
            while (true)
            {
                var sender = new IPEndPoint(IPAddress.Any, 0);
                Request(Encoding.UTF8.GetString(udp.Receive(ref sender)), sender);
            }
        }

        /// <summary>Reads the pseudo-terminal: each block of whole lines is a request; a closed port is a DISCONNECT.</summary>
        void RunPty()
        {
            var buffer = new byte[4096];
            var text = new StringBuilder();
            while (true)
            {
                short events = SmartProgrammer.Pty.Poll(master);
                if ((events & 0x10) != 0) // POLLHUP: no one has the port open
                {
                    lock (receivers) receivers.Remove(master);
                    text.Clear();
                    Thread.Sleep(100);
                    continue;
                }
                if ((events & 0x01) == 0)
                    continue;
                text.Append(Encoding.UTF8.GetString(buffer, 0, SmartProgrammer.Pty.Read(master, buffer)));
                int end = text.ToString().LastIndexOf('\n');
                if (end < 0)
                    continue;
                string block = text.ToString(0, end + 1);
                text.Remove(0, end + 1);
                Request(block, master);
            }
        }

        /// <summary>Answers one request from a UDP sender or the pseudo-terminal.</summary>
        void Request(string text, object sender)
        {
            string[] lines = text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToArray();
            if (lines.Length == 0)
                return;
            Console.WriteLine($"> {string.Join(" | ", lines)} from {(sender is IPEndPoint ? sender : DevicePath)}");
            switch (lines[0])
            {
                case "DISCOVER":
                    Answer(name, sender);
                    break;
                case "CONNECT":
                    lock (receivers) receivers.Add(sender);
                    Answer(Readings(), sender);
                    break;
                case "DISCONNECT":
                    lock (receivers) receivers.Remove(sender);
                    break;
                case "WIFI?":
                    lock (stateLock)
                        Answer(string.Concat(WiFiNames.Select(n => $"{n}={wifi[n]}\n")), sender);
                    break;
                case "WIFI":
                    lock (stateLock)
                        foreach (string line in lines.Skip(1))
                            if (line.IndexOf('=') is int separator and > 0 && wifi.ContainsKey(line.Substring(0, separator)))
                                wifi[line.Substring(0, separator)] = line.Substring(separator + 1);
                    break;
            }
        }

        static void Main(string[] args)
        {
            var car = new Car(args.Length > 0 ? args[0] : "SmartMeasure");
            Console.WriteLine($"MeasureCar on udp 127.0.0.1:{Port}");
            Console.WriteLine("SMC_DISCOVER_ADDRESS=127.0.0.1");
            Console.WriteLine($"ANDROID_USB_DEVICES=0403:6001:{car.DevicePath}");
            new Thread(() =>
            {
                for (string line; (line = Console.ReadLine()) != null;)
                    if (line.Split(' ') is ["speed", var value] && double.TryParse(value, NumberStyles.Float, Invariant, out double mmPerSecond) && mmPerSecond >= 0)
                        car.SetSpeed(mmPerSecond);
            }) { IsBackground = true }.Start();
            car.Run();
        }
    }
}
