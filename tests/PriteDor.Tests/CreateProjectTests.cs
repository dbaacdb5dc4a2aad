using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Runtime;
using PriteDor.Views;
using PriteDor.Views.Common;
using PriteDor.Views.Create;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Xunit.Abstractions;

namespace PriteDor.Tests
{
    [Collection("Android host")]
    public class CreateProjectTests
    {
        readonly ITestOutputHelper output;
        public CreateProjectTests(ITestOutputHelper output) => this.output = output;

        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        static PriteDor.App OpenApp()
        {
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", "http://127.0.0.1:9/psp/");
            string device = Path.Combine(Path.GetTempPath(), "pritedor-create-" + Guid.NewGuid().ToString("N"));
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            var app = new PriteDor.App();
            activity.Load(app);
            return app;
        }

        static void Run(Func<bool> until, int seconds = 10) => AndroidSystem.Loop(until, TimeSpan.FromSeconds(seconds));

        static T Dialog<T>() where T : class
        {
            T dialog = null;
            Run(() => { lock (AndroidScreen.Dialogs) return (dialog = AndroidScreen.Dialogs.OfType<T>().LastOrDefault()) != null; });
            Assert.NotNull(dialog);
            return dialog;
        }

        static IEnumerable<Element> Tree(Element element)
        {
            yield return element;
            foreach (Element child in ((IElementController)element).LogicalChildren)
                foreach (Element e in Tree(child))
                    yield return e;
        }

        static void Tap(ToolbarItem item) => ((IMenuItemController)item).Activate();

        void Screen(string step)
        {
            AndroidSystem.RunPending(TimeSpan.FromMilliseconds(500));
            output.WriteLine("== " + step + "\n" + AndroidScreen.Render());
        }

        [Fact]
        public void Walk()
        {
            PriteDor.App app = OpenApp();
            Screen("start");
            var settings = Assert.IsType<SettingsPage>(AndroidScreen.CurrentPage);
            Tap(settings.ToolbarItemNext);
            Screen("next tapped");
            Dialog<AlertArguments>().SetResult(false);
            Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage);
            Screen("welcome");
            var welcome = Assert.IsType<WelcomeCompactPage>(AndroidScreen.CurrentPage);
            welcome.ViewModel.ProjectCommand.Execute(null);
            var sheet = Dialog<ActionSheetArguments>();
            Screen("project sheet");
            sheet.SetResult(sheet.Buttons.First());
            Run(() => AndroidScreen.CurrentPage is BeginWithTemplatePage || AndroidScreen.Dialogs.Count > 0);
            Screen("after load");
            Dialog<AlertArguments>().SetResult(false);
            Run(() => false, 1);
            Screen("cancelled");
            // as a device whose database was updated before
            PriteDor.Models.Datastore.EnableUpdate = true;
            welcome.ViewModel.ProjectCommand.Execute(null);
            sheet = Dialog<ActionSheetArguments>();
            sheet.SetResult(sheet.Buttons.First());
            Run(() => AndroidScreen.CurrentPage is BeginWithTemplatePage);
            Run(() => false, 3);
            Screen("template page");
            Dialog<AlertArguments>().SetResult(false);
            var template = Assert.IsType<BeginWithTemplatePage>(AndroidScreen.CurrentPage);
            Tap(template.ToolbarCreateWithoutTemplate);
            Run(() => AndroidScreen.CurrentPage is BeginWithEmptyPage);
            Screen("empty page");
            var empty = Assert.IsType<BeginWithEmptyPage>(AndroidScreen.CurrentPage);
            var entries = Tree(empty).OfType<Entry>().ToList();
            entries[0].Text = "BR 218";
            entries[1].Text = "218";
            Screen("typed");
            Tap(empty.ToolbarItemGoToMainForm);
            Run(() => AndroidScreen.CurrentPage is MainPage, 20);
            Screen("main page");
            var main = Assert.IsType<MainPage>(AndroidScreen.CurrentPage);
            output.WriteLine(string.Join(",", app.MainPage.Navigation.NavigationStack.Select(p => p.GetType().Name)));
        }
    }
}
