/*
 * A view model that exposes an IProtocolConfiguration object's track and protocol settings for
 * data binding, filtered by which part of the configuration the page shows. Each "Has" getter
 * joins a capability flag from the configuration object with a bit test on ConfigurationView. Each
 * setter writes through to the object only while IsLoaded is true, and then raises PropertyChanged
 * so a binding reads the object's value back. RailCom calibration runs while its section is
 * expanded, and stops on collapse or when the view unloads. The first expansion is gated by a
 * confirmation dialog that runs on a worker thread.
 */
using PriteDor.Interfaces.CommandStation;
using System;
using System.Threading;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Information
{
    public class CommandStationProtocolConfigurationViewModel : BaseViewModel
    {
        /// <summary>
        /// Values are used as bit flags. All (0xff) has both the Digital and DirectCurrent bits
        /// set. For example, All &amp; Digital gives 1, so the test passes, while DirectCurrent
        /// &amp; Digital gives 2 &amp; 1 = 0, so it fails.
        /// </summary>
        public enum eConfigurationView : byte
        {
            Digital = 1,
            DirectCurrent = 2,
            All = 0xff
        }

        /// <summary>
        /// Backing field for IsRailComCalibrationExpand. It changes only after the confirmation
        /// step has passed once.
        /// </summary>
        private bool isRailComCalibrationExpand;
        /// <summary>
        /// Set to true by the worker task once the user confirms the RailCom dialog. Later
        /// expansions then skip the dialog.
        /// </summary>
        private bool hasRailComCalibrationExpandWarnDialogShown;

        public IProtocolConfiguration CurrentObject { get; private set; }

        public CommandStationProtocolConfigurationViewModel(IProtocolConfiguration currentObject, eConfigurationView configurationView)
        {
            CurrentObject = currentObject;
            ConfigurationView = configurationView;
            Title = BrilaTor.Translation.Translation.GetTranslation("title.commandStationTrackConfiguration");

            // Only the two calibration properties are forwarded. The view model exposes properties
            // with the same names, so bindings on those names refresh. Changes to other properties
            // on the configuration object raise nothing here.
            CurrentObject.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals(nameof(IProtocolConfiguration.RailComCalibrationState)))
                {
                    OnPropertyChanged(nameof(IProtocolConfiguration.RailComCalibrationState));
                }
                else if (e.PropertyName.Equals(nameof(IProtocolConfiguration.RailComCalibrationValue)))
                {
                    OnPropertyChanged(nameof(IProtocolConfiguration.RailComCalibrationValue));
                }
            };
        }

        public override bool IsLoaded
        {
            get => base.IsLoaded;
            // Unloading stops any running calibration. The expand flag keeps its value, though, so
            // the section can still show as expanded.
            set
            {
                base.IsLoaded = value;
                if (!value)
                {
                    CurrentObject.StopRailComCalibration();
                }
            }
        }

        public eConfigurationView ConfigurationView { get; }

        //Global
        public bool HasUserControlOverwrite
        {
            get
            {
                // Returns false, rather than throwing, when the configuration object does not
                // implement IUserControlOverwrite.
                return (CurrentObject is IUserControlOverwrite) && (CurrentObject as IUserControlOverwrite).HasUserControlOverwrite;
            }
        }
        public bool IsUserControlOverwriteEnabled
        {
            get
            {
                return (CurrentObject is IUserControlOverwrite) && (CurrentObject as IUserControlOverwrite).IsUserControlOverwriteEnabled;
            }
            set
            {
                // Both conditions must hold for the write to reach the object. The notification is
                // raised either way, so a rejected change makes the control re-read the unchanged
                // value.
                if (IsLoaded && (CurrentObject is IUserControlOverwrite))
                {
                    (CurrentObject as IUserControlOverwrite).IsUserControlOverwriteEnabled = value;
                }
                OnPropertyChanged(nameof(IsUserControlOverwriteEnabled));
            }
        }

        //Track
        public bool HasProtocolDcc
        {
            get
            {
                // Returns true only if the object supports DCC and at least one of the three
                // DCC-related switches passes the Digital filter. In a DirectCurrent-only view
                // this is always false.
                return CurrentObject.HasProtocolDcc && (HasProtocolDccEnabled || HasProtocolRailcomEnabled || HasProtocolRailcomPlusEnabled);
            }
        }

        public bool HasProtocolDccEnabled
        {
            // This Digital bit test is shared by the DCC and RailCom flags, so these switches are
            // hidden in a DirectCurrent-only view.
            get => CurrentObject.HasProtocolDccEnabled && ((ConfigurationView & eConfigurationView.Digital) > 0);
        }
        public bool IsProtocolDccEnabled
        {
            get => CurrentObject.IsProtocolDccEnabled;
            set
            {
                // Same write-through pattern as the other setters: a value set before the view is
                // loaded is dropped, and the notification restores the object's value.
                if (IsLoaded)
                {
                    CurrentObject.IsProtocolDccEnabled = value;
                }
                OnPropertyChanged(nameof(IsProtocolDccEnabled));
            }
        }

        public bool HasProtocolRailcomEnabled
        {
            get => CurrentObject.HasProtocolRailcomEnabled && ((ConfigurationView & eConfigurationView.Digital) > 0);
        }
        public bool IsProtocolRailcomEnabled
        {
            get => CurrentObject.IsProtocolRailcomEnabled;
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.IsProtocolRailcomEnabled = value;
                }
                OnPropertyChanged(nameof(IsProtocolRailcomEnabled));
            }
        }

        public bool HasProtocolRailcomPlusEnabled
        {
            get => CurrentObject.HasProtocolRailcomPlusEnabled && ((ConfigurationView & eConfigurationView.Digital) > 0);
        }
        public bool IsProtocolRailcomPlusEnabled
        {
            get => CurrentObject.IsProtocolRailcomPlusEnabled;
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.IsProtocolRailcomPlusEnabled = value;
                }
                OnPropertyChanged(nameof(IsProtocolRailcomPlusEnabled));
            }
        }

        public bool HasProtocolMfxEnabled
        {
            // Unlike the DCC and RailCom flags, MFX is not filtered by ConfigurationView.
            get => CurrentObject.HasProtocolMfxEnabled;
        }
        public bool IsProtocolMfxEnabled
        {
            get => CurrentObject.IsProtocolMfxEnabled;
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.IsProtocolMfxEnabled = value;
                }
                OnPropertyChanged(nameof(IsProtocolMfxEnabled));
            }
        }

        public bool HasTrack
        {
            // The section is shown if any digital voltage, DC voltage or current-limit control is
            // available.
            get => HasTrackDigitalVoltage || HasTrackDirectCurrentVoltage || HasTrackCurrentMaximum;
        }

        //Track Digital Voltage
        public bool HasTrackDigitalVoltage
        {
            get => HasTrackDigitalVoltageMinimum || HasTrackDigitalVoltageMaximum || HasTrackDigitalVoltageAuto;
        }

        public bool HasTrackDirectCurrentVoltage
        {
            get => HasTrackDirectCurrentVoltageMinimum || HasTrackDirectCurrentVoltageMaximum;
        }

        public double TrackDigitalVoltageValueMinimum
        {
            get => CurrentObject.TrackDigitalVoltageValueMinimum;
        }
        public double TrackDigitalVoltageValueMaximum
        {
            get => CurrentObject.TrackDigitalVoltageValueMaximum;
        }
        public double TrackDigitalVoltageValueMultiplier
        {
            get => CurrentObject.TrackDigitalVoltageValueMultiplier;
        }
        public bool HasTrackDigitalVoltageMinimum
        {
            // The minimum and maximum are shown only in manual mode. While auto is on, both are
            // hidden, and this also turns off the cross-clamping in the two setters below.
            get => CurrentObject.HasTrackDigitalVoltageMinimum && IsTrackDigitalVoltageManual && ((ConfigurationView & eConfigurationView.Digital) > 0);
        }
        public double TrackDigitalVoltageMinimum
        {
            get => CurrentObject.TrackDigitalVoltageMinimum;
            set
            {
                if (IsLoaded)
                {
                    // Keeps the minimum at or below the maximum, but only while the maximum is
                    // visible. Example: maximum 18, input 20, so 18 is stored.
                    if (HasTrackDigitalVoltageMaximum && value > TrackDigitalVoltageMaximum)
                    {
                        value = TrackDigitalVoltageMaximum;
                    }
                    CurrentObject.TrackDigitalVoltageMinimum = value;
                }
                OnPropertyChanged(nameof(TrackDigitalVoltageMinimum));
            }
        }
        public bool HasTrackDigitalVoltageMaximum
        {
            get => CurrentObject.HasTrackDigitalVoltageMaximum && IsTrackDigitalVoltageManual && ((ConfigurationView & eConfigurationView.Digital) > 0);
        }
        public double TrackDigitalVoltageMaximum
        {
            get => CurrentObject.TrackDigitalVoltageMaximum;
            set
            {
                if (IsLoaded)
                {
                    // Mirrors the minimum setter. Example: minimum 12, input 10, so 12 is stored.
                    if (HasTrackDigitalVoltageMinimum && value < TrackDigitalVoltageMinimum)
                    {
                        value = TrackDigitalVoltageMinimum;
                    }
                    CurrentObject.TrackDigitalVoltageMaximum = value;
                }
                OnPropertyChanged(nameof(TrackDigitalVoltageMaximum));
            }
        }
        public bool HasTrackDigitalVoltageAuto
        {
            get => CurrentObject.HasTrackDigitalVoltageAuto && ((ConfigurationView & eConfigurationView.Digital) > 0);
        }
        public bool IsTrackDigitalVoltageAuto
        {
            // Returns false when auto is unavailable in this view, so IsTrackDigitalVoltageManual
            // is true and the min/max controls can still appear.
            get { return HasTrackDigitalVoltageAuto ? CurrentObject.IsTrackDigitalVoltageAuto : false; }
            set
            {
                // Unlike the other setters, nothing is raised while unloaded. When loaded, the
                // min/max visibility is also re-raised, because it depends on
                // IsTrackDigitalVoltageManual.
                if (IsLoaded)
                {
                    CurrentObject.IsTrackDigitalVoltageAuto = value;
                    OnPropertyChanged(nameof(IsTrackDigitalVoltageAuto));
                    OnPropertyChanged(nameof(HasTrackDigitalVoltageMinimum));
                    OnPropertyChanged(nameof(HasTrackDigitalVoltageMaximum));
                }
            }
        }
        public bool IsTrackDigitalVoltageManual
        {
            get => !IsTrackDigitalVoltageAuto;
        }

        //Track Direct Voltage
        public double TrackDirectCurrentVoltageValueMinimum
        {
            get => CurrentObject.TrackDirectCurrentVoltageValueMinimum;
        }
        public double TrackDirectCurrentVoltageValueMaximum
        {
            get => CurrentObject.TrackDirectCurrentVoltageValueMaximum;
        }
        public bool HasTrackDirectCurrentVoltageMinimum
        {
            get => CurrentObject.HasTrackDirectCurrentVoltageMinimum && ((ConfigurationView & eConfigurationView.DirectCurrent) > 0);
        }
        /// <summary>
        /// This setter passes the value straight through, with no check against
        /// TrackDirectCurrentVoltageMaximum, unlike the digital pair.
        /// </summary>
        public double TrackDirectCurrentVoltageMinimum
        {
            get => CurrentObject.TrackDirectCurrentVoltageMinimum;
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.TrackDirectCurrentVoltageMinimum = value;
                }
                OnPropertyChanged(nameof(TrackDirectCurrentVoltageMinimum));
            }
        }
        /// <summary>
        /// A fixed scale of 1.0, whereas the digital voltage multiplier comes from the
        /// configuration object.
        /// </summary>
        public double TrackDirectCurrentVoltageMinimumMultiplier
        {
            get => 1.0;
        }
        public bool HasTrackDirectCurrentVoltageMaximum
        {
            get => CurrentObject.HasTrackDirectCurrentVoltageMaximum && ((ConfigurationView & eConfigurationView.DirectCurrent) > 0);
        }
        public double TrackDirectCurrentVoltageMaximum
        {
            get => CurrentObject.TrackDirectCurrentVoltageMaximum;
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.TrackDirectCurrentVoltageMaximum = value;
                }
                OnPropertyChanged(nameof(TrackDirectCurrentVoltageMaximum));
            }
        }
        public double TrackDirectCurrentVoltageMaximumMultiplier
        {
            get => 1.0;
        }

        //Track Current
        public bool HasTrackCurrentMaximum
        {
            // Not filtered by ConfigurationView, so the current limit appears in every view the
            // object supports.
            get => CurrentObject.HasTrackCurrentMaximum;
        }
        public double TrackCurrentValueMinimum
        {
            get => CurrentObject.TrackCurrentValueMinimum;
        }
        public double TrackCurrentValueMaximum
        {
            get => CurrentObject.TrackCurrentValueMaximum;
        }
        public double TrackCurrentValueMultiplier
        {
            get => CurrentObject.TrackCurrentValueMultiplier;
        }
        /// <summary>
        /// Writes go through without clamping. The bound control is expected to use
        /// TrackCurrentValueMinimum and TrackCurrentValueMaximum.
        /// </summary>
        public double TrackCurrentMaximum
        {
            get => CurrentObject.TrackCurrentMaximum;
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.TrackCurrentMaximum = value;
                }
                OnPropertyChanged(nameof(TrackCurrentMaximum));
            }
        }

        //Rail Com calibration
        public bool HasRailComCalibration
        {
            get => CurrentObject.HasRailComCalibration;
        }
        public bool IsRailComCalibrationExpand
        {
            get => isRailComCalibrationExpand;
            set
            {
                // The first request to expand is not stored. A background task asks for
                // confirmation, and the property re-enters itself only if the user accepts.
                if (value && !hasRailComCalibrationExpandWarnDialogShown)
                {
                    System.Threading.Tasks.Task.Run(new Action(() =>
                    {
                        // The token source serves as a one-shot signal between the main thread and
                        // this worker.
                        CancellationTokenSource cts = new CancellationTokenSource();
                        bool dialogResponse = false;
                        // DisplayAlert must run on the UI thread. Its result is written to the
                        // captured local before Cancel() releases the worker.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            dialogResponse = await Application.Current.MainPage.DisplayAlert(
                            BrilaTor.Translation.Translation.GetTranslation("dialog.railComCalibrationTitle"),
                            BrilaTor.Translation.Translation.GetTranslation("dialog.railComCalibrationMessage"),
                            BrilaTor.Translation.Translation.GetTranslation("dialog.next"),
                            BrilaTor.Translation.Translation.GetTranslation("dialog.cancel")
                            );

                            cts.Cancel(); // signal other thread to wake up
                        });
                        // Blocks the worker, not the UI thread, until the dialog closes.
                        WaitHandle.WaitAny(new[] { cts.Token.WaitHandle });


                        if (dialogResponse)
                        {
                            // The flag is set on the worker before the main-thread call runs. That
                            // call then takes the else branch, which stores true and starts
                            // calibration.
                            hasRailComCalibrationExpandWarnDialogShown = true;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                IsRailComCalibrationExpand = true;
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // On cancel, the field is still false. Raising the change makes
                                // the bound toggle fall back to collapsed.
                                OnPropertyChanged(nameof(IsRailComCalibrationExpand));
                            });
                        }
                    }));
                }
                else
                {
                    // Collapsing, or any expansion after confirmation, comes here. Start or Stop
                    // is called even if the value did not change.
                    SetProperty(ref isRailComCalibrationExpand, value);

                    if (value)
                    {
                        CurrentObject.StartRailComCalibration();
                    }
                    else
                    {
                        CurrentObject.StopRailComCalibration();
                    }

                }
            }
        }
        public string RailComCalibrationState
        {
            // Builds a key with the suffix "True", "False" or "None" from the nullable state. A
            // null state maps to "None".
            get => "commandStationRailComCalibrationState" + (CurrentObject.RailComCalibrationState.HasValue ? (CurrentObject.RailComCalibrationState.Value ? "True" : "False") : "None");
        }
        public int RailComCalibrationValue
        {
            get => CurrentObject.RailComCalibrationValue;
            set
            {
                // Clamps the value into the range reported by the object. Example: a range of 10
                // to 50 with input 60 stores 50, and input 5 stores 10.
                if (IsLoaded)
                {
                    //Validation
                    if (value < RailComCalibrationValueMinimum)
                    {
                        value = RailComCalibrationValueMinimum;
                    }
                    if (value > RailComCalibrationValueMaximum)
                    {
                        value = RailComCalibrationValueMaximum;
                    }

                    CurrentObject.RailComCalibrationValue = value;
                }
                OnPropertyChanged(nameof(RailComCalibrationValue));
            }
        }
        /// <summary>
        /// Read from the configuration object on every access. The setter above clamps against the
        /// current value.
        /// </summary>
        public int RailComCalibrationValueMinimum
        {
            get => CurrentObject.RailComCalibrationValueMinimum;
        }
        public int RailComCalibrationValueMaximum
        {
            get => CurrentObject.RailComCalibrationValueMaximum;
        }
    }
}
