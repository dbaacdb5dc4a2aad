/*
 * Presents a sound module decoder's settings as properties for a configuration UI. Most values are
 * SUSI configuration variables fetched from DecoderInternal, and several are cached in private
 * fields on first access. A read returns the stored value, or the variable's default when nothing
 * is stored. Function mappings are built from the distinct function numbers held in the fader,
 * volume and per-soundslot variables. Sound files and soundslots are wrappers around
 * DecoderInternal's samples and slots. Feature groups this module lacks report false or fixed
 * values, and their setters only raise PropertyChanged.
 */
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace PriteDor.Models.Implementions
{
	public partial class SolderaSoundModul4_1 : INotifyPropertyChanged, IProject, IDecoder, IDecoderDetail, IProjectInformation, IRailcom,
		IFunctionKeys, IFunctionMappings, ISoundStageAlternativeProcessing, IConfigurationVariables, ISounds,
		ISoundVolumeControl, ISoundFader, ISoundSpeedStep, ISoundTrigger, ISoundRandomizer
	{
		#region StageAlternativeProcessing

		/// <summary>
		/// Fetched from DecoderInternal once and cached in the backing field, so every later read
		/// and write goes through the same instance.
		/// </summary>
		public ConfigurationVariableSusi SoundStageAlternativeProcessing1ConfigurationVariable
		{
			get
			{
				if (soundStageAlternativeProcessing1ConfigurationVariable == null)
				{
					soundStageAlternativeProcessing1ConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(2, 912, "Alternative CV", string.Empty, 0);
				}
				return soundStageAlternativeProcessing1ConfigurationVariable;
			}
		}
		/// <summary>
		/// Falls back to DefaultValue when nothing is stored; with the default of 0 passed above,
		/// an unset variable reads as 0. The setter writes the variable directly and does not call
		/// OnPropertyChanged itself.
		/// </summary>
		public byte SoundStageAlternativeProcessing1 { get => SoundStageAlternativeProcessing1ConfigurationVariable.Value == null ? SoundStageAlternativeProcessing1ConfigurationVariable.DefaultValue : SoundStageAlternativeProcessing1ConfigurationVariable.Value.GetValueOrDefault(); set => SoundStageAlternativeProcessing1ConfigurationVariable.Value = value; }
		public uint SoundStageAlternativeProcessing1Maximum => 255;
		/// <summary>
		/// Computed once and cached. Because the empty string is not null, a result of "" (no
		/// product, no auxiliaries, or no SoundCv1 entry) is also cached and never recomputed, even
		/// if SolderaProduct is set later.
		/// </summary>
		public string SoundStageAlternativeProcessing1Information
		{
			get
			{
				if (soundStageAlternativeProcessing1Information == null)
				{
					soundStageAlternativeProcessing1Information = string.Empty;

					if (SolderaProduct != null)
					{
						if (SolderaProduct.Auxiliaries != null)
						{
							for (int a = 0; a < SolderaProduct.Auxiliaries.Length; a++)
							{
								// Takes the first auxiliary named SoundCv1 and stops searching, so
								// later duplicates are ignored.
								if (SolderaProduct.Auxiliaries[a].Name == BrilaTor.Enums.eConnectorSoundCv.SoundCv1)
								{
									soundStageAlternativeProcessing1Information = SolderaProduct.Auxiliaries[a].Description.Translation;
									break;
								}
							}
						}
					}
				}
				return soundStageAlternativeProcessing1Information;
			}
		}
		/// <summary>
		/// Builds a new array and wrapper on every access, so callers should not compare results by
		/// reference.
		/// </summary>
		public ConfigurationVariable[] SoundStageAlternativeProcessing1Cv => new ConfigurationVariable[] { new ConfigurationVariable(SoundStageAlternativeProcessing1ConfigurationVariable, true) };

		/// <summary>
		/// Stages 2 to 8 are not supported here: each reads as 0, its setter only raises
		/// PropertyChanged, and its Maximum and Cv stay at 0 and null.
		/// </summary>
		public bool HasSoundStageAlternativeProcessing2 { get; } = false;
		public byte SoundStageAlternativeProcessing2 { get => 0; set => OnPropertyChanged(nameof(SoundStageAlternativeProcessing2)); }
		public uint SoundStageAlternativeProcessing2Maximum { get; }
		public ConfigurationVariable[] SoundStageAlternativeProcessing2Cv { get; }

		public bool HasSoundStageAlternativeProcessing3 { get; } = false;
		public byte SoundStageAlternativeProcessing3 { get => 0; set => OnPropertyChanged(nameof(SoundStageAlternativeProcessing3)); }
		public uint SoundStageAlternativeProcessing3Maximum { get; }
		public ConfigurationVariable[] SoundStageAlternativeProcessing3Cv { get; }

		public bool HasSoundStageAlternativeProcessing4 { get; } = false;
		public byte SoundStageAlternativeProcessing4 { get => 0; set => OnPropertyChanged(nameof(SoundStageAlternativeProcessing4)); }
		public uint SoundStageAlternativeProcessing4Maximum { get; }
		public ConfigurationVariable[] SoundStageAlternativeProcessing4Cv { get; }

		public bool HasSoundStageAlternativeProcessing5 { get; } = false;
		public byte SoundStageAlternativeProcessing5 { get => 0; set => OnPropertyChanged(nameof(SoundStageAlternativeProcessing5)); }
		public uint SoundStageAlternativeProcessing5Maximum { get; }
		public ConfigurationVariable[] SoundStageAlternativeProcessing5Cv { get; }

		public bool HasSoundStageAlternativeProcessing6 { get; } = false;
		public byte SoundStageAlternativeProcessing6 { get => 0; set => OnPropertyChanged(nameof(SoundStageAlternativeProcessing6)); }
		public uint SoundStageAlternativeProcessing6Maximum { get; }
		public ConfigurationVariable[] SoundStageAlternativeProcessing6Cv { get; }

		public bool HasSoundStageAlternativeProcessing7 { get; } = false;
		public byte SoundStageAlternativeProcessing7 { get => 0; set => OnPropertyChanged(nameof(SoundStageAlternativeProcessing7)); }
		public uint SoundStageAlternativeProcessing7Maximum { get; }
		public ConfigurationVariable[] SoundStageAlternativeProcessing7Cv { get; }

		public bool HasSoundStageAlternativeProcessing8 { get; } = false;
		public byte SoundStageAlternativeProcessing8 { get => 0; set => OnPropertyChanged(nameof(SoundStageAlternativeProcessing8)); }
		public uint SoundStageAlternativeProcessing8Maximum { get; }
		public ConfigurationVariable[] SoundStageAlternativeProcessing8Cv { get; }

		#endregion

		#region FunctionMapping

		public bool HasFunctionMapping => true;
		public bool IsComplexMappingSupported => HasFunctionMapping;
		/// <summary>
		/// Reads always return true whatever is assigned, and IsComplexMappingEnabledCv is null
		/// because no configuration variable backs this flag.
		/// </summary>
		public bool IsComplexMappingEnabled { get => true; set => value = true; }
		public ConfigurationVariable[] IsComplexMappingEnabledCv => null;
		public virtual bool HasMappingSoundFlag { get; } = true;
		/// <summary>
		/// This base version waits 10 ms and always reports false; it is virtual, so derived
		/// classes may replace it.
		/// </summary>
		public virtual async Task<bool> ConvertSimpleMappingToComplexMapping()
		{
			await Task.Delay(10);
			return false;
		}

		/// <summary>
		/// A new mapping can be added while the volume control key or any soundslot's key is still
		/// unassigned. The loop covers soundslots 1 through NumberOfSupportedSoundslot inclusive.
		/// </summary>
		public bool CanAddFunctionMapping
		{
			get
			{
				if (FunctionKeyForVolumeControl == null) { return true; }
				if (FunctionKeyForVolumeControl == null) { return true; }
				for (byte soundslot = 1; soundslot < DecoderInternal.NumberOfSupportedSoundslot + 1; soundslot++)
				{
					if (this.GetFunctionKeyForSoundslot(soundslot) == null) { return true; }
				}
				return false;
			}
		}

		/// <summary>
		/// Gathers the distinct function numbers assigned to the fader, the volume control and each
		/// soundslot, then builds one mapping per number in ascending order. Values of 254 or 255
		/// are left out. Example: fader 3, volume 3, slot 1 = 5, slot 2 = 255 gives [3, 5], so two
		/// mappings are returned.
		/// </summary>
		public IFunctionMapping[] GetFunctionMappings()
		{
			List<IFunctionMapping> iFunctionMappingList = new List<IFunctionMapping>();
			List<byte> usedFunctions = new List<byte>();

			// A stored Value wins over DefaultValue. The usedFunctions check keeps a number shared
			// by several sources from producing duplicate mappings.
			if ((FunctionKeyForSoundFaderConfigurationVariable.Value ?? FunctionKeyForSoundFaderConfigurationVariable.DefaultValue) < 254)
			{
				if (!usedFunctions.Contains(FunctionKeyForSoundFaderConfigurationVariable.Value ?? FunctionKeyForSoundFaderConfigurationVariable.DefaultValue))
				{ usedFunctions.Add(FunctionKeyForSoundFaderConfigurationVariable.Value ?? FunctionKeyForSoundFaderConfigurationVariable.DefaultValue); }
			}

			if ((FunctionKeyForVolumeControlConfigurationVariable.Value ?? FunctionKeyForVolumeControlConfigurationVariable.DefaultValue) < 254)
			{
				if (!usedFunctions.Contains(FunctionKeyForVolumeControlConfigurationVariable.Value ?? FunctionKeyForVolumeControlConfigurationVariable.DefaultValue))
				{ usedFunctions.Add(FunctionKeyForVolumeControlConfigurationVariable.Value ?? FunctionKeyForVolumeControlConfigurationVariable.DefaultValue); }
			}

			// Soundslot numbers start at 1, hence the upper bound of NumberOfSupportedSoundslot +
			// 1.
			for (byte soundslot = 1; soundslot < DecoderInternal.NumberOfSupportedSoundslot + 1; soundslot++)
			{
				ConfigurationVariableSusi functionKeyForSoundslotConfigurationVariable = this.GetFunctionKeyForSoundslotConfigurationVariable(soundslot);

				if ((functionKeyForSoundslotConfigurationVariable.Value ?? functionKeyForSoundslotConfigurationVariable.DefaultValue) < 254)
				{
					if (!usedFunctions.Contains(functionKeyForSoundslotConfigurationVariable.Value ?? functionKeyForSoundslotConfigurationVariable.DefaultValue))
					{ usedFunctions.Add(functionKeyForSoundslotConfigurationVariable.Value ?? functionKeyForSoundslotConfigurationVariable.DefaultValue); }
				}
			}

			// Sorting makes the returned order depend only on the numbers, not on which source
			// supplied them first.
			usedFunctions.Sort();
			foreach (byte usedFunction in usedFunctions)
			{
				iFunctionMappingList.Add(new SolderaSoundModul4_1FunktionMapping(this, new SolderaSoundModulFunctionKey(DecoderInternal.GetFunction(usedFunction))));
			}
			return iFunctionMappingList.ToArray();
		}

		public IFunctionMapping AddFunctionMapping()
		{
			// Returns a mapping with no function key yet, or null when CanAddFunctionMapping finds
			// nothing left to assign.
			if (this.CanAddFunctionMapping) { return new SolderaSoundModul4_1FunktionMapping(this, null); }
			return null;
		}

		public void RemoveFunctionMapping(IFunctionMapping functionMapping) { }

		#endregion

		#region Sounds

		/// <summary>
		/// With an id, the existing sample is reused, or a new one named after the id is added
		/// first. Either way the returned wrapper points at the stored sample. Without an id, the
		/// lowest unused id is taken.
		/// </summary>
		public ISoundfile AddSoundfile(uint? id)
		{
			if (id != null)
			{
				if (!DecoderInternal.Soundsamples.ContainsKey((uint)id)) { DecoderInternal.Soundsamples.Add(id.Value, new Soundsample(id.Value, id.ToString(), null)); }

				return new Soundfile(DecoderInternal.Soundsamples[id.Value]);
			}
			else
			{
				// Count keys cannot fill all Count + 1 candidates from 0 to Count, so a free id is
				// found inside the loop. Example: keys {0, 1, 3} give Count 3, candidates 0 to 3,
				// and id 2 is chosen.
				for (uint newId = 0; newId < DecoderInternal.Soundsamples.Count + 1; newId++)
				{
					if (!DecoderInternal.Soundsamples.ContainsKey(newId))
					{
						DecoderInternal.Soundsamples.Add(newId, new Soundsample(newId, newId.ToString(), null));
						return new Soundfile(DecoderInternal.Soundsamples[newId]);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// With an id, the decoder slot is cast with "as", so a slot of another type reaches
		/// Soundslot as null. Without an id, GetSoundslot is called for every slot number 1 through
		/// NumberOfSupportedSoundslot and the method returns null.
		/// </summary>
		public ISoundslot AddSoundslot(byte? id)
		{
			if (id != null)
			{
				return new Soundslot(this, DecoderInternal.GetSoundslot(id.Value) as DrateViaDecoder4_1Soundslot);
			}
			else
			{
				for (byte soundslot = 1; soundslot < DecoderInternal.NumberOfSupportedSoundslot + 1; soundslot++)
				{
					DecoderInternal.GetSoundslot(soundslot);
				}
			}
			return null;
		}

		/// <summary>
		/// Builds fresh wrappers on every call, in the order the Soundsamples keys enumerate.
		/// </summary>
		public ISoundfile[] GetSoundfiles()
		{
			List<ISoundfile> soundfiles = new List<ISoundfile>();
			foreach (uint key in DecoderInternal.Soundsamples.Keys)
			{
				soundfiles.Add(new Soundfile(DecoderInternal.Soundsamples[key]));
			}
			return soundfiles.ToArray();
		}

		/// <summary>
		/// The wrappers are built only once and cached in soundslots. Later changes to
		/// DecoderInternal.Soundslots are not reflected while the cache is set.
		/// </summary>
		public ISoundslot[] GetSoundslots()
		{
			if (this.soundslots == null)
			{
				// Runs before the wrappers are built, on the first call only.
				this.LoadSoundslotWebData();
				List<Soundslot> soundslotList = new List<Soundslot>();
				// The foreach casts each element to DrateViaDecoder4_1Soundslot, so an element of
				// another type throws InvalidCastException.
				foreach (DrateViaDecoder4_1Soundslot soundslot in DecoderInternal.Soundslots)
				{
					soundslotList.Add(new Soundslot(this, soundslot));
				}
				this.soundslots = soundslotList.ToArray();
			}
			return this.soundslots;
		}


		public void RemoveSoundfile(ISoundfile soundfile) { }

		public void RemoveSoundslot(ISoundslot soundslot) { }


		public bool HasSoundStorageUsage { get; } = true;

		/// <summary>
		/// Collects the decoder slots behind the given soundslots and passes them to GetSoundData.
		/// The result is the length of DataSoundsamples. Entries that are not Soundslot instances
		/// are ignored, and a null argument is treated as an empty list.
		/// </summary>
		public double GetSoundStorageUsed(ISoundslot[] skipedSoundslots = null)
		{
			List<iSoundSlot> iSoungslots = new List<iSoundSlot>();
			if (skipedSoundslots != null)
			{
				for (int soundslot = 0; soundslot < skipedSoundslots.Length; soundslot++)
				{
					if (skipedSoundslots[soundslot] is Soundslot)
					{
						iSoungslots.Add((skipedSoundslots[soundslot] as Soundslot).DecoderSoundSlot);
					}
				}
			}
			return DecoderInternal.GetSoundData(iSoungslots.ToArray()).DataSoundsamples.Length;
		}

		public double SoundStorageSize => DecoderInternal.DataSpaceSoundsamples;


		/// <summary>
		/// Sound settings this module does not expose: each Has flag defaults to false, each getter
		/// returns a fixed value, each setter only raises PropertyChanged, and Maximum and Cv stay
		/// at 0 and null.
		/// </summary>
		public virtual bool HasSoundSettingDriveLockEnabled { get; }
		public virtual bool IsSoundSettingDriveLockEnabled { get => true; set => OnPropertyChanged(nameof(IsSoundSettingDriveLockEnabled)); }
		public virtual ConfigurationVariable[] IsSoundSettingDriveLockEnabledCv { get; }

		public virtual bool HasSoundSettingUseWheelSensor { get; }
		public virtual bool IsSoundSettingUseWheelSensor { get => false; set => OnPropertyChanged(nameof(IsSoundSettingUseWheelSensor)); }
		public virtual ConfigurationVariable[] IsSoundSettingUseWheelSensorCv { get; }

		public virtual bool HasSoundSettingDriveLockAnalogEnabled { get; }
		public virtual bool IsSoundSettingDriveLockAnalogEnabled { get => true; set => OnPropertyChanged(nameof(IsSoundSettingDriveLockAnalogEnabled)); }
		public virtual ConfigurationVariable[] IsSoundSettingDriveLockAnalogEnabledCv { get; }

		public virtual bool HasSoundSettingDriveStopEnabled { get; }
		public virtual bool IsSoundSettingDriveStopEnabled { get => true; set => OnPropertyChanged(nameof(IsSoundSettingDriveStopEnabled)); }
		public virtual ConfigurationVariable[] IsSoundSettingDriveStopEnabledCv { get; }

		public virtual bool HasSoundSettingDriveHoldEnabled { get; }
		public virtual bool IsSoundSettingDriveHoldEnabled { get => true; set => OnPropertyChanged(nameof(IsSoundSettingDriveHoldEnabled)); }
		public virtual ConfigurationVariable[] IsSoundSettingDriveHoldEnabledCv { get; }

		public virtual bool HasSoundSettingDriveSlowEnabled { get; }
		public virtual bool IsSoundSettingDriveSlowEnabled { get => true; set => OnPropertyChanged(nameof(IsSoundSettingDriveSlowEnabled)); }
		public virtual ConfigurationVariable[] IsSoundSettingDriveSlowEnabledCv { get; }

		public virtual bool HasSoundSettingCouplingEnabled { get; }
		public virtual bool IsSoundSettingCouplingEnabled { get => true; set => OnPropertyChanged(nameof(IsSoundSettingCouplingEnabled)); }
		public virtual ConfigurationVariable[] IsSoundSettingCouplingEnabledCv { get; }

		public virtual bool HasSoundSettingsCountGears { get; }
		public virtual byte SoundSettingsCountGears { get => 0; set => OnPropertyChanged(nameof(SoundSettingsCountGears)); }
		public virtual uint SoundSettingsCountGearsMaximum { get; }
		public virtual ConfigurationVariable[] SoundSettingsCountGearsCv { get; }

		public virtual bool HasSoundSettingsCountCylinders { get; }
		public virtual byte SoundSettingsCountCylinders { get => 0; set => OnPropertyChanged(nameof(SoundSettingsCountCylinders)); }
		public virtual uint SoundSettingsCountCylindersMaximum { get; }
		public virtual ConfigurationVariable[] SoundSettingsCountCylindersCv {	get; }

		#endregion

		#region SoundTrigger

		public bool HasSoundTrigger => true;

		/// <summary>
		/// Cached on first access by assigning inside the conditional expression. The variable
		/// defaults to 128.
		/// </summary>
		public ConfigurationVariableSusi SoundTriggerOffsetConfigurationVariable => 
			soundTriggerOffsetConfigurationVariable == null ? 
			soundTriggerOffsetConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(2, 907, "Trigger Offset", string.Empty, 128) : soundTriggerOffsetConfigurationVariable;

		public byte SoundTriggerOffset
		{
			// The setter does not raise PropertyChanged here, unlike the speed-step setters below.
			get => SoundTriggerOffsetConfigurationVariable.Value == null ? SoundTriggerOffsetConfigurationVariable.DefaultValue : SoundTriggerOffsetConfigurationVariable.Value.GetValueOrDefault();
			set => SoundTriggerOffsetConfigurationVariable.Value = value;
		}
		public uint SoundTriggerOffsetMaximum => 255;
		/// <summary>
		/// When a caller scales the raw byte by this multiplier, the default of 128 reads as 12.8.
		/// </summary>
		public double SoundTriggerOffsetMultiplier => 0.1d;
		public ConfigurationVariable[] SoundTriggerOffsetCv => new ConfigurationVariable[] { new ConfigurationVariable(SoundTriggerOffsetConfigurationVariable, true) };

		/// <summary>
		/// Private, unlike the offset variable above, so callers reach the gain only through
		/// SoundTriggerGain and SoundTriggerGainCv.
		/// </summary>
		private ConfigurationVariableSusi SoundTriggerGainConfigurationVariable => 
			soundTriggerGainConfigurationVariable == null ? 
			soundTriggerGainConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(2, 908, "Trigger Gain", string.Empty, 128) : soundTriggerGainConfigurationVariable;

		public byte SoundTriggerGain
		{
			get => SoundTriggerGainConfigurationVariable.Value == null ? SoundTriggerGainConfigurationVariable.DefaultValue : SoundTriggerGainConfigurationVariable.Value.GetValueOrDefault();
			set => SoundTriggerGainConfigurationVariable.Value = value;
		}
		public uint SoundTriggerGainMaximum => 255;
		public double SoundTriggerGainMultiplier => 0.1d;
		public ConfigurationVariable[] SoundTriggerGainCv => new ConfigurationVariable[] { new ConfigurationVariable(SoundTriggerGainConfigurationVariable, true) };

		#endregion

		#region SoundRandomizer

		public bool HasSoundRandomizer => true;
		public double SoundRandomizerMultiplier => 1d;

		/// <summary>
		/// Stored in 100 ms steps, as its description states. The default of 40 therefore means 4
		/// s, and the maximum's default of 80 means 8 s.
		/// </summary>
		private ConfigurationVariableSusi RandomMinimumConfigurationVariable => 
			randomMinimumConfigurationVariable == null ? 
			randomMinimumConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(2, 905, "Minimale Zufallszeit", "In 100 ms Schritten", 40) : randomMinimumConfigurationVariable;
		/// <summary>
		/// Exposed as ushort but stored as a byte. In an unchecked context the cast wraps, so
		/// assigning 300 stores 44; SoundRandomizerMinimumMaximum = 255 marks the usable range.
		/// </summary>
		public ushort SoundRandomizerMinimum
		{
			get => RandomMinimumConfigurationVariable.Value == null ? RandomMinimumConfigurationVariable.DefaultValue : RandomMinimumConfigurationVariable.Value.GetValueOrDefault();
			set => RandomMinimumConfigurationVariable.Value = (byte)value;
		}
		public uint SoundRandomizerMinimumMaximum => 255;
		public ConfigurationVariable[] SoundRandomizerMinimumCv => new ConfigurationVariable[] { new ConfigurationVariable(RandomMinimumConfigurationVariable, true) };

		private ConfigurationVariableSusi RandomMaximumConfigurationVariable => 
			randomMaximumConfigurationVariable == null ? 
			randomMaximumConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(2, 906, "Maximale Zufallszeit", "In 100 ms Schritten", 80) : randomMaximumConfigurationVariable;
		/// <summary>
		/// Same byte cast as the minimum. No check here keeps the maximum at or above the minimum.
		/// </summary>
		public ushort SoundRandomizerMaximum
		{
			get => RandomMaximumConfigurationVariable.Value == null ? RandomMaximumConfigurationVariable.DefaultValue : RandomMaximumConfigurationVariable.Value.GetValueOrDefault();
			set => RandomMaximumConfigurationVariable.Value = (byte)value;
		}
		public uint SoundRandomizerMaximumMaximum => 255;
		public ConfigurationVariable[] SoundRandomizerMaximumCv => new ConfigurationVariable[] { new ConfigurationVariable(RandomMaximumConfigurationVariable, true) };

		#endregion

		#region SoundSpeedStep

		public byte SoundSpeedStepsCount => 29;

		/// <summary>
		/// Each speed step re-fetches its variable on every access: twice per read (the null test,
		/// then the value) and once per write. The null fallback literal must match the default
		/// argument passed to GetSusiConfigurationVariable. The setter raises PropertyChanged
		/// itself after writing.
		/// </summary>
		public byte SoundSpeedStep1 { get => DecoderInternal.GetSusiConfigurationVariable(3, 900, "1. Fahrstufe (für Schaltgeräusche)", string.Empty, 7).Value == null ? (byte)7 : DecoderInternal.GetSusiConfigurationVariable(3, 900, "1. Fahrstufe (für Schaltgeräusche)", string.Empty, 7).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 900, "1. Fahrstufe (für Schaltgeräusche)", string.Empty, 7).Value = value; OnPropertyChanged(nameof(SoundSpeedStep1)); } }
		public byte SoundSpeedStep2 { get => DecoderInternal.GetSusiConfigurationVariable(3, 901, "2. Fahrstufe (für Schaltgeräusche)", string.Empty, 13).Value == null ? (byte)13 : DecoderInternal.GetSusiConfigurationVariable(3, 901, "2. Fahrstufe (für Schaltgeräusche)", string.Empty, 13).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 901, "2. Fahrstufe (für Schaltgeräusche)", string.Empty, 13).Value = value; OnPropertyChanged(nameof(SoundSpeedStep2)); } }
		public byte SoundSpeedStep3 { get => DecoderInternal.GetSusiConfigurationVariable(3, 902, "3. Fahrstufe (für Schaltgeräusche)", string.Empty, 19).Value == null ? (byte)19 : DecoderInternal.GetSusiConfigurationVariable(3, 902, "3. Fahrstufe (für Schaltgeräusche)", string.Empty, 19).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 902, "3. Fahrstufe (für Schaltgeräusche)", string.Empty, 19).Value = value; OnPropertyChanged(nameof(SoundSpeedStep3)); } }
		public byte SoundSpeedStep4 { get => DecoderInternal.GetSusiConfigurationVariable(3, 903, "4. Fahrstufe (für Schaltgeräusche)", string.Empty, 25).Value == null ? (byte)25 : DecoderInternal.GetSusiConfigurationVariable(3, 903, "4. Fahrstufe (für Schaltgeräusche)", string.Empty, 25).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 903, "4. Fahrstufe (für Schaltgeräusche)", string.Empty, 25).Value = value; OnPropertyChanged(nameof(SoundSpeedStep4)); } }
		/// <summary>
		/// Defaults rise by about 6 per step: 7, 13, 19, 25, 32 and so on up to 75 at step 12.
		/// Numbers 905 to 908 also appear in the trigger and randomizer variables above, but there
		/// the first argument is 2 instead of 3.
		/// </summary>
		public byte SoundSpeedStep5 { get => DecoderInternal.GetSusiConfigurationVariable(3, 904, "5. Fahrstufe (für Schaltgeräusche)", string.Empty, 32).Value == null ? (byte)32 : DecoderInternal.GetSusiConfigurationVariable(3, 904, "5. Fahrstufe (für Schaltgeräusche)", string.Empty, 32).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 904, "5. Fahrstufe (für Schaltgeräusche)", string.Empty, 32).Value = value; OnPropertyChanged(nameof(SoundSpeedStep5)); } }
		public byte SoundSpeedStep6 { get => DecoderInternal.GetSusiConfigurationVariable(3, 905, "6. Fahrstufe (für Schaltgeräusche)", string.Empty, 38).Value == null ? (byte)38 : DecoderInternal.GetSusiConfigurationVariable(3, 905, "6. Fahrstufe (für Schaltgeräusche)", string.Empty, 38).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 905, "6. Fahrstufe (für Schaltgeräusche)", string.Empty, 38).Value = value; OnPropertyChanged(nameof(SoundSpeedStep6)); } }
		public byte SoundSpeedStep7 { get => DecoderInternal.GetSusiConfigurationVariable(3, 906, "7. Fahrstufe (für Schaltgeräusche)", string.Empty, 44).Value == null ? (byte)44 : DecoderInternal.GetSusiConfigurationVariable(3, 906, "7. Fahrstufe (für Schaltgeräusche)", string.Empty, 44).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 906, "7. Fahrstufe (für Schaltgeräusche)", string.Empty, 44).Value = value; OnPropertyChanged(nameof(SoundSpeedStep7)); } }
		public byte SoundSpeedStep8 { get => DecoderInternal.GetSusiConfigurationVariable(3, 907, "8. Fahrstufe (für Schaltgeräusche)", string.Empty, 50).Value == null ? (byte)50 : DecoderInternal.GetSusiConfigurationVariable(3, 907, "8. Fahrstufe (für Schaltgeräusche)", string.Empty, 50).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 907, "8. Fahrstufe (für Schaltgeräusche)", string.Empty, 50).Value = value; OnPropertyChanged(nameof(SoundSpeedStep8)); } }
		public byte SoundSpeedStep9 { get => DecoderInternal.GetSusiConfigurationVariable(3, 908, "9. Fahrstufe (für Schaltgeräusche)", string.Empty, 56).Value == null ? (byte)56 : DecoderInternal.GetSusiConfigurationVariable(3, 908, "9. Fahrstufe (für Schaltgeräusche)", string.Empty, 56).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 908, "9. Fahrstufe (für Schaltgeräusche)", string.Empty, 56).Value = value; OnPropertyChanged(nameof(SoundSpeedStep9)); } }
		public byte SoundSpeedStep10 { get => DecoderInternal.GetSusiConfigurationVariable(3, 909, "10. Fahrstufe (für Schaltgeräusche)", string.Empty, 63).Value == null ? (byte)63 : DecoderInternal.GetSusiConfigurationVariable(3, 909, "10. Fahrstufe (für Schaltgeräusche)", string.Empty, 63).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 909, "10. Fahrstufe (für Schaltgeräusche)", string.Empty, 63).Value = value; OnPropertyChanged(nameof(SoundSpeedStep10)); } }
		public byte SoundSpeedStep11 { get => DecoderInternal.GetSusiConfigurationVariable(3, 910, "11. Fahrstufe (für Schaltgeräusche)", string.Empty, 69).Value == null ? (byte)69 : DecoderInternal.GetSusiConfigurationVariable(3, 910, "11. Fahrstufe (für Schaltgeräusche)", string.Empty, 69).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 910, "11. Fahrstufe (für Schaltgeräusche)", string.Empty, 69).Value = value; OnPropertyChanged(nameof(SoundSpeedStep11)); } }
		public byte SoundSpeedStep12 { get => DecoderInternal.GetSusiConfigurationVariable(3, 911, "12. Fahrstufe (für Schaltgeräusche)", string.Empty, 75).Value == null ? (byte)75 : DecoderInternal.GetSusiConfigurationVariable(3, 911, "12. Fahrstufe (für Schaltgeräusche)", string.Empty, 75).Value.GetValueOrDefault(); set { DecoderInternal.GetSusiConfigurationVariable(3, 911, "12. Fahrstufe (für Schaltgeräusche)", string.Empty, 75).Value = value; OnPropertyChanged(nameof(SoundSpeedStep12)); } }

		#endregion
	}
}
