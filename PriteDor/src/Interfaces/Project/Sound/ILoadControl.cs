/*
 * Declares a sound project's load-control settings: an enable option, zero offsets for slow and
 * fast running, hysteresis, sensitivity gradient, peak load threshold and peak load time, a raw
 * configuration byte block, and an asynchronous test drive. Each numeric setting is a byte with a
 * uint Maximum and a ConfigurationVariable array, and most also have a double Multiplier. The two
 * offsets share one reset, and each other chart group has its own. Listeners can subscribe to
 * PropertyChanged through INotifyPropertyChanged.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Interfaces;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ILoadControl : INotifyPropertyChanged
    {
        #region LOAD_CONTROL_OPTION

        /// <summary>
        /// HasLoadControl, CanLoadControlEnabled and IsLoadControlEnabled are three separate
        /// members; the first two are get-only and the last is settable, and nothing here defines
        /// how they relate.
        /// </summary>
        public bool HasLoadControl { get; }

        public bool CanLoadControlEnabled { get; }

        public bool IsLoadControlEnabled { get; set; }

        public ConfigurationVariable[] IsLoadControlEnabledCv { get; }

        #endregion LOAD_CONTROL_OPTION

        #region CHART_LOAD_CONTROL_OFFSET_SLOW

        public bool HasLoadControlZeroOffsetSlow { get; }

        /// <summary>
        /// The value is a byte, so it stays within 0 to 255 whatever the uint Maximum reports.
        /// </summary>
        public byte LoadControlZeroOffsetSlow { get; set; }

        public uint LoadControlZeroOffsetSlowMaximum { get; }

        public ConfigurationVariable[] LoadControlZeroOffsetSlowCv { get; }

        #endregion CHART_LOAD_CONTROL_OFFSET_SLOW

        #region CHART_LOAD_CONTROL_OFFSET_FAST

        public bool HasLoadControlZeroOffsetFast { get; }

        public byte LoadControlZeroOffsetFast { get; set; }

        public uint LoadControlZeroOffsetFastMaximum { get; }

        public ConfigurationVariable[] LoadControlZeroOffsetFastCv { get; }

        #endregion CHART_LOAD_CONTROL_OFFSET_FAST

        /// <summary>
        /// A single reset follows both the slow and the fast offset groups; there is no separate
        /// reset for each offset.
        /// </summary>
        void LoadControlZeroOffsetFactoryReset();

        #region CHART_LOAD_CONTROL_HYSTERESIS

        public bool HasLoadControlZeroHysteresis { get; }

        public byte LoadControlZeroHysteresis { get; set; }

        public uint LoadControlZeroHysteresisMaximum { get; }

        public double LoadControlZeroHysteresisMultiplier { get; }

        public ConfigurationVariable[] LoadControlZeroHysteresisCv { get; }

        #endregion CHART_LOAD_CONTROL_HYSTERESIS

        void LoadControlZeroHysteresisFactoryReset();

        #region CHART_LOAD_CONTROL_SENSITIVITY

        public bool HasLoadControlSensitivityGradient { get; }

        public byte LoadControlSensitivityGradient { get; set; }

        public uint LoadControlSensitivityGradientMaximum { get; }

        public double LoadControlSensitivityGradientMultiplier { get; }

        public ConfigurationVariable[] LoadControlSensitivityGradientCv { get; }

        #endregion CHART_LOAD_CONTROL_SENSITIVITY

        void LoadControlSensitivityGradientFactoryReset();

        #region CHART_LOAD_CONTROL_PEAK_LOAD_THRESHOLD

        public bool HasLoadControlPeakLoadThreshold { get; }

        public byte LoadControlPeakLoadThreshold { get; set; }

        public uint LoadControlPeakLoadThresholdMaximum { get; }

        public double LoadControlPeakLoadThresholdMultiplier { get; }

        public ConfigurationVariable[] LoadControlPeakLoadThresholdCv { get; }

        #endregion CHART_LOAD_CONTROL_PEAK_LOAD_THRESHOLD

        void LoadControlPeakLoadThresholdFactoryReset();

        #region CHART_LOAD_CONTROL_PEAK_LOAD_TIME

        public bool HasLoadControlPeakLoadTime { get; }

        public byte LoadControlPeakLoadTime { get; set; }

        public uint LoadControlPeakLoadTimeMaximum { get; }

        public double LoadControlPeakLoadTimeMultiplier { get; }

        public ConfigurationVariable[] LoadControlPeakLoadTimeCv { get; }

        #endregion CHART_LOAD_CONTROL_PEAK_LOAD_TIME

        void LoadControlPeakLoadTimeFactoryReset();

        #region LOAD_CONTROL_TEST_DRIVE

        public bool HasLoadControlTestDrive { get; }

        /// <summary>
        /// This takes a CancellationTokenSource rather than a token, so the callee can both request
        /// and observe cancellation through it. It also receives an IProgressState, and the Task
        /// completes with a bool result.
        /// </summary>
        public Task<bool> StartLoadControlTestDrive(CancellationTokenSource cancellationToken, IProgressState progressState);

        #endregion LOAD_CONTROL_TEST_DRIVE

        #region LOAD_CONTROL_CONFIGURATION

        public bool HasLoadControlConfiguration { get; }

        /// <summary>
        /// The configuration is exchanged as one whole byte array with its own
        /// ConfigurationVariable array, not as individual typed properties.
        /// </summary>
        public byte[] LoadControlConfiguration { get; set; }

        public ConfigurationVariable[] LoadControlConfigurationCv { get; }

        #endregion LOAD_CONTROL_CONFIGURATION
    }
}
