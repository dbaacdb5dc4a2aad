using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Equipment
{
    /// <summary>
    /// Train bus view model.
    /// </summary>
    public class TrainBusViewModel : BaseViewModel
    {
        /// <summary>
        /// Gets the train bus entry.
        /// </summary>
        /// <value>The train bus entry.</value>
        public PriteDor.Interfaces.Project.ITrainBusMapping TrainBus { get; private set; }

        public TrainBusViewModel(PriteDor.Interfaces.Project.ITrainBusMapping trainBus)
        {
            // Stored first, because the properties that the bindings read all go through TrainBus.
            TrainBus = trainBus;
            Title = $"{Translation.GetTranslation("title.equipment")} - {Translation.GetTranslation("title.trainBus")}";
            FirmwareLabelCommand = new Command(OnFirmwareLabelCommand);
            ShowUpdateInfoCommand = new Command(OnShowUpdateInfoCommand);
        }

        #region IsLoaded
        /// <summary>
        /// Gets or sets a value indicating whether this instance is loaded.
        /// Configure event subscription here.
        /// </summary>
        /// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
        public override bool IsLoaded { get => base.IsLoaded; set
            {
                // The subscription lives only while the view is loaded, so a view that is not
                // shown does not keep receiving mapping changes.
                base.IsLoaded = value;
                if (value)
                {
                    TrainBus.PropertyChanged += TrainBus_PropertyChanged;
                }
                else
                {
                    TrainBus.PropertyChanged -= TrainBus_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the TrainBus control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        void TrainBus_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The mapping and this view model use the same property names for the two head
            // switches, so these changes are passed on under the same names.
            if (e.PropertyName.Equals("IsTrainBusMappingHead1Disabled")) { OnPropertyChanged("IsTrainBusMappingHead1Disabled"); }
            if (e.PropertyName.Equals("IsTrainBusMappingHead2Disabled")) { OnPropertyChanged("IsTrainBusMappingHead2Disabled"); }
        }

        #endregion

        #region TrainBusMappingSusiSpeedIdentifier SettingsListItem

        /// <summary>
        /// Gets all strings for selections, bases on that get the new setting from user selection.
        /// </summary>
        /// <value>All option strings.</value>
        public string[] TrainBusMappingSusiSpeedIdentifierValues
        {
            get
            {
                List<string> result = new();
                string[] susiIdentifier = TrainBus.GetTrainBusMappingSusiSpeedPossibleIdentifiers();
                if (susiIdentifier != null)
                {
                    // The option order follows the identifier order from TrainBus. A null list
                    // gives an empty array.
                    foreach (string id in susiIdentifier) { result.Add(Translation.GetTranslation($"label.{id}")); }
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// The selected option value to show in binding and used in the list.
        /// </summary>
        /// <value>The selected option string.</value>
        public string TrainBusMappingSusiSpeedIdentifierValue
        {
            // The list shows translated labels, so the stored identifier is turned into its label
            // here. It is turned back into an identifier in the setter.
            get => Translation.GetTranslation($"label.{TrainBus.TrainBusMappingSusiSpeedIdentifier}");
            set
            {
                // Writes from bindings before the view is loaded do not change the device mapping.
                // Only the change notification is raised.
                if (IsLoaded)
                {
                    string[] susiIdentifier = TrainBus.GetTrainBusMappingSusiSpeedPossibleIdentifiers();
                    if (susiIdentifier != null)
                    {
                        // set new property value, locate the choice in the options and set the new value
                        foreach (string id in susiIdentifier)
                        {
                            // The selected label is matched back to its identifier by its
                            // translation. No match leaves the current identifier as it is. If two
                            // identifiers share a translation, the last one in the list wins.
                            if (Translation.GetTranslation($"label.{id}").Equals(value))
                            {
                                TrainBus.TrainBusMappingSusiSpeedIdentifier = id;
                            }
                        }
                    }
                }
                // This is raised even when nothing changed, so the picker shows the stored value
                // again.
                OnPropertyChanged("TrainBusMappingSusiSpeedIdentifierValue");
            }
        }

        /// <summary>
        /// Gets the configuration variable for setting.
        /// </summary>
        /// <value>The configuration variable for setting.</value>
        public ConfigurationVariableViewModel TrainBusMappingSusiSpeedIdentifierCv
        {
            get
            {
                // A new wrapper is built on every read.
                return new ConfigurationVariableViewModel(TrainBus.TrainBusMappingSusiSpeedIdentifierCv);
            }
        }

        #endregion TrainBusMappingSusiSpeedIdentifier SettingsListItem

        #region TrainBusPowerTimeOut SettingsSliderItem

        /// <summary>
        /// Gets the maximum value of TrainBusPowerTimeOut
        /// </summary>
        /// <value>The TrainBusPowerTimeOut maximum.</value>
        public int TrainBusPowerTimeOutMaximum
        {
            // The device maximum is held as a uint and cast to int for the slider.
            get => (int)TrainBus.TrainBusMappingPowerTimeOutMax;
        }

        /// <summary>
        /// Gets or sets the value of TrainBusPowerTimeOut
        /// </summary>
        /// <value>TrainBusPowerTimeOut.</value>
        public int TrainBusPowerTimeOut
        {
            get => (int)TrainBus.TrainBusMappingPowerTimeOut;
            set
            {
                // As with the other setters, the value is kept only after loading, but the
                // notification always lets the slider show the stored value again.
                if (IsLoaded)
                {
                    TrainBus.TrainBusMappingPowerTimeOut = (uint)value;
                }
                OnPropertyChanged("TrainBusPowerTimeOut");
            }
        }

        /// <summary>
        /// Gets the multiplier of TrainBusPowerTimeOut to calculate this value as seconds.
        /// </summary>
        /// <value>time multiplier seconds.</value>
        public double TrainBusPowerTimeOutMultiplier
        {
            // The seconds are the raw value times this multiplier. For example, 20 with a
            // multiplier of 0.5 is 10 seconds.
            get => TrainBus.TrainBusMappingPowerTimeOutMultiplier;
        }

        /// <summary>
        /// Gets the configuration variable for POWER_ON_TIMEOUT.
        /// </summary>
        /// <value>The configuration variable for POWER_ON_TIMEOUT.</value>
        public ConfigurationVariableViewModel TrainBusPowerTimeOutCv
        {
            get
            {
                return new ConfigurationVariableViewModel(TrainBus.TrainBusMappingPowerTimeOutCv);
            }
        }

        #endregion TrainBusPowerTimeOut SettingsSliderItem

        #region IsTrainBusMappingHead1Disabled SettingsSwitchItem

        /// <summary>
        /// Can the heads be disabled or is it fixed.
        /// </summary>
        /// <value><c>true</c> if this instance can train bus mapping heads disabled; otherwise, <c>false</c>.</value>
        public bool CanTrainBusMappingHeadsDisabled
        {
            get
            {
                // Guards the binding reads that can happen before TrainBus is set. Without a
                // mapping the heads count as not switchable.
                if (TrainBus == null)
                {
                    return false;
                }
                return TrainBus.CanTrainBusMappingHeadsDisabled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is train bus mapping head1 disabled.
        /// </summary>
        /// <value><c>true</c> if this instance is train bus mapping head1 disabled; otherwise, <c>false</c>.</value>
        public bool IsTrainBusMappingHead1Disabled
        {
            // When the heads cannot be disabled, this always reads false, whatever the mapping
            // holds.
            get => CanTrainBusMappingHeadsDisabled && TrainBus.IsTrainBusMappingHead1Disabled;
            set
            {
                // Writes are ignored when the heads are fixed, and the notification puts the
                // switch back to false.
                if (IsLoaded && CanTrainBusMappingHeadsDisabled)
                {
                    TrainBus.IsTrainBusMappingHead1Disabled = value;
                }
                OnPropertyChanged("IsTrainBusMappingHead1Disabled");
            }
        }

        /// <summary>
        /// Gets the configuration variable for off or on.
        /// </summary>
        /// <value>The configuration variable for off or on.</value>
        public ConfigurationVariableViewModel IsTrainBusMappingHead1DisabledCv
        {
            get
            {
                if (CanTrainBusMappingHeadsDisabled)
                {
                    return new ConfigurationVariableViewModel(TrainBus.IsTrainBusMappingHead1DisabledCv);
                }
                // Null tells the view that there is no configuration variable to show for a fixed
                // head.
                return null;
            }
        }

        #endregion IsTrainBusMappingHead1Disabled SettingsSwitchItem

        #region IsTrainBusMappingHead2Disabled SettingsSwitchItem

        /// <summary>
        /// Gets or sets a value indicating whether this instance is train bus mapping head2 disabled.
        /// </summary>
        /// <value><c>true</c> if this instance is train bus mapping head2 disabled; otherwise, <c>false</c>.</value>
        public bool IsTrainBusMappingHead2Disabled
        {
            // When the heads cannot be disabled, this always reads false, whatever the mapping
            // holds.
            get => CanTrainBusMappingHeadsDisabled && TrainBus.IsTrainBusMappingHead2Disabled;
            set
            {
                if (IsLoaded && CanTrainBusMappingHeadsDisabled)
                {
                    TrainBus.IsTrainBusMappingHead2Disabled = value;
                }
                OnPropertyChanged("IsTrainBusMappingHead2Disabled");
            }
        }

        /// <summary>
        /// Gets the configuration variable for off or on.
        /// </summary>
        /// <value>The configuration variable for off or on.</value>
        public ConfigurationVariableViewModel IsTrainBusMappingHead2DisabledCv
        {
            get
            {
                if (CanTrainBusMappingHeadsDisabled)
                {
                    return new ConfigurationVariableViewModel(TrainBus.IsTrainBusMappingHead2DisabledCv);
                }
                // Null tells the view that there is no configuration variable to show for a fixed
                // head.
                return null;
            }
        }

        #endregion IsTrainBusMappingHead2Disabled SettingsSwitchItem

        #region Firmware SettingsEtnryItem

        /// <summary>
        /// Gets a value indicating whether this instance has firmware.
        /// </summary>
        /// <value><c>true</c> if this instance has firmware; otherwise, <c>false</c>.</value>
        public bool HasFirmware
        {
            get => TrainBus.HasTrainBusFirmwareUpdate;
        }

        /// <summary>
        /// Is a firmware update available
        /// </summary>
        private bool isFirmwareUpdateAvailable = false;

        /// <summary>
        /// Gets a value indicating whether this instance is firmware update available.
        /// </summary>
        /// <value><c>true</c> if this instance is firmware update available; otherwise, <c>false</c>.</value>
        public bool IsFirmwareUpdateAvailable
        {
            get => isFirmwareUpdateAvailable;
        }

        /// <summary>
        /// The firmware label click counter, show the install file dialog on 3 clicks
        /// </summary>
        private int firmwareLabelClickCounter = 0;

        public ICommand FirmwareLabelCommand { private set; get; }

        private void OnFirmwareLabelCommand()
        {
            if (HasFirmware)
            {
                // A negative counter marks an install in progress. Every tap is ignored until the
                // background task resets the counter to 0.
                if (firmwareLabelClickCounter < 0) { return; }
                // The first two taps only count, moving the counter from 0 to 1 and then to 2. The
                // third tap finds 2 and goes on to the file picker.
                if (firmwareLabelClickCounter < 2)
                {
                    firmwareLabelClickCounter++;
                    return;
                }

                IFileAccess fileAccess = DependencyService.Get<IFileAccess>(DependencyFetchTarget.GlobalInstance);
                if (fileAccess != null)
                {
                    Task.Run(async () =>
                    {
                        Telemetry.CreateEntry("app.firmwareTrainBusFile", null);
                        // Set to -1 before awaiting the file picker, so taps made while the picker
                        // or the confirm dialog is open do not start a second install.
                        firmwareLabelClickCounter = -1;
                        // A null result, for example when the picker is closed without choosing a
                        // file, skips the install and leads to the reset at the end.
                        byte[] fileData = await fileAccess.OpenFileAndGetData(SolderaTrainBusFirmwareFile.FirmwareFileOpen);
                        GC.Collect();
                        if (fileData != null)
                        {
                            SolderaDecoderFirmwareFile[] firmwares = SolderaDecoderFirmwareFile.Load(fileData);
                            if (firmwares != null)
                            {
                                CancellationTokenSource cts = new();
                                bool install = true;
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    for (int i = 0; i < firmwares.Length; i++)
                                    {
                                        // Only entries named "main" (in any letter case) ask the
                                        // user. If there is no such entry, install keeps its
                                        // default of true and the file is installed without a
                                        // prompt. If there are several, the answer to the last
                                        // dialog decides.
                                        if (firmwares[i].Name.ToLower().Equals("main"))
                                        {
                                            install = await Application.Current.MainPage.DisplayAlert(
                                                Translation.GetTranslation("dialog.firmwareXp51FileTitle"),
                                                string.Format(Translation.GetTranslation("dialog.firmwareXp51FileMessage"), firmwares[i].Version),
                                                Translation.GetTranslation("dialog.install"),
                                                Translation.GetTranslation("dialog.cancel"));
                                        }
                                    }
                                    // Cancelling the token releases the background thread that is
                                    // waiting below. It must run after the dialog loop, or the
                                    // install decision would be read before the user answers.
                                    cts.Cancel();
                                });
                                // This blocks the pool thread until the main-thread dialogs have
                                // finished. install is read only after that point.
                                WaitHandle.WaitAny(new[] { cts.Token.WaitHandle });
                                if (!install)
                                {
                                    // Declining re-arms the triple tap, so the count starts again
                                    // from zero.
                                    firmwareLabelClickCounter = 0;
                                    return;
                                }
                                ProgressStateInfo progressState = new()
                                {
                                    Message = Translation.GetTranslation("progress.initialize")
                                };
                                ShowHudEventArgs hudEventArgs = new()
                                {
                                    HudType = ShowHudEventArgs.eHudType.Progress,
                                    Progress = 1,
                                    Message = progressState.Message
                                };
                                // Mirrors the install progress into the HUD arguments, so the bar
                                // follows the message and progress that the install reports.
                                progressState.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
                                {
                                    hudEventArgs.Message = progressState.Message;
                                    hudEventArgs.Progress = progressState.Progress;
                                };
                                // The HUD is shown on the main thread, and the task does not wait
                                // for it.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
                                });
                                // Gives the queued HUD call a moment to run before the install
                                // starts.
                                await Task.Delay(300);
                                bool response = false;
                                try
                                {
                                    // An exception leaves response false, so it ends in the same
                                    // error dialog as a reported failure.
                                    response = await TrainBus.TrainBusFirmwareUpdateInstall(progressState, fileData);
                                }
                                catch (Exception)
                                {
                                }
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // Raising Firmware makes the label read the versions again
                                    // after the install, which also refreshes
                                    // IsFirmwareUpdateAvailable.
                                    OnPropertyChanged("Firmware");
                                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                });
                                // Lets the HUD removal run before any error dialog is queued.
                                await Task.Delay(300);
                                if (!response)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Application.Current.MainPage.DisplayAlert(
                                            Translation.GetTranslation("dialog.updateErrorTitle"),
                                            Translation.GetTranslation("dialog.updateErrorMessage"),
                                            Translation.GetTranslation("dialog.ok"));
                                    });
                                }
                            }
                        }
                        // Reached after a successful install, after a cancelled picker and after a
                        // file that failed to load. Each of these re-arms the taps.
                        firmwareLabelClickCounter = 0;
                    });
                }
            }
        }

        /// <summary>
        /// Gets the firmware for label.
        /// </summary>
        public string Firmware
        {
            get
            {
                if (HasFirmware)
                {
                    Dictionary<BrilaTor.Enums.eTrainBusFirmwareIdentifier, Version> firmwareVersions = TrainBus.TrainBusFirmwareVersionsCurrent;
                    if (firmwareVersions != null)
                    {
                        Dictionary<BrilaTor.Enums.eTrainBusFirmwareIdentifier, SoftwareVersion> firmwareUpdates = TrainBus.TrainBusFirmwareUpdateAvailable;
                        string result = string.Empty;
                        bool updateAvailable = false;
                        // This fixed order sets the label order. Identifiers without a current
                        // version are skipped.
                        BrilaTor.Enums.eTrainBusFirmwareIdentifier[] identifiers = {
                            BrilaTor.Enums.eTrainBusFirmwareIdentifier.APPLICATION,
                            BrilaTor.Enums.eTrainBusFirmwareIdentifier.BOOTLOADER,
                            BrilaTor.Enums.eTrainBusFirmwareIdentifier.SUSI
                        };
                        foreach (BrilaTor.Enums.eTrainBusFirmwareIdentifier identifier in identifiers)
                        {
                            if (firmwareVersions.ContainsKey(identifier))
                            {
                                if (result.Length > 0) { result += ", "; }
                                // Only the major version is shown, matching the major-only
                                // comparison below.
                                result += $"{Translation.GetTranslation($"eTrainBusFirmwareIdentifier.{identifier.ToString()}")}: {firmwareVersions[identifier].Major}";
                                if (firmwareUpdates != null)
                                {
                                    if (firmwareUpdates.ContainsKey(identifier) && firmwareUpdates[identifier] != null)
                                    {
                                        // Only the major numbers are compared. For example, an
                                        // update at 3.1 against a current 3.0 is not shown as
                                        // available, while 4.0 against 3.9 is. Any identifier
                                        // with a newer update marks an update as available.
                                        updateAvailable |= new Version(firmwareUpdates[identifier].Version).Major > firmwareVersions[identifier].Major;
                                    }
                                }
                            }
                        }
                        SetProperty(ref isFirmwareUpdateAvailable, updateAvailable, nameof(IsFirmwareUpdateAvailable));
                        // When none of the three identifiers has a current version, the label
                        // stays empty without an update suffix.
                        if (result.Length > 0)
                        {
                            if (IsFirmwareUpdateAvailable)
                            {
                                result += $" - {Translation.GetTranslation($"label.updateAvailable")}";
                            }
                            else
                            {
                                result += $" - {Translation.GetTranslation($"label.updateCurrentVersion")}";
                            }
                            return result;
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has update information.
        /// </summary>
        /// <value><c>true</c> if this instance has update information; otherwise, <c>false</c>.</value>
        public bool HasUpdateInfo
        {
            // This rebuilds the release notes text on every read.
            get => !string.IsNullOrEmpty(UpdateInfoMessage);
        }

        public ICommand ShowUpdateInfoCommand { private set; get; }

        /// <summary>
        /// Gets the update information message.
        /// </summary>
        /// <value>The update information message.</value>
        string UpdateInfoMessage
        {
            get
            {
                Dictionary<BrilaTor.Enums.eTrainBusFirmwareIdentifier, SoftwareVersion> firmwareUpdates = TrainBus.TrainBusFirmwareUpdateAvailable;
                if (firmwareUpdates != null)
                {
                    List<string> ids = new();
                    string result = string.Empty;
                    foreach (KeyValuePair<BrilaTor.Enums.eTrainBusFirmwareIdentifier, SoftwareVersion> update in firmwareUpdates)
                    {
                        // Several identifiers can share one update. Their release notes are added
                        // once, using Id to remove duplicates. Null entries are skipped.
                        if (update.Value != null && !ids.Contains(update.Value.Id))
                        {
                            result += update.Value.ReleaseNotes.Translation;
                            ids.Add(update.Value.Id);
                        }
                    }
                    // An empty text means no notes, which makes HasUpdateInfo false and the
                    // command do nothing.
                    if (result.Length > 0) { return result; }
                }
                return string.Empty;
            }
        }

        void OnShowUpdateInfoCommand()
        {
            // The text is read once, so the dialog shows the same text that passed the empty
            // check.
            string response = UpdateInfoMessage;
            if (!string.IsNullOrEmpty(response))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(
                        Translation.GetTranslation("dialog.updateInformationTitle"),
                        response,
                        Translation.GetTranslation("dialog.ok"));
                });
            }
        }

        #endregion Firmware SettingsEtnryItem
    }
}
