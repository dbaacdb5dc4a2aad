using System;
using BrilaTor.Enums.Mfx;
using PriteDor.Interfaces.Project;
using BrilaTor.Enums.RailCom;

namespace PriteDor.Models.Implementions;

public partial class ProjectFile : object, System.ComponentModel.INotifyPropertyChanged, IProject
{
	/// <summary>
	/// Null means the current decoder has no RailCom interface, so callers must treat null as "no
	/// backing CVs"; every *Cv member below follows this rule.
	/// </summary>
	public ConfigurationVariable[]? RailComLocomotiveTypeCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IRailcom railcom => railcom.RailComLocomotiveTypeCv,
		_ => null,
	};
	/// <summary>
	/// The product default is looked up on each call; any exception thrown while reaching the
	/// product's CVs falls back to the enum's zero value.
	/// </summary>
	public virtual void RailComLocomotiveTypeFactoryReset()
	{
		try
		{
			// This reads the product's RailComLocomotiveType default and casts it through int into
			// the type enum.
			RailComLocomotiveType = (eEsuLocoType)(int)File.SolderaProduct.CVs.RailComLocomotiveType.GetValueOrDefault();
		}
		catch (Exception)
		{
			// GetValueOrDefault already turns an unset product value into zero, so an unset
			// default and a failed lookup both end at the same enum value.
			RailComLocomotiveType = default;
		}
	}
	/// <summary>
	/// The getter never reads the decoder back; an unset stored icon becomes 0 before the cast, so
	/// it reads as the enum's zero member.
	/// </summary>
	public eEsuLocoIcon RailComLocomotiveIcon
	{
		get => (eEsuLocoIcon)(File.Behavior.RailComLocomotiveIcon ?? default);
		set
		{
			// Stored as uint first, so the choice persists even when the decoder doesn't support
			// RailCom.
			File.Behavior.RailComLocomotiveIcon = (uint)value;
			if (DecoderInternal is Interfaces.Project.Protocol.IRailcom railcom)
			{
				railcom.RailComLocomotiveIcon = value;
			}
		}
	}
	public ConfigurationVariable[]? RailComLocomotiveIconCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IRailcom railcom => railcom.RailComLocomotiveIconCv,
		_ => null,
	};
	public virtual void RailComLocomotiveIconFactoryReset()
	{
		try
		{
			// Unlike the type reset, the product value is cast straight to the icon enum without
			// an int step.
			RailComLocomotiveIcon = (eEsuLocoIcon)File.SolderaProduct.CVs.RailComLocomotiveIcon.GetValueOrDefault();
		}
		catch (Exception)
		{
			RailComLocomotiveIcon = default;
		}
	}

	/// <summary>
	/// False whenever the decoder lacks the radio interface, even if IsRadioEnabled reads true from
	/// the stored default.
	/// </summary>
	public bool HasRadio => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IRadio radio => radio.HasRadio,
		_ => false,
	};
	public bool IsRadioEnabled
	{
		// An unset stored value counts as enabled.
		get => File.Behavior.IsRadioEnabled ?? true;
		set
		{
			File.Behavior.IsRadioEnabled = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IRadio radio)
			{
				radio.IsRadioEnabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsRadioEnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IRadio radio => radio.IsRadioEnabledCv,
		_ => null,
	};
	/// <summary>
	/// Unlike the other resets, the decoder resets itself first and its resulting value is copied
	/// back. The setter then stores it in File.Behavior and writes the same value to the decoder
	/// again.
	/// </summary>
	public void IsRadioEnabledFactoryReset()
	{
		if (DecoderInternal is Interfaces.Project.Protocol.IRadio radio)
		{
			radio.IsRadioEnabledFactoryReset();
			IsRadioEnabled = radio.IsRadioEnabled;
		}
		else
		{
			// Without a radio-capable decoder, true matches the getter's default for an unset
			// value.
			IsRadioEnabled = true;
		}
	}

	public bool HasMotorola => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.HasMotorola,
		_ => false,
	};
	public bool IsMotorolaEnabled
	{
		// Unset means enabled, the same default as the other protocol switches.
		get => File.Behavior.IsMotorolaEnabled ?? true;
		set
		{
			File.Behavior.IsMotorolaEnabled = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMM mm)
			{
				mm.IsMotorolaEnabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsMotorolaEnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.IsMotorolaEnabledCv,
		_ => null,
	};
	public void IsMotorolaEnabledFactoryReset()
	{
		try
		{
			// Uses the product's Motorola default, or true when the product leaves it unset or the
			// lookup throws.
			IsMotorolaEnabled = File.SolderaProduct.CVs.IsMotorolaEnabled ?? true;
		}
		catch (Exception)
		{
			IsMotorolaEnabled = true;
		}
	}
	/// <summary>
	/// Reported separately from HasMotorolaAddress2/3/4, which describe each extra address on its
	/// own.
	/// </summary>
	public bool HasMultipleMotorolaAddresses => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.HasMultipleMotorolaAddresses,
		_ => false,
	};
	public bool HasMotorolaAddress2 => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.HasMotorolaAddress2,
		_ => false,
	};
	public byte MotorolaAddress2
	{
		// An unset extra address reads as 0.
		get => File.Behavior.MotorolaAddress2 ?? default;
		set
		{
			File.Behavior.MotorolaAddress2 = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMM mm)
			{
				mm.MotorolaAddress2 = value;
			}
		}
	}
	public ConfigurationVariable[]? MotorolaAddress2Cv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.MotorolaAddress2Cv,
		_ => null,
	};
	public void MotorolaAddress2FactoryReset()
	{
		// Writes an explicit 0 instead of clearing the stored value; it reads the same as unset,
		// but the behavior entry is no longer null. Addresses 3 and 4 reset the same way.
		MotorolaAddress2 = default;
	}
	public bool HasMotorolaAddress3 => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.HasMotorolaAddress3,
		_ => false,
	};
	public byte MotorolaAddress3
	{
		get => File.Behavior.MotorolaAddress3 ?? default;
		set
		{
			File.Behavior.MotorolaAddress3 = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMM mm)
			{
				mm.MotorolaAddress3 = value;
			}
		}
	}
	public ConfigurationVariable[]? MotorolaAddress3Cv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.MotorolaAddress3Cv,
		_ => null,
	};
	public void MotorolaAddress3FactoryReset()
	{
		MotorolaAddress3 = default;
	}
	public bool HasMotorolaAddress4 => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.HasMotorolaAddress4,
		_ => false,
	};
	public byte MotorolaAddress4
	{
		get => File.Behavior.MotorolaAddress4 ?? default;
		set
		{
			File.Behavior.MotorolaAddress4 = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMM mm)
			{
				mm.MotorolaAddress4 = value;
			}
		}
	}
	public ConfigurationVariable[]? MotorolaAddress4Cv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.MotorolaAddress4Cv,
		_ => null,
	};
	public void MotorolaAddress4FactoryReset()
	{
		MotorolaAddress4 = default;
	}
	/// <summary>
	/// A capability flag kept apart from HasMotorolaAddress2: one tells whether the address exists,
	/// the other whether it can be switched on.
	/// </summary>
	public bool CanMotorolaAddress2Enabled => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.CanMotorolaAddress2Enabled,
		_ => false,
	};
	public bool IsMotorolaAddress2Enabled
	{
		// Unlike the protocol switches, an extra address is off when unset, so it reads false
		// until it is turned on.
		get => File.Behavior.MotorolaAddress2On ?? default;
		set
		{
			File.Behavior.MotorolaAddress2On = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMM mm)
			{
				mm.IsMotorolaAddress2Enabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsMotorolaAddress2EnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.IsMotorolaAddress2EnabledCv,
		_ => null,
	};
	public void IsMotorolaAddress2EnabledFactoryReset()
	{
		// False matches the unset default, so after a reset the address reads as off either way.
		IsMotorolaAddress2Enabled = false;
	}
	public bool CanMotorolaAddress3Enabled => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.CanMotorolaAddress3Enabled,
		_ => false,
	};
	public bool IsMotorolaAddress3Enabled
	{
		get => File.Behavior.MotorolaAddress3On ?? default;
		set
		{
			File.Behavior.MotorolaAddress3On = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMM mm)
			{
				mm.IsMotorolaAddress3Enabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsMotorolaAddress3EnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.IsMotorolaAddress3EnabledCv,
		_ => null,
	};
	public void IsMotorolaAddress3EnabledFactoryReset()
	{
		IsMotorolaAddress3Enabled = false;
	}
	public bool CanMotorolaAddress4Enabled => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.CanMotorolaAddress4Enabled,
		_ => false,
	};
	public bool IsMotorolaAddress4Enabled
	{
		get => File.Behavior.MotorolaAddress4On ?? default;
		set
		{
			File.Behavior.MotorolaAddress4On = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMM mm)
			{
				mm.IsMotorolaAddress4Enabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsMotorolaAddress4EnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMM mm => mm.IsMotorolaAddress4EnabledCv,
		_ => null,
	};
	public void IsMotorolaAddress4EnabledFactoryReset()
	{
		IsMotorolaAddress4Enabled = false;
	}

	public bool HasSelectrix => DecoderInternal switch
	{
		Interfaces.Project.Protocol.ISelectrix selectrix => selectrix.HasSelectrix,
		_ => false,
	};
	public bool IsSelectrixEnabled
	{
		// Unset means enabled.
		get => File.Behavior.IsSelectrixEnabled ?? true;
		set
		{
			File.Behavior.IsSelectrixEnabled = value;
			if (DecoderInternal is Interfaces.Project.Protocol.ISelectrix selectrix)
			{
				selectrix.IsSelectrixEnabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsSelectrixEnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.ISelectrix selectrix => selectrix.IsSelectrixEnabledCv,
		_ => null,
	};
	public virtual void IsSelectrixEnabledFactoryReset()
	{
		try
		{
			// Product default first, then true when unset or when the lookup throws, matching the
			// getter's default.
			IsSelectrixEnabled = File.SolderaProduct.CVs.IsSelectrixEnabled ?? true;
		}
		catch (Exception)
		{
			IsSelectrixEnabled = true;
		}
	}

	public bool HasMfx => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMfx mfx => mfx.HasMfx,
		_ => false,
	};
	public bool IsMfxEnabled
	{
		// Unset means enabled.
		get => File.Behavior.IsMfxEnabled ?? true;
		set
		{
			File.Behavior.IsMfxEnabled = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMfx mfx)
			{
				mfx.IsMfxEnabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsMfxEnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMfx mfx => mfx.IsMfxEnabledCv,
		_ => null,
	};
	/// <summary>
	/// Has no storage of its own: it reads and writes RailComLocomotiveName, so the mfx name and
	/// the RailCom name are one value here. Only the mfx decoder is updated directly.
	/// </summary>
	public string MfxLocomotiveName
	{
		get => RailComLocomotiveName;
		set
		{
			RailComLocomotiveName = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMfx mfx)
			{
				mfx.MfxLocomotiveName = value;
			}
		}
	}
	public ConfigurationVariable[]? MfxLocomotiveNameCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMfx mfx => mfx.MfxLocomotiveNameCv,
		_ => null,
	};
	public eLocoIcon MfxLocomotiveIcon
	{
		// An unset icon reads as None rather than as the enum's zero value. This matches
		// the reset value below.
		get => (eLocoIcon?)File.Behavior.MfxLocomotiveIcon ?? eLocoIcon.None;
		set
		{
			// The enum is stored as uint, and the getter casts it back through a nullable enum.
			File.Behavior.MfxLocomotiveIcon = (uint)value;
			if (DecoderInternal is Interfaces.Project.Protocol.IMfx mfx)
			{
				mfx.MfxLocomotiveIcon = value;
			}
		}
	}
	public ConfigurationVariable[]? MfxLocomotiveIconCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IMfx mfx => mfx.MfxLocomotiveIconCv,
		_ => null,
	};

	/// <summary>
	/// The mfx resets use fixed values, not product defaults, and so never throw for a missing
	/// product.
	/// </summary>
	public virtual void IsMfxEnabledFactoryReset()
	{
		IsMfxEnabled = true;
	}
	public virtual void MfxLocomotiveNameFactoryReset()
	{
		// Because the name is shared, this reset also changes RailComLocomotiveName.
		MfxLocomotiveName = "New Loco";
	}
	public virtual void MfxLocomotiveIconFactoryReset()
	{
		// Same value that the getter returns for an unset icon.
		MfxLocomotiveIcon = eLocoIcon.None;
	}

	/// <summary>
	/// DC and AC support both come from the single direct-current interface; either is false when
	/// the decoder lacks it.
	/// </summary>
	public virtual bool HasDirectCurrent => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IDirectCurrent directCurrent => directCurrent.HasDirectCurrent,
		_ => false,
	};
	public virtual bool HasAlternatingCurrent => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IDirectCurrent directCurrent => directCurrent.HasAlternatingCurrent,
		_ => false,
	};
	/// <summary>
	/// Always true here, so DC and AC are handled as two separate switches below.
	/// </summary>
	public bool IsDirectCurrentAlternatingCurrentSeperated => true;
	public bool IsDirectCurrentEnabled
	{
		// Unset means enabled.
		get => File.Behavior.IsDirectCurrentEnabled ?? true;
		set
		{
			File.Behavior.IsDirectCurrentEnabled = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IDirectCurrent directCurrent)
			{
				directCurrent.IsDirectCurrentEnabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsDirectCurrentEnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IDirectCurrent directCurrent => directCurrent.IsDirectCurrentEnabledCv,
		_ => null,
	};
	public void IsDirectCurrentEnabledFactoryReset()
	{
		IsDirectCurrentEnabled = true;
	}
	public bool IsAlternatingCurrentEnabled
	{
		// Unset means enabled, independent of the DC switch.
		get => File.Behavior.IsAlternatingCurrentEnabled ?? true;
		set
		{
			File.Behavior.IsAlternatingCurrentEnabled = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IDirectCurrent directCurrent)
			{
				directCurrent.IsAlternatingCurrentEnabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsAlternatingCurrentEnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IDirectCurrent directCurrent => directCurrent.IsAlternatingCurrentEnabledCv,
		_ => null,
	};
	public void IsAlternatingCurrentEnabledFactoryReset()
	{
		IsAlternatingCurrentEnabled = true;
	}
	public virtual bool HasDirectCurrentAutomaticSwitch => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IDirectCurrent directCurrent => directCurrent.HasDirectCurrentAutomaticSwitch,
		_ => false,
	};
	public bool IsDirectCurrentAutomaticSwitchEnabled
	{
		// Unset means enabled; the reset below stores the same value explicitly.
		get => File.Behavior.IsDirectCurrentAutomaticSwitchEnabled ?? true;
		set
		{
			File.Behavior.IsDirectCurrentAutomaticSwitchEnabled = value;
			if (DecoderInternal is Interfaces.Project.Protocol.IDirectCurrent directCurrent)
			{
				directCurrent.IsDirectCurrentAutomaticSwitchEnabled = value;
			}
		}
	}
	public ConfigurationVariable[]? IsDirectCurrentAutomaticSwitchEnabledCv => DecoderInternal switch
	{
		Interfaces.Project.Protocol.IDirectCurrent directCurrent => directCurrent.IsDirectCurrentAutomaticSwitchEnabledCv,
		_ => null,
	};
	public void IsDirectCurrentAutomaticSwitchEnabledFactoryReset()
	{
		IsDirectCurrentAutomaticSwitchEnabled = true;
	}

	/// <summary>
	/// Checks the engine base interface rather than a protocol interface, and is false for any
	/// decoder without it.
	/// </summary>
	public bool HasEngine => DecoderInternal switch
	{
		IEngineBase engine => engine.HasEngine,
		_ => false,
	};
}
