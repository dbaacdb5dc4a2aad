using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using PriteDor.Enums;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using BrilaTor.Models.Abstracts;
using static BrilaTor.Models.DataStore.DecoderModel;

namespace PriteDor.Models.Implementions
{
	public partial class DrateViaDecoderXP5_1
		: BaseDecoder,
			IBaseControlTheory,
			IControlTheoryXP5_1,
			IRailcom,
			IDccCommandStationImprovments,
			IMfx,
			ISelectrix,
			IMM,
			IRadio,
			ISusi,
			IExtendedBlinkGenerators,
			ISoundDucking,
			System.ComponentModel.INotifyPropertyChanged,
			ISoundNoiseGate,
			IFirmware,
			IReset,
			IDC,
			IABC,
			IHLU,
			IConstantBrakingDistance,
			IEngineSpeedRate2,
			IEngineSpeedRate3,
			ICoupling,
			IEnergySavingLamp,
			INeonLight,
			IFade,
			IServo1,
			IServo2,
			IServo3,
			IServo4,
			IServo5,
			IServo6,
			IBlinkGenerator1,
			IBlinkGenerator2,
			IBlinkGenerator3,
			IBlinkGenerator4,
			IAutoOff,
			IShuntingTango,
			IWatchdog,
			IPowerManagement,
			ISounds,
			ISoundVolumeControl,
			ILoadControl,
			IEngineDirectCurrent,
			ISoundSpeedStep,
			ISoundStageAlternativeProcessing,
			IErrorLog,
			IFunctionKeyEventTrigger1,
			IEquipments
	{
		public override bool HasDecoderDetail => true;

		public override string DecoderAddress =>
		Decoder.Address.ToString();

		/// <summary>
		/// Takes the first two characters of the manufacturer string as hex and reports them in
		/// decimal. For example, "A2" gives "162".
		/// </summary>
		public override string ManufacturerId =>
			Convert.ToInt32(
	        Decoder.Model.Manufacturer.Substring(0, 2),
		        16
		    ).ToString();

		public override string ManufacturerName =>
			"Example Model Trains Ltd.";

		public override string Model => String.Empty;

		public override string Product
		{
			get
			{
				string product = Decoder.Model.Name;
				// The extra model lookup is awaited synchronously inside a getter. Its name, if
				// found, is appended on a new line.
				if (LocoProcessor.HasLocoProcessor)
				{
					var additionalProduct = AsyncHelpers.RunSync(
						async () =>
							await DecoderModel.GetDecoderModel("A2000000", "5049435F")
					);
					if (additionalProduct != null)
					{
						product += "\n + " + additionalProduct.Name;
					}
				}
				return product;
			}
		}

		/// <summary>
		/// Always eight uppercase hex digits. A missing serial shows as 00000000.
		/// </summary>
		public override string Serial =>
			Decoder.Serial.GetValueOrDefault().ToString("X8");

		public override string Firmware
		{
			get
			{
				string firmware = string.Empty;
				// One "key: value" line per firmware entry, with no trailing newline. With no
				// entries the result is empty.
				foreach (var item in FirmwareVersionCurrent)
				{
					if (!string.IsNullOrEmpty(firmware))
					{
						firmware += Environment.NewLine;
					}
					firmware += string.Format("{0}: {1}", item.Key, item.Value);
				}
				return firmware;
			}
		}

		/// <summary>
		/// The build date is stored as seconds since 2000-01-01 00:00 and is computed once, then
		/// cached in assembledDate for later reads.
		/// </summary>
		public override string AssembledDate
		{
			get
			{
				if (!assembledDate.HasValue)
				{
					assembledDate = new DateTime(2000, 1, 1, 0, 0, 0);
					// CV 272 is the most significant byte and CV 269 the least. Each is printed as
					// two hex digits and the four are joined in that order. For example, 0x12,
					// 0x34, 0x56, 0x78 give "12345678", which is 305419896 seconds added to the
					// base date. A CV with no value counts as 00.
					assembledDate =
						assembledDate.Value
							.AddSeconds(
								int
									.Parse(
										""
												+ Decoder
													.GetConfigurationVariable(0, 255, 272)
													.Value.GetValueOrDefault()
													.ToString("X2")
												+ Decoder
													.GetConfigurationVariable(0, 255, 271)
													.Value.GetValueOrDefault()
													.ToString("X2")
												+ Decoder
													.GetConfigurationVariable(0, 255, 270)
													.Value.GetValueOrDefault()
													.ToString("X2")
												+ Decoder
													.GetConfigurationVariable(0, 255, 269)
													.Value.GetValueOrDefault()
													.ToString("X2"),
										System.Globalization.NumberStyles.HexNumber
									)
							);
				}
				return assembledDate.Value.ToLongDateString();
			}
		}

		public override bool IsSound => Decoder.HasSound;

		// Left out of the build: LoadSoundslotWebData downloads sound-slot data through a web resource, a
		// download helper and a stored sound-slot list (FileHelper, SoundSlot, XP5_1_Soundslot) that nothing
		// in the tree declares, so its callers stand behind the same #if.
#if SOUNDSLOT_WEB_DATA
		/// <summary>
		/// Looks up the web sound-slot data by the trimmed Product text, so the appended processor
		/// line, when present, is part of the key.
		/// </summary>
		public Task<bool> LoadSoundslotWebData()
		{
	        return FileHelper.DownloadSoundslotDataAsync(Product.Trim(),
		        (action, fileNameSoundSlots, fileNameSoundSlotsTemp) =>
		        {
		        	XP5_1_Soundslot projectSoundSlot;
		        	// With no stored project data, an empty sound-slot object is used so that the
		        	// product search below simply finds nothing.
		        	if (string.IsNullOrEmpty(SoundSlot.ProjectSoundSlot))
		        	{
		        		projectSoundSlot = new XP5_1_Soundslot();
		        	}
		        	else
		        	{
		        		projectSoundSlot =
		        			Newtonsoft.Json.JsonConvert.DeserializeObject
		        			<XP5_1_Soundslot>(
		        				SoundSlot.ProjectSoundSlot
							);
		        	}
		        	// Deserialized data may have no Products array. Replacing it with an empty one
		        	// lets ToList run.
		        	if (projectSoundSlot.Products == null)
			        {
				        projectSoundSlot.Products = new XP5_1_Product[] { };
		        	}
			        List<XP5_1_Product> products = projectSoundSlot.Products.ToList();
			        foreach (var project in products)
			        {
				        // Product names are matched after trimming and ignoring case. Only the
				        // first match is handled, because both branches of the match return.
				        if (String.Equals(project.Name.Trim(),
					            Product.Trim(),
					            StringComparison.InvariantCultureIgnoreCase))
				        {
					        products.Remove(project);
					        XP5_1_Soundslot result;
					        // Any failure while fetching or parsing the downloaded data makes the
					        // callback report false instead of throwing.
					        try
					        {
						        result =
							        Newtonsoft.Json.JsonConvert.DeserializeObject
							        <XP5_1_Soundslot>(action
								        .Invoke().Result);
					        }
					        catch (Exception)
					        {
						        return false;
					        }

					        // Only the first product of the downloaded data is taken in place of
					        // the matched entry.
					        products.Add(result.Products.FirstOrDefault());
					        // The newly added item at the end of the list is what gets written to
					        // the temp file, not the whole product list.
					        FileHelper.WriteTextFileIntoLogFolder(
						        Newtonsoft.Json.JsonConvert
							        .SerializeObject(products.Last(),
								        Newtonsoft.Json.Formatting.Indented),
						        fileNameSoundSlotsTemp);
					        return true;
				        }
			        }
			        return false;
		        }
	        );
		}
#endif

		#region Article Number

		public BrilaTor.Models.Decoders.ConfigurationVariable[] SolderaArticleNumberConfigurationVariable
		{
			get
			{
				if (solderaArticleNumberConfigurationVariable == null)
				{
					solderaArticleNumberConfigurationVariable
					= new BrilaTor.Models.Decoders.ConfigurationVariable[]
						{
							DecoderInternal.GetConfigurationVariable(0, 255, 314, eConfigurationVariableType.Byte8, "Soldera Article Number #1", ""),
							DecoderInternal.GetConfigurationVariable(0, 255, 315, eConfigurationVariableType.Byte8, "Soldera Article Number #2", ""),
							DecoderInternal.GetConfigurationVariable(0, 255, 316, eConfigurationVariableType.Byte8, "Soldera Article Number #3", ""),
							DecoderInternal.GetConfigurationVariable(0, 255, 317, eConfigurationVariableType.Byte8, "Soldera Article Number #4", "")
						};
				}
				return solderaArticleNumberConfigurationVariable;
			}
		}

		public BrilaTor.Models.Decoders.ConfigurationVariable[] SolderaArticleNumberMfxConfigurationVariable
		{
			get
			{
				if (solderaArticleNumberMfxConfigurationVariable == null)
				{
					solderaArticleNumberMfxConfigurationVariable
					= new BrilaTor.Models.Decoders.ConfigurationVariable[]
						{
							DecoderInternal.GetConfigurationVariable(254, 0, 273, eConfigurationVariableType.Byte8, "Mfx Hersteller", ""),
							DecoderInternal.GetConfigurationVariable(254, 0, 274, eConfigurationVariableType.Byte8, "Soldera Article Number #1", ""),
							DecoderInternal.GetConfigurationVariable(254, 0, 275, eConfigurationVariableType.Byte8, "Soldera Article Number #2", ""),
							DecoderInternal.GetConfigurationVariable(254, 0, 276, eConfigurationVariableType.Byte8, "Soldera Article Number #3", "")
						};
				}
				return solderaArticleNumberMfxConfigurationVariable;
			}
		}

		public override string SolderaArticleNumber
		{
			get
			{
				// Each CV is printed as two decimal digits and leading zeros are trimmed. The
				// bytes 0, 0, 12, 34 read back as "1234", the inverse of the setter.
				return string.Format("{0:00}{1:00}{2:00}{3:00}",
						SolderaArticleNumberConfigurationVariable[0].Value,
						SolderaArticleNumberConfigurationVariable[1].Value,
						SolderaArticleNumberConfigurationVariable[2].Value,
						SolderaArticleNumberConfigurationVariable[3].Value).TrimStart(new char[] {'0'});
			}
			set
			{
				// Left-pads the input to exactly eight digits, keeping the last eight characters.
				// For example, "1234" becomes "00001234", and a longer input loses its leading
				// characters.
				value = "00000000" + value;
				value =
					value
						.Substring(value.Length - 8);
				// Clears the cached product lookup, so the next lookup reflects the new article
				// number.
				solderaProductLookup = false;
				// Each pair of decimal digits is stored as its decimal value, not as BCD.
				// "00001234" writes 0, 0, 12 and 34.
				SolderaArticleNumberConfigurationVariable[0].Value =
					byte.Parse(value.Substring(0, 2));
				SolderaArticleNumberConfigurationVariable[1].Value =
					byte.Parse(value.Substring(2, 2));
				SolderaArticleNumberConfigurationVariable[2].Value =
						byte.Parse(value.Substring(4, 2));
				SolderaArticleNumberConfigurationVariable[3].Value =
						byte.Parse(value.Substring(6, 2));
				// The mfx copy keeps the fixed value 0xA2 in its first CV and receives only pairs
				// two to four. The first digit pair is therefore never mirrored to mfx.
				SolderaArticleNumberMfxConfigurationVariable[0].Value = 0xA2;
				SolderaArticleNumberMfxConfigurationVariable[1].Value =
					byte.Parse(value.Substring(2, 2));
				SolderaArticleNumberMfxConfigurationVariable[2].Value =
					byte.Parse(value.Substring(4, 2));
				SolderaArticleNumberMfxConfigurationVariable[3].Value =
					byte.Parse(value.Substring(6, 2));
			}
		}

		#endregion

		#region Article Version Number

		public BrilaTor.Models.Decoders.ConfigurationVariable[] SolderaArticleVersionConfigurationVariable
		{
			get
			{
				if (solderaArticleVersionConfigurationVariable == null)
				{
					solderaArticleVersionConfigurationVariable
					= new BrilaTor.Models.Decoders.ConfigurationVariable[]
						{
							DecoderInternal.GetConfigurationVariable(0, 255, 318, eConfigurationVariableType.Byte8, "Soldera Article Version #1", ""),
							DecoderInternal.GetConfigurationVariable(0, 255, 319, eConfigurationVariableType.Byte8, "Soldera Article Version #2", "")
						};
				}
				return solderaArticleVersionConfigurationVariable;
			}
		}

		public override int SolderaArticleVersion
		{
			get
			{
				// The version is split across two CVs, high byte first. 1 and 2 read as 258.
				return (SolderaArticleVersionConfigurationVariable[0].Value.GetValueOrDefault() * 256
					+ SolderaArticleVersionConfigurationVariable[1].Value.GetValueOrDefault());
			}
			set
			{
				// The byte casts keep only the low eight bits, so the stored pair can represent
				// values from 0 to 65535 only.
				SolderaArticleVersionConfigurationVariable[0].Value =
					(byte)(value / 256);
				SolderaArticleVersionConfigurationVariable[1].Value =
					(byte)(value % 256);
			}
		}
		#endregion

		#region DccAckPulseLength

		public BrilaTor.Models.Decoders.ConfigurationVariable DccAckPulseLengthConfigurationVariable
		{
			get
			{
				if (dccAckPulseLengthConfigurationVariable == null)
				{
					dccAckPulseLengthConfigurationVariable = Decoder.GetConfigurationVariable(
						0x00, 0x00, 125, eConfigurationVariableType.Byte8, "ACK Puls Länge Programmiergleis", "");
				}
				return dccAckPulseLengthConfigurationVariable;
			}
		}

		public override byte DccAckPulseLength
		{
			get
			{
				// An unread CV falls back to its default value, so the getter never returns null.
				return DccAckPulseLengthConfigurationVariable.Value
					?? DccAckPulseLengthConfigurationVariable.DefaultValue;
			}
			set
			{
				DccAckPulseLengthConfigurationVariable.Value = value;
				OnPropertyChanged();
			}
		}

		public override ConfigurationVariable[] DccAckPulseLengthCv
		{
			get
			{
				return new ConfigurationVariable[]
				{
					new ConfigurationVariable(DccAckPulseLengthConfigurationVariable, true)
				};
			}
		}

		public override void DccAckPulseLengthFactoryReset()
		{
			// Goes through the property setter so that the change notification fires.
			DccAckPulseLength = DccAckPulseLengthConfigurationVariable.DefaultValue;
		}

		#endregion

		#region UseDccProgAddress3

		public BrilaTor.Models.Decoders.ConfigurationVariable UseDccProgAddress3ConfigurationVariable
		{
			get
			{
				if (useDccProgAddress3ConfigurationVariable == null)
				{
					// Bit 4 of CV 28. Its default is 1, which matches the factory reset setting it
					// true.
					useDccProgAddress3ConfigurationVariable = Decoder.GetConfigurationVariable(
						0x00, 0x00, 28, eConfigurationVariableType.Bit4, "Konfiguration Zwei-Wege-Kommunikation", "Prog.Adr. 0003", 1);
				}
				return useDccProgAddress3ConfigurationVariable;
			}
		}

		public override bool UseDccProgAddress3
		{
			get
			{
				return (UseDccProgAddress3ConfigurationVariable.Value
					?? UseDccProgAddress3ConfigurationVariable.DefaultValue) == 1;
			}
			set
			{
				UseDccProgAddress3ConfigurationVariable.Value =
					(byte)(value ? 1 : 0);
				OnPropertyChanged();
			}
		}

		public override ConfigurationVariable[] UseDccProgAddress3Cv
		{
			get
			{
				return new ConfigurationVariable[]
				{
					new ConfigurationVariable(UseDccProgAddress3ConfigurationVariable, true)
				};
			}
		}

		public override void UseDccProgAddress3FactoryReset()
		{
			// The reset uses a literal true rather than DefaultValue. Keep this in step with the
			// default of 1 given above.
			UseDccProgAddress3 = true;
		}
		#endregion

		#region DccAcceptProgramingCommandWithoutRepeat

		public BrilaTor.Models.Decoders.ConfigurationVariable DccAcceptProgramingCommandWithoutRepeatConfigurationVariable
		{
			get
			{
				if (dccAcceptProgramingCommandWithoutRepeatConfigurationVariable == null)
				{
					// CV 250 holds three independent compatibility flags: bit 2 here, bit 1 and
					// bit 0 below. Each wrapper writes only its own bit.
					dccAcceptProgramingCommandWithoutRepeatConfigurationVariable =
				Decoder.GetConfigurationVariable(
						   0x00, 0x00, 250, eConfigurationVariableType.Bit2, "Kompatibilität mit verschiedenen Zentralen",
							"Prog.-Kommandos 1x");
				}
				return dccAcceptProgramingCommandWithoutRepeatConfigurationVariable;
			}
		}

		public override bool HasDccAcceptProgramingCommandWithoutRepeat =>
			FirmwareVersionXP5_1 > new System.Version(1, 1, 13, 0);

		public override bool DccAcceptProgramingCommandWithoutRepeat
		{
			get
			{
				return (DccAcceptProgramingCommandWithoutRepeatConfigurationVariable.Value
					?? DccAcceptProgramingCommandWithoutRepeatConfigurationVariable.DefaultValue) == 1;
			}
			set
			{
				DccAcceptProgramingCommandWithoutRepeatConfigurationVariable.Value = (byte)(value ? 1 : 0);
				OnPropertyChanged();
			}
		}

		public override ConfigurationVariable[] DccAcceptProgramingCommandWithoutRepeatCv
		{
			get
			{
				return new ConfigurationVariable[]
				{
					new ConfigurationVariable(DccAcceptProgramingCommandWithoutRepeatConfigurationVariable, true)
				};
			}
		}

		public override void DccAcceptProgramingCommandWithoutRepeatFactoryReset()
		{
			// Resets to false regardless of the CV's DefaultValue.
			DccAcceptProgramingCommandWithoutRepeat = false;
		}

		#endregion

		#region NceAcceptDcc28StopAtDcc128Mode

		public BrilaTor.Models.Decoders.ConfigurationVariable NceAcceptDcc28StopAtDcc128ModeConfigurationVariable
		{
			get
			{
				if (nceAcceptDcc28StopAtDcc128ModeConfigurationVariable == null)
				{
					nceAcceptDcc28StopAtDcc128ModeConfigurationVariable =
				Decoder.GetConfigurationVariable(
						   0x00, 0x00, 250, eConfigurationVariableType.Bit1, "Kompatibilität mit verschiedenen Zentralen",
							"Stopp nur 28-Stufen");
				}
				return nceAcceptDcc28StopAtDcc128ModeConfigurationVariable;
			}
		}

		public bool NceAcceptDcc28StopAtDcc128Mode
		{
			get
			{
				return (NceAcceptDcc28StopAtDcc128ModeConfigurationVariable.Value
					?? NceAcceptDcc28StopAtDcc128ModeConfigurationVariable.DefaultValue) == 1;
			}
			set
			{
				NceAcceptDcc28StopAtDcc128ModeConfigurationVariable.Value = (byte)(value ? 1 : 0);
				OnPropertyChanged();
			}
		}

		public ConfigurationVariable[] NceAcceptDcc28StopAtDcc128ModeCv
		{
			get
			{
				return new ConfigurationVariable[]
				{
					new ConfigurationVariable(NceAcceptDcc28StopAtDcc128ModeConfigurationVariable, true)
				};
			}
		}

		public void NceAcceptDcc28StopAtDcc128ModeFactoryReset()
		{
			NceAcceptDcc28StopAtDcc128Mode = false;
		}

		#endregion

		#region NceDccLegacyCommandRegistrymodeAndPagedMode

		public BrilaTor.Models.Decoders.ConfigurationVariable NceDccLegacyCommandRegistrymodeAndPagedModeConfigurationVariable
		{
			get
			{
				if (nceDccLegacyCommandRegistrymodeAndPagedModeConfigurationVariable == null)
				{
					nceDccLegacyCommandRegistrymodeAndPagedModeConfigurationVariable =
				Decoder.GetConfigurationVariable(
						   0x00, 0x00, 250, eConfigurationVariableType.Bit0, "Kompatibilität mit verschiedenen Zentralen",
							"Funktionen erhalten");
				}
				return nceDccLegacyCommandRegistrymodeAndPagedModeConfigurationVariable;
			}
		}

		public bool NceDccLegacyCommandRegistrymodeAndPagedMode
		{
			get
			{
				return (NceDccLegacyCommandRegistrymodeAndPagedModeConfigurationVariable.Value
					?? NceDccLegacyCommandRegistrymodeAndPagedModeConfigurationVariable.DefaultValue) == 1;
			}
			set
			{
				NceDccLegacyCommandRegistrymodeAndPagedModeConfigurationVariable.Value = (byte)(value ? 1 : 0);
				OnPropertyChanged();
			}
		}

		public ConfigurationVariable[] NceDccLegacyCommandRegistrymodeAndPagedModeCv
		{
			get
			{
				return new ConfigurationVariable[]
				{
					new ConfigurationVariable(NceDccLegacyCommandRegistrymodeAndPagedModeConfigurationVariable, true)
				};
			}
		}

		public void NceDccLegacyCommandRegistrymodeAndPagedModeFactoryReset()
		{
			NceDccLegacyCommandRegistrymodeAndPagedMode = false;
		}
		#endregion

		#region IsControlTheoryEnabled

		public bool HasControlTheoryEnabled { get; }

		/// <summary>
		/// Always reports false. The setter only raises a notification and stores nothing.
		/// </summary>
		public bool IsControlTheoryEnabled
		{
			get
			{
				return false;
			}
			set
			{
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Has no setter in this class, so it stays null unless assigned elsewhere.
		/// </summary>
		public ConfigurationVariable[] IsControlTheoryEnabledCv { get; }

		/// <summary>
		/// Intentionally does nothing, since there is no stored value to reset.
		/// </summary>
		public void IsControlTheoryEnabledFactoryReset()
		{
		}
		#endregion

		#region ControlTheoryOffset, Periode, Pulsweite

		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryOffsetConfigurationVariable
		{
			get
			{
				if (controlTheoryOffsetConfigurationVariable == null)
				{
					// Backed by CV 9. The member name and the CV label describe the same CV.
					controlTheoryOffsetConfigurationVariable = Decoder.GetConfigurationVariable(
						0x00, 0x00, 9, eConfigurationVariableType.Byte8, "Periode Pulsweite", "");
				}
				return controlTheoryOffsetConfigurationVariable;
			}
		}

		public bool HasControlTheoryOffset { get; }

		public byte ControlTheoryOffset
		{
			get
			{
				return ControlTheoryOffsetConfigurationVariable.Value??ControlTheoryOffsetConfigurationVariable.DefaultValue;
			}
			set
			{
				ControlTheoryOffsetConfigurationVariable.Value = value;
				OnPropertyChanged();
			}
		}

		public ConfigurationVariable[] ControlTheoryOffsetCv
		{
			get
			{
				return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryOffsetConfigurationVariable, true) };
			}
		}

		public void ControlTheoryOffsetFactoryReset()
		{
			ControlTheoryOffset = ControlTheoryOffsetConfigurationVariable.DefaultValue;
		}
		#endregion

		#region ControlTheoryMeasurementGapEMF, Regelung Cutoff

		public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryMeasurementGapEMFConfigurationVariable
		{
			get
			{
				if (controlTheoryMeasurementGapEMFConfigurationVariable == null)
				{
					// Backed by CV 10.
					controlTheoryMeasurementGapEMFConfigurationVariable = Decoder.GetConfigurationVariable(
						0x00, 0x00, 10, eConfigurationVariableType.Byte8, "Regelung Cutoff", "");
				}
				return controlTheoryMeasurementGapEMFConfigurationVariable;
			}
		}

		public bool HasControlTheoryMeasurementGapEMF { get; }

		public byte ControlTheoryMeasurementGapEMF
		{
			get
			{
				return ControlTheoryMeasurementGapEMFConfigurationVariable.Value ?? ControlTheoryMeasurementGapEMFConfigurationVariable.DefaultValue;
			}
			set
			{
				ControlTheoryMeasurementGapEMFConfigurationVariable.Value = value;
				OnPropertyChanged();
			}
		}

		public ConfigurationVariable[] ControlTheoryMeasurementGapEMFCv
		{
			get
			{
				return new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryMeasurementGapEMFConfigurationVariable, true) };
			}
		}

		public void ControlTheoryMeasurementGapEMFFactoryReset()
		{
			ControlTheoryMeasurementGapEMF = ControlTheoryMeasurementGapEMFConfigurationVariable.DefaultValue;
		}
		#endregion

		#region Is ControlTheory MotorType

		public BrilaTor.Models.Decoders.ConfigurationVariable IsControlTheoryMotorTypeConfigurationVariable
		{
			get
			{
				if (isControlTheoryMotorTypeConfigurationVariable == null)
				{
					// CV 62 is shared: bit 0 is the motor type, bit 1 the package width and bit 2
					// the K period.
					isControlTheoryMotorTypeConfigurationVariable = DecoderInternal.GetConfigurationVariable(
					0x00, 0x00, 62, eConfigurationVariableType.Bit0, "Reglerkonfiguration", "Motortyp");
				}
				return isControlTheoryMotorTypeConfigurationVariable;
			}
		}

		public eControlTheoryMotorType ControlTheoryMotorType
		{
			get
			{
				// The disable flag takes precedence. When it is set, bit 0 of CV 62 is ignored on
				// read.
				if (HasControlTheoryDisableMotor && IsControlTheoryDisableMotor)
				{
					return eControlTheoryMotorType.MotorDisabled;
				}
				// Bit 0 set to 1 means LowVoltage. A value of 0, or a default of 0, means
				// HighFrequency.
				return ((IsControlTheoryMotorTypeConfigurationVariable.Value
					?? IsControlTheoryMotorTypeConfigurationVariable.DefaultValue) == 1) ?
					eControlTheoryMotorType.BellShapedRotorMotor : eControlTheoryMotorType.DcMotor;
			}
			set
			{
				// The disable flag is written before the type bit. Choosing Disable also writes 0
				// to bit 0, so HighFrequency is stored underneath.
				IsControlTheoryDisableMotor = (value == eControlTheoryMotorType.MotorDisabled);
				IsControlTheoryMotorTypeConfigurationVariable.Value = (byte)(
					   value == eControlTheoryMotorType.BellShapedRotorMotor ? 1 : 0);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Disable is offered only when the decoder supports the disable-motor setting. The CV list
		/// below follows the same condition.
		/// </summary>
		public eControlTheoryMotorType[] PossibleControlTheoryMotorTypes
		{
			get
			{
				if (!HasControlTheoryDisableMotor)
				{
					return new eControlTheoryMotorType[]
					{
						eControlTheoryMotorType.DcMotor, eControlTheoryMotorType.BellShapedRotorMotor
					};
				}
				else
				{
					return new eControlTheoryMotorType[]
					{
						eControlTheoryMotorType.DcMotor, eControlTheoryMotorType.BellShapedRotorMotor,
						eControlTheoryMotorType.MotorDisabled
					};
				}
			}
		}

		/// <summary>
		/// Every call returns new wrapper objects. Both lists hold the type CV, and the disable CV
		/// is added only when supported.
		/// </summary>
		public ConfigurationVariable[] ControlTheoryMotorTypeCv
		{
			get
			{
				if (!HasControlTheoryDisableMotor)
				{
					return new ConfigurationVariable[]
					{
						new ConfigurationVariable(IsControlTheoryMotorTypeConfigurationVariable, true)
					};
				}
				else
				{
					return new ConfigurationVariable[]
					{
						new ConfigurationVariable(IsControlTheoryMotorTypeConfigurationVariable, true),
						new ConfigurationVariable(IsControlTheoryDisableMotorConfigurationVariable, true)
					};
				}
			}
		}

		public void ControlTheoryMotorTypeFactoryReset()
		{
			// The disable flag is reset first, then the motor type is set from bit 0's default.
			// That second step goes through the setter above.
			IsControlTheoryDisableMotor = (IsControlTheoryDisableMotorConfigurationVariable.DefaultValue == 1);
			ControlTheoryMotorType = (IsControlTheoryMotorTypeConfigurationVariable.DefaultValue == 1)
				? eControlTheoryMotorType.BellShapedRotorMotor
				: eControlTheoryMotorType.DcMotor;
		}
		#endregion

		#region IsControlTheoryControlPackageWidth

		public BrilaTor.Models.Decoders.ConfigurationVariable IsControlTheoryControlPackageWidthConfigurationVariable
		{
			get
			{
				if (isControlTheoryControlPackageWidthConfigurationVariable == null)
				{
					isControlTheoryControlPackageWidthConfigurationVariable =
						DecoderInternal.GetConfigurationVariable(0x00, 0x00, 62,
							eConfigurationVariableType.Bit1,
							"Reglerkonfiguration", "Steuerpaketbreite");
				}
				return isControlTheoryControlPackageWidthConfigurationVariable;
			}
		}

		public bool IsControlTheoryControlPackageWidth
		{
			get
			{
				return (IsControlTheoryControlPackageWidthConfigurationVariable.Value
					?? IsControlTheoryControlPackageWidthConfigurationVariable.DefaultValue) == 1;
			}
			set
			{
				IsControlTheoryControlPackageWidthConfigurationVariable.Value =
					(byte)(value ? 1 : 0);
				OnPropertyChanged();
			}
		}

		public ConfigurationVariable[] IsControlTheoryControlPackageWidthCv
		{
			get
			{
				return new ConfigurationVariable[]
				{
					new ConfigurationVariable(IsControlTheoryControlPackageWidthConfigurationVariable, true)
				};
			}
		}

		public void IsControlTheoryControlPackageWidthFactoryReset()
		{
			// Resets from the CV's DefaultValue, with 1 read as true.
			IsControlTheoryControlPackageWidth = IsControlTheoryControlPackageWidthConfigurationVariable.DefaultValue == 1;
		}
		#endregion

		#region IsControlTheoryKPeriod

		public BrilaTor.Models.Decoders.ConfigurationVariable IsControlTheoryKPeriodConfigurationVariable
		{
			get
			{
				if (isControlTheoryKPeriodConfigurationVariable == null)
				{
					isControlTheoryKPeriodConfigurationVariable =
						DecoderInternal.GetConfigurationVariable(0x00, 0x00, 62,
							eConfigurationVariableType.Bit2,
							"Reglerkonfiguration", "K-Dauer");
				}
				return isControlTheoryKPeriodConfigurationVariable;
			}
		}

		public bool IsControlTheoryKPeriod
		{
			get
			{
				// Bit 2 of CV 62. When the CV has no value, the default is used.
				return (IsControlTheoryKPeriodConfigurationVariable.Value
					?? IsControlTheoryKPeriodConfigurationVariable.DefaultValue) == 1;
			}
			set
			{
				IsControlTheoryKPeriodConfigurationVariable.Value =
					(byte)(value ? 1 : 0);
				OnPropertyChanged();
			}
		}
		#endregion
	}
}
