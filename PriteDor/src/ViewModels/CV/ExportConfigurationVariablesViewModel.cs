/*
 * Exports the configuration variables of the object it is given as a CSV file. The constructor
 * keeps that object and sets a translated title. The export command shows a progress overlay,
 * builds the CSV on a background task, removes the overlay and hands the CSV text to the platform
 * file-access service, which saves it under the CV-export picker options. Errors end in an alert
 * on the main page.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;

namespace PriteDor.ViewModels.CV
{
    public class ExportConfigurationVariablesViewModel : BaseViewModel
    {
        public ICommand ExportCommand { get; set; }
        public IConfigurationVariables CurrentObject { get; private set; }

        public ExportConfigurationVariablesViewModel(IConfigurationVariables currentObject)
        {
            CurrentObject = currentObject;
            Title = Translation.GetTranslation("title.cvExport", false);

            ExportCommand = new Command(OnExportCommand);
        }

        public string InformationText
        {
            get { return Translation.GetTranslation("label.cvExportInformation", false); }
        }

        /// <summary>
        /// The whole export is wrapped so that any exception ends the command instead of
        /// crashing an async void handler. The overlay is removed and the error is shown.
        /// </summary>
        async void OnExportCommand()
        {
            try
            {
                var fileAccess = DependencyService.Get<IFileAccess>();
                // When the object has nothing to export or no file-access service is registered,
                // the command ends silently, with no overlay and no message.
                if (CurrentObject.HasExportConfigurationVariables && fileAccess != null)
                {
                    BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs() { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.preparing", false) });
                    await System.Threading.Tasks.Task.Delay(100);

                    // The task cancels this source after the export returns, which signals its
                    // wait handle. Because the task is awaited first, WaitAny below finds the
                    // handle already set. If the export throws, the await rethrows into the catch
                    // instead.
                    var cts = new System.Threading.CancellationTokenSource();
                    BrilaTor.Files.CsvFile csvFile = null;
                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        csvFile = CurrentObject.ExportConfigurationVariable();
                        cts.Cancel();
                    });

                    System.Threading.WaitHandle[] waitHandles =
                    {
                        cts.Token.WaitHandle
                    };
                    System.Threading.WaitHandle.WaitAny(waitHandles);
                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                    await System.Threading.Tasks.Task.Delay(100);

                    // A null CSV ends the command with the overlay gone and nothing saved.
                    if (csvFile != null)
                    {
                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                        await System.Threading.Tasks.Task.Delay(100);

                        await fileAccess.SaveDataToFile(BrilaTor.Models.FilePickerOptions.ExportCvCsv, csvFile.Export(), null);
                    }
                }
            }
            catch (Exception ex)
            {
                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                var page = Xamarin.Forms.Application.Current?.MainPage;
                if (page != null)
                    await page.DisplayAlert(Title, ex.Message, "OK");
            }
        }
    }
}
