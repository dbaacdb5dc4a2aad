using System;
using System.IO;
using System.Linq;
using Android.Print;
using Android.Runtime;
using PriteDor.Controls;
using PriteDor.Interfaces.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    public class AndroidHostTests
    {
        /// <summary>An activity of the app's kind: starts Xamarin.Forms and loads an application, as MainActivity does.</summary>
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        [Fact]
        public async System.Threading.Tasks.Task ShownWebViewIsPrintedThroughTheAppsPrintService()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-android-" + Guid.NewGuid().ToString("N"));
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            var activity = new FormsActivity();
            var webView = new WebViewControl { Source = new HtmlWebViewSource { Html = "<p>CV list</p>" } };
            Xamarin.Forms.Forms.Init(activity, null);
            activity.Load(new Xamarin.Forms.Application { MainPage = new ContentPage { Content = webView } });

            var print = DependencyService.Get<IPrint>();
            bool printed = await print.PrintWebView(webView);

            Assert.IsType<PriteDor.Droid.DependencyImplementation.Print>(print);
            Assert.True(printed);
            var printManager = (PrintManager)activity.GetSystemService(Android.Content.Context.PrintService);
            Assert.Equal("SOLDERA SmartProgrammer", printManager.Jobs.Last().Name);
        }
    }
}
