using System;
using System.Collections.Generic;
using System.IO;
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

        [Fact]
        public void ExpertModeOpensWelcomePageWithTheProgrammerFoundBesideIt()
        {
            using var programmer = new SmartProgrammerTests.StandIn("xp51-sound.txt");
            string device = ExpertDevice();

            // The next start opens the expert welcome page; the programmer on USB shows as its tile.
            string screen = RunHost(device, "", ("ANDROID_USB_DEVICES", programmer.UsbDevice));

            Assert.StartsWith("[NavigationPage > WelcomePage] info.welcome\n  label.createNewProject\n  button.drateViaDecoder4_1S\n", screen);
            Assert.Contains("\n  SOLDERA SmartProgrammer\n", screen);
        }
    }
}
