/*
 * Shows one decoder's identity data (manufacturer, model, product, serial, assembly date,
 * firmware, article number) and lets the user update its firmware. Each value is copied once from
 * the IDecoderDetail in the constructor into a private-set property, and each setter also raises
 * its Has... flag. Both install paths follow the same sequence: build a ProgressStateInfo, mirror
 * its changes into a ShowHudEventArgs, show the HUD on the main thread, await
 * CurrentObject.InstallFirmwareUpdate, then refresh Firmware, remove the HUD and show an error
 * alert if the result is false. The manual path is wired only for DrateViaDecoderXP5_1 decoders.
 * It needs repeated label taps, then reads a user-chosen file and asks for confirmation before
 * installing it.
 */
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Models.Implementions;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PriteDor.ViewModels.Information
{
    public class DecoderDetailViewModel : BaseViewModel
    {
        #region constructure

        /// <summary>
        /// Tap state for the manual XP5.1 install. Values 0 to 2 count earlier taps, and -1 means
        /// an install task is running, so taps are ignored. The state is set back to 0 when the
        /// task finishes or the user declines.
        /// </summary>
        private int firmwareXP5_1ClickCounter;

        /// <summary>
        /// The object to work with
        /// </summary>
        public IDecoderDetail CurrentObject { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="currentObject"></param>
        public DecoderDetailViewModel(IDecoderDetail currentObject)
        {
            // CurrentObject is dereferenced just below and by every Has.../command member, so the
            // constructor needs a non-null decoder.
            CurrentObject = currentObject;

            // title
            Title = Translation.GetTranslation("title.decoderDetails");

            // commands
            UpdateDecoderCommand = new Command(OnUpdateDecoderCommand);
            ShowUpdateInfoCommand = new Command(OnShowUpdateInfoCommand);

            // command 
            if (CurrentObject is DrateViaDecoderXP5_1)
            {
                // For any other decoder type FirmwareLabelCommand stays null, so tapping the
                // firmware label runs nothing.
                FirmwareLabelCommand = new Command(OnFirmwareLabelXP5_1Command);
            }

            // These are snapshots. Later changes inside CurrentObject show up only for Firmware,
            // which the install paths read again afterwards.
            ManufacturerId = CurrentObject.ManufacturerId;
            ManufacturerName = CurrentObject.ManufacturerName;
            Model = CurrentObject.Model;
            Product = CurrentObject.Product;
            Serial = CurrentObject.Serial;
            AssembledDate = CurrentObject.AssembledDate;
            Firmware = CurrentObject.Firmware;
            SolderaArticleNumber = CurrentObject.SolderaArticleNumber;
        }

        #endregion

        #region ManufacturerId

        private string manufacturerId = string.Empty;

        /// <summary>
        /// Ready-only property determining whether it has a <see cref="ManufacturerId"/>.
        /// </summary>
        public bool HasManufacturerId => !string.IsNullOrEmpty(ManufacturerId);

        /// <summary>
        /// Gets and sets the information of the <c>ManufacturerId</c>.
        /// </summary>
        public string ManufacturerId
        {
            get => manufacturerId;
            private set
            {
                SetProperty(ref manufacturerId, value);
                // Raised after the backing field changes so bindings on HasManufacturerId re-read
                // the new value. The other setters in this class follow the same pattern.
                OnPropertyChanged(nameof(HasManufacturerId));
            }
        }

        #endregion

        #region Manufacturer

        private string manufacturerName = string.Empty;

        /// <summary>
        /// Ready-only property determining whether it has a <see cref="ManufacturerName"/>.
        /// </summary>
        public bool HasManufacturerName => !string.IsNullOrEmpty(ManufacturerName);

        /// <summary>
        /// Gets and sets the information of the <c>ManufacturerName</c>.
        /// </summary>
        public string ManufacturerName
        {
            get => manufacturerName;
            private set
            {
                SetProperty(ref manufacturerName, value);
                // Keeps the visibility flag in step with ManufacturerName, which is set only once,
                // from the constructor.
                OnPropertyChanged(nameof(HasManufacturerName));
            }
        }

        #endregion

        #region Model

        public string model = string.Empty;

        /// <summary>
        /// Readonly property determining whether it has a <see cref="Model"/>.
        /// </summary>
        public bool HasModel => !string.IsNullOrEmpty(Model);

        /// <summary>
        /// Gets and sets the information of the <c>Model</c>.
        /// </summary>
        public string Model
        {
            get => model;
            private set
            {
                SetProperty(ref model, value);
                // HasModel is computed, so it has to be announced by hand whenever Model changes.
                OnPropertyChanged(nameof(HasModel));
            }
        }

        #endregion

        #region Product

        string product = string.Empty;

        /// <summary>
        /// Readonly property determining whether it has a <see cref="Product"/>.
        /// </summary>
        public bool HasProduct => !string.IsNullOrEmpty(Product);

        /// <summary>
        /// Gets and sets the information of the <c>Product</c>.
        /// </summary>
        public string Product
        {
            get => product;
            private set
            {
                SetProperty(ref product, value);
                // HasProduct has no backing field and is re-evaluated from Product on each read.
                OnPropertyChanged(nameof(HasProduct));
            }
        }

        #endregion

        #region Serial

        string serial = string.Empty;

        /// <summary>
        /// Readonly property determining whether it has a <see cref="Serial"/>.
        /// </summary>
        public bool HasSerial => !string.IsNullOrEmpty(Serial);

        /// <summary>
        /// Gets and sets the information of the <c>Serial</c>.
        /// </summary>
        public string Serial
        {
            get => serial;
            private set
            {
                SetProperty(ref serial, value);
                // An empty serial (the initial value) makes HasSerial false.
                OnPropertyChanged(nameof(HasSerial));
            }
        }

        #endregion

        #region AssembledDate

        string assembledDate = string.Empty;

        /// <summary>
        /// Readonly property determining whether it has a <see cref="AssembledDate"/>.
        /// </summary>
        public bool HasAssembledDate => !string.IsNullOrEmpty(AssembledDate);

        /// <summary>
        /// Gets and sets the information of the <c>AssembledDate</c>.
        /// </summary>
        public string AssembledDate
        {
            get => assembledDate;
            private set
            {
                SetProperty(ref assembledDate, value);
                // AssembledDate is kept as text exactly as the decoder object reports it, with no
                // date parsing.
                OnPropertyChanged(nameof(HasAssembledDate));
            }
        }

        #endregion

        #region Firmware

        /// <summary>
        /// Ready-only property determining whether it has a <see cref="Firmware"/>.
        /// </summary>
        public bool HasFirmware => !string.IsNullOrEmpty(Firmware);

        string firmware = string.Empty;

        /// <summary>
        /// Gets and sets the information of the <c>Firmware</c>.
        /// </summary>
        public string Firmware
        {
            get => firmware;
            private set
            {
                SetProperty(ref firmware, value);
                OnPropertyChanged(nameof(HasFirmware));
                // HasUpdateInfo reads CurrentObject rather than Firmware, but it is raised here so
                // it is re-evaluated whenever an install refreshes Firmware.
                OnPropertyChanged(nameof(HasUpdateInfo));
            }
        }

        #endregion

        #region UpdateInfo

        /// <summary>
        /// Ready-only property determining whether a firmware update with update information is available.
        /// </summary>
        public bool HasUpdateInfo => CurrentObject.IsFirmwareUpdateAvailable && !string.IsNullOrEmpty(CurrentObject.FirmwareUpdateInformation);

        /// <summary>
        /// The command to show firmware update information.
        /// </summary>
        public ICommand ShowUpdateInfoCommand { private set; get; }

        /// <summary>
        /// Sets the <see cref="ShowUpdateInfoCommand"/> to show firmware update information.
        /// </summary>
        private void OnShowUpdateInfoCommand()
        {
            // If the decoder has no update text (null or empty), the command does nothing.
            // Otherwise the alert is queued on the main thread because DisplayAlert is a UI call.
            string information = CurrentObject.FirmwareUpdateInformation;
            if (!string.IsNullOrEmpty(information))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.updateInformationTitle"), information, Translation.GetTranslation("dialog.ok"));
                });
            }
        }

        #endregion

        #region FirmwareLabel

        /// <summary>
        /// Command to manually install the XP5.1 firmware
        /// </summary>
        public ICommand FirmwareLabelCommand { private set; get; }

        /// <summary>
        /// Command for manually installing the firmware on an XP5.1 decoder
        /// </summary>
        private void OnFirmwareLabelXP5_1Command()
        {
            // A negative counter means an install task is running, so the tap is dropped.
            if (firmwareXP5_1ClickCounter < 0)
            {
                return;
            }

            // With the counter starting at 0, the first tap makes it 1 and the second makes it 2.
            // Only the third tap reaches the file-open code below.
            if (firmwareXP5_1ClickCounter < 2)
            {
                firmwareXP5_1ClickCounter++;
                return;
            }

            // If no IFileAccess implementation is registered, nothing happens and the counter
            // stays at 2, so each further tap tries this lookup again.
            IFileAccess dependencyInstance = DependencyService.Get<IFileAccess>();
            if (dependencyInstance != null)
            {
                // The rest runs on a worker thread, so the blocking WaitAny below does not freeze
                // the UI.
                Task.Run(async () =>
                {
                    Telemetry.CreateEntry("app.firmwareXp51File", null);
                    // Setting -1 makes the guard above reject taps until this task resets the
                    // counter.
                    firmwareXP5_1ClickCounter = -1;
                    // A null result leaves the block and goes straight to the counter reset at the
                    // end of the task.
                    byte[] firmwareFileData = await dependencyInstance.OpenFileAndGetData(SolderaDecoderFirmwareFile.FirmwareFileOpen);
                    GC.Collect();
                    if (firmwareFileData != null)
                    {
                        // If the data does not load as firmware, the task ends without a prompt
                        // and the counter is reset.
                        SolderaDecoderFirmwareFile[] firmware = SolderaDecoderFirmwareFile.Load(firmwareFileData);
                        if (firmware != null)
                        {
                            bool response = false;
                            CancellationTokenSource cts = new CancellationTokenSource();
                            // Shows one install prompt per entry named "main" (case-insensitive).
                            // If several exist, response keeps the last answer. If none exist,
                            // response stays false and the install is skipped.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                for (int i = 0; i < firmware.Length; i++)
                                {
                                    if (firmware[i].Name.ToLower().Equals("main"))
                                    {
                                        response = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareXp51FileTitle"), string.Format(Translation.GetTranslation("dialog.firmwareXp51FileMessage"), firmware[i].Version), Translation.GetTranslation("dialog.install"), Translation.GetTranslation("dialog.cancel"));
                                    }
                                }
                                // Cancelling the token is the signal back to the worker thread
                                // that every prompt has been answered.
                                cts.Cancel();
                            });
                            // Blocks the worker until the main-thread loop above cancels the
                            // token, because response is read right after this.
                            WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });

                            // Declining, or having no "main" entry, resets the counter, so three
                            // new taps are needed to try again.
                            if (!response)
                            {
                                firmwareXP5_1ClickCounter = 0;
                                return;
                            }

                            #region progress state

                            ProgressStateInfo progressState = new ProgressStateInfo
                            {
                                Message = Translation.GetTranslation("progress.initialize"),
                            };

                            // Progress starts at 1 so the HUD opens in progress mode before the
                            // installer reports anything.
                            ShowHudEventArgs hudEventArgs = new ShowHudEventArgs
                            {
                                HudType = ShowHudEventArgs.eHudType.Progress,
                                Progress = 1,
                                Message = progressState.Message
                            };

                            // Each change on progressState is copied into the same hudEventArgs
                            // instance that was passed to the HUD.
                            progressState.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
                            {
                                hudEventArgs.Message = progressState.Message;
                                hudEventArgs.Progress = progressState.Progress;
                            };

                            #endregion

                            // No Error handler is attached on this path, so a failure always shows
                            // this generic message.
                            string errorMessageOnFail = Translation.GetTranslation("dialog.updateErrorMessage");
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                App.OnShowHud(this, hudEventArgs);
                            });

                            // The HUD call was only queued, so this 300 ms pause happens between
                            // queuing it and starting the install.
                            await Task.Delay(300);

                            response = false;
                            try
                            {
                                // This overload also passes the raw file bytes. An exception
                                // leaves response false, so it is handled like a failed install.
                                response = await CurrentObject.InstallFirmwareUpdate(progressState, firmwareFileData);
                            }
                            catch (Exception)
                            {
                                // catch exception if validation did not work
                            }
                            // Property updates and HUD removal are marshalled to the main thread.
                            // DecoderUpdateAvailable is raised because the install can change
                            // CurrentObject.IsFirmwareUpdateAvailable.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Firmware = CurrentObject.Firmware;
                                OnPropertyChanged(nameof(DecoderUpdateAvailable));
                                App.OnRemoveHud(this, new System.EventArgs());
                            });

                            // Another 300 ms pause comes between queuing the HUD removal and
                            // queuing a possible error alert.
                            await Task.Delay(300);

                            if (!response)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.updateErrorTitle"), errorMessageOnFail, Translation.GetTranslation("dialog.ok"));
                                });
                            }

                            // Firmware is assigned once more here, from the worker thread, after
                            // the main-thread refresh was queued.
                            Firmware = CurrentObject.Firmware;
                        }
                    }
                    // Reached after an install attempt, a null file or a load that returns null.
                    // It re-enables the tap sequence.
                    firmwareXP5_1ClickCounter = 0;
                });
            }
        }

        #endregion

        #region SolderaArticleNumber

        /// <summary>
        /// HasSolderaArticleNumber removes every run of "00000" before testing. For example,
        /// "0000000000" becomes empty and counts as absent, while "12345" stays non-empty and
        /// counts as present.
        /// </summary>
        string solderaArticleNumber = string.Empty;

        /// <summary>
        /// Readonly property determining whether it has a <see cref="SolderaArticleNumber"/>.
        /// </summary>
        public bool HasSolderaArticleNumber => !string.IsNullOrEmpty(SolderaArticleNumber.Replace("00000", string.Empty));

        /// <summary>
        /// Gets and sets the information of the <c>SolderaArticleNumber</c>.
        /// </summary>
        public string SolderaArticleNumber
        {
            get => solderaArticleNumber;
            private set
            {
                SetProperty(ref solderaArticleNumber, value);
                OnPropertyChanged(nameof(HasSolderaArticleNumber));
                // SolderaArticleNumberWithName is derived from the article number, so it is raised
                // here too.
                OnPropertyChanged(nameof(SolderaArticleNumberWithName));
            }
        }

        /// <summary>
        /// The formatted <c>SolderaArticleNumber</c> with its product name.
        /// </summary>
        public string SolderaArticleNumberWithName
        {
            // Recomputed on each read from the current SolderaArticleNumber.
            get => SolderaProductInformation.FormatString(SolderaArticleNumber, 0);
        }

        #endregion

        #region UpdateDecoder

        /// <summary>
        /// If a firmware update is available
        /// </summary>
        public bool DecoderUpdateAvailable => CurrentObject.IsFirmwareUpdateAvailable;


        /// <summary>
        /// Starts the standard update, where the decoder object supplies the firmware itself; no
        /// file data is passed.
        /// </summary>
        public ICommand UpdateDecoderCommand { private set; get; }

        /// <summary>
        /// Runs on the thread that executes the command. Because it is async void, an exception
        /// thrown outside the try block below is not returned to any caller.
        /// </summary>
        private async void OnUpdateDecoderCommand()
        {
            #region progress state

            ProgressStateInfo progressState = new ProgressStateInfo
            {
                Message = Translation.GetTranslation("progress.initialize"),
            };

            ShowHudEventArgs hudEventArgs = new ShowHudEventArgs
            {
                HudType = ShowHudEventArgs.eHudType.Progress,
                Progress = 1,
                Message = progressState.Message
            };

            // The HUD holds this hudEventArgs instance, so updating its Message and Progress
            // fields is how install progress reaches the HUD.
            progressState.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                hudEventArgs.Message = progressState.Message;
                hudEventArgs.Progress = progressState.Progress;
            };

            #endregion

            string errorMessageOnFail = Translation.GetTranslation("dialog.updateErrorMessage");
            // Unlike the manual path, an Error event replaces the generic text with the progress
            // message. The alert at the end then shows the decoder's own error text.
            progressState.Error += (object sender, EventArgs e) =>
            {
                errorMessageOnFail = progressState.Message;
            };

            // Only queued, so the HUD may appear slightly later than this line.
            Device.BeginInvokeOnMainThread(() =>
            {
                App.OnShowHud(this, hudEventArgs);
            });

            await Task.Delay(300);

            bool response = false;
            try
            {
                // Any exception is swallowed, and response stays false, which triggers the error
                // alert.
                response = await CurrentObject.InstallFirmwareUpdate(progressState);
            }
            catch (Exception)
            {
                // catch exception if validation did not work
            }
            // Refreshing Firmware also raises HasFirmware and HasUpdateInfo through its setter.
            Device.BeginInvokeOnMainThread(() =>
            {
                Firmware = CurrentObject.Firmware;
                OnPropertyChanged(nameof(DecoderUpdateAvailable));
                App.OnRemoveHud(this, new System.EventArgs());
            });

            await Task.Delay(300);

            // A false result, whether returned or caused by an exception, shows an error with
            // either errorMessageOnFail or the text captured from the Error event.
            if (!response)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.updateErrorTitle"), errorMessageOnFail, Translation.GetTranslation("dialog.ok"));
                });
            }

            // Firmware is assigned again after the alert is queued, outside the main-thread
            // callback.
            Firmware = CurrentObject.Firmware;
        }

        #endregion
    }
}
