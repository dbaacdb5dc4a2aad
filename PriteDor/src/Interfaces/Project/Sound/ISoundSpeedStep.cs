/*
 * Declares a sound speed conversion curve as 40 numbered byte properties, SoundSpeedStep1 to
 * SoundSpeedStep40, with a get-only count and one reset for the whole curve. Curve squeal and
 * brake noise each add a ushort value, a ushort Maximum, a double Multiplier, a
 * ConfigurationVariable array and a reset. The curve steps declare no ConfigurationVariable arrays
 * of their own.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundSpeedStep
    {
        #region SOUND_SPEED_STEPS

        public bool HasSoundSpeedSteps { get; }

        /// <summary>
        /// SoundSpeedStepsCount is get-only and kept apart from the 40 step properties, which are
        /// declared whatever the count is; each step is a byte from 0 to 255.
        /// </summary>
        public byte SoundSpeedStepsCount { get; }

        #region CURVE_SOUND_SPEED_CONVERSION

        /// <summary>
        /// The steps are individual properties, not an array, so reading or writing the curve by
        /// index needs a mapping from each index to a property name.
        /// </summary>
        public byte SoundSpeedStep1 { get; set; }

        public byte SoundSpeedStep2 { get; set; }

        public byte SoundSpeedStep3 { get; set; }

        public byte SoundSpeedStep4 { get; set; }

        public byte SoundSpeedStep5 { get; set; }

        public byte SoundSpeedStep6 { get; set; }

        public byte SoundSpeedStep7 { get; set; }

        public byte SoundSpeedStep8 { get; set; }

        public byte SoundSpeedStep9 { get; set; }

        public byte SoundSpeedStep10 { get; set; }

        public byte SoundSpeedStep11 { get; set; }

        public byte SoundSpeedStep12 { get; set; }

        public byte SoundSpeedStep13 { get; set; }

        public byte SoundSpeedStep14 { get; set; }

        public byte SoundSpeedStep15 { get; set; }

        public byte SoundSpeedStep16 { get; set; }

        public byte SoundSpeedStep17 { get; set; }

        public byte SoundSpeedStep18 { get; set; }

        public byte SoundSpeedStep19 { get; set; }

        public byte SoundSpeedStep20 { get; set; }

        public byte SoundSpeedStep21 { get; set; }

        public byte SoundSpeedStep22 { get; set; }

        public byte SoundSpeedStep23 { get; set; }

        public byte SoundSpeedStep24 { get; set; }

        public byte SoundSpeedStep25 { get; set; }

        public byte SoundSpeedStep26 { get; set; }

        public byte SoundSpeedStep27 { get; set; }

        public byte SoundSpeedStep28 { get; set; }

        public byte SoundSpeedStep29 { get; set; }

        public byte SoundSpeedStep30 { get; set; }

        public byte SoundSpeedStep31 { get; set; }

        public byte SoundSpeedStep32 { get; set; }

        public byte SoundSpeedStep33 { get; set; }

        public byte SoundSpeedStep34 { get; set; }

        public byte SoundSpeedStep35 { get; set; }

        public byte SoundSpeedStep36 { get; set; }

        public byte SoundSpeedStep37 { get; set; }

        public byte SoundSpeedStep38 { get; set; }

        public byte SoundSpeedStep39 { get; set; }

        public byte SoundSpeedStep40 { get; set; }

        #endregion CURVE_SOUND_SPEED_CONVERSION

        /// <summary>
        /// A single reset covers the whole curve; there is no reset for an individual step.
        /// </summary>
        void SoundSpeedStepsFactoryReset();

        #region WAV_SPEED_CURVE_SQUEAL_GENERATION

        public bool HasSoundSpeedCurveSqueal { get; }

        /// <summary>
        /// Squeal uses a ushort value with a ushort Maximum, unlike the byte curve steps.
        /// </summary>
        public ushort SoundSpeedCurveSqueal { get; set; }

        public ushort SoundSpeedCurveSquealMaximum { get; }

        public double SoundSpeedCurveSquealMultiplier { get; }

        public ConfigurationVariable[] SoundSpeedCurveSquealCv { get; }

        #endregion WAV_SPEED_CURVE_SQUEAL_GENERATION

        void SoundSpeedCurveSquealFactoryReset();

        #region WAV_SPEED_CURVE_SQUEAL_BRAKE_NOISE

        public bool HasSoundSpeedBrakeNoise { get; }

        /// <summary>
        /// Brake noise has the same five-member shape as squeal and its own reset below.
        /// </summary>
        public ushort SoundSpeedBrakeNoise { get; set; }

        public ushort SoundSpeedBrakeNoiseMaximum { get; }

        public double SoundSpeedBrakeNoiseMultiplier { get; }

        public ConfigurationVariable[] SoundSpeedBrakeNoiseCv { get; }

        #endregion WAV_SPEED_CURVE_SQUEAL_BRAKE_NOISE

        void SoundSpeedBrakeNoiseFactoryReset();

        #endregion SOUND_SPEED_STEPS
    }
}
