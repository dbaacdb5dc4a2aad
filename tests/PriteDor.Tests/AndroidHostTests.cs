using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Android.Print;
using Android.Runtime;
using BrilaTor.Files;
using BrilaTor.Models.CommandStations.SolderaProgrammerBoard;
using Microsoft.Win32.SafeHandles;
using PriteDor.Controls;
using PriteDor.Interfaces.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>The stand-in device holds the process's app-data and temp folders, and the app purges its temp folder
    /// at start: these tests run alone.</summary>
    [CollectionDefinition("Android host", DisableParallelization = true)]
    public class AndroidHostCollection
    {
    }

    [Collection("Android host")]
    public class AndroidHostTests
    {
        /// <summary>An activity of the app's kind: Xamarin.Forms started on it, as MainActivity starts it.</summary>
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        /// <summary>Android's part: the app installed on a new stand-in device, and Forms started by one of its activities.</summary>
        static FormsActivity StartForms()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-android-" + Guid.NewGuid().ToString("N"));
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            return activity;
        }

        /// <summary>The start as its command runs it, in a process of its own (the app keeps one database per process),
        /// the user's touches typed into its input; the product web service points at a closed port here.</summary>
        static string RunHost(string device, string touches = "")
        {
            var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"));
            start.ArgumentList.Add(device);
            start.Environment["PSP_WEBSERVICE_URL"] = "http://127.0.0.1:9/psp/";
            start.Environment.Remove("TMPDIR");
            using var host = System.Diagnostics.Process.Start(start);
            host.StandardInput.Write(touches);
            host.StandardInput.Close();
            var error = host.StandardError.ReadToEndAsync();
            string screen = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Assert.True(host.ExitCode == 0, screen + error.Result);
            return screen;
        }

        [Fact]
        public void StartShowsTheFirstPageWithTheDatabaseWherePlatformSpecificCodePutsIt()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-android-" + Guid.NewGuid().ToString("N"));
            string screen = RunHost(device);

            // A new device has no stored "show settings on start" = false, so App opens the settings page.
            Assert.Matches(@"^\[NavigationPage > SettingsPage\] \S+\n( +\S.*\n)+", screen);
            Assert.True(File.Exists(Path.Combine(device, "files", "DataStore.db3")));
        }

        [Fact]
        public void WalkTypedIntoTheStartCreatesAProjectAndSavesItIntoDownloads()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-android-" + Guid.NewGuid().ToString("N"));
            // The README's walk: past the settings page to the product database's update, which fails without the web
            // service; the next start loads a project without template, types its name and address, and saves it.
            RunHost(device, "tap toolbar.next\nanswer dialog.no\ntap button.editProject\nanswer dialog.wdywtdLoadProject\nanswer dialog.continue\n");
            string screen = RunHost(device, "tap button.editProject\nanswer dialog.wdywtdLoadProject\nanswer dialog.ok\ntap toolbar.noTemplate\n" +
                "type 1 BR 218\ntap toolbar.next\ntap button.information\ntap menu.locomotiveAddress\ntype 1 218\nback\ntap toolbar.saveFile\nanswer BR 218\n");

            Assert.DoesNotContain("(nothing", screen);
            Assert.StartsWith("[NavigationPage > MainPage] BR 218", screen.Substring(screen.LastIndexOf("> answer BR 218\n") + 16));
            using var saved = File.OpenRead(Path.Combine(device, "sdcard", "Download", "BR 218.spp"));
            var file = LocomotiveProgrammingFile.LoadFromSteam(saved);
            Assert.Equal((ushort)218, file.Behavior.Address);
            // The device's locale is en-US: the name is stored as the English one.
            Assert.Equal("BR 218", file.Information.Name["en"]);
        }

        [Fact]
        public async Task ShownWebViewIsPrintedThroughTheAppsPrintService()
        {
            var activity = StartForms();
            var webView = new WebViewControl { Source = new HtmlWebViewSource { Html = "<p>CV list</p>" } };
            activity.Load(new Xamarin.Forms.Application { MainPage = new ContentPage { Content = webView } });

            var print = DependencyService.Get<IPrint>();
            bool printed = await print.PrintWebView(webView);

            Assert.IsType<PriteDor.Droid.DependencyImplementation.Print>(print);
            Assert.True(printed);
            var printManager = (PrintManager)activity.GetSystemService(Android.Content.Context.PrintService);
            Assert.Equal("SOLDERA SmartProgrammer", printManager.Jobs.Last().Name);
        }

        [Fact]
        public async Task RecentProjectFilesAreTheSavedProjectsNewestFirst()
        {
            StartForms();
            string downloads = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads);
            Directory.CreateDirectory(downloads);
            string older = Path.Combine(downloads, "older.spp"), newer = Path.Combine(downloads, "newer.spp");
            File.WriteAllText(older, "{}");
            File.WriteAllText(newer, "{}");
            File.WriteAllText(Path.Combine(downloads, "cvs.csv"), "");
            File.SetLastWriteTimeUtc(older, DateTime.UtcNow.AddDays(-1));

            string[] files = await DependencyService.Get<ILocomotiveProgrammingFileManager>().LastOpenFiles();

            Assert.Equal(new[] { newer, older }, files);
        }
    
        [Fact]
        public void ProgrammerBoardOnUsbIsFoundConnectedAndReadsItsState()
        {
            var activity = StartForms();
            using var board = new PseudoTerminal();
            Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", "0403:6001:" + board.DevicePath);
            try
            {
                // The board answers the state request "01" with status 3: track power on, Railcom.
                var answering = Task.Run(() =>
                {
                    var request = new StringBuilder();
                    for (int b; (b = board.Master.ReadByte()) != 0x03;)
                        request.Append((char)b);
                    board.Master.Write(Encoding.ASCII.GetBytes("\u000201" + "03\u0003"));
                    return request.ToString();
                });
                SolderaProgrammerBoard found = null;
                SolderaProgrammerBoard.SolderaProgrammerBoardFound += (s, e) => found = e.SolderaProgrammerBoard;

                // The user allows the board in Android's USB dialog.
                var usb = (Android.Hardware.Usb.UsbManager)activity.GetSystemService(Android.Content.Context.UsbService);
                usb.RequestPermission(usb.DeviceList.Values.Single(), null);

                SolderaProgrammerBoard.DiscoverSolderaProgrammerBoards();
                found.Connect();

                Assert.True(found.IsConnected);
                Assert.Equal("\u000201", answering.Result);
                Assert.Equal(2, found.PowerMode);
                Assert.True(found.IsUsingRailcom);
                found.Disconnect();
            }
            finally
            {
                Environment.SetEnvironmentVariable("ANDROID_USB_DEVICES", null);
            }
        }

        /// <summary>A pseudo terminal in raw mode: the app opens its device file as the board's serial port, the test is the board.</summary>
        internal sealed class PseudoTerminal : IDisposable
        {
            [DllImport("libc")] static extern int posix_openpt(int flags);
            [DllImport("libc")] static extern int grantpt(int fd);
            [DllImport("libc")] static extern int unlockpt(int fd);
            [DllImport("libc")] static extern int ptsname_r(int fd, byte[] buf, IntPtr len);
            [DllImport("libc")] static extern int open(string path, int flags);
            [DllImport("libc")] static extern int close(int fd);
            [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
            [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
            [DllImport("libc")] static extern int tcsetattr(int fd, int when, byte[] termios);

            readonly int device;

            public PseudoTerminal()
            {
                int master = posix_openpt(0x102);
                grantpt(master);
                unlockpt(master);
                var name = new byte[128];
                ptsname_r(master, name, (IntPtr)name.Length);
                DevicePath = Encoding.ASCII.GetString(name, 0, Array.IndexOf(name, (byte)0));
                device = open(DevicePath, 0x102);
                var termios = new byte[256];
                tcgetattr(device, termios);
                cfmakeraw(termios);
                tcsetattr(device, 0, termios);
                Master = new FileStream(new SafeFileHandle((IntPtr)master, true), FileAccess.ReadWrite, 1);
            }

            public string DevicePath { get; }
            public FileStream Master { get; }

            public void Dispose()
            {
                close(device);
                Master.Dispose();
            }
        }
    }
}
