/*
 * Declares three watchdog limits (temperature, auxiliary current and engine current) plus a
 * capability flag for the watchdog as a whole. Each limit has the same shape: its own Has flag, a
 * settable byte, a maximum, a multiplier, an offset, its configuration variables and a factory
 * reset. The interface extends INotifyPropertyChanged, so callers can subscribe to PropertyChanged
 * for these properties.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace PriteDor.Interfaces.Project
{
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    public interface IWatchdog : INotifyPropertyChanged
    {
        // === General ===

        // --- Has watchdog ---

        bool HasWatchdog { get; }


        // === General watchdog ===

        // --- Has watchdog temperature ---

        bool HasWatchdogTemperature { get; }


        // --- Watchdog temperature ---

        byte WatchdogTemperature { get; set; }
        /// <summary>
        /// Besides the maximum and multiplier, each watchdog limit also carries an offset.
        /// </summary>
        uint WatchdogTemperatureMaximum { get; }
        double WatchdogTemperatureMultiplier { get; }
        double WatchdogTemperatureOffset { get; }
        Models.ConfigurationVariable[] WatchdogTemperatureCv { get; }

        void WatchdogTemperatureFactoryReset();


        // === Auxiliary watchdog ===

        // --- Has watchdog auxiliary current---

        bool HasWatchdogAuxiliaryCurrent { get; }

        byte WatchdogAuxiliaryCurrent { get; set; }
        uint WatchdogAuxiliaryCurrentMaximum { get; }
        double WatchdogAuxiliaryCurrentMultiplier { get; }
        double WatchdogAuxiliaryCurrentOffset { get; }
        Models.ConfigurationVariable[] WatchdogAuxiliaryCurrentCv { get; }

        void WatchdogAuxiliaryCurrentFactoryReset();


        // === Engine watchdog ===

        // --- Has watchdog engine current ---

        bool HasWatchdogEngineCurrent { get; }

        byte WatchdogEngineCurrent { get; set; }
        uint WatchdogEngineCurrentMaximum { get; }
        double WatchdogEngineCurrentMultiplier { get; }
        double WatchdogEngineCurrentOffset { get; }
        Models.ConfigurationVariable[] WatchdogEngineCurrentCv { get; }

        void WatchdogEngineCurrentFactoryReset();
    }
}
