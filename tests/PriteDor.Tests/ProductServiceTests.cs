using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android.Runtime;
using BrilaTor.Models.DataStore;
using PriteDor.Views;
using PriteDor.Views.Common;
using PriteDor.Views.Create;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    [Collection("Android host")]
    public class ProductServiceTests
    {
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        static void Run(Func<bool> until, int seconds = 60) => AndroidSystem.Loop(until, TimeSpan.FromSeconds(seconds));

        static void Tap(ToolbarItem item) => ((IMenuItemController)item).Activate();

        static T Dialog<T>() where T : class
        {
            static bool Open(object d) => d switch { AlertArguments a => !a.Result.Task.IsCompleted, ActionSheetArguments a => !a.Result.Task.IsCompleted, _ => true };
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
        public void UpdatePageFillsTheCatalogueFromTheServiceThenTheXP51TemplateOpensAsAProject()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProductServiceTests)))
                return;
            // The replacement on a free loopback port, serving the catalogue in stubs/ProductService/data.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "ProductService", "data")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            using HttpListener service = ProductService.Server.Start(port, Path.Combine(root, "stubs", "ProductService", "data"));
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", $"http://127.0.0.1:{port}/psp/");

            // A new device: the app seeds it from the library's snapshot, then its settings page, "next", the welcome page.
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, Path.Combine(Path.GetTempPath(), "pritedor-service-" + Guid.NewGuid().ToString("N")));
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            var app = new PriteDor.App();
            activity.Load(app);
            Tap(Shown<SettingsPage>().ToolbarItemNext);
            Dialog<AlertArguments>().SetResult(false);
            var welcome = Shown<WelcomeCompactPage>();
            Run(() => BrilaTor.Helpers.AsyncHelpers.RunSync(() => NmraManufacturer.GetNmraManufacturer(162)) != null, 10);
            Assert.NotNull(BrilaTor.Helpers.AsyncHelpers.RunSync(() => NmraManufacturer.GetNmraManufacturer(162)));

            // "load project": the update question, "continue": the update page fills the catalogue, "next" leads back.
            welcome.ViewModel.ProjectCommand.Execute(null);
            Dialog<ActionSheetArguments>().SetResult("dialog.wdywtdLoadProject");
            Dialog<AlertArguments>().SetResult(true);
            var update = Shown<UpdatingDatabasePage>();
            Run(() => update.ToolbarItems.Contains(update.ToolbarItemNext));
            Assert.True(update.ViewModel.IsFinished);
            Assert.Equal(new[] { "90001", "90002" }, BrilaTor.Helpers.AsyncHelpers.RunSync(SolderaProductInformation.GetProductInformations).Select(p => p.Number[0]).OrderBy(n => n));
            Assert.NotNull(BrilaTor.Helpers.AsyncHelpers.RunSync(() => SoftwareVersion.GetSoftwareVersion("03692708-1350-b040-cdd3-000000056500").Result.GetData()));
            Tap(update.ToolbarItemNext);
            welcome = Shown<WelcomeCompactPage>();

            // "load project" lists the templates; the XP5.1 sound template opens as a project with its keys and slot.
            welcome.ViewModel.ProjectCommand.Execute(null);
            Dialog<ActionSheetArguments>().SetResult("dialog.wdywtdLoadProject");
            var templates = Shown<BeginWithTemplatePage>();
            Run(() => templates.ViewModel.Templates.Count == 2);
            templates.ViewModel.SelectedItem = templates.ViewModel.Templates.Single(t => t.Number == "90002");
            Run(() => templates.ToolbarItems.Contains(templates.ToolbarItemNextEdit));
            Tap(templates.ToolbarItemNextEdit);
            var main = Shown<MainCompactPage>();
            var project = Assert.IsType<PriteDor.Models.Implementions.ProjectFile>(main.ViewModel.CurrentObject);
            Assert.IsType<PriteDor.Models.Implementions.DrateViaDecoderXP5_1>(project.DecoderInternal);
            Assert.Equal("Horn", project.File.Functions[2].Name["en"]);
            Assert.Equal("Horn", project.File.Soundslots[1].Name["en"]);
        }

        [Fact]
        public void AboutPagesRefreshFillsTheCatalogueFromTheService()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProductServiceTests)))
                return;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "ProductService", "data")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            using HttpListener service = ProductService.Server.Start(port, Path.Combine(root, "stubs", "ProductService", "data"));
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", $"http://127.0.0.1:{port}/psp/");
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, Path.Combine(Path.GetTempPath(), "pritedor-service-" + Guid.NewGuid().ToString("N")));
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            activity.Load(new PriteDor.App());
            Tap(Shown<SettingsPage>().ToolbarItemNext);
            Dialog<AlertArguments>().SetResult(false);
            Shown<WelcomeCompactPage>();

            // The welcome page's information item opens the about page; its refresh, on the navigation page around it,
            // opens the update page, which fills the catalogue from the service (the snapshot holds no templates).
            Assert.Empty(BrilaTor.Helpers.AsyncHelpers.RunSync(SolderaProductInformation.GetProductInformations));
            Assert.Null(AndroidScreen.Touch("tap toolbar.information"));
            Shown<PriteDor.Views.Common.Information.AboutSolderaPage>();
            Assert.Null(AndroidScreen.Touch("tap toolbar.refresh"));
            var update = Shown<UpdatingDatabasePage>();
            Run(() => update.ViewModel.IsFinished);
            Assert.NotEmpty(BrilaTor.Helpers.AsyncHelpers.RunSync(SolderaProductInformation.GetProductInformations));
        }
    }
}
