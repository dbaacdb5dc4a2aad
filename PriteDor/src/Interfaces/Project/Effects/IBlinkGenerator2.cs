/*
 * Declares the on and off times of blink generator 2, each a byte value with its
 * ConfigurationVariable array, uint Maximum, double Multiplier and reset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface IBlinkGenerator2
    {
        /// <summary>
        /// The on time has no Has flag of its own besides this one, while the off time gets
        /// HasBlinkGenerator2OffTime.
        /// </summary>
        bool HasBlinkGenerator2 { get; }

        byte BlinkGenerator2OnTime { get; set; }
        ConfigurationVariable[] BlinkGenerator2OnTimeCv { get; }
        uint BlinkGenerator2OnTimeMaximum { get; }
        double BlinkGenerator2OnTimeMultiplier { get; }
        void BlinkGenerator2OnTimeFactoryReset();

        bool HasBlinkGenerator2OffTime { get; }
        byte BlinkGenerator2OffTime { get; set; }
        ConfigurationVariable[] BlinkGenerator2OffTimeCv { get; }

        uint BlinkGenerator2OffTimeMaximum { get; }
        double BlinkGenerator2OffTimeMultiplier { get; }

        void BlinkGenerator2OffTimeFactoryReset();
    }
}
