using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BrilaTor.Models.Cars.SolderaMeasureCar;
using Xunit;

namespace PriteDor.Tests
{
    public class MeasureCarTests
    {
        /// <summary>The setting points the discover at this machine instead of the broadcast address.</summary>
        static MeasureCarTests() => Environment.SetEnvironmentVariable("SMC_DISCOVER_ADDRESS", "127.0.0.1");

        /// <summary>A measuring car on 127.0.0.1: answers each datagram it gets with the reply for that command.</summary>
        static async Task<string> CarAnswers(UdpClient car, string reply)
        {
            var received = await car.ReceiveAsync();
            byte[] data = Encoding.ASCII.GetBytes(reply);
            await car.SendAsync(data, data.Length, received.RemoteEndPoint);
            return Encoding.ASCII.GetString(received.Buffer);
        }

        [Fact]
        public async Task ReadingsSentByTheCarFillTheCarsValues()
        {
            using var car = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var smartMeasureCar = new SmartMeasureCar(new UdpTransferClient((IPEndPoint)car.Client.LocalEndPoint));
            var speedChanged = new TaskCompletionSource<bool>();
            smartMeasureCar.PropertyChanged += (s, e) => { if (e.PropertyName == "Speed") speedChanged.TrySetResult(true); };

            var answered = CarAnswers(car, "Distance=1200\nVoltage=11.96\nSpeed=250.5\n");
            Assert.True(await smartMeasureCar.Connect());

            Assert.Equal("CONNECT\n", await answered);
            Assert.Same(speedChanged.Task, await Task.WhenAny(speedChanged.Task, Task.Delay(3000)));
            Assert.Equal(250.5, smartMeasureCar.Speed);
            Assert.Equal(1200UL, smartMeasureCar.Distance);
            Assert.Equal(11.96, smartMeasureCar.Voltage);
            Assert.Null(smartMeasureCar.Battery);
            await smartMeasureCar.Disconnect();
        }

        [Fact]
        public async Task WifiConfigurationIsReadFromTheCar()
        {
            using var car = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var smartMeasureCar = new SmartMeasureCar(new UdpTransferClient((IPEndPoint)car.Client.LocalEndPoint));
            var connected = CarAnswers(car, "Firmware=1.0\n");
            await smartMeasureCar.Connect();
            await connected;

            var answered = CarAnswers(car, "WiFiClientSsid=Layout\nWiFiInfrastructureChannel=6\nIsWiFiInfrastructureAutoChannel=1\n");
            Assert.True(await smartMeasureCar.ReadWifiConfiguration());

            Assert.Equal("WIFI?\n", await answered);
            Assert.Equal("Layout", smartMeasureCar.WiFiClientSsid);
            Assert.Equal(6, smartMeasureCar.WiFiInfrastructureChannel);
            Assert.True(smartMeasureCar.IsWiFiInfrastructureAutoChannel);
            await smartMeasureCar.Disconnect();
        }

        [Fact]
        public async Task DiscoveredCarIsAddedAndReported()
        {
            // Forms started as the app starts it, since discovery asks its DependencyService for a USB search.
            string device = Path.Combine(Path.GetTempPath(), "pritedor-android-" + Guid.NewGuid().ToString("N"));
            Android.Runtime.AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            Xamarin.Forms.Forms.Init(new Xamarin.Forms.Platform.Android.FormsAppCompatActivity(), null);
            using var car = new UdpClient(new IPEndPoint(IPAddress.Loopback, SmartMeasureCar.SmartMeasureCarNetworkPort));
            var found = new TaskCompletionSource<SmartMeasureCar>();
            EventHandler<SmartMeasureCarFoundEventArgs> onFound = (s, e) => found.TrySetResult(e.MeasureCar);
            SmartMeasureCar.SmartMeasureCarFound += onFound;

            var answered = CarAnswers(car, "SOLDERA SmartMeasureCar 7\n");
            SmartMeasureCar.Discover();

            Assert.Equal("DISCOVER\n", await answered);
            Assert.Same(found.Task, await Task.WhenAny(found.Task, Task.Delay(3000)));
            SmartMeasureCar.DiscoverStop();
            SmartMeasureCar.SmartMeasureCarFound -= onFound;
            Assert.Equal("SOLDERA SmartMeasureCar 7", found.Task.Result.Connection.Name);
            Assert.Contains(found.Task.Result, SmartMeasureCar.smartMeasureCars);
        }
    }
}
