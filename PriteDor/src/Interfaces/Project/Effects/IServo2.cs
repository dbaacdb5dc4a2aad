/*
 * Declares the settings of servo 2: byte positions A and B, a speed, the connector and function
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
    public interface IServo2
    {
        bool HasServo2 { get; }

        /// <summary>
        /// Positions A and B and the speed have no Has flag of their own, only HasServo2 above.
        /// </summary>
        byte Servo2PositionA { get; set; }

        ConfigurationVariable[] Servo2PositionACv { get; }
        uint Servo2PositionAMaximum { get; }

        byte Servo2PositionB { get; set; }

        ConfigurationVariable[] Servo2PositionBCv { get; }
        uint Servo2PositionBMaximum { get; }

        byte Servo2Speed { get; set; }

        ConfigurationVariable[] Servo2SpeedCv { get; }
        uint Servo2SpeedMaximum { get; }
        double Servo2SpeedMultiplier { get; }

        bool HasServo2MappedToConnector { get; }

        eConnectorName Servo2MappedToConnector { get; set; }

        ConfigurationVariable[] Servo2MappedToConnectorCv { get; }
        eConnectorName[] Servo2PossibleMappedToConnector { get; }

        bool HasServo2MappedToFunctionKey { get; }

        /// <summary>
        /// This is an interface reference rather than a byte, bool or enum, so it can hold null
        /// unless an implementation rules that out.
        /// </summary>
        IFunctionKey Servo2MappedToFunctionKey { get; set; }

        ConfigurationVariable[] Servo2MappedToFunctionKeyCv { get; }

        bool HasServo2ValueByConnectorState { get; }

        bool IsServo2ValueByConnectorStateEnabled { get; set; }
        ConfigurationVariable[] IsServo2ValueByConnectorStateEnabledCv { get; }

        bool HasServo2ValueByRailComConsumption { get; }

        bool IsServo2ValueByRailComConsumptionEnabled { get; set; }

        ConfigurationVariable[] IsServo2ValueByRailComConsumptionEnabledCv { get; }

        /// <summary>
        /// The chosen eConnectorLogical and its enable flag above are separate members, each with
        /// its own Cv array.
        /// </summary>
        eConnectorLogical Servo2ValueByRailComConsumption { get; set; }
        eConnectorLogical[] Servo2PossibleRailComConsumption { get; }

        ConfigurationVariable[] Servo2ValueByRailComConsumptionCv { get; }

        bool HasServo2ValueByDccAnalogChannel { get; }

        bool IsServo2ValueByDccAnalogChannelEnabled { get; set; }
        ConfigurationVariable[] IsServo2ValueByDccAnalogChannelEnabledCv { get; }

        byte Servo2ValueByDccAnalogChannel { get; set; }

        ConfigurationVariable[] Servo2ValueByDccAnalogChannelCv { get; }

        bool HasServo2PositionsSwapped { get; }

        bool IsServo2PositionsSwapped { get; set; }
        ConfigurationVariable[] IsServo2PositionsSwappedCv { get; }
    }
}
