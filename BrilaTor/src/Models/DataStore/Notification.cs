/*
 * Mirrors notifications from the web service into a local SQLite table and serves them to the app.
 * ExecuteUpdate checks the endpoint, loads the items through
 * NotificationItem.LoadNotificationItems, and passes each one to FromWebServiceNotification, which
 * stores it. GetNotifications and GetUnReadedNotifications read the stored rows, and Store writes
 * back an edited instance. The static isInitialized flag is shared by every method that touches
 * the table, so the table is created only the first time one of them runs in the process. Changes
 * are announced through the static NotificationUpdated event, and import progress is reported
 * through IProgressState.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BrilaTor.Models.SolderaProductDatabase;
using SQLite;
using Xamarin.Essentials;
using System.Linq;
using System.Net.Http;
using System.Threading;
using BrilaTor.Interfaces;
using BrilaTor.Translation;

namespace BrilaTor.Models.DataStore
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Id is unique but is not the primary key.
    /// </summary>
    [Table("notifications")]
    public class Notification
    {
        /// <summary>
        /// Once set to true, no later call creates the table again. The flag is held only in
        /// memory, so it starts as false each time the process starts.
        /// </summary>
        private static bool isInitialized = false;

        [Unique, Column("id")]
        public int Id { get; set; }

        [Column("updated_at")]
        public DateTime UpdatedAt { get; set; }

        [Column("title")]
        public string Title { get; set; }

        [Column("description")]
        public string Description { get; set; }

        [Column("is_readed")]
        public bool IsReaded { get; set; }

        [Column("is_deleted")]
        public bool IsDeleted { get; set; }



        /// <summary>
        /// Always returns the mapped object. When App.Database is null, nothing is stored and the
        /// object is returned unchanged. markAsDelete is false unless the caller passes true.
        /// </summary>
        public static async Task<Notification> FromWebServiceNotification(NotificationItem webserviceNotification, bool markAsDelete = false)
        {
            var response = new Notification();

            response.Id = webserviceNotification.Id;
            response.UpdatedAt = webserviceNotification.Date;
            response.Title = webserviceNotification.Title;
            response.Description = webserviceNotification.Description;
            // IsDeleted hides the notification from both GetNotifications and
            // GetUnReadedNotifications.
            response.IsDeleted = markAsDelete;


            // Cache
            if (App.Database != null)
            {
                if (!isInitialized)
                {
                    await App.Database.CreateTableAsync<Notification>();
                    isInitialized = true;
                }
                try
                {
                    // This is a plain insert. An existing Id violates the unique constraint, and
                    // the exception is swallowed, so the stored row keeps its read and deleted
                    // flags. The returned object still carries the new data.
                    await App.Database.InsertAsync(response);
                }
                catch (System.Exception)
                {
                }

            }

            return response;
        }

        /// <summary>
        /// Returns null, not an empty array, when no database is available, so callers must check
        /// for both.
        /// </summary>
        public static async Task<Notification[]> GetNotifications()
        {
            if (App.Database == null)
                return null;

            if (!isInitialized)
            {
                await App.Database.CreateTableAsync<Notification>();
                isInitialized = true;
            }

            // Deleted entries are excluded, and the newest come first.
            return await App.Database.Table<Notification>().Where(notification => notification.IsDeleted == false).OrderByDescending(notification => notification.UpdatedAt).ToArrayAsync();
        }

        /// <summary>
        /// Applies both filters. For example, from rows (read, not deleted), (unread, deleted) and
        /// (unread, not deleted), only the last one is returned.
        /// </summary>
        public static async Task<Notification[]> GetUnReadedNotifications()
        {
            if (App.Database == null)
                return null;

            if (!isInitialized)
            {
                await App.Database.CreateTableAsync<Notification>();
                isInitialized = true;
            }

            return await App.Database.Table<Notification>().Where(notification => notification.IsDeleted == false && notification.IsReaded == false).OrderByDescending(notification => notification.UpdatedAt).ToArrayAsync();
        }

        /// <summary>
        /// Returns true only when every fetched item has been processed. Each failure path returns
        /// false.
        /// </summary>
        public static async Task<bool> ExecuteUpdate(CancellationTokenSource cts, IProgressState progressState)
        {
            WebService.WriteLogEntry("Start Refresh Notifications");
            progressState.OnStart(null, new EventArgs());
            progressState.Message = Translation.Translation.GetTranslation("process.checking");

            if (!isInitialized)
            {
                await App.Database.CreateTableAsync<Notification>();
                isInitialized = true;
            }

            DecoderModel.CheckUpdateLastUpdatedAt = null;

            // A cancellation at this point returns false without calling OnError, unlike the
            // cancellation checks that come later.
            if (cts.IsCancellationRequested)
                return false;

            string messageBody;
            try
            {
                // The request is aborted after 60 seconds, or earlier if the token is cancelled.
                // Either case ends in the catch below.
                var httpClient = new HttpClient() { Timeout = new TimeSpan(0, 0, 60) };
                HttpResponseMessage response = await httpClient.GetAsync(NotificationItem.Url, cts.Token);
                // This body is only checked for emptiness. The items themselves are loaded by
                // LoadNotificationItems below.
                messageBody = await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                progressState.OnError(null, new EventArgs());
                return false;
            }
            // An empty body counts as an error, even though the items themselves come from a
            // separate call.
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
                // The whole table is read here only to find out whether it holds any rows.
                Notification[] notApi = await App.Database.Table<Notification>().ToArrayAsync();

                // When the table is empty, every incoming notification is stored as deleted. A
                // first sync therefore fills the table without showing anything, and only later
                // notifications appear.
                bool hasNotifications = notApi.Length > 0;

                // Update
                progressState.Message = Translation.Translation.GetTranslation("process.loading");

                BrilaTor.Models.SolderaProductDatabase.NotificationItem[] notifications = await NotificationItem.LoadNotificationItems(cts);
                if (notifications == null)
                {
                    progressState.OnError(null, new EventArgs());
                    return false;
                }

                // Total is set before the loop starts. With 25 items, Current counts up from 0 to
                // 25.
                progressState.Current = 0;
                progressState.Total = (uint)notifications.Length;
                progressState.Message = Translation.Translation.GetTranslation("process.updating");

                WebService.WriteLogEntry("Refresh Notifications: " + (uint)notifications.Length + " available");

                for (int i = 0; i < notifications.Length; i++)
                {
                    // Rows that were already inserted are kept. For example, if a first sync of 10
                    // items is cancelled after 4, those 4 are stored as deleted. The next run then
                    // finds a non-empty table, so the other 6 are stored as visible.
                    if (cts.IsCancellationRequested)
                    {
                        progressState.OnError(null, new EventArgs());
                        return false;
                    }

                    // Ids that already exist stay unchanged; see FromWebServiceNotification.
                    Notification n = await FromWebServiceNotification(notifications[i], !hasNotifications);

                    progressState.Current += 1;

                }

                // Raised once after the whole batch rather than once per item.
                OnNotificationUpdated(null, new EventArgs());
            }
            catch (Exception ex)
            {
                WebService.WriteLogEntry(ex.Message + "\n" + ex.StackTrace, true);
                progressState.OnError(null, new EventArgs());
                return false;
            }

            WebService.WriteLogEntry("Finish Refresh Notifications");
            progressState.Message = Translation.Translation.GetTranslation("process.finishing");
            progressState.OnFinish(null, new EventArgs());
            return true;
        }

        /// <summary>
        /// If the write throws, Store returns false and no event is raised.
        /// </summary>
        public async Task<bool> Store()
        {
            try
            {
                // Replace, unlike the import insert, so changed flags such as IsReaded are
                // persisted.
                await App.Database.InsertOrReplaceAsync(this);
                // The instance is passed as the sender, while ExecuteUpdate passes null. Handlers
                // can use this to tell a single edit from a batch import.
                OnNotificationUpdated(this, new EventArgs());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Events
        public static event EventHandler<EventArgs> NotificationUpdated;
        /// <summary>
        /// The event is static and public, so one set of handlers receives updates for every
        /// notification.
        /// </summary>
        public static void OnNotificationUpdated(object sender, EventArgs e)
        {
            NotificationUpdated?.Invoke(sender, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
