/*
 * Looks for a programmer on the USB serial ports and, if one answers, hands its port to
 * DrateViaProgrammer. StartDiscovering enumerates USB serial drivers on a worker thread, requests
 * USB permission where it is missing, and opens the last port found. It then waits up to three
 * seconds for a framed reply whose length matches its own length field. The DataReceived handler
 * and the waiting thread share a cancellation token and the receivedData string; on a valid frame
 * the handler sets the marker and cancels the token, which ends the wait early. StopDiscovering
 * does nothing and reports success.
 */
using Android.Content;
using Android.Media;
using Android.Webkit;
using Hoho.Android.UsbSerial.Driver;
using Hoho.Android.UsbSerial.Util;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using PriteDor.Interfaces.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


[assembly: Xamarin.Forms.Dependency(typeof(PriteDor.Droid.DependencyImplementation.DrateViaProgrammerDiscoverOverUsb))]
namespace PriteDor.Droid.DependencyImplementation
{
    public class DrateViaProgrammerDiscoverOverUsb : BrilaTor.Models.CommandStations.DrateViaProgrammer.IDrateViaProgrammerDiscover
    {
        /// <summary>
        /// Assigned by FindAllDriversAsync, which StartDiscovering has to call before it uses the
        /// manager.
        /// </summary>
        private Android.Hardware.Usb.UsbManager usbManager;

        private Task<IList<IUsbSerialDriver>> FindAllDriversAsync()
        {
            usbManager = (Android.Hardware.Usb.UsbManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.UsbService);
           var prober = new UsbSerialProber(UsbSerialProber.DefaultProbeTable);
            return prober.FindAllDriversAsync(usbManager);
        }

       


        public async Task<bool> StartDiscovering()
        {
            return await Task.Run(() => {

                // Blocks the worker thread until driver enumeration completes.
                var availableDrivers = FindAllDriversAsync().Result;
                IUsbSerialPort port = null;

                foreach (var device in availableDrivers)
                {
                    var ports = device.Ports;
                    Android.Util.Log.Info("PSPAPP", $"+ {device}: {ports.Count} port{(ports.Count == 1 ? string.Empty : "s")}");
                    foreach (var p in ports)
                    {
                        // port ends up as the last port of the last driver listed, and only that
                        // port is tested.
                        port = p;
                    }

                    if (!usbManager.HasPermission(device.Device))
                    {
                        try
                        {
                            var intent = new Android.Content.Intent("de.soldera.smartprogrammer");
                            // The permission answer arrives later as a broadcast for this intent
                            // action; discovery continues with the permission state as it is now.
                            var pendingIntent = Android.App.PendingIntent.GetBroadcast(Xamarin.Forms.Forms.Context, 0, intent, 0);
                            usbManager.RequestPermission(device.Device, pendingIntent);
                        }
                        catch (Exception e)
                        {
                            // Only the message is carried over. Because this is outside the later
                            // try, it faults the returned task instead of producing false.
                            throw new Exception(e.Message);
                        }
                    }
                }

                if (port == null)
                {
                    return false;
                }

                SerialInputOutputManager serialIOManager = new SerialInputOutputManager(port)
                {
                    BaudRate = (int)BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DrateViaProgrammerBaudrate,
                    DataBits = 8,
                    StopBits = StopBits.One,
                    Parity = Parity.None
                };


                string receivedData = "";
                var dataReaderCancellationTokenSource = new CancellationTokenSource();
                serialIOManager.DataReceived += (object sender, SerialDataReceivedArgs e) =>
                {
                    List<byte> packet = null;
                    // Bytes 2 and 3 delimit a frame: 2 starts a new frame and drops any partial
                    // bytes, 3 ends it, and bytes before the first 2 are ignored. Packet state is
                    // local to each event, so a frame has to arrive within a single buffer.
                    if (e.Data.Length > 0)
                    {
                        byte[] packetData = null;
                        for (int i = 0; i < e.Data.Length; i++)
                        {
                            if (e.Data[i] == 2)
                            {
                                packet = new List<byte>();
                            }
                            else if (packet is not null)
                            {
                                if (e.Data[i] == 3)
                                {
                                    packetData = packet.ToArray();
                                    break;
                                }
                                packet.Add(e.Data[i]);
                            }
                        }

                        if (packetData is not null)
                        {
                            try
                            {
                                // Judging by the checks below, a frame has four hex characters,
                                // then two hex characters giving a count n, and must be 6 + 2n
                                // bytes long. For example, "0001" then "02" then four more
                                // characters is 10 bytes, and n = 2 gives 6 + 4 = 10, so it is
                                // accepted. Parse errors from non-hex characters are swallowed.
                                if (packetData.Length > 7)
                                {
                                    var id = int.Parse($"{Convert.ToChar(packetData[0])}{Convert.ToChar(packetData[1])}{Convert.ToChar(packetData[2])}{Convert.ToChar(packetData[3])}", System.Globalization.NumberStyles.HexNumber);
                                    int expectedLength = 6 + ((int.Parse($"{Convert.ToChar(packetData[4])}{Convert.ToChar(packetData[5])}", System.Globalization.NumberStyles.HexNumber)) * 2);
                                    if (packetData.Count() == expectedLength) // CRC
                                    {
                                        receivedData = "|PSP|";
                                        // Cancelling releases the WaitAny in the main flow.
                                        dataReaderCancellationTokenSource.Cancel();
                                        port.Close();
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                };
           
                try
                {
                    serialIOManager.Open(usbManager, 4096);
                    // If no valid frame arrives within 3000 ms, the token cancels itself, the wait
                    // ends and receivedData stays empty.
                    dataReaderCancellationTokenSource.CancelAfter(3000);
                    WaitHandle.WaitAny(new[] { dataReaderCancellationTokenSource.Token.WaitHandle });
                    serialIOManager.Close();
                    if (receivedData.Contains("|PSP|"))
                    {
                        // The same port and USB manager are passed on, wrapped in a
                        // DrateViaProgrammerSerial.
                        DrateViaProgrammer.GetInstance(new DrateViaProgrammerSerial(port, usbManager), null);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            });


        }


        public async Task<bool> StopDiscovering()
        {
            return true;
        }
    }
}
