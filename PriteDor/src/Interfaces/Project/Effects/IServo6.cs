/*
 * Declares the settings for one servo output of a decoder project. Each setting is a value
 * property paired with the ConfigurationVariable array that backs it. Optional settings carry a
 * get-only Has flag, numeric ones add a uint maximum, and the speed also adds a double multiplier.
 * Unlike the motor control interfaces, this contract declares no factory reset methods.
 */
using BrilaTor.Enums;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface IServo6
    {
        bool HasServo6 { get; }
        /// <summary>
        /// Position A and position B have the same shape: a byte value, its variables and its own
        /// maximum. IsServo6PositionsSwapped, at the end of the interface, is a separate switch
        /// with its own variables.
        /// </summary>
        byte Servo6PositionA { get; set; }
        ConfigurationVariable[] Servo6PositionACv { get; }
        uint Servo6PositionAMaximum { get; }
        byte Servo6PositionB { get; set; }
        ConfigurationVariable[] Servo6PositionBCv { get; }
        uint Servo6PositionBMaximum { get; }
        byte Servo6Speed { get; set; }
        ConfigurationVariable[] Servo6SpeedCv { get; }
        uint Servo6SpeedMaximum { get; }
        double Servo6SpeedMultiplier { get; }
        bool HasServo6MappedToConnector { get; }
        /// <summary>
        /// Servo6PossibleMappedToConnector is a separate array of connector names, and nothing in
        /// the contract itself ties this setter to that list.
        /// </summary>
        eConnectorName Servo6MappedToConnector { get; set; }
        ConfigurationVariable[] Servo6MappedToConnectorCv { get; }
        eConnectorName[] Servo6PossibleMappedToConnector { get; }
        bool HasServo6MappedToFunctionKey { get; }
        IFunctionKey Servo6MappedToFunctionKey { get; set; }
        ConfigurationVariable[] Servo6MappedToFunctionKeyCv { get; }
        /// <summary>
        /// Three value sources follow: connector state, RailCom consumption and Dcc analog channel.
        /// Each has its own Has flag, an enable switch and variables, and the latter two also carry
        /// a value with its own variables.
        /// </summary>
        bool HasServo6ValueByConnectorState { get; }
        bool IsServo6ValueByConnectorStateEnabled { get; set; }
        ConfigurationVariable[] IsServo6ValueByConnectorStateEnabledCv { get; }
        bool HasServo6ValueByRailComConsumption { get; }
        bool IsServo6ValueByRailComConsumptionEnabled { get; set; }
        ConfigurationVariable[] IsServo6ValueByRailComConsumptionEnabledCv { get; }
        eConnectorLogical Servo6ValueByRailComConsumption { get; set; }
        eConnectorLogical[] Servo6PossibleRailComConsumption { get; }
        ConfigurationVariable[] Servo6ValueByRailComConsumptionCv { get; }
        bool HasServo6ValueByDccAnalogChannel { get; }
        bool IsServo6ValueByDccAnalogChannelEnabled { get; set; }
        ConfigurationVariable[] IsServo6ValueByDccAnalogChannelEnabledCv { get; }
        byte Servo6ValueByDccAnalogChannel { get; set; }
        ConfigurationVariable[] Servo6ValueByDccAnalogChannelCv { get; }
        bool HasServo6PositionsSwapped { get; }
        bool IsServo6PositionsSwapped { get; set; }
        ConfigurationVariable[] IsServo6PositionsSwappedCv { get; }
    }
}
