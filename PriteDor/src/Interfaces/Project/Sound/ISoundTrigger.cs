/*
 * Declares a sound trigger's offset and gain under one HasSoundTrigger flag; each is a byte with a
 * uint Maximum, a double Multiplier and a ConfigurationVariable array.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundTrigger
    {
        #region SOUND_TRIGGER

        #region SOUND_TRIGGER_GENERAL

        public bool HasSoundTrigger { get; }

        #endregion SOUND_TRIGGER_GENERAL

        #region TRIGGER_OFFSET

        /// <summary>
        /// The offset is a byte, so it stays within 0 to 255 whatever its Maximum reports.
        /// </summary>
        public byte SoundTriggerOffset { get; set; }

        public uint SoundTriggerOffsetMaximum { get; }

        public double SoundTriggerOffsetMultiplier { get; }

        public ConfigurationVariable[] SoundTriggerOffsetCv { get; }

        #endregion TRIGGER_OFFSET

        #region TRIGGER_GAIN

        public byte SoundTriggerGain { get; set; }

        public uint SoundTriggerGainMaximum { get; }

        public double SoundTriggerGainMultiplier { get; }

        public ConfigurationVariable[] SoundTriggerGainCv { get; }

        #endregion TRIGGER_GAIN

        #endregion SOUND_TRIGGER
    }
}
