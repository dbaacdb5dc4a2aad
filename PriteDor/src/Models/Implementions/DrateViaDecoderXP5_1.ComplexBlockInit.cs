/*
 * Turns decoder configuration-variable bytes into the output sets of one function-mapping complex
 * block, and merges other mapping lines into that block. Each Init helper reads four CVs, uses
 * Value or falls back to DefaultValue, and tests the bits one by one. Each set bit adds a physical
 * connector, a logical connector or a sound slot to OutsPhysical, OutsLogical or OutsSound. The
 * helper then appends new ConfigurationVariable objects built from the same four CVs to OutsCv, so
 * OutsCv lists every CV the outputs were read from, in call order. AddLocoMapping and
 * AddTrainBusMapping record a foreign mapping line and merge its first output while change
 * handlers are detached, then raise property notifications. FunctionMappingSlot1 keeps a two-way
 * link between the block and its slot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 :    BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, INotifyPropertyChanged, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent,  ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        public partial class SmartDecoderXP5_1FunctionMappingComplexBlock : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            /// <summary>
            /// Public to read, but only code inside this class can set it.
            /// </summary>
            public eFunctionMappingComplexBlockType BlockType { get; private set; }

            /// <summary>
            /// Decodes four bitfield CVs into connectors. The first two feed OutsPhysical and then
            /// OutsLogical, and the last two feed only OutsLogical. Each CV's effective byte is
            /// Value when set and DefaultValue otherwise. Connectors are added without a Contains
            /// check, so running this twice on the same block lists each connector twice, and
            /// OutsCv gets the four CVs twice.
            /// </summary>
            private bool InitAux(BrilaTor.Models.Decoders.ConfigurationVariable aux0FrontBottom, BrilaTor.Models.Decoders.ConfigurationVariable aux0RearTop, BrilaTor.Models.Decoders.ConfigurationVariable aux1Aux2, BrilaTor.Models.Decoders.ConfigurationVariable avOutputsHitachi)
            {
                // All four CVs are required. If any one is null, nothing changes, not even OutsCv.
                if (aux0FrontBottom != null && aux0RearTop != null && aux1Aux2 != null && avOutputsHitachi != null)
                {
                    // OutsCv is an array, so it is rebuilt instead of extended. Existing entries
                    // keep their order, a null OutsCv counts as empty, and the four new entries go
                    // at the end.
                    List<ConfigurationVariable> listConfigurationVariable = new List<ConfigurationVariable>();
                    if (OutsCv != null)
                    {
                        listConfigurationVariable.AddRange(OutsCv);
                    }
                    listConfigurationVariable.Add(new ConfigurationVariable(aux0FrontBottom, true));
                    listConfigurationVariable.Add(new ConfigurationVariable(aux0RearTop, true));
                    listConfigurationVariable.Add(new ConfigurationVariable(aux1Aux2, true));
                    listConfigurationVariable.Add(new ConfigurationVariable(avOutputsHitachi, true));
                    OutsCv = listConfigurationVariable.ToArray();

                    // Bits 0 to 7 of this byte map in order to AUX0_FRONT, AUX0_REAR and AUX1 to
                    // AUX6. For example, an effective value of 5 (bits 0 and 2) adds AUX0_FRONT
                    // and AUX1.
                    if (((aux0FrontBottom.Value ?? aux0FrontBottom.DefaultValue) & 1) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX0_FRONT);
                    }
                    if (((aux0FrontBottom.Value ?? aux0FrontBottom.DefaultValue) & 2) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX0_REAR);
                    }
                    if (((aux0FrontBottom.Value ?? aux0FrontBottom.DefaultValue) & 4) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX1);
                    }
                    if (((aux0FrontBottom.Value ?? aux0FrontBottom.DefaultValue) & 8) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX2);
                    }
                    if (((aux0FrontBottom.Value ?? aux0FrontBottom.DefaultValue) & 16) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX3);
                    }
                    if (((aux0FrontBottom.Value ?? aux0FrontBottom.DefaultValue) & 32) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX4);
                    }
                    if (((aux0FrontBottom.Value ?? aux0FrontBottom.DefaultValue) & 64) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX5);
                    }
                    if (((aux0FrontBottom.Value ?? aux0FrontBottom.DefaultValue) & 128) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX6);
                    }



                    // This byte is split between two sets. Bits 0 to 2 add physical AUX7 to AUX9,
                    // and bits 3 to 7 add the logical _P2 variants of AUX0_FRONT through AUX3. A
                    // value of 9 (bits 0 and 3) adds AUX7 to OutsPhysical and AUX0_FRONT_P2 to
                    // OutsLogical.
                    if (((aux0RearTop.Value ?? aux0RearTop.DefaultValue) & 1) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX7);
                    }
                    if (((aux0RearTop.Value ?? aux0RearTop.DefaultValue) & 2) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX8);
                    }
                    if (((aux0RearTop.Value ?? aux0RearTop.DefaultValue) & 4) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.AUX9);
                    }
                    if (((aux0RearTop.Value ?? aux0RearTop.DefaultValue) & 8) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX0_FRONT_P2);
                    }
                    if (((aux0RearTop.Value ?? aux0RearTop.DefaultValue) & 16) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX0_REAR_P2);
                    }
                    if (((aux0RearTop.Value ?? aux0RearTop.DefaultValue) & 32) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX1_P2);
                    }
                    if (((aux0RearTop.Value ?? aux0RearTop.DefaultValue) & 64) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX2_P2);
                    }
                    if (((aux0RearTop.Value ?? aux0RearTop.DefaultValue) & 128) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX3_P2);
                    }



                    // Every bit here is logical. Bits 0 to 5 continue the _P2 series with AUX4 to
                    // AUX9, and bits 6 and 7 add ABV1 and ABV2.
                    if (((aux1Aux2.Value ?? aux1Aux2.DefaultValue) & 1) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX4_P2);
                    }
                    if (((aux1Aux2.Value ?? aux1Aux2.DefaultValue) & 2) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX5_P2);
                    }
                    if (((aux1Aux2.Value ?? aux1Aux2.DefaultValue) & 4) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX6_P2);
                    }
                    if (((aux1Aux2.Value ?? aux1Aux2.DefaultValue) & 8) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX7_P2);
                    }
                    if (((aux1Aux2.Value ?? aux1Aux2.DefaultValue) & 16) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX8_P2);
                    }
                    if (((aux1Aux2.Value ?? aux1Aux2.DefaultValue) & 32) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AUX9_P2);
                    }
                    if (((aux1Aux2.Value ?? aux1Aux2.DefaultValue) & 64) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.ABV1);
                    }
                    if (((aux1Aux2.Value ?? aux1Aux2.DefaultValue) & 128) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.ABV2);
                    }




                    // Only bits 0 to 5 are tested here: ABV3, Staging, Mute, VolumeControl,
                    // SkipSlowAcc and AVMAX. Bits 6 and 7 of this byte have no effect.
                    if (((avOutputsHitachi.Value ?? avOutputsHitachi.DefaultValue) & 1) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.ABV3);
                    }
                    if (((avOutputsHitachi.Value ?? avOutputsHitachi.DefaultValue) & 2) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.Staging);
                    }
                    if (((avOutputsHitachi.Value ?? avOutputsHitachi.DefaultValue) & 4) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.Mute);
                    }
                    if (((avOutputsHitachi.Value ?? avOutputsHitachi.DefaultValue) & 8) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.VolumeControl);
                    }
                    if (((avOutputsHitachi.Value ?? avOutputsHitachi.DefaultValue) & 16) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.SkipSlowAcc);
                    }
                    if (((avOutputsHitachi.Value ?? avOutputsHitachi.DefaultValue) & 32) > 0)
                    {
                        OutsLogical.Add(eConnectorLogical.AVMAX);
                    }
                    // The method returns false whether or not decoding ran, so callers can't use
                    // the result to tell the two cases apart.
                    return false;
                }
                return false;
            }

            /// <summary>
            /// Same pattern as InitAux for the extended output group. All four CVs must be
            /// non-null, and the four are appended to OutsCv, but only the first one's bits are
            /// turned into physical connectors below.
            /// </summary>
            private bool InitExtendedAux(BrilaTor.Models.Decoders.ConfigurationVariable extendedOutsEffects, BrilaTor.Models.Decoders.ConfigurationVariable extendedOutsLighting, BrilaTor.Models.Decoders.ConfigurationVariable extendedOutsLightingAssign, BrilaTor.Models.Decoders.ConfigurationVariable motorDriver)
            {
                // If any argument is null, the block is left untouched and false is returned.
                if (extendedOutsEffects != null && extendedOutsLighting != null && extendedOutsLightingAssign != null && motorDriver != null)
                {
                    List<ConfigurationVariable> listConfigurationVariable = new List<ConfigurationVariable>();
                    if (OutsCv != null)
                    {
                        listConfigurationVariable.AddRange(OutsCv);
                    }
                    listConfigurationVariable.Add(new ConfigurationVariable(extendedOutsEffects, true));
                    listConfigurationVariable.Add(new ConfigurationVariable(extendedOutsLighting, true));
                    listConfigurationVariable.Add(new ConfigurationVariable(extendedOutsLightingAssign, true));
                    listConfigurationVariable.Add(new ConfigurationVariable(motorDriver, true));
                    OutsCv = listConfigurationVariable.ToArray();

                    // Bits 0 to 2 map to ExtendedIO1 to ExtendedIO3, and bits 3 to 7 map to
                    // ExtendedAUX1 to ExtendedAUX5. For example, a value of 9 (bits 0 and 3) adds
                    // ExtendedIO1 and ExtendedAUX1.
                    if (((extendedOutsEffects.Value ?? extendedOutsEffects.DefaultValue) & 1) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.ExtendedIO1);
                    }
                    if (((extendedOutsEffects.Value ?? extendedOutsEffects.DefaultValue) & 2) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.ExtendedIO2);
                    }
                    if (((extendedOutsEffects.Value ?? extendedOutsEffects.DefaultValue) & 4) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.ExtendedIO3);
                    }
                    if (((extendedOutsEffects.Value ?? extendedOutsEffects.DefaultValue) & 8) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.ExtendedAUX1);
                    }
                    if (((extendedOutsEffects.Value ?? extendedOutsEffects.DefaultValue) & 16) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.ExtendedAUX2);
                    }
                    if (((extendedOutsEffects.Value ?? extendedOutsEffects.DefaultValue) & 32) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.ExtendedAUX3);
                    }
                    if (((extendedOutsEffects.Value ?? extendedOutsEffects.DefaultValue) & 64) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.ExtendedAUX4);
                    }
                    if (((extendedOutsEffects.Value ?? extendedOutsEffects.DefaultValue) & 128) > 0)
                    {
                        OutsPhysical.Add(eConnectorPhysical.ExtendedAUX5);
                    }
                }
                // Reached on both the success path and the null-argument path.
                return false;
            }

            /// <summary>
            /// Reads four 8-bit masks that together cover sound slots 1 to 32, eight slots per CV,
            /// and adds the matching slots from Decoder to OutsSound. There is no null guard, so
            /// every argument must be non-null or reading .Value throws a NullReferenceException.
            /// Unlike the Aux helpers, the CVs are appended to OutsCv after decoding, not before.
            /// </summary>
            private void InitSound(BrilaTor.Models.Decoders.ConfigurationVariable extendedOutsSoundForwardA, BrilaTor.Models.Decoders.ConfigurationVariable extendedOutsSoundForwardB, BrilaTor.Models.Decoders.ConfigurationVariable extendedOutsSoundReverseA, BrilaTor.Models.Decoders.ConfigurationVariable extendedOutsSoundReverseB)
            {
                // Bit i of the first mask selects slot i + 1. A mask of 0x81 (bits 0 and 7)
                // selects slots 1 and 8.
                for (byte i = 0; i < 8; i++)
                {
                    if (((extendedOutsSoundForwardA.Value ?? extendedOutsSoundForwardA.DefaultValue) & (1 << i)) > 0)
                    {
                        // A slot number the decoder can't resolve returns null and is skipped
                        // without error.
                        ISoundslot soundslot = Decoder.GetSoundslot((byte)(i + 1));
                        if (soundslot != null)
                        {
                            // The Contains check keeps OutsSound free of duplicates, even when the
                            // same slot is selected by more than one mask or by repeated calls.
                            if (!OutsSound.Contains(soundslot))
                            {
                                OutsSound.Add(soundslot);
                            }
                        }
                    }
                }
                for (byte i = 0; i < 8; i++)
                {
                    if (((extendedOutsSoundForwardB.Value ?? extendedOutsSoundForwardB.DefaultValue) & (1 << i)) > 0)
                    {
                        // The second mask is offset by 8, so bit i selects slot i + 9. A value of
                        // 3 selects slots 9 and 10.
                        ISoundslot soundslot = Decoder.GetSoundslot((byte)(i + 9));
                        if (soundslot != null)
                        {
                            if (!OutsSound.Contains(soundslot))
                            {
                                OutsSound.Add(soundslot);
                            }
                        }
                    }
                }
                for (byte i = 0; i < 8; i++)
                {
                    if (((extendedOutsSoundReverseA.Value ?? extendedOutsSoundReverseA.DefaultValue) & (1 << i)) > 0)
                    {
                        // The third mask covers slots 17 to 24.
                        ISoundslot soundslot = Decoder.GetSoundslot((byte)(i + 17));
                        if (soundslot != null)
                        {
                            if (!OutsSound.Contains(soundslot))
                            {
                                OutsSound.Add(soundslot);
                            }
                        }
                    }
                }
                for (byte i = 0; i < 8; i++)
                {
                    if (((extendedOutsSoundReverseB.Value ?? extendedOutsSoundReverseB.DefaultValue) & (1 << i)) > 0)
                    {
                        // The fourth mask covers slots 25 to 32. Bit 7 gives 7 + 25 = 32, the
                        // highest slot this method can ask for.
                        ISoundslot soundslot = Decoder.GetSoundslot((byte)(i + 25));
                        if (soundslot != null)
                        {
                            if (!OutsSound.Contains(soundslot))
                            {
                                OutsSound.Add(soundslot);
                            }
                        }
                    }
                }

                // Same rebuild as in the Aux helpers: the old entries come first and the four
                // sound CVs are appended, with no check for CVs that are already present.
                List<ConfigurationVariable> listConfigurationVariable = new List<ConfigurationVariable>();
                if (OutsCv != null)
                {
                    listConfigurationVariable.AddRange(OutsCv);
                }
                listConfigurationVariable.Add(new ConfigurationVariable(extendedOutsSoundForwardA, true));
                listConfigurationVariable.Add(new ConfigurationVariable(extendedOutsSoundForwardB, true));
                listConfigurationVariable.Add(new ConfigurationVariable(extendedOutsSoundReverseA, true));
                listConfigurationVariable.Add(new ConfigurationVariable(extendedOutsSoundReverseB, true));
                OutsCv = listConfigurationVariable.ToArray();
            }

            /// <summary>
            /// Merges a loco-processor mapping line into this block. The line is always stored, but
            /// only its first physical output is merged into OutsPhysical, and only when that
            /// connector is not already there. The incoming line must have at least one physical
            /// output, because index 0 is read without a Count check, unlike in AddTrainBusMapping.
            /// Always returns true.
            /// </summary>
            public bool AddLocoMapping(SolderaLocoProcessor.SolderaLocoProcessorFunctionMapping solderaLocoProcessorFunctionMapping)
            {
                // The handlers are detached so that this internal add doesn't fire
                // FunctionParameter_CollectionChanged or the direction handler. Removing a handler
                // that isn't attached does nothing in C#, so this is harmless on the first call.
                OutsPhysical.CollectionChanged -= FunctionParameter_CollectionChanged;
                DirectionChanged -= FunctionParameter_DirectionChanged;

                // There is no duplicate check here: adding the same line twice stores it twice in
                // LocoMappingLines, though the connector is merged only once.
                LocoMappingLines.Add(solderaLocoProcessorFunctionMapping);

                // Only element 0 is merged. Any further physical outputs of the incoming line are
                // ignored by this block.
                if (!OutsPhysical.Contains(solderaLocoProcessorFunctionMapping.OutsPhysical[0]))
                {
                    OutsPhysical.Add(solderaLocoProcessorFunctionMapping.OutsPhysical[0]);
                }

                // Reattaching with += after the -= above leaves each handler attached once after
                // the call, even if it was not attached before.
                OutsPhysical.CollectionChanged += FunctionParameter_CollectionChanged;
                DirectionChanged += FunctionParameter_DirectionChanged;

                // Raised because a new loco line can change whether the block counts as driving.
                // The collection handlers were detached during the add, so this is the only
                // notification sent.
                OnPropertyChanged("HasDriving");

                return true;
            }

            /// <summary>
            /// Train-bus version of AddLocoMapping. It can merge the first physical and the first
            /// logical output, and each one is optional. The line is always added to
            /// TrainBusMappingLines. Unlike AddLocoMapping, it detaches only the collection
            /// handlers and leaves DirectionChanged attached. Always returns true.
            /// </summary>
            public bool AddTrainBusMapping(SolderaTrainBus.SolderaTrainBusFunctionMapping solderaTrainBusFunctionMapping)
            {
                OutsPhysical.CollectionChanged -= FunctionParameter_CollectionChanged;
                OutsLogical.CollectionChanged -= FunctionParameter_CollectionChanged;

                TrainBusMappingLines.Add(solderaTrainBusFunctionMapping);

                // The Count check lets a line with no physical outputs pass without error, and the
                // Contains check prevents duplicate connectors.
                if (solderaTrainBusFunctionMapping.OutsPhysical.Count > 0 && !OutsPhysical.Contains(solderaTrainBusFunctionMapping.OutsPhysical[0]))
                {
                    OutsPhysical.Add(solderaTrainBusFunctionMapping.OutsPhysical[0]);
                }
                // The logical side is handled independently, so a line can contribute a physical
                // connector, a logical connector, both or neither.
                if (solderaTrainBusFunctionMapping.OutsLogical.Count > 0 && !OutsLogical.Contains(solderaTrainBusFunctionMapping.OutsLogical[0]))
                {
                    OutsLogical.Add(solderaTrainBusFunctionMapping.OutsLogical[0]);
                }

                // Both collections get their handler back with one subscription each, matching the
                // pair detached at the top of the method.
                OutsPhysical.CollectionChanged += FunctionParameter_CollectionChanged;
                OutsLogical.CollectionChanged += FunctionParameter_CollectionChanged;

                // Both notifications are raised unconditionally, even when no connector was added.
                OnPropertyChanged("HasDriving");
                OnPropertyChanged("HasDirection");

                return true;
            }

            /// <summary>
            /// Links this block to its first mapping slot and keeps the slot's back-reference in
            /// step. Each assignment detaches the old slot, attaches the new one and raises a
            /// change notification.
            /// </summary>
            public SmartDecoderXP5_1FunctionMappingSlot FunctionMappingSlot1
            {
                get
                {
                    return functionMappingSlot1;
                }
                set
                {
                    // The outgoing slot is cleared first, so it no longer points at this block
                    // after being replaced. If the same slot is assigned again, it is cleared and
                    // then linked back below, ending in the same state.
                    if (functionMappingSlot1 != null)
                    {
                        functionMappingSlot1.ConnectedFunctionMapping = null;
                    }
                    functionMappingSlot1 = value;
                    if (functionMappingSlot1 != null)
                    {
                        // The back-reference is set only for a non-null slot. Assigning null just
                        // unlinks the old slot and leaves this block without a first slot.
                        functionMappingSlot1.ConnectedFunctionMapping = this;
                    }
                    // Raised on every assignment, including one that sets the same slot again.
                    OnPropertyChanged("FunctionMappingSlot1");
                }
            }
        }
    }
}
