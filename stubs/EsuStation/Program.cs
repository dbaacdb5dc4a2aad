// Stand-in for an ESU ECoS2 or a DrateViaBox (SmartBox): the command stations BrilaTor's
// Models/CommandStations/Esu/Platform2/Base.cs talks to, written from that code alone. It listens on TCP port 15471 of
// 127.0.0.1 and takes the commands as the library writes them, "command(id, option, ...)" with or without a line end;
// each answer is "<REPLY command(...)>", one line "id name[values]" an asked value, "<END 0 (OK)>". Object 1 is the
// station (info, status), 10 its locomotive list (ids 1000-), 11 its accessory list (ids 20000-), 5 its programming
// track and 7 the main track's programming on the main (a set with mode, addr, cv[N] or cv[N, V] reads or writes a CV of
// the decoder there and reports "cv[N, V, ok]"). A client that asked for an object's "view" gets "<EVENT id>" blocks
// when a client (itself too) or the station's side (standard input) changes it.
//
//   EsuStation ecos2|box [DECODER_FILE]
//
// DECODER_FILE: the decoder in each locomotive (at its address, CV 1) and on the programming track, in the
// SmartProgrammer stand-in's form (stubs/SmartProgrammer/decoders); without it they hold none.
//
// Standard input, the station's own side: "go" / "stop" (track power), "speed ID STEP", "dir ID 0|1",
// "func ID N 0|1", "state ID N" (an accessory). Each request and answer is logged as "> ..." and "< ...".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using SmartProgrammer;

namespace EsuStation
{
    class Locomotive
    {
        public int Addr, Speedstep, Dir, Image;
        public string Name, Protocol, Type;
        public bool[] Func = new bool[29];
        // The function keys' icons (0: none) and whether the key is a momentary one.
        public int[] FuncIcon = new int[29];
        public bool[] Moment = new bool[29];
        public Dictionary<int, byte> Cvs = new Dictionary<int, byte>();
    }

    class Accessory
    {
        public int Addr, Symbol, Gates, State;
        public string Mode, Name1, Name2, Name3;
    }

    class Client
    {
        public TcpClient Tcp;
        public HashSet<int> Views = new HashSet<int>();
    }

    static class Program
    {
        static readonly object gate = new object();
        static readonly List<Client> clients = new List<Client>();
        static bool isEcos2;
        static bool go = true;
        static Dictionary<int, byte> track = new Dictionary<int, byte>();
        static string mode = "";
        static int pomAddr;
        static readonly SortedDictionary<int, Locomotive> locomotives = new SortedDictionary<int, Locomotive>();
        static readonly SortedDictionary<int, Accessory> accessories = new SortedDictionary<int, Accessory>();

        static int Main(string[] args)
        {
            if (args.Length < 1 || (args[0] != "ecos2" && args[0] != "box"))
            {
                Console.Error.WriteLine("usage: EsuStation ecos2|box [DECODER_FILE]");
                return 2;
            }
            isEcos2 = args[0] == "ecos2";
            locomotives[1000] = new Locomotive { Addr = 3, Name = "BR 218", Protocol = "DCC28", Type = "LOCO_TYPE_DIESEL", Image = 5 };
            locomotives[1001] = new Locomotive { Addr = 78, Name = "E 94", Protocol = "DCC128", Type = "LOCO_TYPE_E", Image = 7 };
            foreach (var loco in locomotives.Values)
            {
                loco.FuncIcon[0] = 3;
                loco.FuncIcon[1] = 4;
                loco.FuncIcon[2] = 5;
                loco.Moment[2] = true;
                if (args.Length > 1)
                {
                    loco.Cvs = DecoderFile.Read(args[1]);
                    loco.Cvs[1] = (byte)loco.Addr;
                }
            }
            if (args.Length > 1)
                track = DecoderFile.Read(args[1]);
            accessories[20000] = new Accessory { Addr = 1, Mode = "SWITCH", Symbol = 0, Gates = 2, Name1 = "Weiche 1", Name2 = "", Name3 = "" };
            accessories[20001] = new Accessory { Addr = 2, Mode = "PULSE", Symbol = 1, Gates = 2, Name1 = "Signal 2", Name2 = "", Name3 = "" };

            var listener = new TcpListener(IPAddress.Loopback, 15471);
            listener.Start();
            Console.WriteLine($"{(isEcos2 ? "ECoS2" : "SmartBox")} on 127.0.0.1:15471; the app: ESU_DISCOVER_HOSTS=127.0.0.1");
            new Thread(Station) { IsBackground = true }.Start();
            while (true)
            {
                var client = new Client { Tcp = listener.AcceptTcpClient() };
                lock (gate)
                    clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Reads commands "name(...)": a command ends at its closing parenthesis (quotes and brackets kept whole).</summary>
        static void Serve(Client client)
        {
            var stream = client.Tcp.GetStream();
            var command = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            var buffer = new byte[4096];
            try
            {
                for (int count; (count = stream.Read(buffer, 0, buffer.Length)) > 0;)
                {
                    foreach (char c in Encoding.ASCII.GetString(buffer, 0, count))
                    {
                        if (depth == 0 && !quoted && (c == '\n' || c == '\r' || (c == ' ' && command.Length == 0)))
                            continue;
                        command.Append(c);
                        if (c == '"')
                            quoted = !quoted;
                        else if (!quoted && c == '(')
                            depth++;
                        else if (!quoted && c == ')' && --depth == 0)
                        {
                            lock (gate)
                                Answer(client, command.ToString());
                            command.Clear();
                        }
                    }
                }
            }
            catch (IOException) { }
            lock (gate)
                clients.Remove(client);
            client.Tcp.Close();
        }

        /// <summary>The options split at their top-level commas: "func[3]", "reference[\"0000001A\"]", "go".</summary>
        static List<string> Split(string text)
        {
            var parts = new List<string>();
            var part = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (char c in text)
            {
                if (c == '"') quoted = !quoted;
                if (!quoted && c == '[') depth++;
                if (!quoted && c == ']') depth--;
                if (c == ',' && depth == 0 && !quoted)
                {
                    parts.Add(part.ToString().Trim());
                    part.Clear();
                }
                else
                    part.Append(c);
            }
            if (part.ToString().Trim().Length > 0)
                parts.Add(part.ToString().Trim());
            return parts;
        }

        /// <summary>The name and the bracketed values of an option: "cv[31, 0]" gives ("cv", ["31", "0"]).</summary>
        static (string name, string[] values) Option(string option)
        {
            int open = option.IndexOf('[');
            if (open < 0)
                return (option, new string[0]);
            string inner = option.Substring(open + 1, option.LastIndexOf(']') - open - 1);
            return (option.Substring(0, open).Trim(), Split(inner).Select(v => v.Trim('"')).ToArray());
        }

        static string Quote(string text) => "\"" + text.Replace("\"", "\"\"") + "\"";

        static void Answer(Client client, string command)
        {
            Console.WriteLine("> " + command);
            int open = command.IndexOf('(');
            string verb = command.Substring(0, open).Trim();
            var parts = Split(command.Substring(open + 1, command.Length - open - 2));
            int.TryParse(parts.FirstOrDefault(), out int id);
            var options = parts.Skip(1).Where(p => id == 5 || id == 7 || !p.StartsWith("reference[")).Select(Option).ToList();
            var lines = new List<string>();
            string end = "0 (OK)";
            switch (verb)
            {
                case "get":
                    foreach (var (name, values) in options)
                    {
                        string value = Get(id, name, values);
                        if (value == null)
                        {
                            end = $"11 (unknown option at {name})";
                            break;
                        }
                        lines.Add(id + " " + value);
                    }
                    break;
                case "set":
                    var changed = new List<string>();
                    foreach (var (name, values) in options)
                    {
                        string value = Set(id, name, values);
                        if (value == null)
                        {
                            end = $"11 (unknown option at {name})";
                            break;
                        }
                        changed.Add(value);
                    }
                    if (changed.Count > 0)
                        Event(id, changed);
                    break;
                case "queryObjects":
                    if (id == 10)
                        foreach (var pair in locomotives)
                            lines.Add(pair.Key + " " + string.Join(" ", options.Select(o => Get(pair.Key, o.name, o.values)).Where(v => v != null)));
                    else if (id == 11)
                        foreach (var pair in accessories)
                            lines.Add(pair.Key + " " + string.Join(" ", options.Select(o => Get(pair.Key, o.name, o.values)).Where(v => v != null)));
                    else
                        end = "15 (unknown object)";
                    break;
                case "request":
                case "release":
                    if (id != 1 && id != 5 && id != 7 && !locomotives.ContainsKey(id) && !accessories.ContainsKey(id))
                        end = "15 (unknown object)";
                    else if (verb == "request")
                        client.Views.Add(id);
                    else
                        client.Views.Remove(id);
                    break;
                default:
                    end = "10 (unknown command)";
                    break;
            }
            var reply = new List<string> { $"<REPLY {command}>" };
            reply.AddRange(lines);
            reply.Add($"<END {end}>");
            Send(client, reply);
        }

        static void Send(Client client, List<string> block)
        {
            foreach (string line in block)
                Console.WriteLine("< " + line);
            try
            {
                byte[] data = Encoding.ASCII.GetBytes(string.Join("\n", block) + "\n");
                client.Tcp.GetStream().Write(data, 0, data.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
        }

        /// <summary>"<EVENT id>" with the changed values to each client viewing the object, the one that changed it too.</summary>
        static void Event(int id, List<string> changed)
        {
            foreach (var client in clients.Where(c => c.Views.Contains(id)).ToList())
            {
                var block = new List<string> { $"<EVENT {id}>" };
                block.AddRange(changed.Select(v => id + " " + v));
                block.Add("<END 0 (OK)>");
                Send(client, block);
            }
        }

        /// <summary>An object's value as "name[values]"; null: the object has no such value.</summary>
        static string Get(int id, string name, string[] values)
        {
            int n = values.Length > 0 && int.TryParse(values[0], out int v) ? v : -1;
            if (id == 1)
                return name switch
                {
                    "info" => string.Join("\n1 ", new[]
                    {
                        $"ObjectClass[{(isEcos2 ? "ECoS2" : "SmartBox")}]",
                        $"ApplicationVersion[{(isEcos2 ? "4.2.13" : "1.0.2")}]",
                        $"HardwareVersion[{(isEcos2 ? "2.1" : "1.0")}]",
                        $"SerialNumber[\"{(isEcos2 ? "0x00E0F001" : "0x00B0C001")}\"]",
                    }),
                    "status" => $"status[{(go ? "GO" : "STOP")}]",
                    _ => null,
                };
            if (locomotives.TryGetValue(id, out var loco))
            {
                bool key = n >= 0 && n < 29;
                return name switch
                {
                    "addr" => $"addr[{loco.Addr}]",
                    "name" => $"name[{Quote(loco.Name)}]",
                    "protocol" => $"protocol[{loco.Protocol}]",
                    "locodesc" => $"locodesc[{loco.Type},IMAGE_TYPE_INT,{loco.Image}]",
                    "speedstep" => $"speedstep[{loco.Speedstep}]",
                    "dir" => $"dir[{loco.Dir}]",
                    "func" when key => $"func[{n},{(loco.Func[n] ? 1 : 0)}]",
                    "funcicon" when key => $"funcicon[{n},{loco.FuncIcon[n]}{(loco.Moment[n] ? ",moment" : "")}]",
                    "funcexists" when key => $"funcexists[{n},{(loco.FuncIcon[n] > 0 ? 1 : -1)}]",
                    _ => null,
                };
            }
            if (accessories.TryGetValue(id, out var accessory))
                return name switch
                {
                    "addr" => $"addr[{accessory.Addr}]",
                    "mode" => $"mode[{accessory.Mode}]",
                    "symbol" => $"symbol[{accessory.Symbol}]",
                    "name1" => $"name1[{Quote(accessory.Name1)}]",
                    "name2" => $"name2[{Quote(accessory.Name2)}]",
                    "name3" => $"name3[{Quote(accessory.Name3)}]",
                    "gates" => $"gates[{accessory.Gates}]",
                    "state" => $"state[{accessory.State}]",
                    _ => null,
                };
            return null;
        }

        /// <summary>Changes an object's value and returns it as Get gives it ("stop" of a locomotive: speed step 0);
        /// null: the object has no such value.</summary>
        static string Set(int id, string name, string[] values)
        {
            int.TryParse(values.FirstOrDefault(), out int n);
            if (id == 1 && (name == "go" || name == "stop"))
            {
                go = name == "go";
                Console.WriteLine($"track power {(go ? "on" : "off")}");
                return Get(1, "status", values);
            }
            if (id == 5 || id == 7)
            {
                // The programming track's decoder, or on the main the locomotive's at the address set.
                var cvs = id == 5 ? track : locomotives.Values.FirstOrDefault(l => l.Addr == pomAddr)?.Cvs ?? new Dictionary<int, byte>();
                int cell = n > 256 && n <= 512 ? DecoderFile.Paged(cvs.GetValueOrDefault(31), cvs.GetValueOrDefault(32), n - 257) : n;
                if (name == "mode")
                    mode = values.FirstOrDefault() ?? "";
                else if (name == "addr")
                    pomAddr = n;
                else if (name == "cv" && !cvs.ContainsKey(cell))
                    return $"cv[{n}, 0, error]";
                else if (name == "cv" && mode.StartsWith("write") && values.Length > 1)
                    cvs[cell] = byte.Parse(values[1]);
                return name == "cv" ? $"cv[{n}, {cvs[cell]}, ok]" : $"{name}[{string.Join(", ", values)}]";
            }
            if (locomotives.TryGetValue(id, out var loco))
            {
                switch (name)
                {
                    case "speedstep": loco.Speedstep = n; break;
                    case "dir": loco.Dir = n; break;
                    case "stop": loco.Speedstep = 0; return Get(id, "speedstep", values);
                    case "func" when values.Length > 1 && n >= 0 && n < 29: loco.Func[n] = values[1] == "1"; break;
                    case "addr": loco.Addr = n; break;
                    case "name": loco.Name = values.FirstOrDefault() ?? ""; break;
                    case "locodesc" when values.Length > 1: loco.Image = int.Parse(values[1]); return Get(id, name, values);
                    default: return null;
                }
                return Get(id, name, values);
            }
            if (accessories.TryGetValue(id, out var accessory) && name == "state" && n >= 0 && n < accessory.Gates)
            {
                accessory.State = n;
                Console.WriteLine($"accessory {accessory.Addr} state {n}");
                return Get(id, name, values);
            }
            return null;
        }

        /// <summary>The station's own side: its keys and throttles, one change a line on standard input.</summary>
        static void Station()
        {
            for (string line; (line = Console.ReadLine()) != null;)
            {
                var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                int.TryParse(words.ElementAtOrDefault(1), out int id);
                (int id, string name, string[] values) change = words[0] switch
                {
                    "go" or "stop" => (1, words[0], new string[0]),
                    "speed" => (id, "speedstep", words.Skip(2).ToArray()),
                    "dir" or "func" or "state" => (id, words[0], words.Skip(2).ToArray()),
                    _ => (0, null, null),
                };
                lock (gate)
                {
                    string value = change.name == null ? null : Set(change.id, change.name, change.values);
                    Console.WriteLine(value == null ? $"(not understood: {line})" : $"station: {change.id} {value}");
                    if (value != null)
                        Event(change.id, new List<string> { value });
                }
            }
        }
    }
}
