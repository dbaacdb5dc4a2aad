using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Android.Runtime;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;
using Microsoft.Win32.SafeHandles;
using PriteDor.Views;
using PriteDor.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Board = BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard;

namespace PriteDor.Tests
{
    /// <summary>The programmer board on USB as the app finds, connects and programs through it; the test is the board.</summary>
    [Collection("Android host")]
    public class ProgrammerBoardFlowTests
    {
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        const string OwnProcess = "PRITEDOR_TEST_OWN_PROCESS";

        /// <summary>The app makes its database tables once a process (see ProjectFileFlowTests): the test runs in a process of its own.</summary>
        static bool RunInOwnProcess([CallerMemberName] string test = null)
        {
            if (Environment.GetEnvironmentVariable(OwnProcess) == "1")
                return false;
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (string arg in new[] { "test", typeof(ProgrammerBoardFlowTests).Assembly.Location, "--filter", $"FullyQualifiedName={typeof(ProgrammerBoardFlowTests).FullName}.{test}" })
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

        static bool Run(Func<bool> until)
        {
            AndroidSystem.Loop(until, TimeSpan.FromSeconds(20));
            return until();
        }

        /// <summary>The app started on a new device and taken to its welcome page.</summary>
        static (FormsActivity, PriteDor.App) StartAtWelcome()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-board-" + Guid.NewGuid().ToString("N"));
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            var app = new PriteDor.App();
            activity.Load(app);
            if (AndroidScreen.CurrentPage is SettingsPage settings)
            {
                ((IMenuItemController)settings.ToolbarItems.Single(t => t.Text == "toolbar.next")).Activate();
                AlertArguments alert = null;
                Assert.True(Run(() => (alert = AndroidScreen.Dialogs.OfType<AlertArguments>().LastOrDefault()) != null));
                alert.SetResult(true);
            }
            Assert.True(Run(() => AndroidScreen.CurrentPage is WelcomeCompactPage));
            return (activity, app);
        }

        /// <summary>
        /// The board: each request frame (STX command+data ETX) is recorded; the state request "01" gets the status
        /// byte, a write "21" its echo, (a silent board: none) a read "22" the CV's value after seven characters (as ReadCV parses it); the
        /// track commands "00xx" get no answer (the code sends them without waiting).
        /// </summary>
        static BlockingCollection<string> Answer(AndroidHostTests.PseudoTerminal board, byte? status, Func<int, byte> cv)
        {
            var requests = new BlockingCollection<string>();
            new Thread(() =>
            {
                try
                {
                    var request = new StringBuilder();
                    for (int b; (b = board.Master.ReadByte()) >= 0;)
                    {
                        if (b == 0x02) { request.Clear(); continue; }
                        if (b != 0x03) { request.Append((char)b); continue; }
                        string r = request.ToString();
                        requests.Add(r);
                        string answer = r == "01" ? (status == null ? null : "01" + status.Value.ToString("X2"))
                            : r.StartsWith("21") ? r
                            : r.StartsWith("22") ? r + "0" + cv(Convert.ToInt32(r.Substring(2, 4), 16) + 1).ToString("X2")
                            : null;
                        if (answer != null)
                            board.Master.Write(Encoding.ASCII.GetBytes("\u0002" + answer + "\u0003"));
                    }
                }
                catch (IOException) { }
            }) { IsBackground = true }.Start();
            return requests;
        }

        /// <summary>A job of the app off the main thread (whose awaits come back to the main thread's context), waited for.</summary>
        static T Job<T>(Func<System.Threading.Tasks.Task<T>> job)
        {
            var task = System.Threading.Tasks.Task.Run(job);
            Assert.True(task.Wait(TimeSpan.FromSeconds(30)));
            return task.Result;
        }

        /// <summary>The next requests the board received (null where none came within 5 s).</summary>
        static string[] Next(BlockingCollection<string> requests, int count) =>
            Enumerable.Range(0, count).Select(_ => requests.TryTake(out string r, 5000) ? r : null).ToArray();

        [Fact]
        public void BoardOnUsbIsFoundOpensItsPageAndADecodersCvsAreReadAndWritten()
        {
            if (RunInOwnProcess())
                return;
            var (activity, app) = StartAtWelcome();
            using var board = new AndroidHostTests.PseudoTerminal();
            Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", Board.SolderaProgrammerBoardVendorId + ":" + Board.SolderaProgrammerBoardDeviceId + ":" + board.DevicePath);
            try
            {
                // Track powered without RailCom (status 1); the decoder: address 3, version 42, manufacturer 151.
                var requests = Answer(board, 1, index => index switch { 1 => 3, 7 => 42, 8 => 151, _ => 0 });
                var usb = (Android.Hardware.Usb.UsbManager)activity.GetSystemService(Android.Content.Context.UsbService);
                usb.RequestPermission(usb.DeviceList.Values.Single(), null);

                // Found by the app's USB discovery; its tile opens the board's main page (WelcomePage's way).
                Board found = null;
                Board.SolderaProgrammerBoardFound += (s, e) => found = e.SolderaProgrammerBoard;
                Board.DiscoverSolderaProgrammerBoards();
                Assert.NotNull(found);
                var station = new PriteDor.Models.Implementions.SolderaProgrammerBoard(found);
                Device.BeginInvokeOnMainThread(() => app.MainPage.Navigation.PushAsync(new MainPage(station)));
                Assert.True(Run(() => AndroidScreen.CurrentPage is MainPage));
                Assert.Equal("SOLDERA ProgrammerBoard", AndroidScreen.CurrentPage.Title);

                // Connected: the board's state is asked for and shown as track power on; the track is kept on ("0001").
                Assert.True(Job(() => station.Connect()));
                Assert.True(station.TrackPowerState);
                Assert.Equal(new[] { "01", "0001", "01" }, Next(requests, 3));

                // The locomotive on the track: CV1 read as its address; then CV8 read and CV3 written.
                Locomotive locomotive = Job(() => found.DetectLocomotive());
                Assert.Equal("3", locomotive.Id);
                var cv8 = new ConfigurationVariable(locomotive.Decoder, 0, 0, 8);
                Assert.True(Job(() => cv8.Read()));
                Assert.Equal((byte)151, cv8.Value);
                var cv3 = new ConfigurationVariable(locomotive.Decoder, 0, 0, 3, 12);
                Assert.True(Job(() => cv3.Write()));

                // Page and bank (CV31, CV32) set once, CV1 and CV8 read, CV3 written with 12.
                Assert.Equal(new[] { "21001E00", "21001F00", "220000", "220007", "2100020C" }, Next(requests, 5));
                found.Disconnect();
            }
            finally
            {
                Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", null);
            }
        }

        [Fact]
        public void BoardThatDoesNotTellItsStateIsConnectedWithItsTrackOffAndNoTrackCommand()
        {
            if (RunInOwnProcess())
                return;
            var (activity, _) = StartAtWelcome();
            using var board = new AndroidHostTests.PseudoTerminal();
            Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", Board.SolderaProgrammerBoardVendorId + ":" + Board.SolderaProgrammerBoardDeviceId + ":" + board.DevicePath);
            try
            {
                var requests = Answer(board, null, index => 0);
                var usb = (Android.Hardware.Usb.UsbManager)activity.GetSystemService(Android.Content.Context.UsbService);
                usb.RequestPermission(usb.DeviceList.Values.Single(), null);
                Board found = null;
                Board.SolderaProgrammerBoardFound += (s, e) => found = e.SolderaProgrammerBoard;
                Board.DiscoverSolderaProgrammerBoards();
                var station = new PriteDor.Models.Implementions.SolderaProgrammerBoard(found);

                Assert.True(Job(() => station.Connect()));
                Assert.False(station.TrackPowerState);
                Assert.Equal(new[] { "01", null }, Next(requests, 2));
                found.Disconnect();
            }
            finally
            {
                Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", null);
            }
        }
    }
}
