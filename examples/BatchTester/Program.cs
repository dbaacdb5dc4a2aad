// Example of the library's batch tester (BrilaTor.Models.CommandStations.SolderaBatchTester) from its caller's side,
// which nothing in the app does: an ISolderaBatchTesterConnection over the device's USB serial port (its device file),
// then GetInstance, Connect, the firmware, the board in the socket, relay 1 switched on and read back, LED 0 set and a
// relay the device lacks, each result and each event printed. Then it prints the events until its input ends.
//
//   BatchTesterExample DEVICE_FILE      (e.g. the device file stubs/BatchTester prints)
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Models.CommandStations.SolderaBatchTester;
using BrilaTor.Models.CommandStations.SolderaBatchTester.Enums;
using static BrilaTor.Models.CommandStations.SolderaBatchTester.SolderaBatchTester;

namespace BatchTesterExample
{
    /// <summary>The caller's link to the batch tester: its serial port's device file, each frame between STX (0x02) and
    /// ETX (0x03); a reader thread raises ReceiveData once a frame, without the two.</summary>
    public class SerialFileConnection : ISolderaBatchTesterConnection
    {
        readonly string path;
        FileStream port;

        public SerialFileConnection(string path)
        {
            this.path = path;
            Identifier = path;
        }

        public string Identifier { get; }

        /// <summary>The device's rate, kept as set: a pseudo-terminal has none to set.</summary>
        public uint? Baudrate { get; set; } = SolderaBatchTester.SolderaBatchTesterBaudrate;

        public Task<bool> Connect()
        {
            if (port == null)
            {
                try
                {
                    port = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 0);
                }
                catch (Exception)
                {
                    return Task.FromResult(false);
                }
                FileStream opened = port;
                new Thread(() => Read(opened)) { IsBackground = true }.Start();
            }
            Connected?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(true);
        }

        void Read(FileStream stream)
        {
            var frame = new List<byte>();
            var buffer = new byte[256];
            try
            {
                for (int n; (n = stream.Read(buffer, 0, buffer.Length)) > 0;)
                    for (int i = 0; i < n; i++)
                        if (buffer[i] == 0x02)
                            frame.Clear();
                        else if (buffer[i] == 0x03)
                        {
                            ReceiveData?.Invoke(this, new SolderaBatchTesterReceiveDataEventArgs(frame.ToArray()));
                            frame.Clear();
                        }
                        else
                            frame.Add(buffer[i]);
            }
            catch (Exception) { }
        }

        public Task<bool> Disconnect()
        {
            port?.Dispose();
            port = null;
            Disconnected?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(true);
        }

        public Task<bool> Send(byte[] data, bool withPrefix = true)
        {
            port.Write(withPrefix ? [0x02, .. data, 0x03] : data);
            port.Flush();
            return Task.FromResult(true);
        }

        public event EventHandler<EventArgs> Connected;
        public event EventHandler<EventArgs> Disconnected;
        public event EventHandler<SolderaBatchTesterReceiveDataEventArgs> ReceiveData;
    }

    static class Program
    {
        static async Task<int> Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: BatchTesterExample DEVICE_FILE");
                return 2;
            }
            // The library posts its property changes to the app's main thread: Xamarin.Forms is started as the app's
            // activity starts it (here on the Android stand-in).
            Xamarin.Forms.Forms.Init(new Android.App.Activity(), null);

            SolderaBatchTester tester = SolderaBatchTester.GetInstance(new SerialFileConnection(args[0]));
            tester.RelaisStateChanged += (s, e) => Console.WriteLine($"event: relay {e.RelaisId} {e.State}");
            tester.BoardIdentificationChanged += (s, e) => Console.WriteLine($"event: board {e.Board}");
            tester.ConnectionLost += (s, e) => Console.WriteLine("event: connection lost");

            tester.Connect();
            Console.WriteLine($"connected: {tester.IsConnected}");
            if (!tester.IsConnected)
                return 1;
            Console.WriteLine($"firmware: {tester.Firmware}");
            Console.WriteLine($"board: {await tester.BoardIdentification()}");
            KeyValuePair<byte, eSolderaBatchTesterRelaisState> relay = await tester.RelaisStateSet(1, eSolderaBatchTesterRelaisState.On);
            Console.WriteLine($"relay set: {relay.Key} {relay.Value}");
            relay = await tester.RelaisStateGet(1);
            Console.WriteLine($"relay read: {relay.Key} {relay.Value}");
            Console.WriteLine($"LED 0 set: {await tester.BoardLedSet(0, 0, 255, 0)}");
            try
            {
                await tester.RelaisStateSet(9, eSolderaBatchTesterRelaisState.On);
            }
            catch (SolderaBatchTesterException e)
            {
                Console.WriteLine($"relay 9: {e.GetType().Name} {e.ResponseCode}");
            }

            Console.WriteLine("(events until the input ends)");
            while (Console.ReadLine() != null) { }
            tester.Disconnect();
            return 0;
        }
    }
}
