using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using BrilaTor.Enums;
using PriteDor.Controls;
using PriteDor.Views;
using PriteDor.Views.Common;
using PriteDor.Views.Create;
using PriteDor.Views.AnalogConfiguration;
using PriteDor.Views.Information;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    [Collection("Android host")]
    public class CreateProjectTests
    {
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        /// <summary>The device these tests start the app on: one for the process, as the app keeps its data store's
        /// tables and settings once opened.</summary>
        static readonly string device = Path.Combine(Path.GetTempPath(), "pritedor-create-" + Guid.NewGuid().ToString("N"));

        /// <summary>The app started, past its settings page ("next", and "no" to showing it on the next start; a later
        /// start goes straight to the welcome page).</summary>
        internal static PriteDor.App OpenWelcome()
        {
            // The product web service is not to be had: its address points at a closed port on this machine.
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", "http://127.0.0.1:9/psp/");
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            // The app creates each data-store table once a process, and other tests opened it on other devices in this
            // process: this device's data store (where the app opens it) holds the tables as a first run of the app leaves them.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            using (var dataStore = new SQLite.SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DataStore.db3")))
                foreach (Type table in typeof(BrilaTor.Models.DataStore.KeyValue).Assembly.GetTypes().Where(t => t.GetCustomAttribute<SQLite.TableAttribute>() != null))
                    dataStore.CreateTable(table);
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            var app = new PriteDor.App();
            activity.Load(app);

            if (AndroidScreen.CurrentPage is SettingsPage settings)
            {
                Tap(settings.ToolbarItemNext);
                Dialog<AlertArguments>().SetResult(false);
            }
            Shown<WelcomeCompactPage>();
            return app;
        }

        /// <summary>Runs the app's main thread until the condition holds.</summary>
        internal static void Run(Func<bool> until, int seconds = 30) => AndroidSystem.Loop(until, TimeSpan.FromSeconds(seconds));

        /// <summary>The open dialog of that kind, the latest (waits for it); one just answered may still be listed a moment.</summary>
        internal static T Dialog<T>() where T : class
        {
            static bool Open(object d) => d switch { AlertArguments a => !a.Result.Task.IsCompleted, ActionSheetArguments a => !a.Result.Task.IsCompleted, _ => true };
            T dialog = null;
            Run(() => { lock (AndroidScreen.Dialogs) return (dialog = AndroidScreen.Dialogs.OfType<T>().LastOrDefault(Open)) != null; });
            Assert.NotNull(dialog);
            return dialog;
        }

        internal static void Tap(ToolbarItem item) => ((IMenuItemController)item).Activate();

        internal static IEnumerable<Element> Tree(Element element)
        {
            yield return element;
            foreach (Element child in ((IElementController)element).LogicalChildren)
                foreach (Element e in Tree(child))
                    yield return e;
        }

        internal static T Shown<T>() where T : Page
        {
            Run(() => AndroidScreen.CurrentPage is T, 40);
            return Assert.IsType<T>(AndroidScreen.CurrentPage);
        }

        /// <summary>Taps a button of the main page and returns the page its left menu opens first.</summary>
        internal static MasterPage OpenFromMainPage(PriteDor.App app, MainPage main, string button)
        {
            Tree(main).OfType<ButtonFrameControl>().Single(b => b.IsVisible && b.TranslationKey == button).Command.Execute(null);
            Run(() => app.MainPage.Navigation.ModalStack.LastOrDefault() is MasterPage && !(AndroidScreen.CurrentPage is Rg.Plugins.Popup.Pages.PopupPage), 40);
            return Assert.IsType<MasterPage>(app.MainPage.Navigation.ModalStack.Last());
        }

        [Fact]
        public void ProjectWithoutTemplateOpensItsMainPageAndLeftMenuPages()
        {
            // Each app start registers its HUD handlers on the library's static events: one app a process, as on Android.
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(CreateProjectTests)))
                return;
            PriteDor.App app = OpenWelcome();

            // The create-project tile of the function decoder: its template list, then "no template".
            app.MainPage.Navigation.PushAsync(new BeginWithTemplatePage(eDecoderModel.SolderaFunctionDecoder8_5_9));
            Dialog<AlertArguments>().SetResult(false);
            BeginWithTemplatePage templates = Shown<BeginWithTemplatePage>();
            Assert.Contains(templates.ToolbarCreateWithoutTemplate, templates.ToolbarItems);
            Tap(templates.ToolbarCreateWithoutTemplate);

            // Name and address typed, then "next".
            BeginWithEmptyPage empty = Shown<BeginWithEmptyPage>();
            List<Entry> entries = Tree(empty).OfType<Entry>().ToList();
            Assert.Equal("3", entries[1].Text);
            entries[0].Text = "BR 218";
            entries[1].Text = "218";
            Assert.Contains(empty.ToolbarItemGoToMainForm, empty.ToolbarItems);
            Tap(empty.ToolbarItemGoToMainForm);

            // The project's main page takes the place of the create pages, titled with the project's name.
            MainPage main = Shown<MainPage>();
            Assert.Equal("BR 218", main.Title);
            Assert.Equal(new[] { typeof(WelcomeCompactPage), typeof(MainPage) }, app.MainPage.Navigation.NavigationStack.Select(p => p.GetType()));
            Assert.Contains(main.ToolbarItems, t => t.Text == "toolbar.saveFile");

            // Information: the name page first, then the address page from the left menu.
            MasterPage information = OpenFromMainPage(app, main, "information");
            var name = Assert.IsType<NamePage>(information.ViewModel.CurrentPage);
            // As a user types once the page has appeared: before that the page takes no edit (its IsLoaded).
            Run(() => name.ViewModel.IsLoaded);
            Entry nameEntry = Tree(name).OfType<Entry>().First();
            Assert.Equal("BR 218", nameEntry.Text);
            // Renamed on the name page (written once typing pauses): the main page beneath shows the new name.
            nameEntry.Text = "BR 218 Nord";
            Run(() => main.Title == "BR 218 Nord");
            Assert.Equal("BR 218 Nord", main.Title);
            var addressItem = information.ViewModel.LeftMenuItems.OfType<PriteDor.Models.LeftMenuItem>().Single(i => i.Destination == typeof(AddressPage));
            information.ViewModel.CurrentPage = (ContentPage)Activator.CreateInstance(addressItem.Destination, addressItem.Parameters);
            var address = Assert.IsType<AddressPage>(Shown<AddressPage>());
            Assert.Equal("title.protocolsAddresses", address.Title);
            Assert.Contains(Tree(address).OfType<Entry>(), e => e.IsVisible && e.Text == "218");
            // A left-menu entry whose page takes a while to build, with the main thread's help, opens: the menu waits without holding it.
            var built = new PriteDor.Models.LeftMenuItem { Title = "address", Task = () => { System.Threading.Thread.Sleep(500); var t = Device.InvokeOnMainThreadAsync(() => (ContentPage)Activator.CreateInstance(addressItem.Destination, addressItem.Parameters)); return t.Wait(5000) ? t.Result : null; } };
            information.ViewModel.LeftMenuItems.Add(built);
            Tree(information.Master).OfType<ListView>().Single(l => l.ItemsSource == information.ViewModel.LeftMenuItems).SelectedItem = built;
            Run(() => AndroidScreen.CurrentPage is AddressPage && AndroidScreen.CurrentPage != address);
            Assert.NotSame(address, Assert.IsType<AddressPage>(AndroidScreen.CurrentPage));
            app.MainPage.Navigation.PopModalAsync();
            Run(() => AndroidScreen.CurrentPage == main);

            // Analog configuration: the decoder's direct-current operation, with the CV that holds it.
            MasterPage analog = OpenFromMainPage(app, main, "analog_configuration");
            var analogPage = Assert.IsType<AnalogProtocolsPage>(analog.ViewModel.CurrentPage);
            Assert.Equal("title.analogProtocols", analogPage.Title);
            Assert.Contains(Tree(analogPage).OfType<Label>(), l => l.IsVisible && l.Text == "label.analogDc");
            Assert.Contains(Tree(analogPage).OfType<Label>(), l => l.IsVisible && (l.Text ?? "").StartsWith("CV 49.0"));
            app.MainPage.Navigation.PopModalAsync();
            app.MainPage.Navigation.PopToRootAsync();
            Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage);
        }

        [Fact]
        public void LoadingAProjectAsksForTheProductDatabaseFirstThenListsTemplatesWithTheWayOnWithout()
        {
            // Each app start registers its HUD handlers on the library's static events: one app a process, as on Android.
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(CreateProjectTests)))
                return;
            PriteDor.App app = OpenWelcome();
            var welcome = (WelcomeCompactPage)AndroidScreen.CurrentPage;

            // A device that never updated its product database: "load project" asks for the update; "cancel" stays.
            PriteDor.Models.Datastore.EnableUpdate = false;
            welcome.ViewModel.ProjectCommand.Execute(null);
            ActionSheetArguments sheet = Dialog<ActionSheetArguments>();
            sheet.SetResult("dialog.wdywtdLoadProject");
            AlertArguments update = Dialog<AlertArguments>();
            Assert.Equal("dialog.updateProductDatabaseStartupTitle", update.Title);
            update.SetResult(false);
            Run(() => false, 1);
            Assert.Same(welcome, AndroidScreen.CurrentPage);

            // Once updates are on, the template list opens; the web service can't be reached: one notice, no templates.
            PriteDor.Models.Datastore.EnableUpdate = true;
            welcome.ViewModel.ProjectCommand.Execute(null);
            Dialog<ActionSheetArguments>().SetResult("dialog.wdywtdLoadProject");
            AlertArguments notice = Dialog<AlertArguments>();
            Assert.Equal("dialog.solderaTemplateNoConnectionTitle", notice.Title);
            BeginWithTemplatePage templates = Shown<BeginWithTemplatePage>();
            Run(() => false, 1);
            lock (AndroidScreen.Dialogs)
                Assert.Equal(new object[] { notice }, AndroidScreen.Dialogs);
            notice.SetResult(false);
            Assert.Same(templates, AndroidScreen.CurrentPage);
            Assert.True(templates.ViewModel.HasNoTemplates);
            Assert.Contains(templates.ToolbarItemRefesh, templates.ToolbarItems);
            Assert.Contains(templates.ToolbarCreateWithoutTemplate, templates.ToolbarItems);
            app.MainPage.Navigation.PopAsync();
            Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage);
        }

        [Fact]
        public void TemplateListBeneathThePageItOpensTakesNoneOfThatPagesToolbar()
        {
            // Each app start registers its HUD handlers on the library's static events: one app a process, as on Android.
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(CreateProjectTests)))
                return;
            PriteDor.App app = OpenWelcome();
            app.MainPage.Navigation.PushAsync(new BeginWithTemplatePage(eDecoderModel.SolderaFunctionDecoder8_5_9));
            Dialog<AlertArguments>().SetResult(false);
            BeginWithTemplatePage templates = Shown<BeginWithTemplatePage>();
            Tap(templates.ToolbarCreateWithoutTemplate);

            // The page for a project without template shows its "next"; the template list beneath it is hidden.
            BeginWithEmptyPage empty = Shown<BeginWithEmptyPage>();
            Run(() => empty.ToolbarItems.Contains(empty.ToolbarItemGoToMainForm));
            Assert.DoesNotContain(empty.ToolbarItemGoToMainForm, templates.ToolbarItems);
            app.MainPage.Navigation.PopToRootAsync();
            Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage);
        }

        [Fact]
        public void NameTypedForANewProjectIsTheProjectsNameInTheAppsLanguage()
        {
            // Each app start registers its HUD handlers on the library's static events: one app a process, as on Android.
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(CreateProjectTests)))
                return;
            PriteDor.App app = OpenWelcome();
            // The app's language, picked on the settings page, is not the device's.
            string language = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? "fr" : "de";
            PriteDor.Models.Datastore.ApplicationLanguage = language;
            try
            {
                app.MainPage.Navigation.PushAsync(new BeginWithEmptyPage(eDecoderModel.Soldera56126));
                BeginWithEmptyPage empty = Shown<BeginWithEmptyPage>();
                Tree(empty).OfType<Entry>().First().Text = "BR 218";

                var project = new PriteDor.Models.Implementions.ProjectFile(empty.ViewModel.ProgrammingFile);
                Assert.Equal("BR 218", project.ProjectName);
                Assert.Equal("BR 218", empty.ViewModel.ProgrammingFile.Information.Name[language]);
            }
            finally
            {
                PriteDor.Models.Datastore.ApplicationLanguage = "";
                app.MainPage.Navigation.PopToRootAsync();
            }
        }
    }
}
