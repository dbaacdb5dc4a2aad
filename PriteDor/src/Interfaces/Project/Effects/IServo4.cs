/*
 * Declares the settings of servo 4: byte positions A and B, a speed, the connector and function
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
    public interface IServo4
    {
        bool HasServo4 { get; }

        /// <summary>
        /// Positions A and B and the speed have no Has flag of their own, only HasServo4 above.
        /// </summary>
        byte Servo4PositionA { get; set; }

        ConfigurationVariable[] Servo4PositionACv { get; }
        uint Servo4PositionAMaximum { get; }

        byte Servo4PositionB { get; set; }

        ConfigurationVariable[] Servo4PositionBCv { get; }
        uint Servo4PositionBMaximum { get; }

        byte Servo4Speed { get; set; }

        ConfigurationVariable[] Servo4SpeedCv { get; }
        uint Servo4SpeedMaximum { get; }
        double Servo4SpeedMultiplier { get; }

        bool HasServo4MappedToConnector { get; }

        eConnectorName Servo4MappedToConnector { get; set; }

        ConfigurationVariable[] Servo4MappedToConnectorCv { get; }
        eConnectorName[] Servo4PossibleMappedToConnector { get; }

        bool HasServo4MappedToFunctionKey { get; }

        /// <summary>
        /// This is an interface reference rather than a byte, bool or enum, so it can hold null
        /// unless an implementation rules that out.
        /// </summary>
        IFunctionKey Servo4MappedToFunctionKey { get; set; }

        ConfigurationVariable[] Servo4MappedToFunctionKeyCv { get; }

        bool HasServo4ValueByConnectorState { get; }

        bool IsServo4ValueByConnectorStateEnabled { get; set; }
        ConfigurationVariable[] IsServo4ValueByConnectorStateEnabledCv { get; }

        bool HasServo4ValueByRailComConsumption { get; }

        bool IsServo4ValueByRailComConsumptionEnabled { get; set; }

        ConfigurationVariable[] IsServo4ValueByRailComConsumptionEnabledCv { get; }

        /// <summary>
        /// The chosen eConnectorLogical and its enable flag above are separate members, each with
        /// its own Cv array.
        /// </summary>
        eConnectorLogical Servo4ValueByRailComConsumption { get; set; }
        eConnectorLogical[] Servo4PossibleRailComConsumption { get; }

        ConfigurationVariable[] Servo4ValueByRailComConsumptionCv { get; }

        bool HasServo4ValueByDccAnalogChannel { get; }

        bool IsServo4ValueByDccAnalogChannelEnabled { get; set; }
        ConfigurationVariable[] IsServo4ValueByDccAnalogChannelEnabledCv { get; }

        byte Servo4ValueByDccAnalogChannel { get; set; }

        ConfigurationVariable[] Servo4ValueByDccAnalogChannelCv { get; }

        bool HasServo4PositionsSwapped { get; }

        bool IsServo4PositionsSwapped { get; set; }
        ConfigurationVariable[] IsServo4PositionsSwappedCv { get; }
    }
}
