/*
 * Finds the programmer board among attached USB serial devices and registers its first port with
 * SolderaProgrammerBoard. StartDiscovering blocks the calling thread while drivers are enumerated
 * and selects the first driver with vendor ID 0x403. When none matches, it shows one alert per
 * detected device, giving its name, vendor ID and device ID. StopDiscovering does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrilaTor.Interfaces;
using BrilaTor.Models.CommandStations.SolderaProgrammerBoard;
using Hoho.Android.UsbSerial.Driver;

[assembly: Xamarin.Forms.Dependency(typeof(PriteDor.Droid.DependencyImplementation.SolderaProgrammerBoardDiscoverOverUsb))]
namespace PriteDor.Droid.DependencyImplementation
{
    public class SolderaProgrammerBoardDiscoverOverUsb : ISolderaProgrammerBoardDiscoverOverUsb
    {
        private Android.Hardware.Usb.UsbManager usbManager;

        private Task<IList<IUsbSerialDriver>> FindAllDriversAsync()
        {
            usbManager = (Android.Hardware.Usb.UsbManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.UsbService);
            var prober = new UsbSerialProber(UsbSerialProber.DefaultProbeTable);
            return prober.FindAllDriversAsync(usbManager);
        }

        public void StartDiscovering()
        {
            
            var availableDrivers = FindAllDriversAsync().Result;
            var driver = availableDrivers.Where(d => d.Device.VendorId == 0x403).FirstOrDefault();

            if (driver is null)
            {
                foreach (var availableDriver in availableDrivers)
                {
                    var device = availableDriver;
                    // Each alert is queued onto the UI thread; when no device is attached at all,
                    // nothing is shown.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Driver", device.Device.DeviceName + "\nVendor: " + device.Device.VendorId.ToString() + "\nDeviceId: " + device.Device.DeviceId.ToString(), "OK");
                    });
                }
                return;
            }
            
            var port = driver.Ports.FirstOrDefault();
            
            if (port is null)
            {
                // A matching driver without ports ends discovery silently.
                return;
            }

            var manager = new ProgrammerBoardSerial(port, usbManager);
            SolderaProgrammerBoard.GetInstance(manager);
        }


        public void StopDiscovering()
        {
        }

    }
}
