using Newtonsoft.Json;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// A decoder model as the product service lists it. The list holds the short records;
    /// <see cref="Load"/> fills the rest (CVs, CV descriptions, features) from the model's own url.
    /// CV keys are two bytes joined by a comma, with base64 values.
    /// </summary>
    public class DecoderModel
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "manufacturer")]
        public string Manufacturer { get; set; }
        [JsonProperty(PropertyName = "model")]
        public string Model { get; set; }
        [JsonProperty(PropertyName = "model_as_sound")]
        public string ModelAsSound { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "class")]
        public string Class { get; set; }
        [JsonProperty(PropertyName = "articlenumber")]
        public string Articlenumber { get; set; }
        [JsonProperty(PropertyName = "socket")]
        public Socket Socket { get; set; }
        [JsonProperty(PropertyName = "cvs")]
        public Dictionary<string, string> CVs { get; set; }
        [JsonProperty(PropertyName = "cv_descriptions")]
        public Dictionary<string, TranslationDictionary> CvDescriptions { get; set; }
        [JsonProperty(PropertyName = "firmware")]
        public Software Firmware { get; set; }
        [JsonProperty(PropertyName = "features")]
        public Dictionary<string, bool> Features { get; set; }

        public static string Url { get; } = WebService.Url + "decodermodel";

        /// <summary>
        /// Returns the server's updated_at stamp, or an empty string on any failure.
        /// </summary>
        public static async Task<string> GetStatus(CancellationTokenSource cts)
        {
            HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 10) };
            try
            {
                HttpResponseMessage response = await client.GetAsync(Url + "/" + "status", cts.Token);
                DecoderModelStatus status = JsonConvert.DeserializeObject<DecoderModelStatus>(await response.Content.ReadAsStringAsync());
                return status.UpdatedAt;
            }
            catch (Exception) { }
            return string.Empty;
        }

        private class DecoderModelStatus
        {
            [JsonProperty("updated_at")]
            public string UpdatedAt { get; private set; }
        }

        /// <summary>
        /// The list of short records. A failed request throws to the caller.
        /// </summary>
        public static async Task<DecoderModel[]> LoadData()
        {
            HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 60) };
            HttpResponseMessage response = await client.GetAsync(Url);
            return JsonConvert.DeserializeObject<DecoderModel[]>(await response.Content.ReadAsStringAsync()) ?? new DecoderModel[0];
        }

        /// <summary>
        /// Fills this record from the full record of its id. Returns false, and keeps what it had,
        /// when the request or the parse fails.
        /// </summary>
        public async Task<bool> Load()
        {
            try
            {
                HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 60) };
                HttpResponseMessage response = await client.GetAsync(Url + "/" + Id);
                DecoderModel full = JsonConvert.DeserializeObject<DecoderModel>(await response.Content.ReadAsStringAsync());
                if (full == null)
                    return false;
                Manufacturer = full.Manufacturer ?? Manufacturer;
                Model = full.Model ?? Model;
                ModelAsSound = full.ModelAsSound ?? ModelAsSound;
                Name = full.Name ?? Name;
                Class = full.Class ?? Class;
                Articlenumber = full.Articlenumber ?? Articlenumber;
                Socket = full.Socket ?? Socket;
                CVs = full.CVs ?? CVs;
                CvDescriptions = full.CvDescriptions ?? CvDescriptions;
                Firmware = full.Firmware ?? Firmware;
                Features = full.Features ?? Features;
                return true;
            }
            catch (Exception) { }
            return false;
        }
    }
}
