/*
 * Declares the on and off times of blink generator 4, each a byte value with its
 * ConfigurationVariable array, uint Maximum, double Multiplier and reset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface IBlinkGenerator4
    {
        /// <summary>
        /// The on time has no Has flag of its own besides this one, while the off time gets
        /// HasBlinkGenerator4OffTime.
        /// </summary>
        bool HasBlinkGenerator4 { get; }

        byte BlinkGenerator4OnTime { get; set; }
        ConfigurationVariable[] BlinkGenerator4OnTimeCv { get; }
        uint BlinkGenerator4OnTimeMaximum { get; }
        double BlinkGenerator4OnTimeMultiplier { get; }
        void BlinkGenerator4OnTimeFactoryReset();

        bool HasBlinkGenerator4OffTime { get; }
        byte BlinkGenerator4OffTime { get; set; }
        ConfigurationVariable[] BlinkGenerator4OffTimeCv { get; }

        uint BlinkGenerator4OffTimeMaximum { get; }
        double BlinkGenerator4OffTimeMultiplier { get; }

        void BlinkGenerator4OffTimeFactoryReset();
    }
}
