/*
 * Queues calibration feedback records in the local SQLite database and uploads them later. Store
 * and Delete write single rows, GetFeedbacks reads every row, and SyncFeedback serializes each row
 * to JSON, wraps it in a Feedback request and deletes the row only after the request reports
 * success. All of these go through App.Database and share a static flag, so the table is created
 * once per process before its first use.
 */
using Newtonsoft.Json;
using BrilaTor.Models.SolderaProductDatabase;
using SQLite;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BrilaTor.Models.DataStore
{
    /// <summary>
    ///  Store Feedback Message if no Internet Connection is there
    /// </summary>
    [Table("feedback_mfx_calibration")]
    public class FeedbackMfxCalibration
    {
        /// <summary>
        /// Shared by every instance and by the static methods; it is set after the first
        /// CreateTableAsync so later calls skip table creation.
        /// </summary>
        private static bool isInitialized = false;

        // SQlite Annotations
        [PrimaryKey, Column("id")]
        [JsonIgnore]
        public int? Id { get; set; }

        [Column("serial")]
        [JsonProperty(PropertyName = "serial")]
        public int Serial { get; set; }

        [Column("produced_at")]
        [JsonProperty(PropertyName = "produced_at")]
        public DateTime ProducationDate { get; set; }

        [Column("info_response")]
        [JsonProperty(PropertyName = "info_response")]
        public string InfoResponse { get; set; }

        [Column("info_decoder")]
        [JsonProperty(PropertyName = "info_decoder")]
        public string InfoDecoder { get; set; }

        [Column("info_product")]
        [JsonProperty(PropertyName = "info_product")]
        public string InfoProductNumber { get; set; }

        [Column("info_project_number")]
        [JsonProperty(PropertyName = "info_project_number")]
        public string InfoProjectNumber { get; set; }

        [Column("info_project_version")]
        [JsonProperty(PropertyName = "info_project_version")]
        public string InfoProjectVersion { get; set; }

        [Column("values_old")]
        [JsonProperty(PropertyName = "values_old")]
        public string ValuesOld { get; set; }

        [Column("values_new")]
        [JsonProperty(PropertyName = "values_new")]
        public string ValuesNew { get; set; }


        public FeedbackMfxCalibration()
        {
        }

        /// <summary>
        ///  Store Feedback in Database
        /// </summary>
        /// <returns></returns>
        public async Task<bool> Store()
        {
            if (!isInitialized)
            {
                await App.Database.CreateTableAsync<FeedbackMfxCalibration>();
                isInitialized = true;
            }

            // InsertOrReplaceAsync returns the number of affected rows, so true means at least one
            // row was written; a row with the same primary key is replaced.
            return (await App.Database.InsertOrReplaceAsync(this) > 0);
        }

        /// <summary>
        ///  Delete Feedback in Database
        /// </summary>
        /// <returns></returns>
        public async Task<bool> Delete()
        {
            if (!isInitialized)
            {
                await App.Database.CreateTableAsync<FeedbackMfxCalibration>();
                isInitialized = true;
            }

            // DeleteAsync matches the row by primary key; false means nothing was removed.
            return (await App.Database.DeleteAsync(this) > 0);
        }

        /// <summary>
        /// Get Feedbacks
        /// </summary>
        /// <returns></returns>
        public static async Task<FeedbackMfxCalibration[]> GetFeedbacks()
        {
            // Returns null, not an empty array, when no database is open.
            if (App.Database == null)
                return null;

            if (!isInitialized)
            {
                await App.Database.CreateTableAsync<FeedbackMfxCalibration>();
                isInitialized = true;
            }

            return await App.Database.Table<FeedbackMfxCalibration>().ToArrayAsync();
        }

        public static async Task SyncFeedback()
        {
            FeedbackMfxCalibration[] feedbacks = await FeedbackMfxCalibration.GetFeedbacks();

            var jsonSettings = new JsonSerializerSettings();
            // Sets the format of ProducationDate in the uploaded JSON to year-month-day followed
            // by 24-hour time with seconds; Id is left out by its JsonIgnore attribute.
            jsonSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";

            // Records are sent one after another. A record whose Send returns false stays in the
            // table and is retried on a later sync.
            for (int i = 0; i < feedbacks.Length; i++)
            {
                try
                {
                    BrilaTor.Models.SolderaProductDatabase.Feedback apiRequest = new BrilaTor.Models.SolderaProductDatabase.Feedback("SmartDecoder XP 5.1");
                    apiRequest.Type = "xp51_mfx_calibration";
                    // The message body is the whole record as JSON, using the names from the
                    // JsonProperty attributes.
                    apiRequest.Message = JsonConvert.SerializeObject(feedbacks[i], jsonSettings);
                    if (await apiRequest.Send())
                    {
                        await feedbacks[i].Delete();
                    }
                }
                catch (Exception)
                {
                    // Any exception from building, sending or deleting is rethrown. This ends the
                    // loop and leaves the remaining records unsent.
                    throw;
                }

            }
        }
    }
}
