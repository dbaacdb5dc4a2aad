/*
 * Models a sound template record from the product database web service and converts its text-coded
 * logic into enum values for two decoder soundslot models, 4_1 and XP5_1. While Soundsamples is
 * null the instance counts as not fully loaded: Load fetches the record by Id and copies most
 * fields onto this same object, and SoundsamplesDecrypted runs Load before it decodes and caches
 * the sample data. Derived properties read the flat FunctionKey dictionary. Static pairs of
 * converters turn register, comparer, operation and glue text into enums and back, using a default
 * for unknown text. Nested classes hold stages, macros, transitions, conditions and actions, and a
 * stage can convert itself into either decoder stage type.
 */
using Newtonsoft.Json;
using BrilaTor.Helpers;
using BrilaTor.Models.Decoders;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// Newtonsoft.Json fills this class through the JsonProperty names below. Members marked
    /// JsonIgnore are computed or cached values that are never read from or written to JSON.
    /// </summary>
    public class Soundtemplate
    {
        /// <summary>
        /// Evaluated once, when the type is first used, by appending "soundtemplate" directly to
        /// WebService.Url. WebService.Url must therefore already end with a path separator, and
        /// later changes to it are not picked up. Load adds a slash and the Id, so for Id 42 the
        /// request goes to this value followed by "/42".
        /// </summary>
        public static string Url { get; } = string.Format("{0}soundtemplate", WebService.Url);

        /// <summary>
        /// Load needs only Id and Soundsamples before it runs. Id becomes the last path segment of
        /// the request, and Load never overwrites it.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public Int32 Id { get; set; }
        /// <summary>
        /// The timestamps are kept as the raw JSON strings. Nothing here parses them, and Load does
        /// not refresh them.
        /// </summary>
        [JsonProperty(PropertyName = "created_at")]
        public String CreatedAt { get; set; }
        [JsonProperty(PropertyName = "updated_at")]
        public String UpdatedAt { get; set; }
        /// <summary>
        /// Load does not copy Name, so it keeps the value from the first deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public BrilaTor.Translation.TranslationDictionary Name { get; set; }
        /// <summary>
        /// The two non-nullable flags read as false when their key is absent. The nullable settings
        /// that follow stay null instead, so a missing key can be told apart from false or zero.
        /// </summary>
        [JsonProperty(PropertyName = "is_global_abort")]
        public Boolean IsGlobalAbort { get; set; }
        [JsonProperty(PropertyName = "is_unlimited")]
        public Boolean IsUnlimited { get; set; }
        [JsonProperty(PropertyName = "is_ducking")]
        public Boolean? IsDucking { get; set; }
        [JsonProperty(PropertyName = "is_ducking_source")]
        public Boolean? IsDuckingSource { get; set; }
        /// <summary>
        /// Byte members accept 0 to 255 and SByte members accept -128 to 127. Inside Load, a JSON
        /// number outside that range makes deserialization fail, which ends in the catch and a
        /// false result.
        /// </summary>
        [JsonProperty(PropertyName = "ducking_source_offset")]
        public Byte? DuckingSourceOffset { get; set; }
        [JsonProperty(PropertyName = "use_pitch")]
        public Boolean? UsePitch { get; set; }
        /// <summary>
        /// The pitch bounds are signed, so both may lie below zero. This class does not check that
        /// the minimum stays at or below the maximum.
        /// </summary>
        [JsonProperty(PropertyName = "pitch_min")]
        public SByte? PitchMinimum { get; set; }
        [JsonProperty(PropertyName = "pitch_max")]
        public SByte? PitchMaximum { get; set; }
        [JsonProperty(PropertyName = "pitch_speed_min")]
        public Byte? PitchSpeedMinimum { get; set; }
        [JsonProperty(PropertyName = "pitch_speed_max")]
        public Byte? PitchSpeedMaximum { get; set; }
        /// <summary>
        /// Each nullable Set flag comes before its related speed or tune bounds. Null means only
        /// that the JSON had no value, since nothing here substitutes a default.
        /// </summary>
        [JsonProperty(PropertyName = "set_volume_speed")]
        public bool? SetVolumeSpeed { get; set; }
        [JsonProperty(PropertyName = "volume_speed_min")]
        public Byte? VolumeSpeedMinimum { get; set; }
        [JsonProperty(PropertyName = "volume_speed_max")]
        public Byte? VolumeSpeedMaximum { get; set; }
        [JsonProperty(PropertyName = "volume_speed_tune_min")]
        public sbyte? VolumeSpeedTuneMinimum { get; set; }
        [JsonProperty(PropertyName = "volume_speed_tune_max")]
        public sbyte? VolumeSpeedTuneMaximum { get; set; }
        [JsonProperty(PropertyName = "set_volume_acceleration")]
        public bool? SetVolumeAcceleration { get; set; }
        [JsonProperty(PropertyName = "volume_acceleration_tune_min")]
        public sbyte? VolumeAccelerationTuneMinimum { get; set; }
        [JsonProperty(PropertyName = "volume_acceleration_tune_max")]
        public sbyte? VolumeAccelerationTuneMaximum { get; set; }
        [JsonProperty(PropertyName = "set_volume_load")]
        public bool? SetVolumeLoad { get; set; }
        [JsonProperty(PropertyName = "volume_load_tune_min")]
        public sbyte? VolumeLoadTuneMinimum { get; set; }
        [JsonProperty(PropertyName = "volume_load_tune_max")]
        public sbyte? VolumeLoadTuneMaximum { get; set; }
        /// <summary>
        /// The drive-noise flags and the random-at flags are independent nullable values. Load
        /// copies each one as delivered, including null.
        /// </summary>
        [JsonProperty(PropertyName = "is_drive_noise")]
        public Boolean? IsDriveNoise { get; set; }
        [JsonProperty(PropertyName = "play_if_drive_noise")]
        public Boolean? PlayIfDriveNoise { get; set; }
        [JsonProperty(PropertyName = "groups")]
        public Byte? Groups { get; set; }
        [JsonProperty(PropertyName = "is_random_at_stand")]
        public Boolean? IsRandomAtStand { get; set; }
        [JsonProperty(PropertyName = "is_random_at_drive")]
        public Boolean? IsRandomAtDrive { get; set; }
        [JsonProperty(PropertyName = "is_random_at_drive_noise")]
        public Boolean? IsRandomAtDriveNoise { get; set; }
        /// <summary>
        /// The random on and off bounds are separate Byte pairs. Their unit and their ordering are
        /// not interpreted anywhere in this class.
        /// </summary>
        [JsonProperty(PropertyName = "random_on_min")]
        public Byte? RandomOnMinimum { get; set; }
        [JsonProperty(PropertyName = "random_on_max")]
        public Byte? RandomOnMaximum { get; set; }
        [JsonProperty(PropertyName = "random_off_min")]
        public Byte? RandomOffMinimum { get; set; }
        [JsonProperty(PropertyName = "random_off_max")]
        public Byte? RandomOffMaximum { get; set; }
        /// <summary>
        /// StartStateId is a plain number. Nothing in this class looks it up in Stages or checks
        /// that a matching stage exists.
        /// </summary>
        [JsonProperty(PropertyName = "start_state_id")]
        public Int32? StartStateId { get; set; }
        /// <summary>
        /// Load replaces Variables, Stages and Macros wholesale rather than merging them. Any
        /// reference held to an old array keeps the data from before the load.
        /// </summary>
        [JsonProperty(PropertyName = "variables")]
        public SoundslotVariable[]? Variables { get; set; }
        /// <summary>
        /// The JSON key is "states" while the property is named Stages. Each entry can turn itself
        /// into a 4_1 Stage or an XP5_1 State.
        /// </summary>
        [JsonProperty(PropertyName = "states")]
        public SoundslotStage[]? Stages { get; set; }
        [JsonProperty(PropertyName = "makros")]
        public SoundslotMacro[]? Macros { get; set; }
        /// <summary>
        /// Preview and Soundsamples are kept as delivered strings. Soundsamples also acts as the
        /// marker Load checks: while it is null, every call to Load goes back to the service.
        /// </summary>
        [JsonProperty(PropertyName = "preview")]
        public String? Preview { get; set; }
        [JsonProperty(PropertyName = "soundsamples")]
        public String? Soundsamples { get; set; }
        /// <summary>
        /// Load copies neither Category nor Language, so both keep what the first deserialization
        /// gave them.
        /// </summary>
        [JsonProperty(PropertyName = "category")]
        public SoundtemplateCategory Category { get; set; }
        [JsonProperty(PropertyName = "language")]
        public string? Language { get; set; }
        /// <summary>
        /// AbortActions has the same shape as transition actions. Load does not copy it, so only
        /// the original JSON fills it.
        /// </summary>
        [JsonProperty(PropertyName = "abort_actions")]
        public SoundslotAction[]? AbortActions { get; set; }
        /// <summary>
        /// A flat string-to-string dictionary that mixes other entries with the reserved keys id,
        /// type, railcom_icon, mfx_icon and is_moment. The four JsonIgnore properties below split
        /// these apart.
        /// </summary>
        [JsonProperty(PropertyName = "functionkey")]
        public BrilaTor.Translation.TranslationDictionary FunctionKey { get; set; }

        /// <summary>
        /// Builds a new dictionary on every read, so edits to the result never reach FunctionKey,
        /// and two reads return different objects. When FunctionKey is null the result is an empty
        /// dictionary rather than null.
        /// </summary>
        [JsonIgnore]
        public BrilaTor.Translation.TranslationDictionary FunctionKeyName
        {
            // Remove unwated keys
            get
            {
                BrilaTor.Translation.TranslationDictionary result = new BrilaTor.Translation.TranslationDictionary();
                if(this.FunctionKey != null)
                {
                    // Entries are visited in the order FunctionKey enumerates them and are added
                    // in that same order.
                    foreach (KeyValuePair<String, String> entry in this.FunctionKey)
                    {
                        // The comparison is ordinal and case-sensitive, so a key such as "Type" or
                        // "ID" passes through. For example,
                        // {"id":"3","text":"Horn","mfx_icon":"9"} yields only {"text":"Horn"}. The
                        // key "type" is dropped here, but no property below reads it.
                        if (!entry.Key.Equals("id") &&
                        !entry.Key.Equals("type") &&
                        !entry.Key.Equals("railcom_icon") &&
                        !entry.Key.Equals("mfx_icon") &&
                        !entry.Key.Equals("is_moment")
                        )
                        {
                            // The source keys are already unique within FunctionKey, so each kept
                            // key is added once.
                            result.Add(entry.Key, entry.Value);
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Reads railcom_icon as decimal text, parses it as a byte and casts it to the RailCom icon
        /// enum. For example, "12" gives the member whose value is 12. Any parsed byte is accepted,
        /// even one with no named member.
        /// </summary>
        [JsonIgnore]
        public Enums.RailCom.eFunctionIcon FunctionKeyIconRailcom
        {
            get
            {
                // Without FunctionKey or without the key, the result is NoSet. An empty or
                // non-numeric value, or a number above 255, makes Byte.Parse throw, and that
                // exception leaves the getter.
                if(this.FunctionKey != null && this.FunctionKey.ContainsKey("railcom_icon"))
                {
                    return (Enums.RailCom.eFunctionIcon)Byte.Parse(this.FunctionKey["railcom_icon"]);
                }
                return Enums.RailCom.eFunctionIcon.NoSet;
            }
        }

        /// <summary>
        /// Follows the same pattern as the RailCom icon, but parses with Int32.Parse, so any int
        /// value is cast to the enum. When the key is missing the fallback is F1Default, not a
        /// not-set value.
        /// </summary>
        [JsonIgnore]
        public Enums.Mfx.eFunctionIcon FunctionKeyIconMfx
        {
            get
            {
                if (this.FunctionKey != null && this.FunctionKey.ContainsKey("mfx_icon"))
                {
                    // Text that is not an integer, or that lies outside the int range, makes
                    // Int32.Parse throw out of the getter.
                    return (Enums.Mfx.eFunctionIcon)Int32.Parse(this.FunctionKey["mfx_icon"]);
                }
                return Enums.Mfx.eFunctionIcon.F1Default;
            }
        }

        /// <summary>
        /// Has no setter. The value can only change by replacing FunctionKey or editing its
        /// entries.
        /// </summary>
        [JsonIgnore]
        public Boolean FunctionKeyIsMoment
        {
            get
            {
                // True only for the exact lower-case text "true". "True", "1" or a missing key all
                // give false. The null check comes first so that a template without a FunctionKey
                // reads as false instead of throwing.
                return (this.FunctionKey != null && this.FunctionKey.ContainsKey("is_moment") && this.FunctionKey["is_moment"].Equals("true"));
            }
        }

        /// <summary>
        /// Returns true at once when Soundsamples is already set, without making a request.
        /// Otherwise it fetches Url, a slash and the Id, deserializes the reply as a Soundtemplate,
        /// copies the fields onto this instance and returns true. A null result or any exception
        /// gives false. In both of those cases no field of this instance has been changed, because
        /// the copying starts only after deserialization has succeeded.
        /// </summary>
        public async Task<bool> Load()
        {
            // Soundsamples doubles as the loaded flag. If the fetched record itself has no
            // soundsamples, the copy leaves the property null, so the next call makes a new
            // request.
            if (this.Soundsamples == null)
            {
                System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
                try
                {
                    // GetStringAsync throws for a status code that is not a success, as well as
                    // for network errors. The catch below turns these, and malformed JSON, into a
                    // false result.
                    BrilaTor.Models.SolderaProductDatabase.Soundtemplate? source = Newtonsoft.Json.JsonConvert.DeserializeObject<BrilaTor.Models.SolderaProductDatabase.Soundtemplate>(await client.GetStringAsync(string.Format("{0}/{1}", BrilaTor.Models.SolderaProductDatabase.Soundtemplate.Url, this.Id)));
                    // A reply that is the JSON literal null deserializes to null. That case skips
                    // the copy and returns false.
                    if (source != null)
                    {
                        // Id, CreatedAt, UpdatedAt, Name, Category, Language and AbortActions are
                        // not copied and keep their current values. Every other member is
                        // overwritten, including with null when the reply lacks it.
                        this.IsGlobalAbort = source.IsGlobalAbort;
                        this.IsUnlimited = source.IsUnlimited;
                        this.IsDucking = source.IsDucking;
                        this.IsDuckingSource = source.IsDuckingSource;
                        this.DuckingSourceOffset = source.DuckingSourceOffset;
                        this.UsePitch = source.UsePitch;
                        this.PitchMinimum = source.PitchMinimum;
                        this.PitchMaximum = source.PitchMaximum;
                        this.PitchSpeedMinimum = source.PitchSpeedMinimum;
                        this.PitchSpeedMaximum = source.PitchSpeedMaximum;
                        this.SetVolumeSpeed = source.SetVolumeSpeed;
                        this.VolumeSpeedMinimum = source.VolumeSpeedMinimum;
                        this.VolumeSpeedMaximum = source.VolumeSpeedMaximum;
                        this.VolumeSpeedTuneMinimum = source.VolumeSpeedTuneMinimum;
                        this.VolumeSpeedTuneMaximum = source.VolumeSpeedTuneMaximum;
                        this.SetVolumeAcceleration = source.SetVolumeAcceleration;
                        this.VolumeAccelerationTuneMinimum = source.VolumeAccelerationTuneMinimum;
                        this.VolumeAccelerationTuneMaximum = source.VolumeAccelerationTuneMaximum;
                        this.SetVolumeLoad = source.SetVolumeLoad;
                        this.VolumeLoadTuneMinimum = source.VolumeLoadTuneMinimum;
                        this.VolumeLoadTuneMaximum = source.VolumeLoadTuneMaximum;
                        this.IsDriveNoise = source.IsDriveNoise;
                        this.PlayIfDriveNoise = source.PlayIfDriveNoise;
                        this.Groups = source.Groups;
                        this.IsRandomAtStand = source.IsRandomAtStand;
                        this.IsRandomAtDrive = source.IsRandomAtDrive;
                        this.IsRandomAtDriveNoise = source.IsRandomAtDriveNoise;
                        this.RandomOnMinimum = source.RandomOnMinimum;
                        this.RandomOnMaximum = source.RandomOnMaximum;
                        this.RandomOffMinimum = source.RandomOffMinimum;
                        this.RandomOffMaximum = source.RandomOffMaximum;
                        this.StartStateId = source.StartStateId;
                        // The arrays are assigned, not copied, so this instance takes over the
                        // objects created during deserialization.
                        this.Variables = source.Variables;
                        this.Stages = source.Stages;
                        this.Macros = source.Macros;
                        this.Preview = source.Preview;
                        // Once this assignment sets Soundsamples to a non-null value, later calls
                        // return true without a request.
                        this.Soundsamples = source.Soundsamples;
                        this.FunctionKey = source.FunctionKey;
                        return true;
                    }
                }
                catch (System.Exception)
                {
                    // Do nothing
                }                
                // Reached after a caught exception or a null result. Callers learn of the failure
                // only through this value, because the exception itself is dropped.
                return false;
            }
            // No request is made, and the stored fields are left as they are, even if some of them
            // are null.
            return true;
        }

        /// <summary>
        /// Cache for the decoded samples. Null means the samples have not been decoded yet, or that
        /// the cache was cleared through the setter.
        /// </summary>
        private Soundsample[] soundsamplesDecrypted;
        /// <summary>
        /// Decodes once and caches the result, so later reads return the same array until the
        /// setter replaces it. Setting null makes the next read run Load and decode again.
        /// </summary>
        [JsonIgnore]
        public Soundsample[] SoundsamplesDecrypted
        {
            get
            {
                if(this.soundsamplesDecrypted == null)
                {
                    // Load is asynchronous and this getter is not, so the call goes through
                    // AsyncHelpers.RunSync. The true or false result is not inspected, so decoding
                    // runs even after a failed fetch, when Soundsamples may still be null.
                    AsyncHelpers.RunSync(async () => await this.Load());
                    // If Decrypt returns null, the cache stays empty and the next read repeats
                    // both the load and the decode.
                    this.soundsamplesDecrypted = Soundsample.Decrypt(this.Soundsamples);
                }
                return this.soundsamplesDecrypted;
            }
            set
            {
                // Assigning here skips Load and Decrypt entirely. The array given becomes the
                // cached value as it is.
                this.soundsamplesDecrypted = value;
            }
        }

        /// <summary>
        /// Lower-cases the input first, so "register:F" and "register:f" both give Function. Only
        /// the short tokens are recognised. Any other text, including "register:spd" and the long
        /// names that the XP5_1 parser accepts, falls to the default Speed. A null input throws on
        /// ToLower.
        /// </summary>
        public static Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister String2Register4_1(string input)
        {
            switch (input.ToLower())
            {
                // The "register:" prefix is part of every case, so a bare "req" matches nothing
                // and gives Speed.
                case "register:req": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Requested_Speed;
                case "register:reg": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Regulation;
                case "register:acc": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Acceleration;
                case "register:t1": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Timer_1;
                case "register:t2": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Timer_2;
                case "register:f": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Function;
                case "register:rev": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Reverse;
                case "register:u1": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.User_1;
                case "register:u2": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.User_2;
                case "register:u3": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.User_3;
                case "register:u4": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.User_4;
                case "register:s1": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Share_1;
                case "register:s2": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Share_2;
                case "register:s3": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Share_3;
                case "register:s4": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Share_4;
                // Register4_12String writes these two as "register:True" and "register:False".
                // Lower-casing lets this switch read them back as the same registers.
                case "register:true": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.True;
                case "register:false": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.False;
                case "register:rnd": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Random;
                case "register:trg": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Trigger;
                case "register:tcnt": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Trigger_Counter;
                case "register:acc2": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Acceleration2;
                case "register:altcv": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.AlternativeCV;
                // Speed has no case of its own and serves as the catch-all. Register4_12String
                // writes it as "register:spd", which lands here and so round-trips.
                default: return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Speed;
            }
        }
        /// <summary>
        /// Does the same job as String2Register4_1 for the XP5_1 register set, and accepts both the
        /// short tokens and the long names. For example, "register:t1" and "register:Timer1" both
        /// give Timer1. Share5 to Share8 and AlternativeCV2 to AlternativeCV8 have long names only.
        /// Unmatched text gives Speed, and null throws on ToLower.
        /// </summary>
        public static Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister String2RegisterXP5_1(string input)
        {
            switch (input.ToLower())
            {
                // Most registers have two cases here, one short and one long, so that text written
                // for either decoder form is accepted.
                case "register:f": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Function;
                case "register:function": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Function;
                case "register:speed": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Speed;
                case "register:req": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.RequestedSpeed;
                case "register:requestedspeed": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.RequestedSpeed;
                // SusiFunction, Load, RandomFunction, SwitchGearTrigger, TriggerCylinderIndex and
                // MappingSoundFlag exist only in this XP5_1 mapping and have no 4_1 counterpart
                // above.
                case "register:susifunction": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.SusiFunction;
                case "register:load": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Load;
                case "register:acc": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Acceleration;
                case "register:acceleration": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Acceleration;
                case "register:rev": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Reverse;
                case "register:reverse": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Reverse;
                case "register:randomfunction": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.RandomFunction;
                case "register:rnd": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Random;
                case "register:random": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Random;
                case "register:trg": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Trigger;
                case "register:trigger": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Trigger;
                case "register:triggercounter": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.TriggerCounter;
                case "register:tcnt": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.TriggerCounter;
                case "register:switchgeartrigger": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.SwitchGearTrigger;
                case "register:triggercylinderindex": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.TriggerCylinderIndex;
                case "register:mappingsoundflag": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.MappingSoundFlag;

                case "register:false": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.False;
                case "register:true": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.True;
                case "register:timer1": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Timer1;
                case "register:t1": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Timer1;
                case "register:timer2": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Timer2;
                case "register:t2": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Timer2;
                case "register:user1": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User1;
                case "register:u1": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User1;
                case "register:user2": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User2;
                case "register:u2": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User2;
                case "register:user3": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User3;
                case "register:u3": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User3;
                case "register:user4": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User4;
                case "register:u4": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User4;
                case "register:share1": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share1;
                case "register:s1": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share1;
                case "register:share2": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share2;
                case "register:s2": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share2;
                case "register:share3": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share3;
                case "register:s3": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share3;
                case "register:share4": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share4;
                case "register:s4": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share4;
                case "register:share5": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share5;
                case "register:share6": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share6;
                case "register:share7": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share7;
                case "register:share8": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share8;
                case "register:brakenoisespeed": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.BrakeNoiseSpeed;
                case "register:curvenoisespeed": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.CurveNoiseSpeed;
                // "register:altcv" maps to AlternativeCV1. The 4_1 token "register:altCV" read
                // through this method therefore becomes AlternativeCV1.
                case "register:altcv": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV1;
                case "register:alternativecv1": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV1;
                case "register:alternativecv2": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV2;
                case "register:alternativecv3": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV3;
                case "register:alternativecv4": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV4;
                case "register:alternativecv5": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV5;
                case "register:alternativecv6": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV6;
                case "register:alternativecv7": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV7;
                case "register:alternativecv8": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV8;
                // Unmatched text gives Speed. So does "register:spd", the default that both
                // writers produce.
                default: return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Speed;
            }
        }

        /// <summary>
        /// Writes the short tokens, some with capitals such as "register:F", "register:True" and
        /// "register:Rnd". Because String2Register4_1 lower-cases its input, every register listed
        /// here reads back as itself. Speed, and any value without a case, gives "register:spd".
        /// </summary>
        public static String Register4_12String(Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister input)
        {
            switch (input)
            {
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Requested_Speed: return "register:req";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Regulation: return "register:reg";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Acceleration: return "register:acc";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Timer_1: return "register:t1";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Timer_2: return "register:t2";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Function: return "register:F";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Reverse: return "register:rev";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.User_1: return "register:u1";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.User_2: return "register:u2";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.User_3: return "register:u3";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.User_4: return "register:u4";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Share_1: return "register:s1";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Share_2: return "register:s2";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Share_3: return "register:s3";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Share_4: return "register:s4";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.True: return "register:True";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.False: return "register:False";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Random: return "register:Rnd";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Trigger: return "register:Trg";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Trigger_Counter: return "register:Tcnt";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.Acceleration2: return "register:acc2";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eRegister.AlternativeCV: return "register:altCV";
                default: return "register:spd";
            }
        }
        /// <summary>
        /// Always writes the long lower-case names, never the short tokens. Speed has its own case,
        /// "register:speed". Only values missing from this switch reach the default "register:spd",
        /// which the parser turns into Speed.
        /// </summary>
        public static String RegisterXP5_12String(Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister input)
        {
            switch (input)
            {
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Function: return "register:function";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Speed: return "register:speed";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.RequestedSpeed: return "register:requestedspeed";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.SusiFunction: return "register:susifunction";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Load: return "register:load";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Acceleration: return "register:acceleration";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Reverse: return "register:reverse";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.RandomFunction: return "register:randomfunction";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Random: return "register:random";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Trigger: return "register:trigger";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.TriggerCounter: return "register:triggercounter";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.SwitchGearTrigger: return "register:switchgeartrigger";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.TriggerCylinderIndex: return "register:triggercylinderindex";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.MappingSoundFlag: return "register:mappingsoundflag";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.False: return "register:false";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.True: return "register:true";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Timer1: return "register:timer1";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Timer2: return "register:timer2";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User1: return "register:user1";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User2: return "register:user2";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User3: return "register:user3";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.User4: return "register:user4";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share1: return "register:share1";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share2: return "register:share2";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share3: return "register:share3";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share4: return "register:share4";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share5: return "register:share5";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share6: return "register:share6";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share7: return "register:share7";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.Share8: return "register:share8";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.BrakeNoiseSpeed: return "register:brakenoisespeed";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.CurveNoiseSpeed: return "register:curvenoisespeed";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV1: return "register:alternativecv1";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV2: return "register:alternativecv2";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV3: return "register:alternativecv3";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV4: return "register:alternativecv4";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV5: return "register:alternativecv5";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV6: return "register:alternativecv6";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV7: return "register:alternativecv7";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eRegister.AlternativeCV8: return "register:alternativecv8";
                default: return "register:spd";
            }
        }
        /// <summary>
        /// Matches the operator symbols exactly and does not lower-case them. A null input
        /// therefore falls to the default instead of throwing. Any unmatched text, including "="
        /// and "==", gives EQ.
        /// </summary>
        public static Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer String2Comparer4_1(string input)
        {
            switch (input)
            {
                case "!=": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.NE;
                case "<": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.LT;
                case "<=": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.LE;
                case ">": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.GT;
                case ">=": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.GE;
                // "&" gives BS and "!&" gives BC. The match is on the whole string, so surrounding
                // spaces make it fall to EQ.
                case "&": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.BS;
                case "!&": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.BC;
                default: return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.EQ;
            }
        }
        /// <summary>
        /// Lower-cases the input, then accepts either the symbol or the word for each comparer,
        /// with the word spelled as in the enum. For example, "&gt;=" and "GreaterThenOrEqual" both
        /// give GreaterThenOrEqual. Unmatched text, "=" and "equal" give Equal, and null throws on
        /// ToLower.
        /// </summary>
        public static Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer String2ComparerXP5_1(string input)
        {
            switch (input.ToLower())
            {
                case "!=": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.NotEqual;
                case "notequal": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.NotEqual;
                case "lowerthen": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.LowerThen;
                case "<": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.LowerThen;
                case "<=": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.LowerThenOrEqual;
                case "lowerthenorequal": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.LowerThenOrEqual;
                case "greaterthen": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.GreaterThen;
                case ">": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.GreaterThen;
                case ">=": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.GreaterThenOrEqual;
                case "greaterthenorequal": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.GreaterThenOrEqual;
                case "bitisset": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.BitIsSet;
                case "&": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.BitIsSet;
                case "!&": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.BitIsNotSet;
                case "bitisnotset": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.BitIsNotSet;
                default: return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.Equal;
            }
        }
        /// <summary>
        /// Writes the symbol for each 4_1 comparer. EQ and any unlisted value give "=", which
        /// String2Comparer4_1 reads back as EQ through its default.
        /// </summary>
        public static String Comparer4_12String(Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer input)
        {
            switch (input)
            {
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.NE: return "!=";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.LT: return "<";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.LE: return "<=";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.GT: return ">";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.GE: return ">=";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.BS: return "&";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eComparer.BC: return "!&";
                default: return "=";
            }
        }
        /// <summary>
        /// Writes the word forms, not the symbols. String2ComparerXP5_1 accepts both forms, so
        /// every comparer listed here reads back as itself. Equal and any unlisted value give
        /// "equal", which the parser also reaches through its default.
        /// </summary>
        public static String ComparerXP5_12String(Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer input)
        {
            switch (input)
            {
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.NotEqual: return "notequal";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.LowerThen: return "lowerthen";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.LowerThenOrEqual: return "lowerthenorequal";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.GreaterThen: return "greaterthen";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.GreaterThenOrEqual: return "greaterthenorequal";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.BitIsSet: return "bitisset";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eComparer.BitIsNotSet: return "bitisnotset";
                default: return "equal";
            }
        }
        /// <summary>
        /// Matches the compound assignment symbols exactly and does not lower-case them. "=", null
        /// and any unmatched text give SET_TO.
        /// </summary>
        public static Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation String2Operation4_1(string input)
        {
            switch (input)
            {
                case "+=": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation.ADD_TO;
                case "-=": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation.SUB_TO;
                case "|=": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation.OR_WITH;
                case "&=": return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation.AND_WITH;
                default: return Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation.SET_TO;
            }
        }
        /// <summary>
        /// Accepts either the symbol or the word for add, sub, or and and, plus the word-only
        /// FunctionSet, FunctionClear and FunctionTrigger, after lower-casing. For example, "|="
        /// and "OR" both give Or. Unmatched text gives Set, and null throws on ToLower.
        /// </summary>
        public static Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation String2OperationXP5_1(string input)
        {
            switch (input.ToLower())
            {
                case "+=": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Add;
                case "add": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Add;
                case "-=": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Sub;
                case "sub": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Sub;
                case "|=": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Or;
                case "or": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Or;
                case "&=": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.And;
                case "and": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.And;
                case "functionset": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.FunctionSet;
                case "functionclear": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.FunctionClear;
                case "functiontrigger": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.FunctionTrigger;
                default: return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Set;
            }
        }
        /// <summary>
        /// Writes the symbol for each 4_1 operation. SET_TO and any unlisted value give "=", which
        /// the parser's default maps back to SET_TO.
        /// </summary>
        public static String Operation4_12String(Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation input)
        {
            switch (input)
            {
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation.ADD_TO: return "+=";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation.SUB_TO: return "-=";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation.OR_WITH: return "|=";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.eOperation.AND_WITH: return "&=";
                default: return "=";
            }
        }
        /// <summary>
        /// Writes the lower-case word for each XP5_1 operation. Set and any unlisted value give
        /// "set", which reaches Set through the parser's default.
        /// </summary>
        public static String OperationXP5_12String(Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation input)
        {
            switch (input)
            {
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Add: return "add";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Sub: return "sub";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.Or: return "or";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.And: return "and";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.FunctionSet: return "functionset";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.FunctionClear: return "functionclear";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eOperation.FunctionTrigger: return "functiontrigger";
                default: return "set";
            }
        }

        public static Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eConditionGlue String2ConditionGlueXP5_1(string input)
        {
            // Null or empty text is replaced with "and" before lower-casing. Unlike the other
            // XP5_1 parsers, this one therefore never throws on null.
            if (String.IsNullOrEmpty(input))
            {
                input = "and";
            }
            // After lower-casing, "OR" gives Or. Any other text, such as "xor", gives And.
            switch (input.ToLower())
            {
                case "and": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eConditionGlue.And;
                case "or": return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eConditionGlue.Or;
                default: return Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eConditionGlue.And;
            }
        }

        /// <summary>
        /// Writes "and" or "or". Any other value also gives "and", which matches the parser's
        /// default.
        /// </summary>
        public static String ConditionGlueXP5_12String(Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eConditionGlue input)
        {
            switch (input)
            {
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eConditionGlue.And: return "and";
                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.eConditionGlue.Or: return "or";
                default: return "and";
            }
        }

        /// <summary>
        /// A named variable of the template whose value must fit a Byte. No method in this class
        /// converts it.
        /// </summary>
        public class SoundslotVariable
        {
            [JsonProperty(PropertyName = "id")]
            public Int32 Id { get; set; }
            [JsonProperty(PropertyName = "name")]
            public String Name { get; set; }
            [JsonProperty(PropertyName = "value")]
            public Byte Value { get; set; }
        }

        /// <summary>
        /// One entry of the template's "states" list. The two methods below turn it into the stage
        /// type of the 4_1 or the XP5_1 decoder model.
        /// </summary>
        public class SoundslotStage
        {
            [JsonProperty(PropertyName = "id")]
            public Int32 Id { get; set; }
            [JsonProperty(PropertyName = "name")]
            public String Name { get; set; }
            [JsonProperty(PropertyName = "is_pitchable")]
            public Boolean IsPitchable { get; set; }
            [JsonProperty(PropertyName = "is_drive_lock")]
            public Boolean IsDriveLock { get; set; }
            [JsonProperty(PropertyName = "is_auto_repeat")]
            public Boolean IsAutoRepeat { get; set; }
            [JsonProperty(PropertyName = "is_abort")]
            public Boolean IsAbort { get; set; }
            /// <summary>
            /// A stage can name one sample through SoundsampleId or several through SoundsampleIds.
            /// The XP5_1 conversion prefers the single id when both are set, and the 4_1 conversion
            /// reads only the single id.
            /// </summary>
            [JsonProperty(PropertyName = "soundsample_id")]
            public Int32? SoundsampleId { get; set; }
            [JsonProperty(PropertyName = "soundsample_ids")]
            public Int32[]? SoundsampleIds { get; set; }
            /// <summary>
            /// Nullable, so a missing priority leaves the matching 4_1 field untouched during
            /// conversion.
            /// </summary>
            [JsonProperty(PropertyName = "priority")]
            public Int32? Priority { get; set; }
            [JsonProperty(PropertyName = "is_drive_hold")]
            public Boolean IsDriveHold { get; set; }
            [JsonProperty(PropertyName = "is_drive_stop")]
            public Boolean IsDriveStop { get; set; }
            [JsonProperty(PropertyName = "is_no_gate")]
            public Boolean IsNoGate { get; set; }
            /// <summary>
            /// Auxiliaries and MacroIndexes start as empty arrays, so they are non-null when the
            /// JSON omits them. An explicit JSON null still replaces them with null.
            /// </summary>
            [JsonProperty(PropertyName = "auxiliaries")]
            public BrilaTor.Enums.eConnectorPhysical[] Auxiliaries { get; set; } = new BrilaTor.Enums.eConnectorPhysical[0];
            [JsonProperty(PropertyName = "auxiliary_dim_step")]
            public Byte AuxiliaryDimStep { get; set; }
            [JsonProperty(PropertyName = "is_auxiliary_dim_random")]
            public Boolean IsAuxiliaryDimRandom { get; set; }
            [JsonProperty(PropertyName = "macro_type")]
            public String MacroType { get; set; }
            [JsonProperty(PropertyName = "macro_indexes")]
            public Int32[] MacroIndexes { get; set; } = new Int32[0];
            /// <summary>
            /// Transitions has no default value. Both conversion methods loop over it, so it must
            /// not be null when either of them runs.
            /// </summary>
            [JsonProperty(PropertyName = "transitions")]
            public SoundslotTransition[] Transitions { get; set; }

            /// <summary>
            /// Builds a 4_1 Stage tied to the given soundslot, copying the id, the name and four
            /// flags. SoundsampleIds, the drive hold, stop and no-gate flags, the auxiliary
            /// settings and both macro fields are not carried over.
            /// </summary>
            public Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage ConvertToDrateViaDecoder4_1SoundslotStage(Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot soundslot)
            {
                Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage result = new Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage(soundslot);
                // Id is narrowed to ushort, so ids above 65535 do not keep their value.
                result.Id = (ushort)this.Id;
                result.Name = this.Name;
                result.IsPitchable = this.IsPitchable;
                result.IsDriveLock = this.IsDriveLock;
                result.IsAutoRepeat = this.IsAutoRepeat;
                result.IsAbort = this.IsAbort;
                // When Priority is present, it is written to MacroIndex as a byte. When it is
                // absent, MacroIndex keeps whatever the Stage constructor gave it.
                if (this.Priority.HasValue)
                {
                    result.MacroIndex = (Byte)this.Priority;
                }
                // Without a SoundsampleId, the stage's soundsampleId stays as the constructor set
                // it.
                if (this.SoundsampleId.HasValue)
                {
                    result.soundsampleId = (uint)this.SoundsampleId;
                }
                // Each JSON transition is converted by the 4_1 Transition factory with the same
                // soundslot and appended in JSON order. Those transitions therefore end up after
                // any the constructor may have added.
                foreach (Soundtemplate.SoundslotTransition t in this.Transitions)
                {
                    result.Transitions.Add(Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Transition.FromSolderaProductDatabaseTransition(t, soundslot));
                }
                return result;
            }

            /// <summary>
            /// Builds an XP5_1 State tied to the given soundslot. It carries more than the 4_1
            /// conversion does: the drive hold and stop flags, the no-gate flag, the auxiliary dim
            /// settings and the auxiliaries themselves.
            /// </summary>
            public Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State ConvertToDrateViaDecoderXP5_1SoundslotStage(Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot soundslot)
            {
                Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State result = new Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.State(soundslot);
                result.Id = (ushort)this.Id;
                result.Name = this.Name;
                result.IsPitchable = this.IsPitchable;
                result.IsDriveLock = this.IsDriveLock;
                result.IsDriveHold = this.IsDriveHold;
                result.IsDriveStop = this.IsDriveStop;
                result.IsAutoRepeat = this.IsAutoRepeat;
                result.IsAbort = this.IsAbort;
                result.IsNoGate = this.IsNoGate;
                result.AuxiliaryDimStep = this.AuxiliaryDimStep;
                result.IsAuxiliaryDimRandom = this.IsAuxiliaryDimRandom;
                // The array passes through object so that the cast between the two enum array
                // types compiles. No element is converted, so the result is this stage's own array
                // object, and each entry keeps its numeric value.
                result.Auxiliaries = (BrilaTor.Enums.eConnectorName[])(object)this.Auxiliaries;
                // SoundsampleId takes priority over SoundsampleIds. With SoundsampleId 5 and
                // SoundsampleIds [6,7] the result is [5]. With neither set, soundsampleIds is left
                // as the constructor set it.
                if(this.SoundsampleId.HasValue)
                {
                    result.soundsampleIds = new int[] { this.SoundsampleId.Value };
                }
                else if (this.SoundsampleIds != null)
                {
                    // The array is assigned, not copied, so the State and this stage share it.
                    result.soundsampleIds = this.SoundsampleIds;
                }
                // Each transition is converted by the XP5_1 Transition factory with the same
                // soundslot, keeping the JSON order.
                foreach (Soundtemplate.SoundslotTransition t in this.Transitions)
                {
                    result.Transitions.Add(Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot.Transition.FromSolderaProductDatabaseTransition(t, soundslot));
                }
                return result;
            }
        }

        /// <summary>
        /// A macro from the template's "makros" list. It carries its own transitions and a nested
        /// States list built from SoundslotStage. Nothing in this class converts it.
        /// </summary>
        public class SoundslotMacro
        {
            [JsonProperty(PropertyName = "id")]
            public Int32 Id { get; set; }
            [JsonProperty(PropertyName = "name")]
            public String Name { get; set; }
            [JsonProperty(PropertyName = "type")]
            public String? Type { get; set; }
            [JsonProperty(PropertyName = "is_pitchable")]
            public Boolean IsPitchable { get; set; }
            [JsonProperty(PropertyName = "is_drive_lock")]
            public Boolean IsDriveLock { get; set; }
            [JsonProperty(PropertyName = "is_abort")]
            public Boolean IsAbort { get; set; }
            [JsonProperty(PropertyName = "soundsample_id")]
            public Int32? SoundsampleId { get; set; }
            [JsonProperty(PropertyName = "transitions")]
            public SoundslotTransition[] Transitions { get; set; }
            [JsonProperty(PropertyName = "states")]
            public SoundslotStage[] States { get; set; }
        }

        /// <summary>
        /// Destination is kept as text and is not matched against any stage here. Conditions and
        /// Actions hold the raw text parts, so any parsing happens wherever the transition is
        /// converted.
        /// </summary>
        public class SoundslotTransition
        {
            [JsonProperty(PropertyName = "priority")]
            public Byte Priority { get; set; }
            [JsonProperty(PropertyName = "destination")]
            public String Destination { get; set; }
            [JsonProperty(PropertyName = "is_immediate")]
            public Boolean IsImmediate { get; set; }
            [JsonProperty(PropertyName = "conditions")]
            public SoundslotCondition[] Conditions { get; set; }
            [JsonProperty(PropertyName = "actions")]
            public SoundslotAction[] Actions { get; set; }
        }

        /// <summary>
        /// One comparison in text form: LeftSide and RightSide operands, a Comparer such as "&gt;="
        /// or "greaterthen", and a Glue such as "and" or "or". The String2Comparer and
        /// String2ConditionGlueXP5_1 helpers above turn text of these kinds into enums.
        /// </summary>
        public class SoundslotCondition
        {
            [JsonProperty(PropertyName = "glue")]
            public String Glue { get; set; }

            [JsonProperty(PropertyName = "left_side")]
            public String LeftSide { get; set; }

            [JsonProperty(PropertyName = "comparer")]
            public String Comparer { get; set; }

            [JsonProperty(PropertyName = "right_side")]
            public String RightSide { get; set; }
        }

        /// <summary>
        /// One assignment in text form: LeftSide, an Operator such as "+=" or "add", and RightSide.
        /// The String2Operation helpers above turn operator text of this kind into decoder enums.
        /// </summary>
        public class SoundslotAction
        {
            [JsonProperty(PropertyName = "left_side")]
            public String LeftSide { get; set; }

            [JsonProperty(PropertyName = "operator")]
            public String Operator { get; set; }

            [JsonProperty(PropertyName = "right_side")]
            public String RightSide { get; set; }
        }
    }
}
