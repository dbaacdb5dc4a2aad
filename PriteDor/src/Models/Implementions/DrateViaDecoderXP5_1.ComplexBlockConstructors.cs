/*
 * Builds function-mapping blocks for the XP5_1 decoder from one of three sources: raw CV slots
 * decoded by block type, an existing loco-processor mapping, or an existing train-bus mapping. The
 * last two copy the mapping's on and off keys. In the slot path, CV0 of the first slot sets the
 * driving and direction conditions. The remaining CVs are walked in a fixed order per block type:
 * each function-key CV goes through InitFunctionKey, which records it in OnsCv and files its key
 * under Ons or Offs, and the trailing CVs go to InitAux or InitSound and the sound flag. Every
 * constructor fills its data before attaching change handlers, and later edits restart a shared
 * 500 ms timer through InitValidate, which calls Validate on a tick where the shared status
 * reports WriteNext.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

using static PriteDor.Models.Implementions.SolderaLocoProcessor;
using static PriteDor.Models.Implementions.SolderaTrainBus;
namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1
    {
        public partial class SmartDecoderXP5_1FunctionMappingComplexBlock : IFunctionMapping
        {
            /// <summary>
            /// One status object per block, handed to the validation timer as its state and reset
            /// by InitValidate on every change; the timer callback reads its WriteNext to decide
            /// whether to validate.
            /// </summary>
            ValidateTimerStatus validateTimerStatus = new ValidateTimerStatus();

            #region SolderaLocoProcessor
            /// <summary>
            /// The setter is private, so outside code can change the contents of this collection
            /// but cannot swap the instance.
            /// </summary>
            public ObservableCollection<SolderaLocoProcessorFunctionMapping> LocoMappingLines { get; private set; } = new ObservableCollection<SolderaLocoProcessorFunctionMapping>();
            #endregion

            #region SolderaTrainBus
            public ObservableCollection<SolderaTrainBusFunctionMapping> TrainBusMappingLines { get; private set; } = new ObservableCollection<SolderaTrainBusFunctionMapping>();
            #endregion

            /// <summary>
            /// Each block owns its own five collections, and the properties are get-only, so the
            /// CollectionChanged handlers attached in the constructors stay bound to the same
            /// instances for the block's lifetime.
            /// </summary>
            public IFunctionMappingOns Ons { get; } = new SmartDecoderXP5_1FunctionComplexMappingOns();
            public IFunctionMappingOffs Offs { get; } = new SmartDecoderXP5_1FunctionComplexMappingOffs();
            public IFunctionMappingOutsPhysical OutsPhysical { get; } = new SmartDecoderXP5_1FunctionComplexMappingOutsPhysical();
            public IFunctionMappingOutsLogical OutsLogical { get; } = new SmartDecoderXP5_1FunctionComplexMappingOutsLogical();
            public IFunctionMappingOutsSound OutsSound { get; } = new SmartDecoderXP5_1FunctionComplexMappingOutsSound();

            public string FunctionMappingInfo { get; } = string.Empty;

            /// <summary>
            /// Slot 1 is needed for every block type other than None, and slot 2 also for AuxLong,
            /// SoundLong and AuxSound, because those switch branches dereference the slots without
            /// a null check.
            /// </summary>
            public SmartDecoderXP5_1FunctionMappingComplexBlock(
                DrateViaDecoderXP5_1 decoder,
                eFunctionMappingComplexBlockType blockType,
                SmartDecoderXP5_1FunctionMappingSlot functionMappingSlot1 = null,
                SmartDecoderXP5_1FunctionMappingSlot functionMappingSlot2 = null)
            {
                Decoder = decoder;
                BlockType = blockType;
                FunctionMappingSlot1 = functionMappingSlot1;
                FunctionMappingSlot2 = functionMappingSlot2;
                if (FunctionMappingSlot1 != null)
                {
                    // DirectionCv keeps only slot 1's CV0, which carries the driving and direction
                    // bits read below.
                    DirectionCv = new ConfigurationVariable[] { new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0, true) };
                    // The effective value is Value when set, else DefaultValue. Bit 0x01 sets
                    // Driving true and 0x02 sets it false; if both are set 0x01 wins, and if
                    // neither is set Driving keeps its prior value. Example: 0x06 gives Driving
                    // false and Direction Forward.
                    if ((((FunctionMappingSlot1.ConfigurationVariable0.Value == null) ? FunctionMappingSlot1.ConfigurationVariable0.DefaultValue : FunctionMappingSlot1.ConfigurationVariable0.Value.Value) & 0x01) != 0)
                    { Driving = true; }
                    else if ((((FunctionMappingSlot1.ConfigurationVariable0.Value == null) ? FunctionMappingSlot1.ConfigurationVariable0.DefaultValue : FunctionMappingSlot1.ConfigurationVariable0.Value.Value) & 0x02) != 0)
                    { Driving = false; }
                    // Direction uses bit 0x04 for Forward and 0x08 for Backward in the same way,
                    // with 0x04 taking precedence and no change when neither bit is set.
                    if ((((FunctionMappingSlot1.ConfigurationVariable0.Value == null) ? FunctionMappingSlot1.ConfigurationVariable0.DefaultValue : FunctionMappingSlot1.ConfigurationVariable0.Value.Value) & 0x04) != 0)
                    { Direction = eDirections.Forward; }
                    else if ((((FunctionMappingSlot1.ConfigurationVariable0.Value == null) ? FunctionMappingSlot1.ConfigurationVariable0.DefaultValue : FunctionMappingSlot1.ConfigurationVariable0.Value.Value) & 0x08) != 0)
                    { Direction = eDirections.Backward; }
                }
                // The order of InitFunctionKey calls fixes the order of entries in OnsCv, so it
                // follows the CV order within the slots.
                switch (BlockType)
                {
                    // Three key CVs (slot 1 CV1-CV3), then slot 1 CV4-CV7 as the aux group.
                    case eFunctionMappingComplexBlockType.AuxShort:
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable1);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable2);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable3);
                        InitAux(FunctionMappingSlot1.ConfigurationVariable4, FunctionMappingSlot1.ConfigurationVariable5,
                            FunctionMappingSlot1.ConfigurationVariable6, FunctionMappingSlot1.ConfigurationVariable7);
                        break;
                    // Eleven key CVs spanning slot 1 CV1-CV7 and slot 2 CV0-CV3, then slot 2
                    // CV4-CV7 as the aux group.
                    case eFunctionMappingComplexBlockType.AuxLong:
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable1);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable2);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable3);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable4);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable5);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable6);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable7);
                        InitFunctionKey(FunctionMappingSlot2.ConfigurationVariable0);
                        InitFunctionKey(FunctionMappingSlot2.ConfigurationVariable1);
                        InitFunctionKey(FunctionMappingSlot2.ConfigurationVariable2);
                        InitFunctionKey(FunctionMappingSlot2.ConfigurationVariable3);
                        InitAux(FunctionMappingSlot2.ConfigurationVariable4, FunctionMappingSlot2.ConfigurationVariable5,
                            FunctionMappingSlot2.ConfigurationVariable6, FunctionMappingSlot2.ConfigurationVariable7);
                        break;
                    // Two key CVs, four sound CVs (slot 1 CV3-CV6), and CV7 as the sound flag
                    // byte.
                    case eFunctionMappingComplexBlockType.SoundShort:
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable1);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable2);
                        InitSound(FunctionMappingSlot1.ConfigurationVariable3, FunctionMappingSlot1.ConfigurationVariable4,
                            FunctionMappingSlot1.ConfigurationVariable5, FunctionMappingSlot1.ConfigurationVariable6);
                        // OutSoundFlag takes the effective byte of the last CV as is, without
                        // decoding it here.
                        this.OutSoundFlag = (FunctionMappingSlot1.ConfigurationVariable7.Value == null)
                            ? FunctionMappingSlot1.ConfigurationVariable7.DefaultValue : FunctionMappingSlot1.ConfigurationVariable7.Value.Value;
                        break;
                    // Ten key CVs across both slots, then slot 2 CV3-CV6 for sound and slot 2 CV7
                    // for the flag.
                    case eFunctionMappingComplexBlockType.SoundLong:
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable1);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable2);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable3);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable4);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable5);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable6);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable7);
                        InitFunctionKey(FunctionMappingSlot2.ConfigurationVariable0);
                        InitFunctionKey(FunctionMappingSlot2.ConfigurationVariable1);
                        InitFunctionKey(FunctionMappingSlot2.ConfigurationVariable2);
                        InitSound(FunctionMappingSlot2.ConfigurationVariable3, FunctionMappingSlot2.ConfigurationVariable4,
                            FunctionMappingSlot2.ConfigurationVariable5, FunctionMappingSlot2.ConfigurationVariable6);
                        this.OutSoundFlag = (FunctionMappingSlot2.ConfigurationVariable7.Value == null)
                            ? FunctionMappingSlot2.ConfigurationVariable7.DefaultValue : FunctionMappingSlot2.ConfigurationVariable7.Value.Value;
                        break;
                    // Six key CVs, an aux group, the sound group and the flag: together they use
                    // all fifteen CVs after slot 1 CV0.
                    case eFunctionMappingComplexBlockType.AuxSound:
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable1);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable2);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable3);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable4);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable5);
                        InitFunctionKey(FunctionMappingSlot1.ConfigurationVariable6);
                        // This aux group is slot 1 CV7 followed by slot 2 CV0-CV2, so it crosses
                        // from the first slot into the second.
                        InitAux(FunctionMappingSlot1.ConfigurationVariable7, FunctionMappingSlot2.ConfigurationVariable0,
                            FunctionMappingSlot2.ConfigurationVariable1, FunctionMappingSlot2.ConfigurationVariable2);
                        InitSound(FunctionMappingSlot2.ConfigurationVariable3, FunctionMappingSlot2.ConfigurationVariable4,
                            FunctionMappingSlot2.ConfigurationVariable5, FunctionMappingSlot2.ConfigurationVariable6);
                        this.OutSoundFlag = (FunctionMappingSlot2.ConfigurationVariable7.Value == null)
                            ? FunctionMappingSlot2.ConfigurationVariable7.DefaultValue : FunctionMappingSlot2.ConfigurationVariable7.Value.Value;
                        break;
                    // Any type without its own case fails construction. None is listed after
                    // default, but C# matches cases by value, so None still reaches its own empty
                    // case.
                    default:
                        throw new Exception("Function Mapping Complex Block Type not supported");
                    case eFunctionMappingComplexBlockType.None:
                        break;
                }
                // Every constructor takes the selectable keys from the decoder after its own
                // loading and before attaching handlers.
                PossibleSwitchingFunctions = Decoder.GetFunctionKeys();
                // Handlers are attached only after the initial keys are in place, so filling the
                // collections during construction does not start validation through these
                // handlers.
                Ons.CollectionChanged += FunctionParameter_CollectionChanged;
                Offs.CollectionChanged += FunctionParameter_CollectionChanged;
                OutsPhysical.CollectionChanged += FunctionParameter_CollectionChanged;
                OutsLogical.CollectionChanged += FunctionParameter_CollectionChanged;
                OutsSound.CollectionChanged += FunctionParameter_CollectionChanged;
                // Driving and Direction were assigned above before these subscriptions, so those
                // initial values do not reach these handlers.
                DrivingChanged += FunctionParameter_DrivingChanged;
                DirectionChanged += FunctionParameter_DirectionChanged;
            }

            /// <summary>
            /// Builds a slot-less block of type None from a loco-processor mapping: its on and off
            /// keys are copied in order, its direction is taken over, and the mapping is passed to
            /// AddLocoMapping.
            /// </summary>
            public SmartDecoderXP5_1FunctionMappingComplexBlock(
                DrateViaDecoderXP5_1 decoder, SolderaLocoProcessorFunctionMapping solderaLocoProcessorFunctionMapping)
            {
                Decoder = decoder;
                BlockType = eFunctionMappingComplexBlockType.None;
                FunctionMappingSlot1 = null;
                FunctionMappingSlot2 = null;
                for (int i = 0; i < solderaLocoProcessorFunctionMapping.Ons.Count; i++)
                {
                    this.Ons.Add(solderaLocoProcessorFunctionMapping.Ons[i]);
                }
                for (int i = 0; i < solderaLocoProcessorFunctionMapping.Offs.Count; i++)
                {
                    this.Offs.Add(solderaLocoProcessorFunctionMapping.Offs[i]);
                }
                // Writes the direction field rather than the Direction property, and
                // DirectionChanged is not subscribed on this path, so this value does not go
                // through FunctionParameter_DirectionChanged.
                this.direction = solderaLocoProcessorFunctionMapping.Direction;
                AddLocoMapping(solderaLocoProcessorFunctionMapping);
                PossibleSwitchingFunctions = Decoder.GetFunctionKeys();
                Ons.CollectionChanged += FunctionParameter_CollectionChanged;
                Offs.CollectionChanged += FunctionParameter_CollectionChanged;
                // On this path handlers go on Ons, Offs, OutsLogical and OutsSound, so edits to
                // OutsPhysical do not call InitValidate from this block.
                OutsLogical.CollectionChanged += FunctionParameter_CollectionChanged;
                OutsSound.CollectionChanged += FunctionParameter_CollectionChanged;
                DrivingChanged += FunctionParameter_DrivingChanged;
            }

            /// <summary>
            /// Works like the loco-processor constructor for a train-bus mapping, except that no
            /// direction is taken over and the mapping goes to AddTrainBusMapping.
            /// </summary>
            public SmartDecoderXP5_1FunctionMappingComplexBlock(
                DrateViaDecoderXP5_1 decoder, SolderaTrainBusFunctionMapping solderaTrainBusFunctionMapping)
            {
                Decoder = decoder;
                BlockType = eFunctionMappingComplexBlockType.None;
                FunctionMappingSlot1 = null;
                FunctionMappingSlot2 = null;
                for (int i = 0; i < solderaTrainBusFunctionMapping.Ons.Count; i++)
                {
                    this.Ons.Add(solderaTrainBusFunctionMapping.Ons[i]);
                }
                for (int i = 0; i < solderaTrainBusFunctionMapping.Offs.Count; i++)
                {
                    this.Offs.Add(solderaTrainBusFunctionMapping.Offs[i]);
                }
                AddTrainBusMapping(solderaTrainBusFunctionMapping);
                PossibleSwitchingFunctions = Decoder.GetFunctionKeys();
                Ons.CollectionChanged += FunctionParameter_CollectionChanged;
                Offs.CollectionChanged += FunctionParameter_CollectionChanged;
                OutsLogical.CollectionChanged += FunctionParameter_CollectionChanged;
                OutsSound.CollectionChanged += FunctionParameter_CollectionChanged;
                DrivingChanged += FunctionParameter_DrivingChanged;
            }

            /// <summary>
            /// Any change to one of the five collections restarts the validation wait, then raises
            /// PropertyChanged for all five names, since the handler does not check which
            /// collection sent the event.
            /// </summary>
            private void FunctionParameter_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                InitValidate();
                OnPropertyChanged("Ons");
                OnPropertyChanged("Offs");
                OnPropertyChanged("OutsPhysical");
                OnPropertyChanged("OutsLogical");
                OnPropertyChanged("OutsSound");
            }

            /// <summary>
            /// Driving changes share the validation scheduling used for collection edits; this
            /// handler itself raises no property notifications.
            /// </summary>
            private void FunctionParameter_DrivingChanged(object sender, EventArgs e)
            {
                InitValidate();
            }

            private void FunctionParameter_DirectionChanged(object sender, EventArgs e)
            {
                InitValidate();
            }

            /// <summary>
            /// Resets the shared status on each call and creates a timer only when none is pending,
            /// so a burst of changes keeps a single timer alive rather than stacking timers.
            /// </summary>
            private void InitValidate()
            {
                validateTimerStatus.Reset();
                if (validateTimer == null)
                {
                    // The System.Threading.Timer first fires after 500 ms and then every 500 ms on
                    // a thread-pool thread, so Validate runs off the caller's thread. A tick where
                    // WriteNext is false does nothing, and the timer keeps ticking.
                    validateTimer = new Timer(new TimerCallback((object state) =>
                    {
                        if ((state as ValidateTimerStatus).WriteNext)
                        {
                            try
                            {
                                // The timer disposes itself and clears the field before
                                // validating, so a change that arrives during or after Validate
                                // makes InitValidate create a fresh timer; exceptions from Dispose
                                // are ignored.
                                validateTimer.Dispose();
                                validateTimer = null;
                            }
                            catch (Exception e) { }
                            Validate();
                        }
                    }), validateTimerStatus, 500, 500);
                }
            }

            #region Private

            /// <summary>
            /// The effective byte's low seven bits pick the key, and values above 127 mean an off
            /// key: 5 adds key 5 to Ons, 133 (0x85) adds key 5 to Offs, and 127 adds nothing.
            /// Returns true only when a key was added; a null CV, 127, an unknown key or a
            /// duplicate return false, and the constructors ignore the result.
            /// </summary>
            private bool InitFunctionKey(BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable)
            {
                if (configurationVariable != null)
                {
                    // OnsCv grows by copying into a list and back to an array, one CV per call.
                    // The CV is recorded even when it maps to an off key or to nothing, which
                    // keeps OnsCv aligned with the CVs read.
                    List<ConfigurationVariable> list = new List<ConfigurationVariable>();
                    if (OnsCv != null)
                    { list.AddRange(OnsCv); }
                    list.Add(new ConfigurationVariable(configurationVariable, true));
                    OnsCv = list.ToArray();
                    if (((configurationVariable.Value == null) ? configurationVariable.DefaultValue : configurationVariable.Value.Value) != 127)
                    {
                        byte functionKeyNo = (configurationVariable.Value == null) ? configurationVariable.DefaultValue : configurationVariable.Value.Value;
                        // Masking with 127 strips the off bit, so on and off entries with the same
                        // number look up the same key.
                        IFunctionKey functionKey = Decoder.GetFunctionKey((byte)(functionKeyNo & 127));
                        if (functionKey != null)
                        {
                            // The value 127 was excluded above, so here 0-126 are on keys and
                            // 128-255 are off keys.
                            if (functionKeyNo < 127)
                            {
                                if (!this.Ons.Contains(functionKey))
                                {
                                    this.Ons.Add(functionKey);
                                    return true;
                                }
                            }
                            else
                            {
                                // A key already in Offs is not added again, but it can also sit in
                                // Ons if another CV mapped it as on.
                                if (!this.Offs.Contains(functionKey))
                                {
                                    this.Offs.Add(functionKey);
                                    return true;
                                }
                            }
                        }
                    }
                }
                // A null CV ends here without touching OnsCv, while the other false cases have
                // already appended their CV.
                return false;
            }

            #endregion Private
        }
    }
}
