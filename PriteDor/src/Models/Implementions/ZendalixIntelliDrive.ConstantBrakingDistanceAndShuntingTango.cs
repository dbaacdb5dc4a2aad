using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Timer = System.Timers.Timer;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Zendalix IntelliDrive decoder.
    /// </summary>
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic, IABC, IDC, IConstantBrakingDistance, IShuntingTango, IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade,
                                      IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, IEngineDirectCurrent, ILissy,
                                      IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        #region ConfigurationVariables

        #region ABC (Adaptive Brake Control)

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public virtual void IsConstantBrakingDistanceActivatingAbcFactoryReset()
        {
            IsConstantBrakingDistanceActivatingAbcConfigurationVariable.Value = IsConstantBrakingDistanceActivatingAbcConfigurationVariable.DefaultValue;
        }

        #endregion ABC (Adaptive Brake Control)

        #region DC

        /// <summary>
        /// Has ConstantBrakingDistanceActivatingDc?
        /// </summary>
        public bool HasConstantBrakingDistanceActivatingDc => true;

        /// <summary>
        /// ConstantBrakingDistanceActivatingDc's ConfigurationVariable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsConstantBrakingDistanceActivatingDcConfigurationVariable => isConstantBrakingDistanceActivatingDcConfigurationVariable ?? (isConstantBrakingDistanceActivatingDcConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x8F, BrilaTor.Enums.eConfigurationVariableType.Intellimatic1, "Konstanter Bremsweg in cm", "0: aus, 1: DC Bremsen", 0x00));

        /// <summary>
        /// is ConstantBrakingDistanceActivatingDc?
        /// </summary>
        public bool IsConstantBrakingDistanceActivatingDc
        {
            // Only 1 or 0 is ever written. The getter treats any nonzero byte as on, so a value of
            // 2 already on the decoder still reads as on.
            set => IsConstantBrakingDistanceActivatingDcConfigurationVariable.Value = (byte)(value ? 1 : 0);
            // When the value is unread (null), the default 0 is used, which reads as off.
            get => (IsConstantBrakingDistanceActivatingDcConfigurationVariable.Value ?? IsConstantBrakingDistanceActivatingDcConfigurationVariable.DefaultValue) > 0;
        }

        /// <summary>
        /// Get ConstantBrakingDistanceActivatingDc's ConfigurationVariable array.
        /// </summary>
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingDcCv
        {
            get
            {
                return new[]
                {
                    new ConfigurationVariable( IsConstantBrakingDistanceActivatingDcConfigurationVariable, true )
                };
            }
        }

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public virtual void IsConstantBrakingDistanceActivatingDcFactoryReset()
        {
            IsConstantBrakingDistanceActivatingDcConfigurationVariable.Value = IsConstantBrakingDistanceActivatingDcConfigurationVariable.DefaultValue;
        }

        #endregion DC

        #region DCC

        /// <summary>
        /// Has ConstantBrakingDistanceActivatingDcc?
        /// </summary>
        public bool HasConstantBrakingDistanceActivatingDcc => true;

        /// <summary>
        /// ConstantBrakingDistanceActivatingDcc's ConfigurationVariable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsConstantBrakingDistanceActivatingDccConfigurationVariable => isConstantBrakingDistanceActivatingDccConfigurationVariable ?? (isConstantBrakingDistanceActivatingDccConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x8F, BrilaTor.Enums.eConfigurationVariableType.Intellimatic2, "Konstanter Bremsweg in cm", "0: aus, 1: DCC Bremsen", 0x00));

        /// <summary>
        /// is ConstantBrakingDistanceActivatingDcc?
        /// </summary>
        public bool IsConstantBrakingDistanceActivatingDcc
        {
            // Only 1 or 0 is written here, the same as for the DC switch.
            set => IsConstantBrakingDistanceActivatingDccConfigurationVariable.Value = (byte)(value ? 1 : 0);
            // An unread value falls back to the default 0, which reads as off.
            get => (IsConstantBrakingDistanceActivatingDccConfigurationVariable.Value ?? IsConstantBrakingDistanceActivatingDccConfigurationVariable.DefaultValue) > 0;
        }

        /// <summary>
        /// Get ConstantBrakingDistanceActivatingDcc's ConfigurationVariable array.
        /// </summary>
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingDccCv
        {
            get
            {
                return new[]
                {
                    new ConfigurationVariable( IsConstantBrakingDistanceActivatingDccConfigurationVariable, true )
                };
            }
        }

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public virtual void IsConstantBrakingDistanceActivatingDccFactoryReset()
        {
            IsConstantBrakingDistanceActivatingDccConfigurationVariable.Value = IsConstantBrakingDistanceActivatingDccConfigurationVariable.DefaultValue;
        }

        #endregion DCC


        #region 141 Speed Treshold

        /// <summary>
        /// ConstantBrakingDistance speed treshold configuration variable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceSpeedThresholdConfigurationVariable => constantBrakingDistanceSpeedThresholdConfigurationVariable ?? (constantBrakingDistanceSpeedThresholdConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x8A, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Constant Braking Distance", "Speed Threshold", 0x00));

        /// <summary>
        /// ConstantBrakingDistance speed treshold.
        /// </summary>
        public byte ConstantBrakingDistanceSpeedThreshold
        {
            // An unread value reads as the default and not as 0, which keeps the UI consistent
            // with what a factory reset would write.
            get => ConstantBrakingDistanceSpeedThresholdConfigurationVariable.Value ?? ConstantBrakingDistanceSpeedThresholdConfigurationVariable.DefaultValue;
            set => ConstantBrakingDistanceSpeedThresholdConfigurationVariable.Value = value;
        }

        /// <summary>
        /// Get ConstantBrakingDistance speed treshold cv.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceSpeedThresholdCv
        {
            get
            {
                return new[]
                {
                    new ConfigurationVariable( ConstantBrakingDistanceSpeedThresholdConfigurationVariable, true )
                };
            }
        }

        /// <summary>
        /// Get ConstantBrakingDistance speed treshold maximum.
        /// </summary>
        public uint ConstantBrakingDistanceSpeedThresholdMaximum => 0xFF;

        /// <summary>
        /// Get ConstantBrakingDistance speed treshold multiplier.
        /// </summary>
        public double ConstantBrakingDistanceSpeedThresholdMultiplier => 0.39215686;

        /// <summary>
        /// Reset to default value
        /// </summary>
        public virtual void ConstantBrakingDistanceSpeedThresholdFactoryReset()
        {
            ConstantBrakingDistanceSpeedThresholdConfigurationVariable.Value = ConstantBrakingDistanceSpeedThresholdConfigurationVariable.DefaultValue;
        }

        #region NOT IMPLEMENTED: ConstantBrakingDistanceSlowSpeedDistance

        /// <summary>
        /// Has ConstantBrakingDistance slow speed distance?
        /// </summary>
        public bool HasConstantBrakingDistanceSlowSpeedDistance { get; }

        /// <summary>
        /// ConstantBrakingDistance slow speed distance in cm.
        /// </summary>
        public UInt16 ConstantBrakingDistanceSlowSpeedDistance
        {
            // This always reads 0, and the setter below only raises change notification and stores
            // nothing.
            get => 0;
            set => OnPropertyChanged(nameof(ConstantBrakingDistanceSlowSpeedDistance));
        }

        /// <summary>
        /// Get ConstantBrakingDistance slow speed distance cv.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceSlowSpeedDistanceCv { get; }

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public void ConstantBrakingDistanceSlowSpeedDistanceFactoryReset()
        {
        }

        #endregion NOT IMPLEMENTED: ConstantBrakingDistanceSlowSpeedDistance

        #region NOT IMPLEMENTED: ConstantBrakingDistanceCalibrationSlowSpeed

        /// <summary>
        /// Has ConstantBrakingDistance calibration slow speed?
        /// </summary>
        public bool HasConstantBrakingDistanceCalibrationSlowSpeed { get; }

        /// <summary>
        /// ConstantBrakingDistance calibration slow speed in cm.
        /// </summary>
        public UInt16 ConstantBrakingDistanceCalibrationSlowSpeed
        {
            // This always reads 0. Setting it only notifies listeners.
            get => 0;
            set => OnPropertyChanged(nameof(ConstantBrakingDistanceCalibrationSlowSpeed));
        }

        /// <summary>
        /// Get ConstantBrakingDistance calibration slow speed cv.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceCalibrationSlowSpeedCv { get; }

        /// <summary>
        /// Get ConstantBrakingDistance calibration slow speed maximum.
        /// </summary>
        public uint ConstantBrakingDistanceCalibrationSlowSpeedMaximum { get; }

        /// <summary>
        /// Reset to default value
        /// </summary>
        public virtual void ConstantBrakingDistanceCalibrationSlowSpeedFactoryReset()
        {
        }

        #endregion NOT IMPLEMENTED: ConstantBrakingDistanceCalibrationSlowSpeed

        #region NOT IMPLEMENTED: ConstantBrakingDistanceSpeed

        /// <summary>
        /// Has ConstantBrakingDistance speed?
        /// </summary>
        public bool HasConstantBrakingDistanceSpeed { get; }

        /// <summary>
        /// ConstantBrakingDistance speed in cm/s.
        /// </summary>
        public byte ConstantBrakingDistanceSpeed
        {
            // This always reads 0. Setting it only notifies listeners.
            get => 0;
            set => OnPropertyChanged(nameof(ConstantBrakingDistanceSpeed));
        }

        /// <summary>
        /// Get ConstantBrakingDistance speed cv.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceSpeedCv { get; }

        /// <summary>
        /// Get ConstantBrakingDistance speed maximum.
        /// </summary>
        public uint ConstantBrakingDistanceSpeedMaximum { get; }

        /// <summary>
        /// Reset to default value
        /// </summary>
        public virtual void ConstantBrakingDistanceSpeedFactoryReset()
        {
        }

        #endregion NOT IMPLEMENTED: ConstantBrakingDistanceSpeed

        #region NOT IMPLEMENTED: ConstantBrakingDistanceCalibrationHighSpeed

        /// <summary>
        /// Has ConstantBrakingDistance calibration high speed?
        /// </summary>
        public bool HasConstantBrakingDistanceCalibrationHighSpeed { get; }

        /// <summary>
        /// ConstantBrakingDistance calibration high speed in cm.
        /// </summary>
        public UInt16 ConstantBrakingDistanceCalibrationHighSpeed
        {
            // This always reads 0. Setting it only notifies listeners.
            get => 0;
            set => OnPropertyChanged(nameof(ConstantBrakingDistanceCalibrationHighSpeed));
        }

        /// <summary>
        /// Get ConstantBrakingDistance calibration high speed cv.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceCalibrationHighSpeedCv { get; }

        /// <summary>
        /// Get ConstantBrakingDistance calibration high speed maximum.
        /// </summary>
        public uint ConstantBrakingDistanceCalibrationHighSpeedMaximum { get; }

        /// <summary>
        /// Reset to default value
        /// </summary>
        public virtual void ConstantBrakingDistanceCalibrationHighSpeedFactoryReset()
        {
        }

        #endregion NOT IMPLEMENTED: ConstantBrakingDistanceCalibrationHighSpeed

        #region NOT IMPLEMENTED: IsConstantBrakingDistanceActivatingDccAddress

        /// <summary>
        /// Has IsConstantBrakingDistanceActivatingDccAddress?
        /// </summary>
        public bool HasConstantBrakingDistanceActivatingDccAddress { get; }

        /// <summary>
        /// Is IsConstantBrakingDistanceActivatingDccAddress?
        /// </summary>
        public bool IsConstantBrakingDistanceActivatingDccAddress
        {
            // This always reads false. Setting it only notifies listeners, so a bound switch snaps
            // back.
            get => false;
            set => OnPropertyChanged(nameof(IsConstantBrakingDistanceActivatingDccAddress));
        }

        /// <summary>
        /// Get IsConstantBrakingDistanceActivatingDccAddress's ConfigurationVariable array.
        /// </summary>
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingDccAddressCv { get; }

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public void IsConstantBrakingDistanceActivatingDccAddressFactoryReset()
        {
        }

        #endregion NOT IMPLEMENTED: IsConstantBrakingDistanceActivatingDccAddress

        #region NOT IMPLEMENTED: ConstantBrakingDistanceTestFunctionKey

        /// <summary>
        /// Has ConstantBrakingDistance test?
        /// </summary>
        public bool HasConstantBrakingDistanceTest { get; }

        /// <summary>
        /// ConstantBrakingDistance test function key.
        /// </summary>
        public byte ConstantBrakingDistanceTestFunctionKey
        {
            // This always reads 0. Setting it only notifies listeners.
            get => 0;
            set => OnPropertyChanged(nameof(ConstantBrakingDistanceTestFunctionKey));
        }

        /// <summary>
        /// Get ConstantBrakingDistance test function key maximum.
        /// </summary>
        public byte ConstantBrakingDistanceTestFunctionKeyMaximum { get; }

        /// <summary>
        /// Get ConstantBrakingDistance test function key's ConfigurationVariable array.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceTestFunctionKeyCv { get; }

        /// <summary>
        /// Test ConstantBrakingDistance.
        /// </summary>
        public void ConstantBrakingDistanceTest(ref bool isBrakingEnabled, System.Threading.CancellationTokenSource cancellationToken)
        {
        }

        #endregion NOT IMPLEMENTED: ConstantBrakingDistanceTestFunctionKey

        #endregion 141 Speed Treshold

        #region 142 0-255 Distance Treshold

        /// <summary>
        /// ConstantBrakingDistance distance treshold 1 / 2 configuration variable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceStoppingDistanceConfigurationVariable => constantBrakingDistanceStoppingDistanceConfigurationVariable ?? (constantBrakingDistanceStoppingDistanceConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x8B, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Constant Braking Distance", "Stopping Distance", 50));

        /// <summary>
        /// ConstantBrakingDistance distance treshold 1 / 2 in cm.
        /// </summary>
        public byte ConstantBrakingDistanceStoppingDistance
        {
            // An unread value reads as the default 50 cm.
            get => ConstantBrakingDistanceStoppingDistanceConfigurationVariable.Value ?? ConstantBrakingDistanceStoppingDistanceConfigurationVariable.DefaultValue;
            set => ConstantBrakingDistanceStoppingDistanceConfigurationVariable.Value = value;
        }

        /// <summary>
        /// Get ConstantBrakingDistance distance treshold 1 / 2 cv.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceStoppingDistanceCv
        {
            get
            {
                return new[]
                {
                    new ConfigurationVariable( ConstantBrakingDistanceStoppingDistanceConfigurationVariable, true )
                };
            }
        }

        /// <summary>
        /// Get ConstantBrakingDistance distance treshold 1 / 2 maximum.
        /// </summary>
        public uint ConstantBrakingDistanceStoppingDistanceMaximum => 0xFF;

        /// <summary>
        /// Get ConstantBrakingDistance distance treshold 1 / 2 multiplier.
        /// </summary>
        public double ConstantBrakingDistanceStoppingDistanceMultiplier => 1;

        /// <summary>
        /// Reset to default value
        /// </summary>
        public virtual void ConstantBrakingDistanceStoppingDistanceFactoryReset()
        {
            ConstantBrakingDistanceStoppingDistanceConfigurationVariable.Value = ConstantBrakingDistanceStoppingDistanceConfigurationVariable.DefaultValue;
        }


        /// <summary>
        /// ConstantBrakingDistance distance treshold 2 / 2 configuration variable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable => constantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable ?? (constantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x8C, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Constant Braking Distance", "Alternative Stopping Distance", 25));

        /// <summary>
        /// ConstantBrakingDistance distance treshold 2 / 2 in cm.
        /// </summary>
        public byte ConstantBrakingDistanceAlternativeStoppingDistance
        {
            // An unread value reads as the default 25 cm.
            get => ConstantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable.Value ?? ConstantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable.DefaultValue;
            set => ConstantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable.Value = value;
        }

        /// <summary>
        /// Get ConstantBrakingDistance distance treshold 2 / 2 cv.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceAlternativeStoppingDistanceCv
        {
            get
            {
                // The single CV is given alone, so it is read and written independently of the
                // main stopping distance.
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable( ConstantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable, true )
                };
            }
        }

        /// <summary>
        /// Get ConstantBrakingDistance distance treshold 2 / 2 maximum.
        /// </summary>
        public uint ConstantBrakingDistanceAlternativeStoppingDistanceMaximum => 0xFF;

        /// <summary>
        /// Get ConstantBrakingDistance distance treshold 2 / 2 multiplier.
        /// </summary>
        public double ConstantBrakingDistanceAlternativeStoppingDistanceMultiplier => 1;

        /// <summary>
        /// Reset to default value
        /// </summary>
        public virtual void ConstantBrakingDistanceAlternativeStoppingDistanceFactoryReset()
        {
            ConstantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable.Value = ConstantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable.DefaultValue;
        }

        #endregion 142 0-255 Distance Treshold
        #region 143 256 - 510 Distance Treshold

        /// <summary>
        /// ConstantBrakingDistance max speed distance 1 / 2 configuration variable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceMaxSpeedDistance141ConfigurationVariable => constantBrakingDistanceMaxSpeedDistance141ConfigurationVariable ?? (constantBrakingDistanceMaxSpeedDistance141ConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x8D, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Constant Braking Distance", "Max Speed Distance 1/2", 40));

        /// <summary>
        /// ConstantBrakingDistance max speed distance 2 / 2 configuration variable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceMaxSpeedDistance142ConfigurationVariable => constantBrakingDistanceMaxSpeedDistance142ConfigurationVariable ?? (constantBrakingDistanceMaxSpeedDistance142ConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 0x8E, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Constant Braking Distance", "Max Speed Distance 2/2", 0x00));

        /// <summary>
        /// ConstantBrakingDistance max speed distance in cm.
        /// </summary>
        public UInt16 ConstantBrakingDistanceMaxSpeedDistance
        {
            // Reads the distance as the sum of CV 0x8D and CV 0x8E, each taken from its value or
            // else its default. With the defaults 40 and 0 it reads 40 cm, and with 0xFF and 0x80
            // it reads 383 cm. Convert.ToUInt16 can always hold the sum, since two bytes add up to
            // at most 510.
            get => Convert.ToUInt16( ( ConstantBrakingDistanceMaxSpeedDistance141ConfigurationVariable.Value ?? ConstantBrakingDistanceMaxSpeedDistance141ConfigurationVariable.DefaultValue ) + ( ConstantBrakingDistanceMaxSpeedDistance142ConfigurationVariable.Value ?? ConstantBrakingDistanceMaxSpeedDistance142ConfigurationVariable.DefaultValue ) );
            set
            {
                // Values up to 0xFF fit entirely into CV 0x8D. Larger values fill CV 0x8D to 0xFF
                // and put the rest into CV 0x8E, so that reading back the sum gives the same
                // number.
                if (value > 0xFF )
                {
                    // The clamp keeps the remainder within a byte, because 0x1FE - 0xFF = 0xFF.
                    // Without it, Convert.ToByte would throw for any value above 510.
                    if (value > 0x1FE)
                        value = 0x1FE;

                    ConstantBrakingDistanceMaxSpeedDistance141ConfigurationVariable.Value = 0xFF;
                    // A worked case: setting 300 stores 0xFF and 45, which reads back as 255 + 45
                    // = 300. Setting 600 is first clamped to 510 and stores 0xFF and 0xFF.
                    ConstantBrakingDistanceMaxSpeedDistance142ConfigurationVariable.Value = Convert.ToByte(value - 0xFF);
                }
                else
                {
                    // CV 0x8E is reset to zero here so that a leftover from an earlier larger
                    // value doesn't inflate the sum. For example, after 300 (0xFF and 45), setting
                    // 100 must read back as 100, not 145.
                    ConstantBrakingDistanceMaxSpeedDistance141ConfigurationVariable.Value = Convert.ToByte(value);
                    ConstantBrakingDistanceMaxSpeedDistance142ConfigurationVariable.Value = 0x00;
                }
            }
        }

        /// <summary>
        /// Get ConstantBrakingDistance max speed distance cv.
        /// </summary>
        public ConfigurationVariable[] ConstantBrakingDistanceMaxSpeedDistanceCv
        {
            get
            {
                // Both CVs go together in this order, so that reading or writing the distance
                // always covers both halves of the sum.
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable( ConstantBrakingDistanceMaxSpeedDistance141ConfigurationVariable, true ),
                    new ConfigurationVariable( ConstantBrakingDistanceMaxSpeedDistance142ConfigurationVariable, true )
                };
            }
        }

        /// <summary>
        /// Get ConstantBrakingDistance max speed distance maximum.
        /// </summary>
        public uint ConstantBrakingDistanceMaxSpeedDistanceMaximum => 0x1FE;

        /// <summary>
        /// Get ConstantBrakingDistance max speed distance multiplier.
        /// </summary>
        public double ConstantBrakingDistanceMaxSpeedDistanceMultiplier => 1;

        /// <summary>
        /// Reset to default value
        /// </summary>
        public virtual void ConstantBrakingDistanceMaxSpeedDistanceFactoryReset()
        {
            // Both halves are reset to their own defaults, 40 and 0, so the combined distance
            // returns to 40 cm.
            ConstantBrakingDistanceMaxSpeedDistance141ConfigurationVariable.Value = ConstantBrakingDistanceMaxSpeedDistance141ConfigurationVariable.DefaultValue;
            ConstantBrakingDistanceMaxSpeedDistance142ConfigurationVariable.Value = ConstantBrakingDistanceMaxSpeedDistance142ConfigurationVariable.DefaultValue;
        }

        #endregion 143 256 - 510 Distance Treshold

        #endregion ConfigurationVariables

        #region Shunting Tango

        /// <summary>
        /// Has ShuntingTango?
        /// </summary>
        public bool HasShuntingTango => true;

        /// <summary>
        /// Is ShuntingTango enabled?
        /// </summary>
        public bool IsShuntingTangoEnabled
        {
            // The enabled flag shares CV 0x87 with ShuntingTangoSpeed. Enabling writes speed 1 and
            // disabling writes 0, so toggling the flag overwrites any speed chosen earlier.
            set => ShuntingTangoSpeedConfigurationVariable.Value = (byte)( value ? 1 : 0 );
            // A null value reads as 0 here, not as DefaultValue, so an unread CV shows as
            // disabled.
            get => ShuntingTangoSpeedConfigurationVariable.Value.GetValueOrDefault() > 0;
        }

        /// <summary>
        /// Get ShuntingTango is enabled's ConfigurationVariable array.
        /// </summary>
        public ConfigurationVariable[] IsShuntingTangoEnabledCv => IsShuntingTangoEnabled ? null : ShuntingTangoSpeedCv;

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public virtual void IsShuntingTangoEnabledFactoryReset()
        {
        }

        #region ShuntingTangoSpeed

        /// <summary>
        /// Has speed?
        /// </summary>
        public bool HasShuntingTangoSpeed => true;

        /// <summary>
        /// Speed's ConfigurationVariable.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable ShuntingTangoSpeedConfigurationVariable => shuntingTangoSpeedConfigurationVariable ?? ( shuntingTangoSpeedConfigurationVariable = Decoder.GetConfigurationVariable( 0x00, 0x00, 0x87, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Shunting Tango", "Speed", 0x00 ));

        /// <summary>
        /// Speed.
        /// </summary>
        public byte ShuntingTangoSpeed
        {
            // Any byte is stored as is. A nonzero speed also turns IsShuntingTangoEnabled on,
            // since both read the same CV.
            set => ShuntingTangoSpeedConfigurationVariable.Value = value;
            // An unread value reads as 0, which matches this CV's default of 0.
            get => ShuntingTangoSpeedConfigurationVariable.Value.GetValueOrDefault();
        }

        /// <summary>
        /// Get speed's ConfigurationVariable array.
        /// </summary>
        public ConfigurationVariable[] ShuntingTangoSpeedCv
        {
            get
            {
                return new[]
                {
                    new ConfigurationVariable( ShuntingTangoSpeedConfigurationVariable, true )
                };
            }
        }

        /// <summary>
        /// Get speed's multiplier.
        /// </summary>
        public double ShuntingTangoSpeedMultiplier => 0.39215686;

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public virtual void ShuntingTangoSpeedFactoryReset()
        {
            // The default 0 also leaves IsShuntingTangoEnabled off after the reset.
            ShuntingTangoSpeedConfigurationVariable.Value = ShuntingTangoSpeedConfigurationVariable.DefaultValue;
        }

        #endregion ShuntingTangoSpeed

        #region ShuntingTangoTimePush

        /// <summary>
        /// Has time push?
        /// </summary>
        public bool HasShuntingTangoTimePush => true;

        /// <summary>
        /// Time push's ConfigurationVariable.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable ShuntingTangoTimePushConfigurationVariable => shuntingTangoTimePushConfigurationVariable ?? ( shuntingTangoTimePushConfigurationVariable = Decoder.GetConfigurationVariable( 0x00, 0x00, 0x88, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Shunting Tango", "Time Push (Value * 100ms)", 0x0A ));

        /// <summary>
        /// Get time push's ConfigurationVariable array.
        /// </summary>
        public ConfigurationVariable[] ShuntingTangoTimePushCv
        {
            get
            {
                return new[]
                {
                    new ConfigurationVariable( ShuntingTangoTimePushConfigurationVariable, true )
                };
            }
        }

        /// <summary>
        /// Time push.
        /// </summary>
        public byte ShuntingTangoTimePush
        {
            set => ShuntingTangoTimePushConfigurationVariable.Value = value;
            // An unread value falls back to the literal 0x0A rather than DefaultValue. The two
            // agree only while the default passed above stays 0x0A.
            get => ShuntingTangoTimePushConfigurationVariable.Value ?? 0x0A;
        }

        /// <summary>
        /// Get time push maximum.
        /// </summary>
        public uint ShuntingTangoTimePushMaximum => 0xFF;

        /// <summary>
        /// Get time push multiplier.
        /// </summary>
        public double ShuntingTangoTimePushMultiplier => 0.1;

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public virtual void ShuntingTangoTimePushFactoryReset()
        {
            ShuntingTangoTimePushConfigurationVariable.Value = ShuntingTangoTimePushConfigurationVariable.DefaultValue;
        }

        #endregion ShuntingTangoTimePush

        #region ShuntingTangoTimePull

        /// <summary>
        /// Has time pull?
        /// </summary>
        public bool HasShuntingTangoTimePull => true;

        /// <summary>
        /// Time pull's ConfigurationVariable.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable ShuntingTangoTimePullConfigurationVariable => shuntingTangoTimePullConfigurationVariable ?? ( shuntingTangoTimePullConfigurationVariable = Decoder.GetConfigurationVariable( 0x00, 0x00, 0x89, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Shunting Tango", "Time Pull (Value * 100 ms)", 0x0A ) );

        /// <summary>
        /// Get time pull's ConfigurationVariable array.
        /// </summary>
        public ConfigurationVariable[] ShuntingTangoTimePullCv
        {
            get
            {
                return new[]
                {
                    new ConfigurationVariable( ShuntingTangoTimePullConfigurationVariable, true )
                };
            }
        }

        /// <summary>
        /// Time pull.
        /// </summary>
        public byte ShuntingTangoTimePull
        {
            set => ShuntingTangoTimePullConfigurationVariable.Value = value;
            // The literal fallback 0x0A must match the 0x0A default given in the CV definition
            // above.
            get => ShuntingTangoTimePullConfigurationVariable.Value ?? 0x0A;
        }

        /// <summary>
        /// Get time pull max.
        /// </summary>
        public uint ShuntingTangoTimePullMaximum => 0xFF;

        /// <summary>
        /// Get time pull multiplier.
        /// </summary>
        public double ShuntingTangoTimePullMultiplier => 0.1;

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public virtual void ShuntingTangoTimePullFactoryReset()
        {
            ShuntingTangoTimePullConfigurationVariable.Value = ShuntingTangoTimePullConfigurationVariable.DefaultValue;
        }

        #endregion ShuntingTangoTimePull

        #region NOT IMPLEMENTED: ShuntingTangoTimePullConnect

        /// <summary>
        /// Has TimePullConnect?
        /// </summary>
        public virtual bool HasShuntingTangoTimePullConnect { get; }
        
        /// <summary>
        /// Get ShuntingTangoTimePullConnect.
        /// </summary>
        public virtual byte ShuntingTangoTimePullConnect { get => 0; set => value = 0; }

        /// <summary>
        /// Get ShuntingTangoTimePullConnect's ConfigurationVariable array.
        /// </summary>
        public virtual ConfigurationVariable[] ShuntingTangoTimePullConnectCv { get; }

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public virtual void ShuntingTangoTimePullConnectFactoryReset()
        {

        }

        #endregion NOT IMPLEMENTED: ShuntingTangoTimePullConnect

        #region NOT IMPLEMENTED: ShuntingTangoTimePullDisconnect

        /// <summary>
        /// Has TimePullDisconnect?
        /// </summary>
        public virtual bool HasShuntingTangoTimePullDisconnect { get; }
        /// <summary>
        /// Get ShuntingTangoTimePullDisconnect.
        /// </summary>
        public virtual byte ShuntingTangoTimePullDisconnect { get => 0; set => value = 0; }

        /// <summary>
        /// Get ShuntingTangoTimePullDisconnect's ConfigurationVariable array.
        /// </summary>
        public virtual ConfigurationVariable[] ShuntingTangoTimePullDisconnectCv { get; }

        /// <summary>
        /// Reset to default value.
        /// </summary>
        public virtual void ShuntingTangoTimePullDisconnectFactoryReset()
        {

        }

        #endregion NOT IMPLEMENTED: ShuntingTangoTimePullDisconnect

        #endregion Shunting Tango

        #region protected Properties

        /// <summary>
        /// Is exporting configuration variables?
        /// </summary>
        public override bool HasExportConfigurationVariables => true;

        #endregion protected Properties
    }
}
