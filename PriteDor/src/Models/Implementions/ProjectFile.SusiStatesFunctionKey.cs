/*
 * Exposes the SUSI protocol settings and the loco processor's inverted function keys on the
 * project, and wraps one function entry of the file as a function key. Each SUSI value is read
 * from the file's behavior section and written there first, then copied to the decoder when it
 * implements ISusi. Availability flags, option lists and CV references come only from that
 * decoder, with fixed fallbacks otherwise. Inverted keys live in one of two stores: as strings in
 * the file while no decoder is held or IsInitDecoder is true, otherwise in the LocoProcessor list
 * of a BaseDecoder. The getter, Add and Remove test the same conditions, so they always work on
 * the same store.
 */
using static BrilaTor.Files.LocomotiveProgrammingFile;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using BrilaTor.Files;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments,
        IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys,
        IFunctionKeyManipulation, IFunctionMappings, IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic,
        IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling,
        IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6,
        ISmokeUnit, IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader,
        ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate,
        ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {

        /// <summary>
        /// Gives null rather than an empty array when the decoder lacks SUSI, so callers must check
        /// for null before using the CV list.
        /// </summary>
        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup4Cv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendFunctionGroup4Cv : null;

        /// <summary>
        /// Each SUSI setting follows the same four-part pattern: a Has flag from the decoder (false
        /// without ISusi), a value read from and written to the file, and a CV list from the
        /// decoder (null without ISusi).
        /// </summary>
        public bool HasSusiProtocolSendFunctionGroup5 => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendFunctionGroup5 : false;
        /// <summary>
        /// The file is written even when there is no ISusi decoder, so the project keeps the last
        /// value set and the getter reads it back. An entry that was never set reads as false
        /// through GetValueOrDefault.
        /// </summary>
        public bool IsSusiProtocolSendFunctionGroup5 { get => File.Behavior.SusiProtocolSendFunctionGroup5.GetValueOrDefault(); set { File.Behavior.SusiProtocolSendFunctionGroup5 = value; if (DecoderInternal is ISusi decoder) { decoder.IsSusiProtocolSendFunctionGroup5 = value; } } }
        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup5Cv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendFunctionGroup5Cv : null;

        public bool HasSusiProtocolSendFunctionGroup6 => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendFunctionGroup6 : false;
        public bool IsSusiProtocolSendFunctionGroup6 { get => File.Behavior.SusiProtocolSendFunctionGroup6.GetValueOrDefault(); set { File.Behavior.SusiProtocolSendFunctionGroup6 = value; if (DecoderInternal is ISusi decoder) { decoder.IsSusiProtocolSendFunctionGroup6 = value; } } }
        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup6Cv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendFunctionGroup6Cv : null;

        public bool HasSusiProtocolSendFunctionGroup7 => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendFunctionGroup7 : false;
        public bool IsSusiProtocolSendFunctionGroup7 { get => File.Behavior.SusiProtocolSendFunctionGroup7.GetValueOrDefault(); set { File.Behavior.SusiProtocolSendFunctionGroup7 = value; if (DecoderInternal is ISusi decoder) { decoder.IsSusiProtocolSendFunctionGroup7 = value; } } }
        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup7Cv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendFunctionGroup7Cv : null;

        public bool HasSusiProtocolSendFunctionGroup8 => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendFunctionGroup8 : false;
        public bool IsSusiProtocolSendFunctionGroup8 { get => File.Behavior.SusiProtocolSendFunctionGroup8.GetValueOrDefault(); set { File.Behavior.SusiProtocolSendFunctionGroup8 = value; if (DecoderInternal is ISusi decoder) { decoder.IsSusiProtocolSendFunctionGroup8 = value; } } }
        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup8Cv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendFunctionGroup8Cv : null;

        public bool HasSusiProtocolSendFunctionGroup9 => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendFunctionGroup9 : false;
        public bool IsSusiProtocolSendFunctionGroup9 { get => File.Behavior.SusiProtocolSendFunctionGroup9.GetValueOrDefault(); set { File.Behavior.SusiProtocolSendFunctionGroup9 = value; if (DecoderInternal is ISusi decoder) { decoder.IsSusiProtocolSendFunctionGroup9 = value; } } }
        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup9Cv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendFunctionGroup9Cv : null;

        /// <summary>
        /// The evaluate-state flags use the same file-first pattern, but their behavior fields
        /// carry an Is prefix, unlike the send-group fields above.
        /// </summary>
        public bool HasSusiEvaluateStateWait => DecoderInternal is ISusi decoder ? decoder.HasSusiEvaluateStateWait : false;
        public bool IsSusiEvaluateStateWait { get => File.Behavior.IsSusiEvaluateStateWait.GetValueOrDefault(); set { File.Behavior.IsSusiEvaluateStateWait = value; if (DecoderInternal is ISusi decoder) { decoder.IsSusiEvaluateStateWait = value; } } }
        public ConfigurationVariable[] IsSusiEvaluateStateWaitCv => DecoderInternal is ISusi decoder ? decoder.IsSusiEvaluateStateWaitCv : null;

        public bool HasSusiEvaluateStateSlow => DecoderInternal is ISusi decoder ? decoder.HasSusiEvaluateStateSlow : false;
        public bool IsSusiEvaluateStateSlow { get => File.Behavior.IsSusiEvaluateStateSlow.GetValueOrDefault(); set { File.Behavior.IsSusiEvaluateStateSlow = value; if (DecoderInternal is ISusi decoder) { decoder.IsSusiEvaluateStateSlow = value; } } }
        public ConfigurationVariable[] IsSusiEvaluateStateSlowCv => DecoderInternal is ISusi decoder ? decoder.IsSusiEvaluateStateSlowCv : null;

        public bool HasSusiEvaluateStateHold => DecoderInternal is ISusi decoder ? decoder.HasSusiEvaluateStateHold : false;
        public bool IsSusiEvaluateStateHold { get => File.Behavior.IsSusiEvaluateStateHold.GetValueOrDefault(); set { File.Behavior.IsSusiEvaluateStateHold = value; if (DecoderInternal is ISusi decoder) { decoder.IsSusiEvaluateStateHold = value; } } }
        public ConfigurationVariable[] IsSusiEvaluateStateHoldCv => DecoderInternal is ISusi decoder ? decoder.IsSusiEvaluateStateHoldCv : null;

        public bool HasSusiEvaluateStateStop => DecoderInternal is ISusi decoder ? decoder.HasSusiEvaluateStateStop : false;
        public bool IsSusiEvaluateStateStop { get => File.Behavior.IsSusiEvaluateStateStop.GetValueOrDefault(); set { File.Behavior.IsSusiEvaluateStateStop = value; if (DecoderInternal is ISusi decoder) { decoder.IsSusiEvaluateStateStop = value; } } }
        public ConfigurationVariable[] IsSusiEvaluateStateStopCv => DecoderInternal is ISusi decoder ? decoder.IsSusiEvaluateStateStopCv : null;

        public bool HasSusiStopFunctionImplementation => DecoderInternal is ISusi decoder ? decoder.HasSusiStopFunctionImplementation : false;
        /// <summary>
        /// A missing stored value reads as an empty string, so bindings never get null. The setter
        /// stores any string it is given and does not check it against
        /// SusiStopFunctionImplementationOptions.
        /// </summary>
        public string SusiStopFunctionImplementation { get => File.Behavior.SusiStopFunctionImplementation ?? string.Empty; set { File.Behavior.SusiStopFunctionImplementation = value; if (DecoderInternal is ISusi decoder) { decoder.SusiStopFunctionImplementation = value; } } }
        /// <summary>
        /// Falls back to an empty array rather than null, so the options can be enumerated
        /// directly, unlike the CV properties, which give null.
        /// </summary>
        public string[] SusiStopFunctionImplementationOptions => DecoderInternal is ISusi decoder ? decoder.SusiStopFunctionImplementationOptions : new string[0];
        public ConfigurationVariable[] SusiStopFunctionImplementationCv => DecoderInternal is ISusi decoder ? decoder.SusiStopFunctionImplementationCv : null;

        public bool HasSusiStateReadInterval => DecoderInternal is ISusi decoder ? decoder.HasSusiStateReadInterval : false;
        /// <summary>
        /// An unset interval reads as 0. The setter does not clamp to SusiStateReadIntervalMaximum;
        /// the value is stored and forwarded as given.
        /// </summary>
        public ushort SusiStateReadInterval { get => File.Behavior.SusiStateReadInterval.GetValueOrDefault(); set { File.Behavior.SusiStateReadInterval = value; if (DecoderInternal is ISusi decoder) { decoder.SusiStateReadInterval = value; } } }
        /// <summary>
        /// Without an ISusi decoder the range data falls back to a maximum of 1, a multiplier of 1
        /// and an offset of 0.
        /// </summary>
        public ushort SusiStateReadIntervalMaximum => DecoderInternal is ISusi decoder ? decoder.SusiStateReadIntervalMaximum : (ushort)1;
        public double SusiStateReadIntervalMultiplier => DecoderInternal is ISusi decoder ? decoder.SusiStateReadIntervalMultiplier : 1d;
        public double SusiStateReadIntervalOffset => DecoderInternal is ISusi decoder ? decoder.SusiStateReadIntervalOffset : 0d;

        public ConfigurationVariable[] SusiStateReadIntervalCv => DecoderInternal is ISusi decoder ? decoder.SusiStateReadIntervalCv : null;

        /// <summary>
        /// Chooses its source in order: the string list in the file when no decoder is held or one
        /// is being initialized, then the LocoProcessor list when the decoder is a BaseDecoder,
        /// else an empty array.
        /// </summary>
        public KeyValuePair<IFunctionKey, bool>[] LocoProcessorInvertedFunctionKeys  
        {
            get
            {
                if (this.decoderInternal == null || this.IsInitDecoder == true)
                {
                    var collection = new List<KeyValuePair<IFunctionKey, bool>>();
                    // A null stored list yields an empty result, not null.
                    if (this.File.Behavior.LocoPicInvertedFunctionKeys != null)
                    {
                        var list = this.GetFunctionKeys();
                        // Each stored entry is matched against the project's function keys by
                        // number. Only the first key with that number is paired, because of the
                        // break.
                        foreach (var item in this.File.Behavior.LocoPicInvertedFunctionKeys)
                        {
                            for (int i = 0; i < list.Length; i++)
                            {
                                // Entries must have the form f<number>_<suffix>, where the text
                                // between the first character and the first underscore parses as a
                                // byte. For example, "f12_on" has its underscore at index 3, so
                                // Substring(1, 2) gives "12".
                                if (list[i].Number == byte.Parse(item.Substring(1, item.IndexOf("_") - 1)))
                                {
                                    // Only the suffix "_on" yields true; "_off" and any other
                                    // suffix yield false.
                                    if (item.EndsWith("_on"))
                                    {
                                        collection.Add(new KeyValuePair<IFunctionKey, bool>(list[i], true));
                                        break;
                                    }
                                    else
                                    {
                                        collection.Add(new KeyValuePair<IFunctionKey, bool>(list[i], false));
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Entries whose number matches no function key are dropped silently, and the
                    // result keeps the stored order.
                    return collection.ToArray();
                }
                else if (this.DecoderInternal is BaseDecoder)
                {
                    // ToArray returns a new array, so edits to it do not reach the decoder;
                    // changes must go through Add and Remove.
                    return (this.DecoderInternal as BaseDecoder).LocoProcessor.InvertedFunctionKeys.ToArray();
                }
                return new KeyValuePair<IFunctionKey, bool>[0];
            }
        }
        /// <summary>
        /// Records that a function key is inverted for the given state, in the same store the
        /// getter reads.
        /// </summary>
        public void LocoProcessorInvertedFunctionKeysAdd(IFunctionKey functionKey, bool state)
        {
            // The matching entry is removed first, so adding the same key and state twice leaves
            // only one entry. Entries for the other state of the same key are kept, so "f3_on" and
            // "f3_off" can both exist.
            this.LocoProcessorInvertedFunctionKeysRemove(functionKey, state);
            if (this.decoderInternal == null || this.IsInitDecoder == true)
            {
                // The file array is rebuilt as a new array rather than edited in place, and a null
                // stored list starts out empty.
                var collection = new List<string>();
                if (this.File.Behavior.LocoPicInvertedFunctionKeys != null)
                {
                    collection.AddRange(this.File.Behavior.LocoPicInvertedFunctionKeys);
                }
                // Writes the format the getter parses, for example key 5 with state false becomes
                // "f5_off".
                collection.Add($"f{functionKey.Number}_{(state ? "on" : "off")}");
                this.File.Behavior.LocoPicInvertedFunctionKeys = collection.ToArray();
            }
            else if (this.DecoderInternal is BaseDecoder)
            {
                (this.DecoderInternal as BaseDecoder).LocoProcessor.InvertedFunctionKeys.Add(new KeyValuePair<IFunctionKey, bool>(functionKey, state));
            }
            // The notification uses the getter's name, so bound views read the list again from
            // whichever store was changed.
            this.OnPropertyChanged("LocoProcessorInvertedFunctionKeys");
        }
        /// <summary>
        /// Deletes the entry for this key number and state; if there is no such entry, nothing
        /// changes apart from the notification.
        /// </summary>
        public void LocoProcessorInvertedFunctionKeysRemove(IFunctionKey functionKey, bool state)
        {
            if (this.decoderInternal == null || this.IsInitDecoder == true)
            {
                var collection = new List<string>();
                if (this.File.Behavior.LocoPicInvertedFunctionKeys != null)
                {
                    collection.AddRange(this.File.Behavior.LocoPicInvertedFunctionKeys);
                }
                // List.Remove drops only the first equal string and does nothing if it is absent.
                collection.Remove($"f{functionKey.Number}_{(state ? "on" : "off")}");
                this.File.Behavior.LocoPicInvertedFunctionKeys = collection.ToArray();
            }
            else if (this.DecoderInternal is BaseDecoder)
            {
                // In the decoder store, entries are matched by state and key number, not by key
                // instance, so a different IFunctionKey object with the same number still matches.
                for (int i = 0; i < (this.DecoderInternal as BaseDecoder).LocoProcessor.InvertedFunctionKeys.Count; i++)
                {
                    if ((this.DecoderInternal as BaseDecoder).LocoProcessor.InvertedFunctionKeys[i].Value == state)
                    {
                        if ((this.DecoderInternal as BaseDecoder).LocoProcessor.InvertedFunctionKeys[i].Key.Number == functionKey.Number)
                        {
                            (this.DecoderInternal as BaseDecoder).LocoProcessor.InvertedFunctionKeys.RemoveAt(i);
                            // Stopping after the first removal keeps the index valid and matches
                            // the single-entry rule that Add keeps.
                            break;
                        }
                    }
                }
            }
            this.OnPropertyChanged("LocoProcessorInvertedFunctionKeys");
        }




        public partial class ProjectFileFunctionKey : IFunctionKey, INotifyPropertyChanged, IRailcomFunction, IMfxFunction
        {

            /// <summary>
            /// Links the project, the raw file entry and, where one exists, the decoder's key with
            /// the same number; the setters below update the file and mirror changes to the decoder
            /// key.
            /// </summary>
            public ProjectFile ProjectFile { get; private set; }
            public BrilaTor.Files.LocomotiveProgrammingFile.Function FileFunction { get; private set; }
            public IFunctionKey DecoderFunction { get; private set; }

            /// <summary>
            /// DecoderFunction stays null when the decoder does not implement IFunctionKeys or has
            /// no key with this number. In that case only the file entry is updated.
            /// </summary>
            public ProjectFileFunctionKey(ProjectFile projectFile, BrilaTor.Files.LocomotiveProgrammingFile.Function fileFunction)
            {
                this.ProjectFile = projectFile;
                this.FileFunction = fileFunction;
                if (this.ProjectFile.DecoderInternal is IFunctionKeys)
                {
                    foreach (var item in (this.ProjectFile.DecoderInternal as IFunctionKeys).GetFunctionKeys())
                    {
                        // The first decoder key whose Number equals the file entry's No is linked.
                        if (item.Number.Equals(this.FileFunction.No))
                        {
                            this.DecoderFunction = item;
                            break;
                        }
                    }
                }

            }
            

            private bool? canToggleFunctionKey;


           

            public byte Number => this.FileFunction.No;

            /// <summary>
            /// A stored function with no Name reads as an empty string. The new name goes to the
            /// file (a missing Name is created first), and to the decoder key if one is linked.
            /// </summary>
            public string Name { get => this.FileFunction.Name == null? string.Empty : this.FileFunction.Name.Translation; set { if (this.FileFunction.Name == null) { this.FileFunction.Name = new BrilaTor.Translation.TranslationDictionary(); } this.FileFunction.Name.Translation = value; if (this.DecoderFunction != null) { this.DecoderFunction.Name = value; } this.OnPropertyChanged(nameof(this.Name)); } }
            /// <summary>
            /// Reads as false when no decoder key is linked or it does not implement
            /// IRailcomFunction.
            /// </summary>
            public bool HasRailcomFunction => this.DecoderFunction is IRailcomFunction && ((IRailcomFunction)this.DecoderFunction).HasRailcomFunction;
            public bool HasMfxFunction => this.DecoderFunction is IMfxFunction && ((IMfxFunction)this.DecoderFunction).HasMfxFunction;
            /// <summary>
            /// The stored int is narrowed to a byte before the enum cast, so only its low eight
            /// bits count; for example, 257 reads as 1. The setter writes the file first and then
            /// updates a linked RailCom-capable decoder key.
            /// </summary>
            public BrilaTor.Enums.RailCom.eFunctionType FunctionRailComType { get => (BrilaTor.Enums.RailCom.eFunctionType)(byte)this.FileFunction.EsuType; set { this.FileFunction.EsuType = (int)value; if (this.DecoderFunction is IRailcomFunction) { (this.DecoderFunction as IRailcomFunction).FunctionRailComType = value; } } }
            

            
        }
    }
}
