using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using BatchTesterExample;
using BrilaTor.Models.CommandStations.SolderaBatchTester;
using BrilaTor.Models.CommandStations.SolderaBatchTester.Enums;
using Xunit;
using static BrilaTor.Models.CommandStations.SolderaBatchTester.SolderaBatchTester;

namespace PriteDor.Tests
{
    /// <summary>The library's batch tester on its stand-in (stubs/BatchTester), through the example's link to its device file.</summary>
    // Xamarin.Forms is started once a process: with the tests that start the app, never beside them.
    [Collection("Android host")]
    public class BatchTesterTests
    {
        static readonly string root = FindRoot(AppContext.BaseDirectory);

        static string FindRoot(string folder) => File.Exists(Path.Combine(folder, "PriteDor.sln")) ? folder : FindRoot(Path.GetDirectoryName(folder));

        [Fact]
        public async Task RelaySetIsReadBackAndABoardPutInIsReported()
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardInput = true };
            start.ArgumentList.Add(Path.Combine(root, "stubs/BatchTester/bin/BatchTester/Debug/net10.0/BatchTester.dll"));
            using var device = Process.Start(start);
            var log = new BlockingCollection<string>();
            device.OutputDataReceived += (s, e) => { if (e.Data != null) log.Add(e.Data); };
            device.BeginOutputReadLine();
            try
            {
                string file = null;
                while (file == null && log.TryTake(out string line, 30000))
                    if (line.StartsWith("device file: "))
                        file = line.Substring("device file: ".Length);
                // The library posts its property changes to the app's main thread. Forms registers the dependencies of
                // the assemblies loaded when it starts: the app's Android head is loaded first, as on the phone.
                _ = typeof(PriteDor.Droid.Resource).Assembly;
                if (!Xamarin.Forms.Forms.IsInitialized)
                    Xamarin.Forms.Forms.Init(new Android.App.Activity(), null);
                SolderaBatchTester tester = SolderaBatchTester.GetInstance(new SerialFileConnection(file));
                var relayEvents = new List<string>();
                var board = new TaskCompletionSource<eSolderaBatchTesterBoardIdentification>();
                tester.RelaisStateChanged += (s, e) => { lock (relayEvents) relayEvents.Add($"{e.RelaisId} {e.State}"); };
                tester.BoardIdentificationChanged += (s, e) => board.TrySetResult(e.Board);
                tester.Connect();
                try
                {
                    Assert.Equal(new Version(1, 0, 0, 0), tester.Firmware);
                    Assert.Equal(new KeyValuePair<byte, eSolderaBatchTesterRelaisState>(1, eSolderaBatchTesterRelaisState.On),
                        await tester.RelaisStateSet(1, eSolderaBatchTesterRelaisState.On));
                    Assert.Equal(new KeyValuePair<byte, eSolderaBatchTesterRelaisState>(1, eSolderaBatchTesterRelaisState.On), await tester.RelaisStateGet(1));
                    lock (relayEvents)
                        Assert.Equal(new[] { "1 On" }, relayEvents);

                    // A PluX board put into the socket, on the device's side.
                    device.StandardInput.WriteLine("board PluX");
                    Assert.Equal(eSolderaBatchTesterBoardIdentification.PluX, await board.Task.WaitAsync(TimeSpan.FromSeconds(10)));
                    Assert.Equal(eSolderaBatchTesterBoardIdentification.PluX, await tester.BoardIdentification());
                }
                finally
                {
                    tester.Disconnect();
                }
            }
            finally
            {
                device.Kill();
            }
        }
    }
}
