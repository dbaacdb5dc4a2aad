/*
 * Stores per-decoder details in the decoder_details table keyed by a uint Id, with three
 * collections (CVs, Data, Equipment) each mirrored into a JSON string column. The collection
 * properties deserialize lazily on first access and subscribe to CollectionChanged, so adding or
 * removing items rewrites the matching JSON column that the database actually stores. BatchBeginn
 * and BatchCommit postpone the CV and Data rewrites to a single serialization at commit. Store,
 * Delete, GetDecoder and Clear create the table on first use through a shared static flag and then
 * call App.Database. The small classes below are the JSON element types of those collections.
 */
using BrilaTor.Models.Decoders;
using SQLite;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;

namespace BrilaTor.Models.DataStore
{
    /// <summary>
    /// Only Id and the four string properties are columns; the collection views are marked Ignore,
    /// so Store persists whatever the JSON strings hold at that moment.
    /// </summary>
    [Table("decoder_details")]
    public class Decoder
    {
        /// <summary>
        /// An empty string means no CVs; StoreCVsInJson writes it back when the collection becomes
        /// empty.
        /// </summary>
        [Column("cvs")]
        public string CVsJSON { get; set; } = string.Empty;
        [Column("data")]
        public string DataJSON { get; set; } = string.Empty;
        [Column("image")]
        public string Image { get; set; } = string.Empty;
        [Column("equipment")]
        public string EquipmentJSON { get; set; } = string.Empty;

        /// <summary>
        /// Used when rows are read back from the table. The collections stay null here until first
        /// access deserializes them from the JSON columns.
        /// </summary>
        public Decoder()
        {

        }

        /// <summary>
        /// Goes through the CVs and Data setters, so the new empty collections already have their
        /// change handlers attached. Equipment is left to its lazy getter.
        /// </summary>
        public Decoder(uint id)
        {
            this.Id = id;
            this.CVs = new ObservableCollection<DecoderCV>();
            this.Data = new ObservableCollection<DataKeyStringPair>();
        }

        /// <summary>
        /// Shared by every instance and by the static methods, so CreateTableAsync runs only the
        /// first time any of them is used.
        /// </summary>
        private static bool isInitialized = false;

        [PrimaryKey, Column("_id")]
        public uint Id { get; set; }

        private ObservableCollection<DecoderCV> cvs;
        [Ignore]
        public ObservableCollection<DecoderCV> CVs
        {
            get
            {
                // When cvs is unset and CVsJSON is empty, the getter returns null rather than an
                // empty collection. A new Decoder() without JSON therefore has CVs == null.
                if (this.cvs == null)
                {
                    if (CVsJSON != string.Empty)
                    {
                        this.cvs = new ObservableCollection<DecoderCV>();
                        foreach (DecoderCV cv in JsonConvert.DeserializeObject<DecoderCV[]>(this.CVsJSON))
                        {
                            this.cvs.Add(cv);
                        }
                        // In batch mode a change only sets a flag, and BatchCommit serializes
                        // later. Otherwise every add or remove reserializes the whole list.
                        this.cvs.CollectionChanged += (sender, e) => 
                        {
                            if(this.isBatchMode == true)
                            {
                                this.isBatchStoreCv = true;
                            }
                            else
                            {
                                this.StoreCVsInJson();
                            }
                        };
                    }
                }
                return this.cvs;
            }
            set
            {
                // Assigning a collection does not serialize it; CVsJSON changes only on the next
                // collection change or at BatchCommit.
                this.cvs = value;
                if (value != null)
                {
                    this.cvs.CollectionChanged += (sender, e) =>
                    {
                        if (this.isBatchMode == true)
                        {
                            this.isBatchStoreCv = true;
                        }
                        else
                        {
                            this.StoreCVsInJson();
                        }
                    };
                }
            }
        }
        /// <summary>
        /// An empty list is stored as string.Empty rather than "[]", so after a reload CVs comes
        /// back as null.
        /// </summary>
        private void StoreCVsInJson()
        {
            if (this.CVs != null && this.CVs.Count > 0)
            {
                this.CVsJSON = JsonConvert.SerializeObject(this.CVs);
            }
            else
            {
                this.CVsJSON = string.Empty;
            }
        }

        private ObservableCollection<DataKeyStringPair> data;
        [Ignore]
        public ObservableCollection<DataKeyStringPair> Data
        {
            get
            {
                if (this.data == null)
                {
                    if (DataJSON != string.Empty)
                    {
                        try
                        {
                            // Unlike CVs, a parse failure here is caught and yields an empty
                            // collection instead of an exception.
                            this.data = JsonConvert.DeserializeObject<ObservableCollection<DataKeyStringPair>>(this.DataJSON);
                        }
                        catch(Exception ex)
                        {
                             this.data = new ObservableCollection<DataKeyStringPair>();
                        }
                        this.data.CollectionChanged += (sender, e) => 
                        {
                            if (this.isBatchMode == true)
                            {
                                this.isBatchStoreData = true;
                            }
                            else
                            {
                                this.StoreDataInJson();
                            }
                        };
                    }
                }
                return this.data;
            }
            set
            {
                // As with CVs, assignment alone leaves DataJSON unchanged until the collection is
                // modified.
                this.data = value;
                if (value != null)
                {
                    this.data.CollectionChanged += (sender, e) =>
                    {
                        if (this.isBatchMode == true)
                        {
                            this.isBatchStoreData = true;
                        }
                        else
                        {
                            this.StoreDataInJson();
                        }
                    };
                }
            }
        }
        /// <summary>
        /// Removes only the first pair with the given key. The removal goes through the change
        /// handler, so DataJSON is rewritten, or flagged in batch mode.
        /// </summary>
        public void RemoveDataPair(DataKeys key)
        {
            if (this.Data != null)
            {
                for (int i = 0; i < this.Data.Count; i++)
                {
                    if (this.Data[i].Key == key)
                    {
                        this.Data.Remove(this.Data[i]);
                        // Breaking right after Remove keeps the index loop from skipping or
                        // reading past the shortened list.
                        break;
                    }
                }
            }
        }
        private void StoreDataInJson()
        {
            // An empty Data list is stored as string.Empty, which the getter then turns back into
            // null.
            if (this.Data != null && this.Data.Count > 0)
            {
                this.DataJSON = JsonConvert.SerializeObject(this.Data);
            }
            else
            {
                this.DataJSON = string.Empty;
            }
        }

        private ObservableCollection<DecoderEquipment> equipment;
        [Ignore]
        public ObservableCollection<DecoderEquipment> Equipment
        {
            get
            {
                // Unlike CVs and Data, this never returns null: empty or invalid JSON gives an
                // empty collection. Adding, removing or replacing items rewrites EquipmentJSON;
                // editing a contained item does not.
                if (this.equipment == null)
                {
                    if (EquipmentJSON != string.Empty)
                    {
                        try
                        {
                            this.equipment = JsonConvert.DeserializeObject<ObservableCollection<DecoderEquipment>>(this.EquipmentJSON);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    if (this.equipment == null)
                    {
                        this.equipment = new ObservableCollection<DecoderEquipment>();
                    }
                    // This handler ignores batch mode: Equipment changes are serialized
                    // immediately even between BatchBeginn and BatchCommit.
                    this.equipment.CollectionChanged += (sender, e) => this.StoreEquipmentInJson();
                }
                return this.equipment;
            }
            set
            {
                this.equipment = value;
                if (value != null)
                {
                    this.equipment.CollectionChanged += (sender, e) => this.StoreEquipmentInJson();
                    // Unlike the CVs and Data setters, assignment here serializes at once.
                    this.StoreEquipmentInJson();
                }
            }
        }
        private void StoreEquipmentInJson()
        {
            // Reading Equipment here never gives null, because the getter always creates a
            // collection.
            if (this.Equipment != null && this.Equipment.Count > 0)
            {
                this.EquipmentJSON = JsonConvert.SerializeObject(this.Equipment);
            }
            else
            {
                this.EquipmentJSON = string.Empty;
            }
        }

        /// <summary>
        /// isBatchMode defers serialization; the other two flags record whether CVs or Data changed
        /// while it was set.
        /// </summary>
        private bool isBatchMode = false;
        private bool isBatchStoreCv = false;
        private bool isBatchStoreData = false;

        /// <summary>
        /// Affects only CVs and Data. Call BatchCommit afterwards, because Store persists the JSON
        /// columns as they are, without the deferred changes.
        /// </summary>
        public void BatchBeginn()
        {
            this.isBatchMode = true;
        }

        /// <summary>
        /// Serializes only the collections that changed. For example, BatchBeginn, then adding 40
        /// CVs, then BatchCommit produces a single CVs serialization instead of 40. Calling it
        /// without BatchBeginn just clears the flags.
        /// </summary>
        public void BatchCommit()
        {
            if (this.isBatchStoreCv == true)
            {
                this.StoreCVsInJson();
            }
            if (this.isBatchStoreData == true)
            {
                this.StoreDataInJson();
            }

            this.isBatchStoreCv = false;
            this.isBatchStoreData = false;
            this.isBatchMode = false;
        }

        /// <summary>
        /// Deletes by primary key Id. Any exception, including one from a null App.Database,
        /// becomes a false result.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> Delete()
        {
            try
            {
                if (isInitialized == false)
                {
                    await App.Database.CreateTableAsync<Models.DataStore.Decoder>();
                    isInitialized = true;
                }
                await App.Database.DeleteAsync(this);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Insert-or-replace on Id, so storing again overwrites the row for the same serial.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> Store()
        {
            try
            {
                if (isInitialized == false)
                {
                    await App.Database.CreateTableAsync<Models.DataStore.Decoder>();
                    isInitialized = true;
                }
                await App.Database.InsertOrReplaceAsync(this);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike Store and Delete, this checks App.Database first. It returns null when there is
        /// no database or no row with that Id.
        /// </summary>
        public static async System.Threading.Tasks.Task<Models.DataStore.Decoder> GetDecoder(uint serial)
        {
            if (App.Database != null)
            {
                if (isInitialized == false)
                {
                    await App.Database.CreateTableAsync<Models.DataStore.Decoder>();
                    isInitialized = true;
                }
                return await App.Database.Table<Models.DataStore.Decoder>().Where(i => i.Id == serial).FirstOrDefaultAsync();
            }
            return null;
        }

        /// <summary>
        /// Removes every decoder row; failures, including a missing database, return false.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> Clear()
        {
            try
            {
                if (isInitialized == false)
                {
                    await App.Database.CreateTableAsync<Models.DataStore.Decoder>();
                    isInitialized = true;
                }
                await App.Database.DeleteAllAsync<Decoder>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #region ENUMERATIONS
        #region DATA
        /// <summary>
        /// The names are stored as text through StringEnumConverter on DataKeyStringPair.Key, so
        /// renaming a member makes existing stored entries with that key fail to read back.
        /// </summary>
        public enum DataKeys
        {
            SolderaArticleNumber,
            DecoderModel,
            Function00Name,
            Function01Name,
            Function02Name,
            Function03Name,
            Function04Name,
            Function05Name,
            Function06Name,
            Function07Name,
            Function08Name,
            Function09Name,
            Function10Name,
            Function11Name,
            Function12Name,
            Function13Name,
            Function14Name,
            Function15Name,
            Function16Name,
            Function17Name,
            Function18Name,
            Function19Name,
            Function20Name,
            Function21Name,
            Function22Name,
            Function23Name,
            Function24Name,
            Function25Name,
            Function26Name,
            Function27Name,
            Function28Name,
            Function29Name,
            Function30Name,
            Function31Name,
            Function32Name,
            ConnectorAUX0_FRONTName,
            ConnectorAUX0_REARName,
            ConnectorAUX1Name,
            ConnectorAUX2Name,
            ConnectorAUX3Name,
            ConnectorAUX4Name,
            ConnectorAUX5Name,
            ConnectorAUX6Name,
            ConnectorAUX7Name,
            ConnectorAUX8Name,
            ConnectorABV1Name,
            ConnectorABV2Name,
            ConnectorABV3Name,
            ConnectorStagingName,
            ConnectorSUSICLKName,
            ConnectorSUSIDATAName,
            ConnectorCROSSName,
            ConnectorSpeakerName,
            ConnectorDriveStopName,
            ConnectorAUX1_P2Name,
            ConnectorAUX2_P2Name,
            ConnectorAUX3_P2Name,
            ConnectorAUX4_P2Name,
            ConnectorAUX5_P2Name,
            ConnectorAUX6_P2Name,
            ConnectorAUX7_P2Name,
            ConnectorAUX8_P2Name,
            ConnectorServo1Name,
            ConnectorServo2Name,
            ConnectorSUSIF22Name,
            ConnectorSUSIF23Name,
            ConnectorSUSIF24Name,
            ConnectorSUSIF25Name,
            ConnectorSUSIF26Name,
            ConnectorSUSIF27Name,
            ConnectorSUSIF28Name,
            ConnectorLocoA1Name,
            ConnectorLocoA2Name,
            ConnectorLocoA3Name,
            ConnectorLocoA4Name,
            ConnectorLocoA5Name,
            ConnectorLocoA6Name,
            Soundslot00Name,
            Soundslot01Name,
            Soundslot02Name,
            Soundslot03Name,
            Soundslot04Name,
            Soundslot05Name,
            Soundslot06Name,
            Soundslot07Name,
            Soundslot08Name,
            Soundslot09Name,
            Soundslot10Name,
            Soundslot11Name,
            Soundslot12Name,
            Soundslot13Name,
            Soundslot14Name,
            Soundslot15Name,
            Soundslot16Name,
            Soundslot17Name,
            Soundslot18Name,
            Soundslot19Name,
            Soundslot20Name,
            Soundslot21Name,
            Soundslot22Name,
            Soundslot23Name,
            Soundslot24Name,
            Soundslot25Name,
            Soundslot26Name,
            Soundslot27Name,
            Soundslot28Name,
            Soundslot29Name,
            Soundslot30Name,
            Soundslot31Name,
            Soundslot32Name,
            /// <summary>
            /// ZendalixIntelliDrive builds these names from a two-digit index
            /// ("ExtendesBlinkGenerator03Name"), so the spelling and numbering must match that
            /// format.
            /// </summary>
            ExtendesBlinkGenerator00Name,
            ExtendesBlinkGenerator01Name,
            ExtendesBlinkGenerator02Name,
            ExtendesBlinkGenerator03Name,
            ExtendesBlinkGenerator04Name,
            ExtendesBlinkGenerator05Name,
            ExtendesBlinkGenerator06Name,
            ExtendesBlinkGenerator07Name
        }
        #endregion
        #endregion
    }

    public class DataKeyStringPair
    {
        /// <summary>
        /// Writes the key by name, for example "DecoderModel", instead of its numeric value.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Decoder.DataKeys Key { get; set; }
        public string Value { get; set; } = string.Empty;

        public DataKeyStringPair(Decoder.DataKeys key, string value)
        {
            this.Key = key;
            this.Value = value;
        }
    }

    /// <summary>
    /// A CV is addressed either by the cv31/cv32 pair or by cv1021, depending on the constructor;
    /// the fields it doesn't use stay null.
    /// </summary>
    public class DecoderCV
    {
        public DecoderCV()
        {

        }

        public DecoderCV(byte cv31, byte cv32, UInt16 index, ConfigurationVariableValue value)
        {
            this.Cv31 = cv31;
            this.Cv32 = cv32;
            this.Index = index;
            this.Value = value;
        }
         
        public DecoderCV(byte cv1021, UInt16 index, ConfigurationVariableValue value)
        {
            this.Cv1021 = cv1021;
            this.Index = index;
            this.Value = value;
        }

        /// <summary>
        /// Fixed lowercase JSON names keep stored CVsJSON readable if the C# property names change.
        /// </summary>
        [JsonProperty(PropertyName = "cv31")]
        public byte? Cv31 { get; set; }
        [JsonProperty(PropertyName = "cv32")]
        public byte? Cv32 { get; set; }
        [JsonProperty(PropertyName = "cv1021")]
        public byte? Cv1021 { get; set; }
        [JsonProperty(PropertyName = "index")]
        public UInt16 Index { get; set; }
        [JsonProperty(PropertyName = "value")]
        public Models.Decoders.ConfigurationVariableValue Value { get; set; }
    }

    public class DecoderEquipment
    {
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Enums.eEquipmentType Type { get; set; }
        /// <summary>
        /// Dictionary keys are an enum, so a custom converter from the programming-file code
        /// handles reading and writing them.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Files.LocomotiveProgrammingFile.EquipmentDictionaryConverter))]
        public System.Collections.Generic.Dictionary<Enums.eConnectorName, string> Connectors { get; set; } = new System.Collections.Generic.Dictionary<Enums.eConnectorName, string>();
        public string Image { get; set; }

        public DecoderEquipment()
        { 
        }

        /// <summary>
        /// The image bytes become Base64 text. Each condition's physical connector becomes a
        /// dictionary key, so two conditions on the same connector make Add throw.
        /// </summary>
        public DecoderEquipment(Cars.Equipment equipment)
        {
            this.Type = equipment.Type;
            this.Image = Convert.ToBase64String(equipment.Image);

            foreach(var condition in equipment.Conditions)
            {
                // ConditionAnd maps to "AND", and every other condition type maps to "OR".
                if(condition is Cars.Equipment.ConditionAnd)
                {
                    this.Connectors.Add(condition.Connector.NamePhysical, "AND");
                }
                else
                {
                    this.Connectors.Add(condition.Connector.NamePhysical, "OR");
                }
            }
        }
    }
}
