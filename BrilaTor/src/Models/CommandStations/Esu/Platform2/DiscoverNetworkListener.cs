using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.Esu.Platform2
{
    /// <summary>
    /// Looks for ESU platform stations: each address named in the setting ESU_DISCOVER_HOSTS
    /// (separated by ';' or ',', empty by default) is asked for its info object on port 15471;
    /// a station that answers is handed to Base.GetInstance (ECoS2 or SmartBox by its answer).
    /// </summary>
    internal static class DiscoverNetworkListener
    {
        public const string HostsSetting = "ESU_DISCOVER_HOSTS";
        public const int Port = 15471;

        private static CancellationTokenSource discovering;

        public static void DiscoverEsuDevices()
        {
            StopDiscovering();
            discovering = new CancellationTokenSource();
            CancellationToken token = discovering.Token;
            Task.Run(() => Discover(token));
        }

        public static void StopDiscovering()
        {
            discovering?.Cancel();
            discovering = null;
        }

        private static async Task Discover(CancellationToken token)
        {
            string setting = Environment.GetEnvironmentVariable(HostsSetting) ?? string.Empty;
            foreach (string host in setting.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (token.IsCancellationRequested || App.AppRunning.IsCancellationRequested)
                    return;
                if (!IPAddress.TryParse(host.Trim(), out IPAddress address))
                    continue;
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        await client.ConnectAsync(address, Port, token);
                        NetworkStream stream = client.GetStream();
                        byte[] request = Encoding.ASCII.GetBytes("get(1, info)\n");
                        await stream.WriteAsync(request, 0, request.Length, token);
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        StringBuilder answer = new StringBuilder();
                        string line;
                        while ((line = await reader.ReadLineAsync()) != null)
                        {
                            answer.AppendLine(line);
                            if (line.StartsWith("<END"))
                                break;
                        }
                        Dictionary<string, string> data = new Dictionary<string, string> { { "hostname", address.ToString() } };
                        foreach (Match match in Regex.Matches(answer.ToString(), @"(\w+)\[""?([^""\]]*)""?\]"))
                        {
                            string key = match.Groups[1].Value.ToLower();
                            if (key.EndsWith("version"))
                                key = key.StartsWith("hardware") ? "hardware" : "software";
                            else if (key.Contains("serial"))
                                key = "serial";
                            data[key] = match.Groups[2].Value;
                        }
                        if (answer.ToString().Contains("ECoS2"))
                            Base.GetInstance<EsuECoS2>(address, data);
                        else if (answer.Length > 0)
                            Base.GetInstance<DrateViaBox>(address, data);
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
