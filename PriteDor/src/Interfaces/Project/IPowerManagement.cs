using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;


using PriteDor.Models;

namespace PriteDor.Interfaces.Project
{
    /// <summary>
    /// Power backup settings. Each Has flag gates its group, and PropertyChanged lets the UI follow
    /// value changes.
    /// </summary>
    [SuppressMessage("ReSharper", "StyleCop.SA1649")]
    public interface IPowerManagement : INotifyPropertyChanged
    {
        // === General ===

        // --- Has power management ---
        bool HasPowerManagement { get; }

        // --- Has power lost speed recover ---

        bool HasPowerLostSpeedRecover { get; }


        // --- Power lost speed recover enabled ---

        bool IsPowerLostSpeedRecoverEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the speed recover flag.
        /// </summary>
        Models.ConfigurationVariable[] IsPowerLostSpeedRecoverEnabledCv { get; }


        // === Power lost function state recover ===

        // --- Power lost function state recover: Is Enabled? ---

        // --- Has power lost function state recover ---

        bool HasPowerLostFunctionStateRecover { get; }


        // --- Power lost function state recover enabled ---

        bool IsPowerLostFunctionStateRecoverEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the function state recover flag.
        /// </summary>
        ConfigurationVariable[] IsPowerLostFunctionStateRecoverEnabledCv { get; }


        // === Power lost data timeout ===

        // --- Has power lost data timeout ---

        bool HasPowerLostDataTimeout { get; }


        // --- Power Data Time out ---

        byte PowerLostDataTimeout { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the raw timeout byte.
        /// </summary>
        Models.ConfigurationVariable[] PowerLostDataTimeoutCv { get; }
        /// <summary>
        /// Upper bound for the raw byte PowerLostDataTimeout.
        /// </summary>
        uint PowerLostDataTimeoutMaximum { get; }
        /// <summary>
        /// Scales the raw byte into display units; for example, a raw value of 10 with a multiplier
        /// of 0.1 shows as 1.0.
        /// </summary>
        double PowerLostDataTimeoutMultiplier { get; }


        // === Power lost battery timeout ===

        // --- Has power lost battery timeout ---

        bool HasPowerLostBatteryTimeout { get; }


        // --- Power Battery Time out ---

        byte PowerLostBatteryTimeout { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the raw battery timeout byte.
        /// </summary>
        Models.ConfigurationVariable[] PowerLostBatteryTimeoutCv { get; }
        /// <summary>
        /// Upper bound for the raw byte PowerLostBatteryTimeout.
        /// </summary>
        uint PowerLostBatteryTimeoutMaximum { get; }
        /// <summary>
        /// A fixed base used together with the multiplier when the raw value is shown.
        /// </summary>
        double PowerLostBatteryTimeoutBase { get; }
        /// <summary>
        /// Scale factor for each raw step of the battery timeout.
        /// </summary>
        double PowerLostBatteryTimeoutMultiplier { get; }


        // === Power battery charging ===

        // --- Has power battery charging offset ---

        bool HasPowerBatteryChargingOffset { get; }


        // --- Power Battery Charging Offset ---

        byte PowerBatteryChargingOffset { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the raw charging offset.
        /// </summary>
        Models.ConfigurationVariable[] PowerBatteryChargingOffsetCv { get; }
        /// <summary>
        /// Upper bound for the raw charging offset byte.
        /// </summary>
        uint PowerBatteryChargingOffsetMaximum { get; }
        /// <summary>
        /// Scales the raw offset into display units.
        /// </summary>
        double PowerBatteryChargingOffsetMultiplier { get; }


        // --- Has power battery charging enabled ---

        bool HasPowerBatteryChargingEnabled { get; }


        // --- Power Battery Charging Enabled ---

        bool IsPowerBatteryChargingEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the charging enabled flag.
        /// </summary>
        Models.ConfigurationVariable[] IsPowerBatteryChargingEnabledCv { get; }


        // === Power battery fast charging ===

        // --- Has power battery fast charging enabled ---

        bool HasPowerBatteryFastChargingEnabled { get; }


        // --- Power Battery Fast Charging Enabled ---

        bool IsPowerBatteryFastChargingEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the fast charging flag.
        /// </summary>
        ConfigurationVariable[] IsPowerBatteryFastChargingEnabledCv { get; }
    }
}
