/*
 * Describes one auxiliary output connector as read from the product database JSON. It holds the
 * connector name, a translated description, a class with Dim1/Dim2, turn-on effects and effects,
 * automatic switch-off settings, and output-type indices and parameters. Enums are read from JSON
 * strings, and Name uses its own converter. The numbered pairs are filled independently, and any
 * nullable field missing from the JSON stays null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Translation;

namespace BrilaTor.Models.SolderaProductDatabase
{
    public class Auxiliary
    {
        [JsonProperty(PropertyName = "name")]
        [JsonConverter(typeof(StringConnectorNameConverter))]
        public eConnectorName Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public TranslationDictionary Description { get; set; }

        #region Function
        /// <summary>
        /// Private setters here are still filled on deserialization because each property carries
        /// JsonProperty.
        /// </summary>
        [JsonProperty(PropertyName = "class")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eEquipmentClass Class { get; private set; }

        [JsonProperty(PropertyName = "dim1")]
        public byte? Dim1 { get; private set; }

        [JsonProperty(PropertyName = "dim2")]
        public byte? Dim2 { get; private set; }

        [JsonProperty(PropertyName = "turn_on_effect")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eConnectorTurnOnEffect TurnOnEffect { get; private set; }

        [JsonProperty(PropertyName = "turn_on_effect2")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eConnectorTurnOnEffect TurnOnEffect2 { get; private set; }

        [JsonProperty(PropertyName = "effect")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eConnectorEffect Effect { get; private set; }

        [JsonProperty(PropertyName = "effect2")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eConnectorEffect Effect2 { get; private set; }
        #endregion

        #region Automatic Mode
        /// <summary>
        /// Direction, speed and re-on values come in pairs, the first and second of each matching
        /// by suffix.
        /// </summary>
        [JsonProperty(PropertyName = "auto_off_direction1")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eDirections AutoOffDirection1 { get; set; }

        [JsonProperty(PropertyName = "auto_off_direction2")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eDirections AutoOffDirection2 { get; set; }

        /// <summary>
        /// This property has no JsonProperty attribute, so Json.NET matches it by its own name.
        /// "None" remains when the JSON lacks the key.
        /// </summary>
        public string auto_off_speed1 { get; set; } = "None";

        public string auto_off_speed2 { get; set; } = "None";

        [JsonProperty(PropertyName = "auto_off_time")]
        public byte? AutoOffTime { get; set; }

        /// <summary>
        /// Nullable, so an absent key stays distinguishable from false.
        /// </summary>
        [JsonProperty(PropertyName = "auto_re_on1")]
        public bool? IsAutoReOn1 { get; set; }

        [JsonProperty(PropertyName = "auto_re_on2")]
        public bool? IsAutoReOn2 { get; set; }
        #endregion

        #region OutputType
        [JsonProperty(PropertyName = "extended_blinkgenerator_index")]
        public byte? ExtendedBlinkGeneratorIndex { get; private set; }

        [JsonProperty(PropertyName = "extended_blinkgenerator_index2")]
        public byte? ExtendedBlinkGeneratorIndex2 { get; private set; }

        [JsonProperty(PropertyName = "extended_blinkgenerator_is_cross")]
        public bool? ExtendedBlinkGeneratorIsCross { get; private set; }

        [JsonProperty(PropertyName = "servo_configuration_index1")]
        public byte? ServoConfigurationIndex1 { get; private set; }

        [JsonProperty(PropertyName = "servo_configuration_index2")]
        public byte? ServoConfigurationIndex2 { get; private set; }

        [JsonProperty(PropertyName = "params1_1")]
        public byte? ParameterA1 { get; private set; }

        [JsonProperty(PropertyName = "params1_2")]
        public byte? ParameterA2 { get; private set; }

        [JsonProperty(PropertyName = "params2_1")]
        public byte? ParameterB1 { get; private set; }

        [JsonProperty(PropertyName = "params2_2")]
        public byte? ParameterB2 { get; private set; }
        #endregion
    }
}
