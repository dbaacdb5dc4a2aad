/*
 * Models one function-mapping block of this decoder: which function keys switch it on or off, and
 * which physical, logical or sound outputs it can be given. The choices offered depend on the
 * decoder model's connector flags, on outputs the block already uses, on free loco processor
 * connectors and on firmware. Property changes reach the UI through PropertyChanged. Values set
 * through SetProperty post their notification to the main thread, while the Driving and Direction
 * events fire at once on the caller's thread. ToggleFunctionKey edits the Ons and Offs collections
 * with their change handlers detached, then reattaches them and runs Validate once.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Enums = BrilaTor.Enums;

using static PriteDor.Models.Implementions.SolderaLocoProcessor;
namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, INotifyPropertyChanged, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance,
                                        IEngineSpeedRate2, IEngineSpeedRate3,
                                        ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1,
                                        IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl,
                                        ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        public partial class SmartDecoderXP5_1FunctionMappingComplexBlock : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            public bool IsShiftMode { get => false; set => OnPropertyChanged(); }
            public ConfigurationVariable[] IsShiftModeCv { get; }

            /// <summary>
            /// True only while no loco mapping line is attached to this block.
            /// </summary>
            public bool HasDriving => LocoMappingLines.Count == 0;
            public event EventHandler<EventArgs> DrivingChanged;
            /// <summary>
            /// Passes "Driving" explicitly, because the CallerMemberName default would otherwise
            /// report "OnDrivingChanged" to PropertyChanged listeners.
            /// </summary>
            protected void OnDrivingChanged(EventArgs e)
            {
                DrivingChanged?.Invoke(this, e);
                OnPropertyChanged("Driving");
            }
            /// <summary>
            /// Unlike SetProperty, this setter raises both events on every assignment, even when
            /// the value is the same. A null value also lets PossibleOutsPhysical offer free loco
            /// processor connectors.
            /// </summary>
            public bool? Driving { get => driving; set { driving = value; OnDrivingChanged(new EventArgs()); } }
            public ConfigurationVariable[] DrivingCv { get; }

            /// <summary>
            /// False as soon as LocoA7 is one of the physical outputs or any train bus mapping line
            /// exists.
            /// </summary>
            public bool HasDirection => !OutsPhysical.Contains(eConnectorPhysical.LocoA7) && TrainBusMappingLines.Count == 0;
            public event EventHandler<EventArgs> DirectionChanged;
            protected void OnDirectionChanged(EventArgs e)
            {
                DirectionChanged?.Invoke(this, e);
                OnPropertyChanged("Direction");
            }
            public eDirections? Direction { get => direction; set { direction = value; OnDirectionChanged(new EventArgs()); } }
            /// <summary>
            /// SetProperty compares arrays by reference, so assigning a new array with identical
            /// contents still raises a notification.
            /// </summary>
            public ConfigurationVariable[] DirectionCv { get => directionCv; private set => SetProperty(ref directionCv, value); }

            /// <summary>
            /// Builds a fresh list on every read. A block with no on-keys gets an empty array, so
            /// outputs can only be chosen after a key is assigned.
            /// </summary>
            public eConnectorName[] PossibleOutsPhysical {
                get
                {
                    if (Ons.Count == 0) return new eConnectorName[0];
                    List<eConnectorName> possibleConnectors = new List<eConnectorName>();
                    // Records whether an extended IO or AUX output is already used. In that case
                    // the standard AUX outputs and loco mapping outputs below are not offered.
                    bool foundConnectors = false;
                    foreach (eConnectorPhysical possiblePhysical in new eConnectorPhysical[] { eConnectorPhysical.ExtendedIO1, eConnectorPhysical.ExtendedIO2, eConnectorPhysical.ExtendedIO3,
                                                                                               eConnectorPhysical.ExtendedAUX1, eConnectorPhysical.ExtendedAUX2, eConnectorPhysical.ExtendedAUX3, eConnectorPhysical.ExtendedAUX4, eConnectorPhysical.ExtendedAUX5})
                        if (OutsPhysical.Contains(possiblePhysical)) { foundConnectors = true; break; }
                    if (!foundConnectors)
                    {
                        // AUX0 front and rear are offered on every model. AUX1 to AUX9 are added
                        // only when the model reports that connector.
                        possibleConnectors.Add(eConnectorPhysical.AUX0_FRONT);
                        possibleConnectors.Add(eConnectorPhysical.AUX0_REAR);
                        if (Decoder.Decoder.Model.HasFeatureConnectorA1) possibleConnectors.Add(eConnectorPhysical.AUX1);
                        if (Decoder.Decoder.Model.HasFeatureConnectorA2) possibleConnectors.Add(eConnectorPhysical.AUX2);
                        if (Decoder.Decoder.Model.HasFeatureConnectorA3) possibleConnectors.Add(eConnectorPhysical.AUX3);
                        if (Decoder.Decoder.Model.HasFeatureConnectorA4) possibleConnectors.Add(eConnectorPhysical.AUX4);
                        if (Decoder.Decoder.Model.HasFeatureConnectorA5) possibleConnectors.Add(eConnectorPhysical.AUX5);
                        if (Decoder.Decoder.Model.HasFeatureConnectorA6) possibleConnectors.Add(eConnectorPhysical.AUX6);
                        if (Decoder.Decoder.Model.HasFeatureConnectorA7) possibleConnectors.Add(eConnectorPhysical.AUX7);
                        if (Decoder.Decoder.Model.HasFeatureConnectorA8) possibleConnectors.Add(eConnectorPhysical.AUX8);
                        if (Decoder.Decoder.Model.HasFeatureConnectorA9) possibleConnectors.Add(eConnectorPhysical.AUX9);
                        // Adds the first physical output of each loco mapping line, so every line
                        // must hold at least one physical output.
                        for (int i = 0; i < LocoMappingLines.Count; i++)
                            possibleConnectors.Add(LocoMappingLines[i].OutsPhysical[0]);
                    }
                    // Loco processor connectors are offered only while Driving is null. Mappings
                    // that are not SolderaLocoProcessorFunctionMapping (the as-cast gives null) or
                    // that are already used are skipped.
                    if (Decoder.LocoProcessor.HasLocoProcessor && !Driving.HasValue)
                    {
                        IConnector[] connectors = Decoder.LocoProcessor.GetConnectors();
                        for (int i = 0; i < connectors.Length; i++)
                        {
                            SolderaLocoProcessorFunctionMapping mappingLine = Decoder.LocoProcessor.GetFunctionMappingForConnector(connectors[i].Name) as SolderaLocoProcessorFunctionMapping;
                            if (mappingLine is null || mappingLine.IsUsed) continue;
                            possibleConnectors.Add(mappingLine.OutsPhysical[0]);
                        }
                    }
                    // The eight extended outputs are offered only on the G decoder, when the block
                    // has no physical output or already uses an extended one, and has no sound
                    // output. Example: with OutsPhysical {ExtendedIO2} and no sounds,
                    // foundConnectors is true, the AUX list is skipped and all eight extended
                    // outputs are returned.
                    if (Decoder is DrateViaDecoderXP5_1G && (OutsPhysical.Count == 0 || foundConnectors) && OutsSound.Count == 0)
                    {
                        possibleConnectors.Add(eConnectorPhysical.ExtendedIO1);
                        possibleConnectors.Add(eConnectorPhysical.ExtendedIO2);
                        possibleConnectors.Add(eConnectorPhysical.ExtendedIO3);
                        possibleConnectors.Add(eConnectorPhysical.ExtendedAUX1);
                        possibleConnectors.Add(eConnectorPhysical.ExtendedAUX2);
                        possibleConnectors.Add(eConnectorPhysical.ExtendedAUX3);
                        possibleConnectors.Add(eConnectorPhysical.ExtendedAUX4);
                        possibleConnectors.Add(eConnectorPhysical.ExtendedAUX5);
                    }

                    return possibleConnectors.ToArray();
                }
            }
            /// <summary>
            /// Also empty when there are no on-keys. Six logical outputs are always offered; mute
            /// and volume control are added only on decoders with sound.
            /// </summary>
            public eConnectorName[] PossibleOutsLogical
            {
                get
                {
                    if (Ons.Count == 0) return new eConnectorName[0];
                    List<eConnectorName> possibleConnectors = new List<eConnectorName>();
                    possibleConnectors.AddRange(new eConnectorName[] { eConnectorLogical.ABV1, eConnectorLogical.ABV2, eConnectorLogical.ABV3, eConnectorLogical.Staging, eConnectorLogical.AUX0_FRONT_P2, eConnectorLogical.AUX0_REAR_P2 });
                    if (Decoder.HasSound)
                    {
                        possibleConnectors.Add(eConnectorLogical.Mute);
                        possibleConnectors.Add(eConnectorLogical.VolumeControl);
                    }
                    // Version comparison is strict: firmware 1.7.8 does not get these two outputs,
                    // while 1.7.9 or 1.8.0 does. A virtual command station gets them regardless of
                    // firmware.
                    if (Decoder.Decoder.Car.CommandStation is VirtualCommandStation || Decoder.FirmwareVersionXP5_1 > new Version(1, 7, 8))
                    {
                        possibleConnectors.Add(eConnectorLogical.SkipSlowAcc);
                        possibleConnectors.Add(eConnectorLogical.AVMAX);
                    }
                    // The _P2 AUX variants follow the same model connector flags as the physical
                    // AUX list.
                    if (Decoder.Decoder.Model.HasFeatureConnectorA1) possibleConnectors.Add(eConnectorLogical.AUX1_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA2) possibleConnectors.Add(eConnectorLogical.AUX2_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA3) possibleConnectors.Add(eConnectorLogical.AUX3_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA4) possibleConnectors.Add(eConnectorLogical.AUX4_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA5) possibleConnectors.Add(eConnectorLogical.AUX5_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA6) possibleConnectors.Add(eConnectorLogical.AUX6_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA7) possibleConnectors.Add(eConnectorLogical.AUX7_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA8) possibleConnectors.Add(eConnectorLogical.AUX8_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA9) possibleConnectors.Add(eConnectorLogical.AUX9_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA9) possibleConnectors.Add(eConnectorLogical.AUX10_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA9) possibleConnectors.Add(eConnectorLogical.AUX11_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA9) possibleConnectors.Add(eConnectorLogical.AUX12_P2);
                    return possibleConnectors.ToArray();
                }
            }
            public ISoundslot[] PossibleOutsSound
            {
                get
                {
                    // With on-keys present, returns the decoder's sound slot array as it is,
                    // without filtering out slots used elsewhere.
                    if (Ons.Count == 0) return new ISoundslot[0];
                    return Decoder.GetSoundslots();
                }
            }
            public ConfigurationVariable[] OutsCv { get => outsCv; private set => SetProperty(ref outsCv, value); }

            public bool HasFunctionMappingInfo { get; }

            /// <summary>
            /// Returns false and raises nothing when the default equality comparer finds the values
            /// equal. Otherwise it stores the value and runs onChanged synchronously. The
            /// PropertyChanged event is then queued on the main thread, so listeners run later and
            /// may already see newer values.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value)) return false;
                backingStore = value;
                onChanged?.Invoke();
                Device.BeginInvokeOnMainThread(() => OnPropertyChanged(propertyName));
                return true;
            }
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises the event synchronously on the calling thread. The name defaults to the
            /// calling member through CallerMemberName.
            /// </summary>
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Sorts by the number of the last key in Ons, not the highest one; a block without
            /// on-keys counts as -1 and sorts first. Example: this Ons [F3, F1] gives 1 and other
            /// Ons [F2] gives 2, so the result is negative. other must not be null.
            /// </summary>
            public int CompareTo(IFunctionMapping other)
            {
                int thisSorter = Ons.Count != 0 ? Ons[Ons.Count - 1].Number : -1;
                int otherSorter = other.Ons.Count != 0 ? other.Ons[other.Ons.Count - 1].Number : -1;
                return thisSorter.CompareTo(otherSorter);
            }

            /// <summary>
            /// Swaps functionKey1 and functionKey2 in whichever of Ons and Offs holds them. Both
            /// collection handlers are detached first, so the removals and additions below do not
            /// trigger FunctionParameter_CollectionChanged one step at a time.
            /// </summary>
            public void ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2)
            {
                Ons.CollectionChanged -= new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged);
                Offs.CollectionChanged -= new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged);
                bool isOn1 = false;
                bool isOn2 = false;
                bool isOff1 = false;
                bool isOff2 = false;
                // Keys are matched by Number. Because of the else-if, a key equal in number to
                // both arguments only sets the flag for key1.
                for (int i = 0; i < Ons.Count; i++)
                {
                    if (Ons[i].Number == functionKey1.Number) isOn1 = true;
                    else if (Ons[i].Number == functionKey2.Number) isOn2 = true;
                }
                for (int i = 0; i < Offs.Count; i++)
                {
                    if (Offs[i].Number == functionKey1.Number) isOff1 = true;
                    else if (Offs[i].Number == functionKey2.Number) isOff2 = true;
                }
                // Every early return resubscribes both handlers before leaving, because they were
                // detached on entry.
                if (!(isOn1 || isOff1 || isOn2 || isOff2)) { Ons.CollectionChanged += new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged); Offs.CollectionChanged += new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged); return; }  // Not found
                if ((isOn1 & isOn2)) { Ons.CollectionChanged += new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged); Offs.CollectionChanged += new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged); return; } // Should not be possible
                if ((isOff1 & isOff2)) { Ons.CollectionChanged += new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged); Offs.CollectionChanged += new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged); return; } // Should not be possible
                // Key1 is on and key2 is off, so their roles swap. Example: Ons [F1] and Offs [F2]
                // become Ons [F2] and Offs [F1].
                if ((isOn1 & isOff2))
                {
                    for (int i = 0; i < Ons.Count; i++) if (Ons[i].Number == functionKey1.Number) { Ons.RemoveAt(i); break; }
                    for (int i = 0; i < Offs.Count; i++) if (Offs[i].Number == functionKey2.Number) { Offs.RemoveAt(i); break; }
                    Ons.Add(functionKey2);
                    Offs.Add(functionKey1);
                }
                else if ((isOff1 & isOn2))
                {
                    for (int i = 0; i < Ons.Count; i++) if (Ons[i].Number == functionKey2.Number) { Ons.RemoveAt(i); break; }
                    for (int i = 0; i < Offs.Count; i++) if (Offs[i].Number == functionKey1.Number) { Offs.RemoveAt(i); break; }
                    Offs.Add(functionKey2);
                    Ons.Add(functionKey1);
                }
                else if (isOn1)
                {
                    for (int i = 0; i < Ons.Count; i++) if (Ons[i].Number == functionKey1.Number) { Ons.RemoveAt(i); break; }
                    Ons.Add(functionKey2);
                }
                else if (isOff1)
                {
                    for (int i = 0; i < Offs.Count; i++) if (Offs[i].Number == functionKey1.Number) { Offs.RemoveAt(i); break; }
                    Offs.Add(functionKey2);
                }
                else if (isOn2)
                {
                    for (int i = 0; i < Ons.Count; i++) if (Ons[i].Number == functionKey2.Number) { Ons.RemoveAt(i); break; }
                    Ons.Add(functionKey1);
                }
                else if (isOff2)
                {
                    for (int i = 0; i < Offs.Count; i++) if (Offs[i].Number == functionKey2.Number) { Offs.RemoveAt(i); break; }
                    Offs.Add(functionKey1);
                }
                // Handlers are reattached only after all edits are done, and Validate then runs
                // once for the net change.
                Ons.CollectionChanged += new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged);
                Offs.CollectionChanged += new NotifyCollectionChangedEventHandler(FunctionParameter_CollectionChanged);
                Validate();
            }
            /// <summary>
            /// Validate runs on every assignment, even when SetProperty finds the value unchanged
            /// and raises no notification.
            /// </summary>
            public virtual byte OutSoundFlag { get => outSoundFlag; set { SetProperty(ref outSoundFlag, value); Validate(); } }
        }
    }
}
