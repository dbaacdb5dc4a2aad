using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Android.Runtime;
using PriteDor.Views;
using PriteDor.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>The measuring car's jobs on its stand-in (stubs/MeasureCar) on 127.0.0.1.</summary>
    [Collection("Android host")]
    public class MeasureCarTests
    {
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        static readonly string root = FindRoot(AppContext.BaseDirectory);

        static string FindRoot(string folder) => File.Exists(Path.Combine(folder, "PriteDor.sln")) ? folder : FindRoot(Path.GetDirectoryName(folder));

        /// <summary>A stand-in program of stubs/ started with its arguments; its log lines are collected.</summary>
        sealed class StandIn : IDisposable
        {
            readonly Process process;
            readonly BlockingCollection<string> log = new BlockingCollection<string>();
            readonly List<string> all = new List<string>();

            public StandIn(string program, params string[] args)
            {
                var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardInput = true };
                start.ArgumentList.Add(Path.Combine(root, $"stubs/{program}/bin/{program}/Debug/net10.0/{program}.dll"));
                foreach (string arg in args)
                    start.ArgumentList.Add(arg);
                process = Process.Start(start);
                process.OutputDataReceived += (s, e) => { if (e.Data != null) { log.Add(e.Data); lock (all) all.Add(e.Data); } };
                process.BeginOutputReadLine();
            }

            /// <summary>Runs the app until the stand-in logs a line that starts so, and returns it.</summary>
            public string Expect(string start, int seconds = 60)
            {
                string found = null;
                Run(() => { while (found == null && log.TryTake(out string line)) if (line.StartsWith(start)) found = line; return found != null; }, seconds);
                if (found == null)
                    lock (all)
                        Assert.Fail($"no \"{start}\" from the stand-in:\n{AndroidScreen.Render()}\n{string.Join("\n", all.TakeLast(100))}");
                return found;
            }

            public void Input(string line) => process.StandardInput.WriteLine(line);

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

        /// <summary>The app started on a new device, taken to its welcome page (in expert mode WelcomePage).</summary>
        static PriteDor.App StartAtWelcome(string usbDevice = null, bool expert = false)
        {
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", Environment.GetEnvironmentVariable("PSP_WEBSERVICE_URL") ?? "http://127.0.0.1:9/psp/");
            Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", usbDevice);
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, Path.Combine(Path.GetTempPath(), "pritedor-smc-" + Guid.NewGuid().ToString("N")));
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            var app = new PriteDor.App();
            activity.Load(app);
            if (expert)
                PriteDor.Models.Datastore.ApplicationUserInterfaceMode = PriteDor.Enums.eUserInterfaceMode.Expert;
            if (AndroidScreen.CurrentPage is SettingsPage settings)
            {
                ((IMenuItemController)settings.ToolbarItemNext).Activate();
                Dialog<AlertArguments>().SetResult(false);
            }
            Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage || AndroidScreen.CurrentPage is WelcomePage);
            return app;
        }

        [Fact]
        public void TheMeasuringCarsPagesShowItsReadings()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(MeasureCarTests)))
                return;
            // The discovery is sent to this machine (SMC_DISCOVER_ADDRESS is read when the library's class loads).
            Environment.SetEnvironmentVariable("SMC_DISCOVER_ADDRESS", "127.0.0.1");
            using var car = new StandIn("MeasureCar");
            car.Expect("SMC_DISCOVER_ADDRESS=");
            car.Input("speed 250");
            PriteDor.App app = StartAtWelcome(expert: true);

            // The expert welcome page's discovery finds the car: its tile opens the car's main page; back, the tile is there again and opens it again.
            var welcome = Assert.IsType<WelcomePage>(AndroidScreen.CurrentPage);
            Frame Tile() => Tree(welcome).OfType<Frame>().FirstOrDefault(f => Tree(f).OfType<Label>().Any(l => l.Text == "SmartMeasure"));
            Run(() => Tile() != null);
            ((TapGestureRecognizer)Tile().GestureRecognizers.Single()).SendTapped(Tile());
            Run(() => AndroidScreen.CurrentPage is MainPage);
            app.MainPage.SendBackButtonPressed();
            WelcomePageTests.Touch("tap SmartMeasure", "button.solderaMeasureCar");
            var main = Assert.IsType<MainPage>(AndroidScreen.CurrentPage);
            car.Expect("> CONNECT");

            // Its tile opens the measuring car's menu on its measurements: the car's readings, its speed of 250 mm/s in cm/s
            // as the calibration shows it, the locomotive's scale speed worked out from it; a new speed shows there.
            Tree(main).OfType<PriteDor.Controls.ButtonFrameControl>().Single(b => b.TranslationKey == "solderaMeasureCar").Command.Execute(null);
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.DrateViaMeasureCar.CurrentDataPage);
            var measurements = ((PriteDor.Views.DrateViaMeasureCar.CurrentDataPage)AndroidScreen.CurrentPage).ViewModel;
            Run(() => measurements.LokSpeed == "78");
            Assert.Equal(("1.0.0", "4.1 V", "3", "25.0 cm/s", "78"), (measurements.Firmware, measurements.Battery, measurements.LokAddress, measurements.Speed, measurements.LokSpeed));
            car.Input("speed 500");
            Run(() => measurements.LokSpeed == "157");
            Assert.Equal("157", measurements.LokSpeed);
        }

        [Fact]
        public void OverUsbTheCarsReadingsShowAndItsWiFiSettingsAreChanged()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(MeasureCarTests)))
                return;
            Environment.SetEnvironmentVariable("SMC_DISCOVER_ADDRESS", "127.0.0.1");
            using var car = new StandIn("MeasureCar");
            string usb = car.Expect("ANDROID_USB_DEVICES=").Substring("ANDROID_USB_DEVICES=".Length);
            string device = usb.Substring("0403:6001:".Length);
            car.Input("speed 250");
            PriteDor.App app = StartAtWelcome(usb, expert: true);
            static void Touch(string touch, string shows) => WelcomePageTests.Touch(touch, shows);

            // The car found on USB shows as a tile named by its device; it connects over the cable, and its measurements
            // show the locomotive's scale speed at 250 mm/s.
            Touch($"tap {device}", "button.solderaMeasureCar");
            car.Expect($"> CONNECT from {device}");
            Touch("tap button.solderaMeasureCar", "title.drateViaMeasureCar");
            var measurements = ((PriteDor.Views.DrateViaMeasureCar.CurrentDataPage)AndroidScreen.CurrentPage).ViewModel;
            Run(() => measurements.LokSpeed == "78");
            Assert.Equal(("1.0.0", "78"), (measurements.Firmware, measurements.LokSpeed));

            // Back on its main page (the test's activity is not the device's: Android's back is handed to the top modal
            // page here), its information tile opens its Wi-Fi page with the car's access point; its name and a password
            // typed and saved reach the car, and the page opened again shows them.
            app.MainPage.Navigation.ModalStack.Last().SendBackButtonPressed();
            Touch("tap button.information", "entry 1 [SmartMeasure___]");
            Touch("type 1 Bahn", "entry 1 [Bahn___]");
            Touch("tap label.wifiIsPasswordRequired", "entry 2 [123456789___]");
            Touch("type 2 geheim88", "entry 2 [geheim88___]");
            Touch("tap toolbar.save", "entry 2 [geheim88___]");
            car.Expect("> WIFI | WiFiInfrastructureSsid=Bahn | WiFiInfrastructureEncryptionPassphrase=geheim88 |");
            Touch("tap menu.configurationWiFi", "entry 1 [Bahn___]");
            Assert.Contains("entry 2 [geheim88___]", AndroidScreen.Render());
        }

        /// <summary>The app started on the programmer at USB, in expert mode, "program decoder": the decoder read, its
        /// main page, and the engine menu open.</summary>
        static PriteDor.App OpenEngineMenuOfTheReadDecoder(string usb)
        {
            PriteDor.App app = StartAtWelcome(usb);
            PriteDor.Models.Datastore.ApplicationUserInterfaceMode = PriteDor.Enums.eUserInterfaceMode.Expert;
            ((WelcomeCompactPage)AndroidScreen.CurrentPage).ViewModel.ProgramDecoderCommand.Execute(null);
            Dialog<AlertArguments>().SetResult(false);
            Run(() => AndroidScreen.CurrentPage is MainPage, 120);
            Tree(AndroidScreen.CurrentPage).OfType<PriteDor.Controls.ButtonFrameControl>().Single(b => b.TranslationKey == "engine").Command.Execute(null);
            Run(() => app.MainPage.Navigation.ModalStack.LastOrDefault() is MasterPage);
            return app;
        }

        [Fact]
        public void CalibrateWithTheMeasuringCarSetsTheDecodersSpeedValues()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(MeasureCarTests)))
                return;
            Environment.SetEnvironmentVariable("SMC_DISCOVER_ADDRESS", "127.0.0.1");
            using var car = new StandIn("MeasureCar");
            car.Expect("SMC_DISCOVER_ADDRESS=");
            car.Input("speed 250");
            using var programmer = new StandIn("SmartProgrammer", Path.Combine(root, "stubs/SmartProgrammer/decoders/xp51-sound.txt"), "--firmware", "1.5");
            string usb = programmer.Expect("ANDROID_USB_DEVICES=").Substring("ANDROID_USB_DEVICES=".Length);

            // "program decoder" in expert mode: the decoder (address 3) read, its main page; the engine menu's calibration.
            PriteDor.App app = OpenEngineMenuOfTheReadDecoder(usb);
            var master = (MasterPage)app.MainPage.Navigation.ModalStack.Last();
            var menu = Tree(master.Master).OfType<ListView>().Single(l => l.ItemsSource == master.ViewModel.LeftMenuItems);
            menu.SelectedItem = master.ViewModel.LeftMenuItems.OfType<PriteDor.Models.LeftMenuItem>().Single(i => i.TranslationKey == "calibrateSpeedWithMeasureCar");
            Run(() => AndroidScreen.CurrentPage is PriteDor.Views.Engine.CalibrateWithMeasureCarPage);
            var page = (PriteDor.Views.Engine.CalibrateWithMeasureCarPage)AndroidScreen.CurrentPage;

            // The car its discovery finds is picked and connected: its speed shows as 78.3 km/h at 1:87.
            var picker = Tree(page).OfType<Picker>().Single();
            Run(() => picker.Items.Count == 2);
            picker.SelectedIndex = 1;
            ((IButtonController)Tree(page).OfType<Button>().Single(b => b.Text == "toolbar.connect")).SendClicked();
            car.Expect("> CONNECT");
            Run(() => page.ViewModel.LabelCurrentSpeedKmh == "78.3 km/h");
            Assert.Equal(new[] { "Bitte wählen", "SmartMeasure" }, picker.Items); // no "0.0.0.0" from the stopped discovery

            // Start with the maximum speed's entry emptied starts nothing (the worker threw and ended the app); 120 again.
            var speedMax = Tree(page).OfType<Entry>().Single();
            speedMax.Text = "";
            ((IMenuItemController)page.ToolbarItemStart).Activate();
            AndroidSystem.RunPending(TimeSpan.FromSeconds(1));
            Assert.DoesNotContain(page.ToolbarItemStop, PriteDor.ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems);
            speedMax.Text = "120";

            // Start (its toolbar item, on the menu's navigation bar): the car moved at step 1, so the top speed is
            // searched at step 126; stopped, the measured 78 km/h (below 1.1 x 120) raises the top voltage from 31 to 47
            // and the middle one is set to 40 % of it, 18: both reach the decoder (its CV 62 and CV 61).
            ((IMenuItemController)page.ToolbarItemStart).Activate();
            programmer.Expect("> 0B030300037E", 90);
            ((IMenuItemController)page.ToolbarItemStop).Activate();
            programmer.Expect("> 011109000300003C122F", 120);
            Run(() => page.ViewModel.EditorLog.EndsWith("Abbruch\n"));
            Assert.Contains("Ist Geschwindigkeit: 78 \nCV 5: 47\n", page.ViewModel.EditorLog);
        }

        [Fact]
        public void CalibrationLeftWhileItRunsStopsAsItsStopDoes()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(MeasureCarTests)))
                return;
            Environment.SetEnvironmentVariable("SMC_DISCOVER_ADDRESS", "127.0.0.1");
            using var car = new StandIn("MeasureCar");
            car.Expect("SMC_DISCOVER_ADDRESS=");
            car.Input("speed 250");
            using var programmer = new StandIn("SmartProgrammer", Path.Combine(root, "stubs/SmartProgrammer/decoders/xp51-sound.txt"), "--firmware", "1.5");
            string usb = programmer.Expect("ANDROID_USB_DEVICES=").Substring("ANDROID_USB_DEVICES=".Length);
            OpenEngineMenuOfTheReadDecoder(usb);
            static void Touch(string touch, string shows) => WelcomePageTests.Touch(touch, shows);

            // The calibration started with the car connected, then the speed settings opened from the menu while it runs.
            Touch("tap menu.calibrateSpeedWithMeasureCar", "title.calibrateSpeedWithMeasureCar");
            var page = (PriteDor.Views.Engine.CalibrateWithMeasureCarPage)AndroidScreen.CurrentPage;
            Touch("pick 1 SmartMeasure", "toolbar.connect");
            Touch("tap toolbar.connect", "78.3 km/h");
            Touch("tap toolbar.start", "toolbar.stop");
            Touch("tap menu.motorSpeed", "title.motorSpeed");

            // The run ends after its step 1 as its Stop ends it, and the speed settings get no start item from the page left.
            Run(() => page.ViewModel.EditorLog.EndsWith("Abbruch\n"), 60);
            Assert.EndsWith("Abbruch\n", page.ViewModel.EditorLog);
            AndroidSystem.RunPending(TimeSpan.FromSeconds(1));
            Assert.DoesNotContain("toolbar.start", AndroidScreen.Render());
        }

        [Fact]
        public void TheCalibrationPageLeftHandlesNoCarFoundAfterIt()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(MeasureCarTests)))
                return;
            Environment.SetEnvironmentVariable("SMC_DISCOVER_ADDRESS", "127.0.0.1");
            using var programmer = new StandIn("SmartProgrammer", Path.Combine(root, "stubs/SmartProgrammer/decoders/xp51-sound.txt"), "--firmware", "1.5");
            string usb = programmer.Expect("ANDROID_USB_DEVICES=").Substring("ANDROID_USB_DEVICES=".Length);
            PriteDor.App app = OpenEngineMenuOfTheReadDecoder(usb);

            // The calibration opened with no car about (its discovery runs), left for the speed settings and opened again.
            WelcomePageTests.Touch("tap menu.calibrateSpeedWithMeasureCar", "title.calibrateSpeedWithMeasureCar");
            var left = Assert.IsType<PriteDor.Views.Engine.CalibrateWithMeasureCarPage>(AndroidScreen.CurrentPage);
            WelcomePageTests.Touch("tap menu.motorSpeed", "title.motorSpeed");
            WelcomePageTests.Touch("tap menu.calibrateSpeedWithMeasureCar", "title.calibrateSpeedWithMeasureCar");
            var page = Assert.IsType<PriteDor.Views.Engine.CalibrateWithMeasureCarPage>(AndroidScreen.CurrentPage);
            Assert.NotSame(left, page);
            int handled = 0;
            left.ViewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "HasSmartMeasureCars") handled++; };

            // The car then found is listed on the page shown; the page left behind handles it no more.
            using var car = new StandIn("MeasureCar");
            car.Expect("SMC_DISCOVER_ADDRESS=");
            var picker = Tree(page).OfType<Picker>().Single();
            Run(() => picker.Items.Count == 2);
            Assert.Equal(new[] { "Bitte wählen", "SmartMeasure" }, picker.Items);
            Assert.Equal(0, handled);
        }
    }
}
