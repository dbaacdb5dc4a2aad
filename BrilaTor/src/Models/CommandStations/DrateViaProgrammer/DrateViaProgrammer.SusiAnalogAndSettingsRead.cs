/*
 * Sends SUSI, POM read, analog-voltage, track-voltage and WiFi commands to the programmer through
 * ExecuteCommand and decodes the DrateViaProgrammerMessage arrays it returns. Most methods look
 * for a reply whose ResponseCode is NoError, read fixed positions of its Parameter bytes, and
 * throw DrateViaProgrammerException with the device's code, or with ResponseTimeout when no usable
 * reply came back. The two SUSI update methods subscribe a handler to SusiUpdateStateChanged and
 * send a start command carrying the data length. They then block on a cancellation token until the
 * handler or a time limit releases it, stream the data in blocks of up to 65 bytes, and switch
 * watchdogEnabled off around the wait. WiFiState is shared by the WiFi members: bit 0 holds the
 * access point flag and bit 1 the client flag, and each getter refreshes only its own bit.
 */
using BrilaTor.Enums;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public partial class DrateViaProgrammer : iCommandStation
    {
        /// <summary>
        /// CV Page-befehle LESEN
        /// </summary>
        /// <param name="address"></param>
        /// <param name="page"></param>
        /// <param name="bank"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public async Task<KeyValuePair<byte, byte[]>> DccConfigurationVariableXPomModeRead(ushort address, byte page, byte bank, byte index)
        {
            // The 16-bit address goes out high byte first, followed by page, bank and index;
            // address 0x1234 is sent as 0x12, 0x34.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariableXPomModeRead, new byte[] { (byte)(address >> 8), (byte)address, page, bank, index }, true);
            // Replies are scanned in order and the first NoError one is used; replies with other
            // codes are skipped, so a device that only refuses ends in the ResponseTimeout throw
            // below rather than with its own code.
            for (int i = 0; i < messages.Length; i++)
            {
                // The key is Parameter[4] and the value is bytes 5 to 8 in reply order, so a
                // matching reply needs at least nine parameter bytes.
                if (messages[i].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    return new KeyValuePair<byte, byte[]>(messages[i].Parameter[4], new byte[] { messages[i].Parameter[5], messages[i].Parameter[6], messages[i].Parameter[7], messages[i].Parameter[8] });
            }
            // Reached both on an empty reply array and when every reply carried an error code.
            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }

        /// <summary>
        /// SUSI-Werkeinstellung
        /// </summary>
        public async void SusiFactoryReset()
        {
            // Async void, so callers cannot await or catch; a refusal or no answer goes to OnError.
            try
            {
                DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiReset, new byte[0], true);
                // Only the first reply is examined; any further replies are ignored.
                if (messages.Length > 0)
                {
                    if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                        return;
                    else
                        throw new DrateViaProgrammerException(messages[0].ResponseCode.Value);
                }
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
            }
            catch (Exception exception)
            {
                // Besides device refusals, this also receives any exception thrown by
                // ExecuteCommand itself.
                OnError(exception);
            }
        }

        /// <summary>
        /// SUSI-Hauptmodul neu starten (aus Bootloader-Update)
        /// </summary>
        public async void SusiStartApplication()
        {
            // Async void, so callers cannot await or catch; a refusal or no answer goes to OnError.
            try
            {
                DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiStartApplication, new byte[0], true);
                // Same single-reply check as SusiFactoryReset, here for SusiStartApplication with
                // no parameters.
                if (messages.Length > 0)
                {
                    if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                        return;
                    else
                        throw new DrateViaProgrammerException(messages[0].ResponseCode.Value);
                }
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
            }
            catch (Exception exception)
            {
                OnError(exception);
            }
        }

        /// <summary>
        /// SUSI-Hauptmodul UPDATE (oder aus dem Bootloader stream) - 1. Schritt
        /// </summary>
        /// <param name="data"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public async Task<bool> SusiUpdateFirmware(byte[] data, IProgressState state = null)
        {
            // Declared before the try so the catch block can still detach the handler if something
            // fails after it was subscribed.
            EventHandler<DrateViaProgrammerSusiUpdateStateChangedArgs> susiUpdateStateChanged = null;

            try
            {

                int size = data.Length;

                if (state != null)
                {
                    state.Current = 0;
                    // Total is the data length plus two steps: Current is 0 while preparing and 1
                    // once transfer starts, and after that it follows the byte position plus one.
                    // For 1000 bytes, Total is 1002.
                    state.Total = (uint)(data.Length + 2);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }


                // Shared by the handler and the wait below; cancelling it, on
                // BootloaderUpdateFinished or after the time limit, is what ends the wait.
                CancellationTokenSource cts = new CancellationTokenSource();

                // Captured by the handler and read by both the stream loop and the return; it
                // becomes true only on BootloaderUpdateFinished.
                bool finished = false;

                susiUpdateStateChanged = (object sender, DrateViaProgrammerSusiUpdateStateChangedArgs e) =>
                {
                    switch (e.SusiUpdateState)
                    {
                        // BinaryModeActive and FlashErased need no action in this method; they
                        // only pass through the switch.
                        case eDrateViaProgrammerSusiUpdateStates.BinaryModeActive:

                            break;
                        case eDrateViaProgrammerSusiUpdateStates.FlashErased:

                            break;
                        case eDrateViaProgrammerSusiUpdateStates.UpdateAborted:
                            // The receive path swallows the throw; finished false stops the
                            // stream loop and fails the update.
                            finished = false;
                            throw new Exception();
                        case eDrateViaProgrammerSusiUpdateStates.BootloaderUpdateFinished:

                            // Set before Cancel, so once the wait below returns, the stream loop
                            // already sees finished as true.
                            finished = true;
                            cts.Cancel();
                            break;
                    }
                };
                // Subscribed before the start command is sent, so no state change raised in
                // response to it is missed.
                SusiUpdateStateChanged += susiUpdateStateChanged;

                

                if (state != null)
                {
                    state.Current = 1;
                    state.Message = Translation.Translation.GetTranslation("process.transfering");

                }

                // The watchdog is off only for the start command and the wait; it is switched back
                // on before streaming begins.
                watchdogEnabled = false;
                // The length goes out as three bytes, high first: 70000 (0x011170) becomes 0x01,
                // 0x11, 0x70. Only the low 24 bits of the length are sent.
                await ExecuteCommand(eDrateViaProgrammerCommands.SusiUpdateFirmware, new byte[] { (byte)((size >> 16) & 0xff), (byte)((size >> 8) & 0xff), (byte)(size & 0xff) }, true);
                
                // The 60-second limit starts only after the start command has returned.
                cts.CancelAfter(60000);

                // Blocks the current thread, not just this task, until the handler cancels the
                // token or the limit runs out.
                WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });

                watchdogEnabled = true;

                // Streaming starts only after the wait, and the loop check means no block is sent
                // unless BootloaderUpdateFinished has already arrived. After a timeout the loop
                // exits at once, and streamed is still true.
                bool streamed = await Task.Run(async () => {
                    try
                    {
                        DateTime lastScreenRefresh = DateTime.Now;
                        int pointer = 0;
                        while (pointer < data.Length)
                        {
                            if (cts == null || !finished)
                                break;

                            List<byte> list = new List<byte>();

                            // Each command carries up to 65 bytes, so 200 bytes go out as blocks
                            // of 65, 65, 65 and 5.
                            for (byte i = 0; i < 65; i++)
                            {
                                if (pointer < data.Length)
                                {
                                    list.Add(data[pointer]);
                                    pointer++;
                                }
                            }
                            // The replies to each block are not inspected; only an exception stops
                            // the stream.
                            await ExecuteCommand(eDrateViaProgrammerCommands.SusiUpdateStream, list.ToArray(), false);

                            if (state != null)
                            {
                                if (lastScreenRefresh.Subtract(DateTime.Now).TotalSeconds < 5)
                                {
                                    // Current is set to the position plus one, matching the step
                                    // taken by Current = 1. After the last block of 1000 bytes it
                                    // is 1001, one below Total, and this method never raises it to
                                    // Total.
                                    state.Current = (uint)(pointer + 1);
                                    lastScreenRefresh = DateTime.Now;

                                }
                            }
                        }
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Any exception from a block send becomes false, which fails the whole
                        // update.
                        return false;
                    }
                });


                // Detached on the normal path so that later state changes no longer drive this
                // call's captured variables.
                SusiUpdateStateChanged -= susiUpdateStateChanged;

                // The result is true only if BootloaderUpdateFinished was seen and the stream
                // ended without an exception; a wait that ended on the time limit returns false.
                return finished && streamed;
            }
            catch(Exception ex)
            {
                // Any exception in the method ends here as false, including one thrown before the
                // handler exists; the null check covers that early case.
                if (susiUpdateStateChanged != null)
                    SusiUpdateStateChanged -= susiUpdateStateChanged;

                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as SusiUpdateFirmware, but the data is streamed from inside the
        /// handler once the device reports BinaryModeActive, and the wait has no time limit.
        /// </summary>
        public async Task<bool> SusiUpdateSounddata(byte[] data, IProgressState state = null, CancellationToken? cancellationToken = null)
        {
            EventHandler<DrateViaProgrammerSusiUpdateStateChangedArgs> susiUpdateStateChanged = null;

            try
            {

                int size = data.Length;

                if (state != null)
                {
                    state.Current = 0;
                    // The same step count as the firmware update is used: data length plus two.
                    state.Total = (uint)(data.Length + 2);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }


                CancellationTokenSource cts = new CancellationTokenSource();

                // Becomes true only on UpdateComplete, and it is the method's result.
                bool finished = false;
                
                susiUpdateStateChanged = (object sender, DrateViaProgrammerSusiUpdateStateChangedArgs e) =>
                {
                    switch (e.SusiUpdateState)
                    {
                        case eDrateViaProgrammerSusiUpdateStates.BinaryModeActive:
                            // start stream

                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.writing");
                            }

                            // Streaming runs as a background task that is not awaited, so the
                            // handler returns at once and the code raising the event is not held
                            // up for the length of the transfer.
                            Task.Run(async () =>
                            {
                                DateTime lastScreenRefresh = DateTime.Now;
                                int pointer = 0;
                                while (pointer < data.Length)
                                {
                                    // The token is cancelled on UpdateComplete or UpdateAborted, and
                                    // the stream loop then stops sending further blocks.
                                    if (cts == null || cts.IsCancellationRequested)
                                        break;

                                    List<byte> list = new List<byte>();

                                    // Blocks of up to 65 bytes are built as in the firmware
                                    // stream; 130 bytes go out as two blocks of 65.
                                    for (byte i = 0; i < 65; i++)
                                    {
                                        if (pointer < data.Length)
                                        {
                                            list.Add(data[pointer]);
                                            pointer++;
                                        }
                                    }
                                    // The replies to each block are not checked.
                                    await ExecuteCommand(eDrateViaProgrammerCommands.SusiUpdateStream, list.ToArray(), false);

                                    if (state != null)
                                    {
                                        if (lastScreenRefresh.Subtract(DateTime.Now).TotalSeconds < 2)
                                        {
                                            // Uses the same position-plus-one progress as the
                                            // firmware stream; UpdateComplete later sets Current
                                            // to Total.
                                            state.Current = (uint)(pointer + 1);
                                            lastScreenRefresh = DateTime.Now;

                                        }
                                    }
                                }
                            });
                            break;
                        case eDrateViaProgrammerSusiUpdateStates.FlashErased:

                            // FlashErased only changes the progress message.
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.erase");
                            }
                            break;
                        // The error is reported to state and the wait ended before the throw. The
                        // exception leaves through the code that raised the event, not through this method.
                        case eDrateViaProgrammerSusiUpdateStates.UpdateAborted:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.error");
                                state.OnError(this, new System.EventArgs());
                            }

                            cts.Cancel();
                            throw new Exception();
                        case eDrateViaProgrammerSusiUpdateStates.UpdateComplete:
                            // Progress is completed and OnFinish is raised before finished is set
                            // and the token cancelled, so the wait below returns with finished
                            // already true.
                            if (state != null)
                            {
                                state.Current = state.Total;
                                state.Message = Translation.Translation.GetTranslation("process.finishing");
                                state.OnFinish(this, new System.EventArgs());
                            }

                            finished = true;
                            cts.Cancel();
                            break;
                    }
                };
                SusiUpdateStateChanged += susiUpdateStateChanged;


                // A 250 ms pause after subscribing, before the first progress step and the start
                // command.
                await Task.Run(async () => { await Task.Delay(250); });
                
                if (state != null)
                {
                    state.Current = 1;
                    state.Message = Translation.Translation.GetTranslation("process.transfering");

                }

                // The watchdog stays off for the whole transfer, because streaming happens while
                // this method waits below.
                watchdogEnabled = false;
                // Uses the same three-byte, high-first length encoding as the firmware start
                // command.
                await ExecuteCommand(eDrateViaProgrammerCommands.SusiUpdateSounddata, new byte[] { (byte)((size >> 16) & 0xff), (byte)((size >> 8) & 0xff), (byte)(size & 0xff) }, true);

                // There is no time limit here. The wait ends only when the handler cancels the
                // token on UpdateComplete or UpdateAborted.
                WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });

                watchdogEnabled = true;
                
                // Detached as soon as the wait ends, whichever state ended it.
                SusiUpdateStateChanged -= susiUpdateStateChanged;

                // The result is true only if UpdateComplete was handled; an aborted update returns false.
                return finished;
            }
            catch (Exception ex)
            {
                // As in the firmware update, any exception yields false after the handler is
                // detached, if it was attached.
                if (susiUpdateStateChanged != null)
                    SusiUpdateStateChanged -= susiUpdateStateChanged;

                return false;
            }
        }

        /// <summary>
        /// SUSI-Update Status, sollte immer "SusiUpdateFirst" liefern (falls nicht, muss Firmware upgedatet werden)
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<eDrateViaProgrammerSusiUpdateStates> SusiUpdateState(byte[] data)
        {
            // Only the first reply is inspected.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiUpdateState, new byte[0], true);
            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    return (eDrateViaProgrammerSusiUpdateStates)messages[0].Parameter[0];
                else
                    throw new DrateViaProgrammerException(messages[0].ResponseCode.Value);
            }

            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }


        /// <summary>
        /// SUSI-Decodervariable lesen
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public async Task<KeyValuePair<byte, byte>> SusiConfigurationVariableRead(byte index)
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiConfigurationVariableRead, new byte[] { index }, true);
            if (messages.Length > 0)
            {
                // Replies are scanned in order, and the first one with an accepted code decides
                // the result.
                foreach (DrateViaProgrammerMessage message in messages)
                {
                    // Besides NoError, the codes CvIs0, DccAckFailed and RailcomFailed also count
                    // as an answer, so a reply with any of these four is decoded rather than
                    // thrown.
                    if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError || 
                        message.ResponseCode == eDrateViaProgrammerResponseCodes.CvIs0 ||
                        message.ResponseCode == eDrateViaProgrammerResponseCodes.DccAckFailed ||
                        message.ResponseCode == eDrateViaProgrammerResponseCodes.RailcomFailed)
                    {
                        // A one-byte parameter yields the requested index paired with value 0;
                        // otherwise the reply's first two bytes become the key and value.
                        if (message.Parameter.Length == 1) // möglicherweise nur das "erste" Byte der Prüfmeldung? - nicht ganz korrekt - Byte 0 ist vor allem nötig für Lokinfo-Abfrage der Registrierkarten
                            return new KeyValuePair<byte, byte>(index, 0);
                        else
                            return new KeyValuePair<byte, byte>(message.Parameter[0], message.Parameter[1]);
                    }
                }
            }

            // Also reached when replies came back but none had one of the four accepted codes.
            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }

        /// <summary>
        /// SUSI-Decoder-Variable schreiben
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task<KeyValuePair<byte, byte>> SusiConfigurationVariableWrite(byte index, byte value)
        {
            // The result echoes the index and value that were passed in, not bytes from the reply;
            // any NoError reply among those returned confirms the write.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiConfigurationVariableWrite, new byte[] { index, value }, true);
            if (messages.Length > 0)
            {
                foreach(DrateViaProgrammerMessage message in messages)
                {
                    if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                        return new KeyValuePair<byte, byte>(index, value);
                }
            }

            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }

        /// <summary>
        /// CV verifizieren
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task<bool> SusiConfigurationVariableVerify(byte index, byte value)
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiConfigurationVariableVerify, new byte[] { index, value }, true);
            if (messages.Length > 0)
            {
                foreach (DrateViaProgrammerMessage message in messages)
                {
                    if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                        return true;
                }

                // Replies without NoError give false rather than an exception; only an empty reply
                // array throws ResponseTimeout.
                return false;
            }

            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }

        /// <summary>
        /// Analogbetrieb Spannung setzen
        /// </summary>
        /// <param name="voltage"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public async Task<KeyValuePair<ushort, eDirections>> AnalogSetVoltage(ushort voltage, eDirections direction)
        {
            // Values above 1024 are capped, so 1500 is sent as 1024, which is the bytes 0x04,
            // 0x00.
            if (voltage > 1024)
                voltage = 1024;

            // The direction byte is 1 for Forward and 0 for any other value.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.AnalogSetVoltage, new byte[] { (byte)(voltage >> 8), (byte)voltage, (byte)(direction == eDirections.Forward ? 1 : 0) }, true);
            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // The reply voltage is big-endian in bytes 0 and 1; byte 2 equal to 1 means
                    // Forward, and any other value means Backward.
                    ushort voltageResponse = (ushort)(messages[0].Parameter[0] << 8);
                    voltageResponse += messages[0].Parameter[1];

                    return new KeyValuePair<ushort, eDirections>(voltageResponse, messages[0].Parameter[2] == 1 ? eDirections.Forward : eDirections.Backward);
                }
                else
                    throw new DrateViaProgrammerException(messages[0].ResponseCode.Value); // ResponseCode
            }
            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }

        public KeyValuePair<ushort, eDirections> AnalogGetVoltage()
        {
            // Returns the cached field analogLastVoltage without a device request.
            return analogLastVoltage;
        }
        /// <summary>
        /// Spannungen auslesen
        /// </summary>
        /// <returns></returns>
        public async Task<SettingGetVoltageResponse> SettingGetVoltage()
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SettingGetVoltage, new byte[0], true);
            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // Reply layout, all as big-endian pairs: bytes 0-1 analog voltage, 2-3
                    // minimum, 4-5 DCC voltage, 6-7 voltageCurrent, and byte 8 the dynamix flag,
                    // where only 1 counts as on.
                    ushort voltageAnalogResponse = (ushort)(messages[0].Parameter[0] << 8);
                    voltageAnalogResponse += messages[0].Parameter[1];

                    ushort voltageMinimum = (ushort)((messages[0].Parameter[2] << 8) + messages[0].Parameter[3]);

                    ushort voltageDccResponse = (ushort)(messages[0].Parameter[4] << 8);
                    voltageDccResponse += messages[0].Parameter[5];

                    ushort voltageCurrent = (ushort)(messages[0].Parameter[6] << 8);
                    voltageCurrent += messages[0].Parameter[7];

                    bool dynamixEnabled = (messages[0].Parameter[8] == 1);

                    // The constructor takes these in a different order from the reply bytes:
                    // minimum, analog, current, DCC, flag.
                    return new SettingGetVoltageResponse(voltageMinimum, voltageAnalogResponse, voltageCurrent, voltageDccResponse, dynamixEnabled);
                }
                else
                    throw new DrateViaProgrammerException(messages[0].ResponseCode.Value);
            }

            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }


        /// <summary>
        /// Digitalspannung einstellen
        /// </summary>
        public async Task<SettingGetVoltageResponse> SettingSetVoltageDcc(ushort voltageMinimum, ushort voltageMaximum, bool dynamixEnabled = false)
        {
            // The maximum is sent before the minimum, each high byte first, followed by 1 or 0 for
            // dynamix.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SettingSetVoltageDcc, new byte[] { (byte)(voltageMaximum >> 8), (byte)voltageMaximum, (byte)(voltageMinimum >> 8), (byte)voltageMinimum, (byte)(dynamixEnabled ? 1 : 0) }, true);
            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // The reply has the same nine-byte layout as in SettingGetVoltage and is
                    // decoded the same way.
                    ushort voltageAnalogResponse = (ushort)(messages[0].Parameter[0] << 8);
                    voltageAnalogResponse += messages[0].Parameter[1];

                    ushort voltageMinimumResponse = (ushort)((messages[0].Parameter[2] << 8) + messages[0].Parameter[3]);

                    ushort voltageDccResponse = (ushort)(messages[0].Parameter[4] << 8);
                    voltageDccResponse += messages[0].Parameter[5];

                    ushort voltageCurrent = (ushort)(messages[0].Parameter[6] << 8);
                    voltageCurrent += messages[0].Parameter[7];

                    bool dynamixEnabledResponse = (messages[0].Parameter[8] == 1);

                    return new SettingGetVoltageResponse(voltageMinimumResponse, voltageAnalogResponse, voltageCurrent, voltageDccResponse, dynamixEnabledResponse);
                }
                else
                    throw new DrateViaProgrammerException(messages[0].ResponseCode.Value);
            }

            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }

        /// <summary>
        /// Analogspannung einstellen
        /// </summary>
        public async Task<SettingGetVoltageResponse> SettingSetVoltageAnalog(ushort voltageMinimum, ushort voltageMaximum)
        {
            // Sends maximum then minimum, as the DCC setter does, but with no flag byte.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SettingSetVoltageAnalog, new byte[] { (byte)(voltageMaximum >> 8), (byte)voltageMaximum, (byte)(voltageMinimum >> 8), (byte)voltageMinimum }, true);
            // Unlike the DCC setter, every reply is scanned, and an error code is never thrown
            // with its own value; every failure ends in ResponseTimeout.
            foreach (DrateViaProgrammerMessage message in messages)
            {
                if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    ushort voltageAnalogResponse = (ushort)(message.Parameter[0] << 8);
                    voltageAnalogResponse += message.Parameter[1];

                    ushort voltageMinimumResponse = (ushort)((message.Parameter[2] << 8) + message.Parameter[3]);

                    ushort voltageDccResponse = (ushort)(message.Parameter[4] << 8);
                    voltageDccResponse += message.Parameter[5];

                    ushort voltageCurrent = (ushort)(message.Parameter[6] << 8);
                    voltageCurrent += message.Parameter[7];

                    bool isDynamixEnabled = (message.Parameter[8] == 1);

                    return new SettingGetVoltageResponse(voltageMinimumResponse, voltageAnalogResponse, voltageCurrent, voltageDccResponse, isDynamixEnabled);
                }
            }

            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }

        /// <summary>
        /// Both flags read the cached WiFiState byte, which the WiFi getters below rebuild from
        /// device replies.
        /// </summary>
        public bool IsWiFiAccessPointEnabled => (WiFiState & 0x01) > 0;
        public bool IsWiFiClientEnabled => (WiFiState & 0x02) > 0;

        public async Task<byte> SettingGetWifiSignalPower()
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SettingGetWifiSignalPower, new byte[0], true);
            foreach (DrateViaProgrammerMessage message in messages)
            {
                if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // Bit 7 is cleared from the reply, so 0x85 is returned as 5.
                    return (byte)(message.Parameter[0] & (~0x80));
                }
            }

            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }

        public async Task<bool> SettingSetWifiSignalPower(byte signalPowerValue)
        {
            // Bit 7 is set on the value sent, mirroring the getter, so 5 goes out as 0x85.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SettingSetWifiSignalPower, new byte[1] { (byte)(signalPowerValue | 0x80) }, false);
            // True is returned whatever the replies contain.
            return true;
        }
        /// <summary>
        /// get: WiFi AccessPoint
        /// </summary>
        /// <returns></returns>
        public async Task<SettingGetWiFiAccessPointResponse> SettingGetWiFiAccessPoint()
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SettingGetWiFiAccessPoint, new byte[0], true);
            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    SettingGetWiFiAccessPointResponse response = new SettingGetWiFiAccessPointResponse(messages[0]);
                    // Rebuilds WiFiState with bit 0 from this reply while keeping the client bit;
                    // with WiFiState at 0x02 and the access point enabled, it becomes 0x03.
                    WiFiState = (byte)((response.IsEnabled ? 0x01 : 0x00) | (IsWiFiClientEnabled ? 0x02 : 0x00));
                    return response;
                }
                else
                    throw new DrateViaProgrammerException(messages[0].ResponseCode.Value);
            }

            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }

        /// <summary>
        /// get: WiFi Client
        /// </summary>
        /// <returns></returns>
        public async Task<SettingGetWiFiClientResponse> SettingGetWiFiClient()
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SettingGetWiFiClient, new byte[0], true);
            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    SettingGetWiFiClientResponse response = new SettingGetWiFiClientResponse(messages[0]);
                    // Sets bit 1 from this reply while keeping the access point bit; 0x01 with the
                    // client disabled stays 0x01.
                    WiFiState = (byte)((IsWiFiAccessPointEnabled ? 0x01 : 0x00) | (response.IsEnabled ? 0x02 : 0x00));
                    return response;
                }
                else
                    throw new DrateViaProgrammerException(messages[0].ResponseCode.Value);
            }

            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.ResponseTimeout);
        }
    }
}
