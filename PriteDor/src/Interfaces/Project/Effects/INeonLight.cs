/*
 * Declares the neon light effect's flash time and flash count, each with a byte value,
 * ConfigurationVariable array, uint Maximum and reset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface INeonLight
    {
        bool HasNeonLightEffect { get; }

        byte NeonLightFlashTime { get; set; }
        ConfigurationVariable[] NeonLightFlashTimeCv { get; }

        uint NeonLightFlashTimeMaximum { get; }
        double NeonLightFlashTimeMultiplier { get; }

        void NeonLightFlashTimeFactoryReset();

        bool HasNeonLightFlashCount { get; }

        /// <summary>
        /// Unlike the flash time, the count declares no Multiplier.
        /// </summary>
        byte NeonLightFlashCount { get; set; }

        uint NeonLightFlashCountMaximum { get; }
        ConfigurationVariable[] NeonLightFlashCountCv { get; }

        void NeonLightFlashCountFactoryReset();
    }
}
