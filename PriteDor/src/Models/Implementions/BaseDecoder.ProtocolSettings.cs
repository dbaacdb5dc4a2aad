/*
 * Supplies the default protocol settings of a decoder: the Mfx name and icon, the extra Motorola
 * addresses, DC motor tuning, DCC, Selectrix and engine-base speed curves. Most settings follow
 * one pattern: a Has or Can flag, a value property, a Maximum and Multiplier for scaling, a Cv
 * array and a FactoryReset method. Supported settings read a backing ConfigurationVariable, fall
 * back to its DefaultValue while Value is null, and write Value. Unsupported ones return
 * constants, null Cv arrays and empty resets, and their setters either drop the value or only
 * raise PropertyChanged. All members are virtual except IsSpeedSteps28Enabled, so decoder
 * subclasses can replace these defaults.
 */
using BrilaTor.Enums;
using BrilaTor.Enums.Mfx;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.ComponentModel;

namespace PriteDor.Models.Implementions
{
  public abstract partial class BaseDecoder : INotifyPropertyChanged, IProject, IDecoder, IProjectInformation, IDecoderDetail, IDirectCurrent, IDcc, ISelectrix, IMfx, IMM, IEngineBase, IFunctionKeys, IFunctionMappings, IConnectors, IPrint, IFirmware, IConfigurationVariables
  {
    #region Mfx




    /// <summary>
    /// The getter always returns an empty string. The setter assigns to its own parameter, so the
    /// incoming name is dropped and no state or notification changes.
    /// </summary>
    public virtual string MfxLocomotiveName
    {
      get => string.Empty;
      set => value = string.Empty;
    }

    public virtual ConfigurationVariable[] MfxLocomotiveNameCv => null;

    public virtual eLocoIcon MfxLocomotiveIcon
    {
      get => eLocoIcon.None;
      set => value = eLocoIcon.None;
    }

    public virtual ConfigurationVariable[] MfxLocomotiveIconCv => null;


    /// <summary>
    /// The reset goes through the virtual setter. Here that setter drops the value, so "New Loco"
    /// only takes effect in a subclass that overrides the property.
    /// </summary>
    public virtual void MfxLocomotiveNameFactoryReset()
    {
      this.MfxLocomotiveName = "New Loco";
    }

    public virtual void MfxLocomotiveIconFactoryReset()
    {
      this.MfxLocomotiveIcon = eLocoIcon.None;
    }

    #endregion Mfx

    #region Motorola

    /// <summary>
    /// Motorola defaults to supported, while every extra-address member below reports unsupported.
    /// </summary>
    public virtual bool HasMotorola => true;

    public virtual bool HasMultipleMotorolaAddresses => false;




    /// <summary>
    /// The reset copies DefaultValue into Value, leaving an explicit value in place of a null. It
    /// needs IsMotorolaEnabledConfigurationVariable to be non-null, since it is dereferenced
    /// without a check.
    /// </summary>
    public virtual void IsMotorolaEnabledFactoryReset()
    {
      this.IsMotorolaEnabledConfigurationVariable.Value = this.IsMotorolaEnabledConfigurationVariable.DefaultValue;
    }

    /// <summary>
    /// Addresses 2 to 4 and their enable switches are placeholders. They read 0 or false, ignore
    /// writes, have null Cv arrays and resets that do nothing.
    /// </summary>
    public virtual bool HasMotorolaAddress2 => false;

    public virtual byte MotorolaAddress2
    {
      get => 0;
      set => value = 0;
    }

    public virtual ConfigurationVariable[] MotorolaAddress2Cv => null;

    public virtual void MotorolaAddress2FactoryReset()
    {
    }

    public virtual bool HasMotorolaAddress3 => false;

    public virtual byte MotorolaAddress3
    {
      get => 0;
      set => value = 0;
    }

    public virtual ConfigurationVariable[] MotorolaAddress3Cv => null;

    public virtual void MotorolaAddress3FactoryReset()
    {
    }

    public virtual bool HasMotorolaAddress4 => false;

    public virtual byte MotorolaAddress4
    {
      get => 0;
      set => value = 0;
    }

    public virtual ConfigurationVariable[] MotorolaAddress4Cv => null;

    public virtual void MotorolaAddress4FactoryReset()
    {
    }

    public virtual bool CanMotorolaAddress2Enabled => false;

    public virtual bool IsMotorolaAddress2Enabled
    {
      get => false;
      set => value = false;
    }

    public virtual ConfigurationVariable[] IsMotorolaAddress2EnabledCv => null;

    public virtual void IsMotorolaAddress2EnabledFactoryReset()
    {
    }

    public virtual bool CanMotorolaAddress3Enabled => false;

    public virtual bool IsMotorolaAddress3Enabled
    {
      get => false;
      set => value = false;
    }

    public virtual ConfigurationVariable[] IsMotorolaAddress3EnabledCv => null;

    public virtual void IsMotorolaAddress3EnabledFactoryReset()
    {
    }

    public virtual bool CanMotorolaAddress4Enabled => false;

    public virtual bool IsMotorolaAddress4Enabled
    {
      get => false;
      set => value = false;
    }

    public virtual ConfigurationVariable[] IsMotorolaAddress4EnabledCv => null;

    public virtual void IsMotorolaAddress4EnabledFactoryReset()
    {
    }

    #endregion Motorola

    #region DirectCurrent


    /// <summary>
    /// A stored 1 reads true and any other byte reads false, so a raw 2 reads false. Writing always
    /// stores exactly 0 or 1. A null Value falls back to DefaultValue before the comparison.
    /// </summary>
    public virtual bool IsEngineDirectionToggled
    {
      get
      {
        return ( this.IsEngineDirectionToggledConfigurationVariable.Value ?? this.IsEngineDirectionToggledConfigurationVariable.DefaultValue ) == 1;
      }
      set
      {
        this.IsEngineDirectionToggledConfigurationVariable.Value = (byte)( value ? 1 : 0 );
      }
    }




    /// <summary>
    /// The getter returns the raw byte, with DefaultValue standing in while Value is null. The
    /// setter stores it unscaled, and callers apply the Multiplier for display.
    /// </summary>
    public virtual byte EngineVoltageMinimum
    {
      get => this.EngineVoltageMinimumConfigurationVariable.Value ?? this.EngineVoltageMinimumConfigurationVariable.DefaultValue;
      set => this.EngineVoltageMinimumConfigurationVariable.Value = value;
    }

    /// <summary>
    /// 255 &gt;&gt; 2 gives 63, the largest raw value allowed. With the multiplier below, 63 *
    /// 1.5873 comes to about 100.0.
    /// </summary>
    public virtual uint EngineVoltageMinimumMaximum => byte.MaxValue >> 2;

    public virtual double EngineVoltageMinimumMultiplier => 1.5873;

    /// <summary>
    /// Each access builds a new one-element array that wraps the backing variable through the
    /// ConfigurationVariable(source, true) constructor. Callers get a fresh array every time rather
    /// than a shared one.
    /// </summary>
    public virtual ConfigurationVariable[] EngineVoltageMinimumCv => new ConfigurationVariable[] { new ConfigurationVariable( this.EngineVoltageMinimumConfigurationVariable, true ) };

    public virtual void EngineVoltageMinimumFactoryReset()
    {
      this.EngineVoltageMinimumConfigurationVariable.Value = this.EngineVoltageMinimumConfigurationVariable.DefaultValue;
    }


    /// <summary>
    /// Works the same way as EngineVoltageMinimum: range 0 to 63, and the top value scales to about
    /// 100.
    /// </summary>
    public virtual byte EngineVoltageMedium
    {
      get => this.EngineVoltageMediumConfigurationVariable.Value ?? this.EngineVoltageMediumConfigurationVariable.DefaultValue;
      set => this.EngineVoltageMediumConfigurationVariable.Value = value;
    }

    public virtual uint EngineVoltageMediumMaximum => byte.MaxValue >> 2;

    public virtual double EngineVoltageMediumMultiplier => 1.5873;

    public virtual ConfigurationVariable[] EngineVoltageMediumCv => new ConfigurationVariable[] { new ConfigurationVariable( this.EngineVoltageMediumConfigurationVariable, true ) };

    public virtual void EngineVoltageMediumFactoryReset()
    {
      this.EngineVoltageMediumConfigurationVariable.Value = this.EngineVoltageMediumConfigurationVariable.DefaultValue;
    }


    /// <summary>
    /// Works the same way as the other two voltage points, with its own backing variable.
    /// </summary>
    public virtual byte EngineVoltageMaximum
    {
      get => this.EngineVoltageMaximumConfigurationVariable.Value ?? this.EngineVoltageMaximumConfigurationVariable.DefaultValue;
      set => this.EngineVoltageMaximumConfigurationVariable.Value = value;
    }

    public virtual uint EngineVoltageMaximumMaximum => byte.MaxValue >> 2;

    public virtual double EngineVoltageMaximumMultiplier => 1.5873;

    public virtual ConfigurationVariable[] EngineVoltageMaximumCv => new ConfigurationVariable[] { new ConfigurationVariable( this.EngineVoltageMaximumConfigurationVariable, true ) };

    public virtual void EngineVoltageMaximumFactoryReset()
    {
      this.EngineVoltageMaximumConfigurationVariable.Value = this.EngineVoltageMaximumConfigurationVariable.DefaultValue;
    }

    /// <summary>
    /// Reports no alternative forward or backward maximum voltage.
    /// </summary>
    public virtual bool HasEngineVoltageMaximumAlternativ => false;

    /// <summary>
    /// The setter drops the value but raises PropertyChanged. Bound views refresh and read back 0,
    /// so an edit appears to snap back.
    /// </summary>
    public virtual byte EngineVoltageMaximumAlternativeForward
    {
      get => 0;
      set => this.OnPropertyChanged();
    }

    public virtual ConfigurationVariable[] EngineVoltageMaximumAlternativeForwardCv => null;

    public virtual byte EngineVoltageMaximumAlternativeBackward
    {
      get => 0;
      set => this.OnPropertyChanged();
    }

    public virtual ConfigurationVariable[] EngineVoltageMaximumAlternativeBackwardCv => null;

    public virtual bool HasSpeedRateAcceleration => true;


    /// <summary>
    /// The full byte range 0 to 255 is allowed. The 1/200 multiplier scales 255 to 1.275 and 200 to
    /// exactly 1.0.
    /// </summary>
    public virtual byte SpeedRateAcceleration
    {
      get => this.SpeedRateAccelerationConfigurationVariable.Value ?? this.SpeedRateAccelerationConfigurationVariable.DefaultValue;
      set => this.SpeedRateAccelerationConfigurationVariable.Value = value;
    }

    public virtual uint SpeedRateAccelerationMaximum => byte.MaxValue;

    public virtual double SpeedRateAccelerationMultiplier => 1.0 / 200;

    public virtual ConfigurationVariable[] SpeedRateAccelerationCv => new ConfigurationVariable[] { new ConfigurationVariable( this.SpeedRateAccelerationConfigurationVariable, true ) };

    /// <summary>
    /// Unlike most resets here, this one writes through the virtual property. A subclass that
    /// overrides the setter also sees the reset.
    /// </summary>
    public virtual void SpeedRateAccelerationFactoryReset()
    {
      this.SpeedRateAcceleration = this.SpeedRateAccelerationConfigurationVariable.DefaultValue;
    }

    public virtual bool HasSpeedRateDeceleration => true;


    public virtual byte SpeedRateDeceleration
    {
      get => this.SpeedRateDecelerationConfigurationVariable.Value ?? this.SpeedRateDecelerationConfigurationVariable.DefaultValue;
      set => this.SpeedRateDecelerationConfigurationVariable.Value = value;
    }

    public virtual uint SpeedRateDecelerationMaximum => byte.MaxValue;

    public virtual double SpeedRateDecelerationMultiplier => 1.0 / 200;

    public virtual ConfigurationVariable[] SpeedRateDecelerationCv => new ConfigurationVariable[] { new ConfigurationVariable( this.SpeedRateDecelerationConfigurationVariable, true ) };

    /// <summary>
    /// Also resets through the property setter, for the same reason as the acceleration reset.
    /// </summary>
    public virtual void SpeedRateDecelerationFactoryReset()
    {
      this.SpeedRateDeceleration = this.SpeedRateDecelerationConfigurationVariable.DefaultValue;
    }

    /// <summary>
    /// This get-only auto-property and the Maximum and Cv below have no initializer. They read
    /// false, 0 and null unless a subclass overrides them.
    /// </summary>
    public virtual bool HasSpeedRateSmoothAcceleration { get; }

    public virtual byte SpeedRateSmoothAcceleration
    {
      get => 0;
      set => this.OnPropertyChanged();
    }

    public virtual uint SpeedRateSmoothAccelerationMaximum { get; }

    public virtual ConfigurationVariable[] SpeedRateSmoothAccelerationCv { get; }

    public virtual void SpeedRateSmoothAccelerationFactoryReset()
    {
    }

    public virtual bool HasSpeedTrimForward => true;


    /// <summary>
    /// Range 0 to 255. The 0.3922 multiplier scales 255 to about 100.0, so 128 shows as about 50.2.
    /// </summary>
    public virtual byte SpeedTrimForward
    {
      get => this.SpeedTrimForwardConfigurationVariable.Value ?? this.SpeedTrimForwardConfigurationVariable.DefaultValue;
      set => this.SpeedTrimForwardConfigurationVariable.Value = value;
    }

    public virtual uint SpeedTrimForwardMaximum => byte.MaxValue;

    public virtual double SpeedTrimForwardMultiplier => 0.3922;

    public virtual ConfigurationVariable[] SpeedTrimForwardCv => new ConfigurationVariable[] { new ConfigurationVariable( this.SpeedTrimForwardConfigurationVariable, true ) };

    public virtual void SpeedTrimForwardFactoryReset()
    {
      this.SpeedTrimForwardConfigurationVariable.Value = this.SpeedTrimForwardConfigurationVariable.DefaultValue;
    }

    /// <summary>
    /// Mirrors the forward trim for reverse travel, with its own backing variable and the same 0 to
    /// 255 scaling.
    /// </summary>
    public virtual bool HasSpeedTrimReverse => true;


    public virtual byte SpeedTrimReverse
    {
      get => this.SpeedTrimReverseConfigurationVariable.Value ?? this.SpeedTrimReverseConfigurationVariable.DefaultValue;
      set => this.SpeedTrimReverseConfigurationVariable.Value = value;
    }

    public virtual uint SpeedTrimReverseMaximum => byte.MaxValue;

    public virtual double SpeedTrimReverseMultiplier => 0.3922;

    public virtual ConfigurationVariable[] SpeedTrimReverseCv => new ConfigurationVariable[] { new ConfigurationVariable( this.SpeedTrimReverseConfigurationVariable, true ) };

    public virtual void SpeedTrimReverseFactoryReset()
    {
      this.SpeedTrimReverseConfigurationVariable.Value = this.SpeedTrimReverseConfigurationVariable.DefaultValue;
    }

    public virtual bool HasWaitTimeOnDirectionChange => false;

    /// <summary>
    /// A plain auto-property that keeps its value in its own field, not in a configuration
    /// variable. Writes are kept but never reach a CV, since the Cv array is null.
    /// </summary>
    public virtual uint WaitTimeOnDirectionChange { get; set; }

    public virtual ConfigurationVariable[] WaitTimeOnDirectionChangeCv => null;

    /// <summary>
    /// Maximum 1 and multiplier 1 are neutral defaults for a setting that is unsupported here.
    /// </summary>
    public virtual uint WaitTimeOnDirectionChangeMaximum => 1;

    public virtual double WaitTimeOnDirectionChangeMultiplier => 1;

    public virtual void WaitTimeOnDirectionChangeFactoryReset()
    {
    }

    public virtual bool HasKickPulse => false;

    /// <summary>
    /// Like WaitTimeOnDirectionChange, the value lives in its own field and has no CV backing.
    /// </summary>
    public virtual uint KickPulse { get; set; }

    public virtual ConfigurationVariable[] KickPulseCv => null;

    public virtual uint KickPulseMaximum => 1;

    public virtual double KickPulseMultiplier => 1;

    public virtual void KickPulseFactoryReset()
    {
    }

    #endregion DirectCurrent

    #region Dcc

    public virtual bool CanSwitchSpeedSteps14_28 => true;


    /// <summary>
    /// This property is not virtual, so subclasses cannot change how it maps to a CV. They can only
    /// supply a different backing variable. A stored 1 means 28 steps, and any other value reads
    /// false.
    /// </summary>
    public bool IsSpeedSteps28Enabled
    {
      get
      {
        return ( this.IsSpeedSteps28EnabledConfigurationVariable.Value ?? this.IsSpeedSteps28EnabledConfigurationVariable.DefaultValue ) == 1;
      }
      set
      {
        this.IsSpeedSteps28EnabledConfigurationVariable.Value = (byte)( value ? 1 : 0 );
      }
    }

    public virtual ConfigurationVariable[] IsSpeedSteps28EnabledCv => new ConfigurationVariable[] { new ConfigurationVariable( this.IsSpeedSteps28EnabledConfigurationVariable, true ) };

    public virtual void IsSpeedSteps28EnabledFactoryReset()
    {
      this.IsSpeedSteps28EnabledConfigurationVariable.Value = this.IsSpeedSteps28EnabledConfigurationVariable.DefaultValue;
    }

    /// <summary>
    /// These get-only auto-properties read false unless overridden, so every DCC extra below counts
    /// as unsupported by default.
    /// </summary>
    public virtual bool HasDccAckPulseLength { get; }

    /// <summary>
    /// The getter always returns 0. The setter only raises PropertyChanged so that bindings
    /// refresh.
    /// </summary>
    public virtual byte DccAckPulseLength
    {
      get => 0;
      set => this.OnPropertyChanged();
    }

    /// <summary>
    /// A maximum of 0 leaves no usable range while the setting is unsupported.
    /// </summary>
    public virtual uint DccAckPulseLengthMaximum => 0;

    public virtual double DccAckPulseLengthMultiplier => 1;

    public virtual ConfigurationVariable[] DccAckPulseLengthCv => null;

    public virtual void DccAckPulseLengthFactoryReset()
    {
    }

    public virtual bool HasUseDccProgAddress3 { get; }

    public virtual bool UseDccProgAddress3
    {
      get => false;
      set => this.OnPropertyChanged();
    }

    public virtual ConfigurationVariable[] UseDccProgAddress3Cv => null;

    public virtual void UseDccProgAddress3FactoryReset()
    {
    }

    public virtual bool HasDccAcceptProgramingCommandWithoutRepeat { get; }

    public virtual bool DccAcceptProgramingCommandWithoutRepeat
    {
      get => false;
      set => this.OnPropertyChanged();
    }

    public virtual ConfigurationVariable[] DccAcceptProgramingCommandWithoutRepeatCv => null;

    public virtual void DccAcceptProgramingCommandWithoutRepeatFactoryReset()
    {
    }

    #endregion Dcc

    #region Selectrix

    public virtual bool HasSpeedAdjustAcceleration { get; }

    /// <summary>
    /// The Selectrix adjustments are signed ints, unlike the byte CV settings. Their Minimum and Cv
    /// auto-properties read 0 and null by default.
    /// </summary>
    public virtual int SpeedAdjustAcceleration
    {
      get => 0;
      set => this.OnPropertyChanged();
    }

    public virtual int SpeedAdjustAccelerationMinimum { get; }

    public virtual ConfigurationVariable[] SpeedAdjustAccelerationCv { get; }

    public virtual void SpeedAdjustAccelerationFactoryReset()
    {
    }

    public virtual bool HasSpeedAdjustDeceleration { get; }

    public virtual int SpeedAdjustDeceleration
    {
      get => 0;
      set => this.OnPropertyChanged();
    }

    public virtual int SpeedAdjustDecelerationMinimum { get; }

    public virtual ConfigurationVariable[] SpeedAdjustDecelerationCv { get; }

    public virtual void SpeedAdjustDecelerationFactoryReset()
    {
    }

    public virtual bool HasUsedInternalSpeedCharacteristics { get; }

    /// <summary>
    /// Reads 0 and ignores writes apart from raising PropertyChanged. Its Cv getter reads null by
    /// default.
    /// </summary>
    public virtual byte UsedInternalSpeedCharacteristics
    {
      get => 0;
      set => this.OnPropertyChanged();
    }

    public virtual ConfigurationVariable[] UsedInternalSpeedCharacteristicsCv { get; }

    public virtual void UsedInternalSpeedCharacteristicsFactoryReset()
    {
    }

    #endregion Selectrix

    #region IngeneBasen

    public virtual bool HasUseExtendedSpeedCharacteristics => true;

    /// <summary>
    /// False here means the extended speed curve does not follow the engine voltage points.
    /// </summary>
    public virtual bool ExtendedSpeedDependsOnEngineVoltageSettings => false;


    /// <summary>
    /// A stored 1 reads true, and anything else reads false. Writes store exactly 0 or 1, with a
    /// null Value falling back to DefaultValue.
    /// </summary>
    public virtual bool UseExtendedSpeedCharacteristics
    {
      get
      {
        return ( this.UseExtendedSpeedCharacteristicsConfigurationVariable.Value ?? this.UseExtendedSpeedCharacteristicsConfigurationVariable.DefaultValue ) == 1;
      }
      set
      {
        this.UseExtendedSpeedCharacteristicsConfigurationVariable.Value = (byte)( value ? 1 : 0 );
      }
    }

    public virtual ConfigurationVariable[] UseExtendedSpeedCharacteristicsCv => new ConfigurationVariable[] { new ConfigurationVariable( this.UseExtendedSpeedCharacteristicsConfigurationVariable, true ) };

    public virtual void UseExtendedSpeedCharacteristicsFactoryReset()
    {
      this.UseExtendedSpeedCharacteristicsConfigurationVariable.Value = this.UseExtendedSpeedCharacteristicsConfigurationVariable.DefaultValue;
    }

    /// <summary>
    /// Speed steps use the full byte range with the same 0.3922 scaling as speed trim, so 255 maps
    /// to about 100.0.
    /// </summary>
    public virtual uint SpeedStepsMaximum => byte.MaxValue;

    public virtual double SpeedStepsMultiplier => 0.3922;

    #endregion IngeneBasen
  }
}
