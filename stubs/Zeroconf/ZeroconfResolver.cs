// Stand-in for the Zeroconf package: resolves services announced on this machine instead of asking the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Zeroconf
{
    /// <summary>A host that offers a service.</summary>
    public interface IZeroconfHost
    {
        string DisplayName { get; }
        string Id { get; }
        string IPAddress { get; }
        IReadOnlyDictionary<string, IService> Services { get; }
    }

    /// <summary>One offered service of a host.</summary>
    public interface IService
    {
        string Name { get; }
        int Port { get; }
    }

    /// <summary>
    /// Finds hosts for a service type. The announced services are read from the environment
    /// variable ZEROCONF_SERVICES, or from the file it names with a leading '@': entries
    /// "service host[:port] [name]" separated by ';' or new lines, for example
    /// "_soldera-psp._tcp.local. 127.0.0.1:80 Programmer". Nothing is announced by default.
    /// </summary>
    public static class ZeroconfResolver
    {
        public const string SettingName = "ZEROCONF_SERVICES";

        public static async Task<IReadOnlyList<IZeroconfHost>> ResolveAsync(string protocol, TimeSpan scanTime = default, int retries = 2, int retryDelayMilliseconds = 2000, Action<IZeroconfHost> callback = null, CancellationToken cancellationToken = default)
        {
            List<IZeroconfHost> hosts = new List<IZeroconfHost>();
            foreach (var host in Announced().Where(h => h.Services.ContainsKey(Normalize(protocol))))
            {
                cancellationToken.ThrowIfCancellationRequested();
                hosts.Add(host);
                callback?.Invoke(host);
            }
            if (scanTime > TimeSpan.Zero)
                await Task.Delay(scanTime, cancellationToken);
            return hosts;
        }

        private static string Normalize(string protocol)
        {
            protocol = (protocol ?? string.Empty).Trim().ToLowerInvariant();
            return protocol.EndsWith(".") ? protocol : protocol + ".";
        }

        private static IEnumerable<IZeroconfHost> Announced()
        {
            string setting = Environment.GetEnvironmentVariable(SettingName);
            if (string.IsNullOrWhiteSpace(setting))
                yield break;
            if (setting.StartsWith("@"))
                setting = File.Exists(setting.Substring(1)) ? File.ReadAllText(setting.Substring(1)) : string.Empty;
            foreach (string entry in setting.Split(new[] { ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Trim().Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                    continue;
                string address = parts[1];
                int port = 0;
                int colon = address.LastIndexOf(':');
                if (colon > 0 && int.TryParse(address.Substring(colon + 1), out int parsedPort))
                {
                    port = parsedPort;
                    address = address.Substring(0, colon);
                }
                string name = parts.Length > 2 ? parts[2] : address;
                string service = Normalize(parts[0]);
                yield return new Host(name, address, new Dictionary<string, IService> { { service, new Service(service, port) } });
            }
        }

        private class Host : IZeroconfHost
        {
            public Host(string displayName, string address, IReadOnlyDictionary<string, IService> services)
            {
                DisplayName = displayName;
                IPAddress = address;
                Id = address;
                Services = services;
            }

            public string DisplayName { get; }
            public string Id { get; }
            public string IPAddress { get; }
            public IReadOnlyDictionary<string, IService> Services { get; }
        }

        private class Service : IService
        {
            public Service(string name, int port)
            {
                Name = name;
                Port = port;
            }

            public string Name { get; }
            public int Port { get; }
        }
    }
}
