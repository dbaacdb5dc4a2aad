/*
 * Models an automatic-mode scenario fetched as JSON from the web service, a state machine whose
 * states hold transitions made of conditions, actions and a target state, and turns it into a flat
 * byte image. Load fills States, Sensors and UsedSensors from the scenario's detail record, and
 * GetLocomotiveIds and GetAccessoryIds scan those States. GetData first completes the sensor
 * position map, then runs SetDataPosition over every state to give each one its byte offset. Only
 * after that does it write the header and call GetStateData for each state, because the init
 * pointer and every transition target are written as those precomputed offsets. GetStatus
 * separately reads the server's last-update stamp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BrilaTor.Translation;

namespace BrilaTor.Models.SolderaProductDatabase
{
    public class AutomaticModeScenario
    {
        /// <summary>
        /// Shape of the status reply; only updated_at is read.
        /// </summary>
        private class AutomaticModeScenarioStatus
        {
            [JsonProperty(PropertyName = "updated_at")]
            public string UpdatedAt { get; private set; }
        }
        /// <summary>
        /// One node of the scenario. DataPosition is the offset in GetData's output where this
        /// state's record starts, and transitions in other states point here by that offset.
        /// </summary>
        public class State
        {
            [JsonProperty("id")]
            public ushort Id { get; set; }
            [JsonProperty("name")]
            public TranslationDictionary Text { get; set; }
            /// <summary>
            /// Starts empty, so a state whose JSON omits transitions serializes as just its
            /// three-byte head.
            /// </summary>
            [JsonProperty("transitions")]
            public ObservableCollection<Transition> Transitions = new ObservableCollection<Transition>();
            [JsonProperty("flags")]
            public byte Flags { get; set; }
            [JsonProperty("is_init")]
            public bool IsInit { get; set; }
            [JsonIgnore]
            public byte[] Data { get; set; }
            /// <summary>
            /// Set only by SetDataPosition, so it stays 0 until GetData's position pass has run.
            /// </summary>
            [JsonIgnore]
            public long DataPosition { get; private set; }

            /// <summary>
            /// Records the running offset as this state's start and advances it by the record size,
            /// which must match GetStateData byte for byte. The size is three head bytes, then for
            /// each transition a count byte plus five per condition, a count byte plus five per
            /// action, and four for the target. Example: one transition with one condition and two
            /// actions gives 3 + 6 + 11 + 4 = 24, so a state starting at 18 leaves the offset at
            /// 42, which is also returned.
            /// </summary>
            public long SetDataPosition(ref long dataposition)
            {
                // Equals three: the two Id bytes plus the fixed byte GetStateData writes after
                // them.
                long size = 4 - 1;
                for (int i = 0; i < this.Transitions.Count; i++)
                {
                    var t = this.Transitions[i];
                    size += 1 + (t.Conditions.Length * 5);
                    size += 1 + (t.Actions.Length * 5);
                    size += 4; // Target State
                }
                this.DataPosition = dataposition;
                dataposition += size;
                return dataposition;
            }
            public override string ToString()
            {
                return $"{Id}: {Text.Translation}";
            }
        }
        /// <summary>
        /// One outgoing edge, serialized in array order. A null or zero TargetStateId, or one
        /// matching no state, is written as offset 0.
        /// </summary>
        public class Transition
        {
            [JsonProperty("conditions")]
            public Condition[] Conditions { get; set; }
            [JsonProperty("actions")]
            public Action[] Actions { get; set; }
            [JsonProperty("target_id")]
            public ushort? TargetStateId { get; set; }
        }

        /// <summary>
        /// GetStateData reads only the parameters that belong to Type. LocomotiveSpeed must hold
        /// "direction", plus "step" unless the direction is "stop". LocomotiveFunction must hold
        /// "function" and "state".
        /// </summary>
        public class Action
        {
            [JsonProperty("type")]
            [JsonConverter(typeof(StringEnumConverter))]
            public eAutoActionType Type { get; set; }
            [JsonProperty("timer_id")]
            public byte? TimerId { get; set; }
            [JsonProperty("timer_value")]
            public ushort? TimerValue { get; set; }
            [JsonProperty("loco_id")]
            public byte? LocomotiveIndex { get; set; }
            /// <summary>
            /// Integers in this object map arrive from Json.NET as boxed long, which is why
            /// GetStateData unboxes "step" and "function" with (long).
            /// </summary>
            [JsonProperty("loco_speed")]
            public Dictionary<string, object> LocomotiveSpeed { get; set; }
            [JsonProperty("loco_function")]
            public Dictionary<string, object> LocomotiveFunction { get; set; }
            [JsonProperty("accessory_id")]
            public byte? AccessoryId { get; set; }
            [JsonProperty("accessory_state")]
            public byte? AccessoryState { get; set; }
            [JsonProperty("var_local_id")]
            public byte? UserId { get; set; }
            [JsonProperty("var_local_value")]
            public byte? UserValue { get; set; }
        }

        /// <summary>
        /// SensorIds maps a sensor id to its required state. A null state makes that sensor add no
        /// bits.
        /// </summary>
        public class Condition
        {
            [JsonProperty("type")]
            [JsonConverter(typeof(StringEnumConverter))]
            public eAutoConditionType Type { get; set; }
            [JsonProperty("sensor_ids")]
            public Dictionary<byte, bool?> SensorIds { get; set; }
            [JsonProperty("timer_id")]
            public byte? TimerId { get; set; }
            [JsonProperty("var_local_id")]
            public byte? UserId { get; set; }
            [JsonProperty("var_local_value")]
            public byte? UserValue { get; set; }
        }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        public AutomaticModeScenario()
        {

        }

        public AutomaticModeScenario(int id)
        {
            this.Id = id;
        }

        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; set; }

        [JsonProperty(PropertyName = "icon")]
        public Graphic Icon { get; set; }

        [JsonProperty(PropertyName = "stations_count")]
        public int Stations { get; set; }

        [JsonProperty(PropertyName = "locomotives_count")]
        public int Locomotives { get; set; }

        /// <summary>
        /// The only property here with a default, so a scenario JSON without "mapping" leaves it
        /// empty rather than null.
        /// </summary>
        [JsonProperty(PropertyName = "mapping")]
        public Dictionary<string, object> Mapping { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Walks every action of every transition of every state and collects each distinct
        /// LocomotiveIndex from speed or function actions, in first-seen order. Actions without an
        /// index are skipped. States must be non-null, as after Load.
        /// </summary>
        public int[] GetLocomotiveIds()
        {
            List<int> ids = new List<int>();
            for (int i = 0; i < this.States.Count; i++)
            {
                for (int ii = 0; ii < this.States[i].Transitions.Count; ii++)
                {
                    for (int iii = 0; iii < this.States[i].Transitions[ii].Actions.Length; iii++)
                    {
                        if (this.States[i].Transitions[ii].Actions[iii].Type == eAutoActionType.AUTO_ACT_LOCO_FUNCTION || this.States[i].Transitions[ii].Actions[iii].Type == eAutoActionType.AUTO_ACT_LOCO_SPEED)
                        {
                            if (this.States[i].Transitions[ii].Actions[iii].LocomotiveIndex.HasValue)
                            {
                                if (!ids.Contains(this.States[i].Transitions[ii].Actions[iii].LocomotiveIndex.Value))
                                {
                                    ids.Add(this.States[i].Transitions[ii].Actions[iii].LocomotiveIndex.Value);
                                }
                            }
                        }
                    }
                }
            }
            return ids.ToArray();
        }
        /// <summary>
        /// Same walk as GetLocomotiveIds, but gathers distinct AccessoryId values from switch
        /// actions only.
        /// </summary>
        public int[] GetAccessoryIds()
        {
            List<int> ids = new List<int>();
            for (int i = 0; i < this.States.Count; i++)
            {
                for (int ii = 0; ii < this.States[i].Transitions.Count; ii++)
                {
                    for (int iii = 0; iii < this.States[i].Transitions[ii].Actions.Length; iii++)
                    {
                        if (this.States[i].Transitions[ii].Actions[iii].Type == eAutoActionType.AUTO_ACT_SWITCH)
                        {
                            if (this.States[i].Transitions[ii].Actions[iii].AccessoryId.HasValue)
                            {
                                if (!ids.Contains(this.States[i].Transitions[ii].Actions[iii].AccessoryId.Value))
                                {
                                    ids.Add(this.States[i].Transitions[ii].Actions[iii].AccessoryId.Value);
                                }
                            }
                        }
                    }
                }
            }
            return ids.ToArray();
        }

        [JsonProperty(PropertyName = "sensors")]
        public Dictionary<ushort, TranslationDictionary> Sensors { get; set; }

        [JsonProperty(PropertyName = "used_sensors")]
        public Dictionary<ushort, string> UsedSensors { get; set; }

        [JsonProperty(PropertyName = "states")]
        public ObservableCollection<State> States { get; set; }

        /// <summary>
        /// When true, Load returns true at once without a request.
        /// </summary>
        [JsonIgnore]
        public bool IsFullyLoaded { get; set; }

        /// <summary>
        /// Fetches this scenario's full record from Url/Id with a ten-minute timeout and copies
        /// only Sensors, UsedSensors and States onto this instance. Name, Icon, the counts and
        /// Mapping keep their current values. It returns false on a null result or any exception,
        /// and true on success or when IsFullyLoaded is already set. Load itself leaves
        /// IsFullyLoaded unchanged, so while it stays false every call requests again.
        /// </summary>
        public async Task<bool> Load()
        {
            if (!this.IsFullyLoaded)
            {
                HttpClient hc = new HttpClient();
                hc.Timeout = new TimeSpan(0, 10, 0);
                try
                {
                    var manager = JsonConvert.DeserializeObject<AutomaticModeScenario>(await hc.GetStringAsync($"{AutomaticModeScenario.Url}/{this.Id}"));
                    if (manager != null)
                    {
                        this.Sensors = manager.Sensors;
                        this.UsedSensors = manager.UsedSensors;
                        this.States = manager.States;
                        return true;
                    }
                }
                catch (Exception) { }
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return this.Name.Translation;
        }

        /// <summary>
        /// Plain concatenation with no separator inserted, so WebService.Url must end with one.
        /// </summary>
        public static string Url { get; } = string.Format("{0}automatic_mode_scenario", WebService.Url);

        /// <summary>
        /// Reads updated_at from Url/status with a ten-second timeout and the caller's cancellation
        /// token. Any exception ends in an empty string: cancellation, timeout, an unparsable body,
        /// or a body that deserializes to null so that reading UpdatedAt throws.
        /// </summary>
        public static async Task<string> GetStatus(CancellationTokenSource cts)
        {
            HttpClient hc = new HttpClient();
            hc.Timeout = new TimeSpan(0, 0, 10);

            try
            {
                var response = await hc.GetAsync($"{AutomaticModeScenario.Url}/{"status"}", cts.Token);
                var result = JsonConvert.DeserializeObject<AutomaticModeScenarioStatus>(await response.Content.ReadAsStringAsync());
                return result.UpdatedAt;
            }
            catch (Exception) { }
            return string.Empty;
        }

        /// <summary>
        /// Builds the full byte image: the header, then each state's record in States order.
        /// sensors maps a sensor id to a (position, invert) pair and is completed in place, so the
        /// caller's dictionary changes. cars and accessories map an index to a (16-bit id, flag)
        /// pair and are written in the order the dictionaries enumerate them; no sorting is
        /// applied.
        /// </summary>
        public byte[] GetData(Dictionary<byte, KeyValuePair<byte, bool>> sensors, Dictionary<byte, KeyValuePair<ushort, bool>> cars, Dictionary<byte, KeyValuePair<ushort, bool>> accessories)
        {
            List<byte> bytes = new List<byte>();

            #region FixPinPosition
            // For each sensor id 1 to 4 with no entry, this assigns the lowest position 1 to 4 not
            // yet used by any entry, non-inverted. Example: starting from {1: (3, true)}, id 2
            // gets (1, false), id 3 gets (2, false) and id 4 gets (4, false), since each added
            // entry counts as used for the next. If all four positions are taken, the id stays
            // unmapped and GetStateData uses the id itself as its position.
            for (byte i = 1; i < 5; i++)
            {
                if (!sensors.ContainsKey(i))
                {
                    for (byte r = 1; r < 5; r++)
                    {
                        bool found = false;
                        foreach (var kvp in sensors)
                        {
                            if (kvp.Value.Key == r)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            sensors.Add(i, new KeyValuePair<byte, bool>(r, false));
                            break;
                        }
                    }
                }
            }
            #endregion

            #region Get data position
            // Header size is four bytes of init offset, two count bytes, three bytes per car, and
            // three per accessory plus one placeholder entry. With 2 cars and 1 accessory that is
            // 4 + 2 + 6 + 6 = 18, the first state's offset.
            long position = 0;
            // Size of SetupHeader
            position = 4 + 2 + (cars.Count * 3) + ((accessories.Count + 1) * 3);
            // Offsets are assigned in list order, and the write loop below must keep that same
            // order.
            for (int i = 0; i < this.States.Count; i++)
            {
                this.States[i].SetDataPosition(ref position);
            }
            #endregion

            // Writes the offset of the first state flagged IsInit as four little-endian bytes; any
            // later IsInit flag is ignored.
            for (int i = 0; i < this.States.Count; i++)
            {
                if (this.States[i].IsInit)
                {
                    bytes.Add((byte)(this.States[i].DataPosition & 0xFF));
                    bytes.Add((byte)((this.States[i].DataPosition >> 8) & 0xFF));
                    bytes.Add((byte)((this.States[i].DataPosition >> 16) & 0xFF));
                    bytes.Add((byte)((this.States[i].DataPosition >> 24) & 0xFF));
                    break;
                }
            }
            // Count bytes. The accessory count includes the placeholder entry written before the
            // configured accessories.
            bytes.Add((byte)cars.Count);
            bytes.Add((byte)(accessories.Count + 1));

            // Locomotive 
            foreach (byte count in cars.Keys)
            {
                // Each car takes three bytes: its 16-bit id, low byte first, then 1 if its flag is
                // set and 0 otherwise.
                bytes.Add((byte)(cars[count].Key & 0xFF));
                bytes.Add((byte)((cars[count].Key >> 8) & 0xFF));
                bytes.Add((byte)(cars[count].Value ? 1 : 0));
            }
            // Accessory 0 means accessory control deactivated for wizard
            bytes.Add(4);
            // Completes the three-byte placeholder entry that the +1 in the accessory count
            // accounts for.
            bytes.Add(0);
            bytes.Add(0);

            // Configured Accessories
            foreach (byte count in accessories.Keys)
            {
                // Each configured accessory takes three bytes: its 16-bit id, low byte first, then
                // its flag inverted. That is 0 when set and 1 when clear, the opposite of the car
                // entries.
                bytes.Add((byte)(accessories[count].Key & 0xFF));
                bytes.Add((byte)((accessories[count].Key >> 8) & 0xFF));
                bytes.Add((byte)(accessories[count].Value ? 0 : 1));
            }

            // Records are appended in the order SetDataPosition assigned offsets, so each one
            // lands at its recorded DataPosition.
            for (int i = 0; i < this.States.Count; i++)
            {
                bytes.AddRange(this.GetStateData(this.States[i], sensors));
            }

            return bytes.ToArray();
        }

        /// <summary>
        /// Serializes one state: its two-byte little-endian Id, a fixed byte 1, then each
        /// transition's conditions, actions and target. Every condition and action takes a type
        /// byte plus four parameter bytes. The total must equal what SetDataPosition reserved.
        /// Targets are read from other states' DataPosition, so GetData's position pass must have
        /// run first.
        /// </summary>
        private byte[] GetStateData(State state, Dictionary<byte, KeyValuePair<byte, bool>> sensors)
        {
            List<byte> bytes = new List<byte>();

            bytes.Add((byte)(state.Id & 0xFF));
            bytes.Add((byte)((state.Id >> 8) & 0xFF));
            bytes.Add(1);

            for (int i = 0; i < state.Transitions.Count; i++)
            {
                var transition = state.Transitions[i];
                // The count is the array length cast to a byte, and Conditions must be non-null,
                // as must Actions below.
                bytes.Add((byte)transition.Conditions.Length);
                for (int ii = 0; ii < transition.Conditions.Length; ii++)
                {
                    var condition = transition.Conditions[ii];
                    bytes.Add((byte)condition.Type);
                    switch (condition.Type)
                    {
                        // All sensor requirements are ORed into one byte, two bits per position,
                        // through ConvertSensorData. An id missing from sensors is placed at its
                        // own id as position, non-inverted.
                        case eAutoConditionType.AUTO_COND_SENSORINPUT:
                            {
                                byte id = 0;
                                foreach (var d in condition.SensorIds)
                                {
                                    if (sensors.ContainsKey(d.Key))
                                    {
                                        id |= this.ConvertSensorData(d, sensors[d.Key]);
                                    }
                                    else
                                    {
                                        id |= this.ConvertSensorData(d, new KeyValuePair<byte, bool>(d.Key, false));
                                    }
                                }

                                bytes.AddRange(new byte[] { id, 0, 0, 0 });
                                break;
                            }
                        case eAutoConditionType.AUTO_COND_TIMER:
                            // Timer ids, like user ids below, are 1-based in the JSON and written
                            // 0-based; a missing id gives 0.
                            bytes.AddRange(new byte[] { (byte)((condition.TimerId ?? 1) - 1), 0, 0, 0 });
                            break;
                        case eAutoConditionType.AUTO_COND_USER:
                            bytes.AddRange(new byte[] { (byte)((condition.UserId ?? 1) - 1), (condition.UserValue ?? 0), 0, 0 });
                            break;
                        // Condition types without a case, such as NONE, LOCO_SPEED or SHARE, get
                        // four zero bytes, keeping the five-byte size.
                        default:
                            bytes.AddRange(new byte[] { 0, 0, 0, 0 });
                            break;
                    }
                }

                bytes.Add((byte)transition.Actions.Length);
                for (int ii = 0; ii < transition.Actions.Length; ii++)
                {
                    var action = transition.Actions[ii];
                    bytes.Add((byte)action.Type);
                    switch (action.Type)
                    {
                        case eAutoActionType.AUTO_ACT_TIMER:
                            // The timer value is written high byte first, unlike the little-endian
                            // ids and offsets elsewhere. For example, 300 gives 1 then 44.
                            bytes.AddRange(new byte[] { (byte)((action.TimerId ?? 1) - 1), (byte)((action.TimerValue ?? 0) >> 8), (byte)(action.TimerValue ?? 0), 0 });
                            break;
                        // "stop" writes 129. "forward" writes 128 for step 0 and step + 129
                        // otherwise. Any other direction writes 0 for step 0 and step + 1
                        // otherwise. Example: forward step 5 gives 134, backward step 5 gives 6.
                        case eAutoActionType.AUTO_ACT_LOCO_SPEED:
                            if (action.LocomotiveSpeed["direction"].Equals("stop"))
                            {
                                bytes.AddRange(new byte[] { (action.LocomotiveIndex ?? 0), 129, 0, 0 });
                            }
                            else if (action.LocomotiveSpeed["direction"].Equals("forward"))
                            {
                                if ((long)action.LocomotiveSpeed["step"] == 0)
                                {
                                    bytes.AddRange(new byte[] { (action.LocomotiveIndex ?? 0), 128, 0, 0 });//Forward;
                                }
                                else
                                {
                                    bytes.AddRange(new byte[] { (action.LocomotiveIndex ?? 0), (byte)((long)action.LocomotiveSpeed["step"] + 129), 0, 0 });//Forward;
                                }
                            }
                            else
                            {
                                if ((long)action.LocomotiveSpeed["step"] == 0)
                                {
                                    bytes.AddRange(new byte[] { (action.LocomotiveIndex ?? 0), 0, 0, 0 }); // Backward;
                                }
                                else
                                {
                                    bytes.AddRange(new byte[] { (action.LocomotiveIndex ?? 0), (byte)((long)action.LocomotiveSpeed["step"] + 1), 0, 0 }); // Backward;
                                }
                            }
                            break;
                        case eAutoActionType.AUTO_ACT_LOCO_FUNCTION:
                            // The function number is unboxed as long and cut to a byte. A state of
                            // "on" writes 1; anything else writes 0.
                            bytes.AddRange(new byte[] { (action.LocomotiveIndex ?? 0), (byte)(long)action.LocomotiveFunction["function"], (byte)(action.LocomotiveFunction["state"].Equals("on") ? 1 : 0), 0 });
                            break;
                        case eAutoActionType.AUTO_ACT_SWITCH:
                            // Accessory id and state as single bytes, 0 when missing.
                            bytes.AddRange(new byte[] { (action.AccessoryId ?? 0), (action.AccessoryState ?? 0), 0, 0 });
                            break;
                        case eAutoActionType.AUTO_ACT_USER:
                            bytes.AddRange(new byte[] { (byte)((action.UserId ?? 1) - 1), (action.UserValue ?? 0), 0, 0 });
                            break;
                        // NONE, SHARE and any other action type get four zero parameter bytes, so
                        // the record keeps its reserved size.
                        default:
                            bytes.AddRange(new byte[] { 0, 0, 0, 0 });
                            break;
                    }
                }

                bool found = false;
                // Writes four little-endian bytes of the first state whose Id equals
                // TargetStateId. A null or zero id, or no matching state, falls through to four
                // zero bytes.
                if (transition.TargetStateId != null && transition.TargetStateId > 0)
                {
                    for (int ii = 0; ii < this.States.Count; ii++)
                    {
                        if (transition.TargetStateId == this.States[ii].Id)
                        {
                            bytes.Add((byte)(this.States[ii].DataPosition & 0xFF));
                            bytes.Add((byte)((this.States[ii].DataPosition >> 8) & 0xFF));
                            bytes.Add((byte)((this.States[ii].DataPosition >> 16) & 0xFF));
                            bytes.Add((byte)((this.States[ii].DataPosition >> 24) & 0xFF));
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    bytes.AddRange(new byte[] { 0, 0, 0, 0 });
                }
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Encodes one requirement as a two-bit field, shifted to bits (position - 1) * 2. The
        /// field is 2 when the required state differs from the position's invert flag and 1 when
        /// they match. Example: required true at position 3, non-inverted, gives 2 &lt;&lt; 4 = 32.
        /// A null requirement gives 0, and positions 1 to 4 fill the byte exactly.
        /// </summary>
        private byte ConvertSensorData(KeyValuePair<byte, bool?> source, KeyValuePair<byte, bool> destination)
        {
            byte data = 0;
            if (source.Value != null)
            {
                data = ((source.Value.Value && !destination.Value) || (!source.Value.Value && destination.Value)) ? (byte)2 : (byte)1;
                data <<= ((destination.Key - 1) * 2);
            }
            return data;
        }

        /// <summary>
        /// Numeric values are written as the one-byte action type code. StringEnumConverter reads
        /// them from the JSON by member name.
        /// </summary>
        public enum eAutoActionType
        {
            AUTO_ACT_NONE = 0,
            AUTO_ACT_TIMER = 20,
            AUTO_ACT_LOCO_SPEED = 30,
            AUTO_ACT_LOCO_FUNCTION = 40,
            AUTO_ACT_SWITCH = 50,
            AUTO_ACT_USER = 60,
            AUTO_ACT_SHARE = 80,
        }

        /// <summary>
        /// Numeric values are written as the one-byte condition type code and read from JSON by
        /// member name.
        /// </summary>
        public enum eAutoConditionType
        {
            AUTO_COND_NONE = 0,
            AUTO_COND_SENSORINPUT = 10,
            AUTO_COND_TIMER = 20,
            AUTO_COND_LOCO_SPEED = 30,
            AUTO_COND_USER = 60,
            AUTO_COND_SHARE = 80,
        }
    }
}
