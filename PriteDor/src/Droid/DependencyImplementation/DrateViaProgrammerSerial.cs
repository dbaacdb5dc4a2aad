/*
 * Connects to the programmer over a USB serial port. Outgoing data is framed between a 0x02 start
 * byte and a 0x03 end byte, and incoming bytes are reassembled into frames that are raised as
 * ReceiveData. Reads go through the SerialInputOutputManager in Port, which the constructor sets
 * to 8 data bits, one stop bit and no parity, while Send writes straight to the driver port.
 * Connect asks for USB permission when it is missing and then opens Port. Disconnect and a failing
 * Send raise Disconnected, and setting Baudrate closes, reconfigures and reopens the port.
 */
using Android.App;
using Android.Content;
using Android.Hardware.Usb;
using Android.Net.Wifi;
using Hoho.Android.UsbSerial.Util;
using Newtonsoft.Json;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PriteDor.Droid.DependencyImplementation
{   
    public class DrateViaProgrammerSerial : IDrateViaProgrammerConnection
    {
        #region Attribute

        private Hoho.Android.UsbSerial.Driver.IUsbSerialPort usbSerialPort;
        private UsbManager usbManager;
        /// <summary>
        /// Payload bytes of the frame now being received; the queue is kept across DataReceived
        /// calls so a frame split over several reads is joined before it is raised.
        /// </summary>
        private Queue<byte> readBuffer = new Queue<byte>();

        #endregion

        #region Constructor

        public DrateViaProgrammerSerial(Hoho.Android.UsbSerial.Driver.IUsbSerialPort serialPort, UsbManager usbManager)
        {
            this.Port = new SerialInputOutputManager(serialPort) { BaudRate = (int)DrateViaProgrammer.DrateViaProgrammerBaudrate, DataBits = 8, StopBits = Hoho.Android.UsbSerial.Driver.StopBits.One, Parity = Hoho.Android.UsbSerial.Driver.Parity.None };
            this.Port.DataReceived += Port_DataReceived;

            this.usbManager = usbManager;
            this.usbSerialPort = serialPort;

            // The driver's port number as text, for example port 0 gives "0".
            this.Identifier = serialPort.PortNumber.ToString();
        }

        /// <summary>
        /// Start byte 0x02 drops any partial data, end byte 0x03 raises ReceiveData with the bytes
        /// gathered since then and clears them, and any other byte is appended. Example: 02 41 42
        /// 03 raises one event with 41 42, and 02 03 raises one with an empty array. Bytes that
        /// arrive before any 0x02 are kept and delivered at the next 0x03.
        /// </summary>
        private void Port_DataReceived(object sender, SerialDataReceivedArgs e)
        {
            foreach (byte dataByte in e.Data)
            {
                if (dataByte == 0x02)
                {        
                    this.readBuffer.Clear();
                }
                else if (dataByte == 0x03)
                {
                    // ToArray copies the queue, so clearing it next leaves the handler's data
                    // intact.
                    this.OnReceiveData(new DrateViaProgrammerReceiveDataEventArgs(this.readBuffer.ToArray()));
                    this.readBuffer.Clear();
                }
                else
                {
                    this.readBuffer.Enqueue(dataByte);
                }
            }
        }

        #endregion

        #region IDrateViaProgrammerConnection Members

        public SerialInputOutputManager Port { get; private set; }

        public string Identifier { get; private set; }

        public bool IsConnected
        {
            get
            {
                return this.Port.IsOpen;
            }
        }

        public uint? Baudrate
        {
            get
            {
                return (uint?)this.Port.BaudRate;
            }
            set
            {

                // Used only as a completion signal: the task cancels it when done, and the setter
                // waits on its wait handle.
                CancellationTokenSource cts = new CancellationTokenSource();
                Task.Run(async () =>
                 {
                     try
                     {
                         await this.Disconnect();
                         await Task.Delay(100);
                         // A null value falls back to the default programmer baud rate.
                         this.Port.BaudRate = (int)value.GetValueOrDefault(DrateViaProgrammer.DrateViaProgrammerBaudrate);
                         await this.Connect();
                     }
                     catch (Exception) { }
                     // Exceptions are swallowed above, so the token is cancelled and the setter
                     // returns even when the reconnect fails.
                     cts.Cancel();
                 });

                // Blocks the calling thread until the reconnect task finishes, which takes at
                // least the 100 ms pause.
                WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });
            }
        }

        public async Task<bool> Connect()
        {
            try
            {
                if (this.Port == null)
                    return false;

                if (this.Port.IsOpen)
                {
                    this.OnConnected(new EventArgs());
                    return true;
                }

                // The permission request is sent without waiting for the user's answer, and Open
                // below is tried right away.
                if (!usbManager.HasPermission(usbSerialPort.Driver.Device))
                {
                    try
                    {
                        var intent = PendingIntent.GetBroadcast(MainActivity.Instance, 0, new Intent("de.soldera.smartprogrammer"), 0);
                        usbManager.RequestPermission(usbSerialPort.Driver.Device, intent);
                    }
                    catch (Exception ex)
                    {
                        // The rethrown exception lands in the outer catch, so Connect reports
                        // false instead of throwing.
                        throw new Exception(ex.Message);
                    }
                }

                this.Port.Open(this.usbManager, 4096);
                await Task.Delay(50);

                if (this.Port.IsOpen)
                {
                    this.OnConnected(new EventArgs());
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Raises Disconnected and returns true even when the port was already closed.
        /// </summary>
        public async Task<bool> Disconnect()
        {
            if (this.Port.IsOpen)
            {
                this.Port.Close();
                await Task.Delay(50);
            }

            // Raised through OnDisconnected, so it is skipped if nobody has subscribed.
            this.OnDisconnected(new EventArgs());

            return true;
        }

        /// <summary>
        /// With withPrefix set, data is wrapped as 0x02, data, 0x03, so bytes 41 42 go out as 02 41
        /// 42 03; without it the bytes are sent unchanged. The write has a 1000 ms timeout. On
        /// failure, Disconnected is raised only if Port still reports open, and the exception is
        /// rethrown to the caller.
        /// </summary>
        public async Task<bool> Send(byte[] data, bool withPrefix = true)
        {
            List<byte> transferdata = new List<byte>();

            if (withPrefix)
            {
                transferdata.Add(0x02);
            }

            foreach (byte c in data)
            {
                transferdata.Add(c);
            }

            if (withPrefix)
            {
                transferdata.Add(0x03);
            }

            try
            {
                this.usbSerialPort.Write(transferdata.ToArray(), 1000);
            }
            catch (Exception ex)
            {
                await Task.Delay(100);

                if (this.Port.IsOpen)
                {
                    this.Disconnected.Invoke(this, new EventArgs());
                }

                throw ex;
            }

            return true;
        }

        public event EventHandler<EventArgs> Connected;

        protected virtual void OnConnected(EventArgs e)
        {
            // Copying the delegate first means an unsubscribe between the check and the call
            // cannot make it null.
            EventHandler<EventArgs> handler = this.Connected;
            handler?.Invoke(this, e);
        }

        public event EventHandler<EventArgs> Disconnected;

        protected virtual void OnDisconnected(EventArgs e)
        {
            EventHandler<EventArgs> handler = this.Disconnected;
            handler?.Invoke(this, e);
        }

        public event EventHandler<DrateViaProgrammerReceiveDataEventArgs> ReceiveData;

        protected void OnReceiveData(DrateViaProgrammerReceiveDataEventArgs e)
        {
            EventHandler<DrateViaProgrammerReceiveDataEventArgs> handler = this.ReceiveData;
            handler?.Invoke(this, e);
        }

        #endregion
    }

}
