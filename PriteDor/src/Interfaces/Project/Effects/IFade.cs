/*
 * Declares the fade effect's time and out time, each with a byte value, Cv array and reset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface IFade
    {
        bool HasFadeEffect { get; }

        byte FadeEffectTime { get; set; }

        ConfigurationVariable[] FadeEffectTimeCv { get; }
        uint FadeEffectTimeMaximum { get; }
        double FadeEffectTimeMultiplier { get; }
        void FadeEffectTimeFactoryReset();

        bool HasFadeEffectOutTime { get; }

        /// <summary>
        /// Only the fade time declares a Maximum and Multiplier; the out time has just its value,
        /// Cv array and reset.
        /// </summary>
        byte FadeEffectOutTime { get; set; }

        ConfigurationVariable[] FadeEffectOutTimeCv { get; }
        void FadeEffectOutTimeFactoryReset();
    }
}
