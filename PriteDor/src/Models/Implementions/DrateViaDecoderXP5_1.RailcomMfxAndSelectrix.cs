/*
 * Maps the decoder's RailCom, RailCom Plus name and icon, real-speed factor, and mfx, Selectrix
 * and Motorola protocol settings onto decoder configuration variables (CVs). Each CV object is
 * created on first access by Decoder.GetConfigurationVariable and cached in a backing field, so
 * every later access uses the same object. Each setting pairs a typed property with a Cv array
 * and, for most, a FactoryReset. The property reads Value, falling back to DefaultValue or 0 when
 * it is null, and writes Value. The Cv array wraps the CV objects for the project. FactoryReset
 * copies DefaultValue back into Value. Several flags are separate bit views of one CV number: CV
 * 28 carries the RailCom channel and Plus bits, and CV 12 carries the protocol bits. Multi-byte
 * values (the 28-byte name and the icons) are split across consecutive CVs. ProjectName falls back
 * to the RailCom name, which is why the name setter raises a ProjectName change.
 */
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Helpers;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.Generic;
using System.Text;
using BrilaTor.Enums.Mfx;

namespace PriteDor.Models.Implementions
{
	public partial class DrateViaDecoderXP5_1
	{
		// IControlTheoryXP5_1
		#region IControlTheoryXP5_1

		// IsRailcomEnabled
		#region IsRailcomEnabled

		public bool IsRailcomEnabled
		{
			// A null Value means the CV has been neither read nor set, so DefaultValue decides;
			// only exactly 1 counts as enabled.
			get => (IsRailcomEnabledConfigurationVariable.Value ?? IsRailcomEnabledConfigurationVariable.DefaultValue) == 1;
			// Writes only Value; nothing is sent to the decoder here, unlike the name setter when
			// direct writing is enabled.
			set => IsRailcomEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
		}

		/// <summary>
		/// Builds a new array on every access, so callers must not expect identity between calls.
		/// </summary>
		public ConfigurationVariable[] IsRailcomEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsRailcomEnabledConfigurationVariable, true) };

		/// <summary>
		/// Restores only the in-memory Value; no write to the decoder and no change notification
		/// happen here.
		/// </summary>
		public virtual void IsRailcomEnabledFactoryReset()
		{
			IsRailcomEnabledConfigurationVariable.Value = IsRailcomEnabledConfigurationVariable.DefaultValue;
		}

		#endregion // IsRailcomEnabled


		// RailComLocomotiveName
		#region Lok Name

		private BrilaTor.Models.Decoders.ConfigurationVariable[] RailComLocomotiveNameConfigurationVariable
		{
			// Creates the 28 name CVs once and caches them, so the name getter, setter, Cv list
			// and reset all index the same objects in the same order; index 0 is the first
			// character.
			get
			{
				if (railComLocomotiveNameConfigurationVariable == null)
				{
					List<BrilaTor.Models.Decoders.ConfigurationVariable> result = new List<BrilaTor.Models.Decoders.ConfigurationVariable>();

					// Runs from 0x105 (261) up to but excluding 0x121, so the name occupies CVs
					// 261 to 288, one byte each.
					for (ushort aIndex = 0x105; aIndex < 0x105 + 28; aIndex++)
						result.Add(Decoder.GetConfigurationVariable(1, 0, aIndex, eConfigurationVariableType.Byte8,
							"RailCom Plus", "Lok Name", 0));

					railComLocomotiveNameConfigurationVariable = result.ToArray();
				}

				return railComLocomotiveNameConfigurationVariable;
			}
		}

		#endregion // RailComLocomotiveName


		// IsRailcomChannel1Enabled
		#region IsRailcomChannel1Enabled

		public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomChannel1EnabledConfigurationVariable
		{
			get
			{
				// Channel 1 is bit 0 of CV 28 with a default of 1, so it reads as enabled until a
				// value is loaded or set.
				if (isRailcomChannel1EnabledConfigurationVariable == null)
					isRailcomChannel1EnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit0, "Railcom", "Channel 1", 1);

				return isRailcomChannel1EnabledConfigurationVariable;
			}
		}

		public bool IsRailcomChannel1Enabled
		{
			get => (IsRailcomChannel1EnabledConfigurationVariable.Value ?? IsRailcomChannel1EnabledConfigurationVariable.DefaultValue) == 1;
			set => IsRailcomChannel1EnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
		}

		public ConfigurationVariable[] IsRailcomChannel1EnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsRailcomChannel1EnabledConfigurationVariable, true) };

		public void IsRailcomChannel1EnabledFactoryReset()
		{
			IsRailcomChannel1EnabledConfigurationVariable.Value = IsRailcomChannel1EnabledConfigurationVariable.DefaultValue;
		}

		#endregion


		// IsRailcomChannel1AutoOffEnabled
		#region IsRailcomChannel1AutoOffEnabled

		public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomChannel1AutoOffEnabledConfigurationVariable
		{
			get
			{
				// Bit 2 of CV 28, defaulting to 0; it shares CV 28 with the other RailCom flags,
				// each bit with its own cached object.
				if (isRailcomChannel1AutoOffEnabledConfigurationVariable == null)
					isRailcomChannel1AutoOffEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit2, "Railcom", "Channel 1 AutoOff", 0);

				return isRailcomChannel1AutoOffEnabledConfigurationVariable;
			}
		}

		public bool IsRailcomChannel1AutoOffEnabled
		{
			get => (IsRailcomChannel1AutoOffEnabledConfigurationVariable.Value ?? IsRailcomChannel1AutoOffEnabledConfigurationVariable.DefaultValue) == 1;
			set => IsRailcomChannel1AutoOffEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
		}

		public ConfigurationVariable[] IsRailcomChannel1AutoOffEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsRailcomChannel1AutoOffEnabledConfigurationVariable, true) };

		public void IsRailcomChannel1AutoOffEnabledFactoryReset()
		{
			IsRailcomChannel1AutoOffEnabledConfigurationVariable.Value = IsRailcomChannel1AutoOffEnabledConfigurationVariable.DefaultValue;
		}

		#endregion


		// IsRailcomChannel2Enabled
		#region IsRailcomChannel2Enabled

		public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomChannel2EnabledConfigurationVariable
		{
			get
			{
				// Bit 1 of CV 28, defaulting to 1 like channel 1, so both channels read as on
				// before any value is known.
				if (isRailcomChannel2EnabledConfigurationVariable == null)
					isRailcomChannel2EnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit1, "Railcom", "Channel 2", 1);

				return isRailcomChannel2EnabledConfigurationVariable;
			}
		}

		public bool IsRailcomChannel2Enabled
		{
			get => (IsRailcomChannel2EnabledConfigurationVariable.Value ?? IsRailcomChannel2EnabledConfigurationVariable.DefaultValue) == 1;
			set => IsRailcomChannel2EnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
		}

		public ConfigurationVariable[] IsRailcomChannel2EnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsRailcomChannel2EnabledConfigurationVariable, true) };

		public void IsRailcomChannel2EnabledFactoryReset()
		{
			IsRailcomChannel2EnabledConfigurationVariable.Value = IsRailcomChannel2EnabledConfigurationVariable.DefaultValue;
		}

		#endregion


		// IsRailcomPlusEnabled
		#region IsRailcomPlusEnabled

		public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomPlusEnabledConfigurationVariable
		{
			get
			{
				// Bit 7 of CV 28, defaulting to 0; the empty second label is passed on unchanged.
				if (isRailcomPlusEnabledConfigurationVariable == null)
					isRailcomPlusEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit7, "Railcom Plus", "", 0);

				return isRailcomPlusEnabledConfigurationVariable;
			}
		}

		public bool IsRailcomPlusEnabled
		{
			get => (IsRailcomPlusEnabledConfigurationVariable.Value ?? IsRailcomPlusEnabledConfigurationVariable.DefaultValue) == 1;
			set => IsRailcomPlusEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
		}

		public ConfigurationVariable[] IsRailcomPlusEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsRailcomPlusEnabledConfigurationVariable, true) };

		public void IsRailcomPlusEnabledFactoryReset()
		{
			IsRailcomPlusEnabledConfigurationVariable.Value = IsRailcomPlusEnabledConfigurationVariable.DefaultValue;
		}

		#endregion


		// RailcomLocomotiveName
		#region Lok Name

		/// <summary>
		/// Lok Name für den Lokstatus.
		/// </summary>
		public virtual string RailComLocomotiveName
		{
			// Collects bytes up to the first zero or unset CV and hands only those to the decoder
			// helper. For example, values 65, 66, 0, 67 give the array [65, 66], and the 67 after
			// the terminator is ignored; if all 28 bytes are non-zero, all 28 are used.
			get
			{
				List<byte> result = new List<byte>();

				// Namen aus Bytes zusammensetzen.
				for (ushort aI = 0; aI < RailComLocomotiveNameConfigurationVariable.Length; aI++)
				{
					// An unset byte counts as 0, so a name whose CVs were never read decodes from
					// an empty array.
					if ((RailComLocomotiveNameConfigurationVariable[aI].Value ?? 0) == 0)
						break;

					result.Add(RailComLocomotiveNameConfigurationVariable[aI].Value ?? 0);
				}

				// Namen decodieren.
				return BrilaTor.Helpers.RailCom.DecodeRailcomName(result.ToArray());
			}
			// Always writes all 28 CVs: encoded bytes fill the front and every remaining CV gets
			// 0. A 5-byte encoding therefore fills CVs 261 to 265 and zeroes 266 to 288, which
			// clears any longer previous name. Encoded bytes beyond the 28th are dropped.
			set
			{
				// Namen in Bytes aufteilen.
				byte[] aBytes = BrilaTor.Helpers.RailCom.EncodeRailcomName(value);

				// Bytes zusammensetzen.
				for (ushort aI = 0; aI < RailComLocomotiveNameConfigurationVariable.Length; aI++)
				{
					// Zero is the padding value, and the getter stops at the first zero byte.
					byte aB = 0;

					if (aBytes.Length > aI)
						aB = aBytes[aI];

					RailComLocomotiveNameConfigurationVariable[aI].Value = aB;

					// When direct CV writing is enabled, each byte is sent to the decoder right
					// after its Value is set inside the loop, so a 28-byte name causes 28 separate
					// writes.
					if (Datastore.IsWriteCvDirectEnabled)
						AsyncHelpers.RunSync(async () => await RailComLocomotiveNameConfigurationVariable[aI].Write(), 0, null);
				}

				// Raises ProjectName rather than this property, because ProjectName returns this
				// name whenever no explicit project name is set.
				OnPropertyChanged("ProjectName");
			}
		}

		/// <summary>
		/// CV für die Lok Name.
		/// </summary>
		public ConfigurationVariable[] RailComLocomotiveNameCv
		{
			// Returns one entry per name byte, always 28 in order. Unlike the other Cv properties,
			// each entry is wrapped with false as the second argument.
			get
			{
				List<ConfigurationVariable> result = new List<ConfigurationVariable>();

				for (ushort aI = 0; aI < RailComLocomotiveNameConfigurationVariable.Length; aI++)
					result.Add(new ConfigurationVariable(RailComLocomotiveNameConfigurationVariable[aI], false));

				return result.ToArray();
			}
		}

		/// <summary>
		/// Setzt den Lok Name auf werkseitige Voreinstellung zurück.
		/// </summary>
		public virtual void RailComLocomotiveNameFactoryReset()
		{
			// Resets all 28 bytes in memory only; unlike the setter, it neither writes directly
			// nor raises a ProjectName change.
			for (ushort aI = 0; aI < RailComLocomotiveNameConfigurationVariable.Length; aI++)
				RailComLocomotiveNameConfigurationVariable[aI].Value = RailComLocomotiveNameConfigurationVariable[aI].DefaultValue;
		}

		#endregion // RailcomLocomotiveName


		// RailComLocomotiveType
		#region Lok Icon

		/// <summary>
		/// Lok Icon für den Lokstatus.
		/// </summary>
		public virtual BrilaTor.Enums.RailCom.eEsuLocoType RailComLocomotiveType
		{
			get
			{
				// Only the exact values 32, 64, 128 and 192 map to a type. Any other value,
				// including an unset CV or combinations such as 96, yields NONE.
				switch (RailComLocomotiveIcon257ConfigurationVariable.Value)
				{
					case 32: return eEsuLocoType.LOCO_TYPE_STEAM;
					case 64: return eEsuLocoType.LOCO_TYPE_DIESEL;
					case 128: return eEsuLocoType.LOCO_TYPE_ELECTRIC;
					case 192: return eEsuLocoType.LOCO_TYPE_MISC;
				}

				return eEsuLocoType.NONE;
			}
			set
			{
				// The values written match the getter's cases: 0x20, 0x40, 0x80 and 0xC0 are 32,
				// 64, 128 and 192. Therefore every type read back equals the type written.
				switch (value)
				{
					case eEsuLocoType.LOCO_TYPE_STEAM:
						RailComLocomotiveIcon257ConfigurationVariable.Value = 0x20;
						break;
					case eEsuLocoType.LOCO_TYPE_DIESEL:
						RailComLocomotiveIcon257ConfigurationVariable.Value = 0x40;
						break;
					case eEsuLocoType.LOCO_TYPE_ELECTRIC:
						RailComLocomotiveIcon257ConfigurationVariable.Value = 0x80;
						break;
					case eEsuLocoType.LOCO_TYPE_MISC:
						RailComLocomotiveIcon257ConfigurationVariable.Value = 0xC0;
						break;
					
					// NONE and any value not listed store 0, which the getter maps back to NONE.
					default:
						RailComLocomotiveIcon257ConfigurationVariable.Value = 0;
						break;
				}
			}
		}

		/// <summary>
		/// The type uses CV 257 alone; CVs 258 to 260 belong to the separate icon value below.
		/// </summary>
		public ConfigurationVariable[] RailComLocomotiveTypeCv => new ConfigurationVariable[] { new ConfigurationVariable(RailComLocomotiveIcon257ConfigurationVariable, true) };


		/// <summary>
		/// Setzt den Lok Icon auf werkseitige Voreinstellung zurück.
		/// </summary>
		public virtual void RailComLocomotiveTypeFactoryReset()
		{
			// Resets only CV 257; the icon bytes in 258 to 260 are reset by
			// RailComLocomotiveIconFactoryReset.
			RailComLocomotiveIcon257ConfigurationVariable.Value = RailComLocomotiveIcon257ConfigurationVariable.DefaultValue;
		}

		#endregion // RailComLocomotiveType

		/// <summary>
		/// ConfigurationVariable
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable RailComLocomotiveIcon257ConfigurationVariable
		{
			get
			{
				// CV 257 holds the locomotive type byte read by RailComLocomotiveType.
				if (railComLocomotiveIcon257ConfigurationVariable == null)
					railComLocomotiveIcon257ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 257, eConfigurationVariableType.Byte8, "ESU Lok Icon", "Byte1", 0);

				return railComLocomotiveIcon257ConfigurationVariable;
			}
		}

		/// <summary>
		/// ConfigurationVariable
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable RailComLocomotiveIcon258ConfigurationVariable
		{
			get
			{
				// CV 258 supplies bits 16 to 23 of RailComLocomotiveIcon.
				if (railComLocomotiveIcon258ConfigurationVariable == null)
					railComLocomotiveIcon258ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 258, eConfigurationVariableType.Byte8, "ESU Lok Icon", "Byte2", 0);

				return railComLocomotiveIcon258ConfigurationVariable;
			}
		}

		/// <summary>
		/// ConfigurationVariable
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable RailComLocomotiveIcon259ConfigurationVariable
		{
			get
			{
				// CV 259 supplies bits 8 to 15 of RailComLocomotiveIcon.
				if (railComLocomotiveIcon259ConfigurationVariable == null)
					railComLocomotiveIcon259ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 259, eConfigurationVariableType.Byte8, "ESU Lok Icon", "Byte3", 0);

				return railComLocomotiveIcon259ConfigurationVariable;
			}
		}

		/// <summary>
		/// ConfigurationVariable
		/// </summary>
		public BrilaTor.Models.Decoders.ConfigurationVariable RailComLocomotiveIcon260ConfigurationVariable
		{
			get
			{
				// CV 260 supplies bits 0 to 7 of RailComLocomotiveIcon.
				if (railComLocomotiveIcon260ConfigurationVariable == null)
					railComLocomotiveIcon260ConfigurationVariable = Decoder.GetConfigurationVariable(1, 0, 260, eConfigurationVariableType.Byte8, "ESU Lok Icon", "Byte4", 0);

				return railComLocomotiveIcon260ConfigurationVariable;
			}
		}

		#region Lok Icon
		// RailComLocomotiveIcon
		/// <summary>
		/// Lok Icon für den Lokstatus.
		/// </summary>
		public virtual eEsuLocoIcon RailComLocomotiveIcon
		{
			// Packs three CVs into 24 bits with the top byte fixed at 0, so CV 257 never enters
			// the icon value. For example, 258 = 1, 259 = 2 and 260 = 3 give 0x00010203; unset
			// bytes count as 0.
			get => (eEsuLocoIcon)(uint)(0 << 24
				| RailComLocomotiveIcon258ConfigurationVariable.Value.GetValueOrDefault() << 16
				| RailComLocomotiveIcon259ConfigurationVariable.Value.GetValueOrDefault() << 8
				| RailComLocomotiveIcon260ConfigurationVariable.Value.GetValueOrDefault());
			set
			{
				// Stores bits 16 to 23, 8 to 15 and 0 to 7; bits 24 to 31 of the enum value are
				// discarded, matching the getter's zero top byte.
				RailComLocomotiveIcon258ConfigurationVariable.Value = (byte)(((uint)value >> 16) & 0xFF);
				RailComLocomotiveIcon259ConfigurationVariable.Value = (byte)(((uint)value >> 8) & 0xFF);
				RailComLocomotiveIcon260ConfigurationVariable.Value = (byte)((uint)value & 0xFF);
			}
		}

		/// <summary>
		/// CV für die Lok Icon.
		/// </summary>
		public ConfigurationVariable[] RailComLocomotiveIconCv => new ConfigurationVariable[]
		{
			new ConfigurationVariable(RailComLocomotiveIcon258ConfigurationVariable, true),
			new ConfigurationVariable(RailComLocomotiveIcon259ConfigurationVariable, true),
			new ConfigurationVariable(RailComLocomotiveIcon260ConfigurationVariable, true)
		};

		/// <summary>
		/// Setzt den Lok Icon auf werkseitige Voreinstellung zurück.
		/// </summary>
		public virtual void RailComLocomotiveIconFactoryReset()
		{
			// All three icon bytes return to their defaults together, so the packed icon becomes
			// the default-byte combination.
			RailComLocomotiveIcon258ConfigurationVariable.Value = RailComLocomotiveIcon258ConfigurationVariable.DefaultValue;
			RailComLocomotiveIcon259ConfigurationVariable.Value = RailComLocomotiveIcon259ConfigurationVariable.DefaultValue;
			RailComLocomotiveIcon260ConfigurationVariable.Value = RailComLocomotiveIcon260ConfigurationVariable.DefaultValue;
		}

		#endregion // RailComLocomotiveIcon

		#endregion // IControlTheoryXP5_1


		// IDccCommandStationImprovments
		#region IDccCommandStationImprovments

		// ProjectName
		#region Projektname

		public override string ProjectName
		{
			get
			{
				// A non-empty explicit name wins; null or empty falls through. Setting ProjectName
				// to "" therefore brings back the RailCom name.
				if (!String.IsNullOrEmpty(projectName))
					return projectName;

				// Decodes the name CVs on every call, so it reflects the current byte values.
				return RailComLocomotiveName;
			}
			set => SetProperty(ref projectName, value);
		}

		#endregion // ProjectName


		// HasRailcomRealSpeedFactor
		public virtual bool HasRailcomRealSpeedFactor
		{
			get => FirmwareVersionXP5_1 > new Version(1, 4, 17, 0);
		}


		// RailcomRealSpeedFactor
		#region RailcomRealSpeedFactor

		public BrilaTor.Models.Decoders.ConfigurationVariable RailcomRealSpeedFactorConfigurationVariable
		{
			get
			{
				// CV 252 as a whole byte, created with 50 as the final argument.
				if (railcomRealSpeedFactorConfigurationVariable == null)
					railcomRealSpeedFactorConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 252, eConfigurationVariableType.Byte8, "Echtgeschwindigkeitsfaktor", "RailCäm DV", 50);

				return railcomRealSpeedFactorConfigurationVariable;
			}
		}

		public virtual byte RailcomRealSpeedFactor
		{
			// Returns the raw byte; an unset CV yields DefaultValue.
			get => RailcomRealSpeedFactorConfigurationVariable.Value ?? RailcomRealSpeedFactorConfigurationVariable.DefaultValue;
			set
			{
				// Unlike the flag setters, this setter also raises a change notification for this
				// property.
				RailcomRealSpeedFactorConfigurationVariable.Value = value;
				OnPropertyChanged();
			}
		}

		public virtual ConfigurationVariable[] RailcomRealSpeedFactorCv => new ConfigurationVariable[] { new ConfigurationVariable(RailcomRealSpeedFactorConfigurationVariable, true) };

		public virtual void RailcomRealSpeedFactorFactoryReset()
		{
			// Goes through the property setter rather than the CV, so the reset also raises the
			// change notification.
			RailcomRealSpeedFactor = RailcomRealSpeedFactorConfigurationVariable.DefaultValue;
		}

		#endregion // RailcomRealSpeedFactor


		// HasMfx
		#region HasMfx

		public override bool HasMfx => Decoder.Model.HasFeatureProtocolMfx;

		#endregion // HasMfx


		// IsMfxEnabled
		#region IsMfxEnabled

		private BrilaTor.Models.Decoders.ConfigurationVariable IsMfxEnabledConfigurationVariable
		{
			get
			{
				// mfx is bit 6 of CV 12; Selectrix (bit 3) and Motorola (bit 5) are separate bit
				// views of the same CV.
				if (isMfxEnabledConfigurationVariable == null)
					isMfxEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 12, eConfigurationVariableType.Bit6, "Active Protocols", "Mfx", 0);

				return isMfxEnabledConfigurationVariable;
			}
		}

		public override bool IsMfxEnabled
		{
			// Same null fallback as the other flags; only 1 counts as enabled.
			get => (IsMfxEnabledConfigurationVariable.Value ?? IsMfxEnabledConfigurationVariable.DefaultValue) == 1;
			set => IsMfxEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
		}

		/// <summary>
		/// No FactoryReset is defined here for the mfx flag, only the Cv array.
		/// </summary>
		public override ConfigurationVariable[] IsMfxEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsMfxEnabledConfigurationVariable, true) };

		#endregion // IsMfxEnabled


		// MfxLocomotiveIcon
		#region Lok Icon

		private BrilaTor.Models.Decoders.ConfigurationVariable MfxLocomotiveIcon269ConfigurationVariable
		{
			get
			{
				// The mfx icon occupies four consecutive CVs, 269 to 272, created with 254 as the
				// first argument, unlike the RailCom CVs.
				if (mfxLocomotiveIcon269ConfigurationVariable == null)
					mfxLocomotiveIcon269ConfigurationVariable = Decoder.GetConfigurationVariable(254, 0, 269, eConfigurationVariableType.Byte8, "Mfx Lok Icon", "Byte1", 0);

				return mfxLocomotiveIcon269ConfigurationVariable;
			}
		}

		private BrilaTor.Models.Decoders.ConfigurationVariable MfxLocomotiveIcon270ConfigurationVariable
		{
			get
			{
				if (mfxLocomotiveIcon270ConfigurationVariable == null)
					mfxLocomotiveIcon270ConfigurationVariable = Decoder.GetConfigurationVariable(254, 0, 270, eConfigurationVariableType.Byte8, "Mfx Lok Icon", "Byte2", 0);

				return mfxLocomotiveIcon270ConfigurationVariable;
			}
		}

		private BrilaTor.Models.Decoders.ConfigurationVariable MfxLocomotiveIcon271ConfigurationVariable
		{
			get
			{
				if (mfxLocomotiveIcon271ConfigurationVariable == null)
					mfxLocomotiveIcon271ConfigurationVariable = Decoder.GetConfigurationVariable(254, 0, 271, eConfigurationVariableType.Byte8, "Mfx Lok Icon", "Byte3", 0);

				return mfxLocomotiveIcon271ConfigurationVariable;
			}
		}

		private BrilaTor.Models.Decoders.ConfigurationVariable MfxLocomotiveIcon272ConfigurationVariable
		{
			get
			{
				if (mfxLocomotiveIcon272ConfigurationVariable == null)
					mfxLocomotiveIcon272ConfigurationVariable = Decoder.GetConfigurationVariable(254, 0, 272, eConfigurationVariableType.Byte8, "Mfx Lok Icon", "Byte4", 0);

				return mfxLocomotiveIcon272ConfigurationVariable;
			}
		}

		/// <summary>
		/// Lok Icon für den Lokstatus.
		/// </summary>
		public override eLocoIcon MfxLocomotiveIcon
		{
			// Unlike the RailCom icon, all four bytes are used: CV 269 is the most significant.
			// For example, 269 = 0x01, 270 = 0, 271 = 0 and 272 = 0x05 give 0x01000005. Unset
			// bytes count as 0.
			get => (eLocoIcon)(0
				| MfxLocomotiveIcon269ConfigurationVariable.Value.GetValueOrDefault() << 24
				| MfxLocomotiveIcon270ConfigurationVariable.Value.GetValueOrDefault() << 16
				| MfxLocomotiveIcon271ConfigurationVariable.Value.GetValueOrDefault() << 8
				| MfxLocomotiveIcon272ConfigurationVariable.Value.GetValueOrDefault());
			set
			{
				// Splits the value back into four bytes in the same order the getter combines
				// them, so a round trip through the setter and getter keeps all 32 bits.
				MfxLocomotiveIcon269ConfigurationVariable.Value = (byte)(((uint)value >> 24) & 0xFF);
				MfxLocomotiveIcon270ConfigurationVariable.Value = (byte)(((uint)value >> 16) & 0xFF);
				MfxLocomotiveIcon271ConfigurationVariable.Value = (byte)(((uint)value >> 8) & 0xFF);
				MfxLocomotiveIcon272ConfigurationVariable.Value = (byte)((uint)value & 0xFF);
			}
		}

		/// <summary>
		/// CV für die Lok Icon.
		/// </summary>
		public override ConfigurationVariable[] MfxLocomotiveIconCv => new ConfigurationVariable[]
		{
			new ConfigurationVariable(MfxLocomotiveIcon269ConfigurationVariable, true),
			new ConfigurationVariable(MfxLocomotiveIcon270ConfigurationVariable, true),
			new ConfigurationVariable(MfxLocomotiveIcon271ConfigurationVariable, true),
			new ConfigurationVariable(MfxLocomotiveIcon272ConfigurationVariable, true)
		};

		#endregion // MfxLocomotiveIcon


		// HasSelectrix
		#region HasSelectrix

		public override bool HasSelectrix => false;

		#endregion // HasSelectrix


		// IsSelectrixEnabled
		#region IsSelectrixEnabled

		private BrilaTor.Models.Decoders.ConfigurationVariable IsSelectrixEnabledConfigurationVariable
		{
			get
			{
				// Bit 3 of CV 12 is mapped and can be read and written even though HasSelectrix
				// reports false.
				if (isSelectrixEnabledConfigurationVariable == null)
					isSelectrixEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 12, eConfigurationVariableType.Bit3, "Active Protocols", "Selectrix", 0);

				return isSelectrixEnabledConfigurationVariable;
			}
		}

		public override bool IsSelectrixEnabled
		{
			// Only a bit value of exactly 1 enables Selectrix; a null Value uses DefaultValue.
			get => (IsSelectrixEnabledConfigurationVariable.Value ?? IsSelectrixEnabledConfigurationVariable.DefaultValue) == 1;
			set => IsSelectrixEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
		}

		public override ConfigurationVariable[] IsSelectrixEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsSelectrixEnabledConfigurationVariable, true) };

		#endregion // IsSelectrixEnabled


		// IsMotorolaEnabled
		#region IsMotorolaEnabled

		public BrilaTor.Models.Decoders.ConfigurationVariable IsMotorolaEnabled12_3ConfigurationVariable
		{
			get
			{
				// Motorola is bit 5 of CV 12, created with a default argument of 0.
				if (isMotorolaEnabled12_3ConfigurationVariable == null)
					isMotorolaEnabled12_3ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 12, eConfigurationVariableType.Bit5, "Active Protocols", "Motorola", 0);

				return isMotorolaEnabled12_3ConfigurationVariable;
			}
		}

		public override bool IsMotorolaEnabled
		{
			// Reads the bit with the usual null-to-default fallback; only 1 counts as enabled.
			get => (IsMotorolaEnabled12_3ConfigurationVariable.Value ?? IsMotorolaEnabled12_3ConfigurationVariable.DefaultValue) == 1;
			set => IsMotorolaEnabled12_3ConfigurationVariable.Value = (byte)(value ? 1 : 0);
		}

		/// <summary>
		/// A single-CV array built fresh on each access, as with the other protocol flags.
		/// </summary>
		public override ConfigurationVariable[] IsMotorolaEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsMotorolaEnabled12_3ConfigurationVariable, true) };

		#endregion // IsMotorolaEnabled
		#endregion


		// IMM
		#region IMM

		// HasMotorolaAddress1
		#region HasMotorolaAddress1

		public override bool HasMultipleMotorolaAddresses => false;

		#endregion // HasMotorolaAddress1

		// HasMotorolaAddress2
		#region HasMotorolaAddress2

		public override bool HasMotorolaAddress2 => false;

		#endregion // HasMotorolaAddress2


		// HasMotorolaAddress3
		#region HasMotorolaAddress3

		public override bool HasMotorolaAddress3 => false;

		#endregion // HasMotorolaAddress3


		// HasMotorolaAddress4
		#region HasMotorolaAddress4

		public override bool HasMotorolaAddress4 => false;

		#endregion // HasMotorolaAddress4


		// CanMotorolaAddress2Enabled
		#region CanMotorolaAddress2Enabled

		public override bool CanMotorolaAddress2Enabled => true;

		#endregion // CanMotorolaAddress2Enabled

		#endregion // IMM
	}
}
