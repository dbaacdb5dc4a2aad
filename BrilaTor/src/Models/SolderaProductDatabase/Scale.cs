/*
 * Holds one scale entry from the product database: a numeric id, a translated name, a code and an
 * icon, all filled by JSON deserialization. Url is the endpoint path that scale data is fetched
 * from.
 */
using Newtonsoft.Json;
using BrilaTor.Translation;

namespace BrilaTor.Models.SolderaProductDatabase {
    public class Scale{

        [JsonProperty(PropertyName = "id")]
        public int Id { get; private set; }

        public Scale() { }
        public Scale(int id) {
            Id = id;
        }
        /// <summary>
        /// Only Id and Icon are set here, so Name stays null.
        /// </summary>
        public Scale(int id, string icon) {
            Id = id;
            Icon = icon;
        }

        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; private set; }
        [JsonProperty(PropertyName = "code")]
        public string Code { get; private set; }
        [JsonProperty(PropertyName = "icon")]
        public string Icon { get; private set; }
        /// <summary>
        /// Needs Name to be filled, which only deserialization does. On an instance built by a
        /// constructor, Name.Translation throws a NullReferenceException.
        /// </summary>
        public override string ToString() {
            return Name.Translation;
        }
        /// <summary>
        /// "scale" is appended to WebService.Url with no separator added.
        /// </summary>
        public static string Url { get; } = WebService.Url + "scale";
    }
}
