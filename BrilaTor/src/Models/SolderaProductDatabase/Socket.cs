/*
 * Holds one socket entry from the product database: a numeric id, a translated name, an
 * auxiliaries count and an icon, all filled by JSON deserialization. Url is the endpoint path for
 * socket data.
 */
using Newtonsoft.Json;
using BrilaTor.Translation;

namespace BrilaTor.Models.SolderaProductDatabase {
    public class Socket{

        [JsonProperty(PropertyName = "id")]
        public int Id { get; private set; }

        public Socket() { }
        public Socket(int id) {
            Id = id;
        }
        /// <summary>
        /// Sets only Id and Icon. Name and Auxiliaries keep their defaults, null and 0.
        /// </summary>
        public Socket(int id, string icon) {
            Id = id;
            Icon = icon;
        }

        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; private set; }
        [JsonProperty(PropertyName = "auxiliaries")]
        public int Auxiliaries { get; private set; }
        [JsonProperty(PropertyName = "icon")]
        public string Icon { get; private set; }
        /// <summary>
        /// Reads Name.Translation, so it throws on an instance whose Name was never deserialized.
        /// </summary>
        public override string ToString() {
            return Name.Translation;
        }
        public static string Url { get; } = WebService.Url + "socket";
    }
}
