/*
 * Adapts a BrilaTor DrateViaDecoderXP5_1G decoder model to the PriteDor layer. It extends the
 * XP5_1 wrapper with potentiometer volume control, energy-storage settings and two input-driven
 * function key triggers. Each feature reads and writes configuration variables that are fetched
 * from the decoder model on first use and cached in private fields. Getters fall back to a default
 * or decoder value when nothing is set, and setters write raw bytes and then raise
 * PropertyChanged. The triggers find the IN1 and IN2 connectors among GetConnectors() and use
 * their effect, flags and parameter variables. The constructor turns decoder speed changes into a
 * SimulationSpeedCurrent change.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using PriteDor.Interfaces.Project;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Builds on inherited members (GetConnectors, GetFunctionKeys, GetFunctionKey, IsSound,
    /// OnPropertyChanged) and fills the overridden Has/Is/Cv members with the CVs of this decoder.
    /// </summary>
    public class DrateViaDecoderXP5_1G :DrateViaDecoderXP5_1, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2
    {
        #region Properties

        /// <summary>
        /// Set once by the constructor. The energy-storage lookups below go through it, while the
        /// volume lookups go through DecoderInternal.
        /// </summary>
        public BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1G Decoder { get; private set; }

        #region Volume Control V3.9.1 und V3.9.7

        /// <summary>
        /// Caches for the three volume CVs. Each stays null until its public accessor first runs,
        /// and from then on every read and write uses the same object.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable isVolumeControlByPotentiometerConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable isVolumeControlByPotentiometerIO4EffectConfigurationVariable;
        private BrilaTor.Models.Decoders.ConfigurationVariable isVolumeControlByPotentiometerIO4FlagsConfigurationVariable;

        /// <summary>
        /// Created on first read by GetConfigurationVariable with arguments 0, 0, 236, then
        /// returned from the cache on every later access.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsVolumeControlByPotentiometerConfigurationVariable { get { if (isVolumeControlByPotentiometerConfigurationVariable == null) isVolumeControlByPotentiometerConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(0, 0, 236, eConfigurationVariableType.Byte8, "G-Decoder Konfiguration", "Analog Volume"); return isVolumeControlByPotentiometerConfigurationVariable; } }
        /// <summary>
        /// Fetched the same way with arguments 18, 1, 287 under the labels "Aux IO4" / "Effect".
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsVolumeControlByPotentiometerIO4EffectConfigurationVariable { get { if (isVolumeControlByPotentiometerIO4EffectConfigurationVariable == null) isVolumeControlByPotentiometerIO4EffectConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(18, 1, 287, eConfigurationVariableType.Byte8, "Aux IO4", "Effect"); return isVolumeControlByPotentiometerIO4EffectConfigurationVariable; } }
        /// <summary>
        /// Fetched the same way with arguments 18, 1, 289 under the labels "Aux IO4" / "Flags".
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsVolumeControlByPotentiometerIO4FlagsConfigurationVariable { get { if (isVolumeControlByPotentiometerIO4FlagsConfigurationVariable == null) isVolumeControlByPotentiometerIO4FlagsConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(18, 1, 289, eConfigurationVariableType.Byte8, "Aux IO4", "Flags"); return isVolumeControlByPotentiometerIO4FlagsConfigurationVariable; } }

        /// <summary>
        /// Offered only when the inherited IsSound reports true.
        /// </summary>
        public override bool HasVolumeControlByPotentiometer { get { return this.IsSound; } }

        public override bool IsVolumeControlByPotentiometer
        {
            // True only when all three conditions hold: the CV 236 value is above 0, the IO4
            // effect equals 72, and bit 0 of the IO4 flags is set. An unset Value counts as its
            // DefaultValue. For example, flags 3 gives 3 & 1 = 1 and passes, while flags 2 gives 0
            // and yields false even if the other two values match.
            get { return this.IsVolumeControlByPotentiometerConfigurationVariable.Value.GetValueOrDefault(this.IsVolumeControlByPotentiometerConfigurationVariable.DefaultValue) > 0 && this.IsVolumeControlByPotentiometerIO4EffectConfigurationVariable.Value.GetValueOrDefault(this.IsVolumeControlByPotentiometerIO4EffectConfigurationVariable.DefaultValue) == 72 && (this.IsVolumeControlByPotentiometerIO4FlagsConfigurationVariable.Value.GetValueOrDefault(this.IsVolumeControlByPotentiometerIO4FlagsConfigurationVariable.DefaultValue) & 1) > 0; }
            // Writes all three values together so the getter's conditions agree. True stores 1,
            // 72, 1 and false stores 0, 255, 0, so reading back after false gives false because
            // the first value is 0.
            set { this.IsVolumeControlByPotentiometerConfigurationVariable.Value = (byte)(value ? 1 : 0); this.IsVolumeControlByPotentiometerIO4EffectConfigurationVariable.Value = (byte)(value ? 72 : 255); this.IsVolumeControlByPotentiometerIO4FlagsConfigurationVariable.Value = (byte)(value ? 1 : 0);  OnPropertyChanged("IsVolumeControlByPotentiometer"); }
        }
        /// <summary>
        /// Builds a new array of three new wrappers on every access, in the same order the setter
        /// writes them.
        /// </summary>
        public override ConfigurationVariable[] VolumeControlByPotentiometerCv { get { return new ConfigurationVariable[] { new ConfigurationVariable(IsVolumeControlByPotentiometerConfigurationVariable, true), new ConfigurationVariable(IsVolumeControlByPotentiometerIO4EffectConfigurationVariable, true), new ConfigurationVariable(IsVolumeControlByPotentiometerIO4FlagsConfigurationVariable, true) }; } }

        #endregion

        #region Power Lost Battery Timeout V3.7.8

        private BrilaTor.Models.Decoders.ConfigurationVariable powerLostBatteryTimeoutConfigurationVariable;

        /// <summary>
        /// Available only while charging is enabled. The charging setter raises a change for this
        /// property so bound views re-evaluate it.
        /// </summary>
        public override bool HasPowerLostBatteryTimeout { get { return IsPowerBatteryChargingEnabled; } }

        /// <summary>
        /// Uses the same arguments 0, 0, 251 as the charging and fast-charging lookups below; only
        /// the two text labels differ.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable PowerLostBatteryTimeoutConfigurationVariable { get { if (powerLostBatteryTimeoutConfigurationVariable == null) powerLostBatteryTimeoutConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 251, eConfigurationVariableType.Byte8, "Energiespeicher Steuerung", "Energiespeicher Offset"); return powerLostBatteryTimeoutConfigurationVariable; } }
        public override byte PowerLostBatteryTimeout
        {
            // Unlike the other getters, this one falls back to DecoderValue instead of
            // DefaultValue, and to 0 when that is also unset.
            get { return PowerLostBatteryTimeoutConfigurationVariable.Value.GetValueOrDefault(PowerLostBatteryTimeoutConfigurationVariable.DecoderValue.GetValueOrDefault()); }
            // Clamps before storing, so 20 becomes 15. This keeps the value within
            // PowerLostBatteryTimeoutMaximum.
            set { if (value > 15) value = 15; PowerLostBatteryTimeoutConfigurationVariable.Value = value; OnPropertyChanged("PowerLostBatteryTimeout"); }
        }
        public override ConfigurationVariable[] PowerLostBatteryTimeoutCv { get { return new ConfigurationVariable[] { new ConfigurationVariable(PowerLostBatteryTimeoutConfigurationVariable, true) }; } }

        /// <summary>
        /// The upper bound equals the setter's clamp of 15.
        /// </summary>
        public override uint PowerLostBatteryTimeoutMaximum { get { return 15; } }
        /// <summary>
        /// Fixed at 0, alongside the multiplier of 0.5 below.
        /// </summary>
        public override double PowerLostBatteryTimeoutBase { get { return 0; } }
        public override double PowerLostBatteryTimeoutMultiplier { get { return 0.5; } }

        #endregion

        #region Power Battery Charging Enabled V3.7.H (XP6.2_1M V4.8.H)

        private BrilaTor.Models.Decoders.ConfigurationVariable isPowerBatteryChargingEnabledConfigurationVariable;

        /// <summary>
        /// Always offered for this decoder.
        /// </summary>
        public override bool HasPowerBatteryChargingEnabled { get { return true; } }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsPowerBatteryChargingEnabledConfigurationVariable { get { if (isPowerBatteryChargingEnabledConfigurationVariable == null) isPowerBatteryChargingEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 251, eConfigurationVariableType.Byte8, "Energiespeicher Steuerung", "Energiespeicher ein"); return isPowerBatteryChargingEnabledConfigurationVariable; } }
        public override bool IsPowerBatteryChargingEnabled
        {
            // Any stored value above 0 counts as enabled, and an unset Value uses DefaultValue.
            get { return (this.IsPowerBatteryChargingEnabledConfigurationVariable.Value.GetValueOrDefault(this.IsPowerBatteryChargingEnabledConfigurationVariable.DefaultValue) > 0); }
            // Stores 1 or 0. It then raises changes for the two Has properties that depend on this
            // flag before raising its own.
            set { this.IsPowerBatteryChargingEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); OnPropertyChanged("HasPowerBatteryFastChargingEnabled"); OnPropertyChanged("HasPowerLostBatteryTimeout"); OnPropertyChanged("IsPowerBatteryChargingEnabled"); }
        }
        public override ConfigurationVariable[] IsPowerBatteryChargingEnabledCv { get { return new ConfigurationVariable[] { new ConfigurationVariable(IsPowerBatteryChargingEnabledConfigurationVariable, true) }; } }

        #endregion

        #region Power Battery Fast Charging Enabled V3.7.H (XP6.2_1M V4.8.H)

        private BrilaTor.Models.Decoders.ConfigurationVariable isPowerBatteryFastChargingEnabledConfigurationVariable;

        /// <summary>
        /// Reported as unavailable, although the getter, setter and CV accessor below still read
        /// and write the CV.
        /// </summary>
        public override bool HasPowerBatteryFastChargingEnabled { get { return false; } }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsPowerBatteryFastChargingEnabledConfigurationVariable { get { if (isPowerBatteryFastChargingEnabledConfigurationVariable == null) isPowerBatteryFastChargingEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 251, eConfigurationVariableType.Byte8, "Energiespeicher Steuerung", "Schnell-Laden"); return isPowerBatteryFastChargingEnabledConfigurationVariable; } }
        public override bool IsPowerBatteryFastChargingEnabled
        {
            // Any stored value above 0 counts as enabled.
            get { return (this.IsPowerBatteryFastChargingEnabledConfigurationVariable.Value.GetValueOrDefault(this.IsPowerBatteryFastChargingEnabledConfigurationVariable.DefaultValue) > 0); }
            set { this.IsPowerBatteryFastChargingEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); OnPropertyChanged("IsPowerBatteryFastChargingEnabled"); }
        }
        public override ConfigurationVariable[] IsPowerBatteryFastChargingEnabledCv { get { return new ConfigurationVariable[] { new ConfigurationVariable(IsPowerBatteryFastChargingEnabledConfigurationVariable, true) }; } }

        #endregion

        #region Function Key Event Trigger 1

        /// <summary>
        /// Found lazily by scanning GetConnectors() for the first XP5_1 connector whose physical
        /// name is IN1, which is then cached. If none matches, the field stays null and the scan
        /// repeats on the next access. In that case the trigger 1 members return false or null, or
        /// skip the write.
        /// </summary>
        public DrateViaDecoderXP5_1Connector ConnectorIn1 { get { if (connectorIn1 == default(DrateViaDecoderXP5_1Connector)) { for (int i = 0; i < GetConnectors().Length; i++) { DrateViaDecoderXP5_1Connector connector = this.GetConnectors()[i] as DrateViaDecoderXP5_1Connector; if (connector != null && connector.DecoderConnector.NamePhysical.Equals(eConnectorPhysical.IN1)) { this.connectorIn1 = connector; break; } } } return connectorIn1; } }
        private DrateViaDecoderXP5_1Connector connectorIn1;

        public override bool HasFunctionKeyEventTrigger1 { get { return true; } }

        public override bool CanFunctionKeyEventTrigger1Enabled { get { return true; } }

        public override bool IsFunctionKeyEventTrigger1Enabled
        {
            // Enabled only when effect A equals 71 and flags A equals exactly 64. Unlike the
            // volume flag test this is full equality, so 64 with any other bit also set reads as
            // disabled.
            get { return this.ConnectorIn1 != default(DrateViaDecoderXP5_1Connector) ? this.ConnectorIn1.EffectAConfigurationVariable.Value.GetValueOrDefault(this.ConnectorIn1.EffectAConfigurationVariable.DefaultValue) == 71 && this.ConnectorIn1.FlagsAConfigurationVariable.Value.GetValueOrDefault(this.ConnectorIn1.FlagsAConfigurationVariable.DefaultValue) == 64 : false; }
            // True writes 71 and 64; false writes 255 and 0. Without an IN1 connector nothing is
            // written, but the change notification is still raised.
            set { if (this.ConnectorIn1 != default(DrateViaDecoderXP5_1Connector)) { this.ConnectorIn1.EffectAConfigurationVariable.Value = (byte)(value ? 71 : 255); this.ConnectorIn1.FlagsAConfigurationVariable.Value = (byte)(value ? 64 : 0); }; OnPropertyChanged("IsFunctionKeyEventTrigger1Enabled"); }
        }
        /// <summary>
        /// Returns null, not an empty array, when IN1 is missing.
        /// </summary>
        public override ConfigurationVariable[] IsFunctionKeyEventTrigger1EnabledCv { get { if (this.ConnectorIn1 != default(DrateViaDecoderXP5_1Connector)) { return new ConfigurationVariable[] { new ConfigurationVariable(ConnectorIn1.EffectAConfigurationVariable, true), new ConfigurationVariable(ConnectorIn1.FlagsAConfigurationVariable, true) }; } else { return default(ConfigurationVariable[]); } } }

        /// <summary>
        /// Any of the decoder's function keys may be chosen.
        /// </summary>
        public override IFunctionKey[] GetFunctionKeyEventTrigger1PossibleFunctionKeys() { return GetFunctionKeys(); }

        public override IFunctionKey FunctionKeyEventTrigger1FunctionKey
        {
            // Maps the stored parameter 1A value back to a key object through GetFunctionKey, with
            // DefaultValue used when nothing is set.
            get { return this.ConnectorIn1 != default(DrateViaDecoderXP5_1Connector) ? this.GetFunctionKey(this.ConnectorIn1.Param1AConfigurationVariable.Value.GetValueOrDefault(this.ConnectorIn1.Param1AConfigurationVariable.DefaultValue)) : default(IFunctionKey); }
            // A null key is stored as 255; otherwise the key's Number is stored.
            set { if (this.ConnectorIn1 != default(DrateViaDecoderXP5_1Connector)) { if (value == default(IFunctionKey)) this.ConnectorIn1.Param1AConfigurationVariable.Value = 255; else this.ConnectorIn1.Param1AConfigurationVariable.Value = value.Number; } OnPropertyChanged("FunctionKeyEventTrigger1FunctionKey"); }
        }
        /// <summary>
        /// Always a one-element array. Its element is null when IN1 is missing, whereas the enabled
        /// CV accessor returns null outright.
        /// </summary>
        public override ConfigurationVariable[] FunctionKeyEventTrigger1FunctionKeyCv { get { return new ConfigurationVariable[] { this.ConnectorIn1 != default(DrateViaDecoderXP5_1Connector) ? new ConfigurationVariable(this.ConnectorIn1.Param1AConfigurationVariable, true) : default(ConfigurationVariable) }; } }
        #endregion

        #region Function Key Event Trigger 2

        /// <summary>
        /// Same lazy scan and caching as ConnectorIn1, but matching IN2.
        /// </summary>
        public DrateViaDecoderXP5_1Connector ConnectorIn2 { get { if (connectorIn2 == default(DrateViaDecoderXP5_1Connector)) { for (int i = 0; i < GetConnectors().Length; i++) { DrateViaDecoderXP5_1Connector connector = this.GetConnectors()[i] as DrateViaDecoderXP5_1Connector; if (connector != null && connector.DecoderConnector.NamePhysical.Equals(eConnectorPhysical.IN2)) { this.connectorIn2 = connector; break; } } } return connectorIn2; } }
        private DrateViaDecoderXP5_1Connector connectorIn2;

        /// <summary>
        /// The trigger 2 members repeat the trigger 1 logic against IN2 but are declared virtual
        /// rather than override.
        /// </summary>
        public virtual bool HasFunctionKeyEventTrigger2 { get { return true; } }

        public virtual bool CanFunctionKeyEventTrigger2Enabled { get { return true; } }

        public virtual bool IsFunctionKeyEventTrigger2Enabled
        {
            // Same test as trigger 1: effect A must equal 71 and flags A must equal exactly 64.
            get { return this.ConnectorIn2 != default(DrateViaDecoderXP5_1Connector) ? this.ConnectorIn2.EffectAConfigurationVariable.Value.GetValueOrDefault(this.ConnectorIn2.EffectAConfigurationVariable.DefaultValue) == 71 && this.ConnectorIn2.FlagsAConfigurationVariable.Value.GetValueOrDefault(this.ConnectorIn2.FlagsAConfigurationVariable.DefaultValue) == 64 : false; }
            // Writes 71/64 or 255/0 only when IN2 exists; the notification is raised either way.
            set { if (this.ConnectorIn2 != default(DrateViaDecoderXP5_1Connector)) { this.ConnectorIn2.EffectAConfigurationVariable.Value = (byte)(value ? 71 : 255); this.ConnectorIn2.FlagsAConfigurationVariable.Value = (byte)(value ? 64 : 0); }; OnPropertyChanged("IsFunctionKeyEventTrigger2Enabled"); }
        }
        /// <summary>
        /// Null when IN2 is missing.
        /// </summary>
        public virtual ConfigurationVariable[] IsFunctionKeyEventTrigger2EnabledCv { get { if (this.ConnectorIn2 != default(DrateViaDecoderXP5_1Connector)) { return new ConfigurationVariable[] { new ConfigurationVariable(ConnectorIn2.EffectAConfigurationVariable, true), new ConfigurationVariable(ConnectorIn2.FlagsAConfigurationVariable, true) }; } else { return default(ConfigurationVariable[]); } } }

        public virtual IFunctionKey[] GetFunctionKeyEventTrigger2PossibleFunctionKeys() { return GetFunctionKeys(); }

        public virtual IFunctionKey FunctionKeyEventTrigger2FunctionKey
        {
            // Returns null when IN2 is missing; otherwise it resolves the stored parameter 1A
            // value through GetFunctionKey.
            get { return this.ConnectorIn2 != default(DrateViaDecoderXP5_1Connector) ? this.GetFunctionKey(this.ConnectorIn2.Param1AConfigurationVariable.Value.GetValueOrDefault(this.ConnectorIn2.Param1AConfigurationVariable.DefaultValue)) : default(IFunctionKey); }
            // Null maps to 255; otherwise the key's Number is stored.
            set { if (this.ConnectorIn2 != default(DrateViaDecoderXP5_1Connector)) { if (value == default(IFunctionKey)) this.ConnectorIn2.Param1AConfigurationVariable.Value = 255; else this.ConnectorIn2.Param1AConfigurationVariable.Value = value.Number; } OnPropertyChanged("FunctionKeyEventTrigger2FunctionKey"); }
        }
        /// <summary>
        /// A one-element array whose element is null when IN2 is missing.
        /// </summary>
        public virtual ConfigurationVariable[] FunctionKeyEventTrigger2FunctionKeyCv { get { return new ConfigurationVariable[] { this.ConnectorIn2 != default(DrateViaDecoderXP5_1Connector) ? new ConfigurationVariable(this.ConnectorIn2.Param1AConfigurationVariable, true) : default(ConfigurationVariable) }; } }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// The base constructor receives the same decoder before it is stored in Decoder, so the
        /// base setup runs first.
        /// </summary>
        public DrateViaDecoderXP5_1G(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1G decoder) : base(decoder)
        {
            this.Decoder = decoder;

            // The handler ignores its arguments and only raises a change for
            // SimulationSpeedCurrent, so views re-read that property whenever the decoder reports
            // a speed change.
            this.Decoder.LocomotiveSpeedChanged += (object sender, BrilaTor.EventArgs.DecoderSpeedChangedEventArgs e) => { this.OnPropertyChanged("SimulationSpeedCurrent"); };

            if (this.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
            {
                string firmwareVersion = this.Decoder.FirmwareVersionString;
            }
        }

        #endregion
    }
}
