/*
 * Configures a station's WiFi. It covers the general on/off switch, signal power with bounds and a
 * multiplier, and three modes: infrastructure, ad hoc and client. Each mode has an SSID, optional
 * encryption with a passphrase, and, for infrastructure and ad hoc, a channel chosen manually or
 * automatically. Has flags tell which settings the station offers. WiFiStoreConfiguration saves
 * the settings asynchronously.
 */
using System.Threading.Tasks;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IWiFiConfiguration
    {
        public bool HasWiFiConfiguration { get; }

        // General engine state
        public bool CanWiFiEnabled { get; }
        /// <summary>
        /// CanWiFiEnabled tells whether this switch can be used, while HasWiFiConfiguration covers
        /// the whole feature.
        /// </summary>
        public bool IsWiFiEnabled { get; set; }

        // WiFi signal power
        public bool HasWifiSignalPower { get; }
        public byte WifiSignalPower { get; set; }
        public byte WifiSignalPowerMinimum { get; }
        public byte WifiSignalPowerMaximum { get; }
        /// <summary>
        /// WifiSignalPowerMinimum and WifiSignalPowerMaximum above are the byte bounds for
        /// WifiSignalPower, and this scale factor goes with them.
        /// </summary>
        public double WifiSignalPowerMultiplier { get; }

        // WiFi infrastructure
        public bool HasWiFiInfrastructure { get; }
        public bool IsWiFiInfrastructureEnabled { get; set; }
        /// <summary>
        /// SSID and passphrase strings may be null, so callers must handle the unset case.
        /// </summary>
        public string? WiFiInfrastructureSsid { get; set; }

        public bool HasWiFiInfrastructureEncryption { get; }
        public bool IsWiFiInfrastructureEncryptionEnabled { get; set; }
        public string? WiFiInfrastructureEncryptionPassphrase { get; set; }

        public bool HasWiFiInfrastructureChannel { get; }
        public bool HasWiFiInfrastructureAutoChannel { get; }
        public bool IsWiFiInfrastructureAutoChannel { get; set; }
        /// <summary>
        /// Lists the byte channels offered for WiFiInfrastructureChannel, which goes with the
        /// auto-channel switch.
        /// </summary>
        public byte[] WiFiInfrastructureChannelOptions { get; }
        public byte WiFiInfrastructureChannel { get; set; }

        // WiFi ad hoc
        public bool IsWiFiAdHocEnabled { get; set; }
        public bool HasWiFiAdHoc { get; }
        public string? WiFiAdHocSsid { get; set; }

        public bool HasWiFiAdHocEncryption { get; }
        public bool IsWiFiAdHocEncryptionEnabled { get; set; }
        public string? WiFiAdHocEncryptionPassphrase { get; set; }

        public bool HasWiFiAdHocChannel { get; }
        public bool HasWiFiAdHocAutoChannel { get; }
        public bool IsWiFiAdHocAutoChannel { get; set; }
        /// <summary>
        /// Lists the byte channels offered for WiFiAdHocChannel.
        /// </summary>
        public byte[] WiFiAdHocChannelOptions { get; }
        public byte WiFiAdHocChannel { get; set; }

        // WiFi client
        public bool IsWiFiClientEnabled { get; set; }
        /// <summary>
        /// Client mode has no channel settings, unlike infrastructure and ad hoc.
        /// </summary>
        public bool HasWiFiClient { get; }
        public string? WiFiClientSsid { get; set; }

        public bool HasWiFiClientEncryption { get; }
        public bool IsWiFiClientEncryptionEnabled { get; set; }
        public string? WiFiClientEncryptionPassphrase { get; set; }

        /// <summary>
        /// Saves the WiFi settings and returns a bool result.
        /// </summary>
        public Task<bool> WiFiStoreConfiguration();
        /// <summary>
        /// Read-only flag that the view checks after storing to decide whether to go back to the
        /// main screen.
        /// </summary>
        public bool AfterStoreConfigurationGoBackToMainScreen { get; }
    }
}
