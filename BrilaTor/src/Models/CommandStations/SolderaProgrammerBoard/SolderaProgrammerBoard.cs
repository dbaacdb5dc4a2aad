/*
 * Turns an ISolderaProgrammerBoardHardware into a command station. A static registry keyed by
 * board Id holds one wrapper per board: the constructor fills it, GetInstance reuses it, and a
 * first sighting raises SolderaProgrammerBoardFound, while USB discovery runs through a
 * DependencyService plugin until the app sleeps. Once the board's Connected event arrives, the
 * status command "01" sets the Railcom flag and PowerMode. Power and Railcom changes then send
 * four-digit track commands and read the status again. Speed and function changes send the car's
 * whole state as hex text, and CV reads and writes first select page and bank through CV31/CV32,
 * cached per address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Extensions;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;
using Xamarin.Forms;

namespace BrilaTor.Models.CommandStations.SolderaProgrammerBoard
{
    public class SolderaProgrammerBoard : iCommandStation
    {
        /// <summary>
        /// ReadProgrammerState writes this field directly instead of the property. The setter
        /// raises HasUsingRailcomChanged, whose handler sends a command and calls
        /// ReadProgrammerState again.
        /// </summary>
        private bool isUsingRailcom;

        public static string SolderaProgrammerBoardVendorId = "0403";
        public static string SolderaProgrammerBoardDeviceId = "6015";

        /// <summary>
        /// Returns a snapshot array in dictionary enumeration order; boards registered later are
        /// not in it.
        /// </summary>
        public static SolderaProgrammerBoard[] AvailableSolderaProgrammerBoards()
        {
            List<SolderaProgrammerBoard> solderaProgrammerBoards = new List<SolderaProgrammerBoard>();
            foreach (string key in SolderaProgrammerBoards.Keys)
            {
                solderaProgrammerBoards.Add(SolderaProgrammerBoards[key]);
            }
            return solderaProgrammerBoards.ToArray();
        }

        /// <summary>
        /// Filled only by the constructor, keyed by the hardware Id.
        /// </summary>
        private static Dictionary<string, SolderaProgrammerBoard> SolderaProgrammerBoards = new Dictionary<string, SolderaProgrammerBoard>();

        /// <summary>
        /// Returns the registered wrapper when the Id is known; only a first sighting creates one
        /// and raises SolderaProgrammerBoardFound.
        /// </summary>
        public static SolderaProgrammerBoard GetInstance(ISolderaProgrammerBoardHardware board)
        {
            if (SolderaProgrammerBoards.ContainsKey(board.Id))
            {
                return SolderaProgrammerBoards[board.Id];
            }
            // The constructor adds itself to the registry, so the next call with this Id takes the
            // branch above. Constructing directly with an Id that is already registered makes
            // Dictionary.Add throw.
            SolderaProgrammerBoard SolderaProgrammerBoard = new SolderaProgrammerBoard(board);
            OnSolderaProgrammerBoardFound(new SolderaProgrammerBoardFoundEventArgs(SolderaProgrammerBoard));
            return SolderaProgrammerBoard;
        }

        public static event EventHandler<SolderaProgrammerBoardFoundEventArgs> SolderaProgrammerBoardFound;
        private static void OnSolderaProgrammerBoardFound(SolderaProgrammerBoardFoundEventArgs e)
        {
            var handler = SolderaProgrammerBoardFound;
            // The new wrapper is passed as sender, so handlers get it without reading the event
            // args.
            handler?.Invoke(e.SolderaProgrammerBoard, e);
        }

        public static void DiscoverSolderaProgrammerBoards()
        {
            // DependencyService.Get yields null when no platform implementation is registered.
            // Discovery is then skipped, but the App.Sleep handler is still added.
            ISolderaProgrammerBoardDiscoverOverUsb plugin = DependencyService.Get<ISolderaProgrammerBoardDiscoverOverUsb>();
            if (plugin != null)
            {
                plugin.StartDiscovering();
            }
            App.Sleep += Static_App_Sleep;
        }

        /// <summary>
        /// When the app sleeps, discovery stops and this handler removes itself.
        /// </summary>
        private static void Static_App_Sleep(object sender, System.EventArgs e)
        {
            DiscoverSolderaProgrammerBoardsStop();
        }

        /// <summary>
        /// Unhooks App.Sleep so a later DiscoverSolderaProgrammerBoards call does not add the
        /// handler twice.
        /// </summary>
        public static void DiscoverSolderaProgrammerBoardsStop()
        {
            ISolderaProgrammerBoardDiscoverOverUsb plugin = DependencyService.Get<ISolderaProgrammerBoardDiscoverOverUsb>();
            if (plugin != null)
            {
                plugin.StopDiscovering();
            }
            App.Sleep -= Static_App_Sleep;
        }

        public override string Model { get; } = "SOLDERA ProgrammerBoard";

        /// <summary>
        /// Holds "address#page#bank" from the last CV31/CV32 selection. The initial "###" cannot
        /// match a key built from a non-empty address, so the first CV access selects page and
        /// bank.
        /// </summary>
        private string lastCV31CV32 = "###";
        private string lastSUSI = "###";

        public SolderaProgrammerBoard(ISolderaProgrammerBoardHardware board)
        {
            // Board must be set before InitializeComponent subscribes to its events. Registration
            // comes last, so a constructor that throws earlier leaves no entry.
            this.Board = board;
            this.InitializeComponent();
            SolderaProgrammerBoards.Add(board.Id, this);
        }

        public override string Name { get => "SOLDERA ProgrammerBoard"; }

        public ISolderaProgrammerBoardHardware Board { get; private set; }

        public bool IsUsingRailcom
        {
            get { return this.isUsingRailcom; }
            // Raises the event even when the value does not change, and the event sends a command
            // to the board.
            set { this.isUsingRailcom = value; this.OnHasUsingRailcomChanged(new SolderaProgrammerBoardHasUsingRailcomChangedEventArgs(value)); }
        }

        /// <summary>
        /// Called from the constructor. Hooks the board's connection events and this station's own
        /// PowerModeChanged and HasUsingRailcomChanged events.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            Board.Connected += Board_Connected;
            Board.Disconnected += Board_Disconnected;
            PowerModeChanged += SolderaProgrammerBoard_TrackPowerStateChanged;
            HasUsingRailcomChanged += SolderaProgrammerBoard_HasUsingRailcomChanged;
        }

        private void ReadProgrammerState()
        {
            if (IsConnected)
            {
                // RunSync blocks the calling thread, often an event handler, until the board
                // answers or the 1000 timeout passes.
                AsyncHelpers.RunSync(async () =>
                {
                    string response = await this.Board.Send("01", null, 1000);
                    // A reply shorter than four characters leaves the Railcom flag and PowerMode
                    // unchanged.
                    if (response.Length >= 4)
                    {
                        // The status byte is the second hex pair. For "0103" the status is 0x03:
                        // bit 1 turns Railcom on and bit 0 sets PowerMode 2. "0101" gives
                        // PowerMode 4, and "0100" gives 0.
                        byte status = Convert.ToByte(response.Substring(2, 2), 16);
                        this.isUsingRailcom = (status & 0b_0000_0010) != 0;
                        /*
                         * PowerMode = 0: Das Board ist im Ruhezustand
                         * PowerMode = 2: Das Board verwendet das Railcom-Protokoll auf der Fahrspur
                         * PowerMode = 4: Das Board verwendet das NMRA-Protokoll auf der Fahrspur    
                         */
                        PowerMode = (status & 0b_0000_0001) == 0 ? (ushort)0 : this.isUsingRailcom ? (ushort)2 : (ushort)4;
                    }
                });
            }
        }

        public override void Connect()
        {
            // The Boolean result is discarded; connection state arrives through the Connected
            // event instead.
            AsyncHelpers.RunSync<bool>(async () => { return await Board.Connect(); });
        }

        public override void Disconnect()
        {
            AsyncHelpers.RunSync<bool>(async () => { return await Board.Disconnect(); });
        }

        public void FactoryReset()
        {
            if (IsConnected)
            {
                this.Board.Send("0F", null);
                this.Disconnect();
                // Blocks the calling thread for five seconds before reconnecting.
                Thread.Sleep(5000);
                this.Connect();
            }
        }

        /// <summary>
        /// The first digit encodes power and Railcom. Power off gives "00", or "10" with Railcom;
        /// power on gives "20", or "30" with Railcom.
        /// </summary>
        private string GetCommandInit()
        {
            if (this.PowerMode != 0)
            {
                if (this.isUsingRailcom)
                {
                    return "30";
                }
                return "20";
            }
            else
            {
                if (this.isUsingRailcom)
                {
                    return "10";
                }
                return "00";
            }
        }

        private void Car_StateChanged(iCar car)
        {
            // The command is the prefix plus the address padded to four digits, so address 3 with
            // power on and no Railcom gives "200003". An address longer than four characters makes
            // the padding count negative and throws.
            StringBuilder command = new StringBuilder(this.GetCommandInit());
            StringBuilder data = new StringBuilder("");
            // Adress Bytes
            command.Append(new string('0', 4 - car.Decoder.Address.ToString().Length) + car.Decoder.Address.ToString());
            // Geschwindigkeits Byte
            if (car.GetType() == typeof(Locomotive))
            {
                // GetType() matches only the exact Locomotive type. The speed step is written as
                // two hex digits with bit 7 set for reverse, so step 10 is "0A" forward and "8A"
                // reverse.
                if ((car as Locomotive).Speed.Direction == eDirections.Forward)
                {
                    data.Append((car as Locomotive).Speed.Step.ToString("X2"));
                }
                else
                {
                    data.Append(((car as Locomotive).Speed.Step | 0b_1000_0000).ToString("X2"));
                }
            }
            else
            {
                data.Append("00");
            }

            // Digits 2 to 9 form four bytes. The low digit of each byte holds the lower four
            // functions, so the first byte carries F0 to F7, the next F8 to F15, and so on up to
            // F31.
            data.Append(new string('0', 8));
            for (byte index = 0; index < 32; index++)
            {
                bool state = false;
                // A function the car does not have is encoded as off.
                Function function = car.GetFunction(index);
                if (function != null)
                {
                    state = function.State;
                }
                switch (index)
                {
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        // Bits are added in ascending index order, so the digit read back is at
                        // most 7 and int.Parse reads it as decimal. Only adding bit 3 (value 8)
                        // can produce A to F, and that digit is never parsed again. With F4 and F6
                        // on, '0' becomes '1' and then '5'.
                        data[2] = ((byte)int.Parse(new String(data[2], 1)) + (state ? 1 << (index % 4) : 0)).ToString("X")[0];
                        break;
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        BitArray ba = data[3].ConvertHexToBitArray();
                        // Reverses the order, so F0 goes to ba[3] and F3 to ba[0]; the resulting
                        // digit follows the bit layout of the ConvertHexToBitArray extension.
                        ba[3 - (index % 4)] = state;
                        Console.WriteLine(ba.ConvertBitArrayToHex());
                        data[3] = ba.ConvertBitArrayToHex();
                        break;
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                        data[4] = ((byte)int.Parse(new String(data[4], 1)) + (state ? 1 << (index % 4) : 0)).ToString("X")[0];
                        break;
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                        data[5] = ((byte)int.Parse(new String(data[5], 1)) + (state ? 1 << (index % 4) : 0)).ToString("X")[0];
                        break;
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                        data[6] = ((byte)int.Parse(new String(data[6], 1)) + (state ? 1 << (index % 4) : 0)).ToString("X")[0];
                        break;
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                        data[7] = ((byte)int.Parse(new String(data[7], 1)) + (state ? 1 << (index % 4) : 0)).ToString("X")[0];
                        break;
                    case 28:
                    case 29:
                    case 30:
                    case 31:
                        data[8] = ((byte)int.Parse(new String(data[8], 1)) + (state ? 1 << (index % 4) : 0)).ToString("X")[0];
                        break;
                    case 24:
                    case 25:
                    case 26:
                    case 27:
                        data[9] = ((byte)int.Parse(new String(data[9], 1)) + (state ? 1 << (index % 4) : 0)).ToString("X")[0];
                        break;
                }
            }

            // Uses the overload without a timeout, so no reply is awaited.
            this.Board.Send(command.ToString(), data.ToString());
        }

        public override async Task<bool> ReadCV(iCar car, ConfigurationVariable cv)
        {
            if (this.lastCV31CV32.Equals(car.Decoder.Address.ToString() + "#" + cv.Page.ToString() + "#" + cv.Bank.ToString()))
            {
                // die letzte Änderung vom CV31 und CV32 ist auf der gleichen Adresse, dann müssen die nicht ein weitere Mal gesetzt werden
            }
            else
            {
                // Command 21 writes at index minus one, so "001E" targets CV31 with the page and
                // "001F" targets CV32 with the bank. Page 0 gives "001E00".
                AsyncHelpers.RunSync<string>(async () => { return await this.Board.Send("21", string.Format("001e{0:x2}", cv.Page).ToUpper(), 10000); });
                AsyncHelpers.RunSync<string>(async () => { return await this.Board.Send("21", string.Format("001f{0:x2}", cv.Bank).ToUpper(), 10000); });
                this.lastCV31CV32 = car.Decoder.Address.ToString() + "#" + cv.Page.ToString() + "#" + cv.Bank.ToString();
            }
            // send read command
            string answer = await this.Board.Send("22", string.Format("{0:x4}", cv.Index - 1), 10000);
            // The value is read as hex from character 7 onward, so a non-empty answer shorter than
            // eight characters makes Substring throw.
            if (answer.Length > 0)
            {
                cv.SetValueFromRead((byte)int.Parse(answer.Substring(7), System.Globalization.NumberStyles.HexNumber), true);
                return true;
            }
            return false;
        }

        public override async Task<bool> ReadSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            return false;
        }

        public override async Task<bool> WriteCV(iCar car, ConfigurationVariable cv)
        {
            // Same page/bank selection as ReadCV; command 21 writes the whole byte at index - 1.
            if (!this.lastCV31CV32.Equals(car.Decoder.Address.ToString() + "#" + cv.Page.ToString() + "#" + cv.Bank.ToString()))
            {
                await this.Board.Send("21", string.Format("001e{0:x2}", cv.Page).ToUpper(), 10000);
                await this.Board.Send("21", string.Format("001f{0:x2}", cv.Bank).ToUpper(), 10000);
                this.lastCV31CV32 = car.Decoder.Address.ToString() + "#" + cv.Page.ToString() + "#" + cv.Bank.ToString();
            }
            byte value = ConfigurationVariable.GetFullByteCV(cv);
            // For CV 29 with value 6 the data is "001C06".
            string answer = await this.Board.Send("21", string.Format("{0:x4}{1:x2}", cv.Index - 1, value).ToUpper(), 10000);
            if (string.IsNullOrEmpty(answer))
                return false;
            // Any non-empty answer counts as success, and the written value is stored as if it had
            // been read.
            cv.SetValueFromRead(value, true);
            return true;
        }

        public override async Task<bool> WriteSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            return false;
        }

        public override async Task<bool> ReadCV(iAccessory accessory, ConfigurationVariable cv)
        {
            return false;
        }

        public override async Task<bool> WriteCV(iAccessory accessory, ConfigurationVariable cv)
        {
            return false;
        }

        protected override void Accessory_StateChanged(object sender, AccessoryStateChangedEventArgs e)
        {
        }

        public async Task<Locomotive> DetectLocomotive()
        {
            // Reads CV1 through a locomotive at address 3, and on success builds a new Locomotive
            // whose address is the value read.
            ConfigurationVariable addressCV = new ConfigurationVariable(new UnknowDecoder(new Locomotive(this, "3")), 1);
            if (await addressCV.Read())
            {
                return new Locomotive(this, addressCV.Value.ToString());
            }
            return null;
        }

        private void Board_Connected(object sender, System.EventArgs e)
        {
            IsConnected = true;
            // Hooked on each connect and removed in Board_Disconnected, so sleep powers the track
            // off only while a board is connected.
            App.Sleep += App_Sleep;
            ReadProgrammerState();
        }

        private void Board_Disconnected(object sender, System.EventArgs e)
        {
            try
            {
                App.Sleep -= App_Sleep;
            }
            catch (Exception) { }
            IsConnected = false;
        }

        private void App_Sleep(object sender, System.EventArgs e)
        {
            // "0000" is the code for power off without Railcom, as sent by the power handler
            // below, and is sent before disconnecting.
            this.Board.Send("0000", null);
            this.Board.Disconnect();
        }

        private void SolderaProgrammerBoard_TrackPowerStateChanged(object sender, CommandStationPowerModeChangedEventArgs e)
        {
            // The last digit carries power in bit 0 and Railcom in bit 1, the same bits
            // ReadProgrammerState decodes. Either digital mode counts as power on.
            if (Array.IndexOf(e.Modes, eCommandStationPowerMode.TrackDigitalMain) > -1 || Array.IndexOf(e.Modes, eCommandStationPowerMode.TrackDigitalProg) > -1)
            {
                this.Board.Send(IsUsingRailcom ? "0003" : "0001", null); // Programmierschiene Power on
            }
            else
            {
                this.Board.Send(IsUsingRailcom ? "0002" : "0000", null); // Programmierschiene Power off
            }
            this.ReadProgrammerState();
        }

        private void SolderaProgrammerBoard_HasUsingRailcomChanged(object sender, SolderaProgrammerBoardHasUsingRailcomChangedEventArgs e)
        {
            if (e.Value)
            {
                // Here Railcom comes from the event value and power from PowerMode, giving the
                // same four codes.
                this.Board.Send(this.PowerMode == 0 ? "0002" : "0003", null); // Programmierschiene Power on
            }
            else
            {
                this.Board.Send(this.PowerMode == 0 ? "0000" : "0001", null); // Programmierschiene Power off
            }
            this.ReadProgrammerState();
        }

        // The car asks for a new speed or function state before it stores it, while Car_StateChanged sends the car's
        // whole state: the new value is stored in the car first, as the ESU and the virtual station store it.
        protected override void Car_SetFunctionState(object sender, CarFunctionStateChangedEventArgs e)
        {
            e.Car.GetFunction(e.Number).SetState(e.Value);
            this.Car_StateChanged(e.Car);
        }

        protected override void Locomotive_SetSpeed(object sender, LocomotiveSpeedChangedEventArgs e)
        {
            // Stores the new speed in the decoder before the whole state is sent.
            e.Locomotive.Decoder.SetSpeed(e.Value);
            this.Car_StateChanged(sender as iCar);
        }

        public override bool IsPowerModeSimultaneouslySupported
        {
            // The main and programming modes cannot be on at the same time.
            get { return false; }
        }

        public override eCommandStationPowerMode[] SupportedPowerModes
        {
            // Both modes lead to the same power-on command in the power handler.
            get { return new eCommandStationPowerMode[] { eCommandStationPowerMode.TrackDigitalMain, eCommandStationPowerMode.TrackDigitalProg }; }
        }

        /// <summary>
        /// Raised by the IsUsingRailcom setter; the class subscribes its own handler in
        /// InitializeComponent.
        /// </summary>
        public event EventHandler<SolderaProgrammerBoardHasUsingRailcomChangedEventArgs> HasUsingRailcomChanged;
        protected virtual void OnHasUsingRailcomChanged(SolderaProgrammerBoardHasUsingRailcomChangedEventArgs e)
        {
            EventHandler<SolderaProgrammerBoardHasUsingRailcomChangedEventArgs> handler = HasUsingRailcomChanged;
            handler?.Invoke(this, e);
        }

    }

}
