/*
 * Exposes a project's sound settings for volume-control steps and key, ducking, noise gate, pitch,
 * sound trigger and minimum volume, each backed by a nullable field under File.Behavior.Sound.
 * Getters read the stored value and fall back to a fixed default when it is unset. Setters write
 * the file first and then pass the same value to DecoderInternal when it implements the matching
 * sound interface. Capability flags, maxima, multipliers and CV arrays are not stored; they come
 * from the decoder, or from a fixed fallback of false, 0, 1, 255 or null when it lacks that
 * interface. Stored values therefore survive without a capable decoder, and the decoder is only
 * brought in step on writes.
 */
using Newtonsoft.Json.Linq;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.Sound;
using System.Collections.Generic;
using System.IO;
using static PriteDor.Interfaces.Project.IFunctionKeyManipulation;
using static PriteDor.Interfaces.Project.IFunctionMappings;

namespace PriteDor.Models.Implementions
{
	public partial class ProjectFile : System.ComponentModel.INotifyPropertyChanged, PriteDor.Interfaces.Project.IProject, PriteDor.Interfaces.Project.IProjectInformation, PriteDor.Interfaces.Project.IDecoder, PriteDor.Interfaces.Project.Protocol.IDcc, PriteDor.Interfaces.Project.Protocol.IDccCommandStationImprovments, PriteDor.Interfaces.Project.Protocol.IRailcom, PriteDor.Interfaces.Project.Protocol.IMM, PriteDor.Interfaces.Project.Protocol.ISelectrix, PriteDor.Interfaces.Project.Protocol.IMfx, PriteDor.Interfaces.Project.Protocol.IRadio, PriteDor.Interfaces.Project.Protocol.IDirectCurrent, PriteDor.Interfaces.Project.IEngineBase, PriteDor.Interfaces.Project.MotorControlTheory.IAnalog, PriteDor.Interfaces.Project.IEngineDirectCurrent, PriteDor.Interfaces.Project.IFunctionKeys, PriteDor.Interfaces.Project.IFunctionKeyManipulation, PriteDor.Interfaces.Project.IFunctionMappings, PriteDor.Interfaces.Project.BrakeControl.IABC, PriteDor.Interfaces.Project.BrakeControl.IDC, PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance, PriteDor.Interfaces.Project.BrakeControl.IHLU, PriteDor.Interfaces.Project.BrakeControl.IShuntingTango, PriteDor.Interfaces.Project.IIntellimatic, PriteDor.Interfaces.Project.IConnectors, PriteDor.Interfaces.Project.IExtendedBlinkGenerators, PriteDor.Interfaces.Project.Effects.IBlinkGenerator1, PriteDor.Interfaces.Project.Effects.IBlinkGenerator2, PriteDor.Interfaces.Project.Effects.IBlinkGenerator3, PriteDor.Interfaces.Project.Effects.IBlinkGenerator4, PriteDor.Interfaces.Project.Effects.ICoupling, PriteDor.Interfaces.Project.Effects.IEnergySavingLamp, PriteDor.Interfaces.Project.Effects.IFade, PriteDor.Interfaces.Project.Effects.IAutoOff, PriteDor.Interfaces.Project.Effects.IFireboxesFlicker, PriteDor.Interfaces.Project.Effects.INeonLight, PriteDor.Interfaces.Project.Effects.IServo1, PriteDor.Interfaces.Project.Effects.IServo2, PriteDor.Interfaces.Project.Effects.IServo3, PriteDor.Interfaces.Project.Effects.IServo4, PriteDor.Interfaces.Project.Effects.IServo5, PriteDor.Interfaces.Project.Effects.IServo6, PriteDor.Interfaces.Project.Effects.ISmokeUnit, PriteDor.Interfaces.Project.IWatchdog, PriteDor.Interfaces.Project.ISounds, PriteDor.Interfaces.Project.MotorControlTheory.IBaseControlTheory, PriteDor.Interfaces.Project.MotorControlTheory.IDynamicPeriode, PriteDor.Interfaces.Project.MotorControlTheory.ISX, PriteDor.Interfaces.Project.MotorControlTheory.IPID, PriteDor.Interfaces.Project.ILissy, PriteDor.Interfaces.Project.Sound.ILoadControl, PriteDor.Interfaces.Project.Sound.ISoundFader, PriteDor.Interfaces.Project.Sound.ISoundPitch, PriteDor.Interfaces.Project.Sound.ISoundTrigger, PriteDor.Interfaces.Project.Sound.ISoundVolume, PriteDor.Interfaces.Project.Sound.ISoundRandomizer, PriteDor.Interfaces.Project.Sound.ISoundVolumeControl, PriteDor.Interfaces.Project.Sound.ISoundDucking, PriteDor.Interfaces.Project.Sound.ISoundNoiseGate, PriteDor.Interfaces.Project.Sound.ISoundStageAlternativeProcessing, PriteDor.Interfaces.Project.IPrint, PriteDor.Interfaces.Project.IConfigurationVariables, PriteDor.Interfaces.Project.IPowerManagement, PriteDor.Interfaces.Project.ISimulation, PriteDor.Interfaces.Project.IEngineSpeedRate2, PriteDor.Interfaces.Project.IEngineSpeedRate3, PriteDor.Interfaces.Project.Effects.IConsumption1, PriteDor.Interfaces.Project.Sound.ISoundSpeedStep, PriteDor.Interfaces.Project.IFunctionKeyEventTrigger1, PriteDor.Interfaces.Project.IFunctionKeyEventTrigger2, PriteDor.Interfaces.Project.MotorControlTheory.IControlTheoryXP5_1, PriteDor.Interfaces.Project.IEquipments, PriteDor.Interfaces.Project.ITrainBusMapping
	{
		// Converts between a stored key number and one of the key objects returned by
		// GetFunctionKeys.
		public IFunctionKey FunctionKeyForVolumeControl
		{
			// A stored 0 or 255 fails one of the two checks and returns null without searching. An
			// unset value passes both checks, because ?? gives 255 and GetValueOrDefault gives 0,
			// so it searches for a key numbered 255. Example: with 3 stored, the first key whose
			// Number is 3 is returned.
			get
			{
				//
				// Get the function key for volume control
				//

				if ((File.Behavior.Sound.FunctionKeyForVolumeControl ?? 255) != 0 && File.Behavior.Sound.FunctionKeyForVolumeControl.GetValueOrDefault() != 255)
					foreach (IFunctionKey functionKey in GetFunctionKeys())
						if (functionKey.Number == (File.Behavior.Sound.FunctionKeyForVolumeControl ?? 255))
							return functionKey;

				// Reached for a stored 0 or 255, or when no key from GetFunctionKeys carries the
				// stored number.
				return null;
			}

			// A null value is stored as 255, which the getter reads back as no key. Any other
			// value stores the key's number.
			set
			{
				//
				// Set the function key for volume control
				//

				if (value == null)
					File.Behavior.Sound.FunctionKeyForVolumeControl = 255;
				else
					File.Behavior.Sound.FunctionKeyForVolumeControl = value.Number;

				// The decoder receives the key object itself, null included, while the file keeps
				// only the number.
				if (DecoderInternal is ISoundVolumeControl decoder)
					decoder.FunctionKeyForVolumeControl = value;
			}
		}

		// Without an ISoundVolumeControl decoder this reports false, so the steps count as absent.
		public virtual bool HasVolumeControlSteps
		{
			get { return (DecoderInternal is ISoundVolumeControl decoder) ? decoder.HasVolumeControlSteps : false; }
		}

		public virtual uint VolumeControlStepsMaximum
		{
			// Falls back to 1 when the decoder lacks ISoundVolumeControl. The multiplier below
			// also falls back to 1, which leaves raw values unscaled.
			get { return (DecoderInternal is ISoundVolumeControl decoder) ? decoder.VolumeControlStepsMaximum : 1; }
		}

		public virtual double VolumeControlStepsMultiplier
		{
			get { return (DecoderInternal is ISoundVolumeControl decoder) ? decoder.VolumeControlStepsMultiplier : 1; }
		}

		// Assigns through the property setters, so the file and any ISoundVolumeControl decoder
		// both receive 64, 128 and 192. These match the getters' defaults, so a reset project
		// reads the same as one with no stored steps.
		public virtual void VolumeControlStepsFactoryReset()
		{
			//
			// Volume control steps factory reset
			//

			VolumeControlStep1 = 64;
			VolumeControlStep2 = 128;
			VolumeControlStep3 = 192;
		}

		public virtual bool HasVolumeControlStep1
		{
			get { return (DecoderInternal is ISoundVolumeControl decoder) ? decoder.HasVolumeControlStep1 : false; }
		}

		public virtual byte VolumeControlStep1
		{
			get
			{
				// An unset step reads as 64, the same value the factory reset writes.
				return File.Behavior.Sound.VolumeControlStep1 ?? 64;
			}

			set
			{
				// The file is updated even when the decoder lacks ISoundVolumeControl, in which
				// case only the file changes.
				File.Behavior.Sound.VolumeControlStep1 = value;

				if (DecoderInternal is ISoundVolumeControl decoder)
					decoder.VolumeControlStep1 = value;
			}
		}

		public virtual ConfigurationVariable[] VolumeControlStep1Cv
		{
			// Null when the decoder lacks ISoundVolumeControl, so callers must handle a missing CV
			// array.
			get { return (DecoderInternal is ISoundVolumeControl decoder) ? decoder.VolumeControlStep1Cv : null; }
		}

		public virtual bool HasVolumeControlStep2
		{
			get { return (DecoderInternal is ISoundVolumeControl decoder) ? decoder.HasVolumeControlStep2 : false; }
		}

		public virtual byte VolumeControlStep2
		{
			get
			{
				// An unset step 2 reads as 128, matching the reset value.
				return File.Behavior.Sound.VolumeControlStep2 ?? 128;
			}

			set
			{
				File.Behavior.Sound.VolumeControlStep2 = value;

				if (DecoderInternal is ISoundVolumeControl decoder)
					decoder.VolumeControlStep2 = value;
			}
		}

		public virtual ConfigurationVariable[] VolumeControlStep2Cv
		{
			get { return (DecoderInternal is ISoundVolumeControl decoder) ? decoder.VolumeControlStep2Cv : null; }
		}

		public virtual bool HasVolumeControlStep3
		{
			get { return (DecoderInternal is ISoundVolumeControl decoder) ? decoder.HasVolumeControlStep3 : false; }
		}

		public virtual byte VolumeControlStep3
		{
			get
			{
				// An unset step 3 reads as 192. The three defaults rise in steps of 64.
				return File.Behavior.Sound.VolumeControlStep3 ?? 192;
			}

			set
			{
				File.Behavior.Sound.VolumeControlStep3 = value;

				if (DecoderInternal is ISoundVolumeControl decoder)
					decoder.VolumeControlStep3 = value;
			}
		}

		public virtual ConfigurationVariable[] VolumeControlStep3Cv
		{
			get { return (DecoderInternal is ISoundVolumeControl decoder) ? decoder.VolumeControlStep3Cv : null; }
		}

		public bool HasSoundDucking
		{
			get
			{
				// False without an ISoundDucking decoder, even if ducking values are stored in the
				// file.
				return (DecoderInternal is ISoundDucking decoder) ? decoder.HasSoundDucking : false;
			}
		}

		public ushort SoundDuckingAttack
		{
			get
			{
				// An unset attack reads as 0. Unlike the volume steps, it has no nonzero default.
				return File.Behavior.Sound.DuckingAttack.GetValueOrDefault();
			}

			set
			{
				// The property is a ushort but the file field holds a byte. In the default
				// unchecked context the cast keeps the low 8 bits, so 300 is stored and read back
				// as 44, while the decoder still receives 300.
				File.Behavior.Sound.DuckingAttack = (byte)value;

				if (DecoderInternal is ISoundDucking decoder)
					decoder.SoundDuckingAttack = value;
			}
		}

		public ushort SoundDuckingAttackMaximum
		{
			get
			{
				// Falls back to 0 without an ISoundDucking decoder. The decoder's value is
				// narrowed to ushort.
				return (ushort)(DecoderInternal is ISoundDucking decoder ? decoder.SoundDuckingAttackMaximum : 0);
			}
		}

		public ConfigurationVariable[] SoundDuckingAttackCv
		{
			get
			{
				return (DecoderInternal is ISoundDucking decoder) ? decoder.SoundDuckingAttackCv : null;
			}
		}

		public ushort SoundDuckingRelease
		{
			get
			{
				// An unset release reads as 0.
				return File.Behavior.Sound.DuckingRelease.GetValueOrDefault();
			}

			set
			{
				// The same byte narrowing as the attack applies: values above 255 wrap in the file
				// but reach the decoder unchanged.
				File.Behavior.Sound.DuckingRelease = (byte)value;

				if (DecoderInternal is ISoundDucking decoder)
					decoder.SoundDuckingRelease = value;
			}
		}

		public ushort SoundDuckingReleaseMaximum
		{
			get
			{
				return (ushort)(DecoderInternal is ISoundDucking decoder ? decoder.SoundDuckingReleaseMaximum : 0);
			}
		}

		public ConfigurationVariable[] SoundDuckingReleaseCv
		{
			get
			{
				return (DecoderInternal is ISoundDucking decoder) ? decoder.SoundDuckingReleaseCv : null;
			}
		}

		public bool HasSoundNoiseGate
		{
			get
			{
				// This flag and the per-parameter Has flags below all read false without an
				// ISoundNoiseGate decoder.
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.HasSoundNoiseGate : false;
			}
		}

		public bool HasSoundNoiseGateAttack
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.HasSoundNoiseGateAttack : false;
			}
		}

		public ushort SoundNoiseGateAttack
		{
			get
			{
				// An unset noise-gate attack reads as 0.
				return File.Behavior.Sound.NoiseGateAttack.GetValueOrDefault();
			}

			set
			{
				// Narrowed to a byte for the file, so only 0 to 255 round-trip. The decoder gets
				// the full ushort.
				File.Behavior.Sound.NoiseGateAttack = (byte)value;

				if (DecoderInternal is ISoundNoiseGate decoder)
					decoder.SoundNoiseGateAttack = value;
			}
		}

		public uint SoundNoiseGateAttackMaximum
		{
			get
			{
				// The maximum is a uint taken from the decoder, but any value above 255 wraps when
				// stored through the setter.
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.SoundNoiseGateAttackMaximum : 0;
			}
		}

		public ConfigurationVariable[] SoundNoiseGateAttackCv
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.SoundNoiseGateAttackCv : null;
			}
		}

		public bool HasSoundNoiseGateRelease
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.HasSoundNoiseGateRelease : false;
			}
		}

		public ushort SoundNoiseGateRelease
		{
			get
			{
				// An unset noise-gate release reads as 0.
				return File.Behavior.Sound.NoiseGateRelease.GetValueOrDefault();
			}

			set
			{
				// The same byte narrowing as the attack: 256 is stored as 0.
				File.Behavior.Sound.NoiseGateRelease = (byte)value;

				if (DecoderInternal is ISoundNoiseGate decoder)
					decoder.SoundNoiseGateRelease = value;
			}
		}

		public uint SoundNoiseGateReleaseMaximum
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.SoundNoiseGateReleaseMaximum : 0;
			}
		}

		public ConfigurationVariable[] SoundNoiseGateReleaseCv
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.SoundNoiseGateReleaseCv : null;
			}
		}

		public bool HasSoundNoiseGateThresholdOpen
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.HasSoundNoiseGateThresholdOpen : false;
			}
		}

		public ushort SoundNoiseGateThresholdOpen
		{
			get
			{
				// An unset open threshold reads as 0.
				return File.Behavior.Sound.NoiseGateThresholdOpen.GetValueOrDefault();
			}

			set
			{
				// Narrowed to a byte in the file, as the other noise-gate values are.
				File.Behavior.Sound.NoiseGateThresholdOpen = (byte)value;

				if (DecoderInternal is ISoundNoiseGate decoder)
					decoder.SoundNoiseGateThresholdOpen = value;
			}
		}

		public uint SoundNoiseGateThresholdOpenMaximum
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.SoundNoiseGateThresholdOpenMaximum : 0;
			}
		}

		public ConfigurationVariable[] SoundNoiseGateThresholdOpenCv
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.SoundNoiseGateThresholdOpenCv : null;
			}
		}

		public bool HasSoundNoiseGateThresholdClose
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.HasSoundNoiseGateThresholdClose : false;
			}
		}

		public ushort SoundNoiseGateThresholdClose
		{
			get
			{
				// An unset close threshold reads as 0.
				return File.Behavior.Sound.NoiseGateThresholdClose.GetValueOrDefault();
			}

			set
			{
				// Narrowed to a byte in the file. The decoder receives the unnarrowed value.
				File.Behavior.Sound.NoiseGateThresholdClose = (byte)value;

				if (DecoderInternal is ISoundNoiseGate decoder)
					decoder.SoundNoiseGateThresholdClose = value;
			}
		}

		public uint SoundNoiseGateThresholdCloseMaximum
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.SoundNoiseGateThresholdCloseMaximum : 0;
			}
		}

		public ConfigurationVariable[] SoundNoiseGateThresholdCloseCv
		{
			get
			{
				return (DecoderInternal is ISoundNoiseGate decoder) ? decoder.SoundNoiseGateThresholdCloseCv : null;
			}
		}

		public bool HasSoundPitch
		{
			// False without an ISoundPitch decoder.
			get { return (DecoderInternal is ISoundPitch decoder) ? decoder.HasSoundPitch : false; }
		}

		public ushort SoundPitchMinimum
		{
			get
			{
				// An unset pitch minimum reads as 128, the same default as the pitch maximum.
				return File.Behavior.Sound.PitchMinimum ?? 128;
			}

			set
			{
				// The ushort is stored as a byte, so 384 is kept as 128 while the decoder receives
				// 384.
				File.Behavior.Sound.PitchMinimum = (byte)value;

				if (DecoderInternal is ISoundPitch decoder)
					decoder.SoundPitchMinimum = value;
			}
		}

		public ConfigurationVariable[] SoundPitchMinimumCv
		{
			get { return (DecoderInternal is ISoundPitch decoder) ? decoder.SoundPitchMinimumCv : null; }
		}

		public uint SoundPitchMinimumMaximum
		{
			// The fallback of 255 equals the largest value the byte field can hold.
			get { return (DecoderInternal is ISoundPitch decoder) ? decoder.SoundPitchMinimumMaximum : 255; }
		}

		public ushort SoundPitchMaximum
		{
			get
			{
				// An unset pitch maximum reads as 128, so minimum and maximum are equal by
				// default.
				return File.Behavior.Sound.PitchMaximum ?? 128;
			}

			set
			{
				// The same byte narrowing as the pitch minimum.
				File.Behavior.Sound.PitchMaximum = (byte)value;

				if (DecoderInternal is ISoundPitch decoder)
					decoder.SoundPitchMaximum = value;
			}
		}

		public ConfigurationVariable[] SoundPitchMaximumCv
		{
			get { return (DecoderInternal is ISoundPitch decoder) ? decoder.SoundPitchMaximumCv : null; }
		}

		public uint SoundPitchMaximumMaximum
		{
			// Falls back to 255 without an ISoundPitch decoder.
			get { return (DecoderInternal is ISoundPitch decoder) ? decoder.SoundPitchMaximumMaximum : 255; }
		}

		public bool HasSoundTrigger
		{
			get { return (DecoderInternal is ISoundTrigger decoder) ? decoder.HasSoundTrigger : false; }
		}

		public byte SoundTriggerOffset
		{
			get
			{
				// The property and the field are both bytes, so no narrowing occurs. An unset
				// offset reads as 128.
				return File.Behavior.Sound.SoundTriggerOffset ?? 128;
			}

			set
			{
				File.Behavior.Sound.SoundTriggerOffset = value;

				if (DecoderInternal is ISoundTrigger decoder)
					decoder.SoundTriggerOffset = value;
			}
		}

		public uint SoundTriggerOffsetMaximum
		{
			get { return (DecoderInternal is ISoundTrigger decoder) ? decoder.SoundTriggerOffsetMaximum : 255; }
		}

		// Falls back to 1 without an ISoundTrigger decoder, which leaves the raw offset unscaled.
		public double SoundTriggerOffsetMultiplier
		{
			get { return (DecoderInternal is ISoundTrigger decoder) ? decoder.SoundTriggerOffsetMultiplier : 1; }
		}

		public ConfigurationVariable[] SoundTriggerOffsetCv
		{
			get { return (DecoderInternal is ISoundTrigger decoder) ? decoder.SoundTriggerOffsetCv : null; }
		}

		public byte SoundTriggerGain
		{
			get
			{
				// An unset gain reads as 128. Like the offset, it is a byte end to end.
				return File.Behavior.Sound.SoundTriggerGain ?? 128;
			}

			set
			{
				File.Behavior.Sound.SoundTriggerGain = value;

				if (DecoderInternal is ISoundTrigger decoder)
					decoder.SoundTriggerGain = value;
			}
		}

		public uint SoundTriggerGainMaximum
		{
			get { return (DecoderInternal is ISoundTrigger decoder) ? decoder.SoundTriggerGainMaximum : 255; }
		}

		public double SoundTriggerGainMultiplier
		{
			// Falls back to 1 without an ISoundTrigger decoder.
			get { return (DecoderInternal is ISoundTrigger decoder) ? decoder.SoundTriggerGainMultiplier : 1; }
		}

		public ConfigurationVariable[] SoundTriggerGainCv
		{
			get { return (DecoderInternal is ISoundTrigger decoder) ? decoder.SoundTriggerGainCv : null; }
		}

		public byte SoundVolumeMinimum
		{
			get
			{
				// An unset minimum volume reads as 128.
				return File.Behavior.Sound.VolumeMinimum ?? 128;
			}

			set
			{
				File.Behavior.Sound.VolumeMinimum = value;

				// Forwarded only to an ISoundVolume decoder, an interface separate from
				// ISoundVolumeControl, which the step values use.
				if (DecoderInternal is ISoundVolume decoder)
					decoder.SoundVolumeMinimum = value;
			}
		}
	}
}
