/*
 * Drives a USB serial link to a programmer board. The receive callback pushes every incoming byte
 * into a locked queue, and Wait4Response drains that queue on the caller's thread, polling once
 * per millisecond and returning the text between the frame markers. Sending pads the hex command
 * to an even length and frames it, with any data, between 0x02 and 0x03. Connect has to succeed
 * first: the reply wait throws ConnectionBrokenException once the port reports closed. Connected
 * and Disconnected are raised from Connect, Disconnect, failed writes and broken waits.
 */
using Android.App.Backup;
using Android.Hardware.Usb;
using Android.Net.Wifi;
using Hoho.Android.UsbSerial.Util;
using BrilaTor.Exceptions;
using BrilaTor.Interfaces;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PriteDor.Droid.DependencyImplementation
{   
    /// <summary>
    /// Serial link to the programmer board: ASCII hex commands go out in 0x02/0x03 frames, and
    /// replies are read by polling.
    /// </summary>
    public class ProgrammerBoardSerial : ISolderaProgrammerBoardHardware
    {
        #region Attribute

        private Hoho.Android.UsbSerial.Driver.IUsbSerialPort usbSerialPort;
        private UsbManager usbManager;
        /// <summary>
        /// Filled by the receive callback and drained by Wait4Response on another thread.
        /// </summary>
        private Queue<byte> readBuffer = new Queue<byte>();

        #endregion

        #region Constructor

        public ProgrammerBoardSerial(Hoho.Android.UsbSerial.Driver.IUsbSerialPort serialPort, UsbManager usbManager)
        {
            // The baud rate is fixed at 250000.
            this.Port = new SerialInputOutputManager(serialPort) { BaudRate = 250000, DataBits = 8, StopBits = Hoho.Android.UsbSerial.Driver.StopBits.One, Parity = Hoho.Android.UsbSerial.Driver.Parity.None };
            this.Port.DataReceived += Port_DataReceived;

            this.usbManager = usbManager;
            this.usbSerialPort = serialPort;

            this.Id = serialPort.PortNumber.ToString();
        }

        /// <summary>
        /// Runs on the serial manager's callback. Bytes are queued without any filtering, so
        /// framing is handled only by Wait4Response. The lock is taken per byte, so a reader can
        /// dequeue between two bytes of the same read.
        /// </summary>
        private void Port_DataReceived(object sender, SerialDataReceivedArgs e)
        {
            foreach (byte dataByte in e.Data)
            {
                lock (this.readBuffer)
                {
                    this.readBuffer.Enqueue(dataByte);
                }
            }
        }

        #endregion

        #region ISolderaProgrammerBoardHardware Members

        public SerialInputOutputManager Port { get; private set; }

        public string Id { get; private set; }

        public bool IsConnected
        {
            get
            {
                return this.Port.IsOpen;
            }
        }

        /// <summary>
        /// Opens without requesting USB permission and checks IsOpen right after Open with no
        /// settle delay. Any exception from Open is swallowed and gives false.
        /// </summary>
        public async Task<bool> Connect()
        {
            try
            {
                if (this.Port == null)
                    return false;

                // A port that is already open still raises Connected, so subscribers are notified
                // on every successful call.
                if (this.Port.IsOpen)
                {
                    this.OnConnected(new EventArgs());
                    return true;
                }

                this.Port.Open(this.usbManager, 4096);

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
            catch (Exception ex) { };

            return false;
        }

        /// <summary>
        /// Disconnected is raised even when the port was already closed, so every call notifies
        /// subscribers, and the result is true in all cases.
        /// </summary>
        public async Task<bool> Disconnect()
        {
            if (this.Port.IsOpen)
            {
                this.Port.Close();
            }

            this.OnDisconnected(new EventArgs());
            return true;
        }

        /// <summary>
        /// Reads the index-th pair of hex characters; for example, the bytes "1A2F" with index 1
        /// give 0x2F.
        /// </summary>
        public byte GetByteFromASCII(byte[] ASCIIArray, byte index)
        {
            // Decodes the bytes at offsets 2*index and 2*index+1. An index past the end of the
            // array, or a pair that is not hex, throws.
            string sDoubleHex = Encoding.Default.GetString(ASCIIArray, (2 * index), 2);
            
            return Convert.ToByte(sDoubleHex, 16);
        }

        /// <summary>
        /// Fire-and-forget send; a failed write raises Disconnected and rethrows.
        /// </summary>
        public void Send(string command, string data = null)
        {
            // 2 steht pro Byte, alle auf gerade Zeichen auffüllen 
            if (command.Length % 2 == 1)
            {
                // For example, "A12" becomes "0A12", which the board reads as the two bytes 0x0A
                // and 0x12.
                command = "0" + command;
            }

            var requestData = new List<byte>();
            requestData.Add(0x02);
            requestData.AddRange(Encoding.Default.GetBytes(command));

            if (data != null)
            {
                // The data is appended as given, without padding to an even length.
                requestData.AddRange(Encoding.Default.GetBytes(data));
            }

            requestData.Add(0x03);

            try
            {
                this.usbSerialPort.Write(requestData.ToArray(), 1000);
            }
            catch (Exception ex)
            {
                // The write error reaches the caller in every case. Disconnected is raised
                // beforehand only while the port still reports open.
                if (this.Port.IsOpen)
                {
                    this.Disconnected.Invoke(this, new EventArgs());
                }

                throw ex;
            } 
        }

        /// <summary>
        /// The timeout counts 1 ms polling steps while no data is waiting, so the default of 10 is
        /// roughly 10 ms of idle time.
        /// </summary>
        public async Task<string> Send(string command, string data = null, int timeout = 10)
        {
            // With two arguments this call binds to the void overload above, because that overload
            // needs no default value filled in. It frames and writes the command but does not wait
            // for a reply.
            Send(command, data);

            // The wait runs synchronously on the caller's thread, so the returned task is already
            // complete.
            return Wait4Response(timeout);
        }

        /// <summary>
        /// Bytes before the first 0x02 are also collected. The timeout only counts down while the
        /// queue is empty, so a steady stream of bytes keeps the wait going. For example, queued
        /// bytes 0x02 '4' '1' 0x03 give "41". Bytes after the 0x03 stay queued for the next call.
        /// </summary>
        private string Wait4Response(int timeout)
        {
            List<byte> tmpReceiveBuffer = new List<byte>();

            try
            {
                bool run = true;

                while (run)
                {
                    if (!this.Port.IsOpen)
                    {
                        // Thrown inside the try block, so the catch below raises Disconnected
                        // before the exception is rethrown.
                        throw new ConnectionBrokenException();
                    }

                    if (timeout <= 0)
                    {
                        // On timeout whatever has been collected so far is returned, possibly an
                        // empty string, with no error.
                        break;
                    }

                    int pending;
                    lock (this.readBuffer)
                    {
                        pending = this.readBuffer.Count;
                    }

                    if (pending == 0)
                    { 
                        Thread.Sleep(1);
                        timeout--;
                    }
                    else
                    {
                        int tmpByte;
                        lock (this.readBuffer)
                        {
                            tmpByte = this.readBuffer.Dequeue();
                        }

                        switch (tmpByte)
                        {
                            // A new start marker drops earlier bytes, so only the most recent
                            // frame is returned.
                            case 0x02:
                                tmpReceiveBuffer.Clear();
                                continue;
                            case 0x03:
                                run = false;
                                continue;

                            default:
                                tmpReceiveBuffer.Add((byte)tmpByte);
                                break;
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                // Other errors, such as a failure while the port is still open, are rethrown
                // without raising an event.
                if (!this.Port.IsOpen)
                {
                    this.OnDisconnected(new EventArgs());                    
                }

                throw ex;
            }

            // The reply is decoded with the same Encoding.Default that Send uses for commands.
            return Encoding.Default.GetString(tmpReceiveBuffer.ToArray());
        }

        public event EventHandler<EventArgs> Connected;

        protected virtual void OnConnected(EventArgs e)
        {
            EventHandler<EventArgs> handler = this.Connected;
            handler?.Invoke(this, e);
        }

        public event EventHandler<EventArgs> Disconnected;

        protected virtual void OnDisconnected(EventArgs e)
        {
            EventHandler<EventArgs> handler = this.Disconnected;
            handler?.Invoke(this, e);
        }

        #endregion
    }
}
