/*
 * Declares volume-control settings: an assignable function key, a potentiometer on/off option, and
 * three volume steps. The steps share one Maximum, one Multiplier and one reset, and each has its
 * own Has flag and ConfigurationVariable array.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundVolumeControl
    {
        #region FUNCTION_KEY

        public bool HasFunctionKeyForVolumeControl { get; }

        public IFunctionKey FunctionKeyForVolumeControl { get; set; }

        #endregion FUNCTION_KEY

        #region VOLUME_CONTROL_STEPS

        public bool HasVolumeControlSteps { get; }

        /// <summary>
        /// Maximum and Multiplier are declared once for all three steps, so the steps share one
        /// range and one scale.
        /// </summary>
        public uint VolumeControlStepsMaximum { get; }

        public double VolumeControlStepsMultiplier { get; }

        void VolumeControlStepsFactoryReset();

        #region VOLUME_CONTROL_STEP_1

        public bool HasVolumeControlStep1 { get; }

        /// <summary>
        /// Each step is a byte from 0 to 255, even though the shared Maximum is a uint.
        /// </summary>
        public byte VolumeControlStep1 { get; set; }

        public ConfigurationVariable[] VolumeControlStep1Cv { get; }

        #endregion VOLUME_CONTROL_STEP_1

        #region VOLUME_CONTROL_STEP_2

        public bool HasVolumeControlStep2 { get; }

        public byte VolumeControlStep2 { get; set; }

        public ConfigurationVariable[] VolumeControlStep2Cv { get; }

        #endregion VOLUME_CONTROL_STEP_2

        #region VOLUME_CONTROL_STEP_3

        public bool HasVolumeControlStep3 { get; }

        public byte VolumeControlStep3 { get; set; }

        public ConfigurationVariable[] VolumeControlStep3Cv { get; }

        #endregion VOLUME_CONTROL_STEP_3

        #endregion VOLUME_CONTROL_STEPS

        #region VOLUME_CONTROL_BY_POTENTIOMETER

        public bool HasVolumeControlByPotentiometer { get; }

        public bool IsVolumeControlByPotentiometer { get; set; }

        /// <summary>
        /// This array pairs with IsVolumeControlByPotentiometer, even though its name lacks the Is
        /// prefix.
        /// </summary>
        public ConfigurationVariable[] VolumeControlByPotentiometerCv { get; }
        
        #endregion VOLUME_CONTROL_BY_POTENTIOMETER
    }
}
