// Stand-in for Hoho.Android.UsbSerial's drivers: the prober finds a serial driver for each attached USB device
// whose vendor its probe table knows; each driver has one port, which reads and writes the device's file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Android.Hardware.Usb;

namespace Hoho.Android.UsbSerial.Driver
{
    public enum Parity { None = 0, Odd = 1, Even = 2, Mark = 3, Space = 4 }

    public enum StopBits { One = 1, Two = 2, OnePointFive = 3 }

    public interface IUsbSerialDriver
    {
        UsbDevice Device { get; }
        IList<IUsbSerialPort> Ports { get; }
    }

    public interface IUsbSerialPort
    {
        IUsbSerialDriver Driver { get; }
        int PortNumber { get; }
        int Write(byte[] src, int timeoutMillis);
        void Close();
    }

    /// <summary>USB vendor ids of serial chips and their driver names.</summary>
    public class ProbeTable
    {
        internal readonly Dictionary<int, string> Vendors = new Dictionary<int, string>();

        public ProbeTable AddVendor(int vendorId, string driver)
        {
            Vendors[vendorId] = driver;
            return this;
        }
    }

    public class UsbSerialProber
    {
        readonly ProbeTable probeTable;

        public UsbSerialProber(ProbeTable probeTable) { this.probeTable = probeTable; }

        /// <summary>FTDI, Silicon Labs CP21xx, Prolific, WCH CH34x and Arduino (CDC ACM).</summary>
        public static ProbeTable DefaultProbeTable => new ProbeTable()
            .AddVendor(0x0403, "FTDI").AddVendor(0x10C4, "CP21xx").AddVendor(0x067B, "Prolific")
            .AddVendor(0x1A86, "CH34x").AddVendor(0x2341, "CDC ACM");

        public Task<IList<IUsbSerialDriver>> FindAllDriversAsync(UsbManager usbManager)
        {
            IList<IUsbSerialDriver> drivers = usbManager.DeviceList.Values
                .Where(d => probeTable.Vendors.ContainsKey(d.VendorId))
                .Select(d => (IUsbSerialDriver)new UsbSerialDriver(d, probeTable.Vendors[d.VendorId]))
                .ToList();
            return Task.FromResult(drivers);
        }
    }

    class UsbSerialDriver : IUsbSerialDriver
    {
        public UsbSerialDriver(UsbDevice device, string name)
        {
            Device = device;
            Name = name;
            Ports = new List<IUsbSerialPort> { new UsbSerialPort(this, 0) };
        }

        public string Name { get; }
        public UsbDevice Device { get; }
        public IList<IUsbSerialPort> Ports { get; }

        public override string ToString() => $"{Name} {Device}";
    }

    /// <summary>A port of the device: its file (a tty or pty of this machine), opened for reading and writing.</summary>
    class UsbSerialPort : IUsbSerialPort
    {
        FileStream stream;

        public UsbSerialPort(IUsbSerialDriver driver, int portNumber) { Driver = driver; PortNumber = portNumber; }

        public IUsbSerialDriver Driver { get; }
        public int PortNumber { get; }
        public bool IsOpen => stream != null;

        public void Open() => stream = new FileStream(Driver.Device.DeviceName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1, false);

        [DllImport("libc")] static extern int poll(short[] fds, uint count, int timeout);

        /// <summary>Waits for the device's data while the port is open: a read blocked on the file after the port was
        /// closed would take the next bytes from whoever opened the device since.</summary>
        public int Read(byte[] dest)
        {
            while (true)
            {
                var port = stream ?? throw new IOException("Port not open");
                var fds = new short[] { (short)port.SafeFileHandle.DangerousGetHandle(), 0, 1, 0 }; // struct pollfd { int fd; short events; short revents; }
                if (poll(fds, 1, 100) > 0)
                    return port.Read(dest, 0, dest.Length);
            }
        }

        public int Write(byte[] src, int timeoutMillis)
        {
            var port = stream ?? throw new IOException("Port not open");
            port.Write(src, 0, src.Length);
            port.Flush();
            return src.Length;
        }

        public void Close()
        {
            stream?.Dispose();
            stream = null;
        }
    }
}
