using System.Collections.Generic;
using System.ComponentModel;
using BrilaTor.Enums;
using PriteDor.Interfaces.Project;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive
    {
        /// <summary>
        /// Hides the base Decoder so this class reads the library's IntelliDrive model, as the
        /// derived DrateViaDecoder4_1 does with its own model.
        /// </summary>
        public new BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive Decoder { get; private set; }

        /// <summary>
        /// Wraps the library model; BaseDecoder.Load and DrateViaDecoder4_1 hand it in.
        /// </summary>
        public ZendalixIntelliDrive(BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive decoder) : base(decoder)
        {
            Decoder = decoder;
        }

        /// <summary>
        /// This decoder has no battery timeout (HasPowerLostBatteryTimeout is false); decoders that
        /// have one override both values.
        /// </summary>
        public virtual uint PowerLostBatteryTimeoutMaximum => 255;
        public virtual double PowerLostBatteryTimeoutMultiplier => 1;

        #region RailCom (CV 28 and CV 29, read as the XP5.1 decoder reads them)

        private BrilaTor.Models.Decoders.ConfigurationVariable isRailcomChannel1EnabledConfigurationVariable = null;
        private BrilaTor.Models.Decoders.ConfigurationVariable isRailcomChannel1AutoOffEnabledConfigurationVariable = null;
        private BrilaTor.Models.Decoders.ConfigurationVariable isRailcomChannel2EnabledConfigurationVariable = null;

        public bool HasRailcom => IsDccEnabled;
        public bool HasRailcomChannel1 => true;
        public bool HasRailcomChannel1AutoOff => true;
        public bool HasRailcomChannel2 => true;
        public bool HasRailcomPlus => true;

        /// <summary>
        /// CV 29 bit 3 switches RailCom on.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomEnabledConfigurationVariable =>
            isRailcomEnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 29, eConfigurationVariableType.Bit3, "Use Railcom", "", 0);

        public bool IsRailcomEnabled
        {
            get => (IsRailcomEnabledConfigurationVariable.Value ?? IsRailcomEnabledConfigurationVariable.DefaultValue) == 1;
            set => IsRailcomEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        public ConfigurationVariable[] IsRailcomEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsRailcomEnabledConfigurationVariable, true) };

        public void IsRailcomEnabledFactoryReset()
        {
            IsRailcomEnabledConfigurationVariable.Value = IsRailcomEnabledConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Channel 1, channel 2, channel 1 auto-off and RailCom Plus share CV 28 at bits 0, 1, 2
        /// and 7.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomChannel1EnabledConfigurationVariable =>
            isRailcomChannel1EnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit0, "Railcom", "Channel 1", 1);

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

        public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomChannel1AutoOffEnabledConfigurationVariable =>
            isRailcomChannel1AutoOffEnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit2, "Railcom", "Channel 1 AutoOff", 0);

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

        public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomChannel2EnabledConfigurationVariable =>
            isRailcomChannel2EnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit1, "Railcom", "Channel 2", 1);

        /// <summary>
        /// The RailCom Plus name: 28 characters, one per CV, from CV 261 on index 1, 0, as the
        /// locomotive icon CVs 257 to 260 before it.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable[] RailComLocomotiveNameConfigurationVariable
        {
            get
            {
                if (railComLocomotiveNameConfigurationVariable == null)
                {
                    List<BrilaTor.Models.Decoders.ConfigurationVariable> result = new List<BrilaTor.Models.Decoders.ConfigurationVariable>();
                    for (ushort aIndex = 0x105; aIndex < 0x105 + 28; aIndex++)
                        result.Add(Decoder.GetConfigurationVariable(1, 0, aIndex, eConfigurationVariableType.Byte8, "RailCom Plus", "Lok Name", 0));
                    railComLocomotiveNameConfigurationVariable = result.ToArray();
                }
                return railComLocomotiveNameConfigurationVariable;
            }
        }

        #endregion

        #region Flags and scales the interfaces ask for

        // Present wherever this decoder has the setting itself (the Is.../value members in the
        // other files of this class); scales as the XP5.1 decoder declares them.
        public bool HasAbcBrakeControl => true;
        public bool HasAbcBrakeSpeed => true;
        public bool HasAbcBrakeVoltageDifference => true;
        public bool HasAbcTrackSidePositiv => true;
        public virtual eConnectorLogical[] AbcUseAbvPossibility { get; } = new eConnectorLogical[] { eConnectorLogical.ABV1, eConnectorLogical.ABV2, eConnectorLogical.ABV3 };
        public virtual uint AbcWaitTimeOnDirectionChangeMaximum { get; } = 255;
        public virtual double AbcWaitTimeOnDirectionChangeMultiplier { get; } = 1.0 / 10;

        public bool HasDcBrakeControl => true;
        public bool HasDcBrakeContrariwiseDirection => true;

        public bool HasConstantBrakingDistance => true;
        public bool HasConstantBrakingDistanceStoppingDistance => true;
        public bool HasConstantBrakingDistanceAlternativeStoppingDistance => true;
        public bool HasConstantBrakingDistanceMaxSpeedDistance => true;
        public bool HasConstantBrakingDistanceSpeedThreshold => true;
        public uint ConstantBrakingDistanceSlowSpeedDistanceMaximum => 255;
        public double ConstantBrakingDistanceSlowSpeedDistanceMultiplier => 1;
        public double ConstantBrakingDistanceSpeedMultiplier => 100.0 / 255;

        public virtual uint ShuntingTangoSpeedMaximum => 255;
        public virtual uint ShuntingTangoTimePullConnectMaximum => 255;
        public virtual double ShuntingTangoTimePullConnectMultiplier => 1.0 / 10;
        public virtual uint ShuntingTangoTimePullDisconnectMaximum => 255;
        public virtual double ShuntingTangoTimePullDisconnectMultiplier => 1.0 / 10;

        public virtual double CouplingCurrentHoldingMultiplier => 1.0 / 100;

        /// <summary>
        /// No CV backs the activating PWM here (HasCouplingPwmActivating is false): it reads 0
        /// and a write is dropped.
        /// </summary>
        public byte CouplingPwmActivating { get => 0; set => OnPropertyChanged(); }

        public bool HasNeonLightFlashCount => true;

        public virtual eConnectorLogical[] Servo1PossibleRailComConsumption { get; } = new eConnectorLogical[]
        {
            eConnectorLogical.Consumption1, eConnectorLogical.Consumption2, eConnectorLogical.Consumption3, eConnectorLogical.Consumption4,
            eConnectorLogical.Consumption5, eConnectorLogical.Consumption6, eConnectorLogical.Consumption7, eConnectorLogical.Consumption8,
            eConnectorLogical.Consumption9, eConnectorLogical.Consumption10, eConnectorLogical.Consumption11, eConnectorLogical.Consumption12,
        };
        public virtual eConnectorLogical[] Servo2PossibleRailComConsumption => Servo1PossibleRailComConsumption;

        public bool HasBaseControlTheory => true;
        public uint ControlTheoryMeasurementGapEMFMaximum => 255;
        public double ControlTheoryMeasurementGapEMFMultiplier => 1.0 / 1000;
        public ConfigurationVariable[] ControlTheoryMeasurementGapEMFCv => new ConfigurationVariable[] { new ConfigurationVariable(ControlTheoryMeasurementGapEMFConfigurationVariable, true) };
        public void ControlTheoryMeasurementGapEMFFactoryReset()
        {
            ControlTheoryMeasurementGapEMF = ControlTheoryMeasurementGapEMFConfigurationVariable.DefaultValue;
        }

        public bool HasMotorControlTheoryAnalog => true;
        public bool HasDirectCurrentIsEngineControlUnit => true;
        public bool HasDirectCurrentIsEngineControlUnitDynamicRepeatRate => true;
        public bool HasDirectCurrentUsePID => true;
        public bool HasDirectCurrentUseSX => true;

        public bool HasSimulation => true;
        public bool HasSimulationSpeed => true;

        /// <summary>
        /// Both are in other files of this class (ResetBasicSettings, CopyActiveSettingsToFactorySettings).
        /// </summary>
        public virtual bool CanResetBasicSettings => true;
        public virtual bool CanCopyActiveSettingsToFactorySettings => true;

        #endregion

        public partial class Connector
        {
            /// <summary>
            /// Wraps one of the library model's connectors, as GetConnectors creates them.
            /// </summary>
            public Connector(ZendalixIntelliDrive decoder, BrilaTor.Models.Decoders.Connector connector) : base(decoder, connector)
            {
            }

            /// <summary>
            /// The output's dim 1 value, which the coupling and steam power levels read. This class
            /// names no dim CV for this decoder's outputs, so it stays null and those levels take
            /// their "no dim value" branch (read 0, drop writes, no CV).
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable Dim1ConfigurationVariable => null;
        }

        #region Motor control settings without a CV in this decoder (PID, SX, dynamic periode, DC voltages)

        /// <summary>
        /// The max-speed check that the check-voltage setting clears. This class names no CV for it (CV 102
        /// bits 1 to 4 hold the other analog settings), so it stays null and the check reads off.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable UseMotorControlTheoryAnalogMaxSpeedCheckConfigurationVariable => null;

        // This class names no CV for these settings, so they report absent (Has... is false),
        // read 0 and keep no write, as it does elsewhere for the settings this decoder lacks.
        public virtual bool HasControlTheoryPID => false;
        public virtual bool IsControlTheoryPIDEnabled { get => false; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsControlTheoryPIDEnabledCv => null;
        public virtual byte ControlTheoryPIDConstantP { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] ControlTheoryPIDConstantPCv => null;
        public virtual uint ControlTheoryPIDConstantPMaximum => 1;
        public virtual byte ControlTheoryPIDConstantI { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] ControlTheoryPIDConstantICv => null;
        public virtual uint ControlTheoryPIDConstantIMaximum => 1;
        public virtual byte ControlTheoryPIDConstantD { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] ControlTheoryPIDConstantDCv => null;
        public virtual uint ControlTheoryPIDConstantDMaximum => 1;
        public virtual void IsControlTheoryPIDEnabledFactoryReset() { }
        public virtual void ControlTheoryPIDConstantPFactoryReset() { }
        public virtual void ControlTheoryPIDConstantIFactoryReset() { }
        public virtual void ControlTheoryPIDConstantDFactoryReset() { }
        public virtual bool HasControlTheorySX => false;
        public virtual bool IsControlTheorySXEnabled { get => false; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsControlTheorySXEnabledCv => null;
        public virtual byte ControlTheorySXConstantPlus { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] ControlTheorySXConstantPlusCv => null;
        public virtual uint ControlTheorySXConstantPlusMaximum => 1;
        public virtual byte ControlTheorySXConstantMinus { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] ControlTheorySXConstantMinusCv => null;
        public virtual uint ControlTheorySXConstantMinusMaximum => 1;
        public virtual void IsControlTheorySXEnabledFactoryReset() { }
        public virtual void ControlTheorySXConstantPlusFactoryReset() { }
        public virtual void ControlTheorySXConstantMinusFactoryReset() { }
        public virtual bool HasControlTheoryDynamicPeriodeSpeedDependent => false;
        public virtual bool IsControlTheoryDynamicPeriodeSpeedDependentEnabled { get => false; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] IsControlTheoryDynamicPeriodeSpeedDependentEnabledCv => null;
        public virtual byte ControlTheoryDynamicPeriodeMinimumSpeed { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] ControlTheoryDynamicPeriodeMinimumSpeedCv => null;
        public virtual uint ControlTheoryDynamicPeriodeMinimumSpeedMaximum => 1;
        public virtual double ControlTheoryDynamicPeriodeMinimumSpeedMultiplier => 1;
        public virtual byte ControlTheoryDynamicPeriodeMaximumSpeed { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] ControlTheoryDynamicPeriodeMaximumSpeedCv => null;
        public virtual uint ControlTheoryDynamicPeriodeMaximumSpeedMaximum => 1;
        public virtual double ControlTheoryDynamicPeriodeMaximumSpeedMultiplier => 1;
        public virtual byte ControlTheoryDynamicPeriodeMaximumDuration { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] ControlTheoryDynamicPeriodeMaximumDurationCv => null;
        public virtual uint ControlTheoryDynamicPeriodeMaximumDurationMaximum => 1;
        public virtual double ControlTheoryDynamicPeriodeMaximumDurationMultiplier => 1;
        public virtual void IsControlTheoryDynamicPeriodeSpeedDependentEnabledFactoryReset() { }
        public virtual void ControlTheoryDynamicPeriodeMinimumSpeedFactoryReset() { }
        public virtual void ControlTheoryDynamicPeriodeMaximumSpeedFactoryReset() { }
        public virtual void ControlTheoryDynamicPeriodeMaximumDurationFactoryReset() { }
        public virtual bool HasEngineDirectCurrent => false;
        public virtual bool HasMotorControlTheoryAnalogNoSpeedCheck => false;
        public virtual bool UseMotorControlTheoryAnalogNoSpeedCheck { get => false; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] UseMotorControlTheoryAnalogNoSpeedCheckCv => null;
        public virtual bool HasDirectCurrentDirectVoltageSpeedAdjust => false;
        public virtual short DirectCurrentDirectVoltageSpeedAdjust { get => 0; set => OnPropertyChanged(); }
        public virtual short DirectCurrentDirectVoltageSpeedAdjustMaximum => 1;
        public virtual ConfigurationVariable[] DirectCurrentDirectVoltageSpeedAdjustCv => null;
        public virtual bool HasMotorControlTheoryAnalogMaxSpeedCheck => false;
        public virtual bool UseMotorControlTheoryAnalogMaxSpeedCheck { get => false; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] UseMotorControlTheoryAnalogMaxSpeedCheckCv => null;
        public virtual bool HasMotorControlTheoryAnalogMaxSpeedCheckVoltage => false;
        public virtual bool HasDirectCurrentMinimumVoltage => false;
        public virtual short DirectCurrentMinimumVoltage { get => 0; set => OnPropertyChanged(); }
        public virtual short DirectCurrentMinimumVoltageMaximum => 1;
        public virtual double DirectCurrentMinimumVoltageMultiplier => 1;
        public virtual ConfigurationVariable[] DirectCurrentMinimumVoltageCv => null;
        public virtual bool HasDirectCurrentMinimumVoltageSound => false;
        public virtual short DirectCurrentMinimumVoltageSound { get => 0; set => OnPropertyChanged(); }
        public virtual short DirectCurrentMinimumVoltageSoundMaximum => 1;
        public virtual double DirectCurrentMinimumVoltageSoundMultiplier => 1;
        public virtual ConfigurationVariable[] DirectCurrentMinimumVoltageSoundCv => null;
        public virtual bool HasDirectCurrentMaximumVoltage => false;
        public virtual short DirectCurrentMaximumVoltage { get => 0; set => OnPropertyChanged(); }
        public virtual short DirectCurrentMaximumVoltageMaximum => 1;
        public virtual double DirectCurrentMaximumVoltageMultiplier => 1;
        public virtual ConfigurationVariable[] DirectCurrentMaximumVoltageCv => null;
        public virtual bool HasDirectCurrentHysterese => false;
        public virtual short DirectCurrentHysterese { get => 0; set => OnPropertyChanged(); }
        public virtual short DirectCurrentHystereseMaximum => 1;
        public virtual ConfigurationVariable[] DirectCurrentHystereseCv => null;
        public virtual bool HasDirectCurrentMaximumSpeed => false;
        public virtual short DirectCurrentMaximumSpeed { get => 0; set => OnPropertyChanged(); }
        public virtual short DirectCurrentMaximumSpeedMaximum => 1;
        public virtual double DirectCurrentMaximumSpeedMultiplier => 1;
        public virtual ConfigurationVariable[] DirectCurrentMaximumSpeedCv => null;
        public virtual void UseMotorControlTheoryAnalogNoSpeedFactoryReset() { }
        public virtual void DirectCurrentDirectVoltageSpeedAdjustFactoryReset() { }
        public virtual void UseMotorControlTheoryAnalogMaxSpeedCheckFactoryReset() { }
        public virtual void DirectCurrentMinimumVoltageFactoryReset() { }
        public virtual void DirectCurrentMinimumVoltageSoundFactoryReset() { }
        public virtual void DirectCurrentMaximumVoltageFactoryReset() { }
        public virtual void DirectCurrentHystereseFactoryReset() { }
        public virtual void DirectCurrentMaximumSpeedFactoryReset() { }

        #endregion
    }
}
