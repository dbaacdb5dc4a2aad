using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using PriteDor.Enums;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;
using System.Text;
using BrilaTor.Enums;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder
    {

        #region Configuration Variable Susi Send Output Function Group 8

        /// <summary>
        /// A reference to the configuration variable that controls whether the SUSI protocol should actually be sent as well
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiProtocolSendFunctionGroup8ConfigurationVariable
        {
            get
            {
                // Lazily fetched on first use and cached. Later calls return the same instance, so
                // all reads and writes go through one object.
                if (isSusiProtocolSendFunctionGroup8ConfigurationVariable == null)
                {
                    // CV 116, bit 6, default 1: sending is on unless the decoder reports
                    // otherwise.
                    isSusiProtocolSendFunctionGroup8ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Bit6, "SUSI Sendeoptionen 2", "Funktionsgruppe 8", 1);
                }

                return isSusiProtocolSendFunctionGroup8ConfigurationVariable;
            }
        }

        /// <summary>
        /// Should function group 8 also be sent using the SUSI protocol?
        /// </summary>
        public virtual bool IsSusiProtocolSendFunctionGroup8
        {
            get
            {
                // A value not yet read from the decoder falls back to the default. Any non-zero
                // value counts as true.
                return (IsSusiProtocolSendFunctionGroup8ConfigurationVariable.Value ?? IsSusiProtocolSendFunctionGroup8ConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiProtocolSendFunctionGroup8ConfigurationVariable.Value = value ? (byte)1 : (byte)0;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendFunctionGroup8Cv
        {
            get
            {
                // Returns copies, so callers can read or write them in bulk without touching the
                // cached instance.
                return new[] { new ConfigurationVariable(IsSusiProtocolSendFunctionGroup8ConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Susi Send Output Function Group 9

        /// <summary>
        /// A reference to the configuration variable that controls whether the SUSI protocol should actually be sent as well
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiProtocolSendFunctionGroup9ConfigurationVariable
        {
            get
            {
                if (isSusiProtocolSendFunctionGroup9ConfigurationVariable == null)
                {
                    // CV 116, bit 7, shares a byte with function group 8 (bit 6).
                    isSusiProtocolSendFunctionGroup9ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Bit7, "SUSI Sendeoptionen 2", "Funktionsgruppe 9", 1);
                }

                return isSusiProtocolSendFunctionGroup9ConfigurationVariable;
            }
        }

        /// <summary>
        /// Should function group 9 also be sent using the SUSI protocol?
        /// </summary>
        public virtual bool IsSusiProtocolSendFunctionGroup9
        {
            get
            {
                return (IsSusiProtocolSendFunctionGroup9ConfigurationVariable.Value ?? IsSusiProtocolSendFunctionGroup9ConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiProtocolSendFunctionGroup9ConfigurationVariable.Value = value ? (byte)1 : (byte)0;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiProtocolSendFunctionGroup9Cv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiProtocolSendFunctionGroup9ConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Susi State Waiting

        /// <summary>
        /// Determine whether this device needs this setting
        /// </summary>
        public virtual bool HasSusiEvaluateStateWait
        {
            get
            {
                return FirmwareVersionXP5_1 > new Version(1, 6, 11, 0);
            }
        }

        /// <summary>
        /// A reference to the configuration variable that controls whether the SUSI state should be evaluated for waiting
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiEvaluateStateWaitConfigurationVariable
        {
            get
            {
                if (isSusiEvaluateStateWaitConfigurationVariable == null)
                {
                    // CV 121 is a bitmask: bits 0-3 are wait, slow, hold and stop. Each defaults
                    // to 0, meaning off.
                    isSusiEvaluateStateWaitConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 121, eConfigurationVariableType.Bit0, "SUSI CV1020 Abfrage Bitmaske", "Warten", 0);
                }

                return isSusiEvaluateStateWaitConfigurationVariable;
            }
        }

        /// <summary>
        /// Should the SUSI state be evaluated on waiting?
        /// </summary>
        public virtual bool IsSusiEvaluateStateWait
        {
            get
            {
                return (IsSusiEvaluateStateWaitConfigurationVariable.Value ?? IsSusiEvaluateStateWaitConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiEvaluateStateWaitConfigurationVariable.Value = value ? (byte)1 : (byte)0;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiEvaluateStateWaitCv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiEvaluateStateWaitConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Susi State Slow

        /// <summary>
        /// Determine whether this device needs this setting
        /// </summary>
        public virtual bool HasSusiEvaluateStateSlow
        {
            get
            {
                return FirmwareVersionXP5_1 > new Version(1, 6, 11, 0);
            }
        }

        /// <summary>
        /// A reference to the configuration variable that controls whether the SUSI state should be evaluated for slow
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiEvaluateStateSlowConfigurationVariable
        {
            get
            {
                if (isSusiEvaluateStateSlowConfigurationVariable == null)
                {
                    isSusiEvaluateStateSlowConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 121, eConfigurationVariableType.Bit1, "SUSI CV1020 Abfrage Bitmaske", "Langsam", 0);
                }

                return isSusiEvaluateStateSlowConfigurationVariable;
            }
        }

        /// <summary>
        /// Should the SUSI state be evaluated on slow?
        /// </summary>
        public virtual bool IsSusiEvaluateStateSlow
        {
            get
            {
                return (IsSusiEvaluateStateSlowConfigurationVariable.Value ?? IsSusiEvaluateStateSlowConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiEvaluateStateSlowConfigurationVariable.Value = value ? (byte)1 : (byte)0;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiEvaluateStateSlowCv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiEvaluateStateSlowConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Susi State Hold

        /// <summary>
        /// Determine whether this device needs this setting
        /// </summary>
        public virtual bool HasSusiEvaluateStateHold
        {
            get
            {
                return FirmwareVersionXP5_1 > new Version(1, 6, 11, 0);
            }
        }

        /// <summary>
        /// A reference to the configuration variable that controls whether the SUSI state should be evaluated for hold
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiEvaluateStateHoldConfigurationVariable
        {
            get
            {
                if (isSusiEvaluateStateHoldConfigurationVariable == null)
                {
                    isSusiEvaluateStateHoldConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 121, eConfigurationVariableType.Bit2, "SUSI CV1020 Abfrage Bitmaske", "Halten", 0);
                }

                return isSusiEvaluateStateHoldConfigurationVariable;
            }
        }

        /// <summary>
        /// Should the SUSI state be evaluated on hold?
        /// </summary>
        public virtual bool IsSusiEvaluateStateHold
        {
            get
            {
                return (IsSusiEvaluateStateHoldConfigurationVariable.Value ?? IsSusiEvaluateStateHoldConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiEvaluateStateHoldConfigurationVariable.Value = value ? (byte)1 : (byte)0;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiEvaluateStateHoldCv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiEvaluateStateHoldConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Susi State Stop

        /// <summary>
        /// Determine whether this device needs this setting
        /// </summary>
        public virtual bool HasSusiEvaluateStateStop
        {
            get
            {
                return FirmwareVersionXP5_1 > new Version(1, 6, 11, 0);
            }
        }

        /// <summary>
        /// A reference to the configuration variable that controls whether the SUSI state should be evaluated for stop
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable IsSusiEvaluateStateStopConfigurationVariable
        {
            get
            {
                if (isSusiEvaluateStateStopConfigurationVariable == null)
                {
                    isSusiEvaluateStateStopConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 121, eConfigurationVariableType.Bit3, "SUSI CV1020 Abfrage Bitmaske", "Stoppen", 0);
                }

                return isSusiEvaluateStateStopConfigurationVariable;
            }
        }

        /// <summary>
        /// Should the SUSI state be evaluated on stop?
        /// </summary>
        public virtual bool IsSusiEvaluateStateStop
        {
            get
            {
                return (IsSusiEvaluateStateStopConfigurationVariable.Value ?? IsSusiEvaluateStateStopConfigurationVariable.DefaultValue) > 0;
            }
            set
            {
                IsSusiEvaluateStateStopConfigurationVariable.Value = value ? (byte)1 : (byte)0;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsSusiEvaluateStateStopCv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsSusiEvaluateStateStopConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Susi Stop and State Read Interval

        /// <summary>
        /// Determine whether this device needs this setting
        /// </summary>
        public virtual bool HasSusiStateReadInterval
        {
            get
            {
                return FirmwareVersionXP5_1 > new Version(1, 6, 11, 0);
            }
        }

        /// <summary>
        /// A reference to the configuration variable that controls the state read interval
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiStateReadIntervalConfigurationVariable
        {
            get
            {
                if (susiStateReadIntervalConfigurationVariable == null)
                {
                    // Shares CV 122 with the stop function implementation, which sits in the high
                    // nibble.
                    susiStateReadIntervalConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 122, eConfigurationVariableType.LowNib, "SUSI Stopp und Abfrageintervall", "Abfrageintervall", 0);
                }

                return susiStateReadIntervalConfigurationVariable;
            }
        }

        /// <summary>
        /// Interval for reading the status, also used as the update interval for the stop function.
        /// </summary>
        public virtual ushort SusiStateReadInterval
        {
            get
            {
                return SusiStateReadIntervalConfigurationVariable.Value ?? SusiStateReadIntervalConfigurationVariable.DefaultValue;
            }
            set
            {
                // Values above the maximum are clamped rather than rejected. The cast to byte
                // below also drops any bits above 8 if the maximum were ever larger than 255.
                if (value > SusiStateReadIntervalMaximum)
                {
                    value = SusiStateReadIntervalMaximum;
                }

                // This value type is ushort, but the configuration variable holds a byte.
                SusiStateReadIntervalConfigurationVariable.Value = (byte)value;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] SusiStateReadIntervalCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SusiStateReadIntervalConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Susi Stop Function Implementation

        /// <summary>
        /// A reference to the configuration variable that controls the implementation of the stop produced by reading the state error
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SusiStopFunctionImplementationConfigurationVariable
        {
            get
            {
                if (susiStopFunctionImplementationConfigurationVariable == null)
                {
                    // Shares CV 122 with the read interval: that one uses Time0 and this one uses
                    // the high nibble, so both settings live in one byte.
                    susiStopFunctionImplementationConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 122, eConfigurationVariableType.HighNib, "SUSI CV1020 Abfrage Bitmaske", "Stoppen", 0);
                }

                return susiStopFunctionImplementationConfigurationVariable;
            }
        }

        /// <summary>
        /// Controls the implementation of the stop produced by reading the state error
        /// </summary>
        public virtual string SusiStopFunctionImplementation
        {
            get
            {
                // The stored nibble can exceed the number of options, for example when a value
                // read from the decoder has no label. The bounds check makes such values fall back
                // to the first option instead of throwing.
                if (SusiStopFunctionImplementationOptions.Length > (SusiStopFunctionImplementationConfigurationVariable.Value ?? SusiStopFunctionImplementationConfigurationVariable.DefaultValue))
                {
                    return SusiStopFunctionImplementationOptions[SusiStopFunctionImplementationConfigurationVariable.Value ?? SusiStopFunctionImplementationConfigurationVariable.DefaultValue];
                }

                return SusiStopFunctionImplementationOptions[0];
            }
            set
            {
                // Matching ignores case. If no option matches, the stored value stays unchanged,
                // but PropertyChanged is still raised below. A null value throws when ToLower is
                // called on it.
                for (byte i = 0; i < SusiStopFunctionImplementationOptions.Length; i++)
                {
                    if (SusiStopFunctionImplementationOptions[i].ToLower().Equals(value.ToLower()))
                    {
                        // The option index is stored as the value, so the order of
                        // SusiStopFunctionImplementationOptions must follow the decoder's
                        // encoding.
                        SusiStopFunctionImplementationConfigurationVariable.Value = i;
                        break;
                    }
                }

                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] SusiStopFunctionImplementationCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SusiStopFunctionImplementationConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Engine Voltage Maximum Alternative Forward

        /// <summary>
        /// Determine whether the connected device needs this setting
        /// </summary>
        public override bool HasEngineVoltageMaximumAlternativ
        {
            get
            {
                return FirmwareVersionXP5_1 > new Version(1, 7, 8);
            }
        }

        /// <summary>
        /// A reference to the configuration variable that stores the alternative maximum speed used
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable EngineVoltageMaximumAlternativeForwardConfigurationVariable
        {
            get
            {
                if (engineVoltageMaximumAlternativeForwardConfigurationVariable == null)
                {
                    // CV 147 is forward and CV 148 is backward. Both are whole-byte values with no
                    // clamping in their setters.
                    engineVoltageMaximumAlternativeForwardConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 147, eConfigurationVariableType.Byte8, "Alternative Vmax vorwärts");
                }

                return engineVoltageMaximumAlternativeForwardConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets the alternative maximum speed used
        /// </summary>
        public override byte EngineVoltageMaximumAlternativeForward
        {
            get
            {
                return EngineVoltageMaximumAlternativeForwardConfigurationVariable.Value ?? EngineVoltageMaximumAlternativeForwardConfigurationVariable.DefaultValue;
            }
            set
            {
                EngineVoltageMaximumAlternativeForwardConfigurationVariable.Value = value;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public override ConfigurationVariable[] EngineVoltageMaximumAlternativeForwardCv
        {
            get
            {
                return new[] { new ConfigurationVariable(EngineVoltageMaximumAlternativeForwardConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Engine Voltage Maximum Alternative Backward

        /// <summary>
        /// A reference to the configuration variable that stores the alternative maximum speed used
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable EngineVoltageMaximumAlternativeBackwardConfigurationVariable
        {
            get
            {
                if (engineVoltageMaximumAlternativeBackwardConfigurationVariable == null)
                {
                    engineVoltageMaximumAlternativeBackwardConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 148, eConfigurationVariableType.Byte8, "Alternative Vmax rückwärts");
                }

                return engineVoltageMaximumAlternativeBackwardConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets the alternative maximum speed used
        /// </summary>
        public override byte EngineVoltageMaximumAlternativeBackward
        {
            get
            {
                return EngineVoltageMaximumAlternativeBackwardConfigurationVariable.Value ?? EngineVoltageMaximumAlternativeBackwardConfigurationVariable.DefaultValue;
            }
            set
            {
                EngineVoltageMaximumAlternativeBackwardConfigurationVariable.Value = value;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public override ConfigurationVariable[] EngineVoltageMaximumAlternativeBackwardCv
        {
            get
            {
                return new[] { new ConfigurationVariable(EngineVoltageMaximumAlternativeBackwardConfigurationVariable) };
            }
        }

        #endregion

        #region Configuration Variable Used Internal Speed Characteristics

        /// <summary>
        /// Determine whether the connected device has such a possibility
        /// </summary>
        public override bool HasUsedInternalSpeedCharacteristics { get; }

        /// <summary>
        /// A reference to the configuration variable holding the speed characteristics currently in use for a specific kind of AC-powered engine
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable UsedInternalSpeedCharacteristicsConfigurationVariable
        {
            get
            {
                if (usedInternalSpeedCharacteristicsConfigurationVariable == null)
                {
                    // CV 25 is stored as a full byte. The factory reset below writes 0.
                    usedInternalSpeedCharacteristicsConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 25, eConfigurationVariableType.Byte8, "Auswahl Geschwindigkeitstabelle");
                }

                return usedInternalSpeedCharacteristicsConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets the speed characteristics currently in use for a specific kind of AC-powered engine
        /// </summary>
        public override byte UsedInternalSpeedCharacteristics
        {
            get
            {
                return UsedInternalSpeedCharacteristicsConfigurationVariable.Value ?? UsedInternalSpeedCharacteristicsConfigurationVariable.DefaultValue;
            }
            set
            {
                UsedInternalSpeedCharacteristicsConfigurationVariable.Value = value;
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public override ConfigurationVariable[] UsedInternalSpeedCharacteristicsCv
        {
            get
            {
                return new[] { new ConfigurationVariable(UsedInternalSpeedCharacteristicsConfigurationVariable) };
            }
        }

        /// <summary>
        /// Factory value speed characteristics
        /// </summary>
        public override void UsedInternalSpeedCharacteristicsFactoryReset()
        {
            // Goes through the property setter, so listeners are notified.
            UsedInternalSpeedCharacteristics = 0;
        }

        #endregion

        #region Configuration Variable Speed Adjust Acceleration

        /// <summary>
        /// Determine whether the connected device has such a possibility
        /// </summary>
        public override bool HasSpeedAdjustAcceleration { get; }

        /// <summary>
        /// A reference to the configuration variable holding the calibration factors (with a sign and 7 bits)
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SpeedAdjustAccelerationConfigurationVariable
        {
            get
            {
                if (speedAdjustAccelerationConfigurationVariable == null)
                {
                    speedAdjustAccelerationConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 23, eConfigurationVariableType.Byte8, "Justieren Beschleunigen");
                }

                return speedAdjustAccelerationConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets the calibration factors (with a sign and 7 bits)
        /// </summary>
        public override int SpeedAdjustAcceleration
        {
            get
            {
                // Decodes the sign-magnitude byte: bits 0-6 give the magnitude. Example: a stored
                // 133 gives 5 here, and the sign bit below makes it -5.
                int speed = ((SpeedAdjustAccelerationConfigurationVariable.Value ?? SpeedAdjustAccelerationConfigurationVariable.DefaultValue) & 0b01111111);
                // Bit 7 set means negative. A stored 128 reads as -0, which is simply 0.
                if (((SpeedAdjustAccelerationConfigurationVariable.Value ?? SpeedAdjustAccelerationConfigurationVariable.DefaultValue) & 0b10000000) > 0)
                {
                    speed *= -1;
                }

                return speed;
            }
            set
            {
                // Sign-magnitude encoding: bit 7 is the sign and bits 0-6 the magnitude, not two's
                // complement. Example: -5 is stored as 5 + 128 = 133, and +5 as 5. Magnitudes
                // above 127 are masked, so -200 becomes (200 & 127) + 128 = 200, which reads back
                // as -72.
                SpeedAdjustAccelerationConfigurationVariable.Value = (byte)(value < 0 ? ((value * -1) & 0b01111111) + 0b10000000 : value & 0b01111111);
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public override ConfigurationVariable[] SpeedAdjustAccelerationCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SpeedAdjustAccelerationConfigurationVariable) };
            }
        }

        /// <summary>
        /// Factory value acceleration
        /// </summary>
        public override void SpeedAdjustAccelerationFactoryReset()
        {
            SpeedAdjustAcceleration = 0;
        }

        #endregion

        #region Configuration Variable Speed Adjust Deceleration

        /// <summary>
        /// Determine whether the connected device has such a possibility
        /// </summary>
        public override bool HasSpeedAdjustDeceleration { get; }

        /// <summary>
        /// A reference to the configuration variable holding the calibration factors (with a sign and 7 bits)
        /// </summary>
        protected BrilaTor.Models.Decoders.ConfigurationVariable SpeedAdjustDecelerationConfigurationVariable
        {
            get
            {
                if (speedAdjustDecelerationConfigurationVariable == null)
                {
                    speedAdjustDecelerationConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 24, eConfigurationVariableType.Byte8, "Justieren Bremsen");
                }

                return speedAdjustDecelerationConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets the calibration factors (with a sign and 7 bits)
        /// </summary>
        public override int SpeedAdjustDeceleration
        {
            get
            {
                // Decodes the sign-magnitude byte. Example: a stored 140 gives 12 here, and -12
                // after the sign check.
                int speed = ((SpeedAdjustDecelerationConfigurationVariable.Value ?? SpeedAdjustDecelerationConfigurationVariable.DefaultValue) & 0b01111111);
                if (((SpeedAdjustDecelerationConfigurationVariable.Value ?? SpeedAdjustDecelerationConfigurationVariable.DefaultValue) & 0b10000000) > 0)
                {
                    speed *= -1;
                }

                return speed;
            }
            set
            {
                // Same sign-magnitude encoding as the acceleration value: -5 is stored as 133.
                // Magnitudes above 127 wrap under the mask instead of being clamped.
                SpeedAdjustDecelerationConfigurationVariable.Value = (byte)(value < 0 ? ((value * -1) & 0b01111111) + 0b10000000 : value & 0b01111111);
                // Event aufrufen
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public override ConfigurationVariable[] SpeedAdjustDecelerationCv
        {
            get
            {
                return new[] { new ConfigurationVariable(SpeedAdjustDecelerationConfigurationVariable) };
            }
        }

        /// <summary>
        /// Factory value deceleration
        /// </summary>
        public override void SpeedAdjustDecelerationFactoryReset()
        {
            SpeedAdjustDeceleration = 0;
        }

        #endregion

        #region Extended speed depends on engine voltage settings

        /// <summary>
        /// Returns information of whether the device uses the setting of the engine voltage to determine 
        /// whether to use the extended speed calculation
        /// </summary>
        public override bool ExtendedSpeedDependsOnEngineVoltageSettings
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Power Management - PLC

        /// <summary>
        /// Determine whether this device needs this setting
        /// </summary>
        public virtual bool HasPowerManagement
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Determines whether this device supports "speed recovery on power lost"
        /// </summary>
        public virtual bool HasPowerLostSpeedRecover
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether "speed recovery on power lost" is switched on or off
        /// </summary>
        public virtual bool IsPowerLostSpeedRecoverEnabled { get; set; }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsPowerLostSpeedRecoverEnabledCv { get; }

        /// <summary>
        /// Determines whether this device supports "function state recovery on power lost"
        /// </summary>
        public virtual bool HasPowerLostFunctionStateRecover
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether "function state recovery on power lost" is switched on or off
        /// </summary>
        public virtual bool IsPowerLostFunctionStateRecoverEnabled { get; set; }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsPowerLostFunctionStateRecoverEnabledCv { get; }

        /// <summary>
        /// A reference to the configuration variable the controls the timeout for power lost speed and function state recovery
        /// </summary>
        public virtual BrilaTor.Models.Decoders.ConfigurationVariable PowerLostDataTimeoutConfigurationVariable
        {
            get
            {
                if (powerLostDataTimeoutConfigurationVariable == null)
                {
                    // This uses Decoder rather than DecoderInternal, unlike the other CVs in this
                    // file.
                    powerLostDataTimeoutConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 11, eConfigurationVariableType.Byte8, "Timout für Stromunterbrechnung");
                }

                return powerLostDataTimeoutConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets or sets the timeout value for power lost speed and function state recovery in seconds * 2
        /// </summary>
        public virtual byte PowerLostDataTimeout
        {
            get
            {
                return PowerLostDataTimeoutConfigurationVariable.Value ?? PowerLostDataTimeoutConfigurationVariable.DefaultValue;
            }
            set
            {
                PowerLostDataTimeoutConfigurationVariable.Value = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] PowerLostDataTimeoutCv
        {
            get
            {
                return new[] { new ConfigurationVariable(PowerLostDataTimeoutConfigurationVariable) };
            }
        }

        /// <summary>
        /// Maximum value for the power lost data timeout
        /// </summary>
        public virtual uint PowerLostDataTimeoutMaximum
        {
            get
            {
                return 255;
            }
        }

        /// <summary>
        /// Determines whether this device supports the battery timeout for power management
        /// </summary>
        public virtual bool HasPowerLostBatteryTimeout
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the value for primary battery timeout in seconds
        /// </summary>
        public virtual byte PowerLostBatteryTimeout
        {
            // This device has no battery timeout: the getter always returns 0 and the setter only
            // raises the notification. HasPowerLostBatteryTimeout is false, so the UI should not
            // show it.
            get
            {
                return 0;
            }
            set
            {
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] PowerLostBatteryTimeoutCv
        {
            get
            {
                // Null rather than an empty array means there is no CV for this setting. Callers
                // must check for null.
                return null;
            }
        }

        /// <summary>
        /// Gets the basic value offset for the power lost battery timeout
        /// </summary>
        public virtual double PowerLostBatteryTimeoutBase { get; }

        /// <summary>
        /// Gets the multiplier value offset for the power lost battery timeout
        /// </summary>
        public virtual double PowerLostBatteryTimeoutMultiplier { get; }

        /// <summary>
        /// Determines whether this device supports the battery charging offset for power management
        /// </summary>
        public virtual bool HasPowerBatteryChargingOffset
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the value for primary battery charging offset
        /// </summary>
        public virtual byte PowerBatteryChargingOffset
        {
            get
            {
                return 0;
            }
            set
            {
                // The assignment only changes the local parameter, so the setter has no effect.
                value = 0;
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] PowerBatteryChargingOffsetCv
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Maximum value for the power battery charging offset
        /// </summary>
        public virtual uint PowerBatteryChargingOffsetMaximum
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets the multiplier value for the power battery charging offset
        /// </summary>
        public virtual double PowerBatteryChargingOffsetMultiplier
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Determines whether this device supports the battery charging for power management
        /// </summary>
        public virtual bool HasPowerBatteryChargingEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether primary battery charging is switched on or off
        /// </summary>
        public virtual bool IsPowerBatteryChargingEnabled
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsPowerBatteryChargingEnabledCv
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Determines whether this device supports the battery fast charging for power management
        /// </summary>
        public virtual bool HasPowerBatteryFastChargingEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether primary battery fast charging is switched on or off
        /// </summary>
        public virtual bool IsPowerBatteryFastChargingEnabled
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public virtual ConfigurationVariable[] IsPowerBatteryFastChargingEnabledCv
        {
            get
            {
                return null;
            }
        }

        #endregion
        #region Configuration Variable Abc Enabled

        ///<summary>
        /// Determines whether ABC brake control is switched on or off
        ///</summary>
        public bool IsAbcEnabled
        {
            get
            {
                // Counts as enabled when either rail is active. The setter below always writes the
                // same value to both rails.
                return IsAbcLeftTrackPositiv || IsAbcRightTrackPositiv;
            }
            set
            {
                // Each rail setter checks whether both rails are now active and turns
                // direction-dependent braking off. This only happens after the second assignment
                // has completed.
                IsAbcLeftTrackPositiv = value;
                IsAbcRightTrackPositiv = value;
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public ConfigurationVariable[] IsAbcEnabledCv
        {
            get
            {
                // Right rail comes first, then left, the reverse of the order in the setter.
                return new[] {
                    new ConfigurationVariable(IsAbcRightTrackPositivConfigurationVariable),
                    new ConfigurationVariable(IsAbcLeftTrackPositivConfigurationVariable)
                };
            }
        }

        /// <summary>
        /// Empty on this device, so a factory reset leaves both rails unchanged. Subclasses may
        /// override it.
        /// </summary>
        public virtual void IsAbcEnabledFactoryReset()
        {
        }
        #endregion


        #region Abc Left Track

        /// <summary>
        /// A reference to the configuration variable that controls whether the ABC brake controller becomes active on the left rail or not.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcLeftTrackPositivConfigurationVariable
        {
            get
            {
                if (isAbcLeftTrackPositivConfigurationVariable == null)
                {
                    isAbcLeftTrackPositivConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.Bit1, "Use Abc Left Track Positiv");
                }

                return isAbcLeftTrackPositivConfigurationVariable;
            }
        }

        /// <summary>
        /// Determines whether ABC brake control on the left rail is switched on or off
        /// </summary>
        public bool IsAbcLeftTrackPositiv
        {
            get
            {
                // Compares with 1 rather than > 0, unlike the SUSI bit flags. A bit accessor that
                // returned the raw masked byte value would therefore read as false here.
                return (IsAbcLeftTrackPositivConfigurationVariable.Value ?? IsAbcLeftTrackPositivConfigurationVariable.DefaultValue) == 1;
            }
            set
            {
                IsAbcLeftTrackPositivConfigurationVariable.Value = value ? (byte)1 : (byte)0;

                // Wenn beide gleichzeitig aktiv sind, keine richtungsabhängige Bremssteuerung
                if (IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv)
                {
                    IsAbcBrakeControlInDirectionEnabled = false;
                }
                // Raised for HasAbcBrakeControlInDirection, because that availability depends on
                // the rail combination. No notification is raised for IsAbcLeftTrackPositiv
                // itself.
                OnPropertyChanged(nameof(HasAbcBrakeControlInDirection));
            }
        }

        /// <summary>
        /// Sets the value back to factory default
        /// </summary>
        public virtual void IsAbcLeftTrackPositivFactoryReset()
        {
            // Writes the configuration variable directly rather than going through the property,
            // so no property-change notification is raised here.
            IsAbcLeftTrackPositivConfigurationVariable.Value = IsAbcLeftTrackPositivConfigurationVariable.DefaultValue;

            // Wenn beide gleichzeitig aktiv sind, keine richtungsabhängige Bremssteuerung
            if (IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv)
            {
                IsAbcBrakeControlInDirectionEnabled = false;
            }
        }

        /// <summary>
        /// List of all configuration variables associated with this setting
        /// </summary>
        public ConfigurationVariable[] IsAbcLeftTrackPositivCv
        {
            get
            {
                return new[] { new ConfigurationVariable(IsAbcLeftTrackPositivConfigurationVariable) };
            }
        }

        #endregion
    }
}
