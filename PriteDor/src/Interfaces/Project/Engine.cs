/*
 * Declares the engine settings a project can expose, grouped by topic. The topics are direction,
 * minimum, medium and maximum voltage, acceleration and deceleration rates, signed speed
 * adjustments, forward and reverse trim, wait time on direction change, and the choice of speed
 * curve with 28 individual steps. Most groups share one shape: a read-only Has or Can flag, a
 * value with getter and setter, a Maximum and a Multiplier, a ConfigurationVariable array, and a
 * parameterless FactoryReset. The same file declares IEquipmentSensors, which hands out an array
 * of IEquipmentSensor objects, each implementing property-change notification.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project
{
    /// <summary>
    /// Every FactoryReset here is a void method with no arguments, so the restored value can only
    /// be seen by reading the matching property afterwards.
    /// </summary>
    public interface IEngineBase
    { 

        #region direction

        /// <summary>
        /// A top-level read-only flag; the direction group adds its own CanEngineDirectionToggled
        /// flag, so the two are separate members for a caller to check.
        /// </summary>
        bool HasEngine
        { get; }

        bool CanEngineDirectionToggled
        { get; }
        /// <summary>
        /// One of two boolean settings in this interface, the other being
        /// UseExtendedSpeedCharacteristics; neither declares a Maximum or Multiplier.
        /// </summary>
        bool IsEngineDirectionToggled
        { get; set; }
        /// <summary>
        /// Returned as an array, so one setting may be backed by more than one
        /// ConfigurationVariable; every Cv member in these interfaces has the same array type.
        /// </summary>
        ConfigurationVariable[] IsEngineDirectionToggledCv
        { get; }
        void IsEngineDirectionToggledFactoryReset();

        #endregion


        #region Voltages

        #region Minimum

        bool HasEngineVoltageMinimum
        { get; }

        /// <summary>
        /// The value is a byte, so it carries only 0 to 255 whatever the uint
        /// EngineVoltageMinimumMaximum reports; the medium and maximum voltages use the same byte
        /// and uint pairing.
        /// </summary>
        byte EngineVoltageMinimum
        { get; set; }
        uint EngineVoltageMinimumMaximum
        { get; }
        double EngineVoltageMinimumMultiplier
        { get; }
        ConfigurationVariable[] EngineVoltageMinimumCv
        { get; }
        void EngineVoltageMinimumFactoryReset();

        #endregion

        #region medium

        bool HasEngineVoltageMedium
        { get; }

        byte EngineVoltageMedium
        { get; set; }
        uint EngineVoltageMediumMaximum
        { get; }
        double EngineVoltageMediumMultiplier
        { get; }
        ConfigurationVariable[] EngineVoltageMediumCv
        { get; }
        void EngineVoltageMediumFactoryReset();

        #endregion

        #region Maximum

        bool HasEngineVoltageMaximum
        { get; }

        byte EngineVoltageMaximum
        { get; set; }
        uint EngineVoltageMaximumMaximum
        { get; }
        double EngineVoltageMaximumMultiplier
        { get; }
        ConfigurationVariable[] EngineVoltageMaximumCv
        { get; }
        void EngineVoltageMaximumFactoryReset();

        #endregion

        #region Maximum alternativ

        /// <summary>
        /// Unlike the other voltage groups, this one splits the value into forward and backward
        /// bytes, each with its own Cv array, and declares no Maximum, Multiplier or FactoryReset.
        /// </summary>
        bool HasEngineVoltageMaximumAlternativ
        { get; }

        byte EngineVoltageMaximumAlternativeForward
        { get; set; }
        ConfigurationVariable[] EngineVoltageMaximumAlternativeForwardCv
        { get; }

        byte EngineVoltageMaximumAlternativeBackward
        { get; set; }
        ConfigurationVariable[] EngineVoltageMaximumAlternativeBackwardCv
        { get; }

        #endregion


        #endregion

        #region Speed rate't

        #region Acceleration

        bool HasSpeedRateAcceleration
        { get; }

        /// <summary>
        /// Acceleration and deceleration rates follow the voltage pattern: a byte value with a uint
        /// Maximum, a double Multiplier, a Cv array and a reset each.
        /// </summary>
        byte SpeedRateAcceleration
        { get; set; }
        uint SpeedRateAccelerationMaximum
        { get; }
        double SpeedRateAccelerationMultiplier
        { get; }
        ConfigurationVariable[] SpeedRateAccelerationCv
        { get; }
        void SpeedRateAccelerationFactoryReset();

        #endregion

        #region Deceleration

        bool HasSpeedRateDeceleration
        { get; }

        byte SpeedRateDeceleration
        { get; set; }
        uint SpeedRateDecelerationMaximum
        { get; }
        double SpeedRateDecelerationMultiplier
        { get; }
        ConfigurationVariable[] SpeedRateDecelerationCv
        { get; }
        void SpeedRateDecelerationFactoryReset();

        #endregion

        #region Smooth Acceleration

        bool HasSpeedRateSmoothAcceleration
        { get; }

        /// <summary>
        /// Smooth acceleration keeps the byte value, Maximum, Cv array and reset but declares no
        /// Multiplier.
        /// </summary>
        byte SpeedRateSmoothAcceleration
        { get; set; }
        uint SpeedRateSmoothAccelerationMaximum
        { get; }
        ConfigurationVariable[] SpeedRateSmoothAccelerationCv
        { get; }
        void SpeedRateSmoothAccelerationFactoryReset();

        #endregion

        #endregion

        #region Speed adjust't

        #region Acceleration

        bool HasSpeedAdjustAcceleration
        { get; }

        /// <summary>
        /// Speed adjustments are signed ints with their own Minimum, the only settings in this
        /// interface with an explicit lower bound, so negative values fit whenever that Minimum is
        /// below zero.
        /// </summary>
        int SpeedAdjustAcceleration
        { get; set; }
        int SpeedAdjustAccelerationMinimum
        { get; }
        int SpeedAdjustAccelerationMaximum
        { get; }
        double SpeedAdjustAccelerationMultiplier
        { get; }
        ConfigurationVariable[] SpeedAdjustAccelerationCv
        { get; }
        void SpeedAdjustAccelerationFactoryReset();

        #endregion

        #region Deceleration

        bool HasSpeedAdjustDeceleration
        { get; }

        /// <summary>
        /// Same int, Minimum, Maximum and Multiplier shape as the acceleration adjustment above.
        /// </summary>
        int SpeedAdjustDeceleration
        { get; set; }
        int SpeedAdjustDecelerationMinimum
        { get; }
        int SpeedAdjustDecelerationMaximum
        { get; }
        double SpeedAdjustDecelerationMultiplier
        { get; }
        ConfigurationVariable[] SpeedAdjustDecelerationCv
        { get; }
        void SpeedAdjustDecelerationFactoryReset();

        #endregion

        #endregion


        #region speed trim
        
        #region forward

        bool HasSpeedTrimForward
        { get; }

        /// <summary>
        /// Forward and reverse trims are separate byte settings, each with its own Maximum,
        /// Multiplier, Cv array and reset.
        /// </summary>
        byte SpeedTrimForward
        { get; set; }
        uint SpeedTrimForwardMaximum
        { get; }
        double SpeedTrimForwardMultiplier
        { get; }
        ConfigurationVariable[] SpeedTrimForwardCv
        { get; }
        void SpeedTrimForwardFactoryReset();

        #endregion

        #region reverse

        bool HasSpeedTrimReverse
        { get; }

        byte SpeedTrimReverse
        { get; set; }
        uint SpeedTrimReverseMaximum
        { get; }
        double SpeedTrimReverseMultiplier
        { get; }
        ConfigurationVariable[] SpeedTrimReverseCv
        { get; }
        void SpeedTrimReverseFactoryReset();

        #endregion

        #endregion


        #region wait time

        bool HasWaitTimeOnDirectionChange
        { get; }

        /// <summary>
        /// The wait time is a uint rather than a byte, so its range is not held to 0 to 255; its
        /// Maximum is a uint as well.
        /// </summary>
        uint WaitTimeOnDirectionChange
        { get; set; }
        ConfigurationVariable[] WaitTimeOnDirectionChangeCv
        { get; }
        uint WaitTimeOnDirectionChangeMaximum
        { get; }
        double WaitTimeOnDirectionChangeMultiplier
        { get; }
        void WaitTimeOnDirectionChangeFactoryReset();

        #endregion


        #region Speed charasteristics

        bool HasUsedInternalSpeedCharacteristics
        { get; }

        /// <summary>
        /// Selected by a byte value; this setting declares no Maximum or Multiplier, only its Cv
        /// array and reset.
        /// </summary>
        byte UsedInternalSpeedCharacteristics
        { get; set; }
        ConfigurationVariable[] UsedInternalSpeedCharacteristicsCv
        { get; }
        void UsedInternalSpeedCharacteristicsFactoryReset();

        bool HasUseExtendedSpeedCharacteristics
        { get; }

        /// <summary>
        /// A boolean switch with its own Cv array and reset; the read-only
        /// ExtendedSpeedDependsOnEngineVoltageSettings beside it has neither a setter nor a Cv
        /// array.
        /// </summary>
        bool UseExtendedSpeedCharacteristics
        { get; set; }
        bool ExtendedSpeedDependsOnEngineVoltageSettings
        { get; }
        ConfigurationVariable[] UseExtendedSpeedCharacteristicsCv
        { get; }
        void UseExtendedSpeedCharacteristicsFactoryReset();

        #region steps

        /// <summary>
        /// One Maximum and one Multiplier serve all 28 steps, and ExtendedSpeedStepsFactoryReset is
        /// the only reset for them, so the steps are reset together rather than one at a time.
        /// </summary>
        uint SpeedStepsMaximum
        { get; }
        double SpeedStepsMultiplier
        { get; }
        void ExtendedSpeedStepsFactoryReset();

        /// <summary>
        /// Steps 1 to 28 each have a byte value and their own Cv array, but no per-step Maximum,
        /// Multiplier or reset.
        /// </summary>
        byte SpeedStep1
        { get; set; }
        ConfigurationVariable[] SpeedStep1Cv
        { get; }

        byte SpeedStep2
        { get; set; }
        ConfigurationVariable[] SpeedStep2Cv
        { get; }

        byte SpeedStep3
        { get; set; }
        ConfigurationVariable[] SpeedStep3Cv
        { get; }

        byte SpeedStep4
        { get; set; }
        ConfigurationVariable[] SpeedStep4Cv
        { get; }

        byte SpeedStep5
        { get; set; }
        ConfigurationVariable[] SpeedStep5Cv
        { get; }

        byte SpeedStep6
        { get; set; }
        ConfigurationVariable[] SpeedStep6Cv
        { get; }

        byte SpeedStep7
        { get; set; }
        ConfigurationVariable[] SpeedStep7Cv
        { get; }

        byte SpeedStep8
        { get; set; }
        ConfigurationVariable[] SpeedStep8Cv
        { get; }

        byte SpeedStep9
        { get; set; }
        ConfigurationVariable[] SpeedStep9Cv
        { get; }

        byte SpeedStep10
        { get; set; }
        ConfigurationVariable[] SpeedStep10Cv
        { get; }

        byte SpeedStep11
        { get; set; }
        ConfigurationVariable[] SpeedStep11Cv
        { get; }

        byte SpeedStep12
        { get; set; }
        ConfigurationVariable[] SpeedStep12Cv
        { get; }

        byte SpeedStep13
        { get; set; }
        ConfigurationVariable[] SpeedStep13Cv
        { get; }

        byte SpeedStep14
        { get; set; }
        ConfigurationVariable[] SpeedStep14Cv
        { get; }

        byte SpeedStep15
        { get; set; }
        ConfigurationVariable[] SpeedStep15Cv
        { get; }

        byte SpeedStep16
        { get; set; }
        ConfigurationVariable[] SpeedStep16Cv
        { get; }

        byte SpeedStep17
        { get; set; }
        ConfigurationVariable[] SpeedStep17Cv
        { get; }

        byte SpeedStep18
        { get; set; }
        ConfigurationVariable[] SpeedStep18Cv
        { get; }

        byte SpeedStep19
        { get; set; }
        ConfigurationVariable[] SpeedStep19Cv
        { get; }

        byte SpeedStep20
        { get; set; }
        ConfigurationVariable[] SpeedStep20Cv
        { get; }

        byte SpeedStep21
        { get; set; }
        ConfigurationVariable[] SpeedStep21Cv
        { get; }

        byte SpeedStep22
        { get; set; }
        ConfigurationVariable[] SpeedStep22Cv
        { get; }

        byte SpeedStep23
        { get; set; }
        ConfigurationVariable[] SpeedStep23Cv
        { get; }

        byte SpeedStep24
        { get; set; }
        ConfigurationVariable[] SpeedStep24Cv
        { get; }

        byte SpeedStep25
        { get; set; }
        ConfigurationVariable[] SpeedStep25Cv
        { get; }

        byte SpeedStep26
        { get; set; }
        ConfigurationVariable[] SpeedStep26Cv
        { get; }

        byte SpeedStep27
        { get; set; }
        ConfigurationVariable[] SpeedStep27Cv
        { get; }

        byte SpeedStep28
        { get; set; }
        ConfigurationVariable[] SpeedStep28Cv
        { get; }

        #endregion

        #endregion

    }


     
    /// <summary>
    /// HasSensorsLiveState is a flag for the whole collection, separate from the HasLiveState that
    /// each sensor reports.
    /// </summary>
    public interface IEquipmentSensors
    {
        bool HasEquipmentSensors
        { get; }

        IEquipmentSensor[] GetEquipmentSensors();
 
        bool HasSensorsLiveState
        { get; }
    }
    /// <summary>
    /// Sensors implement INotifyPropertyChanged, so a view can subscribe to their changes;
    /// LiveState has only a getter.
    /// </summary>
    public interface IEquipmentSensor: System.ComponentModel.INotifyPropertyChanged
    {

        bool HasName
        { get; }

        /// <summary>
        /// Name can be set but has no Cv array, unlike IsInverted below.
        /// </summary>
        string Name
        { get; set; }

        bool HasIsInverted
        { get; }
        bool IsInverted
        { get; set; }
        ConfigurationVariable[] IsInvertedCv
        { get; }
 
        bool HasLiveState
        { get; }
        bool LiveState
        { get; }
    }
}
