/*
 * Keeps a local SQLite copy of automatic-mode scenarios from a web service, storing each nested
 * structure as a JSON text column. CreateFromWebServiceAutomaticScenario flattens a service object
 * into those strings and writes the row, and ToWebServiceAutomaticScenario rebuilds the service
 * object from them. CheckUpdateAvailable compares a stored timestamp key with the remote status
 * and caches the remote value in a shared static field. ExecuteUpdate clears that field, runs the
 * check, downloads and stores every scenario, then puts the cached value on the stored key. A
 * static flag shared by all database calls makes sure the table is created before the first read
 * or write.
 */
using Newtonsoft.Json;
using BrilaTor.Models.SolderaProductDatabase;
using SQLite;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.DataStore
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Each row mirrors one AutomaticModeScenario; only scalar counts and the Id are plain columns,
    /// and everything nested is kept as JSON text.
    /// </summary>
    [Table("automatic_scenario")]
    public class AutomaticScenario : INotifyPropertyChanged
    {
        #region FIELDS
        /// <summary>
        /// Starts at 0 until a value is copied in from a service object.
        /// </summary>
        private int id = 0;
        /// <summary>
        /// Database Id
        /// </summary>
        [Unique, Column("id")]
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        private string updated_at;
        /// <summary>
        /// Last time this record was updated
        /// </summary>
        [Column("updated_at")]
        public string UpdatedAt
        {
            get
            {
                return this.updated_at;
            }
            set
            {
                this.updated_at = value;
            }
        }

        /// <summary>
        /// JSON Serialized Name Translation Dictionary
        /// </summary>
        [Column("name")]
        public string NameSerialized { get; set; }

        /// <summary>
        /// JSON Serialized Icon
        /// </summary>
        [Column("icon")]
        public string IconSerialized { get; set; }

        /// <summary>
        /// Number of Stations used in the Scenario
        /// </summary>
        [Column("stations_count")]
        public int Stations { get; set; }

        /// <summary>
        /// Number of locomotives used in the Scenario
        /// </summary>
        [Column("locomotives_count")]
        public int Locomotives { get; set; }

        /// <summary>
        /// JSON Serialized sensors used in the Scenatio
        /// </summary>
        [Column("sensors")]
        public string SensorsSerialized { get; set; }

        /// <summary>
        /// JSON Serialized Route Codes used in the Scenario
        /// </summary>
        [Column("used_sensors")]
        public string UsedSensorsSerialized { get; set; }

        /// <summary>
        /// JSON Serialized Failure States and descriptions
        /// </summary>
        [Column("states")]
        public string StatesSerialized { get; set; }
        #endregion
        #region REALTIMEINFORMATION
        #endregion
        #region COMPUTEDPROPERTIES
        #endregion
        #region FUNCTIONS
        #region SPECIFIC
        /// <summary>
        /// Reverses CreateFromWebServiceAutomaticScenario by deserializing each JSON column back
        /// into its typed form; the numeric fields are copied straight across.
        /// </summary>
        public Models.SolderaProductDatabase.AutomaticModeScenario ToWebServiceAutomaticScenario()
        {
            AutomaticModeScenario scenario = new AutomaticModeScenario();
            scenario.Id = this.Id;

            scenario.Name = JsonConvert.DeserializeObject<Translation.TranslationDictionary>(this.NameSerialized);
            scenario.Icon = JsonConvert.DeserializeObject<Models.SolderaProductDatabase.Graphic>(this.IconSerialized);
            scenario.Stations = this.Stations;
            scenario.Locomotives = this.Locomotives;
            // Newtonsoft stores dictionary keys as JSON property names, for example {"3": …}, and
            // parses them back to ushort here.
            scenario.Sensors = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<ushort, Translation.TranslationDictionary>>(this.SensorsSerialized);
            scenario.UsedSensors = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<ushort, string>>(this.UsedSensorsSerialized);

            // StatesSerialized must hold a JSON array; its items are deserialized as an array and
            // then copied one by one into a fresh ObservableCollection.
            scenario.States = new ObservableCollection<AutomaticModeScenario.State>();
            AutomaticModeScenario.State[] states = JsonConvert.DeserializeObject<AutomaticModeScenario.State[]>(this.StatesSerialized);
            foreach (AutomaticModeScenario.State state in states)
            {
                scenario.States.Add(state);
            }

            return scenario;
        }

        /// <summary>
        /// Besides building the row, this writes it to the database right away and blocks on each
        /// task with Wait(). If App.Database is null, the object is only returned and nothing is
        /// stored.
        /// </summary>
        public static AutomaticScenario CreateFromWebServiceAutomaticScenario(Models.SolderaProductDatabase.AutomaticModeScenario webserviceScenario)
        {
            AutomaticScenario scenario = new AutomaticScenario();
            scenario.Id = webserviceScenario.Id;

            scenario.NameSerialized = JsonConvert.SerializeObject(webserviceScenario.Name);
            scenario.IconSerialized = JsonConvert.SerializeObject(webserviceScenario.Icon);
            scenario.Stations = webserviceScenario.Stations;
            scenario.Locomotives = webserviceScenario.Locomotives;
            scenario.SensorsSerialized = JsonConvert.SerializeObject(webserviceScenario.Sensors);
            scenario.UsedSensorsSerialized = JsonConvert.SerializeObject(webserviceScenario.UsedSensors);
            scenario.StatesSerialized = JsonConvert.SerializeObject(webserviceScenario.States);

            if (App.Database != null)
            {
                if (isInitialized == false)
                {
                    // The table is created once, guarded by the static flag that the other
                    // database methods also set.
                    App.Database.CreateTableAsync<AutomaticScenario>().Wait();
                    isInitialized = true;
                }
                // Insert-or-replace lets a repeated update overwrite the existing row for the same
                // scenario instead of failing.
                App.Database.InsertOrReplaceAsync(scenario).Wait();
            }

            return scenario;
        }

        /// <summary>
        /// Returns null when there is no database, and otherwise all stored rows; an empty table
        /// gives an empty array.
        /// </summary>
        public static async Task<AutomaticScenario[]> GetAutomaticScenarios()
        {
            if (App.Database == null)
            {
                return null;
            }

            if (isInitialized == false)
            {
                await App.Database.CreateTableAsync<AutomaticScenario>();
                isInitialized = true;
            }

            return await App.Database.Table<AutomaticScenario>().ToArrayAsync();
        }

        /// <summary>
        /// Stores the latest Update from the remote DbContext
        /// </summary>
        public static string CheckUpdateLastUpdatedAt;
        /// <summary>
        /// Check if an update is available at the dbContext
        /// </summary>
        public static async Task<bool?> CheckUpdateAvailable(CancellationTokenSource cts)
        {
            // Tri-state result: null means the call was cancelled, the remote status was empty or
            // any exception was thrown; false means the stored and remote timestamps match; true
            // means they differ.
            try
            {
                if (cts.IsCancellationRequested)
                {
                    return null;
                }

                KeyValue lastUpdatedAt = await KeyValue.GetKey("AutomaticScenarioLastUpdatedAt");

                // The remote status is fetched only while the cached field is empty, so repeated
                // checks reuse the first value until ExecuteUpdate clears it.
                if (string.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
                {
                    CheckUpdateLastUpdatedAt = await Models.SolderaProductDatabase.AutomaticModeScenario.GetStatus(cts);
                }
                if (string.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
                {
                    return null;
                }

                // Any difference at all, not only a newer remote value, counts as an update.
                if (lastUpdatedAt.Value.Equals(AutomaticScenario.CheckUpdateLastUpdatedAt))
                {
                    return false;
                }
                else
                {
                    // The event fires on every true result, including the check that ExecuteUpdate
                    // runs itself.
                    AutomaticScenario.OnAutomaticScenarioUpdateAvailable();
                    return true;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Executes an update of the automatic scenarios
        /// </summary>
        public static async Task<bool> ExecuteUpdate(CancellationTokenSource cts, Interfaces.IProgressState progressState)
        {
            // Returns true both when nothing needed updating and when all scenarios were stored;
            // false on error or cancellation.
            WebService.WriteLogEntry("Start Refresh AutomaticScenario", false);
            progressState.OnStart(null, new System.EventArgs());
            progressState.Message = Translation.Translation.GetTranslation("process.checking");
            // Clearing the cache forces CheckUpdateAvailable to ask the server again instead of
            // reusing an earlier status.
            CheckUpdateLastUpdatedAt = null;
            bool? available = await CheckUpdateAvailable(cts);
            // Cancellation before the check also arrives here as null and is therefore reported
            // through OnError.
            if (available == null)
            {
                progressState.OnError(null, new EventArgs());
                return false;
            }

            if (available == true)
            {
                // This cancellation path returns false without calling OnError or OnFinish.
                if (cts.IsCancellationRequested)
                {
                    return false;
                }

                string jsonContent;
                try
                {
                    // A 60-second timeout; a timeout, network failure or cancellation of cts
                    // during the request lands in the catch below.
                    HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 60) };
                    HttpResponseMessage httpResponse = await client.GetAsync(Models.SolderaProductDatabase.AutomaticModeScenario.Url, cts.Token);
                    jsonContent = await httpResponse.Content.ReadAsStringAsync();
                }
                catch (Exception ex)
                {
                    progressState.OnError(null, new EventArgs());
                    return false;
                }
                // An empty body is treated as a failed download.
                if (string.IsNullOrEmpty(jsonContent))
                {
                    progressState.OnError(null, new EventArgs());
                    return false;
                }
                if (cts.IsCancellationRequested)
                {
                    return false;
                }

                try
                {
                    progressState.Message = Translation.Translation.GetTranslation("process.loading");
                    AutomaticModeScenario[] scenarios = JsonConvert.DeserializeObject<AutomaticModeScenario[]>(jsonContent);
                    // A body of literally "null" deserializes to null, not to an empty array.
                    if (scenarios == null)
                    {
                        progressState.OnError(null, new EventArgs());
                        return false;
                    }

                    progressState.Current = 0;
                    // Current counts up to Total as each scenario is stored. For 5 scenarios,
                    // Total is 5 and Current ends at 5.
                    progressState.Total = (uint)scenarios.Length;
                    progressState.Message = Translation.Translation.GetTranslation("process.updating");
                    WebService.WriteLogEntry("Refresh AutomaticScenario: " + (uint)scenarios.Length + " available", false);
                    for (int i = 0; i < scenarios.Length; i++)
                    {
                        // Unlike the earlier checks, cancellation inside the loop reports an
                        // error. Scenarios already written stay in the database.
                        if (cts.IsCancellationRequested)
                        {
                            progressState.OnError(null, new EventArgs());
                            return false;
                        }

                        AutomaticModeScenario scenario = scenarios[i];
                        // Each scenario is loaded before it is flattened, and
                        // CreateFromWebServiceAutomaticScenario stores it immediately and
                        // synchronously.
                        await scenario.Load();
                        AutomaticScenario.CreateFromWebServiceAutomaticScenario(scenario);
                        progressState.Current++;
                    }

                    // The timestamp key is updated only after every scenario is written. A failure
                    // earlier leaves the old value, so the next check still reports an update.
                    KeyValue keyvalue = await KeyValue.GetKey("AutomaticScenarioLastUpdatedAt");
                    keyvalue.Value = CheckUpdateLastUpdatedAt;

                    OnAutomaticScenarioUpdated();
                }
                catch (Exception ex)
                {
                    WebService.WriteLogEntry(ex.Message + "\n" + ex.StackTrace, true);
                    progressState.OnError(null, new EventArgs());
                    return false;
                }
                WebService.WriteLogEntry("Finish Refresh AutomaticScenario", false);
                progressState.Message = Translation.Translation.GetTranslation("process.finishing");
                progressState.OnFinish(null, new EventArgs());
                return true;
            }
            // Nothing to update still counts as a successful run.
            progressState.OnFinish(null, new EventArgs());
            return true;
        }
        #endregion
        #endregion
        #region INTERFACEEVENTFUNCTIONS
        #region OWNEVENTS
        /// <summary>
        /// A static event with a null sender, so subscribers are not tied to any instance.
        /// </summary>
        public static event EventHandler<EventArgs> AutomaticScenarioUpdateAvailable;
        private static void OnAutomaticScenarioUpdateAvailable()
        {
            WebService.WriteLogEntry("AutomaticScenario Update Available", false);
            // Copying the delegate to a local first keeps an unsubscribe between the null check
            // and the call from causing a null invocation.
            EventHandler<EventArgs> handler = AutomaticScenarioUpdateAvailable;
            handler?.Invoke(null, new EventArgs());
        }

        public static event EventHandler<EventArgs> AutomaticScenarioUpdated;
        private static void OnAutomaticScenarioUpdated()
        {
            WebService.WriteLogEntry("AutomaticScenario Updated", false);
            EventHandler<EventArgs> handler = AutomaticScenarioUpdated;
            handler?.Invoke(null, new EventArgs());
        }
        #endregion
        #region INTERFACEEVENTS
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name of the calling property when no argument is given.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region PARSINGEVENTFUNCTIONS
        #endregion
        #endregion
        #region HELPER
        /// <summary>
        /// Static and shared by the creation, read and update paths above, so the table is created
        /// only the first time any of them runs in the process.
        /// </summary>
        private static bool isInitialized = false;
        #endregion
    }
}
