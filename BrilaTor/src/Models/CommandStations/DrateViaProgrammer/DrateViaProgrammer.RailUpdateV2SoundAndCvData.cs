/*
 * Runs decoder updates over the programming track in the UpdateOverTrackV2 power mode: two
 * sound-data uploads, a CV default block write, a CV block encoder, and an automated mfx frequency
 * calibration. Each update method powers off, waits for stored energy to drain, switches to the
 * update mode and sends a start command. A handler on RailUpdateV2StateChanged then reacts to the
 * device's reports: it streams data, records completion and cancels a shared
 * CancellationTokenSource. Meanwhile the calling thread blocks on that source's wait handle.
 * Progress goes to an optional IProgressState. The calibration works the same way, but uses
 * TesterAuxiliariesChanged events and a background polling task.
 */
using Newtonsoft.Json;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public partial class DrateViaProgrammer : iCommandStation
    {
        /// <summary>
        /// Schreibt die mfx SUSI Soundprojektdaten über die Programmierstrecke in das Decoder SMD
        /// </summary>
        /// <param name="address">SUSI Adresse des Decoder SMD</param>
        /// <param name="soundData">Projektdatenblock</param>
        /// <param name="state">Zeigt den Fortschritt an</param>
        public async Task<bool> UpdateRailV2SoundData(ushort address, byte[] soundData, IProgressState state = null, bool hasPowerPackConnected = true)
        {
            // Declared outside the try so the outer catch can detach the handler if anything fails
            // after it was attached.
            System.EventHandler<DrateViaProgrammerRailUpdateV2StateChangedArgs> railUpdateStateChanged = null;

            try
            {
                var isFinished = false;

                // Turns off all six automatic report settings that SettingSetAutoSend takes before
                // the update begins.
                SettingSetAutoSend(false, false, false, false, false, false);

                if (state != null)
                {
                    state.Current = 0;
                    // The +2 keeps progress below Total through the transfer, since the stream
                    // reports at most length + 1; Current only reaches Total in the finish step.
                    state.Total = (uint)soundData.Length + 2;
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }

                await Task.Delay(50);

                await InternalSetPowerMode(eDrateViaProgrammerPowerMode.PowerOff);

                // With an energy store on the decoder, the power-off pause is 8 s and the
                // discharge message is shown; without one, the pause is 1 s.
                if (hasPowerPackConnected)
                {
                    if (state != null)
                    {
                        state.Message = Translation.Translation.GetTranslation("process.dischargeEnergyStorage");
                    }
                    await Task.Delay(8000);
                    if (state != null)
                    {
                        state.Message = Translation.Translation.GetTranslation("process.preparing");
                    }
                }
                else
                {
                    await Task.Delay(1000);
                }

                // Enters the track update mode, then waits 3 s before the start command is sent.
                await InternalSetPowerMode(eDrateViaProgrammerPowerMode.UpdateOverTrackV2, 1);
                await Task.Delay(3000);

                List<Byte> data = new List<byte>();

                // Start header: 16-bit address high byte first, then a 24-bit data length high
                // byte first; for example, 200000 bytes gives 0x03, 0x0D, 0x40, and any length
                // above 0xFFFFFF loses its top bits.
                data.Add((byte)(address >> 8));
                data.Add((byte)(address));
                data.Add((byte)(soundData.Length >> 16));
                data.Add((byte)(soundData.Length >> 8));
                data.Add((byte)(soundData.Length));

                // This source is shared by the caller, the handler and the streaming task;
                // cancelling it is the only thing that releases the caller's wait below.
                CancellationTokenSource cts = new CancellationTokenSource();

                // Async handler driven by the device's state reports; every exception inside it is
                // caught locally, so none reach the event's raiser or the outer catch.
                railUpdateStateChanged = async (sender, e) =>
                {
                    try
                    {
                        switch (e.State)
                        {
                            // Abort, NotSupported and Timeout all end the update the same way: the
                            // error state is reported and cts is cancelled while isFinished stays
                            // false.
                            case eDrateViaProgrammerRailUpdateV2States.Aborted:
                            case eDrateViaProgrammerRailUpdateV2States.NotSupported:
                            case eDrateViaProgrammerRailUpdateV2States.Timeout:
                                if (state != null)
                                {
                                    state.Message = Translation.Translation.GetTranslation("process.error");
                                    state.OnError(this, new System.EventArgs());
                                }
                                cts.Cancel();
                                // This throw lands in the handler's own catch, which finds cts
                                // already cancelled and does nothing more; the caller then still
                                // runs the finish step, so OnError and OnFinish are both raised
                                // and false is returned.
                                throw new Exception();

                            // Completed is the only state that sets isFinished, which is the value
                            // the method returns once the wait ends.
                            case eDrateViaProgrammerRailUpdateV2States.Completed:
                                isFinished = true;
                                cts.Cancel();
                                break;

                            case eDrateViaProgrammerRailUpdateV2States.EraseFlash:
                                if (state != null)
                                {
                                    state.Message = Translation.Translation.GetTranslation("process.erase");
                                }
                                break;

                            // On Started, the data stream runs on a background task so the handler
                            // returns at once and later state reports can still be handled while
                            // chunks are sent.
                            case eDrateViaProgrammerRailUpdateV2States.Started:
                                if (state != null)
                                {
                                    state.Message = Translation.Translation.GetTranslation("process.writing");
                                }

                                Task.Run(async () =>
                                {
                                    if (state != null)
                                    {
                                        state.Message = Translation.Translation.GetTranslation("process.transfering");
                                    }
                                    var pointer = 0;

                                    while (pointer < soundData.Length)
                                    {
                                        // Checked before each chunk so streaming stops once
                                        // Completed or an error has cancelled cts.
                                        if (cts == null || cts.IsCancellationRequested)
                                        {
                                            break;
                                        }
                                        List<Byte> buffer = new List<byte>();

                                        // i runs from 0 through 64, so each chunk carries up to 65
                                        // bytes; a 200-byte image goes out as 65, 65, 65 and 5.
                                        for (var i = 0; i <= 64; i++)
                                        {
                                            if (pointer >= soundData.Length)
                                            {
                                                break;
                                            }
                                            buffer.Add(soundData[pointer]);
                                            pointer += 1;
                                        }

                                        try
                                        {
                                            // Sends are awaited one after another, so chunks reach
                                            // the device in file order.
                                            await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailUpdateStream, buffer.ToArray(), false);
                                        }
                                        catch (Exception)
                                        {
                                            // A failed send cancels cts, which ends the caller's
                                            // wait with isFinished false.
                                            cts.Cancel();
                                            break;
                                        }

                                        if (state != null)
                                        {
                                            // Progress is the byte position plus one; after the
                                            // first chunk of a 200-byte image it reads 66 of 202.
                                            state.Current = (uint)(pointer + 1);
                                        }

                                        if (cts.IsCancellationRequested)
                                        {
                                            break;
                                        }
                                    }
                                    // Once streaming ends, for any reason, the watchdog is turned
                                    // back on and the device has 30 s to report Completed;
                                    // otherwise the timer cancels cts and the method returns
                                    // false. CancelAfter has no effect if cts is already
                                    // cancelled.
                                    watchdogEnabled = true;
                                    cts.CancelAfter(30 * 1000);
                                });

                                break;
                        }
                    }
                    catch (Exception)
                    {
                        // Reached after an error state, which has already cancelled cts, or when a
                        // state message or progress update throws; in that case this cancel
                        // releases the caller.
                        if (cts != null && cts.IsCancellationRequested == false)
                        {
                            cts.Cancel();
                        }
                    }
                };

                // Attached before the start command, so the device's first state report cannot
                // arrive before the handler is in place.
                RailUpdateV2StateChanged += railUpdateStateChanged;

                // watchdogEnabled stays cleared from the start command until the wait ends, or
                // until the streaming task sets it on its own.
                watchdogEnabled = false;
                await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2UpdateSoundData, data.ToArray(), false);

                // Blocks the calling thread synchronously rather than awaiting. It wakes only when
                // cts is cancelled: by Completed, an error state, a failed chunk send, a handler
                // exception, or the 30 s timer armed after streaming.
                WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });
                watchdogEnabled = true;
                await Task.Delay(3000);

                // Switches to PowerOff through the Mode setter after a 3 s settle.
                Mode = eDrateViaProgrammerPowerMode.PowerOff;

                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }

                // Detached before returning so a later update cannot trigger this closure over a
                // finished cts and state.
                RailUpdateV2StateChanged -= railUpdateStateChanged;

                return isFinished;
            }
            catch (Exception e)
            {
                // Reached only through exceptions on the calling path, such as the power mode
                // changes or the start command.
                if (railUpdateStateChanged != null)
                {
                    RailUpdateV2StateChanged -= railUpdateStateChanged;
                }

                // Failure is signalled with a triple beep, and false is returned instead of the
                // exception.
                await InternalSequence(eDrateViaProgrammerSequence.TripleBeep);
                return false;
            }
        }

        /// <summary>
        /// Schreibt die mfx SUSI Soundprojektdaten über die Programmierstrecke in das Decoder SMD
        /// </summary>
        /// <param name="susiDevice">Energieversorgung des SUSI-Geräts</param>
        /// <param name="soundData">Projektdatenblock</param>
        /// <param name="state">Zeigt den Fortschritt an</param>
        public async Task<bool> UpdateRailV2SoundDataHighSpeed(eDrateViaProgrammerSusiPowerDevice susiDevice, byte[] soundData, IProgressState state = null, bool hasPowerPackConnected = true)
        {
            // Same flow as UpdateRailV2SoundData, except for the start command and its header,
            // which carries no address.
            System.EventHandler<DrateViaProgrammerRailUpdateV2StateChangedArgs> railUpdateStateChanged = null;

            try
            {
                var isFinished = false;

                SettingSetAutoSend(false, false, false, false, false, false);

                if (state != null)
                {
                    state.Current = 0;
                    // As in the addressed upload, Total has 2 extra so streamed progress stays
                    // below it until the finish step.
                    state.Total = (uint)soundData.Length + 2;
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }

                await Task.Delay(50);

                await InternalSetPowerMode(eDrateViaProgrammerPowerMode.PowerOff);

                // Same pause as the addressed upload: 8 s with an energy store, otherwise 1 s.
                if (hasPowerPackConnected)
                {
                    if (state != null)
                    {
                        state.Message = Translation.Translation.GetTranslation("process.dischargeEnergyStorage");
                    }
                    await Task.Delay(8000);
                    if (state != null)
                    {
                        state.Message = Translation.Translation.GetTranslation("process.preparing");
                    }
                }
                else
                {
                    await Task.Delay(1000);
                }

                await InternalSetPowerMode(eDrateViaProgrammerPowerMode.UpdateOverTrackV2, 1);
                await Task.Delay(3000);

                List<Byte> data = new List<byte>();

                // The header starts with the 24-bit data length, high byte first.
                data.Add((byte)(soundData.Length >> 16));
                data.Add((byte)(soundData.Length >> 8));
                data.Add((byte)(soundData.Length));

                // A fourth header byte selects the SUSI power source: 1 for EnergyStorage, 0 for
                // any other value.
                if (susiDevice == eDrateViaProgrammerSusiPowerDevice.EnergyStorage)
                {
                    data.Add(0x1);
                }
                else
                {
                    data.Add(0x0);
                }

                CancellationTokenSource cts = new CancellationTokenSource();

                // The handler logic matches the addressed upload; the difference is in the
                // streaming loop below.
                railUpdateStateChanged = async (sender, e) =>
                {
                    try
                    {
                        switch (e.State)
                        {
                            case eDrateViaProgrammerRailUpdateV2States.Aborted:
                            case eDrateViaProgrammerRailUpdateV2States.NotSupported:
                            case eDrateViaProgrammerRailUpdateV2States.Timeout:
                                if (state != null)
                                {
                                    state.Message = Translation.Translation.GetTranslation("process.error");
                                    state.OnError(this, new System.EventArgs());
                                }
                                cts.Cancel();
                                // Caught by the handler's own catch; because cts is already
                                // cancelled, the caller finishes and returns false.
                                throw new Exception();

                            case eDrateViaProgrammerRailUpdateV2States.Completed:
                                isFinished = true;
                                cts.Cancel();
                                break;

                            case eDrateViaProgrammerRailUpdateV2States.EraseFlash:
                                if (state != null)
                                {
                                    state.Message = Translation.Translation.GetTranslation("process.erase");
                                }
                                break;

                            case eDrateViaProgrammerRailUpdateV2States.Started:
                                if (state != null)
                                {
                                    state.Message = Translation.Translation.GetTranslation("process.writing");
                                }

                                Task.Run(async () =>
                                {
                                    if (state != null)
                                    {
                                        state.Message = Translation.Translation.GetTranslation("process.transfering");
                                    }
                                    var pointer = 0;

                                    // This loop has no cancellation check before a chunk; it stops
                                    // only after a send, when a send fails, or once all data is
                                    // sent.
                                    while (pointer < soundData.Length)
                                    {
                                        List<Byte> buffer = new List<byte>();

                                        // Up to 65 bytes per chunk, because i runs from 0 to 64
                                        // inclusive.
                                        for (var i = 0; i <= 64; i++)
                                        {
                                            if (pointer >= soundData.Length)
                                            {
                                                break;
                                            }
                                            buffer.Add(soundData[pointer]);
                                            pointer += 1;
                                        }

                                        try
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailUpdateStream, buffer.ToArray(), false);
                                        }
                                        catch (Exception)
                                        {
                                            // A send failure cancels cts and stops streaming, and
                                            // the caller's wait ends with isFinished false.
                                            cts.Cancel();
                                            break;
                                        }

                                        if (state != null)
                                        {
                                            // Reports the position plus one, staying below Total
                                            // until the finish step.
                                            state.Current = (uint)(pointer + 1);
                                        }

                                        // Stops after the current chunk once Completed or an error
                                        // state has cancelled cts.
                                        if (cts.IsCancellationRequested)
                                        {
                                            break;
                                        }
                                    }
                                    // After the last chunk, the device has 30 s to report
                                    // Completed before the timer releases the caller.
                                    watchdogEnabled = true;
                                    cts.CancelAfter(30 * 1000);
                                });

                                break;
                        }
                    }
                    catch (Exception)
                    {
                        if (cts != null && cts.IsCancellationRequested == false)
                        {
                            cts.Cancel();
                        }
                    }
                };

                RailUpdateV2StateChanged += railUpdateStateChanged;

                watchdogEnabled = false;
                // Sent with watchdogEnabled cleared; the handler above is already attached when
                // the device answers.
                await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2UpdateSoundDataHighSpeed, data.ToArray(), false);

                // Blocks the calling thread until cts is cancelled by the handler, the streaming
                // task or the 30 s timer.
                WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });
                watchdogEnabled = true;
                await Task.Delay(3000);

                // Powers off through InternalSetPowerMode after a 3 s settle, where the addressed
                // upload sets the Mode property instead.
                await InternalSetPowerMode(eDrateViaProgrammerPowerMode.PowerOff);

                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }

                RailUpdateV2StateChanged -= railUpdateStateChanged;

                return isFinished;
            }
            catch (Exception e)
            {
                // Detaches the handler on failure so later state reports do not reach this
                // closure.
                if (railUpdateStateChanged != null)
                {
                    RailUpdateV2StateChanged -= railUpdateStateChanged;
                }
                // Failure is signalled by a triple beep and a false result; no exception is passed
                // on.
                await InternalSequence(eDrateViaProgrammerSequence.TripleBeep);
                return false;
            }
        }

        /// <summary>
        /// Schreibt einen CV-Defaultblock über die Programmierstrecke in den Decoder.
        /// </summary>
        public async Task<bool> UpdateRailV2CvDefaultBlockWrite(ushort address, byte[] cvArray, IProgressState state = null, bool resetDecoder = true, bool hasPowerPackConnected = true)
        {
            System.EventHandler<DrateViaProgrammerRailUpdateV2StateChangedArgs> railUpdateStateChanged = null;

            try
            {
                // Set only by the Completed state in the handler and returned at the end.
                bool isFinished;

                isFinished = false;

                if (state != null)
                {
                    state.Current = 0;
                    // Total is the CV block length twice plus 200. The first length counts chunk
                    // staging, the second counts device-reported progress (length + e.Data), and
                    // the 200 covers two reset writes at 100 each. For 1000 CVs, Total is 2200.
                    state.Total = (uint)(cvArray.Length * 2 + 200);
                    state.Message = Translation.Translation.GetTranslation("process.preparing");
                    state.OnStart(this, new System.EventArgs());
                }

                await AsyncHelpers.Delay(50);

                await InternalSetPowerMode(eDrateViaProgrammerPowerMode.PowerOff);

                // 8 s discharge pause with an energy store, otherwise 1 s; unlike the sound
                // uploads, the message is not reset afterwards.
                if (hasPowerPackConnected)
                {
                    if (state != null)
                    {
                        state.Message = Translation.Translation.GetTranslation("process.dischargeEnergyStorage");
                    }
                    await Task.Delay(8000);
                }
                else
                {
                    await Task.Delay(1000);
                }

                // Unlike the sound uploads, the mode is set without the extra argument and is
                // given only 500 ms to settle.
                await InternalSetPowerMode(eDrateViaProgrammerPowerMode.UpdateOverTrackV2);
                await AsyncHelpers.Delay(500);

                int pointer = 0;

                while (pointer < cvArray.Length)
                {
                    List<Byte> buffer = new List<byte>();

                    // Each chunk header holds the 24-bit offset high byte first and a count byte
                    // that starts at 0. The second chunk of a block starts at offset 64, so its
                    // header is 0x00, 0x00, 0x40.
                    buffer.Add((byte)(pointer >> 16));
                    buffer.Add((byte)(pointer >> 8));
                    buffer.Add((byte)(pointer));
                    buffer.Add(0);

                    // i runs from 0 to 63, so each chunk carries up to 64 bytes; a 150-byte block
                    // is sent as 64, 64 and 22, with those counts in byte 3.
                    for (var i = 0; i <= 63; i++)
                    {
                        if (pointer >= cvArray.Length)
                        {
                            break;
                        }
                        buffer.Add(cvArray[pointer]);
                        pointer += 1;
                        // Keeps the header count equal to the number of data bytes appended so far
                        // in this chunk.
                        buffer[3] += 1;
                    }

                    // The whole block is sent in chunks with the Copy2Ram command before the write
                    // command below is issued; each send is awaited, so chunks go in offset order.
                    await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2FirmwareCopy2Ram, buffer.ToArray(), false);

                    if (state != null)
                    {
                        // Staging progress runs from 1 up to length + 1 while chunks are sent.
                        state.Current = (uint)(pointer + 1);
                    }
                }

                if (state != null)
                {
                    state.Message = Translation.Translation.GetTranslation("process.transfering");
                }

                CancellationTokenSource cts = new CancellationTokenSource();

                // Synchronous handler, since no data is streamed after the start here; it moves
                // progress past the staging range, using the value the device reports in e.Data.
                railUpdateStateChanged = (sender, e) =>
                {
                    if (state != null)
                    {
                        state.Current = (uint)(cvArray.Length + e.Data);
                    }

                    switch (e.State)
                    {
                        // Only Aborted is treated as an error here; other states besides Completed
                        // and Started just update progress.
                        case eDrateViaProgrammerRailUpdateV2States.Aborted:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.error");
                                state.OnError(this, new System.EventArgs());
                            }
                            cts.Cancel();
                            break;

                        // Completion marks success and releases the caller at once.
                        case eDrateViaProgrammerRailUpdateV2States.Completed:
                            isFinished = true;

                            cts.Cancel();
                            break;

                        case eDrateViaProgrammerRailUpdateV2States.Started:
                            if (state != null)
                            {
                                state.Message = Translation.Translation.GetTranslation("process.writing");
                            }
                            break;
                    }
                };

                RailUpdateV2StateChanged += railUpdateStateChanged;

                watchdogEnabled = false;
                // Start header: 16-bit address then 24-bit block length, both high byte first,
                // matching the layout of the addressed sound upload.
                await ExecuteCommand(eDrateViaProgrammerCommands.UpdateRailV2CvDefaultWrite, new byte[]{
                    (byte) (address >> 8),
                    (byte) (address),
                    (byte) (cvArray.Length >> 16),
                    (byte) (cvArray.Length >> 8),
                    (byte) (cvArray.Length),
                }, false);

                // The 30 s timer starts right after the start command, so the device must report
                // Completed within 30 s or the wait ends with isFinished false.
                cts.CancelAfter(30 * 1000);

                // Blocks the calling thread until Completed, Aborted or the timer cancels cts.
                WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });
                watchdogEnabled = true;

                await Task.Delay(2000);
                Mode = eDrateViaProgrammerPowerMode.PowerOff;

                // The non-short-circuit & gives the same result as && for two bools; the reset
                // runs only when the caller asked for it and the write completed.
                if (resetDecoder & isFinished)
                {
                    // Drains stored energy again before the reset, using the same 8 s or 1 s pause
                    // as before the update.
                    if (hasPowerPackConnected)
                    {
                        if (state != null)
                        {
                            state.Message = Translation.Translation.GetTranslation("process.finishing");
                        }
                        await Task.Delay(8000);
                    }
                    else
                    {
                        await Task.Delay(1000);
                    }

                    if (state != null)
                    {
                        state.Message = Translation.Translation.GetTranslation("process.transfering");
                    }

                    // Switches the track to TrackDigitalProg through the Mode setter and allows
                    // 500 ms before writing.
                    Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                    await Task.Delay(500);

                    // The same write is issued twice, 500 ms apart, with exceptions discarded;
                    // each pass adds 100, filling the 200 reserved in Total.
                    for (int i = 0; i < 2; i++)
                    {
                        try
                        {
                            await DccConfigurationVariablePomModeWrite(0, 8, 8);
                        }
                        catch (Exception e)
                        {

                        }
                        await Task.Delay(500);

                        if (state != null)
                        {
                            state.Current += 100;
                        }
                    }

                    await Task.Delay(1500);

                    // Powers off once the reset writes are done and a further 1.5 s has passed.
                    Mode = eDrateViaProgrammerPowerMode.PowerOff;
                }

                if (state != null)
                {
                    state.Current = state.Total;
                    state.Message = Translation.Translation.GetTranslation("process.finishing");
                    state.OnFinish(this, new System.EventArgs());
                }

                RailUpdateV2StateChanged -= railUpdateStateChanged;

                return isFinished;
            }
            catch (Exception e)
            {
                if (railUpdateStateChanged != null)
                {
                    RailUpdateV2StateChanged -= railUpdateStateChanged;
                }
                await InternalSequence(eDrateViaProgrammerSequence.TripleBeep);
                return false;
            }
        }

        /// <summary>
        /// Kodiert einen CV-Block für das Decoder-Update.
        /// </summary>
        /// <param name="dataIn">Frei zugänglicher Datenblock des CV-Blocks</param>
        public static byte[] UpdateRailV2EncodeCvBlock(byte[] dataIn)
        {
            // The caller's array is copied and left unmasked.
            byte[] cryptData = new byte[dataIn.Length];
            Array.Copy(dataIn, cryptData, dataIn.Length);
            DrateViaProgrammerCRC crc = new DrateViaProgrammerCRC();

            int length = cryptData.Length;
            // The CRC32 is computed over the plain data before masking and carried in the pad
            // header.
            int crcVal = crc.CRC32(cryptData);

            // A 128-byte pad of random bytes; its first seven bytes are then overwritten with the
            // CRC (big-endian) and the 24-bit length, so only bytes 7 to 127 stay random.
            byte[] cryptPad = new byte[128];
            Random random = new Random();
            random.NextBytes(cryptPad);
            cryptPad[0] = (byte)(crcVal >> 24);
            cryptPad[1] = (byte)(crcVal >> 16);
            cryptPad[2] = (byte)(crcVal >> 8);
            cryptPad[3] = (byte)(crcVal >> 0);
            cryptPad[4] = (byte)(length >> 16);
            cryptPad[5] = (byte)(length >> 8);
            cryptPad[6] = (byte)(length >> 0);

            byte padindex = 0;
            // Data byte i is XORed with pad byte i mod 128, because padindex wraps through & 0x7F;
            // for example, byte 130 uses pad[2]. XOR with the same pad restores the data.
            for (int i = 0; i < length; i++)
            {
                cryptData[i] = (byte)(cryptData[i] ^ cryptPad[padindex]);
                padindex = (byte)((padindex + 1) & 0x7F);

            }

            // The output is the 128-byte pad followed by the masked data, so it is always 128
            // bytes longer than the input.
            List<Byte> encodedBytes = new List<byte>();
            encodedBytes.AddRange(cryptPad);
            encodedBytes.AddRange(cryptData);

            return encodedBytes.ToArray();
        }

        /// <summary>
        /// Führt eine automatisierte mfx-Kalibrierung der SOLDERA-Lok durch.
        /// </summary>
        /// <param name="state">Zeigt den Fortschritt an</param>
        /// <param name="cancellationTokenSource">Bricht die Kalibrierung ab</param>
        public async Task<bool> UpdateRailV2MfxCalibration(IProgressState state = null, CancellationTokenSource cancellationTokenSource = null)
        {
            // The calibration runs only when the SmartTesterPlus extension is listed; otherwise it
            // falls through to the exception at the end.
            if (AvailableExtensions.Contains(eDrateViaProgrammerExtensions.SmartTesterPlus))
            {
                bool response;
                response = false;

                // Declared outside the try so the catch can detach it.
                EventHandler<DrateViaTesterAuxiliariesChangedArgs> onTesterAuxiliariesChanged = null;

                if (state != null)
                {
                    // Total is 66, just above the success counter's ceiling of 64, which is the
                    // most progress shown during calibration.
                    state.Total = 66;
                    state.Current = 0;
                }

                try
                {
                    await InternalSetPowerMode(eDrateViaProgrammerPowerMode.PowerOff);
                    await AsyncHelpers.Delay(5000);

                    // The OK counter measures how steadily readings sit in the target band; the
                    // failure counter counts readings under 100 and is read by the polling task.
                    uint frequenceCalibrationOkCounter = 0;
                    uint frequenceCalibrationFailureCounter = 0;

                    // Stays null until the calibration phase starts, so tester events arriving
                    // earlier are ignored.
                    CancellationTokenSource calibrationActive = null;

                    onTesterAuxiliariesChanged = async (sender, e) =>
                    {
                        try
                        {
                        if (calibrationActive != null)
                        {
                            // An external cancel is only noticed when a tester event arrives, and
                            // it ends the run with response false.
                            if (cancellationTokenSource != null)
                            {
                                if (cancellationTokenSource.IsCancellationRequested)
                                {
                                    calibrationActive.Cancel();
                                }
                            }

                            if (calibrationActive.IsCancellationRequested == false)
                            {
                                // A reading under 100 counts as a failure and sends no correction.
                                if (e.AuxiliaryFrequencies[0] < 100)
                                {
                                    frequenceCalibrationFailureCounter += 1;
                                }
                                else
                                {
                                    // Readings above 2930 are too high. The OK counter drops by 3
                                    // when it is above 3, and one correction value is written,
                                    // chosen by how far the reading is off.
                                    if (e.AuxiliaryFrequencies[0] > 2930)
                                    {
                                        if (frequenceCalibrationOkCounter > 3)
                                        {
                                            frequenceCalibrationOkCounter -= 3;
                                        }

                                        // Higher readings get smaller values: 2936 or more writes
                                        // 161, while a reading of 2933 passes > 2932 but not >
                                        // 2933, so it writes 165.
                                        if (e.AuxiliaryFrequencies[0] > 2935)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 161 }, false);
                                        }
                                        else if (e.AuxiliaryFrequencies[0] > 2934)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 163 }, false);
                                        }
                                        else if (e.AuxiliaryFrequencies[0] > 2933)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 164 }, false);
                                        }
                                        else if (e.AuxiliaryFrequencies[0] > 2932)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 165 }, false);
                                        }
                                        else if (e.AuxiliaryFrequencies[0] > 2931)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 166 }, false);
                                        }
                                        else
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 167 }, false);
                                        }
                                    }
                                    else if (e.AuxiliaryFrequencies[0] < 2929)
                                    {
                                        // Readings under 2929 are too low. They get the same
                                        // counter penalty as high readings, and larger values are
                                        // written the further the reading falls.
                                        if (frequenceCalibrationOkCounter > 3)
                                        {
                                            frequenceCalibrationOkCounter -= 3;
                                        }

                                        // For example, 2926 fails < 2926 but passes < 2927, so 171
                                        // is written; 2923 or less writes 175.
                                        if (e.AuxiliaryFrequencies[0] < 2924)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 175 }, false);
                                        }
                                        else if (e.AuxiliaryFrequencies[0] < 2925)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 173 }, false);
                                        }
                                        else if (e.AuxiliaryFrequencies[0] < 2926)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 172 }, false);
                                        }
                                        else if (e.AuxiliaryFrequencies[0] < 2927)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 171 }, false);
                                        }
                                        else if (e.AuxiliaryFrequencies[0] < 2928)
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 170 }, false);
                                        }
                                        else
                                        {
                                            await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 169 }, false);
                                        }
                                    }
                                    else
                                    {
                                        // Readings from 2929 to 2930 count as in band. From 0 with
                                        // no penalties, sixteen in-band readings reach 64, and the
                                        // seventeenth ends calibration with success.
                                        if (frequenceCalibrationOkCounter < (64))
                                        {
                                            frequenceCalibrationOkCounter += 4;
                                            if (state != null)
                                            {
                                                state.Current = frequenceCalibrationOkCounter;
                                            }
                                        }
                                        else
                                        {
                                            // 0xFF marks success. Cancelling calibrationActive
                                            // releases the caller and the polling task, and makes
                                            // later events do nothing.
                                            frequenceCalibrationOkCounter = 0xFF;
                                            response = true;
                                            calibrationActive.Cancel();
                                        }
                                    }
                                }
                            }
                        }
                        }
                        catch (Exception)
                        {
                        }
                    };

                    // Attached before the track is powered so no tester report is missed, though
                    // reports are only acted on once calibrationActive exists.
                    TesterAuxiliariesChanged += onTesterAuxiliariesChanged;

                    await InternalSetPowerMode(eDrateViaProgrammerPowerMode.TrackDigital);
                    await AsyncHelpers.Delay(3000);

                    // Each character of this string is sent as the last byte of the same POM
                    // write, one command per character, before calibration starts.
                    string testString = "-PSHPROD" + "MOD" + "E";

                    foreach (var character in testString)
                    {
                        await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, (byte)character }, false);
                    }

                    if (state != null)
                    {
                        state.Message = Translation.Translation.GetTranslation("progress.calibration");
                        state.Current = 0;
                    }

                    // Creating this source turns the event handler live; it is shared with the
                    // polling task and the caller's wait.
                    calibrationActive = new CancellationTokenSource();

                    // Background polling loop, not awaited. It keeps issuing reads about every 100
                    // ms and stops on cancellation or after more than 10 failed readings.
                    Task.Run(async () =>
                    {
                        while (true)
                        {
                            if (calibrationActive != null)
                            {
                                // The eleventh failure cancels calibration, and response stays
                                // false.
                                if (frequenceCalibrationFailureCounter > 10)
                                {
                                    calibrationActive.Cancel();
                                    break;
                                }

                                try
                                {
                                    // Read errors are swallowed so a single failed read does not
                                    // stop polling.
                                    await DccConfigurationVariableXPomModeRead(0, 255, 9, 0x20);
                                    await AsyncHelpers.Delay(100);
                                }
                                catch (Exception e) { }

                                if (calibrationActive.IsCancellationRequested)
                                {
                                    break;
                                }
                            }
                        }
                    });

                    // A 2 s pause before the tester's automatic reports are turned on.
                    await AsyncHelpers.Delay(2000);


                    IsAutoSendTester = true;

                    // Blocks the calling thread until the handler (success or external cancel) or
                    // the polling task (failures) cancels calibrationActive.
                    WaitHandle.WaitAny(new[] { calibrationActive.Token.WaitHandle });

                    if (state != null)
                    {
                        state.Message = Translation.Translation.GetTranslation("progress.finish");
                        state.Current = 0;
                    }

                    // Detaches the handler before turning tester reports off, so no more
                    // corrections are sent.
                    TesterAuxiliariesChanged -= onTesterAuxiliariesChanged;
                    IsAutoSendTester = false;

                    // One final POM write with value 238 is sent, then power is switched off 500
                    // ms later.
                    await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite, new byte[] { 0, 0, 1, 0, 238 }, false);
                    await AsyncHelpers.Delay(500);
                    await InternalSetPowerMode(eDrateViaProgrammerPowerMode.PowerOff);
                }
                catch (Exception e)
                {
                    // On failure, the handler is detached and the track powered off, then the
                    // exception is rethrown; the update methods return false instead.
                    if (onTesterAuxiliariesChanged != null)
                    {
                        TesterAuxiliariesChanged -= onTesterAuxiliariesChanged;
                    }
                    await InternalSetPowerMode(eDrateViaProgrammerPowerMode.PowerOff);
                    throw;
                }
                // True only if the in-band success branch was reached.
                return response;
            }
            // Thrown when the SmartTesterPlus extension is not available.
            throw new Exception("Die mfx Kalibrierung kann nur in Verbindung mit dem SOLDERA SmartTester durchgeführt werden.");
        }
    }
}
