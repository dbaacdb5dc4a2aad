using Newtonsoft.Json;
using BrilaTor.Enums.RailCom;
using BrilaTor.Translation;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// A function key of a product; IconMfx is hexadecimal text.
    /// </summary>
    public class Functionkey
    {
        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; set; }
        [JsonProperty(PropertyName = "is_moment")]
        public bool IsMoment { get; set; }
        [JsonProperty(PropertyName = "is_inverted")]
        public bool IsInverted { get; set; }
        [JsonProperty(PropertyName = "is_analog")]
        public bool IsAnalog { get; set; }
        [JsonProperty(PropertyName = "is_fixed")]
        public bool? IsFixed { get; set; }
        [JsonProperty(PropertyName = "type")]
        public eFunctionType? Type { get; set; }
        [JsonProperty(PropertyName = "icon_railcom")]
        public byte IconRailcom { get; set; }
        [JsonProperty(PropertyName = "icon_mfx")]
        public string IconMfx { get; set; }
    }
}
