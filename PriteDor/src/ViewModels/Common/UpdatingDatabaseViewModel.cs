/*
 * Runs a product database update on a background thread and reports it through a progress HUD and
 * bindable state flags. Five data stores are updated in order, sharing one ProgressStateInfo and a
 * cancellation source. Then the firmware images for every referenced firmware id are cached, and,
 * when full project caching is enabled, every uncached product is loaded and saved.
 * ProgressStateInfo property changes are copied into ShowHudEventArgs on the main thread, with
 * each message prefixed by "step/total". An Error event cancels the run, resets the flags, sets
 * IsError and removes the HUD; each store step checks the cancellation and returns early.
 */
using PriteDor.Models;
using Xamarin.Forms;
using BrilaTor.Translation;
using BrilaTor.EventArgs;
using BrilaTor.Models;
using BrilaTor.Models.Cars.SolderaMeasureCar;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.SolderaProductDatabase;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DecoderModel = BrilaTor.Models.DataStore.DecoderModel;

namespace PriteDor.ViewModels.Common
{
    public class UpdatingDatabaseViewModel : BaseViewModel
    {
        #region Var
        /// <summary>
        /// These flags describe the run for bindings: IsRunning spans the whole run, IsChecking the
        /// preparing phase, and IsUpdating the step phase. IsError and IsFinished record the
        /// outcome.
        /// </summary>
        private bool isRunning = false;
        private bool isStart = false;
        private bool isChecking = false;
        private bool isUpdating = false;
        private bool isError = false;
        private bool isFinished = false;
        #endregion
        #region Propertys
        /// <summary>
        /// Non-null while a run is active. It is set to null on error and at the end, which is why
        /// the queued callbacks check it for null before use.
        /// </summary>
        public ShowHudEventArgs ShowHudEventArgs { get; private set; } = null;
        #endregion
        #region Methods
        public UpdatingDatabaseViewModel()
        {
            Title = Translation.GetTranslation("title.updateProductDatabase");

            StartUpadateCommand = new Command(OnStartUpadateCommand);
        }

        /// <summary>
        /// When the page becomes loaded again while a run is active, the same HUD arguments are
        /// shown again, so progress continues to be displayed.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                base.IsLoaded = value;

                if (value && this.ShowHudEventArgs != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnShowHud(this, this.ShowHudEventArgs);
                    });
                }
            }
        }
        #endregion

        public bool IsRunning
        {
            get { return this.isRunning; }
            // IsRunning is set from the background task, so the IsNotRunning notification is
            // queued on the main thread.
            private set
            {
                SetProperty(ref this.isRunning, value);

                Device.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged("IsNotRunning");
                });
            }
        }

        public bool IsNotRunning
        {
            get { return !IsRunning; }
        }

        public bool IsStart
        {
            get { return this.isStart; }
            // Public setter. When true, the error handler also clears NmraManufacturer; a run that
            // reaches the end sets it back to false.
            set { SetProperty(ref this.isStart, value); }
        }

        public bool IsChecking
        {
            get { return this.isChecking; }
            private set { SetProperty(ref this.isChecking, value); }
        }

        public bool IsUpdating
        {
            get { return this.isUpdating; }
            private set { SetProperty(ref this.isUpdating, value); }
        }

        public bool IsError
        {
            get { return this.isError; }
            private set { SetProperty(ref this.isError, value); }
        }

        public bool IsFinished
        {
            get { return this.isFinished; }
            private set { SetProperty(ref this.isFinished, value); }
        }

        #region Commands
        public ICommand StartUpadateCommand { get; private set; }

        /// <summary>
        /// The work runs on the thread pool and the command returns at once. EnableUpdate is set on
        /// every call, but a call made while a run is active does nothing else.
        /// </summary>
        private void OnStartUpadateCommand()
        {
            _ = Task.Run(async () =>
            {
                Datastore.EnableUpdate = true;

                if (!IsRunning)
                {
                    // Six steps: five data stores plus firmware caching, with one more for product
                    // caching. For example, with full caching enabled the third store shows "3/7 -
                    // ...".
                    int totalTasks = 6;
                    if (Datastore.IsProjectFileFullCacheEnabled)
                    {
                        totalTasks++;
                    }
                    // Incremented after each completed step. The message handler reads it when a
                    // message changes, so the prefix shows the step that is running at that
                    // moment.
                    int currentTask = 1;

                    IsRunning = true;
                    IsChecking = true;
                    IsUpdating = false;
                    IsFinished = false;
                    IsError = false;

                    await Task.Delay(50);

                    // The Error delegate captures the variable, not the object, so its Cancel
                    // reaches whichever source cts holds when the error is raised.
                    CancellationTokenSource cts = new CancellationTokenSource();

                    ShowHudEventArgs = new ShowHudEventArgs()
                    {
                        HudType = ShowHudEventArgs.eHudType.Progress,
                        Message = $"{Translation.GetTranslation("process.preparing")}",
                        Progress = 0f,
                        ShowPercentage = true
                    };
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnShowHud(this, ShowHudEventArgs);
                    });

                    ProgressStateInfo progressState = new ProgressStateInfo();
                    progressState.Error += async delegate (object sender, System.EventArgs e)
                    {
                        cts.Cancel();

                        if (IsStart)
                        {
                            // Clears NmraManufacturer only when IsStart is set.
                            await NmraManufacturer.Clear();
                        }

                        ShowHudEventArgs = null;
                        IsUpdating = false;
                        IsChecking = false;
                        IsFinished = false;
                        IsError = true;
                        IsRunning = false;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                        });

                        await Task.Delay(100);
                    };
                    // "Total" resets the bar to 0, "Progress" copies the value, and "Message" adds
                    // the step prefix. Each update is queued on the main thread and skipped if the
                    // HUD arguments were set to null in the meantime.
                    progressState.PropertyChanged += (sender, e) =>
                    {
                        switch (e.PropertyName)
                        {
                            case "Total":
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (ShowHudEventArgs != null)
                                        {
                                            ShowHudEventArgs.Progress = 0;
                                        }
                                    });
                                    break;
                                }
                            case "Progress":
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (ShowHudEventArgs != null)
                                        {
                                            ShowHudEventArgs.Progress = progressState.Progress;
                                        }
                                    });
                                    break;
                                }
                            case "Message":
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (ShowHudEventArgs != null)
                                        {
                                            ShowHudEventArgs.Message = $"{currentTask}/{totalTasks} - " + progressState.Message;
                                        }
                                    });
                                    break;
                                }
                        }
                    };

                    await Task.Delay(1000);

                    IsChecking = false;
                    IsUpdating = true;

                    await Task.Delay(100);

                    // DataStore - Automatic scenario
                    await AutomaticScenario.ExecuteUpdate(cts, progressState);
                    // Cancellation here can only come from the Error handler, which has already
                    // reset the flags and removed the HUD, so returning skips all remaining steps
                    // and the final cleanup.
                    if (cts.IsCancellationRequested)
                    {
                        return;
                    }
                    currentTask++;

                    // DataStore - Decoder model
                    await DecoderModel.ExecuteUpdate(cts, progressState);
                    if (cts.IsCancellationRequested)
                    {
                        return;
                    }
                    currentTask++;

                    // DataStore - Soldera product information
                    await SolderaProductInformation.ExecuteUpdate(cts, progressState);
                    if (cts.IsCancellationRequested)
                    {
                        return;
                    }
                    currentTask++;

                    // DataStore - Software version
                    await SoftwareVersion.ExecuteUpdate(cts, progressState);
                    if (cts.IsCancellationRequested)
                    {
                        return;
                    }
                    currentTask++;

                    // DataStore - NMRA manufacturer
                    await NmraManufacturer.ExecuteUpdate(cts, progressState);
                    if (cts.IsCancellationRequested)
                    {
                        return;
                    }
                    currentTask++;

                    // DataStore - Software version firmware images
                    cts = new CancellationTokenSource();

                    progressState.Message = Translation.GetTranslation("process.checking");
                    // Ids are collected without duplicates. For example, decoder models with ids
                    // X, X, Y and an empty id give X and Y; the measuring car and programmer ids
                    // are then appended if they are not already present.
                    List<string> firmwareToCheck = new List<string>();
                    foreach (DecoderModel decoderModel in await DecoderModel.GetDecoderModels())
                    {
                        if (!string.IsNullOrEmpty(decoderModel.FirmwareId) && !firmwareToCheck.Contains(decoderModel.FirmwareId))
                        {
                            firmwareToCheck.Add(decoderModel.FirmwareId);
                        }
                    }

                    if (!firmwareToCheck.Contains(SmartMeasureCar.DrateViaMeasureCarSoftwareId))
                    {
                        firmwareToCheck.Add(SmartMeasureCar.DrateViaMeasureCarSoftwareId);
                    }

                    if (!firmwareToCheck.Contains(DrateViaProgrammer.DrateViaProgrammerSoftwareId))
                    {
                        firmwareToCheck.Add(DrateViaProgrammer.DrateViaProgrammerSoftwareId);
                    }


                    progressState.Message = Translation.GetTranslation("process.loading");
                    // A version lookup that returns null is skipped. A failed InitCache raises
                    // Error and ends the loop, but the code after the loop still runs. Progress
                    // here goes straight to the HUD through UpdateHudProcess instead of through
                    // progressState.
                    for (int i = 0; i < firmwareToCheck.Count; i++)
                    {
                        if (!cts.IsCancellationRequested)
                        {
                            SoftwareVersion softwareVersion = await SoftwareVersion.GetSoftwareVersion(firmwareToCheck[i]);
                            if (softwareVersion != null)
                            {
                                if (!await softwareVersion.InitCache(cts, null))
                                {
                                    progressState.OnError(this, new System.EventArgs());
                                    break;
                                }
                            }

                            // For example, with 4 ids, i = 1 gives 0.25; the last pass gives 0.75,
                            // so this loop never shows 1.
                            UpdateHudProcess((uint)firmwareToCheck.Count, (uint)i);
                        }
                    }
                    progressState.Message = Translation.GetTranslation("process.finishing");

                    if (Datastore.IsProjectFileFullCacheEnabled)
                    {
                        if (cts.IsCancellationRequested)
                        {
                            return;
                        }
                        currentTask++;

                        // DataStore - SolderaProduct
                        cts = new CancellationTokenSource();

                        progressState.Message = Translation.GetTranslation("process.checking");

                        SolderaProductInformation[] productInformations = await SolderaProductInformation.GetProductInformations();

                        ShowHudEventArgs.Canceled += delegate (object sender, System.EventArgs e)
                        {
                            cts.Cancel();
                        };
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ShowHudEventArgs.CanCancel = true;
                        });
                        await Task.Delay(100);

                        // Counts uncached products to size the progress. For example, 10 products
                        // with 3 uncached give Total 3, and Current then goes from 1 to 3.
                        uint missingPplCount = 0;
                        for(int i = 0; i < productInformations.Length; i++)
                        {
                            if (!productInformations[i].IsCached)
                            {
                                missingPplCount++;
                            }
                        }

                        // With nothing missing, the loading loop is skipped.
                        if (missingPplCount > 0)
                        {
                            progressState.Message = Translation.GetTranslation("process.loading");
                            progressState.Total = missingPplCount;
                            progressState.Current = 0;

                            for (int i = 0; i < productInformations.Length; i++)
                            {
                                if (!cts.IsCancellationRequested)
                                {
                                    if (!productInformations[i].IsCached)
                                    {
                                        progressState.Current++;
                                        progressState.Message = Translation.GetTranslation("process.loading") + " - " + productInformations[i].Name.Translation;

                                        // Each product is loaded by number and version. A failure
                                        // raises Error and ends the loop. On success, the cached
                                        // flag is copied and the row is saved with
                                        // InsertOrReplaceAsync, so later runs count it as cached.
                                        Product product = new Product(productInformations[i].Number, productInformations[i].Version);
                                        if (!await product.Load(null, null))
                                        {
                                            progressState.OnError(this, new System.EventArgs());
                                            break;
                                        }
                                        productInformations[i].IsCached = product.IsCached;

                                        await BrilaTor.Models.App.Database.InsertOrReplaceAsync(productInformations[i]);

                                        // The reference is dropped and a collection is forced
                                        // after each product to release its memory before the next
                                        // one loads.
                                        product = null;
                                        GC.Collect();
                                    }
                                }
                            }
                        }

                        progressState.Message = Translation.GetTranslation("process.finishing");
                    }

                    // Loop failures in the firmware and product phases break rather than return,
                    // so they reach this point with IsError set, which keeps IsFinished false.
                    IsUpdating = false;
                    IsRunning = false;
                    if (!IsError)
                    {
                        IsFinished = true;
                    }
                    IsStart = false;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                    });

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                    });

                    // Tells the app that software version data has changed, on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ((App)App.Current).SoftwareVersion_SoftwareVersionUpdated(this, new System.EventArgs());
                    });
                    await Task.Delay(100);

                    ShowHudEventArgs = null;
                }
            });
        }

        /// <summary>
        /// Sets the HUD progress on the main thread to current / total, or to 0 when total is 0.
        /// For example, total 8 and current 2 give 0.25. Any exception, such as one caused by the
        /// HUD arguments having been set to null, is swallowed.
        /// </summary>
        private void UpdateHudProcess(uint total, uint current)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    ShowHudEventArgs.Progress = 0;
                    if (total > 0)
                    {
                        ShowHudEventArgs.Progress = 1d / total * current;
                    }
                }
                catch (Exception)
                {
                }
            });
            Task.Delay(100);
        }

        #endregion
    }
}
