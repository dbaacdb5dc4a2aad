using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Runtime;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using PriteDor.Views.Common;
using PriteDor.Views.CV;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>The project file as the user handles it: picked on the welcome page, edited, saved into Downloads.</summary>
    [Collection("Android host")]
    public class ProjectFileFlowTests
    {
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        const string OwnProcess = "PRITEDOR_TEST_OWN_PROCESS";

        /// <summary>
        /// Android runs the app in a process of its own, and the app makes its database tables once a process: a test
        /// here runs alone in a test process of its own (true), unless it is that process (false).
        /// </summary>
        internal static bool RunInOwnProcess([CallerMemberName] string test = null, Type testClass = null)
        {
            if (Environment.GetEnvironmentVariable(OwnProcess) == "1")
                return false;
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (string arg in new[] { "test", typeof(ProjectFileFlowTests).Assembly.Location, "--filter", $"FullyQualifiedName={(testClass ?? typeof(ProjectFileFlowTests)).FullName}.{test}" })
                start.ArgumentList.Add(arg);
            start.Environment[OwnProcess] = "1";
            start.Environment.Remove("TMPDIR");
            using var process = Process.Start(start);
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, output + error.Result);
            return true;
        }

        /// <summary>The app started on a new device and taken to its welcome page.</summary>
        static PriteDor.App StartAtWelcome()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-files-" + Guid.NewGuid().ToString("N"));
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            var app = new PriteDor.App();
            activity.Load(app);
            if (AndroidScreen.CurrentPage is SettingsPage settings)
            {
                Tap(settings.ToolbarItems.Single(t => t.Text == "toolbar.next"));
                Dialog<AlertArguments>().SetResult(true);
            }
            Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage);
            return app;
        }

        /// <summary>The main thread runs until the condition holds (at most 20 s); false when it never did.</summary>
        static bool Run(Func<bool> until)
        {
            AndroidSystem.Loop(until, TimeSpan.FromSeconds(20));
            return until();
        }

        static void Tap(ToolbarItem item) => ((IMenuItemController)item).Activate();

        static T Dialog<T>() where T : class
        {
            T dialog = null;
            Assert.True(Run(() => (dialog = AndroidScreen.Dialogs.OfType<T>().LastOrDefault()) != null), typeof(T).Name + " not shown");
            return dialog;
        }

        static IEnumerable<Element> Tree(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));

        /// <summary>The welcome page's project button, "open project", and the file the document picker gives.</summary>
        internal static void OpenProject(string path)
        {
            Environment.SetEnvironmentVariable("ANDROID_PICK_FILE", path);
            try
            {
                ((WelcomeCompactPage)AndroidScreen.CurrentPage).ViewModel.ProjectCommand.Execute(null);
                Dialog<ActionSheetArguments>().SetResult(Translation.GetTranslation("dialog.wdywtdOpenProject", false));
                AndroidSystem.RunPending(TimeSpan.FromSeconds(1));
            }
            finally
            {
                Environment.SetEnvironmentVariable("ANDROID_PICK_FILE", null);
            }
        }

        internal static string NewProjectFile(string content = null)
        {
            string path = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "project-" + Guid.NewGuid().ToString("N") + ".spp");
            File.WriteAllText(path, content ?? new LocomotiveProgrammingFile(eDecoderModel.Soldera56126).Json);
            return path;
        }

        [Fact]
        public void OpenedProjectIsChangedSavedIntoDownloadsAndOpensAgainWithTheChange()
        {
            if (RunInOwnProcess())
                return;
            PriteDor.App app = StartAtWelcome();
            // The project to open: function key F3 switches AUX2.
            var file = new LocomotiveProgrammingFile(eDecoderModel.Soldera56126);
            var f3 = new LocomotiveProgrammingFile.Mapping();
            f3.Ons.Add(3);
            f3.OutsPhysical.Add(eConnectorPhysical.AUX2);
            file.Mappings.Add(f3);
            string opened = NewProjectFile(file.Json);

            OpenProject(opened);
            Assert.True(Run(() => AndroidScreen.CurrentPage is MainCompactPage));
            var main = (MainCompactPage)AndroidScreen.CurrentPage;

            // Basic configuration: the address typed is 200.
            main.ViewModel.BasicConfigurationCommand.Execute(null);
            Assert.True(Run(() => AndroidScreen.CurrentPage is BasicConfigurationPage));
            Tree(AndroidScreen.CurrentPage).OfType<Entry>().First().Text = "200";
            app.MainPage.SendBackButtonPressed();
            Assert.True(Run(() => AndroidScreen.CurrentPage == main));

            // Save: the name typed into the save dialog, the file in Downloads, listed first among the recent files.
            Tap(main.ToolbarItems.Single(t => t.Text == "toolbar.saveFile"));
            Dialog<PromptArguments>().SetResult("Köf 200");
            string saved = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads, "Köf 200.spp");
            Assert.True(Run(() => File.Exists(saved)));
            Assert.Equal(saved, DependencyService.Get<ILocomotiveProgrammingFileManager>().LastOpenFiles().Result.First());
            using (var stream = File.OpenRead(saved))
            {
                var savedFile = LocomotiveProgrammingFile.LoadFromSteam(stream);
                Assert.Equal((ushort)200, savedFile.Behavior.Address);
                Assert.Equal(new byte[] { 3 }, savedFile.Mappings.Single(m => m.OutsPhysical.Single().Equals(eConnectorPhysical.AUX2)).Ons);
            }
            using (var stream = File.OpenRead(opened))
                Assert.Null(LocomotiveProgrammingFile.LoadFromSteam(stream).Behavior.Address);

            // Back on the welcome page the saved file opens with the address 200.
            app.MainPage.SendBackButtonPressed();
            Assert.True(Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage));
            OpenProject(saved);
            Assert.True(Run(() => AndroidScreen.CurrentPage is MainCompactPage page && page != main));
            var project = (IDcc)((MainCompactPage)AndroidScreen.CurrentPage).ViewModel.CurrentObject;
            Assert.True(project.HasLongDccAddress);
            Assert.Equal((ushort)200, project.LongDccAddress);
        }

        [Fact]
        public void FileThatIsNoProjectOpensNothingAndTheProjectButtonWorksAgain()
        {
            if (RunInOwnProcess())
                return;
            StartAtWelcome();

            OpenProject(NewProjectFile("no project"));
            AndroidSystem.RunPending(TimeSpan.FromSeconds(1));
            Assert.IsType<WelcomeCompactPage>(AndroidScreen.CurrentPage);

            OpenProject(NewProjectFile());
            Assert.True(Run(() => AndroidScreen.CurrentPage is MainCompactPage));
        }

        [Fact]
        public void CancelledSaveLeavesTheProjectUnsavedAndLeavingAsksToSave()
        {
            if (RunInOwnProcess())
                return;
            PriteDor.App app = StartAtWelcome();
            OpenProject(NewProjectFile());
            Assert.True(Run(() => AndroidScreen.CurrentPage is MainCompactPage));
            var main = (MainCompactPage)AndroidScreen.CurrentPage;
            var project = (ProjectFile)main.ViewModel.CurrentObject;

            Tap(main.ToolbarItems.Single(t => t.Text == "toolbar.saveFile"));
            Dialog<PromptArguments>().SetResult(null);
            Assert.True(Run(() => project.FileSaveState == false));

            // Back: the save question; "cancel" leaves without saving.
            Assert.True(app.MainPage.SendBackButtonPressed());
            var question = Dialog<AlertArguments>();
            Assert.Equal("dialog.projectSaveQuestion", question.Message);
            question.SetResult(false);
            Assert.True(Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage));
            Assert.True(project.FileSaveState);
        }

        [Fact]
        public void LeavingWithUnwrittenChangesThroughTheConnectPageLeavesTheProject()
        {
            if (RunInOwnProcess())
                return;
            PriteDor.App app = StartAtWelcome();
            OpenProject(NewProjectFile());
            Assert.True(Run(() => AndroidScreen.CurrentPage is MainCompactPage));
            var project = (ProjectFile)((MainCompactPage)AndroidScreen.CurrentPage).ViewModel.CurrentObject;
            // As after a sound slot change: the changes are not written to a decoder yet.
            project.StoreChangesState = false;

            // Back: the write question; "write" opens the connect page, which stays until the user leaves it.
            Assert.True(app.MainPage.SendBackButtonPressed());
            var question = Dialog<AlertArguments>();
            Assert.Equal("dialog.projectStoreQuestion", question.Message);
            question.SetResult(true);
            var navigation = (NavigationPage)app.MainPage;
            Assert.True(Run(() => navigation.CurrentPage is ConnectDrateViaProgrammerPage));
            AndroidSystem.RunPending(TimeSpan.FromSeconds(1));
            Assert.IsType<ConnectDrateViaProgrammerPage>(navigation.CurrentPage);

            // Back on the connect page: the project is left too.
            app.MainPage.SendBackButtonPressed();
            Assert.True(Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage));
            Assert.True(project.StoreChangesState);
        }
    }
}
