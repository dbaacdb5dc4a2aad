/*
 * Extends Soundtemplate with nullable volume and pitch bounds read from JSON. The private setters
 * leave deserialization as the only way to fill them, and null means the key was absent or null.
 */
using Newtonsoft.Json;

namespace BrilaTor.Models.SolderaProductDatabase {
    public class ProductSoundslot: Soundtemplate {

        /// <summary>
        /// byte keeps each bound in 0 to 255, so a JSON number outside that range fails
        /// deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "volume_default")]
        public byte? VolumeDefault { get; private set; }
        [JsonProperty(PropertyName = "volume_min")]
        public byte? VolumeMin { get; private set; }
        [JsonProperty(PropertyName = "volume_max")]
        public byte? VolumeMax { get; private set; }
        [JsonProperty(PropertyName = "pitch_min")]
        public byte? PitchMin { get; private set; }
        [JsonProperty(PropertyName = "pitch_max")]
        public byte? PitchMax { get; private set; }
    }
}
