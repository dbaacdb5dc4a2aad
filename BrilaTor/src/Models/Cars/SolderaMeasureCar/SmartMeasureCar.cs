using BrilaTor.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrilaTor.Models.Cars.SolderaMeasureCar
{
    /// <summary>
    /// A SOLDERA SmartMeasure car reached through an IMeasureCarConnection. The car sends ASCII
    /// text, one "Name=Value" pair a line, Name being the reading or setting below; each received
    /// value is stored and raises PropertyChanged under that name. A value not received stays null.
    /// </summary>
    public class SmartMeasureCar : INotifyPropertyChanged
    {
        public static string DrateViaMeasureCarSoftwareId { get; } = "95d52d58-7787-62c7-0ae3-328bb07d8a3f";
        public static ushort SmartMeasureCarNetworkPort { get; } = 55567;
        /// <summary>
        /// Where the network discover is sent: the address in the setting SMC_DISCOVER_ADDRESS (an
        /// environment variable, e.g. 127.0.0.1), else the broadcast address.
        /// </summary>
        public static IPAddress SmartMeasureCarDiscoverAddress { get; } = IPAddress.TryParse(Environment.GetEnvironmentVariable("SMC_DISCOVER_ADDRESS"), out IPAddress address) ? address : IPAddress.Broadcast;

        #region Static discover

        /// <summary>
        /// Every car found so far, in the order found.
        /// </summary>
        public static ObservableCollection<SmartMeasureCar> smartMeasureCars { get; } = new ObservableCollection<SmartMeasureCar>();

        public static event EventHandler<SmartMeasureCarFoundEventArgs> SmartMeasureCarFound;

        private static UdpClient discoverClient;
        private static readonly object smartMeasureCarsLock = new object();

        /// <summary>
        /// Keeps one car per connection name; a new one is added to smartMeasureCars and reported
        /// through SmartMeasureCarFound.
        /// </summary>
        public static SmartMeasureCar GetInstance(IMeasureCarConnection connection)
        {
            SmartMeasureCar smartMeasureCar;
            lock (smartMeasureCarsLock)
            {
                smartMeasureCar = smartMeasureCars.FirstOrDefault(c => c.Connection.Name == connection.Name);
                if (smartMeasureCar != null)
                {
                    return smartMeasureCar;
                }
                smartMeasureCar = new SmartMeasureCar(connection);
                smartMeasureCars.Add(smartMeasureCar);
            }
            SmartMeasureCarFound?.Invoke(smartMeasureCar, new SmartMeasureCarFoundEventArgs(smartMeasureCar));
            return smartMeasureCar;
        }

        /// <summary>
        /// Starts the platform search (USB), if one is registered, and the network search: "DISCOVER"
        /// is sent to SmartMeasureCarDiscoverAddress every 5 seconds; each car answers with its name.
        /// </summary>
        public static void Discover()
        {
            DependencyService.Get<IMeasureCarConnectionHandler>(DependencyFetchTarget.GlobalInstance)?.Discover();

            if (discoverClient != null)
            {
                return;
            }
            UdpClient client = new UdpClient(0) { EnableBroadcast = true };
            discoverClient = client;
            new Thread(() =>
            {
                while (client == discoverClient)
                {
                    try
                    {
                        IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                        byte[] data = client.Receive(ref sender);
                        string name = Encoding.ASCII.GetString(data).Trim();
                        // The pages list the cars found: a car is reported on the main thread; the empty datagram
                        // a closed (stopped) discovery's socket returns is none.
                        if (client == discoverClient && data.Length > 0)
                            Device.BeginInvokeOnMainThread(() => GetInstance(new UdpTransferClient(sender, name)));
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            new Thread(() =>
            {
                byte[] probe = Encoding.ASCII.GetBytes("DISCOVER\n");
                while (client == discoverClient)
                {
                    try
                    {
                        client.Send(probe, probe.Length, new IPEndPoint(SmartMeasureCarDiscoverAddress, SmartMeasureCarNetworkPort));
                    }
                    catch (Exception) { }
                    Thread.Sleep(5000);
                }
            }) { IsBackground = true }.Start();
        }

        public static void DiscoverStop()
        {
            DependencyService.Get<IMeasureCarConnectionHandler>(DependencyFetchTarget.GlobalInstance)?.Stop();

            var client = discoverClient;
            discoverClient = null;
            client?.Close();
        }

        #endregion

        #region INotify
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion

        public IMeasureCarConnection Connection { get; private set; }

        public SmartMeasureCar(IMeasureCarConnection connection)
        {
            Connection = connection;
            Connection.MeasureCarConnectionReceiveData += Connection_MeasureCarConnectionReceiveData;
        }

        public Task<bool> Connect() => Connection.Connect();

        public Task<bool> Disconnect() => Connection.Disconnect();

        #region Readings
        private ushort? address;
        public ushort? Address { get => address; private set => SetProperty(ref address, value); }
        private double? battery;
        public double? Battery { get => battery; private set => SetProperty(ref battery, value); }
        private ulong? distance;
        public ulong? Distance { get => distance; private set => SetProperty(ref distance, value); }
        private string firmware;
        public string Firmware { get => firmware; private set => SetProperty(ref firmware, value); }
        private double? grade;
        public double? Grade { get => grade; private set => SetProperty(ref grade, value); }
        private ushort? lokAddress;
        public ushort? LokAddress { get => lokAddress; private set => SetProperty(ref lokAddress, value); }
        private bool? lokAddressAuto;
        public bool? LokAddressAuto { get => lokAddressAuto; private set => SetProperty(ref lokAddressAuto, value); }
        private ushort? lokSpeed;
        public ushort? LokSpeed { get => lokSpeed; private set => SetProperty(ref lokSpeed, value); }
        private double? radius;
        public double? Radius { get => radius; private set => SetProperty(ref radius, value); }
        private double? slope;
        public double? Slope { get => slope; private set => SetProperty(ref slope, value); }
        private double? speed;
        public double? Speed { get => speed; private set => SetProperty(ref speed, value); }
        private string time;
        public string Time { get => time; private set => SetProperty(ref time, value); }
        private double? voltage;
        public double? Voltage { get => voltage; private set => SetProperty(ref voltage, value); }
        #endregion

        #region WiFi configuration
        private string wiFiInfrastructureSsid = string.Empty;
        public string WiFiInfrastructureSsid { get => wiFiInfrastructureSsid; set => SetProperty(ref wiFiInfrastructureSsid, value); }
        private string wiFiInfrastructureEncryptionPassphrase = string.Empty;
        public string WiFiInfrastructureEncryptionPassphrase { get => wiFiInfrastructureEncryptionPassphrase; set => SetProperty(ref wiFiInfrastructureEncryptionPassphrase, value); }
        private bool isWiFiInfrastructureAutoChannel;
        public bool IsWiFiInfrastructureAutoChannel { get => isWiFiInfrastructureAutoChannel; set => SetProperty(ref isWiFiInfrastructureAutoChannel, value); }
        private byte wiFiInfrastructureChannel;
        public byte WiFiInfrastructureChannel { get => wiFiInfrastructureChannel; set => SetProperty(ref wiFiInfrastructureChannel, value); }
        private string wiFiClientSsid = string.Empty;
        public string WiFiClientSsid { get => wiFiClientSsid; set => SetProperty(ref wiFiClientSsid, value); }
        private string wiFiClientEncryptionPassphrase = string.Empty;
        public string WiFiClientEncryptionPassphrase { get => wiFiClientEncryptionPassphrase; set => SetProperty(ref wiFiClientEncryptionPassphrase, value); }

        private TaskCompletionSource<bool> wifiConfigurationReceived;

        /// <summary>
        /// Sends "WIFI?" and waits up to 3 seconds for the car's WiFi lines; false when none came.
        /// </summary>
        public async Task<bool> ReadWifiConfiguration()
        {
            var received = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            wifiConfigurationReceived = received;
            if (!await Connection.SendCommand(Encoding.ASCII.GetBytes("WIFI?\n")))
            {
                return false;
            }
            return await Task.WhenAny(received.Task, Task.Delay(3000)) == received.Task;
        }

        /// <summary>
        /// Sends "WIFI" followed by the WiFi settings, one "Name=Value" line each.
        /// </summary>
        public Task<bool> WriteWifiConfiguration()
        {
            var text = new StringBuilder("WIFI\n");
            text.Append($"{nameof(WiFiInfrastructureSsid)}={WiFiInfrastructureSsid}\n");
            text.Append($"{nameof(WiFiInfrastructureEncryptionPassphrase)}={WiFiInfrastructureEncryptionPassphrase}\n");
            text.Append($"{nameof(IsWiFiInfrastructureAutoChannel)}={(IsWiFiInfrastructureAutoChannel ? 1 : 0)}\n");
            text.Append($"{nameof(WiFiInfrastructureChannel)}={WiFiInfrastructureChannel}\n");
            text.Append($"{nameof(WiFiClientSsid)}={WiFiClientSsid}\n");
            text.Append($"{nameof(WiFiClientEncryptionPassphrase)}={WiFiClientEncryptionPassphrase}\n");
            return Connection.SendCommand(Encoding.UTF8.GetBytes(text.ToString()));
        }
        #endregion

        /// <summary>
        /// Sends "FIRMWARE length" and then the image in blocks of 256 bytes, counting them in
        /// progressState; false when a send fails.
        /// </summary>
        public async Task<bool> UpdateFirmware(byte[] data, IProgressState progressState)
        {
            const int blockSize = 256;
            progressState.Total = (uint)((data.Length + blockSize - 1) / blockSize);
            progressState.Current = 0;
            if (!await Connection.SendCommand(Encoding.ASCII.GetBytes($"FIRMWARE {data.Length}\n")))
            {
                return false;
            }
            for (int offset = 0; offset < data.Length; offset += blockSize)
            {
                if (!await Connection.SendCommand(data.Skip(offset).Take(blockSize).ToArray()))
                {
                    return false;
                }
                progressState.Current++;
            }
            return true;
        }

        private void Connection_MeasureCarConnectionReceiveData(object sender, MeasureCarConnectionReceiveDataEventArgs e)
        {
            if (e.Data == null)
            {
                return;
            }
            bool hasWifi = false;
            var readings = new List<KeyValuePair<string, string>>();
            foreach (string line in Encoding.UTF8.GetString(e.Data).Split('\n'))
            {
                int separator = line.IndexOf('=');
                if (separator < 0)
                {
                    continue;
                }
                string name = line.Substring(0, separator).Trim();
                string value = line.Substring(separator + 1).TrimEnd('\r');
                if (name.Contains("WiFi"))
                {
                    hasWifi |= SetValue(name, value);
                }
                else
                {
                    readings.Add(new KeyValuePair<string, string>(name, value));
                }
            }
            if (hasWifi)
            {
                wifiConfigurationReceived?.TrySetResult(true);
            }
            // The pages bind the readings: they are stored, and their changes raised, on the main thread.
            if (readings.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() => readings.ForEach(reading => SetValue(reading.Key, reading.Value)));
            }
        }

        /// <summary>
        /// Stores one received value; returns true for a WiFi setting. Unknown names and values
        /// that don't parse are skipped.
        /// </summary>
        private bool SetValue(string name, string value)
        {
            var culture = CultureInfo.InvariantCulture;
            switch (name)
            {
                case nameof(Address): if (ushort.TryParse(value, NumberStyles.Integer, culture, out ushort a)) Address = a; break;
                case nameof(Battery): if (double.TryParse(value, NumberStyles.Float, culture, out double b)) Battery = b; break;
                case nameof(Distance): if (ulong.TryParse(value, NumberStyles.Integer, culture, out ulong d)) Distance = d; break;
                case nameof(Firmware): Firmware = value.Trim(); break;
                case nameof(Grade): if (double.TryParse(value, NumberStyles.Float, culture, out double g)) Grade = g; break;
                case nameof(LokAddress): if (ushort.TryParse(value, NumberStyles.Integer, culture, out ushort la)) LokAddress = la; break;
                case nameof(LokAddressAuto): LokAddressAuto = value.Trim() == "1"; break;
                case nameof(LokSpeed): if (ushort.TryParse(value, NumberStyles.Integer, culture, out ushort ls)) LokSpeed = ls; break;
                case nameof(Radius): if (double.TryParse(value, NumberStyles.Float, culture, out double r)) Radius = r; break;
                case nameof(Slope): if (double.TryParse(value, NumberStyles.Float, culture, out double sl)) Slope = sl; break;
                case nameof(Speed): if (double.TryParse(value, NumberStyles.Float, culture, out double sp)) Speed = sp; break;
                case nameof(Time): Time = value.Trim(); break;
                case nameof(Voltage): if (double.TryParse(value, NumberStyles.Float, culture, out double v)) Voltage = v; break;
                case nameof(WiFiInfrastructureSsid): WiFiInfrastructureSsid = value; return true;
                case nameof(WiFiInfrastructureEncryptionPassphrase): WiFiInfrastructureEncryptionPassphrase = value; return true;
                case nameof(IsWiFiInfrastructureAutoChannel): IsWiFiInfrastructureAutoChannel = value.Trim() == "1"; return true;
                case nameof(WiFiInfrastructureChannel): if (byte.TryParse(value, NumberStyles.Integer, culture, out byte c)) WiFiInfrastructureChannel = c; return true;
                case nameof(WiFiClientSsid): WiFiClientSsid = value; return true;
                case nameof(WiFiClientEncryptionPassphrase): WiFiClientEncryptionPassphrase = value; return true;
            }
            return false;
        }
    }
}
