using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using BrilaTor.Enums;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.BrakeControl
{
    /// <summary>
    /// ABC brake control. Each setting pairs a value, its configuration variables and a reset that
    /// restores only that setting to its factory value.
    /// </summary>
    public interface IABC
    {
        // === General ===

        // --- Has ABC brake control ---

        bool HasAbcBrakeControl { get; }


        // --- Is ABC enabled ---

        bool IsAbcEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the ABC enabled flag.
        /// </summary>
        ConfigurationVariable[] IsAbcEnabledCv { get; }
        /// <summary>
        /// DebuggerHidden makes the debugger step over this reset.
        /// </summary>
        [DebuggerHidden]
        void IsAbcEnabledFactoryReset();


        // === Track Positivety ===

        // --- Has ABC track side positiv ---

        bool HasAbcTrackSidePositiv { get; }


        // --- ABC left track decider ---

        bool IsAbcLeftTrackPositiv { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the left track polarity.
        /// </summary>
        ConfigurationVariable[] IsAbcLeftTrackPositivCv { get; }
        /// <summary>
        /// Restores only the left track polarity.
        /// </summary>
        [DebuggerHidden]
        void IsAbcLeftTrackPositivFactoryReset();


        // --- ABC right track decider ---

        bool IsAbcRightTrackPositiv { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the right track polarity.
        /// </summary>
        ConfigurationVariable[] IsAbcRightTrackPositivCv { get; }
        /// <summary>
        /// Restores only the right track polarity.
        /// </summary>
        [DebuggerHidden]
        void IsAbcRightTrackPositivFactoryReset();


        // === Brake control if decoder has detected change in directions ===

        // --- Has ABC brake control in direction ---

        bool HasAbcBrakeControlInDirection { get; }


        // --- Is ABC brake control in direction enabled ---

        bool IsAbcBrakeControlInDirectionEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the in-direction flag.
        /// </summary>
        ConfigurationVariable[] IsAbcBrakeControlInDirectionEnabledCv { get; }
        /// <summary>
        /// The reset name has no Is prefix, unlike its property.
        /// </summary>
        [DebuggerHidden]
        void AbcBrakeControlInDirectionFactoryReset();


        // === ABC brake voltage difference ===


        // --- Has ABC brake voltage difference ---
        bool HasAbcBrakeVoltageDifference { get; }


        // --- ABC brake voltage difference ---
        byte AbcBrakeVoltageDifference { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the raw voltage difference.
        /// </summary>
        ConfigurationVariable[] AbcBrakeVoltageDifferenceCv { get; }
        /// <summary>
        /// Restores only the voltage difference.
        /// </summary>
        [DebuggerHidden]
        void AbcBrakeVoltageDifferenceFactoryReset();
        /// <summary>
        /// Upper bound for the raw voltage difference byte.
        /// </summary>
        uint AbcBrakeVoltageDifferenceMaximum { get; }
        /// <summary>
        /// Base voltage combined with the scaled raw value when it is shown.
        /// </summary>
        double AbcBrakeVoltageDifferenceBaseVoltage { get; }
        /// <summary>
        /// Volts added for each raw step.
        /// </summary>
        double AbcBrakeVoltageDifferenceMultiplier { get; }


        // === Use ABV ===

        // --- Has ABC use ABV ---

        bool HasAbcUseAbv { get; }


        // --- ABC use ABV ---

        eConnectorLogical AbcUseAbv { get; set; }
        /// <summary>
        /// Valid values for AbcUseAbv; assign only one of these.
        /// </summary>
        eConnectorLogical[] AbcUseAbvPossibility { get; }


        /// <summary>
        /// Lists the configuration variables that hold the ABV connector choice.
        /// </summary>
        ConfigurationVariable[] AbcUseAbvCv { get; }
        /// <summary>
        /// Restores only the ABV choice.
        /// </summary>
        [DebuggerHidden]
        void AbcUseAbvFactoryReset();


        // === ABC Shuttle train control ===

        // --- Has ABC Shuttle train control ---

        bool HasAbcShuttleTrainControl { get; }


        // --- Is ABC shuttle train control is enabled ---

        bool IsAbcShuttleTrainControlEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the shuttle train flag.
        /// </summary>
        ConfigurationVariable[] IsAbcShuttleTrainControlEnabledCv { get; }
        /// <summary>
        /// Unlike its neighbours, this reset has no DebuggerHidden attribute.
        /// </summary>
        void IsAbcShuttleTrainControlEnabledFactoryReset();


        // === ABC slow speed ===

        // --- Has ABC slow speed ---

        bool HasAbcSlowSpeed { get; }


        // --- Has ABC drive slow at stop track ---

        bool HasAbcDriveSlowAtStopTrack { get; }


        // --- Is ABC drive slow at stop track ---

        bool IsAbcDriveSlowAtStopTrack { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsAbcDriveSlowAtStopTrackCv { get; }
        /// <summary>
        /// The reset name reads StStop, not AtStop; callers must use the name as it is spelled.
        /// </summary>
        [DebuggerHidden]
        void IsAbcDriveSlowStStopTrackFactoryReset();


        // --- ABC Slow speed left track ---

        bool IsAbcSlowSpeedLeftTrackPositiv { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the left slow speed polarity.
        /// </summary>
        ConfigurationVariable[] IsAbcSlowSpeedLeftTrackPositivCv { get; }
        /// <summary>
        /// Restores only the left slow speed polarity.
        /// </summary>
        [DebuggerHidden]
        void IsAbcSlowSpeedLeftTrackPositivFactoryReset();


        // --- ABC Slow speed right track ---

        bool IsAbcSlowSpeedRightTrackPositiv { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the right slow speed polarity.
        /// </summary>
        ConfigurationVariable[] IsAbcSlowSpeedRightTrackPositivCv { get; }
        /// <summary>
        /// Restores only the right slow speed polarity.
        /// </summary>
        [DebuggerHidden]
        void IsAbcSlowSpeedRightTrackPositivFactoryReset();


        // === ABC brake speed ===

        // --- Has ABC brake speed ---

        bool HasAbcBrakeSpeed { get; }


        // --- ABC brake speed ---

        byte AbcBrakeSpeed { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the raw brake speed.
        /// </summary>
        ConfigurationVariable[] AbcBrakeSpeedCv { get; }
        /// <summary>
        /// Restores only the brake speed.
        /// </summary>
        [DebuggerHidden]
        void AbcBrakeSpeedFactoryReset();
        /// <summary>
        /// Upper bound for the raw brake speed byte.
        /// </summary>
        uint AbcBrakeSpeedMaximum { get; }
        /// <summary>
        /// Scales the raw brake speed into display units.
        /// </summary>
        double AbcBrakeSpeedMultiplier { get; }


        // === ABC wait time on direction change ===

        // --- Has ABC wait time on direction change ---

        bool HasAbcWaitTimeOnDirectionChange { get; }


        // --- ABC wait time on direction change ---

        byte AbcWaitTimeOnDirectionChange { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the raw wait time.
        /// </summary>
        ConfigurationVariable[] AbcWaitTimeOnDirectionChangeCv { get; }
        /// <summary>
        /// Restores only the wait time.
        /// </summary>
        [DebuggerHidden]
        void AbcWaitTimeOnDirectionChangeFactoryReset();
        /// <summary>
        /// Upper bound for the raw wait time byte.
        /// </summary>
        uint AbcWaitTimeOnDirectionChangeMaximum { get; }
        /// <summary>
        /// Time per raw step; for example, a raw value of 5 with a multiplier of 0.5 shows as 2.5.
        /// </summary>
        double AbcWaitTimeOnDirectionChangeMultiplier { get; }


        // === ABC disabled in direction of trave1 ===

        // --- Has ABC disabled in direction of trave1 ---

        bool HasAbcDisabledInDirectionOfTravel { get; }


        // --- ABC disabled in direction of trave1 ---

        bool IsAbcDisabledInDirectionOfTravel { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsAbcDisabledInDirectionOfTravelCv { get; }
        /// <summary>
        /// Restores only this flag.
        /// </summary>
        [DebuggerHidden]
        void IsAbcDisabledInDirectionOfTravelFactoryReset();


        // === ABC disabled against direction of travel ===

        // --- Has ABC disabled against direction of travel ---

        bool HasAbcDisabledAgainstDirectionOfTravel { get; }


        // --- ABC disabled against direction of travel ---

        bool IsAbcDisabledAgainstDirectionOfTravel { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold this flag.
        /// </summary>
        ConfigurationVariable[] IsAbcDisabledAgainstDirectionOfTravelCv { get; }
        /// <summary>
        /// Restores only this flag.
        /// </summary>
        [DebuggerHidden]
        void IsAbcDisabledAgainstDirectionOfTravelFactoryReset();
    }
}
