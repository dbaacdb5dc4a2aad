/*
 * Declares a decoder class that extends BaseDecoder and implements a long list of interface
 * contracts. These cover motor control theory, protocols, brake control, effects, servos, blink
 * generators, sound, firmware, reset, watchdog, power management and error logging. It also
 * exposes a Decoder property typed to one specific decoder model.
 */
namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder,
        PriteDor.Interfaces.Project.MotorControlTheory.IBaseControlTheory,
        PriteDor.Interfaces.Project.MotorControlTheory.IControlTheoryXP5_1,
        PriteDor.Interfaces.Project.Protocol.IRailcom,
        PriteDor.Interfaces.Project.Protocol.IDccCommandStationImprovments,
        PriteDor.Interfaces.Project.Protocol.IMfx,
        PriteDor.Interfaces.Project.Protocol.ISelectrix,
        PriteDor.Interfaces.Project.Protocol.IMM,
        PriteDor.Interfaces.Project.Protocol.IRadio,
        PriteDor.Interfaces.Project.Protocol.ISusi,
        PriteDor.Interfaces.Project.IExtendedBlinkGenerators,
        PriteDor.Interfaces.Project.Sound.ISoundDucking,
        System.ComponentModel.INotifyPropertyChanged,
        PriteDor.Interfaces.Project.Sound.ISoundNoiseGate,
        PriteDor.Interfaces.Project.IFirmware,
        PriteDor.Interfaces.Project.IReset,
        PriteDor.Interfaces.Project.BrakeControl.IDC,
        PriteDor.Interfaces.Project.BrakeControl.IABC,
        PriteDor.Interfaces.Project.BrakeControl.IHLU,
        PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance,
        PriteDor.Interfaces.Project.IEngineSpeedRate2,
        PriteDor.Interfaces.Project.IEngineSpeedRate3,
        PriteDor.Interfaces.Project.Effects.ICoupling,
        PriteDor.Interfaces.Project.Effects.IEnergySavingLamp,
        PriteDor.Interfaces.Project.Effects.INeonLight,
        PriteDor.Interfaces.Project.Effects.IFade,
        PriteDor.Interfaces.Project.Effects.IServo1,
        PriteDor.Interfaces.Project.Effects.IServo2,
        PriteDor.Interfaces.Project.Effects.IServo3,
        PriteDor.Interfaces.Project.Effects.IServo4,
        PriteDor.Interfaces.Project.Effects.IServo5,
        PriteDor.Interfaces.Project.Effects.IServo6,
        PriteDor.Interfaces.Project.Effects.IBlinkGenerator1,
        PriteDor.Interfaces.Project.Effects.IBlinkGenerator2,
        PriteDor.Interfaces.Project.Effects.IBlinkGenerator3,
        PriteDor.Interfaces.Project.Effects.IBlinkGenerator4,
        PriteDor.Interfaces.Project.Effects.IAutoOff,
        PriteDor.Interfaces.Project.BrakeControl.IShuntingTango,
        PriteDor.Interfaces.Project.IWatchdog,
        PriteDor.Interfaces.Project.IPowerManagement,
        PriteDor.Interfaces.Project.ISounds,
        PriteDor.Interfaces.Project.Sound.ISoundVolumeControl,
        PriteDor.Interfaces.Project.Sound.ILoadControl,
        PriteDor.Interfaces.Project.IEngineDirectCurrent,
        PriteDor.Interfaces.Project.Sound.ISoundSpeedStep,
        PriteDor.Interfaces.Project.Sound.ISoundStageAlternativeProcessing,
        PriteDor.Interfaces.Project.IErrorLog,
        PriteDor.Interfaces.Project.IFunctionKeyEventTrigger1,
        PriteDor.Interfaces.Project.IEquipments
    {
        // The new modifier hides any inherited Decoder member instead of overriding it. Code
        // holding this object through a BaseDecoder reference therefore reads the base member, and
        // only code typed as DrateViaDecoderXP5_1 sees this model-specific property. Because the
        // setter is private, only code inside this class can assign it, and until then it holds
        // null, the default for a reference-typed auto-property.
        public new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1 Decoder { get; private set; }
    }
}
