/*
 * Configures the track protocols and output limits of a command station. It covers on/off switches
 * for DCC, RailCom, RailCom Plus and mfx, minimum and maximum digital and DC voltage, the maximum
 * track current, and RailCom calibration. Each setting pairs with a Has flag that tells whether
 * the station offers it. Read-only ValueMinimum and ValueMaximum properties give the bounds for
 * the editable limits. The two Multiplier properties are scale factors that go with the digital
 * voltage and current values. INotifyPropertyChanged lets views follow changes.
 */
using System.ComponentModel;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IProtocolConfiguration : INotifyPropertyChanged
    {
        public bool HasProtocolDcc { get; }
        /// <summary>
        /// HasProtocolDcc is about the protocol itself, while this flag is about whether its
        /// Enabled switch is offered.
        /// </summary>
        public bool HasProtocolDccEnabled { get; }
        public bool IsProtocolDccEnabled { get; set; }
        public bool HasProtocolRailcomEnabled { get; }
        public bool IsProtocolRailcomEnabled { get; set; }
        public bool HasProtocolRailcomPlusEnabled { get; }
        public bool IsProtocolRailcomPlusEnabled { get; set; }
        public bool HasProtocolMfxEnabled { get; }
        public bool IsProtocolMfxEnabled { get; set; }

        // TrackDigitalVoltage (Minimum / Maximum)
        public double TrackDigitalVoltageValueMinimum { get; }
        public double TrackDigitalVoltageValueMaximum { get; }
        /// <summary>
        /// Scale factor that goes with the digital voltage values. The DC voltage group has no
        /// matching multiplier.
        /// </summary>
        public double TrackDigitalVoltageValueMultiplier { get; }
        public bool HasTrackDigitalVoltageMinimum { get; }
        public double TrackDigitalVoltageMinimum { get; set; }
        public bool HasTrackDigitalVoltageMaximum { get; }
        public double TrackDigitalVoltageMaximum { get; set; }

        public bool HasTrackDigitalVoltageAuto { get; }
        /// <summary>
        /// Automatic digital voltage is a separate switch next to the manual minimum and maximum.
        /// </summary>
        public bool IsTrackDigitalVoltageAuto { get; set; }

        // TrackDirectCurrentVoltage (Minimum / Maximum)
        public double TrackDirectCurrentVoltageValueMinimum { get; }
        public double TrackDirectCurrentVoltageValueMaximum { get; }
        public bool HasTrackDirectCurrentVoltageMinimum { get; }
        public double TrackDirectCurrentVoltageMinimum { get; set; }
        public bool HasTrackDirectCurrentVoltageMaximum { get; }
        public double TrackDirectCurrentVoltageMaximum { get; set; }

        // TrackCurrent (Minimum / Maximum)
        public double TrackCurrentValueMinimum { get; }
        public double TrackCurrentValueMaximum { get; }
        public double TrackCurrentValueMultiplier { get; }
        /// <summary>
        /// Only a maximum is offered for the track current, with no minimum setting.
        /// </summary>
        public bool HasTrackCurrentMaximum { get; }
        public double TrackCurrentMaximum { get; set; }

        /// <summary>
        /// Starting and stopping calibration each return a bool result.
        /// </summary>
        public bool StartRailComCalibration();
        public bool HasRailComCalibration { get; }
        /// <summary>
        /// Nullable bool, so the calibration state can be true, false or no value.
        /// </summary>
        public bool? RailComCalibrationState { get; }
        /// <summary>
        /// RailComCalibrationValueMinimum and RailComCalibrationValueMaximum below give the bounds
        /// for this int.
        /// </summary>
        public int RailComCalibrationValue { get; set; }
        public int RailComCalibrationValueMinimum { get; }
        public int RailComCalibrationValueMaximum { get; }
        public bool StopRailComCalibration();
    }
}
