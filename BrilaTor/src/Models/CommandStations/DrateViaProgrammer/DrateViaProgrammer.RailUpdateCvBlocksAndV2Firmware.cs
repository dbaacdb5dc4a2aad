/*
 * Drives update-over-track transfers on the programmer: reading and writing decoder CV blocks,
 * pushing V2 firmware or flash images, and short V2 commands for mode, decoder selection,
 * application start and calibration. The long operations share one pattern. They stream the
 * payload in packets of at most 64 data bytes with a copy-to-RAM command. They then send a start
 * command and block on a CancellationTokenSource until an event handler cancels it on Completed,
 * on Aborted, or when a timeout fires. The CV methods first power the track off and switch Mode to
 * UpdateOverTrackV1 with 500 ms pauses; the write methods can first call a read to carry existing
 * device bytes over into the caller's array. Progress goes to an optional IProgressState, each
 * handler is detached on both the normal path and in the catch, and failures of the long
 * operations become an empty array or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Translation;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public partial class DrateViaProgrammer : iCommandStation
    {
        /// <summary>
        /// Zum Lesen der Default-Bloecke
        /// </summary>
        /// <param name="decoderType">Enumtype: eDrateViaProgrammerUpdateRailCvBlockType</param>
        /// <param name="state">Interface: IProgressState</param>
        /// <returns></returns>
        public async Task<byte[]> UpdateRailCvDefaultBlockRead(eDrateViaProgrammerUpdateRailCvBlockType decoderType, IProgressState state = null)
        {
            // Handlers are declared outside the try so the catch can detach whichever ones were
            // already created; null means not yet created.
            EventHandler<DrateViaProgrammerRailUpdateStateChangedArgs> railUpdateStateChanged = null;
            EventHandler<DrateViaProgrammerRailUpdateCvBlockReceivedArgs> cvBlockReceived = null;
            try
            {
                // 2560 bytes hold 40 blocks of 64 bytes, with block ids 0 to 39; the
                // cvBlockReceived handler fills the array as blocks arrive.
                var result = new byte[2560];
                if (state != null)
                {
                    state.Current = 0;
                    state.Total = 41;
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }

                // The token source serves only as a signal: cancelling it releases the blocking
                // wait below, whether from a handler or from the timeout.
                var cts = new CancellationTokenSource();
                var isFinished = false;
                // On Aborted the wait is released without setting isFinished, so the method
                // returns an empty array. Started only updates progress. Completed is ignored here
                // because the end of a read is detected from the last block instead.
                railUpdateStateChanged = (sender, e) =>
                {
                    switch (e.RailUpdateState)
                    {
                        case eDrateViaProgrammerRailUpdateStates.Aborted:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.error");
                                state.OnError(this, new System.EventArgs());
                            }
                            cts.Cancel();
                            break;
                        case eDrateViaProgrammerRailUpdateStates.Started:
                            if (state != null)
                            {
                                state.Current = state.Total;
                                state.Message = Translation.Translation.GetTranslation("process.reading");
                            }
                            break;
                        case eDrateViaProgrammerRailUpdateStates.BytesReceived:
                        case eDrateViaProgrammerRailUpdateStates.Completed:
                            break;
                    }
                };
                // Each block carries its id and then 64 data bytes starting at Parameter index 1;
                // block n lands at offset n*64, so block 3 fills bytes 192..255. The bound check
                // drops any id whose block would end past 2560, so id 0xff ((255+1)*64 = 16384) is
                // never copied but still ends the read.
                cvBlockReceived = (sender, e) =>
                {
                    if ((e.BlockId + 1) * 64 <= result.Length)
                    {
                        Array.Copy(e.Parameter, 1, result, e.BlockId * 64, 64);
                    }

                    // Either id 39, the last of the 40 blocks, or 0xff marks the end; isFinished
                    // is set before cancelling so the collected data is returned.
                    if (e.BlockId == 0xff || e.BlockId == 39) // Last CV
                    {
                        isFinished = true;
                        cts.Cancel();
                    }
                };

                // Handlers are attached before the read command is sent, so an early event is not
                // lost.
                RailUpdateStateChanged += railUpdateStateChanged;
                RailUpdateCvBlockReceived += cvBlockReceived;

                // Power off, then switch to UpdateOverTrackV1 mode, with 500 ms pauses around each
                // step, before sending the read request whose single byte is the decoder type.
                await Task.Delay(500);
                Mode = eDrateViaProgrammerPowerMode.PowerOff;
                await Task.Delay(500);
                Mode = eDrateViaProgrammerPowerMode.UpdateOverTrackV1;
                await Task.Delay(500);
                await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailCvDefaultBlockRead, new byte[] { (byte)decoderType }, false);
                // The timeout starts after the command is sent. If no last block arrives within 60
                // s, the token cancels itself, isFinished stays false and an empty array is
                // returned. Task.Run keeps the blocking WaitOne off the awaiting thread.
                cts.CancelAfter(60000);
                await Task.Run(() => cts.Token.WaitHandle.WaitOne());
                // The track is switched off again whether the read finished, aborted or timed out.
                await Task.Delay(500);
                Mode = eDrateViaProgrammerPowerMode.PowerOff;
                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }

                RailUpdateStateChanged -= railUpdateStateChanged;
                RailUpdateCvBlockReceived -= cvBlockReceived;

                // A partial read is never returned: without the final block the caller gets a
                // zero-length array.
                return isFinished ? result : new byte[0];
            }
            catch (Exception)
            {
                // Any exception, including one from ExecuteCommand, detaches the handlers, powers
                // off and yields an empty array, so callers only need to check the length.
                if (railUpdateStateChanged != null)
                    RailUpdateStateChanged -= railUpdateStateChanged;
                if (cvBlockReceived != null)
                    RailUpdateCvBlockReceived -= cvBlockReceived;
                await Task.Delay(500);
                Mode = eDrateViaProgrammerPowerMode.PowerOff;
                return new byte[0];
            }
        }

        /// <summary>
        /// Zum Schreiben der Block-2-Manufacturer-Bereichs/Versiosnbereich 1024 ff.
        /// </summary>
        /// <param name="decoderType">Enumtype: eDrateViaProgrammerUpdateRailCvBlockType</param>
        /// <param name="cvArray">Alle CV 0..1023</param>
        /// <param name="state">State</param>
        /// <param name="saveOldData">Enable oder disable für sichern der alten Daten</param>
        /// <returns></returns>
        public async Task<bool> UpdateRailCvBlockWrite(eDrateViaProgrammerUpdateRailCvBlockType decoderType, byte[] cvArray,
            IProgressState state = null, bool saveOldData = true)
        {
            EventHandler<DrateViaProgrammerRailUpdateStateChangedArgs> railUpdateStateChanged = null;
            try
            {
                var isFinished = false;
                if (state != null)
                {
                    state.Current = 0;
                    // Total is the array length plus two; the copy loop reports pointer+1 per
                    // packet, so progress climbs toward Total as packets go out.
                    state.Total = (uint)(cvArray.Length + 2);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }

                byte[] oldData = null;
                // With saveOldData set, the current block is read first through
                // UpdateRailCvBlockRead, passing the same state object so the read also drives the
                // progress display.
                if (saveOldData)
                {
                    oldData = await UpdateRailCvBlockRead(decoderType, state);
                }

                await Task.Delay(500);
                Mode = eDrateViaProgrammerPowerMode.PowerOff;
                await Task.Delay(500);
                Mode = eDrateViaProgrammerPowerMode.UpdateOverTrackV1;
                await Task.Delay(500);
                // Bytes 6 and 7 and the 16 bytes 256..271 are taken from the decoder's existing
                // data, overwriting the caller's values. cvArray is changed in place, so the
                // caller sees these edits. If the read yields fewer than 272 bytes, the indexing
                // throws and the catch returns false.
                if (oldData != null)
                {
                    cvArray[6] = oldData[6];
                    cvArray[7] = oldData[7];
                    for (var i = 256; i < 272; i++)
                    {
                        cvArray[i] = oldData[i];
                    }
                }

                // This test runs after the old-data copy, so it sees the decoder's bytes when old
                // data was read and the caller's bytes otherwise. Only the exact sequence 01 01 FF
                // 55 in bytes 264..267 triggers a new identity. cvArray needs at least 268 bytes,
                // or the check throws.
                if (cvArray[264] == 0x01 && cvArray[265] == 0x01 && cvArray[266] == 0xff && cvArray[267] == 0x55) //Check for initialisation value
                {
                    //Create new lok ID
                    var rand = new Random();
                    // now is the whole number of seconds elapsed since a fixed epoch, truncated to
                    // UInt32.
                    var now = (UInt32)(DateTime.Now.Subtract(new DateTime(2000, 1, 1, 0, 0, 0))).TotalSeconds;
                    // Random.Next excludes its upper bound, so bytes 264 and 265 get 0x01..0xFE
                    // and byte 266 gets 0xE0..0xEE; byte 267 is left as it was.
                    cvArray[264] = (byte)rand.Next(0x01, 0xff);
                    cvArray[265] = (byte)rand.Next(0x01, 0xff);
                    cvArray[266] = (byte)rand.Next(0xe0, 0xef);
                    // The seconds value is stored little-endian in bytes 268..271: for now =
                    // 0x12345678, byte 268 = 0x78, 269 = 0x56, 270 = 0x34 and 271 = 0x12.
                    cvArray[271] = (byte)((now >> 24) & 0xff);
                    cvArray[270] = (byte)((now >> 16) & 0xff);
                    cvArray[269] = (byte)((now >> 8) & 0xff);
                    cvArray[268] = (byte)(now & 0xff);
                }
                
                // Bytes 384 and 385 are also carried over from the old data, which needs both
                // arrays to be longer than 385 bytes.
                if (oldData != null)
                {
                    cvArray[384] = oldData[384];
                    cvArray[385] = oldData[385];
                }

                // Each packet is the decoder type, pointer high byte, pointer low byte and data
                // count, then up to 64 data bytes. A 1024-byte array goes out as 16 packets, the
                // last with pointer 0x03C0 (960) and count 64. A 100-byte array gives one 64-byte
                // packet and one 36-byte packet.
                var pointer = 0; //1 Byte => Decodertype, 2 Byte Adresse, 1 Byte Data Anzahl, 1..64 Byte Data
                while (pointer < cvArray.Length)
                {
                    var sendDataBuffer = new List<byte>();
                    sendDataBuffer.Add((byte)decoderType);
                    sendDataBuffer.Add((byte)(pointer >> 8));
                    sendDataBuffer.Add((byte)pointer);
                    sendDataBuffer.Add(0x00);
                    for (var i = 0; i <= 63; i++)
                    {
                        if (pointer >= cvArray.Length)
                            break;
                        sendDataBuffer.Add(cvArray[pointer]);
                        pointer++;
                        // The count byte at index 3 rises with each appended data byte, so it
                        // always equals the number of data bytes in the packet.
                        sendDataBuffer[3]++;
                    }
                    // Packets are sent one at a time in address order, each awaited before the
                    // next is built.
                    await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailCvBlockCopy2Ram, sendDataBuffer.ToArray(), true);
                    if (state != null)
                        state.Current = (uint)(pointer + 1);
                }

                if (state != null)
                    state.Message = Translation.Translation.GetTranslation("process.transfering");
                // The token source is created only after all packets are sent, and the handler is
                // attached just before the write command is issued.
                var cts = new CancellationTokenSource();
                // Each state event carries a 32-bit big-endian byte count in Parameter[1..4], so
                // bytes 00 00 01 40 give 320; Parameter must therefore hold at least five bytes.
                // This count is applied before the switch, so a Started event then overwrites
                // Current with Total.
                railUpdateStateChanged = (sender, e) =>
                {
                    if (state != null)
                    {
                        var writtenBytes = ((UInt32)e.Parameter[1]) << 24;
                        writtenBytes += ((UInt32)e.Parameter[2]) << 16;
                        writtenBytes += ((UInt32)e.Parameter[3]) << 8;
                        writtenBytes += e.Parameter[4];
                        state.Current = writtenBytes;
                    }
                    // Completed is the only path that sets isFinished; Aborted and the 30 s
                    // timeout both release the wait with isFinished still false.
                    switch (e.RailUpdateState)
                    {
                        case eDrateViaProgrammerRailUpdateStates.Aborted:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.error");
                                state.OnError(this, new System.EventArgs());
                            }
                            cts.Cancel();
                            break;
                        case eDrateViaProgrammerRailUpdateStates.Completed:
                            isFinished = true;
                            cts.Cancel();
                            break;
                        case eDrateViaProgrammerRailUpdateStates.Started:
                            if (state != null)
                            {
                                state.Current = state.Total;
                                state.Message = Translation.Translation.GetTranslation("process.writing");
                            }
                            break;
                        case eDrateViaProgrammerRailUpdateStates.BytesReceived:
                            break;
                    }
                };
                RailUpdateStateChanged += railUpdateStateChanged;
                await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailCvBlockWrite, new byte[] { (byte)decoderType }, false);
                cts.CancelAfter(30000);
                // Unlike the read, this method does not switch the track off afterwards, neither
                // on success nor in the catch.
                await Task.Run(() => cts.Token.WaitHandle.WaitOne());
                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }

                RailUpdateStateChanged -= railUpdateStateChanged;

                return isFinished;
            }
            catch (Exception)
            {
                // Any exception is turned into false after the handler is detached.
                if (railUpdateStateChanged != null)
                    RailUpdateStateChanged -= railUpdateStateChanged;
                return false;
            }
        }

        /// <summary>
        /// Follows the same sequence as UpdateRailCvBlockWrite, but against the default block. Old
        /// data comes from UpdateRailCvDefaultBlockRead, packets use
        /// UpdateRailCvDefaultBlockCopy2Ram and the commit uses UpdateRailCvDefaultBlockWrite. No
        /// new identity is generated, and power is switched off after a 1 s pause on both the
        /// success and failure paths. Returns true only when a Completed event arrives within 30 s.
        /// </summary>
        public async Task<bool> UpdateRailCvDefaultBlockWrite(eDrateViaProgrammerUpdateRailCvBlockType decoderType, byte[] cvArray,
            IProgressState state = null, bool saveOldData = true)
        {
            EventHandler<DrateViaProgrammerRailUpdateStateChangedArgs> railUpdateStateChanged = null;
            try
            {
                var isFinished = false;
                if (state != null)
                {
                    state.Current = 0;
                    state.Total = (uint)(cvArray.Length + 2);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }

                byte[] oldData = null;
                if (saveOldData)
                {
                    // UpdateRailCvDefaultBlockRead returns either 2560 bytes or an empty array, so
                    // the length test below separates a finished read from a failed one.
                    oldData = await UpdateRailCvDefaultBlockRead(decoderType, state);
                }
                await Task.Delay(500);
                Mode = eDrateViaProgrammerPowerMode.PowerOff;
                await Task.Delay(500);
                Mode = eDrateViaProgrammerPowerMode.UpdateOverTrackV1;
                await Task.Delay(500);
                // Only a full read is merged: bytes 6, 7, 256..271, 384 and 385 are copied into
                // cvArray in place. After a failed read, the caller's bytes are sent unchanged.
                if (oldData != null && oldData.Length > 400)
                {
                    cvArray[6] = oldData[6];
                    cvArray[7] = oldData[7];
                    for (var i = 256; i < 272; i++)
                    {
                        cvArray[i] = oldData[i];
                    }
                    cvArray[384] = oldData[384];
                    cvArray[385] = oldData[385];
                }

                // Uses the same packet layout as the other CV write: decoder type, 16-bit pointer
                // high first, count, then up to 64 data bytes.
                var pointer = 0; //1 Byte => Decodertype, 2 Byte Adresse, 1 Byte Data Anzahl, 1..64 Byte Data
                while (pointer < cvArray.Length)
                {
                    var sendDataBuffer = new List<byte>();
                    sendDataBuffer.Add((byte)decoderType);
                    sendDataBuffer.Add((byte)(pointer >> 8));
                    sendDataBuffer.Add((byte)pointer);
                    sendDataBuffer.Add(0x00);
                    for (var i = 0; i <= 63; i++)
                    {
                        if (pointer >= cvArray.Length)
                            break;
                        sendDataBuffer.Add(cvArray[pointer]);
                        pointer++;
                        sendDataBuffer[3]++;
                    }
                    await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailCvDefaultBlockCopy2Ram, sendDataBuffer.ToArray(), true);
                    if (state != null)
                        state.Current = (uint)(pointer + 1);
                }

                if (state != null)
                    state.Message = Translation.Translation.GetTranslation("process.transfering");
                var cts = new CancellationTokenSource();
                // As in the other write, Current is taken from the big-endian count in
                // Parameter[1..4] before the state is examined, and only Completed sets
                // isFinished.
                railUpdateStateChanged = (sender, e) =>
                {
                    if (state != null)
                    {
                        var writtenBytes = ((UInt32)e.Parameter[1]) << 24;
                        writtenBytes += ((UInt32)e.Parameter[2]) << 16;
                        writtenBytes += ((UInt32)e.Parameter[3]) << 8;
                        writtenBytes += e.Parameter[4];
                        state.Current = writtenBytes;
                    }
                    switch (e.RailUpdateState)
                    {
                        case eDrateViaProgrammerRailUpdateStates.Aborted:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.error");
                                state.OnError(this, new System.EventArgs());
                            }
                           cts.Cancel();
                            break;
                        case eDrateViaProgrammerRailUpdateStates.Completed:
                            isFinished = true;
                            cts.Cancel();
                            break;
                        case eDrateViaProgrammerRailUpdateStates.Started:
                            if (state != null)
                            {
                                state.Current = state.Total;
                                state.Message = Translation.Translation.GetTranslation("process.writing");
                            }
                            break;
                        case eDrateViaProgrammerRailUpdateStates.BytesReceived:
                            break;
                    }
                };
                RailUpdateStateChanged += railUpdateStateChanged;
                await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailCvDefaultBlockWrite, new byte[] { (byte)decoderType }, false);
                cts.CancelAfter(30000);
                await Task.Run(() => cts.Token.WaitHandle.WaitOne());
                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }

                RailUpdateStateChanged -= railUpdateStateChanged;

                // A 1 s pause comes before switching power off, both here and in the catch.
                await Task.Delay(1000);
                Mode = eDrateViaProgrammerPowerMode.PowerOff;
                return isFinished;
            }
            catch (Exception)
            {
                if (railUpdateStateChanged != null)
                    RailUpdateStateChanged -= railUpdateStateChanged;
                await Task.Delay(1000);
                Mode = eDrateViaProgrammerPowerMode.PowerOff;
                return false;
            }
        }

        /// <summary>
        /// Sends the mode as one byte and returns true only if the first NoError response echoes
        /// that mode in Parameter[0]. Later responses are not examined, and an empty or error-only
        /// result gives false. Exceptions from ExecuteCommand are not caught here.
        /// </summary>
        public async Task<bool> UpdateRailV2Mode(eDrateViaProgrammerRailUpdateV2Mode mode)
        {
            var result = await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2UpdateMode, new[] { (byte)mode });
            if (result.Length > 0)
            {
                foreach (var t in result)
                {
                    if (t.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                        return t.Parameter[0] == (byte)mode;
                }

                return false;
            }
            return false;
        }

        public async Task<bool> UpdateRailV2UpdateDecoderFirmware(byte[] firmware, UInt16 address = 0,
            IProgressState state = null, bool withRailCom = true)
        {
            // Auto-sending of LED, tester and voltage data is switched off, 100 ms apart, before
            // the transfer; this method does not set these flags back.
            IsAutoSendLed = false;
            await Task.Delay(100);
            IsAutoSendTester = false;
            await Task.Delay(100);
            IsAutoSendVoltage = false;
            await Task.Delay(100);
            EventHandler<DrateViaProgrammerRailUpdateV2StateChangedArgs> railUpdateStateChanged = null;
            try
            {
                List<byte> sendDataBuffer = null;
                if (state != null)
                {
                    state.Current = 0;
                    state.Total = (uint)(firmware.Length + 2);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }

                var cts = new CancellationTokenSource();
                var hasFinished = false;
                // The handler copies e.Data straight into Current as device-reported progress.
                // Completed sets hasFinished, Aborted reports an error, and both release the wait.
                railUpdateStateChanged = (sender, e) =>
                {
                    if (state != null)
                    {
                        state.Current = e.Data;
                    }
                    if (e.State == eDrateViaProgrammerRailUpdateV2States.Completed)
                    {
                        hasFinished = true;
                        cts.Cancel();
                    }
                    if (e.State == eDrateViaProgrammerRailUpdateV2States.Aborted)
                    {

                        if (state != null)
                        {
                            state.Message = Translation.Translation.GetTranslation("process.error");
                            state.OnError(this, new System.EventArgs());
                        }
                        cts.Cancel();
                    }
                };

                // Packets here start with a 24-bit offset (three bytes, high first) instead of
                // decoder type plus 16-bit pointer. A 200-byte image goes out as 64, 64, 64 and 8
                // bytes at offsets 0, 64, 128 and 192.
                var pointer = 0; //3 Byte => Adresse, 1 Byte Data Anzahl, 1..64 Byte Data
                while (pointer < firmware.Length)
                {
                    sendDataBuffer = new List<byte>();
                    sendDataBuffer.Add((byte)(pointer >> 16));
                    sendDataBuffer.Add((byte)(pointer >> 8));
                    sendDataBuffer.Add((byte)pointer);
                    sendDataBuffer.Add(0x00);
                    for (var i = 0; i <= 63; i++)
                    {
                        if (pointer >= firmware.Length)
                            break;
                        sendDataBuffer.Add(firmware[pointer]);
                        pointer++;
                        sendDataBuffer[3]++;
                    }
                    await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2FirmwareCopy2Ram,
                        sendDataBuffer.ToArray(), false);
                    if (state != null)
                        state.Current = (uint)(pointer + 1);
                }

                // Current resets to 0 because from here on it shows progress reported by the
                // device rather than bytes copied.
                if (state != null)
                {
                    state.Message = Translation.Translation.GetTranslation("process.transfering");
                    state.Current = 0;
                }

                // watchdogEnabled is cleared while the device-side update runs and set again once
                // the wait returns.
                watchdogEnabled = false;

                // Attached before the start command, so an early Completed or Aborted is not
                // missed.
                RailUpdateV2StateChanged += railUpdateStateChanged;
                // The start payload is the decoder address as two bytes high first, the image
                // length as three bytes high first, then 0 with RailCom or 1 without. Address 3
                // with a 128000-byte (0x01F400) image and RailCom gives 00 03 01 F4 00 00.
                sendDataBuffer = new List<byte>();
                sendDataBuffer.Add((byte)(address >> 8));
                sendDataBuffer.Add((byte)(address));
                sendDataBuffer.Add((byte)(firmware.Length >> 16));
                sendDataBuffer.Add((byte)(firmware.Length >> 8));
                sendDataBuffer.Add((byte)(firmware.Length));
                sendDataBuffer.Add((byte)(withRailCom ? 0 : 1));
                await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2UpdateFirmware,
                    sendDataBuffer.ToArray(), false);
                // If neither Completed nor Aborted arrives within 90 s, hasFinished stays false
                // and the method returns false.
                cts.CancelAfter(90000);
                // A wait of up to 90 s inside Task.Run, like the read and write methods, so the
                // calling thread is not blocked.
                await Task.Run(() => WaitHandle.WaitAny(new[] { cts.Token.WaitHandle }));
                watchdogEnabled = true;
                // OnFinish is raised only on success; an abort has already raised OnError, and a
                // timeout raises neither.
                if (hasFinished && state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }
                RailUpdateV2StateChanged -= railUpdateStateChanged;

                return hasFinished;
            }
            catch (Exception)
            {
                if (railUpdateStateChanged != null)
                    RailUpdateV2StateChanged -= railUpdateStateChanged;
                return false;
            }
        }

        /// <summary>
        /// Follows the same flow as the firmware update, but switches auto-send off with a single
        /// SettingSetAutoSend call, leaves watchdogEnabled untouched, and names a target flash
        /// address in the start command.
        /// </summary>
        public async Task<bool> UpdateRailV2WriteFlash(byte[] flashData, UInt16 address = 0, UInt32 startFlashAddress = 0, IProgressState state = null)
        {
            SettingSetAutoSend(false, false, false, false, false, false);
            await AsyncHelpers.Delay(100d);
            EventHandler<DrateViaProgrammerRailUpdateV2StateChangedArgs> railUpdateStateChanged = null;
            try
            {
                List<byte> sendDataBuffer = null;
                if (state != null)
                {
                    state.Current = 0;
                    state.Total = (uint)(flashData.Length + 2);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }

                var cts = new CancellationTokenSource();
                var hasFinished = false;
                railUpdateStateChanged = (sender, e) =>
                {
                    if (state != null)
                    {
                        state.Current = e.Data;
                    }
                    if (e.State == eDrateViaProgrammerRailUpdateV2States.Completed)
                    {
                        hasFinished = true;
                        cts.Cancel();
                    }

                    if (e.State == eDrateViaProgrammerRailUpdateV2States.Aborted)
                    {

                        if (state != null)
                        {
                            state.Message = Translation.Translation.GetTranslation("process.error");
                            state.OnError(this, new System.EventArgs());
                        }
                        cts.Cancel();
                    }
                };

                var pointer = 0; //3 Byte => Adresse, 1 Byte Data Anzahl, 1..64 Byte Data
                while (pointer < flashData.Length)
                {
                    sendDataBuffer = new List<byte>();
                    sendDataBuffer.Add((byte)(pointer >> 16));
                    sendDataBuffer.Add((byte)(pointer >> 8));
                    sendDataBuffer.Add((byte)pointer);
                    sendDataBuffer.Add(0x00);
                    for (var i = 0; i <= 63; i++)
                    {
                        if (pointer >= flashData.Length)
                            break;
                        sendDataBuffer.Add(flashData[pointer]);
                        pointer++;
                        sendDataBuffer[3]++;
                    }
                    await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2FirmwareCopy2Ram,
                        sendDataBuffer.ToArray(), false);
                    if (state != null)
                        state.Current = (uint)(pointer + 1);
                }

                if (state != null)
                {
                    state.Message = Translation.Translation.GetTranslation("process.transfering");
                    state.Current = 0;
                }

                RailUpdateV2StateChanged += railUpdateStateChanged;
                sendDataBuffer = new List<byte>();
                sendDataBuffer.Add((byte)(address >> 8));
                sendDataBuffer.Add((byte)(address));
                // Only the lower 24 bits of startFlashAddress are sent, high byte first. Address
                // 3, start 0x010000 and 4096 (0x001000) bytes give the payload 00 03 01 00 00 00
                // 10 00.
                sendDataBuffer.Add((byte)(startFlashAddress >> 16));
                sendDataBuffer.Add((byte)(startFlashAddress >> 8));
                sendDataBuffer.Add((byte)startFlashAddress);
                sendDataBuffer.Add((byte)(flashData.Length >> 16));
                sendDataBuffer.Add((byte)(flashData.Length >> 8));
                sendDataBuffer.Add((byte)flashData.Length);
                await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2UpdateFlash,
                    sendDataBuffer.ToArray(), false);
                cts.CancelAfter(90000);
                // As with the firmware update, a missing Completed within 90 s leaves hasFinished
                // false.
                await Task.Run(() => WaitHandle.WaitAny(new[] { cts.Token.WaitHandle }));
                if (hasFinished && state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }
                RailUpdateV2StateChanged -= railUpdateStateChanged;

                return hasFinished;
            }
            catch (Exception)
            {
                if (railUpdateStateChanged != null)
                    RailUpdateV2StateChanged -= railUpdateStateChanged;
                return false;
            }
        }

        /// <summary>
        /// Sends the address high byte first (0x1234 as 12 34). Succeeds only when the first
        /// NoError response with at least two parameter bytes returns the same address, read back
        /// the same way.
        /// </summary>
        public async Task<bool> UpdateRailSelectDecoder(UInt16 address)
        {
            var result =
                await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2SelectDecoder,
                    new[] { (byte)(address >> 8), (byte)(address & 0xff) });
            for (var i = 0; i < result.Length; i++)
            {
                if (result[i].ResponseCode == eDrateViaProgrammerResponseCodes.NoError &&
                    result[i].Parameter.Length >= 2)
                    return ((UInt16)((UInt16)(result[i].Parameter[0] << 8) + result[i].Parameter[1])) == address;
            }
            return false;
        }

        /// <summary>
        /// Sends the command with an empty payload and returns true as soon as any response has
        /// NoError.
        /// </summary>
        public async Task<bool> UpdateRailStartApplication()
        {
            var result = await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2ApplicationStart,
                new byte[] { });
            for (var i = 0; i < result.Length; i++)
            {
                if (result[i].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Sends 0x01 to enable or 0x00 to disable and returns true if any response has NoError;
        /// exceptions are swallowed and reported as false.
        /// </summary>
        public async Task<bool> UpdateRailV2CalibrateMfx(bool isEnabled)
        {
            try
            {
                var result = await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2CalibrateMfx,
                    new byte[] { (byte)(isEnabled ? 0x01 : 0x00) });
                for (var i = 0; i < result.Length; i++)
                {
                    if (result[i].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                        return true;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }
    }
}
