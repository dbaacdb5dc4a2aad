/*
 * Controls an analog track from a throttle screen: each setter writes through to the shared
 * IAnalogTrack before it raises change notifications for the view. Readings come back the other
 * way: the track's power-state event refreshes the stored voltage and current, and its
 * PropertyChanged events are relayed as this model's own. Loading the screen sets the voltage to
 * zero and enables the track, and unloading disables it. A command station's short-circuit event
 * raises an alert only while the screen is loaded. Speed moves in 5 % steps within -100 to 100 %,
 * and the NEM 651 tester and the DC voltage settings page are offered only when the track object
 * implements the matching interfaces.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Enums;
using BrilaTor.Files;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Models;
using Xamarin.Forms;
using PriteDor.Views.Information;
using BrilaTor.Translation;

namespace PriteDor.ViewModels.Throttle
{
    public class ThrottleAnalogViewModel : BaseViewModel
    {
        /// <summary>
        /// Tells whether the speed commands act. The constructor, the toggle command and the
        /// relayed IsAnalogTrackEnabled change all keep it equal to the track's enabled state.
        /// </summary>
        private bool isSliderCurrentCarSpeedEnabled;
        private sbyte voltagePercent;
        private decimal voltage;
        private decimal current;

        /// <summary>
        /// Becomes true once a tester toggle has gone through, and from then on the NEM 651
        /// confirmation dialog is not shown again for this model.
        /// </summary>
        private bool isToggleTesterNem651StateDialogShown;

        public IAnalogTrack AnalogTrack {get; private set ;}

        public ThrottleAnalogViewModel(IAnalogTrack analogTrack)
        {
            this.AnalogTrack = analogTrack;
            // Starts from the track's current readings, so the first bindings show its values and
            // not zeros.
            this.voltagePercent = this.AnalogTrack.AnalogTrackVoltagePercent;
            this.voltage = this.AnalogTrack.AnalogTrackVoltage;
            this.current = this.AnalogTrack.AnalogTrackCurrent;

            this.AnalogTrack.AnalogTrackPowerStateChanged += (s, e) =>
            {
                // These values go straight into the fields and not through Voltage or Current, so
                // incoming readings are not written back to the track. The raw values are divided
                // by 100 and by 1000 before they are stored, and VoltageText is raised explicitly
                // so the label shows the new reading.
                this.SetProperty(ref this.voltage, e.Voltage / 100);
                this.SetProperty(ref this.current, e.Current / 1000);
                this.OnPropertyChanged(nameof(this.VoltageText));
            };
            this.AnalogTrack.PropertyChanged += (sender, e) =>
            {
                switch (e.PropertyName)
                {

                    // Relays the track's enable change as this model's own property and keeps the
                    // speed commands' enabled flag in step with the track.
                    case nameof(this.AnalogTrack.IsAnalogTrackEnabled):
                        {
                            this.OnPropertyChanged(nameof(this.IsAnalogTrackEnabled));
                            this.IsSliderCurrentCarSpeedEnabled = this.AnalogTrack.IsAnalogTrackEnabled;
                        };
                        break;

                    // The tester state is only announced again here, because the value itself is
                    // always read from the track.
                    case nameof(this.AnalogTrack.IsTesterNem651Enabled):
                        {
                            this.OnPropertyChanged(nameof(this.IsTesterNem651Enabled));
                        };
                        break;

                };
            };

            this.Title = Translation.GetTranslation("title.throttleAnalog");
            this.ToggleAnalogTrackStateCommand = new Command(this.ExecuteToggleAnalogTrackStateCommand);
            this.ToggleTesterNem651StateCommand = new Command(this.OnToggleTesterNem651StateCommand);
            this.SpeedForwardCommand = new Command(this.ExecuteSpeedForwardCommand);
            this.SpeedBackwardCommand = new Command(this.ExecuteSpeedBackwardCommand);
            this.SpeedStopCommand = new Command(this.ExecuteSpeedStopCommand);
            this.ToolbarItemSettingsSettingsCommand = new Command (OnToolbarItemSettingsSettingsCommand);
            // Sets the starting state of the speed controls from the track, since the handler
            // above only fires on later changes.
            this.IsSliderCurrentCarSpeedEnabled = this.AnalogTrack.IsAnalogTrackEnabled;
        }

        /// <summary>
        /// Loading sets the track voltage to 0 before it enables the track, so the track is
        /// switched on at zero; unloading disables it. Only a track that also implements
        /// ICommandStation gets the short-circuit handler, which is added on load and removed on
        /// unload so a hidden screen raises no alert. base.IsLoaded is set last, after the track is
        /// already in its new state.
        /// </summary>
        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                if (value == true)
                {
                    this.AnalogTrack.AnalogTrackVoltage = 0;
                }
                this.AnalogTrack.IsAnalogTrackEnabled = value;

                if(this.AnalogTrack is ICommandStation)
                {
                    if (value == true)
                    {
                        (this.AnalogTrack as ICommandStation).ShortCircuitOccurred += CommandStation_ShortCircuitOccurred ;
                    }
                    else
                    {
                        (this.AnalogTrack as ICommandStation).ShortCircuitOccurred -= CommandStation_ShortCircuitOccurred ;
                    }
                }
                
                base.IsLoaded = value;
            }
        }

        private void CommandStation_ShortCircuitOccurred (object sender, EventArgs e)
        {
            // The alert is posted to the main thread, whatever thread raised the event.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.shortCircuitTitle"), Translation.GetTranslation("dialog.shortCircuitMessage"), Translation.GetTranslation("dialog.ok"));
            });
        }

        /// <summary>
        /// Gets or sets the indicator for the speel slider status.
        /// </summary>
        public bool IsSliderCurrentCarSpeedEnabled
        {
            get => this.isSliderCurrentCarSpeedEnabled;
            set => this.SetProperty(ref this.isSliderCurrentCarSpeedEnabled, value);
        }

        /// <summary>
        /// Gets or sets the track voltage in percent.
        /// </summary>
        public sbyte VoltagePercent
        {
            get => this.voltagePercent;
            set
            {
                // Clamps the value to -100..100 before anything else, so the track only receives
                // values in that range. For example, 110 is stored and sent as 100. Negative
                // values are what the backward command produces.
                if(value < -100)
                {
                    value = -100;
                }
                if(value > 100)
                {
                    value = 100;
                }

                // The track is written first, then the stored value and the VoltagePercentText
                // label are refreshed.
                this.AnalogTrack.AnalogTrackVoltagePercent = value;
                this.SetProperty(ref this.voltagePercent, value);
                this.OnPropertyChanged(nameof(this.VoltagePercentText));
            }
        }
        /// <summary>
        /// Gets the track voltage in percent as
        /// text.
        /// </summary>
        public string VoltagePercentText
        {
            // 0 shows "-". Any other value shows a direction mark and its magnitude: -30 gives "<
            // 30 %" and 45 gives "> 45 %".
            get => this.voltagePercent == 0 ? "-" : string.Format("{0} {1} %", this.voltagePercent < 0 ? "<" : ">", Math.Abs(this.voltagePercent));
        }

        /// <summary>
        /// Gets or sets the track voltage.
        /// </summary>
        public decimal Voltage
        {
            get => this.voltage;
            set
            {
                // Sends the value to the track. The power-state event handled in the constructor
                // is what refreshes this value from track readings.
                this.AnalogTrack.AnalogTrackVoltage = value;
                this.OnPropertyChanged(nameof(this.VoltagePercentText));
                this.SetProperty(ref this.voltage, value);
                this.OnPropertyChanged(nameof(this.VoltageText));
            }
        }

        public decimal Current
        {
            get => this.current;
            set
            {
                // The value is only stored here and shown in VoltageText; unlike Voltage, it is
                // never written to the track.
                this.SetProperty(ref this.current, value);
                this.OnPropertyChanged(nameof(this.VoltageText));
            }
        }

        /// <summary>
        /// Gets the track voltage as
        /// text.
        /// </summary>
        public string VoltageText
        {
            // Shows the translated "off" label unless the track is enabled and VoltagePercent is
            // nonzero. In Expert mode the current is added: with percent -30, voltage 12 and
            // current 0.25 it gives "+ 12.00 V · 0.250 A", and in any other mode "+ 12.00 V". A
            // positive percent gets "-" in place of "+".
            get => this.IsAnalogTrackEnabled == true && this.VoltagePercent != 0 ? PriteDor.Models.Datastore.ApplicationUserInterfaceMode == global::PriteDor.Enums.eUserInterfaceMode.Expert ? string.Format("{0} {1:0.00} V · {2:0.000} A", this.VoltagePercent < 0 ? "+" : "-", this.Voltage, this.Current) : string.Format("{0} {1:0.00} V", this.VoltagePercent < 0 ? "+" : "-", this.Voltage) : Translation.GetTranslation("label.off");
        }

        /// <summary>
        /// Gets or sets the indicator whether the analog track
        /// will be switched on or off.
        /// </summary>
        public bool IsAnalogTrackEnabled
        {
            // Reads straight from the track, so there is no local copy to go stale. The setter
            // also raises VoltageText, because that text depends on the enabled state.
            get => this.AnalogTrack.IsAnalogTrackEnabled ;
            set
            {
                this.AnalogTrack.IsAnalogTrackEnabled = value;
                this.OnPropertyChanged(nameof(this.IsAnalogTrackEnabled));
                this.OnPropertyChanged(nameof(this.VoltageText));
            }
        }

        public bool IsTesterNem651Enabled
        {
            // Reports false when the track does not implement ITester. In that case the setter
            // drops the value but still raises the change, so the view reads false again.
            get => this.AnalogTrack is ITester && (this.AnalogTrack as ITester).IsTesterNem651Enabled ;
            set
            {
                if(this.AnalogTrack is ITester)
                {
                    (this.AnalogTrack as ITester).IsTesterNem651Enabled = value ;
                }
                this.OnPropertyChanged(nameof(this.IsTesterNem651Enabled));
            }
        }

        public bool HasTesterNem651
        {
            // False for any track that does not implement ITester.
            get => this.AnalogTrack is ITester && (this.AnalogTrack as ITester).HasTesterNem651 ;
        }

        /// <summary>
        /// Toggle the analog track.
        /// </summary>
        public Command ToggleAnalogTrackStateCommand { get; set; }
        /// <summary>
        /// Runs on a worker task. Switching off first turns the tester off and sets VoltagePercent
        /// to 0, so the track is stopped before it is disabled. The enabled state is then flipped
        /// and copied to the speed-controls flag.
        /// </summary>
        private async void ExecuteToggleAnalogTrackStateCommand()
        {
            await Task.Run(() =>
            {
                if (this.IsAnalogTrackEnabled == true)
                {
                    this.IsTesterNem651Enabled = false ;
                    this.VoltagePercent = 0;
                }
                this.IsAnalogTrackEnabled = !this.IsAnalogTrackEnabled;
                this.IsSliderCurrentCarSpeedEnabled = this.IsAnalogTrackEnabled;
                return this.IsAnalogTrackEnabled;
            });
        }

        /// <summary>
        /// Toggle the NEM 651 tester.
        /// </summary>
        public Command ToggleTesterNem651StateCommand { get; set; }
        /// <summary>
        /// Only switching the tester on asks for confirmation, and only until the flag is set.
        /// Declining returns before the flag is set, so the next attempt asks again. Once any
        /// toggle has gone through, whether on or off, no dialog is shown for later toggles.
        /// </summary>
        private void OnToggleTesterNem651StateCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (this.IsTesterNem651Enabled == false && this.isToggleTesterNem651StateDialogShown == false)
                {
                    if(await Application.Current.MainPage.DisplayAlert (
                        Translation.GetTranslation ("dialog.enableNem651PowerTitle"),
                        Translation.GetTranslation ("dialog.enableNem651PowerMessage"),
                        Translation.GetTranslation ("dialog.yes"),
                        Translation.GetTranslation ("dialog.no")) == false)
                    {
                        return ;
                    }
                }
                this.isToggleTesterNem651StateDialogShown = true ;
                this.IsTesterNem651Enabled = !this.IsTesterNem651Enabled;
            });
        }

        /// <summary>
        /// Speed forward.
        /// </summary>
        public Command SpeedForwardCommand { get; set; }
        /// <summary>
        /// Does nothing while the speed controls are disabled. From -1..-5 it stops at 0 and does
        /// not cross zero, so -3 becomes 0, not 2. Above 95 it goes to the 100 limit, so 97 becomes
        /// 100. In every other case it adds 5, so -100 becomes -95.
        /// </summary>
        private void ExecuteSpeedForwardCommand()
        {
            if (this.IsSliderCurrentCarSpeedEnabled == false)
            {
                return;
            }
            else if(this.VoltagePercent < 0 && this.VoltagePercent > -6)
            {
                this.VoltagePercent = 0 ;
            }
            else if(this.VoltagePercent > 95)
            {
                this.VoltagePercent = 100 ;
            }
            else
            {
                this.VoltagePercent += 5;
            }
        }

        /// <summary>
        /// Speed backward.
        /// </summary>
        public Command SpeedBackwardCommand { get; set; }
        /// <summary>
        /// Mirror image of the forward step: 1..5 becomes 0, anything below -95 becomes -100, and
        /// otherwise 5 is subtracted, so 20 becomes 15.
        /// </summary>
        private void ExecuteSpeedBackwardCommand()
        {
            if(this.IsSliderCurrentCarSpeedEnabled == false)
            {
                return;
            }
            else if(this.VoltagePercent > 0 && this.VoltagePercent < 6)
            {
                this.VoltagePercent = 0 ;
            }
            else if(this.VoltagePercent < -95)
            {
                this.VoltagePercent =-100 ;
            }
            else
            {
                this.VoltagePercent -= 5;
            }
        }

        /// <summary>
        /// Speed Stop.
        /// </summary>
        public ICommand SpeedStopCommand { get;  }
        /// <summary>
        /// Unlike the step commands, this one is not gated by IsSliderCurrentCarSpeedEnabled, so
        /// stop sets 0 % through the clamping setter even while the controls are disabled.
        /// </summary>
        private void ExecuteSpeedStopCommand()
        {
            this.VoltagePercent = 0;
        }

        /// <summary>
        /// Gets the Material forward icon.
        /// </summary>
        public string ForwardIcon
        {
            get => MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right");
        }
        /// <summary>
        /// Gets the Material backward icon.
        /// </summary>
        public string BackwardIcon
        {
            get => MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left");
        }
        /// <summary>
        /// Gets the Material stop icon.
        /// </summary>
        public string StopIcon
        {
            get => MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "stop");
        }

        public ICommand ToolbarItemSettingsSettingsCommand { get; }
        /// <summary>
        /// Opens the DC configuration page only for tracks that implement IProtocolConfiguration
        /// and report a minimum or maximum DC track voltage setting; otherwise the command does
        /// nothing. The navigation is posted to the main thread.
        /// </summary>
        private void OnToolbarItemSettingsSettingsCommand()
        {
            if(this.AnalogTrack is IProtocolConfiguration)
            {
                IProtocolConfiguration protocolConfiguration = (IProtocolConfiguration) this.AnalogTrack;
                if (protocolConfiguration.HasTrackDirectCurrentVoltageMinimum == true || protocolConfiguration.HasTrackDirectCurrentVoltageMaximum == true)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new CommandStationProtocolConfigurationPage(protocolConfiguration, ViewModels.Information.CommandStationProtocolConfigurationViewModel.eConfigurationView.DirectCurrent));
                    });
                }
            }
        }
    }
}
