/*
 * Maps the decoder's smoke unit, first servo and blink generator 1 off time onto its configuration
 * variables (CVs). Each setting follows one pattern: a ConfigurationVariable fetched from
 * Decoder.GetConfigurationVariable on first access and cached in a field, a typed property that
 * reads Value and falls back to the default when Value is null, a ...Cv array wrapping the backing
 * variables, and a Maximum and Multiplier giving the raw range and its scale. CV 130 is shared by
 * two composite properties: bits 0–3 hold the smoke unit connector and bits 4–7 the waiting time.
 * Each composite property reads and writes single bits, so neither disturbs the other half of the
 * byte. Has... flags report which settings this model offers.
 */
using System;

using BrilaTor.Enums;
using BrilaTor.Models.Decoders;

namespace PriteDor.Models.Implementions
{
  public partial class ZendalixIntelliDrive : BaseDecoder, Interfaces.Project.Protocol.IDirectCurrent, Interfaces.Project.Protocol.IRailcom, Interfaces.Project.Protocol.IMfx, Interfaces.Project.Protocol.ISelectrix, Interfaces.Project.Protocol.IMM, Interfaces.Project.IFunctionKeys, Interfaces.Project.IFunctionKeyManipulation, Interfaces.Project.IIntellimatic, Interfaces.Project.BrakeControl.IABC, Interfaces.Project.BrakeControl.IDC, Interfaces.Project.BrakeControl.IConstantBrakingDistance, Interfaces.Project.BrakeControl.IShuntingTango, Interfaces.Project.IConnectors, Interfaces.Project.Effects.IAdvancedConnectorSettings, Interfaces.Project.Effects.IBlinkGenerator1, Interfaces.Project.Effects.IFade, Interfaces.Project.Effects.IEnergySavingLamp, Interfaces.Project.Effects.INeonLight, Interfaces.Project.Effects.IFireboxesFlicker, Interfaces.Project.IExtendedBlinkGenerators, Interfaces.Project.Effects.ICoupling, Interfaces.Project.Effects.ISmokeUnit, Interfaces.Project.Effects.IServo1, Interfaces.Project.Effects.IServo2, Interfaces.Project.MotorControlTheory.IBaseControlTheory, Interfaces.Project.MotorControlTheory.IDynamicPeriode, Interfaces.Project.MotorControlTheory.IAnalog, Interfaces.Project.MotorControlTheory.ISX, Interfaces.Project.MotorControlTheory.IPID, Interfaces.Project.IEngineDirectCurrent, Interfaces.Project.ILissy, Interfaces.Project.IFunctionMappings, Interfaces.Project.IErrorLog, Interfaces.CommandStation.IDecoderDetail, Interfaces.Project.IPowerManagement, System.ComponentModel.INotifyPropertyChanged, Interfaces.Project.ISimulation, Interfaces.Project.IReset, Interfaces.Project.IEngineSpeedRate2, Interfaces.Project.IEngineSpeedRate3
  {
    #region Blinksignal2
    public byte BlinkGenerator1OffTime
    {
      // Falls back to DefaultValue when Value is null, so the getter always yields a byte even
      // before anything has been set or read.
      get => BlinkGenerator1OffTimeConfigurationVariable.Value ?? BlinkGenerator1OffTimeConfigurationVariable.DefaultValue;
      set => BlinkGenerator1OffTimeConfigurationVariable.Value = value;
    }

    // With a maximum of 255 and a multiplier of 0.1, the raw range spans 0 to 25.5 in scaled
    // units.
    public uint BlinkGenerator1OffTimeMaximum { get => 255; }

    public double BlinkGenerator1OffTimeMultiplier { get => 0.1; }

    // Writes the default into Value rather than clearing Value to null, so afterwards the variable
    // holds an explicit value equal to its default.
    public virtual void BlinkGenerator1OffTimeFactoryReset()
    {
      BlinkGenerator1OffTimeConfigurationVariable.Value = BlinkGenerator1OffTimeConfigurationVariable.DefaultValue;
    }
    #endregion Blinksignal2

    // True for every socket value other than "651", so any model whose socket does not compare
    // equal to that string reports a smoke unit.
    public bool HasSmokeUnit => Decoder.Model.Socket != "651";
    // Bit 4 of CV 130, the lowest bit of the four-bit waiting time; created on the first read and
    // returned from the cached field afterwards, so every caller edits the same object.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitWaitingTime130_4TimeConfigurationVariable
    {
      get
      {
        if (smokeUnitWaitingTime130_4TimeConfigurationVariable is null)
        {
          smokeUnitWaitingTime130_4TimeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 130, type: eConfigurationVariableType.Bit4, name: "Dynamische Rauchgeneratoransteuerung Anfahrzeit", description: "Wert 1 : Wert * 200ms");
        }
        return smokeUnitWaitingTime130_4TimeConfigurationVariable;
      }
    }
    // Bit 5 of CV 130, weight 2 in the waiting time.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitWaitingTime130_5TimeConfigurationVariable
    {
      get
      {
        if (smokeUnitWaitingTime130_5TimeConfigurationVariable is null)
        {
          smokeUnitWaitingTime130_5TimeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 130, type: eConfigurationVariableType.Bit5, name: "Dynamische Rauchgeneratoransteuerung Anfahrzeit", description: "Wert 2 : Wert * 200ms");
        }
        return smokeUnitWaitingTime130_5TimeConfigurationVariable;
      }
    }
    // Bit 6 of CV 130, weight 4 in the waiting time.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitWaitingTime130_6TimeConfigurationVariable
    {
      get
      {
        if (smokeUnitWaitingTime130_6TimeConfigurationVariable is null)
        {
          smokeUnitWaitingTime130_6TimeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 130, type: eConfigurationVariableType.Bit6, name: "Dynamische Rauchgeneratoransteuerung Anfahrzeit", description: "Wert 3 : Wert * 200ms");
        }
        return smokeUnitWaitingTime130_6TimeConfigurationVariable;
      }
    }
    // Bit 7 of CV 130, the highest bit of the waiting time, weight 8.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitWaitingTime130_7TimeConfigurationVariable
    {
      get
      {
        if (smokeUnitWaitingTime130_7TimeConfigurationVariable is null)
        {
          smokeUnitWaitingTime130_7TimeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 130, type: eConfigurationVariableType.Bit7, name: "Dynamische Rauchgeneratoransteuerung Anfahrzeit", description: "Wert 4 : Wert * 200ms");
        }
        return smokeUnitWaitingTime130_7TimeConfigurationVariable;
      }
    }
    public bool HasSmokeUnitWaitingTime { get => true; }
    // Rebuilds a number from bits 4–7 of CV 130, each bit shifted to its weight. Example: if bits
    // 4 and 6 are set and the others are clear, the result is 1 | 4 = 5, which the 0.2 multiplier
    // scales to 1.0. A bit whose Value is null contributes its DefaultValue instead.
    public ushort SmokeUnitWaitingTime
    {
      get => (ushort)(0
                      | (SmokeUnitWaitingTime130_4TimeConfigurationVariable.Value ?? SmokeUnitWaitingTime130_4TimeConfigurationVariable.DefaultValue)
                      | (byte)((SmokeUnitWaitingTime130_5TimeConfigurationVariable.Value ?? SmokeUnitWaitingTime130_5TimeConfigurationVariable.DefaultValue) << 1)
                      | (byte)((SmokeUnitWaitingTime130_6TimeConfigurationVariable.Value ?? SmokeUnitWaitingTime130_6TimeConfigurationVariable.DefaultValue) << 2)
                      | (byte)((SmokeUnitWaitingTime130_7TimeConfigurationVariable.Value ?? SmokeUnitWaitingTime130_7TimeConfigurationVariable.DefaultValue) << 3));
      // Splits the value back into four single bits, lowest first. Example: 9 (binary 1001) sets
      // bits 4 and 7 and clears bits 5 and 6. Bits above the fourth are dropped, so 17 is stored
      // as 1.
      set
      {
        SmokeUnitWaitingTime130_4TimeConfigurationVariable.Value = (byte)((value & 1) > 0 ? 1 : 0);
        SmokeUnitWaitingTime130_5TimeConfigurationVariable.Value = (byte)((value & 2) > 0 ? 1 : 0);
        SmokeUnitWaitingTime130_6TimeConfigurationVariable.Value = (byte)((value & 4) > 0 ? 1 : 0);
        SmokeUnitWaitingTime130_7TimeConfigurationVariable.Value = (byte)((value & 8) > 0 ? 1 : 0);
      }
    }
    // Builds a new array on every read, with one wrapper per bit variable, in the same order as
    // their weights.
    public ConfigurationVariable[] SmokeUnitWaitingTimeCv
    {
      get => new ConfigurationVariable[] { new ConfigurationVariable(SmokeUnitWaitingTime130_4TimeConfigurationVariable, true), new ConfigurationVariable(SmokeUnitWaitingTime130_5TimeConfigurationVariable, true), new ConfigurationVariable(SmokeUnitWaitingTime130_6TimeConfigurationVariable, true), new ConfigurationVariable(SmokeUnitWaitingTime130_7TimeConfigurationVariable, true) };
    }

    // Four bits can hold no more than 15, which is the upper limit offered for this setting.
    public uint SmokeUnitWaitingTimeMaximum { get => 15; }
    // Each raw step counts 0.2, the 200 ms per step named in the bit descriptions, so the maximum
    // of 15 scales to 3.0.
    public double SmokeUnitWaitingTimeMultiplier { get => 0.2; }

    public bool HasSmokeUnitStartingTime { get => true; }
    // A whole byte, CV 134, with a default of 30; the 0.1 multiplier scales that default to 3.0.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitStartingTimeConfigurationVariable
    {
      get
      {
        if (smokeUnitStartingTimeConfigurationVariable is null)
        {
          smokeUnitStartingTimeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 134, type: eConfigurationVariableType.Byte8, name: "Dynamische Rauchgeneratoransteuerung", description: "Anfahrzeit in 100ms Schritten", defaultValue: 30);
        }
        return smokeUnitStartingTimeConfigurationVariable;
      }
    }

    public ushort SmokeUnitStartingTime
    {
      get => SmokeUnitStartingTimeConfigurationVariable.Value ?? SmokeUnitStartingTimeConfigurationVariable.DefaultValue;
      // Keeps only the low byte of the ushort, so 300 would be stored as 44. Staying within the
      // Maximum of 255 avoids any loss.
      set => SmokeUnitStartingTimeConfigurationVariable.Value = (byte)value;
    }

    public ConfigurationVariable[] SmokeUnitStartingTimeCv
    {
      get => new ConfigurationVariable[] { new ConfigurationVariable(SmokeUnitStartingTimeConfigurationVariable, true) };
    }

    public uint SmokeUnitStartingTimeMaximum { get => 255; }
    public double SmokeUnitStartingTimeMultiplier { get => 0.1; }

    public bool HasSmokeUnitLoadThreshold { get => true; }
    // A whole byte, CV 131, with a default of 5.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitLoadThresholdConfigurationVariable
    {
      get
      {
        if (smokeUnitLoadThresholdConfigurationVariable is null)
        {
          smokeUnitLoadThresholdConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 131, type: eConfigurationVariableType.Byte8, name: "Blinkgenerator Ausschaltzeit", description: "In 100ms Schritten", defaultValue: 5);
        }
        return smokeUnitLoadThresholdConfigurationVariable;
      }
    }

    public byte SmokeUnitLoadThreshold
    {
      // The literal 5 equals the default passed when the variable is created, so the fallback
      // matches what DefaultValue would give.
      get => SmokeUnitLoadThresholdConfigurationVariable.Value ?? 5;
      set => SmokeUnitLoadThresholdConfigurationVariable.Value = value;
    }

    public ConfigurationVariable[] SmokeUnitLoadThresholdCv
    {
      get => new ConfigurationVariable[] { new ConfigurationVariable(SmokeUnitLoadThresholdConfigurationVariable, true) };
    }

    // Raw range 0–127 with a multiplier of 1, so the value is used unscaled. The setter does not
    // clamp, so any byte up to 255 can be written.
    public uint SmokeUnitLoadThresholdMaximum { get => 127; }
    public double SmokeUnitLoadThresholdMultiplier { get => 1; }

    public bool HasSmokeUnitPwmDrivingMode { get => true; }
    // A whole byte, CV 132, with a default of 5.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitPwmDrivingModeConfigurationVariable
    {
      get
      {
        if (smokeUnitPwmDrivingModeConfigurationVariable is null)
        {
          smokeUnitPwmDrivingModeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 132, type: eConfigurationVariableType.Byte8, name: "Blinkgenerator Ausschaltzeit", description: "In 100ms Schritten", defaultValue: 5);
        }
        return smokeUnitPwmDrivingModeConfigurationVariable;
      }
    }

    public byte SmokeUnitPwmDrivingMode
    {
      // As with the load threshold, the literal fallback of 5 equals the creation default.
      get => SmokeUnitPwmDrivingModeConfigurationVariable.Value ?? 5;
      set => SmokeUnitPwmDrivingModeConfigurationVariable.Value = value;
    }

    public ConfigurationVariable[] SmokeUnitPwmDrivingModeCv
    {
      get => new ConfigurationVariable[] { new ConfigurationVariable(SmokeUnitPwmDrivingModeConfigurationVariable, true) };
    }

    // Raw range 0–63. Because 63 × 1.5873015873015872 = 100, the scaled range runs from 0 to 100.
    public uint SmokeUnitPwmDrivingModeMaximum { get => 63; }
    public double SmokeUnitPwmDrivingModeMultiplier { get => 1.5873015873015872; }

    public bool HasSmokeUnitPwmIdleMode { get => true; }
    // A whole byte, CV 133, with a default of 5.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitPwmIdleModeConfigurationVariable
    {
      get
      {
        if (smokeUnitPwmIdleModeConfigurationVariable is null)
        {
          smokeUnitPwmIdleModeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 133, type: eConfigurationVariableType.Byte8, name: "Blinkgenerator Ausschaltzeit", description: "In 100ms Schritten", defaultValue: 5);
        }
        return smokeUnitPwmIdleModeConfigurationVariable;
      }
    }

    public byte SmokeUnitPwmIdleMode
    {
      get => SmokeUnitPwmIdleModeConfigurationVariable.Value ?? 5;
      set => SmokeUnitPwmIdleModeConfigurationVariable.Value = value;
    }

    public ConfigurationVariable[] SmokeUnitPwmIdleModeCv
    {
      get => new ConfigurationVariable[] { new ConfigurationVariable(SmokeUnitPwmIdleModeConfigurationVariable, true) };
    }

    public uint SmokeUnitPwmIdleModeMaximum { get => 63; }
    // Uses a rounded form of the driving-mode multiplier, so the raw maximum of 63 scales to about
    // 99.9999 instead of exactly 100.
    public double SmokeUnitPwmIdleModeMultiplier { get => 1.5873; }

    // Bit 0 of CV 130. Despite the WaitingTime in its name, this and the next three variables hold
    // the low nibble that selects the smoke unit connector, not the waiting time.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitWaitingTime130_0TimeConfigurationVariable
    {
      get
      {
        if (smokeUnitWaitingTime130_0TimeConfigurationVariable is null)
        {
          smokeUnitWaitingTime130_0TimeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 130, type: eConfigurationVariableType.Bit0, name: "Dynamische Rauchgeneratoransteuerung Anschluss", description: "Wert 1");
        }
        return smokeUnitWaitingTime130_0TimeConfigurationVariable;
      }
    }
    // Bit 1 of CV 130, weight 2 in the connector number.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitWaitingTime130_1TimeConfigurationVariable
    {
      get
      {
        if (smokeUnitWaitingTime130_1TimeConfigurationVariable is null)
        {
          smokeUnitWaitingTime130_1TimeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 130, type: eConfigurationVariableType.Bit1, name: "Dynamische Rauchgeneratoransteuerung Anschluss", description: "Wert 2");
        }
        return smokeUnitWaitingTime130_1TimeConfigurationVariable;
      }
    }
    // Bit 2 of CV 130, weight 4 in the connector number.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitWaitingTime130_2TimeConfigurationVariable
    {
      get
      {
        if (smokeUnitWaitingTime130_2TimeConfigurationVariable is null)
        {
          smokeUnitWaitingTime130_2TimeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 130, type: eConfigurationVariableType.Bit2, name: "Dynamische Rauchgeneratoransteuerung Anschluss", description: "Wert 3");
        }
        return smokeUnitWaitingTime130_2TimeConfigurationVariable;
      }
    }
    // Bit 3 of CV 130, weight 8 in the connector number.
    public BrilaTor.Models.Decoders.ConfigurationVariable SmokeUnitWaitingTime130_3TimeConfigurationVariable
    {
      get
      {
        if (smokeUnitWaitingTime130_3TimeConfigurationVariable is null)
        {
          smokeUnitWaitingTime130_3TimeConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 130, type: eConfigurationVariableType.Bit3, name: "Dynamische Rauchgeneratoransteuerung Anschluss", description: "Wert 4");
        }
        return smokeUnitWaitingTime130_3TimeConfigurationVariable;
      }
    }

    public eConnectorName SmokeUnitConnector
    {
      get
      {
        // Rebuilds the connector number 0–15 from bits 0–3. Numbers 1–7 map to AUX1–AUX7; 0 and
        // 8–15 fall to the default branch and return None. Example: bits 0 and 1 set give 3, which
        // returns AUX3.
        switch ((byte)(0
                      | (SmokeUnitWaitingTime130_0TimeConfigurationVariable.Value ?? SmokeUnitWaitingTime130_0TimeConfigurationVariable.DefaultValue)
                      | ((SmokeUnitWaitingTime130_1TimeConfigurationVariable.Value ?? SmokeUnitWaitingTime130_1TimeConfigurationVariable.DefaultValue) << 1)
                      | ((SmokeUnitWaitingTime130_2TimeConfigurationVariable.Value ?? SmokeUnitWaitingTime130_2TimeConfigurationVariable.DefaultValue) << 2)
                      | ((SmokeUnitWaitingTime130_3TimeConfigurationVariable.Value ?? SmokeUnitWaitingTime130_3TimeConfigurationVariable.DefaultValue) << 3)))
        {
          case 1:
            return eConnectorPhysical.AUX1;
          case 2:
            return eConnectorPhysical.AUX2;
          case 3:
            return eConnectorPhysical.AUX3;
          case 4:
            return eConnectorPhysical.AUX4;
          case 5:
            return eConnectorPhysical.AUX5;
          case 6:
            return eConnectorPhysical.AUX6;
          case 7:
            return eConnectorPhysical.AUX7;
          default:
            return eConnectorPhysical.None;
        }
      }
      set
      {
        // Starts at 0, so any value not matched below, including None, writes all four bits as
        // clear.
        byte identifier = 0;
        if (value.Equals(eConnectorPhysical.AUX1))
        {
          identifier = 1;
        }
        else if (value.Equals(eConnectorPhysical.AUX2))
        {
          identifier = 2;
        }
        else if (value.Equals(eConnectorPhysical.AUX3))
        {
          identifier = 3;
        }
        else if (value.Equals(eConnectorPhysical.AUX4))
        {
          identifier = 4;
        }
        else if (value.Equals(eConnectorPhysical.AUX5))
        {
          identifier = 5;
        }
        else if (value.Equals(eConnectorPhysical.AUX6))
        {
          identifier = 6;
        }
        else if (value.Equals(eConnectorPhysical.AUX7))
        {
          identifier = 7;
        }
        else
        {
          identifier = 0;
        }
        // Writes each bit separately, so bits 4–7 of CV 130 keep their waiting-time value.
        // Example: AUX5 gives 5 (binary 0101), which sets bits 0 and 2 and clears bits 1 and 3.
        // The identifier never exceeds 7, so bit 3 is always written as 0.
        SmokeUnitWaitingTime130_0TimeConfigurationVariable.Value = (byte)((identifier & 1) > 0 ? 1 : 0);
        SmokeUnitWaitingTime130_1TimeConfigurationVariable.Value = (byte)((identifier & 2) > 0 ? 1 : 0);
        SmokeUnitWaitingTime130_2TimeConfigurationVariable.Value = (byte)((identifier & 4) > 0 ? 1 : 0);
        SmokeUnitWaitingTime130_3TimeConfigurationVariable.Value = (byte)((identifier & 8) > 0 ? 1 : 0);
      }
    }

    // Lists the four connector bit variables, lowest first, as a new array on each read.
    public ConfigurationVariable[] SmokeUnitConnectorCv
    {
      get => new ConfigurationVariable[] { new ConfigurationVariable(SmokeUnitWaitingTime130_0TimeConfigurationVariable, true), new ConfigurationVariable(SmokeUnitWaitingTime130_1TimeConfigurationVariable, true), new ConfigurationVariable(SmokeUnitWaitingTime130_2TimeConfigurationVariable, true), new ConfigurationVariable(SmokeUnitWaitingTime130_3TimeConfigurationVariable, true) };
    }

    public eConnectorName[] SmokeUnitPossibleConnector
    {
      // Offers six choices: None and AUX1 to AUX5. The getter and setter also map AUX6 and AUX7.
      get => new eConnectorName[] { eConnectorPhysical.None, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5 };
    }

    // True when the model has either the A6 connector feature or the SUSI-as-servo feature;
    // derived classes can override the check.
    public virtual bool HasServo1 => Decoder.Model.HasFeatureConnectorA6 || Decoder.Model.HasFeatureSusiAsServo;

    public BrilaTor.Models.Decoders.ConfigurationVariable Servo1PositionAConfigurationVariable
    {
      get
      {
        if (servo1PositionAConfigurationVariable is null)
        {
          // A whole byte, CV 160, with a default of 5, described as the position used while the
          // function key is off.
          servo1PositionAConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 160, type: eConfigurationVariableType.Byte8, name: "Servosteuerung, Servo 1 Stellung 1", description: "Funktionstaste aus", defaultValue: 5);
        }
        return servo1PositionAConfigurationVariable;
      }
    }

    public byte Servo1PositionA
    {
      // The fallback of 5 equals the creation default.
      get => Servo1PositionAConfigurationVariable.Value ?? 5;
      set => Servo1PositionAConfigurationVariable.Value = value;
    }

    public ConfigurationVariable[] Servo1PositionACv
    {
      get => new ConfigurationVariable[] { new ConfigurationVariable(Servo1PositionAConfigurationVariable, true) };
    }

    // Full byte range, with no multiplier defined for the positions.
    public uint Servo1PositionAMaximum { get => 255; }

    public BrilaTor.Models.Decoders.ConfigurationVariable Servo1PositionBConfigurationVariable
    {
      get
      {
        if (servo1PositionBConfigurationVariable is null)
        {
          // A whole byte, CV 161, with a default of 5, described as the position used while the
          // function key is on.
          servo1PositionBConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 161, type: eConfigurationVariableType.Byte8, name: "Servosteuerung, Servo 1 Stellung 2", description: "Funktionstaste ein", defaultValue: 5);
        }
        return servo1PositionBConfigurationVariable;
      }
    }

    public byte Servo1PositionB
    {
      get => Servo1PositionBConfigurationVariable.Value ?? 5;
      set => Servo1PositionBConfigurationVariable.Value = value;
    }

    public ConfigurationVariable[] Servo1PositionBCv
    {
      get => new ConfigurationVariable[] { new ConfigurationVariable(Servo1PositionBConfigurationVariable, true) };
    }
    public uint Servo1PositionBMaximum { get => 255; }

    public BrilaTor.Models.Decoders.ConfigurationVariable Servo1SpeedConfigurationVariable
    {
      get
      {
        if (servo1SpeedConfigurationVariable is null)
        {
          // A whole byte, CV 162, with a default of 5 in 100 ms steps, which the 0.1 multiplier
          // below scales to 0.5.
          servo1SpeedConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 162, type: eConfigurationVariableType.Byte8, name: "Servosteuerung, Servo 1 Umlaufzeit", description: "In 100ms Schritten", defaultValue: 5);
        }
        return servo1SpeedConfigurationVariable;
      }
    }

    public byte Servo1Speed
    {
      get => Servo1SpeedConfigurationVariable.Value ?? 5;
      set => Servo1SpeedConfigurationVariable.Value = value;
    }

    public ConfigurationVariable[] Servo1SpeedCv
    {
      get => new ConfigurationVariable[] { new ConfigurationVariable(Servo1SpeedConfigurationVariable, true) };
    }

    public uint Servo1SpeedMaximum { get => 255; }
    // Scales raw steps to seconds at 100 ms each, so the maximum of 255 gives 25.5.
    public double Servo1SpeedMultiplier { get => 0.1; }

    // Has no initializer, so it reads false unless a derived class overrides it.
    public virtual bool HasServo1PositionsSwapped { get; }
    // Always reads false here. The setter stores nothing and only raises PropertyChanged, so any
    // override must supply both storage and the value.
    public virtual bool IsServo1PositionsSwapped { get => false; set => OnPropertyChanged(nameof(IsServo1PositionsSwapped)); }
    // Has no initializer, so it returns null unless a derived class overrides it.
    public virtual ConfigurationVariable[] IsServo1PositionsSwappedCv { get; }

    /// <summary>
    /// SUSI = 1
    /// A6 = 64
    /// A7
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable ServoConnectorConfigurationVariable
    {
      get
      {
        if (servoConnectorConfigurationVariable is null)
        {
          // A whole byte, CV 166, with a default of 0; the description lists 1, 64 and 128 as the
          // single-bit values that pick SUSI, A6 or A7.
          servoConnectorConfigurationVariable = Decoder.GetConfigurationVariable(page: 0, bank: 0, index: 166, type: eConfigurationVariableType.Byte8, name: "Servosteuerung über", description: "SUSI = 1, A6 = 64, A7 = 128", defaultValue: 0);
        }
        return servoConnectorConfigurationVariable;
      }
    }
    // Always true here; derived classes can override it.
    public virtual bool HasServo1MappedToConnector => true;
  }
}
