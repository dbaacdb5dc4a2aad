/*
 * Runs a programming-track short-circuit test and, separately, reads the decoder's configuration
 * variables back so they can be written as its default block.
 * ProgrammingTrackShortCircuitTestAsync shows a HUD and listens for the sound-data warning, then
 * hands a shared CancellationTokenSource and progress object to
 * WriteDefaultConfigurationVariablesOnlyProcessAsync. That method powers the programming track,
 * stops the locomotive, sends four writes and waits for the test time. A short circuit or the
 * warning cancels the shared token, and that makes the result false.
 * WriteDefaultConfigurationVariablesOnlyAsync reads eleven 256-byte pages and patches three bytes.
 * It then encodes the pages and writes them with up to four attempts, copying storage values to
 * defaults on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using BrilaTor.EventArgs;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;

using Xamarin.Forms;

using static BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;
using DecoderXP5_1 = BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, Interfaces.Project.MotorControlTheory.IBaseControlTheory, Interfaces.Project.MotorControlTheory.IControlTheoryXP5_1, Interfaces.Project.Protocol.IRailcom, Interfaces.Project.Protocol.IDccCommandStationImprovments, Interfaces.Project.Protocol.IMfx,
        Interfaces.Project.Protocol.ISelectrix, Interfaces.Project.Protocol.IMM, Interfaces.Project.Protocol.IRadio, Interfaces.Project.Protocol.ISusi, Interfaces.Project.IExtendedBlinkGenerators, Interfaces.Project.Sound.ISoundDucking, INotifyPropertyChanged,
        Interfaces.Project.Sound.ISoundNoiseGate, Interfaces.Project.IFirmware, Interfaces.Project.IReset, Interfaces.Project.BrakeControl.IDC, Interfaces.Project.BrakeControl.IABC, Interfaces.Project.BrakeControl.IHLU, Interfaces.Project.BrakeControl.IConstantBrakingDistance,
        Interfaces.Project.IEngineSpeedRate2, Interfaces.Project.IEngineSpeedRate3, Interfaces.Project.Effects.ICoupling, Interfaces.Project.Effects.IEnergySavingLamp, Interfaces.Project.Effects.INeonLight, Interfaces.Project.Effects.IFade,
        Interfaces.Project.Effects.IServo1, Interfaces.Project.Effects.IServo2, Interfaces.Project.Effects.IServo3, Interfaces.Project.Effects.IServo4, Interfaces.Project.Effects.IServo5, Interfaces.Project.Effects.IServo6, Interfaces.Project.Effects.IBlinkGenerator1,
        Interfaces.Project.Effects.IBlinkGenerator2, Interfaces.Project.Effects.IBlinkGenerator3, Interfaces.Project.Effects.IBlinkGenerator4, Interfaces.Project.Effects.IAutoOff, Interfaces.Project.BrakeControl.IShuntingTango, Interfaces.Project.IWatchdog,
        Interfaces.Project.IPowerManagement, Interfaces.Project.ISounds, Interfaces.Project.Sound.ISoundVolumeControl, Interfaces.Project.Sound.ILoadControl, Interfaces.Project.IEngineDirectCurrent, Interfaces.Project.Sound.ISoundSpeedStep,
        Interfaces.Project.Sound.ISoundStageAlternativeProcessing, Interfaces.Project.IErrorLog, Interfaces.Project.IFunctionKeyEventTrigger1, Interfaces.Project.IEquipments
    {
        // Returns false at once if the car's command station is not a DrateViaProgrammer.
        // Otherwise it returns true only if the token source was never cancelled, whether by a
        // short circuit or by any handler the caller attached.
        public async Task<bool> WriteDefaultConfigurationVariablesOnlyProcessAsync(System.Threading.CancellationTokenSource cancellationToken, IProgressState progressState, uint testWaitTime)
        {
            BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer commandStation = Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

            TaskCompletionSource<bool> response = new();
            // Cancelling the caller's token source ends the measuring loop early and turns the
            // result into false.
            void ShortCircuitEvent(object sender, EventArgs e)
            {
                cancellationToken.Cancel();
            }

            if (commandStation != default(BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer))
            {
                // Subscribes before the mode change, so a short when the track is powered is also
                // caught.
                commandStation.ShortCircuitOccurred += ShortCircuitEvent;
                commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                await Task.Delay(1000);
                ((Locomotive)Decoder.Car).Speed = new(0, BrilaTor.Enums.eDirections.Any);
                // Switches off every decoder function so none is active during the test.
                for (int i = 0; i < Decoder.Functions.Count; i++)
                {
                    Decoder.Functions[i].State = false;
                }
                await Task.Delay(500);

                progressState.Current = 0;
                // Total is 3 while the loop runs i = 0 to 3, so Current ends at 3, which is 100 %.
                progressState.Total = 3;
                for (uint i = 0; i < 4; i++)
                {
                    progressState.Current = i;
                    try
                    {
                        // Writes value 1 to CV 256 on address 0 in POM mode, four times and 750 ms
                        // apart. Exceptions are swallowed so that one failed write does not end
                        // the test.
                        commandStation.DccConfigurationVariablePomModeWrite(0, 256, 1);
                    }
                    catch (Exception)
                    { }
                    await Task.Delay(750);
                }

                //Wait for measuring...
                progressState.Message = Translation.GetTranslation("process.measure");
                progressState.Current = 0;
                // The loop waits one second per step, so testWaitTime is in seconds. For example,
                // 10 gives Current 0 to 9 and about 10 s of waiting. With 0 the loop is skipped
                // and only earlier cancellation decides the result.
                progressState.Total = testWaitTime;
                for (uint i = 0; i < testWaitTime; i++)
                {
                    // Checked before each one-second wait, so a cancellation stops the wait within
                    // about a second.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                    progressState.Current = i;
                    await Task.Delay(1000);
                }

                // Unsubscribes before powering off, so a short after the test no longer cancels
                // the token.
                commandStation.ShortCircuitOccurred -= ShortCircuitEvent;
                commandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                response.SetResult(!cancellationToken.IsCancellationRequested);
            }
            else
            {
                response.SetResult(false);
            }

            return await response.Task;
        }

        // Returns false when the command station is not a DrateViaProgrammer, when the read fails
        // four times, or when all four write attempts fail.
        public async Task<bool> WriteDefaultConfigurationVariablesOnlyAsync()
        {
            BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer commandStation = Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

            TaskCompletionSource<bool> response = new();

            bool writeOk = false;
            if (commandStation != default(BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer))
            {
                BrilaTor.Models.ProgressStateInfo progressState = new()
                {
                    Message = Translation.GetTranslation("progress.initialize")
                };
                ShowHudEventArgs eventArgs = new()
                {
                    HudType = ShowHudEventArgs.eHudType.Activity,
                    Message = progressState.Message,
                    CanCancel = false
                };
                // A progress error powers the track off and clears writeOk.
                void writeErrorEvent(object sender, EventArgs e)
                {
                    commandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                    writeOk = false;
                }
                // Copies message and progress onto the HUD arguments on the main thread.
                async void ProgressStateChangeHandler(object sender, PropertyChangedEventArgs e)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        eventArgs.Message = progressState.Message;
                        eventArgs.Progress = progressState.Progress;
                    });
                    await Task.Delay(100);
                }

                progressState.PropertyChanged += ProgressStateChangeHandler;
                progressState.Error += writeErrorEvent;
                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnShowHud(this, eventArgs);
                });
                await Task.Delay(250);
                // Only switches mode, and waits one second, when the track is not already in
                // programming mode.
                if (commandStation.Mode != eDrateViaProgrammerPowerMode.TrackDigitalProg)
                {
                    commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                    await Task.Delay(1000);
                }
                List<byte> values = new();
                int length = 0;
                // Each entry supplies two address bytes for the extended read: the high byte and
                // the low byte. For example, 0xff08 is sent as 0xff and 0x08.
                ushort[] pageList = new ushort[] { 0x0000, 0x00ff, 0x0100, 0x0101, 0xff08, 0x0200, 0x0300, 0x0301, 0x0400, 0x0500, 0x0501 };

                for (int pageIndex = 0; pageIndex < pageList.Length; pageIndex++)
                {
                    ushort cvMsb = pageList[pageIndex];
                    // Each read adds four bytes, so 64 reads fill a 256-byte page. Eleven pages
                    // give 2816 bytes, which equals the 11 * 256 taken for encoding.
                    for (int cvLsb = 0; cvLsb < 256; cvLsb += 4)
                    {
                        // length counts failed reads across the whole run, not per address. A
                        // failure retries the same address, and the fourth failure in total aborts
                        // all reading.
                        while (length < 4)
                        {
                            // On page 0x00ff, addresses 160 to 252 are not read. Four zero bytes
                            // are appended in place of each read.
                            if (cvMsb == 0x00ff && cvLsb > 159)
                            {
                                values.AddRange(new byte[4]);
                                break;
                            }
                            try
                            {
                                values.AddRange((await commandStation.DccConfigurationVariableXPomModeRead(0, (byte)(cvMsb >> 8), (byte)cvMsb, (byte)cvLsb)).Value);
                                break;
                            }
                            catch (Exception)
                            {
                                ++length;
                            }
                        }
                        // Leaves the address loop once the shared failure budget is spent.
                        if (length == 4) break;
                    }
                    // Also leaves the page loop, so no further pages are read after four failures.
                    if (length == 4) break;
                }
                pageList = null;
                // Patches only a complete read. Byte 0 becomes 3, byte 28 loses bit 5 (223 = 0xDF)
                // and byte 29 becomes 0; all three lie in page 0x0000.
                if (length < 4)
                {
                    values[0] = 3;
                    values[28] &= 223;
                    values[29] = 0;
                }
                // Pads with 0xFF to 65536 bytes. After a full read that adds 65536 - 2816 = 62720
                // bytes.
                values.AddRange(Enumerable.Repeat((byte)0xff, 65536 - values.Count).ToArray());

                if (length < 4)
                {
                    length = 0;
                    byte[] encodedValues = UpdateRailV2EncodeCvBlock(values.Take(11 * 256).ToArray()); //11 Blocks for current Decoder
                    // length is reused as an attempt counter, giving at most four write attempts.
                    // An exception counts as a failed attempt.
                    while (length < 4)
                    {
                        try
                        {
                            writeOk = await commandStation.UpdateRailV2CvDefaultBlockWrite(0, encodedValues, progressState, false, Decoder.HasPowerPackConnected);
                            if (writeOk) break;
                        }
                        catch (Exception)
                        { }
                        ++length;
                    }
                    encodedValues = null;
                }

                // Only after a successful write are the stored values copied to the defaults, so
                // the model matches the decoder.
                if (writeOk)
                {
                    Decoder.CopyConfigurationVariableStorageValueToDefault();
                }

                // The HUD is removed whether or not the write succeeded.
                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnRemoveHud(this, new());
                });

                values = null;
            }

            response.SetResult(writeOk);
            return await response.Task;
        }

        // Reports whether the track test finished without a short circuit or a sound-data warning.
        public override async Task<bool> ProgrammingTrackShortCircuitTestAsync(uint testWaitTime)
        {
            BrilaTor.Models.ProgressStateInfo progressState = new();
            System.Threading.CancellationTokenSource cts1 = new();
            TaskCompletionSource<bool> response = new();

            // After the user closes the alert, it sets the flag and cancels cts1. The running test
            // then ends early and reports false.
            void sounddataCouldNotLoadedWarning(object sender, EventArgs e)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.sounddataCouldNotLoadedTitle"), Translation.GetTranslation("dialog.sounddataCouldNotLoadedMessage"), Translation.GetTranslation("dialog.ok"));
                    HasShownSounddataCouldNotLoadedWarning = true;
                    cts1.Cancel();
                });
            }
            DecoderXP5_1.ErrorEventHandler sounddatatoLarge = sounddataCouldNotLoadedWarning;

            ShowHudEventArgs eventArgs = new()
            {
                HudType = ShowHudEventArgs.eHudType.Activity,
                Message = progressState.Message
            };
            // For Current changes, the HUD shows a percentage. For example, Current 2 of Total 3
            // gives "… - 67 %".
            PropertyChangedEventHandler ProgressStateChangeHandler = new((sender, e) =>
            {
                if (e.PropertyName.Equals("Message"))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        eventArgs.Message = progressState.Message;
                    });
                }
                if (e.PropertyName.Equals("Current"))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        eventArgs.Message = $"{progressState.Message} - {(progressState.Current / (double)progressState.Total) * 100:0} %";
                    });
                }
            });

            Decoder.SoundDataCouldNotLoaded += sounddatatoLarge;

            Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnShowHud(this, eventArgs);
            });
            // Queued after the first HUD call, so the loading message follows it on the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs()
                {
                    HudType = ShowHudEventArgs.eHudType.Activity,
                    Message = Translation.GetTranslation("process.loading")
                });
            });
            // Attached just before the process starts, so every progress change made there reaches
            // the HUD.
            progressState.PropertyChanged += ProgressStateChangeHandler;
            bool testOk = await WriteDefaultConfigurationVariablesOnlyProcessAsync(cts1, progressState, testWaitTime);
            // Unsubscribes after the test, so later sound-data warnings do not cancel an already
            // finished token.
            Decoder.SoundDataCouldNotLoaded -= sounddatatoLarge;
            Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnRemoveHud(this, new());
            });

            // The result is the process outcome unchanged.
            response.SetResult(testOk);
            return await response.Task;
        }
    }
}
