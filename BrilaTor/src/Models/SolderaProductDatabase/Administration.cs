/*
 * Holds one administration entry read from the product database's JSON: an id, a translated name,
 * an icon and an abbreviation. The private setters are still filled on deserialization because
 * each property carries JsonProperty.
 */
using Newtonsoft.Json;
using BrilaTor.Translation;

namespace BrilaTor.Models.SolderaProductDatabase
{
    public class Administration
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; private set; }

        public Administration()
        {

        }

        public Administration(int id)
        {
            this.Id = id;
        }

        public Administration(int id, string icon)
        {
            this.Id = id;
            this.Icon = icon;
        }

        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; private set; }

        [JsonProperty(PropertyName = "icon")]
        public string Icon { get; private set; }

        [JsonProperty(PropertyName = "abbreviation")]
        public string Abbreviation { get; private set; }

        /// <summary>
        /// Reads Name.Translation, so Name must have been set, as deserialization does. The
        /// constructors leave Name null.
        /// </summary>
        public override string ToString()
        {
            return this.Name.Translation;
        }

        /// <summary>
        /// string.Format joins the two parts without adding a separator, so WebService.Url must
        /// already end with one.
        /// </summary>
        public static string Url { get; } = string.Format("{0}administration", WebService.Url);
    }
}
