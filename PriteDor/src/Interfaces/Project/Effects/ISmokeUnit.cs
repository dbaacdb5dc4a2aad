/*
 * Declares the smoke unit settings of a decoder project. Each setting pairs a value property with
 * the ConfigurationVariable array behind it, and most add a get-only Has flag, a uint maximum and
 * a double multiplier. No factory reset methods are declared.
 */
using BrilaTor.Enums;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface ISmokeUnit
    {
        bool HasSmokeUnit { get; }
        bool HasSmokeUnitWaitingTime { get; }
        /// <summary>
        /// The waiting time and the starting time are ushort, unlike the byte settings that follow
        /// them.
        /// </summary>
        ushort SmokeUnitWaitingTime { get; set; }
        ConfigurationVariable[] SmokeUnitWaitingTimeCv { get; }
        uint SmokeUnitWaitingTimeMaximum { get; }
        double SmokeUnitWaitingTimeMultiplier { get; }
        bool HasSmokeUnitStartingTime { get; }
        ushort SmokeUnitStartingTime { get; set; }
        ConfigurationVariable[] SmokeUnitStartingTimeCv { get; }
        uint SmokeUnitStartingTimeMaximum { get; }
        double SmokeUnitStartingTimeMultiplier { get; }
        bool HasSmokeUnitLoadThreshold { get; }
        byte SmokeUnitLoadThreshold { get; set; }
        ConfigurationVariable[] SmokeUnitLoadThresholdCv { get; }
        uint SmokeUnitLoadThresholdMaximum { get; }
        bool HasSmokeUnitPwmDrivingMode { get; }
        byte SmokeUnitPwmDrivingMode { get; set; }
        ConfigurationVariable[] SmokeUnitPwmDrivingModeCv { get; }
        uint SmokeUnitPwmDrivingModeMaximum { get; }
        double SmokeUnitPwmDrivingModeMultiplier { get; }
        bool HasSmokeUnitPwmIdleMode { get; }
        byte SmokeUnitPwmIdleMode { get; set; }
        ConfigurationVariable[] SmokeUnitPwmIdleModeCv { get; }
        uint SmokeUnitPwmIdleModeMaximum { get; }
        double SmokeUnitPwmIdleModeMultiplier { get; }
        /// <summary>
        /// The connector choice has no Has flag of its own, and SmokeUnitPossibleConnector lists
        /// the connector names offered alongside it.
        /// </summary>
        eConnectorName SmokeUnitConnector { get; set; }
        ConfigurationVariable[] SmokeUnitConnectorCv { get; }
        eConnectorName[] SmokeUnitPossibleConnector { get; }
    }
}
