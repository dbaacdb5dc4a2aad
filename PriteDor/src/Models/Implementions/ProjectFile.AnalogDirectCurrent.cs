/*
 * Holds the direct-current and analog motor settings of a project. Most settings pair a value
 * stored in File.Behavior with a mirror on DecoderInternal. The decoder is reached only when it
 * implements IAnalog, IEngineDirectCurrent or IEngineBase, found by pattern matching. Otherwise
 * the Has flags read false, Cv arrays are null, maximums are 255 and multipliers are 1. Setters
 * write the project record first and then push the value to the decoder. FactoryReset methods let
 * the decoder reset itself and then copy its value back through this class's own setter. Two
 * strings act as selectors, DirectCurrentEngineControlUnit ("none", "sx", "pid") and
 * MotorControlTheoryAnalog ("none", "speed", "voltage"), and both are compared after ToLower.
 */
using Newtonsoft.Json;
using PriteDor;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using System;
using System.ComponentModel;
using System.IO;

namespace PriteDor.Models.Implementions
{
	public partial class ProjectFile : INotifyPropertyChanged,
	    Interfaces.Project.IProject,
		Interfaces.Project.IProjectInformation,
        Interfaces.Project.IDecoder, 
        Interfaces.Project.Protocol.IDcc, 
        Interfaces.Project.Protocol.IDccCommandStationImprovments, 
        Interfaces.Project.Protocol.IRailcom,
        Interfaces.Project.Protocol.IMM, 
        Interfaces.Project.Protocol.ISelectrix,
        Interfaces.Project.Protocol.IMfx, 
        Interfaces.Project.Protocol.IRadio,

        Interfaces.Project.Protocol.IDirectCurrent, //only for direct current

		Interfaces.Project.IEngineBase,

		Interfaces.Project.MotorControlTheory.IAnalog,

		Interfaces.Project.IEngineDirectCurrent,

		Interfaces.Project.IFunctionKeys,
		Interfaces.Project.IFunctionKeyManipulation,
		Interfaces.Project.IFunctionMappings,

		Interfaces.Project.BrakeControl.IABC,
		Interfaces.Project.BrakeControl.IDC,
		Interfaces.Project.BrakeControl.IConstantBrakingDistance,
		Interfaces.Project.BrakeControl.IHLU,
		Interfaces.Project.BrakeControl.IShuntingTango,

		Interfaces.Project.IIntellimatic,
		Interfaces.Project.IConnectors,

		Interfaces.Project.IExtendedBlinkGenerators,
		Interfaces.Project.Effects.IBlinkGenerator1,
		Interfaces.Project.Effects.IBlinkGenerator2,
		Interfaces.Project.Effects.IBlinkGenerator3,
		Interfaces.Project.Effects.IBlinkGenerator4,
		Interfaces.Project.Effects.ICoupling,
		Interfaces.Project.Effects.IEnergySavingLamp,
		Interfaces.Project.Effects.IFade,
		Interfaces.Project.Effects.IAutoOff,
		Interfaces.Project.Effects.IFireboxesFlicker,
		Interfaces.Project.Effects.INeonLight,
		Interfaces.Project.Effects.IServo1,
		Interfaces.Project.Effects.IServo2,
		Interfaces.Project.Effects.IServo3,
		Interfaces.Project.Effects.IServo4,
		Interfaces.Project.Effects.IServo5,
		Interfaces.Project.Effects.IServo6,
		Interfaces.Project.Effects.ISmokeUnit, 

		Interfaces.Project.IWatchdog,
		Interfaces.Project.ISounds,

		Interfaces.Project.MotorControlTheory.IBaseControlTheory,
		Interfaces.Project.MotorControlTheory.IDynamicPeriode,
		Interfaces.Project.MotorControlTheory.ISX,
		Interfaces.Project.MotorControlTheory.IPID,

		Interfaces.Project.ILissy,

		Interfaces.Project.Sound.ILoadControl,
		Interfaces.Project.Sound.ISoundFader,
		Interfaces.Project.Sound.ISoundPitch,
		Interfaces.Project.Sound.ISoundTrigger,
		Interfaces.Project.Sound.ISoundVolume,
		Interfaces.Project.Sound.ISoundRandomizer,
		Interfaces.Project.Sound.ISoundVolumeControl,
		Interfaces.Project.Sound.ISoundDucking,
		Interfaces.Project.Sound.ISoundNoiseGate,
		Interfaces.Project.Sound.ISoundStageAlternativeProcessing,
		Interfaces.Project.IPrint,

		Interfaces.Project.IConfigurationVariables,
		Interfaces.Project.IPowerManagement,
		Interfaces.Project.ISimulation,

		Interfaces.Project.IEngineSpeedRate2,
		Interfaces.Project.IEngineSpeedRate3,

		Interfaces.Project.Effects.IConsumption1,

		Interfaces.Project.Sound.ISoundSpeedStep,

		Interfaces.Project.IFunctionKeyEventTrigger1,
		Interfaces.Project.IFunctionKeyEventTrigger2,

		Interfaces.Project.MotorControlTheory.IControlTheoryXP5_1,

        Interfaces.Project.IEquipments,
        
        Interfaces.Project.ITrainBusMapping
	{

        // Speed-step CV arrays come only from a decoder implementing IEngineBase. With no such
        // decoder the result is null, so callers have to accept null here and in the 27 and 28
        // variants.
        public ConfigurationVariable[] SpeedStep26Cv
        {
            get
            {
                return DecoderInternal is Interfaces.Project.IEngineBase engineBase ? engineBase.SpeedStep26Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep27Cv
        {
            get
            {
                return DecoderInternal is Interfaces.Project.IEngineBase engineBase ? engineBase.SpeedStep27Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep28Cv
        {
            get
            {
                return DecoderInternal is Interfaces.Project.IEngineBase engineBase ? engineBase.SpeedStep28Cv : null;
            }
        }

        // The Has flags report only what the decoder supports. They read false when
        // DecoderInternal is null or lacks the interface, so a UI bound to them hides the feature
        // in that case.
        public bool HasMotorControlTheoryAnalog => DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog decoder ? decoder.HasMotorControlTheoryAnalog : false;

		public bool HasDirectCurrentIsEngineControlUnit => DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog decoder ? decoder.HasDirectCurrentIsEngineControlUnit : false;

		// Enabled means the stored unit is anything other than "none", compared after ToLower. So
		// "sx", "pid" and "PID" all read as enabled.
		public bool IsDirectCurrentIsEngineControlUnitEnabled
        {
            get
            {                
                // This reads the project record, not the decoder, so the result does not depend on
                // whether a decoder is attached.
                return !File.Behavior.DirectCurrentEngineControlUnit.ToLower().Equals("none");
            }
            set
            {
                // Turning the unit on always selects "sx" as the unit. PID is cleared on the
                // decoder before SX is set, so the decoder ends with only SX and the enable flag
                // true, matching the stored "sx".
                if (value == true)
                {
                    File.Behavior.DirectCurrentEngineControlUnit = "sx";
                    if (DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog analog)
                    {
                        analog.DirectCurrentUsePID = false;
                        analog.IsDirectCurrentIsEngineControlUnitEnabled = true;
                        analog.DirectCurrentUseSX = true;
                    }
                }
                else
                {
                    // Turning the unit off stores "none" and clears SX, PID and the enable flag on
                    // the decoder. After this, DirectCurrentUsePID and DirectCurrentUseSX both
                    // read false.
                    File.Behavior.DirectCurrentEngineControlUnit = "none";
                    if (DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog analog)
                    {
                        analog.DirectCurrentUseSX = false;
                        analog.DirectCurrentUsePID = false;
                        analog.IsDirectCurrentIsEngineControlUnitEnabled = false;
                    }
                }
            }
        }

		public ConfigurationVariable[] IsDirectCurrentIsEngineControlUnitEnabledCv => DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog decoder ? decoder.IsDirectCurrentIsEngineControlUnitEnabledCv : null;

		// The decoder resets first, and its resulting enable flag is fed back through the setter
		// above. A true value therefore stores "sx" and reasserts SX on the decoder, while false
		// stores "none". With no IAnalog decoder nothing changes.
		public void IsDirectCurrentIsEngineControlUnitEnabledFactoryReset()
        {
			if (DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog analog)
			{
				analog.IsDirectCurrentIsEngineControlUnitEnabledFactoryReset();
				IsDirectCurrentIsEngineControlUnitEnabled = analog.IsDirectCurrentIsEngineControlUnitEnabled;
			}
		}

		public bool HasDirectCurrentUsePID => DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog decoder ? decoder.HasDirectCurrentUsePID : false;

		// PID is active only when the stored unit equals "pid" after ToLower. This getter and
		// DirectCurrentUseSX share one string, so at most one of them reads true at a time.
		public bool DirectCurrentUsePID
        {
            get
            {
                return File.Behavior.DirectCurrentEngineControlUnit.ToLower().Equals("pid");
            }
            set
            {
                // Assigning false is ignored and nothing is written. PID is left by assigning
                // DirectCurrentUseSX = true or IsDirectCurrentIsEngineControlUnitEnabled = false,
                // which overwrite the shared selector.
                if (value == false)
                {
                    return;
                }
                // Storing "pid" replaces any earlier "sx" in the record. On the decoder it raises
                // the enable flag and the PID flag.
                File.Behavior.DirectCurrentEngineControlUnit = "pid";
				if (DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog analog)
				{
					analog.IsDirectCurrentIsEngineControlUnitEnabled = true;
					analog.DirectCurrentUsePID = true;
				}
			}
        }

		public ConfigurationVariable[] DirectCurrentUsePIDCv => DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog decoder ? decoder.DirectCurrentUsePIDCv : null;

		public void DirectCurrentUsePIDFactoryReset()
        {
            if (DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog analog)
            {
				analog.DirectCurrentUsePIDFactoryReset();
				// Copying back goes through the setter above. If the decoder's reset leaves PID
				// off, the setter returns early and the stored selector keeps its previous value.
				// For example, a stored "pid" still reads true after such a reset.
				DirectCurrentUsePID = analog.DirectCurrentUsePID;
            }                
        }

		public bool HasDirectCurrentUseSX => DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog decoder ? decoder.HasDirectCurrentUseSX : false;

		// SX is active only when the stored unit equals "sx" after ToLower. That is also the value
		// IsDirectCurrentIsEngineControlUnitEnabled = true writes.
		public bool DirectCurrentUseSX
        {
            get
            {
                return File.Behavior.DirectCurrentEngineControlUnit.ToLower().Equals("sx");
            }
            set
            {
                // As with PID, false is ignored. Another option has to be chosen to move the
                // selector away from "sx".
                if (value == false)
                {
                    return;
                }
                File.Behavior.DirectCurrentEngineControlUnit = "sx";
				if (DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog analog)
				{
					analog.IsDirectCurrentIsEngineControlUnitEnabled = true;
					analog.DirectCurrentUseSX = true;
				}
			}
        }

		public ConfigurationVariable[] DirectCurrentUseSXCv => DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog decoder ? decoder.DirectCurrentUseSXCv : null;

		public void DirectCurrentUseSXFactoryReset()
        {
			if (DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog analog)
			{
				analog.DirectCurrentUseSXFactoryReset();
				// A false result from the decoder's reset is dropped by the setter's early return,
				// so only a true result changes the stored selector.
				DirectCurrentUseSX = analog.DirectCurrentUseSX;
			}
		}

		public bool HasDirectCurrentIsEngineControlUnitDynamicRepeatRate => DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog decoder ? decoder.HasDirectCurrentIsEngineControlUnitDynamicRepeatRate : false;

		public bool UseDirectCurrentIsEngineControlUnitDynamicRepeatRate
        {
            get
            {
                // A missing value in the project record reads as true. A project without this
                // entry therefore reports the dynamic repeat rate as in use.
                return File.Behavior.UseDirectCurrentIsEngineControlUnitDynamicRepeatRate ?? true;
            }
            set
            {
                // Unlike the selector flags, this setter accepts both true and false. It writes
                // the value to the record and, when possible, to the decoder.
                File.Behavior.UseDirectCurrentIsEngineControlUnitDynamicRepeatRate = value;
                if (DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog analog)
                {
                    analog.UseDirectCurrentIsEngineControlUnitDynamicRepeatRate = value;
                }
            }
        }

		public ConfigurationVariable[] UseDirectCurrentIsEngineControlUnitDynamicRepeatRateCv => DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog decoder ? decoder.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateCv : null;

		public void UseDirectCurrentIsEngineControlUnitDynamicRepeatRateFactoryReset()
        {
            if (DecoderInternal is Interfaces.Project.MotorControlTheory.IAnalog analog)
            {
				analog.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateFactoryReset();
				// Copying the decoder's reset value back through the setter rewrites the project
				// record, so record and decoder hold the same value afterwards.
				UseDirectCurrentIsEngineControlUnitDynamicRepeatRate = analog.UseDirectCurrentIsEngineControlUnitDynamicRepeatRate;
            }
        }

		// These members use IEngineDirectCurrent rather than IAnalog. A decoder may support one
		// group without the other, and each group's Has flags are checked independently.
		public bool HasEngineDirectCurrent => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.HasEngineDirectCurrent : false;

		public bool HasMotorControlTheoryAnalogNoSpeedCheck => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.HasMotorControlTheoryAnalogNoSpeedCheck : false;

		// MotorControlTheoryAnalog is a second shared selector. "none" means no speed check,
		// "speed" means a maximum-speed check and "voltage" means the voltage-based check. A
		// stored value of exactly one of these makes exactly one of the three Use properties read
		// true.
		public bool UseMotorControlTheoryAnalogNoSpeedCheck
        {
            get
            {
                return File.Behavior.MotorControlTheoryAnalog.ToLower().Equals("none");
            }
            set
            {
                // False is ignored here too. Assigning true to one of the other two check options
                // is what replaces "none".
                if (value == false)
                {
                    return;
                }
                File.Behavior.MotorControlTheoryAnalog = "none";
				if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent directCurrent)
				{
					// Value is always true at this point because false has returned earlier, so
					// the decoder only ever receives a true assignment from here.
					directCurrent.UseMotorControlTheoryAnalogNoSpeedCheck = value;
				}
			}
        }

		public ConfigurationVariable[] UseMotorControlTheoryAnalogNoSpeedCheckCv => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.UseMotorControlTheoryAnalogNoSpeedCheckCv : null;

		public void UseMotorControlTheoryAnalogNoSpeedFactoryReset()
        {
			if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent directCurrent)
			{
				directCurrent.UseMotorControlTheoryAnalogNoSpeedFactoryReset();
				// If the decoder's reset leaves this option false, the setter ignores it and the
				// stored selector stays as it was.
				UseMotorControlTheoryAnalogNoSpeedCheck = directCurrent.UseMotorControlTheoryAnalogNoSpeedCheck;				
			}
		}

		public bool HasDirectCurrentDirectVoltageSpeedAdjust => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.HasDirectCurrentDirectVoltageSpeedAdjust : false;

		// The stored adjust value is nullable, and an unset entry reads as 1.
		public short DirectCurrentDirectVoltageSpeedAdjust
		{
			get
			{
				return File.Behavior.DirectCurrentDirectVoltageSpeedAdjust ?? 1;
			}
			set
			{
				// Any short is written without checking it against
				// DirectCurrentDirectVoltageSpeedAdjustMaximum. Range limits come only from
				// callers that read the maximum.
				File.Behavior.DirectCurrentDirectVoltageSpeedAdjust = value;
				if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent engineDirectCurrent)
				{
					engineDirectCurrent.DirectCurrentDirectVoltageSpeedAdjust = value;
				}
			}
		}

		// The decoder's maximum is used when available, and 255 otherwise. The conditional result
		// is cast to short, so a decoder maximum above short.MaxValue would not survive the cast
		// unchanged.
		public short DirectCurrentDirectVoltageSpeedAdjustMaximum => (short)(DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.DirectCurrentDirectVoltageSpeedAdjustMaximum : 255);

		public ConfigurationVariable[] DirectCurrentDirectVoltageSpeedAdjustCv => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.DirectCurrentDirectVoltageSpeedAdjustCv : null;

		public void DirectCurrentDirectVoltageSpeedAdjustFactoryReset()
		{
            if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent engineDirectCurrent)
            {
                engineDirectCurrent.DirectCurrentDirectVoltageSpeedAdjustFactoryReset();
				// The decoder's reset value goes through the setter, so the project record
				// receives it as well.
				DirectCurrentDirectVoltageSpeedAdjust = engineDirectCurrent.DirectCurrentDirectVoltageSpeedAdjust;
			}
		}

		public bool HasMotorControlTheoryAnalogMaxSpeedCheck => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.HasMotorControlTheoryAnalogMaxSpeedCheck : false;

		public bool UseMotorControlTheoryAnalogMaxSpeedCheck
        {
            get
            {
                // Selects the maximum-speed check when the stored selector equals "speed" after
                // ToLower.
                return File.Behavior.MotorControlTheoryAnalog.ToLower().Equals("speed");
            }
            set
            {
                if (value == false)
                {
                    return;
                }
                File.Behavior.MotorControlTheoryAnalog = "speed";
				if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent engineDirectCurrent)
				{
					engineDirectCurrent.UseMotorControlTheoryAnalogMaxSpeedCheck = value;
				}
			}
        }

		public ConfigurationVariable[] UseMotorControlTheoryAnalogMaxSpeedCheckCv => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.UseMotorControlTheoryAnalogMaxSpeedCheckCv : null;

		public void UseMotorControlTheoryAnalogMaxSpeedCheckFactoryReset()
        {
			if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent engineDirectCurrent)
			{
				engineDirectCurrent.UseMotorControlTheoryAnalogMaxSpeedCheckFactoryReset();
				UseMotorControlTheoryAnalogMaxSpeedCheck = engineDirectCurrent.UseMotorControlTheoryAnalogMaxSpeedCheck;
			}
		}

		public bool HasMotorControlTheoryAnalogMaxSpeedCheckVoltage => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.HasMotorControlTheoryAnalogMaxSpeedCheckVoltage : false;

		public bool UseMotorControlTheoryAnalogMaxSpeedCheckVoltage
        {
            get
            {
                // Selects the voltage-based check when the stored selector equals "voltage" after
                // ToLower.
                return File.Behavior.MotorControlTheoryAnalog.ToLower().Equals("voltage");
            }
            set
            {
                if (value == false)
                {
                    return;
                }
                File.Behavior.MotorControlTheoryAnalog = "voltage";
				if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent engineDirectCurrent)
				{
					engineDirectCurrent.UseMotorControlTheoryAnalogMaxSpeedCheckVoltage = value;
				}
			}
        }

		public ConfigurationVariable[] UseMotorControlTheoryAnalogMaxSpeedCheckVoltageCv => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageCv : null;

		public void UseMotorControlTheoryAnalogMaxSpeedCheckVoltageFactoryReset()
        {
            if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent engineDirectCurrent)
            {
				engineDirectCurrent.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageFactoryReset();
				// As with the other selector resets, a false result from the decoder leaves the
				// stored selector unchanged.
				UseMotorControlTheoryAnalogMaxSpeedCheckVoltage = engineDirectCurrent.UseMotorControlTheoryAnalogMaxSpeedCheckVoltage;
			}
		}

		public bool HasDirectCurrentMinimumVoltage => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.HasDirectCurrentMinimumVoltage : false;

		public short DirectCurrentMinimumVoltage
		{
			get
			{
				// An unset minimum voltage reads as 0.
				return File.Behavior.DirectCurrentMinimumVoltage ?? 0;
			}
			set
			{
				// Written to record and decoder without clamping.
				// DirectCurrentMinimumVoltageMaximum gives the upper bound callers can apply.
				File.Behavior.DirectCurrentMinimumVoltage = value;
				if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent engineDirectCurrent)
				{
					engineDirectCurrent.DirectCurrentMinimumVoltage = value;
				}
			}
		}

		// Falls back to 255 when no IEngineDirectCurrent decoder is attached, matching the
		// fallback of the other maximums in this class.
		public short DirectCurrentMinimumVoltageMaximum => (short)(DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.DirectCurrentMinimumVoltageMaximum : 255);

        // Falls back to 1 when no decoder supplies a multiplier, so a stored value multiplied by
        // it stays unchanged. For example, 40 × 1 = 40.
        public double DirectCurrentMinimumVoltageMultiplier => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.DirectCurrentMinimumVoltageMultiplier : 1;

		public ConfigurationVariable[] DirectCurrentMinimumVoltageCv => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.DirectCurrentMinimumVoltageCv : null;
        
        public void DirectCurrentMinimumVoltageFactoryReset()
        {
            if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent engineDirectCurrent)
            {
                engineDirectCurrent.DirectCurrentMinimumVoltageFactoryReset();
				// The decoder resets first, and its value is copied back so that the project
				// record follows the decoder.
				DirectCurrentMinimumVoltage = engineDirectCurrent.DirectCurrentMinimumVoltage;
			}
		}

		public bool HasDirectCurrentMinimumVoltageSound => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.HasDirectCurrentMinimumVoltageSound : false;

		// Stored separately from DirectCurrentMinimumVoltage in its own Behavior field, with the
		// same pattern: unset reads as 0, and the setter writes the record and then the decoder.
		public short DirectCurrentMinimumVoltageSound
		{
			get
			{
				return File.Behavior.DirectCurrentMinimumVoltageSound ?? 0;
			}
			set
			{
				File.Behavior.DirectCurrentMinimumVoltageSound = value;
				if (DecoderInternal is Interfaces.Project.IEngineDirectCurrent engineDirectCurrent)
				{
					engineDirectCurrent.DirectCurrentMinimumVoltageSound = value;
				}
			}
		}

		// Same 255 fallback and short cast as the other maximums. No factory reset for this sound
		// value is defined in this class.
		public short DirectCurrentMinimumVoltageSoundMaximum => (short)(DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.DirectCurrentMinimumVoltageSoundMaximum : 255);

		// Falls back to 1 when no decoder supplies a multiplier, as
		// DirectCurrentMinimumVoltageMultiplier does.
		public double DirectCurrentMinimumVoltageSoundMultiplier => DecoderInternal is Interfaces.Project.IEngineDirectCurrent decoder ? decoder.DirectCurrentMinimumVoltageSoundMultiplier : 1;
	}
}
