/*
 * Presents up to five firmware entries of an object that implements IFirmware, each as a name and
 * current version plus the matching entry of the object's available-update list, and drives
 * checking for and installing updates. The constructor wires both commands, subscribes to the
 * object's PropertyChanged and calls LoadFirmwareCurrent. That method copies the current versions
 * into five nullable slots once and raises change notices for the properties derived from them. A
 * "FirmwareCurrent" change or an update check clears the loaded flag so the next load reads the
 * object again. Installing shows a progress HUD fed by a ProgressStateInfo, then queues a success
 * or failure alert; for an object without IFirmware every slot stays empty and both commands
 * change nothing.
 */
using BrilaTor.EventArgs;
using BrilaTor.Models;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Debugger
{
    public class FirmwareViewModel : BaseViewModel
    {
        /// <summary>
        /// CurrentObject
        /// </summary>
        public Object CurrentObject
        {
            get; private set;
        }

        /// <summary>
        /// Filled by position from FirmwareVersionCurrent; a slot no load has filled stays null,
        /// which makes its HasFirmwareN false and its name and version empty.
        /// </summary>
        KeyValuePair<string, string>? firmware1Current, firmware2Current, firmware3Current, firmware4Current, firmware5Current;
        /// <summary>
        /// Keeps LoadFirmwareCurrent from reading the object again until a "FirmwareCurrent" change
        /// or an update check clears it.
        /// </summary>
        bool isFirmwareCurrentLoaded;

        public FirmwareViewModel(Object currentObject)
        {
            CurrentObject = currentObject;

            CheckForUpdateCommand = new Command(() => ExecuteCheckForUpdateCommand());
            InstallUpdateCommand = new Command(() => ExecuteInstallUpdateCommand());

            // Only an IFirmware object gets the handler, so only its property names below are
            // forwarded.
            if (CurrentObject is IFirmware)
            {
                (CurrentObject as IFirmware).PropertyChanged += (sender, e) =>
                {
                    switch(e.PropertyName)
                    {
                        case "FirmwareCurrent": 
                            // The flag must be cleared first, or LoadFirmwareCurrent would return
                            // at once and keep the old versions.
                            isFirmwareCurrentLoaded = false;
                            LoadFirmwareCurrent();
                            break;
                        // The available versions are read live from the object by each getter, so
                        // raising the five notices is enough to refresh them.
                        case "FirmwareUpdateAvailable":
                            OnPropertyChanged("Firmware1AvailableVersion");
                            OnPropertyChanged("Firmware2AvailableVersion");
                            OnPropertyChanged("Firmware3AvailableVersion");
                            OnPropertyChanged("Firmware4AvailableVersion");
                            OnPropertyChanged("Firmware5AvailableVersion");
                            break;
                        // Either change raises both notices, so a bound state and message refresh
                        // together.
                        case "FirmwareUpdateState":
                        case "FirmwareUpdateMessage":
                            OnPropertyChanged("FirmwareUpdateState");
                            OnPropertyChanged("FirmwareUpdateMessage");
                            break;
                    }
                };
            }

            Title = Translation.GetTranslation("title.update");
            LoadFirmwareCurrent();
        }

        private void LoadFirmwareCurrent()
        {
            // Returns early when already loaded or when the object has no firmware interface to
            // read.
            if (isFirmwareCurrentLoaded || !(CurrentObject is IFirmware))
                return;

            // The check above makes sure CurrentObject is IFirmware by the time this cast
            // runs.
            var items = (CurrentObject as IFirmware).FirmwareVersionCurrent;
            // Example: an array of two items fills slots 1 and 2, while slots 3 to 5 keep their
            // earlier value, null on the first load; items past the fifth are ignored.
            if (items.Length > 0) firmware1Current = items[0];
            if (items.Length > 1) firmware2Current = items[1];
            if (items.Length > 2) firmware3Current = items[2];
            if (items.Length > 3) firmware4Current = items[3];
            if (items.Length > 4) firmware5Current = items[4];

            // Raises HasFirmwareN, FirmwareNCurrentName and FirmwareNCurrentVersion for N from 1
            // to 5, fifteen notices in all, because these getters are computed from the slots.
            for(byte i=1;i<6;i ++)
            {
                OnPropertyChanged($"HasFirmware{i}");
                OnPropertyChanged($"Firmware{i}CurrentName");
                OnPropertyChanged($"Firmware{i}CurrentVersion");
            }

            isFirmwareCurrentLoaded = true;
        }

        public bool HasFirmware1 => firmware1Current != null;
        public string Firmware1CurrentName => firmware1Current?.Key ?? string.Empty;
        public string Firmware1CurrentVersion => firmware1Current?.Value ?? string.Empty;
        /// <summary>
        /// Entry 0 of FirmwareUpdateAvailable belongs to slot 1; the length check gives an empty
        /// string when the list is shorter, e.g. a list of length 1 leaves
        /// Firmware2AvailableVersion to Firmware5AvailableVersion empty.
        /// </summary>
        public string Firmware1AvailableVersion => (CurrentObject is IFirmware && (CurrentObject as IFirmware).FirmwareUpdateAvailable.Length > 0) 
            ? (CurrentObject as IFirmware).FirmwareUpdateAvailable[0] : string.Empty;

        public bool HasFirmware2 => firmware2Current != null;
        public string Firmware2CurrentName => firmware2Current?.Key ?? string.Empty;
        public string Firmware2CurrentVersion => firmware2Current?.Value ?? string.Empty;
        public string Firmware2AvailableVersion => (CurrentObject is IFirmware && (CurrentObject as IFirmware).FirmwareUpdateAvailable.Length > 1)
            ? (CurrentObject as IFirmware).FirmwareUpdateAvailable[1] : string.Empty;

        public bool HasFirmware3 => firmware3Current != null;
        public string Firmware3CurrentName => firmware3Current?.Key ?? string.Empty;
        public string Firmware3CurrentVersion => firmware3Current?.Value ?? string.Empty;
        public string Firmware3AvailableVersion => (CurrentObject is IFirmware && (CurrentObject as IFirmware).FirmwareUpdateAvailable.Length > 2)
            ? (CurrentObject as IFirmware).FirmwareUpdateAvailable[2] : string.Empty;

        public bool HasFirmware4 => firmware4Current != null;
        public string Firmware4CurrentName => firmware4Current?.Key ?? string.Empty;
        public string Firmware4CurrentVersion => firmware4Current?.Value ?? string.Empty;
        public string Firmware4AvailableVersion => (CurrentObject is IFirmware && (CurrentObject as IFirmware).FirmwareUpdateAvailable.Length > 3)
            ? (CurrentObject as IFirmware).FirmwareUpdateAvailable[3] : string.Empty;

        public bool HasFirmware5 => firmware5Current != null;
        public string Firmware5CurrentName => firmware5Current?.Key ?? string.Empty;
        public string Firmware5CurrentVersion => firmware5Current?.Value ?? string.Empty;
        public string Firmware5AvailableVersion => (CurrentObject is IFirmware && (CurrentObject as IFirmware).FirmwareUpdateAvailable.Length > 4)
            ? (CurrentObject as IFirmware).FirmwareUpdateAvailable[4] : string.Empty;

        /// <summary>
        /// Flag if an update process is running
        /// </summary>
        private bool isUpdating;

        /// <summary>
        /// Flag if update is running
        /// </summary>
        public bool IsUpdating
        {
            get => isUpdating;
            private set => SetProperty(ref isUpdating, value);
        }

        public Command CheckForUpdateCommand { get; set; }
        private async void ExecuteCheckForUpdateCommand()
        {
            // The check and the reload with its notices run on a thread-pool thread; as an async
            // void method, the command returns to the caller at this await.
            await System.Threading.Tasks.Task.Run(() =>
            {
                if (CurrentObject is IFirmware)
                    (CurrentObject as IFirmware).CheckFirmwareUpdateAvailable();

                // Clearing the flag forces the reload to pick up versions the check may have
                // changed.
                isFirmwareCurrentLoaded = false;
                LoadFirmwareCurrent();
            });
        }

        public Command InstallUpdateCommand { get; set; }
        private async void ExecuteInstallUpdateCommand()
        {
            if (CurrentObject is IFirmware)
            {
                // Set back to false at the end in every path, since an exception from the install
                // is caught below.
                IsUpdating = true;
                ProgressStateInfo progressState = new ProgressStateInfo()
                {
                    Message = Translation.GetTranslation("progress.initialize"),
                };
                // The HUD starts at progress 1f; later values come from progressState through the
                // handler below.
                ShowHudEventArgs progressHud = new ShowHudEventArgs()
                {
                    HudType = ShowHudEventArgs.eHudType.Progress,
                    Progress = 1f,
                    Message = progressState.Message,
                };
                // Copies each progress change into the HUD object already shown, keeping its
                // message and progress in step.
                progressState.PropertyChanged += (End, e) =>
                {
                    progressHud.Message = progressState.Message;
                    progressHud.Progress = progressState.Progress;
                };


                // Default failure text; an Error from progressState replaces it with that state's
                // message, which the failure alert then shows.
                string lastErrorMessage = Translation.GetTranslation("dialog.updateFirmwareFailedMessage");
                progressState.Error += (s, e) =>
                {
                    lastErrorMessage = progressState.Message;
                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                };


                progressState.Finish += (s, e) =>
                {
                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                };

                BrilaTor.Models.App.OnShowHud(this, progressHud);

                // Stays false when InstallFirmwareUpdate throws, so an exception leads to the
                // failure alert.
                bool response = false;

                try
                {
                    response = await (CurrentObject as IFirmware).InstallFirmwareUpdate(progressState);
                }
                catch (Exception)
                {
                    // Catch if an error is occurring during firmware update process
                }

                // Removing the HUD here as well as in the Error and Finish handlers takes it down
                // even when neither event is raised.
                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());

                // The alert is queued on the main thread and not awaited, so IsUpdating turns
                // false before the user closes it.
                if (response)
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.updateFirmwareSuccessTitle"),
                                Translation.GetTranslation("dialog.updateFirmwareSuccessMessage"),
                                Translation.GetTranslation("dialog.ok"));
                    });
                else
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.updateFirmwareFailedTitle"),
                                lastErrorMessage,
                                Translation.GetTranslation("dialog.ok"));
                    });

                IsUpdating = false;
            }
        }
    }
}
