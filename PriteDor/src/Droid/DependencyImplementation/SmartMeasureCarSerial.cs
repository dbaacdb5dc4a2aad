using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Hardware.Usb;
using BrilaTor.Models.Cars.SolderaMeasureCar;
using Hoho.Android.UsbSerial.Util;

namespace PriteDor.Droid.DependencyImplementation
{
    /// <summary>
    /// Link to a measuring car over its USB serial port. It carries the text lines the WiFi link carries in its
    /// datagrams; received bytes are handed on as whole lines only, so a line split between two reads arrives in one
    /// piece. The port keeps the serial library's default settings (nothing names the car's).
    /// </summary>
    public class SmartMeasureCarSerial : IMeasureCarConnection
    {
        private Hoho.Android.UsbSerial.Driver.IUsbSerialPort usbSerialPort;
        private UsbManager usbManager;
        /// <summary>
        /// The bytes received after the last whole line.
        /// </summary>
        private List<byte> readBuffer = new List<byte>();

        public SmartMeasureCarSerial(Hoho.Android.UsbSerial.Driver.IUsbSerialPort serialPort, UsbManager usbManager)
        {
            this.Port = new SerialInputOutputManager(serialPort);
            this.Port.DataReceived += Port_DataReceived;

            this.usbManager = usbManager;
            this.usbSerialPort = serialPort;

            this.Name = serialPort.Driver.Device.DeviceName;
        }

        private void Port_DataReceived(object sender, SerialDataReceivedArgs e)
        {
            readBuffer.AddRange(e.Data);
            int end = readBuffer.LastIndexOf((byte)'\n');
            if (end >= 0)
            {
                byte[] lines = readBuffer.Take(end + 1).ToArray();
                readBuffer.RemoveRange(0, end + 1);
                OnMeasureCarConnectionReceiveData(lines);
            }
        }

        public SerialInputOutputManager Port { get; private set; }

        public eMeasureCarConnectionType ConnectionType => eMeasureCarConnectionType.USB;

        /// <summary>
        /// The USB device's name.
        /// </summary>
        public string Name { get; private set; }

        public bool IsConnected => this.Port.IsOpen;

        /// <summary>
        /// Opens the port and sends "CONNECT", so the car sends its readings over it.
        /// </summary>
        public async Task<bool> Connect()
        {
            if (IsConnected)
            {
                return true;
            }
            try
            {
                readBuffer.Clear();
                this.Port.Open(this.usbManager, 4096);
                return await SendCommand(Encoding.ASCII.GetBytes("CONNECT\n"));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> Disconnect()
        {
            if (!IsConnected)
            {
                return true;
            }
            await SendCommand(Encoding.ASCII.GetBytes("DISCONNECT\n"));
            this.Port.Close();
            return true;
        }

        public async Task<bool> SendCommand(byte[] data)
        {
            if (!IsConnected)
            {
                return false;
            }
            try
            {
                return this.usbSerialPort.Write(data, 1000) == data.Length;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public event EventHandler<MeasureCarConnectionReceiveDataEventArgs> MeasureCarConnectionReceiveData;

        public void OnMeasureCarConnectionReceiveData(byte[] data = null)
        {
            MeasureCarConnectionReceiveData?.Invoke(this, new MeasureCarConnectionReceiveDataEventArgs(data));
        }
    }
}
