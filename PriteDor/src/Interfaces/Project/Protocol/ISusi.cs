/*
 * Declares a project's SUSI protocol settings: numeric timing values, bool flags that choose which
 * throttle telegrams are sent, speed-state evaluation flags, a stop implementation chosen by
 * string, and a state read interval. Every setting pairs a get-only Has flag with a value and a
 * ConfigurationVariable array. The numeric settings add a Maximum and a double Multiplier, and the
 * read interval also adds an Offset. Unlike the RailCom and Selectrix contracts, none of these
 * groups declares a FactoryReset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface ISusi
    {
        /// <summary>
        /// HasSusiProtocol stands above all the option groups and has no value or
        /// ConfigurationVariable array of its own.
        /// </summary>
        public bool HasSusiProtocol { get; }

        #region OPTIONS

        #region THROTTLE_TELEGRAMS_DELAY_PACKETS

        public bool HasSusiProtocolDelayPackets { get; }

        /// <summary>
        /// The value is a ushort (0 to 65535) and its Maximum is also a ushort, so any limit an
        /// implementation reports fits the value's type. The Multiplier is a double, so it can hold
        /// a fractional factor.
        /// </summary>
        public ushort SusiProtocolDelayPackets { get; set; }

        public ushort SusiProtocolDelayPacketsMaximum { get; }

        public double SusiProtocolDelayPacketsMultiplier { get; }

        public ConfigurationVariable[] SusiProtocolDelayPacketsCv { get; }

        #endregion THROTTLE_TELEGRAMS_DELAY_PACKETS

        #region THROTTLE_TELEGRAMS_DELAY_TRANSMISSION

        public bool HasSusiProtocolDelayTransmission { get; }

        public ushort SusiProtocolDelayTransmission { get; set; }

        public ushort SusiProtocolDelayTransmissionMaximum { get; }

        public double SusiProtocolDelayTransmissionMultiplier { get; }

        public ConfigurationVariable[] SusiProtocolDelayTransmissionCv { get; }

        #endregion THROTTLE_TELEGRAMS_DELAY_TRANSMISSION

        #region THROTTLE_TELEGRAMS_TIMEOUT_RESPONSE

        public bool HasSusiProtocolTimeoutResponse { get; }

        public ushort SusiProtocolTimeoutResponse { get; set; }

        public ushort SusiProtocolTimeoutResponseMaximum { get; }

        public double SusiProtocolTimeoutResponseMultiplier { get; }

        public ConfigurationVariable[] SusiProtocolTimeoutResponseCv { get; }

        #endregion THROTTLE_TELEGRAMS_TIMEOUT_RESPONSE

        #region THROTTLE_TELEGRAMS_CLOCK_SPEED

        public bool HasSusiProtocolClockSpeed { get; }

        public ushort SusiProtocolClockSpeed { get; set; }

        public ushort SusiProtocolClockSpeedMaximum { get; }

        public double SusiProtocolClockSpeedMultiplier { get; }

        public ConfigurationVariable[] SusiProtocolClockSpeedCv { get; }

        #endregion THROTTLE_TELEGRAMS_CLOCK_SPEED

        #region THROTTLE_TELEGRAMS_SPEED_TARGET

        /// <summary>
        /// Each telegram flag from here on is a plain bool with its own Has flag and
        /// ConfigurationVariable array, and the interface sets no dependency between them.
        /// </summary>
        public bool HasSusiProtocolSendSpeedTarget { get; }

        public bool IsSusiProtocolSendSpeedTarget { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendSpeedTargetCv { get; }

        #endregion THROTTLE_TELEGRAMS_SPEED_TARGET

        #region THROTTLE_TELEGRAMS_SPEED_ACTUAL

        public bool HasSusiProtocolSendSpeedActual { get; }

        public bool IsSusiProtocolSendSpeedActual { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendSpeedActualCv { get; }

        #endregion THROTTLE_TELEGRAMS_SPEED_ACTUAL

        #region SETTINGS_REPLY_SPEED

        /// <summary>
        /// This group sits in SETTINGS_REPLY_SPEED rather than in a throttle-telegram region, but
        /// it has the same shape: a Has flag, a bool value and a Cv array.
        /// </summary>
        public bool HasSusiSettingsSendSpeedLegacyMode { get; }

        public bool IsSusiSettingsSendSpeedLegacyMode { get; set; }

        public ConfigurationVariable[] IsSusiSettingsSendSpeedLegacyModeCv { get; }

        #endregion SETTINGS_REPLY_SPEED

        #region THROTTLE_TELEGRAMS_LOAD

        public bool HasSusiProtocolSendLoad { get; }

        public bool IsSusiProtocolSendLoad { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendLoadCv { get; }

        #endregion THROTTLE_TELEGRAMS_LOAD

        #region THROTTLE_TELEGRAMS_FUNCTION_GROUPS

        /// <summary>
        /// The nine function groups are declared as separate property triples numbered 1 to 9
        /// rather than as an indexed collection, so code that handles all of them must name each
        /// one.
        /// </summary>
        public bool HasSusiProtocolSendFunctionGroup1 { get; }

        public bool IsSusiProtocolSendFunctionGroup1 { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup1Cv { get; }

        public bool HasSusiProtocolSendFunctionGroup2 { get; }

        public bool IsSusiProtocolSendFunctionGroup2 { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup2Cv { get; }

        public bool HasSusiProtocolSendFunctionGroup3 { get; }

        public bool IsSusiProtocolSendFunctionGroup3 { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup3Cv { get; }

        public bool HasSusiProtocolSendFunctionGroup4 { get; }

        public bool IsSusiProtocolSendFunctionGroup4 { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup4Cv { get; }

        public bool HasSusiProtocolSendFunctionGroup5 { get; }

        public bool IsSusiProtocolSendFunctionGroup5 { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup5Cv { get; }

        public bool HasSusiProtocolSendFunctionGroup6 { get; }

        public bool IsSusiProtocolSendFunctionGroup6 { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup6Cv { get; }

        public bool HasSusiProtocolSendFunctionGroup7 { get; }

        public bool IsSusiProtocolSendFunctionGroup7 { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup7Cv { get; }

        public bool HasSusiProtocolSendFunctionGroup8 { get; }

        public bool IsSusiProtocolSendFunctionGroup8 { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup8Cv { get; }

        public bool HasSusiProtocolSendFunctionGroup9 { get; }

        public bool IsSusiProtocolSendFunctionGroup9 { get; set; }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup9Cv { get; }

        #endregion THROTTLE_TELEGRAMS_FUNCTION_GROUPS

        #region EVALUATE_SPEED_STATE

        #region EVALUATE_SPEED_NORMAL

        /// <summary>
        /// The four evaluation flags (wait, slow, hold and stop) are independent bools, and the
        /// contract does not make them mutually exclusive.
        /// </summary>
        public bool HasSusiEvaluateStateWait { get; }

        public bool IsSusiEvaluateStateWait { get; set; }

        public ConfigurationVariable[] IsSusiEvaluateStateWaitCv { get; }

        #endregion EVALUATE_SPEED_NORMAL

        #region EVALUATE_SPEED_SLOW

        public bool HasSusiEvaluateStateSlow { get; }

        public bool IsSusiEvaluateStateSlow { get; set; }

        public ConfigurationVariable[] IsSusiEvaluateStateSlowCv { get; }

        #endregion EVALUATE_SPEED_SLOW

        #region EVALUATE_SPEED_HOLD

        public bool HasSusiEvaluateStateHold { get; }

        public bool IsSusiEvaluateStateHold { get; set; }

        public ConfigurationVariable[] IsSusiEvaluateStateHoldCv { get; }

        #endregion EVALUATE_SPEED_HOLD

        #region EVALUATE_SPEED_STOP

        public bool HasSusiEvaluateStateStop { get; }

        public bool IsSusiEvaluateStateStop { get; set; }

        public ConfigurationVariable[] IsSusiEvaluateStateStopCv { get; }

        #endregion EVALUATE_SPEED_STOP

        #region EVALUATE_STOP_IMPLEMENTATION

        public bool HasSusiStopFunctionImplementation { get; }

        /// <summary>
        /// The chosen implementation is held as a string and the available choices as a string
        /// array. The contract does not require the string to be one of the options, so an
        /// implementer that needs this must check it.
        /// </summary>
        public string SusiStopFunctionImplementation { get; set; }

        public string[] SusiStopFunctionImplementationOptions { get; }

        public ConfigurationVariable[] SusiStopFunctionImplementationCv { get; }

        #endregion EVALUATE_STOP_IMPLEMENTATION

        #endregion EVALUATE_SPEED_STATE

        #region EVALUATE_STATE_READ_INTERVAL

        public bool HasSusiStateReadInterval { get; }

        public ushort SusiStateReadInterval { get; set; }

        public ushort SusiStateReadIntervalMaximum { get; }

        public double SusiStateReadIntervalMultiplier { get; }

        /// <summary>
        /// This is the only numeric group that declares an Offset beside its Multiplier; how the
        /// two combine with the raw value is left to the implementing class.
        /// </summary>
        public double SusiStateReadIntervalOffset { get; }

        public ConfigurationVariable[] SusiStateReadIntervalCv { get; }

        #endregion EVALUATE_STATE_READ_INTERVAL

        #endregion OPTIONS
    }
}
