/*
 * Declares a minimum and a maximum pitch under one HasSoundPitch flag; each is a ushort with a
 * uint upper limit and a ConfigurationVariable array.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundPitch
    {
        #region SOUND_PITCH

        public bool HasSoundPitch { get; }

        #region PITCH_MINIMUM

        public ushort SoundPitchMinimum { get; set; }

        public uint SoundPitchMinimumMaximum { get; }

        public ConfigurationVariable[] SoundPitchMinimumCv { get; }

        #endregion PITCH_MINIMUM

        #region PITCH_MAXIMUM

        public ushort SoundPitchMaximum { get; set; }

        /// <summary>
        /// SoundPitchMaximumMaximum is the upper limit for the maximum-pitch value, in the same way
        /// as SoundPitchMinimumMaximum is for the minimum.
        /// </summary>
        public uint SoundPitchMaximumMaximum { get; }

        public ConfigurationVariable[] SoundPitchMaximumCv { get; }

        #endregion PITCH_MAXIMUM

        #endregion SOUND_PITCH
    }
}
