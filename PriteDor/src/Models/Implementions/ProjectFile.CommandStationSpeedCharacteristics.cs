/*
 * Holds the DCC programming options, the NCE-named command-station flags and the speed settings
 * (internal and extended characteristics, trims, kick pulse, direction-change wait, speed steps)
 * of a decoder project. Each value getter reads only File.Behavior and uses a fixed fallback when
 * the stored value is missing. Each setter writes File.Behavior first and then copies the value to
 * DecoderInternal, but only when it implements the matching interface (IDcc,
 * IDccCommandStationImprovments, IEngineBase or IBaseControlTheory). The Has*, multiplier, maximum
 * and Cv getters ask only the decoder and return fixed fallbacks without one. The reset methods
 * assign through the setters, so both copies change together.
 */
using Newtonsoft.Json.Linq;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.ComponentModel;
using System.Linq;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings, IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {
        /// <summary>
        /// Raw acknowledge pulse length. An unset value reads as 0. Without an IDcc decoder, a new
        /// value is kept only in the project file and nothing is forwarded.
        /// </summary>
        public byte DccAckPulseLength
        {
            get
            {
                return File.Behavior.AckPulseLength ?? 0;
            }
            set
            {
                File.Behavior.AckPulseLength = value;
                if (DecoderInternal is IDcc decoder)
                {
                    decoder.DccAckPulseLength = value;
                }
            }
        }
        /// <summary>
        /// Upper bound for the raw value. It comes from the decoder, or is 255 when DecoderInternal
        /// is missing or is not an IDcc.
        /// </summary>
        public uint DccAckPulseLengthMaximum
        {
            get
            {
                if (!(DecoderInternal is IDcc decoder))
                {
                    return 255;
                }

                return decoder.DccAckPulseLengthMaximum;
            }
        }
        /// <summary>
        /// Scale applied to the raw value for display. With the fallback of 1, a stored 120 shows
        /// as 120.0.
        /// </summary>
        public double DccAckPulseLengthMultiplier
        {
            get
            {
                if (!(DecoderInternal is IDcc decoder))
                {
                    return 1;
                }

                return decoder.DccAckPulseLengthMultiplier;
            }
        }
        /// <summary>
        /// Returns null (the array default) when no IDcc decoder is present, so callers must test
        /// for null before reading the CV list.
        /// </summary>
        public ConfigurationVariable[] DccAckPulseLengthCv
        {
            get
            {
                if (!(DecoderInternal is IDcc decoder))
                {
                    return default;
                }

                return decoder.DccAckPulseLengthCv;
            }
        }
        /// <summary>
        /// Assigning default (0) through the setter updates both the project file and the decoder.
        /// Afterwards the value matches what the getter reports when nothing is stored.
        /// </summary>
        public virtual void DccAckPulseLengthFactoryReset()
        {
            DccAckPulseLength = default;
        }

        /// <summary>
        /// The pattern match short-circuits, so the decoder's own flag is read only after the type
        /// test succeeds. With no decoder, this is false.
        /// </summary>
        public virtual bool HasUseDccProgAddress3
        {
            get
            {
                return DecoderInternal is IDcc decoder && decoder.HasUseDccProgAddress3;
            }
        }
        /// <summary>
        /// Unlike the other flags in this group, an unset value reads as true rather than false.
        /// </summary>
        public bool UseDccProgAddress3
        {
            get
            {
                return File.Behavior.UseDccProgAddress3 ?? true;
            }
            set
            {
                File.Behavior.UseDccProgAddress3 = value;
                if (DecoderInternal is IDcc decoder)
                {
                    decoder.UseDccProgAddress3 = value;
                }
            }
        }
        /// <summary>
        /// Null when there is no IDcc decoder, in the same way as the other Cv getters.
        /// </summary>
        public ConfigurationVariable[] UseDccProgAddress3Cv
        {
            get
            {
                if (!(DecoderInternal is IDcc decoder))
                {
                    return default;
                }

                return decoder.UseDccProgAddress3Cv;
            }
        }
        /// <summary>
        /// Resets to true, the same value the getter falls back to, so a reset project reads the
        /// same as one that never stored the flag.
        /// </summary>
        public virtual void UseDccProgAddress3FactoryReset()
        {
            UseDccProgAddress3 = true;
        }

        /// <summary>
        /// False unless DecoderInternal is an IDcc and reports support itself.
        /// </summary>
        public virtual bool HasDccAcceptProgramingCommandWithoutRepeat
        {
            get
            {
                return DecoderInternal is IDcc decoder && decoder.HasDccAcceptProgramingCommandWithoutRepeat;
            }
        }
        /// <summary>
        /// For bool, the "?? default" gives false when nothing is stored.
        /// </summary>
        public bool DccAcceptProgramingCommandWithoutRepeat
        {
            get
            {
                return File.Behavior.AcceptDccProgramingCommandWithoutRepeat ?? default;
            }
            set
            {
                File.Behavior.AcceptDccProgramingCommandWithoutRepeat = value;
                if (DecoderInternal is IDcc decoder)
                {
                    decoder.DccAcceptProgramingCommandWithoutRepeat = value;
                }
            }
        }
        public ConfigurationVariable[] DccAcceptProgramingCommandWithoutRepeatCv
        {
            get
            {
                if (!(DecoderInternal is IDcc decoder))
                {
                    return default;
                }

                return decoder.DccAcceptProgramingCommandWithoutRepeatCv;
            }
        }
        /// <summary>
        /// Writes false explicitly. This equals the getter fallback, but unlike an unset value, it
        /// is now stored in File.Behavior and sent to the decoder.
        /// </summary>
        public virtual void DccAcceptProgramingCommandWithoutRepeatFactoryReset()
        {
            DccAcceptProgramingCommandWithoutRepeat = false;
        }

        /// <summary>
        /// Tests the separate IDccCommandStationImprovments interface. A decoder that implements
        /// IDcc but not this interface reports false here, even though the DCC options above still
        /// forward to it.
        /// </summary>
        public bool HasNceAcceptDcc28StopAtDcc128Mode
        {
            get
            {
                if (!(DecoderInternal is IDccCommandStationImprovments decoder))
                {
                    return false;
                }

                return decoder.HasNceAcceptDcc28StopAtDcc128Mode;
            }
        }
        /// <summary>
        /// Unset reads as false. The setter forwards only to decoders that implement
        /// IDccCommandStationImprovments.
        /// </summary>
        public bool NceAcceptDcc28StopAtDcc128Mode
        {
            get
            {
                return File.Behavior.NceAcceptDcc28StopAtDcc128Mode ?? false;
            }
            set
            {
                File.Behavior.NceAcceptDcc28StopAtDcc128Mode = value;
                if (DecoderInternal is IDccCommandStationImprovments decoder)
                {
                    decoder.NceAcceptDcc28StopAtDcc128Mode = value;
                }
            }
        }
        /// <summary>
        /// Null without an IDccCommandStationImprovments decoder.
        /// </summary>
        public ConfigurationVariable[] NceAcceptDcc28StopAtDcc128ModeCv
        {
            get
            {
                if (!(DecoderInternal is IDccCommandStationImprovments decoder))
                {
                    return default;
                }

                return decoder.NceAcceptDcc28StopAtDcc128ModeCv;
            }
        }
        /// <summary>
        /// Assigns through the interface, so the call reaches whichever member implements
        /// IDccCommandStationImprovments.NceAcceptDcc28StopAtDcc128Mode for this object. That
        /// member then stores the value and forwards it.
        /// </summary>
        public void NceAcceptDcc28StopAtDcc128ModeFactoryReset()
        {
            (this as IDccCommandStationImprovments).NceAcceptDcc28StopAtDcc128Mode = false;
        }

        /// <summary>
        /// Same type test as the other IDccCommandStationImprovments members: false when the
        /// decoder is missing or does not implement the interface.
        /// </summary>
        public bool HasNceDccLegacyCommandRegistrymodeAndPagedMode
        {
            get
            {
                if (!(DecoderInternal is IDccCommandStationImprovments decoder))
                {
                    return false;
                }

                return decoder.HasNceDccLegacyCommandRegistrymodeAndPagedMode;
            }
        }
        /// <summary>
        /// Unset reads as false. The value is written to the file before the decoder, so the file
        /// copy is updated even when no decoder accepts it.
        /// </summary>
        public bool NceDccLegacyCommandRegistrymodeAndPagedMode
        {
            get
            {
                return File.Behavior.NceDccLegacyCommandRegistrymodeAndPagedMode ?? false;
            }
            set
            {
                File.Behavior.NceDccLegacyCommandRegistrymodeAndPagedMode = value;
                if (DecoderInternal is IDccCommandStationImprovments decoder)
                {
                    decoder.NceDccLegacyCommandRegistrymodeAndPagedMode = value;
                }
            }
        }
        /// <summary>
        /// Null when the decoder lacks IDccCommandStationImprovments.
        /// </summary>
        public ConfigurationVariable[] NceDccLegacyCommandRegistrymodeAndPagedModeCv
        {
            get
            {
                if (!(DecoderInternal is IDccCommandStationImprovments decoder))
                {
                    return default;
                }

                return decoder.NceDccLegacyCommandRegistrymodeAndPagedModeCv;
            }
        }
        /// <summary>
        /// Routed through the interface like the reset above, so the stored flag and the decoder
        /// both become false.
        /// </summary>
        public void NceDccLegacyCommandRegistrymodeAndPagedModeFactoryReset()
        {
            (this as IDccCommandStationImprovments).NceDccLegacyCommandRegistrymodeAndPagedMode = false;
        }



        /// <summary>
        /// The members from here down (except the kick pulse ones) depend on IEngineBase rather
        /// than the DCC interfaces.
        /// </summary>
        public virtual bool HasUsedInternalSpeedCharacteristics
        {
            get
            {
                return DecoderInternal is IEngineBase decoder && decoder.HasUsedInternalSpeedCharacteristics;
            }
        }
        /// <summary>
        /// Raw selector byte. Unset reads as 0, the same value the reset writes.
        /// </summary>
        public virtual byte UsedInternalSpeedCharacteristics
        {
            get
            {
                return File.Behavior.UsedInternalSpeedCharacteristics ?? 0;
            }
            set
            {
                File.Behavior.UsedInternalSpeedCharacteristics = value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.UsedInternalSpeedCharacteristics = value;
                }
            }
        }
        /// <summary>
        /// Virtual like the value property, so a subclass can replace the CV list. Null without an
        /// IEngineBase decoder.
        /// </summary>
        public virtual ConfigurationVariable[] UsedInternalSpeedCharacteristicsCv
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return default;
                }

                return decoder.UsedInternalSpeedCharacteristicsCv;
            }
        }
        public virtual void UsedInternalSpeedCharacteristicsFactoryReset()
        {
            UsedInternalSpeedCharacteristics = 0;
        }

        /// <summary>
        /// False when there is no IEngineBase decoder or the decoder does not report the option.
        /// </summary>
        public virtual bool HasUseExtendedSpeedCharacteristics
        {
            get
            {
                return DecoderInternal is IEngineBase decoder && decoder.HasUseExtendedSpeedCharacteristics;
            }
        }
        /// <summary>
        /// Read-only and asked only of the decoder, with no copy in File.Behavior. It is false
        /// whenever DecoderInternal is not an IEngineBase.
        /// </summary>
        public virtual bool ExtendedSpeedDependsOnEngineVoltageSettings
        {
            get
            {
                return DecoderInternal is IEngineBase decoder && decoder.ExtendedSpeedDependsOnEngineVoltageSettings;
            }
        }
        /// <summary>
        /// Unset reads as false. The setter stores the value and then forwards it to an IEngineBase
        /// decoder.
        /// </summary>
        public bool UseExtendedSpeedCharacteristics
        {
            get
            {
                return File.Behavior.UseExtendedSpeedCharacteristics ?? default;
            }
            set
            {
                File.Behavior.UseExtendedSpeedCharacteristics = value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.UseExtendedSpeedCharacteristics = value;
                }
            }
        }
        public ConfigurationVariable[] UseExtendedSpeedCharacteristicsCv
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return default;
                }

                return decoder.UseExtendedSpeedCharacteristicsCv;
            }
        }
        /// <summary>
        /// Goes through the IEngineBase interface, so the implementing member both stores false and
        /// forwards it.
        /// </summary>
        public void UseExtendedSpeedCharacteristicsFactoryReset()
        {
            (this as IEngineBase).UseExtendedSpeedCharacteristics = false;
        }

        /// <summary>
        /// Support test for the forward trim. Like the reverse trim below, it needs an IEngineBase
        /// decoder.
        /// </summary>
        public virtual bool HasSpeedTrimForward
        {
            get
            {
                return DecoderInternal is IEngineBase decoder && decoder.HasSpeedTrimForward;
            }
        }
        /// <summary>
        /// Raw forward trim byte. Unset reads as 0.
        /// </summary>
        public byte SpeedTrimForward
        {
            get
            {
                return File.Behavior.SpeedTrimForward ?? 0;
            }
            set
            {
                File.Behavior.SpeedTrimForward = value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedTrimForward = value;
                }
            }
        }
        /// <summary>
        /// Display scale. With the fallback factor, a raw 255 gives 255 × 0.3922 ≈ 100.01.
        /// </summary>
        public double SpeedTrimForwardMultiplier
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return 0.3922;
                }

                return decoder.SpeedTrimForwardMultiplier;
            }
        }
        /// <summary>
        /// Upper bound for the raw trim, 255 without a decoder. This is the largest value a byte
        /// can hold.
        /// </summary>
        public uint SpeedTrimForwardMaximum
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return 255u;
                }

                return decoder.SpeedTrimForwardMaximum;
            }
        }
        /// <summary>
        /// Null without an IEngineBase decoder.
        /// </summary>
        public ConfigurationVariable[] SpeedTrimForwardCv
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return default;
                }

                return decoder.SpeedTrimForwardCv;
            }
        }
        /// <summary>
        /// Resetting to 0 through the interface setter also clears the decoder's forward trim.
        /// </summary>
        public void SpeedTrimForwardFactoryReset()
        {
            (this as IEngineBase).SpeedTrimForward = 0;
        }

        /// <summary>
        /// Mirror of the forward trim check, for the reverse direction.
        /// </summary>
        public virtual bool HasSpeedTrimReverse
        {
            get
            {
                return DecoderInternal is IEngineBase decoder && decoder.HasSpeedTrimReverse;
            }
        }
        /// <summary>
        /// Stored separately from the forward trim, so the two directions can differ. Unset reads
        /// as 0.
        /// </summary>
        public byte SpeedTrimReverse
        {
            get
            {
                return File.Behavior.SpeedTrimReverse ?? 0;
            }
            set
            {
                File.Behavior.SpeedTrimReverse = value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedTrimReverse = value;
                }
            }
        }
        /// <summary>
        /// Same fallback scale as the forward trim, so both directions display on the same scale
        /// without a decoder.
        /// </summary>
        public double SpeedTrimReverseMultiplier
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return 0.3922;
                }

                return decoder.SpeedTrimReverseMultiplier;
            }
        }
        /// <summary>
        /// Fallback bound of 255, as for the forward trim.
        /// </summary>
        public uint SpeedTrimReverseMaximum
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return 255u;
                }

                return decoder.SpeedTrimReverseMaximum;
            }
        }
        /// <summary>
        /// Null without an IEngineBase decoder.
        /// </summary>
        public ConfigurationVariable[] SpeedTrimReverseCv
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return default;
                }

                return decoder.SpeedTrimReverseCv;
            }
        }
        /// <summary>
        /// Clears only the reverse trim. The forward trim keeps its value.
        /// </summary>
        public void SpeedTrimReverseFactoryReset()
        {
            (this as IEngineBase).SpeedTrimReverse = 0;
        }

        /// <summary>
        /// Kick pulse depends on IBaseControlTheory, not IEngineBase. A decoder must implement that
        /// interface for this to report true.
        /// </summary>
        public virtual bool HasKickPulse
        {
            get
            {
                return DecoderInternal is IBaseControlTheory decoder && decoder.HasKickPulse;
            }
        }
        /// <summary>
        /// Exposed as uint but stored in File.Behavior as a byte. Unset reads as 0.
        /// </summary>
        public uint KickPulse
        {
            get
            {
                return File.Behavior.KickPulse ?? 0;
            }
            set
            {
                // The byte cast keeps only the low 8 bits in an unchecked context. A value of 300
                // is stored as 44, while the decoder still receives 300. Values up to the fallback
                // maximum of 255 are kept unchanged.
                File.Behavior.KickPulse = (byte)value;
                if (DecoderInternal is IBaseControlTheory decoder)
                {
                    decoder.KickPulse = value;
                }
            }
        }
        /// <summary>
        /// The fallback scale of 1 shows the raw value as is.
        /// </summary>
        public double KickPulseMultiplier
        {
            get
            {
                if (!(DecoderInternal is IBaseControlTheory decoder))
                {
                    return 1;
                }

                return decoder.KickPulseMultiplier;
            }
        }
        /// <summary>
        /// A bound of 255 without a decoder keeps set values within the byte that File.Behavior
        /// stores.
        /// </summary>
        public uint KickPulseMaximum
        {
            get
            {
                if (!(DecoderInternal is IBaseControlTheory decoder))
                {
                    return 255u;
                }

                return decoder.KickPulseMaximum;
            }
        }
        /// <summary>
        /// Null without an IBaseControlTheory decoder.
        /// </summary>
        public ConfigurationVariable[] KickPulseCv
        {
            get
            {
                if (!(DecoderInternal is IBaseControlTheory decoder))
                {
                    return default;
                }

                return decoder.KickPulseCv;
            }
        }
        /// <summary>
        /// Resets through IBaseControlTheory, so the stored byte and the decoder both become 0.
        /// </summary>
        public void KickPulseFactoryReset()
        {
            (this as IBaseControlTheory).KickPulse = 0;
        }

        /// <summary>
        /// Support for the direction-change wait needs an IEngineBase decoder.
        /// </summary>
        public virtual bool HasWaitTimeOnDirectionChange
        {
            get
            {
                return DecoderInternal is IEngineBase decoder && decoder.HasWaitTimeOnDirectionChange;
            }
        }
        /// <summary>
        /// Unset reads as 50 rather than 0. This is the same value the reset writes.
        /// </summary>
        public uint WaitTimeOnDirectionChange
        {
            get
            {
                return File.Behavior.WaitTimeOnDirectionChange ?? 50;
            }
            set
            {
                // Narrowed to byte in the same way as KickPulse. Values above 255 wrap in the
                // stored copy, while the decoder receives the full uint.
                File.Behavior.WaitTimeOnDirectionChange = (byte)value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.WaitTimeOnDirectionChange = value;
                }
            }
        }
        /// <summary>
        /// With the fallback factor, the default raw value gives 50 × 0.01 = 0.5.
        /// </summary>
        public double WaitTimeOnDirectionChangeMultiplier
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return 0.01;
                }

                return decoder.WaitTimeOnDirectionChangeMultiplier;
            }
        }
        /// <summary>
        /// Fallback bound of 255, which fits the byte storage.
        /// </summary>
        public uint WaitTimeOnDirectionChangeMaximum
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return 255u;
                }

                return decoder.WaitTimeOnDirectionChangeMaximum;
            }
        }
        /// <summary>
        /// Null without an IEngineBase decoder.
        /// </summary>
        public ConfigurationVariable[] WaitTimeOnDirectionChangeCv
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return default;
                }

                return decoder.WaitTimeOnDirectionChangeCv;
            }
        }
        /// <summary>
        /// Restores 50 through the interface setter, matching the getter fallback.
        /// </summary>
        public void WaitTimeOnDirectionChangeFactoryReset()
        {
            (this as IEngineBase).WaitTimeOnDirectionChange = 50;
        }

        /// <summary>
        /// One scale shared by all speed steps. With the fallback factor, step value 255 gives
        /// about 100.01.
        /// </summary>
        public double SpeedStepsMultiplier
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return 0.3922;
                }

                return decoder.SpeedStepsMultiplier;
            }
        }
        /// <summary>
        /// Fallback bound of 255, equal to the last value written by
        /// ExtendedSpeedStepsFactoryReset.
        /// </summary>
        public uint SpeedStepsMaximum
        {
            get
            {
                if (!(DecoderInternal is IEngineBase decoder))
                {
                    return 255;
                }

                return decoder.SpeedStepsMaximum;
            }
        }
        /// <summary>
        /// Writes a rising curve from 1 to 255 through the step setters, in order. Each setter also
        /// forwards its step to an IEngineBase decoder. Setting SpeedStep1 first pads an empty list
        /// to two entries, and each later setter adds only the entries it still needs.
        /// </summary>
        public void ExtendedSpeedStepsFactoryReset()
        {
            SpeedStep1 = 1;
            SpeedStep2 = 9;
            SpeedStep3 = 18;
            SpeedStep4 = 28;
            SpeedStep5 = 37;
            SpeedStep6 = 47;
            SpeedStep7 = 56;
            SpeedStep8 = 66;
            SpeedStep9 = 75;
            SpeedStep10 = 86;
            SpeedStep11 = 94;
            SpeedStep12 = 103;
            SpeedStep13 = 113;
            SpeedStep14 = 122;
            SpeedStep15 = 132;
            SpeedStep16 = 141;
            SpeedStep17 = 151;
            SpeedStep18 = 160;
            SpeedStep19 = 170;
            SpeedStep20 = 179;
            SpeedStep21 = 188;
            SpeedStep22 = 198;
            SpeedStep23 = 207;
            SpeedStep24 = 217;
            SpeedStep25 = 226;
            SpeedStep26 = 236;
            SpeedStep27 = 245;
            SpeedStep28 = 255;
        }
        /// <summary>
        /// The fallback of 1 applies only while SpeedSteps is empty. Once any step has been set,
        /// index 0 holds either the stored value or padding 0.
        /// </summary>
        public byte SpeedStep1
        {
            get
            {
                return (File.Behavior.SpeedSteps.Count > 0 ? File.Behavior.SpeedSteps[0] : 1).Value;
            }
            set
            {
                // Pads to one more entry than the target index needs. For an empty list, setting
                // this step leaves [value, 0], so SpeedStep2 then reads 0 instead of its fallback
                // 2.
                while (File.Behavior.SpeedSteps.Count < 2)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }
                // Written before the decoder copy, so the project keeps the value even without an
                // IEngineBase decoder.
                File.Behavior.SpeedSteps[0] = value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep1 = value;
                }
            }
        }
        /// <summary>
        /// Index 1 of SpeedSteps.
        /// </summary>
        public byte SpeedStep2
        {
            get
            {
                // Fallback 2 is used only while the list has fewer than two entries. It differs
                // from the reset value of 9.
                return (File.Behavior.SpeedSteps.Count > 1 ? File.Behavior.SpeedSteps[1] : 2).Value;
            }
            set
            {
                // For an empty list, setting this step gives [0, value, 0], so SpeedStep1 reads 0
                // and SpeedStep3 reads 0, not their fallbacks.
                while (File.Behavior.SpeedSteps.Count < 3)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }
                File.Behavior.SpeedSteps[1] = value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep2 = value;
                }
            }
        }
        /// <summary>
        /// Index 2 of SpeedSteps.
        /// </summary>
        public byte SpeedStep3
        {
            get
            {
                // The fallback of 4 applies only with fewer than three entries. The reset writes
                // 18 instead.
                return (File.Behavior.SpeedSteps.Count > 2 ? File.Behavior.SpeedSteps[2] : 4).Value;
            }
            set
            {
                // Grows the list to four entries. From empty, the result is [0, 0, value, 0],
                // which also replaces the fallback 7 of SpeedStep4 with 0.
                while (File.Behavior.SpeedSteps.Count < 4)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }
                File.Behavior.SpeedSteps[2] = value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep3 = value;
                }
            }
        }
        /// <summary>
        /// Index 3 of SpeedSteps.
        /// </summary>
        public byte SpeedStep4
        {
            get
            {
                // The fallback of 7 is used only while the list has at most three entries.
                return (File.Behavior.SpeedSteps.Count > 3 ? File.Behavior.SpeedSteps[3] : 7).Value;
            }
            set
            {
                // Pads to five entries, so SpeedStep5 then reads the padding 0 instead of its
                // fallback 10.
                while (File.Behavior.SpeedSteps.Count < 5)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }
                File.Behavior.SpeedSteps[3] = value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep4 = value;
                }
            }
        }
        /// <summary>
        /// Index 4 of SpeedSteps.
        /// </summary>
        public byte SpeedStep5
        {
            get
            {
                // The fallback of 10 is used only while fewer than five entries exist. The reset
                // curve writes 37 here.
                return (File.Behavior.SpeedSteps.Count > 4 ? File.Behavior.SpeedSteps[4] : 10).Value;
            }
            set
            {
                // Pads to six entries. Every padded slot is 0, not the getter fallbacks, so steps
                // that were never set read 0 from then on.
                while (File.Behavior.SpeedSteps.Count < 6)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }
                File.Behavior.SpeedSteps[4] = value;
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep5 = value;
                }
            }
        }
    }
}
