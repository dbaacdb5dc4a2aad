/*
 * Represents one product from a remote catalogue and turns it into a LocomotiveProgrammingFile.
 * Newtonsoft.Json fills instances both from the catalogue list and from full product JSON, and Url
 * supplies the web service address for every request. GetList returns list entries. Load then
 * fills one entry with its full data: it first reads a "project_{number}_{version}" file through
 * the platform service, and it downloads from the server only when no usable file is found.
 * ToLocomotiveProgrammingFile calls Load itself, picks a decoder model from Category,
 * IsFunctionDecoder, DecoderGeneration and IsSound, and copies CV values, auxiliaries, function
 * keys, mappings and sound data across. IsFullyLoaded, the decrypted sample cache and the preview
 * bytes belong to each instance, while the Url string is static and shared. Dispose drops the
 * heavy data so that the next Load reads it again, and ClearCache removes stored files and
 * database rows.
 */
using System;

using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using BrilaTor.Helpers;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using BrilaTor.Interfaces;
using BrilaTor.Enums;
using BrilaTor.Files;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// An instance built from the catalogue list holds only what the list endpoint sends. Load
    /// copies the full data onto this same object. Dispose strips the heavy parts again but leaves
    /// Number, Version and Name alone, so one object can go through several load and dispose rounds
    /// while other code keeps a reference to it.
    /// </summary>
    public class Product : IDisposable
    {
        /// <summary>
        /// Backing field for Url, shared by every instance. An empty value means the URL has not
        /// been worked out yet. Nothing in this class resets it once it is set, so the channel
        /// choice sticks until the process ends.
        /// </summary>
        private static string url = string.Empty;

        /// <summary>
        /// The first read runs KeyValue.GetKey synchronously through AsyncHelpers.RunSync, so that
        /// read blocks the calling thread for the database lookup. GetList, Load and
        /// LoadSoundPreview all build their requests from this value.
        /// </summary>
        public static string Url
        {
            // The URL is worked out once and kept for the life of the process. Changing
            // update.channel2 later has no effect until restart.
            get
            {
                // Both branches below produce a non-empty string, even when WebService.Url is
                // empty. Once this body has run, the key lookup is therefore not repeated.
                if (string.IsNullOrEmpty(url) == true)
                {
                    // The "dev" channel points at the product_dev endpoint, and every other value
                    // points at product. The base URL is taken from WebService.Url as is, so it
                    // must end with its own separator.
                    if (AsyncHelpers.RunSync<KeyValue>(() => { return KeyValue.GetKey("update.channel2"); }).Value.Equals("dev") == true)
                    {
                        // For example, a base of B/ gives B/product_dev. Load later appends
                        // /status or /{number} to that, which gives B/product_dev/status.
                        url = string.Format("{0}product_dev", WebService.Url);
                    }
                    else
                    {
                        // Any other channel value lands here, including an empty string. The
                        // comparison is an exact, case-sensitive match on "dev".
                        url = string.Format("{0}product", WebService.Url);
                    }
                }

                return url;
            }
        }

        /// <summary>
        /// Product numbers for this entry. GetCache, IsCached and ClearCache try every element. The
        /// download URL, the sound preview URL, the file written by SetCache and the project name
        /// in the programming file use only Number[0], so an empty array makes those index accesses
        /// throw. Newtonsoft.Json fills the private setter because of the JsonProperty attribute.
        /// </summary>
        [JsonProperty(PropertyName = "number")]
        public string[] Number { get; private set; }

        /// <summary>
        /// This is the fallback generation when the catalogue gives none. It selects the 4.1
        /// decoder models.
        /// </summary>
        [JsonProperty(PropertyName = "decoder_generation")]
        public string DecoderGeneration { get; set; } = "41";


        /// <summary>
        /// Newtonsoft.Json uses this constructor when GetList and Load deserialize products. Number
        /// stays null here, so the cache methods return early until JSON or another constructor
        /// fills it.
        /// </summary>
        public Product()
        {

        }

        /// <summary>
        /// Version stays 0 with this constructor. GetCache, IsCached and SetCache all need Version
        /// above 0, so Load on such an instance skips the on-device files and goes to the server.
        /// </summary>
        public Product(string[] number)
        {
            Number = number;
        }

        /// <summary>
        /// Number and Version together name the cache files. For example, numbers {"123", "124"}
        /// with version 4 make GetCache look for project_123_4 first and then project_124_4.
        /// </summary>
        public Product(string[] number, int version)
        {
            Number = number;
            Version = version;
        }

        /// <summary>
        /// Kept as the raw string from the JSON. Load does not copy CreatedAt or UpdatedAt from the
        /// full product, so both keep whatever the list entry carried.
        /// </summary>
        [JsonProperty(PropertyName = "created_at")]
        public string CreatedAt { get; private set; }

        [JsonProperty(PropertyName = "updated_at")]
        public string UpdatedAt { get; private set; }

        /// <summary>
        /// Load replaces this with the full product's name, and ToLocomotiveProgrammingFile writes
        /// it into Information.Name.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; set; }

        /// <summary>
        /// Part of every cache file name, so a different version means a different file. Load
        /// overwrites it with the version of the full product.
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public int Version { get; private set; }


        /// <summary>
        /// Not copied by Load, so it keeps the list entry's value. The conversion in this class
        /// does not read it.
        /// </summary>
        [JsonProperty(PropertyName = "name_railcom")]
        public string NameRailcom { get; set; }

        [JsonProperty(PropertyName = "description")]
        public TranslationDictionary Description { get; private set; }

        [JsonProperty(PropertyName = "uic")]
        public string UIC { get; private set; }

        /// <summary>
        /// Load replaces Graphic and Schematic with the objects from the full product. Dispose
        /// calls Dispose on both but leaves the references in place.
        /// </summary>
        [JsonProperty(PropertyName = "graphic")]
        public Graphic Graphic { get; set; }

        [JsonProperty(PropertyName = "schematic")]
        public Graphic Schematic { get; set; }

        /// <summary>
        /// Its Id drives the choice of decoder model in ToLocomotiveProgrammingFile. The conversion
        /// reads it without a null check, so a null Category throws a NullReferenceException there.
        /// </summary>
        [JsonProperty(PropertyName = "category")]
        public Category Category { get; set; }

        [JsonProperty(PropertyName = "administration")]
        public Administration Administration { get; set; }

        [JsonProperty(PropertyName = "electrical_system")]
        public ElectricalSystem ElectricalSystem { get; set; }

        [JsonProperty(PropertyName = "era")]
        public Era Era { get; set; }

        [JsonProperty(PropertyName = "socket")]
        public Socket Socket { get; set; }

        [JsonProperty(PropertyName = "scale")]
        public Scale Scale { get; set; }

        /// <summary>
        /// Copied by Load but not read by the conversion in this class. Dispose sets it to null.
        /// </summary>
        [JsonProperty(PropertyName = "equipments")]
        public Equipment[] Equipments { get; private set; }

        /// <summary>
        /// This is the source of the Behavior values written by ToLocomotiveProgrammingFile. The
        /// conversion reads its members without a null check, so a full product without a cvs
        /// object makes the conversion throw even after Load has succeeded.
        /// </summary>
        [JsonProperty(PropertyName = "cvs")]
        public CV CVs { get; private set; }

        /// <summary>
        /// During conversion each entry either updates one of the file's existing connectors or
        /// adds a new one. Dispose empties this list in place instead of setting it to null.
        /// </summary>
        [JsonProperty(PropertyName = "auxiliaries")]
        public List<Auxiliary> Auxiliaries { get; private set; }

        /// <summary>
        /// Keyed by function key name, such as "F0" or "F12". The conversion parses the characters
        /// after the first one as the function index. Dispose clears the dictionary in place.
        /// </summary>
        [JsonProperty(PropertyName = "functionkeys")]
        public Dictionary<string, Functionkey> Functionkeys { get; private set; }

        /// <summary>
        /// Copied into the programming file one by one after the file's own mappings are removed.
        /// Dispose sets it to null, and the conversion loops over it without a null check.
        /// </summary>
        [JsonProperty(PropertyName = "mappings")]
        public Mapping[] Mappings { get; private set; }


        /// <summary>
        /// Chooses between the sound and non-sound variants of the decoder model. It also gates the
        /// whole sound section of the conversion, including sample decryption.
        /// </summary>
        [JsonProperty(PropertyName = "is_sound")]
        public bool IsSound { get; set; }

        /// <summary>
        /// LoadSoundPreview starts a download only when this is true.
        /// </summary>
        [JsonProperty(PropertyName = "has_sound_preview")]
        public bool HasSoundPreview { get; set; }

        /// <summary>
        /// Checked before DecoderGeneration for categories 1 and 4. When it is true, the generation
        /// and IsSound no longer affect the choice of model.
        /// </summary>
        [JsonProperty(PropertyName = "is_function")]
        public bool IsFunctionDecoder { get; set; }

        /// <summary>
        /// HasLightController and HasTrainBusController are not copied by Load and are not read
        /// anywhere in this class.
        /// </summary>
        [JsonProperty(PropertyName = "has_loco_light_controller")]
        public bool HasLightController { get; set; }

        [JsonProperty(PropertyName = "has_train_bus_controller")]
        public bool HasTrainBusController { get; set; }


        /// <summary>
        /// When IsSound is true, each slot becomes a LocomotiveProgrammingFile.Soundslot. The
        /// conversion loops over this array without a null check.
        /// </summary>
        [JsonProperty(PropertyName = "soundslots")]
        public ProductSoundslot[] Soundslots { get; set; }

        /// <summary>
        /// The encrypted sample data, held as one string. Soundsample.Decrypt turns it into samples
        /// on demand, and Dispose sets it to an empty string, not to null.
        /// </summary>
        [JsonProperty(PropertyName = "soundsamples")]
        public string Soundsamples { get; private set; }

        /// <summary>
        /// Cache for SoundsamplesDecrypted, where null means not yet decrypted. Dispose resets it
        /// to null, so the next access decrypts again.
        /// </summary>
        private Soundsample[] soundsamplesDecrypted;
        /// <summary>
        /// JsonIgnore keeps the decrypted samples out of JSON in both directions, so they are only
        /// ever produced by decrypting Soundsamples.
        /// </summary>
        [JsonIgnore]
        public Soundsample[] SoundsamplesDecrypted
        {
            // Decrypted on first access and kept until Dispose clears it.
            get
            {
                if (soundsamplesDecrypted == null)
                {
                    soundsamplesDecrypted = Soundsample.Decrypt(Soundsamples);
                }

                return soundsamplesDecrypted;
            }
        }
        /// <summary>
        /// Set only by Load after a successful parse, and reset by Dispose.
        /// </summary>
        [JsonIgnore]
        public bool IsFullyLoaded { get; set; }



        /// <summary>
        /// Returns the first cached file found under any of the product's numbers for the current
        /// Version. Returns null when Number is missing, when Version is 0 or less, or when nothing
        /// is cached.
        /// </summary>
        async Task<byte[]> GetCache()
        {
            if (Number != null && Version > 0)
            {
                // DependencyService.Get returns the implementation registered for the running
                // platform, or null when none is registered. With null, no file is read and the
                // result is null.
                IPlatformSpecificCode platform = DependencyService.Get<IPlatformSpecificCode>();
                if (platform != null)
                {
                    foreach (string name in Number)
                    {
                        // For Number {"123"} and Version 7 the file name is project_123_7. The
                        // first non-null result is returned at once, so later numbers are not
                        // read.
                        byte[] bytes = await platform.LoadFile(string.Format("project_{0}_{1}", name, Version));
                        if (bytes != null)
                        {
                            return bytes;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Repeats the lookup in GetCache but reports only whether a file exists. Each candidate
        /// file is read in full just to test it, and the first non-null read ends the search.
        /// </summary>
        public bool IsCached
        {
            get
            {
                // Blocks the caller while the platform file loads run. Cache files are named
                // "project_{number}_{version}" and any of the product numbers may match.
                return AsyncHelpers.RunSync<bool>(async () =>
                {
                    if (Number != null && Version > 0)
                    {
                        IPlatformSpecificCode platform = DependencyService.Get<IPlatformSpecificCode>();
                        if (platform != null)
                        {
                            foreach (string name in Number)
                            {
                                byte[] bytes = await platform.LoadFile(string.Format("project_{0}_{1}", name, Version));
                                if (bytes != null)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    return false;
                });
            }
        }

        /// <summary>
        /// Removes the product information rows that share any of this product's numbers. Then it
        /// deletes cache files for versions 0 to 999 of each number, so every cached version is
        /// gone, not only the current one. Database errors are ignored, and the result is always
        /// true.
        /// </summary>
        public async Task<bool> ClearCache()
        {
            // With a null Number nothing is removed, and the method still returns true.
            if (Number != null)
            {
                IPlatformSpecificCode platform = DependencyService.Get<IPlatformSpecificCode>();
                // The rows are read once, before any deletion. A row already deleted for an
                // earlier number can therefore match again, and the repeated delete then finds no
                // rows to remove. A failure in this read is not caught, so the returned task
                // faults.
                SolderaProductInformation[] informations = await SolderaProductInformation.GetProductInformations();

                if (platform != null)
                {
                    foreach (string number in Number)
                    {
                        int x;

                        if (platform != null)
                        {
                            for (x = 0; x < informations.Length; x++)
                            {
                                // A row matches when its Number array holds this number. All rows
                                // with the same serialized number list are then deleted.
                                if (Array.IndexOf(informations[x].Number, number) > -1)
                                {
                                    string numbers = informations[x].NumberSerialized;
                                    try
                                    {
                                        // Each failed delete is swallowed, and the scan goes on
                                        // with the next row.
                                        await App.Database.Table<SolderaProductInformation>().Where(f => f.NumberSerialized.Equals(numbers)).DeleteAsync();
                                    }
                                    catch (System.Exception)
                                    {
                                        
                                    }
                                }
                            }
                        }

                        // This issues 1000 DeleteFile calls for each number, awaited one after
                        // another, so two product numbers mean 2000 calls. A file with version
                        // 1000 or higher is not touched.
                        for (x = 0; x < 1000; x++)
                        {
                            await platform.DeleteFile(string.Format("project_{0}_{1}", number, x));
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fetches the product list with a 30-second timeout. On any failure it logs the error
        /// along with whatever body was received, and returns null rather than an empty array.
        /// </summary>
        public static async Task<Product[]> GetList(System.Threading.CancellationTokenSource cts)
        {
            // Declared outside the try so that the catch can include the received body in the log.
            string json = string.Empty;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // The request ends after 30 seconds or when cts is cancelled, whichever comes
                    // first. A null cts makes cts.Token throw inside the try, which takes the same
                    // logged path and returns null.
                    client.Timeout = new TimeSpan(0, 0, 30);
                    // The body goes to the deserializer whatever the status code. A body that is
                    // not a JSON array of products throws there and reaches the catch.
                    HttpResponseMessage response = await client.GetAsync(Url, cts.Token);
                    json = await response.Content.ReadAsStringAsync();
                }

                // Entries built here hold only what the list endpoint sends. IsFullyLoaded is
                // JsonIgnore, so each entry starts unloaded and needs Load before conversion. A
                // body of "null" gives a null array without an exception.
                return JsonConvert.DeserializeObject<Product[]>(json);
            }
            catch (Exception e)
            {
                IPlatformSpecificCode platform = DependencyService.Get<IPlatformSpecificCode>();
                if (platform != null)
                {
                    // The log entry holds the message, the stack trace and the raw body on
                    // separate lines. The body part is empty when the failure came before anything
                    // was read.
                    platform.WriteToLog(e.Message + "\n" + e.StackTrace + "\n" + json);
                }
                return null;
            }
        }

        /// <summary>
        /// Stores the data under the first product number only, because the loop returns on its
        /// first pass. Returns false when Number is null, Version is not positive, or there is no
        /// platform service.
        /// </summary>
        async Task<bool> SetCache(byte[] data)
        {
            if (Number != null && Version > 0)
            {
                IPlatformSpecificCode platform = DependencyService.Get<IPlatformSpecificCode>();
                if (platform != null)
                {
                    foreach (string name in Number)
                    {
                        // The file name uses the Version held at this moment. For Number {"123",
                        // "124"} and Version 4, only project_123_4 is written.
                        await platform.StoreFile(data, string.Format("project_{0}_{1}", name, Version));
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Loads the full product data once, from the on-device cache or else from the server, and
        /// copies it onto this instance. Returns true when the data is already loaded or now
        /// loaded, and false when neither the cache nor the download gave parsable data. Every
        /// exception is swallowed.
        /// </summary>
        public async Task<bool> Load(IProgressState progressState = null, System.Threading.CancellationTokenSource cts = null)
        {
            // Once IsFullyLoaded is true, later calls return immediately. Only Dispose, or setting
            // the flag to false, makes Load read again.
            if (IsFullyLoaded == false)
            {
                string json = string.Empty;
                // Stays null when the json came from the cache, so data read from a file is never
                // written back to it.
                byte[] downloadedBytes = null;

                try
                {
            // The cache is tried first. A cached project file skips the network entirely.
            byte[] bytes = await GetCache();
                    if (bytes != null)
                    {
                        // The file is decoded as UTF-8 JSON. Setting bytes to null drops the local
                        // reference to the large array before parsing or the download runs.
                        json = System.Text.Encoding.UTF8.GetString(bytes);
                        bytes = null;
                    }
                }
                catch (OutOfMemoryException)
                {
                    // On OutOfMemoryException, two forced collections with 250 ms pauses run, and
                    // then the cache read is tried once more. If the retry fails in any way, json
                    // stays empty, which leads to the download below.
                    GC.Collect();
                    await Task.Delay(250);
                    GC.Collect();
                    await Task.Delay(250);

                    try
                    {
                        byte[] bytes = await GetCache();
                        if (bytes != null)
                        {
                            json = System.Text.Encoding.UTF8.GetString(bytes);
                            bytes = null;
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                catch (Exception)
                {

                }

                // An empty json here means there was no cache, or reading it failed, so the
                // product is fetched from the server.
                if (string.IsNullOrEmpty(json) == true)
                {
                    GC.Collect();

                    try
                    {
                        if (cts == null)
                        {
                            // The new source exists only so that cts.Token can be passed below.
                            // Nothing in this method cancels it, so the download then ends only by
                            // completing, by failing or by the client timeout.
                            cts = new System.Threading.CancellationTokenSource();
                        }

                        using (HttpClient client = new HttpClient())
                        {
                            client.Timeout = new TimeSpan(0, 0, 2);
                            // This short status probe fails within 2 seconds when the server is
                            // unreachable. The exception skips the long download below and Load
                            // returns false.
                            await client.GetStringAsync(string.Format("{0}/{1}", Url, "status"));

                            GC.Collect();
                        }

                        // Holds the message shown before the download, so it can be put back once
                        // the stream has been read to the end.
                        string oldProgressStateMessage = string.Empty;

                        if (progressState != null)
                        {
                            oldProgressStateMessage = progressState.Message;
                            // The caller's progress message is replaced for the length of the
                            // download.
                            progressState.Message = Translation.Translation.GetTranslation("process.downloading");
                        }

                        using (HttpClient client = new HttpClient())
                        {
                            // A 5 minute timeout is set on this client. The token goes to GetAsync
                            // and to every ReadAsync, so cancelling it stops the transfer at the
                            // next await.
                            client.Timeout = new TimeSpan(0, 5, 0);
                            // Headers are read first so the body can be streamed in 512 KiB chunks
                            // and progress can be reported against Content-Length.
                            using (HttpResponseMessage response = await client.GetAsync(string.Format("{0}/{1}", Url, Number[0]), HttpCompletionOption.ResponseHeadersRead, cts.Token))
                            {
                                // The body is read whatever the status code, and whether it is
                                // usable is decided only when it is parsed below.
                                using (System.IO.Stream stream = await response.Content.ReadAsStreamAsync())
                                {
                                    // Without a Content-Length header the length is 0, which gives
                                    // an empty fullBuffer, and the first chunk copied into it
                                    // throws. A body longer than the header throws the same way.
                                    // The cast to uint for progress assumes the file is under 4
                                    // GiB.
                                    long totalLength = response.Content.Headers.ContentLength.GetValueOrDefault();


                                    if (progressState != null)
                                    {
                                        progressState.Total = (uint)totalLength;
                                        // Progress starts at 0 bytes out of totalLength.
                                        progressState.Current = 0;
                                    }

                                    long totalBytesRead = 0;
                                    byte[] fullBuffer = new byte[totalLength];
                                    // The chunk buffer holds 1024 * 512 = 524288 bytes. A
                                    // 1572864-byte file needs at least three reads plus the final
                                    // read of 0. ReadAsync may return fewer bytes than asked for,
                                    // so there can be more reads.
                                    byte[] buffer = new byte[1024 * 512];

                                    bool isMoreToRead = true;

                                    do
                                    {
                                        // A return of 0 is the only way the loop ends normally.
                                        // Any other count is copied and added to the total.
                                        int read = await stream.ReadAsync(buffer, 0, buffer.Length, cts.Token);

                                        if (read == 0)
                                        {
                                            isMoreToRead = false;
                                        }
                                        else
                                        {
                                            // Each chunk lands at offset totalBytesRead in
                                            // fullBuffer. For example, after two full chunks the
                                            // third one starts at offset 1048576.
                                            Array.Copy(buffer, 0, fullBuffer, totalBytesRead, read);

                                            totalBytesRead += read;

                                            if (progressState != null)
                                            {
                                                // Current holds the running byte count, so it
                                                // reaches Total when the body length matches the
                                                // Content-Length header.
                                                progressState.Current = (uint)totalBytesRead;
                                            }

                                            // The 1 ms pause yields between chunks, so progress
                                            // updates get a chance to show.
                                            await Task.Delay(1);
                                        }
                                    }
                                    while (isMoreToRead);

                                    if (progressState != null)
                                    {
                                        // The saved message is put back only on this path. When an
                                        // exception ends the download, the downloading message
                                        // stays on progressState.
                                        progressState.Message = oldProgressStateMessage;
                                    }

                                    if (fullBuffer != null)
                                    {
                                        // The downloaded bytes are written to the cache only
                                        // after they parse, so a later Load does not read bad data.
                                        downloadedBytes = fullBuffer;
                                        // When the body is shorter than Content-Length, the unused
                                        // tail of fullBuffer still holds zero bytes and becomes
                                        // part of this string.
                                        json = System.Text.Encoding.UTF8.GetString(fullBuffer);
                                    }

                                    GC.Collect();
                                    GC.Collect();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

                // A non-empty json here came from one of two sources: the cache file or the
                // downloaded body.
                if (string.IsNullOrEmpty(json) == false)
                {
                    try
                    {
                        GC.Collect();
                        GC.Collect();
                        // The full product is parsed into a temporary object, and its fields are
                        // copied onto this instance, so existing references to this Product see
                        // the loaded data.
                        Product product = JsonConvert.DeserializeObject<Product>(json);
                        // DeserializeObject returns null for a body of "null", which falls through
                        // to return false.
                        if (product != null)
                        {
                            if (downloadedBytes != null)
                            {
                                // The exact bytes received are stored, not a re-serialized form of
                                // the product. SetCache runs before Version is copied below, so
                                // the file name uses the version this instance already had. If
                                // SetCache throws, the catch below skips the copy and Load returns
                                // false.
                                await SetCache(downloadedBytes);
                            }
                            // Only the members listed here are copied. Number, CreatedAt,
                            // UpdatedAt, NameRailcom, HasSoundPreview, HasLightController and
                            // HasTrainBusController keep the values this instance already had.
                            Name = product.Name;
                            Version = product.Version;
                            Description = product.Description;
                            UIC = product.UIC;
                            Graphic = product.Graphic;
                            Schematic = product.Schematic;
                            Category = product.Category;
                            Administration = product.Administration;
                            // When the full JSON has no decoder_generation, the temporary product
                            // keeps its "41" initializer, and that value overwrites whatever this
                            // instance held.
                            DecoderGeneration = product.DecoderGeneration;
                            ElectricalSystem = product.ElectricalSystem;
                            Era = product.Era;
                            Socket = product.Socket;
                            Equipments = product.Equipments;
                            CVs = product.CVs;
                            Auxiliaries = product.Auxiliaries;
                            Functionkeys = product.Functionkeys;
                            Mappings = product.Mappings;
                            IsSound = product.IsSound;
                            IsFunctionDecoder = product.IsFunctionDecoder;
                            Soundslots = product.Soundslots;
                            Soundsamples = product.Soundsamples;

                            // IsFullyLoaded is set only after a successful parse. Any failure
                            // leaves it false, so the next call tries again.
                            IsFullyLoaded = true;

                            return true;
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

                return false;
            }

            // When already loaded, no cache or network access happens.
            return true;
        }

        #region IDisposable Support
        /// <summary>
        /// The instance can still be loaded after this call, because IsFullyLoaded becomes false
        /// and Number, Version and Name are left alone.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Part of the standard dispose pattern. It tells the runtime that no finalizer work
            // remains for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the large loaded data so that a later Load fetches it again. Graphic,
        /// Schematic, Auxiliaries and Functionkeys must be non-null here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is cleared before anything else, so Load will read the data again even when
            // a later step in this method throws.
            IsFullyLoaded = false;

            Graphic.Dispose();
            Schematic.Dispose();

            Equipments = null;
            CVs = null;
            // Auxiliaries and Functionkeys are emptied in place rather than replaced, so any code
            // holding these collections sees them empty. The next Load assigns new collections
            // from the parsed product.
            Auxiliaries.Clear();
            Functionkeys.Clear();
            Mappings = null;

            Soundslots = null;
            // Resetting the decrypted cache on the next line makes the next SoundsamplesDecrypted
            // access call Decrypt on whatever Soundsamples holds at that time.
            Soundsamples = string.Empty;
            soundsamplesDecrypted = null;
        }
        #endregion

        
        /// <summary>
        /// Holds the preview bytes after the first successful download. Dispose does not clear this
        /// field, so the preview survives a dispose and a reload.
        /// </summary>
        byte[] soundpreview;
        /// <summary>
        /// The preview is downloaded once and kept for later calls. It returns null when the
        /// product has no preview, and also when the download fails; a failure is not kept, so a
        /// later call tries again.
        /// </summary>
        public async Task<byte[]> LoadSoundPreview()
        {
            try
            {
                // HasSoundPreview is the only gate here. Load does not copy it, so its value comes
                // from the list entry or from whoever set it.
                if (HasSoundPreview == true)
                {
                    if (soundpreview == null)
                    {
                        // A new client is made for each download. No timeout is set on it, so the
                        // HttpClient default applies.
                        HttpClient client = new HttpClient();

                        // BeginInvokeOnMainThread only queues the HUD call and returns at once.
                        // The method does not wait for the HUD to appear.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            App.OnShowHud(this, new EventArgs.ShowHudEventArgs() { HudType = EventArgs.ShowHudEventArgs.eHudType.Activity, Message = Translation.Translation.GetTranslation("process.solderaSampleLoading") });
                        });

                        // The HUD is shown on the main thread before the download starts. The
                        // pauses give it time to appear and to go away.
                        await Task.Delay(300);
                        try
                        {
                            // Only the first product number is used to build the preview URL.
                            soundpreview = await client.GetByteArrayAsync(string.Format("{0}/{1}/sound_preview", Url, Number[0]));
                        }
                        catch (Exception)
                        {

                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The HUD is removed whether the download worked or not, because the
                            // download exception is caught just above.
                            App.OnRemoveHud(this, new System.EventArgs());
                        });

                        await Task.Delay(300);

                        return soundpreview;
                    }

                    return soundpreview;

                }
            }
            catch (Exception)
            {

            }

            // Reached when HasSoundPreview is false, or when an exception escapes the inner try
            // around the download.
            return null;
        }


        /// <summary>
        /// Builds a decoder programming file from the fully loaded product. It picks the decoder
        /// model from category, generation and sound flag, then copies CV settings, connectors,
        /// function keys, mappings and, for sound products, samples and slots. Returns null for
        /// categories it has no model for.
        /// </summary>
        public async Task<LocomotiveProgrammingFile> ToLocomotiveProgrammingFile()
        {
            // The full product must be loaded first, because the list endpoint does not fill CVs,
            // Auxiliaries, Mappings or the sound data. If loading fails, null is returned.
            if (await Load() == false)
            {
                // This Load call passes no progress state and no cancellation source, so a
                // download started from here runs until it completes, fails or times out.
                return null;
            }

            // Stays null for any category other than 1, 3 or 4. That skips all the copying below,
            // and the method returns null.
            LocomotiveProgrammingFile programmingFile = null;
            // Category ids 1 and 4 choose a decoder model by function-decoder flag, generation and
            // sound. Id 3 always uses the function decoder model. Any other category returns null.
            if (Category.Id == 1 || Category.Id == 4)
            {
                // Example: category 4 with IsFunctionDecoder true gives Soldera56126, even when
                // IsSound is true and DecoderGeneration is "xp_51".
                if (IsFunctionDecoder == true)
                {
                    programmingFile = new LocomotiveProgrammingFile(eDecoderModel.Soldera56126);
                }
                else
                {
                    // DecoderGeneration is compared without regard to case. Any value other than
                    // "xp_51", including the default "41", selects the 4.1 models.
                    if (DecoderGeneration.ToLower().Equals("xp_51") == true)
                    {
                        // Example: category 1 with DecoderGeneration "XP_51" and IsSound true
                        // gives SolderaXP5_1S. The same product with "41" or "xp_5" gives
                        // Soldera4_1S.
                        if (IsSound == true)
                        {
                            programmingFile = new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1S);
                        }
                        else
                        {
                            programmingFile = new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1);
                        }
                    }
                    else
                    {
                        if (IsSound == true)
                        {
                            programmingFile = new LocomotiveProgrammingFile(eDecoderModel.Soldera4_1S);
                        }
                        else
                        {
                            programmingFile = new LocomotiveProgrammingFile(eDecoderModel.Soldera4_1);
                        }
                    }
                }
            }
            else if (Category.Id == 3)
            {
                // Category 3 ignores IsFunctionDecoder, DecoderGeneration and IsSound when
                // choosing the model. IsSound still decides below whether sound data is copied.
                programmingFile = new LocomotiveProgrammingFile(eDecoderModel.Soldera56126);
            }

            // The copying below works on top of the values the new file already holds. Direct
            // assignments replace those values. The null-checked flag blocks and the TryParse
            // steps leave them in place when the product gives nothing.
            if (programmingFile != null)
            {
                // The file keeps this product while it is open, for the factory values ProjectFile
                // reads from it.
                programmingFile.SolderaProduct = this;

                // A product without a socket is treated as cable-wired. Otherwise the socket id is
                // cast straight to the plug enum, so the two numbering schemes must match.
                if (Socket == null)
                {
                    programmingFile.Information.Plug = eConnectorPlug.Cable;
                }
                else
                {
                    // C# enum casts do not check the value, so a Socket.Id with no matching
                    // eConnectorPlug member is stored as that bare number.
                    programmingFile.Information.Plug = (eConnectorPlug)Socket.Id;
                }

                // Only the first product number is written into the file as the project name.
                programmingFile.Information.Project = Number[0].ToString();
                // This is the version that Load copied from the full product.
                programmingFile.Information.Version = Version;
                programmingFile.Information.Name = Name;

                // From here on, CVs values are copied member by member. The Behavior and CV names
                // do not always match: for example, IsDirectCurrentAutomaticSwitchEnabled takes
                // UseAnalog, and UseExtendedSpeedCharacteristics takes UseExtendedSpeedSteps.
                programmingFile.Behavior.IsDccEnabled = CVs.IsDccEnabled;
                programmingFile.Behavior.IsRailcomEnabled = CVs.UseRailCom;
                programmingFile.Behavior.IsRailcomChannel1Enabled = CVs.IsRailComChannel1;
                programmingFile.Behavior.IsRailcomChannel2Enabled = CVs.IsRailComChannel2;
                programmingFile.Behavior.IsRailcomChannel1AutoOffEnabled = CVs.IsRailComChannel1AutoOff;
                programmingFile.Behavior.UseDccProgAddress3 = CVs.UseDccProgAddress3;
                programmingFile.Behavior.AcceptDccProgramingCommandWithoutRepeat = CVs.AcceptDccProgramingCommandWithoutRepeat;
                programmingFile.Behavior.IsRailcomPlusEnabled = CVs.UseRailComPlus;
                programmingFile.Behavior.RailcomRealSpeedFactor = CVs.RailcomRealSpeedFactor;
                programmingFile.Behavior.IsRadioEnabled = CVs.IsRadioEnabled;
                programmingFile.Behavior.IsMotorolaEnabled = CVs.IsMotorolaEnabled;
                programmingFile.Behavior.MotorolaAddress2On = CVs.UseMotorolaAddressSecond;
                programmingFile.Behavior.MotorolaAddress3On = CVs.UseMotorolaAddressThird;
                programmingFile.Behavior.IsSelectrixEnabled = CVs.IsSelectrixEnabled;
                programmingFile.Behavior.IsDirectCurrentAutomaticSwitchEnabled = CVs.UseAnalog;
                programmingFile.Behavior.IsMfxEnabled = CVs.IsMfxEnabled;
                programmingFile.Behavior.IsDirectCurrentEnabled = CVs.IsDirectCurrentEnabled;
                programmingFile.Behavior.IsAlternatingCurrentEnabled = CVs.IsAlternatingCurrentEnabled;
                programmingFile.Behavior.UseExtendedSpeedCharacteristics = CVs.UseExtendedSpeedSteps;
                programmingFile.Behavior.Address = CVs.Address;
                programmingFile.Behavior.AddressInRcn213Mode = CVs.UseRcn213;
                // PacketTimeout, the two power values and the two battery flags are assigned again
                // further down from the same sources, so both places have to be changed together.
                programmingFile.Behavior.PacketTimeout = CVs.PacketTimeout;
                programmingFile.Behavior.PowerLostBatteryTimeout = CVs.PowerManagementStartUpTime;
                programmingFile.Behavior.PowerBatteryChargingOffset = CVs.PowerManagementMaxTime;
                programmingFile.Behavior.IsPowerBatteryChargingEnabled = CVs.IsPowerBatteryChargingEnabled;
                programmingFile.Behavior.IsPowerBatteryFastChargingEnabled = CVs.IsPowerBatteryFastChargingEnabled;

                programmingFile.Behavior.AckPulseLength = CVs.AckPulseLength;

                // Worked example: logic true, servo null, sensor false and auxiliaries null gives
                // LogicOutputs, because only the first check changes the value.
                programmingFile.Behavior.UseSusiAsType = eConnectorSusiUseType.Susi;
                if (CVs.UseSusiAsLogic != null) { programmingFile.Behavior.UseSusiAsType = (bool)CVs.UseSusiAsLogic ? eConnectorSusiUseType.LogicOutputs : programmingFile.Behavior.UseSusiAsType; }
                if (CVs.UseLogicAsServo != null) { programmingFile.Behavior.UseSusiAsType = (bool)CVs.UseLogicAsServo ? eConnectorSusiUseType.Servos : programmingFile.Behavior.UseSusiAsType; }
                // The SUSI checks run in order and each true flag overrides the one before, so
                // when several are set the last true one wins: auxiliaries beats sensor, sensor
                // beats servo, servo beats logic. A null or false flag keeps the earlier choice,
                // and Susi is the starting value.
                if (CVs.UseSusiAsSensor != null) { programmingFile.Behavior.UseSusiAsType = (bool)CVs.UseSusiAsSensor ? eConnectorSusiUseType.LogicInputs : programmingFile.Behavior.UseSusiAsType; }
                if (CVs.UseSusiAsAuxiliaries != null) { programmingFile.Behavior.UseSusiAsType = (bool)CVs.UseSusiAsAuxiliaries ? eConnectorSusiUseType.Auxiliaries : programmingFile.Behavior.UseSusiAsType; }

                programmingFile.Behavior.AreFrontRearCouplingsInterchanged = CVs.CouplingToggled;
                programmingFile.Behavior.LocoHasWheelSensor = CVs.UseWheelSensor;

                programmingFile.Behavior.ConsistAddress = CVs.ConsistAddress;
                programmingFile.Behavior.IsConsistDirectionToggled = CVs.IsConsistDirectionToggled;

                programmingFile.Behavior.IsEngineDirectionToggled = CVs.IsEngineDirectionToggled;

                programmingFile.Behavior.EngineVoltageMinimum = CVs.EngineVoltageMinimum;
                programmingFile.Behavior.EngineVoltageMedium = CVs.EngineVoltageMedium;
                programmingFile.Behavior.EngineVoltageMaximum = CVs.EngineVoltageMaximum;
                programmingFile.Behavior.EngineVoltageMaximumAlternativeForward = CVs.EngineVoltageMaximumAlternativeForward;
                programmingFile.Behavior.EngineVoltageMaximumAlternativeBackward = CVs.EngineVoltageMaximumAlternativeBackward;

                programmingFile.Behavior.SpeedRateAcceleration = CVs.SpeedRateAcceleration;
                programmingFile.Behavior.SpeedRateDeceleration = CVs.SpeedRateDeceleration;
                programmingFile.Behavior.SpeedRateAcceleration2 = CVs.SpeedRateAcceleration2;
                programmingFile.Behavior.SpeedRateDeceleration2 = CVs.SpeedRateDeceleration2;
                programmingFile.Behavior.SpeedRateAcceleration3 = CVs.SpeedRateAcceleration3;
                programmingFile.Behavior.SpeedRateDeceleration3 = CVs.SpeedRateDeceleration3;
                programmingFile.Behavior.EmergencyBrakeDeceleration = CVs.EmergencyBrakeDeceleration;

                programmingFile.Behavior.HasSpeedSteps28 = CVs.HasSpeedSteps28;
                programmingFile.Behavior.SpeedSteps = CVs.SpeedSteps;
                programmingFile.Behavior.KickPulse = CVs.KickPulse;
                programmingFile.Behavior.WaitTimeOnDirectionChange = CVs.WaitTimeOnDirectionChange;
                programmingFile.Behavior.NceDccLegacyCommandRegistrymodeAndPagedMode = CVs.NceDccLegacyCommandRegistrymodeAndPagedMode;
                programmingFile.Behavior.NceAcceptDcc28StopAtDcc128Mode = CVs.NceAcceptDcc28StopAtDcc128Mode;
                programmingFile.Behavior.StartStoppSmallestAcceleration = CVs.StartStoppSmallestAcceleration;

                programmingFile.Behavior.AlternatingCurrentVoltageMinimum = CVs.AlternatingCurrentVoltageMinimum;
                programmingFile.Behavior.AlternatingCurrentVoltageMaximum = CVs.AlternatingCurrentVoltageMaximum;
                programmingFile.Behavior.AlternatingCurrentHysteresis = CVs.AlternatingCurrentHysteresis;
                programmingFile.Behavior.AlternatingCurrentSpeedMaximum = CVs.AlternatingCurrentSpeedMaximum;

                programmingFile.Behavior.IsAbcLeftTrackPositiv = CVs.IsAbcLeftTrackPositiv;
                programmingFile.Behavior.IsAbcRightTrackPositiv = CVs.IsAbcRightTrackPositiv;
                programmingFile.Behavior.IsAbcBrakeControlInDirectionEnabled = CVs.IsAbcBrakeControlInDirection;
                programmingFile.Behavior.AbcBrakeVoltageDifference = CVs.AbcBrakeVoltageDifference;
                programmingFile.Behavior.AbcBrakeSpeed = CVs.AbcBrakeSpeed;
                programmingFile.Behavior.AbcSlowSpeedLeftTrackPositiv = CVs.IsAbcSlowLeftTrackPositiv;
                programmingFile.Behavior.AbcSlowSpeedRightTrackPositiv = CVs.IsAbcSlowRightTrackPositiv;
                // AbcUseAbv is stored as text, the member name "ABV1" or "ABV2" from ToString,
                // rather than as the enum's numeric value.
                if (CVs.IsAbcUseAbv1 != null) { programmingFile.Behavior.AbcUseAbv = (bool)CVs.IsAbcUseAbv1 ? eConnectorLogical.ABV1.ToString() : programmingFile.Behavior.AbcUseAbv; }
                // As with the SUSI flags, ABV2 is checked after ABV1 and wins when both are true.
                // A null or false flag keeps whatever AbcUseAbv already held.
                if (CVs.IsAbcUseAbv2 != null) { programmingFile.Behavior.AbcUseAbv = (bool)CVs.IsAbcUseAbv2 ? eConnectorLogical.ABV2.ToString() : programmingFile.Behavior.AbcUseAbv; }
                programmingFile.Behavior.IsAbcDisabledInDirectionOfTravel = CVs.IsAbcDisabledInDirectionOfTravel;
                programmingFile.Behavior.IsAbcDisabledAgainstDirectionOfTravel = CVs.IsAbcDisabledAgainstDirectionOfTravel;
                programmingFile.Behavior.AbcDriveSlowAtStopTrack = CVs.UseAbcSlowInsteadOfStop;
                programmingFile.Behavior.AbcShuttleTrainControlEnabled = CVs.UseAbcAutomatic;
                programmingFile.Behavior.AbcWaitTimeOnDirectionChange = CVs.AbcBrakePauseOnDirectionChange;

                programmingFile.Behavior.IsDcBrakeInDirection = CVs.IsDcBrakeInDirection;
                programmingFile.Behavior.IsDcBrakeContrariwiseDirection = CVs.IsDcBrakeContrariwiseDirection;

                programmingFile.Behavior.IsHluEnabled = CVs.IsHluEnabled;
                programmingFile.Behavior.ConstantBrakingDistanceSpeedThreshold = CVs.ConstantBrakingDistanceSpeedThreshold;
                programmingFile.Behavior.ConstantBrakingDistanceStoppingDistance = CVs.ConstantBrakingDistanceStoppingDistance;
                programmingFile.Behavior.ConstantBrakingDistanceAlternativeStoppingDistance = CVs.ConstantBrakingDistanceAlternativeStoppingDistance;
                programmingFile.Behavior.ConstantBrakingDistanceMaxSpeedDistance = CVs.ConstantBrakingDistanceMaxSpeedDistance;
                // A null CV stays null. Otherwise the value is cast to ushort, and if the CV type
                // is wider, the default unchecked context keeps only the low 16 bits, so 70000
                // would become 4464. The same null-preserving pattern repeats for the other
                // nullable casts in this method.
                programmingFile.Behavior.ConstantBrakingDistanceSpeed = CVs.ConstantBrakingDistanceSpeed == null ? (ushort?)null : (ushort)CVs.ConstantBrakingDistanceSpeed;
                programmingFile.Behavior.ConstantBrakingDistanceCalibrationSlowSpeed = CVs.ConstantBrakingDistanceCalibrationSlowSpeed == null ? (ushort?)null : (ushort)CVs.ConstantBrakingDistanceCalibrationSlowSpeed;
                programmingFile.Behavior.ConstantBrakingDistanceCalibrationHighSpeed = CVs.ConstantBrakingDistanceCalibrationHighSpeed == null ? (ushort?)null : (ushort)CVs.ConstantBrakingDistanceCalibrationHighSpeed;
                programmingFile.Behavior.ConstantBrakingDistanceTestFunctionKey = CVs.ConstantBrakingDistanceTestFunctionKey;
                programmingFile.Behavior.IsConstantBrakingDistanceActivatingAbc = CVs.IsConstantBrakingDistanceEnabledAtABC;
                programmingFile.Behavior.IsConstantBrakingDistanceActivatingDc = CVs.IsConstantBrakingDistanceEnabledAtDC;
                programmingFile.Behavior.IsConstantBrakingDistanceActivatingDcc = CVs.IsConstantBrakingDistanceEnabledAtDccGlobal;
                programmingFile.Behavior.IsConstantBrakingDistanceActivatingDccAddress = CVs.IsConstantBrakingDistanceEnabledAtDccAddress;

                // The same null-preserving cast as above, here to int?.
                programmingFile.Behavior.SpeedAdjustAcceleration = CVs.SpeedAdjustAcceleration == null ? (int?)null : (int)CVs.SpeedAdjustAcceleration;
                programmingFile.Behavior.SpeedAdjustDeceleration = CVs.SpeedAdjustDeceleration == null ? (int?)null : (int)CVs.SpeedAdjustDeceleration;

                programmingFile.Behavior.UsedInternalSpeedCharacteristics = CVs.SpeedTable;
                programmingFile.Behavior.SpeedTrimForward = CVs.SpeedTrimForward;
                programmingFile.Behavior.SpeedTrimReverse = CVs.SpeedTrimReverse;

                // The load control values go into Behavior.Sound even when IsSound is false. Only
                // the later sound block is gated by IsSound.
                programmingFile.Behavior.Sound.LoadControlZeroEnabled = CVs.UseLoadControl;
                programmingFile.Behavior.Sound.LoadControlZeroOffsetSlow = CVs.LoadControlZeroOffsetSlow;
                programmingFile.Behavior.Sound.LoadControlZeroOffsetFast = CVs.LoadControlZeroOffsetFast;
                programmingFile.Behavior.Sound.LoadControlZeroHysteresis = CVs.LoadControlZeroHysteresis;
                programmingFile.Behavior.Sound.LoadControlSensitivityGradient = CVs.LoadControlSensitivityGradient;
                programmingFile.Behavior.Sound.LoadControlPeakLoadThreshold = CVs.LoadControlPeakloadThreshold;
                programmingFile.Behavior.Sound.LoadControlPeakLoadTime = CVs.LoadControlDriveDurationWithPeakload;
                programmingFile.Behavior.Sound.LoadControlConfiguration = CVs.LoadControlConfiguration;

                programmingFile.Behavior.UseHighPwmFrequency = CVs.UseHighPwmFrequency;

                programmingFile.Behavior.IntellimaticEnabled = CVs.IntellimaticEnabled;

                programmingFile.Behavior.BlinkGeneratorOnTime = CVs.BlinkGeneratorOnTime;
                programmingFile.Behavior.BlinkGeneratorOffTime = CVs.BlinkGeneratorOffTime;
                programmingFile.Behavior.BlinkGenerator2OnTime = CVs.BlinkGenerator2OnTime;
                programmingFile.Behavior.BlinkGenerator2OffTime = CVs.BlinkGenerator2OffTime;
                programmingFile.Behavior.BlinkGenerator3OnTime = CVs.BlinkGenerator3OnTime;
                programmingFile.Behavior.BlinkGenerator3OffTime = CVs.BlinkGenerator3OffTime;
                programmingFile.Behavior.BlinkGenerator4OnTime = CVs.BlinkGenerator4OnTime;
                programmingFile.Behavior.BlinkGenerator4OffTime = CVs.BlinkGenerator4OffTime;

                programmingFile.Behavior.FadeTime = CVs.FadeTime;
                programmingFile.Behavior.FadeTimeIn = CVs.FadeOnTime;
                programmingFile.Behavior.FadeTimeOut = CVs.FadeOffTime;
                programmingFile.Behavior.AutoOffTime = CVs.AuxAutoOffTime;
                programmingFile.Behavior.AutoOffSpeed = CVs.AuxAutoOffSpeedLimit;

                programmingFile.Behavior.EnergySavingLampEffectBrightness = CVs.EnergySavingLampEffectBrightness;
                programmingFile.Behavior.EnergySavingLampEffectOnTime = CVs.EnergySavingLampEffectOnTime;
                programmingFile.Behavior.NeonLightFlashTime = CVs.NeonLightFlashTime;
                programmingFile.Behavior.NeonLightFlashCount = CVs.NeonLightFlashCount;

                //Firebox flickering
                programmingFile.Behavior.FireboxesFlickerRhythm = CVs.FireboxesFlickerRhythm;
                programmingFile.Behavior.FireboxesFlickerBrightness = CVs.FireboxesFlickerBrightness;
                programmingFile.Behavior.IsFireboxesFlickerMaxBrightness = CVs.IsFireboxesFlickerMaxBrightness;

                //Decoupling
                programmingFile.Behavior.CouplingRepeat = CVs.CouplingRepeat;
                programmingFile.Behavior.CouplingTimeActivating = CVs.CouplingTimeActivating;
                programmingFile.Behavior.CouplingTimeHolding = CVs.CouplingTimeHolding;
                programmingFile.Behavior.CouplingTimeBreak = CVs.CouplingTimeBreak;
                programmingFile.Behavior.CouplingPwmActivating = CVs.CouplingPwmActivating;
                programmingFile.Behavior.CouplingPwmHolding = CVs.CouplingPwmHolding;
                programmingFile.Behavior.CouplingCurrentHolding = CVs.CouplingCurrentHolding;

                //coupler tango
                programmingFile.Behavior.ShuntingTangoSpeed = CVs.ShuntingTangoSpeed;
                programmingFile.Behavior.ShuntingTangoTimePush = CVs.ShuntingTangoTimePush;
                programmingFile.Behavior.ShuntingTangoTimePull = CVs.ShuntingTangoTimePull;
                programmingFile.Behavior.ShuntingTangoTimePullConnect = CVs.ShuntingTangoTimePullConnect;
                programmingFile.Behavior.ShuntingTangoTimePullDisconnect = CVs.ShuntingTangoTimePullDisconnect;

                //smoke converter
                programmingFile.Behavior.SmokeUnitWaitingTime = CVs.SmokeUnitWaitingTime;
                programmingFile.Behavior.SmokeUnitStartingTime = CVs.SmokeUnitStartingTime == null ? (ushort?)null : (ushort)CVs.SmokeUnitStartingTime;
                programmingFile.Behavior.SmokeUnitLoadThreshold = CVs.SmokeUnitLoadThreshold;
                programmingFile.Behavior.SmokeUnitPwmDrivingMode = CVs.SmokeUnitPwmDrivingMode;
                programmingFile.Behavior.SmokeUnitPwmIdleMode = CVs.SmokeUnitPwmIdleMode;
                eConnectorPhysical smokeUnitConnector;
                // eConnectorPhysical.TryParse resolves to Enum.TryParse, which matches member
                // names case-sensitively and also accepts numeric strings. A null or unknown name
                // leaves the existing SmokeUnitConnector in place.
                if (eConnectorPhysical.TryParse(CVs.SmokeUnitConnector, out smokeUnitConnector) == true)
                {
                    programmingFile.Behavior.SmokeUnitConnector = smokeUnitConnector;
                }
                programmingFile.Behavior.SmokeUnitCalibrationWheelTrigger = CVs.SmokeUnitCalibrationWheelTrigger;

                //servo configurations
                eConnectorName servoConnector;

                // The six servo blocks are the same apart from the servo number. servoConnector is
                // shared between them, but it is read only right after a successful TryParse, so
                // one servo's value never carries over to the next.
                programmingFile.Behavior.Servo1PositionA = CVs.Servo1PositionA;
                programmingFile.Behavior.Servo1PositionB = CVs.Servo1PositionB;
                programmingFile.Behavior.Servo1Speed = CVs.Servo1Speed;
                programmingFile.Behavior.Servo1PositionsSwapped = CVs.Servo1PositionsSwapped;
                if (eConnectorName.TryParse(CVs.Servo1MappedConnector, out servoConnector) == true)
                {
                    programmingFile.Behavior.Servo1MappedConnector = servoConnector;
                }
                programmingFile.Behavior.Servo1FunctionKey = CVs.Servo1MappedFunctionKey;
                if (CVs.IsServo1ValueByRailComConsumptionEnabled != null) { programmingFile.Behavior.Servo1ValueBy = (bool)CVs.IsServo1ValueByRailComConsumptionEnabled ? "consumption" : programmingFile.Behavior.Servo1ValueBy; }
                // The DCC analog channel source is checked after RailCom consumption, so it wins
                // when both flags are true. When neither flag is true, Servo1ValueBy keeps its
                // value from the programming file. The same rule holds for servos 2 to 6 below.
                if (CVs.IsServo1ValueByDccAnalogChannelEnabled != null) { programmingFile.Behavior.Servo1ValueBy = (bool)CVs.IsServo1ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : programmingFile.Behavior.Servo1ValueBy; }
                // A non-null consumption value goes through int to eConnectorName, so it is taken
                // as the enum's numeric value. The mapped connector above, by contrast, is parsed
                // from a name.
                programmingFile.Behavior.Servo1ValueByConsumption = CVs.Servo1ValueByRailComConsumption == null ? null : (eConnectorName)(int)CVs.Servo1ValueByRailComConsumption;
                programmingFile.Behavior.Servo1ValueByDccAnalogChannel = CVs.Servo1ValueByDccAnalogChannel;

                programmingFile.Behavior.Servo2PositionA = CVs.Servo2PositionA;
                programmingFile.Behavior.Servo2PositionB = CVs.Servo2PositionB;
                programmingFile.Behavior.Servo2Speed = CVs.Servo2Speed;
                programmingFile.Behavior.Servo2PositionsSwapped = CVs.Servo2PositionsSwapped;
                if (eConnectorName.TryParse(CVs.Servo2MappedConnector, out servoConnector) == true)
                {
                    programmingFile.Behavior.Servo2MappedConnector = servoConnector;
                }
                programmingFile.Behavior.Servo2FunctionKey = CVs.Servo2MappedFunctionKey;
                if (CVs.IsServo2ValueByRailComConsumptionEnabled != null) { programmingFile.Behavior.Servo2ValueBy = (bool)CVs.IsServo2ValueByRailComConsumptionEnabled ? "consumption" : programmingFile.Behavior.Servo2ValueBy; }
                if (CVs.IsServo2ValueByDccAnalogChannelEnabled != null) { programmingFile.Behavior.Servo2ValueBy = (bool)CVs.IsServo2ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : programmingFile.Behavior.Servo2ValueBy; }
                programmingFile.Behavior.Servo2ValueByConsumption = CVs.Servo2ValueByRailComConsumption == null ? null : (eConnectorName)(int)CVs.Servo2ValueByRailComConsumption;
                programmingFile.Behavior.Servo2ValueByDccAnalogChannel = CVs.Servo2ValueByDccAnalogChannel;

                programmingFile.Behavior.Servo3PositionA = CVs.Servo3PositionA;
                programmingFile.Behavior.Servo3PositionB = CVs.Servo3PositionB;
                programmingFile.Behavior.Servo3Speed = CVs.Servo3Speed;
                programmingFile.Behavior.Servo3PositionsSwapped = CVs.Servo3PositionsSwapped;
                if (eConnectorName.TryParse(CVs.Servo3MappedConnector, out servoConnector) == true)
                {
                    programmingFile.Behavior.Servo3MappedConnector = servoConnector;
                }
                programmingFile.Behavior.Servo3FunctionKey = CVs.Servo3MappedFunctionKey;
                if (CVs.IsServo3ValueByRailComConsumptionEnabled != null) { programmingFile.Behavior.Servo3ValueBy = (bool)CVs.IsServo3ValueByRailComConsumptionEnabled ? "consumption" : programmingFile.Behavior.Servo3ValueBy; }
                if (CVs.IsServo3ValueByDccAnalogChannelEnabled != null) { programmingFile.Behavior.Servo3ValueBy = (bool)CVs.IsServo3ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : programmingFile.Behavior.Servo3ValueBy; }
                programmingFile.Behavior.Servo3ValueByConsumption = CVs.Servo3ValueByRailComConsumption == null ? null : (eConnectorName)(int)CVs.Servo3ValueByRailComConsumption;
                programmingFile.Behavior.Servo3ValueByDccAnalogChannel = CVs.Servo3ValueByDccAnalogChannel;

                programmingFile.Behavior.Servo4PositionA = CVs.Servo4PositionA;
                programmingFile.Behavior.Servo4PositionB = CVs.Servo4PositionB;
                programmingFile.Behavior.Servo4Speed = CVs.Servo4Speed;
                programmingFile.Behavior.Servo4PositionsSwapped = CVs.Servo4PositionsSwapped;
                if (eConnectorName.TryParse(CVs.Servo4MappedConnector, out servoConnector) == true)
                {
                    programmingFile.Behavior.Servo4MappedConnector = servoConnector;
                }
                programmingFile.Behavior.Servo4FunctionKey = CVs.Servo4MappedFunctionKey;
                if (CVs.IsServo4ValueByRailComConsumptionEnabled != null) { programmingFile.Behavior.Servo4ValueBy = (bool)CVs.IsServo4ValueByRailComConsumptionEnabled ? "consumption" : programmingFile.Behavior.Servo4ValueBy; }
                if (CVs.IsServo4ValueByDccAnalogChannelEnabled != null) { programmingFile.Behavior.Servo4ValueBy = (bool)CVs.IsServo4ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : programmingFile.Behavior.Servo4ValueBy; }
                programmingFile.Behavior.Servo4ValueByConsumption = CVs.Servo4ValueByRailComConsumption == null ? null : (eConnectorName)(int)CVs.Servo4ValueByRailComConsumption;
                programmingFile.Behavior.Servo4ValueByDccAnalogChannel = CVs.Servo4ValueByDccAnalogChannel;

                programmingFile.Behavior.Servo5PositionA = CVs.Servo5PositionA;
                programmingFile.Behavior.Servo5PositionB = CVs.Servo5PositionB;
                programmingFile.Behavior.Servo5Speed = CVs.Servo5Speed;
                programmingFile.Behavior.Servo5PositionsSwapped = CVs.Servo5PositionsSwapped;
                if (eConnectorName.TryParse(CVs.Servo5MappedConnector, out servoConnector) == true)
                {
                    programmingFile.Behavior.Servo5MappedConnector = servoConnector;
                }
                programmingFile.Behavior.Servo5FunctionKey = CVs.Servo5MappedFunctionKey;
                if (CVs.IsServo5ValueByRailComConsumptionEnabled != null) { programmingFile.Behavior.Servo5ValueBy = (bool)CVs.IsServo5ValueByRailComConsumptionEnabled ? "consumption" : programmingFile.Behavior.Servo5ValueBy; }
                if (CVs.IsServo5ValueByDccAnalogChannelEnabled != null) { programmingFile.Behavior.Servo5ValueBy = (bool)CVs.IsServo5ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : programmingFile.Behavior.Servo5ValueBy; }
                programmingFile.Behavior.Servo5ValueByConsumption = CVs.Servo5ValueByRailComConsumption == null ? null : (eConnectorName)(int)CVs.Servo5ValueByRailComConsumption;
                programmingFile.Behavior.Servo5ValueByDccAnalogChannel = CVs.Servo5ValueByDccAnalogChannel;

                programmingFile.Behavior.Servo6PositionA = CVs.Servo6PositionA;
                programmingFile.Behavior.Servo6PositionB = CVs.Servo6PositionB;
                programmingFile.Behavior.Servo6Speed = CVs.Servo6Speed;
                programmingFile.Behavior.Servo6PositionsSwapped = CVs.Servo6PositionsSwapped;
                if (eConnectorName.TryParse(CVs.Servo6MappedConnector, out servoConnector) == true)
                {
                    programmingFile.Behavior.Servo6MappedConnector = servoConnector;
                }
                programmingFile.Behavior.Servo6FunctionKey = CVs.Servo6MappedFunctionKey;
                if (CVs.IsServo6ValueByRailComConsumptionEnabled != null) { programmingFile.Behavior.Servo6ValueBy = (bool)CVs.IsServo6ValueByRailComConsumptionEnabled ? "consumption" : programmingFile.Behavior.Servo6ValueBy; }
                if (CVs.IsServo6ValueByDccAnalogChannelEnabled != null) { programmingFile.Behavior.Servo6ValueBy = (bool)CVs.IsServo6ValueByDccAnalogChannelEnabled ? "dcc_analog_channel" : programmingFile.Behavior.Servo6ValueBy; }
                programmingFile.Behavior.Servo6ValueByConsumption = CVs.Servo6ValueByRailComConsumption == null ? null : (eConnectorName)(int)CVs.Servo6ValueByRailComConsumption;
                programmingFile.Behavior.Servo6ValueByDccAnalogChannel = CVs.Servo6ValueByDccAnalogChannel;

                programmingFile.Behavior.Consumption1Time = CVs.Consumption1Time;
                programmingFile.Behavior.Consumption1EmptySpeed = CVs.Consumption1EmptySpeed;

                programmingFile.Behavior.BlinkGeneratorSpeed = CVs.BlinkGeneratorSpeed;
                // Blink generators always take the Soldera4_1Default set, whatever decoder model
                // was chosen above.
                programmingFile.Behavior.BlinkGenerators = LocomotiveProgrammingFile.BlinkGenerator.Soldera4_1Default;

                //motor control theory
                programmingFile.Behavior.MotorControlTheory.Enabled = CVs.MotorControlTheoryEnabled;
                programmingFile.Behavior.MotorControlTheory.IsMinMaxAdaptivEnabled = CVs.MotorControlTheoryIsMinMaxAdaptivEnabled;
                programmingFile.Behavior.MotorControlTheory.IsDynamicPeriodeEnabled = CVs.MotorControlTheoryIsDynamicPeriodeEnabled;
                programmingFile.Behavior.MotorControlTheory.DynamicPeriodeDuration = CVs.MotorControlTheoryDynamicPeriodeDuration;
                programmingFile.Behavior.MotorControlTheory.DynamicPeriodeMinimumSpeed = CVs.MotorControlTheoryDynamicPeriodeMinimumSpeed;
                programmingFile.Behavior.MotorControlTheory.DynamicPeriodeMaximumSpeed = CVs.MotorControlTheoryDynamicPeriodeMaximumSpeed;
                programmingFile.Behavior.MotorControlTheory.DynamicPeriodeMaximumDuration = CVs.MotorControlTheoryDynamicPeriodeMaximumDuration;
                programmingFile.Behavior.MotorControlTheory.Offset = CVs.MotorControlTheoryOffset;
                programmingFile.Behavior.MotorControlTheory.MeasurementGapEMF = CVs.MotorControlTheoryMeasurementGapEMF;
                programmingFile.Behavior.MotorControlTheory.IsSXEnabled = CVs.MotorControlTheoryIsSXEnabled;
                programmingFile.Behavior.MotorControlTheory.IsPIDEnabled = CVs.MotorControlTheoryIsPIDEnabled;
                programmingFile.Behavior.MotorControlTheory.PIDConstantP = CVs.MotorControlTheoryPIDConstantP;
                programmingFile.Behavior.MotorControlTheory.PIDConstantI = CVs.MotorControlTheoryPIDConstantI;
                programmingFile.Behavior.MotorControlTheory.PIDConstantD = CVs.MotorControlTheoryPIDConstantD;
                programmingFile.Behavior.MotorControlTheory.MeasurementOffsetMotorBEMF = CVs.MotorControlTheoryMeasurementOffsetMotorBEMF;
                programmingFile.Behavior.MotorControlTheory.ProportionalRisingLimitDigital = CVs.MotorControlTheoryProportionalRisingLimitDigital;
                programmingFile.Behavior.MotorControlTheory.ProportionalRisingLimitAnalog = CVs.MotorControlTheoryProportionalRisingLimitAnalog;
                programmingFile.Behavior.MotorControlTheory.MinimumPwmPacketLength = CVs.MotorControlTheoryMinimumPwmPacketLength;
                programmingFile.Behavior.MotorControlTheory.ProportionalFallingLimitDigital = CVs.MotorControlTheoryProportionalFallingLimitDigital;
                programmingFile.Behavior.MotorControlTheory.ProportionalFallingLimitAnalog = CVs.MotorControlTheoryProportionalFallingLimitAnalog;
                programmingFile.Behavior.MotorControlTheory.OffsetFastPushDown = CVs.MotorControlTheoryOffsetFastPushDown;
                programmingFile.Behavior.MotorControlTheory.DampingWhenSlipping = CVs.MotorControlTheoryDampingWhenSlipping;
                programmingFile.Behavior.MotorControlTheory.IsIncreaseMinimumControlVoltage = CVs.MotorControlTheoryIncreaseMinimumControlVoltage;
                programmingFile.Behavior.MotorControlTheory.IsSlowerAutomaticAdaptationOfParameterP = CVs.MotorControlSlowerAutomaticAdaptationOfParameterP;
                programmingFile.Behavior.MotorControlTheory.FlatteningCharacteristicCurveNearTargetSpeed = CVs.MotorControlFlatteningCharacteristicCurveNearTargetSpeed;
                programmingFile.Behavior.MotorControlTheory.MotorControlDisableMotor = CVs.MotorControlDisableMotor;
                // This value goes to Behavior itself, not to Behavior.MotorControlTheory like the
                // values around it.
                programmingFile.Behavior.MotorControlTheoryAnalog = CVs.MotorControlTheoryAnalog;
                programmingFile.Behavior.MotorControlTheory.AnalogEnabled = CVs.MotorControlTheoryAnalogEnabled;
                programmingFile.Behavior.MotorControlTheory.AnalogIsSXEnabled = CVs.MotorControlTheoryAnalogIsSXEnabled;
                programmingFile.Behavior.MotorControlTheory.AnalogIsPIDEnabled = CVs.MotorControlTheoryAnalogIsPIDEnabled;
                programmingFile.Behavior.MotorControlTheory.AnalogIsDynamicPeriodeEnabled = CVs.MotorControlTheoryAnalogIsDynamicPeriodeEnabled;
                // The motor type is 1 when the flag is exactly true. Null and false both give 0.
                // The value is stored as the enum member's name, not its number.
                programmingFile.Behavior.MotorControlTheory.MotorType = (eControlTheoryMotorType)(CVs.MotorControlTheoryIsMotorTypeEnabled == true ? 1 : 0) == null ? null : ((eControlTheoryMotorType)(CVs.MotorControlTheoryIsMotorTypeEnabled == true ? 1 : 0)).ToString();
                programmingFile.Behavior.MotorControlTheory.IsPackageWidthEnabled = CVs.MotorControlTheoryIsPackageWidthEnabled;
                programmingFile.Behavior.MotorControlTheory.IsKPeriodEnabled = CVs.MotorControlTheoryIsKPeriodEnabled;
                // The analog voltage values become short? through the same null-preserving cast.
                programmingFile.Behavior.DirectCurrentHysterese = CVs.MotorControlTheoryAnalogHysteresis == null ? (short?)null : (short)CVs.MotorControlTheoryAnalogHysteresis;
                programmingFile.Behavior.DirectCurrentMaximumVoltage = CVs.MotorControlTheoryAnalogMaxVoltage == null ? (short?)null : (short)CVs.MotorControlTheoryAnalogMaxVoltage;
                // DirectCurrentMaximumSpeed is filled from AlternatingCurrentSpeedMaximum, the
                // same CV already copied into Behavior.AlternatingCurrentSpeedMaximum above.
                programmingFile.Behavior.DirectCurrentMaximumSpeed = CVs.AlternatingCurrentSpeedMaximum == null ? (short?)null : (short)CVs.AlternatingCurrentSpeedMaximum;
                programmingFile.Behavior.DirectCurrentEngineControlUnit = CVs.DirectCurrentEngineControlUnit;
                programmingFile.Behavior.UseDirectCurrentIsEngineControlUnitDynamicRepeatRate = CVs.UseDirectCurrentIsEngineControlUnitDynamicRepeatRate;
                // DirectCurrentMinimumVoltageSound and DirectCurrentMinimumVoltage take the two
                // AnalogVolageDelta CVs, sound first and then motor. The CV spelling is kept as it
                // stands.
                programmingFile.Behavior.DirectCurrentMinimumVoltageSound = CVs.AnalogVolageDeltaSound == null ? (short?)null : (short)CVs.AnalogVolageDeltaSound;
                programmingFile.Behavior.DirectCurrentMinimumVoltage = CVs.AnalogVolageDeltaMotor == null ? (short?)null : (short)CVs.AnalogVolageDeltaMotor;

                //rest
                programmingFile.Behavior.Lissy = CVs.Lissy;
                programmingFile.Behavior.LocomotiveName = CVs.LocomotiveName;
                programmingFile.Behavior.RailComLocomotiveType = CVs.RailComLocomotiveType;
                programmingFile.Behavior.RailComLocomotiveIcon = CVs.RailComLocomotiveIcon;
                programmingFile.Behavior.ProgramingLock = CVs.ProgramingLock;
                programmingFile.Behavior.MfxLocomotiveIcon = CVs.MfxLocomotiveIcon;
                programmingFile.Behavior.PacketTimeout = CVs.PacketTimeout;
                programmingFile.Behavior.PowerLostBatteryTimeout = CVs.PowerManagementStartUpTime;
                programmingFile.Behavior.PowerBatteryChargingOffset = CVs.PowerManagementMaxTime;
                programmingFile.Behavior.IsPowerBatteryChargingEnabled = CVs.IsPowerBatteryChargingEnabled;
                programmingFile.Behavior.IsPowerBatteryFastChargingEnabled = CVs.IsPowerBatteryFastChargingEnabled;

                programmingFile.Behavior.WatchdogTemperature = CVs.WatchdogTemperature;
                programmingFile.Behavior.WatchdogAuxiliaryCurrent = CVs.WatchdogAuxiliaryCurrent;
                programmingFile.Behavior.WatchdogEngine = CVs.WatchdogEngine;

                programmingFile.Behavior.SusiProtocolDelayPackets = CVs.SusiSettingsPackageDelay;
                programmingFile.Behavior.SusiProtocolTransmissionDelay = CVs.SusiSettingsTransmissionDelay;
                programmingFile.Behavior.SusiProtocolTransmissionTimeout = CVs.SusiSettingsTransmissionTimeout;
                programmingFile.Behavior.SusiProtocolClockSpeed = CVs.SusiSettingsClockSpeed;
                programmingFile.Behavior.SusiProtocolSendSpeedTarget = CVs.IsSusiSettingsSendSpeedTarget;
                programmingFile.Behavior.SusiProtocolSendSpeedActual = CVs.IsSusiSettingsSendSpeedActual;
                programmingFile.Behavior.IsSusiSettingsSendSpeedLegacyMode = CVs.IsSusiSettingsSendSpeedLegacyMode;
                programmingFile.Behavior.SusiProtocolSendLoad = CVs.IsSusiSettingsSendLoad;
                programmingFile.Behavior.SusiProtocolSendFunctionGroup1 = CVs.IsSusiSettingsSendFunctionGroup1;
                programmingFile.Behavior.SusiProtocolSendFunctionGroup2 = CVs.IsSusiSettingsSendFunctionGroup2;
                programmingFile.Behavior.SusiProtocolSendFunctionGroup3 = CVs.IsSusiSettingsSendFunctionGroup3;
                programmingFile.Behavior.SusiProtocolSendFunctionGroup4 = CVs.IsSusiSettingsSendFunctionGroup4;
                programmingFile.Behavior.SusiProtocolSendFunctionGroup5 = CVs.IsSusiSettingsSendFunctionGroup5;
                programmingFile.Behavior.SusiProtocolSendFunctionGroup6 = CVs.IsSusiSettingsSendFunctionGroup6;
                programmingFile.Behavior.SusiProtocolSendFunctionGroup7 = CVs.IsSusiSettingsSendFunctionGroup7;
                programmingFile.Behavior.SusiProtocolSendFunctionGroup8 = CVs.IsSusiSettingsSendFunctionGroup8;
                programmingFile.Behavior.SusiProtocolSendFunctionGroup9 = CVs.IsSusiSettingsSendFunctionGroup9;
                programmingFile.Behavior.IsSusiEvaluateStateWait = CVs.IsSusiEvaluateStateWait;
                programmingFile.Behavior.IsSusiEvaluateStateSlow = CVs.IsSusiEvaluateStateSlow;
                programmingFile.Behavior.IsSusiEvaluateStateHold = CVs.IsSusiEvaluateStateHold;
                programmingFile.Behavior.IsSusiEvaluateStateStop = CVs.IsSusiEvaluateStateStop;
                programmingFile.Behavior.SusiStateReadInterval = CVs.SusiStateReadInterval == null ? (ushort?)null : (ushort)CVs.SusiStateReadInterval;
                programmingFile.Behavior.SusiStopFunctionImplementation = CVs.SusiStopFunctionImplementation;

                // A trigger is switched on only when its CV is present. A null CV neither enables
                // nor disables it, so the existing setting stays.
                if (CVs.FunctionKeyEventTrigger1 != null)
                {
                    programmingFile.Behavior.IsFunctionKeyEventTrigger1Enabled = true;
                    programmingFile.Behavior.FunctionKeyEventTrigger1FunctionKey = CVs.FunctionKeyEventTrigger1;
                }
                if (CVs.FunctionKeyEventTrigger2 != null)
                {
                    programmingFile.Behavior.IsFunctionKeyEventTrigger2Enabled = true;
                    programmingFile.Behavior.FunctionKeyEventTrigger2FunctionKey = CVs.FunctionKeyEventTrigger2;
                }

                programmingFile.Behavior.LocoPicSpeedDetectionIdentifier = CVs.LocoPicSpeedDetectionIdentifier;
                programmingFile.Behavior.LocoPicHasA7 = CVs.LocoPicHasA7;
                programmingFile.Behavior.LocoPicHasInvertedFunctionKeys = CVs.LocoPicHasInvertedFunctionKeys;
                programmingFile.Behavior.LocoPicInvertedFunctionKeys = CVs.LocoPicInvertedFunctionKeys;

                programmingFile.Behavior.TrainBusFirmwareId = CVs.TrainBusFirmwareId;
                programmingFile.Behavior.TrainBusMappingAlternativeFunction1 = CVs.TrainBusMappingAlternativeFunction1;
                programmingFile.Behavior.TrainBusMappingAlternativeFunction2 = CVs.TrainBusMappingAlternativeFunction2;
                programmingFile.Behavior.TrainBusSpeedDetectionIdentifier = CVs.TrainBusSpeedDetectionIdentifier;
                programmingFile.Behavior.TrainBusPowerLostTimeout = CVs.TrainBusPowerLostTimeout;
                programmingFile.Behavior.TrainBusHasHeadOffFunctionKeys = CVs.TrainBusHasHeadOffFunctionKeys;
                programmingFile.Behavior.TrainBusMappingHeadOff1FunctionKey = CVs.TrainBusMappingHeadOff1FunctionKey;
                programmingFile.Behavior.TrainBusMappingHeadOff2FunctionKey = CVs.TrainBusMappingHeadOff2FunctionKey;
                programmingFile.Behavior.TrainBusIsHead1Off = CVs.TrainBusIsHead1Off;
                programmingFile.Behavior.TrainBusIsHead2Off = CVs.TrainBusIsHead2Off;

                // Auxiliaries is enumerated without a null check. Each auxiliary is matched
                // against the connectors already in the file, which at this point are the file's
                // initial connectors plus any added for earlier auxiliaries.
                foreach (Auxiliary auxiliary in Auxiliaries)
                {
                    bool found = false;
                    // An auxiliary whose Name matches an existing connector's NamePhysical
                    // overwrites that connector in place. Only the first match is updated.
                    for (int i = 0; i < programmingFile.Connectors.Count; i++)
                    {
                        // Matching uses NamePhysical only. The connector's Name is then replaced
                        // by the auxiliary's Description.
                        if (programmingFile.Connectors[i].NamePhysical == auxiliary.Name)
                        {
                            programmingFile.Connectors[i].Name = auxiliary.Description;
                            programmingFile.Connectors[i].Class = auxiliary.Class;
                            programmingFile.Connectors[i].Dim1 = auxiliary.Dim1;
                            programmingFile.Connectors[i].Dim2 = auxiliary.Dim2;
                            programmingFile.Connectors[i].TurnOnEffect = auxiliary.TurnOnEffect;
                            programmingFile.Connectors[i].TurnOnEffect2 = auxiliary.TurnOnEffect2;
                            programmingFile.Connectors[i].Effect = auxiliary.Effect;
                            programmingFile.Connectors[i].Effect2 = auxiliary.Effect2;

                            programmingFile.Connectors[i].ServoConfigurationIndex = auxiliary.ServoConfigurationIndex1;
                            programmingFile.Connectors[i].ServoConfiguration2Index = auxiliary.ServoConfigurationIndex2;

                            programmingFile.Connectors[i].ExtendedBlinkGeneratorIndex = auxiliary.ExtendedBlinkGeneratorIndex;
                            programmingFile.Connectors[i].ExtendedBlinkGenerator2Index = auxiliary.ExtendedBlinkGeneratorIndex2;
                            programmingFile.Connectors[i].IsExtendedBlinkGeneratorCross = auxiliary.ExtendedBlinkGeneratorIsCross;

                            // A null AutoOffTime stays null. Otherwise it is cast to int.
                            programmingFile.Connectors[i].AutoOffTime = auxiliary.AutoOffTime == null ? (int?)null : (int)auxiliary.AutoOffTime;
                            programmingFile.Connectors[i].AutoOffTimeDirectional = auxiliary.AutoOffDirection1;
                            // An "Any" value turns on all three speed ranges. Otherwise each range
                            // is on when its word appears anywhere in the string, so "FastSlow"
                            // turns on Fast and Slow but not Stop. A null auto_off_speed1 or
                            // auto_off_speed2 throws.
                            programmingFile.Connectors[i].AutoOffTimeSpeedDependentFastEnabled = auxiliary.auto_off_speed1.Equals("Any") || auxiliary.auto_off_speed1.Contains("Fast");
                            programmingFile.Connectors[i].AutoOffTimeSpeedDependentSlowEnabled = auxiliary.auto_off_speed1.Equals("Any") || auxiliary.auto_off_speed1.Contains("Slow");
                            programmingFile.Connectors[i].AutoOffTimeSpeedDependentStopEnabled = auxiliary.auto_off_speed1.Equals("Any") || auxiliary.auto_off_speed1.Contains("Stop");
                            programmingFile.Connectors[i].AutoOffTimeReOn = auxiliary.IsAutoReOn1;
                            programmingFile.Connectors[i].AutoOff2TimeDirectional = auxiliary.AutoOffDirection2;
                            programmingFile.Connectors[i].AutoOff2TimeSpeedDependentFastEnabled = auxiliary.auto_off_speed2.Equals("Any") || auxiliary.auto_off_speed2.Contains("Fast");
                            programmingFile.Connectors[i].AutoOff2TimeSpeedDependentSlowEnabled = auxiliary.auto_off_speed2.Equals("Any") || auxiliary.auto_off_speed2.Contains("Slow");
                            programmingFile.Connectors[i].AutoOff2TimeSpeedDependentStopEnabled = auxiliary.auto_off_speed2.Equals("Any") || auxiliary.auto_off_speed2.Contains("Stop");
                            programmingFile.Connectors[i].AutoOff2TimeReOn = auxiliary.IsAutoReOn2;

                            programmingFile.Connectors[i].DecoderParameterA1 = auxiliary.ParameterA1;
                            programmingFile.Connectors[i].DecoderParameterA2 = auxiliary.ParameterA2;
                            programmingFile.Connectors[i].DecoderParameterB1 = auxiliary.ParameterB1;
                            programmingFile.Connectors[i].DecoderParameterB2 = auxiliary.ParameterB2;

                            found = true;

                            break;
                        }
                    }

                    // When no connector of the decoder model has this physical name, a new
                    // connector is appended with the same field mapping as the in-place update
                    // above.
                    if (found == false)
                    {
                        LocomotiveProgrammingFile.Connector connector = new LocomotiveProgrammingFile.Connector()
                        {
                            NamePhysical = auxiliary.Name,
                            Name = auxiliary.Description,
                            Class = auxiliary.Class,
                            Dim1 = auxiliary.Dim1,
                            Dim2 = auxiliary.Dim2,
                            TurnOnEffect = auxiliary.TurnOnEffect,
                            TurnOnEffect2 = auxiliary.TurnOnEffect2,
                            Effect = auxiliary.Effect,
                            Effect2 = auxiliary.Effect2,

                            ServoConfigurationIndex = auxiliary.ServoConfigurationIndex1,
                            ServoConfiguration2Index = auxiliary.ServoConfigurationIndex2,

                            ExtendedBlinkGeneratorIndex = auxiliary.ExtendedBlinkGeneratorIndex,
                            ExtendedBlinkGenerator2Index = auxiliary.ExtendedBlinkGeneratorIndex2,
                            IsExtendedBlinkGeneratorCross = auxiliary.ExtendedBlinkGeneratorIsCross,

                            AutoOffTime = auxiliary.AutoOffTime == null ? (int?)null : (int)auxiliary.AutoOffTime,
                            AutoOffTimeDirectional = auxiliary.AutoOffDirection1,
                            AutoOffTimeSpeedDependentFastEnabled = auxiliary.auto_off_speed1.Equals("Any") || auxiliary.auto_off_speed1.Contains("Fast"),
                            AutoOffTimeSpeedDependentSlowEnabled = auxiliary.auto_off_speed1.Equals("Any") || auxiliary.auto_off_speed1.Contains("Slow"),
                            AutoOffTimeSpeedDependentStopEnabled = auxiliary.auto_off_speed1.Equals("Any") || auxiliary.auto_off_speed1.Contains("Stop"),
                            AutoOffTimeReOn = auxiliary.IsAutoReOn1,
                            AutoOff2TimeDirectional = auxiliary.AutoOffDirection2,
                            AutoOff2TimeSpeedDependentFastEnabled = auxiliary.auto_off_speed2.Equals("Any") || auxiliary.auto_off_speed2.Contains("Fast"),
                            AutoOff2TimeSpeedDependentSlowEnabled = auxiliary.auto_off_speed2.Equals("Any") || auxiliary.auto_off_speed2.Contains("Slow"),
                            AutoOff2TimeSpeedDependentStopEnabled = auxiliary.auto_off_speed2.Equals("Any") || auxiliary.auto_off_speed2.Contains("Stop"),
                            AutoOff2TimeReOn = auxiliary.IsAutoReOn2,

                            DecoderParameterA1 = auxiliary.ParameterA1,
                            DecoderParameterA2 = auxiliary.ParameterA2,
                            DecoderParameterB1 = auxiliary.ParameterB1,
                            DecoderParameterB2 = auxiliary.ParameterB2,

                        };

                        // New connectors are appended, so they follow the file's initial
                        // connectors in the order the auxiliaries arrive.
                        programmingFile.Connectors.Add(connector);
                    }
                }

                // Unlike Auxiliaries and Mappings, a null Functionkeys is skipped instead of
                // throwing.
                if (Functionkeys != null)
                {
                    foreach (string key in Functionkeys.Keys)
                    {
                        // Function key names are expected to be one prefix character followed by a
                        // decimal number, so "F12" gives index 12. A key whose remainder is not a
                        // number, or is above 255, makes byte.Parse throw, and the whole
                        // conversion fails with it.
                        byte index = byte.Parse(key.Substring(1));

                        // Function slots that the decoder model does not predefine are created on
                        // demand, keyed and numbered by the parsed index.
                        if (programmingFile.Functions.ContainsKey(index) == false)
                        {
                            // An existing slot keeps any settings that the assignments below do
                            // not overwrite.
                            programmingFile.Functions.Add(index, new LocomotiveProgrammingFile.Function() { No = index });
                        }

                        programmingFile.Functions[index].Name = Functionkeys[key].Name;
                        programmingFile.Functions[index].IsMoment = Functionkeys[key].IsMoment;
                        programmingFile.Functions[index].IsInverted = Functionkeys[key].IsInverted;
                        programmingFile.Functions[index].IsAnalog = Functionkeys[key].IsAnalog;
                        // A null IsFixed becomes false. The other flags are copied as they are.
                        programmingFile.Functions[index].IsFixed = Functionkeys[key].IsFixed == null ? false : Functionkeys[key].IsFixed;
                        programmingFile.Functions[index].Type = Functionkeys[key].Type;
                        // IconRailcom is cast to int with no lookup, so its numeric value passes
                        // straight through.
                        programmingFile.Functions[index].RailcomIcon = (int)Functionkeys[key].IconRailcom;
                        // IconMfx is read as hexadecimal, so "1A" becomes 26. A null or non-hex
                        // value throws here.
                        programmingFile.Functions[index].MfxIcon = int.Parse(Functionkeys[key].IconMfx, System.Globalization.NumberStyles.HexNumber);
                    }
                }

                // Mappings from the decoder model's template are thrown away. Only the product's
                // own mappings end up in the file.
                programmingFile.Mappings.Clear();

                // Mappings is enumerated without a null check. Each product mapping becomes a new
                // LocomotiveProgrammingFile.Mapping, in catalogue order.
                foreach (Mapping mapping in Mappings)
                {
                    LocomotiveProgrammingFile.Mapping lpfMapping = new LocomotiveProgrammingFile.Mapping();

                    // The product mapping's Id becomes the Index in the file.
                    lpfMapping.Index = mapping.Id;
                    lpfMapping.Name = mapping.Name;

                    lpfMapping.Ons.AddRange(mapping.Ons);
                    lpfMapping.Offs.AddRange(mapping.Offs);

                    lpfMapping.Driving = mapping.Driving;
                    lpfMapping.Direction = mapping.Direction;

                    lpfMapping.OutsPhysical.AddRange(mapping.OutsPhysical);
                    lpfMapping.OutsLogical.AddRange(mapping.OutsLogical);

                    lpfMapping.OutsSound.AddRange(mapping.OutsSound);
                    lpfMapping.OutsSoundFlag = mapping.OutsSoundFlag;

                    programmingFile.Mappings.Add(lpfMapping);
                }

                // Everything below runs only for sound products. Both the sound model choice above
                // and this block depend on IsSound.
                if (IsSound == true)
                {
                    programmingFile.Behavior.Sound.VolumeDefault = CVs.SoundSettingsVolumeDefault;
                    // The maximum default volume is set from the same CV as the default volume.
                    programmingFile.Behavior.Sound.MaxVolumeDefault = CVs.SoundSettingsVolumeDefault;
                    programmingFile.Behavior.Sound.VolumeMinimum = CVs.SoundSettingsVolumeMinimum;
                    programmingFile.Behavior.Sound.VolumeControlStep1 = CVs.SoundSettingsVolumeStep1;
                    programmingFile.Behavior.Sound.VolumeControlStep2 = CVs.SoundSettingsVolumeStep2;
                    programmingFile.Behavior.Sound.VolumeControlStep3 = CVs.SoundSettingsVolumeStep3;
                    programmingFile.Behavior.Sound.VolumeMaximum = CVs.SoundSettingsVolumeMaximum;
                    programmingFile.Behavior.Sound.FunctionKeyForVolumeControl = CVs.SoundSettingsFunctionKeyForVolumeControl;
                    programmingFile.Behavior.Sound.VolumeControlViaPotentiometerEnabled = CVs.SoundSettingsPotiVolumeRegulation;

                    programmingFile.Behavior.Sound.FunctionKeyForSoundFader = CVs.SoundSettingsFunctionKeyForSoundFader;
                    programmingFile.Behavior.Sound.RandomizerMinimum = CVs.SoundSettingsRandomizerMinimum;
                    programmingFile.Behavior.Sound.RandomizerMaximum = CVs.SoundSettingsRandomizerMaximum;
                    programmingFile.Behavior.Sound.SoundTriggerOffset = CVs.SoundSettingsSoundTriggerOffset;
                    programmingFile.Behavior.Sound.SoundTriggerGain = CVs.SoundSettingsSoundTriggerGain;
                    programmingFile.Behavior.Sound.PitchMinimum = CVs.SoundSettingsPitchMinimum;
                    programmingFile.Behavior.Sound.PitchMaximum = CVs.SoundSettingsPitchMaximum;
                    programmingFile.Behavior.Sound.GearsCount = CVs.SoundSettingsCountGears;
                    programmingFile.Behavior.Sound.CylindersCount = CVs.SoundSettingsCountCylinders;
                    programmingFile.Behavior.Sound.SettingDriveStopEnabled = CVs.IsSoundSettingsEnableDriveStop;
                    programmingFile.Behavior.Sound.SettingDriveLockEnabled = CVs.IsSoundSettingsEnableDriveLock;
                    programmingFile.Behavior.Sound.SettingDriveLockAnalogEnabled = CVs.IsSoundSettingsEnableDriveLockAnalog;
                    programmingFile.Behavior.Sound.SettingDriveHoldEnabled = CVs.IsSoundSettingsEnableDriveHold;
                    programmingFile.Behavior.Sound.SettingDriveSlowEnabled = CVs.IsSoundSettingsEnableDriveSlow;
                    programmingFile.Behavior.Sound.SettingCouplingEnabled = CVs.IsSoundSettingsEnableCoupling;
                    programmingFile.Behavior.Sound.NoiseGateThresholdClose = CVs.SoundSettingsNoiseGateThresholdClose;
                    programmingFile.Behavior.Sound.NoiseGateThresholdOpen = CVs.SoundSettingsNoiseGateThresholdOpen;
                    programmingFile.Behavior.Sound.NoiseGateAttack = CVs.SoundSettingsNoiseGateAttack;
                    programmingFile.Behavior.Sound.NoiseGateRelease = CVs.SoundSettingsNoiseGateRelease;
                    programmingFile.Behavior.Sound.DuckingAttack = CVs.SoundSettingsDuckingAttack;
                    programmingFile.Behavior.Sound.DuckingRelease = CVs.SoundSettingsDuckingRelease;
                    programmingFile.Behavior.Sound.SoundSpeedCurveSqueal = CVs.SoundSettingsSpeedCurveSqueal;
                    programmingFile.Behavior.Sound.SoundSpeedBrakeNoise = CVs.SoundSettingsSpeedBrakeNoise;

                    // The eight customer variable CVs fill AlternativeProcessing through
                    // AlternativeProcessing8, in that order.
                    programmingFile.Behavior.Sound.AlternativeProcessing = CVs.SoundSettingsCustomerVariable;
                    programmingFile.Behavior.Sound.AlternativeProcessing2 = CVs.SoundSettingsCustomerVariable2;
                    programmingFile.Behavior.Sound.AlternativeProcessing3 = CVs.SoundSettingsCustomerVariable3;
                    programmingFile.Behavior.Sound.AlternativeProcessing4 = CVs.SoundSettingsCustomerVariable4;
                    programmingFile.Behavior.Sound.AlternativeProcessing5 = CVs.SoundSettingsCustomerVariable5;
                    programmingFile.Behavior.Sound.AlternativeProcessing6 = CVs.SoundSettingsCustomerVariable6;
                    programmingFile.Behavior.Sound.AlternativeProcessing7 = CVs.SoundSettingsCustomerVariable7;
                    programmingFile.Behavior.Sound.AlternativeProcessing8 = CVs.SoundSettingsCustomerVariable8;

                    // A null list of speed steps leaves the existing SoundSpeedSteps as they are.
                    // A non-null list replaces them, and an empty one leaves the list empty.
                    if (CVs.SoundSettingsSoundSpeedSteps != null)
                    {
                        if (programmingFile.Behavior.Sound.SoundSpeedSteps == null)
                        {
                            programmingFile.Behavior.Sound.SoundSpeedSteps = new List<byte?>();
                        }
                        // The list is cleared before filling, so the product's keyframes replace
                        // any defaults the decoder model set rather than being appended to them.
                        programmingFile.Behavior.Sound.SoundSpeedSteps.Clear();
                        foreach (byte keyframe in CVs.SoundSettingsSoundSpeedSteps)
                        {
                            programmingFile.Behavior.Sound.SoundSpeedSteps.Add(keyframe);

                        }
                    }

                    // Reading SoundsamplesDecrypted here triggers decryption on the first
                    // conversion. Later conversions reuse the decrypted array until Dispose clears
                    // it.
                    foreach (Soundsample soundsample in SoundsamplesDecrypted)
                    {
                        LocomotiveProgrammingFile.Soundsample sound = new LocomotiveProgrammingFile.Soundsample();

                        sound.Id = (uint)soundsample.Id;
                        sound.Name = soundsample.Name;
                        // Data holds the sample's DataBytes as produced by Decrypt.
                        sound.Data = soundsample.DataBytes;

                        // Samples are keyed by Id. If two samples share an Id, Add throws.
                        programmingFile.Soundsamples.Add(sound.Id, sound);
                    }

                    // Soundslots is enumerated without a null check, so a sound product needs a
                    // soundslots array in its full JSON.
                    foreach (ProductSoundslot productSoundslot in Soundslots)
                    {
                        LocomotiveProgrammingFile.Soundslot soundslot = new LocomotiveProgrammingFile.Soundslot();

                        // The Id is cast to byte without a range check, so values above 255 wrap
                        // around. For example, 256 becomes 0.
                        soundslot.Id = (byte)productSoundslot.Id;
                        soundslot.Name = productSoundslot.Name;
                        soundslot.IsUnlimited = productSoundslot.IsUnlimited;
                        soundslot.IsGlobalAbort = productSoundslot.IsGlobalAbort;
                        // PitchMin and PitchMax fall back to 0. If the source type is wider than
                        // byte, values above 255 wrap in the cast, so 300 becomes 44.
                        soundslot.PitchMin = productSoundslot.PitchMin == null ? (byte)0 : (byte)productSoundslot.PitchMin; ;
                        soundslot.PitchMax = productSoundslot.PitchMax == null ? (byte)0 : (byte)productSoundslot.PitchMax; ;
                        // When the catalogue leaves these values out, volume falls back to 200 by
                        // default, with 128 as both minimum and maximum. Every other missing
                        // number falls back to 0 and every missing flag to false.
                        soundslot.VolumeDefault = productSoundslot.VolumeDefault == null ? (byte)200 : (byte)productSoundslot.VolumeDefault;
                        soundslot.VolumeMin = productSoundslot.VolumeMin == null ? (byte)128 : (byte)productSoundslot.VolumeMin;
                        soundslot.VolumeMax = productSoundslot.VolumeMax == null ? (byte)128 : (byte)productSoundslot.VolumeMax;
                        soundslot.IsDucking = productSoundslot.IsDucking == null ? false : (bool)productSoundslot.IsDucking;
                        soundslot.IsDuckSource = productSoundslot.IsDuckingSource == null ? false : (bool)productSoundslot.IsDuckingSource;
                        soundslot.DuckSourceOffset = productSoundslot.DuckingSourceOffset == null ? (byte)0 : (byte)productSoundslot.DuckingSourceOffset;
                        soundslot.UsePitch = productSoundslot.UsePitch == null ? false : (bool)productSoundslot.UsePitch;
                        // The signed fields use sbyte. If the source type is wider, values above
                        // 127 wrap, so 200 becomes -56.
                        soundslot.PitchMinimum = productSoundslot.PitchMinimum == null ? (sbyte)0 : (sbyte)productSoundslot.PitchMinimum;
                        soundslot.PitchMaximum = productSoundslot.PitchMaximum == null ? (sbyte)0 : (sbyte)productSoundslot.PitchMaximum;
                        soundslot.PitchSpeedMinimum = productSoundslot.PitchSpeedMinimum == null ? (byte)0 : (byte)productSoundslot.PitchSpeedMinimum;
                        soundslot.PitchSpeedMaximum = productSoundslot.PitchSpeedMaximum == null ? (byte)0 : (byte)productSoundslot.PitchSpeedMaximum;
                        soundslot.SetVolumeSpeed = productSoundslot.SetVolumeSpeed == null ? false : (bool)productSoundslot.SetVolumeSpeed;
                        soundslot.VolumeSpeedMinimum = productSoundslot.VolumeSpeedMinimum == null ? (byte)0 : (byte)productSoundslot.VolumeSpeedMinimum;
                        soundslot.VolumeSpeedMaximum = productSoundslot.VolumeSpeedMaximum == null ? (byte)0 : (byte)productSoundslot.VolumeSpeedMaximum;
                        soundslot.VolumeSpeedTuneMinimum = productSoundslot.VolumeSpeedTuneMinimum == null ? (sbyte)0 : (sbyte)productSoundslot.VolumeSpeedTuneMinimum;
                        soundslot.VolumeSpeedTuneMaximum = productSoundslot.VolumeSpeedTuneMaximum == null ? (sbyte)0 : (sbyte)productSoundslot.VolumeSpeedTuneMaximum;
                        soundslot.SetVolumeAcceleration = productSoundslot.SetVolumeAcceleration == null ? false : (bool)productSoundslot.SetVolumeAcceleration;
                        soundslot.VolumeAccelerationTuneMinimum = productSoundslot.VolumeAccelerationTuneMinimum == null ? (sbyte)0 : (sbyte)productSoundslot.VolumeAccelerationTuneMinimum;
                        soundslot.VolumeAccelerationTuneMaximum = productSoundslot.VolumeAccelerationTuneMaximum == null ? (sbyte)0 : (sbyte)productSoundslot.VolumeAccelerationTuneMaximum;
                        soundslot.SetVolumeLoad = productSoundslot.SetVolumeLoad == null ? false : (bool)productSoundslot.SetVolumeLoad;
                        soundslot.VolumeLoadTuneMinimum = productSoundslot.VolumeLoadTuneMinimum == null ? (sbyte)0 : (sbyte)productSoundslot.VolumeLoadTuneMinimum;
                        soundslot.VolumeLoadTuneMaximum = productSoundslot.VolumeLoadTuneMaximum == null ? (sbyte)0 : (sbyte)productSoundslot.VolumeLoadTuneMaximum;
                        soundslot.IsDriveNoise = productSoundslot.IsDriveNoise == null ? false : (bool)productSoundslot.IsDriveNoise;
                        soundslot.PlayIfDriveNoise = productSoundslot.PlayIfDriveNoise == null ? false : (bool)productSoundslot.PlayIfDriveNoise;
                        soundslot.Groups = productSoundslot.Groups == null ? (byte)0 : (byte)productSoundslot.Groups;
                        soundslot.IsRandomAtStand = productSoundslot.IsRandomAtStand == null ? false : (bool)productSoundslot.IsRandomAtStand;
                        soundslot.IsRandomAtDrive = productSoundslot.IsRandomAtDrive == null ? false : (bool)productSoundslot.IsRandomAtDrive;
                        soundslot.IsRandomAtDriveNoise = productSoundslot.IsRandomAtDriveNoise == null ? false : (bool)productSoundslot.IsRandomAtDriveNoise;
                        soundslot.RandomOnMinimum = productSoundslot.RandomOnMinimum == null ? (byte)0 : (byte)productSoundslot.RandomOnMinimum;
                        soundslot.RandomOnMaximum = productSoundslot.RandomOnMaximum == null ? (byte)0 : (byte)productSoundslot.RandomOnMaximum;
                        soundslot.RandomOffMinimum = productSoundslot.RandomOffMinimum == null ? (byte)0 : (byte)productSoundslot.RandomOffMinimum;
                        soundslot.RandomOffMaximum = productSoundslot.RandomOffMaximum == null ? (byte)0 : (byte)productSoundslot.RandomOffMaximum;
                        // When no start state is given, the slot starts at state index 1, not 0.
                        soundslot.StartStateIndex = productSoundslot.StartStateId == null ? 1 : (int)productSoundslot.StartStateId;

                        // Variables and Stages are enumerated without a null check, so a slot must
                        // always carry both lists. Macros and AbortActions may be absent.
                        foreach (Soundtemplate.SoundslotVariable variable in productSoundslot.Variables)
                        {
                            // Each converter gets the new soundslot as its second argument, so
                            // variables, stages, macros and actions are built with a reference to
                            // the slot they belong to.
                            soundslot.Variables.Add(LocomotiveProgrammingFile.SoundslotVariable.FromSolderaProductDatabaseVariable(variable, soundslot));
                        }

                        foreach (Soundtemplate.SoundslotStage stage in productSoundslot.Stages)
                        {
                            soundslot.Stages.Add(LocomotiveProgrammingFile.SoundslotStage.FromSolderaProductDatabaseStage(stage, soundslot));
                        }

                        if (productSoundslot.Macros != null)
                        {
                            foreach (Soundtemplate.SoundslotMacro macro in productSoundslot.Macros)
                            {
                                soundslot.Macros.Add(LocomotiveProgrammingFile.SoundslotMacro.FromSolderaProductDatabaseMacro(macro, soundslot));
                            }
                        }

                        if (productSoundslot.AbortActions != null)
                        {
                            foreach (Soundtemplate.SoundslotAction action in productSoundslot.AbortActions)
                            {
                                soundslot.AbortActions.Add(LocomotiveProgrammingFile.SoundslotAction.FromSolderaProductDatabaseAction(action, soundslot));
                            }
                        }

                        // Soundslots are keyed by their byte Id. If two slots share an Id, Add
                        // throws.
                        programmingFile.Soundslots.Add(soundslot.Id, soundslot);
                    }
                }
            }

            // Null here means Load failed or the category has no model. Otherwise this is the
            // filled file, which still refers to this product through SolderaProduct.
            return programmingFile;
        }
    }
}
