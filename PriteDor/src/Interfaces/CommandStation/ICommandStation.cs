/*
 * Defines the main link to a command station. It covers async connect and disconnect, track power,
 * track voltage and current readings, and saving the configuration. It extends
 * INotifyPropertyChanged so bound views can follow property changes, and it adds events for power
 * mode, track power state, short circuits and the configuration save state. Each Has property
 * pairs with the setting next to it and tells whether the station offers that setting.
 */
using BrilaTor;
using BrilaTor.EventArgs;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace PriteDor.Interfaces.CommandStation
{
    public interface ICommandStation : INotifyPropertyChanged
    {
        public bool IsConnected { get; }
        /// <summary>
        /// Connect and Disconnect run asynchronously and report their result as a bool, while
        /// IsConnected gives the current state.
        /// </summary>
        public Task<bool> Connect();
        public Task<bool> Disconnect();

        // Property: PowerMode
        public bool HasTrackPowerState { get; }
        public bool TrackPowerState { get; set; }
        event EventHandler<CommandStationPowerModeChangedEventArgs>? PowerModeChanged;

        /// <summary>
        /// Unlike the TrackPowerState setter, this call is awaitable and returns a bool result.
        /// </summary>
        public Task<bool> ToggleTrackPowerState();

        // Property: Track information's (Power, Voltage and Current values)
        public decimal TrackVoltage { get; }
        public decimal TrackCurrent { get; }
        event EventHandler<DigitalTrackPowerStateChangedArgs>? TrackPowerStateChanged;
        /// <summary>
        /// Uses plain EventArgs, so handlers get no details about the short circuit from the event
        /// itself.
        /// </summary>
        public event EventHandler<System.EventArgs>? ShortCircuitOccurred;

        // Property: ConfigurationSaveState
        public bool HasConfigurationSaveState { get; }
        public bool ConfigurationSaveState { get; set; }
        event EventHandler<System.EventArgs>? ConfigurationSaveStateChanged;

        /// <summary>
        /// Asynchronous counterpart to the ConfigurationSaveState flag, returning a bool result.
        /// </summary>
        public Task<bool> SaveCurrentConfiguration();
        /// <summary>
        /// Nullable, so a station may have no name.
        /// </summary>
        public string? Name { get; }
    }
}
