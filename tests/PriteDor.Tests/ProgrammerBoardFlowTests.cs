using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>The programmer board stand-in (stubs/ProgrammerBoard) on USB, walked from the start with typed touches.</summary>
    [Collection("Android host")]
    public class ProgrammerBoardFlowTests
    {
        static readonly string root = FindRoot(AppContext.BaseDirectory);

        static string FindRoot(string folder) => File.Exists(Path.Combine(folder, "PriteDor.sln")) ? folder : FindRoot(Path.GetDirectoryName(folder));

        /// <summary>The start in a process of its own on the device, the touches typed into it one a line ("wait N": the
        /// user looks at the screen for N seconds first); returns what the screen showed.</summary>
        static string RunHost(string device, string usbDevice, params string[] touches)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"));
            start.ArgumentList.Add(device);
            start.Environment["PSP_WEBSERVICE_URL"] = "http://127.0.0.1:9/psp/";
            start.Environment["ANDROID_USB_DEVICES"] = usbDevice;
            start.Environment.Remove("TMPDIR");
            using var host = Process.Start(start);
            var screen = new StringBuilder();
            host.OutputDataReceived += (s, e) => { lock (screen) screen.AppendLine(e.Data); };
            host.BeginOutputReadLine();
            var error = host.StandardError.ReadToEndAsync();
            foreach (string touch in touches)
                if (touch.StartsWith("wait "))
                    Thread.Sleep(int.Parse(touch.Substring(5)) * 1000);
                else
                    host.StandardInput.WriteLine(touch);
            host.StandardInput.Close();
            host.WaitForExit();
            lock (screen)
            {
                Assert.True(host.ExitCode == 0, screen + error.Result);
                return screen.ToString();
            }
        }

        /// <summary>Each typed touch with the screen shown after it.</summary>
        static (string Touch, string Screen)[] Screens(string output) =>
            output.Replace("\r", "").Split("\n> ").Skip(1).Select(t => (t.Substring(0, t.IndexOf('\n')), t.Substring(t.IndexOf('\n') + 1))).ToArray();

        /// <summary>The board stand-in started on nmra-basic.txt (its log kept) and a new device switched to expert mode, whose
        /// next start opens the expert welcome page with the board's tile.</summary>
        static (Process Board, List<string> Log, string Device, string UsbDevice) StartBoard()
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(root, "stubs/ProgrammerBoard/bin/ProgrammerBoard/Debug/net10.0/ProgrammerBoard.dll"));
            start.ArgumentList.Add(Path.Combine(root, "stubs/SmartProgrammer/decoders/nmra-basic.txt"));
            var board = Process.Start(start);
            var log = new List<string>();
            board.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
            board.BeginOutputReadLine();
            string usbDevice = null;
            for (int i = 0; i < 300 && usbDevice == null; i++, Thread.Sleep(100))
                lock (log)
                    usbDevice = log.FirstOrDefault(l => l.StartsWith("ANDROID_USB_DEVICES="))?.Substring("ANDROID_USB_DEVICES=".Length);
            string device = Path.Combine(Path.GetTempPath(), "pritedor-board-" + Guid.NewGuid().ToString("N"));
            RunHost(device, usbDevice, "tap toolbar.next", "answer dialog.no", "tap toolbar.modeExpert", "answer dialog.yes");
            return (board, log, device, usbDevice);
        }

        [Fact]
        public void BoardTileReadsAndWritesTheDecodersCvs()
        {
            var (board, log, device, usbDevice) = StartBoard();
            try
            {
                // The next start opens the expert welcome page with the board's tile; the tile connects it and opens its
                // main page; its CV tile the direct CV page: CV 1 (the decoder's address 4) read, 5 written and read
                // back; 7 written into CV 200, which the decoder lacks: the board does not answer (the library waits
                // 10 s) and the page shows 0. The user looks again ("type 1 1": the same CV) once each answer is in.
                string screen = RunHost(device, usbDevice, "tap SOLDERA ProgrammerBoard", "wait 10", "tap button.cv", "tap toolbar.read", "wait 3", "type 1 1",
                    "type 2 5", "tap toolbar.write", "wait 3", "type 2 0", "tap toolbar.read", "wait 3", "type 1 1",
                    "type 1 200", "type 2 7", "tap toolbar.write", "wait 30", "type 1 200");
                var screens = Screens(screen);
                Assert.DoesNotContain("(nothing", screen);
                Assert.Equal(("tap toolbar.read", "type 1 1"), (screens[2].Touch, screens[8].Touch));
                Assert.StartsWith("[MasterPage > NavigationPage > ConfigurationVariablePage] title.cv\n", screens[2].Screen);
                Assert.Contains("entry 1 [1___]\n  label.cvValueDec\n  entry 2 [4___]", screens[3].Screen);
                Assert.Contains("entry 1 [1___]\n  label.cvValueDec\n  entry 2 [5___]", screens[8].Screen);
                Assert.Contains("entry 1 [200___]\n  label.cvValueDec\n  entry 2 [0___]", screens[^1].Screen);
                lock (log)
                    Assert.Equal(new[] { "> 21001E00", "< 21001E00", "> 21001F00", "< 21001F00", "> 220000", "< 220000004", "> 21000005", "< 21000005", "> 220000", "< 220000005", "> 2100C707" },
                        log.Where(l => l.StartsWith("> 2") || l.StartsWith("< 2")));
            }
            finally
            {
                board.Kill();
            }
        }

        [Fact]
        public void BoardThrottleDrivesTheTypedAddressWithEachNewValue()
        {
            var (board, log, device, usbDevice) = StartBoard();
            try
            {
                // The board's throttle opens; its address search finds no decoder (the board has no programming track of
                // the throttle's kind), so address 4 is typed. Each drive frame (state, address 0004, speed byte with the
                // direction in bit 7, function nibbles) carries the touch's new value: 20, 0, forward, F1, F1+F2, F4 in its own nibble.
                string screen = RunHost(device, usbDevice, "tap SOLDERA ProgrammerBoard", "wait 10", "tap button.throttle", "wait 3",
                    "answer dialog.cancel", "type 1 4", "slide 1 20", "slide 1 0", "tap MaterialDesignIcons_navigation_ic_chevron_left_white.png",
                    "tap F1", "tap F2", "tap F4");
                Assert.DoesNotContain("(nothing", screen);
                lock (log)
                    Assert.Equal(new[] { "> 0000049400000000", "> 0000048000000000", "> 0000040000000000", "> 0000040002000000", "> 0000040006000000",
                        "> 0000040016000000" },
                        log.Where(l => l.Length == 18));
            }
            finally
            {
                board.Kill();
            }
        }
    }
}
