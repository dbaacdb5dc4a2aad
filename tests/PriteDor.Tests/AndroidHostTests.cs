using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Print;
using Android.Runtime;
using BrilaTor.Files;
using PriteDor.Controls;
using PriteDor.Interfaces.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>The stand-in device holds the process's app-data and temp folders, and the app purges its temp folder
    /// at start: these tests run alone.</summary>
    [CollectionDefinition("Android host", DisableParallelization = true)]
    public class AndroidHostCollection
    {
    }

    [Collection("Android host")]
    public class AndroidHostTests
    {
        /// <summary>An activity of the app's kind: Xamarin.Forms started on it, as MainActivity starts it.</summary>
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        /// <summary>Android's part: the app installed on a new stand-in device, and Forms started by one of its activities.</summary>
        static FormsActivity StartForms()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-android-" + Guid.NewGuid().ToString("N"));
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            return activity;
        }

        /// <summary>The start as its command runs it, in a process of its own (the app keeps one database per process),
        /// the user's touches typed into its input; the product web service points at a closed port here.</summary>
        static string RunHost(string device, string touches = "")
        {
            var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"));
            start.ArgumentList.Add(device);
            start.Environment["PSP_WEBSERVICE_URL"] = "http://127.0.0.1:9/psp/";
            start.Environment.Remove("TMPDIR");
            using var host = System.Diagnostics.Process.Start(start);
            host.StandardInput.Write(touches);
            host.StandardInput.Close();
            var error = host.StandardError.ReadToEndAsync();
            string screen = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Assert.True(host.ExitCode == 0, screen + error.Result);
            return screen;
        }

        [Fact]
        public void StartShowsTheFirstPageWithTheDatabaseWherePlatformSpecificCodePutsIt()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-android-" + Guid.NewGuid().ToString("N"));
            string screen = RunHost(device);

            // A new device has no stored "show settings on start" = false, so App opens the settings page.
            Assert.Matches(@"^\[NavigationPage > SettingsPage\] \S+\n( +\S.*\n)+", screen);
            Assert.True(File.Exists(Path.Combine(device, "files", "DataStore.db3")));
        }

        [Fact]
        public void WalkTypedIntoTheStartCreatesAProjectAndSavesItIntoDownloads()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-android-" + Guid.NewGuid().ToString("N"));
            // The README's walk: past the settings page to the product database's update, which fails without the web
            // service; the next start loads a project without template, types its name and address, and saves it.
            RunHost(device, "tap toolbar.next\nanswer dialog.no\ntap button.editProject\nanswer dialog.wdywtdLoadProject\nanswer dialog.continue\n");
            string screen = RunHost(device, "tap button.editProject\nanswer dialog.wdywtdLoadProject\nanswer dialog.ok\ntap toolbar.noTemplate\n" +
                "type 1 BR 218\ntap toolbar.next\ntap button.information\ntap menu.locomotiveAddress\ntype 1 218\nback\ntap toolbar.saveFile\nanswer BR 218\n");

            Assert.DoesNotContain("(nothing", screen);
            Assert.StartsWith("[NavigationPage > MainPage] BR 218", screen.Substring(screen.LastIndexOf("> answer BR 218\n") + 16));
            using var saved = File.OpenRead(Path.Combine(device, "sdcard", "Download", "BR 218.spp"));
            var file = LocomotiveProgrammingFile.LoadFromSteam(saved);
            Assert.Equal((ushort)218, file.Behavior.Address);
            // The device's locale is en-US: the name is stored as the English one.
            Assert.Equal("BR 218", file.Information.Name["en"]);
        }

        [Fact]
        public async Task ShownWebViewIsPrintedThroughTheAppsPrintService()
        {
            var activity = StartForms();
            var webView = new WebViewControl { Source = new HtmlWebViewSource { Html = "<p>CV list</p>" } };
            activity.Load(new Xamarin.Forms.Application { MainPage = new ContentPage { Content = webView } });

            var print = DependencyService.Get<IPrint>();
            bool printed = await print.PrintWebView(webView);

            Assert.IsType<PriteDor.Droid.DependencyImplementation.Print>(print);
            Assert.True(printed);
            var printManager = (PrintManager)activity.GetSystemService(Android.Content.Context.PrintService);
            Assert.Equal("SOLDERA SmartProgrammer", printManager.Jobs.Last().Name);
        }

        [Fact]
        public async Task RecentProjectFilesAreTheSavedProjectsNewestFirst()
        {
            StartForms();
            string downloads = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads);
            Directory.CreateDirectory(downloads);
            string older = Path.Combine(downloads, "older.spp"), newer = Path.Combine(downloads, "newer.spp");
            File.WriteAllText(older, "{}");
            File.WriteAllText(newer, "{}");
            File.WriteAllText(Path.Combine(downloads, "cvs.csv"), "");
            File.SetLastWriteTimeUtc(older, DateTime.UtcNow.AddDays(-1));

            string[] files = await DependencyService.Get<ILocomotiveProgrammingFileManager>().LastOpenFiles();

            Assert.Equal(new[] { newer, older }, files);
        }
    }
}
