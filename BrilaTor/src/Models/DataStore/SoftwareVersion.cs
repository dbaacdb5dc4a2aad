using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;

namespace BrilaTor.Models.DataStore
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// The released version of each software (firmware) from the web service, master channel.
    /// Rows are written during import and cached in memory on lookup; the firmware bytes are kept
    /// in platform storage as "software_{id}_{version}".
    /// </summary>
    [Table("software_versions")]
    public class SoftwareVersion
    {
        /// <summary>
        /// Remote version stamp. It is fetched from the service only while null or empty.
        /// </summary>
        public static string CheckUpdateLastUpdatedAt = null;
        private static bool isInitialized = false;
        private static Dictionary<string, SoftwareVersion> SoftwareVersions = new Dictionary<string, SoftwareVersion>();

        public SoftwareVersion()
        {
        }

        /// <summary>
        ///  Create Model from Webservice Model: the master channel's version, notes, hash and data.
        /// </summary>
        public static SoftwareVersion CreateFromWebserviceSoftware(Software software)
        {
            SoftwareVersion softwareVersion = new SoftwareVersion();
            softwareVersion.Id = software.Id;
            softwareVersion.UpdatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            softwareVersion.Version = software.MasterChannelVersion == null ? string.Empty : software.MasterChannelVersion.ToString();
            if (software.MasterChannelUpdate != null)
            {
                softwareVersion.ReleaseNotes = software.MasterChannelUpdate.Description;
                softwareVersion.Hash = software.MasterChannelUpdate.Hash;
                if (software.MasterChannelUpdate.HasData)
                {
                    softwareVersion.StoreData(Convert.FromBase64String(software.MasterChannelUpdate.Data));
                }
            }

            if (App.Database != null)
            {
                if (!isInitialized)
                {
                    App.Database.CreateTableAsync<SoftwareVersion>().Wait();
                    isInitialized = true;
                }
                App.Database.InsertOrReplaceAsync(softwareVersion).Wait();
            }
            SoftwareVersions.Remove(softwareVersion.Id);

            return softwareVersion;
        }

        public static event EventHandler<EventArgs> SoftwareVersionUpdateAvailable;

        private static void OnSoftwareVersionUpdateAvailable(object sender, EventArgs e)
        {
            WebService.WriteLogEntry("SoftwareVersion Update Available");
            SoftwareVersionUpdateAvailable?.Invoke(sender, e);
        }

        /// <summary>
        /// Null when cancelled, when no remote stamp is available or on any error; false when the
        /// local stamp matches; true after raising the update event.
        /// </summary>
        public static async Task<bool?> CheckUpdateAvailable(CancellationTokenSource cts)
        {
            try
            {
                if (cts.IsCancellationRequested)
                    return null;

                var lastUpdatedAt = await KeyValue.GetKey("SoftwareVersionLastUpdatedAt");

                if (string.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
                {
                    CheckUpdateLastUpdatedAt = await Software.GetStatus(cts);
                }

                if (string.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
                    return null;

                if (lastUpdatedAt.Value.Equals(CheckUpdateLastUpdatedAt))
                    return false;

                OnSoftwareVersionUpdateAvailable(null, new EventArgs());

                return true;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<bool> ExecuteUpdate(CancellationTokenSource cts, IProgressState progressState)
        {
            WebService.WriteLogEntry("Start Refresh SoftwareVersion");
            progressState.OnStart(null, new EventArgs());
            progressState.Message = Translation.Translation.GetTranslation("process.checking");

            bool? updateAvailable = await CheckUpdateAvailable(cts);
            if (updateAvailable == null)
            {
                progressState.OnError(null, new EventArgs());
                return false;
            }

            if (updateAvailable == true)
            {
                progressState.Message = Translation.Translation.GetTranslation("process.loading");
                Software[] softwares = await Software.LoadData(cts);
                if (cts.IsCancellationRequested || softwares.Length == 0)
                {
                    progressState.OnError(null, new EventArgs());
                    return false;
                }

                progressState.Current = 0;
                progressState.Total = (uint)softwares.Length;
                progressState.Message = Translation.Translation.GetTranslation("process.updating");
                try
                {
                    for (int i = 0; i < softwares.Length; i++)
                    {
                        if (cts.IsCancellationRequested)
                        {
                            progressState.OnError(null, new EventArgs());
                            return false;
                        }
                        CreateFromWebserviceSoftware(softwares[i]);
                        progressState.Current += 1;
                    }

                    // The stamp is saved only after every item is written.
                    var lastUpdatedAt = await KeyValue.GetKey("SoftwareVersionLastUpdatedAt");
                    lastUpdatedAt.Value = CheckUpdateLastUpdatedAt;
                }
                catch (Exception ex)
                {
                    WebService.WriteLogEntry(ex.Message + "\n" + ex.StackTrace, true);
                    progressState.OnError(null, new EventArgs());
                    return false;
                }
                WebService.WriteLogEntry("Finish Refresh SoftwareVersion");
            }

            progressState.Message = Translation.Translation.GetTranslation("process.finishing");
            progressState.OnFinish(null, new EventArgs());
            return true;
        }

        #region SQlite Annotations

        [Unique]
        [Column("id")]
        public string Id { get; set; }

        [Column("updated_at")]
        public string UpdatedAt { get; set; }

        [Column("version")]
        public string Version { get; set; } = string.Empty;

        [Column("hash")]
        public string Hash { get; set; }

        [Column("release_notes")]
        public string ReleaseNotesSerialized
        {
            get
            {
                return JsonConvert.SerializeObject(ReleaseNotes);
            }
            set
            {
                ReleaseNotes = string.IsNullOrEmpty(value) ? new TranslationDictionary() : JsonConvert.DeserializeObject<TranslationDictionary>(value);
            }
        }

        [Ignore]
        public TranslationDictionary ReleaseNotes { get; set; } = new TranslationDictionary();

        #endregion

        private string CacheName
        {
            get { return string.Format("software_{0}_{1}", Id, Version); }
        }

        private bool StoreData(byte[] data)
        {
            IPlatformSpecificCode platform = DependencyService.Get<IPlatformSpecificCode>();
            if (platform == null)
                return false;
            return AsyncHelpers.RunSync(async () => await platform.StoreFile(data, CacheName));
        }

        /// <summary>
        /// Makes sure the firmware bytes of this version are in platform storage, downloading them
        /// when missing. A download whose md5 does not match the stored hash is dropped. The
        /// progress state may be null.
        /// </summary>
        public async Task<bool> InitCache(CancellationTokenSource cts, IProgressState progressState)
        {
            IPlatformSpecificCode platform = DependencyService.Get<IPlatformSpecificCode>();
            if (platform == null)
                return false;

            byte[] cached = await platform.LoadFile(CacheName);
            if (cached != null && cached.Length > 0)
                return true;

            if (progressState != null)
                progressState.Message = Translation.Translation.GetTranslation("process.loading");

            byte[] data;
            try
            {
                using (HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 5, 0) })
                {
                    HttpResponseMessage response = await client.GetAsync($"{Software.Url}/{Id}/master", cts.Token);
                    data = await response.Content.ReadAsByteArrayAsync();
                }
            }
            catch (Exception)
            {
                return false;
            }

            if (data == null || cts.IsCancellationRequested)
                return false;

            using (MD5 md5 = MD5.Create())
            {
                byte[] hashBytes = md5.ComputeHash(data);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("x2"));
                }
                if (!("md5:" + sb.ToString()).Equals(Hash))
                    return false;
            }

            return await platform.StoreFile(data, CacheName);
        }

        /// <summary>
        /// The firmware bytes of this version, fetched first when they are not cached; null when
        /// they can't be had.
        /// </summary>
        public async Task<byte[]> GetData()
        {
            if (!await InitCache(new CancellationTokenSource(), null))
                return null;
            IPlatformSpecificCode platform = DependencyService.Get<IPlatformSpecificCode>();
            return await platform.LoadFile(CacheName);
        }

        /// <summary>
        /// Get SoftwareVersion by ID; null when it is not stored.
        /// </summary>
        public static async Task<SoftwareVersion> GetSoftwareVersion(string id)
        {
            if (id == null)
                return null;

            if (SoftwareVersions.ContainsKey(id))
            {
                return SoftwareVersions[id];
            }

            if (App.Database != null)
            {
                if (!isInitialized)
                {
                    await App.Database.CreateTableAsync<SoftwareVersion>();
                    isInitialized = true;
                }
                var model = await App.Database.Table<SoftwareVersion>().Where(softwareVersion => softwareVersion.Id == id).FirstOrDefaultAsync();

                // Only found rows are cached, so a missing id is queried again on the next call.
                if (model != null)
                {
                    SoftwareVersions[model.Id] = model;
                    return model;
                }
            }

            return null;
        }

        /// <summary>
        ///  Clear Index
        /// </summary>
        public static async Task<bool> Clear()
        {
            try
            {
                if (!isInitialized)
                {
                    await App.Database.CreateTableAsync<SoftwareVersion>();
                    isInitialized = true;
                }

                // Clearing the stamp makes the next check report an update.
                var lastUpdated = await KeyValue.GetKey("SoftwareVersionLastUpdatedAt");
                lastUpdated.Value = string.Empty;

                SoftwareVersions.Clear();
                await App.Database.DeleteAllAsync<SoftwareVersion>();
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
