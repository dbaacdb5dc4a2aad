/*
 * Exposes the decoder's light-effect, coupling and motor control theory settings as typed
 * properties, most of them backed by one configuration variable (CV). Each CV is fetched lazily
 * from Decoder.GetConfigurationVariable by CV number, storage type, group, label and default
 * value, then cached in a field. Value properties read the CV's nullable byte with a fallback when
 * it is null and write straight through to it. Cv properties wrap the same cached CV in a new
 * one-element array, Maximum gives the raw upper bound, and Multiplier converts a raw value into a
 * display unit. FactoryReset methods copy DefaultValue back into Value, and features reported as
 * unsupported have constant getters and empty or null CV arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrilaTor.Enums;
using BrilaTor.Extensions;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;

namespace PriteDor.Models.Implementions;

public partial class ZendalixIntelliDrive : BaseDecoder,
    IDirectCurrent,
    IRailcom,
    IMfx,
    ISelectrix,
    IMM,
    IFunctionKeys,
    IFunctionKeyManipulation,
    IIntellimatic,
    IABC,
    IDC,
    IConstantBrakingDistance,
    IShuntingTango,
    IConnectors,
    IAdvancedConnectorSettings,
    IBlinkGenerator1,
    IFade,
    IEnergySavingLamp,
    INeonLight,
    IFireboxesFlicker,
    IExtendedBlinkGenerators,
    ICoupling,
    ISmokeUnit,
    IServo1,
    IServo2,
    IBaseControlTheory,
    IDynamicPeriode,
    IAnalog,
    ISX,
    IPID,
    IEngineDirectCurrent,
    ILissy,
    IFunctionMappings,
    IErrorLog,
    IDecoderDetail,
    IPowerManagement,
    System.ComponentModel.INotifyPropertyChanged,
    ISimulation,
    IReset,
    IEngineSpeedRate2,
    IEngineSpeedRate3
{
   #region EnergySavingLampEffectBrighness

   /// <summary>
   /// Fetches CV 184 as an 8-bit value on first access with a default of 10, and caches it in the
   /// backing field. Every later read, write and reset of the base brightness then goes to that
   /// same object.
   /// </summary>
   public BrilaTor.Models.Decoders.ConfigurationVariable EnergySavingLampEffectBrightnessConfigurationVariable
   {
      get
      {
         if (energySavingLampEffectBrightnessConfigurationVariable == null)
            energySavingLampEffectBrightnessConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 184,
               eConfigurationVariableType.Byte8, "Energiesparlampeneffekt", "Grundhelligkeit", 10);

         return energySavingLampEffectBrightnessConfigurationVariable;
      }
   }

   public byte EnergySavingLampEffectBrightness
   {
      // Falls back to the literal 10 rather than DefaultValue when the CV holds no value. This
      // literal equals the default passed to the lookup above, so if either one changes alone,
      // reads of an empty CV and factory resets give different values.
      get => EnergySavingLampEffectBrightnessConfigurationVariable.Value ?? 10;

      set => EnergySavingLampEffectBrightnessConfigurationVariable.Value = value;
   }

   /// <summary>
   /// Builds a new one-element array and a new wrapper around the cached CV on each access, so two
   /// reads never return the same array instance.
   /// </summary>
   public ConfigurationVariable[] EnergySavingLampEffectBrightnessCv =>
      new[] { new ConfigurationVariable(EnergySavingLampEffectBrightnessConfigurationVariable, true) };

   /// <summary>
   /// Raw brightness runs from 0 to 63. With the multiplier below, 63 × 1.587 = 99.98, so the top
   /// raw value displays as about 100.
   /// </summary>
   public uint EnergySavingLampEffectBrightnessMaximum => 63;

   public double EnergySavingLampEffectBrightnessMultiplier => 1.587;

   /// <summary>
   /// Copies the CV's DefaultValue (10, as passed to the lookup) into Value. It is virtual, so a
   /// derived decoder can replace the reset.
   /// </summary>
   public virtual void EnergySavingLampEffectBrightnessFactoryReset()
   {
      EnergySavingLampEffectBrightnessConfigurationVariable.Value = EnergySavingLampEffectBrightnessConfigurationVariable.DefaultValue;
   }
   #endregion

   #region EnergySavingLampEffectOnTime

   public BrilaTor.Models.Decoders.ConfigurationVariable EnergySavingLampEffectOnTimeConfigurationVariable
   {
      get
      {
         // CV 185 holds the time the lamp takes to reach full brightness, in 5 ms steps according
         // to its label, with a default of 100.
         if (energySavingLampEffectOnTimeConfigurationVariable == null)
            energySavingLampEffectOnTimeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 185,
               eConfigurationVariableType.Byte8, "Energiesparlampeneffekt", "Zeit bis maximale Helligkeit erreicht ist(Wert* 5ms)", 100);

         return energySavingLampEffectOnTimeConfigurationVariable;
      }
   }

   public byte EnergySavingLampEffectOnTime
   {
      // The fallback of 100 matches the default passed to the lookup. As with brightness, it is a
      // literal and not DefaultValue.
      get => EnergySavingLampEffectOnTimeConfigurationVariable.Value ?? 100;

      set => EnergySavingLampEffectOnTimeConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] EnergySavingLampEffectOnTimeCv =>
      new[] { new ConfigurationVariable(EnergySavingLampEffectOnTimeConfigurationVariable, true) };

   public uint EnergySavingLampEffectOnTimeMaximum => 255;

   /// <summary>
   /// Converts raw steps into seconds: the default of 100 × 0.005 gives 0.5 s, and the maximum of
   /// 255 gives 1.275 s.
   /// </summary>
   public double EnergySavingLampEffectOnTimeMultiplier => 0.005;

   public virtual void EnergySavingLampEffectOnTimeFactoryReset()
   {
      EnergySavingLampEffectOnTimeConfigurationVariable.Value = EnergySavingLampEffectOnTimeConfigurationVariable.DefaultValue;
   }
   #endregion

   #region FadeEffectTime

   public bool HasFadeEffect => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable FadeEffectTimeConfigurationVariable
   {
      get
      {
         // CV 187 holds the fade time in 10 ms steps according to its label, with a default of 30.
         if (fadeEffectTimeConfigurationVariable == null)
            fadeEffectTimeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 187,
               eConfigurationVariableType.Byte8, "Ein - und Ausblenden", "Blendzeit(Wert * 10ms)", 30);

         return fadeEffectTimeConfigurationVariable;
      }
   }

   public byte FadeEffectTime
   {
      // Unlike the lamp settings, this fallback reads DefaultValue, so it follows whatever default
      // the CV object carries.
      get => FadeEffectTimeConfigurationVariable.Value ?? FadeEffectTimeConfigurationVariable.DefaultValue;

      set => FadeEffectTimeConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] FadeEffectTimeCv => new[] { new ConfigurationVariable(FadeEffectTimeConfigurationVariable, true) };

   public uint FadeEffectTimeMaximum => 255;

   /// <summary>
   /// 30 × 0.01 gives 0.3 s by default, and the maximum of 255 gives 2.55 s.
   /// </summary>
   public double FadeEffectTimeMultiplier => 0.01;

   public virtual void FadeEffectTimeFactoryReset()
   {
      FadeEffectTimeConfigurationVariable.Value = FadeEffectTimeConfigurationVariable.DefaultValue;
   }
   #endregion

   #region FadeEffectOutTime

   /// <summary>
   /// A separate fade-out time is reported as unsupported. The getter below always yields 0 and the
   /// CV array is empty, so no decoder value backs this setting.
   /// </summary>
   public virtual bool HasFadeEffectOutTime { get; } = false;

   public virtual byte FadeEffectOutTime
   {
      get => 0;

      set
      {
         value = 0;
      }
   }

   public virtual ConfigurationVariable[] FadeEffectOutTimeCv { get; } = { };

   /// <summary>
   /// Does nothing, because no CV exists here to reset.
   /// </summary>
   public virtual void FadeEffectOutTimeFactoryReset()
   {
   }
   #endregion

   #region NeonLightFlashTime

   public bool HasNeonLightEffect => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable NeonLightFlashTimeConfigurationVariable
   {
      get
      {
         // Requests CV 185, the same number the energy saving lamp on-time uses, but with its own
         // group label, its own default of 20 and its own cached field.
         if (neonLightFlashTimeConfigurationVariable == null)
            neonLightFlashTimeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 185,
               eConfigurationVariableType.Byte8, "Neonröhren Einschalteffekt", "Blitzzeit (Wert * 5ms)", 20);

         return neonLightFlashTimeConfigurationVariable;
      }
   }

   public byte NeonLightFlashTime
   {
      // Falls back to DefaultValue when the CV holds no value, which is 20 for a CV created by the
      // lookup above.
      get => NeonLightFlashTimeConfigurationVariable.Value ?? NeonLightFlashTimeConfigurationVariable.DefaultValue;

      set => NeonLightFlashTimeConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] NeonLightFlashTimeCv => new[] { new ConfigurationVariable(NeonLightFlashTimeConfigurationVariable, true) };

   public uint NeonLightFlashTimeMaximum => 255;

   public virtual void NeonLightFlashTimeFactoryReset()
   {
      NeonLightFlashTimeConfigurationVariable.Value = NeonLightFlashTimeConfigurationVariable.DefaultValue;
   }

   /// <summary>
   /// Raw steps are 5 ms: 20 × 0.005 gives 0.1 s, and 255 gives 1.275 s.
   /// </summary>
   public double NeonLightFlashTimeMultiplier => 0.005;
   #endregion

   #region NeonLightFlashCount

   public BrilaTor.Models.Decoders.ConfigurationVariable NeonLightFlashCountConfigurationVariable
   {
      get
      {
         // CV 190 holds the maximum number of flashes, with a default of 20. The value is a plain
         // count, capped at 255 by the maximum below.
         if (neonLightFlashCountConfigurationVariable == null)
            neonLightFlashCountConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 190,
               eConfigurationVariableType.Byte8, "Neonröhren Einschalteffekt", "maximale Blitzanzahl", 20);

         return neonLightFlashCountConfigurationVariable;
      }
   }

   public byte NeonLightFlashCount
   {
      get => NeonLightFlashCountConfigurationVariable.Value ?? NeonLightFlashCountConfigurationVariable.DefaultValue;

      set => NeonLightFlashCountConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] NeonLightFlashCountCv => new[] { new ConfigurationVariable(NeonLightFlashCountConfigurationVariable, true) };

   public uint NeonLightFlashCountMaximum => 255;

   public virtual void NeonLightFlashCountFactoryReset()
   {
      NeonLightFlashCountConfigurationVariable.Value = NeonLightFlashCountConfigurationVariable.DefaultValue;
   }
   #endregion

   #region ExtendedBlinkGenerators

   /// <summary>
   /// This is only a capability flag. The generator objects themselves come from
   /// GetBlinkGenerators.
   /// </summary>
   public bool HasExtendedBlinkGenerators => true;
   #endregion

   #region BlinkGeneratorSpeed

   public bool HasBlinkGeneratorSpeed => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGeneratorSpeedConfigurationVariable
   {
      get
      {
         // CV 178 holds the playback period of the PWM pattern, in 64 ms steps according to its
         // label, with a default of 15.
         if (blinkGeneratorSpeedConfigurationVariable == null)
            blinkGeneratorSpeedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 178,
               eConfigurationVariableType.Byte8, "PWM-Verlauf", "Periodendauer der Wiedergabe (Wert * 64ms)", 15);

         return blinkGeneratorSpeedConfigurationVariable;
      }
   }

   public byte BlinkGeneratorSpeed
   {
      get => BlinkGeneratorSpeedConfigurationVariable.Value ?? BlinkGeneratorSpeedConfigurationVariable.DefaultValue;

      set => BlinkGeneratorSpeedConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] BlinkGeneratorSpeedCv => new[] { new ConfigurationVariable(BlinkGeneratorSpeedConfigurationVariable, true) };

   public uint BlinkGeneratorSpeedMaximum => 255;

   /// <summary>
   /// 15 × 0.064 gives 0.96 s by default, and the maximum of 255 gives 16.32 s.
   /// </summary>
   public double BlinkGeneratorSpeedMultiplier => 0.064;

   /// <summary>
   /// Unlike the other reset methods in this class, this one is not virtual, so a derived decoder
   /// cannot override it.
   /// </summary>
   public void BlinkGeneratorSpeedFactoryReset()
   {
      BlinkGeneratorSpeedConfigurationVariable.Value = BlinkGeneratorSpeedConfigurationVariable.DefaultValue;
   }
   #endregion

   #region GetBlinkGenerators

   /// <summary>
   /// Creates eight new generator objects with indices 0 to 7, each given this decoder instance and
   /// its index. Every call builds fresh objects, so results from two calls never share instances.
   /// </summary>
   public IExtendedBlinkGenerator[] GetBlinkGenerators()
   {
      var list = new List<ExtendedBlinkGenerator>();
      // The counter is a byte, which is enough for the fixed count of 8.
      for (byte i = 0; i < 8; i++)
      {
         list.Add(new ExtendedBlinkGenerator(this, i));
      }

      // The ExtendedBlinkGenerator[] is assigned through array covariance. Storing any other
      // IExtendedBlinkGenerator implementation into the returned array throws
      // ArrayTypeMismatchException.
      IExtendedBlinkGenerator[] result = list.ToArray();
      return result;
   }
   #endregion

   #region Coupling

   /// <summary>
   /// Coupling is reported as available for every socket string except "651". A null socket
   /// compares unequal, so it also counts as available.
   /// </summary>
   public bool HasCoupling => Decoder.Model.Socket != "651";
   #endregion

   #region CouplingRepeat

   public bool HasCouplingRepeat => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable CouplingRepeatConfigurationVariable
   {
      get
      {
         // CV 124 holds the coupling repeat count, with a default of 1. A multiplier of 1 means
         // the raw count is shown unchanged.
         if (couplingRepeatConfigurationVariable == null)
            couplingRepeatConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 124,
               eConfigurationVariableType.Byte8, "Coupling", "Repeat", 1);

         return couplingRepeatConfigurationVariable;
      }
   }

   public byte CouplingRepeat
   {
      get => CouplingRepeatConfigurationVariable.Value ?? CouplingRepeatConfigurationVariable.DefaultValue;

      set => CouplingRepeatConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] CouplingRepeatCv => new[] { new ConfigurationVariable(CouplingRepeatConfigurationVariable, true) };

   public uint CouplingRepeatMaximum => 255;

   public double CouplingRepeatMultiplier => 1;
   #endregion

   #region CouplingTimeActivating

   public bool HasCouplingTimeActivating => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable CouplingTimeActivatingConfigurationVariable
   {
      get
      {
         // CV 125 holds the coupling activating time in 100 ms steps, with a default of 10.
         if (couplingTimeActivatingConfigurationVariable == null)
            couplingTimeActivatingConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 125,
               eConfigurationVariableType.Byte8, "Coupling", "Activating Time (Value * 100ms)", 10);

         return couplingTimeActivatingConfigurationVariable;
      }
   }

   public byte CouplingTimeActivating
   {
      get => CouplingTimeActivatingConfigurationVariable.Value ?? CouplingTimeActivatingConfigurationVariable.DefaultValue;

      set => CouplingTimeActivatingConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] CouplingTimeActivatingCv =>
      new[] { new ConfigurationVariable(CouplingTimeActivatingConfigurationVariable, true) };

   public uint CouplingTimeActivatingMaximum => 255;

   /// <summary>
   /// 10 × 0.1 gives 1.0 s by default, and the maximum of 255 gives 25.5 s.
   /// </summary>
   public double CouplingTimeActivatingMultiplier => 0.1;
   #endregion

   #region CouplingTimeHolding

   public bool HasCouplingTimeHolding => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable CouplingTimeHoldingConfigurationVariable
   {
      get
      {
         // CV 126 holds the coupling holding time in 100 ms steps, with a default of 20, which is
         // 2.0 s with the multiplier below.
         if (couplingTimeHoldingConfigurationVariable == null)
            couplingTimeHoldingConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 126,
               eConfigurationVariableType.Byte8, "Coupling", "Holding Time (Value * 100ms)", 20);

         return couplingTimeHoldingConfigurationVariable;
      }
   }

   public byte CouplingTimeHolding
   {
      get => CouplingTimeHoldingConfigurationVariable.Value ?? CouplingTimeHoldingConfigurationVariable.DefaultValue;

      set => CouplingTimeHoldingConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] CouplingTimeHoldingCv =>
      new[] { new ConfigurationVariable(CouplingTimeHoldingConfigurationVariable, true) };

   public uint CouplingTimeHoldingMaximum => 255;

   public double CouplingTimeHoldingMultiplier => 0.1;
   #endregion

   #region CouplingTimeBreak

   public bool HasCouplingTimeBreak => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable CouplingTimeBreakConfigurationVariable
   {
      get
      {
         // CV 127 holds the coupling break time in 100 ms steps, with a default of 10, which is
         // 1.0 s.
         if (couplingTimeBreakConfigurationVariable == null)
            couplingTimeBreakConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 127,
               eConfigurationVariableType.Byte8, "Coupling", "Break Time (Value * 100ms)", 10);

         return couplingTimeBreakConfigurationVariable;
      }
   }

   public byte CouplingTimeBreak
   {
      get => CouplingTimeBreakConfigurationVariable.Value ?? CouplingTimeBreakConfigurationVariable.DefaultValue;

      set => CouplingTimeBreakConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] CouplingTimeBreakCv => new[] { new ConfigurationVariable(CouplingTimeBreakConfigurationVariable, true) };

   public uint CouplingTimeBreakMaximum => 255;

   public double CouplingTimeBreakMultiplier => 0.1;
   #endregion

   #region CouplingPwmHolding

   public bool HasCouplingPwmHolding => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable CouplingPwmHoldingConfigurationVariable
   {
      get
      {
         // CV 128 holds the holding PWM level, with a default of 30 and a raw range of 0 to 63.
         if (couplingPwmHoldingConfigurationVariable == null)
            couplingPwmHoldingConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 128,
               eConfigurationVariableType.Byte8, "Coupling", "Holding PWM", 30);

         return couplingPwmHoldingConfigurationVariable;
      }
   }

   public byte CouplingPwmHolding
   {
      get => CouplingPwmHoldingConfigurationVariable.Value ?? CouplingPwmHoldingConfigurationVariable.DefaultValue;

      set => CouplingPwmHoldingConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] CouplingPwmHoldingCv => new[] { new ConfigurationVariable(CouplingPwmHoldingConfigurationVariable, true) };

   public uint CouplingPwmHoldingMaximum => 63;

   /// <summary>
   /// The multiplier is 100/63, which scales raw values to a 0–100 range: the default of 30 shows
   /// as about 47.6, and 63 shows as exactly 100.
   /// </summary>
   public double CouplingPwmHoldingMultiplier => 1.587301587301587;
   #endregion

   #region CouplingCurrentHolding

   /// <summary>
   /// This property is get-only with no initializer, so it stays false unless it is set during
   /// construction. With the constant 0 getter below, holding current is not offered.
   /// </summary>
   public bool HasCouplingCurrentHolding { get; }

   public byte CouplingCurrentHolding
   {
      get => 0;

      set
      {
         // The setter discards the incoming value and only raises PropertyChanged. Bound views
         // then re-read the getter and return to 0.
         OnPropertyChanged(nameof(CouplingCurrentHolding));
      }
   }

   /// <summary>
   /// This property has no initializer, so it is null unless it is assigned during construction, as
   /// is the maximum below, which stays 0.
   /// </summary>
   public ConfigurationVariable[] CouplingCurrentHoldingCv { get; }

   public uint CouplingCurrentHoldingMaximum { get; }
   #endregion

   #region CouplingPwmActivating

   /// <summary>
   /// An empty array together with the false flag marks activating PWM as unsupported. The maximum
   /// and multiplier still mirror the holding PWM's 63 and 100/63.
   /// </summary>
   public ConfigurationVariable[] CouplingPwmActivatingCv => Array.Empty<ConfigurationVariable>();

   public uint CouplingPwmActivatingMaximum
   {
      get => 63;
   }

   public double CouplingPwmActivatingMultiplier
   {
      get => 1.587301587301587;
   }

   public bool HasCouplingPwmActivating
   {
      get => false;
   }
   #endregion

   #region CouplingInterchanged

   /// <summary>
   /// Interchanging is reported as unsupported: the flag and the getter are both false, and the
   /// setter only raises PropertyChanged, so bindings return to false. IsCouplingInterchangedCv has
   /// no initializer and is null unless it is set during construction.
   /// </summary>
   public virtual bool HasCouplingInterchanged { get; } = false;

   public virtual bool IsCouplingInterchanged
   {
      get => false;

      set
      {
         OnPropertyChanged(nameof(IsCouplingInterchanged));
      }
   }

   public virtual ConfigurationVariable[] IsCouplingInterchangedCv { get; }
   #endregion

   #region ControlTheoryEnabled

   public bool HasControlTheoryEnabled => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable IsControlTheoryEnabledConfigurationVariable
   {
      get
      {
         // Reads CV 51 as a single bit of type Bit, with a default of 0, meaning disabled.
         if (isControlTheoryEnabledConfigurationVariable == null)
            isControlTheoryEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 51,
               eConfigurationVariableType.Bit, "Motor Control Theory", "Is Enabled", 0);

         return isControlTheoryEnabledConfigurationVariable;
      }
   }

   public bool IsControlTheoryEnabled
   {
      // Only a stored value of exactly 1 reads as enabled, and any other value reads as false. A
      // null value falls back to DefaultValue, which is 0 and therefore false.
      get => (IsControlTheoryEnabledConfigurationVariable.Value ?? IsControlTheoryEnabledConfigurationVariable.DefaultValue) == 1;

      // Always writes exactly 1 or 0, so the comparison in the getter round-trips.
      set => IsControlTheoryEnabledConfigurationVariable.Value = value ? (byte)1 : (byte)0;
   }

   public ConfigurationVariable[] IsControlTheoryEnabledCv => new[] { new ConfigurationVariable(IsControlTheoryEnabledConfigurationVariable, true) };

   public virtual void IsControlTheoryEnabledFactoryReset()
   {
      IsControlTheoryEnabledConfigurationVariable.Value = IsControlTheoryEnabledConfigurationVariable.DefaultValue;
   }
   #endregion

   #region ControlTheoryDynamicPeriodeEnabled

   public bool HasControlTheoryDynamicPeriode => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable IsControlTheoryDynamicPeriodeEnabledConfigurationVariable
   {
      get
      {
         // Also requests CV 51, but with type Bit2 instead of Bit. That type is the only thing
         // that separates this flag from the enable flag above, and each flag has its own cached
         // object.
         if (isControlTheoryDynamicPeriodeEnabledConfigurationVariable == null)
            isControlTheoryDynamicPeriodeEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 51,
               eConfigurationVariableType.Bit2, "Motor Control Theory", "Is Dynamic Periode Enabled", 0);

         return isControlTheoryDynamicPeriodeEnabledConfigurationVariable;
      }
   }

   public bool IsControlTheoryDynamicPeriodeEnabled
   {
      // Same rule as the enable flag: only a stored 1 reads as true, and null falls back to
      // DefaultValue, which is 0.
      get => (IsControlTheoryDynamicPeriodeEnabledConfigurationVariable.Value ?? IsControlTheoryDynamicPeriodeEnabledConfigurationVariable.DefaultValue) == 1;

      set => IsControlTheoryDynamicPeriodeEnabledConfigurationVariable.Value = value ? (byte)1 : (byte)0;
   }

   public ConfigurationVariable[] IsControlTheoryDynamicPeriodeEnabledCv =>
      new[] { new ConfigurationVariable(IsControlTheoryDynamicPeriodeEnabledConfigurationVariable, true) };

   public virtual void IsControlTheoryDynamicPeriodeEnabledFactoryReset()
   {
      IsControlTheoryDynamicPeriodeEnabledConfigurationVariable.Value = IsControlTheoryDynamicPeriodeEnabledConfigurationVariable.DefaultValue;
   }
   #endregion

   #region ControlTheoryDynamicPeriodeDuration

   public bool HasControlTheoryDynamicPeriodeDuration => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryDynamicPeriodeDurationConfigurationVariable
   {
      get
      {
         // CV 53 holds the dynamic period duration in 100 µs steps according to its label, with a
         // default of 40.
         if (controlTheoryDynamicPeriodeDurationConfigurationVariable == null)
            controlTheoryDynamicPeriodeDurationConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 53,
               eConfigurationVariableType.Byte8, "Motor Control Theory", "Dynamic Periode Duration (Value * 100μs)", 40);

         return controlTheoryDynamicPeriodeDurationConfigurationVariable;
      }
   }

   public byte ControlTheoryDynamicPeriodeDuration
   {
      get => ControlTheoryDynamicPeriodeDurationConfigurationVariable.Value ?? ControlTheoryDynamicPeriodeDurationConfigurationVariable.DefaultValue;

      set => ControlTheoryDynamicPeriodeDurationConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] ControlTheoryDynamicPeriodeDurationCv =>
      new[] { new ConfigurationVariable(ControlTheoryDynamicPeriodeDurationConfigurationVariable, true) };

   public uint ControlTheoryDynamicPeriodeDurationMaximum => 255;

   /// <summary>
   /// Converts raw steps into seconds: 40 × 0.0001 gives 0.004 s (4 ms), and the maximum of 255
   /// gives 0.0255 s.
   /// </summary>
   public double ControlTheoryDynamicPeriodeDurationMultiplier => 0.0001;

   public virtual void ControlTheoryDynamicPeriodeDurationFactoryReset()
   {
      ControlTheoryDynamicPeriodeDurationConfigurationVariable.Value = ControlTheoryDynamicPeriodeDurationConfigurationVariable.DefaultValue;
   }
   #endregion

   #region ControlTheoryOffset

   public bool HasControlTheoryOffset => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryOffsetConfigurationVariable
   {
      get
      {
         // CV 57 holds the control offset in 100 µs steps according to its label, with a default
         // of 6, which is 600 µs.
         if (controlTheoryOffsetConfigurationVariable == null)
            controlTheoryOffsetConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 57,
               eConfigurationVariableType.Byte8, "Motor Control Theory", "Offset (Value * 100μs)", 6);

         return controlTheoryOffsetConfigurationVariable;
      }
   }

   public byte ControlTheoryOffset
   {
      // Returns the raw step count, with the same DefaultValue fallback when the CV holds no
      // value.
      get => ControlTheoryOffsetConfigurationVariable.Value ?? ControlTheoryOffsetConfigurationVariable.DefaultValue;

      set => ControlTheoryOffsetConfigurationVariable.Value = value;
   }

   public ConfigurationVariable[] ControlTheoryOffsetCv => new[] { new ConfigurationVariable(ControlTheoryOffsetConfigurationVariable, true) };

   public uint ControlTheoryOffsetMaximum => 255;

   public virtual void ControlTheoryOffsetFactoryReset()
   {
      ControlTheoryOffsetConfigurationVariable.Value = ControlTheoryOffsetConfigurationVariable.DefaultValue;
   }
   #endregion

   #region ControlTheoryMeasurementGapEMF

   public bool HasControlTheoryMeasurementGapEMF => true;

   public BrilaTor.Models.Decoders.ConfigurationVariable ControlTheoryMeasurementGapEMFConfigurationVariable
   {
      get
      {
         // CV 58 holds the EMF measurement gap, with a default of 8. Its label gives no unit, so
         // the value is handled as a raw byte.
         if (controlTheoryMeasurementGapEMFConfigurationVariable == null)
            controlTheoryMeasurementGapEMFConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 58,
               eConfigurationVariableType.Byte8, "Motor Control Theory", "Measurement Gap EMF", 8);

         return controlTheoryMeasurementGapEMFConfigurationVariable;
      }
   }

   public byte ControlTheoryMeasurementGapEMF
   {
      // Falls back to DefaultValue (8 for a CV created by the lookup above) when the CV holds no
      // value, and the setter writes straight through to the cached CV.
      get => ControlTheoryMeasurementGapEMFConfigurationVariable.Value ?? ControlTheoryMeasurementGapEMFConfigurationVariable.DefaultValue;

      set => ControlTheoryMeasurementGapEMFConfigurationVariable.Value = value;
   }
   #endregion
}
