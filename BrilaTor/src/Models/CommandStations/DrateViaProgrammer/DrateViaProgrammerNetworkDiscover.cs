/*
 * Finds programmers on the local network in three parallel ways: an mDNS query for one service
 * type, a UDP discovery message sent from each local IPv4 address with its replies parsed, and a
 * TCP probe to each gateway address that waits for a well-formed framed reply. Every hit is handed
 * to DrateViaProgrammer.GetInstance wrapped in a new DrateViaProgrammerNetworkListener.
 * StartDiscovering must run first, because it creates the static cancellation source that every
 * listener polls. It then rescans the interfaces about every 30 seconds and starts each address
 * only once. StopDiscovering cancels that source and raises StopNetworkDiscovering, whose handlers
 * call each listener's Stop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zeroconf;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    /// <summary>
    /// IDrateViaProgrammerListern per Netzwerkbroadcast entdecken
    /// </summary>
    internal class DrateViaProgrammerNetworkDiscover : IDrateViaProgrammerDiscover
    {
        /// <summary>
        /// Netzwerk-Discover
        /// </summary>
        private class NetworkDiscoverListener
        {
            /// <summary>
            /// Empfangsthread
            /// </summary>
            protected Thread threadReceive;

            /// <summary>
            /// UDP-Sender
            /// </summary>
            protected UdpClient udpClient;

            /// <summary>
            /// Wird gerade gestartet
            /// </summary>
            protected bool isStarting;

            /// <summary>
            /// IpAddress
            /// </summary>
            public IPAddress IpAddress { get; private set; }

            /// <summary>
            /// Ist am Discovern
            /// </summary>
            public bool IsRunning
            {
                // True while Start is between its first guard and the first completed
                // SendDiscover, otherwise until the shared discovery source is cancelled. It reads
                // the static source, so StartDiscovering must have set it.
                get
                {
                    if (isStarting)
                    {
                        return true;
                    }

                    return !DiscoveringCancellationTokenSource.Token.IsCancellationRequested;
                }
            }

            /// <summary>
            /// NetworkDiscoverListener
            /// </summary>
            /// <param name="ipAddress"></param>
            public NetworkDiscoverListener(IPAddress ipAddress)
            {
                IpAddress = ipAddress;
            }

            /// <summary>
            /// Gestartet
            /// </summary>
            public void Start()
            {
                // A second call while the first is still starting returns at once, so one listener
                // never binds two sockets.
                if (isStarting)
                {
                    return;
                }

                // Once discovery has been cancelled a listener is not started again.
                if (DiscoveringCancellationTokenSource.Token.IsCancellationRequested)
                {
                    return;
                }
                
                // This stays true until the first SendDiscover thread finishes, so IsRunning
                // reports true during socket setup even if no token check has happened yet.
                isStarting = true;

                // Closes any socket and receive thread left from an earlier start before new ones
                // replace them.
                Stop();

                try
                {
                    // Binds to this interface's own address with port 0, so the system picks a
                    // free port; the discovery message leaves from that address and replies arrive
                    // on the same socket.
                    udpClient = new UdpClient(new IPEndPoint(IpAddress, 0));
                    // The receive thread is started and given 300 ms before the first discovery
                    // message goes out, so it is already waiting in Receive when replies can come.
                    threadReceive = new System.Threading.Thread(Receive);
                    threadReceive.Start();
                    Thread.Sleep(300);

                    // Discover senden
                    do
                    {
                        // Each round sends on its own short thread, then waits up to 30 one-second
                        // steps. The message is therefore repeated about every 30 seconds until
                        // discovery or the app is cancelled.
                        new System.Threading.Thread(SendDiscover).Start();
                        for(int d = 0; d < 30; d++)
                        {
                            System.Threading.Thread.Sleep(1000);
                            // Warten bis Discover beendet wird.
                            if (DiscoveringCancellationTokenSource.Token.IsCancellationRequested || App.AppRunning.IsCancellationRequested)
                            {
                                // einmal noch aufräumen
                                Stop();
                                // This break leaves only the waiting loop; the check below ends
                                // the outer loop on discovery cancellation, and the while
                                // condition ends it on app cancellation.
                                break;
                            }
                        }
                        if(DiscoveringCancellationTokenSource.Token.IsCancellationRequested)
                        {
                            break;
                        }
                    } while (!App.AppRunning.IsCancellationRequested);
                    // als Absicherung
                    Stop();
                }
                catch (Exception)
                {
                    // A failure to bind or start the thread tears down whatever was created.
                    Stop();
                }
            }

            /// <summary>
            /// Discover senden
            /// </summary>
            public void SendDiscover()
            {
                try
                {
                    // The payload is the sending interface's address as dotted-decimal ASCII text.
                    byte[] sendBytes = Encoding.ASCII.GetBytes(IpAddress.ToString());

                    // Destination address and port come from the DrateViaProgrammer statics. Send
                    // errors are ignored, and the next round simply tries again.
                    udpClient.Send(sendBytes, sendBytes.Length, new IPEndPoint(DrateViaProgrammer.DrateViaProgrammerDiscoverAddress, DrateViaProgrammer.DrateViaProgrammerNetworkPort));
                }
                catch (Exception)
                {
                }
                // Cleared whether or not the send worked, which ends the starting phase seen by
                // IsRunning and by the re-entry guard in Start.
                isStarting = false;
            }

            /// <summary>
            /// Beendet die Überwachung
            /// </summary>
            public void Stop()
            {
                if (udpClient != null)
                {
                    // Closing the socket makes a Receive call blocked on it fail, which lets the
                    // receive loop reach its cancellation check.
                    udpClient.Close();
                    udpClient.Dispose();
                }

                if (threadReceive != null)
                {
                    try
                    {
                        // Exceptions from Abort, which some runtimes do not support, are swallowed
                        // so Stop always finishes.
                        threadReceive.Abort();
                    }
                    catch (Exception) { }
                }
            }

            /// <summary>
            /// Rufung überwachen
            /// Thread
            /// </summary>
            private void Receive()
            {
                // Without a socket the thread ends at once.
                if (udpClient != null)
                {
                    // Receive overwrites this endpoint with each datagram's sender, so the initial
                    // value only serves as the ref argument.
                    IPEndPoint remoteIPEndPoint = new IPEndPoint(IPAddress.Any, DrateViaProgrammer.DrateViaProgrammerNetworkPort);

                    while (!DiscoveringCancellationTokenSource.Token.IsCancellationRequested)
                    {
                        try
                        {
                            // Blocks until a datagram arrives. A closed socket or a malformed
                            // reply throws, is ignored, and the loop goes on to its cancellation
                            // check.
                            string data = Encoding.ASCII.GetString(udpClient.Receive(ref remoteIPEndPoint));

                            // Bezeichnung aus erste Zeile lesen
                            string deviceName = "";
                            // The greedy group takes everything on the line before "SNo:". Match 0
                            // includes "SNo:", so cutting 5 characters drops the marker plus the
                            // one character before it: "Name SNo:" gives "Name".
                            Match snRegExMatch = Regex.Match(data, @"(.*)SNo:");
                            if (snRegExMatch.Success)
                            {
                                deviceName = snRegExMatch.Groups[0].Value.Substring(0, snRegExMatch.Groups[0].Value.Length - 5);
                            }

                            // Seriennummer
                            string serial = "";
                            // Match 0 starts with "SNo: ", so Substring(5) leaves only the serial
                            // token, as "SNo: AB12" gives "AB12".
                            snRegExMatch = Regex.Match(data, @"SNo: ([A-Za-z0-9.]+)");
                            if (snRegExMatch.Success)
                            {
                                serial = snRegExMatch.Groups[0].Value.Substring(5);
                            }

                            // Firmware
                            string firmware = "";
                            Match firmwareRegExMatch = Regex.Match(data, @"Fw: ([A-Za-z0-9.]+)");
                            if (firmwareRegExMatch.Success)
                            {
                                // Match 0 starts with "Fw: ", so Substring(4) leaves the version
                                // token; the hardware field below is cut the same way.
                                firmware = firmwareRegExMatch.Groups[0].Value.Substring(4);
                            }

                            // Hardware Version
                            string hardware = "";
                            Match hardwareRegExMatch = Regex.Match(data, @"Hw: ([A-Za-z0-9.]+)");
                            if (hardwareRegExMatch.Success)
                            {
                                hardware = hardwareRegExMatch.Groups[0].Value.Substring(4);
                            }

                            // A reply counts as a programmer only if both firmware and hardware
                            // were found. Name and serial may still be empty.
                            if (!string.IsNullOrEmpty(firmware) && !string.IsNullOrEmpty(hardware))
                            {
                                DrateViaProgrammer.DeviceInformation deviceInformation = new DrateViaProgrammer.DeviceInformation(deviceName, serial, firmware, hardware);
                                // The device is registered under the address the datagram actually
                                // came from, not under any address text inside it.
                                DrateViaProgrammer.GetInstance(new DrateViaProgrammerNetworkListener(remoteIPEndPoint.Address), deviceInformation);
                            }
                        }
                        catch (Exception)
                        { }

                        if (DiscoveringCancellationTokenSource.Token.IsCancellationRequested)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gateway-Discover
        /// </summary>
        private class GatewayDiscoverListener
        {
            /// <summary>
            /// IpAddress
            /// </summary>
            public IPAddress IpAddress { get; }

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
            /// Discovern erfollgreich
            /// </summary>
            private bool found;

            /// <summary>
            /// Lesecache
            /// </summary>
            private Queue<byte> dataReaderBuffer = new Queue<byte>();

            /// <summary>
            /// CancellationToken
            /// </summary>
            private CancellationTokenSource cancellationToken;

            /// <summary>
            /// GatewayDiscover erstellen
            /// </summary>
            /// <param name="address"></param>
            public GatewayDiscoverListener(IPAddress address)
            {
                IpAddress = address;
            }

            /// <summary>
            /// Gestartet
            /// </summary>
            public async void Start()
            {
                // Gateway probes are not started after discovery has been cancelled.
                if (DiscoveringCancellationTokenSource.Token.IsCancellationRequested)
                {
                    return;
                }

                // Disposes the cancellation source of a previous probe before a new one replaces
                // it.
                Stop();

                try
                {
                    // Als nicht gefunden melden
                    found = false;

                    // Für Timeout beim Connect
                    cancellationToken = new CancellationTokenSource();
                    // The same source bounds the whole probe: connect, request and waiting for a
                    // reply all end after at most 3 seconds.
                    cancellationToken.CancelAfter(3000);

                    tcpClient = new TcpClient();
                    try
                    {
                        // Connects to the programmer port on the gateway address. A refused or
                        // failed connection is swallowed, and the probe then just waits out the
                        // timeout with found still false.
                        await tcpClient.ConnectAsync(IpAddress, DrateViaProgrammer.DrateViaProgrammerNetworkPort);

                        tcpClientStream = tcpClient.GetStream();
                        threadReceive = new System.Threading.Thread(Receive);
                        threadReceive.Start();

                        // Sends one request framed by 0x02 and 0x03, the same delimiters Receive
                        // uses to cut replies; the write is not awaited.
                        tcpClientStream.WriteAsync(new byte[] { 0x02, 0xFE, 0xFE, 0x00, 0x03 }, 0, 5);
                    }
                    catch (Exception) { }

                    // Blocks until the source is cancelled, either by the 3-second timer or by
                    // Receive after a valid reply.
                    try
                    {
                        // Warten bis abbrechen Timeout
                        WaitHandle.WaitAny(new WaitHandle[] { cancellationToken.Token.WaitHandle });
                    }
                    catch (Exception)
                    {
                    }

                    tcpClient.Dispose();            // steht auch als Auswertung

                    // Thread schließen
                    threadReceive.Interrupt();

                    // found is only set by Receive on a well-formed frame. In that case the
                    // gateway address is registered without device information.
                    if (found)
                    {
                        DrateViaProgrammer.GetInstance(new DrateViaProgrammerNetworkListener(IpAddress), null);
                    }
                }
                catch (Exception)
                {
                    // Any unexpected failure disposes the cancellation source.
                    Stop();
                }
            }

            /// <summary>
            /// Empfängt Bytes
            /// Thread
            /// </summary>
            private void Receive()
            {
                try
                {
                    // Polls the probe's own source, so the loop ends on the timeout or after a
                    // valid reply.
                    while (!cancellationToken.Token.IsCancellationRequested)
                    {
                        try
                        {
                            // A new buffer of the socket's receive size is filled by a blocking
                            // read. Only the bytesRead bytes are copied and scanned.
                            byte[] bytes = new byte[tcpClient.ReceiveBufferSize];
                            int bytesRead = tcpClientStream.Read(bytes, 0, bytes.Length);

                            if (bytesRead > 0)
                            {
                                byte[] data = new byte[bytesRead];
                                Array.Copy(bytes, data, bytesRead);

                                foreach (byte datum in data)
                                {
                                    switch (datum)
                                    {
                                        // A start byte discards anything collected so far, so a
                                        // frame always begins empty.
                                        case 0x02: // Erstes Zeichen einer Nachricht
                                                   // Puffer leeren
                                            dataReaderBuffer.Clear();
                                            break;
                                        case 0x03: // Letztes Zeichen einer Nachricht
                                                   // Mindestnachricht restet oder Version
                                            try
                                            {
                                                byte[] cacheData = dataReaderBuffer.ToArray();

                                                // The frame body is ASCII hex: four characters, then
                                                // two giving a byte count. For "ABCD02" followed by
                                                // four more characters the count is 2, and 10
                                                // characters equals 6 + 2 * 2, so the reply is
                                                // accepted.
                                                var req = Int32.Parse(string.Format("{0}{1}{2}{3}",
                                                    Convert.ToChar(cacheData[0]), Convert.ToChar(cacheData[1]), Convert.ToChar(cacheData[2]), Convert.ToChar(cacheData[3])), NumberStyles.HexNumber);
                                                var datalen = Int32.Parse(string.Format("{0}{1}", Convert.ToChar(cacheData[4]), Convert.ToChar(cacheData[5])), NumberStyles.HexNumber);

                                                // Bodies shorter than six characters throw on
                                                // indexing or parsing and are silently ignored, as
                                                // are bodies whose length does not match the count.
                                                if (cacheData.Length == (6 + datalen * 2))
                                                {
                                                    found = true;
                                                    // Cancelling releases the WaitAny in Start, so a
                                                    // successful probe finishes without waiting the full
                                                    // 3 seconds.
                                                    cancellationToken.Cancel();
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            // Puffer leeren
                                            dataReaderBuffer.Clear();
                                            break;
                                        default:
                                            // den vorhandenen Puffer als Binary auswerten
                                            dataReaderBuffer.Enqueue(datum);
                                            break;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A read error stops the loop only if the connection is gone;
                            // otherwise reading continues.
                            Console.WriteLine(e.Message);
                            if (!tcpClient.Connected)
                            {
                                cancellationToken.Cancel();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    Stop();
                }
            }

            /// <summary>
            /// Thread beenden
            /// </summary>
            public void Stop()
            {
                // Only disposes the source; it does not cancel it.
                if (cancellationToken != null)
                {
                    cancellationToken.Dispose();
                }
            }
        }

        /// <summary>
        /// MdnsDiscover
        /// </summary>
        private class MdnsDiscoverListener
        {
            /// <summary>
            /// Abbrechen
            /// </summary>
            private CancellationTokenSource cancellationToken;

            public MdnsDiscoverListener()
            {
            }

            /// <summary>
            /// Gestartet
            /// </summary>
            public async void Start()
            {
                // Disposes the source of a previous query before creating a new one.
                Stop();

                cancellationToken = new CancellationTokenSource();

                try
                {
                    // Queries the service type with 2 retries 2000 ms apart and calls PspDetected
                    // for each host that answers. Errors, including cancellation, are ignored.
                    await ZeroconfResolver.ResolveAsync("_soldera-psp._tcp.local.", TimeSpan.Zero, 2, 2000, PspDetected, cancellationToken.Token);
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Programmer entdeckt
            /// </summary>
            /// <param name="zeroconfHost"></param>
            private void PspDetected(IZeroconfHost zeroconfHost)
            {
                // Each resolved host becomes a network listener on its reported address without
                // device information. IPAddress.Parse throws if that text is not a valid address.
                DrateViaProgrammer.GetInstance(new DrateViaProgrammerNetworkListener(IPAddress.Parse(zeroconfHost.IPAddress)), null);
            }

            /// <summary>
            /// Beendet die Überwachung
            /// </summary>
            public void Stop()
            {
                if (cancellationToken != null)
                {
                    cancellationToken.Dispose();
                }
            }
        }

        /// <summary>
        /// CancellationToken
        /// </summary>
        public static CancellationTokenSource DiscoveringCancellationTokenSource { get; private set; }

        /// <summary>
        /// IP-Seiten für weitere Discover
        /// </summary>
        private List<IPAddress> networkDiscoverIPAddresses;

        /// <summary>
        /// Networkdiscover starten
        /// </summary>
        /// <returns></returns>
        public async Task<bool> StartDiscovering()
        {
            // Every start creates a new static source. Listener classes read it directly, so it
            // must exist before any of them starts.
            DiscoveringCancellationTokenSource = new CancellationTokenSource();

            // MDNS-Discover starten
            MdnsDiscoverListener mdnsDiscoverListener = new MdnsDiscoverListener();
            // Every listener gets a stop handler on this event. Handlers accumulate, so one
            // StopDiscovering reaches all listeners created so far.
            StopNetworkDiscovering += (sender, e) =>
            {
                mdnsDiscoverListener.Stop();
            };
            // mDNS runs on its own thread alongside the interface scan.
            new System.Threading.Thread(mdnsDiscoverListener.Start).Start();

            // Subnetbroadcast Discover starten
            networkDiscoverIPAddresses = new List<IPAddress>();
            // The method never awaits, so it runs on the calling thread and only returns once
            // discovery or the app is cancelled.
            while (!DiscoveringCancellationTokenSource.IsCancellationRequested && !App.AppRunning.IsCancellationRequested)
            {
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // WLAN, Ethernet und Android "Unknown" (Tether)
                    if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                        networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                        (Device.RuntimePlatform == Device.Android && networkInterface.NetworkInterfaceType == 0))
                    {
                        // Only interfaces that are up are scanned; NetworkInterfaceType value 0 is
                        // Unknown, admitted on Android only.
                        if (networkInterface.OperationalStatus == OperationalStatus.Up)
                        {
                            IPInterfaceProperties adapterProperties = networkInterface.GetIPProperties();
                            // IPAdresse
                            foreach (UnicastIPAddressInformation unicastIPAddressInformation in adapterProperties.UnicastAddresses)
                            {
                                // Only IPv4 addresses are used, and each only once across all
                                // rounds. The list is shared with gateway addresses, so a gateway
                                // equal to a local address is not probed.
                                if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork && !networkDiscoverIPAddresses.Contains(unicastIPAddressInformation.Address))
                                {
                                    // Cancellation in the middle of a scan returns false;
                                    // cancellation between rounds leads to true.
                                    if (DiscoveringCancellationTokenSource.Token.IsCancellationRequested || App.AppRunning.IsCancellationRequested)
                                    {
                                        return false;
                                    }
                                    networkDiscoverIPAddresses.Add(unicastIPAddressInformation.Address);
                                    NetworkDiscoverListener networkDiscoverListener = new NetworkDiscoverListener(unicastIPAddressInformation.Address);
                                    StopNetworkDiscovering += (sender, e) =>
                                    {
                                        networkDiscoverListener.Stop();
                                    };
                                    // NetworkDiscoverListener.Start blocks with its own
                                    // send-and-wait loop, so each one needs its own thread.
                                    new System.Threading.Thread(networkDiscoverListener.Start).Start();
                                }
                            }
                            // Gatewaydiscover
                            foreach (GatewayIPAddressInformation gatewayIPAddressInformation in adapterProperties.GatewayAddresses)
                            {
                                // Gateways get a single TCP probe each, since their addresses
                                // enter the same list and are never started twice.
                                if (gatewayIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork && !networkDiscoverIPAddresses.Contains(gatewayIPAddressInformation.Address))
                                {
                                    if (DiscoveringCancellationTokenSource.Token.IsCancellationRequested || App.AppRunning.IsCancellationRequested)
                                    {
                                        return false;
                                    }
                                    networkDiscoverIPAddresses.Add(gatewayIPAddressInformation.Address);
                                    GatewayDiscoverListener gatewayDiscoverListener = new GatewayDiscoverListener(gatewayIPAddressInformation.Address);
                                    StopNetworkDiscovering += (sender, e) =>
                                    {
                                        gatewayDiscoverListener.Stop();
                                    };
                                    // Each gateway probe runs on its own thread and ends after a
                                    // reply or 3 seconds.
                                    new System.Threading.Thread(gatewayDiscoverListener.Start).Start();
                                }
                            }
                        }
                    }
                }

                // Warten bis Discover beendet wird.
                for (int i = 0; i < 30; i++)
                {
                    // Waits up to 30 seconds in one-second steps, then scans again so that
                    // interfaces or addresses that came up meanwhile are picked up.
                    Thread.Sleep(1000);
                    if (DiscoveringCancellationTokenSource.Token.IsCancellationRequested)
                    {
                        break;
                    }
                    if (App.AppRunning.IsCancellationRequested)
                    {
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Beendet die Überwachung
        /// </summary>
        public async Task<bool> StopDiscovering()
        {
            // The source is null if discovery was never started, and then there is nothing to
            // cancel.
            if (DiscoveringCancellationTokenSource != null)
            {
                DiscoveringCancellationTokenSource.Cancel();
            }

            // Raising the event runs every collected stop handler, which closes sockets and
            // disposes cancellation sources.
            OnStopNetworkDiscovering(new System.EventArgs());

            return true;
        }

        /// <summary>
        /// Ereignis Network-Discover beenden
        /// </summary>
        public event EventHandler<System.EventArgs> StopNetworkDiscovering;

        /// <summary>
        /// Ereignis OnStopNetworkDiscovering
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnStopNetworkDiscovering(System.EventArgs e)
        {
            StopNetworkDiscovering?.Invoke(this, e);
        }
    }
}
