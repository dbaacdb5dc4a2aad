/*
 * Resets a decoder's configuration storage to defaults by reading a block from the decoder through
 * a DrateViaProgrammer command station, altering three bytes and writing it back as the default
 * block. It also turns a collection of sound slots into a plain byte array of their ids. The reset
 * reports progress to a HUD that is shown before the read and removed afterwards on the main
 * thread. Its boolean result is true only when the block was read and the default write returned
 * true, and only then is the local storage copied to defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BrilaTor.EventArgs;
using BrilaTor.Models;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Translation;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder
                                        , Interfaces.Project.Protocol.IDirectCurrent
                                        , Interfaces.Project.Protocol.IRailcom
                                        , Interfaces.Project.Protocol.IMfx
                                        , Interfaces.Project.Protocol.ISelectrix
                                        , Interfaces.Project.Protocol.IMM
                                        , Interfaces.Project.IFunctionKeys
                                        , Interfaces.Project.IFunctionKeyManipulation
                                        , Interfaces.Project.IIntellimatic
                                        , Interfaces.Project.BrakeControl.IABC
                                        , Interfaces.Project.BrakeControl.IDC
                                        , Interfaces.Project.BrakeControl.IConstantBrakingDistance
                                        , Interfaces.Project.BrakeControl.IShuntingTango
                                        , Interfaces.Project.IConnectors
                                        , Interfaces.Project.Effects.IAdvancedConnectorSettings
                                        , Interfaces.Project.Effects.IBlinkGenerator1
                                        , Interfaces.Project.Effects.IFade
                                        , Interfaces.Project.Effects.IEnergySavingLamp
                                        , Interfaces.Project.Effects.INeonLight
                                        , Interfaces.Project.Effects.IFireboxesFlicker
                                        , Interfaces.Project.IExtendedBlinkGenerators
                                        , Interfaces.Project.Effects.ICoupling
                                        , Interfaces.Project.Effects.ISmokeUnit
                                        , Interfaces.Project.Effects.IServo1
                                        , Interfaces.Project.Effects.IServo2
                                        , Interfaces.Project.MotorControlTheory.IBaseControlTheory
                                        , Interfaces.Project.MotorControlTheory.IDynamicPeriode
                                        , Interfaces.Project.MotorControlTheory.IAnalog
                                        , Interfaces.Project.MotorControlTheory.ISX
                                        , Interfaces.Project.MotorControlTheory.IPID
                                        , Interfaces.Project.IEngineDirectCurrent
                                        , Interfaces.Project.ILissy
                                        , Interfaces.Project.IFunctionMappings
                                        , Interfaces.Project.IErrorLog
                                        , Interfaces.CommandStation.IDecoderDetail
                                        , Interfaces.Project.IPowerManagement
                                        , Interfaces.Project.ISimulation
                                        , Interfaces.Project.IReset
                                        , Interfaces.Project.IEngineSpeedRate2
                                        , Interfaces.Project.IEngineSpeedRate3
    {
        #region reset configuration variable storage to default

        // The result comes through a TaskCompletionSource that the nested ResetTask completes.
        // Every path through ResetTask calls SetResult exactly once, either in the
        // unsupported-model branch or at its end.
        protected async override Task<bool> ResetConfigurationVariableStorageToDefault()
        {
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            async Task ResetTask()
            {
                // Shared by the write loop and the error handler, so either of them can turn the
                // outcome into false.
                bool writeOk = false;

                // Any other command station type casts to null, so the whole reset is skipped and
                // false is returned without showing a HUD.
                BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer commandStation = Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

                // Raised by the progress object during a transfer. It puts the station back into
                // configuration mode and marks the reset as failed.
                void ProgressState_Error(object sender, EventArgs e)
                {
                    commandStation.Mode = eDrateViaProgrammerPowerMode.CONFIGURATION_PERIODE;
                    writeOk = false;
                }

                if (commandStation != null)
                {
                    ProgressStateInfo progressState = new ProgressStateInfo() { Message = Translation.GetTranslation($"progress.initialize") };
                    // The HUD cannot be cancelled, so the reset always runs until the read and
                    // write loops finish.
                    ShowHudEventArgs hudEventArgs = new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Progress, Message = progressState.Message, CanCancel = false };

                    // Progress changes may come from a worker thread. The copy into the HUD
                    // arguments is therefore posted to the main thread, where the UI reads them.
                    async void Progress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            hudEventArgs.Message = progressState.Message;
                            hudEventArgs.Progress = progressState.Progress;
                        });
                        await Task.Delay(100);
                    }

                    progressState.PropertyChanged += Progress_PropertyChanged;
                    progressState.Error += ProgressState_Error;
                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnShowHud(this, hudEventArgs));

                    // Gives the HUD time to appear on the main thread before the first transfer
                    // starts.
                    await Task.Delay(250);

                    eDrateViaProgrammerUpdateRailCvBlockType blockType = default;
                    // The model class selects the block layout that is read and written. For
                    // example, "IntelliDrive2FD" uses START84_LOW_VOLTAGE, the same as the small
                    // low-voltage model.
                    switch (Decoder.Model.Class)
                    {
                        case "IntelliDrive2":
                        case "IntelliDrive2large":
                            blockType = eDrateViaProgrammerUpdateRailCvBlockType.START96;
                            break;
                        case "IntelliDrive2LowVoltage":
                        case "IntelliDrive2largeLowVoltage":
                            blockType = eDrateViaProgrammerUpdateRailCvBlockType.START96_LOW_VOLTAGE;
                            break;
                        case "IntelliDrive2small":
                            blockType = eDrateViaProgrammerUpdateRailCvBlockType.START84;
                            break;
                        case "IntelliDrive2smallLowVoltage":
                        case "IntelliDrive2FD":
                            blockType = eDrateViaProgrammerUpdateRailCvBlockType.START84_LOW_VOLTAGE;
                            break;
                        // Any model not listed removes the HUD and completes with false. The
                        // return leaves ResetTask early, so the SetResult at its end is not
                        // reached a second time.
                        default:
                            Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()));
                            response.SetResult(writeOk);
                            return;
                    }

                    // Stays null if all five read attempts throw.
                    byte[] block = null;
                    // Makes up to five read attempts and swallows their exceptions. The break ends
                    // the loop after the first call that does not throw, even if that call
                    // returned null.
                    for (int i = 0; i < 5; i++)
                    {
                        try
                        {
                            block = await commandStation.UpdateRailCvBlockRead(blockType, progressState); break;
                        }
                        catch (Exception e)
                        {
                        }
                    }

                    if (block != null)
                    {
                        // These byte edits apply to whichever block layout was read, before the
                        // block is written back as the default.
                        block[0] = 0x03;
                        // The mask clears only bit 5 and keeps every other bit. For example, 0x3F
                        // becomes 0x3F & ~0x20 = 0x1F.
                        block[28] = (byte)(block[28] & ~(0x1 << 5)); // Bit 5 löschen ist low Volt!
                        block[29] = 0x00;

                        // Uses the same scheme of up to five attempts as the read: thrown
                        // exceptions are ignored and the first call that returns ends the loop.
                        // The returned boolean becomes the outcome even when it is false.
                        for (int i = 0; i < 5; i++)
                        {
                            try
                            {
                                writeOk = await commandStation.UpdateRailCvDefaultBlockWrite(blockType, block, progressState, true); break;
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }

                    if (writeOk)
                    {
                        // Runs only after a confirmed write, so the local default values match the
                        // decoder only when the decoder accepted the block.
                        Decoder.CopyConfigurationVariableStorageValueToDefault();
                    }

                    // The HUD is removed on success and on failure alike, once both loops have
                    // finished.
                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new EventArgs()));

                }
                response.SetResult(writeOk);
            }

            // Not awaited here. The caller waits on response.Task, which completes when ResetTask
            // calls SetResult.
            ResetTask();
            return await response.Task;
        }

        #endregion reset configuration variable storage to default

        public partial class ZendalixIntelliDriveFunctionComplexMapping : Interfaces.Project.IFunctionMapping
        {
            /// <summary>
            /// Keeps the sound slots mapped to a function output. Being an ObservableCollection, it
            /// raises change notifications when slots are added or removed.
            /// </summary>
            public class ZendalixIntelliDriveFunctionComplexMappingOutsSound : ObservableCollection<Interfaces.Project.Sound.ISoundslot>, Interfaces.Project.IFunctionMappingOutsSound
            {
                /// <summary>
                /// Returns the slot ids in collection order. Duplicate ids are kept and an empty
                /// collection yields an empty array.
                /// </summary>
                public byte[] GetList()
                {
                    List<byte> list = new List<byte>();
                    foreach (Interfaces.Project.Sound.ISoundslot outSoundslot in this)
                    {
                        list.Add(outSoundslot.Id);
                    }
                    return list.ToArray();
                }
            }
        }
    }
}
