/*
 * Declares the settings of servo 3: byte positions A and B, a speed, the connector and function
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
    public interface IServo3
    {
        bool HasServo3 { get; }

        /// <summary>
        /// Positions A and B and the speed have no Has flag of their own, only HasServo3 above.
        /// </summary>
        byte Servo3PositionA { get; set; }

        ConfigurationVariable[] Servo3PositionACv { get; }
        uint Servo3PositionAMaximum { get; }

        byte Servo3PositionB { get; set; }

        ConfigurationVariable[] Servo3PositionBCv { get; }
        uint Servo3PositionBMaximum { get; }

        byte Servo3Speed { get; set; }

        ConfigurationVariable[] Servo3SpeedCv { get; }
        uint Servo3SpeedMaximum { get; }
        double Servo3SpeedMultiplier { get; }

        bool HasServo3MappedToConnector { get; }

        eConnectorName Servo3MappedToConnector { get; set; }

        ConfigurationVariable[] Servo3MappedToConnectorCv { get; }
        eConnectorName[] Servo3PossibleMappedToConnector { get; }

        bool HasServo3MappedToFunctionKey { get; }

        /// <summary>
        /// This is an interface reference rather than a byte, bool or enum, so it can hold null
        /// unless an implementation rules that out.
        /// </summary>
        IFunctionKey Servo3MappedToFunctionKey { get; set; }

        ConfigurationVariable[] Servo3MappedToFunctionKeyCv { get; }

        bool HasServo3ValueByConnectorState { get; }

        bool IsServo3ValueByConnectorStateEnabled { get; set; }
        ConfigurationVariable[] IsServo3ValueByConnectorStateEnabledCv { get; }

        bool HasServo3ValueByRailComConsumption { get; }

        bool IsServo3ValueByRailComConsumptionEnabled { get; set; }

        ConfigurationVariable[] IsServo3ValueByRailComConsumptionEnabledCv { get; }

        /// <summary>
        /// The chosen eConnectorLogical and its enable flag above are separate members, each with
        /// its own Cv array.
        /// </summary>
        eConnectorLogical Servo3ValueByRailComConsumption { get; set; }
        eConnectorLogical[] Servo3PossibleRailComConsumption { get; }

        ConfigurationVariable[] Servo3ValueByRailComConsumptionCv { get; }

        bool HasServo3ValueByDccAnalogChannel { get; }

        bool IsServo3ValueByDccAnalogChannelEnabled { get; set; }
        ConfigurationVariable[] IsServo3ValueByDccAnalogChannelEnabledCv { get; }

        byte Servo3ValueByDccAnalogChannel { get; set; }

        ConfigurationVariable[] Servo3ValueByDccAnalogChannelCv { get; }

        bool HasServo3PositionsSwapped { get; }

        bool IsServo3PositionsSwapped { get; set; }
        ConfigurationVariable[] IsServo3PositionsSwappedCv { get; }
    }
}
