using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BrilaTor.Enums;
using BrilaTor.Files;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>The expert mode's welcome page (WelcomePage) and its tiles, walked from the start with typed touches.</summary>
    [Collection("Android host")]
    public class WelcomePageTests
    {
        /// <summary>The start in a process of its own on the device, the touches typed into it, the settings given
        /// (the product web service points at a closed port unless one is given); returns what the screen showed.</summary>
        static string RunHost(string device, string touches, params (string Name, string Value)[] settings)
        {
            var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"));
            start.ArgumentList.Add(device);
            start.Environment["PSP_WEBSERVICE_URL"] = "http://127.0.0.1:9/psp/";
            start.Environment.Remove("TMPDIR");
            foreach (var (name, value) in settings)
                start.Environment[name] = value;
            using var host = System.Diagnostics.Process.Start(start);
            host.StandardInput.Write(touches);
            host.StandardInput.Close();
            var error = host.StandardError.ReadToEndAsync();
            string screen = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Assert.True(host.ExitCode == 0, screen + error.Result);
            return screen;
        }

        /// <summary>A new device past its settings page, switched to expert mode on the compact welcome page.</summary>
        static string ExpertDevice()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-welcome-" + Guid.NewGuid().ToString("N"));
            RunHost(device, "tap toolbar.next\nanswer dialog.no\ntap toolbar.modeExpert\nanswer dialog.yes\n");
            return device;
        }

        /// <summary>The screen after the last touch.</summary>
        static string Last(string screen) => screen.Substring(screen.LastIndexOf("\n[") + 1);

        /// <summary>The product service's stand-in on a free loopback port, serving stubs/ProductService/data; its URL.</summary>
        static HttpListener ProductService(out string url)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "ProductService", "data")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            url = $"http://127.0.0.1:{port}/psp/";
            return global::ProductService.Server.Start(port, Path.Combine(root, "stubs", "ProductService", "data"));
        }

        /// <summary>The start in this test's own process on the device, its settings set first; the app runs until the
        /// screen shows <paramref name="shows"/>.</summary>
        static string Start(string device, string shows, params (string Name, string Value)[] settings)
        {
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", "http://127.0.0.1:9/psp/");
            foreach (var (name, value) in settings)
                Environment.SetEnvironmentVariable(name, value);
            Assert.NotNull(AndroidHost.Program.Start(device));
            return Shows(shows);
        }

        /// <summary>A typed touch, once the page has settled and what it touches shows, then the app runs until the screen shows
        /// <paramref name="shows"/>; returns the screen.</summary>
        internal static string Touch(string touch, string shows, int seconds = 60)
        {
            // As the start does, the page settles first (its screen the same for 1.5 s).
            string screen = AndroidScreen.Render();
            var since = DateTime.UtcNow;
            AndroidSystem.Loop(() => screen != (screen = AndroidScreen.Render()) ? (since = DateTime.UtcNow) == default : DateTime.UtcNow - since > TimeSpan.FromSeconds(1.5), TimeSpan.FromMinutes(1));
            string missed = null;
            AndroidSystem.Loop(() => (missed = AndroidScreen.Touch(touch)) == null, TimeSpan.FromSeconds(10));
            Assert.True(missed == null, $"> {touch}: {missed}\n{AndroidScreen.Render()}");
            return Shows(shows, seconds);
        }

        static string Shows(string shows, int seconds = 60)
        {
            string screen = null;
            AndroidSystem.Loop(() => (screen = AndroidScreen.Render()).Contains(shows), TimeSpan.FromSeconds(seconds));
            Assert.True(screen.Contains(shows), $"no \"{shows}\":\n{screen}");
            return screen;
        }

        static LocomotiveProgrammingFile Saved(string device, string name)
        {
            using var stream = File.OpenRead(Path.Combine(device, "sdcard", "Download", name + ".spp"));
            return LocomotiveProgrammingFile.LoadFromSteam(stream);
        }

        [Fact]
        public void ExpertModeOpensWelcomePageWithTheProgrammerFoundBesideItAndItsToolbarItemsOpenTheirPages()
        {
            using var programmer = new SmartProgrammerTests.StandIn("xp51-sound.txt");
            string device = ExpertDevice();

            // The next start opens the expert welcome page; the programmer on USB shows as its tile. Its settings,
            // notification and information items open their pages.
            string screen = RunHost(device, "tap toolbar.settings\nback\ntap toolbar.notification\nback\ntap toolbar.information\n", ("ANDROID_USB_DEVICES", programmer.UsbDevice));

            Assert.StartsWith("[NavigationPage > WelcomePage] info.welcome\n  label.createNewProject\n  button.drateViaDecoder4_1S\n", screen);
            Assert.Contains("\n  SOLDERA SmartProgrammer\n", screen.Substring(0, screen.IndexOf("\n> ")));
            Assert.Contains("> tap toolbar.settings\n[NavigationPage > SettingsPage] title.settings\n", screen);
            Assert.Contains("> tap toolbar.notification\n[NavigationPage > NotificationPage] title.notifications\n", screen);
            Assert.StartsWith("[NavigationPage > InfoMasterDetailPage > NavigationPage > AboutSolderaPage]", Last(screen));
        }

        [Fact]
        public void CreateTilesMakeProjectsOfTheirDecoderTypeWhichTheRecentAndOpenTilesOpen()
        {
            using var service = ProductService(out string url);
            string device = ExpertDevice();
            string picked = Path.Combine(device, "sdcard", "Download", "V 100.spp");

            // Each create tile leads to a project of its decoder type, saved into Downloads: 4.1 sound and 4.1 without
            // template (the catalogue has none), the function decoder from the catalogue's template, the NMRA decoder
            // with its name and an address first mistyped (the page keeps the last valid one) and then typed right.
            string screen = RunHost(device, "tap button.drateViaDecoder4_1S\ntap toolbar.noTemplate\ntype 1 BR 50\ntap toolbar.next\ntap toolbar.saveFile\nanswer BR 50\nback\n" +
                "tap button.drateViaDecoder4_1\ntap toolbar.noTemplate\ntype 1 BR 52\ntap toolbar.next\ntap toolbar.saveFile\nanswer BR 52\nback\n" +
                "tap button.solderaFunctionDecoder\ntap 90001\ntap toolbar.edit\ntap toolbar.saveFile\nanswer Coach\nback\nback\n" +
                "tap button.nmraDccDecoder\ntype 1 V 100\ntype 2 1x8\ntype 2 18\ntap toolbar.next\ntap toolbar.saveFile\nanswer V 100\nback\n" +
                // A recently used file's tile and the open-project tile (the picked file) open their projects.
                "tap BR 52\nback\ntap button.openProject\n", ("PSP_WEBSERVICE_URL", url), ("ANDROID_PICK_FILE", picked));

            Assert.Equal(eDecoderModel.Soldera4_1S, Saved(device, "BR 50").Information.Type);
            Assert.Equal(eDecoderModel.Soldera4_1, Saved(device, "BR 52").Information.Type);
            Assert.Equal(eDecoderModel.Soldera56126, Saved(device, "Coach").Information.Type);
            var nmra = Saved(device, "V 100");
            Assert.Equal((eDecoderModel.NMRADCC, (ushort?)18), (nmra.Information.Type, nmra.Behavior.Address));
            Assert.StartsWith("[NavigationPage > MainPage] BR 52\n", screen.Substring(screen.IndexOf("> tap BR 52\n") + 12));
            Assert.StartsWith("[NavigationPage > MainPage] V 100\n", Last(screen));
        }

        [Fact]
        public void SmartProgrammerTileSetsUpItsWiFiOnTheFirstConnectionThenItsMainPageReadsAndWritesACvHasItsSettingsAndDrivesACar()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(WelcomePageTests)))
                return;
            using var programmer = new SmartProgrammerTests.StandIn("xp51-sound.txt");
            string device = ExpertDevice();
            Start(device, "SOLDERA SmartProgrammer", ("ANDROID_USB_DEVICES", programmer.UsbDevice), ("ANDROID_WIFI_NETWORKS", "Home;Club"));

            // The first connection: the programmer's welcome page lists the Wi-Fi networks the phone sees; the one picked
            // and its password are stored on the programmer ("Club", "Geheim2024").
            Touch("tap SOLDERA SmartProgrammer", "picker 1 <> of: Home | Club");
            Touch("pick 1 Club", "entry 1 [Club___]");
            Touch("type 2 Geheim2024", "entry 2 [Geheim2024___]");
            Touch("tap toolbar.next", "dialog.drateViaProgrammerCanConnectWiFi");
            programmer.Expect("> 04106101436C7562FF", line => line.Contains("47656865696D32303234"));
            Touch("answer dialog.ok", "[NavigationPage > WelcomePage]");

            // Then its own main page: the CV tile reads CV 3 and writes it; its information shows its Wi-Fi settings (a new
            // signal power saved sends only that: the programmer keeps its Wi-Fi password), and its track power page sends
            // the digital track's maximum typed.
            Touch("tap SOLDERA SmartProgrammer", "[NavigationPage > MainPage] SOLDERA SmartProgrammer");
            Touch("tap button.cv", "label.cvIndex");
            Touch("type 1 3", "entry 1 [3___]");
            Touch("tap toolbar.read", "entry 2 [10___]");
            Touch("type 2 7", "entry 2 [7___]");
            Touch("tap toolbar.write", "entry 2 [7___]");
            programmer.Expect("> 010A03000307");
            Touch("back", "[NavigationPage > MainPage] SOLDERA SmartProgrammer");
            Touch("tap button.information", "menu.configurationWiFi");
            Touch("tap menu.configurationWiFi", "entry 3 [Club___]");
            Touch("slide 1 12", "slider 1 <12>");
            Touch("tap toolbar.save", "dialog.save");
            programmer.Expect("> 041F018C");
            AndroidSystem.Loop(() => !AndroidScreen.Render().Contains("dialog.save"), TimeSpan.FromMinutes(1));
            Assert.DoesNotContain(programmer.Log, line => line.StartsWith("> 0410"));
            Touch("tap menu.commandStationTrackPower", "label.commandStationTrackPowerDigitalVoltageMax");
            Touch("type 2 17", "entry 2 [17___]");
            programmer.Expect("> 040205");
            Touch("back", "[NavigationPage > MainPage] SOLDERA SmartProgrammer");

            // Its throttle lists the programmer's cars: one added at address 3 (the add item pushes the new-car page under
            // the throttle, which Android shows modally: back leaves the throttle to it), named on its page, is driven.
            Touch("tap button.throttle", "label.throttleDigitalNoCars");
            Touch("tap toolbar.add", "(toolbar) toolbar.add");
            Touch("back", "[NavigationPage > AddCarPage]");
            Touch("type 1 3", "entry 1 [3___]");
            Touch("tap toolbar.next", "[NavigationPage > CarItemPage]", 120);
            Touch("type 1 BR 218", "entry 1 [BR 218___]");
            Touch("back", "[NavigationPage > MainPage] SOLDERA SmartProgrammer");
            Touch("tap button.throttle", "BR 218");
            Touch("tap BR 218", "slider 1 <0>");
            Touch("slide 1 20", "slider 1 <20>");
            programmer.Expect("> 0B030300");
            Touch("tap F1", "F1");
            programmer.Expect("> 0B04");
        }

        [Fact]
        public void AnOlderProgrammerIsOfferedTheUpdateWhoseInstallOpensTheFirmwarePageAndSkipGoesOn()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(WelcomePageTests)))
                return;
            using var service = ProductService(out string url);
            using var programmer = new SmartProgrammerTests.StandIn("xp51-sound.txt", firmware: "0.70");
            string device = ExpertDevice();
            Start(device, "SOLDERA SmartProgrammer", ("ANDROID_USB_DEVICES", programmer.UsbDevice), ("PSP_WEBSERVICE_URL", url));

            // "skip" goes on to the programmer's first-connection page.
            Touch("tap SOLDERA SmartProgrammer", "dialog.drateViaProgrammerUpdateTitle");
            Touch("answer dialog.skip", "[NavigationPage > DrateViaProgrammerWelcomePage]");
            Touch("back", "[NavigationPage > WelcomePage]");

            // "install" opens the debugger's firmware page over the programmer's main page; its install sends the
            // catalogue's image, and the programmer then runs it.
            Touch("tap SOLDERA SmartProgrammer", "dialog.drateViaProgrammerUpdateTitle");
            Touch("answer dialog.install", "[NavigationPage > MasterPage > NavigationPage > FirmwarePage]");
            Assert.Equal(new[] { "WelcomePage", "MainPage", "MasterPage" }, Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Select(p => p.GetType().Name));
            Touch("tap toolbar.install", "FirmwarePage]");
            programmer.Expect("firmware 1024 bytes written, version 1.05", 120);
            programmer.Expect("< FEFE0C000105");
        }

        [Fact]
        public void SmartProgrammerTileOverTheNetworkSkipsTheWiFiSetupToItsMainPage()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(WelcomePageTests)))
                return;
            using var programmer = new SmartProgrammerTests.StandIn("xp51-sound.txt", network: true);
            string device = ExpertDevice();
            // The discovery is sent to this machine; no USB device is attached.
            Start(device, "SOLDERA SmartProgrammer", ("PSP_DISCOVER_ADDRESS", "127.0.0.1"), ("ANDROID_USB_DEVICES", null));

            // The first connection's page, skipped, leads on to the programmer's main page, whose CV tile reads CV 3.
            Touch("tap SOLDERA SmartProgrammer", "[NavigationPage > DrateViaProgrammerWelcomePage]");
            Touch("tap toolbar.skip", "[NavigationPage > MainPage] SOLDERA SmartProgrammer");
            Touch("tap button.cv", "label.cvIndex");
            Touch("type 1 3", "entry 1 [3___]");
            Touch("tap toolbar.read", "entry 2 [10___]");
            programmer.Expect("discover from");
        }
    }
}
