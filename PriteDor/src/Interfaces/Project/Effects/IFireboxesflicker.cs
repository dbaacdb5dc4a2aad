/*
 * Declares fireboxes flicker settings: a byte rhythm, a byte brightness and a bool max-brightness
 * switch, each paired with its ConfigurationVariable array.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface IFireboxesFlicker
    {
        bool HasFireboxesFlicker { get; }

        /// <summary>
        /// The rhythm declares a Maximum but no Multiplier, while the brightness declares both; no
        /// reset methods are declared here.
        /// </summary>
        byte FireboxesFlickerRhythm { get; set; }

        ConfigurationVariable[] FireboxesFlickerRhythmCv { get; }
        uint FireboxesFlickerRhythmMaximum { get; }

        byte FireboxesFlickerBrightness { get; set; }

        ConfigurationVariable[] FireboxesFlickerBrightnessCv { get; }
        uint FireboxesFlickerBrightnessMaximum { get; }
        double FireboxesFlickerBrightnessMultiplier { get; }

        bool IsFireboxesFlickerMaxBrightness { get; set; }

        ConfigurationVariable[] IsFireboxesFlickerMaxBrightnessCv { get; }
    }
}
