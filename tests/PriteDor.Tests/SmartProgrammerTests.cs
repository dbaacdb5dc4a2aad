using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Runtime;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using PriteDor.Views;
using PriteDor.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>The welcome page's decoder jobs on the SmartProgrammer stand-in (stubs/SmartProgrammer) on USB.</summary>
    [Collection("Android host")]
    public class SmartProgrammerTests
    {
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        static readonly string root = FindRoot(AppContext.BaseDirectory);

        static string FindRoot(string folder) => File.Exists(Path.Combine(folder, "PriteDor.sln")) ? folder : FindRoot(Path.GetDirectoryName(folder));

        /// <summary>The stand-in started with a decoder file of its folder; its log lines are collected.</summary>
        internal sealed class StandIn : IDisposable
        {
            readonly Process process;
            public BlockingCollection<string> Log { get; } = new BlockingCollection<string>();
            readonly List<string> all = new List<string>();
            public string UsbDevice { get; }

            public StandIn(string decoder, bool network = false, string firmware = "1.5")
            {
                var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardInput = true };
                start.ArgumentList.Add(Path.Combine(root, "stubs/SmartProgrammer/bin/SmartProgrammer/Debug/net10.0/SmartProgrammer.dll"));
                if (decoder != null)
                    start.ArgumentList.Add(Path.Combine(root, "stubs/SmartProgrammer/decoders", decoder));
                if (network)
                    start.ArgumentList.Add("--network");
                // The firmware the catalogue names (no update is offered on connecting).
                start.ArgumentList.Add("--firmware");
                start.ArgumentList.Add(firmware);
                process = Process.Start(start);
                process.OutputDataReceived += (s, e) => { if (e.Data != null) { Log.Add(e.Data); lock (all) all.Add(e.Data); } };
                process.BeginOutputReadLine();
                UsbDevice = Expect("ANDROID_USB_DEVICES=").Substring("ANDROID_USB_DEVICES=".Length);
            }

            /// <summary>Runs the app until the programmer logs a line that starts so (60 s), and returns it.</summary>
            public string Expect(string start, int seconds = 60) => Expect(start, line => line.StartsWith(start), seconds);

            public string Expect(string start, Func<string, bool> match, int seconds = 60)
            {
                string found = null;
                Run(() => { while (found == null && Log.TryTake(out string line)) if (match(line)) found = line; return found != null; }, seconds);
                if (found == null)
                    lock (all)
                        Assert.Fail($"no \"{start}\" from the programmer:\n{AndroidScreen.Render()}\n{string.Join("\n", all.Where(l => l != "> FE0100" && !l.StartsWith("< FE01")).TakeLast(150))}");
                return found;
            }

            /// <summary>Sets one of the programmer's sensor inputs.</summary>
            public void Sensor(int number, bool on) => process.StandardInput.WriteLine($"sensor {number} {(on ? "on" : "off")}");

            public void Dispose()
            {
                process.Kill();
                process.Dispose();
            }
        }

        static void Run(Func<bool> until, int seconds = 60) => AndroidSystem.Loop(until, TimeSpan.FromSeconds(seconds));

        static T Dialog<T>() where T : class
        {
            static bool Open(object d) => d switch { AlertArguments a => !a.Result.Task.IsCompleted, _ => true };
            T dialog = null;
            Run(() => { lock (AndroidScreen.Dialogs) return (dialog = AndroidScreen.Dialogs.OfType<T>().LastOrDefault(Open)) != null; });
            Assert.True(dialog != null, AndroidScreen.Render());
            return dialog;
        }

        static IEnumerable<Element> Tree(Element element)
        {
            yield return element;
            foreach (Element child in ((IElementController)element).LogicalChildren)
                foreach (Element e in Tree(child))
                    yield return e;
        }

        /// <summary>The app started on a new device with the stand-in attached, taken to its welcome page.</summary>
        static (PriteDor.App, WelcomeCompactPage) StartAtWelcome(StandIn programmer, bool usb = true)
        {
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", Environment.GetEnvironmentVariable("PSP_WEBSERVICE_URL") ?? "http://127.0.0.1:9/psp/");
            Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", usb ? programmer.UsbDevice : null);
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, Path.Combine(Path.GetTempPath(), "pritedor-psp-" + Guid.NewGuid().ToString("N")));
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            var app = new PriteDor.App();
            activity.Load(app);
            if (AndroidScreen.CurrentPage is SettingsPage settings)
            {
                ((IMenuItemController)settings.ToolbarItemNext).Activate();
                Dialog<AlertArguments>().SetResult(false);
            }
            Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage);
            return (app, Assert.IsType<WelcomeCompactPage>(AndroidScreen.CurrentPage));
        }

        [Fact]
        public void CheckDecoderConnectsReadsTheDecoderAndDrivesIt()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt");
            var (app, welcome) = StartAtWelcome(programmer);

            // "check decoder": the product-database question skipped, the programmer found and connected, the decoder
            // read (its address from CV1 over RailCom) and the throttle opened with it.
            welcome.ViewModel.TestDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Throttle.ThrottleLocomotivePage page && page.ViewModel.Functions.Length > 0, 120);
            var throttle = Assert.IsType<PriteDor.Views.Throttle.ThrottleLocomotivePage>(AndroidScreen.CurrentPage);
            programmer.Expect("> 0112050000FF0910");

            // The speed slider, stop, direction and a function key reach the programmer for address 3 (once the decoder's
            // initialisation no longer covers the throttle).
            Run(() => AndroidScreen.CurrentPage == throttle);
            Assert.Null(AndroidScreen.Touch("slide 1 20"));
            programmer.Expect("> 0B0303000314");
            Assert.Null(AndroidScreen.Touch("tap MaterialDesignIcons_av_ic_stop_white.png"));
            programmer.Expect("> 0B0303000300");
            Assert.Null(AndroidScreen.Touch("tap MaterialDesignIcons_navigation_ic_chevron_left_white.png"));
            programmer.Expect("> 0B0303000380");
            var f1 = Tree(throttle).OfType<PriteDor.Controls.FunctionButtonControl>().Single(f => f.Number == "1");
            ((TapGestureRecognizer)f1.GestureRecognizers.Single()).Command.Execute(null);
            programmer.Expect("> 0B040B000301");
        }

        [Fact]
        public void CheckDecoderOverTheNetworkDrivesTheDecoder()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            // The discovery is sent to this machine (PSP_DISCOVER_ADDRESS is read when the library's class loads).
            Environment.SetEnvironmentVariable("PSP_DISCOVER_ADDRESS", "127.0.0.1");
            using var programmer = new StandIn("xp51-sound.txt", network: true);
            var (app, welcome) = StartAtWelcome(programmer, usb: false);

            welcome.ViewModel.TestDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            programmer.Expect("discover from");
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Throttle.ThrottleLocomotivePage page && page.ViewModel.Functions.Length > 0, 120);
            var throttle = Assert.IsType<PriteDor.Views.Throttle.ThrottleLocomotivePage>(AndroidScreen.CurrentPage);
            programmer.Expect("> 0112050000FF0910");
            Tree(throttle).OfType<Slider>().Single().Value = 20;
            programmer.Expect("> 0B03030003");
        }

        [Fact]
        public void CheckDecoderOffersTheFirmwareUpdateOnlyToAnOlderProgrammer()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt", firmware: "0.70");
            var (app, welcome) = StartAtWelcome(programmer);

            // The catalogue names firmware 1.5 for the programmer: connecting one at 0.70 offers to install it.
            welcome.ViewModel.TestDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            programmer.Expect("> FEFE00");
            Assert.Equal("dialog.firmwareUpdatePspRequiredTitle", Dialog<AlertArguments>().Title);
        }

        [Fact]
        public void AnOlderProgrammerOverTheNetworkIsToldToUpdateItOverUsb()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            Environment.SetEnvironmentVariable("PSP_DISCOVER_ADDRESS", "127.0.0.1");
            using var programmer = new StandIn("xp51-sound.txt", network: true, firmware: "0.70");
            var (app, welcome) = StartAtWelcome(programmer, usb: false);

            // Found over the network, a programmer at 0.70 is told that it needs the update, without the install the
            // USB path offers (the library sends the image through the bootloader only over USB).
            welcome.ViewModel.TestDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            programmer.Expect("discover from");
            var notice = Dialog<AlertArguments>();
            Assert.Equal(("dialog.firmwareUpdatePspRequiredTitle", "dialog.firmwareUpdatePspRequiredMessage", null), (notice.Title, notice.Message, notice.Accept));
        }

        [Fact]
        public void ProgramDecoderReadsTheDecoderAndWritesAChangedValue()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt");
            var (app, welcome) = StartAtWelcome(programmer);

            welcome.ViewModel.ProgramDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);

            // "program decoder": the decoder found (address 3, read over RailCom) and its main page opened.
            Run(() => AndroidScreen.CurrentPage is MainCompactPage, 120);
            var main = Assert.IsType<MainCompactPage>(AndroidScreen.CurrentPage);

            // Its basic configuration: the address changed there and stored ("save loco") is written into the decoder's
            // CV1 (an XPoM block write of CV1-4 to the decoder, which takes it).
            Tree(main).OfType<PriteDor.Controls.ButtonFrameControl>().Single(b => b.TranslationKey == "basicConfiguration").Command.Execute(null);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.CV.BasicConfigurationPage);
            var basic = Assert.IsType<PriteDor.Views.CV.BasicConfigurationPage>(AndroidScreen.CurrentPage);
            Assert.Equal("3", Tree(basic).OfType<Entry>().First().Text);
            Tree(basic).OfType<Entry>().First().Text = "5";
            ((IButtonController)Tree(basic).OfType<Button>().Single(b => b.Text == "toolbar.saveLoco")).SendClicked();
            programmer.Expect("> 011109000000000005");
            programmer.Expect("< 01110A00000000000005");
        }

        [Fact]
        public void ProgramDecoderListOfAllCvsReadsThemAndWritesAChangedOne()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt");
            var (app, welcome) = StartAtWelcome(programmer);
            PriteDor.Models.Datastore.ApplicationUserInterfaceMode = PriteDor.Enums.eUserInterfaceMode.Expert;
            // Direct writing off (the app's setting): a value typed into the list waits for "write".
            PriteDor.Models.Datastore.IsWriteCvDirectEnabled = false;
            welcome.ViewModel.ProgramDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            Run(() => AndroidScreen.CurrentPage is MainPage, 120);
            var last = DateTime.Now;
            Run(() => { while (programmer.Log.TryTake(out string l)) if (!l.Contains("FE01")) last = DateTime.Now; return DateTime.Now - last > TimeSpan.FromSeconds(4); });

            // The CV tile's direct page reads CV 1 (XPoM, CV 1-4: 3, 1, 10, 8); the list of all CVs then shows it.
            Assert.Null(AndroidScreen.Touch("tap button.cv"));
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.CV.ConfigurationVariablePage);
            Assert.Null(AndroidScreen.Touch("tap toolbar.read"));
            programmer.Expect("< 01120A00000300000003010A08");
            Assert.Null(AndroidScreen.Touch("tap menu.cvAll"));
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.CV.ProjectConfigurationVariablesPage p && p.ViewModel.ConfigurationVariables.Any(cv => cv.Index == "1"));
            var list = (PriteDor.Views.CV.ProjectConfigurationVariablesPage)AndroidScreen.CurrentPage;

            // "read" reads each listed CV from the decoder (CV 1 again, the SOLDERA article number's CV 316 behind 0.255).
            Assert.Null(AndroidScreen.Touch("tap toolbar.read"));
            programmer.Expect("> 0112050003000000");
            programmer.Expect("> 011205000300FF3C");

            // CV 1 typed as 5 is written by "write" and the list shows the decoder's 5.
            var cv1 = list.ViewModel.ConfigurationVariables.First(cv => cv.Index == "1");
            var row = (ViewCell)((ITemplatedItemsView<Cell>)Tree(list).OfType<ListView>().Single()).TemplatedItems.First(c => c.BindingContext == cv1);
            Tree(row.View).OfType<Entry>().First().Text = "5";
            Assert.True(cv1.IsChanged);
            Assert.Null(AndroidScreen.Touch("tap toolbar.write"));
            programmer.Expect("< 01110A00000000000005");
            Run(() => list.ViewModel.ConfigurationVariables.First(cv => cv.Index == "1").ValueDecoder == "5");
            Assert.Equal("5", list.ViewModel.ConfigurationVariables.First(cv => cv.Index == "1").ValueDecoder);
            // Direct writing on: 7 typed into the row "CV 1.14" (entry 1) is written at once, though the screen shown again
            // binds the row "CV 1" anew, whose entry hands back the value that row shows.
            app.TemporaryCar.Decoder.AutomaticWriteConfigurationVariable = true;
            Assert.Null(AndroidScreen.Touch("type 1 7"));
            AndroidScreen.Render();
            programmer.Expect("< 01110A00000000000007");
        }

        [Fact]
        public void ProgramDecoderExportsAnIntelliDrivesCvs()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("intellidrive2.txt");
            var (app, welcome) = StartAtWelcome(programmer);
            PriteDor.Models.Datastore.ApplicationUserInterfaceMode = PriteDor.Enums.eUserInterfaceMode.Expert;

            // "program decoder": the IntelliDrive2 (manufacturer 0x55, model 00000410) found, its CV block read in update
            // mode, and its main page opened.
            welcome.ViewModel.ProgramDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            programmer.Expect("> 051E0100", 120);
            Run(() => AndroidScreen.CurrentPage is MainPage, 120);
            var main = Assert.IsType<MainPage>(AndroidScreen.CurrentPage);

            // The CV menu's export, saved under the name typed into Downloads: a row a CV with the decoder's value.
            Tree(main).OfType<PriteDor.Controls.ButtonFrameControl>().Single(b => b.TranslationKey == "cv").Command.Execute(null);
            Run(() => app.MainPage.Navigation.ModalStack.LastOrDefault() is MasterPage);
            var master = (MasterPage)app.MainPage.Navigation.ModalStack.Last();
            var menu = Tree(master.Master).OfType<ListView>().Single(l => l.ItemsSource == master.ViewModel.LeftMenuItems);
            menu.SelectedItem = master.ViewModel.LeftMenuItems.OfType<PriteDor.Models.LeftMenuItem>().Single(i => i.TranslationKey == "cvExport");
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.CV.ExportConfigurationVariablesPage);
            Assert.Null(AndroidScreen.Touch("tap toolbar.export"));
            Dialog<PromptArguments>().SetResult("IntelliDrive2");
            string saved = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads, "IntelliDrive2.csv");
            Run(() => File.Exists(saved) && new FileInfo(saved).Length > 0);
            string[] rows = File.ReadAllLines(saved);
            Assert.Equal("CV 31;CV 32;CV Index;CV Value", rows[0]);
            Assert.Contains("-;-;1;3", rows);
            Assert.Contains("-;-;8;85", rows);
            Assert.Contains("0;255;257;85", rows);
            Assert.Contains("0;255;264;16", rows);
        }

        [Fact]
        public void ProgramDecoderOnAnEmptyTrackSaysNoDecoderWasFound()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn(null);
            var (app, welcome) = StartAtWelcome(programmer);

            welcome.ViewModel.ProgramDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            Run(() => { lock (AndroidScreen.Dialogs) return AndroidScreen.Dialogs.OfType<AlertArguments>().Any(a => a.Title == "dialog.noDecoderFoundTitle"); }, 180);
            Assert.Equal("dialog.noDecoderFoundTitle", Dialog<AlertArguments>().Title);
        }

        [Fact]
        public void ProgrammerSettingsListTheProgrammerKeepItsTrackVoltageAndFindItAgain()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn(null);
            var (app, welcome) = StartAtWelcome(programmer);

            // The programmer settings (as the settings page opens them) list the programmer found on USB.
            var settings = new PriteDor.Views.Common.SettingsPspPage();
            app.MainPage.Navigation.PushAsync(settings);
            Run(() => settings.ViewModel.SmartProgrammers.Count > 0);
            var found = Assert.Single(settings.ViewModel.SmartProgrammers);
            Run(() => found.Firmware != "" && !found.DrateViaProgrammer.CommandStation.IsConnected);
            Assert.Equal("1.5.0.0", found.Firmware);

            // Its power settings (the row tapped, then the toolbar's power item): the digital track's maximum typed as
            // 17 V is sent, kept and answered back.
            Tree(settings).OfType<ListView>().Single().SelectedItem = found;
            ((IMenuItemController)settings.ToolbarItemPowerSettings).Activate();
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Information.CommandStationProtocolConfigurationPage);
            var power = Assert.IsType<PriteDor.Views.Information.CommandStationProtocolConfigurationPage>(AndroidScreen.CurrentPage);
            Run(() => Tree(power).OfType<Entry>().Any(e => e.IsVisible && e.Text == "16"));
            Tree(power).OfType<Entry>().First(e => e.IsVisible && e.Text == "16").Text = "17";
            programmer.Expect("> 040205");
            programmer.Expect("< 04020A0004B0000006A404B000");

            // Back on the list it is searched for and found again, though the power page's connect switched its
            // unprompted messages off (the USB search only listens): leaving closed its port, and it sends again.
            app.MainPage.SendBackButtonPressed();
            Run(() => settings.ViewModel.SmartProgrammers.Any(p => p != found), 30);
            Assert.NotSame(found, Assert.Single(settings.ViewModel.SmartProgrammers));
        }

        /// <summary>A function-decoder project without template, at address 7, and its "write to decoder" pressed: the
        /// programmer connected, the decoder on its track read and checked against the project.</summary>
        static PriteDor.Views.CommandStation.WriteProjectToDecoderPage OpenWriteOfAFunctionDecoderProject(StandIn programmer)
        {
            var (app, welcome) = StartAtWelcome(programmer);
            app.MainPage.Navigation.PushAsync(new PriteDor.Views.Create.BeginWithTemplatePage(BrilaTor.Enums.eDecoderModel.SolderaFunctionDecoder8_5_9));
            Dialog<AlertArguments>().SetResult(false);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Create.BeginWithTemplatePage);
            var templates = (PriteDor.Views.Create.BeginWithTemplatePage)AndroidScreen.CurrentPage;
            ((IMenuItemController)templates.ToolbarCreateWithoutTemplate).Activate();
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Create.BeginWithEmptyPage);
            var empty = (PriteDor.Views.Create.BeginWithEmptyPage)AndroidScreen.CurrentPage;
            List<Entry> entries = Tree(empty).OfType<Entry>().ToList();
            entries[0].Text = "Wagen";
            entries[1].Text = "7";
            ((IMenuItemController)empty.ToolbarItemGoToMainForm).Activate();
            Run(() => AndroidScreen.CurrentPage is MainPage);
            var main = Assert.IsType<MainPage>(AndroidScreen.CurrentPage);
            ((IMenuItemController)main.ToolbarItems.Single(t => t.Text == "toolbar.saveLoco")).Activate();
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.CommandStation.WriteProjectToDecoderPage page && page.ViewModel.CanWriteToDecoder, 120);
            return Assert.IsType<PriteDor.Views.CommandStation.WriteProjectToDecoderPage>(AndroidScreen.CurrentPage);
        }

        [Fact]
        public void WriteToDecoderWritesAProjectsCvsIntoTheDecoder()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("function-decoder.txt");
            var write = OpenWriteOfAFunctionDecoderProject(programmer);

            // "next" (the loss of its factory settings confirmed) writes the project's CVs, its address into CV1.
            ((IMenuItemController)write.ToolbarItems.Single(t => t.Text == "toolbar.next")).Activate();
            Assert.Equal("dialog.factorySettingsCannotStoreTitle", Dialog<AlertArguments>().Title);
            Dialog<AlertArguments>().SetResult(true);
            programmer.Expect("> 010A03000107", 120);
            programmer.Expect("< 010A0400000107");
            Assert.Equal("dialog.finish", Dialog<AlertArguments>().Title);
        }

        [Fact]
        public void WriteToDecoderCancelledAtTheFactorySettingsQuestionEndsTheWrite()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("function-decoder.txt");
            var write = OpenWriteOfAFunctionDecoderProject(programmer);

            // "next", and the loss of the factory settings cancelled: nothing is written and the write ends as not
            // written (it waited on the cancelled write for ever, and said nothing).
            ((IMenuItemController)write.ToolbarItems.Single(t => t.Text == "toolbar.next")).Activate();
            Assert.Equal("dialog.factorySettingsCannotStoreTitle", Dialog<AlertArguments>().Title);
            Dialog<AlertArguments>().SetResult(false);
            Assert.Equal("dialog.error", Dialog<AlertArguments>().Title);
            Assert.DoesNotContain("> 010A03000107", programmer.Log);
        }

        /// <summary>A new XP5.1 project file opened in expert mode (its main page offers "write to decoder"), and "write to
        /// decoder" pressed: the programmer connected and the write page reading the decoder.</summary>
        static void WriteNewXP51Project()
        {
            PriteDor.Models.Datastore.ApplicationUserInterfaceMode = PriteDor.Enums.eUserInterfaceMode.Expert;
            Run(() => BrilaTor.Helpers.AsyncHelpers.RunSync(() => BrilaTor.Models.DataStore.DecoderModel.GetDecoderModels()).Length >= 5);
            var file = new BrilaTor.Files.LocomotiveProgrammingFile(BrilaTor.Enums.eDecoderModel.SolderaXP5_1);
            file.Information.Plug = BrilaTor.Enums.eConnectorPlug.NMRA_PluX22;
            ProjectFileFlowTests.OpenProject(ProjectFileFlowTests.NewProjectFile(file.Json));
            Run(() => AndroidScreen.CurrentPage is MainPage);
            var main = Assert.IsType<MainPage>(AndroidScreen.CurrentPage);
            ((IMenuItemController)main.ToolbarItems.Single(t => t.Text == "toolbar.saveLoco")).Activate();
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.CommandStation.WriteProjectToDecoderPage);
        }

        [Fact]
        public void WriteToDecoderOnAnEmptyTrackSaysNoDecoderWasFound()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn(null);
            StartAtWelcome(programmer);

            // No decoder answers its identification: the write page says none was found (it showed a decoder of zeros).
            WriteNewXP51Project();
            Assert.Equal("dialog.noDecoderFoundTitle", Dialog<AlertArguments>().Title);
            Assert.False(((PriteDor.Views.CommandStation.WriteProjectToDecoderPage)AndroidScreen.CurrentPage).ViewModel.HasDecoderDetails);
        }

        [Fact]
        public void WriteToDecoderAsksAnXP51DecoderBelowItsMinimumFirmwareForTheUpdate()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt");
            StartAtWelcome(programmer);

            // The XP5.1 decoder's firmware (CV 280-282: 0.0.0) is below the page's minimum 1.1.10: the update is asked for
            // (the page stayed on "initialize decoder"); the catalogue's XP5.1 is not of class PowerUpNow, so no writing.
            WriteNewXP51Project();
            Assert.Equal("dialog.firmwareUpdateRequiredTitle", Dialog<AlertArguments>().Title);
            Assert.False(((PriteDor.Views.CommandStation.WriteProjectToDecoderPage)AndroidScreen.CurrentPage).ViewModel.CanWriteToDecoder);
        }

        [Fact]
        public void TheOfferedFirmwareUpdateInstallsTheCataloguesImage()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            // The product service stand-in on a free port serves the catalogue's image.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var service = ProductService.Server.Start(port, Path.Combine(root, "stubs", "ProductService", "data"));
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", $"http://127.0.0.1:{port}/psp/");
            using var programmer = new StandIn("xp51-sound.txt", firmware: "0.70");
            var (app, welcome) = StartAtWelcome(programmer);

            // The offer accepted opens the firmware page; "install" sends the image through the bootloader, after
            // which the programmer reports the catalogue's 1.5.
            welcome.ViewModel.TestDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            Dialog<AlertArguments>().SetResult(true);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Debugger.FirmwarePage);
            ((PriteDor.Views.Debugger.FirmwarePage)AndroidScreen.CurrentPage).ViewModel.InstallUpdateCommand.Execute(null);
            programmer.Expect("firmware 1024 bytes written, version 1.05", 120);
            programmer.Expect("< FEFE0C000105");
        }

        [Fact]
        public void AutomaticModeConnectsAndOpensTheCataloguesScenario()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn(null);
            var (app, welcome) = StartAtWelcome(programmer);

            // The "automatic mode" tile: the programmer connected, its menu opened at its information page.
            welcome.ViewModel.EditAutomaticModeCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.AutomaticMode.InformationPage, 120);
            var master = (MasterPage)AndroidScreen.CurrentPage.Parent.Parent;
            var menu = Tree(master.Master).OfType<ListView>().Single(l => l.ItemsSource == master.ViewModel.LeftMenuItems);
            menu.SelectedItem = master.ViewModel.LeftMenuItems.OfType<PriteDor.Models.LeftMenuItem>().Single(i => i.TranslationKey == "automaticModeScenario");
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.AutomaticMode.ScenarioPage);
            var scenario = Assert.IsType<PriteDor.Views.AutomaticMode.ScenarioPage>(AndroidScreen.CurrentPage);

            // "load" lists the catalogue's scenarios; the one picked and continued with becomes the programmer's.
            Assert.Null(AndroidScreen.Touch("tap toolbar.load"));
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Create.AutomaticModeScenarioPage page && page.ViewModel.Scenarios.Count > 0);
            var load = Assert.IsType<PriteDor.Views.Create.AutomaticModeScenarioPage>(AndroidScreen.CurrentPage);
            Tree(load).OfType<ListView>().Single().SelectedItem = Assert.Single(load.ViewModel.Scenarios);
            Assert.Null(AndroidScreen.Touch("tap toolbar.next"));
            Run(() => AndroidScreen.CurrentPage == scenario && scenario.ViewModel.Name == "Shuttle train");
            Assert.Equal("Shuttle train", scenario.ViewModel.Name);

            // Its station B put on sensor 3 and its car given address 5 on the scenario's pages, then started: the programmer
            // stores the scenario and runs it; at sensor 3 it turns car 5 round (backward, step 20) and the next state shows.
            void Open<T>(string key) where T : Page
            {
                menu.SelectedItem = master.ViewModel.LeftMenuItems.OfType<PriteDor.Models.LeftMenuItem>().Single(i => i.TranslationKey == key);
                Run(() => AndroidScreen.CurrentPage is T);
            }
            Open<PriteDor.Views.AutomaticMode.ScenarioSensorsPage>("powerautomaticModeScenarioSensors");
            Assert.Null(AndroidScreen.Touch("pick 2 S3"));
            Open<PriteDor.Views.AutomaticMode.ScenarioLocomotivesPage>("powerautomaticModeCars");
            Assert.Null(AndroidScreen.Touch("type 1 5"));
            Run(() => ((PriteDor.Views.AutomaticMode.ScenarioLocomotivesPage)AndroidScreen.CurrentPage).ViewModel.Cars[0].CarAddress == 5);
            Open<PriteDor.Views.AutomaticMode.ScenarioPage>("automaticModeScenario");
            scenario = (PriteDor.Views.AutomaticMode.ScenarioPage)AndroidScreen.CurrentPage;
            Assert.Null(AndroidScreen.Touch("tap toolbar.start"));
            programmer.Expect("automatic program stored");
            programmer.Sensor(3, true);
            programmer.Expect("automatic: locomotive 5 speed 15");
            Run(() => scenario.ViewModel.CurrentStateName == "To station A");
            Assert.Equal("To station A", scenario.ViewModel.CurrentStateName);
        }
            [Fact]
        public void CheckDecoderMenuPagesDriveTheProgrammer()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt");
            var (app, welcome) = StartAtWelcome(programmer);
            PriteDor.Models.Datastore.ApplicationUserInterfaceMode = PriteDor.Enums.eUserInterfaceMode.Expert;
            app.IsRealExpert = true;
            welcome.ViewModel.TestDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Throttle.ThrottleLocomotivePage page && page.ViewModel.Functions.Length > 0, 120);
            var master = (MasterPage)AndroidScreen.CurrentPage.Parent.Parent;
            var menu = Tree(master.Master).OfType<ListView>().Single(l => l.ItemsSource == master.ViewModel.LeftMenuItems);
            // The decoder's reading goes on behind the throttle (it sets the main track): waited for until the track is quiet.
            var last = DateTime.Now;
            Run(() => { while (programmer.Log.TryTake(out string l)) if (!l.Contains("FE01")) last = DateTime.Now; return DateTime.Now - last > TimeSpan.FromSeconds(4); });
            T Open<T>(string key) where T : Page
            {
                menu.SelectedItem = master.ViewModel.LeftMenuItems.OfType<PriteDor.Models.LeftMenuItem>().Single(i => i.TranslationKey == key);
                Run(() => AndroidScreen.CurrentPage is T);
                return Assert.IsType<T>(AndroidScreen.CurrentPage);
            }

            // The decoder information opened again still offers its copy item (only its first opening showed it).
            Open<PriteDor.Views.Throttle.DecoderdetailsPage>("decoderInformation");
            Open<PriteDor.Views.Throttle.SignalTowerPage>("throttleSignalTower");
            Assert.Contains(Open<PriteDor.Views.Throttle.DecoderdetailsPage>("decoderInformation").ToolbarItemCopy, PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems);

            // The signal tower: an accessory added (at address 3; adding one crashed the app) is listed when the tower is
            // opened again, and switched.
            var tower = Open<PriteDor.Views.Throttle.SignalTowerPage>("throttleSignalTower");
            ((IMenuItemController)tower.ToolbarItemAddAccessory).Activate();
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.ManagedObjects.AccessoryItemPage);
            ((IMenuItemController)((PriteDor.Views.ManagedObjects.AccessoryItemPage)AndroidScreen.CurrentPage).ToolbarItemNext).Activate();
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Throttle.SignalTowerPage);

            // The tester: its socket's power switched on (0B14), the speed set there reaches the decoder in it, and the
            // motor speed the programmer's tester measures (140B, sent by itself) shows on the engine tile.
            var tester = Open<PriteDor.Views.Throttle.TesterPage>("throttleSmartTester");
            ((IMenuItemController)tester.ToolbarItemNem651PowerState).Activate();
            Dialog<AlertArguments>().SetResult(true);
            programmer.Expect("> 0B140101");
            Tree(tester).OfType<Slider>().Single().Value = 40;
            programmer.Expect("< 140B0400670");
            Run(() => Tree(tester).OfType<Label>().Any(l => l.Text == "51.5 U/s"));
            Assert.Contains("51.5 U/s", Tree(tester).OfType<Label>().Select(l => l.Text));

            tower = Open<PriteDor.Views.Throttle.SignalTowerPage>("throttleSignalTower");
            Assert.Single(tower.ViewModel.Accessories).ToggleStateCommand.Execute(null);
            programmer.Expect("> 0B0A");

            // The analog page's slider sets the analog track's voltage (20 % forward).
            Tree(Open<PriteDor.Views.Throttle.ThrottleAnalogPage>("throttleDirectCurrent")).OfType<Slider>().Single().Value = 20;
            programmer.Expect("> 03010300CC01");

            // The SUSI page: the programmer's SUSI power switched on, the requested speed and F1 sent; opened again, it
            // shows the requested speed the programmer keeps (not its regulation).
            var susi = Open<PriteDor.Views.Throttle.ThrottleSusiPage>("throttleSusi");
            ((IMenuItemController)susi.ToolbarItemsSusiPowerState[BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer]).Activate();
            // The SUSI source's answer (sent without waiting) may end the power-mode wait: waited until the programmer reports SUSI.
            Run(() => susi.ViewModel.IsSusiEnabled && susi.ViewModel.Susi.IsSusiEnabled);
            // The direction turned at a standstill: the current speed takes it at step 0 (it went to step 1 and back).
            susi.ViewModel.ToggleDirectionCommand.Execute(null);
            Assert.Equal("> 0C020180", programmer.Expect("> 0C02"));
            Tree(susi).OfType<Slider>().First().Value = 20;
            programmer.Expect("> 0C0101");
            var f1 = Tree(susi).OfType<PriteDor.Controls.FunctionButtonControl>().Single(f => f.Number == "1");
            ((TapGestureRecognizer)f1.GestureRecognizers.Single()).Command.Execute(null);
            programmer.Expect("> 0C04");
            Open<PriteDor.Views.Throttle.TesterPage>("throttleSmartTester");
            Assert.Equal(20, Tree(Open<PriteDor.Views.Throttle.ThrottleSusiPage>("throttleSusi")).OfType<Slider>().First().Value);
        }
    

        /// <summary>Check decoder on the programmer, then the connected programmer's main page (check decoder opens none:
        /// pushed as WelcomePage's SmartProgrammer tile pushes it), its CV tile, the SUSI CVs.</summary>
        static PriteDor.Views.CV.SusiConfigurationVariablesPage OpenTheProgrammersSusiCvs(StandIn programmer)
        {
            var (app, welcome) = StartAtWelcome(programmer);
            welcome.ViewModel.TestDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Throttle.ThrottleLocomotivePage page && page.ViewModel.Functions.Length > 0, 120);
            var throttle = (MasterPage)AndroidScreen.CurrentPage.Parent.Parent;
            var last = DateTime.Now;
            Run(() => { while (programmer.Log.TryTake(out string l)) if (!l.Contains("FE01")) last = DateTime.Now; return DateTime.Now - last > TimeSpan.FromSeconds(4); });
            app.MainPage.Navigation.PopModalAsync();
            app.MainPage.Navigation.PushAsync(new MainPage(throttle.ViewModel.CurrentObject));
            Run(() => AndroidScreen.CurrentPage is MainPage);
            Tree(AndroidScreen.CurrentPage).OfType<PriteDor.Controls.ButtonFrameControl>().Single(b => b.IsVisible && b.TranslationKey == "cv").Command.Execute(null);
            Run(() => app.MainPage.Navigation.ModalStack.LastOrDefault() is MasterPage m && m.ViewModel.Menu == "cv");
            var master = (MasterPage)app.MainPage.Navigation.ModalStack.Last();
            Tree(master.Master).OfType<ListView>().Single(l => l.ItemsSource == master.ViewModel.LeftMenuItems).SelectedItem =
                master.ViewModel.LeftMenuItems.OfType<PriteDor.Models.LeftMenuItem>().Single(i => i.TranslationKey == "cvSusi");
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.CV.SusiConfigurationVariablesPage);
            return (PriteDor.Views.CV.SusiConfigurationVariablesPage)AndroidScreen.CurrentPage;
        }

        [Fact]
        public void TheProgrammersCvTileReadsAndWritesItsSusiModulesCvs()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt");
            var susi = OpenTheProgrammersSusiCvs(programmer);

            // The page's items (on the navigation bar) run as the items run them: the programmer's SUSI power on, SUSI
            // CV 10 of bank 0 written as 42 (the bank in its register 124 first), then read back after the value was typed over.
            ((IMenuItemController)susi.ToolbarItemsSusiPowerState[BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer]).Activate();
            Run(() => susi.ViewModel.IsSusiEnabled && susi.ViewModel.CurrentObject.IsSusiEnabled);
            List<Entry> entries = Tree(susi).OfType<Entry>().ToList();
            entries[1].Text = "10";
            entries[2].Text = "42";
            ((IMenuItemController)susi.ToolbarItemWrite).Activate();
            programmer.Expect("> 0215027C00");
            programmer.Expect("< 021503000A2A");
            entries[2].Text = "0";
            ((IMenuItemController)susi.ToolbarItemRead).Activate();
            programmer.Expect("> 0214010A");
            Run(() => entries[2].Text == "42");
            Assert.Equal("42", entries[2].Text);
        }

        [Fact]
        public void TheProgrammersSusiCvWrittenWithItsModuleOffShowsZero()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt");
            var susi = OpenTheProgrammersSusiCvs(programmer);

            // The SUSI power left off: the programmer refuses the write, and the page shows 0 as for a refused read (the
            // write's failure ended the app).
            List<Entry> entries = Tree(susi).OfType<Entry>().ToList();
            entries[1].Text = "10";
            entries[2].Text = "42";
            ((IMenuItemController)susi.ToolbarItemWrite).Activate();
            programmer.Expect("> 0215027C00");
            Run(() => entries[2].Text == "0");
            Assert.Equal("0", entries[2].Text);
        }

        [Fact]
        public void TheProgrammersSusiCvEntryNotAByteShowsZeroAndWritesNothing()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt");
            var susi = OpenTheProgrammersSusiCvs(programmer);
            ((IMenuItemController)susi.ToolbarItemsSusiPowerState[BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.DrateViaProgrammer]).Activate();
            Run(() => susi.ViewModel.IsSusiEnabled && susi.ViewModel.CurrentObject.IsSusiEnabled);

            // CV 266 written as 42: no CV is written (its low byte, CV 10, was) and the page shows 0 as for a failed write.
            List<Entry> entries = Tree(susi).OfType<Entry>().ToList();
            entries[1].Text = "266";
            entries[2].Text = "42";
            ((IMenuItemController)susi.ToolbarItemWrite).Activate();
            Run(() => entries[2].Text == "0", 10);
            Assert.Equal("0", entries[2].Text);
            // A CV index that is not a number read: 0 shown as for a failed read (it ended the app).
            entries[1].Text = "x";
            entries[2].Text = "42";
            ((IMenuItemController)susi.ToolbarItemRead).Activate();
            Run(() => entries[2].Text == "0", 10);
            Assert.Equal("0", entries[2].Text);
            Assert.DoesNotContain(programmer.Log, l => l.StartsWith("> 0215") || l.StartsWith("> 0214"));
        }

        [Fact]
        public void TheProgrammersInformationAfterItsDecoderWasEditedStaysOnTheProgrammer()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn("xp51-sound.txt");
            var (app, welcome) = StartAtWelcome(programmer);
            welcome.ViewModel.TestDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Throttle.ThrottleLocomotivePage page && page.ViewModel.Functions.Length > 0, 120);
            var throttle = (MasterPage)AndroidScreen.CurrentPage.Parent.Parent;
            var last = DateTime.Now;
            Run(() => { while (programmer.Log.TryTake(out string l)) if (!l.Contains("FE01")) last = DateTime.Now; return DateTime.Now - last > TimeSpan.FromSeconds(4); });

            // The programmer's main page as WelcomePage's SmartProgrammer tile opens it (a new wrapper of the connected
            // programmer, with its managed cars), its CV tile, its decoder information.
            app.MainPage.Navigation.PopModalAsync();
            var connected = ((PriteDor.Models.Implementions.DrateViaProgrammer)throttle.ViewModel.CurrentObject).CommandStation;
            app.MainPage.Navigation.PushAsync(new MainPage(new PriteDor.Models.Implementions.DrateViaProgrammer(connected)));
            Run(() => AndroidScreen.CurrentPage is MainPage);
            Tree(AndroidScreen.CurrentPage).OfType<PriteDor.Controls.ButtonFrameControl>().Single(b => b.IsVisible && b.TranslationKey == "cv").Command.Execute(null);
            Run(() => app.MainPage.Navigation.ModalStack.LastOrDefault() is MasterPage m && m.ViewModel.Menu == "cv");
            var master = (MasterPage)app.MainPage.Navigation.ModalStack.Last();
            Tree(master.Master).OfType<ListView>().Single(l => l.ItemsSource == master.ViewModel.LeftMenuItems).SelectedItem =
                master.ViewModel.LeftMenuItems.OfType<PriteDor.Models.LeftMenuItem>().Single(i => i.TranslationKey == "decoderInformation");
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Throttle.DecoderdetailsPage);
            var details = (PriteDor.Views.Throttle.DecoderdetailsPage)AndroidScreen.CurrentPage;

            // The programming track's decoder edited, then back: the page is still the programmer's, with its read item (it
            // held the decoder and its own read ended the app).
            Tree(details).OfType<Picker>().Single().SelectedIndex = 0;
            ((IMenuItemController)details.ToolbarItemEdit).Activate();
            Run(() => AndroidScreen.CurrentPage is MainPage page && page.ViewModel.CurrentObject is PriteDor.Models.Implementions.BaseDecoder, 120);
            AndroidScreen.CurrentPage.Navigation.PopAsync();
            Run(() => AndroidScreen.CurrentPage == details);
            Assert.True(details.ViewModel.IsCommandStationManaged);
            Assert.Contains(details.ToolbarItemRead, PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems);
        }

        [Fact]
        public void ProgrammerSettingsKeepTheProgrammersWiFiAccessPoint()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            using var programmer = new StandIn(null);
            var (app, welcome) = StartAtWelcome(programmer);
            var settings = new PriteDor.Views.Common.SettingsPspPage();
            app.MainPage.Navigation.PushAsync(settings);
            Run(() => settings.ViewModel.SmartProgrammers.Count > 0);
            var found = settings.ViewModel.SmartProgrammers.Single();
            Run(() => found.Firmware != "" && !found.DrateViaProgrammer.CommandStation.IsConnected);

            // Its Wi-Fi: the access point renamed "Bahn" is sent, kept and answered back.
            found.SmartProgrammerEditWiFiCommand.Execute(found);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Information.WiFiConfigurationPage);
            var wifi = Assert.IsType<PriteDor.Views.Information.WiFiConfigurationPage>(AndroidScreen.CurrentPage);
            Assert.Equal("SmartProgrammer", wifi.ViewModel.WiFiInfrastructureSsid);
            wifi.ViewModel.WiFiInfrastructureSsid = "Bahn";
            ((IMenuItemController)wifi.ToolbarItemStoreConfiguration).Activate();
            programmer.Expect("> 040B");
            programmer.Expect("< 040B", line => line.StartsWith("< 040B") && line.Contains("4261686E"));
        }

        [Fact]
        public void IntelliDriveKeyPutUnderTheConsistAddressSetsItsCv21Bit()
        {
            // The app's database, then the IntelliDrive the programmer found, as BaseDecoder.Load wraps it; its key F1 put
            // under the consist address.
            BrilaTor.Models.App.DatabaseConnect(new SQLite.SQLiteAsyncConnection(Path.Combine(Path.GetTempPath(), "pritedor-intellidrive-" + Guid.NewGuid().ToString("N") + ".db3"))).Wait();
            var locomotive = new BrilaTor.Models.Cars.Locomotive(new BrilaTor.Models.CommandStations.VirtualCommandStation(), "3");
            var intelliDrive = new BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive(locomotive, null);
            var f1 = ((PriteDor.Models.Implementions.ZendalixIntelliDrive)PriteDor.Models.Implementions.BaseDecoder.Load(intelliDrive)).GetFunctionKeys().Single(k => k.Number == 1);
            f1.IsControlledByConsistAddress = true;

            Assert.True(f1.IsControlledByConsistAddress);
            Assert.Equal((byte?)1, intelliDrive.GetConfigurationVariable(0, 0, 21, BrilaTor.Enums.eConfigurationVariableType.Bit0).Value);
        }

        [Fact]
        public void IntelliDriveServo1TakenOffKeepsServo2OnAux7()
        {
            BrilaTor.Models.App.DatabaseConnect(new SQLite.SQLiteAsyncConnection(Path.Combine(Path.GetTempPath(), "pritedor-intellidrive-" + Guid.NewGuid().ToString("N") + ".db3"))).Wait();
            var locomotive = new BrilaTor.Models.Cars.Locomotive(new BrilaTor.Models.CommandStations.VirtualCommandStation(), "3");
            var decoder = (PriteDor.Models.Implementions.ZendalixIntelliDrive)PriteDor.Models.Implementions.BaseDecoder.Load(new BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive(locomotive, null));
            // Both servos on the IntelliDrive's one servo byte: servo 2 on AUX7, servo 1 on SUSICLK (0x81).
            decoder.Servo2MappedToConnector = BrilaTor.Enums.eConnectorPhysical.AUX7;
            decoder.Servo1MappedToConnector = BrilaTor.Enums.eConnectorPhysical.SUSICLK;

            // Servo 1 taken off its output: servo 2 stays on AUX7.
            decoder.Servo1MappedToConnector = BrilaTor.Enums.eConnectorPhysical.None;
            Assert.Equal(BrilaTor.Enums.eConnectorPhysical.AUX7, decoder.Servo2MappedToConnector);
        }

        [Fact]
        public void WriteToDecoderClosesItsProgressForADecoderTheCatalogueLacks()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            // A decoder of manufacturer 162 with firmware 12, a model the catalogue has no entry for.
            string decoder = Path.Combine(Path.GetTempPath(), "pritedor-unknown-decoder-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(decoder, "1-256=0\n0.255.257-512=0\n1=3\n7=12\n8=162\n29=6\n");
            using var programmer = new StandIn(decoder);
            StartAtWelcome(programmer);
            PriteDor.Models.Datastore.ApplicationUserInterfaceMode = PriteDor.Enums.eUserInterfaceMode.Expert;
            Run(() => BrilaTor.Helpers.AsyncHelpers.RunSync(() => BrilaTor.Models.DataStore.DecoderModel.GetDecoderModels()).Length >= 5);
            var file = new BrilaTor.Files.LocomotiveProgrammingFile(BrilaTor.Enums.eDecoderModel.SolderaFunctionDecoder8_5_9);
            ProjectFileFlowTests.OpenProject(ProjectFileFlowTests.NewProjectFile(file.Json));
            Run(() => AndroidScreen.CurrentPage is MainPage);
            ((IMenuItemController)((MainPage)AndroidScreen.CurrentPage).ToolbarItems.Single(t => t.Text == "toolbar.saveLoco")).Activate();

            // The decoder read: its details shown with the progress closed.
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.CommandStation.WriteProjectToDecoderPage page && page.ViewModel.HasDecoderDetails, 120);
            Assert.IsType<PriteDor.Views.CommandStation.WriteProjectToDecoderPage>(AndroidScreen.CurrentPage);
        }

        /// <summary>A programmer link that answers each request with the frames <see cref="Replies"/> gives and keeps what
        /// the library sends: for what the stand-in does not do (a SUSI module's update, a link dropped on a setting).</summary>
        class ScriptedLink : IDrateViaProgrammerConnection
        {
            public string Identifier { get; } = Guid.NewGuid().ToString("N");
            public ConcurrentQueue<string> Sent { get; } = new ConcurrentQueue<string>();
            public Func<string, string[]> Replies { get; set; } = request => new string[0];
            public Task<bool> Connect() { Connected?.Invoke(this, EventArgs.Empty); return Task.FromResult(true); }
            public Task<bool> Disconnect() { Disconnected?.Invoke(this, EventArgs.Empty); return Task.FromResult(true); }
            public Task<bool> Send(byte[] data, bool withPrefix = true)
            {
                string request = Encoding.ASCII.GetString(data);
                Sent.Enqueue(request);
                string[] replies = Replies(request);
                Task.Run(async () =>
                {
                    foreach (string reply in replies)
                    {
                        await Task.Delay(20);
                        ReceiveData?.Invoke(this, new DrateViaProgrammerReceiveDataEventArgs(Encoding.ASCII.GetBytes(reply)));
                    }
                });
                return Task.FromResult(true);
            }
            public uint? Baudrate { get; set; }
            public event EventHandler<EventArgs> Connected;
            public event EventHandler<EventArgs> Disconnected;
            public event EventHandler<DrateViaProgrammerReceiveDataEventArgs> ReceiveData;
        }

        static BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer Programmer(ScriptedLink link)
        {
            var programmer = new BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer(link, new BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DeviceInformation("SmartProgrammer", "1", "1.5", "1.0"));
            link.Connect().Wait();
            return programmer;
        }

        /// <summary>A Wi-Fi setting's reply payload: enabled, SSID (32 bytes) and password (64 bytes), as hex.</summary>
        static string WiFi(string ssid, string password) =>
            "01" + string.Concat(Encoding.ASCII.GetBytes(ssid.PadRight(32, '\0') + password.PadRight(64, '\0')).Select(b => b.ToString("X2")));

        [Fact]
        public async Task SusiFirmwareUpdateStreamsTheImageOnceTheModuleIsReady()
        {
            // The module takes the update command and reports its bootloader ready (0x020C state 0x04).
            var link = new ScriptedLink { Replies = request => request.StartsWith("020A") ? new[] { "020A0100", "020C020004" } : new string[0] };
            var programmer = Programmer(link);

            Assert.True(await programmer.SusiUpdateFirmware(new byte[100]));
            // The image goes out in blocks of 65 bytes: 65 and 35.
            Assert.Equal(new[] { 65, 35 }, link.Sent.Where(r => r.StartsWith("020F")).Select(r => Convert.ToInt32(r.Substring(4, 2), 16)));
        }

        [Fact]
        public async Task SusiFirmwareUpdateWhoseStreamFailsEndsAsFailed()
        {
            // The module is ready, but the progress shown (translated, so database and forms are up) fails once the first block is out.
            BrilaTor.Models.App.DatabaseConnect(new SQLite.SQLiteAsyncConnection(Path.Combine(Path.GetTempPath(), "pritedor-susi-" + Guid.NewGuid().ToString("N") + ".db3"))).Wait();
            Xamarin.Forms.Forms.Init(new FormsActivity(), null);
            var link = new ScriptedLink { Replies = request => request.StartsWith("020A") ? new[] { "020A0100", "020C020004" } : new string[0] };
            var programmer = Programmer(link);
            var state = new BrilaTor.Models.ProgressStateInfo();
            state.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(state.Current) && state.Current > 1) throw new InvalidOperationException(); };

            Assert.False(await programmer.SusiUpdateFirmware(new byte[100], state));
            Assert.Single(link.Sent.Where(r => r.StartsWith("020F")));
        }

        [Fact]
        public async Task SusiSoundUpdateTheModuleAbortsEndsAsFailed()
        {
            // The module takes the sound update command and reports the update aborted (0x020C state 0xFF).
            var link = new ScriptedLink { Replies = request => request.StartsWith("020B") ? new[] { "020B0100", "020C0200FF" } : new string[0] };
            var programmer = Programmer(link);

            var update = Task.Run(() => programmer.SusiUpdateSounddata(new byte[100]));
            Assert.Same(update, await Task.WhenAny(update, Task.Delay(10000)));
            Assert.False(await update);
        }

        [Fact]
        public async Task SusiResetAndStartTheModuleRefusesAreReportedAsErrors()
        {
            // The module refuses both with SUSI switched off (response code 0x08).
            var link = new ScriptedLink { Replies = request => request.StartsWith("0202") || request.StartsWith("0203") ? new[] { request.Substring(0, 4) + "0108" } : new string[0] };
            var programmer = Programmer(link);
            var errors = new ConcurrentQueue<Exception>();
            programmer.Error += (sender, e) => errors.Enqueue(e);

            programmer.SusiFactoryReset();
            programmer.SusiStartApplication();
            for (int i = 0; i < 250 && errors.Count < 2; i++)
                await Task.Delay(20);
            Assert.Equal(2, errors.OfType<DrateViaProgrammer.DrateViaProgrammerException>().Count(e => e.ResponseCode == BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerResponseCodes.SusiDisable));
        }

        [Fact]
        public async Task SusiCvReadOfADecoderWithoutSusiOverPomOrModuleEndsAsFailed()
        {
            // A decoder with its own SUSI CVs that takes them neither over PoM nor through a SUSI module.
            BrilaTor.Models.App.DatabaseConnect(new SQLite.SQLiteAsyncConnection(Path.Combine(Path.GetTempPath(), "pritedor-susi-" + Guid.NewGuid().ToString("N") + ".db3"))).Wait();
            var programmer = Programmer(new ScriptedLink());
            var locomotive = new BrilaTor.Models.Cars.Locomotive(programmer, "3");
            var decoder = new BrilaTor.Models.Decoders.UnknowSusiDecoder(locomotive);
            locomotive.Decoder = decoder;

            var read = programmer.ReadSusiCV(locomotive, decoder.SusiConfigurationVariables.First());
            Assert.Same(read, await Task.WhenAny(read, Task.Delay(10000)));
            Assert.False(await read);
        }

        [Fact]
        public async Task SusiCvReadOverPomOfAValueNotLoadedYetReadsItFromTheDecoder()
        {
            // A decoder that takes its SUSI CVs over PoM; the programmer takes each power mode, acknowledges each PoM write
            // and reads 42 from the decoder.
            BrilaTor.Models.App.DatabaseConnect(new SQLite.SQLiteAsyncConnection(Path.Combine(Path.GetTempPath(), "pritedor-susi-" + Guid.NewGuid().ToString("N") + ".db3"))).Wait();
            var link = new ScriptedLink
            {
                Replies = request => request.StartsWith("FE02") ? new[] { "FE020300" + request.Substring(6, 2) + "00" }
                    : request.StartsWith("010F") ? new[] { "010F0400" + request.Substring(10, 6) }
                    : request.StartsWith("0110") ? new[] { "01100400" + request.Substring(10, 4) + "2A" } : new string[0]
            };
            var programmer = Programmer(link);
            var locomotive = new BrilaTor.Models.Cars.Locomotive(programmer, "3");
            var decoder = new BrilaTor.Models.Decoders.UnknowSusiDecoder(locomotive) { IsSupportingSusiOverPom = true };
            locomotive.Decoder = decoder;
            var cv = decoder.SusiConfigurationVariables.First();

            // The read of SUSI CV 900 (0x0384) ends with the decoder's value, and nothing is written into it (it threw on the
            // value not loaded and never ended; with one loaded it wrote that).
            var read = programmer.ReadSusiCV(locomotive, cv);
            Assert.Same(read, await Task.WhenAny(read, Task.Delay(10000)));
            Assert.True(await read);
            Assert.Equal((byte?)42, cv.Value);
            Assert.DoesNotContain(link.Sent, r => r.StartsWith("010F") && r.Substring(10, 4) == "0384");
        }

        [Fact]
        public async Task AutoSendAskedOfTheProgrammerShowsItsTesterAndSusiTesterFlags()
        {
            // The programmer sends tester (0x10) and SUSI tester (0x40) data, the bits the set command uses.
            var link = new ScriptedLink { Replies = request => request.StartsWith("0414") ? new[] { "0414030050" + "00" } : new string[0] };
            var programmer = Programmer(link);

            programmer.SettingGetAutoSend();
            // The reply sets bit 0x10 either way, so the wait ends once it has been read.
            for (int i = 0; i < 250 && !programmer.IsAutoSendTesterSusi && !programmer.IsAutoSendTester; i++)
                await Task.Delay(20);
            Assert.Equal((true, true, false), (programmer.IsAutoSendTester, programmer.IsAutoSendTesterSusi, programmer.IsAutoSendLoco));
        }

        [Fact]
        public async Task AutoSendSettingTheProgrammerRefusesIsReportedAsItsError()
        {
            // The programmer answers the set command with "wrong data length" (0x02).
            var link = new ScriptedLink { Replies = request => request.StartsWith("0415") ? new[] { "04150102" } : new string[0] };
            var programmer = Programmer(link);
            Exception error = null;
            programmer.Error += (sender, e) => error = e;

            programmer.IsAutoSendLed = true;
            for (int i = 0; i < 250 && error == null; i++)
                await Task.Delay(20);
            Assert.Equal(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerResponseCodes.WrongDataLength,
                Assert.IsType<BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DrateViaProgrammerException>(error).ResponseCode);
            Assert.False(programmer.IsAutoSendLed);
        }

        [Fact]
        public async Task LocomotivesOfTheProgrammersListGiveTheirFunctionStates()
        {
            // One locomotive, address 3, with F0 (bit 0) and F2 (bit 2) of its first function byte on.
            var link = new ScriptedLink { Replies = request => request.StartsWith("0B02") ? new[] { "0B02020001", "0B010D00000300000500000000000000" } : new string[0] };
            var programmer = Programmer(link);

            var locomotive = (await programmer.DccGetLocomotives())[0];
            Assert.Equal(3, locomotive.Address);
            Assert.Equal(new[] { true, false, true, false }, locomotive.Functions.Take(4));
        }

        [Fact]
        public void ConnectingToAProgrammerThatRefusesItsConfigurationFails()
        {
            // The programmer gives its firmware (1.5) and acknowledges each command, but answers its configuration (FE01)
            // as an unknown command.
            var link = new ScriptedLink
            {
                Replies = request => request.StartsWith("FE01") ? new[] { "FE0101FF" }
                    : request.StartsWith("FEFE") ? new[] { "FEFE0C000105000000011801" + "0C0C00" } : new[] { request.Substring(0, 4) + "03000000" }
            };
            var programmer = new BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer(link, new BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DeviceInformation("SmartProgrammer", "1", "1.5", "1.0"));

            programmer.Connect();
            Assert.False(programmer.IsConnected);
        }

        [Fact]
        public void DecoderFirmwareUpdateLeavesTheMainThreadFreeWhileTheDecoderFlashes()
        {
            // Each command acknowledged; the write is followed by the update's Completed state (0x03).
            var link = new ScriptedLink { Replies = request => request.StartsWith("0515") ? new[] { "05150100", "050F06000300000000" } : new[] { request.Substring(0, 4) + "03000000" } };
            var programmer = Programmer(link);
            // When the decoder reports Completed, the main thread is asked to run something (2 s).
            bool? mainThreadFree = null;
            programmer.RailUpdateStateChanged += (sender, e) =>
            {
                using var ran = new System.Threading.ManualResetEventSlim();
                AndroidSystem.Post(() => ran.Set());
                mainThreadFree = ran.Wait(2000);
            };

            Task<bool> update = null;
            AndroidSystem.Post(() => update = programmer.UpdateRailUpdateDecoderFirmwareV1(new byte[10]));
            Run(() => update?.IsCompleted == true, 30);
            Assert.True(update.Result);
            Assert.True(mainThreadFree);
        }

        [Fact]
        public async Task WiFiClientSetOnALinkTheProgrammerDropsGivesTheClientsSettings()
        {
            // The programmer drops the link on the client's setting (no reply); asked again, it holds client and access point.
            var link = new ScriptedLink
            {
                Replies = request => request.StartsWith("040F") ? new[] { "040F6200" + WiFi("Club", "Geheim2024") }
                    : request.StartsWith("040A") ? new[] { "040A6400" + WiFi("SmartProgrammer", "12345678") + "0101" } : new string[0]
            };
            var programmer = Programmer(link);

            var client = await programmer.SettingSetWiFiClient(true, "Club", "Geheim2024");
            Assert.Equal(("Club", "Geheim2024"), (client.ClientSSID, client.ClientPassword));
        }

        /// <summary>A programmer that takes each power mode (0xFE02) and refuses the requests <paramref name="refused"/>
        /// names as the stand-in refuses a write the decoder does not take (0x06); it answers nothing else.</summary>
        static ScriptedLink SoundModuleLink(string refused = null) => new ScriptedLink
        {
            Replies = request => request.StartsWith("FE02") ? new[] { "FE020300" + request.Substring(6, 2) + "00" }
                : refused != null && request.StartsWith(refused) ? new[] { refused + "0106" } : new string[0]
        };

        [Fact]
        public async Task SoundModuleSlotUpdateThatFailsRestoresTheProgrammersPowerMode()
        {
            BrilaTor.Models.App.DatabaseConnect(new SQLite.SQLiteAsyncConnection(Path.Combine(Path.GetTempPath(), "pritedor-soundmodule-" + Guid.NewGuid().ToString("N") + ".db3"))).Wait();
            // The programmer on its programming track does not answer the SUSI update state (0x020C): it fails after 10 s.
            var programmer = Programmer(SoundModuleLink());
            programmer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.TrackDigitalProg;
            var module = new BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1(new BrilaTor.Models.Cars.Locomotive(programmer, "3"),
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.SolderaSoundModul);

            // The failure reaches the caller, and the programming track is back.
            await Assert.ThrowsAsync<BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DrateViaProgrammerException>(() => module.UpdateSoundData());
            Assert.Equal(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.TrackDigitalProg, programmer.Mode);
            // The same for the 4.1 Sound decoder's slot update.
            var decoder = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound(new BrilaTor.Models.Cars.Locomotive(programmer, "3"), null);
            await Assert.ThrowsAsync<BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DrateViaProgrammerException>(() => decoder.UpdateSoundData());
            Assert.Equal(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.TrackDigitalProg, programmer.Mode);
        }

        [Fact]
        public void SoundModuleStoreOfAVariableTheModuleRefusesEndsAsFailed()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(SmartProgrammerTests)))
                return;
            CreateProjectTests.OpenWelcome();
            // The sound module (its serial read) on the programmer, its SUSI CV 900 changed to 100; the module refuses each
            // SUSI CV write.
            var module = new BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1(new BrilaTor.Models.Cars.Locomotive(Programmer(SoundModuleLink("0215")), "3"),
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice.SolderaSoundModul);
            module.SetSerial(4711);
            module.SaveConfigurationVariableStorage(0, 900, 100);

            // Storing the changes ends as not stored, and says so (it said nothing and reported them stored).
            var store = Task.Run(() => new PriteDor.Models.Implementions.SolderaSoundModul4_1(module).OnStoreChangesCommand());
            Run(() => store.IsCompleted);
            Assert.True(store.IsCompleted);
            Assert.False(store.Result);
            Assert.Equal("dialog.error", Dialog<AlertArguments>().Title);
        }
    }
}
