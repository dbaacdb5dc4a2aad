using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Translation;
using Newtonsoft.Json;

namespace BrilaTor.Files
{
    /// <summary>
    /// The locomotive project file (.spp): decoder model, plug, behavior, connectors, function keys,
    /// mappings, Intellimatic programs and sound data. It is saved as the text of <see cref="Json"/>
    /// and read back with <see cref="LoadFromSteam"/>.
    /// </summary>
    public partial class LocomotiveProgrammingFile
    {
        public FileInformation Information { get; set; } = new FileInformation();
        public DecoderBehavior Behavior { get; set; } = new DecoderBehavior();
        public List<Connector> Connectors { get; set; } = new List<Connector>();
        public Dictionary<int, Function> Functions { get; set; } = new Dictionary<int, Function>();
        public List<Mapping> Mappings { get; set; } = new List<Mapping>();
        public List<IntellimaticProgram> Intellimatic { get; set; } = new List<IntellimaticProgram>();
        public Dictionary<uint, Soundsample> Soundsamples { get; set; } = new Dictionary<uint, Soundsample>();
        public Dictionary<byte, Soundslot> Soundslots { get; set; } = new Dictionary<byte, Soundslot>();

        private static readonly JsonSerializerSettings serializerSettings = new JsonSerializerSettings()
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Ignore,
        };

        public LocomotiveProgrammingFile()
        {
        }

        public LocomotiveProgrammingFile(eDecoderModel type)
        {
            Information.Type = type;
        }

        /// <summary>
        /// The file's content as it is written to disk.
        /// </summary>
        [JsonIgnore]
        public string Json
        {
            get
            {
                return JsonConvert.SerializeObject(this, Formatting.Indented, serializerSettings);
            }
        }

        /// <summary>
        /// Reads a file written from <see cref="Json"/>. Returns null when the stream holds no
        /// readable project. The stream is left open.
        /// </summary>
        public static LocomotiveProgrammingFile LoadFromSteam(Stream stream)
        {
            try
            {
                using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
                {
                    return JsonConvert.DeserializeObject<LocomotiveProgrammingFile>(reader.ReadToEnd(), serializerSettings);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public class FileInformation
        {
            public string Date { get; set; }
            public uint? DecoderSerial { get; set; }
            public Dictionary<string, string> Name { get; set; } = new Dictionary<string, string>();
            public eConnectorPlug Plug { get; set; }
            public string Project { get; set; }
            public eDecoderModel Type { get; set; }
            public int Version { get; set; }
        }

        public class Connector
        {
            public int? AutoOff2Time { get; set; }
            public eDirections? AutoOff2TimeDirectional { get; set; }
            public bool? AutoOff2TimeReOn { get; set; }
            public bool? AutoOff2TimeSpeedDependentFastEnabled { get; set; }
            public bool? AutoOff2TimeSpeedDependentSlowEnabled { get; set; }
            public bool? AutoOff2TimeSpeedDependentStopEnabled { get; set; }
            public int? AutoOffTime { get; set; }
            public eDirections? AutoOffTimeDirectional { get; set; }
            public bool? AutoOffTimeReOn { get; set; }
            public bool? AutoOffTimeSpeedDependentFastEnabled { get; set; }
            public bool? AutoOffTimeSpeedDependentSlowEnabled { get; set; }
            public bool? AutoOffTimeSpeedDependentStopEnabled { get; set; }
            public eEquipmentClass Class { get; set; }
            public byte? DecoderParameterA1 { get; set; }
            public byte? DecoderParameterA2 { get; set; }
            public byte? DecoderParameterB1 { get; set; }
            public byte? DecoderParameterB2 { get; set; }
            public byte? Dim1 { get; set; }
            public byte? Dim2 { get; set; }
            public eConnectorEffect? Effect { get; set; }
            public eConnectorEffect? Effect2 { get; set; }
            public byte? ExtendedBlinkGenerator2Index { get; set; }
            public byte? ExtendedBlinkGeneratorIndex { get; set; }
            public bool? IsAnalog { get; set; }
            public bool IsAutoOff2TimeEnabled { get; set; }
            public bool IsAutoOffTimeEnabled { get; set; }
            public bool? IsExtendedBlinkGenerator2Cross { get; set; }
            public bool? IsExtendedBlinkGeneratorCross { get; set; }
            public bool? IsSteamActivityRegulated { get; set; }
            public bool? IsSteamPwmBasedOnLoad { get; set; }
            public byte MotorPwm { get; set; }
            public byte MotorStartUpTime { get; set; }
            public byte MotorStoppingTime { get; set; }
            public TranslationDictionary Name { get; set; } = new TranslationDictionary();
            [JsonConverter(typeof(StringConnectorNameConverter))]
            public eConnectorName NamePhysical { get; set; }
            public byte? ServoConfiguration2Index { get; set; }
            public byte? ServoConfigurationIndex { get; set; }
            public byte? ServoPositionA { get; set; }
            public byte? ServoPositionB { get; set; }
            public byte? ServoSpeed { get; set; }
            public byte? SteamLoad { get; set; }
            public byte? SteamLoadThreshold { get; set; }
            public byte? SteamLoadThreshold2 { get; set; }
            public byte? SteamPwmDrive { get; set; }
            public byte SteamPwmDrive2 { get; set; }
            public byte? SteamSpeedThreshold { get; set; }
            public byte SteamSpeedThreshold2 { get; set; }
            public eConnectorTurnOnEffect TurnOnEffect { get; set; }
            public eConnectorTurnOnEffect TurnOnEffect2 { get; set; }
        }

        public class Function
        {
            public int EsuType { get; set; }
            public bool IsAnalog { get; set; }
            public bool IsConsistAddress { get; set; }
            public bool IsConsistAddressBackwards { get; set; }
            public bool? IsFixed { get; set; }
            public bool IsInverted { get; set; }
            public bool IsMoment { get; set; }
            public bool? ManipulateByFunctionMapping { get; set; }
            public int MfxIcon { get; set; }
            public TranslationDictionary Name { get; set; } = new TranslationDictionary();
            public byte No { get; set; }
            public int RailcomIcon { get; set; }
            public BrilaTor.Enums.RailCom.eFunctionType? Type { get; set; }

            public Function()
            {
            }

            public Function(uint no)
            {
                No = (byte)no;
            }
        }

        public class Mapping
        {
            public bool? Direction { get; set; }
            public bool? Driving { get; set; }
            public int? Index { get; set; }
            public TranslationDictionary Name { get; set; } = new TranslationDictionary();
            public List<byte> Offs { get; set; } = new List<byte>();
            public List<byte> Ons { get; set; } = new List<byte>();
            [JsonProperty(ItemConverterType = typeof(StringConnectorNameConverter))]
            public List<eConnectorName> OutsLogical { get; set; } = new List<eConnectorName>();
            [JsonProperty(ItemConverterType = typeof(StringConnectorNameConverter))]
            public List<eConnectorName> OutsPhysical { get; set; } = new List<eConnectorName>();
            public List<byte> OutsSound { get; set; } = new List<byte>();
            public byte OutsSoundFlag { get; set; }
        }

        public class IntellimaticProgram
        {
            public List<byte> Lines { get; set; } = new List<byte>();
            public string Name { get; set; }
        }

        public class BlinkGenerator
        {
            public int Index { get; set; }
            public string Name { get; set; }
            public List<byte> Values { get; set; } = new List<byte>();

            /// <summary>
            /// A new list of the eight extended blink generators of the 4.1 decoders, named by
            /// number, each with 64 steps that are all off.
            /// </summary>
            public static List<BlinkGenerator> Soldera4_1Default
            {
                get
                {
                    List<BlinkGenerator> result = new List<BlinkGenerator>();
                    for (int i = 0; i < 8; i++)
                    {
                        result.Add(new BlinkGenerator() { Index = i, Name = $"Generator {i + 1}", Values = new List<byte>(new byte[64]) });
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Writes a connector dictionary as an object whose keys are the connector names, and reads
        /// the keys back by name.
        /// </summary>
        public class EquipmentDictionaryConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Dictionary<eConnectorName, string>);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                var result = new Dictionary<eConnectorName, string>();
                foreach (var item in serializer.Deserialize<Dictionary<string, string>>(reader))
                {
                    result[(eConnectorName)item.Key] = item.Value;
                }
                return result;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var result = new Dictionary<string, string>();
                foreach (var item in (Dictionary<eConnectorName, string>)value)
                {
                    result[item.Key.ToString()] = item.Value;
                }
                serializer.Serialize(writer, result);
            }
        }
    }
}
