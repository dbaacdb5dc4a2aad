using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

using PriteDor.Models;

namespace PriteDor.Interfaces.Project.BrakeControl
{
    /// <summary>
    /// Constant braking distance. Each setting pairs a value, its configuration variables and a
    /// single-setting factory reset; numeric values are raw and are limited by their Maximum.
    /// </summary>
    [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Global")]
    public interface IConstantBrakingDistance
    {
        // === General ===

        // --- Has constant braking distance ---

        bool HasConstantBrakingDistance { get; }


        // --- Is constant braking distance enabled ---

        bool IsConstantBrakingDistanceEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the enabled flag.
        /// </summary>
        ConfigurationVariable[] IsConstantBrakingDistanceEnabledCv { get; }
        /// <summary>
        /// Restores only the enabled flag.
        /// </summary>
        [DebuggerHidden]
        void IsConstantBrakingDistanceEnabledFactoryReset();


        // === Activating ===

        // --- Has constant braking distance activated by speed 0 ---
        bool HasConstantBrakingDistanceActivatingSpeed0 { get; }


        // --- Is constant braking distance activated by speed 0 ---

        bool IsConstantBrakingDistanceActivatingSpeed0 { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the speed 0 trigger.
        /// </summary>
        ConfigurationVariable[] IsConstantBrakingDistanceActivatingSpeed0Cv { get; }
        /// <summary>
        /// Restores only the speed 0 trigger.
        /// </summary>
        [DebuggerHidden]
        void IsConstantBrakingDistanceActivatingSpeed0FactoryReset();


        // --- Has constant braking distance activated by ABV ---
        bool HasConstantBrakingDistanceActivatingAbc { get; }


        // --- Is constant braking distance activated by ABV ---
        bool IsConstantBrakingDistanceActivatingAbc { get; set; }
        /// <summary>
        /// Despite the Abc suffix in the name, the section comment calls this the ABV trigger.
        /// </summary>
        ConfigurationVariable[] IsConstantBrakingDistanceActivatingAbcCv { get; }
        /// <summary>
        /// Restores only this trigger.
        /// </summary>
        [DebuggerHidden]
        void IsConstantBrakingDistanceActivatingAbcFactoryReset();


        // --- Has constant braking distance activated by current polarity on DC ---
        bool HasConstantBrakingDistanceActivatingDc { get; }


        // --- Is constant braking distance activated by current polarity on DC ---
        bool IsConstantBrakingDistanceActivatingDc { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the DC polarity trigger.
        /// </summary>
        ConfigurationVariable[] IsConstantBrakingDistanceActivatingDcCv { get; }
        /// <summary>
        /// Restores only the DC trigger.
        /// </summary>
        [DebuggerHidden]
        void IsConstantBrakingDistanceActivatingDcFactoryReset();


        // --- Has constant braking distance activated by earth potential DCC connection ---
        bool HasConstantBrakingDistanceActivatingDcc { get; }


        // --- Is constant braking distance activated by earth potential DCC connection ---
        bool IsConstantBrakingDistanceActivatingDcc { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the DCC trigger.
        /// </summary>
        ConfigurationVariable[] IsConstantBrakingDistanceActivatingDccCv { get; }
        /// <summary>
        /// Restores only the DCC trigger.
        /// </summary>
        [DebuggerHidden]
        void IsConstantBrakingDistanceActivatingDccFactoryReset();


        // --- Has constant braking distance activated by DCC address ---
        bool HasConstantBrakingDistanceActivatingDccAddress { get; }


        // --- Is constant braking distance activated by DCC address ---
        bool IsConstantBrakingDistanceActivatingDccAddress { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the DCC address trigger.
        /// </summary>
        ConfigurationVariable[] IsConstantBrakingDistanceActivatingDccAddressCv { get; }
        /// <summary>
        /// Restores only the DCC address trigger.
        /// </summary>
        [DebuggerHidden]
        void IsConstantBrakingDistanceActivatingDccAddressFactoryReset();

        
        // === General ===

        // --- Has constant braking distance speed threshold ---

        bool HasConstantBrakingDistanceSpeedThreshold { get; }


        // --- Constant braking distance speed threshold ---

        byte ConstantBrakingDistanceSpeedThreshold { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the raw speed threshold.
        /// </summary>
        ConfigurationVariable[] ConstantBrakingDistanceSpeedThresholdCv { get; }
        /// <summary>
        /// Restores only the speed threshold.
        /// </summary>
        [DebuggerHidden]
        void ConstantBrakingDistanceSpeedThresholdFactoryReset();
        /// <summary>
        /// Upper bound for the raw threshold byte.
        /// </summary>
        uint ConstantBrakingDistanceSpeedThresholdMaximum { get; }
        /// <summary>
        /// Scales the raw threshold into display units.
        /// </summary>
        double ConstantBrakingDistanceSpeedThresholdMultiplier { get; }


        // --- Has constant braking distance speed ---

        bool HasConstantBrakingDistanceSpeed { get; }


        // --- Constant braking distance speed ---

        byte ConstantBrakingDistanceSpeed { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the raw speed.
        /// </summary>
        ConfigurationVariable[] ConstantBrakingDistanceSpeedCv { get; }
        /// <summary>
        /// Restores only the speed.
        /// </summary>
        [DebuggerHidden]
        void ConstantBrakingDistanceSpeedFactoryReset();
        /// <summary>
        /// Upper bound for the raw speed byte.
        /// </summary>
        uint ConstantBrakingDistanceSpeedMaximum { get; }
        /// <summary>
        /// Scales the raw speed into display units.
        /// </summary>
        double ConstantBrakingDistanceSpeedMultiplier { get; }


        // --- Has constant braking distance stopping distance ---

        bool HasConstantBrakingDistanceStoppingDistance { get; }


        // --- Constant braking distance stopping distance ---

        byte ConstantBrakingDistanceStoppingDistance { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the raw stopping distance.
        /// </summary>
        ConfigurationVariable[] ConstantBrakingDistanceStoppingDistanceCv { get; }
        /// <summary>
        /// Restores only the stopping distance.
        /// </summary>
        [DebuggerHidden]
        void ConstantBrakingDistanceStoppingDistanceFactoryReset();
        /// <summary>
        /// Upper bound for the raw stopping distance byte.
        /// </summary>
        uint ConstantBrakingDistanceStoppingDistanceMaximum { get; }
        /// <summary>
        /// Distance per raw step.
        /// </summary>
        double ConstantBrakingDistanceStoppingDistanceMultiplier { get; }


        // --- Has constant braking distance alternative stopping distance ---

        bool HasConstantBrakingDistanceAlternativeStoppingDistance { get; }


        // --- Constant braking distance alternative stopping distance ---

        byte ConstantBrakingDistanceAlternativeStoppingDistance { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the alternative distance.
        /// </summary>
        ConfigurationVariable[] ConstantBrakingDistanceAlternativeStoppingDistanceCv { get; }
        /// <summary>
        /// Restores only the alternative distance.
        /// </summary>
        [DebuggerHidden]
        void ConstantBrakingDistanceAlternativeStoppingDistanceFactoryReset();
        /// <summary>
        /// Upper bound for the raw alternative distance.
        /// </summary>
        uint ConstantBrakingDistanceAlternativeStoppingDistanceMaximum { get; }
        /// <summary>
        /// Distance per raw step.
        /// </summary>
        double ConstantBrakingDistanceAlternativeStoppingDistanceMultiplier { get; }


        // --- Has constant braking distance max speed distance ---

        bool HasConstantBrakingDistanceMaxSpeedDistance { get; }


        // --- Constant braking distance max speed distance ---

        ushort ConstantBrakingDistanceMaxSpeedDistance { get; set; }
        /// <summary>
        /// This value is a ushort, so it can span more than one configuration variable.
        /// </summary>
        ConfigurationVariable[] ConstantBrakingDistanceMaxSpeedDistanceCv { get; }
        /// <summary>
        /// Restores only the max speed distance.
        /// </summary>
        [DebuggerHidden]
        void ConstantBrakingDistanceMaxSpeedDistanceFactoryReset();
        /// <summary>
        /// Upper bound for the raw ushort value.
        /// </summary>
        uint ConstantBrakingDistanceMaxSpeedDistanceMaximum { get; }
        /// <summary>
        /// Distance per raw step.
        /// </summary>
        double ConstantBrakingDistanceMaxSpeedDistanceMultiplier { get; }


        // --- Has constant braking distance slow speed distance ---

        bool HasConstantBrakingDistanceSlowSpeedDistance { get; }


        // --- Constant braking distance slow speed distance ---

        ushort ConstantBrakingDistanceSlowSpeedDistance { get; set; }
        /// <summary>
        /// This value is a ushort, so it can span more than one configuration variable.
        /// </summary>
        ConfigurationVariable[] ConstantBrakingDistanceSlowSpeedDistanceCv { get; }
        /// <summary>
        /// Restores only the slow speed distance.
        /// </summary>
        [DebuggerHidden]
        void ConstantBrakingDistanceSlowSpeedDistanceFactoryReset();
        /// <summary>
        /// Upper bound for the raw ushort value.
        /// </summary>
        uint ConstantBrakingDistanceSlowSpeedDistanceMaximum { get; }
        /// <summary>
        /// Distance per raw step.
        /// </summary>
        double ConstantBrakingDistanceSlowSpeedDistanceMultiplier { get; }


        // --- Has constant braking distance calibration slow speed ---

        bool HasConstantBrakingDistanceCalibrationSlowSpeed { get; }


        // --- Constant braking distance slow speed calibration ---

        ushort ConstantBrakingDistanceCalibrationSlowSpeed { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the slow calibration value.
        /// </summary>
        ConfigurationVariable[] ConstantBrakingDistanceCalibrationSlowSpeedCv { get; }
        /// <summary>
        /// Restores only the slow calibration.
        /// </summary>
        [DebuggerHidden]
        void ConstantBrakingDistanceCalibrationSlowSpeedFactoryReset();
        /// <summary>
        /// There is no multiplier here, so the raw value is shown as it is.
        /// </summary>
        uint ConstantBrakingDistanceCalibrationSlowSpeedMaximum { get; }


        // --- Has constant braking distance calibration high speed ---

        bool HasConstantBrakingDistanceCalibrationHighSpeed { get; }


        // --- Constant braking distance high speed calibration ---

        ushort ConstantBrakingDistanceCalibrationHighSpeed { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the high calibration value.
        /// </summary>
        ConfigurationVariable[] ConstantBrakingDistanceCalibrationHighSpeedCv { get; }
        /// <summary>
        /// Restores only the high calibration.
        /// </summary>
        [DebuggerHidden]
        void ConstantBrakingDistanceCalibrationHighSpeedFactoryReset();
        /// <summary>
        /// There is no multiplier here, so the raw value is shown as it is.
        /// </summary>
        uint ConstantBrakingDistanceCalibrationHighSpeedMaximum { get; }


        // === Constant braking distance test ===

        // --- Has constant braking distance test ---

        bool HasConstantBrakingDistanceTest { get; }


        // --- Constant braking distance test function key ---

        byte ConstantBrakingDistanceTestFunctionKey { get; set; }
        /// <summary>
        /// The attribute stops the analyzer from suggesting this member be made static.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Global")]
        ConfigurationVariable[] ConstantBrakingDistanceTestFunctionKeyCv { get; }
        /// <summary>
        /// This maximum is a byte, unlike the uint maximums elsewhere.
        /// </summary>
        byte ConstantBrakingDistanceTestFunctionKeyMaximum { get; }


        // --- Constant braking distance test method---

        void ConstantBrakingDistanceTest(ref bool isBrakingEnabled, CancellationTokenSource cancellationToken);
    }
}
