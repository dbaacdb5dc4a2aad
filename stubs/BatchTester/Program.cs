// Stand-in for the SOLDERA batch tester: the USB device (vendor 2341, product 0058, 9600 baud) that BrilaTor's
// SolderaBatchTester drives through the caller's ISolderaBatchTesterConnection, with four relays (0-3), four LEDs (0-3),
// a socket for the board under test and its firmware (1.0), all in memory. It speaks the protocol as the library writes
// and parses it: a frame is STX, upper-case ASCII hex, ETX. A request is the command (four digits), the count of its
// bytes (two) and the bytes; an answer or event is the command, the count of the bytes after it, a response code (00 no
// error) and the bytes. "0101" + "02IISS" switches relay II (SS bit 0) and is answered "01010300IISS"; "0102" + "01II"
// reads it; "020100" gets the board in the socket (one bit a board type, 00 none); "0210" + "04IIRRGGBB" sets LED II,
// "021100" clears all LEDs (both answered with the code alone); "FE0100" gets each relay's state and the board; "FEFE00"
// the firmware (major, minor); "FEFF00" resets relays and LEDs (no answer). A relay or LED the device lacks is answered
// with code FE, a count that does not fit the command with 02, an unknown command with FF.
// Events: "FF0103" + "00IISS" when a relay changes (sent before the answer to the request that switched it) and
// "FF0202" + "00BB" when a board is put in or taken out, typed on standard input: "board PluX" (a board type as the
// library names them: PluX, Next18, Next18S, NEM652, FunctionDecoder, SoundModul) or "board none". Events go out only
// while the port is open. It offers itself on a pseudo-terminal (the USB serial port), prints its device file and logs
// each request as "> ..." and each answer or event as "< ...".
//
//   BatchTester
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using SmartProgrammer;

namespace BatchTester
{
    class Tester
    {
        /// <summary>The board types' bits (eSolderaBatchTesterBoardIdentification).</summary>
        static readonly Dictionary<string, byte> boards = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase)
        {
            ["none"] = 0x00, ["PluX"] = 0x01, ["Next18"] = 0x02, ["Next18S"] = 0x04, ["NEM652"] = 0x08, ["FunctionDecoder"] = 0x10, ["SoundModul"] = 0x20,
        };

        /// <summary>Each command and the count of bytes it takes.</summary>
        static readonly Dictionary<int, int> counts = new Dictionary<int, int>
        {
            [0x0101] = 2, [0x0102] = 1, [0x0201] = 0, [0x0210] = 4, [0x0211] = 0, [0xFE01] = 0, [0xFEFE] = 0, [0xFEFF] = 0,
        };

        readonly int master;
        readonly byte[] relays = new byte[4];
        readonly byte[][] leds = { new byte[3], new byte[3], new byte[3], new byte[3] };
        readonly byte[] firmware = { 1, 0 };
        byte board;

        /// <summary>Whether the app has the port open (the main loop's last poll).</summary>
        public volatile bool PortOpen;

        public Tester(int master) => this.master = master;

        static string Frame(int command, byte code, params byte[] data) =>
            command.ToString("X4") + (data.Length + 1).ToString("X2") + code.ToString("X2") + Convert.ToHexString(data);

        void Send(string text)
        {
            Console.WriteLine("< " + text);
            Pty.Write(master, Encoding.ASCII.GetBytes("\u0002" + text + "\u0003"));
        }

        /// <summary>Switches a relay; a change is sent as an event.</summary>
        void Relay(byte index, byte state)
        {
            if (relays[index] == state)
                return;
            relays[index] = state;
            if (PortOpen)
                Send(Frame(0xFF01, 0x00, index, state));
        }

        /// <summary>A request frame's text; answers it on the port.</summary>
        public void Request(string text)
        {
            Console.WriteLine("> " + text);
            byte[] bytes;
            try
            {
                bytes = Convert.FromHexString(text);
            }
            catch (FormatException)
            {
                return;
            }
            if (bytes.Length < 3)
                return;
            int command = bytes[0] << 8 | bytes[1];
            byte[] p = bytes[3..];
            lock (this)
            {
                if (!counts.TryGetValue(command, out int count))
                    Send(Frame(command, 0xFF));
                else if (p.Length != bytes[2] || p.Length != count)
                    Send(Frame(command, 0x02));
                else if ((command == 0x0101 || command == 0x0102) && p[0] >= relays.Length || command == 0x0210 && p[0] >= leds.Length)
                    Send(Frame(command, 0xFE));
                else if (command == 0x0101)
                {
                    Relay(p[0], (byte)(p[1] & 1));
                    Send(Frame(command, 0x00, p[0], relays[p[0]]));
                }
                else if (command == 0x0102)
                    Send(Frame(command, 0x00, p[0], relays[p[0]]));
                else if (command == 0x0201)
                    Send(Frame(command, 0x00, board));
                else if (command == 0x0210)
                {
                    leds[p[0]] = p[1..];
                    Send(Frame(command, 0x00));
                }
                else if (command == 0x0211)
                {
                    foreach (byte[] led in leds)
                        Array.Clear(led);
                    Send(Frame(command, 0x00));
                }
                else if (command == 0xFE01)
                    Send(Frame(command, 0x00, [.. relays, board]));
                else if (command == 0xFEFE)
                    Send(Frame(command, 0x00, firmware));
                else if (command == 0xFEFF)
                {
                    for (byte i = 0; i < relays.Length; i++)
                        Relay(i, 0);
                    foreach (byte[] led in leds)
                        Array.Clear(led);
                }
            }
        }

        /// <summary>The device's own side, one line of standard input: a board put in or taken out.</summary>
        public void Input(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != 2 || words[0] != "board" || !boards.TryGetValue(words[1], out byte value))
            {
                Console.WriteLine($"(not understood: {line})");
                return;
            }
            lock (this)
            {
                Console.WriteLine($"board: {words[1]}");
                if (board == value)
                    return;
                board = value;
                if (PortOpen)
                    Send(Frame(0xFF02, 0x00, board));
            }
        }
    }

    static class Program
    {
        static void Main()
        {
            // The USB serial port: a pseudo-terminal in raw mode, whose device file the caller opens.
            int master = Pty.Open(out string devicePath);
            var tester = new Tester(master);
            Console.WriteLine("BatchTester (USB 2341:0058, 9600 baud), firmware 1.0, relays 0-3, LEDs 0-3, no board");
            Console.WriteLine("device file: " + devicePath);
            new Thread(() =>
            {
                for (string line; (line = Console.ReadLine()) != null;)
                    tester.Input(line);
            }) { IsBackground = true }.Start();

            Pty.ReadFrames(master, tester.Request, open => tester.PortOpen = open);
        }
    }
}
