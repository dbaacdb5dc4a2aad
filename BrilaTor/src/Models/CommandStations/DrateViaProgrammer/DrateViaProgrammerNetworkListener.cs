/*
 * Holds one TCP connection to a programmer at a given address on the fixed programmer port.
 * Connect opens it and starts a receive thread that cuts the incoming byte stream into frames
 * between 0x02 and 0x03 and raises ReceiveData with each frame body. Send wraps payloads in the
 * same delimiters. Disconnect cancels the thread's source, closes the stream and client,
 * interrupts the thread and raises Disconnected. There is no baud rate for a network link.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    /// <summary>
    /// Soldera Smart Programmer networkstream
    /// </summary>
    public class DrateViaProgrammerNetworkListener : IDrateViaProgrammerConnection
    {
        /// <summary>
        /// IP Address
        /// </summary>
        public IPAddress IPAddress { get; private set; }

        /// <summary>
        /// Identifier
        /// </summary>
        public string Identifier => IPAddress.ToString();

        /// <summary>
        /// Baudrate ist nicht notwendig
        /// </summary>
        public uint? Baudrate
        {
            // Always null, and assignments are ignored.
            get { return null; }
            set { }
        }

        /// <summary>
        /// TCP-Sender
        /// </summary>
        private TcpClient tcpClient;

        /// <summary>
        /// TCP Out Stream
        /// </summary>
        private NetworkStream tcpClientStream;

        /// <summary>
        /// Empfangsthread
        /// </summary>
        private Thread threadReceive;

        /// <summary>
        /// Lesecache
        /// </summary>
        private Queue<byte> dataReaderBuffer = new Queue<byte>();

        /// <summary>
        /// Abbruch
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Ist verbunden
        /// </summary>
        private bool isConnected = false;

        /// <summary>
        /// Es wird gerade gestartet kein erneutes Starten
        /// </summary>
        private bool isStarting = false;

        /// <summary>
        /// Es wird gerade neu gestartet
        /// </summary>
        private bool isReStarting = false;

        /// <summary>
        /// Soldera SmartProgrammerListener
        /// </summary>
        /// <param name="ipAddress">IPAdresse</param>
        public DrateViaProgrammerNetworkListener(IPAddress ipAddress)
        {
            IPAddress = ipAddress;
        }


        /// <summary>
        /// Empfängt Bytes
        /// </summary>
        private void Receive()
        {
            // Takes local copies of the fields, so a later Connect that replaces the source,
            // client, stream or buffer does not change what this thread reads or stops on.
            CancellationTokenSource cts = cancellationTokenSource;
            TcpClient client = tcpClient;
            NetworkStream stream = tcpClientStream;
            Queue<byte> buffer = dataReaderBuffer;
            while (!cts.Token.IsCancellationRequested)
            {
                try
                {
                    byte[] bytes = new byte[client.ReceiveBufferSize];
                    // Blocks until data arrives. A return of 0 means the remote side closed the
                    // connection, which ends the thread.
                    int bytesRead = stream.Read(bytes, 0, bytes.Length);

                    if (bytesRead == 0)
                    {
                        break;
                    }

                    if (bytesRead > 0)
                    {
                        byte[] data = new byte[bytesRead];
                        Array.Copy(bytes, data, bytesRead);

                        foreach (byte datum in data)
                        {
                            switch (datum)
                            {
                                case 0x02: // Erstes Zeichen einer Nachricht
                                    // Puffer leeren
                                    buffer.Clear();
                                    break;
                                // The event gets the bytes between the delimiters: 02 41 42 03
                                // yields { 0x41, 0x42 }. A 0x03 without a preceding 0x02 emits
                                // whatever was buffered. Handlers run on this receive thread.
                                case 0x03: // Letztes Zeichen einer Nachricht
                                    // Event zur Auswertung senden
                                    OnReceiveData(new DrateViaProgrammerReceiveDataEventArgs(buffer.ToArray()));
                                    // Puffer leeren
                                    buffer.Clear();
                                    break;
                                default:
                                    // Every other byte, delimiters excluded, is collected for the
                                    // current frame.
                                    buffer.Enqueue(datum);
                                    break;
                            }

                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    // After a read error the loop stops only if the client is no longer connected;
                    // otherwise it tries to read again.
                    if (!client.Connected)
                    {
                        cts.Cancel();
                    }
                }
            }
        }

        /// <summary>
        /// Event Connected
        /// </summary>
        public event EventHandler<System.EventArgs> Connected;

        /// <summary>
        /// Ereignis OnConnected
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnConnected(System.EventArgs e)
        {
            Connected?.Invoke(this, e);
        }

        /// <summary>
        /// Verbindet Serialport nicht mehr bei Xamarin
        /// </summary>
        public async Task<bool> Connect()
        {
            // A Connect already in progress makes further calls return false at once.
            if (isStarting)
            {
                return false;
            }

            // When already connected, Connected is raised again so that a second user of the same
            // listener gets its notification, and true is returned without reconnecting.
            if (isConnected)
            {
                // ist verbunden
                // muss Event OnConnected senden, da es auch bei einer zweiten nutzung
                // verwendung findet.
                OnConnected(new System.EventArgs());
                return true;
            }
            cancellationTokenSource = new CancellationTokenSource();

            isStarting = true;

            // Blocks the calling thread for 300 ms before the new connection attempt.
            System.Threading.Thread.Sleep(300);

            // Puffer zurücksetzen
            dataReaderBuffer = new Queue<byte>();

            tcpClient = new TcpClient();
            try
            {
                // A failed connection attempt throws and ends up in the catch below, which clears
                // isStarting and returns false.
                await tcpClient.ConnectAsync(IPAddress, DrateViaProgrammer.DrateViaProgrammerNetworkPort);

                // The stream and receive thread are set up only after a successful connect, so
                // Receive always finds a live stream.
                tcpClientStream = tcpClient.GetStream();
                threadReceive = new System.Threading.Thread(Receive);
                threadReceive.Start();

                isStarting = false;
                OnConnected(new System.EventArgs());
                isConnected = true;
                return true;
            }
            catch (Exception)
            {
                isStarting = false;
                return false;
            }
        }

        /// <summary>
        /// Schließt serielle Schnittstelle
        /// </summary>
        public async Task<bool> Disconnect()
        {
            // Cancelling first means the receive loop stops when closing the stream makes its
            // blocked Read return or fail.
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }

            if (tcpClientStream != null)
            {
                tcpClientStream.Close();
                tcpClientStream.Dispose();
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient.Dispose();
            }
            // Interrupt is wrapped because the thread may already have ended.
            if (threadReceive != null)
            {
                try
                {
                    threadReceive.Interrupt();
                }
                catch (Exception) { }
            }

            // Each field is null-checked, so this also runs before any Connect; Disconnected is
            // raised every time.
            OnDisconnected(new System.EventArgs());
            isConnected = false;

            return true;
        }

        /// <summary>
        /// Event Disconnected
        /// </summary>
        public event EventHandler<System.EventArgs> Disconnected;

        /// <summary>
        /// Ereignis OnDisconnected
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDisconnected(System.EventArgs e)
        {
            Disconnected?.Invoke(this, e);
        }

        /// <summary>
        /// Daten senden
        /// </summary>
        /// <param name="data">Zusätzliche Befehlsbytes zum Prefix ohne die $$$ Header</param>
        /// <param name="withPrefix">Prefixzeichen</param>
        /// <returns>true erfolgreich</returns>
        public async Task<bool> Send(byte[] data, bool withPrefix = true)
        {
            try
            {
                // Wraps the payload in start and end bytes: { 0x41 } becomes { 0x02, 0x41, 0x03 }.
                if (withPrefix)
                {
                    byte[] bytes = new byte[data.Length + 2];
                    bytes[0] = 0x02;
                    data.CopyTo(bytes, 1);
                    bytes[bytes.Length - 1] = 0x03;

                    data = bytes;
                }
                // Without a stream or a connected client nothing is written and false is returned.
                if (tcpClientStream != null && tcpClient.Connected)
                {
                    // The 1000 ms token is checked once before the write. The synchronous write
                    // itself is not tied to it.
                    using (CancellationTokenSource cancellationToken = new CancellationTokenSource(1000))
                    {
                        cancellationToken.Token.ThrowIfCancellationRequested();

                        tcpClientStream.Write(data, 0, data.Length);
                    }
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // Any write error is reported only as false.
                return false;
            }
        }

        /// <summary>
        /// Ereignis, wenn Daten empfangen wurden
        /// </summary>
        public event EventHandler<DrateViaProgrammerReceiveDataEventArgs> ReceiveData;

        protected void OnReceiveData(DrateViaProgrammerReceiveDataEventArgs e)
        {
            ReceiveData?.Invoke(this, e);
        }
    }
}
