/*
 * Declares the on and off times of blink generator 1, each a byte value with its
 * ConfigurationVariable array, uint Maximum, double Multiplier and reset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface IBlinkGenerator1
    {
        /// <summary>
        /// The on time has no Has flag of its own besides this one, while the off time gets
        /// HasBlinkGenerator1OffTime.
        /// </summary>
        bool HasBlinkGenerator1 { get; }

        byte BlinkGenerator1OnTime { get; set; }
        ConfigurationVariable[] BlinkGenerator1OnTimeCv { get; }
        uint BlinkGenerator1OnTimeMaximum { get; }
        double BlinkGenerator1OnTimeMultiplier { get; }
        void BlinkGenerator1OnTimeFactoryReset();

        bool HasBlinkGenerator1OffTime { get; }
        byte BlinkGenerator1OffTime { get; set; }
        ConfigurationVariable[] BlinkGenerator1OffTimeCv { get; }

        uint BlinkGenerator1OffTimeMaximum { get; }
        double BlinkGenerator1OffTimeMultiplier { get; }

        void BlinkGenerator1OffTimeFactoryReset();
    }
}
