/*
 * Declares the extended motor control settings gathered under HasControlTheoryXP5_1. Each setting
 * follows one pattern: a get-only Has flag, the value property, and the ConfigurationVariable
 * array that backs it. Numeric values add a uint maximum and often a double multiplier, and a
 * FactoryReset method follows. Bool settings put an Is prefix on the value and its Cv, and their
 * reset method repeats that prefix. The motor type is the only enum setting and comes with a list
 * of offered types.
 */
using BrilaTor.Enums;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.MotorControlTheory
{
    public interface IControlTheoryXP5_1
    {
        bool HasControlTheoryXP5_1 { get; }

        bool HasControlTheoryMotorType { get; }
        /// <summary>
        /// PossibleControlTheoryMotorTypes is declared apart from the setter, so the contract does
        /// not by itself limit which eControlTheoryMotorType can be assigned.
        /// </summary>
        eControlTheoryMotorType ControlTheoryMotorType { get; set; }
        eControlTheoryMotorType[] PossibleControlTheoryMotorTypes { get; }
        ConfigurationVariable[] ControlTheoryMotorTypeCv { get; }
        void ControlTheoryMotorTypeFactoryReset();

        bool HasControlTheoryControlPackageWidth { get; }
        /// <summary>
        /// IsControlTheoryControlPackageWidth, IsControlTheoryKPeriod and
        /// IsControlTheoryIsMinMaxAdaptivEnabled are three bool switches of the same shape, and
        /// each is reset on its own.
        /// </summary>
        bool IsControlTheoryControlPackageWidth { get; set; }
        ConfigurationVariable[] IsControlTheoryControlPackageWidthCv { get; }
        void IsControlTheoryControlPackageWidthFactoryReset();

        bool HasControlTheoryKPeriod { get; }
        bool IsControlTheoryKPeriod { get; set; }
        ConfigurationVariable[] IsControlTheoryKPeriodCv { get; }
        void IsControlTheoryKPeriodFactoryReset();

        bool HasControlTheoryIsMinMaxAdaptivEnabled { get; }
        bool IsControlTheoryIsMinMaxAdaptivEnabled { get; set; }
        ConfigurationVariable[] IsControlTheoryIsMinMaxAdaptivEnabledCv { get; }
        void IsControlTheoryIsMinMaxAdaptivEnabledFactoryReset();

        bool HasControlTheoryMeasurementOffsetMotorBEMF { get; }
        /// <summary>
        /// Each byte setting from here through the falling limits declares both a maximum and a
        /// multiplier. The rising and falling limits come in Digital and Analog pairs that are set
        /// and reset independently.
        /// </summary>
        byte ControlTheoryMeasurementOffsetMotorBEMF { get; set; }
        ConfigurationVariable[] ControlTheoryMeasurementOffsetMotorBEMFCv { get; }
        uint ControlTheoryMeasurementOffsetMotorBEMFMaximum { get; }
        double ControlTheoryMeasurementOffsetMotorBEMFMultiplier { get; }
        void ControlTheoryMeasurementOffsetMotorBEMFFactoryReset();

        bool HasControlTheoryMinimumPwmPacketLength { get; }
        byte ControlTheoryMinimumPwmPacketLength { get; set; }
        ConfigurationVariable[] ControlTheoryMinimumPwmPacketLengthCv { get; }
        uint ControlTheoryMinimumPwmPacketLengthMaximum { get; }
        double ControlTheoryMinimumPwmPacketLengthMultiplier { get; }
        void ControlTheoryMinimumPwmPacketLengthFactoryReset();

        bool HasControlTheoryProportionalRisingLimitDigital { get; }
        byte ControlTheoryProportionalRisingLimitDigital { get; set; }
        ConfigurationVariable[] ControlTheoryProportionalRisingLimitDigitalCv { get; }
        uint ControlTheoryProportionalRisingLimitDigitalMaximum { get; }
        double ControlTheoryProportionalRisingLimitDigitalMultiplier { get; }
        void ControlTheoryProportionalRisingLimitDigitalFactoryReset();

        bool HasControlTheoryProportionalRisingLimitAnalog { get; }
        byte ControlTheoryProportionalRisingLimitAnalog { get; set; }
        ConfigurationVariable[] ControlTheoryProportionalRisingLimitAnalogCv { get; }
        uint ControlTheoryProportionalRisingLimitAnalogMaximum { get; }
        double ControlTheoryProportionalRisingLimitAnalogMultiplier { get; }
        void ControlTheoryProportionalRisingLimitAnalogFactoryReset();

        bool HasControlTheoryProportionalFallingLimitDigital { get; }
        byte ControlTheoryProportionalFallingLimitDigital { get; set; }
        ConfigurationVariable[] ControlTheoryProportionalFallingLimitDigitalCv { get; }
        uint ControlTheoryProportionalFallingLimitDigitalMaximum { get; }
        double ControlTheoryProportionalFallingLimitDigitalMultiplier { get; }
        void ControlTheoryProportionalFallingLimitDigitalFactoryReset();

        bool HasControlTheoryProportionalFallingLimitAnalog { get; }
        byte ControlTheoryProportionalFallingLimitAnalog { get; set; }
        ConfigurationVariable[] ControlTheoryProportionalFallingLimitAnalogCv { get; }
        uint ControlTheoryProportionalFallingLimitAnalogMaximum { get; }
        double ControlTheoryProportionalFallingLimitAnalogMultiplier { get; }
        void ControlTheoryProportionalFallingLimitAnalogFactoryReset();

        bool HasControlTheoryOffsetFastPushDown { get; }
        /// <summary>
        /// The offset fast push down and damping when slipping settings declare a maximum but no
        /// multiplier.
        /// </summary>
        byte ControlTheoryOffsetFastPushDown { get; set; }
        ConfigurationVariable[] ControlTheoryOffsetFastPushDownCv { get; }
        uint ControlTheoryOffsetFastPushDownMaximum { get; }
        void ControlTheoryOffsetFastPushDownFactoryReset();

        bool HasControlTheoryDampingWhenSlipping { get; }
        byte ControlTheoryDampingWhenSlipping { get; set; }
        ConfigurationVariable[] ControlTheoryDampingWhenSlippingCv { get; }
        uint ControlTheoryDampingWhenSlippingMaximum { get; }
        void ControlTheoryDampingWhenSlippingFactoryReset();

        bool HasControlTheoryIncreaseMinimumControlVoltage { get; }
        /// <summary>
        /// IsControlTheoryIncreaseMinimumControlVoltage and
        /// IsControlTheorySlowerAutomaticAdaptationOfParameterP are bool switches with the same Has
        /// flag, variables and reset shape as the earlier switches.
        /// </summary>
        bool IsControlTheoryIncreaseMinimumControlVoltage { get; set; }
        ConfigurationVariable[] IsControlTheoryIncreaseMinimumControlVoltageCv { get; }
        void IsControlTheoryIncreaseMinimumControlVoltageFactoryReset();

        bool HasControlTheorySlowerAutomaticAdaptationOfParameterP { get; }
        bool IsControlTheorySlowerAutomaticAdaptationOfParameterP { get; set; }
        ConfigurationVariable[] IsControlTheorySlowerAutomaticAdaptationOfParameterPCv { get; }
        void IsControlTheorySlowerAutomaticAdaptationOfParameterPFactoryReset();

        bool HasControlTheoryFlatteningCharacteristicCurveNearTargetSpeed { get; }
        uint ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedMaximum { get; }
        /// <summary>
        /// The flattening value is a uint rather than a byte, the same type as its maximum. It is
        /// the only group here whose maximum is declared before the value.
        /// </summary>
        uint ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed { get; set; }
        ConfigurationVariable[] ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedCv { get; }
        void ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedFactoryReset();

        bool HasControlTheoryDisableMotor { get; }
        /// <summary>
        /// The disable motor switch is the only group in this interface without a FactoryReset
        /// method.
        /// </summary>
        bool IsControlTheoryDisableMotor { get; set; }
        ConfigurationVariable[] IsControlTheoryDisableMotorCv { get; }
    }
}
