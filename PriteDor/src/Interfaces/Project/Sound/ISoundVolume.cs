/*
 * Declares a settable minimum and maximum volume as bytes under one HasSoundVolume flag.
 */
namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundVolume
    {
        #region SOUND_VOLUME

        public bool HasSoundVolume { get; }

        public byte SoundVolumeMinimum { get; set; }

        public byte SoundVolumeMaximum { get; set; }

        #endregion SOUND_VOLUME
    }
}
