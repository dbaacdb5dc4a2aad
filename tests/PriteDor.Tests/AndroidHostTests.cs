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
