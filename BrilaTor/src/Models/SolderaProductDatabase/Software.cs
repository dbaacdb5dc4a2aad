/*
 * Models software entries that each carry a master and a dev channel version and update. LoadData
 * fetches and deserializes the list, then links every Update back to its owning Software.
 * DownloadData relies on that link to build its request URL and checks the payload against Hash
 * before caching it. GetStatus reads a single updated_at stamp. Every network or parse failure is
 * swallowed and turned into an empty string, an empty array or null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BrilaTor.Helpers;
using BrilaTor.Translation;
using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.SolderaProductDatabase {
    public class Software {
        public Software() { }
        public Software(string id) {
            Id = id;
        }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; private set; }
        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; private set; }
        [JsonProperty(PropertyName = "description")]
        public TranslationDictionary Description { get; private set; }
        [JsonProperty(PropertyName = "url")]
        public string SoftwareUrl { get; private set; }
        [JsonProperty(PropertyName = "version")]
        [JsonConverter(typeof(VersionConverter))]
        public Version MasterChannelVersion { get; private set; }
        [JsonProperty(PropertyName = "version-dev")]
        [JsonConverter(typeof(VersionConverter))]
        public Version DevChannelVersion { get; private set; }

        [JsonProperty("update")]
        public Update MasterChannelUpdate { get; private set; }

        [JsonProperty("update-dev")]
        public Update DevChannelUpdate { get; private set; }

        public override string ToString() {
            return Name.Translation;
        }
        public static string Url { get; } = WebService.Url + "software";

        /// <summary>
        /// Requests Url + "/status" with a 10 second timeout. A timeout, a cancellation or
        /// unreadable JSON all end in string.Empty, never an exception.
        /// </summary>
        public static async Task<string> GetStatus(CancellationTokenSource cts) {
            HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 10) };
            try {
                HttpResponseMessage response = await client.GetAsync(Url + "/" + "status", cts.Token);
                string json = await response.Content.ReadAsStringAsync();
                SoftwareStatus softwareStatus = JsonConvert.DeserializeObject<SoftwareStatus>(json);
                return softwareStatus.UpdatedAt;                
            } catch (Exception) { }
            return string.Empty;
        }

        /// <summary>
        /// Holds only the updated_at field of the status response.
        /// </summary>
        private class SoftwareStatus { 
            [JsonProperty("updated_at")]
            public string UpdatedAt { get; private set; }
        }

        public static async Task<Software[]> LoadData(CancellationTokenSource cts) {
            // Starting from an empty array means a failed request returns zero items instead of
            // throwing.
            Software[] softwares = new Software[0];
            try {
                HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 30) };
                HttpResponseMessage response = await client.GetAsync(Url, cts.Token);
                string json = await response.Content.ReadAsStringAsync();

                softwares = JsonConvert.DeserializeObject<Software[]>(json);
                // Update.Software is ignored by JSON, so it must be set here. DownloadData
                // dereferences it, and an Update that did not come through LoadData has it null.
                for (int i = 0; i < softwares.Length; i++) {
                    if (softwares[i].MasterChannelUpdate != null)
                        softwares[i].MasterChannelUpdate.Software = softwares[i];
                    if (softwares[i].DevChannelUpdate != null)
                        softwares[i].DevChannelUpdate.Software = softwares[i];
                }
            } catch (Exception) { }
            return softwares;
        }

        public class Update {

            [JsonIgnore]
            public Software Software { get; set; }

            [JsonProperty(PropertyName = "date")]
            [JsonConverter(typeof(IsoDateTimeConverter))]
            public DateTime Date { get; private set; }
            [JsonProperty(PropertyName = "version")]
            [JsonConverter(typeof(VersionConverter))]
            public Version Version { get; private set; }
            [JsonProperty(PropertyName = "description")]
            public TranslationDictionary Description { get; private set; }

            /// <summary>
            /// True only when a non-empty data field decoded as Base64.
            /// </summary>
            [JsonIgnore]
            public bool HasData { get { return data != null; } }
            private byte[] data;
            [JsonProperty(PropertyName = "data")]
            public string Data { 
                // Re-encodes the stored bytes, so a value that was decoded reads back as
                // equivalent Base64.
                get {
                    if (data == null) return string.Empty;
                    return Convert.ToBase64String(data);
                }
                // An empty value clears the bytes. Invalid Base64 is ignored, which leaves data as
                // it was before the call.
                private set {
                    if (string.IsNullOrEmpty(value)) {
                        data = null;
                        return;
                    }
                    try {
                        data = Convert.FromBase64String(value);
                    } catch (Exception) { }
                }
            }

            [JsonProperty(PropertyName = "hash")]
            public string Hash { get; private set; }

            /// <summary>
            /// Runs the async body synchronously through AsyncHelpers.RunSync. Embedded or
            /// previously verified bytes are returned at once, without a request or a hash check.
            /// Any other result is null or bytes whose hash matched.
            /// </summary>
            public byte[] DownloadData(CancellationTokenSource cts) {
                return AsyncHelpers.RunSync(async () => {
                    if (data != null) return data;
                    byte[] downloadedData = null;
                    using (HttpClient client = new HttpClient()) {
                        try {
                            // Allows up to five minutes for the download.
                            client.Timeout = new TimeSpan(0, 5, 0);
                            // The channel is chosen by reference equality with the owner's
                            // MasterChannelUpdate. For an owner with Id "abc", the request goes to
                            // Url/abc/master for the master update and Url/abc/dev for any other.
                            string url = $"{Software.Url}/{Software.Id}/{(Software.MasterChannelUpdate == this ? "master" : "dev")}";
                            HttpResponseMessage response = await client.GetAsync(url, cts.Token);
                            downloadedData = await response.Content.ReadAsByteArrayAsync();
                        } catch (Exception) { return null; }
                    }

                    if (downloadedData != null) {
                        // When cancellation is requested after the bytes arrive, they are
                        // discarded and null is returned.
                        if (!cts.IsCancellationRequested) {

                            using (MD5 md5 = MD5.Create()) {
                                byte[] hashBytes = md5.ComputeHash(downloadedData);
                                StringBuilder sb = new StringBuilder();
                                // Each hash byte becomes two lowercase hex digits, so 0x0a then
                                // 0xff gives "0aff". A full digest gives 32 characters.
                                for (int i = 0; i < hashBytes.Length; i++) {
                                    sb.Append(hashBytes[i].ToString("x2"));
                                }
                                // Hash must be exactly "md5:" followed by the 32 lowercase hex
                                // digits. This is a case-sensitive comparison.
                                if (Hash.Equals("md5:" + sb.ToString().ToLower())) {
                                    // Caches only verified bytes, so later calls skip the network.
                                    data = downloadedData;
                                    return downloadedData;
                                }
                            }
                        }
                    }
                    // Reached when the download is cancelled or the hash does not match.
                    return null;
                });
            }
        }
    }    
}
