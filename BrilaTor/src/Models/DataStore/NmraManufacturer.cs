/*
 * Mirrors a manufacturer list from a web service into a local SQLite table and serves entries by
 * id. CheckUpdateAvailable compares the server's status string with the value saved under the
 * KeyValue key NmraManufacturerLastUpdatedAt. ExecuteUpdate downloads the full list, writes each
 * entry through CreateFromWebserviceManufacturer, saves the new status and reports progress
 * through an IProgressState. GetNmraManufacturer reads rows on demand and keeps them in a static
 * dictionary. Clear empties the table and resets the saved status so the next check sees a
 * difference. Static events announce both an available update and a finished one.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SQLite;
using Xamarin.Essentials;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Interfaces;
using BrilaTor.Translation;
using BrilaTor.Helpers;

namespace BrilaTor.Models.DataStore
{
    using EventArgs = System.EventArgs;
    using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;

    [Table("nmra_manufacturers")]
    public class NmraManufacturer : INotifyPropertyChanged
    {
        /// <summary>
        /// Caches the server status between calls. CheckUpdateAvailable fetches it only when this
        /// is null or empty, and ExecuteUpdate resets it to force a fresh query.
        /// </summary>
        public static string CheckUpdateLastUpdatedAt = null;
        private static bool isInitialized = false;
        /// <summary>
        /// Cache of rows already read by GetNmraManufacturer, keyed by Id.
        /// </summary>
        private static Dictionary<int, NmraManufacturer> NmraManufacturers = new Dictionary<int, NmraManufacturer>();

        private int id;
        private string updated_at;
        private string name = string.Empty;
        private string country = string.Empty;

        public NmraManufacturer()
        {
        }

        /// <summary>
        ///  Create Model from Webservice Model
        /// </summary>
        /// <param name="manufacturer"></param>
        /// <returns></returns>
        public static NmraManufacturer CreateFromWebserviceManufacturer(BrilaTor.Models.SolderaProductDatabase.Manufacturer manufacturer)
        {
            // Copies the four fields and, when a database is open, writes the row synchronously
            // with Wait(), blocking the caller until SQLite finishes. The entry is not added to
            // the NmraManufacturers dictionary.
            NmraManufacturer nmraManufacturer = new NmraManufacturer();
            nmraManufacturer.Id = manufacturer.Id;
            nmraManufacturer.UpdatedAt = manufacturer.UpdatedAt;
            nmraManufacturer.Name = manufacturer.Name;
            nmraManufacturer.Country = manufacturer.Country;

            // Cache
            if (App.Database != null)
            {
                if (!isInitialized)
                {
                    App.Database.CreateTableAsync<NmraManufacturer>().Wait();
                    isInitialized = true;
                }
                App.Database.InsertOrReplaceAsync(nmraManufacturer).Wait();
            }

            return nmraManufacturer;
        }

        public static event EventHandler<EventArgs> NmraManufacturerUpdateAvailable;

        private static void OnNmraManufacturerUpdateAvailable(object sender, EventArgs e)
        {
            WebService.WriteLogEntry("NmraManufacturer Update Available");
            NmraManufacturerUpdateAvailable?.Invoke(sender, e);
        }

        /// <summary>
        ///  Check for an Update on the Webservice for NmraManufacturers
        /// </summary>
        /// <returns></returns>
        public static async Task<bool?> CheckUpdateAvailable(CancellationTokenSource cts)
        {
            try
            {
                // Tri-state result: null for cancellation, an exception or a missing server
                // status; false when the saved status equals the server's; true when they differ.
                if (cts.IsCancellationRequested)
                    return null;

                var lastUpdatedAt = await KeyValue.GetKey("NmraManufacturerLastUpdatedAt");

                if (string.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
                {
                    // Get Last Update
                    CheckUpdateLastUpdatedAt = await Manufacturer.GetStatus(cts);
                }

                if (string.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
                    return null;

                // For example, a saved value "A" with server status "A" gives false. After Clear
                // the saved value is empty, so any non-empty status gives true.
                if (lastUpdatedAt.Value.Equals(CheckUpdateLastUpdatedAt))
                    return false;

                // Fire Event
                OnNmraManufacturerUpdateAvailable(null, new EventArgs());

                return true;
            }
            catch (Exception)
            {

                // Any exception, from the status request or from the database, becomes null, which
                // ExecuteUpdate treats as an error.
                return null;
            }

        }

        public static event EventHandler<EventArgs> NmraManufacturerUpdated;

        private static void OnNmraManufacturerUpdated(object sender, EventArgs e)
        {
            WebService.WriteLogEntry("NmraManufacturer Updated");
            NmraManufacturerUpdated?.Invoke(sender, e);
        }

        public static async Task<bool> ExecuteUpdate(CancellationTokenSource cts, IProgressState progressState)
        {
            WebService.WriteLogEntry("Start Refresh DecoderModel");
            progressState.OnStart(null, new EventArgs());
            progressState.Message = Translation.Translation.GetTranslation("process.checking");

            // Reset so that the check below asks the server again instead of reusing an earlier
            // status.
            NmraManufacturer.CheckUpdateLastUpdatedAt = null;

            bool? updateAvailable = await NmraManufacturer.CheckUpdateAvailable(cts);
            if (updateAvailable == null)
            {
                progressState.OnError(null, new EventArgs());
                return false;
            }

            // When no update is available, the download is skipped and the method finishes with
            // true.
            if (updateAvailable == true)
            {

                if (cts.IsCancellationRequested)
                    return false;

                string messageBody;
                try
                {
                    // The request has a 60-second timeout and can also be cancelled through the
                    // token. Any exception here, including a timeout or a cancellation, ends the
                    // update with OnError.
                    var httpClient = new HttpClient() { Timeout = new TimeSpan(0, 0, 60) };
                    HttpResponseMessage response = await httpClient.GetAsync(Manufacturer.Url, cts.Token);
                    messageBody = await response.Content.ReadAsStringAsync();
                }
                catch (Exception)
                {
                    progressState.OnError(null, new EventArgs());
                    return false;
                }
                if (string.IsNullOrEmpty(messageBody))
                {
                    progressState.OnError(null, new EventArgs());
                    return false;
                }

                if (cts.IsCancellationRequested)
                {
                    progressState.OnError(null, new EventArgs());
                    return false;
                }

                try
                {
                    // Update
                    progressState.Message = Translation.Translation.GetTranslation("process.loading");

                    // The body must be a JSON array of manufacturer objects. A literal null yields
                    // null and is reported as an error.
                    BrilaTor.Models.SolderaProductDatabase.Manufacturer[] items = JsonConvert.DeserializeObject<BrilaTor.Models.SolderaProductDatabase.Manufacturer[]>(messageBody);
                    if (items == null)
                    {
                        progressState.OnError(null, new EventArgs());
                        return false;
                    }

                    progressState.Current = 0;
                    // Total is set before the loop, so progress runs from 0 to the item count, for
                    // example from 0 of 250 up to 250 of 250.
                    progressState.Total = (uint)items.Length;
                    progressState.Message = Translation.Translation.GetTranslation("process.updating");

                    WebService.WriteLogEntry("Refresh Manufacturer: " + (uint)items.Length + " available");

                    for (int i = 0; i < items.Length; i++)
                    {
                        // Cancelling inside the loop keeps the rows already written but leaves the
                        // saved status unchanged, so a later check still reports an update.
                        if (cts.IsCancellationRequested)
                        {
                            progressState.OnError(null, new EventArgs());
                            return false;
                        }

                        CreateFromWebserviceManufacturer(items[i]);
                        progressState.Current += 1;
                    }

                    var lastUpdatedAt = await KeyValue.GetKey("NmraManufacturerLastUpdatedAt");
                    // Assigning Value raises PropertyChanged on the shared KeyValue, whose handler
                    // stores it. The new status is saved only after all items were written.
                    lastUpdatedAt.Value = CheckUpdateLastUpdatedAt;
                    OnNmraManufacturerUpdated(null, new EventArgs());
                }
                catch (Exception ex)
                {
                    // Parse and database errors are logged with message and stack trace before
                    // OnError is signalled.
                    WebService.WriteLogEntry(ex.Message + "\n" + ex.StackTrace, true);
                    progressState.OnError(null, new EventArgs());
                    return false;
                }

                WebService.WriteLogEntry("Finish Refresh Manufacturers");
                progressState.Message = Translation.Translation.GetTranslation("process.finishing");
                progressState.OnFinish(null, new EventArgs());
                return true;
            }

            progressState.OnFinish(null, new EventArgs());
            return true;
        }

        #region SQlite Annotations

        [Unique]
        [Column("id")]
        public int Id
        {
            get => id;
            set
            {
                id = value;
            }
        }

        [Column("updated_at")]
        public string UpdatedAt
        {
            get => updated_at;
            set
            {
                updated_at = value;
            }
        }

        [Column("name")]
        public string Name
        {
            get => name;
            set
            {
                name = value;
            }
        }

        [Column("country")]
        public string Country
        {
            get => country;
            set
            {
                country = value;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Get NmraManufacturer by ID
        /// </summary>
        /// <param name="id">ID of NmraManufacturer</param>
        /// <returns></returns>
        public static async Task<NmraManufacturer> GetNmraManufacturer(int id)
        {
            // A dictionary hit returns without touching the database.
            if (NmraManufacturers.ContainsKey(id))
            {
                return NmraManufacturers[id];
            }

            if (App.Database != null)
            {
                if (!isInitialized)
                {
                    await App.Database.CreateTableAsync<NmraManufacturer>();
                    isInitialized = true;
                }
                // The lambda parameter shares the type's name but only refers to each row being
                // filtered.
                var model = await App.Database.Table<NmraManufacturer>().Where(NmraManufacturer => NmraManufacturer.Id == id).FirstOrDefaultAsync();

                if ((App.LogLevel & LogLevel.Development) != 0)
                    System.Diagnostics.Debug.WriteLine("--> Database: Get DecoderModel...");

                // Misses are not cached, so an unknown id queries the table again on every call.
                // Null is also returned when no database is open.
                if (model != null)
                {
                    NmraManufacturers.Add(model.Id, model);
                    return model;
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        ///  Clear Index
        /// </summary>
        public static async Task<bool> Clear()
        {
            try
            {
                if (!isInitialized)
                {
                    await App.Database.CreateTableAsync<NmraManufacturer>();
                    isInitialized = true;
                }

                // Setting the shared KeyValue to empty stores it through its change handler, so
                // the next CheckUpdateAvailable sees a difference from any non-empty server
                // status.
                var lastUpdated = AsyncHelpers.RunSync<KeyValue>(async () => { return await KeyValue.GetKey("NmraManufacturerLastUpdatedAt"); }, 0, null);
                lastUpdated.Value = string.Empty;

                // Removes every row from the table. Entries already in the NmraManufacturers
                // dictionary stay in memory.
                await App.Database.DeleteAllAsync<NmraManufacturer>();
                return true;
            }
            catch (System.Exception)
            {
                // Any failure is reported as false instead of being thrown.
                return false;
            }
        }

    }
}
