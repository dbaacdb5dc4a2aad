/*
 * Declares the on and off times of blink generator 3, each a byte value with its
 * ConfigurationVariable array, uint Maximum, double Multiplier and reset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface IBlinkGenerator3
    {
        /// <summary>
        /// The on time has no Has flag of its own besides this one, while the off time gets
        /// HasBlinkGenerator3OffTime.
        /// </summary>
        bool HasBlinkGenerator3 { get; }

        byte BlinkGenerator3OnTime { get; set; }
        ConfigurationVariable[] BlinkGenerator3OnTimeCv { get; }
        uint BlinkGenerator3OnTimeMaximum { get; }
        double BlinkGenerator3OnTimeMultiplier { get; }
        void BlinkGenerator3OnTimeFactoryReset();

        bool HasBlinkGenerator3OffTime { get; }
        byte BlinkGenerator3OffTime { get; set; }
        ConfigurationVariable[] BlinkGenerator3OffTimeCv { get; }

        uint BlinkGenerator3OffTimeMaximum { get; }
        double BlinkGenerator3OffTimeMultiplier { get; }

        void BlinkGenerator3OffTimeFactoryReset();
    }
}
