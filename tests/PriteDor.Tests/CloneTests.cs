using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Android.Runtime;
using BrilaTor.Files;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using PriteDor.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>A decoder cloned into a project: the welcome page's project sheet, the SmartProgrammer on USB, the file saved.</summary>
    [Collection("Android host")]
    public class CloneTests
    {
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        static void Run(Func<bool> until, int seconds = 60) => AndroidSystem.Loop(until, TimeSpan.FromSeconds(seconds));

        static T Dialog<T>() where T : class
        {
            static bool Open(object d) => d switch { AlertArguments a => !a.Result.Task.IsCompleted, ActionSheetArguments a => !a.Result.Task.IsCompleted, PromptArguments a => !a.Result.Task.IsCompleted, _ => true };
            T dialog = null;
            Run(() => { lock (AndroidScreen.Dialogs) return (dialog = AndroidScreen.Dialogs.OfType<T>().LastOrDefault(Open)) != null; });
            Assert.NotNull(dialog);
            return dialog;
        }

        static T Shown<T>() where T : Page
        {
            Run(() => AndroidScreen.CurrentPage is T);
            return Assert.IsType<T>(AndroidScreen.CurrentPage);
        }

        [Fact]
        public void DecoderClonedFromTheProjectSheetIsSavedAsAProjectThatOpensWithItsCvs()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(CloneTests)))
                return;
            // The SmartProgrammer on USB with an NMRA decoder on its track: address 4 (CV1), acceleration and deceleration 5 (CV3, CV4).
            string stubs = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(stubs, "stubs", "SmartProgrammer")))
                stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            stubs = Path.Combine(stubs, "stubs", "SmartProgrammer");
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Directory.GetFiles(Path.Combine(stubs, "bin"), "SmartProgrammer.dll", SearchOption.AllDirectories).First());
            start.ArgumentList.Add(Path.Combine(stubs, "decoders", "nmra-basic.txt"));
            using var programmer = Process.Start(start);
            string usb = programmer.StandardOutput.ReadLine() == null ? null : programmer.StandardOutput.ReadLine();
            new System.Threading.Thread(() => programmer.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", usb.Substring("ANDROID_USB_DEVICES=".Length));
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", "http://127.0.0.1:9/psp/");
            try
            {
                AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, Path.Combine(Path.GetTempPath(), "pritedor-clone-" + Guid.NewGuid().ToString("N")));
                var activity = new FormsActivity();
                Xamarin.Forms.Forms.Init(activity, null);
                var app = new PriteDor.App();
                activity.Load(app);
                ((IMenuItemController)Shown<SettingsPage>().ToolbarItemNext).Activate();
                Dialog<AlertArguments>().SetResult(false);

                // "clone" on the project sheet: the programmer is found and connected, the decoder read, its main page opened.
                Shown<WelcomeCompactPage>().ViewModel.ProjectCommand.Execute(null);
                ActionSheetArguments sheet = Dialog<ActionSheetArguments>();
                Assert.Contains("dialog.wdywtdCloneProject", sheet.Buttons);
                sheet.SetResult("dialog.wdywtdCloneProject");
                var main = Shown<MainCompactPage>();
                var decoder = Assert.IsAssignableFrom<BaseDecoder>(main.ViewModel.CurrentObject);
                Assert.Equal((ushort)4, decoder.ShortDccAddress);

                // "save file": the decoder read again, then saved under the name typed into Downloads.
                ((IMenuItemController)main.ToolbarItems.Single(t => t.Text == "toolbar.saveFile")).Activate();
                Dialog<PromptArguments>().SetResult("Clone 4");
                string saved = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads, "Clone 4.spp");
                Run(() => File.Exists(saved));
                LocomotiveProgrammingFile file;
                using (var stream = File.OpenRead(saved))
                    file = LocomotiveProgrammingFile.LoadFromSteam(stream);
                Assert.Equal((ushort)4, file.Behavior.Address);
                Assert.Equal((byte)5, file.Behavior.SpeedRateAcceleration);

                // Back on the welcome page the project sheet opens again, and the saved file opens as a project at address 4.
                app.MainPage.SendBackButtonPressed();
                Shown<WelcomeCompactPage>().ViewModel.ProjectCommand.Execute(null);
                Environment.SetEnvironmentVariable("ANDROID_PICK_FILE", saved);
                Dialog<ActionSheetArguments>().SetResult("dialog.wdywtdOpenProject");
                Run(() => AndroidScreen.CurrentPage is MainCompactPage page && page != main);
                var project = Assert.IsType<ProjectFile>(((MainCompactPage)AndroidScreen.CurrentPage).ViewModel.CurrentObject);
                Assert.Equal((ushort)4, ((IDcc)project).ShortDccAddress);
            }
            finally
            {
                programmer.Kill();
                Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", null);
                Environment.SetEnvironmentVariable("ANDROID_PICK_FILE", null);
            }
        }
    }
}
