using Newtonsoft.Json;
using BrilaTor.Translation;

namespace BrilaTor.Models.SolderaProductDatabase
{
    public class ElectricalSystem
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; private set; }
        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; private set; }
    }
}
