using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.Cars.SolderaMeasureCar
{
    /// <summary>
    /// A link to a measuring car over WiFi: one datagram per message, sent to and received from
    /// the car's address on SmartMeasureCar.SmartMeasureCarNetworkPort.
    /// </summary>
    public class UdpTransferClient : IMeasureCarConnection
    {
        private UdpClient udpClient;
        private Thread threadReceive;

        public IPEndPoint RemoteEndPoint { get; private set; }

        public UdpTransferClient(IPEndPoint remoteEndPoint, string name = null)
        {
            RemoteEndPoint = remoteEndPoint;
            Name = string.IsNullOrEmpty(name) ? remoteEndPoint.Address.ToString() : name;
        }

        public eMeasureCarConnectionType ConnectionType => eMeasureCarConnectionType.WiFi;

        public string Name { get; private set; }

        public bool IsConnected => udpClient != null;

        /// <summary>
        /// Opens the socket and sends "CONNECT", so the car sends its readings to this endpoint.
        /// </summary>
        public async Task<bool> Connect()
        {
            if (IsConnected)
            {
                return true;
            }
            try
            {
                udpClient = new UdpClient(0, RemoteEndPoint.AddressFamily);
                threadReceive = new Thread(Receive) { IsBackground = true };
                threadReceive.Start();
                return await SendCommand(Encoding.ASCII.GetBytes("CONNECT\n"));
            }
            catch (Exception)
            {
                udpClient = null;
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
            var client = udpClient;
            udpClient = null;
            client.Close();
            return true;
        }

        public async Task<bool> SendCommand(byte[] data)
        {
            var client = udpClient;
            if (client == null)
            {
                return false;
            }
            try
            {
                return await client.SendAsync(data, data.Length, RemoteEndPoint) == data.Length;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Receive thread: hands every datagram from the car to the receive event until the socket
        /// is closed.
        /// </summary>
        private void Receive()
        {
            var client = udpClient;
            while (client != null && client == udpClient)
            {
                try
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = client.Receive(ref sender);
                    if (sender.Address.Equals(RemoteEndPoint.Address))
                    {
                        OnMeasureCarConnectionReceiveData(data);
                    }
                }
                catch (Exception)
                {
                    if (client != udpClient)
                    {
                        break;
                    }
                }
            }
        }

        public event EventHandler<MeasureCarConnectionReceiveDataEventArgs> MeasureCarConnectionReceiveData;

        public void OnMeasureCarConnectionReceiveData(byte[] data = null)
        {
            MeasureCarConnectionReceiveData?.Invoke(this, new MeasureCarConnectionReceiveDataEventArgs(data));
        }
    }
}
