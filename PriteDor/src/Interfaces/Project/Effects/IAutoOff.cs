/*
 * Declares two auto-off effect settings, a time and a speed, each with a Has flag, byte value,
 * ConfigurationVariable array, uint Maximum, double Multiplier and reset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    /// <summary>
    /// With no access modifier the interface is internal, visible only inside its own assembly.
    /// </summary>
    interface IAutoOff
    {
        bool HasAutoOffEffectTime { get; }

        byte AutoOffEffectTime { get; set; }
        ConfigurationVariable[] AutoOffEffectTimeCv { get; }

        uint AutoOffEffectTimeMaximum { get; }

        double AutoOffEffectTimeMultiplier { get; }
        void AutoOffEffectTimeFactoryReset();

        bool HasAutoOffEffectSpeed { get; }

        byte AutoOffEffectSpeed { get; set; }
        ConfigurationVariable[] AutoOffEffectSpeedCv { get; }

        uint AutoOffEffectSpeedMaximum { get; }

        double AutoOffEffectSpeedMultiplier { get; }

        void AutoOffEffectSpeedFactoryReset();
    }
}
