/*
 * Declares the settings of servo 5: byte positions A and B, a speed, the connector and function
 * key it is mapped to, three switches that pick where its value comes from (connector state,
 * RailCom consumption or a Dcc analog channel), and a positions-swapped switch. Each setting pairs
 * a value with its ConfigurationVariable array, and every setting after the speed has its own Has
 * flag. The connector and RailCom consumption choices each come with an array listing the
 * eConnectorName or eConnectorLogical values offered for them.
 */
using BrilaTor.Enums;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface IServo5
    {
        bool HasServo5 { get; }

        /// <summary>
        /// Positions A and B and the speed have no Has flag of their own, only HasServo5 above.
        /// </summary>
        byte Servo5PositionA { get; set; }

        ConfigurationVariable[] Servo5PositionACv { get; }
        uint Servo5PositionAMaximum { get; }

        byte Servo5PositionB { get; set; }

        ConfigurationVariable[] Servo5PositionBCv { get; }
        uint Servo5PositionBMaximum { get; }

        byte Servo5Speed { get; set; }

        ConfigurationVariable[] Servo5SpeedCv { get; }
        uint Servo5SpeedMaximum { get; }
        double Servo5SpeedMultiplier { get; }

        bool HasServo5MappedToConnector { get; }

        eConnectorName Servo5MappedToConnector { get; set; }

        ConfigurationVariable[] Servo5MappedToConnectorCv { get; }
        eConnectorName[] Servo5PossibleMappedToConnector { get; }

        bool HasServo5MappedToFunctionKey { get; }

        /// <summary>
        /// This is an interface reference rather than a byte, bool or enum, so it can hold null
        /// unless an implementation rules that out.
        /// </summary>
        IFunctionKey Servo5MappedToFunctionKey { get; set; }

        ConfigurationVariable[] Servo5MappedToFunctionKeyCv { get; }

        bool HasServo5ValueByConnectorState { get; }

        bool IsServo5ValueByConnectorStateEnabled { get; set; }
        ConfigurationVariable[] IsServo5ValueByConnectorStateEnabledCv { get; }

        bool HasServo5ValueByRailComConsumption { get; }

        bool IsServo5ValueByRailComConsumptionEnabled { get; set; }

        ConfigurationVariable[] IsServo5ValueByRailComConsumptionEnabledCv { get; }

        /// <summary>
        /// The chosen eConnectorLogical and its enable flag above are separate members, each with
        /// its own Cv array.
        /// </summary>
        eConnectorLogical Servo5ValueByRailComConsumption { get; set; }
        eConnectorLogical[] Servo5PossibleRailComConsumption { get; }

        ConfigurationVariable[] Servo5ValueByRailComConsumptionCv { get; }

        bool HasServo5ValueByDccAnalogChannel { get; }

        bool IsServo5ValueByDccAnalogChannelEnabled { get; set; }
        ConfigurationVariable[] IsServo5ValueByDccAnalogChannelEnabledCv { get; }

        byte Servo5ValueByDccAnalogChannel { get; set; }

        ConfigurationVariable[] Servo5ValueByDccAnalogChannelCv { get; }

        bool HasServo5PositionsSwapped { get; }

        bool IsServo5PositionsSwapped { get; set; }
        ConfigurationVariable[] IsServo5PositionsSwappedCv { get; }
    }
}
