using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// A decoder manufacturer as the product service lists it.
    /// </summary>
    public class Manufacturer
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "updated_at")]
        public string UpdatedAt { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "country")]
        public string Country { get; set; }

        public static string Url { get; } = WebService.Url + "manufacturer";

        /// <summary>
        /// Returns the server's updated_at stamp, or an empty string on any failure.
        /// </summary>
        public static async Task<string> GetStatus(CancellationTokenSource cts)
        {
            HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 10) };
            try
            {
                HttpResponseMessage response = await client.GetAsync(Url + "/" + "status", cts.Token);
                ManufacturerStatus status = JsonConvert.DeserializeObject<ManufacturerStatus>(await response.Content.ReadAsStringAsync());
                return status.UpdatedAt;
            }
            catch (Exception) { }
            return string.Empty;
        }

        private class ManufacturerStatus
        {
            [JsonProperty("updated_at")]
            public string UpdatedAt { get; private set; }
        }

        /// <summary>
        /// The whole list. A failed request throws to the caller.
        /// </summary>
        public static async Task<Manufacturer[]> Load()
        {
            HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 60) };
            HttpResponseMessage response = await client.GetAsync(Url);
            return JsonConvert.DeserializeObject<Manufacturer[]>(await response.Content.ReadAsStringAsync()) ?? new Manufacturer[0];
        }
    }
}
