/*
 * Handles the programmer's incoming messages, the connect and disconnect lifecycle, and the queue
 * for reading and writing configuration variables. Connection_ReceiveData turns each received byte
 * array into a message. It updates sensors, power mode, configuration and car speed and functions,
 * or raises an event for that command, and then passes the message to the pending currentCommand
 * if it matches. Connect opens the link, runs the first queries and starts a 3-second watchdog,
 * which counts on Connection_ReceiveData resetting watchdogChecker. CV requests wait in
 * executeCvQueue and one timer, created on first use, works through them. Disconnect stops
 * commands, timers and the registry entry before closing the link.
 */
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.Decoders;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Models.Decoders.DecoderModels;
using System.Collections.Generic;
using static BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;
using BrilaTor.Models.Accessories;
using BrilaTor.Models.Cars;
using BrilaTor.EventArgs;
using System.Text;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public partial class DrateViaProgrammer : iCommandStation
    {
        /// <summary>
        /// Runs for each received frame. It is async void, so every exception is caught inside it,
        /// and a frame that fails to parse or handle is dropped without affecting later frames.
        /// </summary>
        private async void Connection_ReceiveData(object sender, DrateViaProgrammerReceiveDataEventArgs e)
        {
            // Any received data, even an empty frame, resets the watchdog counter, so the watchdog
            // only counts timer ticks since the most recent data arrived.
            watchdogChecker = 0;
            if (e.Data.Length > 0)            
                try
                {
                    // A null result means the bytes did not form a message. The frame is then
                    // ignored entirely, including the currentCommand matching further down.
                    var message = DrateViaProgrammerMessage.FromByteArray(e.Data);
                    if (message is null) return;

                    switch (message.Command)
                    {
                        case eDrateViaProgrammerCommands.EventLedState:
                            OnButtonPressed(new DrateViaProgrammerButtonPressedEventArgs(message.Parameter[0]));
                            break;

                        case eDrateViaProgrammerCommands.EventSensorState:
                            // The low four bits of Parameter[0] give sensors 1 to 4, and all four
                            // are set on every message. For example, 0x05 sets Sensor1 and Sensor3
                            // on and Sensor2 and Sensor4 off. Higher bits are ignored.
                            SetSensorState(eDrateViaProgrammerSensor.Sensor1, (message.Parameter[0] & 1) > 0);
                            SetSensorState(eDrateViaProgrammerSensor.Sensor2, (message.Parameter[0] & 2) > 0);
                            SetSensorState(eDrateViaProgrammerSensor.Sensor3, (message.Parameter[0] & 4) > 0);
                            SetSensorState(eDrateViaProgrammerSensor.Sensor4, (message.Parameter[0] & 8) > 0);
                            break;

                        case eDrateViaProgrammerCommands.TesterGetAux:
                            OnTesterAuxiliariesChanged(new DrateViaTesterAuxiliariesChangedArgs(message.Parameter));
                            break;

                        case eDrateViaProgrammerCommands.TesterGetMotor:
                            OnTesterMotorChanged(new DrateViaTesterMotorChangedArgs(message.Parameter));
                            break;

                        case eDrateViaProgrammerCommands.TesterGetSusi:
                            OnTesterSusiData(new DrateViaTesterSusiDataArgs(message.Parameter));
                            break;

                        case eDrateViaProgrammerCommands.InternalGetConfiguration:
                            // Each 16-bit value is big-endian over two bytes: 3–4, 5–6, 7–8 and
                            // 9–10. For example, Parameter[3]=0x01 and Parameter[4]=0x2C give 300.
                            // short2 goes into the constructor before short1.
                            ushort short1 = (ushort)(message.Parameter[3] << 8);
                            short1 += message.Parameter[4];
                            ushort short2 = (ushort)(message.Parameter[5] << 8);
                            short2 += message.Parameter[6];
                            ushort overloadVoltageDcc = (ushort)(message.Parameter[7] << 8);
                            overloadVoltageDcc += message.Parameter[8];
                            ushort overloadVoltageAnalog = (ushort)(message.Parameter[9] << 8);
                            overloadVoltageAnalog += message.Parameter[10];
                            SettingVoltage = new SettingGetVoltageResponse(short2, short1, overloadVoltageAnalog, overloadVoltageDcc, message.Parameter[11] == 1);
                            // Byte 12 is a bit field: bit 0 voltage, bit 1 LED, bit 2 locomotive,
                            // bit 4 tester, bit 6 tester SUSI. Bits 3, 5 and 7 are not read. The
                            // backing fields are written directly, so the change notifications
                            // below are raised by hand.
                            isAutoSendVoltage = (message.Parameter[12] & 1) != 0;
                            isAutoSendLed = (message.Parameter[12] & 2) != 0;
                            isAutoSendLoco = (message.Parameter[12] & 4) != 0;
                            isAutoSendTester = (message.Parameter[12] & 16) != 0;
                            isAutoSendTesterSusi = (message.Parameter[12] & 64) != 0;
                            OnPropertyChanged(nameof(IsAutoSendVoltage));
                            OnPropertyChanged(nameof(IsAutoSendLed));
                            OnPropertyChanged(nameof(IsAutoSendLoco));
                            OnPropertyChanged(nameof(IsAutoSendTester));
                            OnPropertyChanged(nameof(IsAutoSendTesterSusi));
                            WiFiState = message.Parameter[13];
                            // The list is rebuilt from scratch on each configuration message.
                            // Every enum value is tested as a mask against byte 14, so a value of
                            // 0x06 in byte 14 adds the extensions whose flags are 2 and 4.
                            availableExtensions.Clear();
                            foreach (eDrateViaProgrammerExtensions ext in (eDrateViaProgrammerExtensions[])Enum.GetValues(typeof(eDrateViaProgrammerExtensions)))
                            {
                                if ((message.Parameter[14] & (byte)ext) != 0)
                                    availableExtensions.Add(ext);
                            }
                            OnPropertyChanged(nameof(AvailableExtensions));
                            // Byte 0 holds the power mode, bit 4 of byte 1 the automatic mode
                            // status, and byte 2 the SUSI power device. PowerMode is notified and
                            // its event raised only after both fields are set, so listeners read
                            // the new values.
                            mode = (eDrateViaProgrammerPowerMode)message.Parameter[0];
                            automaticModeStatus = (message.Parameter[1] & 16) > 0;
                            susiDevice = (eDrateViaProgrammerSusiPowerDevice)message.Parameter[2];
                            OnPropertyChanged(nameof(Mode));
                            OnPropertyChanged(nameof(SusiDevice));
                            OnPropertyChanged(nameof(PowerMode));
                            OnPowerModeChanged(new BrilaTor.EventArgs.CommandStationPowerModeChangedEventArgs(PowerMode));
                            break;

                        case eDrateViaProgrammerCommands.InternalSetPowerMode:
                            // The reply is applied only when it carries NoError. A reply with an
                            // error code changes no state here, but it can still reach
                            // currentCommand below.
                            if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                            {
                                mode = (eDrateViaProgrammerPowerMode)message.Parameter[0];
                                susiDevice = (eDrateViaProgrammerSusiPowerDevice)message.Parameter[1];
                                // An optional third byte overrides the mode. Bit 0 forces
                                // ShortCircuitFault and raises the short-circuit event. Bit 1
                                // forces PowerOff, but only when bit 0 is clear. For example, 0x03
                                // gives ShortCircuitFault and 0x02 gives PowerOff.
                                if(message.Parameter.Length > 2)
                                {
                                    if((message.Parameter[2] & 1) > 0)
                                    {
                                        mode = eDrateViaProgrammerPowerMode.ShortCircuitFault;
                                        OnShortCircuitOccurred(new System.EventArgs());
                                    }
                                    else
                                    {
                                        if ((message.Parameter[2] & 2) > 0)
                                        {
                                            mode = eDrateViaProgrammerPowerMode.PowerOff;
                                        }
                                    }
                                }
                                OnPropertyChanged(nameof(Mode));
                                OnPropertyChanged(nameof(SusiDevice));
                                OnPropertyChanged(nameof(PowerMode));
                                OnPowerModeChanged(new BrilaTor.EventArgs.CommandStationPowerModeChangedEventArgs(PowerMode));
                            }
                            break;

                        case eDrateViaProgrammerCommands.DccAddLocomotive:
                            // Messages with at least the two address bytes are handled. While a
                            // DccGetLocomotives command is running, each of these messages counts
                            // down its RequiredPackages, and the command is cancelled when the
                            // count reaches zero. The same message also goes through the generic
                            // matching below, because that request and reply pair is listed there.
                            if (message.Parameter.Length > 1)
                            {
                                if(currentCommand != null)
                                {
                                    if(currentCommand.Request.Command == eDrateViaProgrammerCommands.DccGetLocomotives)
                                    {
                                        if (currentCommand.RequiredPackages > 0)
                                        {
                                            currentCommand.ReceiveDataAndWait(message);
                                            currentCommand.RequiredPackages--;
                                            if (currentCommand.RequiredPackages == 0)
                                                currentCommand.Cancel();
                                        }
                                    }
                                }
                                // The address is big-endian in bytes 0 and 1; 0x00,0x03 gives 3.
                                // Every car with that decoder address is updated, not only the
                                // first.
                                ushort address = (ushort)(message.Parameter[0] << 8);
                                address += message.Parameter[1];
                                for (int i = 0; i < Cars.Count; i++)
                                {
                                    if (Cars[i].Decoder.Address == address)
                                    {
                                        if (message.Parameter.Length > 3)
                                            Cars[i].Decoder.SetSpeed(new Speed(message.Parameter[3]));
                                        // F0 is bit 4 of byte 4, and F1 to F4 are bits 0 to 3 of
                                        // byte 4. From F5 on, eight functions share each byte,
                                        // starting at byte 5. For example, F13 gives index 5 +
                                        // floor(8/8) = 6, bit 0, and F68 gives index 12, bit 7. A
                                        // function that is missing, or whose byte lies beyond the
                                        // message, keeps its state.
                                        for (byte j = 0; j < 69; j++)
                                        {
                                            int index = 0;
                                            int bit = 0;
                                            switch (j)
                                            {
                                                case 0:
                                                    index = 4;
                                                    bit = 4;
                                                    break;
                                                case 1:
                                                    index = 4;
                                                    bit = 0;
                                                    break;
                                                case 2:
                                                    index = 4;
                                                    bit = 1;
                                                    break;
                                                case 3:
                                                    index = 4;
                                                    bit = 2;
                                                    break;
                                                case 4:
                                                    index = 4;
                                                    bit = 3;
                                                    break;
                                                default:
                                                    index = 5 + (int)Math.Floor((j - 5.0) / 8);
                                                    bit = (j - 5) % 8;
                                                    break;
                                            }
                                            var func = Cars[i].GetFunction(j);
                                            if (func != null)
                                            {
                                                if (message.Parameter.Length > index)
                                                    func.SetState((message.Parameter[index] & (1 << bit)) > 0);
                                            }
                                        }
                                        // The real speed is a big-endian value in bytes 13 and 14,
                                        // just after the last function byte (12). It is read only
                                        // when the message reaches byte 14.
                                        if (message.Parameter.Length > 14)
                                        {
                                            Cars[i].RealSpeed = (ushort)(message.Parameter[13] << 8);
                                            Cars[i].RealSpeed += message.Parameter[14];
                                        }
                                    }
                                }
                            }
                            break;

                        case eDrateViaProgrammerCommands.InternalGetVA:
                            OnTrackVoltageCurrentChanged(new DrateViaProgrammerTrackVoltageCurrentChangedArgs(message.Parameter));
                            break;

                        case eDrateViaProgrammerCommands.UpdateRailUpdateState:
                            OnRailUpdateStateChanged(new DrateViaProgrammerRailUpdateStateChangedArgs((eDrateViaProgrammerRailUpdateStates)message.Parameter[0], message.Parameter));
                            break;

                        case eDrateViaProgrammerCommands.UpdateRailV2UpdateState:
                            OnRailUpdateV2StateChanged(new DrateViaProgrammerRailUpdateV2StateChangedArgs(message.Parameter));
                            break;

                        case eDrateViaProgrammerCommands.UpdateRailCvBlockReadData:
                            OnRailUpdateCvBlockReceived(new DrateViaProgrammerRailUpdateCvBlockReceivedArgs(message.Parameter[0], message.Parameter));
                            break;

                        case eDrateViaProgrammerCommands.SusiUpdateState:
                            OnSusiUpdateStateChanged(new DrateViaProgrammerSusiUpdateStateChangedArgs((eDrateViaProgrammerSusiUpdateStates)message.Parameter[0], message.Parameter));
                            break;
                        case eDrateViaProgrammerCommands.AutomaticModeGetActiveState:
                            // The active state is byte 0 times 256 plus byte 1. For example,
                            // 0x01,0x02 gives 258.
                            OnAutomaticModeActiveStateChanged(new DrateViaProgrammerAutomaticModeActiveStateChangedArgs((ushort)((message.Parameter[0] * 256) + message.Parameter[1])));
                            break;
                    }
                    // A reply saying the address is unknown, carrying exactly two address bytes,
                    // registers that address again. The call is awaited, so the currentCommand
                    // matching below runs only after it completes.
                    if(message.ResponseCode == eDrateViaProgrammerResponseCodes.LocoAddressNotInList)
                    {
                        if(message.Parameter.Length == 2)
                        {
                            await DccAddLocomotive((ushort)((message.Parameter[0] << 8) + message.Parameter[1]));
                        }
                    }
                    try
                    {
                        if (!(currentCommand is null))
                        {
                            // The message goes to currentCommand when it echoes the request's own
                            // command or is one of the listed replies to it. For example, a
                            // SettingSetVoltageDcc request is answered by SettingGetVoltage, and
                            // InternalSetPowerMode by InternalGetConfiguration. This step only
                            // hands the message over; state changes were already made by the
                            // switch above.
                            if (currentCommand.Request.Command == message.Command ||
                                (
                                    (currentCommand.Request.Command == eDrateViaProgrammerCommands.SettingSetVoltageDcc && message.Command == eDrateViaProgrammerCommands.SettingGetVoltage) ||
                                    (currentCommand.Request.Command == eDrateViaProgrammerCommands.SettingSetVoltageAnalog && message.Command == eDrateViaProgrammerCommands.SettingGetVoltage) ||
                                    (currentCommand.Request.Command == eDrateViaProgrammerCommands.SettingSetWiFiAccessPoint && message.Command == eDrateViaProgrammerCommands.SettingGetWiFiAccessPoint) ||
                                    (currentCommand.Request.Command == eDrateViaProgrammerCommands.SettingSetWiFiClient && message.Command == eDrateViaProgrammerCommands.SettingGetWiFiClient) ||
                                    (currentCommand.Request.Command == eDrateViaProgrammerCommands.SettingSetAutoSend && message.Command == eDrateViaProgrammerCommands.SettingGetAutoSend) ||
                                    (currentCommand.Request.Command == eDrateViaProgrammerCommands.DccGetLocomotives && message.Command == eDrateViaProgrammerCommands.DccAddLocomotive) ||
                                    (currentCommand.Request.Command == eDrateViaProgrammerCommands.DccLocomotiveSetFunctions && message.Command == eDrateViaProgrammerCommands.DccLocomotiveSetSpeed) ||
                                    (currentCommand.Request.Command == eDrateViaProgrammerCommands.DccConfigurationVariableProgModeWrite && message.Command == eDrateViaProgrammerCommands.DccConfigurationVariableProgModeVerify) ||
                                    (currentCommand.Request.Command == eDrateViaProgrammerCommands.DccConfigurationVariableProgModeRead && message.Command == eDrateViaProgrammerCommands.DccConfigurationVariableProgModeWrite) ||
                                    (
                                        (currentCommand.Request.Command == eDrateViaProgrammerCommands.InternalSetPowerMode && message.Command == eDrateViaProgrammerCommands.InternalGetConfiguration) ||
                                        (currentCommand.Request.Command == eDrateViaProgrammerCommands.InternalSetAutosend && message.Command == eDrateViaProgrammerCommands.InternalGetConfiguration) ||
                                        (currentCommand.Request.Command == eDrateViaProgrammerCommands.InternalSetSusiSource && message.Command == eDrateViaProgrammerCommands.InternalSetPowerMode) ||
                                        (currentCommand.Request.Command == eDrateViaProgrammerCommands.SusiSetRequestedSpeed && message.Command == eDrateViaProgrammerCommands.SusiSetRequestedSpeedResponse) ||
                                        (currentCommand.Request.Command == eDrateViaProgrammerCommands.SusiSetSpeed && message.Command == eDrateViaProgrammerCommands.SusiReset) ||
                                        (currentCommand.Request.Command == eDrateViaProgrammerCommands.SusiSetSpeed && message.Command == eDrateViaProgrammerCommands.SusiReset) ||
                                        (currentCommand.Request.Command == eDrateViaProgrammerCommands.SusiSetRegulation && message.Command == eDrateViaProgrammerCommands.SusiStartApplication) ||
                                        (currentCommand.Request.Command == eDrateViaProgrammerCommands.SusiSetRegulation && message.Command == eDrateViaProgrammerCommands.SusiStartApplication) ||
                                        (currentCommand.Request.Command == eDrateViaProgrammerCommands.SusiSetFunctions && message.Command == eDrateViaProgrammerCommands.SusiSetFunctionsResponse)
                                    )
                                )
                            )
                            {
                                currentCommand.ReceiveData(message);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        return;
                    }
                }
                catch (Exception exception)
                {
                    
                }
        }

        /// <summary>
        /// Blocks the caller through RunSync until the link is open and the first queries have
        /// finished. It returns at once if already connected. Connect returns nothing, so callers
        /// learn the outcome from IsConnected.
        /// </summary>
        public override void Connect()
        {
            AsyncHelpers.RunSync(async () =>
            {
                if (IsConnected)
                    return true;
                bool response = false;
                try
                {
                    response = await Connection.Connect();
                    if (response)
                    {
                        IsConnected = true;
                        // All six auto-send options are switched off. The call is not awaited, so
                        // the firmware query starts without waiting for it.
                        SettingSetAutoSend(false, false, false, false, false, false);
                        Firmware = await InternalGetFirmware();
                        Configuration = await InternalGetConfiguration();
                        await DccClearAllLocomotives();
                        try
                        {
                            // Values from 150 up are reset, so 200 becomes 70 while 149 stays. A
                            // failure while reading or writing the threshold does not stop the
                            // watchdog from starting.
                            if(RailcomThreshold > 149)
                                RailcomThreshold = 70; //Setting RailcomThreshold to default if the Value isn't valid
                        }
                        catch (Exception exception) { }
                        // The first tick fires after 3 s, then every 3 s. With no data, the ticks
                        // move watchdogChecker 0→1, then send a configuration query at 1, 2 and 3
                        // (ending at 4), and at 4 dispose the timer and raise ConnectionLost. That
                        // is five silent ticks, about 15 s. Any reply, including one to these
                        // queries, resets the counter through Connection_ReceiveData.
                        watchdog = new Timer((stateInfo) =>
                        {
                            if (IsConnected)
                            {
                                // If the app is shutting down, the programmer is disconnected from
                                // inside the tick. On a later tick IsConnected is false, so the
                                // timer disposes itself.
                                if (App.AppRunning.IsCancellationRequested)
                                    Disconnect();

                                if (watchdogEnabled)
                                {
                                    if (watchdogChecker == 0)
                                    {
                                        watchdogChecker = 1;
                                    }
                                    else
                                    {
                                        if (watchdogChecker < 4)
                                        {
                                            ExecuteCommand(eDrateViaProgrammerCommands.InternalGetConfiguration, new byte[0], false);
                                            watchdogChecker++;
                                        }
                                        else
                                        {
                                            watchdog.Dispose();
                                            OnConnectionLost(new System.EventArgs());
                                        }
                                    }
                                }
                            }
                            else
                            {
                                watchdog?.Dispose();
                            }
                        }, null, 3000, 3000);
                    }
                }
                catch(Exception exception)
                {
                    // A failed query leaves no watchdog: the link is closed and the programmer
                    // reported as not connected, as Disconnect does.
                    try
                    {
                        await Connection.Disconnect();
                    }
                    catch (Exception) { }
                    IsConnected = false;
                }
                // This value only serves RunSync; the result of Connect is seen through
                // IsConnected.
                return response;
            });
        }

        /// <summary>
        /// Set by Connect on each successful connection. If that query throws, the value from the
        /// previous connection stays.
        /// </summary>
        public InternalGetFirmwareResponse Firmware
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by Connect right after Firmware. It keeps the earlier value if the configuration
        /// query throws.
        /// </summary>
        public InternalGetConfigurationResponse Configuration
        {
            get;
            private set;
        }

        public override void Disconnect()
        {
            // When already disconnected, the only step is removing this programmer from the
            // DrateViaProgrammers registry under its connection identifier.
            if (!IsConnected)
            {
                try
                {
                    // The loop breaks straight after Remove, because continuing to enumerate a
                    // dictionary after changing it would throw.
                    foreach (string key in DrateViaProgrammers.Keys)
                    {
                        if (key.Equals(Connection.Identifier))
                        {
                            DrateViaProgrammers.Remove(key);
                            break;
                        }
                    }
                }
                catch (Exception exception) { }
                return;
            }
            // Each pass cancels the running command and calls ExecuteNextCommand. The loop ends
            // only when commands is empty and currentCommand is null.
            while (commands.Count > 0 || !(currentCommand is null))
            {
                try
                {
                    if (!(currentCommand is null))
                    {
                        currentCommand.Cancel();
                        currentCommand = null;
                        ExecuteNextCommand();
                    }
                }
                catch (Exception exception) { }
                Task.Delay(10);
            }
            try
            {
                // The power-off request is skipped when PowerMode already reports PowerOff.
                if (PowerMode != (ushort)eDrateViaProgrammerPowerMode.PowerOff)
                    ExecuteCommand(eDrateViaProgrammerCommands.InternalSetPowerMode, new byte[] { 0, 0 }, false);
            }
            catch (Exception exception) { }
            try
            {
                // Setting the field to null lets a later ExecuteCV create a fresh queue timer
                // after reconnecting.
                if (!(executeCvTimer is null))
                {
                    executeCvTimer.Dispose();
                    executeCvTimer = null;
                }
            }
            catch (Exception exception) { }
            try
            {
                // Setting the field to null, together with the IsConnected check in the tick,
                // keeps the old watchdog from acting after a disconnect.
                if (!(watchdog is null))
                {
                    watchdog.Dispose();
                    watchdog = null;
                }
            }
            catch (Exception exception) { }
            try
            {
                foreach (string key in DrateViaProgrammers.Keys)
                {
                    if (key.Equals(Connection.Identifier))
                    {
                        DrateViaProgrammers.Remove(key);
                        break;
                    }
                }
            }
            catch (Exception exception) { }
            // The link is closed synchronously, and IsConnected becomes false even when
            // Connection.Disconnect throws.
            AsyncHelpers.RunSync(async () =>
            {
                try
                {
                    await Connection.Disconnect();
                }
                catch (Exception exception) { }               
                IsConnected = false;
                return;
            });
        }

        private void Car_StateChanged(iCar car)
        {
        }

        /// <summary>
        /// For accessories, ReadCV and WriteCV both return false at once, with no traffic to the
        /// programmer.
        /// </summary>
        public override async Task<bool> ReadCV(iAccessory accessory, ConfigurationVariable cv)
        {
            return false;
        }

        public override async Task<bool> WriteCV(iAccessory accessory, ConfigurationVariable cv)
        {
            return false;
        }

        /// <summary>
        /// The request is queued, and ExecuteCV makes sure the timer that works through the queue
        /// exists. The returned task completes through the request's TaskCompletionCode, so
        /// requests run in the order they were queued, not in the order callers await them.
        /// </summary>
        public override Task<bool> ReadCV(iCar car, ConfigurationVariable cv)
        {
            ExecuteCvDummy request = new ExecuteCvDummy()
            {
                Command = ExecuteCvDummy.eExecuteCvCommands.ReadCv,
                CommandStation = this,
                Car = car,
                Cv = cv
            };
            executeCvQueue.Enqueue(request);
            ExecuteCV();
            return request.TaskCompletionCode.Task;
        }

        /// <summary>
        /// Follows the same queue path as ReadCV for cars, with SusiCv filled instead of Cv.
        /// </summary>
        public override Task<bool> ReadSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            ExecuteCvDummy request = new ExecuteCvDummy()
            {
                Command = ExecuteCvDummy.eExecuteCvCommands.ReadSusiCv,
                CommandStation = this,
                Car = car,
                SusiCv = cv
            };
            executeCvQueue.Enqueue(request);
            ExecuteCV();
            return request.TaskCompletionCode.Task;
        }

        /// <summary>
        /// Counts only requests still waiting. The request being executed has already been dequeued
        /// and is not included.
        /// </summary>
        public int CvQueryStackCount
        {
            get
            {
                return executeCvQueue.Count;
            }
        }

        /// <summary>
        /// Follows the same queue path as ReadCV, with the WriteCv command.
        /// </summary>
        public override Task<bool> WriteCV(iCar car, ConfigurationVariable cv)
        {
            ExecuteCvDummy request = new ExecuteCvDummy()
            {
                Command = ExecuteCvDummy.eExecuteCvCommands.WriteCv,
                CommandStation = this,
                Car = car,
                Cv = cv
            };
            executeCvQueue.Enqueue(request);
            ExecuteCV();
            return request.TaskCompletionCode.Task;
        }

        private void ExecuteCV()
        {
            // Only one timer is ever created. Later calls just rely on the running timer, which
            // checks the queue every 50 ms, starting 50 ms after creation.
            if (executeCvTimer is null)
            {
                executeCvTimer = new Timer(async (stateInfo) =>
                {
                    // When the app is shutting down, the queued requests are dropped instead of
                    // executed.
                    if (App.AppRunning.IsCancellationRequested) executeCvQueue.Clear();
                    if (executeCvQueue.Count > 0)
                    {
                        try
                        {
                            ((ExecuteCvTimerStateInfo)stateInfo).ExecutingCv = true;
                            // One request is taken per tick. Its Completed handler clears the
                            // ExecutingCv flag on the shared state object, and an exception during
                            // Execute clears the flag as well.
                            ExecuteCvDummy request = executeCvQueue.Dequeue();
                            request.Completed += (sender, e) =>
                            {
                                ((ExecuteCvTimerStateInfo)stateInfo).ExecutingCv = false;
                            };
                            await request.Execute();
                        }
                        catch (Exception exception)
                        {
                            ((ExecuteCvTimerStateInfo)stateInfo).ExecutingCv = false;
                        }
                    }
                    else
                        ExecuteCvDummy.ResetLastCV();
                }, new ExecuteCvTimerStateInfo(), 50, 50);
            }
        }

        /// <summary>
        /// Follows the same queue path as ReadSusiCV, with the WriteSusiCv command.
        /// </summary>
        public override Task<bool> WriteSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            ExecuteCvDummy request = new ExecuteCvDummy()
            {
                Command = ExecuteCvDummy.eExecuteCvCommands.WriteSusiCv,
                CommandStation = this,
                Car = car,
                SusiCv = cv
            };
            executeCvQueue.Enqueue(request);
            ExecuteCV();
            return request.TaskCompletionCode.Task;
        }

        public Locomotive DetectLocomotive()
        {
            // Blocks until the DccGetLocomotives command finishes. The DccAddLocomotive replies it
            // brings in are counted and applied to matching cars by Connection_ReceiveData.
            AsyncHelpers.RunSync(async () =>
            {
                return await ExecuteCommand(eDrateViaProgrammerCommands.DccGetLocomotives, new byte[] { }, true);
            });
            return null;
        }

        private void Board_Connected(object sender, System.EventArgs e)
        {
            // Once the board is connected again, App_Resume is unsubscribed, so a later resume
            // does not trigger another Connect through this path.
            App.Resume -= App_Resume;
            IsConnected = true;
        }

        private void Board_Disconnected(object sender, System.EventArgs e)
        {
            try
            {
                // App_Sleep is unsubscribed after a board disconnect, so a later sleep does not
                // call Disconnect on a link that is already down.
                App.Sleep -= App_Sleep;
            }
            catch (Exception exception) { }
            IsConnected = false;
        }

        private void App_Sleep(object sender, System.EventArgs e)
        {
            // Resume is subscribed before disconnecting, so the next resume reconnects through
            // App_Resume.
            App.Resume += App_Resume;
            Disconnect();
        }

        private void App_Resume(object sender, System.EventArgs e)
        {
            // Connect returns at once if IsConnected is already true.
            Connect();
        }

        protected override void Accessory_StateChanged(object sender, BrilaTor.EventArgs.AccessoryStateChangedEventArgs e)
        {
            // Sends the new accessory state synchronously, so the code that raised the event waits
            // until the DCC command finishes.
            AsyncHelpers.RunSync(async () =>
            {
                return await DccAccessorySetState(e.Accessory.Address, e.NewValue);
            });
        }

        protected override async void Car_SetFunctionState(object sender, BrilaTor.EventArgs.CarFunctionStateChangedEventArgs e)
        {
            // Only cars with a decoder and an address above 0 are sent over DCC. The full set
            // F0–F68 goes out each time: the changed slot uses e.Value and the rest come from the
            // car. For example, with e.Number = 3 and e.Value = true, slot 3 is true, and
            // functions the car lacks are sent as false.
            if (!(e.Car.Decoder is null) && e.Car.Decoder.Address > 0)
            {
                List<bool> functionStates = new List<bool>();
                for (byte i = 0; i < 69; i++)
                {
                    if (i == e.Number)
                        functionStates.Add(e.Value);
                    else
                    {
                        var function = e.Car.GetFunction(i);
                        functionStates.Add(function is null ? false : function.State);
                    }
                }
                try
                {
                    await DccLocomotiveSetFunctions(e.Car.Decoder.Address, functionStates.ToArray());
                }
                catch (Exception exception)
                {
                }
            }
            // This check is separate from the DCC one, so one change can go out both over DCC and
            // to the SUSI module. The state array is built the same way.
            if (e.Car.SusiModul is SolderaSoundModul4_1)
            {
                List<bool> functionStates = new List<bool>();
                for (byte i = 0; i < 69; i++)
                {
                    if (i == e.Number)
                        functionStates.Add(e.Value);
                    else
                    {
                        var function = e.Car.GetFunction(i);
                        functionStates.Add(function is null ? false : function.State);
                    }
                }
                await SusiSetFunctions(functionStates.ToArray());
            }
        }

        protected override async void Locomotive_SetSpeed(object sender, LocomotiveSpeedChangedEventArgs e)
        {
            // Exceptions are discarded here because this handler is async void, and an unhandled
            // exception from it would not return to the code that raised the event.
            try
            {
                await DccLocomotiveSetSpeed(e.Locomotive.Decoder.Address, e.Value);
            }
            catch (Exception exception)
            {
            }
        }

        public event EventHandler<BrilaTor.EventArgs.SolderaProgrammerBoardHasUsingRailcomChangedEventArgs> HasUsingRailcomChanged;

        /// <summary>
        /// The null-conditional call means raising the event with no subscribers does nothing.
        /// </summary>
        protected virtual void OnHasUsingRailcomChanged(BrilaTor.EventArgs.SolderaProgrammerBoardHasUsingRailcomChangedEventArgs e)
        {
            HasUsingRailcomChanged?.Invoke(this, e);
        }

        public event EventHandler<DrateViaProgrammerTrackVoltageCurrentChangedArgs> TrackVoltageCurrentChanged;
    }
}
