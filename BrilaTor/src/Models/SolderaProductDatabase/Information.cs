using Newtonsoft.Json;
using BrilaTor.Files;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// The information record of one product, as the product service gives it for a product
    /// number; the local table SolderaProductInformation is built from it.
    /// </summary>
    public class Information
    {
        [JsonProperty(PropertyName = "number")]
        public string[] Number { get; set; }
        [JsonProperty(PropertyName = "aliases")]
        public string[] Aliases { get; set; }
        [JsonProperty(PropertyName = "updated_at")]
        public string UpdatedAt { get; set; }
        [JsonProperty(PropertyName = "version")]
        public int Version { get; set; }
        [JsonProperty(PropertyName = "name_railcom")]
        public string NameRailcom { get; set; }
        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; set; }
        [JsonProperty(PropertyName = "is_sound")]
        public bool IsSound { get; set; }
        [JsonProperty(PropertyName = "has_light_controller")]
        public bool HasLightController { get; set; }
        [JsonProperty(PropertyName = "has_train_bus_controller")]
        public bool HasTrainBusController { get; set; }
        [JsonProperty(PropertyName = "is_function")]
        public bool IsFunction { get; set; }
        [JsonProperty(PropertyName = "decoder_generation")]
        public string DecoderGeneration { get; set; }
        [JsonProperty(PropertyName = "graphic")]
        public Graphic Graphic { get; set; }
        [JsonProperty(PropertyName = "schematic")]
        public Graphic Schematic { get; set; }
        [JsonProperty(PropertyName = "auxiliaries")]
        public Auxiliary[] Auxiliaries { get; set; }
        [JsonProperty(PropertyName = "equipments")]
        public Equipment[] Equipments { get; set; }
        [JsonProperty(PropertyName = "functionkeys")]
        public Dictionary<string, Functionkey> Functionkeys { get; set; }
        [JsonProperty(PropertyName = "soundslots")]
        public Dictionary<string, TranslationDictionary> Soundslots { get; set; }
        [JsonProperty(PropertyName = "configuration")]
        public LocomotiveProgrammingFile.DecoderBehavior Configuration { get; set; }
        [JsonProperty(PropertyName = "administration")]
        public string Administration { get; set; }
        [JsonProperty(PropertyName = "era")]
        public string Era { get; set; }
        [JsonProperty(PropertyName = "scale")]
        public string Scale { get; set; }
        [JsonProperty(PropertyName = "socket")]
        public string Socket { get; set; }
        [JsonProperty(PropertyName = "version_compatibility")]
        public VersionCompatibilityInfo[] VersionCompatibility { get; set; }

        public static string Url { get; } = WebService.Url + "productinformation";

        /// <summary>
        /// Returns the server's updated_at stamp, or an empty string on any failure.
        /// </summary>
        public static async Task<string> GetStatus(CancellationTokenSource cts)
        {
            HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 10) };
            try
            {
                HttpResponseMessage response = await client.GetAsync(Url + "/" + "status", cts.Token);
                InformationStatus status = JsonConvert.DeserializeObject<InformationStatus>(await response.Content.ReadAsStringAsync());
                return status.UpdatedAt;
            }
            catch (Exception) { }
            return string.Empty;
        }

        private class InformationStatus
        {
            [JsonProperty("updated_at")]
            public string UpdatedAt { get; private set; }
        }

        /// <summary>
        /// The record of one product number, or null on any failure.
        /// </summary>
        public static async Task<Information> GetItem(string number, CancellationTokenSource cts)
        {
            try
            {
                HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 60) };
                HttpResponseMessage response = await client.GetAsync(Url + "/" + Uri.EscapeDataString(number), cts.Token);
                return JsonConvert.DeserializeObject<Information>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Functions that are denied while all conditions hold.
        /// </summary>
        public class VersionCompatibilityInfo
        {
            [JsonProperty(PropertyName = "conditions")]
            public Condition[] Conditions { get; set; } = new Condition[0];
            [JsonProperty(PropertyName = "denied_functions")]
            public string[] DeniedFunctions { get; set; } = new string[0];

            public class Condition
            {
                [JsonProperty(PropertyName = "field")]
                public string Field { get; set; }
                [JsonProperty(PropertyName = "comparer")]
                public string Comparer { get; set; }
                [JsonProperty(PropertyName = "value")]
                public string Value { get; set; }
            }
        }
    }
}
