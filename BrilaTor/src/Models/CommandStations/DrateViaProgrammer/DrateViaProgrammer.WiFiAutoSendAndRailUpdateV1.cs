/*
 * Builds the binary payloads for the programmer's WiFi access-point and client settings, its
 * auto-send mask and over-the-rail transfers, and sends each through ExecuteCommand. Only the
 * first reply message is examined: NoError is turned into result objects or property updates, and
 * any other code becomes a DrateViaProgrammerException. The auto-send properties do not store
 * values when set; their setters call SettingSetAutoSend, which writes the backing fields only
 * once the programmer echoes the mask back. The rail-update methods subscribe handlers to
 * RailUpdateStateChanged or RailUpdateCvBlockReceived, clear watchdogEnabled and block on a
 * CancellationTokenSource that the handlers cancel. They report progress through an optional
 * IProgressState and unsubscribe again on both the success and the failure path.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    /// <summary>
    /// Klasse, die die Definitionen des DrateViaProgrammer enthält.
    /// </summary>
    public partial class DrateViaProgrammer : iCommandStation
    {
        #region Methoden

        #region Setting

        #region Setting WiFiAccessPoint

        /// <summary>
        /// Setzt die WLAN-Zugangspunkt-Schnittstelle.
        /// </summary>
        /// <param name="isEnabled">False, WLAN-Schnittstelle ausschalten. True, WLAN-Schnittstelle aktivieren.</param>
        /// <param name="ssid">SSID im ASCII-Format (Max. 32Byte).</param>
        /// <param name="password">Passwort im ASCII-Format (Max. 64Byte).</param>
        /// <param name="channel">1-13, 0= Auto-Channel (Wird überschrieben, wenn AutoChannel == true).</param>
        /// <param name="isAutoChannel">False, WLAN-Kanal manuell einstellen. True, WLAN-Kanal automatisch vom Programmer auswählen lassen.</param>
        /// <returns>True, wenn der Befehl erfolgreich gesetzt werden konnte.</returns>
        public async Task<SettingGetWiFiAccessPointResponse> SettingSetWiFiAccessPoint(bool isEnabled, string ssid, string password, byte channel, bool isAutoChannel)
        {
            // The SSID is padded with 0xff bytes up to 32 characters, so the password always
            // begins at the same payload offset. For example, "abc" (3 characters) gets 29 fill
            // bytes. No fill is added once the string already has 32 or more characters. The count
            // uses string length, which matches the encoded byte count only when every character
            // is ASCII.
            List<byte> _ssidFill = new List<byte>();
            while ((ssid.Length + _ssidFill.Count) < 32)
                _ssidFill.Add(0xff);
            // The same rule pads the password to 64 characters. An 8-character password gets 56
            // fill bytes of 0xff.
            List<byte> _passwordFill = new List<byte>();
            while ((password.Length + _passwordFill.Count) < 64)
                _passwordFill.Add(0xff);
            // Payload layout: enable byte, 32 SSID bytes, 64 password bytes, channel and
            // auto-channel flag. With inputs inside the limits this is 1 + 32 + 64 + 1 + 1 = 99
            // bytes.
            List<byte> _data = new List<byte>();
            _data.Add((byte)(isEnabled ? 1 : 0));
            _data.AddRange(Encoding.ASCII.GetBytes(ssid));
            _data.AddRange(_ssidFill.ToArray());
            _data.AddRange(Encoding.ASCII.GetBytes(password));
            _data.AddRange(_passwordFill.ToArray());
            _data.Add(channel);
            _data.Add((byte)(isAutoChannel ? 1 : 0));
            DrateViaProgrammerMessage[] response = await this.ExecuteCommand(eDrateViaProgrammerCommands.SettingSetWiFiAccessPoint, _data.ToArray(), true);
            // Wenn es eine Fehlermeldung gibt und der Programmer sich nicht mehr meldet, dann wird die WiFi-AccessPoint-corruppt sein und muss neu gestartet werden.
            // Versuche 10mal zu verbinden, wenn das nicht funktioniert, dann werfe eine Exception.
            if (response.Length == 0)
            {
                // An empty reply array means no answer arrived. The connection is dropped and
                // rebuilt before the programmer is queried again.
                await Connection.Disconnect();
                int _reconnectCounter = 0;
                while (true)
                {
                    // The counter is checked before each attempt and raised after each failure.
                    // This allows attempts with the counter at 0 through 10, which is eleven
                    // tries. The check fails at 11 and throws errorTimeout.
                    if (_reconnectCounter > 10)
                        throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.errorTimeout);

                    try
                    {
                        await Connection.Connect();
                        break;
                    }
                    catch (Exception)
                    {
                        _reconnectCounter++;
                        // Thread.Sleep holds the current thread for one second between attempts.
                        // It does not yield the way Task.Delay would.
                        Thread.Sleep(1000);
                        continue;
                    }
                }
                // After reconnecting, the Get command is sent with an empty payload instead of
                // repeating the Set. The result therefore describes what the programmer reports,
                // whether or not the earlier Set took effect.
                response = await this.ExecuteCommand(eDrateViaProgrammerCommands.SettingGetWiFiAccessPoint, new byte[] { }, true);
            }
            // Only response[0] is inspected. If the reconnect query also gets no answer, the
            // method ends in the errorTimeout exception below.
            if (response.Length > 0)
            {
                if (response[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    SettingGetWiFiAccessPointResponse settingGetWiFiAccessPointResponse = new SettingGetWiFiAccessPointResponse(response[0]);
                    // WiFiState combines two flags: bit 0 comes from the access point just
                    // reported and bit 1 from the current IsWiFiClientEnabled. For example, AP on
                    // with client on gives 0x03, and AP off with client on gives 0x02.
                    this.WiFiState = (byte)((settingGetWiFiAccessPointResponse.IsEnabled ? 0x01 : 0x00) | (this.IsWiFiClientEnabled ? 0x02 : 0x00));
                    return settingGetWiFiAccessPointResponse;
                }
                else
                    throw new DrateViaProgrammerException(response[0].ResponseCode.Value);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.errorTimeout);
        }

        #endregion Setting  WiFiAccessPoint

        #region Setting WiFiClient

        /// <summary>
        /// Setzt die WLAN-Client-Schnittstelle.
        /// </summary>
        /// <param name="isEnabled">False, WLAN-Client ausschalten. True, WLAN-Client aktivieren.</param>
        /// <param name="ssid">SSID im ASCII-Format (Max. 32Byte).</param>
        /// <param name="password">Passwort im ASCII-Format (Max. 64Byte).</param>
        /// <returns>True, wenn der Befehl erfolgreich gesetzt werden konnte.</returns>
        public async Task<SettingGetWiFiClientResponse> SettingSetWiFiClient(bool isEnabled, string ssid, string password)
        {
            // Padding works as in the access-point method: 0xff fill up to 32 SSID characters and
            // 64 password characters.
            List<byte> _ssidFill = new List<byte>();
            while ((ssid.Length + _ssidFill.Count) < 32)
                _ssidFill.Add(0xff);
            List<byte> _passwordFill = new List<byte>();
            while ((password.Length + _passwordFill.Count) < 64)
                _passwordFill.Add(0xff);
            // This payload ends after the password and has no channel bytes. For inputs within the
            // limits it is 1 + 32 + 64 = 97 bytes.
            List<byte> _data = new List<byte>();
            _data.Add((byte)(isEnabled ? 1 : 0));
            _data.AddRange(Encoding.ASCII.GetBytes(ssid));
            _data.AddRange(_ssidFill.ToArray());
            _data.AddRange(Encoding.ASCII.GetBytes(password));
            _data.AddRange(_passwordFill.ToArray());
            DrateViaProgrammerMessage[] response = await this.ExecuteCommand(eDrateViaProgrammerCommands.SettingSetWiFiClient, _data.ToArray(), true);
            // Wenn es eine Fehlermeldung gibt und der Programmer sich nicht mehr meldet, dann wird die WiFi-AccessPoint-corruppt sein und muss neu gestartet werden.
            // Versuche 10mal zu verbinden, wenn das nicht funktioniert, dann werfe eine Exception.
            if (response.Length == 0)
            {
                // The recovery path matches the access-point method: up to eleven connect attempts
                // one second apart, then a read-back with SettingGetWiFiClient.
                await Connection.Disconnect();
                int _reconnectCounter = 0;
                while (true)
                {
                    if (_reconnectCounter > 10)
                        throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.errorTimeout);

                    try
                    {
                        await Connection.Connect();
                        break;
                    }
                    catch (Exception)
                    {
                        _reconnectCounter++;
                        Thread.Sleep(1000);
                        continue;
                    }
                }
                response = await this.ExecuteCommand(eDrateViaProgrammerCommands.SettingGetWiFiClient, new byte[] { }, true);
            }
            if (response.Length > 0)
            {
                if (response[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // Unlike the access-point method, this one does not update WiFiState.
                    return new SettingGetWiFiClientResponse(response[0]);
                }
                else
                    throw new DrateViaProgrammerException(response[0].ResponseCode.Value);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.errorTimeout);
        }

        #endregion Setting WiFiClient

        #region Setting AutoSend

        #region IsAutoSendVoltage

        /// <summary>
        /// Wenn gesetzt, sendet der Programmer automatisch zyklisch die Spannung im Screen-Modus.
        /// </summary>
        public bool IsAutoSendVoltage
        {
            // Returns the last value confirmed by the programmer. It can lag behind a value just
            // assigned.
            get
            {
                return this.isAutoSendVoltage;
            }

            set
            {
                // The backing field is not written here. It changes only when SettingSetAutoSend
                // receives the programmer's reply. The current tester flag is passed for both the
                // aux and motor arguments.
                this.SettingSetAutoSend(value, this.IsAutoSendLed, this.IsAutoSendTester, this.IsAutoSendTester, this.IsAutoSendTesterSusi, this.IsAutoSendLoco);
            }
        }
        #endregion IsAutoSendVoltage
        #region IsAutoSendTester

        /// <summary>
        /// Wenn gesetzt, sendet der Programmer automatisch zyklisch Tester-Daten im Screen-Modus.
        /// </summary>
        public bool IsAutoSendTester
        {
            get
            {
                return this.isAutoSendTester;
            }

            set
            {
                // One value drives both tester arguments, so true sets bits 0x10 and 0x20 together
                // and false clears both.
                this.SettingSetAutoSend(this.isAutoSendVoltage, this.IsAutoSendLed, value, value, this.isAutoSendTesterSusi, this.IsAutoSendLoco);
            }
        }
        #endregion IsAutoSendTester
        #region IsAutoSendTesterSusi

        /// <summary>
        /// Wenn gesetzt, sendet der Programmer automatisch zyklisch IsAutoSendTesterSusi im Screen-Modus.
        /// </summary>
        public bool IsAutoSendTesterSusi
        {
            get
            {
                return this.isAutoSendTesterSusi;
            }

            set
            {
                // The other flags are re-sent from their current values, so the programmer keeps
                // them while only the susi bit changes.
                this.SettingSetAutoSend(this.isAutoSendVoltage, this.IsAutoSendLed, this.IsAutoSendTester, this.IsAutoSendTester, value, this.IsAutoSendLoco);
            }
        }
        #endregion IsAutoSendTesterSusi
        #region IsAutoSendLed

        /// <summary>
        /// Wenn gesetzt, sendet der Programmer automatisch zyklisch Led-Daten im Screen-Modus.
        /// </summary>
        public bool IsAutoSendLed
        {
            get
            {
                return this.isAutoSendLed;
            }

            set
            {
                // The rest of the mask is rebuilt from the stored flags, so a flag whose own reply
                // has not arrived yet is sent with its old value.
                this.SettingSetAutoSend(this.isAutoSendVoltage, value, this.IsAutoSendTester, this.IsAutoSendTester, this.IsAutoSendTesterSusi, this.IsAutoSendLoco);
            }
        }
        #endregion IsAutoSendLed
        #region IsAutoSendLoco

        /// <summary>
        /// Wenn gesetzt, sendet der Programmer automatisch zyklisch Dekoderdaten im Screen-Modus.
        /// </summary>
        public bool IsAutoSendLoco
        {
            get
            {
                return this.isAutoSendLoco;
            }

            set
            {
                // This works like the other setters: the call is fire-and-forget, and
                // IsAutoSendLoco changes only after the reply is parsed.
                this.SettingSetAutoSend(this.isAutoSendVoltage, this.IsAutoSendLed, this.IsAutoSendTester, this.IsAutoSendTester, this.IsAutoSendTesterSusi, value);
            }
        }
        #endregion IsAutoSendLoco

        /// <summary>
        /// Setzt, welche Daten im Screen-Modus zyklisch gesendet sein sollen.
        /// </summary>
        /// <param name="isAutoSendVoltage">TRUE-Wenn gesetzt, sendet der Programmer automatisch zyklisch Spannungsdaten.</param>
        /// <param name="isAutoSendLed">TRUE-Wenn gesetzt, sendet der Programmer automatisch zyklisch Led-Daten.</param>
        /// <param name="isAutoSendTesterAux">TRUE-Wenn gesetzt, sendet der Programmer automatisch zyklisch Tester-Daten.</param>
        /// <param name="isAutoSendTesterMotor">TRUE-Wenn gesetzt, sendet der Programmer automatisch zyklisch Tester-Daten.</param>
        /// <param name="isAutoSendTesterSusi">TRUE-Wenn gesetzt, sendet der Programmer automatisch zyklisch Tester-Susi-Daten.</param>
        /// <param name="isAutoSendLoco">TRUE-Wenn gesetzt, sendet der Programmer automatisch zyklisch Dekoderdaten.</param>
        public async void SettingSetAutoSend(bool isAutoSendVoltage, bool isAutoSendLed, bool isAutoSendTesterAux, bool isAutoSendTesterMotor, bool isAutoSendTesterSusi, bool isAutoSendLoco)
        {
            // Each flag maps to one bit: voltage 0x01, led 0x02, loco 0x04, tester aux 0x10,
            // tester motor 0x20, susi 0x40. For example, voltage, loco and susi together give
            // 0x45.
            byte _data = 0x00;
            if (isAutoSendVoltage)
                _data |= 0x01;
            if (isAutoSendLed)
                _data |= 0x02;
            if (isAutoSendLoco)
                _data |= 0x04;
            if (isAutoSendTesterAux)
                _data |= 0x10;
            if (isAutoSendTesterMotor)
                _data |= 0x20;
            if (isAutoSendTesterSusi)
                _data |= 0x40;

            // Async void, so callers cannot await or catch; a refused setting is routed to OnError
            // and the properties keep what the programmer holds.
            try
            {
                // The two-byte payload is the mask followed by a zero byte.
                DrateViaProgrammerMessage[] response = await this.ExecuteCommand(eDrateViaProgrammerCommands.SettingSetAutoSend, new byte[] { _data, 0x00 }, true);
                // An empty reply leaves all fields unchanged and reports nothing to OnError.
                if (response.Length > 0)
                {
                    if (response[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    {
                        // Parameter[0] of the reply holds the mask the programmer now uses, and
                        // each field takes its own bit. For example, 0x13 sets voltage, led and
                        // tester true and leaves loco and susi false. Bit 0x20 is not read back,
                        // so IsAutoSendTester follows 0x10 alone. SetProperty receives the
                        // property name to use for change notification.
                        this.SetProperty(ref this.isAutoSendVoltage, (response[0].Parameter[0] & 0x01) != 0, nameof(IsAutoSendVoltage));
                        this.SetProperty(ref this.isAutoSendLed, (response[0].Parameter[0] & 0x02) != 0, nameof(IsAutoSendLed));
                        this.SetProperty(ref this.isAutoSendLoco, (response[0].Parameter[0] & 0x04) != 0, nameof(IsAutoSendLoco));
                        this.SetProperty(ref this.isAutoSendTester, (response[0].Parameter[0] & 0x10) != 0, nameof(IsAutoSendTester));
                        this.SetProperty(ref this.isAutoSendTesterSusi, (response[0].Parameter[0] & 0x40) != 0, nameof(IsAutoSendTesterSusi));
                    }
                    else
                        throw new DrateViaProgrammerException(response[0].ResponseCode.Value);
                }
            }
            catch (Exception exception)
            {
                OnError(exception);
            }
        }

        /// <summary>
        /// Fragt die zyklischen Screen-Events ab.
        /// </summary>
        public async void SettingGetAutoSend()
        {
            // This is async void. The properties update later, when the reply arrives, and not
            // when the call returns; a failure is routed to OnError.
            try
            {
                // The query has an empty payload. The reply is decoded bit by bit exactly as in
                // SettingSetAutoSend.
                DrateViaProgrammerMessage[] response = await this.ExecuteCommand(eDrateViaProgrammerCommands.SettingGetAutoSend, new byte[] { }, true);
                if (response.Length > 0)
                {
                    if (response[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    {
                        // Fields are overwritten with the programmer's state, so calling this
                        // method refreshes the properties after changes made outside this class.
                        this.SetProperty(ref this.isAutoSendVoltage, (response[0].Parameter[0] & 0x01) != 0, nameof(IsAutoSendVoltage));
                        this.SetProperty(ref this.isAutoSendLed, (response[0].Parameter[0] & 0x02) != 0, nameof(IsAutoSendLed));
                        this.SetProperty(ref this.isAutoSendLoco, (response[0].Parameter[0] & 0x04) != 0, nameof(IsAutoSendLoco));
                        this.SetProperty(ref this.isAutoSendTester, (response[0].Parameter[0] & 0x10) != 0, nameof(IsAutoSendTester));
                        this.SetProperty(ref this.isAutoSendTesterSusi, (response[0].Parameter[0] & 0x40) != 0, nameof(IsAutoSendTesterSusi));
                    }
                    else
                        throw new DrateViaProgrammerException(response[0].ResponseCode.Value);
                }
            }
            catch (Exception exception)
            {
                OnError(exception);
            }
        }

        #endregion Setting AutoSend

        #endregion Setting

        #region UpdateRail
        /// <summary>
        /// Überträgt ein Firmwareupdate per Rail zu einem Dekoder.
        /// </summary>
        /// <param name="firmware">Firmwaredaten.</param>
        /// <param name="state">Rückgabeklasse für die Statusmeldung.</param>
        /// <returns>True, wenn das Update erfolgreich war.</returns>
        public async Task<bool> UpdateRailUpdateDecoderFirmwareV1(byte[] firmware, Interfaces.IProgressState state = null)
        {
            // Each setter builds its mask from backing fields that update only when a reply
            // arrives. The 100 ms pauses give one reply time to land before the next setter reads
            // those fields. Led, tester and voltage are switched off, while loco and susi are
            // re-sent unchanged.
            this.IsAutoSendLed = false;
            await Task.Delay(100);
            this.IsAutoSendTester = false;
            await Task.Delay(100);
            IsAutoSendVoltage = false;
            await Task.Delay(100);

            // The handler is declared before the try block, so the catch can tell whether it was
            // ever created and needs unsubscribing.
            EventHandler<DrateViaProgrammerRailUpdateStateChangedArgs> railUpdateStateChanged = null;
            try
            {
                List<byte> _data = null;
                bool _isFinished = false;
                if (state != null)
                {
                    state.Current = 0;
                    // Total is the firmware length plus 2. For a 150-byte image it is 152.
                    state.Total = (uint)(firmware.Length + 2);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }
                CancellationTokenSource _railUpdateCancellationTokenSource = new CancellationTokenSource();

                // The handler is created here but subscribed only after all chunks are copied.
                // State events during the copy phase are therefore not seen.
                railUpdateStateChanged = (sender, e) =>
                {
                    if (state != null)
                    {
                        // Progress is a big-endian 32-bit value in Parameter[1..4]. For example,
                        // bytes 00 00 01 00 give 256, which replaces state.Current directly.
                        uint progress = ((uint)e.Parameter[1] << 24);
                        progress |= ((uint)e.Parameter[2] << 16);
                        progress |= ((uint)e.Parameter[3] << 8);
                        progress |= e.Parameter[4];
                        state.Current = progress;
                    }

                    switch (e.RailUpdateState)
                    {
                        // Aborted only reports the error. It does not cancel the token, so the
                        // wait below ends at the one-minute timeout and the method returns false.
                        case eDrateViaProgrammerRailUpdateStates.Aborted:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.error");
                                state.OnError(this, new System.EventArgs());
                            }
                            break;
                        // Completed is the only state that sets _isFinished, and that flag is what
                        // the method returns.
                        case eDrateViaProgrammerRailUpdateStates.Completed:
                            _isFinished = true;
                            _railUpdateCancellationTokenSource.Cancel();
                            break;
                        // Started moves the bar to Total and changes the message to the writing
                        // phase.
                        case eDrateViaProgrammerRailUpdateStates.Started:
                            if (state != null)
                            {
                                state.Current = state.Total;
                                state.Message = Translation.Translation.GetTranslation("process.writing");
                            }
                            break;
                        default:
                            break;
                    }
                };

                // Each loop pass builds one frame: offset high byte, offset low byte, data count,
                // then up to 64 firmware bytes (counter 0 through 0x3f). A 150-byte image gives
                // three frames: offset 0 with 64 bytes, offset 64 with 64 bytes, and offset 128
                // (0x00 0x80) with 22 bytes.
                int _pointer = 0;
                while (_pointer < firmware.Length)
                {
                    _data = new List<byte>();
                    // Only the low 16 bits of the offset are sent. A chunk at offset 65536 would
                    // be sent as 0x00 0x00.
                    _data.Add((byte)(_pointer >> 8));
                    _data.Add((byte)(_pointer));
                    _data.Add(0);
                    for (int _dataCounter = 0; _dataCounter <= 0x3f; _dataCounter++)
                    {
                        if (_pointer >= firmware.Length)
                            break;
                        _data.Add(firmware[_pointer]);
                        _pointer++;
                        // The count byte starts at 0 and rises once per copied byte, so after the
                        // inner loop it equals the number of data bytes in the frame.
                        _data[2]++;
                    }

                    // This ExecuteCommand call passes no third argument, while the settings calls
                    // pass true. Its reply is not checked.
                    await this.ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailFirmwareCopy2Ram, _data.ToArray());

                    if (state != null)
                        state.Current = (uint)(_pointer + 1);

                    await Task.Delay(1);
                }

                if (state != null)
                    state.Message = Translation.Translation.GetTranslation("process.transfering");
                // The subscription happens just before the write command, so the programmer's
                // state reports for the write phase reach the handler.
                this.RailUpdateStateChanged += railUpdateStateChanged;
                // watchdogEnabled stays false for the whole wait and is set back to true only if
                // the wait returns normally.
                this.watchdogEnabled = false;
                // The write command carries the last chunk frame built by the loop. With an empty
                // firmware array the loop never runs and _data stays null, so this line throws and
                // the catch returns false.
                await this.ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailFirmwareWrite, _data.ToArray());
                // The timeout is set only after the write command is sent, so the one minute
                // counts from then.
                _railUpdateCancellationTokenSource.CancelAfter(60000);    // One Minute.
                // WaitAny blocks a pool thread, not the caller's, until the token is cancelled by
                // Completed or by the timeout.
                await Task.Run(() => WaitHandle.WaitAny(new WaitHandle[] { _railUpdateCancellationTokenSource.Token.WaitHandle }));
                this.watchdogEnabled = true;

                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }
                this.RailUpdateStateChanged -= railUpdateStateChanged;
                // Returns true only if Completed arrived before the timeout. A timeout still runs
                // OnFinish and returns false.
                return _isFinished;
            }
            catch (Exception)
            {
                // On failure the handler is removed and false is returned. watchdogEnabled is not
                // restored on this path.
                if (railUpdateStateChanged != null)
                    this.RailUpdateStateChanged -= railUpdateStateChanged;
                return false;
            }
        }

        /// <summary>
        /// Überträgt dein Firmwareupdate für ein Soundmodul auf dem Programmer.
        /// </summary>
        /// <param name="firmware">Firmwaredaten.</param>
        /// <param name="state">Rückgabeklasse für die Statusmeldung.</param>
        /// <returns>True, wenn das Update erfolgreich war.</returns>
        public async Task<bool> UpdateRailUpdateSusiFirmware(byte[] firmware, Interfaces.IProgressState state = null)
        {
            EventHandler<DrateViaProgrammerRailUpdateStateChangedArgs> railUpdateStateChanged = null;
            try
            {
                // The header is the image length as three big-endian bytes. For example, 70000
                // bytes (0x11170) gives 0x01 0x11 0x70, which covers lengths up to 16,777,215.
                List<byte> _data = new List<byte>();
                _data.Add((byte)(firmware.Length >> 16));
                _data.Add((byte)(firmware.Length >> 8));
                _data.Add((byte)(firmware.Length));
                if (state != null)
                {
                    state.Current = 0;
                    state.Total = (uint)(firmware.Length + 2);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }
                CancellationTokenSource _railUpdateCancellationTokenSource = new CancellationTokenSource();

                // The image itself is not sent from the calling method. It is streamed only after
                // the programmer raises SusiBinaryStart, from the task started in that case below.
                railUpdateStateChanged = (sender, e) =>
                {
                    if (state != null)
                    {
                        uint progress = ((uint)e.Parameter[1] << 24);
                        progress |= ((uint)e.Parameter[2] << 16);
                        progress |= ((uint)e.Parameter[3] << 8);
                        progress |= e.Parameter[4];
                        state.Current = progress;
                    }

                    switch (e.RailUpdateState)
                    {
                        // Aborted and Timeout throw from inside the handler. That exception goes
                        // to the code that raised the event, not to this method's catch, and the
                        // token is not cancelled here.
                        case eDrateViaProgrammerRailUpdateStates.Aborted:
                        case eDrateViaProgrammerRailUpdateStates.Timeout:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.error");
                                state.OnError(this, new System.EventArgs());
                            }
                            throw new Exception();
                        // Either completion state cancels the token. This releases the wait below
                        // and stops the streaming loop before its next chunk.
                        case eDrateViaProgrammerRailUpdateStates.Completed:
                        case eDrateViaProgrammerRailUpdateStates.SusiCompleted:
                            _railUpdateCancellationTokenSource.Cancel();
                            return;
                        case eDrateViaProgrammerRailUpdateStates.SusiEraseFlash:
                            if (state != null)
                                state.Message = Translation.Translation.GetTranslation("process.erase");
                            break;
                        case eDrateViaProgrammerRailUpdateStates.Started:
                            if (state != null)
                                state.Message = Translation.Translation.GetTranslation("process.writing");
                            break;
                        case eDrateViaProgrammerRailUpdateStates.SusiBinaryStart:
                            // The streaming runs on a thread-pool task that is not awaited, so the
                            // handler returns at once and later state events can still be handled
                            // during the transfer.
                            Task.Run(async () =>        // Das muss als Task ausgelagert werden, ging sonst in eine endlose Schleife!
                            {
                                if (state != null)
                                    state.Message = Translation.Translation.GetTranslation("process.transfering");

                                // The stream frames have no offset or count header, only up to 64
                                // raw bytes each. For example, 150 bytes are sent as 64, 64 and
                                // 22.
                                int _pointer = 0;
                                while (_pointer < firmware.Length)
                                {
                                    // Wenn ein Abbruch oder Fehler auftrat, dann muss das aktuelle Firmwarewrite unterbrochen werden.
                                    if (_railUpdateCancellationTokenSource == null || _railUpdateCancellationTokenSource.IsCancellationRequested)
                                        break;

                                    List<byte> _dataSub = new List<byte>();
                                    for (int _dataCounter = 0; _dataCounter <= 0x3f; _dataCounter++)
                                    {
                                        if (_pointer >= firmware.Length)
                                            break;
                                        _dataSub.Add(firmware[_pointer]);
                                        _pointer++;
                                    }

                                    // Chunks are sent in order and each send is awaited, so at
                                    // most one stream frame is outstanding at a time.
                                    await this.ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailUpdateStream, _dataSub.ToArray());

                                    if (state != null)
                                        state.Current = (uint)(_pointer + 1);
                                }
                                // When the streaming loop ends, normally or through cancellation,
                                // the watchdog is turned back on even if no completion state has
                                // arrived yet.
                                this.watchdogEnabled = true;
                            });
                            break;
                        default:
                            break;
                    }
                };

                this.RailUpdateStateChanged += railUpdateStateChanged;
                this.watchdogEnabled = false;
                // This start command passes true as the third argument, while the sound-data
                // variant below does not.
                await this.ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailUpdateSoundFirmware, _data.ToArray(), true);
                // WaitAny has no timeout here and blocks the calling thread. It returns only after
                // a Completed or SusiCompleted state cancels the token.
                WaitHandle.WaitAny(new WaitHandle[] { _railUpdateCancellationTokenSource.Token.WaitHandle });
                this.watchdogEnabled = true;
                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }
                this.RailUpdateStateChanged -= railUpdateStateChanged;
                // Reaching this line means the token was cancelled by a completion state, so true
                // is returned. The only other outcome is false from the catch.
                return true;
            }
            catch (Exception)
            {
                if (railUpdateStateChanged != null)
                    this.RailUpdateStateChanged -= railUpdateStateChanged;
                return false;
            }
        }

        /// <summary>
        /// Überträgt Firmwaredaten einer Lok vom Programmer zum Soundmodul.
        /// </summary>
        /// <param name="susiData">Lokdaten.</param>
        /// <param name="state">Rückgabeklasse für die Statusmeldung.</param>
        /// <returns>True, wenn das Update erfolgreich war.</returns>
        public async Task<bool> UpdateRailUpdateSusiData(byte[] susiData, Interfaces.IProgressState state = null, System.Nullable<CancellationToken> cancellationToken = null)
        {
            EventHandler<DrateViaProgrammerRailUpdateStateChangedArgs> railUpdateStateChanged = null;
            try
            {
                // The header is built as in the Susi firmware method: the data length as three
                // big-endian bytes, then the command starts the transfer.
                List<byte> _data = new List<byte>();
                _data.Add((byte)(susiData.Length >> 16));
                _data.Add((byte)(susiData.Length >> 8));
                _data.Add((byte)(susiData.Length));
                if (state != null)
                {
                    state.Current = 0;
                    state.Total = (uint)(susiData.Length + 2);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }
                CancellationTokenSource _railUpdateCancellationTokenSource = new CancellationTokenSource();

                // This handler matches the firmware variant except that the completion case leaves
                // with break instead of return, which has the same effect.
                railUpdateStateChanged = (sender, e) =>
                {
                    if (state != null)
                    {
                        uint progress = ((uint)e.Parameter[1] << 24);
                        progress |= ((uint)e.Parameter[2] << 16);
                        progress |= ((uint)e.Parameter[3] << 8);
                        progress |= e.Parameter[4];
                        state.Current = progress;
                    }

                    switch (e.RailUpdateState)
                    {
                        case eDrateViaProgrammerRailUpdateStates.Aborted:
                        case eDrateViaProgrammerRailUpdateStates.Timeout:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.error");
                                state.OnError(this, new System.EventArgs());
                            }
                            throw new Exception();
                        case eDrateViaProgrammerRailUpdateStates.Completed:
                        case eDrateViaProgrammerRailUpdateStates.SusiCompleted:
                            _railUpdateCancellationTokenSource.Cancel();
                            break;
                        case eDrateViaProgrammerRailUpdateStates.SusiEraseFlash:
                            if (state != null)
                                state.Message = Translation.Translation.GetTranslation("process.erase");
                            break;
                        case eDrateViaProgrammerRailUpdateStates.Started:
                            if (state != null)
                                state.Message = Translation.Translation.GetTranslation("process.writing");
                            break;
                        // Streaming starts only on SusiBinaryStart and sends susiData in 64-byte
                        // frames through the same stream command.
                        case eDrateViaProgrammerRailUpdateStates.SusiBinaryStart:
                            Task.Run(async () =>        // Das muss als Task ausgelagert werden, ging sonst in eine endlose Schleife!
                            {
                                if (state != null)
                                    state.Message = Translation.Translation.GetTranslation("process.transfering");

                                int _pointer = 0;
                                while (_pointer < susiData.Length)
                                {
                                    // Wenn ein Abbruch oder Fehler auftrat, dann muss das aktuelle Firmwarewrite unterbrochen werden.
                                    if (_railUpdateCancellationTokenSource == null || _railUpdateCancellationTokenSource.IsCancellationRequested)
                                        break;

                                    List<byte> _dataSub = new List<byte>();
                                    for (int _dataCounter = 0; _dataCounter <= 0x3f; _dataCounter++)
                                    {
                                        if (_pointer >= susiData.Length)
                                            break;
                                        _dataSub.Add(susiData[_pointer]);
                                        _pointer++;
                                    }

                                    await this.ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailUpdateStream, _dataSub.ToArray());

                                    if (state != null)
                                        state.Current = (uint)(_pointer + 1);
                                }
                                this.watchdogEnabled = true;
                            });
                            break;
                        default:
                            break;
                    }
                };

                this.RailUpdateStateChanged += railUpdateStateChanged;
                this.watchdogEnabled = false;
                // The sound-data command is sent without the third argument and its reply is not
                // checked.
                await this.ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailUpdateSoundData, _data.ToArray());
                // Like the firmware variant, this wait has no timeout and blocks the caller until
                // a completion state cancels the token.
                WaitHandle.WaitAny(new WaitHandle[] { _railUpdateCancellationTokenSource.Token.WaitHandle });
                this.watchdogEnabled = true;
                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }
                this.RailUpdateStateChanged -= railUpdateStateChanged;
                // Unsubscribing happens only here and in the catch, so a caller that never returns
                // from the wait keeps the handler attached.
                return true;
            }
            catch (Exception)
            {
                if (railUpdateStateChanged != null)
                    this.RailUpdateStateChanged -= railUpdateStateChanged;
                return false;
            }
        }

        /// <summary>
        /// Versucht die CV-Konfiguration auf dem selektieren Hauptgleis zu lesen.
        /// </summary>
        /// <param name="decoderType">Dekodertype.</param>
        /// <param name="state">Rückgabeklasse für die Statusmeldung.</param>
        /// <returns>Auslesedaten.</returns>
        public async Task<byte[]> UpdateRailCvBlockRead(eDrateViaProgrammerUpdateRailCvBlockType decoderType, Interfaces.IProgressState state = null)
        {
            byte[] _response;
            EventHandler<DrateViaProgrammerRailUpdateStateChangedArgs> railUpdateStateChanged = null;
            EventHandler<DrateViaProgrammerRailUpdateCvBlockReceivedArgs> cvBlockReceived = null;
            try
            {
                // The buffer holds 40 blocks of 64 bytes, 2560 bytes in total. Block n is stored
                // at offset n × 64.
                _response = new byte[40 * 64];

                if (state != null)
                {
                    state.Current = 0;
                    // Total is fixed at 41. Current moves only to 0 or to Total, never per block.
                    state.Total = 41;
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }
                CancellationTokenSource _railUpdateCancellationTokenSource = new CancellationTokenSource();
                bool _isFinished = false;

                // This handler does not read Parameter as progress. It only reacts to Aborted and
                // Started.
                railUpdateStateChanged = (sender, e) =>
                {
                    switch (e.RailUpdateState)
                    {
                        // Aborted cancels the token without setting _isFinished, so the wait ends
                        // at once and the method returns an empty array.
                        case eDrateViaProgrammerRailUpdateStates.Aborted:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.error");
                                state.OnError(this, new System.EventArgs());
                            }
                            _railUpdateCancellationTokenSource.Cancel();
                            break;
                        // Completed does nothing here. The read ends through the block handler or
                        // the timeout.
                        case eDrateViaProgrammerRailUpdateStates.Completed:
                            break;
                        case eDrateViaProgrammerRailUpdateStates.Started:
                            if ( state != null)
                            {
                                state.Current = state.Total;
                                state.Message = Translation.Translation.GetTranslation("process.reading");
                            }
                            break;
                        default:
                            break;
                    }
                };

                // Each received block copies 64 bytes from Parameter, starting at index 1, into
                // its slot. For example, block 3 fills bytes 192 to 255.
                cvBlockReceived = (sender, e) =>
                {
                    // Block ids of 40 or higher are not copied, which keeps the copy inside the
                    // 2560-byte buffer.
                    if (e.BlockId < 40)
                        Array.Copy(e.Parameter, 1, _response, e.BlockId * 64, 64);
                    // The read counts as finished on id 0xff or on 0x27 (39), the last index the
                    // copy accepts. Blocks that never arrive stay zero in the returned buffer.
                    if (e.BlockId == 0xff || e.BlockId == 0x27)
                    {
                        _isFinished = true;
                        _railUpdateCancellationTokenSource.Cancel();
                    }
                };

                // Registriere die Ereignisse.
                this.RailUpdateStateChanged += railUpdateStateChanged;
                this.RailUpdateCvBlockReceived += cvBlockReceived;

                // Versetze die Schiene in den entsprechenden Modus.
                await Task.Delay(500);
                // The track is powered off before it is switched to UpdateOverTrackV1. The 500 ms
                // pauses between mode changes come before the read command is sent.
                this.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                await Task.Delay(500);
                this.Mode = eDrateViaProgrammerPowerMode.UpdateOverTrackV1;
                await Task.Delay(500);

                // The payload is the single decoder-type byte taken from the enum value.
                await this.ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailCvBlockRead, new byte[] { (byte)decoderType });
                _railUpdateCancellationTokenSource.CancelAfter(60000);    // One Minute.
                // This wait blocks the calling thread for up to one minute, unlike the decoder
                // firmware method, which waits on a pool thread.
                WaitHandle.WaitAny(new WaitHandle[] { _railUpdateCancellationTokenSource.Token.WaitHandle });

                await Task.Delay(500);
                // The track is powered off after every wait, whether it ended through success,
                // abort or timeout.
                this.Mode = eDrateViaProgrammerPowerMode.PowerOff;

                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }
                // Deregistriere. 
                this.RailUpdateStateChanged -= railUpdateStateChanged;
                this.RailUpdateCvBlockReceived -= cvBlockReceived;
                // Without a finishing block the caller gets an empty array, not a partly filled
                // buffer.
                if (_isFinished)
                    return _response;
                else
                    return new byte[0];
            }
            catch (Exception)
            {
                // Deregistriere. 
                if (railUpdateStateChanged != null)
                    this.RailUpdateStateChanged -= railUpdateStateChanged;
                if (cvBlockReceived != null)
                    this.RailUpdateCvBlockReceived -= cvBlockReceived;
                // The failure path also powers the track off after a pause and reports the failure
                // as an empty array, not as an exception.
                await Task.Delay(500);
                this.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                return new byte[0];
            }
        }

        #endregion UpdateRail
        #endregion Methoden
    }
}
