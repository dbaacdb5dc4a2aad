// Stand-in for the SOLDERA SmartProgrammer (the device BrilaTor's DrateViaProgrammer talks to) with one decoder on
// its track. It speaks the protocol as the library writes and parses it: a frame is STX, upper-case hex, ETX; a request
// is "CCCC NN params", an answer "CCCC NN RR payload" (NN counts RR and the payload bytes). It keeps the track mode,
// its settings and the decoder's CVs in memory and answers from them. It offers itself on a pseudo-terminal (the USB
// serial port; it prints the ANDROID_USB_DEVICES entry) and, with --network, on UDP/TCP port 55566 of 127.0.0.1.
//
//   SmartProgrammer [DECODER_FILE] [--network] [--firmware MAJOR.MINOR]
//
// DECODER_FILE: the decoder on the track, one CV a line, "CV=value" (CV 1-1024) or "PAGE.BANK.CV=value" for a CV
// 257-512 behind CV31/CV32 (PAGE = CV31, BANK = CV32); "FIRST-LAST" in any part gives a range; '#' starts a comment. Without it the track is empty (no decoder acknowledges).
// Each request and answer is logged on standard output as "> CCCC..." and "< CCCC..." (the auto-sent voltage is not; the
// tester's auto-sent motor measurement is, when it changes).
// Its four sensor inputs are set from standard input, a line "sensor N on" or "sensor N off" (N 1-4).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace SmartProgrammer
{
    /// <summary>A link to the host (the pty or a TCP client): frames go out through Send.</summary>
    abstract class Link
    {
        public abstract void Send(byte[] data);
        public bool InBootloader;
        public List<byte> Boot = new List<byte>();
        readonly StringBuilder frame = new StringBuilder();
        bool inFrame;

        /// <summary>Bytes from the host: frames are answered; after a reset the bootloader takes raw bytes.</summary>
        public void Received(Programmer programmer, byte[] data, int count)
        {
            for (int i = 0; i < count; i++)
            {
                byte b = data[i];
                if (InBootloader) { Boot.Add(b); programmer.Bootloader(this); continue; }
                if (b == 0x02) { frame.Clear(); inFrame = true; }
                else if (b == 0x03 && inFrame) { inFrame = false; programmer.Request(this, frame.ToString()); }
                else if (inFrame) frame.Append((char)b);
            }
        }
    }

    class Programmer
    {
        // The device's power modes (FE02) and answer codes, as the library numbers them.
        const byte PowerOff = 0x00, Prog = 0x01, SusiCv = 0x02, UpdateV1 = 0x04, SusiSimulation = 0x07, Automatic = 0x08, Main = 0x09, Analog = 0x0A;
        const byte NoError = 0x00, WrongDccMode = 0x03, AckFailed = 0x06, RailcomFailed = 0x07, NotInList = 0x0B, Unknown = 0xFF;

        readonly Dictionary<int, byte> cvs = new Dictionary<int, byte>();
        // The decoder's defaults: its CVs as the decoder file gives them.
        readonly Dictionary<int, byte> defaults;
        readonly bool hasDecoder;
        readonly Dictionary<ushort, byte[]> locomotives = new Dictionary<ushort, byte[]>();
        readonly List<Link> links = new List<Link>();
        byte mode = PowerOff, susiDevice, autoSend = 0x01, railcomThreshold = 70, wifiPower = 10, automatic;
        byte[] wifiAccessPoint = Field(true, "SmartProgrammer", "", 0, true), wifiClient = Field(false, "", "", null, null);
        ushort analogMax = 1200, analogMin = 0, dccMax = 1600, dccMin = 1200, voltage = 0, analogSet;
        byte dynamix, analogDirection;
        byte[] firmware;
        List<byte> automaticProgram;
        int automaticLength, automaticState;
        // The four sensor inputs (bit 0 is sensor 1), set from standard input.
        byte sensorInputs;
        readonly byte[][] susi = new byte[4][];

        public Programmer(string decoderFile, Version version)
        {
            firmware = new byte[] { (byte)version.Major, (byte)version.Minor, 0x12, 0x34, 0x56, 0x78, 24, 5, 17, 10, 30 };
            if (decoderFile == null)
                return;
            hasDecoder = true;
            cvs = DecoderFile.Read(decoderFile);
            defaults = new Dictionary<int, byte>(cvs);
        }

        public string Version => $"{firmware[0]}.{firmware[1]:D2}";
        public string Serial => string.Concat(firmware.Skip(2).Take(4).Select(b => b.ToString("X2")));

        // A CV block read over the track: 2560 bytes, CV 1-256, then CV 257-512 behind each (CV31, CV32) below, as
        // the library's ZendalixIntelliDrive.ReadBlockCvs stores them; a CV the decoder lacks reads 0.
        static readonly (int Page, int Bank)[] blockPages = { (0, 255), (1, 0), (1, 1), (8, 0), (8, 1), (8, 3), (8, 4), (8, 5), (8, 6) };

        static byte[] Block(Dictionary<int, byte> from) => Enumerable.Range(0, 2560)
            .Select(x => from.GetValueOrDefault(x < 256 ? x + 1 : DecoderFile.Paged(blockPages[x / 256 - 1].Page, blockPages[x / 256 - 1].Bank, x % 256))).ToArray();

        static byte[] Field(bool enabled, string ssid, string password, byte? channel, bool? auto)
        {
            var data = new List<byte> { (byte)(enabled ? 1 : 0) };
            data.AddRange(Encoding.ASCII.GetBytes(ssid.PadRight(32, '\0')));
            data.AddRange(Encoding.ASCII.GetBytes(password.PadRight(64, '\0')));
            if (channel != null)
                data.AddRange(new[] { channel.Value, (byte)(auto.Value ? 1 : 0) });
            return data.ToArray();
        }

        public void Attach(Link link) { lock (this) links.Add(link); }
        public void Detach(Link link) { lock (this) links.Remove(link); }

        /// <summary>The host closed the USB port: the programmer is back in its power-on state.</summary>
        public void PowerOn()
        {
            lock (this)
            {
                mode = PowerOff;
                autoSend = 0x01;
                locomotives.Clear();
            }
        }

        void Answer(Link link, ushort command, byte code, params byte[] payload) => Send(link, true, command, code, payload);

        void Send(Link link, bool log, ushort command, byte code, params byte[] payload)
        {
            string text = command.ToString("X4") + (payload.Length + 1).ToString("X2") + code.ToString("X2") + string.Concat(payload.Select(b => b.ToString("X2")));
            if (log)
                Console.WriteLine("< " + text);
            link.Send(Encoding.ASCII.GetBytes("\u0002" + text + "\u0003"));
        }

        /// <summary>The decoder's address on the track: CV1, or CV17/18 when CV29 bit 5 says long.</summary>
        ushort Address => (ushort)(cvs.TryGetValue(29, out byte c29) && (c29 & 0x20) != 0
            ? ((cvs.GetValueOrDefault(17) & 0x3F) << 8) + cvs.GetValueOrDefault(18) : cvs.GetValueOrDefault(1));

        /// <summary>The memory cell a CV index names; CVs 257-512 lie behind the page (CV31) and bank (CV32).</summary>
        int Cell(int index) => index > 256 && index <= 512 ? DecoderFile.Paged(cvs.GetValueOrDefault(31), cvs.GetValueOrDefault(32), index - 257) : index;

        /// <summary>A main-track answer comes back only over RailCom (CV29 bit 3).</summary>
        bool Railcom => (cvs.GetValueOrDefault(29) & 0x08) != 0;

        bool Addressed(ushort address) => hasDecoder && (address == 0 || address == Address);

        public void Request(Link link, string text)
        {
            Console.WriteLine("> " + text);
            lock (this)
            {
                ushort command;
                byte[] p;
                try
                {
                    command = ushort.Parse(text.Substring(0, 4), NumberStyles.HexNumber);
                    int count = byte.Parse(text.Substring(4, 2), NumberStyles.HexNumber);
                    p = Enumerable.Range(0, count).Select(i => byte.Parse(text.Substring(6 + 2 * i, 2), NumberStyles.HexNumber)).ToArray();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(link, command, p);
            }
        }

        void Handle(Link link, ushort command, byte[] p)
        {
            ushort Word(int at) => (ushort)((p[at] << 8) + p[at + 1]);
            switch (command)
            {
                case 0x010B: // programming track: read, write, verify
                case 0x010A:
                case 0x010C:
                    {
                        if (mode != Prog) { Answer(link, command, WrongDccMode); break; }
                        int cell = Cell(Word(0));
                        if (!hasDecoder || Word(0) == 0 || !cvs.ContainsKey(cell)) { Answer(link, command, AckFailed); break; }
                        if (command == 0x010A) cvs[cell] = p[2];
                        if (command == 0x010C && cvs[cell] != p[2]) { Answer(link, command, AckFailed); break; }
                        Answer(link, command, NoError, p[0], p[1], cvs[cell]);
                        break;
                    }
                case 0x0110: // main track: PoM read, write
                case 0x010F:
                    {
                        if (mode != Main) { Answer(link, command, WrongDccMode); break; }
                        int cell = Cell(Word(2));
                        if (!Addressed(Word(0)) || !cvs.ContainsKey(cell) || !Railcom) { Answer(link, command, RailcomFailed); break; }
                        if (command == 0x010F) cvs[cell] = p[4];
                        Answer(link, command, NoError, p[2], p[3], cvs[cell]);
                        break;
                    }
                case 0x0112: // main track: XPoM read and write of a block of four CVs
                case 0x0111:
                    {
                        if (mode != Main) { Answer(link, command, WrongDccMode); break; }
                        int[] cells = Enumerable.Range(0, 4).Select(i => p[2] == 0 && p[3] == 0 ? p[4] + 1 + i : DecoderFile.Paged(p[2], p[3], p[4] + i)).ToArray();
                        if (!Addressed(Word(0)) || !cells.All(cvs.ContainsKey) || !Railcom) { Answer(link, command, RailcomFailed); break; }
                        if (command == 0x0111)
                            for (int i = 0; i < 4; i++) cvs[cells[i]] = p[5 + i];
                        Answer(link, command, NoError, p.Take(5).Concat(cells.Select(c => cvs[c])).ToArray());
                        break;
                    }
                case 0x0214: // SUSI CVs (CV 897 + index), with the SUSI module powered for CVs or, as the library's SUSI
                case 0x0215: // CV reads power it (PowerMode 0x20/0x40), for simulation; its register 124 (CV 1021) selects
                case 0x0216: // the bank, and the module holds bank 0 only (the decoder file's CV 897-1024)
                    {
                        if (mode != SusiCv && mode != SusiSimulation) { Answer(link, command, WrongDccMode); break; }
                        int cell = 897 + p[0];
                        if (!hasDecoder || !cvs.ContainsKey(cell) || (p[0] != 124 && cvs.GetValueOrDefault(1021) != 0)) { Answer(link, command, AckFailed); break; }
                        if (command == 0x0215) cvs[cell] = p[1];
                        if (command == 0x0216 && cvs[cell] != p[1]) { Answer(link, command, AckFailed); break; }
                        Answer(link, command, NoError, p[0], cvs[cell]);
                        break;
                    }
                case 0x051E: // the decoder's CV block (051F: its defaults), read in update mode: sent as 40 blocks 0520 [id, 64 bytes]
                case 0x051F:
                    {
                        if (mode != UpdateV1) { Answer(link, command, WrongDccMode); break; }
                        if (!hasDecoder) { Answer(link, command, AckFailed); break; }
                        Answer(link, command, NoError, p);
                        byte[] block = Block(command == 0x051E ? cvs : defaults);
                        for (byte id = 0; id < 40; id++)
                            Answer(link, 0x0520, NoError, block.Skip(id * 64).Take(64).Prepend(id).ToArray());
                        break;
                    }
                case 0x0C01: // SUSI requested speed, speed, regulation, functions: kept and answered as 0x02xx
                case 0x0C02:
                case 0x0C03:
                case 0x0C04:
                    susi[command - 0x0C01] = p;
                    Answer(link, (ushort)(command - 0x0A00), NoError, p);
                    break;
                case 0x0301: // analog track voltage
                    if (mode != Analog) { Answer(link, command, WrongDccMode); break; }
                    analogSet = Word(0); analogDirection = p[2];
                    Answer(link, command, NoError, p[0], p[1], p[2]);
                    break;
                case 0x0401:
                case 0x0402:
                case 0x0403:
                    if (command == 0x0402) { dccMax = Word(0); dccMin = Word(2); dynamix = p[4]; }
                    if (command == 0x0403) { analogMax = Word(0); analogMin = Word(2); }
                    Answer(link, command, NoError, (byte)(analogMax >> 8), (byte)analogMax, (byte)(analogMin >> 8), (byte)analogMin, (byte)(dccMax >> 8), (byte)dccMax, (byte)(dccMin >> 8), (byte)dccMin, dynamix);
                    break;
                case 0x040A:
                case 0x040B:
                    if (command == 0x040B) wifiAccessPoint = Stored(p, 99);
                    Answer(link, command, NoError, wifiAccessPoint);
                    break;
                case 0x040F:
                case 0x0410:
                    if (command == 0x0410) wifiClient = Stored(p, 97);
                    Answer(link, command, NoError, wifiClient);
                    break;
                case 0x0414:
                case 0x0415:
                    if (command == 0x0415) autoSend = p[0];
                    Answer(link, command, NoError, autoSend, 0);
                    break;
                case 0x041E:
                case 0x041F:
                    if (command == 0x041F) wifiPower = (byte)(p[0] & 0x7F);
                    Answer(link, command, NoError, (byte)(wifiPower | 0x80));
                    break;
                case 0x0B01: // locomotive list: add, list, clear
                    if (!locomotives.ContainsKey(Word(0))) locomotives[Word(0)] = new byte[10];
                    Answer(link, command, NoError);
                    break;
                case 0x0B02:
                    Answer(link, command, NoError, (byte)locomotives.Count);
                    foreach (var l in locomotives)
                        Answer(link, 0x0B01, NoError, new byte[] { (byte)(l.Key >> 8), (byte)l.Key, 0 }.Concat(l.Value).Concat(new byte[2]).ToArray());
                    break;
                case 0x0B05:
                    if (Word(0) == 0xFFFF) locomotives.Clear(); else locomotives.Remove(Word(0));
                    Answer(link, command, NoError);
                    break;
                case 0x0B03: // speed and functions of a listed locomotive
                case 0x0B04:
                    {
                        if (!locomotives.TryGetValue(Word(0), out byte[] state)) { Answer(link, command, NotInList, p[0], p[1]); break; }
                        if (command == 0x0B03) state[0] = p[2]; else Array.Copy(p, 2, state, 1, 9);
                        Answer(link, command, NoError, p);
                        break;
                    }
                case 0x0B0A: // accessory
                case 0x0B14:
                case 0x0D01:
                    if (command == 0x0D01) automatic = p[0];
                    Answer(link, command, NoError, p);
                    break;
                case 0x0D02: // automatic mode: a program of the given length follows as 0D0A blocks
                    automaticProgram = new List<byte>();
                    automaticLength = (p[0] << 24) + (p[1] << 16) + (p[2] << 8) + p[3];
                    automaticState = 0;
                    Answer(link, command, NoError, p);
                    break;
                case 0x0D0A:
                    automaticProgram?.AddRange(p);
                    Answer(link, command, NoError);
                    if (automaticProgram?.Count == automaticLength)
                    {
                        Console.WriteLine($"automatic program stored, {automaticLength} bytes");
                        Automate();
                    }
                    break;
                case 0x0D14: // the active state's id
                    Answer(link, command, NoError, StateId());
                    break;
                case 0xFE01:
                    Answer(link, command, NoError, Configuration());
                    break;
                case 0xFE02: // power mode: [mode, options]; the answer tells the mode and SUSI device
                case 0xFE1E:
                    if (command == 0xFE02) mode = p[0]; else susiDevice = p[0];
                    voltage = mode == PowerOff ? (ushort)0 : mode == Analog ? analogMax : dccMax;
                    Answer(link, 0xFE02, NoError, mode, susiDevice);
                    if (mode != Automatic) automaticState = 0; else Automate();
                    break;
                case 0xFE05:
                    Answer(link, command, NoError, (byte)(voltage >> 8), (byte)voltage, 0, (byte)(hasDecoder && mode != PowerOff ? 25 : 0));
                    break;
                case 0xFE0B:
                case 0xFE14:
                    Answer(link, command, NoError, p);
                    break;
                case 0xFE15:
                    Answer(link, command, NoError);
                    break;
                case 0xFE32:
                    if (p.Length > 0 && p[0] > 0) railcomThreshold = p[0];
                    Answer(link, command, NoError, railcomThreshold);
                    break;
                case 0xFEFE:
                    Answer(link, command, NoError, firmware);
                    break;
                case 0xFEFF: // reset: the bootloader takes the next bytes
                    mode = PowerOff;
                    link.InBootloader = true;
                    link.Boot.Clear();
                    Console.WriteLine("bootloader");
                    break;
                default:
                    Answer(link, command, Unknown);
                    break;
            }
        }

        bool ProgramReady => mode == Automatic && automaticProgram?.Count == automaticLength && automaticLength >= 6;

        int Int32(int at) => automaticProgram[at] + (automaticProgram[at + 1] << 8) + (automaticProgram[at + 2] << 16) + (automaticProgram[at + 3] << 24);

        byte[] StateId() => automaticState == 0 ? new byte[2] : new[] { automaticProgram[automaticState + 1], automaticProgram[automaticState] };

        /// <summary>
        /// The automatic mode runs the stored program (as the scenario's GetData lays it out) while the power mode is 0x08:
        /// it starts in the init state (the offset in the program's first four bytes) and takes a state's first transition
        /// whose conditions hold, doing its actions and entering its target; each state entered is sent as 0D14 [id].
        /// A state's third byte is taken as its number of transitions (the library writes 1). Only sensor conditions
        /// (two bits a pin: 1 off, 2 on) can hold here; speed actions set the listed locomotive's speed as 0B03 does.
        /// </summary>
        void Automate()
        {
            if (!ProgramReady)
                return;
            if (automaticState == 0)
                Enter(Int32(0));
            for (int at = automaticState + 3, t = 0; t < automaticProgram[automaticState + 2]; t++)
            {
                bool holds = true;
                for (int c = automaticProgram[at++]; c > 0; c--, at += 5)
                    holds &= automaticProgram[at] == 10 && Enumerable.Range(0, 4).All(pin =>
                        ((automaticProgram[at + 1] >> (pin * 2)) & 3) is 0 || (((automaticProgram[at + 1] >> (pin * 2)) & 3) == 2) == ((sensorInputs >> pin & 1) == 1));
                int actions = at;
                at += 1 + automaticProgram[at] * 5 + 4;
                if (!holds)
                    continue;
                for (int a = 0; a < automaticProgram[actions]; a++)
                    Act(actions + 1 + a * 5);
                if (Int32(at - 4) != 0)
                    Enter(Int32(at - 4));
                return;
            }
        }

        void Enter(int state)
        {
            automaticState = state;
            foreach (var link in links)
                Answer(link, 0x0D14, NoError, StateId());
        }

        /// <summary>An action [type, 4 bytes]: a car's or accessory's index names its entry in the program's tables.</summary>
        void Act(int at)
        {
            byte type = automaticProgram[at], index = automaticProgram[at + 1], value = automaticProgram[at + 2];
            int cars = automaticProgram[4], entry = 6 + (type == 50 ? cars + index : index) * 3;
            if (!(type == 30 && index < cars || type == 50 && index < automaticProgram[5]))
                return;
            ushort address = (ushort)(automaticProgram[entry] + (automaticProgram[entry + 1] << 8));
            if (type == 50)
            {
                Console.WriteLine($"automatic: accessory {address} state {value}");
                return;
            }
            if (!locomotives.ContainsKey(address)) locomotives[address] = new byte[10];
            locomotives[address][0] = automaticProgram[entry + 2] == 1 ? (byte)(value ^ 0x80) : value;
            Console.WriteLine($"automatic: locomotive {address} speed {locomotives[address][0]:X2}");
        }

        /// <summary>A sensor input changed (standard input "sensor N on|off"): sent as FF03 [inputs], then the automatic mode goes on.</summary>
        public void Sensor(int number, bool on)
        {
            lock (this)
            {
                sensorInputs = (byte)(on ? sensorInputs | 1 << (number - 1) : sensorInputs & ~(1 << (number - 1)));
                foreach (var link in links)
                    Answer(link, 0xFF03, NoError, sensorInputs);
                Automate();
            }
        }

        /// <summary>A WiFi setting as sent, its padding (0xFF) stored as the device's empty bytes.</summary>
        static byte[] Stored(byte[] p, int length) => p.Take(length).Select(b => b == 0xFF ? (byte)0 : b).ToArray();

        byte[] Configuration() => new byte[] { mode, (byte)(automatic == 0 ? 0 : 0x10), susiDevice,
            (byte)(analogMax >> 8), (byte)analogMax, (byte)(analogMin >> 8), (byte)analogMin,
            (byte)(dccMax >> 8), (byte)dccMax, (byte)(dccMin >> 8), (byte)dccMin, dynamix, autoSend,
            (byte)(wifiAccessPoint[0] | (wifiClient[0] << 1)), 0x01 };

        /// <summary>
        /// The bootloader: 3E 65 erases, the image follows, 3E 61 starts the application. The image is a firmware file
        /// as the library's firmware file classes read it: a 128-byte key, then the firmware (a multiple of 128 bytes)
        /// XORed with the key; the file's bytes 644 and 645, so decoded, are the new version (major, minor).
        /// </summary>
        public void Bootloader(Link link)
        {
            var boot = link.Boot;
            if (boot.Count < 4 + 647 || boot[0] != 0x3E || boot[1] != 0x65 || boot[^2] != 0x3E || boot[^1] != 0x61 || (boot.Count - 4) % 128 != 0)
                return;
            byte[] image = boot.Skip(2).Take(boot.Count - 4).ToArray();
            lock (this)
            {
                firmware[0] = (byte)(image[644] ^ image[644 % 128]);
                firmware[1] = (byte)(image[645] ^ image[645 % 128]);
                Console.WriteLine($"firmware {image.Length} bytes written, version {Version}");
                link.InBootloader = false;
                boot.Clear();
                mode = PowerOff;
            }
        }

        /// <summary>
        /// The SmartTester's motor measurement (140B: speed little-endian, 1 forward / 2 backward): on the digital track the
        /// decoder turns its motor at the speed step (1-126) its address was sent, along its CV2/CV5 curve (CV5 0 is full);
        /// 330 is full speed (165 U/s).
        /// </summary>
        byte[] Motor()
        {
            byte sent = mode == Main && hasDecoder && locomotives.TryGetValue(Address, out byte[] state) ? state[0] : (byte)0;
            int step = sent & 0x7F, vstart = cvs.GetValueOrDefault(2), vmax = cvs.GetValueOrDefault(5) == 0 ? 255 : cvs[5];
            int speed = step == 0 ? 0 : (vstart + (vmax - vstart) * (step - 1) / 125) * 330 / 255;
            return new[] { (byte)speed, (byte)(speed >> 8), (byte)((sent & 0x80) != 0 ? 1 : 2) };
        }

        string lastMotor;

        /// <summary>
        /// What the programmer sends without being asked: the track's voltage and current while auto-send is on, and the
        /// tester's motor measurement while its motor bit (0x20) is on (logged when it changes).
        /// </summary>
        public void Tick()
        {
            lock (this)
            {
                byte[] motor = Motor();
                string text = string.Concat(motor.Select(b => b.ToString("X2")));
                bool changed = (autoSend & 0x20) != 0 && text != lastMotor;
                lastMotor = (autoSend & 0x20) != 0 ? text : null;
                foreach (var link in links.Where(l => !l.InBootloader).ToList())
                    try
                    {
                        if ((autoSend & 0x01) != 0)
                            Send(link, false, 0xFE05, NoError, (byte)(voltage >> 8), (byte)voltage, 0, (byte)(hasDecoder && mode != PowerOff ? 25 : 0));
                        if ((autoSend & 0x20) != 0)
                            Send(link, changed, 0x140B, NoError, motor);
                    }
                    catch (Exception) { }
            }
        }
    }

    /// <summary>The USB serial port: a pseudo-terminal in raw mode; the app opens its device file.</summary>
    class PtyLink : Link
    {
        readonly int master;
        public string DevicePath { get; }

        public PtyLink()
        {
            master = Pty.Open(out string devicePath);
            DevicePath = devicePath;
        }

        public override void Send(byte[] data)
        {
            lock (this)
                Pty.Write(master, data);
        }

        /// <summary>Reads what the host writes; while no one has the port open, the programmer waits unplugged.</summary>
        public void Run(Programmer programmer)
        {
            var buffer = new byte[4096];
            bool open = false;
            while (true)
            {
                short events = Pty.Poll(master);
                if ((events & 0x10) != 0) // POLLHUP: the port is closed
                {
                    if (open) { programmer.Detach(this); programmer.PowerOn(); open = false; }
                    Thread.Sleep(100);
                    continue;
                }
                if (!open) { programmer.Attach(this); open = true; }
                if ((events & 0x01) == 0)
                    continue;
                int n = Pty.Read(master, buffer);
                if (n > 0)
                    Received(programmer, buffer, n);
            }
        }
    }

    class TcpLink : Link
    {
        readonly NetworkStream stream;
        public TcpLink(NetworkStream stream) { this.stream = stream; }
        public override void Send(byte[] data) { lock (this) stream.Write(data, 0, data.Length); }
    }

    static class Program
    {
        const int Port = 55566;

        static void Main(string[] args)
        {
            string decoderFile = null;
            var version = new Version(0, 70);
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--firmware") version = System.Version.Parse(args[++i]);
                else if (!args[i].StartsWith("--")) decoderFile = args[i];
            var programmer = new Programmer(decoderFile, version);
            var pty = new PtyLink();
            Console.WriteLine($"SmartProgrammer {programmer.Version}, decoder: {decoderFile ?? "none"}");
            Console.WriteLine($"ANDROID_USB_DEVICES=0403:6015:{pty.DevicePath}");
            if (args.Contains("--network"))
            {
                new Thread(() => Discover(programmer)) { IsBackground = true }.Start();
                new Thread(() => Listen(programmer)) { IsBackground = true }.Start();
                Console.WriteLine($"PSP_DISCOVER_ADDRESS=127.0.0.1 (UDP and TCP port {Port})");
            }
            new Thread(() => { while (true) { Thread.Sleep(500); programmer.Tick(); } }) { IsBackground = true }.Start();
            new Thread(() =>
            {
                for (string line; (line = Console.ReadLine()) != null;)
                    if (line.Split(' ') is ["sensor", var n, var state] && int.TryParse(n, out int number) && number is >= 1 and <= 4)
                        programmer.Sensor(number, state == "on");
            }) { IsBackground = true }.Start();
            pty.Run(programmer);
        }

        /// <summary>Answers a discover datagram from this machine with its name, serial, firmware and hardware.</summary>
        static void Discover(Programmer programmer)
        {
            using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port));
            var local = NetworkInterface.GetAllNetworkInterfaces().SelectMany(i => i.GetIPProperties().UnicastAddresses).Select(a => a.Address).ToList();
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] data = udp.Receive(ref from);
                if (!local.Contains(from.Address) && !IPAddress.IsLoopback(from.Address))
                    continue;
                byte[] answer = Encoding.ASCII.GetBytes($"SOLDERA SmartProgrammer SNo: {programmer.Serial} Fw: {programmer.Version} Hw: 1.0");
                Console.WriteLine($"discover from {from}: {Encoding.ASCII.GetString(data)}");
                udp.Send(answer, answer.Length, from);
            }
        }

        static void Listen(Programmer programmer)
        {
            var listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() =>
                {
                    var link = new TcpLink(client.GetStream());
                    programmer.Attach(link);
                    var buffer = new byte[4096];
                    try
                    {
                        for (int n; (n = client.GetStream().Read(buffer, 0, buffer.Length)) > 0;)
                            link.Received(programmer, buffer, n);
                    }
                    catch (Exception) { }
                    programmer.Detach(link);
                    client.Dispose();
                }) { IsBackground = true }.Start();
            }
        }
    }
}
