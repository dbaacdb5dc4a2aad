/*
 * Declares a randomizer range as minimum and maximum ushort values, each with a uint upper limit
 * and a ConfigurationVariable array, under one HasSoundRandomizer flag.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundRandomizer
    {
        #region SOUND_RANDOMIZER

        public bool HasSoundRandomizer { get; }

        /// <summary>
        /// The minimum and the maximum values share this single Multiplier.
        /// </summary>
        public double SoundRandomizerMultiplier { get; }

        #region RANDOMIZER_MINIMUM

        public ushort SoundRandomizerMinimum { get; set; }

        public uint SoundRandomizerMinimumMaximum { get; }

        public ConfigurationVariable[] SoundRandomizerMinimumCv { get; }

        #endregion RANDOMIZER_MINIMUM

        #region RANDOMIZER_MAXIMUM

        public ushort SoundRandomizerMaximum { get; set; }

        public uint SoundRandomizerMaximumMaximum { get; }

        public ConfigurationVariable[] SoundRandomizerMaximumCv { get; }

        #endregion RANDOMIZER_MAXIMUM

        #endregion SOUND_RANDOMIZER
    }
}
