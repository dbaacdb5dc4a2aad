/*
 * Declares sound-ducking attack and release times as ushort values, each with a ushort Maximum and
 * a ConfigurationVariable array, under a single HasSoundDucking flag; listeners can follow changes
 * through INotifyPropertyChanged.
 */
using System.ComponentModel;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundDucking : INotifyPropertyChanged
    {
        #region SOUND_DUCKING

        #region ATTACK_TIME

        public bool HasSoundDucking { get; }

        public ushort SoundDuckingAttack { get; set; }

        public ushort SoundDuckingAttackMaximum { get; }

        public ConfigurationVariable[] SoundDuckingAttackCv { get; }

        #endregion ATTACK_TIME

        #region RELEASE_TIME

        public ushort SoundDuckingRelease { get; set; }

        public ushort SoundDuckingReleaseMaximum { get; }

        public ConfigurationVariable[] SoundDuckingReleaseCv { get; }

        #endregion RELEASE_TIME

        #endregion SOUND_DUCKING
    }
}
