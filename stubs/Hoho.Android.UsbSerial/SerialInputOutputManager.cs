// Stand-in for Hoho.Android.UsbSerial.Util's SerialInputOutputManager: opens a port and raises DataReceived
// with each chunk read from it on a reader thread.
using System;
using System.Threading;
using Android.Hardware.Usb;
using Hoho.Android.UsbSerial.Driver;

namespace Hoho.Android.UsbSerial.Util
{
    public class SerialDataReceivedArgs : EventArgs
    {
        public SerialDataReceivedArgs(byte[] data) { Data = data; }
        public byte[] Data { get; }
    }

    public class SerialInputOutputManager : IDisposable
    {
        readonly UsbSerialPort port;
        Thread reader;

        public SerialInputOutputManager(IUsbSerialPort port) { this.port = (UsbSerialPort)port; }

        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Parity Parity { get; set; }
        public bool IsOpen { get; private set; }

        public event EventHandler<SerialDataReceivedArgs> DataReceived;

        public void Open(UsbManager usbManager, int readBufferSize = 4096)
        {
            if (IsOpen)
                throw new InvalidOperationException("already open");
            if (!usbManager.HasPermission(port.Driver.Device))
                throw new UnauthorizedAccessException("No permission for " + port.Driver.Device.DeviceName);
            port.Open();
            IsOpen = true;
            reader = new Thread(() => Run(readBufferSize)) { IsBackground = true, Name = "SerialInputOutputManager" };
            reader.Start();
        }

        void Run(int size)
        {
            var buffer = new byte[size];
            try
            {
                while (IsOpen && reader == Thread.CurrentThread)
                {
                    int n = port.Read(buffer);
                    if (n <= 0)
                        break;
                    var data = new byte[n];
                    Array.Copy(buffer, data, n);
                    DataReceived?.Invoke(this, new SerialDataReceivedArgs(data));
                }
            }
            catch (Exception) { }
            if (reader == Thread.CurrentThread) // not a reader of a port closed and opened again since
                IsOpen = false;
        }

        public void Close()
        {
            IsOpen = false;
            port.Close();
        }

        public void Dispose() => Close();
    }
}
