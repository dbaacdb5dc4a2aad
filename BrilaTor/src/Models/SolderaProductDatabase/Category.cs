/*
 * Holds one product category read from JSON, with an id and a translated name. ToString returns
 * the name's translation, and Url appends "category" to WebService.Url without adding a separator.
 */
using Newtonsoft.Json;
using BrilaTor.Translation;

namespace BrilaTor.Models.SolderaProductDatabase
{
    public class Category
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; private set; }

        public Category()
        {

        }

        public Category(int id)
        {
            this.Id = id;
        }

        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; private set; }

        public override string ToString()
        {
            return this.Name.Translation;
        }

        public static string Url { get; } = string.Format("{0}category", WebService.Url);
    }
}
