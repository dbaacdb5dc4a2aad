/*
 * Declares two optional extensions to the engine's rate settings: a second and a third
 * acceleration and deceleration pair. Each pair repeats the IEngineBase rate shape, with the
 * ordinal built into every member name: a Has flag, a byte value with getter and setter, a uint
 * Maximum, a double Multiplier, a ConfigurationVariable array and a parameterless FactoryReset.
 * The two interfaces are separate from IEngineBase and from each other, so a type can implement
 * either one or both.
 */
namespace PriteDor.Interfaces.Project
{
    public interface IEngineSpeedRate2
    {
        #region Acceleration 2

        bool HasSpeedRateAcceleration2
        { get; }

        /// <summary>
        /// A byte, so it carries only 0 to 255 regardless of the uint Maximum below.
        /// </summary>
        byte SpeedRateAcceleration2
        { get; set; }
        /// <summary>
        /// The engine speed rate acceleration 2 maximum.
        /// </summary>
        uint SpeedRateAcceleration2Maximum
        { get; }
        /// <summary>
        /// The engine speed rate acceleration 2 multiplier, value to convert from data byte to time value.
        /// </summary>
        double SpeedRateAcceleration2Multiplier
        { get; }
        Models.ConfigurationVariable[] SpeedRateAcceleration2Cv
        { get; }
        void SpeedRateAcceleration2FactoryReset();

        #endregion

        #region deceleration 2

        bool HasSpeedRateDeceleration2
        { get; }

        byte SpeedRateDeceleration2
        { get; set; }
        uint SpeedRateDeceleration2Maximum
        { get; }
        double SpeedRateDeceleration2Multiplier
        { get; }
        Models.ConfigurationVariable[] SpeedRateDeceleration2Cv
        { get; }
        void SpeedRateDeceleration2FactoryReset();

        #endregion
    }

    /// <summary>
    /// Mirrors IEngineSpeedRate2 member for member, with the suffix 3.
    /// </summary>
    public interface IEngineSpeedRate3
    {
        #region acceleration 3

        bool HasSpeedRateAcceleration3
        { get; }

        byte SpeedRateAcceleration3
        { get; set; }
        uint SpeedRateAcceleration3Maximum
        { get; }
        double SpeedRateAcceleration3Multiplier
        { get; }
        Models.ConfigurationVariable[] SpeedRateAcceleration3Cv
        { get; }
        void SpeedRateAcceleration3FactoryReset();

        #endregion

        #region deceleration 3

        bool HasSpeedRateDeceleration3
        { get; }

        byte SpeedRateDeceleration3
        { get; set; }
        uint SpeedRateDeceleration3Maximum
        { get; }
        double SpeedRateDeceleration3Multiplier
        { get; }
        Models.ConfigurationVariable[] SpeedRateDeceleration3Cv
        { get; }
        void SpeedRateDeceleration3FactoryReset();

        #endregion
    }
}
