/*
 * Talks to a networked command station over one TCP connection with a line-based text protocol.
 * Commands such as get(1, info, status) go out with a hex reference, and replies and events,
 * framed by a header line and an <END line, are read on a background thread. Connect starts that
 * thread and then runs InitConnection, which loads power state, accessories and locomotives.
 * ProcessData splits buffered text into messages, and Execute hands them to TaskCompletionSources
 * waiting by reference or by object id before raising ReceivedEvent, whose handler updates power
 * mode, speeds, functions and accessory states. Local changes to cars and accessories go back out
 * as set commands, and CV access uses interface "5" on the programming track or "7" otherwise.
 */
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.EventArgs;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Accessories;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.Esu.Platform2
{
    /// <summary>
    /// Each instance registers itself in CommandStations under its IP address string in the
    /// constructor. GetInstance reuses a registered instance instead of building a second one for
    /// the same address.
    /// </summary>
    public abstract class Base : iCommandStation
    {
        private static bool Debug = true;

        public static int EsuDeviceUdpPort { get; } = 6667;
        /// <summary>
        /// Port passed to TcpClient.Connect in NetworkClientReceive.
        /// </summary>
        public static int EsuDeviceTcpPort { get; } = 15471;

        /// <summary>
        /// Registry shared by every instance and subclass, keyed by IPAddress.ToString(). The
        /// constructor fills it, AvailableSmartBoxes and GetInstance read it, and no code here
        /// removes an entry.
        /// </summary>
        private static Dictionary<string, Base> CommandStations { get; } = new Dictionary<string, Base>();

        private Thread networkReceiveThread;
        private TcpClient networkTcpClient;
        /// <summary>
        /// Set by Connect and cleared by the receive thread once its TCP connect ends, either way.
        /// Connect spins on it, and a second Connect made meanwhile returns at once.
        /// </summary>
        private bool isConnecting = false;
        /// <summary>
        /// Set by Disconnect to end the receive loop. When it is set, the end of that loop raises
        /// no ConnectionLost.
        /// </summary>
        private bool isAbort = false;
        /// <summary>
        /// True while ProcessData is parsing, so ProcessBufferIn starts no second pass. ProcessData
        /// clears it when a message is dispatched, or when nothing complete is left to parse.
        /// </summary>
        private bool isProcessing = false;
        private int commandCounter = 0;
        /// <summary>
        /// Raw text appended by the receive thread after each read. ProcessData moves it into
        /// networkBufferInCache before parsing.
        /// </summary>
        private string networkBufferIn = string.Empty;
        /// <summary>
        /// Text not yet parsed into a complete message. It begins at the oldest unfinished message,
        /// or at the lines left after the last END.
        /// </summary>
        private string networkBufferInCache = string.Empty;
        /// <summary>
        /// Reply waiters keyed by the eight-digit hex reference sent with each command. SendCommand
        /// adds them and Execute completes and removes them, both under a lock on this dictionary.
        /// </summary>
        private Dictionary<string, TaskCompletionSource<iResponseMessage>> responseWaitingCommands = new Dictionary<string, TaskCompletionSource<iResponseMessage>>();
        /// <summary>
        /// Event waiters keyed by the object id from an event header ("5" or "7" for CV work).
        /// Every waiter under an id is completed by the same event, and then the key is removed.
        /// </summary>
        private Dictionary<string, TaskCompletionSource<iResponseMessage>[]> responseWaitingEvents = new Dictionary<string, TaskCompletionSource<iResponseMessage>[]>();
        /// <summary>
        /// Event waiters keyed by the reference found in an event body. The car CV reads register
        /// referenz + "C" here, so only the event carrying that reference completes them.
        /// </summary>
        private Dictionary<string, TaskCompletionSource<iResponseMessage>> responseWaitingEventsWithReference = new Dictionary<string, TaskCompletionSource<iResponseMessage>>();
        /// <summary>
        /// Last CV 31/32 selection sent, as "P#page#bank" on the programming track or
        /// "address#page#bank" for PoM; matching keys skip the selector writes. The start value
        /// "###" differs from every key built here, since each starts with "P" or an address, so
        /// the first CV access always writes the selectors.
        /// </summary>
        private string lastCV31CV32 = "###";
        /// <summary>
        /// Same caching for the SUSI selectors CV 897 (slave number) and CV 1021 (bank). The read
        /// and write methods share it, as they share lastCV31CV32.
        /// </summary>
        private string lastSUSI = "###";

        public abstract override string Model { get; }

        /// <summary>
        /// Hides the base member with new. The CV methods read this one: TrackDigitalProg selects
        /// interface "5", and any other value selects "7".
        /// </summary>
        public new eCommandStationPowerMode ProgrammingInterface { get; set; } = eCommandStationPowerMode.TrackDigitalMain;

        public Base(IPAddress ipAddress, Dictionary<string, string> data = null)
        {
            HasManagedCarList = true;
            HasManagedAccessoryList = true;

            IPAddress = ipAddress;

            // Without data, Name and the other info strings are left unset. A key that is missing
            // from data gives an empty string.
            if (data != null)
            {
                Name = data.ContainsKey("hostname") ? data["hostname"] : "";
                Serial = data.ContainsKey("serial") ? data["serial"] : "";
                Revision = data.ContainsKey("revision") ? data["revision"] : "";
                Hardware = data.ContainsKey("hardware") ? data["hardware"] : "";
                Software = data.ContainsKey("software") ? data["software"] : "";
                Ethaddr = data.ContainsKey("ethaddr") ? data["ethaddr"] : "";
            }

            InitializeComponent();

            PowerModeChanged += DrateViaBox_TrackPowerStateChanged;
            ReceivedEvent += DrateViaBox_ReceivedEvent;
            this.Accessories.CollectionChanged += Accessories_CollectionChanged;
            this.Cars.CollectionChanged += Cars_CollectionChanged;
            // Dictionary.Add throws ArgumentException when this address string is already
            // registered. GetInstance avoids that only when the existing entry is of the requested
            // type.
            CommandStations.Add(ipAddress.ToString(), this);
        }

        public IPAddress IPAddress { get; private set; }
        public string Serial { get; private set; }
        public string Revision { get; private set; }
        public string Hardware { get; private set; }
        public string Software { get; private set; }
        public string Ethaddr { get; private set; }
        /// <summary>
        /// Pre-increments on every read, so the first value is 1 ("00000001" in X8) and each call
        /// yields a new number. Both SendCommand and the car CV methods draw from it, so their
        /// references never collide with each other.
        /// </summary>
        private int CommandCounter { get => ++commandCounter; }

        public static void DiscoverDrateViaBoxes()
        {
            DiscoverNetworkListener.DiscoverEsuDevices();
            // Discovery runs until the app sleeps. Static_App_Sleep then stops it and unhooks
            // itself.
            App.Sleep += Static_App_Sleep;
        }

        private static void Static_App_Sleep(object sender, System.EventArgs e)
        {
            DiscoverDrateViaBoxesStop();
        }

        public static void DiscoverDrateViaBoxesStop()
        {
            DiscoverNetworkListener.StopDiscovering();
            App.Sleep -= Static_App_Sleep;
        }

        public static Base[] AvailableSmartBoxes()
        {
            // Builds a copy of the registry values in key enumeration order, so changing the array
            // does not change the registry.
            List<Base> list = new List<Base>();
            foreach (string ip in CommandStations.Keys)
            {
                list.Add(CommandStations[ip]);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns the registered instance when it exists and is a T. Otherwise T is built by
        /// reflection, which needs a public (IPAddress, Dictionary&lt;string, string&gt;)
        /// constructor; without one, GetConstructor returns null and Invoke throws.
        /// </summary>
        public static T GetInstance<T>(IPAddress ipAddress, Dictionary<string, string> data) where T : Base
        {
            if (CommandStations.ContainsKey(ipAddress.ToString()) && CommandStations[ipAddress.ToString()] is T)
            {
                return (T)CommandStations[ipAddress.ToString()];
            }
            else
            {
                // The new instance adds itself to CommandStations in its constructor.
                // OnCommandStationFound is raised only for newly built instances, never for reused
                // ones.
                T commandStation = (T)typeof(T).GetConstructor(new Type[] { typeof(IPAddress), typeof(Dictionary<string, string>) }).Invoke(new object[] { ipAddress, data });
                OnCommandStationFound(new EsuCommandStationFoundEventArgs(commandStation));
                return commandStation;
            }
        }

        private static void OnCommandStationFound(EsuCommandStationFoundEventArgs e)
        {
            // Forwards discovery to the static event of the matching subclass. Other subclasses
            // raise nothing.
            if (e.CommandStation is EsuECoS2)
            {
                EsuECoS2.OnEsuECoS2Found(new EsuECoS2FoundEventArgs((EsuECoS2)e.CommandStation));
            }
            else if (e.CommandStation is DrateViaBox)
            {
                DrateViaBox.OnDrateViaBoxFound(new DrateViaBoxFoundEventArgs((DrateViaBox)e.CommandStation));
            }
        }

        /// <summary>
        /// Only one connect attempt can run at a time. After a Disconnect it connects again.
        /// </summary>
        public override void Connect()
        {
            if (isConnecting) return;
            isAbort = false;

            // Set before the thread starts, so the wait loop below cannot finish before the thread
            // has run.
            isConnecting = true;

            // A new TcpClient and a new thread on each call, because Disconnect closes and
            // disposes the previous client.
            networkTcpClient = new TcpClient();
            networkReceiveThread = new Thread(new ThreadStart(NetworkClientReceive));
            networkReceiveThread.Start();
            // The receive thread sets IsConnected only after its TCP connect succeeds. SendCommand
            // returns null until then, so this waits until the thread's connect attempt has ended.
            while (isConnecting) Thread.Sleep(10);

            // If the TCP connect failed, IsConnected stays false and no initialisation is done.
            if (IsConnected)
                InitConnection();
        }

        public override void Disconnect()
        {
            // isAbort is set first, so the receive loop leaves without raising ConnectionLost once
            // its blocked Read returns or fails after Close. Errors from closing, disposing or
            // aborting are swallowed.
            isAbort = true;
            IsConnected = false;
            try
            {
                if (networkTcpClient != null)
                {
                    networkTcpClient.Close();
                    networkTcpClient.Dispose();
                }
                if (networkReceiveThread != null)
                {
                    networkReceiveThread.Abort();
                }
            }
            catch (Exception) { }
        }

        private void InitConnection()
        {
            // Runs on the caller's thread right after connecting. Each .Result blocks until the
            // receive thread dispatches the reply, and throws if the 10 s timeout cancels it. The
            // reply body holds one line per field, and each line is matched by its prefix.
            string[] responses = SendCommand(eEsuPlatform2Commands.get, "1", "info, status").Result.Message.Split('\n');
            foreach (string response in responses)
            {
                if (response.StartsWith("1 status["))
                {
                    // Only a status containing [GO] counts as digital main power; anything else
                    // sets None.
                    PowerMode = response.Contains("[GO]") ? (ushort)eCommandStationPowerMode.TrackDigitalMain : (ushort)eCommandStationPowerMode.None;
                }
                else if (response.StartsWith("1 ApplicationVersion["))
                {
                    // 21 is the length of "1 ApplicationVersion[". Taking Length - 22 characters
                    // also drops the closing bracket, leaving just the text inside the brackets.
                    Software = response.Substring(21, response.Length - 22);
                }
                else if (response.StartsWith("1 HardwareVersion["))
                {
                    // Same as above with the 18-character "1 HardwareVersion[" prefix.
                    Hardware = response.Substring(18, response.Length - 19);
                }
            }
            // Not awaited. Its reply still reaches Execute, where the reference matches and the
            // waiter is completed.
            SendCommand(eEsuPlatform2Commands.request, "1", "view");

            // Both lists fill through blocking queries. Each Add also fires the CollectionChanged
            // handlers, which send request(id, view) for the new item and block on its reply.
            InitAccessoryList();
            InitCarList();
        }

        private void InitAccessoryList()
        {
            // Each parsed line maps option names to value arrays, and the object id sits under the
            // empty key. mode, symbol and name1 to name3 are all read from the same line.
            Dictionary<string, string[]>[] list = SendCommand(eEsuPlatform2Commands.queryObjects, "11", "mode, symbol, name1, name2, name3").Result.parseMessage();

            foreach (Dictionary<string, string[]> item in list)
            {
                iAccessory accessory = null;
                // Mode "PULSE" builds a Pulse and every other mode builds a Switch, so accessory
                // is never null below.
                if (item["mode"][0] == "PULSE")
                {
                    accessory = new Pulse(this, item[""][0], null, 0);
                }
                else
                {
                    accessory = new Switch(this, item[""][0], null, 0);
                }

                if (accessory != null)
                {
                    accessory.Name1 = item["name1"][0];
                    accessory.Name2 = item["name2"][0];
                    accessory.Name3 = item["name3"][0];
                    // gates is read from the first parsed line and state from the second, in the
                    // order the options were requested.
                    Dictionary<string, string[]>[] answer = SendCommand(eEsuPlatform2Commands.get, item[""][0], "gates, state").Result.parseMessage();
                    List<byte> possibleStates = new List<byte>();
                    try
                    {
                        // A gate count n gives states 0 to n-1; for example "3" gives {0, 1, 2}. A
                        // missing or non-numeric value throws, is swallowed, and leaves
                        // PossibleStates as it was.
                        for (byte Index = 0; Index < byte.Parse(answer[0]["gates"][0]); Index++)
                        {
                            possibleStates.Add(Index);
                        }
                    }
                    catch (Exception) { }
                    if (possibleStates.Count > 0)
                    {
                        accessory.PossibleStates = possibleStates.ToArray();
                    }

                    try
                    {
                        // A symbol that is not a number or is outside byte range falls back to
                        // None. A number in range that has no named enum member is kept as it is.
                        accessory.Symbol = (eEsuAccessoryIcon)byte.Parse(item["symbol"][0]);
                    }
                    catch (Exception)
                    {
                        accessory.Symbol = eEsuAccessoryIcon.None;
                    }

                    // Unlike gates and symbol, a bad state value throws out of InitAccessoryList
                    // and skips the remaining accessories.
                    accessory.SetState(byte.Parse(answer[1]["state"][0]));
                    // A reconnect replaces an entry with the same id, as InitCarList does for locomotives.
                    for (int Index = Accessories.Count - 1; Index >= 0; Index--)
                        if (Accessories[Index].Id == accessory.Id)
                            Accessories.RemoveAt(Index);
                    Accessories.Add(accessory);
                }
            }
        }

        private void InitCarList()
        {
            Dictionary<string, string[]>[] list = SendCommand(eEsuPlatform2Commands.queryObjects, "10", "addr, name, protocol, locodesc").Result.parseMessage();

            foreach (Dictionary<string, string[]> item in list)
            {
                // The addr string goes to the constructor. Id is then overwritten with the
                // station's object id, which the duplicate check below and
                // DrateViaBox_ReceivedEvent compare against.
                Locomotive locomotive = new Locomotive(this, item["addr"][0], null);

                locomotive.Id = item[""][0];
                // ushort.Parse throws for a non-numeric address or one above 65535, which aborts
                // the rest of the list.
                locomotive.Decoder.Address = ushort.Parse(item["addr"][0]);
                locomotive.Name = item["name"][0];
                string protocol = item["protocol"][0];
                // A protocol string not handled by this switch leaves Decoder.Protocol at whatever
                // the Locomotive constructor set.
                switch (protocol)
                {
                    case "MM14":
                        locomotive.Decoder.Protocol = eLocomotiveSpeedSteps.MM14;
                        break;
                    case "MM27":
                        locomotive.Decoder.Protocol = eLocomotiveSpeedSteps.MM27;
                        break;
                    case "MM28":
                        locomotive.Decoder.Protocol = eLocomotiveSpeedSteps.MM28;
                        break;
                    case "DCC14":
                        locomotive.Decoder.Protocol = eLocomotiveSpeedSteps.DCC14;
                        break;
                    case "DCC28":
                        locomotive.Decoder.Protocol = eLocomotiveSpeedSteps.DCC28;
                        break;
                    case "DCC128":
                        locomotive.Decoder.Protocol = eLocomotiveSpeedSteps.DCC128;
                        break;
                    case "SX32":
                        locomotive.Decoder.Protocol = eLocomotiveSpeedSteps.SX32;
                        break;
                    case "MMFKT":
                        locomotive.Decoder.Protocol = eLocomotiveSpeedSteps.MFX;
                        break;
                }
                // locodesc is read as [type, kind, value], and only an integer image type with its
                // value sets the icon.
                if (item["locodesc"].Length > 2 && item["locodesc"][1].Equals("IMAGE_TYPE_INT"))
                {
                    // uint.Parse throws on a non-numeric value, which ends the whole list load.
                    locomotive.RailcomIcon = (eEsuLocoIcon)uint.Parse(item["locodesc"][2]);
                }

                // speedstep is read from the first line and dir from the second. dir "1" means
                // Backward, and any other value means Forward.
                Dictionary<string, string[]>[] speedAnswer = SendCommand(eEsuPlatform2Commands.get, item[""][0], "speedstep, dir").Result.parseMessage();
                locomotive.Decoder.SetSpeed(new Speed(byte.Parse(speedAnswer[0]["speedstep"][0]), (speedAnswer[1]["dir"][0].Equals("1") ? eDirections.Backward : eDirections.Forward)));

                // Functions 0 to 28 are queried one at a time with three options each. Each
                // locomotive therefore costs 30 blocking round trips: one for speed and 29 for
                // functions.
                for (byte Index=0; Index<29; Index++)
                {
                    Function function = locomotive.GetFunction(Index);
                    Dictionary<string, string[]>[] functionAnswer = SendCommand(eEsuPlatform2Commands.get, item[""][0], "func[" + Index.ToString() + "], funcicon[" + Index.ToString() + "], funcexists[" + Index.ToString() + "]").Result.parseMessage();
                    foreach (Dictionary<string, string[]> functionLine in functionAnswer)
                    {
                        // Each function option carries the index first and the value second, hence
                        // [1].
                        if (functionLine.ContainsKey("func"))
                        {
                            function.SetState(functionLine["func"][1].Equals("1"));
                        }
                        else if (functionLine.ContainsKey("funcicon"))
                        {
                            // All values are joined so the flag words can be found wherever they
                            // appear. The second value is parsed as the numeric icon, and a
                            // non-numeric one throws.
                            String value = String.Join(",", functionLine["funcicon"]);
                            Int32 iconInt = Int32.Parse(functionLine["funcicon"][1]);

                            // Only the low byte is kept as the icon; for example 0x0123 becomes
                            // 0x23.
                            function.RailcomIcon = (eFunctionIcon)(byte)(iconInt & 0xFF);
                            // The button type comes from the first word that matches, checked in
                            // the order logic, light, sound. moment and inverted are separate
                            // flags that this code only ever sets to true.
                            if (value.Contains("logic"))
                            {
                                function.ButtonType = eFunctionButtonType.Logical;
                            }
                            else if (value.Contains("light"))
                            {
                                function.ButtonType = eFunctionButtonType.Light;
                            }
                            else if (value.Contains("sound"))
                            {
                                function.ButtonType = eFunctionButtonType.Sound;
                            }
                            else
                            {
                                function.ButtonType = eFunctionButtonType.Default;
                            }

                            if (value.Contains("moment"))
                            {
                                function.IsMoment = true;
                            }
                            if (value.Contains("inverted"))
                            {
                                function.IsInverted = true;
                            }
                        }
                        else if (functionLine.ContainsKey("funcexists") && functionLine["funcexists"][1].Equals("-1"))
                        {
                            // funcexists is requested after funcicon, so "-1" overrides any button
                            // type set from funcicon.
                            function.ButtonType = eFunctionButtonType.Hidden;
                        }
                    }
                }

                // Only the first car with the same Id is removed. The new locomotive is appended
                // at the end, not put back at the old position.
                for (int Index = 0; Index < Cars.Count; Index++)
                {
                    if (Cars[Index].Id == locomotive.Id)
                    {
                        Cars.RemoveAt(Index);
                        break;
                    }
                }
                // Cars.Add fires Cars_CollectionChanged, which sends request(id, view) and blocks
                // on its reply.
                Cars.Add(locomotive);
            }

            return;
        }

        /// <summary>
        /// Runs on its own thread. It connects, then reads until Disconnect sets isAbort or the
        /// connection closes or a read fails; the latter raises ConnectionLost. An error while
        /// processing what was read is swallowed, and the loop goes on.
        /// </summary>
        private void NetworkClientReceive()
        {
            try
            {
                // Blocking connect on this thread; Connect waits on isConnecting meanwhile.
                networkTcpClient.Connect(IPAddress, EsuDeviceTcpPort);
            }
            catch (SocketException)
            {
                // A station that does not answer leaves the instance unconnected.
                isConnecting = false;
                return;
            }
            // IsConnected is set before isConnecting is cleared, so Connect's check after its wait
            // sees the final value.
            IsConnected = true;
            isConnecting = false;

            using (NetworkStream stream = networkTcpClient.GetStream())
            {
                while (!isAbort)
                {
                    try
                    {
                        // At most 2048 bytes are read per pass. A message split across reads is
                        // put back together from the cache in ProcessData.
                        Byte[] readBuffer = new Byte[2048];
                        MemoryStream memoryStream = new MemoryStream();
                        Int32 bytesRead = stream.Read(readBuffer, 0, readBuffer.Length);
                        // Zero bytes means the remote side closed the connection.
                        if (bytesRead == 0) break;
                        memoryStream.Write(readBuffer, 0, bytesRead);
                        if (memoryStream.Length > 0)
                        {
                            // Bytes are decoded as ASCII, so any byte above 127 becomes '?'.
                            networkBufferIn += Encoding.ASCII.GetString(memoryStream.ToArray());
                            ProcessBufferIn();
                        }
                    }
                    catch (IOException) { break; }
                    catch (Exception) { }
                    if (isAbort) break;
                }
            }
            // ConnectionLost is raised only when the loop ended without a Disconnect.
            if (!isAbort) OnConnectionLost(new System.EventArgs());

            if (networkTcpClient.Connected)
            {
                networkTcpClient.Close();
            }
        }

        private Int32 ProcessBufferIn()
        {
            // When a pass is already marked as running, the new text stays in networkBufferIn, and
            // the tail check in ProcessData picks it up.
            if (!isProcessing)
            {
                ProcessData();
            }
            return networkBufferIn.Length;
        }

        private void ProcessData()
        {
            isProcessing = true;
            iResponseMessage receivedMessage = null;
            try
            {
                // Raw text moves into the cache first, so parsing always restarts at the beginning
                // of the oldest unfinished message.
                if (networkBufferIn != string.Empty)
                {
                    networkBufferInCache += networkBufferIn;
                    networkBufferIn = string.Empty;
                }
                // Trim drops the whitespace around the whole cache, so a trailing newline adds no
                // empty last line. Example: a REPLY with its END followed by the first half of an
                // EVENT dispatches the reply and keeps the EVENT lines. The recursive call then
                // finds no END and leaves those lines for the next read.
                String[] arrStrLines = networkBufferInCache.Trim().Split('\n');
                for (int Index = 0; Index < arrStrLines.Length; Index++)
                {
                    String strLine = arrStrLines[Index];
                    // A header line starts a new message object. A line beginning "<" that is
                    // neither REPLY nor EVENT is skipped and keeps the current message.
                    if (strLine.StartsWith("<") && !strLine.StartsWith("<END"))
                    {
                        if (strLine.StartsWith("<REPLY"))
                        {
                            receivedMessage = new ResponseMessageCommand();
                            receivedMessage.Header = strLine.Trim();
                        }
                        else if (strLine.StartsWith("<EVENT"))
                        {
                            receivedMessage = new ResponseMessageEvent();
                            receivedMessage.Header = strLine.Trim();
                        }
                        continue;
                    }
                    else if (strLine.StartsWith("<END"))
                    {
                        receivedMessage.Footer = strLine.Trim();
                        if (arrStrLines.Length > Index + 1)
                        {
                            // Example: five lines with END at index 2 leave 5 - 2 - 1 = 2 lines,
                            // copied from index 3.
                            String[] newBufferLines = new String[arrStrLines.Length - Index - 1];
                            Array.Copy(arrStrLines, Index + 1, newBufferLines, 0, newBufferLines.Length);
                            networkBufferInCache = String.Join("\n", newBufferLines);
                        }
                        else
                        {
                            networkBufferInCache = String.Empty;
                        }
                        Execute(receivedMessage);
                        isProcessing = false;
                        break;
                    }
                    else
                    {
                        // Body lines are joined with \n, and lines that come before any header are
                        // dropped.
                        if (receivedMessage != null)
                        {
                            if (receivedMessage.Message != string.Empty) receivedMessage.Message += "\n";
                            receivedMessage.Message += strLine.Trim();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any parse error, or any exception from Execute or a ReceivedEvent handler,
                // discards all buffered text, including the start of a following message.
                networkBufferInCache = String.Empty;
            }
            // Recursion continues while a message was dispatched (isProcessing cleared at its END
            // line) and the cache holds more, so several messages from one read are all
            // dispatched; a partial message waits for the next read.
            if (networkBufferIn.Length > 0 || (!isProcessing && networkBufferInCache.Length > 0))
            {
                ProcessData();
            }
            else
            {
                isProcessing = false;
            }
        }

        private void Execute(iResponseMessage responseMessage)
        {
            // Runs on the receive thread inside ProcessData. Waiter continuations and
            // ReceivedEvent handlers may therefore run on that thread too.
            if (responseMessage.GetType() == typeof(ResponseMessageCommand))
            {
                responseMessage.Header.Substring(7, responseMessage.Header.Length - 8);

                // The reference comes from the REPLY header; a header containing
                // reference["0000001A"] yields 0000001A. A reply whose reference has no waiter is
                // not raised anywhere.
                var match = Regex.Match(responseMessage.Header, @"reference\[""([A-Z0-9]+)""\]"
                    , RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    var reference = match.Groups[1].Value;
                    lock (responseWaitingCommands)
                    {
                        if (responseWaitingCommands.ContainsKey(reference))
                        {
                            responseWaitingCommands[reference].SetResult(responseMessage);
                            responseWaitingCommands.Remove(reference);
                            return;
                        }
                    }
                }
            }
            else if (responseMessage.GetType() == typeof(ResponseMessageEvent))
            {
                // Strips "<EVENT " (7 characters) and the final ">"; for example "<EVENT 1000>"
                // becomes "1000".
                var idx = responseMessage.Header.Substring(7, responseMessage.Header.Length - 8);

                var reference = string.Empty;
                var answer = responseMessage.parseMessage();
                // If several lines carry a reference, the last one wins.
                foreach (var line in answer)
                {
                    foreach (var key in line.Keys)
                    {
                        if (key.Equals("reference"))
                        {
                            reference = line[key][0];
                        }
                    }
                }

                // An event whose reference is registered completes only that waiter. An unknown
                // reference counts as none, and then every waiter registered for the header id is
                // completed and the id removed.
                if (!reference.Equals(string.Empty))
                {
                    if (responseWaitingEventsWithReference.ContainsKey(reference))
                    {
                        responseWaitingEventsWithReference[reference].SetResult(responseMessage);
                        responseWaitingEventsWithReference.Remove(reference);
                    }
                    else
                    {
                        reference = string.Empty;
                    }
                }
                if (reference.Equals(string.Empty))
                {
                    if (responseWaitingEvents.ContainsKey(idx))
                    {
                        foreach (TaskCompletionSource<iResponseMessage> response in responseWaitingEvents[idx])
                        {
                            response.SetResult(responseMessage);
                        }
                        responseWaitingEvents.Remove(idx);
                    }
                }

                // Every event is raised, including those that already completed a waiter.
                OnReceivedEvent(new EsuDeviceReceivedEventEventArgs(responseMessage));
            }

        }

        /// <summary>
        /// Returns null rather than a task when not connected, so callers must be connected before
        /// awaiting it or reading .Result. A reference is appended to options unless the caller
        /// already gave one, and then the reply is matched on the caller's reference.
        /// </summary>
        public Task<iResponseMessage> SendCommand(eEsuPlatform2Commands command, string id, string options = null)
        {
            if (IsConnected)
            {
                // Each call takes a fresh counter value formatted as eight hex digits; counter 26
                // gives "0000001A".
                string responseReference = CommandCounter.ToString("X8");
                if (options == null)
                {
                    options = "reference[\"" + responseReference + "\"]";
                }
                else if (!options.Contains("reference["))
                {
                    options = options + ", reference[\"" + responseReference + "\"]";
                }
                else
                {
                    // A caller reference that does not match this pattern keeps the generated
                    // value as the waiter key.
                    var match = Regex.Match(options, @"reference\[""([A-Z0-9]+)""\]"
                        , RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        responseReference = match.Groups[1].Value;
                    }
                }
                // Example: set with id "1" and options "go" becomes set(1, go,
                // reference["00000001"]); no line ending is appended.
                string commandString = command + "(" + id + ", " + options + ")";

                NetworkStream stream = networkTcpClient.GetStream();
                TaskCompletionSource<iResponseMessage> response = new TaskCompletionSource<iResponseMessage>();
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(10000);

                Byte[] data = Encoding.ASCII.GetBytes(commandString);
                // The waiter is registered before the write, so a fast reply cannot arrive before
                // it exists. Add throws if a reply with the same reference is still pending.
                lock (responseWaitingCommands)
                    responseWaitingCommands.Add(responseReference, response);
                stream.Write(data, 0, data.Length);
                // After 10000 ms the task is cancelled, so await throws TaskCanceledException and
                // .Result throws AggregateException. Cancelling a task that already has a result
                // has no effect.
                cancellationTokenSource.Token.Register(() => response.TrySetCanceled());

                return response.Task;
            }
            return null;
        }

        /// <summary>
        /// The waiter is keyed by interface id and registered before any command, so the result
        /// event cannot slip past it. The event's reference is not in
        /// responseWaitingEventsWithReference, so Execute completes all waiters for the interface.
        /// The wait on that event has no timeout of its own.
        /// </summary>
        public override async Task<bool> ReadCV(iAccessory accessory, ConfigurationVariable cv)
        {
            bool response = false;
            String referenz = DateTime.Now.ToLongTimeString().GetHashCode().ToString("X8");
            string interfaceId = ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg ? "5" : "7";

            TaskCompletionSource<iResponseMessage> responseEvent = new TaskCompletionSource<iResponseMessage>();

            // The array is rebuilt with the new waiter appended, so several callers on the same
            // interface all receive the same next event.
            if (responseWaitingEvents.ContainsKey(interfaceId))
            {
                List<TaskCompletionSource<iResponseMessage>> storage = new List<TaskCompletionSource<iResponseMessage>>();
                storage.AddRange(responseWaitingEvents[interfaceId]);
                storage.Add(responseEvent);
                responseWaitingEvents[interfaceId] = storage.ToArray();
            }
            else
            {
                responseWaitingEvents.Add(interfaceId, new TaskCompletionSource<iResponseMessage>[] { responseEvent });
            }

            await SendCommand(eEsuPlatform2Commands.request, interfaceId, "view");
            if (ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg)
            {
                await SendCommand(eEsuPlatform2Commands.set, interfaceId, "current[normal], stayinprog[1], mode[readdccdirectaccessory], cv[" + cv.Index + "], reference[\"" + referenz + "\"]");
            }
            else
            {
                await SendCommand(eEsuPlatform2Commands.set, interfaceId, "readback[0], mode[readdccpomaccessory], addr[" + accessory.Address + "], cv[" + cv.Index + "], reference[\"" + referenz + "\"]");
            }
            iResponseMessage cmm = await responseEvent.Task;
            // A cv entry counts as read only when its third value is "ok". The second value is
            // taken as the CV value: for values 29, 6, ok, cv.Value becomes 6. The byte cast keeps
            // the low 8 bits, so 300 would become 44.
            foreach (Dictionary<string, string[]> element in cmm.parseMessage())
            {
                foreach (string key in element.Keys)
                {
                    if (key.Equals("cv") && element[key].Length > 2 && element[key][2].Equals("ok"))
                    {
                        cv.Value = (byte)int.Parse(element[key][1]);
                        response = true;
                    }
                }
            }
            // Ends the view requested at the start. On the programming track the mode is reset
            // afterwards.
            await SendCommand(eEsuPlatform2Commands.release, interfaceId, "view");
            if (ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg)
            {
                // GLEIS SPERREN
                await SendCommand(eEsuPlatform2Commands.set, interfaceId, "mode[none]");
            }
            return response;
        }

        /// <summary>
        /// Unlike the accessory read, the result waiter is keyed by referenz + "C", the reference
        /// of the final read command. Its 10 s cancellation is registered after that command's
        /// reply. A and B tag the CV 31 and CV 32 selector writes.
        /// </summary>
        public async override Task<bool> ReadCV(iCar car, ConfigurationVariable cv)
        {
            bool response = false;
            int AddressPomvalue = CommandCounter;
            string referenz = AddressPomvalue.ToString("X8");
            string interfaceId = ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg ? "5" : "7";

            // Wait blocks, so this part runs synchronously on the calling thread before the first
            // await.
            SendCommand(eEsuPlatform2Commands.request, interfaceId, "view").Wait();
            TaskCompletionSource<iResponseMessage> responseEvent = new TaskCompletionSource<iResponseMessage>();
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(10000);
            // Add throws if the key is still registered. Because of the counter, the key differs
            // on every call.
            responseWaitingEventsWithReference.Add(referenz+"C", responseEvent);

            if (ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg)
            {
                // Example: page 0 and bank 16 on the programming track give the key "P#0#16". A
                // second read with the same page and bank skips both selector writes.
                if (!lastCV31CV32.Equals("P#" + cv.Page + "#" + cv.Bank))
                {
                    lastCV31CV32 = "P#" + cv.Page + "#" + cv.Bank;
                    SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[31, " + cv.Page + "], reference[\"" + referenz + "A\"]").Wait();
                    SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[32, " + cv.Bank + "], reference[\"" + referenz + "B\"]").Wait();
                }
                await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[readdccdirect], cv[" + cv.Index + "], reference[\"" + referenz + "C\"]");
            }
            else
            {
                // For PoM the key also includes the decoder address, as in "3#0#16", so switching
                // locomotives rewrites CV 31/32.
                if (!lastCV31CV32.Equals(car.Decoder.Address + "#" + cv.Page + "#" + cv.Bank))
                {
                    lastCV31CV32 = car.Decoder.Address + "#" + cv.Page + "#" + cv.Bank;
                    SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[31, " + cv.Page + "], reference[\"" + referenz + "A\"]").Wait();
                    SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[32, " + cv.Bank + "], reference[\"" + referenz + "B\"]").Wait();
                }
                await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[readdccpomloco], addr[" + car.Decoder.Address + "], cv[" + cv.Index + "], reference[\"" + referenz + "C\"]");
            }
            // The timeout starts only here, after the read command's reply. An event that arrived
            // earlier has already completed responseEvent.
            cancellationTokenSource.Token.Register(() => responseEvent.TrySetCanceled());

            iResponseMessage cmm = await responseEvent.Task;
            cancellationTokenSource.Dispose();

            foreach (Dictionary<string, string[]> element in cmm.parseMessage())
            {
                foreach (string key in element.Keys)
                {
                    if (key.Equals("cv") && element[key].Length > 2 && element[key][2].Equals("ok"))
                    {
                        cv.SetValueFromRead((byte)int.Parse(element[key][1]), true);
                        response = true;
                    }
                }
            }
            await SendCommand(eEsuPlatform2Commands.release, interfaceId, "view");
            return response;
        }

        /// <summary>
        /// Same flow as the car ReadCV, but CV 31 and 32 are forced to 0. The SUSI selectors CV 897
        /// (slave number) and CV 1021 (bank) are written when lastSUSI changes, reusing the A and B
        /// references of the CV 31/32 writes.
        /// </summary>
        public async override Task<bool> ReadSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            bool response = false;
            int AddressPomvalue = CommandCounter;
            string referenz = AddressPomvalue.ToString("X8");
            string interfaceId = ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg ? "5" : "7";

            SendCommand(eEsuPlatform2Commands.request, interfaceId, "view").Wait();
            TaskCompletionSource<iResponseMessage> responseEvent = new TaskCompletionSource<iResponseMessage>();
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(10000);
            responseWaitingEventsWithReference.Add(referenz + "C", responseEvent);

            if (ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg)
            {
                // The key "P#0#0" lives in the same cache as ReadCV and WriteCV. A later ReadCV
                // with another page or bank therefore writes CV 31/32 again.
                if (!lastCV31CV32.Equals("P#0#0"))
                {
                    lastCV31CV32 = "P#0#0";
                    SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[31, 0], reference[\"" + referenz + "A\"]").Wait();
                    SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[32, 0], reference[\"" + referenz + "B\"]").Wait();
                }
                if (!lastSUSI.Equals("P#" + cv.Decoder.SusiSlave + "#" + cv.Bank))
                {
                    lastSUSI = "P#" + cv.Decoder.SusiSlave + "#" + cv.Bank;
                    SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[897, " + cv.Decoder.SusiSlave + "], reference[\"" + referenz + "A\"]").Wait();
                    SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[1021, " + cv.Bank + "], reference[\"" + referenz + "B\"]").Wait();
                }
                await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[readdccdirect], cv[" + cv.Index + "], reference[\"" + referenz + "C\"]");
            }
            else
            {
                if (!lastCV31CV32.Equals(car.Decoder.Address + "#0#0"))
                {
                    lastCV31CV32 = car.Decoder.Address + "#0#0";
                    SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[31, 0], reference[\"" + referenz + "A\"]").Wait();
                    SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[32, 0], reference[\"" + referenz + "B\"]").Wait();
                }
                if (!lastSUSI.Equals(car.Decoder.Address + "#" + cv.Decoder.SusiSlave + "#" + cv.Bank))
                {
                    lastSUSI = car.Decoder.Address + "#" + cv.Decoder.SusiSlave + "#" + cv.Bank;
                    SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[897, " + cv.Decoder.SusiSlave + "], reference[\"" + referenz + "A\"]").Wait();
                    SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[1021, " + cv.Bank + "], reference[\"" + referenz + "B\"]").Wait();
                }
                await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[readdccpomloco], addr[" + car.Decoder.Address + "], cv[" + cv.Index + "], reference[\"" + referenz + "C\"]");
            }
            cancellationTokenSource.Token.Register(() => responseEvent.TrySetCanceled());

            iResponseMessage cmm = await responseEvent.Task;
            cancellationTokenSource.Dispose();

            foreach (Dictionary<string, string[]> element in cmm.parseMessage())
            {
                foreach (string key in element.Keys)
                {
                    if (key.Equals("cv") && element[key].Length > 2 && element[key][2].Equals("ok"))
                    {
                        cv.SetValueFromRead((byte)int.Parse(element[key][1]));
                        response = true;
                    }
                }
            }
            // Unlike ReadCV, the release is blocked on with Wait rather than awaited.
            SendCommand(eEsuPlatform2Commands.release, interfaceId, "view").Wait();
            return response;
        }

        /// <summary>
        /// Accessory CV write, the counterpart of ReadCV(iAccessory): interface "5" on the
        /// programming track, "7" (PoM) otherwise; true when the next event reports the CV "ok".
        /// </summary>
        public override async Task<bool> WriteCV(iAccessory accessory, ConfigurationVariable cv)
        {
            bool response = false;
            String referenz = DateTime.Now.ToLongTimeString().GetHashCode().ToString("X8");
            string interfaceId = ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg ? "5" : "7";

            TaskCompletionSource<iResponseMessage> responseEvent = new TaskCompletionSource<iResponseMessage>();
            if (responseWaitingEvents.ContainsKey(interfaceId))
            {
                List<TaskCompletionSource<iResponseMessage>> storage = new List<TaskCompletionSource<iResponseMessage>>();
                storage.AddRange(responseWaitingEvents[interfaceId]);
                storage.Add(responseEvent);
                responseWaitingEvents[interfaceId] = storage.ToArray();
            }
            else
            {
                responseWaitingEvents.Add(interfaceId, new TaskCompletionSource<iResponseMessage>[] { responseEvent });
            }

            await SendCommand(eEsuPlatform2Commands.request, interfaceId, "view");
            if (ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg)
            {
                // The value sent is what ConfigurationVariable.GetFullByteCV returns for cv.
                await SendCommand(eEsuPlatform2Commands.set, interfaceId, "current[normal], stayinprog[1], mode[writedccdirectaccessory], cv[" + cv.Index + ", " + ConfigurationVariable.GetFullByteCV(cv) + "], reference[\"" + referenz + "\"]");
            }
            else
            {
                await SendCommand(eEsuPlatform2Commands.set, interfaceId, "readback[0], mode[writedccpomaccessory], addr[" + accessory.Address + "], cv[" + cv.Index + ", " + ConfigurationVariable.GetFullByteCV(cv) + "], reference[\"" + referenz + "\"]");
            }
            iResponseMessage cmm = await responseEvent.Task;
            foreach (Dictionary<string, string[]> element in cmm.parseMessage())
            {
                foreach (string key in element.Keys)
                {
                    // Success needs "ok" as the third value; the value reported back is not
                    // compared with the one written.
                    if (key.Equals("cv") && element[key].Length > 2 && element[key][2].Equals("ok"))
                    {
                        response = true;
                    }
                }
            }
            await SendCommand(eEsuPlatform2Commands.release, interfaceId, "view");
            if (ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg)
            {
                await SendCommand(eEsuPlatform2Commands.set, interfaceId, "mode[none]");
            }
            return response;
        }

        /// <summary>
        /// The waiter is keyed by interface id, as in the accessory methods, not by reference. It
        /// is completed by the next event for that interface that no reference-keyed waiter claims.
        /// Every command is awaited, so each reply arrives before the next command is sent.
        /// </summary>
        public async override Task<bool> WriteCV(iCar car, ConfigurationVariable cv)
        {
            bool response = false;
            int AddressPomvalue = CommandCounter;
            string referenz = AddressPomvalue.ToString("X8");
            string interfaceId = ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg ? "5" : "7";

            TaskCompletionSource<iResponseMessage> responseEvent = new TaskCompletionSource<iResponseMessage>();

            if (responseWaitingEvents.ContainsKey(interfaceId))
            {
                List<TaskCompletionSource<iResponseMessage>> storage = new List<TaskCompletionSource<iResponseMessage>>();
                storage.AddRange(responseWaitingEvents[interfaceId]);
                storage.Add(responseEvent);
                responseWaitingEvents[interfaceId] = storage.ToArray();
            }
            else
            {
                responseWaitingEvents.Add(interfaceId, new TaskCompletionSource<iResponseMessage>[] { responseEvent });
            }

            await SendCommand(eEsuPlatform2Commands.request, interfaceId, "view");
            if (ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg)
            {
                // lastCV31CV32 is shared with the reads, so a write after a read of the same page
                // and bank sends no selector writes.
                if (!lastCV31CV32.Equals("P#" + cv.Page + "#" + cv.Bank))
                {
                    lastCV31CV32 = "P#" + cv.Page + "#" + cv.Bank;
                    await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[31, " + cv.Page + "], reference[\"" + referenz + "A\"]");
                    await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[32, " + cv.Bank + "], reference[\"" + referenz + "B\"]");
                }
                await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[" + cv.Index + ", " + ConfigurationVariable.GetFullByteCV(cv) + "], reference[\"" + referenz + "C\"]");
            }
            else
            {
                if (!lastCV31CV32.Equals(car.Decoder.Address + "#" + cv.Page + "#" + cv.Bank))
                {
                    lastCV31CV32 = car.Decoder.Address + "#" + cv.Page + "#" + cv.Bank;
                    await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[31, " + cv.Page + "], reference[\"" + referenz + "A\"]");
                    await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[32, " + cv.Bank + "], reference[\"" + referenz + "B\"]");
                }
                await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[" + cv.Index + ", " + ConfigurationVariable.GetFullByteCV(cv) + "], reference[\"" + referenz + "C\"]");
            }
            iResponseMessage cmm = await responseEvent.Task;
            foreach (Dictionary<string, string[]> element in cmm.parseMessage())
            {
                foreach (string key in element.Keys)
                {
                    if (key.Equals("cv") && element[key].Length > 2 && element[key][2].Equals("ok"))
                    {
                        response = true;
                    }
                }
            }
            await SendCommand(eEsuPlatform2Commands.release, interfaceId, "view");
            return response;
        }

        public async override Task<bool> WriteSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            bool response = false;
            int AddressPomvalue = CommandCounter;
            string referenz = AddressPomvalue.ToString("X8");
            string interfaceId = ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg ? "5" : "7";

            TaskCompletionSource<iResponseMessage> responseEvent = new TaskCompletionSource<iResponseMessage>();

            if (responseWaitingEvents.ContainsKey(interfaceId))
            {
                List<TaskCompletionSource<iResponseMessage>> storage = new List<TaskCompletionSource<iResponseMessage>>();
                storage.AddRange(responseWaitingEvents[interfaceId]);
                storage.Add(responseEvent);
                responseWaitingEvents[interfaceId] = storage.ToArray();
            }
            else
            {
                responseWaitingEvents.Add(interfaceId, new TaskCompletionSource<iResponseMessage>[] { responseEvent });
            }

            await SendCommand(eEsuPlatform2Commands.request, interfaceId, "view");
            if (ProgrammingInterface == eCommandStationPowerMode.TrackDigitalProg)
            {
                if (!lastCV31CV32.Equals("P#0#0"))
                {
                    lastCV31CV32 = "P#0#0";
                    await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[31, 0], reference[\"" + referenz + "A\"]");
                    await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[32, 0], reference[\"" + referenz + "B\"]");
                }
                if (!lastSUSI.Equals("P#" + cv.Decoder.SusiSlave + "#" + cv.Bank))
                {
                    lastSUSI = "P#" + cv.Decoder.SusiSlave + "#" + cv.Bank;
                    await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[897, " + cv.Decoder.SusiSlave + "], reference[\"" + referenz + "A\"]");
                    await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[1021, " + cv.Bank + "], reference[\"" + referenz + "B\"]");
                }
                // Unlike WriteCV, cv.Value is sent as it is, not through GetFullByteCV.
                await SendCommand(eEsuPlatform2Commands.set, "5", "current[normal], stayinprog[1], mode[writedccdirect], cv[" + cv.Index + ", " + cv.Value + "], reference[\"" + referenz + "C\"]");
            }
            else
            {
                if (!lastCV31CV32.Equals(car.Decoder.Address + "#0#0"))
                {
                    lastCV31CV32 = car.Decoder.Address + "#0#0";
                    await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[31, 0], reference[\"" + referenz + "A\"]");
                    await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[32, 0], reference[\"" + referenz + "B\"]");
                }
                if (!lastSUSI.Equals(car.Decoder.Address + "#" + cv.Decoder.SusiSlave + "#" + cv.Bank))
                {
                    lastSUSI = car.Decoder.Address + "#" + cv.Decoder.SusiSlave + "#" + cv.Bank;
                    await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[897, " + cv.Decoder.SusiSlave + "], reference[\"" + referenz + "A\"]");
                    await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[1021, " + cv.Bank + "], reference[\"" + referenz + "B\"]");
                }
                await SendCommand(eEsuPlatform2Commands.set, "7", "readback[0], mode[writedccpomloco], addr[" + car.Decoder.Address + "], cv[" + cv.Index + ", " + cv.Value + "], reference[\"" + referenz + "C\"]");
            }
            iResponseMessage cmm = await responseEvent.Task;
            foreach (Dictionary<string, string[]> element in cmm.parseMessage())
            {
                foreach (string key in element.Keys)
                {
                    if (key.Equals("cv") && element[key].Length > 2 && element[key][2].Equals("ok"))
                    {
                        response = true;
                    }
                }
            }
            await SendCommand(eEsuPlatform2Commands.release, interfaceId, "view");
            return response;
        }

        private void DrateViaBox_TrackPowerStateChanged(object sender, CommandStationPowerModeChangedEventArgs e)
        {
            // Digital main or booster among the new modes sends go. Any other set of modes,
            // including TrackDigitalProg alone, sends stop. The reply is not awaited.
            if (Array.IndexOf(e.Modes, eCommandStationPowerMode.TrackDigitalMain) > -1 || Array.IndexOf(e.Modes, eCommandStationPowerMode.TrackBooster) > -1)
            {
                SendCommand(eEsuPlatform2Commands.set, "1", "go");
            }
            else
            {
                SendCommand(eEsuPlatform2Commands.set, "1", "stop");
            }
        }

        public event EventHandler<EsuDeviceReceivedEventEventArgs> ReceivedEvent;

        private void OnReceivedEvent(EsuDeviceReceivedEventEventArgs e)
        {
            ReceivedEvent?.Invoke(this, e);
        }

        private void DrateViaBox_ReceivedEvent(object sender, EsuDeviceReceivedEventEventArgs e)
        {
            // The header text after "<EVENT " is parsed as an int, so a non-numeric id throws into
            // the catch in ProcessData, which empties the buffer. Id 1 is handled as station
            // status, 1000–9999 as cars and 20000–29999 as accessories; other ids are ignored.
            int idx = int.Parse(e.Message.Header.Substring(7, e.Message.Header.Length - 8));
            if (idx == 1)
            {
                var answer = e.Message.parseMessage();
                foreach (var line in answer)
                {
                    if (line.ContainsKey("status"))
                    {
                        // Status "GO" means main power; anything else means None.
                        PowerMode = line["status"][0] == "GO" ? (ushort)eCommandStationPowerMode.TrackDigitalMain : (ushort)eCommandStationPowerMode.None;
                    }
                }
            }
            else if (idx >= 1000 && idx <= 9999)
            {
                iCar car = null;
                for (int Index = 0; Index < Cars.Count; Index++)
                {
                    if (Cars[Index].Id.Equals(idx.ToString()))
                    {
                        car = Cars[Index];
                        break;
                    }
                }
                if (car != null)
                {
                    var answer = e.Message.parseMessage();
                    foreach (var line in answer)
                    {
                        // Each option keeps the other part of Speed: dir keeps the current step
                        // and speedstep keeps the current direction. dir "0" means Forward and any
                        // other value Backward, while InitCarList treats only "1" as Backward.
                        if (line.ContainsKey("dir") && car.GetType() == typeof(Locomotive))
                        {
                            ((Locomotive)car).Decoder.SetSpeed(new Speed(((Locomotive)car).Decoder.Speed.Step, (line["dir"][0] == "0" ? eDirections.Forward : eDirections.Backward)));
                        }
                        if (line.ContainsKey("speedstep") && car.GetType() == typeof(Locomotive))
                        {
                            ((Locomotive)car).Decoder.SetSpeed(new Speed(byte.Parse(line["speedstep"][0]), ((Locomotive)car).Decoder.Speed.Direction));
                        }
                        if (line.ContainsKey("func") && car.GetType() == typeof(Locomotive))
                        {
                            // func values are the index and then the state. The index is parsed as
                            // an int and cast to byte, and the state is on only for "1".
                            car.GetFunction((byte)int.Parse(line["func"][0])).SetState(line["func"][1].Equals("1"));
                        }
                    }
                }
            }
            else if (idx >= 20000 && idx <= 29999)
            {
                iAccessory accessory = null;
                for (int Index = 0; Index < Accessories.Count; Index++)
                {
                    if (Accessories[Index].Id.Equals(idx.ToString()))
                    {
                        accessory = Accessories[Index];
                        break;
                    }
                }
                if (accessory != null)
                {
                    var answer = e.Message.parseMessage();
                    foreach (var line in answer)
                    {
                        if (line.ContainsKey("state"))
                        {
                            accessory.SetState(byte.Parse(line["state"][0]));
                        }
                        else if (line.ContainsKey("switching"))
                        {
                            // Only "0" means not switching; any other value means switching.
                            accessory.SetIsSwitching((line["switching"][0].Equals("0") ? 0 : 1) == 0 ? false : true);
                        }
                    }
                }
            }
        }

        private void Cars_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (iCar car in e.NewItems)
                {
                    if (car.GetType() == typeof(Locomotive))
                    {
                        // Blocks on the reply of request(id, view) for each added Locomotive;
                        // other car types send nothing. Without a connection SendCommand returns
                        // null, and .Result then throws.
                        iResponseMessage returnValue = SendCommand(eEsuPlatform2Commands.request, car.Id, "view").Result;
                    }
                }
            }
        }

        private void Accessories_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (iAccessory accessory in e.NewItems)
                {
                    // Same as for cars, for every added accessory whatever its type.
                    iResponseMessage returnValue = SendCommand(eEsuPlatform2Commands.request, accessory.Id, "view").Result;
                }
            }
        }

        protected override void Accessory_StateChanged(object sender, AccessoryStateChangedEventArgs e)
        {
            // The reply is not awaited, and the local accessory state is not changed here.
            SendCommand(eEsuPlatform2Commands.set, e.Accessory.Id, "state[" + e.NewValue + "]");
        }

        protected override void Car_SetFunctionState(object sender, CarFunctionStateChangedEventArgs e)
        {
            // The station's reply is awaited before the local state is set, so a request cancelled
            // after 10 s throws before the state changes.
            iResponseMessage returnValue = SendCommand(eEsuPlatform2Commands.set, e.Car.Id, "func[" + e.Number + ", " + (e.Value ? "1" : "0") + "]").Result;
            e.Car.GetFunction(e.Number).SetState(e.Value);
        }

        protected override void Locomotive_SetSpeed(object sender, LocomotiveSpeedChangedEventArgs e)
        {
            if (e.Value.GetType() == typeof(SpeedEmergencyStop))
            {
                // Emergency stop sends only stop, with no direction or step.
                SendCommand(eEsuPlatform2Commands.set, e.Locomotive.Id, "stop");
            }
            else
            {
                // Forward is sent as "0", and any other direction as "1".
                SendCommand(eEsuPlatform2Commands.set, e.Locomotive.Id, "dir[" + ((e.Value).Direction == eDirections.Forward ? "0" : "1") + "], speedstep[" + (e.Value).Step + "]");
            }
        }

        public override bool IsPowerModeSimultaneouslySupported
        {
            get
            {
                return true;
            }
        }

        public override eCommandStationPowerMode[] SupportedPowerModes
        {
            get
            {
                // Only main and programming track are listed. TrackBooster, which the power
                // handler also treats as go, is not in this list.
                return new eCommandStationPowerMode[] { eCommandStationPowerMode.TrackDigitalMain, eCommandStationPowerMode.TrackDigitalProg };
            }
        }
    }
}
