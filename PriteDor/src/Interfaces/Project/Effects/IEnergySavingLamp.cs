/*
 * Declares the brightness and on time of the energy saving lamp effect, each with a byte value,
 * ConfigurationVariable array, uint Maximum, double Multiplier and reset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface IEnergySavingLamp
    {
        bool HasEnergySavingLampEffect { get; }

        byte EnergySavingLampEffectBrightness { get; set; }
        ConfigurationVariable[] EnergySavingLampEffectBrightnessCv { get; }

        uint EnergySavingLampEffectBrightnessMaximum { get; }
        double EnergySavingLampEffectBrightnessMultiplier { get; }

        void EnergySavingLampEffectBrightnessFactoryReset();

        /// <summary>
        /// The on time has no Has flag of its own; HasEnergySavingLampEffect is the only flag
        /// declared for both settings.
        /// </summary>
        byte EnergySavingLampEffectOnTime { get; set; }
        ConfigurationVariable[] EnergySavingLampEffectOnTimeCv { get; }

        uint EnergySavingLampEffectOnTimeMaximum { get; }
        double EnergySavingLampEffectOnTimeMultiplier { get; }

        void EnergySavingLampEffectOnTimeFactoryReset();
    }
}
