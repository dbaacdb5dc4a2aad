using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Runtime;
using BrilaTor.Enums;
using BrilaTor.Models.CommandStations.Esu;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>The ECoS2 and the box (stubs/EsuStation) found on the expert welcome page and their pages' jobs, walked with typed touches.</summary>
    [Collection("Android host")]
    public class EsuStationTests
    {
        static readonly string root = FindRoot(AppContext.BaseDirectory);

        static string FindRoot(string folder) => File.Exists(Path.Combine(folder, "PriteDor.sln")) ? folder : FindRoot(Path.GetDirectoryName(folder));

        /// <summary>The stand-in station started as "ecos2" or "box", an XP5.1 decoder in each locomotive and on its
        /// programming track; its log lines are collected.</summary>
        sealed class Station : IDisposable
        {
            readonly Process process;
            readonly BlockingCollection<string> log = new BlockingCollection<string>();
            readonly List<string> all = new List<string>();

            public Station(string kind)
            {
                var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardInput = true };
                start.ArgumentList.Add(Path.Combine(root, "stubs/EsuStation/bin/EsuStation/Debug/net10.0/EsuStation.dll"));
                start.ArgumentList.Add(kind);
                start.ArgumentList.Add(Path.Combine(root, "stubs/SmartProgrammer/decoders/xp51-sound.txt"));
                process = Process.Start(start);
                process.OutputDataReceived += (s, e) => { if (e.Data != null) { log.Add(e.Data); lock (all) all.Add(e.Data); } };
                process.BeginOutputReadLine();
                Expect(" on 127.0.0.1:15471");
            }

            /// <summary>Runs the app until the station logs a line holding the text (30 s).</summary>
            public void Expect(string text)
            {
                bool found = false;
                AndroidSystem.Loop(() => { while (!found && log.TryTake(out string line)) found = line.Contains(text); return found; }, TimeSpan.FromSeconds(30));
                if (!found)
                    lock (all)
                        Assert.Fail($"no \"{text}\" from the station:\n{AndroidScreen.Render()}\n{string.Join("\n", all.TakeLast(60))}");
            }

            /// <summary>The requests logged so far that start so, without their reference.</summary>
            public string[] Requests(string start)
            {
                lock (all)
                    return all.Where(l => l.StartsWith("> " + start)).Select(l => l.Substring(2, l.IndexOf(", reference") - 2)).ToArray();
            }

            /// <summary>A change on the station's own side.</summary>
            public void Type(string line) => process.StandardInput.WriteLine(line);

            public void Dispose()
            {
                process.Kill();
                process.Dispose();
            }
        }

        /// <summary>A typed touch once the screen has settled (the same for 1.5 s), as a user waits, then the app run until
        /// the screen shows the text (30 s).</summary>
        static void Touch(string touch, string shows)
        {
            string screen = AndroidScreen.Render();
            var since = DateTime.UtcNow;
            AndroidSystem.Loop(() => screen != (screen = AndroidScreen.Render()) ? (since = DateTime.UtcNow) == default : DateTime.UtcNow - since > TimeSpan.FromSeconds(1.5), TimeSpan.FromMinutes(1));
            Assert.Null(AndroidScreen.Touch(touch));
            Shows(shows);
        }

        static void Shows(string text)
        {
            AndroidSystem.Loop(() => AndroidScreen.Render().Contains(text), TimeSpan.FromSeconds(30));
            Assert.True(AndroidScreen.Render().Contains(text), $"the screen does not show \"{text}\":\n{AndroidScreen.Render()}");
        }

        /// <summary>A new device taken to expert mode, started again: its welcome page lists the station.</summary>
        static void StartAtWelcomePage()
        {
            Environment.SetEnvironmentVariable("PSP_WEBSERVICE_URL", "http://127.0.0.1:9/psp/");
            Environment.SetEnvironmentVariable("ESU_DISCOVER_HOSTS", "127.0.0.1");
            string device = Path.Combine(Path.GetTempPath(), "pritedor-esu-" + Guid.NewGuid().ToString("N"));
            Assert.NotNull(AndroidHost.Program.Start(device));
            Touch("tap toolbar.next", "dialog.no");
            Touch("answer dialog.no", "toolbar.modeExpert");
            Touch("tap toolbar.modeExpert", "dialog.yes");
            Touch("answer dialog.yes", "toolbar.modeBasic");
            // The next start opens the expert welcome page.
            Assert.NotNull(AndroidHost.Program.Start(device));
            Shows("127.0.0.1");
        }

        /// <summary>The station started, the app taken to its welcome page and the station's tile tapped: its MainPage.</summary>
        static Station Open(string kind)
        {
            var station = new Station(kind);
            StartAtWelcomePage();
            Touch("tap 127.0.0.1", "button.throttle");
            Assert.Equal("127.0.0.1", AndroidScreen.CurrentPage.Title);
            return station;
        }

        [Fact]
        public void ManagedLocomotivesListTheStationsTwo()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("ecos2");

            Touch("tap button.managedObjects", "E 94");
            Shows("BR 218");
            // The station's address of the locomotive.
            Touch("tap BR 218", "entry 2 [3___]");
        }

        [Fact]
        public void ThrottleDrivesALocomotiveAndShowsTheStationsChange()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("ecos2");
            Touch("tap button.throttle", "E 94");
            Touch("tap BR 218", "MaterialDesignIcons_navigation_ic_chevron_right_white.png");

            // The speed slider, the direction key (by its image) and a function key.
            Assert.Null(AndroidScreen.Touch("slide 1 20"));
            station.Expect("> set(1000, dir[0], speedstep[20]");
            Assert.Null(AndroidScreen.Touch("tap MaterialDesignIcons_navigation_ic_chevron_right_white.png"));
            station.Expect("> set(1000, dir[1], speedstep[20]");
            Assert.Null(AndroidScreen.Touch("tap F1"));
            station.Expect("> set(1000, func[1, 1]");

            // A change on the station's side shows.
            station.Type("speed 1000 7");
            Shows("slider 1 <7>");
        }

        [Fact]
        public void AnAccessorySwitchesOnAndBackOff()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("box");
            Touch("tap button.throttle", "menu.throttleSignalTower");
            Touch("tap menu.throttleSignalTower", "Signal 2");

            Assert.Null(AndroidScreen.Touch("tap Weiche 1"));
            station.Expect("accessory 1 state 1");
            Touch("tap Weiche 1", "Weiche 1");
            station.Expect("accessory 1 state 0");
        }

        [Fact]
        public void AnAccessorysSymbolChangedIsSentToTheStation()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("ecos2");
            Touch("tap button.managedObjects", "menu.managedAccessories");
            Touch("tap menu.managedAccessories", "Weiche 1");
            Touch("tap Weiche 1", "eEsuAccessoryIcon.Ape");

            Touch("pick 1 eEsuAccessoryIcon.Ape", "<eEsuAccessoryIcon.Ape>");
            Touch("back", "title.accessories");
            station.Expect("> set(20000, symbol[43]");
        }

        [Fact]
        public void AnAccessorysAddressChangedIsSentToTheStation()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("ecos2");
            Touch("tap button.managedObjects", "menu.managedAccessories");
            Touch("tap menu.managedAccessories", "Weiche 1");
            Touch("tap Weiche 1", "eEsuAccessoryIcon.Ape");

            Touch("type 1 5", "entry 1 [5___]");
            Touch("back", "title.accessories");
            station.Expect("> set(20000, addr[5]");
        }

        [Fact]
        public void TheCvTileReadsALocomotivesDecoder()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("ecos2");
            Touch("tap button.cv", "label.decoderDetailsCar");

            Assert.Null(AndroidScreen.Touch("pick 1 E 94"));
            Touch("tap toolbar.read", "label.decoderDetailsManufacturerId\n  162\n");
            // Its CV 1, the locomotive's address on the station.
            Shows("label.decoderDetailsAddress\n  78\n");
        }

        [Fact]
        public void TheCvTilesEditWithNoLocomotivePickedLeavesTheDetails()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("ecos2");
            Touch("tap button.cv", "label.decoderDetailsCar");

            // Edit with no locomotive picked edits none (it ended the app); the details still read.
            Assert.Null(AndroidScreen.Touch("tap toolbar.edit"));
            Assert.Null(AndroidScreen.Touch("pick 1 E 94"));
            Touch("tap toolbar.read", "label.decoderDetailsManufacturerId\n  162\n");
        }

        [Fact]
        public void TrackPowerOffAndOn()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("box");
            Touch("tap button.throttle", "toolbar.power");

            Touch("tap toolbar.power", "toolbar.power");
            station.Expect("track power off");
            Touch("tap toolbar.power", "toolbar.power");
            station.Expect("track power on");
            // The connection kept the station's power on; then off and on again.
            Assert.Equal(new[] { "set(1, go", "set(1, stop", "set(1, go" }, station.Requests("set(1, "));
        }

        [Fact]
        public void TheBoxsDebuggerSendsADirectCommand()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("box");
            Touch("tap button.debugger", "(menu) Direkt Befehl");
            Shows("(menu) Soldera SmartBox");

            Touch("tap Direkt Befehl", "entry 2 [options___]");
            Assert.Null(AndroidScreen.Touch("pick 1 get"));
            Assert.Null(AndroidScreen.Touch("type 1 1000"));
            Assert.Null(AndroidScreen.Touch("type 2 speedstep, dir"));
            Touch("tap dialog.send", "1000 speedstep[0]");
            Shows("1000 dir[0]");
            // An answer longer than one read (2048 bytes) arrives in parts.
            Assert.Null(AndroidScreen.Touch("type 2 " + string.Join(", ", new[] { "func", "funcicon", "funcexists" }.SelectMany(o => Enumerable.Range(0, 29).Select(n => $"{o}[{n}]")))));
            Touch("tap dialog.send", "1000 funcexists[28,-1]");
        }

        [Fact]
        public void AStationThatDoesNotAnswerGivesNoConnection()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            var station = new Station("ecos2");
            StartAtWelcomePage();
            station.Dispose();

            Touch("tap 127.0.0.1", "dialog.commandStationNoConnectionTitle");
            Assert.IsType<Views.WelcomePage>(AndroidScreen.CurrentPage);
        }

        [Fact]
        public void AStationLostGivesTheConnectionLostAlert()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            var station = Open("ecos2");
            Touch("tap button.throttle", "E 94");
            station.Dispose();

            Shows("dialog.connectionLostTitle");
            Touch("answer dialog.ok", "label.openProject");
            Assert.IsType<Views.WelcomePage>(AndroidScreen.CurrentPage);
        }

        [Fact]
        public void AConnectTakingASecondConnects()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            // A station whose accept queue (one place) is taken: the library's first SYN is dropped and its retry, a
            // second later, gets through. It answers each command with an empty reply.
            var listener = new TcpListener(IPAddress.Loopback, 15471);
            listener.Start(0);
            using var queued = new TcpClient("127.0.0.1", 15471);
            Task.Run(async () =>
            {
                await Task.Delay(500);
                listener.AcceptTcpClient().Dispose();
                using var client = listener.AcceptTcpClient();
                var stream = client.GetStream();
                var buffer = new byte[2048];
                for (int count; (count = stream.Read(buffer)) > 0;)
                    foreach (Match command in Regex.Matches(Encoding.ASCII.GetString(buffer, 0, count), @"\w+\([^)]*\)"))
                        stream.Write(Encoding.ASCII.GetBytes($"<REPLY {command.Value}>\n<END 0 (OK)>\n"));
            });

            var ecos2 = BrilaTor.Models.CommandStations.Esu.Platform2.Base.GetInstance<EsuECoS2>(IPAddress.Loopback, null);
            ecos2.Connect();
            Assert.True(ecos2.IsConnected);
            listener.Stop();
        }

        [Fact]
        public void EveryCommandSentGetsItsReply()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("ecos2");
            var ecos2 = BrilaTor.Models.CommandStations.Esu.Platform2.Base.GetInstance<EsuECoS2>(IPAddress.Loopback, null);

            // Sent one after the other while the receive thread takes the replies in.
            var replies = Enumerable.Range(0, 5000).Select(n => ecos2.SendCommand(eEsuPlatform2Commands.get, "1", "status")).ToArray();
            Assert.True(Task.WaitAll(replies, TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void BackAndTheTileAgainTheThrottleDrives()
        {
            if (ProjectFileFlowTests.RunInOwnProcess(testClass: typeof(EsuStationTests)))
                return;
            using var station = Open("ecos2");
            Touch("back", "label.openProject");

            Touch("tap 127.0.0.1", "button.throttle");
            Touch("tap button.throttle", "E 94");
            Touch("tap BR 218", "MaterialDesignIcons_navigation_ic_chevron_right_white.png");
            Assert.Null(AndroidScreen.Touch("slide 1 20"));
            station.Expect("> set(1000, dir[0], speedstep[20]");
            // Its signal tower lists each of the station's accessories once.
            Touch("tap menu.throttleSignalTower", "Signal 2");
            Assert.Equal(new[] { "  Weiche 1", "  Signal 2" }, AndroidScreen.Render().Split('\n').Where(l => l.StartsWith("  Weiche") || l.StartsWith("  Signal")));
        }
    }
}
