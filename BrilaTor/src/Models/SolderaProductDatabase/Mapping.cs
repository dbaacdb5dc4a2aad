/*
 * Holds one mapping entry read from JSON, each property bound to a JSON key by attribute.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Translation;
using System.Collections.Generic;

namespace BrilaTor.Models.SolderaProductDatabase
{
    public class Mapping
    {
        /// <summary>
        /// Nullable, so an entry without an index stays null rather than zero; Json.NET still fills
        /// the private setter because of the attribute.
        /// </summary>
        [JsonProperty(PropertyName = "index")]
        public int? Id { get; private set; }

        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; private set; }

        [JsonProperty(PropertyName = "ons")]
        public List<byte> Ons { get; private set; }

        [JsonProperty(PropertyName = "offs")]
        public List<byte> Offs { get; private set; }

        /// <summary>
        /// Stays null when the key is absent, which is distinct from false.
        /// </summary>
        [JsonProperty(PropertyName = "driving")]
        public bool? Driving { get; private set; }

        [JsonProperty(PropertyName = "direction")]
        public bool? Direction { get; private set; }

        /// <summary>
        /// The converter is applied to each array element, not to the whole array.
        /// </summary>
        [JsonProperty("out_physical", ItemConverterType = typeof(StringConnectorNameConverter))]
        public eConnectorName[] OutsPhysical { get; set; }

        [JsonProperty("out_logical", ItemConverterType = typeof(StringConnectorNameConverter))]
        public eConnectorName[] OutsLogical { get; set; }

        [JsonProperty(PropertyName = "out_sound")]
        public List<byte> OutsSound { get; set; }

        /// <summary>
        /// Not nullable, so a missing key leaves zero.
        /// </summary>
        [JsonProperty(PropertyName = "out_sound_flags")]
        public byte OutsSoundFlag { get; set; }
    }
}
