using BrilaTor;
using BrilaTor.Interfaces;
using BrilaTor.Translation;
using PriteDor.Interfaces;
using PriteDor.Interfaces.CommandStation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public abstract class BaseCommandStation : ICommandStation, INotifyPropertyChanged
    {

        /// <summary>
        /// Wrapped station that every member of this class reads or drives; it is assigned once in
        /// the constructor and only privately set.
        /// </summary>
        public BrilaTor.Models.Abstracts.iCommandStation CommandStation { get; private set; }

        /// <summary>
        /// Defaults to false in the constructor, so subclasses that can report track power have to
        /// set it to true themselves.
        /// </summary>
        public bool HasTrackPowerState { get; protected set; }

        public abstract bool TrackPowerState { get; set; }

        public abstract bool ConfigurationSaveState { get; set; }

        /// <summary>
        /// Station events are wired here, but the ConnectionLost handler is attached only by a
        /// successful Connect.
        /// </summary>
        public BaseCommandStation(BrilaTor.Models.Abstracts.iCommandStation commandStation)
        {
            HasTrackPowerState = false;
            HasConfigurationSaveState = false;
            this.CommandStation = commandStation;
            commandStation.ShortCircuitOccurred += BaseCommandStation_ShortCircuitOccurred;
            // When the station disconnects, the ConnectionLost handler is detached, so a later
            // loss notification does not run the teardown in CommandStation_ConnectionLost.
            this.CommandStation.Disconnected += (object sender, System.EventArgs e)
                =>
            {
                this.CommandStation.ConnectionLost -= 
                    CommandStation_ConnectionLost;
            };


        }

        private void BaseCommandStation_ShortCircuitOccurred(object sender, System.EventArgs e)
        {
            this.OnShortCircuitOccurred(e);
        }

        public virtual event System.EventHandler<BrilaTor.EventArgs.CommandStationPowerModeChangedEventArgs> PowerModeChanged;
        protected virtual void OnPowerModeChanged(BrilaTor.EventArgs.CommandStationPowerModeChangedEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null invocation; the other
            // raisers below use the same pattern.
            System.EventHandler<BrilaTor.EventArgs.CommandStationPowerModeChangedEventArgs> handler = this.PowerModeChanged;
            if (handler is not null)
            {
                handler(this, e);
            }
        }
        public bool IsConnected 
        {
            get {
                return this.CommandStation.IsConnected;
            }
        }
        public virtual async Task<bool> Connect()
        {
            // The station's Connect is not awaited here, so IsConnected is read right after it
            // returns.
            this.CommandStation.Connect();

            if (this.CommandStation.IsConnected)
            {
                // Removing the handler before adding it keeps it attached once, even if Connect is
                // called several times while connected.
                this.CommandStation.ConnectionLost -= CommandStation_ConnectionLost;
                this.CommandStation.ConnectionLost += CommandStation_ConnectionLost;
            }
            
            await Task.Delay(1);
            return this.IsConnected;
        }
        public virtual async Task<bool> Disconnect()
        {
            // Power is switched off before the link is closed, so the track is not left powered
            // after disconnecting.
            this.CommandStation.PowerMode = 0;
            this.CommandStation.ConnectionLost -= CommandStation_ConnectionLost;
            await Task.Delay(1); //die vorherigen Anweisungen müssen schon abgearbeitet werden.
            this.CommandStation.Disconnect();
            return !this.IsConnected;
        }
        /// <summary>
        /// Because this is async void, callers cannot await it or observe its exceptions. Each UI
        /// step is posted to the main thread, and the delays give the earlier step time to run
        /// first. The order is: close the link, remove the HUD, show the alert, close modal pages,
        /// return to the root page.
        /// </summary>
        protected async void CommandStation_ConnectionLost(object sender, System.EventArgs e)
        {
            this.CommandStation.Disconnect();

            Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
            });
            await Task.Delay(100);
            Device.BeginInvokeOnMainThread(async () =>
            {
                
                // The message key is built from the runtime type name, so a subclass named
                // FooStation looks up "dialog.connectionLostFooStationMessage". Each subclass
                // therefore needs its own translation entry.
                await ((App)Application.Current).MainPage.DisplayAlert(Translation.GetTranslation("dialog.connectionLostTitle", false),
                   Translation.GetTranslation($"dialog.connectionLost{this.GetType().Name}Message", false),
                       Translation.GetTranslation("dialog.ok", false));
            });
            await Task.Delay(100);
            // Modal pages are popped one at a time until the stack is empty, because
            // PopToRootAsync below only affects the regular navigation stack.
            if (((App)Application.Current).MainPage.Navigation.ModalStack.Count > 0)
            {
                //bis zur Root-Seite poppen
                Device.BeginInvokeOnMainThread(async () =>
                {
                    while (((App)Application.Current).MainPage.Navigation.ModalStack.Count > 0)
                    {
                        await ((App)Application.Current).MainPage.Navigation.PopModalAsync();
                    }
                });
                await Task.Delay(300);
            }
            Device.BeginInvokeOnMainThread(async () =>
            {
                await ((App)Application.Current).MainPage.Navigation.PopToRootAsync();
            });
            await Task.Delay(300);

        }
        public virtual Task<bool> ToggleTrackPowerState()
        {
            return this.CommandStation.TogglePowerMode();
        }

        /// <summary>
        /// Zero is the default for stations that cannot measure voltage or current; subclasses
        /// override these to report real values.
        /// </summary>
        public virtual decimal TrackVoltage => 0;
        public virtual decimal TrackCurrent => 0;

        public event System.EventHandler<DigitalTrackPowerStateChangedArgs> TrackPowerStateChanged;

        protected virtual void OnTrackPowerStateChanged(DigitalTrackPowerStateChangedArgs e)
        {
            System.EventHandler<DigitalTrackPowerStateChangedArgs> handler = this.TrackPowerStateChanged;
            if (handler is not null)
            {
                handler(this, e);
            }
        }

        public virtual bool HasConfigurationSaveState { get; protected set; }

        public string Name => CommandStation.Name;

        public virtual event System.EventHandler<System.EventArgs> ConfigurationSaveStateChanged;
        protected virtual void OnConfigurationSaveStateChanged(System.EventArgs e)
        {
            System.EventHandler<System.EventArgs> handler = this.ConfigurationSaveStateChanged;
            if (handler is not null)
            {
                handler(this, e);
            }
        }
       
        public abstract Task<bool> SaveCurrentConfiguration();

        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler? propertyChanged = PropertyChanged;
            if (propertyChanged is null)
            {
                return;
            }
            propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one under the
        /// type's default equality. Otherwise it stores the value, runs onChanged, then raises
        /// PropertyChanged, so the callback sees the updated field before listeners are notified.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", System.Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Raised from the wrapped station's ShortCircuitOccurred through
        /// BaseCommandStation_ShortCircuitOccurred, with this object as the sender.
        /// </summary>
        public event System.EventHandler<System.EventArgs> ShortCircuitOccurred;

        protected virtual void OnShortCircuitOccurred(System.EventArgs e)
        {
            System.EventHandler<System.EventArgs> handler = this.ShortCircuitOccurred;
            if (handler is not null)
            {
                handler(this, e);
            }
        }
    }
}
