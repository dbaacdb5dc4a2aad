using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrilaTor.Enums;
using BrilaTor.Files;
using PriteDor.Controls;
using PriteDor.Models;
using PriteDor.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static PriteDor.Tests.CreateProjectTests;

namespace PriteDor.Tests
{
    /// <summary>A project of each decoder type opened from its file: its main page's tiles, each area's left-menu pages, and a
    /// value changed on a page found in the file saved and opened again.</summary>
    [Collection("Android host")]
    public class ProjectAreasTests
    {
        /// <summary>The app started in expert mode, once its first start has filled the product catalogue from the library's
        /// offline snapshot (XP5.1 and IntelliDrive2 models with and without sound, on PluX22).</summary>
        static PriteDor.App Start()
        {
            PriteDor.App app = OpenWelcome();
            PriteDor.Models.Datastore.ApplicationUserInterfaceMode = PriteDor.Enums.eUserInterfaceMode.Expert;
            Run(() => BrilaTor.Helpers.AsyncHelpers.RunSync(() => BrilaTor.Models.DataStore.DecoderModel.GetDecoderModels()).Length >= 5);
            return app;
        }

        /// <summary>The project file opened from the welcome page: its main page.</summary>
        static MainPage Open(LocomotiveProgrammingFile file)
        {
            ProjectFileFlowTests.OpenProject(ProjectFileFlowTests.NewProjectFile(file.Json));
            // A sound project whose sound data the product service can't give says so once: "ok".
            Run(() => { lock (AndroidScreen.Dialogs) foreach (var alert in AndroidScreen.Dialogs.OfType<AlertArguments>()) alert.SetResult(true); return AndroidScreen.CurrentPage is MainPage; }, 60);
            return Shown<MainPage>();
        }

        /// <summary>The value of the visible property control with that translation key, set as its switch, slider or entry sets it.</summary>
        static void Change(Page page, string key, object value)
        {
            View control = Tree(page).OfType<View>().First(v => v.IsVisible && v.GetType().GetProperty("TranslationKey")?.GetValue(v) as string == key);
            control.GetType().GetProperty("Value").SetValue(control, value);
            Run(() => false, 1);
        }

        /// <summary>The left-menu page of that type opened in the area the main page's tile opens.</summary>
        static T OpenPage<T>(PriteDor.App app, MainPage main, string tile, int index = 0) where T : ContentPage
        {
            MasterPage area = OpenFromMainPage(app, main, tile);
            LeftMenuItem item = area.ViewModel.LeftMenuItems.OfType<LeftMenuItem>().Where(i => i.Destination == typeof(T)).ElementAt(index);
            area.ViewModel.CurrentPage = (ContentPage)Activator.CreateInstance(item.Destination, item.Parameters);
            return Shown<T>();
        }

        /// <summary>Back on the main page, the project saved into Downloads and its saved file read.</summary>
        internal static LocomotiveProgrammingFile SaveAndRead(PriteDor.App app, MainPage main)
        {
            while (app.MainPage.Navigation.ModalStack.Count > 0)
                app.MainPage.Navigation.PopModalAsync();
            Run(() => AndroidScreen.CurrentPage == main);
            Tap(main.ToolbarItems.Single(t => t.Text == "toolbar.saveFile"));
            string name = Guid.NewGuid().ToString("N");
            Dialog<PromptArguments>().SetResult(name);
            string saved = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads, name + ".spp");
            Run(() => File.Exists(saved) && new FileInfo(saved).Length > 0);
            Run(() => false, 1);
            using var stream = File.OpenRead(saved);
            return LocomotiveProgrammingFile.LoadFromSteam(stream);
        }

        /// <summary>A new project file of that decoder type and plug, opened.</summary>
        static MainPage OpenNew(eDecoderModel type, int plug = (int)eConnectorPlug.NMRA_PluX22)
        {
            var file = new LocomotiveProgrammingFile(type);
            file.Information.Plug = (eConnectorPlug)plug;
            return Open(file);
        }

        [Fact]
        public void EngineValueIsInTheSavedFile()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.SolderaXP5_1);
            Change(OpenPage<PriteDor.Views.Engine.SpeedSettingsPage>(app, main, "engine"), "speedSettingVoltageMinimum", 20d);
            Assert.Equal((byte)20, SaveAndRead(app, main).Behavior.EngineVoltageMinimum);
        }

        [Fact]
        public void EquipmentValueIsInTheSavedFile()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.SolderaXP5_1);
            Change(OpenPage<PriteDor.Views.Equipment.EquipmentGeneralPage>(app, main, "equipment"), "connectorCouplingsInterchanged", true);
            Assert.True(SaveAndRead(app, main).Behavior.CouplingInterchanged);
        }

        [Fact]
        public void SoundValueIsInTheSavedFile()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.SolderaXP5_1S);
            var sound = OpenPage<PriteDor.Views.Sound.SoundGeneralPage>(app, main, "sound");
            // The page shows the project's value (a new project's default volume), not the control's own 0.
            Assert.Equal(128d, Tree(sound).OfType<PropertySliderControl>().Single(c => c.TranslationKey == "soundGlobalVolume").Value);
            Change(sound, "soundGlobalVolume", 100d);
            Assert.Equal((byte)100, SaveAndRead(app, main).Behavior.Sound.VolumeDefault);
        }

        /// <summary>The left menu's "add" item of the area the tile opens, tapped: the page it gives.</summary>
        static T Add<T>(PriteDor.App app, MainPage main, string tile) where T : ContentPage
        {
            MasterPage area = OpenFromMainPage(app, main, tile);
            area.ViewModel.CurrentPage = area.ViewModel.LeftMenuItems.OfType<LeftMenuItem>().Single(i => i.TranslationKey == "add").Task();
            return Shown<T>();
        }

        [Fact]
        public void FunctionKeyAddedAndNamedIsInTheSavedFile()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.SolderaXP5_1);
            var key = Add<PriteDor.Views.FunctionKeys.ToggleFunctionKeyPage>(app, main, "functionkey");
            Assert.Null(AndroidScreen.Touch("tap toolbar.edit"));
            Change(Shown<PriteDor.Views.FunctionKeys.FunctionDetailPage>(), "functionKeyDescription", "Horn");
            // The added key's menu entry follows its name, as the listed keys' entries do.
            Assert.Contains(app.MainPage.Navigation.ModalStack.OfType<MasterPage>().Last().ViewModel.LeftMenuItems.OfType<LeftMenuItem>(), i => i.Title == "F0: Horn");
            Assert.False(((PriteDor.Interfaces.Project.IProject)main.ViewModel.CurrentObject).FileSaveState);
            Assert.Equal("Horn", SaveAndRead(app, main).Functions[0].Name.Translation);
        }

        [Fact]
        public void MappingChangedOnItsPageIsInTheSavedFile()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.Soldera56126, 0);
            var mapping = OpenPage<PriteDor.Views.FunctionMapping.MappingDetailPage>(app, main, "functionMapping", 1);
            mapping.ViewModel.ResultPhysical = new[] { eConnectorPhysical.AUX1, eConnectorPhysical.AUX3 };
            Change(mapping, "functionMappingDirectionTravel", true);
            Change(mapping, "functionMappingDirectionForward", true);
            Assert.Contains(SaveAndRead(app, main).Mappings, m => m.Direction == true && m.OutsPhysical.SequenceEqual(new eConnectorName[] { eConnectorPhysical.AUX1, eConnectorPhysical.AUX3 }));
        }

        [Fact]
        public void Xp51MappingAddedWithItsOutputIsInTheSavedFile()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.SolderaXP5_1);
            var mapping = Add<PriteDor.Views.FunctionMapping.MappingDetailPage>(app, main, "functionMapping");
            mapping.ViewModel.ResultPhysical = new[] { eConnectorPhysical.AUX1 };
            Run(() => false, 1);
            Assert.False(((PriteDor.Interfaces.Project.IProject)main.ViewModel.CurrentObject).FileSaveState);
            Assert.Contains(SaveAndRead(app, main).Mappings, m => m.OutsPhysical.Contains(eConnectorPhysical.AUX1));
        }

        [Fact]
        public void Xp51MappingNeedingTwoSlotsAmongScatteredFreeOnesLeavesTheOthersListed()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            Start();
            var file = new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1);
            file.Information.Plug = eConnectorPlug.NMRA_PluX22;
            var read = (BrilaTor.Models.Abstracts.iDecoder)new PriteDor.Models.Implementions.ProjectFile(file).DecoderInternal.Decoder;
            // A decoder read with 62 of its 64 mapping slots used (F1 switching AUX0), slots 10 and 20 free, as the app
            // loads a decoder it has read.
            for (int slot = 0; slot < 64; slot++)
                for (int i = 0; i < 8 && slot != 10 && slot != 20; i++)
                    read.GetConfigurationVariable(0x11, (byte)(slot / 32), (ushort)(0x101 - slot / 32 * 0x100 + slot * 8 + i)).Value = new byte[] { 0x10, 1, 127, 127, 1, 0, 0, 0 }[i];
            var decoder = (PriteDor.Interfaces.Project.IFunctionMappings)PriteDor.Models.Implementions.BaseDecoder.Load(read);
            Assert.Equal(62, decoder.GetFunctionMappings().Length);

            // Four keys take two neighbouring slots: the used slots are packed to free two, and all stay listed.
            var mapping = decoder.AddFunctionMapping();
            for (byte key = 1; key <= 4; key++)
                mapping.Ons.Add(((PriteDor.Interfaces.Project.IFunctionKeys)decoder).AddFunctionKey(key));
            mapping.OutsPhysical.Add(eConnectorPhysical.AUX1);
            Run(() => mapping.OutsCv != null);
            Assert.Equal(63, decoder.GetFunctionMappings().Length);
        }

        [Fact]
        public void SoundslotAddedAndNamedIsInTheSavedFile()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.SolderaXP5_1S);
            Change(Add<PriteDor.Views.Sound.SoudslotPage>(app, main, "sound"), "soundslotName", "Whistle");
            Assert.Equal("Whistle", SaveAndRead(app, main).Soundslots.Values.Single().Name.Translation);
        }

        [Fact]
        public void AnalogValueIsInTheSavedFileAndItsCvLineFollows()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.Soldera56126, 0);
            var analog = OpenPage<PriteDor.Views.AnalogConfiguration.AnalogProtocolsPage>(app, main, "analog_configuration");
            var dc = Tree(analog).OfType<PropertyCheckboxControl>().Single(c => c.TranslationKey == "analogDc");
            Label cvLine() => Tree(dc).OfType<Label>().Single(l => (l.Text ?? "").StartsWith("CV "));
            string before = cvLine().Text;
            Change(analog, "analogDc", false);
            Assert.NotEqual(before, cvLine().Text);
            Assert.False(SaveAndRead(app, main).Behavior.IsDirectCurrentEnabled);
        }

        [Fact]
        public void CvMenusPageOfAllCvsListsTheProjectsCvs()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            var file = new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1);
            file.Information.Plug = eConnectorPlug.NMRA_PluX22;
            file.Behavior.Address = 42;
            MainPage main = Open(file);
            MasterPage area = OpenFromMainPage(app, main, "cv");
            LeftMenuItem all = area.ViewModel.LeftMenuItems.OfType<LeftMenuItem>().Single(i => i.TranslationKey == "cvAll");
            area.ViewModel.CurrentPage = (ContentPage)Activator.CreateInstance(all.Destination, all.Parameters);
            var page = Shown<PriteDor.Views.CV.ProjectConfigurationVariablesPage>();
            // A row a CV byte of the project, its address in CV 1.
            Run(() => page.ViewModel.ConfigurationVariables.Count > 0);
            Assert.Equal("42", page.ViewModel.ConfigurationVariables.Single(cv => cv.Index == "1" && cv.CV31 == "0").ValueDec);
            // A project opened from a file has no decoder on a command station: the page offers neither read nor write.
            Assert.DoesNotContain("toolbar.read", AndroidScreen.Render());
        }

        [Fact]
        public void ProjectOfEachDecoderTypeOpensItsTilesAndEveryLeftMenuPage()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            foreach (var (type, plug, decoder, tiles) in new[] {
                (eDecoderModel.Soldera56126, 0, "SolderaFunctionDecoder46212", "information equipment functionMapping functionkey analog_configuration cv"),
                (eDecoderModel.SolderaXP5_1, (int)eConnectorPlug.NMRA_PluX22, "DrateViaDecoderXP5_1", "information engine equipment functionMapping functionkey analog_configuration cv"),
                (eDecoderModel.SolderaXP5_1S, (int)eConnectorPlug.NMRA_PluX22, "DrateViaDecoderXP5_1", "information engine equipment functionMapping functionkey sound analog_configuration cv"),
                (eDecoderModel.Soldera4_1, (int)eConnectorPlug.NMRA_PluX22, "DrateViaDecoder4_1", "information engine equipment functionMapping functionkey analog_configuration cv"),
                (eDecoderModel.Soldera4_1S, (int)eConnectorPlug.NMRA_PluX22, "DrateViaDecoder4_1Sound", "information engine equipment functionMapping functionkey sound analog_configuration cv") })
            {
                MainPage main = OpenNew(type, plug);
                Assert.Equal(decoder, ((PriteDor.Models.Implementions.ProjectFile)main.ViewModel.CurrentObject).DecoderInternal.GetType().Name);
                string[] shown = Tree(main).OfType<ButtonFrameControl>().Where(b => b.IsVisible).Select(b => b.TranslationKey).Except(new[] { "throttle", "print" }).ToArray();
                Assert.Equal(tiles.Split(' '), shown);
                foreach (string tile in shown)
                {
                    MasterPage area = OpenFromMainPage(app, main, tile);
                    foreach (LeftMenuItem item in area.ViewModel.LeftMenuItems.OfType<LeftMenuItem>().Where(i => i.Destination != null).ToList())
                    {
                        area.ViewModel.CurrentPage = (ContentPage)Activator.CreateInstance(item.Destination, item.Parameters);
                        Run(() => AndroidScreen.CurrentPage?.GetType() == item.Destination);
                        Assert.IsType(item.Destination, AndroidScreen.CurrentPage);
                    }
                    app.MainPage.Navigation.PopModalAsync();
                    Run(() => AndroidScreen.CurrentPage == main);
                }
                app.MainPage.Navigation.PopToRootAsync();
                Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage);
            }
        }

        [Fact]
        public void FourOneGServo3AndServo4KeepTheirOwnPositionsAndSpeed()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            Start();
            // The 4.1 G on its own board, as the product service lists it.
            BrilaTor.Models.DataStore.DecoderModel.CreateFromWebserviceDecoderModel(Newtonsoft.Json.JsonConvert.DeserializeObject<BrilaTor.Models.SolderaProductDatabase.DecoderModel>(
                "{\"id\":\"A2000000240C3229\",\"manufacturer\":\"A2000000\",\"model\":\"240C3229\",\"name\":\"4.1 G\",\"class\":\"IntelliDrive2\",\"socket\":{\"id\":36511}}"));
            MainPage main = OpenNew(eDecoderModel.Soldera4_1, (int)eConnectorPlug.G_PCB);
            var project = (PriteDor.Models.Implementions.ProjectFile)main.ViewModel.CurrentObject;
            var decoder = Assert.IsType<PriteDor.Models.Implementions.DrateViaDecoder4_1G>(project.DecoderInternal);

            project.Servo3PositionA = 10;
            project.Servo3PositionB = 11;
            project.Servo3Speed = 12;
            project.Servo4PositionA = 40;
            project.Servo4PositionB = 41;
            project.Servo4Speed = 42;

            Assert.Equal(new byte[] { 10, 11, 12, 40, 41, 42 }, new[] { decoder.Servo3PositionA, decoder.Servo3PositionB, decoder.Servo3Speed, decoder.Servo4PositionA, decoder.Servo4PositionB, decoder.Servo4Speed });
        }

        [Fact]
        public void FourOneSoundTransitionPointedAtAMacroReportsTheMacro()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            Start();
            MainPage main = OpenNew(eDecoderModel.Soldera4_1S, (int)eConnectorPlug.NMRA_PluX22);
            ProjectFileTests.TransitionPointedAtAMacroReportsTheMacro((PriteDor.Models.Implementions.ProjectFile)main.ViewModel.CurrentObject,
                part => ((PriteDor.Models.Implementions.DrateViaDecoder4_1Sound.SoundslotPart)part).SoundslotStage);
        }

        [Fact]
        public void SpeedCurveChosenAgainAfterAStepWasEditedIsInTheSavedFile()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.SolderaXP5_1);
            var speed = OpenPage<PriteDor.Views.Engine.SpeedSettingsPage>(app, main, "engine").ViewModel;
            string uniform = speed.SpeedStepCurveItemsSource[2];
            speed.SpeedStepCurve = uniform;
            speed.SpeedStep05 = 100;
            // The same curve chosen again writes its steps again: step 5 back at the curve's 37.
            speed.SpeedStepCurve = uniform;
            Assert.Equal((byte?)37, SaveAndRead(app, main).Behavior.SpeedSteps[4]);
        }

        [Fact]
        public void SoundslotReplaceSheetDismissedLeavesTheSlotsPage()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(ProjectAreasTests)))
                return;
            PriteDor.App app = Start();
            MainPage main = OpenNew(eDecoderModel.SolderaXP5_1S);
            var slot = Add<PriteDor.Views.Sound.SoudslotPage>(app, main, "sound");
            slot.ViewModel.ReplaceSoundslotCommand.Execute(null);
            // The replace sheet dismissed without a choice (the back key): the platform gives null.
            Dialog<ActionSheetArguments>().SetResult(null);
            Run(() => false, 1);
            Assert.Same(slot, AndroidScreen.CurrentPage);
        }
    }
}
