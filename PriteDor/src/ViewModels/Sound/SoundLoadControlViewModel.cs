/*
 * Presents the load-control settings of an ILoadControl model as bindable properties for a
 * Xamarin.Forms page, and runs a confirmed, cancellable test drive with a progress HUD. Each
 * setting has a visibility flag, a value, and where available a maximum, a multiplier and a
 * configuration-variable wrapper, all read straight from the model. Setters write to the model
 * only while IsLoaded, but they raise PropertyChanged in every case. Model change events are
 * mapped to this class's property names and raised again on the main thread. The test-drive
 * command switches between starting a run and cancelling the run in progress.
 */
using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Models;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Sound
{
    /// <summary>
    /// View model for the sound load-control page; it keeps no copies of setting values, so every
    /// getter reflects the model's current state.
    /// </summary>
    public class SoundLoadControlViewModel
        : BaseViewModel
    {
        public ILoadControl LoadControl { get; }

        public SoundLoadControlViewModel(ILoadControl loadControl)
        {
            LoadControl = loadControl;

            Title = Translation.GetTranslation("title.soundLoadControl");
            ResetLoadControlToFactorySettingsCommand = new Command(OnResetLoadControlToFactorySettingsCommand);
            StartLoadControlTestDriveCommand = new Command(OnStartLoadControlTestDriveCommand);

            // Forwards model changes to bindings on the UI thread, whichever thread the model
            // raises them from. Names not listed here are ignored, so maximums, multipliers and
            // visibility flags are never re-announced.
            LoadControl.PropertyChanged += (sender, e) =>
            {
                switch (e.PropertyName)
                {
                    case "IsLoadControlEnabled":
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnPropertyChanged("IsEnabled");
                        });
                        break;
                    case "LoadControlZeroOffsetSlow":
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnPropertyChanged("ZeroOffsetSlow");
                        });
                        break;
                    case "LoadControlZeroOffsetFast":
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnPropertyChanged("ZeroOffsetFast");
                        });
                        break;
                    // The model's zero hysteresis is exposed under the name Minimum, so that is
                    // the name raised here.
                    case "LoadControlZeroHysteresis":
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnPropertyChanged("Minimum");
                        });
                        break;
                    // The model's sensitivity gradient is exposed under the name Maximum.
                    case "LoadControlSensitivityGradient":
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnPropertyChanged("Maximum");
                        });
                        break;
                    case "LoadControlPeakLoadThreshold":
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnPropertyChanged("PeakLoadThreshold");
                        });
                        break;
                    case "LoadControlPeakLoadTime":
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnPropertyChanged("PeakLoadTime");
                        });
                        break;
                }
            };
        }

        #region PLC

        #region "Enable"

        public bool IsEnabledVisible
        {
            get
            {
                return LoadControl.CanLoadControlEnabled;
            }
        }

        /// <summary>
        /// When the model does not offer an enable switch, this reports true whatever the model's
        /// enable flag holds.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                if (!IsEnabledVisible)
                    return true;
                return LoadControl.IsLoadControlEnabled;
            }
            set
            {
                // While not loaded the model keeps its value, and the notification below makes the
                // binding read the getter again, so the control shows the model's value instead of
                // the user's input.
                if (IsLoaded)
                    LoadControl.IsLoadControlEnabled = value;

                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// A new wrapper is built on every read, so wrapper instances are never shared between
        /// reads.
        /// </summary>
        public ConfigurationVariableViewModel IsEnabledCv
        {
            get
            {
                return new ConfigurationVariableViewModel(LoadControl.IsLoadControlEnabledCv);
            }
        }

        #endregion

        #region "ZeroOffsetSlow"

        public bool IsZeroOffsetSlowVisible
        {
            get
            {
                return LoadControl.HasLoadControlZeroOffsetSlow;
            }
        }

        /// <summary>
        /// Exposed as int, but stored as a byte through an unchecked cast: 300 becomes 44 and -1
        /// becomes 255, so the UI must keep input within 0 to ZeroOffsetSlowMaximum.
        /// </summary>
        public int ZeroOffsetSlow
        {
            get
            {
                return LoadControl.LoadControlZeroOffsetSlow;
            }
            set
            {
                if (IsLoaded)
                    LoadControl.LoadControlZeroOffsetSlow = (byte)value;

                OnPropertyChanged("ZeroOffsetSlow");
            }
        }

        /// <summary>
        /// Upper bound that the model reports for the slow zero offset, passed through unchanged.
        /// </summary>
        public uint ZeroOffsetSlowMaximum
        {
            get
            {
                return LoadControl.LoadControlZeroOffsetSlowMaximum;
            }
        }

        public ConfigurationVariableViewModel ZeroOffsetSlowCv
        {
            get
            {
                return new ConfigurationVariableViewModel(LoadControl.LoadControlZeroOffsetSlowCv);
            }
        }

        #endregion

        #region "ZeroOffsetFast"

        public bool IsZeroOffsetFastVisible
        {
            get
            {
                return LoadControl.HasLoadControlZeroOffsetFast;
            }
        }

        /// <summary>
        /// Same int-to-byte truncation as ZeroOffsetSlow applies to writes here.
        /// </summary>
        public int ZeroOffsetFast
        {
            get
            {
                return LoadControl.LoadControlZeroOffsetFast;
            }
            set
            {
                if (IsLoaded)
                    LoadControl.LoadControlZeroOffsetFast = (byte)value;

                OnPropertyChanged("ZeroOffsetFast");
            }
        }

        public uint ZeroOffsetFastMaximum
        {
            get
            {
                return LoadControl.LoadControlZeroOffsetFastMaximum;
            }
        }

        public ConfigurationVariableViewModel ZeroOffsetFastCv
        {
            get
            {
                return new ConfigurationVariableViewModel(LoadControl.LoadControlZeroOffsetFastCv);
            }
        }
        #endregion

        #region "Minimum"

        public bool IsMinimumVisible
        {
            get
            {
                return LoadControl.HasLoadControlZeroHysteresis;
            }
        }

        /// <summary>
        /// Bound to the model's zero hysteresis value; a byte, so no cast is needed on write.
        /// </summary>
        public byte Minimum
        {
            get
            {
                return LoadControl.LoadControlZeroHysteresis;
            }
            set
            {
                if (IsLoaded)
                    LoadControl.LoadControlZeroHysteresis = value;

                OnPropertyChanged("Minimum");
            }
        }

        /// <summary>
        /// Scale factor taken unchanged from the model; this class applies no scaling of its own.
        /// </summary>
        public double MinimumMultiplier
        {
            get
            {
                return LoadControl.LoadControlZeroHysteresisMultiplier;
            }
        }

        public uint MinimumMaximum
        {
            get
            {
                return LoadControl.LoadControlZeroHysteresisMaximum;
            }
        }

        public ConfigurationVariableViewModel MinimumCv
        {
            get
            {
                return new ConfigurationVariableViewModel(LoadControl.LoadControlZeroHysteresisCv);
            }
        }
        #endregion

        #region "Maximum"

        public bool IsMaximumVisible
        {
            get
            {
                return LoadControl.HasLoadControlSensitivityGradient;
            }
        }

        /// <summary>
        /// Bound to the model's sensitivity gradient value.
        /// </summary>
        public byte Maximum
        {
            get
            {
                return LoadControl.LoadControlSensitivityGradient;
            }
            set
            {
                if (IsLoaded)
                    LoadControl.LoadControlSensitivityGradient = value;

                OnPropertyChanged("Maximum");
            }
        }

        public double MaximumMultiplier
        {
            get
            {
                return LoadControl.LoadControlSensitivityGradientMultiplier;
            }
        }

        public uint MaximumMaximum
        {
            get
            {
                return LoadControl.LoadControlSensitivityGradientMaximum;
            }
        }

        public ConfigurationVariableViewModel MaximumCv
        {
            get
            {
                return new ConfigurationVariableViewModel(LoadControl.LoadControlSensitivityGradientCv);
            }
        }
        #endregion

        #region "PeakLoadThreshold"

        public bool IsPeakLoadThresholdVisible
        {
            get
            {
                return LoadControl.HasLoadControlPeakLoadThreshold;
            }
        }

        public byte PeakLoadThreshold
        {
            get
            {
                return LoadControl.LoadControlPeakLoadThreshold;
            }
            set
            {
                if (IsLoaded)
                    LoadControl.LoadControlPeakLoadThreshold = value;

                OnPropertyChanged("PeakLoadThreshold");
            }
        }

        public double PeakLoadThresholdMultiplier
        {
            get
            {
                return LoadControl.LoadControlPeakLoadThresholdMultiplier;
            }
        }

        public uint PeakLoadThresholdMaximum
        {
            get
            {
                return LoadControl.LoadControlPeakLoadThresholdMaximum;
            }
        }

        public ConfigurationVariableViewModel PeakLoadThresholdCv
        {
            get
            {
                return new ConfigurationVariableViewModel(LoadControl.LoadControlPeakLoadThresholdCv);
            }
        }
        #endregion

        #region "PeakLoadTime"

        public bool IsPeakLoadTimeVisible
        {
            get
            {
                return LoadControl.HasLoadControlPeakLoadTime;
            }
        }

        public byte PeakLoadTime
        {
            get
            {
                return LoadControl.LoadControlPeakLoadTime;
            }
            set
            {
                if (IsLoaded)
                    LoadControl.LoadControlPeakLoadTime = value;

                OnPropertyChanged("PeakLoadTime");
            }
        }

        public double PeakLoadTimeMultiplier
        {
            get
            {
                return LoadControl.LoadControlPeakLoadTimeMultiplier;
            }
        }

        public uint PeakLoadTimeMaximum
        {
            get
            {
                return LoadControl.LoadControlPeakLoadTimeMaximum;
            }
        }

        public ConfigurationVariableViewModel PeakLoadTimeCv
        {
            get
            {
                return new ConfigurationVariableViewModel(LoadControl.LoadControlPeakLoadTimeCv);
            }
        }
        #endregion

        #region "LoadControlTestDrive"

        /// <summary>
        /// Non-null only from the moment the user confirms a test drive until the run ends. Its
        /// null state selects the command's action and the button icon, and its token carries both
        /// user cancellation and the completion signal.
        /// </summary>
        private CancellationTokenSource loadControlTestDriveRunning = null;

        public System.Windows.Input.ICommand StartLoadControlTestDriveCommand { get; }
        /// <summary>
        /// If a run is active, cancels it and returns. Otherwise, when the model has load control,
        /// runs the whole flow on a pool thread: confirmation, progress HUD, model call, result
        /// dialog.
        /// </summary>
        void OnStartLoadControlTestDriveCommand()
        {
            if (loadControlTestDriveRunning != null)
            {
                loadControlTestDriveRunning.Cancel();
                return;
            }

            if (LoadControl.HasLoadControl)
            {
                Task.Run(async () =>
                {
                    // One-shot signal: the dialog runs on the main thread and cancels cts once it
                    // closes, while this pool thread blocks on the token's wait handle. Only then
                    // does it read the captured answer.
                    var cts = new CancellationTokenSource();
                    var responseStartTestDrive = false;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        responseStartTestDrive = await Application.Current.MainPage.DisplayAlert(
                            Translation.GetTranslation("dialog.loadControlTestDriveTitle"),
                            Translation.GetTranslation("dialog.loadControlTestDriveQuestion"),
                            Translation.GetTranslation("dialog.start"),
                            Translation.GetTranslation("dialog.cancel"));

                        cts.Cancel();
                    });

                    WaitHandle.WaitAny(new[] { cts.Token.WaitHandle });

                    // A declined dialog ends the flow before any state changes, so the field stays
                    // null and the icon stays unchanged.
                    if (!responseStartTestDrive)
                        return;

                    // From here on, another command invocation cancels this run instead of
                    // starting a new one.
                    loadControlTestDriveRunning = new CancellationTokenSource();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The icon getter now sees a non-null field and switches to the stop icon.
                        OnPropertyChanged("StartLoadControlTestDriveIcon");
                    });

                    // Handle hud ui element
                    var userHasCanceled = false;
                    // progressState is passed to the model, and its Message and progress changes
                    // are copied onto the HUD's event args on the main thread.
                    var progressState = new ProgressStateInfo();
                    var hudEventArgs = new ShowHudEventArgs()
                    {
                        HudType = ShowHudEventArgs.eHudType.Progress,
                        ShowPercentage = false,
                        CanCancel = true
                    };
                    // Cancelling from the HUD suppresses the result dialog and cancels the same
                    // token that the model call receives.
                    hudEventArgs.Canceled += (sender, e) =>
                    {
                        userHasCanceled = true;
                        loadControlTestDriveRunning.Cancel();
                    };
                    // A "Current" change copies progressState.Progress rather than a value named
                    // Current; any other property name is ignored.
                    progressState.PropertyChanged += async (sender, e) =>
                    {
                        switch (e.PropertyName)
                        {
                            case "Message":
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    hudEventArgs.Message = progressState.Message;
                                });
                                await Task.Delay(100);
                                break;
                            case "Current":
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    hudEventArgs.Progress = progressState.Progress;
                                });
                                await Task.Delay(100);
                                break;
                        }
                    };

                    // Sets the opening message before the HUD is requested, so the HUD starts with
                    // text.
                    progressState.Message = Translation.GetTranslation("process.preparing");

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                    });

                    await Task.Delay(100);


                    // Start
                    bool response = false;
                    // The model call runs on a further task and is awaited. When it returns,
                    // successful or not, the token is cancelled so that the wait below is
                    // released.
                    await Task.Run(async () =>
                    {
                        response = await LoadControl.StartLoadControlTestDrive(loadControlTestDriveRunning, progressState);

                        loadControlTestDriveRunning.Cancel();
                    });

                    // Returns as soon as the token is cancelled, either by the inner task or
                    // earlier by a HUD cancel or a second command invocation.
                    WaitHandle.WaitAny(new[] { loadControlTestDriveRunning.Token.WaitHandle });

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                    });

                    // Short pause after the HUD is removed and before the result dialog is posted.
                    await Task.Delay(150);

                    // Response anzeigen
                    if (!userHasCanceled)
                    {
                        if (response)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Application.Current.MainPage.DisplayAlert(
                                Translation.GetTranslation("dialog.loadControlTestDriveSuccessfulTitle"),
                                Translation.GetTranslation("dialog.loadControlTestDriveSuccessfulDialog"),
                                Translation.GetTranslation("dialog.ok"));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Application.Current.MainPage.DisplayAlert(
                                Translation.GetTranslation("dialog.loadControlTestDriveFailedTitle"),
                                Translation.GetTranslation("dialog.loadControlTestDriveFailedDialog"),
                                Translation.GetTranslation("dialog.ok"));
                            });
                        }
                    }

                    // Clearing the field re-arms the command for a new run and turns the icon back
                    // to the timer.
                    loadControlTestDriveRunning = null;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged("StartLoadControlTestDriveIcon");
                    });
                });
            }
        }

        /// <summary>
        /// Same condition that gates starting a run in the command handler.
        /// </summary>
        public bool IsLoadControlTestDriveVisible
        {
            get
            {
                return LoadControl.HasLoadControl;
            }
        }

        public string StartLoadControlTestDriveIcon
        {
            get
            {
                // Red "av_timer" icon while idle, red "stop" icon while a run is active, keyed on
                // the running field.
                return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, loadControlTestDriveRunning == null ? "av_timer" : "stop", eIconColor.red);
            }
        }

        #endregion

        #region Funktionsbuttons

        public System.Windows.Input.ICommand ResetLoadControlToFactorySettingsCommand { get; }
        /// <summary>
        /// Calls five model resets in turn; the enable flag is not reset here. New values reach the
        /// page only through the constructor's forwarding, and only if the model raises
        /// PropertyChanged for them.
        /// </summary>
        private void OnResetLoadControlToFactorySettingsCommand()
        {
            LoadControl.LoadControlZeroOffsetFactoryReset();
            LoadControl.LoadControlZeroHysteresisFactoryReset();
            LoadControl.LoadControlSensitivityGradientFactoryReset();
            LoadControl.LoadControlPeakLoadThresholdFactoryReset();
            LoadControl.LoadControlPeakLoadTimeFactoryReset();
        }

        #endregion

        #endregion
    }
}
