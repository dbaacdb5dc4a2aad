/*
 * Declares noise-gate settings: an overall HasSoundNoiseGate flag and four groups (attack,
 * release, close threshold and open threshold). Each group has its own Has flag, a ushort value, a
 * uint Maximum and a ConfigurationVariable array.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundNoiseGate
    {
        #region SOUND_NOISE_GATE

        #region SOUND_NOISE_GATE_GENERAL

        public bool HasSoundNoiseGate { get; }

        #endregion SOUND_NOISE_GATE_GENERAL

        #region NOISE_GATE_ATTACK

        public bool HasSoundNoiseGateAttack { get; }

        /// <summary>
        /// The value is a ushort, so it holds 0 to 65535 even though its Maximum is a uint.
        /// </summary>
        public ushort SoundNoiseGateAttack { get; set; }

        public uint SoundNoiseGateAttackMaximum { get; }

        public ConfigurationVariable[] SoundNoiseGateAttackCv { get; }

        #endregion NOISE_GATE_ATTACK

        #region NOISE_GATE_RELEASE

        public bool HasSoundNoiseGateRelease { get; }

        public ushort SoundNoiseGateRelease { get; set; }

        public uint SoundNoiseGateReleaseMaximum { get; }

        public ConfigurationVariable[] SoundNoiseGateReleaseCv { get; }

        #endregion NOISE_GATE_RELEASE

        #region NOISE_GATE_THRESHOLD_CLOSE

        /// <summary>
        /// The close and open thresholds are separate settable values, and the contract does not
        /// require one to lie above the other.
        /// </summary>
        public bool HasSoundNoiseGateThresholdClose { get; }

        public ushort SoundNoiseGateThresholdClose { get; set; }

        public uint SoundNoiseGateThresholdCloseMaximum { get; }

        public ConfigurationVariable[] SoundNoiseGateThresholdCloseCv { get; }

        #endregion NOISE_GATE_THRESHOLD_CLOSE

        #region NOISE_GATE_THRESHOLD_OPEN

        public bool HasSoundNoiseGateThresholdOpen { get; }

        public ushort SoundNoiseGateThresholdOpen { get; set; }

        public uint SoundNoiseGateThresholdOpenMaximum { get; }

        public ConfigurationVariable[] SoundNoiseGateThresholdOpenCv { get; }

        #endregion NOISE_GATE_THRESHOLD_OPEN

        #endregion SOUND_NOISE_GATE
    }
}
