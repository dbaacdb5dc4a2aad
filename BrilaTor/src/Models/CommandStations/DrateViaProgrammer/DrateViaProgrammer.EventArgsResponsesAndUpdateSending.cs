/*
 * Defines the event-argument, exception and query-response types that the DrateViaProgrammer
 * command station hands to its callers, plus two routines that stream firmware images to the
 * device. Some event-argument types decode raw payload bytes themselves, such as a big-endian
 * 32-bit value or a little-endian speed. Others only hold what they are given. The two WiFi
 * response types read fixed-offset, null-padded ASCII fields from a message and track later edits
 * through an IsChanged flag. SendSusiUpdate and SendRailV1Update each attach a handler to a
 * state-change event and begin streaming fixed-size blocks through ExecuteCommand once the device
 * reports binary mode. They then block a thread-pool thread until a completion or abort state
 * cancels a token, and afterwards unsubscribe.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text;
using System.Threading;
using BrilaTor.Enums;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using static BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerCommands;


namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public partial class DrateViaProgrammer : iCommandStation
    {
        public partial class DrateViaTesterAuxiliaryChangedArgs : System.EventArgs
        {
            /// <summary>
            /// Stores the three values exactly as passed; no scaling or unit conversion is applied
            /// here.
            /// </summary>
            public DrateViaTesterAuxiliaryChangedArgs(ushort interval, ushort pwm, ushort frequency)
            {
                this.Interval = interval;
                this.PWM = pwm;
                this.Frequency = frequency;
            }
        }

        /// <summary>
        /// Carries one SUSI update state together with its raw parameter bytes. SendSusiUpdate
        /// switches on the state only and ignores the parameter.
        /// </summary>
        public class DrateViaProgrammerSusiUpdateStateChangedArgs : System.EventArgs
        {
            public eDrateViaProgrammerSusiUpdateStates SusiUpdateState { get; private set; }
            public byte[] Parameter { get; private set; }    
            
            public DrateViaProgrammerSusiUpdateStateChangedArgs(eDrateViaProgrammerSusiUpdateStates susiUpdateState, byte[] parameter)
            {
                this.SusiUpdateState = susiUpdateState;
                this.Parameter = parameter;
            }
        }

        /// <summary>
        /// Carries one rail update state and its raw parameter. SendRailV1Update reads bytes 1 to 4
        /// of the parameter on every event, so such events need at least five bytes.
        /// </summary>
        public class DrateViaProgrammerRailUpdateStateChangedArgs : System.EventArgs
        {
            public eDrateViaProgrammerRailUpdateStates RailUpdateState { get; private set; }
            public byte[] Parameter { get; private set; }

            public DrateViaProgrammerRailUpdateStateChangedArgs(eDrateViaProgrammerRailUpdateStates railUpdateState, byte[] parameter)
            {
                this.RailUpdateState = railUpdateState;
                this.Parameter = parameter;
            }
        }

        public class DrateViaProgrammerRailUpdateV2StateChangedArgs : System.EventArgs
        {
            public eDrateViaProgrammerRailUpdateV2States State { get; private set; }
            public UInt32 Data { get; private set; }

            /// <summary>
            /// Decodes the payload itself: byte 0 is the state and bytes 1 to 4 are a big-endian
            /// 32-bit value. A shorter array leaves the missing parts at their defaults. An empty
            /// array gives state 0 and Data 0, and an array of one to four bytes sets only State. A
            /// null array throws.
            /// </summary>
            public DrateViaProgrammerRailUpdateV2StateChangedArgs(byte[] parameter)
            {
                if (parameter.Length > 0)
                {
                    State = (eDrateViaProgrammerRailUpdateV2States)parameter[0];
                }

                if (parameter.Length > 4)
                {
                    // Example: bytes {s, 0x00, 0x01, 0x02, 0x03} give 0x00010203 = 66051. Each
                    // byte is widened to UInt32 before shifting, so the top byte lands in bits 24
                    // to 31 of an unsigned value.
                    Data = (((UInt32)parameter[1]) << 24) + (((UInt32)parameter[2]) << 16) + (((UInt32)parameter[3]) << 8) + (parameter[4]);
                }
            }
        }

        /// <summary>
        /// Pairs a block identifier with that block's raw bytes. The array reference is stored as
        /// given, without copying.
        /// </summary>
        public class DrateViaProgrammerRailUpdateCvBlockReceivedArgs : System.EventArgs
        {
            public byte BlockId { get; private set; }
            public byte[] Parameter { get; private set; }

            public DrateViaProgrammerRailUpdateCvBlockReceivedArgs(byte blockId, byte[] parameter)
            {
                this.BlockId = blockId;
                this.Parameter = parameter;
            }
        }

        /// <summary>
        /// Holds only the numeric identifier of the automatic-mode state; turning the number into a
        /// meaning is left to the receiver.
        /// </summary>
        public class DrateViaProgrammerAutomaticModeActiveStateChangedArgs : System.EventArgs
        {
            public ushort ActiveStateId { get; private set; }
            public DrateViaProgrammerAutomaticModeActiveStateChangedArgs(ushort activeStateId)
            {
                this.ActiveStateId = activeStateId;
            }
        }

        public class DrateViaTesterMotorChangedArgs : System.EventArgs
        {
            public ushort Speed { get; private set; }
            public eDirections Direction { get; private set; }

            /// <summary>
            /// Needs at least three bytes, and a shorter array throws IndexOutOfRangeException.
            /// Bytes 0 and 1 form a little-endian speed, and byte 2 gives the direction: only the
            /// value 2 means backward, and every other value means forward. Example: {0x10, 0x02,
            /// 0x02} gives speed 0x0210 = 528, backward.
            /// </summary>
            public DrateViaTesterMotorChangedArgs(byte[] data)
            {
                Speed = (ushort)((data[1] << 8) + data[0]);
                Direction = data[2] == 2 ? eDirections.Backward : eDirections.Forward;
            }
        }

        public class DrateViaTesterSusiDataArgs : System.EventArgs
        {
            public byte[] Data { get; private set; }

            public DrateViaTesterSusiDataArgs(byte[] data)
            {
                Data = data;
            }
        }

        /// <summary>
        /// LedStates holds the whole status byte, button bits included. Test individual bits
        /// against the two enums below with a bitwise AND.
        /// </summary>
        public class DrateViaProgrammerButtonPressedEventArgs : System.EventArgs
        {
            public byte LedStates { get; private set; }

            /// <summary>
            /// Buttons use bits 0 to 2 and LEDs use bits 3 to 7, so both masks share one byte
            /// without overlapping. Example: 0x24 has bit 2 (ButtonAction) and bit 5 (LedRun) set.
            /// </summary>
            public enum eButtonIdentifier : byte
            {
                ButtonUp = 1 << 0,
                ButtonDown = 1 << 1,
                ButtonAction = 1 << 2,
            }
            public enum eLedIdentifier : byte
            {
                LedPower = 1 << 3,
                LedData = 1 << 4,
                LedRun = 1 << 5,
                LedError = 1 << 6,
                LedWifi = 1 << 7,
            }

            public DrateViaProgrammerButtonPressedEventArgs(byte message)
            {
                this.LedStates = message;
            }
        }

        public class DrateViaProgrammerSensorStateChangedEventArgs : System.EventArgs
        {
            public bool State { get; private set; }
            public eDrateViaProgrammerSensor Sensor { get; private set; }

            public DrateViaProgrammerSensorStateChangedEventArgs(eDrateViaProgrammerSensor sensor, bool state)
            {
                this.Sensor = sensor;
                this.State = state;
            }
        }

        /// <summary>
        /// Carries the device response code behind a failure. The parameterless constructor leaves
        /// ResponseCode at the enum's default value.
        /// </summary>
        public class DrateViaProgrammerException : Exception
        {
            public eDrateViaProgrammerResponseCodes ResponseCode { get; private set; }
            
            public DrateViaProgrammerException() { }
            public DrateViaProgrammerException(eDrateViaProgrammerResponseCodes responseCode)
            {
                ResponseCode = responseCode;
            }
        }

        /// <summary>
        /// Returned answer of query.
        /// </summary>
        public class SettingGetVoltageResponse
        {
            public ushort AnalogVoltageMinimum { get; }

            public ushort AnalogVoltageMaximum { get; }

            public ushort DccVoltageMinimum { get; }

            public ushort DccVoltageMaximum { get; }

            public bool DccDynamixEnabled { get; }

            /// <summary>
            /// Every value is fixed here and has no setter afterwards.
            /// InternalGetConfigurationResponse passes its voltage values through this constructor.
            /// </summary>
            public SettingGetVoltageResponse(ushort analogVoltageMinimum, ushort analogVoltageMaximum, ushort dccVoltageMinimum, ushort dccVoltageMaximum, bool dccDynamixEnabled) 
            {
                this.AnalogVoltageMinimum = analogVoltageMinimum; 
                this.AnalogVoltageMaximum = analogVoltageMaximum;
                this.DccVoltageMinimum = dccVoltageMinimum;
                this.DccVoltageMaximum = dccVoltageMaximum;
                this.DccDynamixEnabled = dccDynamixEnabled;
            }
        }

        /// <summary>
        /// Returned answer of query.
        /// </summary>
        public class SettingGetWiFiAccessPointResponse
        {
            /// <summary>
            /// Each setter below raises IsChanged only when the new value differs, so assigning the
            /// current value again leaves the flag alone. Nothing in this class ever resets
            /// IsChanged to false.
            /// </summary>
            private bool isEnabled;

            public bool IsEnabled
            {
                get
                {
                    return this.isEnabled;
                }
                set
                {
                    if (this.isEnabled != value)
                    {
                        this.isEnabled = value;
                        this.IsChanged = true;
                    }
                }
            }

            /// <summary>
            /// The string backing fields start at string.Empty so the setters' Equals call has an
            /// instance to run on before any value is assigned.
            /// </summary>
            private string accessPointSSID = string.Empty;

            public string AccessPointSSID 
            {
                get
                {
                    return this.accessPointSSID;
                }
                set
                {
                    if (!this.accessPointSSID.Equals(value))
                    {
                        this.accessPointSSID = value;
                        this.IsChanged = true;
                    }
                }
            }

            private string accessPointPassword = string.Empty;
            
            public string AccessPointPassword
            {
                get
                {
                    return this.accessPointPassword;
                }
                set
                {
                    if (!this.accessPointPassword.Equals(value))
                    {
                        this.accessPointPassword = value;
                        this.IsChanged = true;
                    }
                }
            }

            private byte accessPointChannel = 0;

            public byte AccessPointChannel
            {
                get
                {
                    return this.accessPointChannel;
                }
                set
                {
                    if (!this.accessPointChannel.Equals(value))
                    {
                        this.accessPointChannel = value;
                        this.IsChanged = true;
                    }
                }
            }

            private bool accessPointIsAutoChannel = true;

            public bool AccessPointIsAutoChannel
            {
                get
                {
                    return this.accessPointIsAutoChannel;
                }
                set
                {
                    if (!this.accessPointIsAutoChannel.Equals(value))
                    {
                        this.accessPointIsAutoChannel = value;
                        this.IsChanged = true;
                    }
                }
            }

            /// <summary>
            /// Becomes true through any setter that changes a value, and is forced true by the
            /// value constructor. The message constructor writes the backing fields directly, so a
            /// freshly parsed response starts out unchanged.
            /// </summary>
            public bool IsChanged { get; private set; }

            /// <summary>
            /// Reads a fixed layout from Parameter: byte 0 is the enabled flag, bytes 1 to 32 the
            /// SSID, bytes 33 to 96 the password, byte 97 the channel and byte 98 the auto-channel
            /// flag. Parameter therefore needs at least 99 bytes, or indexing throws.
            /// </summary>
            public SettingGetWiFiAccessPointResponse(DrateViaProgrammerMessage smartProgrammerMessage) 
            {
                this.isEnabled = smartProgrammerMessage.Parameter[0] > 0;

                // get access point settings
                var checkSsid = Encoding.ASCII.GetString(smartProgrammerMessage.Parameter, 1, 32) + '\0';
                // The appended '\0' guarantees that IndexOf finds a terminator, so the text is cut
                // at the first null padding byte. A full 32-character SSID with no padding stays
                // whole because IndexOf then returns 32. Example: "Home" followed by 28 nulls
                // yields "Home".
                this.accessPointSSID = checkSsid.Substring(0, checkSsid.IndexOf('\0'));
                var checkPassword = Encoding.ASCII.GetString(smartProgrammerMessage.Parameter, 33, 64) + '\0';
                // The password is cut the same way within its 64-byte field.
                this.accessPointPassword = checkPassword.Substring(0, checkPassword.IndexOf('\0'));
                this.accessPointChannel = smartProgrammerMessage.Parameter[97];
                this.accessPointIsAutoChannel = smartProgrammerMessage.Parameter[98] > 0;
            }
            
            /// <summary>
            /// Builds a response from values rather than from a message. The setters compare
            /// against the field defaults, so values equal to them (false, empty text, channel 0,
            /// auto-channel true) would not raise IsChanged. Setting the flag explicitly afterwards
            /// marks every instance built this way as changed.
            /// </summary>
            public SettingGetWiFiAccessPointResponse(bool isEnabled, string ssid, string password, byte channel, bool isAutoChannel) 
            {
                this.IsEnabled = isEnabled;

                this.AccessPointSSID = ssid;
                this.AccessPointPassword = password;
                this.AccessPointChannel = channel;
                this.AccessPointIsAutoChannel = isAutoChannel;
                this.IsChanged = true;
            }
        }

        /// <summary>
        /// Returned answer of query.
        /// </summary>
        public class SettingGetWiFiClientResponse
        {
            private bool isEnabled;

            public bool IsEnabled
            {
                get
                {
                    return this.isEnabled;
                }
                set
                {
                    if (this.isEnabled != value)
                    {
                        this.isEnabled = value;
                        this.IsChanged = true;
                    }
                }
            }

            private string clientSSID = string.Empty;

            public string ClientSSID
            {
                get
                {
                    return this.clientSSID;
                }
                set
                {
                    if (!this.clientSSID.Equals(value))
                    {
                        this.clientSSID = value;
                        this.IsChanged = true;
                    }
                }
            }

            private string clientPassword = string.Empty;
            
            public string ClientPassword
            {
                get
                {
                    return this.clientPassword;
                }
                set
                {
                    if (!this.clientPassword.Equals(value))
                    {
                        this.clientPassword = value;
                        this.IsChanged = true;
                    }
                }
            }

            public bool IsChanged { get; private set; }

            /// <summary>
            /// Uses the same layout as the access point response for its first 97 bytes: enabled
            /// flag at 0, SSID at 1 to 32 and password at 33 to 96, each cut at its first null
            /// byte. No channel bytes are read, so 97 bytes suffice.
            /// </summary>
            public SettingGetWiFiClientResponse(DrateViaProgrammerMessage smartProgrammerMessage) 
            {
                this.isEnabled = smartProgrammerMessage.Parameter[0] > 0;

                // get client settings
                var checkSsid = Encoding.ASCII.GetString(smartProgrammerMessage.Parameter, 1, 32) + '\0';
                this.clientSSID = checkSsid.Substring(0, checkSsid.IndexOf('\0'));
                var checkPassword = Encoding.ASCII.GetString(smartProgrammerMessage.Parameter, 33, 64) + '\0';
                this.clientPassword = checkPassword.Substring(0, checkPassword.IndexOf('\0'));
            }

            /// <summary>
            /// IsChanged is set explicitly because values equal to the defaults would otherwise
            /// leave it false.
            /// </summary>
            public SettingGetWiFiClientResponse(bool isEnabled, string ssid, string password) 
            {
                this.IsEnabled = isEnabled;

                this.ClientSSID = ssid;
                this.ClientPassword = password;
                this.IsChanged = true;
            }
        }

        /// <summary>
        /// Returned answer of query.
        /// </summary>
        public class DccGetLocomotiveResponse
        {
            public UInt16 Address { get; }
            public byte Flags { get; }
            public Speed Speed { get; }
            public bool[] Functions { get; }

            /// <summary>
            /// Copies the BitArray into a bool array and pads it with false up to 33 entries.
            /// Longer inputs are kept in full, not truncated. Example: 29 bits give the 29 copied
            /// values plus four false entries, and an empty BitArray gives 33 false entries.
            /// </summary>
            public DccGetLocomotiveResponse(UInt16 address, byte flags, byte speed, BitArray functions)
            {
                this.Address = address;
                this.Flags = flags;
                this.Speed = new Speed(speed);

                // create list
                var functionList = new List<bool>();
                foreach (bool function in functions)
                {
                    functionList.Add(function);
                }

                // fill up to 33 elements
                for (int counter = functionList.Count; counter < 33; counter++)
                {
                    functionList.Add(false);
                }
                this.Functions = functionList.ToArray();
            }
        }

        /// <summary>
        /// Returned answer of query.
        /// </summary>
        public class InternalGetConfigurationResponse : SettingGetVoltageResponse
        {
            public eDrateViaProgrammerPowerMode Mode { get; }

            public bool IsSusiRunning { get; }

            public eDrateViaProgrammerSusiPowerDevice SusiDevice { get; }

            public bool IsAutoSendVoltage { get; }

            public bool IsAutoSendTesterAux { get; }

            public bool IsAutoSendTesterMotor { get; }

            public bool IsAutoSendTesterSusi { get; }

            /// <summary>
            /// IsSusiRunning is derived, not passed in: it is true only when mode is
            /// SusiConfigurationVariable or SusiSimulation, whatever susiDevice holds. The voltage
            /// values go to the base constructor.
            /// </summary>
            public InternalGetConfigurationResponse(eDrateViaProgrammerPowerMode mode, eDrateViaProgrammerSusiPowerDevice susiDevice, ushort analogVoltageMinimum, ushort analogVoltageMaximum, ushort dccVoltageMinimum, ushort dccVoltageMaximum, bool dccDynamixEnabled, bool isAutoSendVoltage, bool isAutoSendTesterAux, bool isAutoSendTesterMotor, bool isAutoSendTesterSusi) : base(analogVoltageMinimum, analogVoltageMaximum, dccVoltageMinimum, dccVoltageMaximum, dccDynamixEnabled)
            {
                this.Mode = mode;
                this.SusiDevice = susiDevice;
                this.IsSusiRunning = mode == eDrateViaProgrammerPowerMode.SusiConfigurationVariable || mode == eDrateViaProgrammerPowerMode.SusiSimulation;
                this.IsAutoSendVoltage = isAutoSendVoltage;
                this.IsAutoSendTesterAux = isAutoSendTesterAux;
                this.IsAutoSendTesterMotor = isAutoSendTesterMotor;
                this.IsAutoSendTesterSusi = isAutoSendTesterSusi;
            }
        }

        /// <summary>
        /// Returned answer of query.
        /// Class with firmware information.
        /// </summary>
        public class InternalGetFirmwareResponse
        {
            public string Serial { get; }
            public DateTime ProductionDate { get; }
            public Version Programmer { get; }

            public InternalGetFirmwareResponse(string serial, DateTime productionDate, Version programmer)
            {
                Serial = serial;
                ProductionDate = productionDate;
                Programmer = programmer;
            }
        }

        /// <summary>
        /// Returned answer of query.
        /// Class with firmware information.
        /// </summary>
        public class DeviceInformation
        {
            public string Name { get; }
            public string Serial { get; }
            public Version Firmware { get; }
            public Version Hardware { get; }

            /// <summary>
            /// Firmware and hardware arrive as text and are parsed with Version.Parse inside one
            /// try block, and any parse failure is swallowed. If firmware fails, hardware is never
            /// parsed and both stay null. If only hardware fails, Firmware is kept and Hardware
            /// stays null. Name and Serial are set in every case.
            /// </summary>
            public DeviceInformation(string name, string serial, string firmware, string hardware)
            {
                this.Name = name;
                this.Serial = serial;
                try
                {
                    this.Firmware = Version.Parse(firmware);
                    this.Hardware = Version.Parse(hardware);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Send a susi update package to programmer.
        /// </summary>
        private async Task SendSusiUpdate(IProgressState state, byte[] data)
        {
            // This token is the only thing that ends the wait below. The handler cancels it on
            // UpdateComplete or UpdateAborted; every other state leaves the method waiting.
            CancellationTokenSource cts = new CancellationTokenSource();
            bool finished = false;
            // The delegate is kept in a variable so the very same instance can be removed from
            // SusiUpdateStateChanged after the wait.
            EventHandler<DrateViaProgrammerSusiUpdateStateChangedArgs> eventHandler = null;
            eventHandler = (sender, e) =>
            {
                switch (e.SusiUpdateState)
                {
                    // On completion, progress is set to its total before OnFinish is called, and
                    // then the token is cancelled to release the waiting thread.
                    case eDrateViaProgrammerSusiUpdateStates.UpdateComplete:
                        if (state != null)
                        {
                            state.Current = state.Total;
                            state.Message = Translation.Translation.GetTranslation("process.finishing");
                            state.OnFinish(this, new System.EventArgs());
                        }

                        finished = true;
                        cts.Cancel();
                        break;
                    // An abort reports an error through state and also releases the wait. The
                    // method then returns normally instead of throwing, so callers learn of the
                    // failure only through state.
                    case eDrateViaProgrammerSusiUpdateStates.UpdateAborted:
                        if (state != null)
                        {
                            state.Message = Translation.Translation.GetTranslation("process.error");
                            state.OnError(this, new System.EventArgs());
                        }

                        cts.Cancel();
                        break;
                    case eDrateViaProgrammerSusiUpdateStates.FlashErased:
                        if (state != null)
                        {
                            state.Message = Translation.Translation.GetTranslation("process.erase");
                        }
                        break;
                    // Binary mode starts the transfer. Streaming runs on a separate task that is
                    // not awaited, so the handler returns at once without waiting for the blocks
                    // to go out.
                    case eDrateViaProgrammerSusiUpdateStates.BinaryModeActive:

                        if (state != null)
                        {
                            state.Message = Translation.Translation.GetTranslation("process.writing");
                        }

                        Task.Run(async () =>
                        {
                            // blockId is a byte offset into data that advances inside the inner
                            // loop. The outer loop ends once every byte is consumed, and an empty
                            // array sends nothing.
                            for (int blockId = 0; blockId < data.Length;)
                            {
                                var block = new List<byte>();

                                // Collects up to 65 bytes per block. The loop always runs 65 times
                                // but adds a byte only while bytes remain, so the last block can
                                // be shorter. Example: 150 bytes go out as blocks of 65, 65 and
                                // 20.
                                for (byte position = 0; position < 65; position++)
                                {
                                    if (blockId < data.Length)
                                    {
                                        block.Add(data[blockId]);
                                        blockId++;
                                    }
                                }
                                // Blocks go out strictly one after another, because each
                                // ExecuteCommand call is awaited before the next block is built.
                                await this.ExecuteCommand(SusiUpdateStream, block.ToArray());

                                if (state != null)
                                {
                                    // Progress is the number of bytes sent plus one. In the
                                    // 150-byte example it reads 66, 131 and then 151.
                                    state.Current = (uint)(blockId + 1);
                                }

                                // Inserts a delay of about one millisecond before the next block
                                // is built.
                                await Task.Run(async () =>
                                {
                                    await Task.Delay(1);
                                });
                            }
                        });
                        break;
                }
            };
            // The handler is attached only here, so state events raised before this point are not
            // seen.
            this.SusiUpdateStateChanged += eventHandler;
            // WaitOne blocks a thread-pool thread rather than the caller's thread until the token
            // is cancelled. It has no timeout, so the method never returns unless a completion or
            // abort state arrives.
            await Task.Run(() =>
            {
                cts.Token.WaitHandle.WaitOne();
            });

            // Unsubscribing after the wait stops a finished update from reacting to later state
            // events.
            this.SusiUpdateStateChanged -= eventHandler;
        }

        /// <summary>
        /// Send a rail update package to programmer.
        /// </summary>
        private async Task SendRailV1Update(IProgressState state, byte[] firmware)
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            EventHandler<DrateViaProgrammerRailUpdateStateChangedArgs> eventHandler = null;
            eventHandler = (sender, e) =>
            {
                // Every state event, whatever its kind, first copies bytes 1 to 4 of the parameter
                // into progress as a big-endian count. Each event parameter must therefore hold at
                // least five bytes whenever state is set. Example: {s, 0x00, 0x00, 0x12, 0x34}
                // sets Current to 4660.
                if (state != null)
                {
                    uint newCurrent = (uint)(e.Parameter[1] << 24);
                    newCurrent += (uint)(e.Parameter[2] << 16);
                    newCurrent += (uint)(e.Parameter[3] << 8);
                    newCurrent += (e.Parameter[4]);
                    state.Current = newCurrent;
                }

                switch (e.RailUpdateState)
                {
                    // Both completed states end the wait without changing Message or calling
                    // OnFinish. The only progress reported is the value already copied from this
                    // event.
                    case eDrateViaProgrammerRailUpdateStates.Completed:
                    case eDrateViaProgrammerRailUpdateStates.SusiCompleted:
                        cts.Cancel();
                        break;
                    
                    case eDrateViaProgrammerRailUpdateStates.Aborted:

                        if (state != null)
                        {
                            state.Message = Translation.Translation.GetTranslation("process.error");
                            state.OnError(this, new System.EventArgs());
                        }

                        // An abort releases the wait below so the handler is unsubscribed.
                        cts.Cancel();
                        break;
                    
                    case eDrateViaProgrammerRailUpdateStates.SusiEraseFlash:
                        if (state != null)
                        {
                            state.Message = Translation.Translation.GetTranslation("process.erase");
                        }
                    break;
                                        
                    // When the device is ready for binary data, the firmware is streamed on a task
                    // that is not awaited, so the handler returns at once.
                    case eDrateViaProgrammerRailUpdateStates.SusiBinaryStart:

                        Task.Run(async () =>
                        {
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.transfering");
                            }

                            for (int blockid = 0; blockid < firmware.Length;)
                            {
                                var block = new List<byte>();
                                // Collects up to 64 bytes (positions 0 to 63) and stops early once
                                // the image is used up. Example: a 130-byte image goes out as
                                // blocks of 64, 64 and 2, and an empty image sends nothing.
                                for (int position = 0; position <= 63; position++)
                                {
                                    if (blockid < firmware.Length)
                                    {
                                        block.Add(firmware[blockid]);
                                        blockid++;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                // Each block is awaited before the next is built. Unlike the SUSI
                                // path, no delay is inserted between blocks.
                                await this.ExecuteCommand(UpdateRailUpdateStream, block.ToArray());

                                if (state != null)
                                {
                                    // Progress here is the byte offset reached plus one. In the
                                    // 130-byte example it reads 65, 129 and then 131.
                                    state.Current = (uint)(blockid + 1);
                                }
                            }
                        });

                        break;

                    // Started only changes the message. BytesReceived and SusiBytesReceived need
                    // nothing more, because the progress for every event was already copied before
                    // the switch.
                    case eDrateViaProgrammerRailUpdateStates.Started:

                        if (state != null)
                        {
                            state.Message = Translation.Translation.GetTranslation("process.writing");
                        }

                        break;
                    case eDrateViaProgrammerRailUpdateStates.BytesReceived:
                        break;
                    case eDrateViaProgrammerRailUpdateStates.SusiBytesReceived:
                        break;
                }
            };
            this.RailUpdateStateChanged += eventHandler;

            // Blocks a thread-pool thread until cts is cancelled. Only the Completed,
            // SusiCompleted and Aborted states release it.
            await Task.Run(() =>
            {
                cts.Token.WaitHandle.WaitOne();
            });

            // The handler stays attached for the whole update and is removed only once the wait
            // has ended.
            this.RailUpdateStateChanged -= eventHandler;
        }
    }
}
