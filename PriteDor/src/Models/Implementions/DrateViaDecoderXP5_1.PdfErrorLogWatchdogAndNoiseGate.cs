/*
 * Builds a printable summary of this decoder and exposes its error log, watchdog limits,
 * direction-change wait, sound noise gate, ducking and firmware version as typed properties backed
 * by configuration variables. Each configuration variable is fetched lazily on first access and
 * cached in a backing field, so later reads and writes hit the same object. Property getters fall
 * back to the variable's default whenever its value is null. Each setter writes a byte into the
 * variable and usually raises a change notification. The matching Cv properties wrap the variable
 * in a one-element array with its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
	public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1, IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, ISoundNoiseGate, IFirmware, IReset, IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3, ICoupling, IEnergySavingLamp, INeonLight, IFade, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, IAutoOff, IShuntingTango, IWatchdog, IPowerManagement, ISounds, ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing, IErrorLog, IFunctionKeyEventTrigger1, IEquipments
	{
		// Methods

		internal override DecoderInformationDocument PreparePdfDocument()
		{
			// Create instance
			DecoderInformationDocument decoderInformationDocument = new DecoderInformationDocument();

			// Set general information
			decoderInformationDocument.Title = ProjectName;
			// The document header takes the project name as its title and the RailCom locomotive
			// name as its name.
			decoderInformationDocument.Name = RailComLocomotiveName;

			// Preferred DCC address if set
			if (HasLongDccAddress)
			{
				// Only one address is reported: the long DCC address when the decoder uses one,
				// otherwise the short address.
				decoderInformationDocument.Address = LongDccAddress;
			}
			else
			{
				decoderInformationDocument.Address = ShortDccAddress;
			}

			// Serial number
			if (!string.IsNullOrEmpty(Serial))
			{
				// A null or empty serial leaves the document's serial untouched.
				decoderInformationDocument.Serial = Serial;
			}

			// Add the Soldera number (product number)
			if (SolderaProduct != null)
			{
				// Only the first entry of the product's number collection is copied, so that
				// collection must hold at least one element when a product is set.
				decoderInformationDocument.Project = SolderaProduct.Number[0];
			}

			// Add decoder model and firmware version
			decoderInformationDocument.Hardware = Decoder.Model.Name;
			decoderInformationDocument.Software = Firmware;

			// Add the connector information
			decoderInformationDocument.Connectors.Clear();
			// The connector list was cleared just above, so repeated calls rebuild it rather than
			// appending duplicates.
			IConnector[] connectors = GetConnectors();
			for (int i = 0; i < connectors.Length; i++)
			{
				DecoderInformationDocument.DocumentConnector documentConnector = new DecoderInformationDocument.DocumentConnector();
				documentConnector.Name = connectors[i].Name;
				documentConnector.Description = connectors[i].Description;
				decoderInformationDocument.Connectors.Add(documentConnector);
			}

			// Add the function information (icon, name, is moemnt, is inverse, is analog)
			decoderInformationDocument.Functions.Clear();
			IFunctionKey[] functionKeys = GetFunctionKeys();
			for (int i = 0; i < functionKeys.Length; i++)
			{
				// Only keys of this specific type are documented, since the icon, moment and
				// inverse flags come from it. Keys of other types are skipped entirely.
				if (functionKeys[i] is SmartDecoderXP5_1FunctionKey)
				{
					// Remove all not used ones
					if ((functionKeys[i] as SmartDecoderXP5_1FunctionKey).FunctionRailComIcon != eFunctionIcon.NoSet)
					{
						// Main light only up to 32
						if ((((SmartDecoderXP5_1FunctionKey)functionKeys[i]).FunctionRailComIcon != eFunctionIcon.HeadLight) || (functionKeys[i].Number <= 32))
						{
							// Show only up to 64.
							if (functionKeys[i].Number <= 64)
							{
								// A key reaches this point only if it has an icon set, is at most
								// 64, and, when its icon is the head light, is at most 32. For
								// example, a head-light key numbered 40 is dropped, while a key
								// numbered 40 with any other icon is kept.
								DecoderInformationDocument.DocumentFunction documentFunction = new DecoderInformationDocument.DocumentFunction();

								documentFunction.Number = functionKeys[i].Number;
								documentFunction.IsMoment = (functionKeys[i] as SmartDecoderXP5_1FunctionKey).IsFunctionMoment;
								documentFunction.IsInverse = (functionKeys[i] as SmartDecoderXP5_1FunctionKey).IsFunctionInverse;
								documentFunction.IsAnalog = functionKeys[i].EnabledAtDirectCurrent;
								documentFunction.Name = functionKeys[i].Name;
								// The icon path is looked up from the icon's numeric value in
								// black.
								documentFunction.IconPath = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath((byte)((SmartDecoderXP5_1FunctionKey)functionKeys[i]).FunctionRailComIcon, true, eIconColor.black);
								decoderInformationDocument.Functions.Add(documentFunction);
							}
						}
					}
				}
			}

			// Convert function mapping from simple to complex mode
			AsyncHelpers.RunSync(() => ConvertSimpleMappingToComplexMapping());

			// Add the function mapping for each function key if used
			IFunctionMapping[] functionMappings = GetFunctionMappings();
			// The mappings are read only after the conversion above has finished synchronously, so
			// every mapping here is already in complex form.
			for (int i = 0; i < functionMappings.Length; i++)
			{
				for (int j = 0; j < decoderInformationDocument.Functions.Count; j++)
				{
					// The last entry of a mapping's on-list names the function key that owns it.
					// For example, an on-list of 3 then 5 attaches the mapping to function 5. A
					// mapping with an empty on-list, or whose last key was filtered out above, is
					// not documented.
					if ((functionMappings[i].Ons.Count > 0) && (decoderInformationDocument.Functions[j].Number == functionMappings[i].Ons[functionMappings[i].Ons.Count - 1].Number))
					{
						DecoderInformationDocument.DocumentFunctionOutput documentFunctionOutput = new DecoderInformationDocument.DocumentFunctionOutput();

						// Get keys on
						for (int k = 0; k < functionMappings[i].Ons.Count - 1; k++)
						{
							// The loop stops one short of the end because the last on-key is the
							// owner. With an on-list of 3 then 5, only 3 is recorded as an extra
							// key that must be on.
							documentFunctionOutput.KeysOn.Add(functionMappings[i].Ons[k].Number);
						}

						// Get keys off
						for (int k = 0; k < functionMappings[i].Offs.Count; k++)
						{
							documentFunctionOutput.KeysOff.Add(functionMappings[i].Offs[k].Number);
						}

						// Is driving
						documentFunctionOutput.IsDriving = functionMappings[i].Driving;

						// Is direction
						documentFunctionOutput.IsDirection = functionMappings[i].Direction;

						// Logics
						for (int k = 0; k < functionMappings[i].OutsLogical.Count; k++)
						{
							documentFunctionOutput.Logics.Add(functionMappings[i].OutsLogical[k]);
						}

						// Connectors
						for (int k = 0; k < functionMappings[i].OutsPhysical.Count; k++)
						{
							documentFunctionOutput.Connectors.Add(functionMappings[i].OutsPhysical[k]);
						}

						// Sounds
						for (int k = 0; k < functionMappings[i].OutsSound.Count; k++)
						{
							documentFunctionOutput.Sounds.Add(functionMappings[i].OutsSound[k].Id);
						}

						// Add function mapping for the selected function key
						decoderInformationDocument.Functions[j].FunctionOutputs.Add(documentFunctionOutput);

						// The mapping is attached to the first document function with a matching
						// number, and the search for that mapping ends there.
						break;
					}
				}
			}

			// Soundslots
			if (this is ISounds)
			{
				// A null soundslot array adds nothing, leaving the document's soundslot list as it
				// was.
				ISoundslot[] soundslots = (this as ISounds).GetSoundslots();
				if (soundslots != null)
				{
					for (int i = 0; i < soundslots.Length; i++)
					{
						DecoderInformationDocument.DocumentSoundslot documentSoundslot = new DecoderInformationDocument.DocumentSoundslot();
						documentSoundslot.Number = soundslots[i].Id;
						documentSoundslot.Name = soundslots[i].Name;
						decoderInformationDocument.Soundslots.Add(documentSoundslot);
					}
				}
			}

			// Free memory
			GC.Collect();

			// The returned document holds connectors, the filtered function keys with their
			// mappings, and soundslots.
			return decoderInformationDocument;
		}

		/// <summary>
		/// Always reported as available, so callers can read and reset the log below.
		/// </summary>
		public bool HasErrorLog => true;

		/// <summary>
		/// The error memory byte is read anew on every access through Decoder rather than cached
		/// like the other variables here.
		/// </summary>
		public string[] LastErrorMessages
		{
			get
			{
				// Messages are added in bit order, engine then overtemperature then output. For
				// example, a stored value of 5 (bits 0 and 2) yields the engine and output
				// messages.
				List<string> strings = new List<string>();

				// Error memory
				BrilaTor.Models.Decoders.ConfigurationVariable errorMemoryConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 30, eConfigurationVariableType.Byte8, $"Fehlerspeicher für Funktionsausgänge, Motor und Temperaturüberwachung", $"Bit-0 = Fehler Motor, Bit-1 = Temperaturüberschreitung, Bit-2 = Fehler Fkt.- Ausgänge");

				// Check if flag is set
				if ((errorMemoryConfigurationVariable.Value & 0x01) > 0)
				{
					strings.Add(Translation.GetTranslation("label.errorMemoryEntryEngine"));
				}
				if ((errorMemoryConfigurationVariable.Value & 0x02) > 0)
				{
					strings.Add(Translation.GetTranslation("label.errorMemoryEntryOvertemperature"));
				}
				if ((errorMemoryConfigurationVariable.Value & 0x04) > 0)
				{
					strings.Add(Translation.GetTranslation("label.errorMemoryEntryOutput"));
				}

				// When no flag bit is set, an empty array is returned, never null.
				return strings.ToArray();
			}
		}

		/// <summary>
		/// Uses the same lookup as the error message getter, so both operate on the same error
		/// memory byte.
		/// </summary>
		public void ResetErrorLog()
		{
			// Error memory
			BrilaTor.Models.Decoders.ConfigurationVariable errorMemoryConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 30, eConfigurationVariableType.Byte8, $"Fehlerspeicher für Funktionsausgänge, Motor und Temperaturüberwachung", $"Bit-0 = Fehler Motor, Bit-1 = Temperaturüberschreitung, Bit-2 = Fehler Fkt.- Ausgänge");
			// Writing zero clears all three flag bits at once, so the next read of the messages
			// returns an empty array.
			errorMemoryConfigurationVariable.Value = 0;
		}

		/// <summary>
		/// Requested with number 60 and a default of 85, which the getter and factory reset below
		/// fall back on.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable WatchdogTemperatureConfigurationVariable
		{
			get
			{
				if (watchdogTemperatureConfigurationVariable == null)
				{
					watchdogTemperatureConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 60, eConfigurationVariableType.Byte8, "Watchdog", "Temperature", 85);
				}
				return watchdogTemperatureConfigurationVariable;
			}
		}

		/// <summary>
		/// Reads 85 from the default whenever the variable holds no value yet.
		/// </summary>
		public virtual byte WatchdogTemperature
		{
			get
			{
				// Check if variable is null
				return (WatchdogTemperatureConfigurationVariable.Value != null ? (byte)WatchdogTemperatureConfigurationVariable.Value : WatchdogTemperatureConfigurationVariable.DefaultValue);
			}
			set
			{
				// Set in decoder configuration variable class
				WatchdogTemperatureConfigurationVariable.Value = value;

				// Invoke property changed
				OnPropertyChanged(nameof(WatchdogTemperature));
			}
		}

		/// <summary>
		/// The wrapper is built with its value, so the array carries the current temperature
		/// setting.
		/// </summary>
		public virtual ConfigurationVariable[] WatchdogTemperatureCv
		{
			get
			{
				return new ConfigurationVariable[1] { new ConfigurationVariable(WatchdogTemperatureConfigurationVariable, withValue: true) };
			}
		}

		/// <summary>
		/// Writes the default (85) into the variable but raises no change notification for the
		/// property.
		/// </summary>
		public virtual void WatchdogTemperatureFactoryReset()
		{
			WatchdogTemperatureConfigurationVariable.Value = WatchdogTemperatureConfigurationVariable.DefaultValue;

			return;
		}

		/// <summary>
		/// No auxiliary current watchdog exists for this decoder, so the members below are inert.
		/// </summary>
		public virtual bool HasWatchdogAuxiliaryCurrent => false;

		/// <summary>
		/// The getter always returns 0.
		/// </summary>
		public virtual byte WatchdogAuxiliaryCurrent
		{
			get
			{
				return 0;
			}
			// The assigned value is discarded; only the change notification is raised.
			set
			{
				OnPropertyChanged(nameof(WatchdogAuxiliaryCurrent));
			}
		}

		/// <summary>
		/// A fixed constant returned regardless of any configuration variable.
		/// </summary>
		public virtual double WatchdogAuxiliaryCurrentOffset
		{
			get { return 80.0; }
		}

		/// <summary>
		/// Returns null rather than an empty array, consistent with the feature being absent.
		/// </summary>
		public virtual ConfigurationVariable[] WatchdogAuxiliaryCurrentCv
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Nothing is stored for this feature, so resetting has no effect.
		/// </summary>
		public virtual void WatchdogAuxiliaryCurrentFactoryReset()
		{
			return;
		}

		/// <summary>
		/// Requested with number 59 and a default of 128.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable WatchdogEngineCurrentConfigurationVariable
		{
			get
			{
				if (watchdogEngineCurrentConfigurationVariable == null)
				{
					watchdogEngineCurrentConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 59, eConfigurationVariableType.Byte8, "Watchdog", "EngineCurrent", 128);
				}
				return watchdogEngineCurrentConfigurationVariable;
			}
		}

		/// <summary>
		/// Falls back to 128 from the default when the variable holds no value.
		/// </summary>
		public virtual byte WatchdogEngineCurrent
		{
			get
			{
				// Check if variable is null
				return (WatchdogEngineCurrentConfigurationVariable.Value != null ? (byte)WatchdogEngineCurrentConfigurationVariable.Value : WatchdogEngineCurrentConfigurationVariable.DefaultValue);
			}
			set
			{
				// Set in decoder configuration variable class
				WatchdogEngineCurrentConfigurationVariable.Value = value;

				// Invoke property changed
				OnPropertyChanged(nameof(WatchdogEngineCurrent));
			}
		}

		/// <summary>
		/// A fixed constant returned regardless of any configuration variable.
		/// </summary>
		public virtual double WatchdogEngineCurrentOffset
		{
			get { return 8.0; }
		}

		/// <summary>
		/// Returns the engine current variable as a single entry that includes its current value.
		/// </summary>
		public virtual ConfigurationVariable[] WatchdogEngineCurrentCv
		{
			get
			{
				return new ConfigurationVariable[1] { new ConfigurationVariable(WatchdogEngineCurrentConfigurationVariable, withValue: true) };
			}
		}

		/// <summary>
		/// Restores the default of 128 without raising a change notification.
		/// </summary>
		public virtual void WatchdogEngineCurrentFactoryReset()
		{
			WatchdogEngineCurrentConfigurationVariable.Value = WatchdogEngineCurrentConfigurationVariable.DefaultValue;

			return;
		}

		/// <summary>
		/// Overrides the base to advertise the direction-change wait as supported.
		/// </summary>
		public override bool HasWaitTimeOnDirectionChange => true;

		/// <summary>
		/// Requested with number 52 and a default of 50. Its description states one step is 10 ms.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable WaitTimeOnDirectionChangeConfigurationVariable
		{
			get
			{
				if (waitTimeOnDirectionChangeConfigurationVariable == null)
				{
					waitTimeOnDirectionChangeConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 52, eConfigurationVariableType.Byte8, "Wait Time On Direction Change", "Time is value x 10ms", 50);
				}
				return waitTimeOnDirectionChangeConfigurationVariable;
			}
		}

		/// <summary>
		/// The stored byte is widened to uint. With the default of 50 and the multiplier below, the
		/// displayed wait is 50 × 0.01 = 0.5, matching 50 steps of 10 ms.
		/// </summary>
		public override uint WaitTimeOnDirectionChange
		{
			get
			{
				// Check if variable is null
				return (WaitTimeOnDirectionChangeConfigurationVariable.Value != null ? (byte)WaitTimeOnDirectionChangeConfigurationVariable.Value : WaitTimeOnDirectionChangeConfigurationVariable.DefaultValue);
			}
			// The uint is truncated to a byte, so only 0 to 255 survive unchanged. Unlike the
			// other setters here, it raises no change notification.
			set
			{
				// Set in decoder configuration variable class
				WaitTimeOnDirectionChangeConfigurationVariable.Value = (byte)value;
			}
		}

		/// <summary>
		/// Exposes the direction-change wait variable as a single entry with its current value.
		/// </summary>
		public override ConfigurationVariable[] WaitTimeOnDirectionChangeCv
		{
			get
			{
				return new ConfigurationVariable[1] { new ConfigurationVariable(WaitTimeOnDirectionChangeConfigurationVariable, withValue: true) };
			}
		}

		/// <summary>
		/// Matches the byte range the setter can store.
		/// </summary>
		public override uint WaitTimeOnDirectionChangeMaximum => 255;

		/// <summary>
		/// Converts the raw step count into seconds. For example, 255 × 0.01 = 2.55.
		/// </summary>
		public override double WaitTimeOnDirectionChangeMultiplier => 0.01;

		/// <summary>
		/// Writes the default (50) back, without raising a change notification.
		/// </summary>
		public override void WaitTimeOnDirectionChangeFactoryReset()
		{
			WaitTimeOnDirectionChangeConfigurationVariable.Value = WaitTimeOnDirectionChangeConfigurationVariable.DefaultValue;

			return;
		}

		/// <summary>
		/// The noise gate and each of its four parameters are offered exactly when the decoder has
		/// sound.
		/// </summary>
		public bool HasSoundNoiseGate => HasSound;

		// Attack Threshold Open
		public bool HasSoundNoiseGateAttack => HasSoundNoiseGate;

		/// <summary>
		/// Requested with group 16 and number 264. The two thresholds use 262 and 263, release uses
		/// 265, and ducking uses 266 and 267.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable SoundNoiseGateAttackConfigurationVariable
		{
			get
			{
				if (soundNoiseGateAttackConfigurationVariable == null)
				{
					soundNoiseGateAttackConfigurationVariable = DecoderInternal.GetConfigurationVariable(16, 0, 264, eConfigurationVariableType.Byte8, "Sound Noise Gate Attack-Wert", "");
				}
				return soundNoiseGateAttackConfigurationVariable;
			}
		}

		/// <summary>
		/// The getter widens the stored byte to ushort, but the setter keeps only the low byte.
		/// </summary>
		public ushort SoundNoiseGateAttack
		{
			get
			{
				// Check if variable is null
				return (SoundNoiseGateAttackConfigurationVariable.Value != null ? (ushort)SoundNoiseGateAttackConfigurationVariable.Value : SoundNoiseGateAttackConfigurationVariable.DefaultValue);
			}
			// The ushort is truncated to a byte in the default unchecked context. For example, 300
			// is stored as 44. Callers should keep within the maximum of 255.
			set
			{
				// Set in decoder configuration variable class
				SoundNoiseGateAttackConfigurationVariable.Value = (byte)value;

				// Invoke property changed
				OnPropertyChanged(nameof(SoundNoiseGateAttack));
			}
		}

		public uint SoundNoiseGateAttackMaximum => 255;

		/// <summary>
		/// Returns null when the decoder has no noise gate, otherwise a single entry with the
		/// current value.
		/// </summary>
		public ConfigurationVariable[] SoundNoiseGateAttackCv => !HasSoundNoiseGate ? null : new ConfigurationVariable[1] { new ConfigurationVariable(SoundNoiseGateAttackConfigurationVariable, withValue: true) };

		// Release Threshold open
		public bool HasSoundNoiseGateRelease => HasSoundNoiseGate;

		/// <summary>
		/// Requested with group 16 and number 265.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable SoundNoiseGateReleaseConfigurationVariable
		{
			get
			{
				if (soundNoiseGateReleaseConfigurationVariable == null)
				{
					soundNoiseGateReleaseConfigurationVariable = DecoderInternal.GetConfigurationVariable(16, 0, 265, eConfigurationVariableType.Byte8, "Sound NoiseGate Release-Wert", "");
				}
				return soundNoiseGateReleaseConfigurationVariable;
			}
		}

		/// <summary>
		/// Same byte-backed pattern as the attack value: the default is used when unset, and the
		/// setter stores only the low byte.
		/// </summary>
		public ushort SoundNoiseGateRelease
		{
			get
			{
				// Check if variable is null
				return (SoundNoiseGateReleaseConfigurationVariable.Value != null ? (ushort)SoundNoiseGateReleaseConfigurationVariable.Value : SoundNoiseGateReleaseConfigurationVariable.DefaultValue);
			}
			set
			{
				// Set in decoder configuration variable class
				SoundNoiseGateReleaseConfigurationVariable.Value = (byte)value;

				// Invoke property changed
				OnPropertyChanged(nameof(SoundNoiseGateRelease));
			}
		}

		public uint SoundNoiseGateReleaseMaximum => 255;

		/// <summary>
		/// Returns null when HasSoundDucking is false, otherwise a single entry with the current
		/// value.
		/// </summary>
		public ConfigurationVariable[] SoundNoiseGateReleaseCv => !HasSoundDucking ? null : new ConfigurationVariable[1] { new ConfigurationVariable(SoundNoiseGateReleaseConfigurationVariable, withValue: true) };

		// Threshold Close
		public bool HasSoundNoiseGateThresholdClose => HasSoundNoiseGate;

		/// <summary>
		/// Requested with group 16 and number 262.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable SoundNoiseGateThresholdCloseConfigurationVariable
		{
			get
			{
				if (soundNoiseGateThresholdCloseConfigurationVariable == null)
				{
					soundNoiseGateThresholdCloseConfigurationVariable = DecoderInternal.GetConfigurationVariable(16, 0, 262, eConfigurationVariableType.Byte8, "Sound NoiseGate Threshold Close", "");
				}
				return soundNoiseGateThresholdCloseConfigurationVariable;
			}
		}

		public ushort SoundNoiseGateThresholdClose
		{
			get
			{
				// Check if variable is null
				return (SoundNoiseGateThresholdCloseConfigurationVariable.Value != null ? (ushort)SoundNoiseGateThresholdCloseConfigurationVariable.Value : SoundNoiseGateThresholdCloseConfigurationVariable.DefaultValue);
			}
			set
			{
				// Set in decoder configuration variable class
				SoundNoiseGateThresholdCloseConfigurationVariable.Value = (byte)value;

				// Invoke property changed
				OnPropertyChanged(nameof(SoundNoiseGateThresholdClose));
			}
		}

		public uint SoundNoiseGateThresholdCloseMaximum => 255;

		/// <summary>
		/// Like the release entry, this array depends on HasSoundDucking.
		/// </summary>
		public ConfigurationVariable[] SoundNoiseGateThresholdCloseCv => !HasSoundDucking ? null : new ConfigurationVariable[1] { new ConfigurationVariable(SoundNoiseGateThresholdCloseConfigurationVariable, withValue: true) };

		// Threshold Open
		public bool HasSoundNoiseGateThresholdOpen => HasSoundNoiseGate;

		/// <summary>
		/// Requested with group 16 and number 263.
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable SoundNoiseGateThresholdOpenConfigurationVariable
		{
			get
			{
				if (soundNoiseGateThresholdOpenConfigurationVariable == null)
				{
					soundNoiseGateThresholdOpenConfigurationVariable = DecoderInternal.GetConfigurationVariable(16, 0, 263, eConfigurationVariableType.Byte8, "Sound NoiseGate Threshold Open", "");
				}
				return soundNoiseGateThresholdOpenConfigurationVariable;
			}
		}

		public ushort SoundNoiseGateThresholdOpen
		{
			get
			{
				// Check if variable is null
				return (SoundNoiseGateThresholdOpenConfigurationVariable.Value != null ? (ushort)SoundNoiseGateThresholdOpenConfigurationVariable.Value : SoundNoiseGateThresholdOpenConfigurationVariable.DefaultValue);
			}
			set
			{
				// Set in decoder configuration variable class
				SoundNoiseGateThresholdOpenConfigurationVariable.Value = (byte)value;

				// Invoke property changed
				OnPropertyChanged(nameof(SoundNoiseGateThresholdOpen));
			}
		}

		public uint SoundNoiseGateThresholdOpenMaximum => 255;

		/// <summary>
		/// Like the other threshold entry, this array is null whenever HasSoundDucking is false.
		/// </summary>
		public ConfigurationVariable[] SoundNoiseGateThresholdOpenCv => !HasSoundDucking ? null : new ConfigurationVariable[1] { new ConfigurationVariable(SoundNoiseGateThresholdOpenConfigurationVariable, withValue: true) };

		// Ducking
		public bool HasSoundDucking => Decoder.Model.HasFeatureSolderaSound;

		// Attack-Wert
		public BrilaTor.Models.Decoders.ConfigurationVariable SoundDuckingAttackConfigurationVariable
		{
			get
			{
				if (soundDuckingAttackConfigurationVariable == null)
				{
					soundDuckingAttackConfigurationVariable = DecoderInternal.GetConfigurationVariable(16, 0, 266, eConfigurationVariableType.Byte8, "Attack-Wert Ducking Funktion", "");
				}
				return soundDuckingAttackConfigurationVariable;
			}
		}

		/// <summary>
		/// Backed by number 266. Reads the default when unset, and the setter keeps only the low
		/// byte of the assigned value.
		/// </summary>
		public ushort SoundDuckingAttack
		{
			get
			{
				// Check if variable is null
				return (SoundDuckingAttackConfigurationVariable.Value != null ? (ushort)SoundDuckingAttackConfigurationVariable.Value : SoundDuckingAttackConfigurationVariable.DefaultValue);
			}
			set
			{
				// Set in decoder configuration variable class
				SoundDuckingAttackConfigurationVariable.Value = (byte)value;

				// Invoke property changed
				OnPropertyChanged(nameof(SoundDuckingAttack));
			}
		}

		/// <summary>
		/// Typed as ushort, whereas the noise gate maxima are uint.
		/// </summary>
		public ushort SoundDuckingAttackMaximum => 255;

		/// <summary>
		/// Null when the decoder model lacks the sound feature flag, otherwise a single entry with
		/// the current value.
		/// </summary>
		public ConfigurationVariable[] SoundDuckingAttackCv => !HasSoundDucking ? null : new ConfigurationVariable[1] { new ConfigurationVariable(SoundDuckingAttackConfigurationVariable, withValue: true) };

		// Release-Wert
		public BrilaTor.Models.Decoders.ConfigurationVariable SoundDuckingReleaseConfigurationVariable
		{
			get
			{
				if (soundDuckingReleaseConfigurationVariable == null)
				{
					soundDuckingReleaseConfigurationVariable = DecoderInternal.GetConfigurationVariable(16, 0, 267, eConfigurationVariableType.Byte8, "Release-Wert Ducking Funktion", "");
				}
				return soundDuckingReleaseConfigurationVariable;
			}
		}

		/// <summary>
		/// Backed by number 267, with the same default fallback and byte truncation as the ducking
		/// attack value.
		/// </summary>
		public ushort SoundDuckingRelease
		{
			get
			{
				// Check if variable is null
				return (SoundDuckingReleaseConfigurationVariable.Value != null ? (ushort)SoundDuckingReleaseConfigurationVariable.Value : SoundDuckingReleaseConfigurationVariable.DefaultValue);
			}
			set
			{
				// Set in decoder configuration variable class
				SoundDuckingReleaseConfigurationVariable.Value = (byte)value;

				// Invoke property changed
				OnPropertyChanged(nameof(SoundDuckingRelease));
			}
		}

		public ushort SoundDuckingReleaseMaximum => 255;

		/// <summary>
		/// Gated on the same model feature flag as the ducking attack entry.
		/// </summary>
		public ConfigurationVariable[] SoundDuckingReleaseCv => !HasSoundDucking ? null : new ConfigurationVariable[1] { new ConfigurationVariable(SoundDuckingReleaseConfigurationVariable, withValue: true) };

		// Firmware
		public override bool HasFirmwareUpdate => true;

		/// <summary>
		/// The three version bytes are requested with numbers 280, 281 and 282, with 0 and 255 as
		/// the leading arguments and no description.
		/// </summary>
		protected BrilaTor.Models.Decoders.ConfigurationVariable FirmwareVersion1ConfigurationVariable
		{
			get
			{
				if (firmwareVersion1ConfigurationVariable == null)
				{
					firmwareVersion1ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 255, 280, eConfigurationVariableType.Byte8, "Versionsnummer 1", null);
				}
				return firmwareVersion1ConfigurationVariable;
			}
		}

		protected BrilaTor.Models.Decoders.ConfigurationVariable FirmwareVersion2ConfigurationVariable
		{
			get
			{
				if (firmwareVersion2ConfigurationVariable == null)
				{
					firmwareVersion2ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 255, 281, eConfigurationVariableType.Byte8, "Versionsnummer 2", null);
				}
				return firmwareVersion2ConfigurationVariable;
			}
		}

		protected BrilaTor.Models.Decoders.ConfigurationVariable FirmwareVersion3ConfigurationVariable
		{
			get
			{
				if (firmwareVersion3ConfigurationVariable == null)
				{
					firmwareVersion3ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 255, 282, eConfigurationVariableType.Byte8, "Versionsnummer 3", null);
				}
				return firmwareVersion3ConfigurationVariable;
			}
		}

		/// <summary>
		/// Returns one pair: a translated main-processor label and a text such as "5.2.7 - "
		/// followed by the translated label for either an available update or the current version.
		/// </summary>
		public override KeyValuePair<string, string>[] FirmwareVersionCurrent
		{
			get
			{
				// IsFirmwareUpdateAvailable is read at the moment this text is built, so the
				// result reflects whatever the last check has stored by then.
				return new KeyValuePair<string, string>[1] { new KeyValuePair<string, string>(Translation.GetTranslation("label.updateMainProcessor"), $"{FirmwareVersionXP5_1.Major}.{FirmwareVersionXP5_1.Minor}.{FirmwareVersionXP5_1.Build} - {Translation.GetTranslation((IsFirmwareUpdateAvailable ? "label.updateAvailable" : "label.updateCurrentVersion"))}") };
			}
		}

		/// <summary>
		/// A new Version object is built on every read, so it always mirrors the current byte
		/// values.
		/// </summary>
		public Version FirmwareVersionXP5_1
		{
			get
			{
				// Each part falls back to its variable's default when unset. For example, stored
				// bytes 5, 2 and 7 produce version 5.2.7, with 5 as major, 2 as minor and 7 as
				// build.
				return new Version((FirmwareVersion1ConfigurationVariable.Value != null ? (int)FirmwareVersion1ConfigurationVariable.Value : FirmwareVersion1ConfigurationVariable.DefaultValue), (FirmwareVersion2ConfigurationVariable.Value != null ? (int)FirmwareVersion2ConfigurationVariable.Value : FirmwareVersion2ConfigurationVariable.DefaultValue), (FirmwareVersion3ConfigurationVariable.Value != null ? (int)FirmwareVersion3ConfigurationVariable.Value : FirmwareVersion3ConfigurationVariable.DefaultValue));
			}
		}

		/// <summary>
		/// Returns at once without waiting for the load to complete.
		/// </summary>
		public override void CheckFirmwareUpdateAvailable()
		{
			// The catch only sees failures in starting the task. An exception thrown inside
			// LoadFirmware stays on the returned task, which is never awaited.
			try
			{
				// Task async so it does not block
				Task.Run(() => LoadFirmware());
			}
			catch (Exception) { }
		}
	}
}
