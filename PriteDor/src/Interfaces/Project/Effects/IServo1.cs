/*
 * Declares the settings of servo 1: byte positions A and B, a speed, the connector and function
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
    public interface IServo1
    {
        bool HasServo1 { get; }

        /// <summary>
        /// Positions A and B and the speed have no Has flag of their own, only HasServo1 above.
        /// </summary>
        byte Servo1PositionA { get; set; }

        ConfigurationVariable[] Servo1PositionACv { get; }
        uint Servo1PositionAMaximum { get; }

        byte Servo1PositionB { get; set; }

        ConfigurationVariable[] Servo1PositionBCv { get; }
        uint Servo1PositionBMaximum { get; }

        byte Servo1Speed { get; set; }

        ConfigurationVariable[] Servo1SpeedCv { get; }
        uint Servo1SpeedMaximum { get; }
        double Servo1SpeedMultiplier { get; }

        bool HasServo1MappedToConnector { get; }

        eConnectorName Servo1MappedToConnector { get; set; }

        ConfigurationVariable[] Servo1MappedToConnectorCv { get; }
        eConnectorName[] Servo1PossibleMappedToConnector { get; }

        bool HasServo1MappedToFunctionKey { get; }

        /// <summary>
        /// This is an interface reference rather than a byte, bool or enum, so it can hold null
        /// unless an implementation rules that out.
        /// </summary>
        IFunctionKey Servo1MappedToFunctionKey { get; set; }

        ConfigurationVariable[] Servo1MappedToFunctionKeyCv { get; }

        bool HasServo1ValueByConnectorState { get; }

        bool IsServo1ValueByConnectorStateEnabled { get; set; }
        ConfigurationVariable[] IsServo1ValueByConnectorStateEnabledCv { get; }

        bool HasServo1ValueByRailComConsumption { get; }

        bool IsServo1ValueByRailComConsumptionEnabled { get; set; }

        ConfigurationVariable[] IsServo1ValueByRailComConsumptionEnabledCv { get; }

        /// <summary>
        /// The chosen eConnectorLogical and its enable flag above are separate members, each with
        /// its own Cv array.
        /// </summary>
        eConnectorLogical Servo1ValueByRailComConsumption { get; set; }
        eConnectorLogical[] Servo1PossibleRailComConsumption { get; }

        ConfigurationVariable[] Servo1ValueByRailComConsumptionCv { get; }

        bool HasServo1ValueByDccAnalogChannel { get; }

        bool IsServo1ValueByDccAnalogChannelEnabled { get; set; }
        ConfigurationVariable[] IsServo1ValueByDccAnalogChannelEnabledCv { get; }

        byte Servo1ValueByDccAnalogChannel { get; set; }

        ConfigurationVariable[] Servo1ValueByDccAnalogChannelCv { get; }

        bool HasServo1PositionsSwapped { get; }

        bool IsServo1PositionsSwapped { get; set; }
        ConfigurationVariable[] IsServo1PositionsSwappedCv { get; }
    }
}
