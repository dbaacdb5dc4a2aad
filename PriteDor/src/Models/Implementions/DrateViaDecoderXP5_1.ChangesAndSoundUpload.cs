/*
 * Writes a decoder's changed configuration variables through the DrateViaProgrammer command
 * station and, when sound slots hold unsaved data, then uploads the sound data, signalling the end
 * by cancelling cancellationTokenSource. The method first picks main-track (POM) or
 * programming-track writing. It then sends each CV with up to four attempts, first writing index
 * CVs 31 and 32, or CV 1021, when the bytes packed into the CV key change. The sound upload
 * reports progress into hudEventArgs on the main thread and clears the slots' SoundDataReplaced
 * flags if it does not succeed. The token is cancelled at the very end, and earlier whenever a CV
 * needed three or more attempts.
 */
namespace PriteDor.Models.Implementions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using BrilaTor.Models;
    using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
    using BrilaTor.Translation;
    using PriteDor.Interfaces.Project;
    using PriteDor.Interfaces.Project.BrakeControl;
    using PriteDor.Interfaces.Project.Effects;
    using PriteDor.Interfaces.Project.MotorControlTheory;
    using PriteDor.Interfaces.Project.Protocol;
    using PriteDor.Interfaces.Project.Sound;
    using Xamarin.Forms;

    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, INotifyPropertyChanged, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        private async void UpdateDataCancellationTokenManager()
        {
            await Task.Delay(TimeSpan.FromMilliseconds(100));

            var hasSound = false;

            // hasSound means sound data must be uploaded: it is true only when the decoder has
            // sound and at least one slot is not yet stored.
            if (this.HasSound)
            {
                for (var i = 0; i < this.GetSoundslots().Length; i++)
                {
                    if (!this.soundslots[i].IsStored)
                    {
                        hasSound = true;
                        break;
                    }
                }
            }

            var configuration = new List<KeyValuePair<ulong, byte>>();

            // Each key packs the CV number into its low 16 bits and index bytes into higher bits,
            // read by the shifts below; the value is the byte to write.
            configuration.AddRange(this.DecoderInternal.GetConfigurationVariablesWithChange());

            var isRailcom = this.DecoderInternal.IsSupportingRailcom;

            byte lastCvP1 = 0;
            byte lastCvP2 = 0;

            byte speedLink = 0;

            // Main-track writing is kept only if the decoder supports RailCom, none of CVs 1, 17,
            // 18 or 29 changed, and no CV above 896 changed unless sound will be uploaded.
            // Example: a changed CV 29 (0x001D) alone forces the programming-track path.
            foreach (var configurationVariable in configuration)
            {
                var command = (ushort)(configurationVariable.Key & 0xFFFF);

                switch (command)
                {
                    case 0x0001:
                    case 0x0011:
                    case 0x0012:
                    case 0x001D:
                        isRailcom = false;
                        break;
                }

                if (command > 896 && !hasSound)
                {
                    isRailcom = false;
                }
            }

            if (isRailcom)
            {
                foreach (var configurationVariable in configuration)
                {
                    int i;

                    // Up to four attempts: a successful write breaks out, while a thrown exception
                    // is swallowed and followed by a 300 ms pause before the next try.
                    for (i = 1; i <= 4; i++)
                    {
                        var command = (ushort)(configurationVariable.Key & 0xFFFF);
                        // Bits 47–54 and 39–46 of the key give the bytes written to CVs 31 and 32
                        // before the target CV.
                        var speedNumWithBit = (byte)((configurationVariable.Key >> 47) & 0xFF);
                        var speedNum = (byte)((configurationVariable.Key >> 39) & 0xFF);

                        try
                        {
                            // CVs 31 and 32 are rewritten only when the pair differs from the last
                            // pair sent, so consecutive CVs with the same pair cost one write
                            // each. Because both trackers start at 0, a first key whose two bytes
                            // are both 0 sends no CV 31/32 write.
                            if (lastCvP1 != speedNumWithBit || lastCvP2 != speedNum)
                            {
                                await ((this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!).DccConfigurationVariablePomModeWrite(this.DecoderInternal.Address, 31, speedNumWithBit);
                                await ((this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!).DccConfigurationVariablePomModeWrite(this.DecoderInternal.Address, 32, speedNum);

                                lastCvP1 = speedNumWithBit;
                                lastCvP2 = speedNum;
                            }

                            await ((this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!).DccConfigurationVariablePomModeWrite(this.DecoderInternal.Address, command, configurationVariable.Value);
                            break;
                        }
                        catch (Exception)
                        {
                        }

                        await Task.Delay(TimeSpan.FromMilliseconds(300));
                    }

                    // i holds the attempt that succeeded, or 5 when all four failed; a value of 3
                    // or more cancels the token while the loop keeps going with the next CV.
                    if (i >= 3)
                    {
                        this.cancellationTokenSource.Cancel();
                    }
                }
            }
            else
            {
                // Programming-track writes carry no decoder address, and CVs numbered 897 and up
                // take a separate route.
                foreach (var configurationVariable in configuration)
                {
                    int i;

                    for (i = 1; i <= 4; i++)
                    {
                        var command = (ushort)(configurationVariable.Key & 0xFFFF);
                        var speedNumWithBit = (byte)((configurationVariable.Key >> 47) & 0xFF);
                        var speedNum = (byte)((configurationVariable.Key >> 39) & 0xFF);
                        // Bits 23–30 of the key give the byte written to CV 1021 ahead of CVs
                        // numbered 897 and up.
                        var speedLinkK = (byte)((configurationVariable.Key >> 23) & 0xFF);

                        try
                        {
                            // Example: command 29 goes through the CV 31/32 route, while command
                            // 901 goes through the CV 1021 route.
                            if (command < 897)
                            {
                                if (lastCvP1 != speedNumWithBit || lastCvP2 != speedNum)
                                {
                                    await ((this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!).DccConfigurationVariableProgModeWrite(31, speedNumWithBit);
                                    await ((this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!).DccConfigurationVariableProgModeWrite(32, speedNum);

                                    lastCvP1 = speedNumWithBit;
                                    lastCvP2 = speedNum;
                                }

                                await ((this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!).DccConfigurationVariableProgModeWrite(command, configurationVariable.Value);
                            }
                            else
                            {
                                // When sound data will be uploaded, CVs from 897 up are not
                                // written here; break leaves the retry loop with i still 1, so
                                // this case never triggers cancellation.
                                if (hasSound)
                                {
                                    break;
                                }

                                // CV 1021 is written only when its byte changes; since speedLink
                                // starts at 0, a first key with 0 in that byte writes none.
                                if (speedLink != speedLinkK)
                                {
                                    await ((this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!).DccConfigurationVariableProgModeWrite(1021, speedLinkK);

                                    speedLink = speedLinkK;
                                }

                                await ((this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!).DccConfigurationVariableProgModeWrite(command, configurationVariable.Value);
                            }

                            break;
                        }
                        catch (Exception)
                        {
                        }

                        await Task.Delay(TimeSpan.FromMilliseconds(300));
                    }

                    if (i >= 3)
                    {
                        this.cancellationTokenSource.Cancel();
                    }
                }
            }

            // Reached only when some slot holds unsaved sound data.
            if (hasSound)
            {
                var progressState = new ProgressStateInfo();

                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice? powerDevice = null;

                if (new Version(((this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!).Firmware.Programmer.ToString())> new Version("0.66.0.0"))
                {
                    powerDevice = (this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!.AvailableExtensions.Contains(eDrateViaProgrammerExtensions.BoosterUDB) ? eDrateViaProgrammerSusiPowerDevice.UDB_3A : null;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    this.hudEventArgs.Message = Translation.GetTranslation("process.preparing");
                });

                // DataFull is the payload passed to whichever upload call runs below.
                var soundData = this.Decoder.GetSoundData(null)!.DataFull;

                await Task.Delay(TimeSpan.FromMilliseconds(300));

                this.hudEventArgs.ShowPercentage = true;

                // Runs on each progressState property change and moves the HUD update to the UI
                // thread. Example: Message "Writing" with Progress 0.42 shows "Writing - 42 %";
                // once ShowPercentage is false, only the message is shown.
                async void ProgressState_PropertyChanged(object sender, PropertyChangedEventArgs e)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (this.hudEventArgs.ShowPercentage)
                        {
                            this.hudEventArgs.Message = $"{progressState.Message} - {progressState.Progress * 100:0} %";
                        }
                        else
                        {
                            this.hudEventArgs.Message = progressState.Message;
                        }
                    });

                    await Task.Delay(100);
                }

                // Stays false unless the upload call returns true; the error handler can set it
                // back to false even after that.
                bool responseInternal;

                progressState.Message = Translation.GetTranslation("progress.initialize");
                progressState.PropertyChanged += ProgressState_PropertyChanged;

                responseInternal = false;

                // On an upload error the programmer power is switched off and the result is
                // forced to false, so the slot flags below are reset.
                void ProgressState_Error(object? sender, EventArgs e)
                {
                    (this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                    responseInternal = false;
                }

                progressState.Error += ProgressState_Error;

                // Assigned again after the handlers are attached, so this message can reach the
                // HUD; the earlier assignment happened before subscription.
                progressState.Message = Translation.GetTranslation("progress.initialize");

                try
                {
                    // The UDB path passes the chosen power device, while the standard path passes
                    // 0 as its first argument; both receive the same sound data and power-pack
                    // flag.
                    if (powerDevice != null)
                    {
                        responseInternal = await (this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!.UpdateRailV2SoundDataHighSpeed((eDrateViaProgrammerSusiPowerDevice)powerDevice, soundData, progressState, this.Decoder.HasPowerPackConnected);

                        this.hudEventArgs.ShowPercentage = false;
                    }
                    else
                    {
                        responseInternal = await (this.DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)!.UpdateRailV2SoundData(0, soundData, progressState, this.Decoder.HasPowerPackConnected);

                        this.hudEventArgs.ShowPercentage = false;
                    }
                }
                catch (Exception)
                {
                }

                // Cleared here as well because an exception skips the resets inside the try.
                this.hudEventArgs.ShowPercentage = false;

                // After a false result or an exception, every slot's SoundDataReplaced flag is
                // cleared.
                if (!responseInternal)
                {
                    for (var i = 0; i < this.GetSoundslots().Length; i++)
                    {
                        this.soundslots[i].SoundDataReplaced = false;
                    }
                }
            }

            // The final 3 second wait comes before the cancel that marks the whole run as
            // finished, whether or not the token was already cancelled in a CV loop.
            await Task.Delay(TimeSpan.FromMilliseconds(3000));

            this.cancellationTokenSource.Cancel();
        }
    }
}
