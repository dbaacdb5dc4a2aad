/*
 * Part of ProjectFile covering the end of servo 4 and the settings for servos 5 and 6. Each
 * settable value is first written into File.Behavior, the project's stored data, and then passed
 * on to DecoderInternal if that object implements the matching IServoN interface. Getters for user
 * values read only File.Behavior and fill in a fallback when nothing is stored. Capability flags,
 * CV arrays, maximums and the speed multiplier come only from the decoder, with fixed fallbacks
 * when it lacks the interface. Only the servo 4 analog-channel property and the servo 5
 * value-source properties raise OnPropertyChanged; the other setters stay silent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using BrilaTor;
using BrilaTor.Enums;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
	public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings, IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
	{
		/// <summary>
		/// A stored null reads back as 0 through GetValueOrDefault. The setter saves the value
		/// first, so the project keeps it even when the decoder does not implement IServo4; it then
		/// forwards it and notifies listeners.
		/// </summary>
		public virtual byte Servo4ValueByDccAnalogChannel
		{
			get => File.Behavior.Servo4ValueByDccAnalogChannel.GetValueOrDefault();
			set
			{
				File.Behavior.Servo4ValueByDccAnalogChannel = value;
				if (DecoderInternal is IServo4 decoder)
				{
					decoder.Servo4ValueByDccAnalogChannel = value;
				}
				OnPropertyChanged(nameof(Servo4ValueByDccAnalogChannel));
			}
		}
		/// <summary>
		/// Returns null when the decoder has no IServo4 support, so callers must handle a missing
		/// CV list.
		/// </summary>
		public virtual ConfigurationVariable[] Servo4ValueByDccAnalogChannelCv
		{
			get
			{
				if (DecoderInternal is IServo4 decoder)
				{
					return decoder.Servo4ValueByDccAnalogChannelCv;
				}
				return null;
			}
		}
		/// <summary>
		/// The capability is taken only from the decoder; without IServo5 the answer is false,
		/// whatever File.Behavior holds.
		/// </summary>
		public bool HasServo5
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.HasServo5;
				}
				return false;
			}
		}
		/// <summary>
		/// When nothing is stored, position A reads as 20. The setter stores the value and forwards
		/// it, but raises no property change.
		/// </summary>
		public byte Servo5PositionA
		{
			get => File.Behavior.Servo5PositionA ?? 20;
			set
			{
				File.Behavior.Servo5PositionA = value;
				if (DecoderInternal is IServo5 decoder)
				{
					decoder.Servo5PositionA = value;
				}
			}
		}
		public ConfigurationVariable[] Servo5PositionACv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5PositionACv;
				}
				return null;
			}
		}
		/// <summary>
		/// The fallback 255 is the largest value a byte can hold, so without decoder limits the
		/// full byte range is allowed.
		/// </summary>
		public uint Servo5PositionAMaximum
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5PositionAMaximum;
				}
				return 255;
			}
		}
		public byte Servo5PositionB
		{
			// When nothing is stored, position B reads as 200.
			get => File.Behavior.Servo5PositionB ?? 200;
			set
			{
				File.Behavior.Servo5PositionB = value;
				if (DecoderInternal is IServo5 decoder)
				{
					decoder.Servo5PositionB = value;
				}
			}
		}
		public ConfigurationVariable[] Servo5PositionBCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5PositionBCv;
				}
				return null;
			}
		}
		public uint Servo5PositionBMaximum
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5PositionBMaximum;
				}
				return 255;
			}
		}
		public byte Servo5Speed
		{
			// When nothing is stored, speed reads as 30; the limits and multiplier below come from
			// the decoder.
			get => File.Behavior.Servo5Speed ?? 30;
			set
			{
				File.Behavior.Servo5Speed = value;
				if (DecoderInternal is IServo5 decoder)
				{
					decoder.Servo5Speed = value;
				}
			}
		}
		public ConfigurationVariable[] Servo5SpeedCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5SpeedCv;
				}
				return null;
			}
		}
		public double Servo5SpeedMultiplier
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5SpeedMultiplier;
				}
				// Fallback multiplier when the decoder gives none.
				return 0.1;
			}
		}
		public uint Servo5SpeedMaximum
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5SpeedMaximum;
				}
				return 255;
			}
		}
		public bool HasServo5PositionsSwapped
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.HasServo5PositionsSwapped;
				}
				return false;
			}
		}
		/// <summary>
		/// An unset swap flag reads as false. The value is stored and forwarded like the positions,
		/// with no notification.
		/// </summary>
		public bool IsServo5PositionsSwapped
		{
			get => File.Behavior.Servo5PositionsSwapped.GetValueOrDefault();
			set
			{
				File.Behavior.Servo5PositionsSwapped = value;
				if (DecoderInternal is IServo5 decoder)
				{
					decoder.IsServo5PositionsSwapped = value;
				}
			}
		}
		public ConfigurationVariable[] IsServo5PositionsSwappedCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.IsServo5PositionsSwappedCv;
				}
				return null;
			}
		}
		public bool HasServo5MappedToFunctionKey
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.HasServo5MappedToFunctionKey;
				}
				return false;
			}
		}
		/// <summary>
		/// The getter scans GetFunctionKeys for the key whose Number equals the stored one, and the
		/// first match wins. An unset key is compared against the number of eFunctionKey.Off, so it
		/// yields the Off entry if the list has one, otherwise null.
		/// </summary>
		public IFunctionKey Servo5MappedToFunctionKey
		{
			get
			{
				foreach (var fk in GetFunctionKeys())
				{
					if (fk.Number.Equals(File.Behavior.Servo5FunctionKey ?? (byte)eFunctionKey.Off))
					{
						return fk;
					}
				}
				return null;
			}
			set
			{
				// A null value clears the stored key, so a later get looks up the Off number as
				// described above.
				if (value == null)
				{
					File.Behavior.Servo5FunctionKey = null;
				}
				else
				{
					File.Behavior.Servo5FunctionKey = value.Number;
				}
				// The decoder receives the key object itself, while the project stores only its
				// Number.
				if (DecoderInternal is IServo5 decoder)
				{
					decoder.Servo5MappedToFunctionKey = value;
				}
			}
		}
		public ConfigurationVariable[] Servo5MappedToFunctionKeyCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5MappedToFunctionKeyCv;
				}
				return null;
			}
		}
		public bool HasServo5MappedToConnector
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.HasServo5MappedToConnector;
				}
				return false;
			}
		}
		public eConnectorName Servo5MappedToConnector
		{
			// An unset connector reads as eConnectorPhysical.None.
			get => File.Behavior.Servo5MappedConnector ?? eConnectorPhysical.None;
			set
			{
				File.Behavior.Servo5MappedConnector = value;
				if (DecoderInternal is IServo5 decoder)
				{
					decoder.Servo5MappedToConnector = value;
				}
			}
		}
		public ConfigurationVariable[] Servo5MappedToConnectorCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5MappedToConnectorCv;
				}
				return null;
			}
		}
		public eConnectorName[] Servo5PossibleMappedToConnector
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5PossibleMappedToConnector;
				}
				// Without IServo5 this returns an empty array, not null, so callers can enumerate
				// it directly. Servo5PossibleRailComConsumption below returns null instead.
				return new eConnectorName[0];
			}
		}
		public virtual bool HasServo5ValueByConnectorState
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.HasServo5ValueByConnectorState;
				}
				return false;
			}
		}
		/// <summary>
		/// All three value-source flags share the one string Servo5ValueBy. Setting one flag
		/// overwrites the string, so at most one of them reads true. Setting false changes nothing
		/// stored and tells the decoder nothing, yet still raises the event. A source is therefore
		/// switched off only by enabling another, and only this property's name is notified.
		/// </summary>
		public virtual bool IsServo5ValueByConnectorStateEnabled
		{
			get => File.Behavior.Servo5ValueBy.Equals("connector");
			set
			{
				if (value)
				{
					File.Behavior.Servo5ValueBy = "connector";
					if (DecoderInternal is IServo5 decoder)
					{
						decoder.IsServo5ValueByConnectorStateEnabled = true;
					}
				}
				OnPropertyChanged(nameof(IsServo5ValueByConnectorStateEnabled));
			}
		}
		public virtual ConfigurationVariable[] IsServo5ValueByConnectorStateEnabledCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.IsServo5ValueByConnectorStateEnabledCv;
				}
				return null;
			}
		}
		public virtual bool HasServo5ValueByRailComConsumption
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.HasServo5ValueByRailComConsumption;
				}
				return false;
			}
		}
		public virtual bool IsServo5ValueByRailComConsumptionEnabled
		{
			// Reads true only when the shared Servo5ValueBy string holds "consumption".
			get => File.Behavior.Servo5ValueBy.Equals("consumption");
			set
			{
				// As with the connector flag, a false value leaves the stored source and the
				// decoder unchanged.
				if (value)
				{
					File.Behavior.Servo5ValueBy = "consumption";
					if (DecoderInternal is IServo5 decoder)
					{
						decoder.IsServo5ValueByRailComConsumptionEnabled = true;
					}
				}
				OnPropertyChanged(nameof(IsServo5ValueByRailComConsumptionEnabled));
			}
		}
		public virtual ConfigurationVariable[] IsServo5ValueByRailComConsumptionEnabledCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.IsServo5ValueByRailComConsumptionEnabledCv;
				}
				return null;
			}
		}
		public virtual eConnectorLogical Servo5ValueByRailComConsumption
		{
			// The stored value is cast to eConnectorLogical on read; the setter stores it,
			// forwards it and notifies.
			get => (eConnectorLogical)File.Behavior.Servo5ValueByConsumption;
			set
			{
				File.Behavior.Servo5ValueByConsumption = value;
				if (DecoderInternal is IServo5 decoder)
				{
					decoder.Servo5ValueByRailComConsumption = value;
				}
				OnPropertyChanged(nameof(Servo5ValueByRailComConsumption));
			}
		}
		public virtual eConnectorLogical[] Servo5PossibleRailComConsumption
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5PossibleRailComConsumption;
				}
				// Null, not an empty array, when the decoder lacks IServo5.
				return null;
			}
		}
		public virtual ConfigurationVariable[] Servo5ValueByRailComConsumptionCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5ValueByRailComConsumptionCv;
				}
				return null;
			}
		}
		public virtual bool HasServo5ValueByDccAnalogChannel
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.HasServo5ValueByDccAnalogChannel;
				}
				return false;
			}
		}
		public virtual bool IsServo5ValueByDccAnalogChannelEnabled
		{
			// Reads true only for the literal "dcc_analog_channel", so the other two value-source
			// flags then read false.
			get => File.Behavior.Servo5ValueBy.Equals("dcc_analog_channel");
			set
			{
				if (value)
				{
					// Enabling overwrites whichever source was selected before. Only this
					// property's change is raised.
					File.Behavior.Servo5ValueBy = "dcc_analog_channel";
					if (DecoderInternal is IServo5 decoder)
					{
						decoder.IsServo5ValueByDccAnalogChannelEnabled = true;
					}
				}
				OnPropertyChanged(nameof(IsServo5ValueByDccAnalogChannelEnabled));
			}
		}
		public virtual ConfigurationVariable[] IsServo5ValueByDccAnalogChannelEnabledCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.IsServo5ValueByDccAnalogChannelEnabledCv;
				}
				return null;
			}
		}
		public virtual byte Servo5ValueByDccAnalogChannel
		{
			// Reads as 0 when no channel is stored. The setter follows the same order as servo
			// 4's: store, forward to the decoder, then notify.
			get => File.Behavior.Servo5ValueByDccAnalogChannel.GetValueOrDefault();
			set
			{
				File.Behavior.Servo5ValueByDccAnalogChannel = value;
				if (DecoderInternal is IServo5 decoder)
				{
					decoder.Servo5ValueByDccAnalogChannel = value;
				}
				OnPropertyChanged(nameof(Servo5ValueByDccAnalogChannel));
			}
		}
		public virtual ConfigurationVariable[] Servo5ValueByDccAnalogChannelCv
		{
			get
			{
				if (DecoderInternal is IServo5 decoder)
				{
					return decoder.Servo5ValueByDccAnalogChannelCv;
				}
				return null;
			}
		}
		/// <summary>
		/// Servo 6 repeats the servo 5 pattern against IServo6 and its own File.Behavior fields,
		/// with the same fallbacks: 20, 200, 30, 255, 0.1, false and null.
		/// </summary>
		public bool HasServo6
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.HasServo6;
				}
				return false;
			}
		}
		public byte Servo6PositionA
		{
			// Without a stored value, servo 6 position A reads as 20, matching servo 5.
			get => File.Behavior.Servo6PositionA ?? 20;
			set
			{
				File.Behavior.Servo6PositionA = value;
				if (DecoderInternal is IServo6 decoder)
				{
					decoder.Servo6PositionA = value;
				}
			}
		}
		public ConfigurationVariable[] Servo6PositionACv
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.Servo6PositionACv;
				}
				return null;
			}
		}
		public uint Servo6PositionAMaximum
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.Servo6PositionAMaximum;
				}
				return 255;
			}
		}
		public byte Servo6PositionB
		{
			// Without a stored value, servo 6 position B reads as 200.
			get => File.Behavior.Servo6PositionB ?? 200;
			set
			{
				File.Behavior.Servo6PositionB = value;
				if (DecoderInternal is IServo6 decoder)
				{
					decoder.Servo6PositionB = value;
				}
			}
		}
		public ConfigurationVariable[] Servo6PositionBCv
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.Servo6PositionBCv;
				}
				return null;
			}
		}
		public uint Servo6PositionBMaximum
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.Servo6PositionBMaximum;
				}
				return 255;
			}
		}
		public byte Servo6Speed
		{
			// Without a stored value, servo 6 speed reads as 30; none of these servo 6 setters
			// raise a property change.
			get => File.Behavior.Servo6Speed ?? 30;
			set
			{
				File.Behavior.Servo6Speed = value;
				if (DecoderInternal is IServo6 decoder)
				{
					decoder.Servo6Speed = value;
				}
			}
		}
		public ConfigurationVariable[] Servo6SpeedCv
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.Servo6SpeedCv;
				}
				return null;
			}
		}
		public double Servo6SpeedMultiplier
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.Servo6SpeedMultiplier;
				}
				return 0.1;
			}
		}
		public uint Servo6SpeedMaximum
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.Servo6SpeedMaximum;
				}
				return 255;
			}
		}
		public bool HasServo6PositionsSwapped
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.HasServo6PositionsSwapped;
				}
				return false;
			}
		}
		public bool IsServo6PositionsSwapped
		{
			// An unset swap flag for servo 6 reads as false.
			get => File.Behavior.Servo6PositionsSwapped.GetValueOrDefault();
			set
			{
				File.Behavior.Servo6PositionsSwapped = value;
				if (DecoderInternal is IServo6 decoder)
				{
					decoder.IsServo6PositionsSwapped = value;
				}
			}
		}
		public ConfigurationVariable[] IsServo6PositionsSwappedCv
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.IsServo6PositionsSwappedCv;
				}
				return null;
			}
		}
		public bool HasServo6MappedToFunctionKey
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.HasServo6MappedToFunctionKey;
				}
				return false;
			}
		}
		/// <summary>
		/// The lookup is the same as for servo 5: the first function key whose Number matches the
		/// stored one. Unset storage falls back to the Off number, and null is returned when
		/// nothing matches.
		/// </summary>
		public IFunctionKey Servo6MappedToFunctionKey
		{
			get
			{
				foreach (var fk in GetFunctionKeys())
				{
					if (fk.Number.Equals(File.Behavior.Servo6FunctionKey ?? (byte)eFunctionKey.Off))
					{
						return fk;
					}
				}
				return null;
			}
			set
			{
				// Clearing with null removes the stored key, and the decoder receives the null as
				// well.
				if (value == null)
				{
					File.Behavior.Servo6FunctionKey = null;
				}
				else
				{
					File.Behavior.Servo6FunctionKey = value.Number;
				}
				if (DecoderInternal is IServo6 decoder)
				{
					decoder.Servo6MappedToFunctionKey = value;
				}
			}
		}
		public ConfigurationVariable[] Servo6MappedToFunctionKeyCv
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.Servo6MappedToFunctionKeyCv;
				}
				return null;
			}
		}
		/// <summary>
		/// Without IServo6 support the answer is false, whatever connector data the project holds.
		/// </summary>
		public bool HasServo6MappedToConnector
		{
			get
			{
				if (DecoderInternal is IServo6 decoder)
				{
					return decoder.HasServo6MappedToConnector;
				}
				return false;
			}
		}
	}
}
