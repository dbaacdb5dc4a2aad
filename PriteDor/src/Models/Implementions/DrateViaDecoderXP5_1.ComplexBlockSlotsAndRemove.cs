/*
 * Holds part of a function-mapping block nested inside the decoder. The block keeps its second
 * slot linked back to itself, checks its outputs to decide whether loco or train-bus mapping lines
 * apply, derives an index and a display name, and takes itself out of the decoder when removed.
 * Remove clears both slot properties before dropping the block from the decoder's list, so slot
 * 2's back-reference is cleared by its setter.
 */
using BrilaTor.Enums;
using BrilaTor.Translation;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1,
        IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators,
       ISoundDucking, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling,
       IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1,
       IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement,
       ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing,
       IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        public partial class SmartDecoderXP5_1FunctionMappingComplexBlock : IFunctionMapping
        {
            /// <summary>
            /// The old slot's back-reference is cleared before the new slot is stored, so a slot
            /// replaced here no longer points at this block. Assigning null just detaches. The
            /// change notification is raised even when the same slot is assigned again.
            /// </summary>
            public SmartDecoderXP5_1FunctionMappingSlot FunctionMappingSlot2 { get => functionMappingSlot2; set { if(functionMappingSlot2 != null) { functionMappingSlot2.ConnectedFunctionMapping = null; } functionMappingSlot2 = value; if (functionMappingSlot2 != null) { functionMappingSlot2.ConnectedFunctionMapping = this; } OnPropertyChanged("FunctionMappingSlot2"); } }

            /// <summary>
            /// True when any of the seven physical loco outputs, A1 through A7, is among this
            /// block's outputs.
            /// </summary>
            private bool UseLocoMappingLines()
            {
                return OutsPhysical.Contains(eConnectorPhysical.LocoA1) || OutsPhysical.Contains(eConnectorPhysical.LocoA2) || OutsPhysical.Contains(eConnectorPhysical.LocoA3) || OutsPhysical.Contains(eConnectorPhysical.LocoA4)
                    || OutsPhysical.Contains(eConnectorPhysical.LocoA5) || OutsPhysical.Contains(eConnectorPhysical.LocoA6) || OutsPhysical.Contains(eConnectorPhysical.LocoA7);
            }
            /// <summary>
            /// True when this block outputs to any of the physical train-bus outputs A9, A10, A12
            /// or A13, or to any of the logical train-bus schemes 1 through 15.
            /// </summary>
            private bool UseTrainBusMappingLines()
            {
                return OutsPhysical.Contains(eConnectorPhysical.TrainBusA9) || OutsPhysical.Contains(eConnectorPhysical.TrainBusA10) || OutsPhysical.Contains(eConnectorPhysical.TrainBusA12) || OutsPhysical.Contains(eConnectorPhysical.TrainBusA13) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme1) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme2) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme3) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme4) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme5) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme6) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme7) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme8) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme9) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme10) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme11) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme12) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme13) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme14) || OutsLogical.Contains(eConnectorLogical.TrainBusScheme15);
            }

            /// <summary>
            /// Takes its index from the first slot. With no first slot it is byte.MaxValue, which
            /// is 255.
            /// </summary>
            public int Index => FunctionMappingSlot1 != null ? FunctionMappingSlot1.Index : byte.MaxValue;
            /// <summary>
            /// The setter ignores the assigned value and only raises a change notification, so
            /// bindings read the getter again.
            /// </summary>
            public string Name
            {
                get
                {
                    if (Ons.Count == 0)
                    {
                        return Translation.GetTranslation("label.newFunctionMapping", false);
                    }
                    else
                    {
                        // Built from the last entry in Ons. For example, if that entry has Number
                        // 5 and Name "Horn", the result is "F5-Horn".
                        return $"F{Ons[Ons.Count - 1].Number}-{Ons[Ons.Count - 1].Name}";
                    }
                }
                set { OnPropertyChanged(nameof(Name)); }
            }

            /// <summary>
            /// Becomes false once Remove has started, and nothing here sets it back.
            /// </summary>
            public bool CanRemove => !isRemoving;

            public bool Remove()
            {
                // The flag is set first, so CanRemove already reports false while the slots are
                // being detached.
                isRemoving = true;
                FunctionMappingSlot1 = null;
                FunctionMappingSlot2 = null;
                // Decoder must be set here. The block leaves the decoder's list only after its
                // slots are cleared.
                Decoder.functionMappings.Remove(this);
                return true;
            }
            /// <summary>
            /// Only runs Validate, and it always reports success.
            /// </summary>
            public bool Truncate()
            {
                Validate();
                return true;
            }
        }
    }
}
