/*
 * Holds a project's engine voltage, speed adjust, speed rate and DCC speed-step settings. Each
 * value lives in a nullable field of File.Behavior and is copied onto the current decoder model
 * when DecoderInternal implements IEngineBase, or IDcc for the speed-step members. Getters for
 * stored values return a fixed default when the field is null. Capability, range, multiplier and
 * CV getters ask the decoder and return false, constants or null when it lacks the interface.
 * Setters write the project field first and then forward the same value to the decoder. Factory
 * resets assign through those setters, taking defaults from File.SolderaProduct.CVs, from the
 * decoder's own reset, or from constants.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged,
                               IProject,
                               IProjectInformation,
                               IDecoder,
                               IDcc,
                               IDccCommandStationImprovments,
                               IRailcom,
                               IMM,
                               ISelectrix,
                               IMfx,
                               IRadio,
                               IDirectCurrent,
                               IEngineBase,
                               IAnalog,
                               IEngineDirectCurrent,
                               IFunctionKeys,
                               IFunctionKeyManipulation,
                               IFunctionMappings,
                               IABC,
                               IDC,
                               IConstantBrakingDistance,
                               IHLU,
                               IShuntingTango,
                               IIntellimatic,
                               IConnectors,
                               IExtendedBlinkGenerators,
                               IBlinkGenerator1,
                               IBlinkGenerator2,
                               IBlinkGenerator3,
                               IBlinkGenerator4,
                               ICoupling,
                               IEnergySavingLamp,
                               IFade,
                               IAutoOff,
                               IFireboxesFlicker,
                               INeonLight,
                               IServo1,
                               IServo2,
                               IServo3,
                               IServo4,
                               IServo5,
                               IServo6,
                               ISmokeUnit,
                               IWatchdog,
                               ISounds,
                               IBaseControlTheory,
                               IDynamicPeriode,
                               ISX,
                               IPID,
                               ILissy,
                               ILoadControl,
                               ISoundFader,
                               ISoundPitch,
                               ISoundTrigger,
                               ISoundVolume,
                               ISoundRandomizer,
                               ISoundVolumeControl,
                               ISoundDucking,
                               ISoundNoiseGate,
                               ISoundStageAlternativeProcessing,
                               IPrint,
                               IConfigurationVariables,
                               IPowerManagement,
                               ISimulation,
                               IEngineSpeedRate2,
                               IEngineSpeedRate3,
                               IConsumption1,
                               ISoundSpeedStep,
                               IFunctionKeyEventTrigger1,
                               IFunctionKeyEventTrigger2,
                               IControlTheoryXP5_1,
                               IEquipments,
                               ITrainBusMapping
    {
        // Virtual, so derived projects can replace the rule. It is false when DecoderInternal is
        // null or is not an IEngineBase, because the pattern match fails before the decoder's own
        // flag is read.
        public virtual bool CanEngineDirectionToggled
        {
            get {
                return DecoderInternal is IEngineBase engine && engine.CanEngineDirectionToggled;
            }
        }
        // The stored toggle state belongs to the project, not the decoder: a null field in
        // File.Behavior reads as false, which is bool's default.
        public bool IsEngineDirectionToggled
        {
            get {
                return File.Behavior.IsEngineDirectionToggled ?? default;
            }
            // The project copy is written before the decoder copy. With no engine decoder the
            // value is still kept in File.Behavior and read back from there. No change
            // notification is raised here, so bound views are not told about the new value by this
            // setter.
            set {
                File.Behavior.IsEngineDirectionToggled = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.IsEngineDirectionToggled = value;
                }
            }
        }
        // Gives the decoder's CV list for this setting, or null when there is no engine decoder;
        // callers must handle a null array.
        public ConfigurationVariable[] IsEngineDirectionToggledCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.IsEngineDirectionToggledCv;
            }
        }
        // Takes the product default from File.SolderaProduct.CVs and uses false when that field is
        // null. Any exception thrown while walking that chain, including a null reference, is
        // caught and also yields false. Assigning through the property updates both File.Behavior
        // and the decoder.
        public void IsEngineDirectionToggledFactoryReset()
        {
            try
            {
                IsEngineDirectionToggled = File.SolderaProduct.CVs.IsEngineDirectionToggled ?? default;
            }
            catch(Exception)
            {
                IsEngineDirectionToggled = false;
            }
        }

        // Same capability pattern as the other Has members: false without an IEngineBase decoder,
        // otherwise whatever the decoder reports.
        public bool HasEngineVoltageMinimum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return false;
                }

                return engine.HasEngineVoltageMinimum;
            }
        }
        // A missing stored value reads as 1, the same value the factory reset falls back to, so an
        // untouched project and a reset one with no product default agree. Example: field null,
        // getter gives 1; setting 10 stores 10 and sends 10 to the decoder.
        public byte EngineVoltageMinimum
        {
            get {
                return File.Behavior.EngineVoltageMinimum ?? 1;
            }
            set {
                File.Behavior.EngineVoltageMinimum = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.EngineVoltageMinimum = value;
                }
            }
        }
        // Factor reported by the decoder for this setting. Without an engine decoder a fixed
        // constant is returned, the same constant used by the medium, maximum and speed rate
        // multipliers.
        public double EngineVoltageMinimumMultiplier
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 0.3922;
                }

                return engine.EngineVoltageMinimumMultiplier;
            }
        }
        // Upper limit for the raw value. The fallback 255 equals byte.MaxValue, so every value the
        // byte property can hold stays within it when no decoder is present.
        public uint EngineVoltageMinimumMaximum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 255;
                }

                return engine.EngineVoltageMinimumMaximum;
            }
        }
        // Null when no engine decoder is loaded, as with every CV getter in this class.
        public ConfigurationVariable[] EngineVoltageMinimumCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.EngineVoltageMinimumCv;
            }
        }
        // Example: if the product CVs hold 12, the project and the decoder both receive 12. If
        // they hold null, or reading them throws, both receive 1.
        public void EngineVoltageMinimumFactoryReset()
        {
            try
            {
                EngineVoltageMinimum = File.SolderaProduct.CVs.EngineVoltageMinimum ?? 1;
            }
            catch(Exception)
            {
                EngineVoltageMinimum = 1;
            }
        }

        // False without an IEngineBase decoder; otherwise the decoder decides whether a medium
        // voltage point exists.
        public bool HasEngineVoltageMedium
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return false;
                }

                return engine.HasEngineVoltageMedium;
            }
        }
        // An empty field reads as 24; the factory reset uses 24 in both its null case and its
        // exception case, keeping the three defaults equal.
        public byte EngineVoltageMedium
        {
            get {
                return File.Behavior.EngineVoltageMedium ?? 24;
            }
            set {
                File.Behavior.EngineVoltageMedium = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.EngineVoltageMedium = value;
                }
            }
        }
        // Same fallback constant as the minimum multiplier when the decoder lacks IEngineBase.
        public double EngineVoltageMediumMultiplier
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 0.3922;
                }

                return engine.EngineVoltageMediumMultiplier;
            }
        }
        // Fallback limit of 255 covers the full byte range of EngineVoltageMedium.
        public uint EngineVoltageMediumMaximum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 255;
                }

                return engine.EngineVoltageMediumMaximum;
            }
        }
        public ConfigurationVariable[] EngineVoltageMediumCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.EngineVoltageMediumCv;
            }
        }
        // Any exception from reading File.SolderaProduct.CVs is swallowed and replaced by 24, so
        // the reset does not throw on its reads; the assignment itself goes through the normal
        // setter.
        public void EngineVoltageMediumFactoryReset()
        {
            try
            {
                EngineVoltageMedium = File.SolderaProduct.CVs.EngineVoltageMedium ?? 24;
            }
            catch(Exception)
            {
                EngineVoltageMedium = 24;
            }
        }

        // Reports decoder support for a maximum voltage value; false without an engine decoder.
        public bool HasEngineVoltageMaximum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return false;
                }

                return engine.HasEngineVoltageMaximum;
            }
        }
        // An empty field reads as 48, the value both branches of the factory reset also use.
        public byte EngineVoltageMaximum
        {
            get {
                return File.Behavior.EngineVoltageMaximum ?? 48;
            }
            set {
                File.Behavior.EngineVoltageMaximum = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.EngineVoltageMaximum = value;
                }
            }
        }
        // Constant fallback when no engine decoder is attached, otherwise the decoder's own
        // factor.
        public double EngineVoltageMaximumMultiplier
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 0.3922;
                }

                return engine.EngineVoltageMaximumMultiplier;
            }
        }
        // 255 fallback, matching the byte range of the stored value.
        public uint EngineVoltageMaximumMaximum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 255;
                }

                return engine.EngineVoltageMaximumMaximum;
            }
        }
        public ConfigurationVariable[] EngineVoltageMaximumCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.EngineVoltageMaximumCv;
            }
        }
        // The main maximum is reset first, from the product CVs or 48. After that the two
        // alternative maxima are handled.
        public void EngineVoltageMaximumFactoryReset()
        {
            try
            {
                EngineVoltageMaximum = File.SolderaProduct.CVs.EngineVoltageMaximum ?? 48;
            }
            catch(Exception)
            {
                EngineVoltageMaximum = 48;
            }

            // The alternatives are cleared to 0 only when the decoder reports support for them;
            // otherwise their stored values are left as they were.
            if(HasEngineVoltageMaximumAlternativ)
            {
                EngineVoltageMaximumAlternativeForward = 0;
                EngineVoltageMaximumAlternativeBackward = 0;
            }
        }

        // Support flag used by EngineVoltageMaximumFactoryReset to decide whether the directional
        // alternatives are cleared.
        public bool HasEngineVoltageMaximumAlternativ
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return false;
                }

                return engine.HasEngineVoltageMaximumAlternativ;
            }
        }
        // The forward value reads as 0 when unset, through byte's default. The backward value
        // reads as 48, so an empty project shows different defaults for the two directions, while
        // a factory reset sets both to 0.
        public byte EngineVoltageMaximumAlternativeForward
        {
            get {
                return File.Behavior.EngineVoltageMaximumAlternativeForward ?? default;
            }
            set {
                // Stored in File.Behavior even when the decoder has no alternative support,
                // because this setter does not check HasEngineVoltageMaximumAlternativ.
                File.Behavior.EngineVoltageMaximumAlternativeForward = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.EngineVoltageMaximumAlternativeForward = value;
                }
            }
        }
        // Null without an engine decoder.
        public ConfigurationVariable[] EngineVoltageMaximumAlternativeForwardCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.EngineVoltageMaximumAlternativeForwardCv;
            }
        }
        // Unset reads as 48, unlike the forward counterpart's 0.
        public byte EngineVoltageMaximumAlternativeBackward
        {
            get {
                return File.Behavior.EngineVoltageMaximumAlternativeBackward ?? 48;
            }
            set {
                // Same write order as the other setters: project field, then the decoder if it is
                // an IEngineBase.
                File.Behavior.EngineVoltageMaximumAlternativeBackward = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.EngineVoltageMaximumAlternativeBackward = value;
                }
            }
        }
        public ConfigurationVariable[] EngineVoltageMaximumAlternativeBackwardCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.EngineVoltageMaximumAlternativeBackwardCv;
            }
        }

        // Virtual capability flag for speed adjust acceleration; false without an engine decoder.
        public virtual bool HasSpeedAdjustAcceleration
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return false;
                }

                return engine.HasSpeedAdjustAcceleration;
            }
        }
        // Held as a nullable int rather than a byte; a null field reads as 0. Virtual, so derived
        // classes can change storage or forwarding.
        public virtual int SpeedAdjustAcceleration
        {
            get {
                return File.Behavior.SpeedAdjustAcceleration ?? default;
            }
            set {
                File.Behavior.SpeedAdjustAcceleration = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.SpeedAdjustAcceleration = value;
                }
            }
        }
        // Fallback range without a decoder is 0 to 1, given by this member and the Maximum below.
        public virtual int SpeedAdjustAccelerationMinimum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 0;
                }

                return engine.SpeedAdjustAccelerationMinimum;
            }
        }
        // Fallback upper limit 1, paired with the minimum 0 above.
        public virtual int SpeedAdjustAccelerationMaximum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 1;
                }

                return engine.SpeedAdjustAccelerationMaximum;
            }
        }
        // A neutral factor of 1 is used when the decoder lacks IEngineBase, so raw values are not
        // scaled.
        public virtual double SpeedAdjustAccelerationMultiplier
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 1d;
                }

                return engine.SpeedAdjustAccelerationMultiplier;
            }
        }
        // Null without an engine decoder.
        public virtual ConfigurationVariable[] SpeedAdjustAccelerationCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.SpeedAdjustAccelerationCv;
            }
        }
        // Unlike the CV-based resets, the default comes from the decoder. Its own reset runs
        // first, then its resulting value is copied into the project through the setter, which
        // stores it in File.Behavior and writes the same value back to the decoder. Swapping these
        // two steps would copy the value from before the reset. Without an engine decoder the
        // project value becomes 0, matching the getter's default.
        public virtual void SpeedAdjustAccelerationFactoryReset()
        {
            if(DecoderInternal is IEngineBase engine)
            {
                engine.SpeedAdjustAccelerationFactoryReset();
                SpeedAdjustAcceleration = engine.SpeedAdjustAcceleration;
            }
            else
            {
                SpeedAdjustAcceleration = 0;
            }
        }

        // Virtual capability flag; false without an engine decoder.
        public virtual bool HasSpeedAdjustDeceleration
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return false;
                }

                return engine.HasSpeedAdjustDeceleration;
            }
        }
        // Nullable int in File.Behavior; null reads as 0, the same as the acceleration
        // counterpart.
        public virtual int SpeedAdjustDeceleration
        {
            get {
                return File.Behavior.SpeedAdjustDeceleration ?? default;
            }
            set {
                File.Behavior.SpeedAdjustDeceleration = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.SpeedAdjustDeceleration = value;
                }
            }
        }
        // Fallback minimum 0 when no engine decoder exists.
        public virtual int SpeedAdjustDecelerationMinimum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 0;
                }

                return engine.SpeedAdjustDecelerationMinimum;
            }
        }
        // Fallback maximum 1, giving the same 0 to 1 range as acceleration.
        public virtual int SpeedAdjustDecelerationMaximum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 1;
                }

                return engine.SpeedAdjustDecelerationMaximum;
            }
        }
        // Neutral factor 1 without a decoder.
        public virtual double SpeedAdjustDecelerationMultiplier
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 1d;
                }

                return engine.SpeedAdjustDecelerationMultiplier;
            }
        }
        // Null without an engine decoder.
        public virtual ConfigurationVariable[] SpeedAdjustDecelerationCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.SpeedAdjustDecelerationCv;
            }
        }
        // Follows the acceleration reset: the decoder resets itself first and its new value is
        // then copied back through the setter; with no decoder the value is set to 0.
        public virtual void SpeedAdjustDecelerationFactoryReset()
        {
            if(DecoderInternal is IEngineBase engine)
            {
                engine.SpeedAdjustDecelerationFactoryReset();
                SpeedAdjustDeceleration = engine.SpeedAdjustDeceleration;
            }
            else
            {
                SpeedAdjustDeceleration = 0;
            }
        }

        // Short-circuit form of the capability check: the decoder's flag is read only after the
        // pattern match succeeds.
        public virtual bool HasSpeedRateAcceleration
        {
            get {
                return DecoderInternal is IEngineBase engine && engine.HasSpeedRateAcceleration;
            }
        }
        // An empty field reads as 5, the same default the factory reset applies.
        public byte SpeedRateAcceleration
        {
            get {
                return File.Behavior.SpeedRateAcceleration ?? 5;
            }
            set {
                File.Behavior.SpeedRateAcceleration = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.SpeedRateAcceleration = value;
                }
            }
        }
        // Fallback factor without an engine decoder, shared with the engine voltage multipliers.
        public double SpeedRateAccelerationMultiplier
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 0.3922;
                }

                return engine.SpeedRateAccelerationMultiplier;
            }
        }
        // 255 fallback, covering the byte range.
        public uint SpeedRateAccelerationMaximum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 255;
                }

                return engine.SpeedRateAccelerationMaximum;
            }
        }
        // Null without an engine decoder.
        public ConfigurationVariable[] SpeedRateAccelerationCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.SpeedRateAccelerationCv;
            }
        }
        // Example: product CVs hold 20, so project and decoder become 20; the field is null or
        // reading it throws, so both become 5.
        public void SpeedRateAccelerationFactoryReset()
        {
            try
            {
                SpeedRateAcceleration = File.SolderaProduct.CVs.SpeedRateAcceleration ?? 5;
            }
            catch(Exception)
            {
                SpeedRateAcceleration = 5;
            }
        }

        // Virtual capability flag; false without an engine decoder.
        public virtual bool HasSpeedRateDeceleration
        {
            get {
                return DecoderInternal is IEngineBase engine && engine.HasSpeedRateDeceleration;
            }
        }
        // Default 5 for an empty field, matching the acceleration rate.
        public byte SpeedRateDeceleration
        {
            get {
                return File.Behavior.SpeedRateDeceleration ?? 5;
            }
            set {
                File.Behavior.SpeedRateDeceleration = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.SpeedRateDeceleration = value;
                }
            }
        }
        // Constant fallback factor without an engine decoder.
        public double SpeedRateDecelerationMultiplier
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 0.3922;
                }

                return engine.SpeedRateDecelerationMultiplier;
            }
        }
        // 255 fallback limit without a decoder.
        public uint SpeedRateDecelerationMaximum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 255;
                }

                return engine.SpeedRateDecelerationMaximum;
            }
        }
        // Null without an engine decoder.
        public ConfigurationVariable[] SpeedRateDecelerationCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.SpeedRateDecelerationCv;
            }
        }
        // Reads the product default and falls back to 5 on null or on any exception.
        public void SpeedRateDecelerationFactoryReset()
        {
            try
            {
                SpeedRateDeceleration = File.SolderaProduct.CVs.SpeedRateDeceleration ?? 5;
            }
            catch(Exception)
            {
                SpeedRateDeceleration = 5;
            }
        }

        // False without an IEngineBase decoder.
        public bool HasSpeedRateSmoothAcceleration
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return false;
                }

                return engine.HasSpeedRateSmoothAcceleration;
            }
        }
        // Stored in File.Behavior.StartStoppSmallestAcceleration rather than in a field of the
        // same name; a null field reads as 64.
        public byte SpeedRateSmoothAcceleration
        {
            get {
                return File.Behavior.StartStoppSmallestAcceleration ?? 64;
            }
            set {
                File.Behavior.StartStoppSmallestAcceleration = value;
                if(DecoderInternal is IEngineBase engine)
                {
                    engine.SpeedRateSmoothAcceleration = value;
                }

                // This is the only setter in the file that raises PropertyChanged. Bindings
                // therefore refresh after any assignment to this property, including the one made
                // by its factory reset.
                OnPropertyChanged(nameof(SpeedRateSmoothAcceleration));
            }
        }
        // Without an engine decoder the limit falls back to 0, not to the 255 used by the other
        // byte settings.
        public uint SpeedRateSmoothAccelerationMaximum
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return 0;
                }

                return engine.SpeedRateSmoothAccelerationMaximum;
            }
        }
        // Null without an engine decoder.
        public ConfigurationVariable[] SpeedRateSmoothAccelerationCv
        {
            get {
                if(DecoderInternal is not IEngineBase engine)
                {
                    return null;
                }

                return engine.SpeedRateSmoothAccelerationCv;
            }
        }
        // Ignores File.SolderaProduct.CVs and always assigns 64, the value the getter shows for an
        // empty field. The setter forwards it to the decoder and raises the change notification.
        public void SpeedRateSmoothAccelerationFactoryReset()
        {
            SpeedRateSmoothAcceleration = 64;
        }

        // Checks IDcc rather than IEngineBase, so a decoder can allow this without the engine
        // interface. False when DecoderInternal is not an IDcc.
        public virtual bool CanSwitchSpeedSteps14_28
        {
            get {
                return DecoderInternal is IDcc dcc && dcc.CanSwitchSpeedSteps14_28;
            }
        }
        // Stored as File.Behavior.HasSpeedSteps28; a null field reads as true, the same value the
        // factory reset assigns.
        public bool IsSpeedSteps28Enabled
        {
            get {
                return File.Behavior.HasSpeedSteps28 ?? true;
            }
            set {
                // The project copy is updated even when the decoder is not an IDcc, so the choice
                // survives without a DCC decoder.
                File.Behavior.HasSpeedSteps28 = value;
                if(DecoderInternal is IDcc dcc)
                {
                    dcc.IsSpeedSteps28Enabled = value;
                }
            }
        }
        // Null when the decoder does not implement IDcc.
        public ConfigurationVariable[] IsSpeedSteps28EnabledCv
        {
            get {
                if(DecoderInternal is not IDcc dcc)
                {
                    return null;
                }

                return dcc.IsSpeedSteps28EnabledCv;
            }
        }
        // Virtual; sets a fixed true through the property, which updates both File.Behavior and an
        // IDcc decoder, and does not consult product CVs.
        public virtual void IsSpeedSteps28EnabledFactoryReset()
        {
            IsSpeedSteps28Enabled = true;
        }

        // True only when the decoder implements IDcc and itself reports support; otherwise false.
        public virtual bool HasDccAckPulseLength
        {
            get {
                return DecoderInternal is IDcc dcc && dcc.HasDccAckPulseLength;
            }
        }
    }
}
