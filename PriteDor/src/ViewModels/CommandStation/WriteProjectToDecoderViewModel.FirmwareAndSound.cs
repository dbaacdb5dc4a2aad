using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using BrilaTor.EventArgs;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Resources;
using PriteDor.Interfaces.Project;
using PriteDor.Models.Implementions;
using PriteDor.Models;
using Newtonsoft.Json.Linq;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using Car = BrilaTor.Models.Cars.Locomotive;

namespace PriteDor.ViewModels.CommandStation
{
    public partial class WriteProjectToDecoderViewModel : BaseViewModel
    {
        #region Commands

        /// <summary>
        /// Shows a cancellable progress HUD, runs the firmware update, then rereads on success or
        /// shows a failure alert.
        /// </summary>
        private async void OnUpdateDecoderCommand()
        {
            ShowHudEventArgs showHudEventArgs = new ShowHudEventArgs()
            {
                HudType = ShowHudEventArgs.eHudType.Progress,
                Progress = 1,
                Message = Translation.GetTranslation("process.preparing")
            };

            Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnShowHud(this, showHudEventArgs);
            });

            // Gives the HUD time to appear before the long-running update starts.
            await Task.Delay(300);

            bool response = await UpdateDecoderFirmware(showHudEventArgs);

            await Task.Delay(300);

            Device.BeginInvokeOnMainThread(async () =>
            {
                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());

                // Lets the HUD finish closing before the reread or the alert takes the screen.
                await Task.Delay(100);

                if (response)
                {
                    OnRereadDecoderCommand();
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.updateFirmwareFailedTitle"), Translation.GetTranslation("dialog.updateFirmwareFailedMessage"), Translation.GetTranslation("dialog.ok"));
                }
            });
        }

        public bool HasUpdateInfo
        {
            get => CanUpdateDecoder && !String.IsNullOrEmpty(DecoderUpdateInformation);
        }

        public string DecoderUpdateInformation
        {
            get => decoderUpdateInformation;
            set
            {
                SetProperty(ref decoderUpdateInformation, value);

                // HasUpdateInfo depends on this value, so it is raised here as well. Changes to
                // CanUpdateDecoder are not raised from this setter.
                OnPropertyChanged("HasUpdateInfo");
            }
        }

        public ICommand ShowUpdateInfoCommand
        {
            get;
        }

        private void OnShowUpdateInfoCommand()
        {
            // Captured once, so the alert shows the text from the moment of the tap.
            string? information = DecoderUpdateInformation;

            if (!String.IsNullOrEmpty(information))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.updateInformationTitle"), information, Translation.GetTranslation("dialog.ok"));
                });
            }
        }

        #endregion

        #region Write

        /// <summary>
        /// Shows a confirmation dialog, then writes and verifies the project's CVs. Completes with
        /// false on the first verify mismatch and with true after a 5 s finishing pause. If the
        /// user cancels, it completes with false before any CV is written.
        /// </summary>
        private Task<bool> WriteProjectToFunctionDecoder(ShowHudEventArgs hudEventArgs)
        {
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            Task.Run(async () =>
            {
                CancellationTokenSource cts = new CancellationTokenSource();

                bool globalCancel = false;

                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                });

                await Task.Delay(300);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool overwrite = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.factorySettingsCannotStoreTitle"), Translation.GetTranslation("dialog.factorySettingsCannotStoreMessage"), Translation.GetTranslation("dialog.ok"), Translation.GetTranslation("dialog.cancel"));

                    // This must be set before cts.Cancel(), so the waiting thread reads the user's
                    // answer once it wakes.
                    globalCancel = !overwrite;

                    cts.Cancel();
                });

                await Task.Delay(300);

                // Blocks this pool thread until the dialog callback cancels cts. The token is used
                // only as a "dialog answered" signal, not to abort work.
                WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });

                if (globalCancel)
                {
                    response.SetResult(false);

                    return;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                });

                await Task.Delay(300);

                // Set on the main thread because the HUD binds to these properties.
                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.preparing");
                });

                await Task.Delay(300);

                // Values 0–128 become a short DCC address and anything above becomes a long one.
                // For example, "3" gives short address 3 and "200" gives long address 200. If
                // parsing fails, for example on empty or non-numeric text, the project keeps its
                // stored address.
                if (ushort.TryParse(CarAddress, out ushort val))
                {
                    if (val < 129)
                    {
                        (Project as ProjectFile).HasLongDccAddress = false;
                        (Project as ProjectFile).ShortDccAddress = (byte)val;
                    }
                    else
                    {
                        (Project as ProjectFile).HasLongDccAddress = true;
                        (Project as ProjectFile).LongDccAddress = val;
                    }
                }

                PriteDor.Interfaces.Project.IDecoder decoder = (Project as ProjectFile).DecoderInternal;

                KeyValuePair<ulong, byte>[] cvs = (decoder.Decoder as iDecoder).GetConfigurationVariables();

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Progress = 0;
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.writing");
                });

                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg;

                await Task.Delay(500);

                try
                {
                    // Sent before the CV loop, and any exception is ignored. The one-second pause
                    // that follows gives the decoder time before the first real CV write.
                    await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(59, 1);
                }
                catch (Exception e)
                {
                }

                await Task.Delay(1000);

                for (int i = 0; i < cvs.Length; i++)
                {
                    // Only CV numbers below 255 are written and verified here. Higher ones are
                    // skipped but still count toward progress.
                    if(cvs[i].Key < 255)
                    {
                        try
                        {
                            await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite((ushort)cvs[i].Key, cvs[i].Value);
                        }
                        catch (Exception _e)
                        {

                        }

                        await Task.Delay(100);

                        // Write exceptions above are swallowed, so this read-back decides success.
                        // A single mismatch ends the whole run with false.
                        if (!await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeVerify((ushort)cvs[i].Key, cvs[i].Value))
                        {
                            response.SetResult(false);

                            return;
                        }
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Progress is i / count, so with 10 CVs the last step shows 0.9. The HUD
                        // is never set to 1 here.
                        hudEventArgs.Progress = 1D / cvs.Length * (i);
                    });


                    await Task.Delay(50);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.finishing");
                });

                await Task.Delay(5000);

                response.SetResult(true);
            });

            return response.Task;
        }

        /// <summary>
        /// Detects the decoder on CarAddress and runs its firmware update, mirroring progress into
        /// the HUD.
        /// </summary>
        private Task<bool> UpdateDecoderFirmware(ShowHudEventArgs hudEventArgs)
        {
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            Task.Run(async () =>
            {
                hudEventArgs.ShowPercentage = true;

                if (SmartProgrammer != null)
                {
                    iCar locomotiv = new Locomotive(SmartProgrammer.CommandStation, CarAddress, null);

                    await locomotiv.DetectDecoder();

                    // Automatic CV reading is enabled only while Load runs, so Load can read the
                    // decoder. It is switched off again right afterwards.
                    locomotiv.Decoder.AutomaticReadConfigurationVariable = true;

                    BaseDecoder? decoder = BaseDecoder.Load(locomotiv.Decoder);

                    locomotiv.Decoder.AutomaticReadConfigurationVariable = false;

                    await Task.Delay(300);

                    if (decoder != null)
                    {
                        ProgressStateInfo progressState = new ProgressStateInfo { Message = Translation.GetTranslation("progress.initialize") };

                        // Mirrors install progress into the HUD. The handler is async void, so its
                        // delay does not hold back the reporter.
                        progressState.PropertyChanged += async delegate (object sender, PropertyChangedEventArgs e)
                        {
                            hudEventArgs.Message = progressState.Message;
                            hudEventArgs.Progress = progressState.Progress;

                            await Task.Delay(100);
                        };

                        try
                        {
                            // The result is set before ShowPercentage is reset, so the awaiting
                            // caller may resume first.
                            response.SetResult(await decoder.InstallFirmwareUpdate(progressState));
                            hudEventArgs.ShowPercentage = false;

                            return;
                        }
                        catch (Exception e)
                        {

                        }
                    }
                }

                // Reached when there is no programmer, no loadable decoder, or the install threw
                // an exception.
                response.SetResult(false);
                hudEventArgs.ShowPercentage = false;
            });

            return response.Task;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Discovers the decoder and moves the HUD through its stages. No CVs are written in this
        /// method, and it always completes with true.
        /// </summary>
        private Task<bool> WriteProjectToLocoLightController(ShowHudEventArgs hudEventArgs)
        {
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            Task.Run(async () =>
            {
                await Task.Delay(300);

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.discoverDecoder");
                });

                if (SmartProgrammer != null)
                {
                    iCar locomotiv = new Locomotive(SmartProgrammer.CommandStation, CarAddress, null);

                    await locomotiv.DetectDecoder();

                    locomotiv.Decoder.AutomaticReadConfigurationVariable = true;

                    BaseDecoder? decoder = BaseDecoder.Load(locomotiv.Decoder);

                    locomotiv.Decoder.AutomaticReadConfigurationVariable = false;

                    await Task.Delay(300);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                    });

                    await Task.Delay(300);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                    });

                    await Task.Delay(300);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        hudEventArgs.Message = Translation.GetTranslation("process.preparing");
                    });

                    await Task.Delay(300);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Progress = 0;
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.writing");
                });

                await Task.Delay(1000);

                await Task.Delay(500);

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.finishing");
                });

                await Task.Delay(1000);

                response.SetResult(true);
            });

            return response.Task;
        }

        #endregion

        /// <summary>
        /// Boots the sound decoder, sends the update trigger over DCC or SUSI, stops power, then
        /// installs firmware. Completes with false when no decoder could be loaded or the install
        /// threw an exception.
        /// </summary>
        public static Task<bool> UpdateSoundFirmware(BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer drateViaProgrammer, ShowHudEventArgs hudEventArgs, eDrateViaProgrammerSusiPowerDevice? device)
        {
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            Task.Run(async () =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnShowHud(drateViaProgrammer, hudEventArgs);
                });

                await Task.Delay(300);

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.preparing");
                });

                // With no SUSI device, the DCC programming mode is used. With a device, the
                // program track is used and the device is selected below.
                drateViaProgrammer.Mode = device == null ? eDrateViaProgrammerPowerMode.TrackDigitalProg : eDrateViaProgrammerPowerMode.TrackDigitalProg;

                await Task.Delay(500);

                // When device is null, this assigns the enum's default value.
                drateViaProgrammer.SusiDevice = device.GetValueOrDefault();

                await Task.Delay(300);

                // A fresh locomotive is built on address "3" with a sound-decoder model. It stays
                // null when no smart programmer instance exists, and then the method completes
                // with false.
                iCar? locomotive = PriteDor.Models.Implementions.DrateViaProgrammer.GetSmartProgrammer() is PriteDor.Models.Implementions.DrateViaProgrammer drateViaProgrammerInternal ? new Locomotive(drateViaProgrammerInternal.CommandStation, "3", new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound(new Locomotive(drateViaProgrammerInternal.CommandStation, "3"), null)) : null;

                if(locomotive != null)
                {
                    // Blocks this pool thread until the decoder reports it has booted. Nothing
                    // inside the loop yields or times out.
                    while (!locomotive.Decoder.IsBooted)
                    {
                    }
                }

                if (device == null)
                {
                    // The same value 10 goes to CV 1021 over DCC or to SUSI CV 0x7C, depending on
                    // the power device. CheckSoundSerial sends the same pair before it reads the
                    // serial.
                    await drateViaProgrammer.DccConfigurationVariableProgModeWrite(1021, 10);
                }
                else
                {
                    await drateViaProgrammer.SusiConfigurationVariableWrite(0x7C, 10);
                }

                await Task.Delay(1000);

                BaseDecoder? baseDecoder = locomotive != null ? BaseDecoder.Load(locomotive.Decoder) : null;

                if (locomotive != null)
                {
                    if(device != null)
                    {
                        locomotive.Decoder.AutomaticReadConfigurationVariable = true;
                    }
                }

                // Track power is stopped before the firmware install starts.
                drateViaProgrammer.Mode = eDrateViaProgrammerPowerMode.EmergencyStop;

                if (baseDecoder != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnRemoveHud(locomotive, new System.EventArgs());
                    });

                    await Task.Delay(300);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnShowHud(locomotive, hudEventArgs);
                    });

                    ProgressStateInfo progressState = new ProgressStateInfo { Message = Translation.GetTranslation("progress.initialize") };

                    progressState.PropertyChanged += async delegate (object sender, PropertyChangedEventArgs e)
                    {
                        hudEventArgs.Message = progressState.Message;
                        hudEventArgs.Progress = progressState.Progress;

                        await Task.Delay(300);
                    };

                    try
                    {
                        // The install runs over the decoder's own car on the same programmer. Any
                        // exception is reported as false.
                        response.SetResult(await baseDecoder.InstallFirmwareUpdate(progressState));
                    }
                    catch (Exception e)
                    {
                        response.SetResult(false);
                    }
                }
                else
                {
                    response.SetResult(false);
                }
            });

            return response.Task;
        }

        /// <summary>
        /// Copies sound data over the programming track when device is null, otherwise over SUSI on
        /// the given device.
        /// </summary>
        public static Task<bool> CopySoundData(BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer drateViaProgrammer, byte[] data, ShowHudEventArgs hudEventArgs, eDrateViaProgrammerSusiPowerDevice? device)
        {
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            Task.Run(async () =>
            {
                drateViaProgrammer.Mode = eDrateViaProgrammerPowerMode.EmergencyStop;

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.preparing");
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Progress = 0;
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.writing");
                });

                drateViaProgrammer.Mode = device == null ? eDrateViaProgrammerPowerMode.TrackDigitalProg : eDrateViaProgrammerPowerMode.TrackDigitalProg;

                await Task.Delay(500);

                drateViaProgrammer.SusiDevice = device.GetValueOrDefault();

                await Task.Delay(500);

                // The sound data goes through a Car on address "1". A failed write returns false
                // and leaves track power as it was set above.
                iCar? sound = new Car(drateViaProgrammer, "1", null);

                if (device == null)
                {
                    if (!await (sound.Decoder as iDecoder).ProgTrackWrite(data, new ProgressStateInfo { Message = Translation.GetTranslation("progress.initialize") }, null, true))
                    {
                        response.SetResult(false);
                        
                        return;
                    }
                }
                else
                {
                    if (!await (sound.Decoder as iDecoder).MainTrackSusiWrite(data, device.GetValueOrDefault(), new ProgressStateInfo() { Message = Translation.GetTranslation("progress.initialize") }, true))
                    {
                        response.SetResult(false);

                        return;
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Progress = 1;
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.finishing");
                });

                await Task.Delay(300);

                // Power is stopped only on success. The failure returns above leave it in
                // programming mode.
                drateViaProgrammer.Mode = eDrateViaProgrammerPowerMode.EmergencyStop;

                response.SetResult(true);
            });

            return response.Task;
        }

        /// <summary>
        /// Reads the serial number and assembly date once, only when the decoder has no serial yet.
        /// </summary>
        private Task<bool> CheckSoundSerial(ShowHudEventArgs hudEventArgs, eDrateViaProgrammerSusiPowerDevice? device)
        {
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            Task.Run(async () =>
            {
                await Task.Delay(300);

                DrateViaDecoder4_1Sound soundDecoder = (Project as ProjectFile).DecoderInternal as DrateViaDecoder4_1Sound;

                // Nothing is read when the serial is already known. In every path the task still
                // completes with true, even if the reads failed.
                if(soundDecoder.Decoder.Serial == null)
                {
                    if (device == null)
                    {
                        SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;

                        await Task.Delay(500);

                        int errorCounter = 0;

                        // The loop allows at most two attempts. The serial and date loops below
                        // allow only one, because continue ends them once the counter reaches 1.
                        while (errorCounter < 2)
                        {
                            errorCounter++;

                            try
                            {
                                await Task.Delay(100);
                                await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(1021, 10);
                            }
                            catch (Exception e)
                            {
                                continue;
                            }

                            break;
                        }

                        errorCounter = 0;

                        while (errorCounter < 1)
                        {
                            errorCounter++;

                            try
                            {
                                UInt32 serial = 0;

                                await Task.Delay(100);
                                // The serial is assembled big-endian from CVs 911 (highest byte)
                                // down to 908. For example, 0x12, 0x34, 0x56, 0x78 gives
                                // 0x12345678. Using += matches | because the bytes never overlap.
                                serial += (UInt32)(await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(911)).Value << 24;
                                serial += (UInt32)(await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(910)).Value << 16;
                                serial += (UInt32)(await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(909)).Value << 8;
                                serial += (await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(908)).Value;

                                soundDecoder.Decoder.SetSerial(serial);
                            }
                            catch (Exception e)
                            {
                                continue;
                            }

                            break;
                        }

                        errorCounter = 0;

                        while (errorCounter < 1)
                        {
                            errorCounter++;

                            try
                            {
                                UInt32 serial = 0;

                                // The four bytes are read as seconds since 2000-01-01 00:00. For
                                // example, 86400 gives 2000-01-02.
                                serial |= (UInt32)(await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(915)).Value << 24;
                                serial |= (UInt32)(await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(914)).Value << 16;
                                serial |= (UInt32)(await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(913)).Value << 8;
                                serial |= (await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(912)).Value;

                                soundDecoder.Decoder.SetAssembledDate(new DateTime(2000, 1, 1, 0, 0, 0).AddSeconds(serial));
                            }
                            catch (Exception e)
                            {
                                continue;
                            }

                            break;
                        }

                        SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.EmergencyStop;
                    }
                    else
                    {
                        SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;

                        await Task.Delay(500);

                        SmartProgrammer.CommandStation.SusiDevice = device.GetValueOrDefault();

                        await Task.Delay(500);

                        int errorCounter = 0;

                        while (errorCounter < 2)
                        {
                            errorCounter++;

                            try
                            {
                                await Task.Delay(100);
                                await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(0x7C, 10);
                            }
                            catch (Exception e)
                            {
                                continue;
                            }

                            break;
                        }

                        errorCounter = 0;

                        while (errorCounter < 1)
                        {
                            errorCounter++;

                            try
                            {
                                UInt32 serial = 0;

                                await Task.Delay(100);
                                // This is the same big-endian layout as the DCC path, but read
                                // from SUSI CVs 0x0E down to 0x0B.
                                serial += (UInt32)(await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(0x0E)).Value << 24;
                                serial += (UInt32)(await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(0x0D)).Value << 16;
                                serial += (UInt32)(await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(0x0C)).Value << 8;
                                serial += (await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(0x0B)).Value;

                                soundDecoder.Decoder.SetSerial(serial);
                            }
                            catch (Exception e)
                            {
                                continue;
                            }

                            break;
                        }

                        errorCounter = 0;

                        while (errorCounter < 1)
                        {
                            errorCounter++;

                            try
                            {
                                UInt32 serial = 0;

                                // The assembly date comes from SUSI CVs 0x12 down to 0x0F, counted
                                // as seconds since 2000-01-01.
                                serial |= (UInt32)(await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(0x12)).Value << 24;
                                serial |= (UInt32)(await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(0x11)).Value << 16;
                                serial |= (UInt32)(await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(0x10)).Value << 8;
                                serial |= (await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(0x0F)).Value;

                                soundDecoder.Decoder.SetAssembledDate(new DateTime(2000, 1, 1, 0, 0, 0).AddSeconds(serial));
                            }
                            catch (Exception e)
                            {
                                continue;
                            }

                            break;
                        }

                        SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.EmergencyStop;
                    }
                }

                response.SetResult(true);

            });

            return response.Task;
        }

        // Left out of the build: CopySoundDataXP5_1 drives a programmer script (ExecScript,
        // GetQScriptVariable, MeasurmentData, the script commands and variables) and a sound module
        // interface (BrilaTor.Models.Cars.Abstracts.iSound) that nothing in the tree declares.
#if PROGRAMMER_SCRIPT
        /// <summary>
        /// Copies sound data to the XP5_1 module. The DCC path drives an on-device script, and the
        /// SUSI path writes byte by byte, repeating until the module reports SETUP.
        /// </summary>
        public static Task<bool> CopySoundDataXP5_1(BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer drateViaProgrammer, byte[] data, ShowHudEventArgs hudEventArgs, eDrateViaProgrammerSusiPowerDevice? device, bool hasPowerPackConnected)
        {
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            Task.Run(async () =>
            {
                drateViaProgrammer.Mode = eDrateViaProgrammerPowerMode.EmergencyStop;

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.preparing");
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Progress = 0;
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.writing");
                });

                drateViaProgrammer.Mode = device == null ? eDrateViaProgrammerPowerMode.TrackDigitalProg : eDrateViaProgrammerPowerMode.TrackDigitalProg;

                await Task.Delay(500);

                drateViaProgrammer.SusiDevice = device.GetValueOrDefault();

                await Task.Delay(500);

                iCar? sound = new Car(drateViaProgrammer, "1", null);

                iSound soundModule = ((BrilaTor.Models.Cars.Abstracts.iSoundDecoder)sound.Decoder).Sound;

                if (device == null)
                {
                    // The byte count is taken once. It drives both the per-byte loop and its
                    // progress.
                    uint dataLen = (uint)data.LongLength;

                    if (hasPowerPackConnected)
                    {
                        await drateViaProgrammer.ExecScript(new Array[] {

                            new object[] { iCommandStation.eCommands.SUSI_CV_WRITE_BY_ARRAY, 0x00, 1, new byte[]{(byte)(device == eDrateViaProgrammerSusiPowerDevice.PROG_TRACK_1 ? 56 : 24)}},
                            new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_ON_MIN, (1 << 8) | 16 },
                            new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_ON_MAX, (1 << 8) | 16 },
                            new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_OFF_MIN, (1 << 8) | 16 },
                            new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_OFF_MAX, (1 << 8) | 16 },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.DCC_CV_READ, 1024 },
                            new UInt32[] { (UInt32)iCommandStation.eCommands.BREAK_UNTIL_TIMES, 1, (uint)eScriptVariables.SCRIPT_VARIABLE_3 },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.DCC_CV_WRITE, 1024, (uint)BrilaTor.Models.CommandStations.Abstracts.eAnomalies.DECODER_NOT_CAPABE },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.BREAK_UNTIL_TIMES, 10, (uint)eScriptVariables.SCRIPT_VARIABLE_4 },
                            new UInt32[] { (UInt32)iCommandStation.eCommands.ERROR, (uint)eCurrentGaugingDataError.DATA_TRANSFER_WRONG, (uint)eScriptVariables.SCRIPT_VARIABLE_4 },


                            new UInt32[] { (UInt32)iCommandStation.eCommands.POINTER_SET, (uint)eScriptPointer.OUTER_LOOP_0, 0u },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.POINTER_SET, (uint)eScriptPointer.OUTER_LOOP_1, 0u },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.DELAY, 700u },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.DCC_CV_READ, 1024 },
                            new UInt32[] { (UInt32)iCommandStation.eCommands.BREAK_UNTIL_TIMES, 1, (uint)eScriptVariables.SCRIPT_VARIABLE_5 },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.GOTO_SCRIPT_POINTER, (uint)eScriptPointer.OUTER_LOOP_0 , (uint)eScriptVariables.SCRIPT_VARIABLE_4 },

                            new object[] { iCommandStation.eCommands.SUSI_CV_WRITE_BY_ARRAY, 0x64, 1, new byte[]{ 255 } },
                            new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_ON_MIN, (1 << 8) | 16 },
                            new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_ON_MAX, (1 << 8) | 16 },
                            new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_OFF_MIN, (8 << 8) | 16 },
                            new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_OFF_MAX, (8 << 8) | 16 },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.GOTO_SCRIPT_POINTER, (uint)eScriptPointer.OUTER_LOOP_1, 128, 0, (uint)ePowerCellWireMapping.CLOCK_1_1, (uint)ePowerCellWireMapping.CLOCK_1_2, (uint)ePowerCellWireMapping.CLOCK_2_1, (uint)ePowerCellWireMapping.CLOCK_2_2 },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.POINTER_SET, (uint)eScriptPointer.INNER_LOOP_0, 0u },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.DELAY, 500u },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.DCC_CV_READ, 1024u },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.BREAK_UNTIL_TIMES, 0u, (uint)eScriptVariables.SCRIPT_VARIABLE_5 },
                            new UInt32[] { (UInt32)iCommandStation.eCommands.ERROR, (uint)eCurrentGaugingDataError.DATA_TRANSFER_WRONG, (uint)eScriptVariables.SCRIPT_VARIABLE_4 },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.INCREMENT, (uint)eScriptVariables.SCRIPT_VARIABLE_4 },
                            new UInt32[] { (UInt32)iCommandStation.eCommands.GOTO_SCRIPT_POINTER, (uint)eScriptPointer.INNER_LOOP_0 , (uint)eScriptVariables.SCRIPT_VARIABLE_3, (uint)eScriptVariables.SCRIPT_VARIABLE_4 },

                            new UInt32[] { (UInt32)iCommandStation.eCommands.DECREMENT, (uint)eScriptVariables.SCRIPT_VARIABLE_2 },
                            new UInt32[] { (UInt32)iCommandStation.eCommands.GOTO_SCRIPT_POINTER, (uint)eScriptPointer.OUTER_LOOP_1, (uint)eScriptVariables.SCRIPT_VARIABLE_2, 0 },
                        }, new Action<KeyValuePair<iCommandStation.eCommands, object?[]?>>(async delegate (KeyValuePair<iCommandStation.eCommands, object?[]?> commandInitiated)
                        {
                            // Only SUSI array writes of MM packet type with a byte payload trigger
                            // a follow-up. That follow-up re-sends the same payload to SUSI CV
                            // 0x00.
                            if (commandInitiated.Key is iCommandStation.eCommands.SUSI_CV_WRITE_BY_ARRAY && commandInitiated.Value[(int)iSusiWriteMode.DATA] is byte[] dataToWrite && dataToWrite != null && (byte)commandInitiated.Value[(int)iSusiWriteMode.PACKET] == (byte)iCommandStation.eSusiPacketType.MM)
                            {
                                await drateViaProgrammer.ExecScript(new Array[] {
                                    new object[] { iCommandStation.eCommands.SUSI_CV_WRITE_BY_ARRAY, 0x00, 1, dataToWrite }
                                });
                            }
                        }));

                        for (int i = 0; i < dataLen; i++)
                        {
                            if (await drateViaProgrammer.MeasurmentData.GetDetectCurrentGaugingResultsError((uint)i, (byte)(i == data.Length - 1 ? eCurrentGaugingDataError.DATA_TRANSFER_FINISHED : eCurrentGaugingDataError.DATA_TRANSFER_WRONG), new Action(async () =>
                            {
                                await drateViaProgrammer.ExecScript(new KeyValuePair<iCommandStation.eCommands, object?[]?>[] { new KeyValuePair<iCommandStation.eCommands, object?[]?>(iCommandStation.eCommands.SUSI_CV_WRITE_BY_ARRAY, new object[] { 0x00, 1, data[i] }) });
                            })))
                            {
                                response.SetResult(true);

                                return;
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // This shows (i - 1) / length. For example, with 100 bytes, i
                                    // = 50 shows 0.49.
                                    hudEventArgs.Progress = 1D / dataLen * (i - 1);
                                });
                            }
                        }

                        await Task.Delay(3000);

                        bool soundCopied = false;

                        do
                        {
                            await drateViaProgrammer.ExecScript(new Array[] {

                                new object[] { iCommandStation.eCommands.SUSI_CV_WRITE_BY_ARRAY, 0x64, 1, new byte[]{ 255 } },
                                new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_OFF_MIN, (1 << 8) | 16 },
                                new UInt16[] { (UInt16)iCommandStation.eCommands.BREAK_COLLECTION_POWER_OFF_MAX, (1 << 8) | 16 },

                                new UInt32[] { (UInt32)iCommandStation.eCommands.GOTO_SCRIPT_POINTER, (uint)eScriptPointer.OUTER_LOOP_0, 128, 0, (uint)ePowerCellWireMapping.CLOCK_1_1, (uint)ePowerCellWireMapping.CLOCK_1_2, (uint)ePowerCellWireMapping.CLOCK_2_1, (uint)ePowerCellWireMapping.CLOCK_2_2 },

                                new UInt32[] { (UInt32)iCommandStation.eCommands.POINTER_SET, (uint)eScriptPointer.INNER_LOOP_0, 0u },

                                new UInt32[] { (UInt32)iCommandStation.eCommands.DELAY, 500u },

                                new UInt32[] { (UInt32)iCommandStation.eCommands.DCC_CV_READ, 1024u },

                                new UInt32[] { (UInt32)iCommandStation.eCommands.BREAK_UNTIL_TIMES, 0u, (uint)eScriptVariables.SCRIPT_VARIABLE_5 },
                                new UInt32[] { (UInt32)iCommandStation.eCommands.ERROR, (uint)eCurrentGaugingDataError.DATA_TRANSFER_WRONG, (uint)eScriptVariables.SCRIPT_VARIABLE_5 },

                                new UInt32[] { (UInt32)iCommandStation.eCommands.GOTO_SCRIPT_POINTER, (uint)eScriptPointer.INNER_LOOP_0 , (uint)eScriptVariables.SCRIPT_VARIABLE_3, (uint)eScriptVariables.SCRIPT_VARIABLE_2, (uint)eScriptVariables.SCRIPT_VARIABLE_6 },

                            });

                            // The loop ends when script variable 2 reads 0, or else when script
                            // variable 6 reads 255, because soundCopied is assigned twice. The
                            // remaining-step count is 0, 1 or 2 against a denominator of
                            // data.Length - 2. For example, with 102 bytes the progress is 1.0,
                            // 0.99 or 0.98.
                            double progress = 1D / (data.Length - 2) * (data.Length - 2 - (((soundCopied = BrilaTor.Constants.UnsignedIntToFloat(await drateViaProgrammer.GetQScriptVariable((byte)eScriptVariables.SCRIPT_VARIABLE_2)) == 0) ? 0 : ((soundCopied = BrilaTor.Constants.UnsignedIntToFloat(await drateViaProgrammer.GetQScriptVariable((byte)eScriptVariables.SCRIPT_VARIABLE_6)) == 255) ? 1 : 2))));

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                hudEventArgs.Progress = progress;
                            });

                            await Task.Delay(1000);
                        }
                        while (!soundCopied);

                        
                    }
                    else
                    {
                        try
                        {
                            // SUSI CV 0x00 is written twice with pauses between, and both failures
                            // are ignored. The same pair of writes brackets every data pass below.
                            await drateViaProgrammer.SusiConfigurationVariableWrite(0x00, 256);
                        }
                        catch (Exception)
                        {
                        }

                        await Task.Delay(2000);

                        try
                        {
                            await drateViaProgrammer.SusiConfigurationVariableWrite(0x00, 256);
                        }
                        catch (Exception)
                        {
                        }

                        await Task.Delay(1000);

                        for (int i = 0; i < data.Length; i++)
                        {
                            bool insertDelay = true;

                            // Retries the byte with no limit until the write succeeds. insertDelay
                            // is true on every path, so each byte is followed by a 3 s pause.
                            do
                            {
                                try
                                {

                                    // Before the last byte goes out, state CV 0x400 is set to the
                                    // DATA_LAST marker. The byte itself is written afterwards.
                                    if (i == (data.Length - 1))
                                    {
                                        await drateViaProgrammer.SusiConfigurationVariableWrite(0x400, (byte)iSusiDefines.DRATEVIA_DECODER_4_1_SOUND_STATE_DATA_LAST);

                                    }

                                    await drateViaProgrammer.SusiConfigurationVariableWrite((ushort)i, data[i]);
                                }
                                catch (Exception e)
                                {
                                    insertDelay = true;
                                    continue;
                                }

                                break;
                            }
                            while (true);

                            if (insertDelay)
                            {
                                await Task.Delay(3000);
                            }
                            
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                hudEventArgs.Progress = 1D / data.Length * (i - 1);
                            });
                        }

                        await Task.Delay(3000);

                        try
                        {
                            await drateViaProgrammer.SusiConfigurationVariableWrite(0x00, 256);
                        }
                        catch (Exception)
                        {
                        }

                        await Task.Delay(2000);

                        try
                        {
                            await drateViaProgrammer.SusiConfigurationVariableWrite(0x00, 256);
                        }
                        catch (Exception)
                        {
                        }

                        await Task.Delay(1000);

                        bool soundCopied = false;

                        do
                        {
                            bool insertDelay = true;

                            do
                            {

                                soundCopied = false;

                                try
                                {
                                    // The copy counts as done only when the sound module reports
                                    // SETUP. Any other state sends the whole data block again.
                                    soundCopied = (await soundModule.GetState()) == ePowerCellState.SETUP;
                                }
                                catch (Exception e)
                                {
                                    insertDelay = true;
                                    continue;
                                }

                                break;
                            }
                            while (true);

                            if (insertDelay)
                            {
                                await Task.Delay(3000);
                            }

                            if (soundCopied == false)
                            {
                                // Repeats the write with no limit until it succeeds.
                                do
                                {
                                    insertDelay = true;

                                    try
                                    {
                                        await drateViaProgrammer.SusiConfigurationVariableWrite(0x00, 256);

                                    }
                                    catch (Exception e)
                                    {

                                        continue;
                                    }

                                    break;
                                }
                                while (true);

                                if (insertDelay)
                                {
                                    await Task.Delay(3000);
                                }

                                try
                                {
                                    await drateViaProgrammer.SusiConfigurationVariableWrite(0x00, 256);
                                }
                                catch (Exception)
                                {
                                }

                                await Task.Delay(1000);

                                for (int i = 0; i < data.Length; i++)
                                {
                                    insertDelay = true;

                                    do
                                    {
                                        try
                                        {

                                            if (i == (data.Length - 1))
                                            {
                                                await drateViaProgrammer.SusiConfigurationVariableWrite(0x400, (byte)iSusiDefines.DRATEVIA_DECODER_4_1_SOUND_STATE_DATA_LAST);

                                            }

                                            await drateViaProgrammer.SusiConfigurationVariableWrite((ushort)i, data[i]);
                                        }
                                        catch (Exception e)
                                        {
                                            insertDelay = true;
                                            continue;
                                        }

                                        break;
                                    }
                                    while (true);

                                    if (insertDelay)
                                    {
                                        await Task.Delay(3000);
                                    }

                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        hudEventArgs.Progress = 1D / data.Length * (i - 1);
                                    });
                                }

                                await Task.Delay(3000);

                                try
                                {
                                    await drateViaProgrammer.SusiConfigurationVariableWrite(0x00, 256);
                                }
                                catch (Exception)
                                {
                                }

                                await Task.Delay(1000);
                            }
                        }
                        while (!soundCopied);
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Progress = 1;
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    hudEventArgs.Message = Translation.GetTranslation("process.finishing");
                });

                // This path ends with power OFF, while the other copy paths end with STOP.
                drateViaProgrammer.Mode = eDrateViaProgrammerPowerMode.PowerOff;

                response.SetResult(true);
            });

            return response.Task;
        }
#endif
    }
}
