/*
 * Declares the shunting tango settings a project can expose: one on/off switch and five byte
 * settings, a speed and four push or pull times. Each byte setting has the same shape: a read-only
 * Has flag, a read/write value, the ConfigurationVariable array it maps to, a uint Maximum, a
 * double Multiplier and a parameterless FactoryReset. The interface only declares these members,
 * so each implementation decides how a value moves to and from its Cv array.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.BrakeControl
{
    public interface IShuntingTango
    {
        bool HasShuntingTango { get; }

        bool IsShuntingTangoEnabled { get; set; }
        ConfigurationVariable[] IsShuntingTangoEnabledCv { get; }

        void IsShuntingTangoEnabledFactoryReset();

        bool HasShuntingTangoSpeed { get; }

        /// <summary>
        /// The byte type already limits the value to 0 through 255, whatever
        /// ShuntingTangoSpeedMaximum reports.
        /// </summary>
        byte ShuntingTangoSpeed { get; set; }
        ConfigurationVariable[] ShuntingTangoSpeedCv { get; }

        uint ShuntingTangoSpeedMaximum { get; }
        double ShuntingTangoSpeedMultiplier { get; }

        void ShuntingTangoSpeedFactoryReset();

        bool HasShuntingTangoTimePush { get; }

        byte ShuntingTangoTimePush { get; set; }

        ConfigurationVariable[] ShuntingTangoTimePushCv { get; }

        uint ShuntingTangoTimePushMaximum { get; }
        double ShuntingTangoTimePushMultiplier { get; }

        void ShuntingTangoTimePushFactoryReset();

        bool HasShuntingTangoTimePull { get; }

        byte ShuntingTangoTimePull { get; set; }

        ConfigurationVariable[] ShuntingTangoTimePullCv { get; }

        uint ShuntingTangoTimePullMaximum { get; }
        double ShuntingTangoTimePullMultiplier { get; }

        void ShuntingTangoTimePullFactoryReset();

        /// <summary>
        /// Pull connect and pull disconnect are settings separate from the plain pull time above,
        /// each with its own flag, Cv array and reset.
        /// </summary>
        bool HasShuntingTangoTimePullConnect { get; }

        byte ShuntingTangoTimePullConnect { get; set; }

        ConfigurationVariable[] ShuntingTangoTimePullConnectCv { get; }

        uint ShuntingTangoTimePullConnectMaximum { get; }
        double ShuntingTangoTimePullConnectMultiplier { get; }

        void ShuntingTangoTimePullConnectFactoryReset();

        bool HasShuntingTangoTimePullDisconnect { get; }

        byte ShuntingTangoTimePullDisconnect { get; set; }

        ConfigurationVariable[] ShuntingTangoTimePullDisconnectCv { get; }

        uint ShuntingTangoTimePullDisconnectMaximum { get; }
        double ShuntingTangoTimePullDisconnectMultiplier { get; }

        void ShuntingTangoTimePullDisconnectFactoryReset();
    }
}
