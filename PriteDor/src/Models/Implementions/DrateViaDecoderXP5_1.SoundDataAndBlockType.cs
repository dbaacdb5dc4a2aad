/*
 * Loads a decoder's sound data when it is missing and returns whether the data is usable.
 * initSoundData first shows an activity HUD whose text follows a progress object that is handed to
 * the product lookup. It then decides whether loading is needed, from the first sound slot's state
 * count and from whether the sample dictionary is empty. When loading is needed, the product
 * item's decrypted samples are merged into the decoder by id, and each product slot's settings,
 * variables, states and abort actions are copied into the decoder slot with the same number. If
 * nothing could be loaded, a one-time warning dialog is shown and the method blocks until the user
 * confirms it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Forms;
using EventArgs = BrilaTor.EventArgs;
using HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType;


namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1
        : BaseDecoder
        , IBaseControlTheory
        , IControlTheoryXP5_1
        , IRailcom              // Kommunikationsfunktionen
        , IMfx                  // Extended communication function: mfx
        , ISelectrix            // Extended communication function: Selectrix
        , IMM                   // Extended communication function: Märklin Motorola
        , IRadio                // Extended communication function: radio
        , ISusi                 // Extended communication function: Susi
        , IDccCommandStationImprovments
        , INotifyPropertyChanged
        , ISounds               // Sound functions
        , ISoundNoiseGate       // Para: Sound Noise gate
        , ISoundDucking         // Para: Sound Ducking
        , ISoundSpeedStep       // Para Sound Control connected to speed level
        , ISoundStageAlternativeProcessing // Alternative sounds
        , ILoadControl          // Load
        , ISoundVolumeControl   // Sound Settings
        , IEngineDirectCurrent
        , IEngineSpeedRate2
        , IEngineSpeedRate3
        , IShuntingTango        // ShuntingTango
        , IDC
        , IABC
        , IHLU
        , IConstantBrakingDistance
        , IEnergySavingLamp
        , IAutoOff
        , ICoupling             // Effect functions
        , INeonLight
        , IFade
        , IServo1
        , IServo2
        , IServo3
        , IServo4
        , IServo5
        , IServo6
        , IBlinkGenerator1
        , IBlinkGenerator2
        , IBlinkGenerator3
        , IBlinkGenerator4
        , IExtendedBlinkGenerators
        , IFunctionKeyEventTrigger1
        , IFirmware             // General functions
        , IReset
        , IWatchdog
        , IPowerManagement
        , IErrorLog
        , IEquipments
    {
        /// <summary>
        ///     Init SoundConfiguration and Soundaddress List
        /// </summary>
        private async Task<bool> initSoundData()
        {
            // Stays false unless loading is skipped or the product item supplies decrypted
            // samples; every failing branch below leaves it false.
            bool result = false;

            // The HUD arguments are kept in a local so the progress handler below can change their
            // Message after the HUD is already shown.
            var args = new EventArgs.ShowHudEventArgs
            {
                HudType = HudType.Activity,
                Message = Translation.GetTranslation("process.loading")
            };
            var progressState = new ProgressStateInfo() { Message = args.Message };
            // Every change to the progress message is copied into the shown HUD's arguments, so
            // text set through progressState during GetProduct reaches the HUD.
            progressState.PropertyChanged += (sender, e) => { args.Message = progressState.Message; };
            // BeginInvokeOnMainThread only queues the call, and the 250 ms pause after it gives
            // the main thread a chance to show the HUD before loading starts.
            Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnShowHud(this, args); });
            await Task.Delay(250);

            bool isInitRequired = false;

            // A null slot array never triggers loading by itself.
            if (Decoder.Soundslots != null)
            {
                // Only slot 0 is checked: an empty array does not trigger loading, and slot 0 with
                // zero states does. The cast assumes the slots are DrateViaDecoderXP5_1Soundslot
                // instances.
                if (Decoder.Soundslots.Length != 0 && ((DrateViaDecoderXP5_1Soundslot)Decoder.Soundslots[0]).States.Count == 0)
                {
                    isInitRequired = true;
                }
            }

            // A null sample dictionary does not trigger loading; an existing but empty one does.
            if (Decoder.Soundsamples != null && !Decoder.Soundsamples.Any())
                isInitRequired = true;

            if (isInitRequired)
            {
                // Without a product, or with no product item or no decrypted samples, result stays
                // false and the warning path below runs.
                if (SolderaProduct is { } solderaProduct)
                {
                    // progressState is passed in, so progress messages set during the lookup
                    // appear in the HUD through the handler above.
                    var productItem = solderaProduct.GetProduct(progressState, null);
                    if (productItem is { })
                    {
                        if (productItem.SoundsamplesDecrypted is { })
                        {
                            // Samples are keyed by id; an id already present is kept and not
                            // added again.
                            foreach (var s in productItem.SoundsamplesDecrypted)
                                if (!Decoder.Soundsamples.ContainsKey((uint) s.Id))
                                    Decoder.Soundsamples.Add((uint) s.Id, new BrilaTor.Models.Decoders.Soundsample((uint) s.Id, s.Name, s.DataBytes));

                            // Each product slot is matched to a decoder slot by comparing the
                            // decoder slot's Number with the product slot's Id. Product slots with
                            // no match are skipped.
                            for (var i = 0; i < productItem.Soundslots.Length; i++)
                            {
                                // find Slot Index
                                var index = (byte) 255;
                                for (var j = 0; j < Decoder.Soundslots.Count(); j++)
                                {
                                    if (Decoder.Soundslots[j].Number == productItem.Soundslots[i].Id)
                                    {
                                        index = (byte) j;
                                        break;
                                    }
                                }
                                if (index < 255)
                                {
                                    // The product name replaces the decoder slot's name only when
                                    // that name is empty or a single "-". A name that is already
                                    // set is kept.
                                    if (string.IsNullOrEmpty(Decoder.Soundslots[index].Name.Translation) || Decoder.Soundslots[index].Name.Translation.Equals("-"))
                                    {
                                        Decoder.Soundslots[index].Name = productItem.Soundslots[i].Name;
                                    }
                                    // The default volume is filled in only when it is still 0, and
                                    // a missing product value becomes 200. For example, 0 with no
                                    // product value gives 200, while a slot that already holds 150
                                    // keeps 150.
                                    if (((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeDefault == 0)
                                        ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeDefault = productItem.Soundslots[i].VolumeDefault ?? 200;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).IsGlobalAbort = productItem.Soundslots[i].IsGlobalAbort;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).IsUnlimited = productItem.Soundslots[i].IsUnlimited;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).IsDucking = productItem.Soundslots[i].IsDucking ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).IsDuckSource = productItem.Soundslots[i].IsDuckingSource ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).DuckSourceOffset = productItem.Soundslots[i].DuckingSourceOffset ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).UsePitch = productItem.Soundslots[i].UsePitch ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).PitchMinimum = productItem.Soundslots[i].PitchMinimum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).PitchMaximum = productItem.Soundslots[i].PitchMaximum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).PitchSpeedMinimum = productItem.Soundslots[i].PitchSpeedMinimum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).PitchSpeedMaximum = productItem.Soundslots[i].PitchSpeedMaximum ?? 255;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).SetVolumeSpeed = productItem.Soundslots[i].SetVolumeSpeed ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeSpeedMinimum = productItem.Soundslots[i].VolumeSpeedMinimum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeSpeedMaximum = productItem.Soundslots[i].VolumeSpeedMaximum ?? 255;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeSpeedTuneMinimum = productItem.Soundslots[i].VolumeSpeedTuneMinimum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeSpeedTuneMaximum = productItem.Soundslots[i].VolumeSpeedTuneMaximum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).SetVolumeAcceleration = productItem.Soundslots[i].SetVolumeAcceleration ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeAccelerationTuneMinimum =
                                        productItem.Soundslots[i].VolumeAccelerationTuneMinimum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeAccelerationTuneMaximum =
                                        productItem.Soundslots[i].VolumeAccelerationTuneMaximum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).SetVolumeLoad = productItem.Soundslots[i].SetVolumeLoad ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeLoadTuneMinimum = productItem.Soundslots[i].VolumeLoadTuneMinimum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).VolumeLoadTuneMaximum = productItem.Soundslots[i].VolumeLoadTuneMaximum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).IsDriveNoise = productItem.Soundslots[i].IsDriveNoise ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).PlayIfDriveNoise = productItem.Soundslots[i].PlayIfDriveNoise ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).Groups = productItem.Soundslots[i].Groups ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).IsRandomAtStand = productItem.Soundslots[i].IsRandomAtStand ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).IsRandomAtDrive = productItem.Soundslots[i].IsRandomAtDrive ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).IsRandomAtDriveNoise = productItem.Soundslots[i].IsRandomAtDriveNoise ?? false;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).RandomOnMinimum = productItem.Soundslots[i].RandomOnMinimum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).RandomOnMaximum = productItem.Soundslots[i].RandomOnMaximum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).RandomOffMinimum = productItem.Soundslots[i].RandomOffMinimum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).RandomOffMaximum = productItem.Soundslots[i].RandomOffMaximum ?? 0;
                                    ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).StartStateIndex = (ushort) (productItem.Soundslots[i].StartStateId ?? 1);

                                    // Variables and states are appended to the slot's existing
                                    // lists, not replaced. Filling the states of slot 0 is what
                                    // makes the check above stop requesting another load on the
                                    // next call.
                                    foreach (var v in productItem.Soundslots[i].Variables)
                                    {
                                        ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).Variables.Add(DrateViaDecoderXP5_1Soundslot.Variable.FromSolderaProductDatabaseVariable(v,
                                            (DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]));
                                    }
                                    foreach (var s in productItem.Soundslots[i].Stages)
                                    {
                                        ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).States.Add(DrateViaDecoderXP5_1Soundslot.State.FromSolderaProductDatabaseState(s,
                                            (DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index], null));
                                    }
                                    // Unlike Variables and Stages, which are iterated without a
                                    // check, abort actions are read only when the product slot has
                                    // a list.
                                    if (productItem.Soundslots[i].AbortActions is { })
                                    {
                                        foreach (var aa in productItem.Soundslots[i].AbortActions)
                                        {
                                            ((DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]).AbortActions.Add(DrateViaDecoderXP5_1Soundslot.Action.FromSolderaProductDatabaseAction(aa,
                                                (DrateViaDecoderXP5_1Soundslot) Decoder.Soundslots[index]));
                                        }
                                    }
                                }
                            }

                            // Success only requires the decrypted samples to be present; it holds
                            // even if no product slot matched any decoder slot.
                            result = true;
                        }
                    }
                }

                // The warning is shown at most once while HasShownSounddataCouldNotLoadedWarning
                // stays true. Once it is set, a failure returns false silently, and, as on
                // success, this method leaves its HUD in place.
                if (!result && !HasShownSounddataCouldNotLoadedWarning)
                {
                    // The token source is the only link between the dialog callback and the
                    // blocking wait below.
                    var cts = new CancellationTokenSource();
                    // The activity HUD is removed before the dialog is queued, so the alert is not
                    // shown together with the loading HUD.
                    Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()); });
                    await Task.Delay(250);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The warning is shown on the main thread and its OK button continues; the
                        // empty catch keeps a failing cancel from escaping into the UI.
                        await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.sounddataCouldNotLoadedTitle"), Translation.GetTranslation("dialog.sounddataCouldNotLoadedMessage"), Translation.GetTranslation("dialog.ok"));
                        {
                            try
                            {
                                // The flag is set before the cancel, so it is already true when
                                // the blocked thread wakes up.
                                HasShownSounddataCouldNotLoadedWarning = true;
                                // Cancelling signals the token's wait handle, which releases the
                                // WaitAll below.
                                cts.Cancel();
                            }
                            catch
                            {
                            }
                        }
                    });
                    // This short pause lets the queued dialog start before the calling thread
                    // blocks.
                    await Task.Delay(100);
                    // Blocks the calling thread until the warning's OK button cancels the
                    // token; nothing else in this method sets it, so this wait has no timeout and
                    // lasts until the user confirms.
                    WaitHandle.WaitAll(new[] { cts.Token.WaitHandle });
                    // The HUD removal is queued again after the user confirms, following the one
                    // made before the dialog.
                    Device.BeginInvokeOnMainThread(() => { BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()); });
                    await Task.Delay(250);
                }
            }
            else
            {
                // Data that is already present, or a null slot array with a non-empty or null
                // sample dictionary, counts as success without any lookup.
                result = true;
            }

            return result;
        }

        // Byte-sized codes of a complex function mapping block. None (0x00) marks a block without
        // valid data.
        public enum eFunctionMappingComplexBlockType : byte
        {
            /// <summary>
            ///     Block does not contain any valid data
            /// </summary>
            None = 0x00,

            /// <summary>
            /// Each short/long pair differs by 0x10 (0x10/0x20, 0x40/0x50, 0xa0/0xb0), and every
            /// code has a zero low nibble.
            /// </summary>
            AuxShort = 0x10,

            AuxLong = 0x20,

            SoundShort = 0x40,

            SoundLong = 0x50,

            /// <summary>
            /// AuxSound (0x80) has no short or long variant.
            /// </summary>
            AuxSound = 0x80,

            /// <summary>
            /// The extended auxiliary codes follow the same short/long spacing as AuxShort and
            /// AuxLong, at 0xa0 and 0xb0.
            /// </summary>
            ExtendedAuxShort = 0xa0,
            ExtendedAuxLong = 0xb0,

            /// <summary>
            ///     Type of a new mapping before a block type is chosen: an empty block, as None
            /// </summary>
            Direction = None
        }
    }
}
