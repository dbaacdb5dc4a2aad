using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Models.Cars.SolderaMeasureCar;
using Hoho.Android.UsbSerial.Driver;

[assembly: Xamarin.Forms.Dependency(typeof(PriteDor.Droid.DependencyImplementation.SmartMeasureCarDiscoverOverUsb))]
namespace PriteDor.Droid.DependencyImplementation
{
    /// <summary>
    /// Searches the USB devices for measuring cars. Nothing names the car's USB ids, so the car is taken to be the
    /// USB serial device with the vendor and device ids below (README).
    /// </summary>
    public class SmartMeasureCarDiscoverOverUsb : IMeasureCarConnectionHandler
    {
        public const int SmartMeasureCarVendorId = 0x0403;
        public const int SmartMeasureCarDeviceId = 0x6001;

        private Android.Hardware.Usb.UsbManager usbManager;
        private CancellationTokenSource discoverCancellationTokenSource;

        private Task<IList<IUsbSerialDriver>> FindAllDriversAsync()
        {
            usbManager = (Android.Hardware.Usb.UsbManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.UsbService);
            var prober = new UsbSerialProber(UsbSerialProber.DefaultProbeTable);
            return prober.FindAllDriversAsync(usbManager);
        }

        /// <summary>
        /// Looks among the USB devices every 5 seconds, as the network search sends its discover, until Stop. Each
        /// car's first port is handed to SmartMeasureCar.GetInstance on the main thread (the pages list the cars
        /// found), which keeps one car per connection name.
        /// </summary>
        public void Discover()
        {
            if (discoverCancellationTokenSource != null)
            {
                return;
            }
            var cancellationTokenSource = new CancellationTokenSource();
            discoverCancellationTokenSource = cancellationTokenSource;
            new Thread(() =>
            {
                while (!cancellationTokenSource.IsCancellationRequested)
                {
                    var drivers = FindAllDriversAsync().Result.Where(d => d.Device.VendorId == SmartMeasureCarVendorId && d.Device.ProductId == SmartMeasureCarDeviceId);
                    foreach (var driver in drivers)
                    {
                        var port = driver.Ports.FirstOrDefault();
                        if (port is null)
                        {
                            continue;
                        }
                        var connection = new SmartMeasureCarSerial(port, usbManager);
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() => SmartMeasureCar.GetInstance(connection));
                    }
                    cancellationTokenSource.Token.WaitHandle.WaitOne(5000);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            discoverCancellationTokenSource?.Cancel();
            discoverCancellationTokenSource = null;
        }
    }
}
