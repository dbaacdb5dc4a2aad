/*
 * Keeps a local SQLite table of product information rows that mirrors a remote product list, and
 * hands out those rows to other code. ExecuteUpdate first asks CheckUpdateAvailable whether the
 * server status differs from the stored key "SolderaProduktInformationLastUpdatedAt", then
 * compares every remote product with the stored rows, deletes outdated rows and downloads
 * replacements through CreateFromSolderaProductInformation. Rows keep complex values as JSON text
 * columns, and [Ignore] properties deserialize them lazily on first read. Static state shared by
 * all calls is the fetched server status, a flag that the table exists, and a number-to-row lookup
 * cache that both ExecuteUpdate and Clear empty.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using SQLite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Information = BrilaTor.Models.SolderaProductDatabase.Information;

namespace BrilaTor.Models.DataStore
{
	using EventArgs = System.EventArgs;

	[Table("soldera_product_informations")]
	public class SolderaProductInformation : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Server status string fetched by CheckUpdateAvailable; it is reused by later checks until
		/// ExecuteUpdate resets it to null, and is written to the stored key only after a full
		/// update succeeds.
		/// </summary>
		public static string CheckUpdateLastUpdatedAt = null;
		/// <summary>
		/// Set once CreateTableAsync has run in this process; every database entry point checks it
		/// before touching the table.
		/// </summary>
		private static bool isInitialized = false;
		/// <summary>
		/// Lookup cache from a single product number to its row, filled by GetProductInformation on
		/// hits only.
		/// </summary>
		private static Dictionary<string, SolderaProductInformation> SolderaProductInformations = new Dictionary<string, SolderaProductInformation>();

		// Serialized Database Values
		[Column("graphic")]
		public string GraphicPath { get; set; } = string.Empty;
		/// <summary>
		/// JSON of the Schematic graphic, kept in step by the Schematic setter.
		/// </summary>
		[Column("schematic")]
		public string SchematicSerialized { get; set; } = string.Empty;
		[Column("auxiliaries")]
		public string AuxiliariesSerialized { get; set; } = string.Empty;
		[Column("equipments")]
		public string EquipmentsSerialized { get; set; } = string.Empty;
		[Column("configuration")]
		public string ConfigurationSerialized { get; set; } = string.Empty;

		/// <summary>
		/// Backing fields for the four text columns below, whose getters turn null into an empty
		/// string.
		/// </summary>
		private string administration = string.Empty;
		private string era = string.Empty;
		private string scale = string.Empty;
		private string socket = string.Empty;

		[Column("version_compatibility")]
		public string VersionCompatibilitySerialized { get; set; } = "[]";

		public SolderaProductInformation() { }

		/// <summary>
		/// Builds a row from a downloaded record and saves it. Optional members are copied only
		/// when non-null, so missing ones keep their defaults (empty text or "[]"). Because
		/// NumberSerialized is the primary key, InsertOrReplaceAsync overwrites any row with the
		/// same number list. The caller gets the new row even when App.Database is null and nothing
		/// is stored.
		/// </summary>
		public static SolderaProductInformation CreateFromSolderaProductInformation(Information information)
		{
			WebService.WriteLogEntry("Refresh SolderaProduktInformation: Update Product " + string.Join(", ", information.Number), false);

			SolderaProductInformation newEntry = new SolderaProductInformation();
			newEntry.Number = information.Number;
			newEntry.Aliases = information.Aliases;
			newEntry.UpdatedAt = information.UpdatedAt;
			newEntry.Version = information.Version;
			if (information.NameRailcom != null)
			{
				newEntry.NameRailcom = information.NameRailcom;
			}
			if (information.Name != null)
			{
				newEntry.Name = information.Name;
			}
			newEntry.IsSound = information.IsSound;
			newEntry.HasLocoLightController = information.HasLightController;
			newEntry.HasTrainBusController = information.HasTrainBusController;
			newEntry.IsFunction = information.IsFunction;
			newEntry.DecoderGeneration = information.DecoderGeneration;
			if (information.Graphic != null)
			{
				newEntry.Graphic = information.Graphic;
			}
			if (information.Schematic != null)
			{
				newEntry.Schematic = information.Schematic;
			}
			if (information.Auxiliaries != null)
			{
				newEntry.Auxiliaries = information.Auxiliaries;
			}
			if (information.Equipments != null)
			{
				newEntry.Equipments = information.Equipments;
			}
			if (information.Functionkeys != null)
			{
				newEntry.Functionkeys = information.Functionkeys;
			}
			if (information.Soundslots != null)
			{
				newEntry.Soundslots = information.Soundslots;
			}
			if (information.Configuration != null)
			{
				newEntry.Configuration = information.Configuration;
			}
			if (information.Administration != null)
			{
				newEntry.Administration = information.Administration;
			}
			if (information.Era != null)
			{
				newEntry.Era = information.Era;
			}
			if (information.Scale != null)
			{
				newEntry.Scale = information.Scale;
			}
			if (information.Socket != null)
			{
				newEntry.Socket = information.Socket;
			}
			if (information.VersionCompatibility != null)
			{
				newEntry.VersionCompatibility = information.VersionCompatibility;
			}

			// Check cached
			newEntry.IsCached = false;
			try
			{
				Product product = new Product(newEntry.Number, (newEntry.version == null ? 1 : (int)newEntry.version));
				newEntry.IsCached = product.IsCached;
			}
			catch (Exception) { }

			if (App.Database != null)
			{
				// Runs the async table creation and insert synchronously, so the row is stored
				// before this method returns.
				AsyncHelpers.RunSync(async () =>
				{
					if (!isInitialized)
					{
						await App.Database.CreateTableAsync<SolderaProductInformation>();
						isInitialized = true;
					}
					await App.Database.InsertOrReplaceAsync(newEntry);
				});
			}

			return newEntry;
		}

		/// <summary>
		/// Standard dispose pattern; the finalizer is suppressed because Dispose(bool) holds all
		/// cleanup.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the schematic and name and drops the cached arrays. Auxiliaries, Configuration
		/// and Equipments can be rebuilt from their JSON columns on the next read, but
		/// SchematicSerialized is cleared, so Schematic cannot.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (Schematic != null)
			{
				Schematic.Dispose();
				schematic = null;
				SchematicSerialized = String.Empty;
			}
			if (Name != null)
			{
				Name.Dispose();
				Name = null;
			}
			auxiliaries = null;
			configuration = null;
			equipments = null;
			if (Soundslots != null)
			{
				Soundslots = null;
			}
		}

		/// <summary>
		/// Returns null when cancelled, when no server status can be fetched or on any exception,
		/// false when the stored key equals the server status, and true (after raising
		/// SolderaProductInformationUpdateAvailable) when they differ.
		/// </summary>
		public static async Task<bool?> CheckUpdateAvailable(CancellationTokenSource cts)
		{
			try
			{
				if (cts.IsCancellationRequested)
				{
					return null;
				}
				KeyValue lastUpdatedAt = await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt");
				if (String.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
				{
					CheckUpdateLastUpdatedAt = await Information.GetStatus(cts);
				}
				if (String.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
				{
					return null;
				}

				if (lastUpdatedAt.Value.Equals(CheckUpdateLastUpdatedAt))
				{
					return false;
				}

				OnSolderaProductInformationUpdateAvailable(null, new EventArgs());
				return true;
			}
			catch (Exception) { }
			return null;
		}

		/// <summary>
		/// Full synchronisation run that reports through progressState and returns false after
		/// calling OnError on any failure or cancellation. The stored status key is written only at
		/// the end, so an interrupted run makes the next check report an update again.
		/// </summary>
		public static async Task<bool> ExecuteUpdate(CancellationTokenSource cts, IProgressState progressState)
		{
			WebService.WriteLogEntry("Start Refresh ProductInformation", false);
			progressState.OnStart(null, new EventArgs());
			progressState.Message = BrilaTor.Translation.Translation.GetTranslation("process.checking");
			// Forces CheckUpdateAvailable to fetch a fresh server status instead of reusing an
			// earlier one.
			CheckUpdateLastUpdatedAt = null;
			bool? updateAvailable = await CheckUpdateAvailable(cts);
			if (!updateAvailable.HasValue)
			{
				progressState.OnError(null, new EventArgs());
				return false;
			}
			if (updateAvailable == true)
			{
				if (cts.IsCancellationRequested)
				{
					return false;
				}
				string jsonString;
				try
				{
					// The body of this request is only read and checked for emptiness; it serves
					// as a reachability check before the product list is loaded.
					using (HttpClient client = new HttpClient { Timeout = new TimeSpan(0, 0, 60) })
					using (HttpResponseMessage response = await client.GetAsync(Manufacturer.Url, cts.Token))
					using (HttpContent content = response.Content)
					{
						jsonString = await content.ReadAsStringAsync();
					}
				}
				catch (Exception)
				{
					progressState.OnError(null, new EventArgs());
					return false;
				}
				if (String.IsNullOrEmpty(jsonString))
				{
					progressState.OnError(null, new EventArgs());
					return false;
				}

				try
				{
					DateTime lastUpdateTimestamp = new DateTime(2000, 1, 1, 1, 0, 0);
					// If the stored key is empty or not in this format, TryParseExact sets the out
					// value to DateTime.MinValue, so every matched row later counts as outdated
					// and is downloaded again.
					DateTime.TryParseExact((await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt")).Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out lastUpdateTimestamp);

					progressState.Message = BrilaTor.Translation.Translation.GetTranslation("process.loading");

					Product[] products = await Product.GetList(cts);
					if (cts.IsCancellationRequested)
					{
						progressState.OnError(null, new EventArgs());
						return false;
					}
					if (products == null)
					{
						progressState.OnError(null, new EventArgs());
						return false;
					}

					progressState.Current = 0;
					// Two progress steps per product: one for the comparison pass and one for
					// either a download or a skipped step below.
					progressState.Total = (uint)(products.Length * 2);

					WebService.WriteLogEntry("Refresh SolderaProduktInformation: " + products.Length + " available", false);

					if (!isInitialized)
					{
						await App.Database.CreateTableAsync<SolderaProductInformation>();
						isInitialized = true;
					}

					List<string> productsToDownload = new List<string>();
					// One HashDummy per stored row and product number, so a row holding two
					// numbers appears twice with the same Id.
					List<HashDummy> productsInDatabase = new List<HashDummy>();

					// Load Data
					SolderaProductInformations.Clear();
					SolderaProductInformation[] database = null;
					try
					{
						database = await App.Database.Table<SolderaProductInformation>().ToArrayAsync();

						if (database != null)
						{
							foreach (SolderaProductInformation productInformation in database)
							{
								foreach (string number in productInformation.Number)
								{
									productsInDatabase.Add(new HashDummy
									{
										Id = productInformation.NumberSerialized,
										Number = number,
										Version = productInformation.Version
									});
								}
							}
						}
					}
					catch (Exception) { await Clear(); }
					database = null;

					if (cts.IsCancellationRequested)
					{
						progressState.OnError(null, new EventArgs());
						return false;
					}

					// Check Update necessary
					for (int i = 0; i < products.Length; i++)
					{
						bool addedToList = false;
						foreach (string number in products[i].Number)
						{
							for (int n = 0; n < productsInDatabase.Count; n++)
							{
								if (productsInDatabase[n].Number.Equals(number))
								{
									// The remote UpdatedAt must match this exact format; a parse
									// failure throws and ends the run through the outer catch.
									if (productsInDatabase[n].Version < products[i].Version || lastUpdateTimestamp < DateTime.ParseExact(products[i].UpdatedAt, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None))
									{
										if (!addedToList)
										{
											productsToDownload.Add(number);
											addedToList = true;
										}
										var id = productsInDatabase[n].Id;
										// Delete Old Version of Product
										await App.Database.DeleteAsync<SolderaProductInformation>(id);
										for (int n2 = productsInDatabase.Count - 1; n2 >= 0; n2--)
										{
											if (productsInDatabase[n2].Id.Equals(id))
											{
												productsInDatabase.RemoveAt(n2);
											}
										}
									}
									else
									{
										addedToList = true;
										productsInDatabase.RemoveAt(n);
									}
									break;
								}

							}
						}
						if (!addedToList)
						{
							productsToDownload.Add(products[i].Number[0]);
						}

						progressState.Current++;
					}
					if (cts.IsCancellationRequested)
					{
						progressState.OnError(null, new EventArgs());
						return false;
					}
					// Delete Entries which are no longer necessary cached
					while (productsInDatabase.Count > 0)
					{
						foreach (string number in JsonConvert.DeserializeObject<string[]>(productsInDatabase[0].Id))
						{
							if (!productsToDownload.Contains(number))
							{
								productsToDownload.Add(number);
							}
						}
						await App.Database.DeleteAsync<SolderaProductInformation>(productsInDatabase[0].Id);
						productsInDatabase.RemoveAt(0);
					}

					// Skip necessary progress Steps to represent files loaded from cache
					for (long i = progressState.Current + productsToDownload.Count; i < progressState.Total; i++)
					{
						progressState.Current++;
						await Task.Delay(50);
					}
					if (cts.IsCancellationRequested)
					{
						progressState.OnError(null, new EventArgs());
						return false;
					}
					GC.Collect();

					// Download new Items
					WebService.WriteLogEntry("Refresh SolderaProduktInformation: " + productsToDownload.Count + " has to update", false);
					// Downloads and stores each queued number in order; the first failed fetch
					// clears that product's cache and stops the whole run, leaving rows already
					// stored in place.
					for (int i = 0; i < productsToDownload.Count; i++)
					{
						if (cts.IsCancellationRequested)
						{
							progressState.OnError(null, new EventArgs());
							return false;
						}
						Information information = await Information.GetItem(productsToDownload[i], cts);
						if (information == null)
						{
							WebService.WriteLogEntry("Error Fetching SolderaProduktInformation " + productsToDownload[i], false);
							await new Product(new string[] { productsToDownload[i] }).ClearCache();
							progressState.OnError(null, new EventArgs());
							return false;
						}
						CreateFromSolderaProductInformation(information);
						information = null;
						GC.Collect();

						progressState.Current++;
					}

					(await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt")).Value = CheckUpdateLastUpdatedAt;

					OnSolderaProductInformationUpdated(null, new EventArgs());
				}
				catch (Exception ex)
				{
					WebService.WriteLogEntry(ex.Message + "\n" + ex.StackTrace, true);
					progressState.OnError(null, new EventArgs());
					return false;
				}
				WebService.WriteLogEntry("Finish Refresh ProductInformation", false);
				progressState.Message = BrilaTor.Translation.Translation.GetTranslation("process.finishing");
				progressState.OnFinish(null, new EventArgs());
				return true;
			}
			else
			{
				progressState.OnFinish(null, new EventArgs());
				return true;
			}
		}

		/// <summary>
		/// Empties the table and the lookup cache and blanks the stored status key, so the next
		/// CheckUpdateAvailable sees a difference. Any exception yields false.
		/// </summary>
		public static async Task<bool> Clear()
		{
			try
			{
				if (!isInitialized)
				{
					await App.Database.CreateTableAsync<SolderaProductInformation>();
					isInitialized = true;
				}
				(AsyncHelpers.RunSync(async () => await KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt"))).Value = String.Empty;
				await App.Database.DeleteAllAsync<SolderaProductInformation>();
				SolderaProductInformations.Clear();
				return true;
			}
			catch (Exception) { return false; }
		}

		#region Cache Image
		/// <summary>
		/// Only when the key "projectFile.fullCache" is "true" does this scan all rows, raising
		/// SolderaProductInformationUpdateAvailable and returning true at the first row not marked
		/// IsCached; cancellation returns false.
		/// </summary>
		public static async Task<bool> CheckCacheUpdateAvailable(CancellationTokenSource cts)
		{
			if ((await KeyValue.GetKey("projectFile.fullCache")).Value.Equals("true"))
			{
				SolderaProductInformation[] items = await GetProductInformations();
				foreach (SolderaProductInformation item in items)
				{
					if (cts.IsCancellationRequested)
					{
						return false;
					}
					if (!item.IsCached)
					{
						OnSolderaProductInformationUpdateAvailable(null, new EventArgs());
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Event Handler

		public static event EventHandler<EventArgs> SolderaProductInformationUpdateAvailable;
		/// <summary>
		/// Logs and notifies subscribers with a null sender; raised by both update checks.
		/// </summary>
		private static void OnSolderaProductInformationUpdateAvailable(Object sender, EventArgs e)
		{
			WebService.WriteLogEntry("SolderaProductInformation Update Available", false);
			SolderaProductInformationUpdateAvailable?.Invoke(sender, e);
		}

		public static event EventHandler<EventArgs> SolderaProductInformationUpdated;
		/// <summary>
		/// Raised only after ExecuteUpdate has stored all downloads and written the new status key.
		/// </summary>
		private static void OnSolderaProductInformationUpdated(Object sender, EventArgs e)
		{
			WebService.WriteLogEntry("SolderaProductInformation Updated", false);
			SolderaProductInformationUpdated?.Invoke(sender, e);
		}

		#endregion

		// Serializied Database Values
		[PrimaryKey]
		[Column("number")]
		public string NumberSerialized
		{
			// The primary key is the JSON array of all product numbers, so one row covers several
			// numbers and HashDummy.Id holds this same text.
			get
			{
				return JsonConvert.SerializeObject(Number);
			}
			set
			{
				Number = JsonConvert.DeserializeObject<string[]>(value);
			}
		}

		/// <summary>
		/// Numbers under which this product is known; GetProductInformation matches against any of
		/// them and the Graphic file name uses the first.
		/// </summary>
		private string[] number = new string[] { };
		[Ignore]
		public string[] Number
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}

		private string[] aliases = new string[] { };

		[Column("aliases")]
		[DefaultValue("[]")]
		public string AliasesSerialized
		{
			get
			{
				return JsonConvert.SerializeObject(Aliases);
			}
			set
			{
				Aliases = JsonConvert.DeserializeObject<string[]>(value);
			}
		}

		[Ignore]
		public string[] Aliases
		{
			get
			{
				return aliases;
			}
			set
			{
				aliases = value;
			}
		}

		private string updated_at;

		[Column("updated_at")]
		public string UpdatedAt
		{
			get
			{
				return updated_at;
			}
			set
			{
				// Only the first non-null value is kept; later assignments are ignored once a
				// value is set.
				updated_at = updated_at ?? value;
			}
		}

		int? version;

		[Column("version")]
		public int Version
		{
			get
			{
				// An unset version reads as 0.
				return (int)(version == null ? 0 : version);
			}
			set
			{
				version = value;
			}
		}

		[Column("name_railcom")]
		public string NameRailcom { get; set; }

		[Column("name")]
		public string NameSerialized
		{
			get
			{
				// Stored as JSON of the translation dictionary; the getter serializes the current
				// Name object on every read.
				return JsonConvert.SerializeObject(Name);
			}
			set
			{
				Name = JsonConvert.DeserializeObject<TranslationDictionary>(value);
			}
		}

		[Ignore]
		public TranslationDictionary Name { get; set; }


		[Column("is_sound")]
		public bool IsSound { get; set; }


		[Column("has_loco_light_controller")]
		public bool HasLocoLightController { get; set; }


		[Column("has_train_bus_controller")]
		public bool HasTrainBusController { get; set; }

		[Column("is_function")]
		public bool IsFunction { get; set; }

		[Column("generation")]
		public string DecoderGeneration { get; set; }

		[Ignore]
		public Graphic Graphic
		{
			get
			{
				// Loads the image lazily from the platform file store, but only when a path was
				// saved earlier and the platform service is registered; otherwise the result stays
				// null.
				if (graphic == null && !String.IsNullOrEmpty(GraphicPath))
				{
					IPlatformSpecificCode platformSpecificCode = DependencyService.Get<IPlatformSpecificCode>();
					if (platformSpecificCode != null)
					{
						// File name is "project_" plus the first product number plus ".png", so
						// Number must hold at least one entry.
						string name = String.Format("project_{0}.png", Number.First());
						byte[] data = AsyncHelpers.RunSync(async () => await platformSpecificCode.LoadFile(name));
						if (data != null)
						{
							graphic = new Graphic(data);
						}
					}
				}
				return graphic;
			}
			set
			{
				// The image is kept in memory even when storing the file fails; GraphicPath is set
				// only after a successful write, so a restart can reload it.
				graphic = value;
				IPlatformSpecificCode platformSpecificCode = DependencyService.Get<IPlatformSpecificCode>();
				if (platformSpecificCode != null)
				{
					string name = String.Format("project_{0}.png", Number.First());
					if (AsyncHelpers.RunSync(async () => await platformSpecificCode.StoreFile(Graphic.Data, name)))
					{
						GraphicPath = name;
					}
				}
			}
		}

		private Graphic graphic;
		private Graphic schematic;
		private Auxiliary[] auxiliaries;
		private Equipment[] equipments;
		private LocomotiveProgrammingFile.DecoderBehavior configuration;

		[Ignore]
		public Graphic Schematic
		{
			get
			{
				// Deserialized from the JSON column on first read and cached in the field; the
				// setter writes both so the stored column matches.
				if (schematic == null)
				{
					schematic = JsonConvert.DeserializeObject<Graphic>(SchematicSerialized);
				}
				return schematic;
			}
			set
			{
				schematic = value;
				SchematicSerialized = JsonConvert.SerializeObject(Schematic);
			}
		}
		[Ignore]
		public Auxiliary[] Auxiliaries
		{
			get
			{
				if (auxiliaries == null)
				{
					auxiliaries = JsonConvert.DeserializeObject<Auxiliary[]>(AuxiliariesSerialized);
				}
				return auxiliaries;
			}
			set
			{
				auxiliaries = value;
				AuxiliariesSerialized = JsonConvert.SerializeObject(Auxiliaries);
			}
		}
		[Ignore]
		public Equipment[] Equipments
		{
			get
			{
				if (equipments == null)
				{
					// Malformed JSON gives an empty array instead of throwing.
					try
					{
						equipments = JsonConvert.DeserializeObject<Equipment[]>(EquipmentsSerialized);
					}
					catch (Exception)
					{
						equipments = new Equipment[0];
					}
				}
				return equipments;
			}
			set
			{
				equipments = value;
				EquipmentsSerialized = JsonConvert.SerializeObject(Equipments);
			}
		}

		[Column("functionkeys")]
		public string FunctionkeysSerialized
		{
			get
			{
				return JsonConvert.SerializeObject(Functionkeys);
			}
			set
			{
				Functionkeys = JsonConvert.DeserializeObject<Dictionary<string, Functionkey>>(value);
			}
		}

		[Ignore]
		public Dictionary<string, Functionkey> Functionkeys { get; set; }

		[Column("soundslots")]
		public string SoundslotsSerialized
		{
			get
			{
				return JsonConvert.SerializeObject(Soundslots);
			}
			set
			{
				Soundslots = JsonConvert.DeserializeObject<Dictionary<string, TranslationDictionary>>(value);
			}
		}

		[Ignore]
		public Dictionary<string, TranslationDictionary> Soundslots { get; set; }

		[Ignore]
		public LocomotiveProgrammingFile.DecoderBehavior Configuration
		{
			get
			{
				if (configuration == null)
				{
					// A null column yields a default configuration object; otherwise the stored
					// JSON is used.
					if (ConfigurationSerialized == null)
					{
						configuration = new LocomotiveProgrammingFile.DecoderBehavior();
					}
					else
					{
						configuration = JsonConvert.DeserializeObject<LocomotiveProgrammingFile.DecoderBehavior>(ConfigurationSerialized);
					}
				}
				return configuration;
			}
			set
			{
				configuration = value;
				ConfigurationSerialized = JsonConvert.SerializeObject(Configuration);
			}
		}

		[Column("administration")]
		public string Administration
		{
			get
			{
				return administration ?? string.Empty;
			}
			set
			{
				administration = value;
			}
		}

		[Column("era")]
		public string Era
		{
			get
			{
				return era ?? string.Empty;
			}
			set
			{
				era = value;
			}
		}

		[Column("scale")]
		public string Scale
		{
			get
			{
				return scale ?? string.Empty;
			}
			set
			{
				scale = value;
			}
		}

		[Column("socket")]
		public string Socket
		{
			get
			{
				return socket ?? string.Empty;
			}
			set
			{
				socket = value;
			}
		}

		private bool isCached;

		[Column("is_cached")]
		public bool IsCached
		{
			get
			{
				return isCached;
			}
			set
			{
				isCached = value;
			}
		}

		private Information.VersionCompatibilityInfo[] versionCompatibility;

		[Ignore]
		public Information.VersionCompatibilityInfo[] VersionCompatibility
		{
			get
			{
				if (versionCompatibility == null)
				{
					// A null column yields an empty array, while the column default "[]"
					// deserializes to an empty array as well.
					if (VersionCompatibilitySerialized == null)
					{
						versionCompatibility = new Information.VersionCompatibilityInfo[0];
					}
					else
					{
						versionCompatibility = JsonConvert.DeserializeObject<Information.VersionCompatibilityInfo[]>(VersionCompatibilitySerialized);
					}
				}
				return versionCompatibility;
			}
			set
			{
				versionCompatibility = value;
				VersionCompatibilitySerialized = JsonConvert.SerializeObject(VersionCompatibility);
			}
		}

		private Product product;
		/// <summary>
		/// Loads the product on a thread-pool task and blocks the calling thread until the task's
		/// finally block cancels waitHandle. The product is cached only after Load reports success,
		/// so a failed or throwing load returns null and is tried again on the next call.
		/// </summary>
		public Product GetProduct(IProgressState progressState = null, CancellationTokenSource cts = null)
		{
			if (product == null)
			{
				GC.Collect();
				GC.Collect();
				var waitHandle = new CancellationTokenSource();

				Task.Run(async () =>
				{
					try
					{
						Product tmpProduct = new Product(Number, Version);
						if (await tmpProduct.Load(progressState, cts))
						{
							product = tmpProduct;
						}
					}
					catch (Exception) { }
					finally
					{
						waitHandle.Cancel();
					}
				});
				// WaitAny is used because of unknown crashes in android WaitOne with own synchronization wrapper
				WaitHandle.WaitAny(new WaitHandle[] { waitHandle.Token.WaitHandle });
			}
			return product;
		}

		#region Notify Property Changed Interface
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// CallerMemberName fills in the calling property's name when no name is passed.
		/// </summary>
		protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		/// <summary>
		/// Checks the lookup cache first; on a miss it reads the whole table and scans each row's
		/// numbers, caching only a hit. Null or empty input, and numbers not found, return null,
		/// and not-found numbers are scanned again on every call.
		/// </summary>
		public static async Task<SolderaProductInformation> GetProductInformation(string number)
		{
			if (!String.IsNullOrEmpty(number))
			{
				if (SolderaProductInformations.ContainsKey(number))
				{
					return SolderaProductInformations[number];
				}

				SolderaProductInformation[] items = await GetProductInformations();
				foreach (SolderaProductInformation item in items)
				{
					if (Array.IndexOf(item.Number, number) >= 0)
					{
						SolderaProductInformations.Add(number, item);
						return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns rows whose sound flag equals is_sound and whose NameRailcom equals name exactly;
		/// an empty name gives null.
		/// </summary>
		public static async Task<SolderaProductInformation[]> FindProductInformationByName(bool is_sound, string name)
		{
			if (!String.IsNullOrEmpty(name))
			{
				if (!isInitialized)
				{
					await App.Database.CreateTableAsync<SolderaProductInformation>();
					isInitialized = true;
				}
				SolderaProductInformation[] items = await App.Database.Table<SolderaProductInformation>()
					.Where(v => v.IsSound == is_sound && v.NameRailcom.Equals(name))
					.ToArrayAsync();
				if (items != null)
				{
					return items;
				}
			}
			return null;
		}

		/// <summary>
		/// Fills blank names on a decoder from the stored row for its article number and returns
		/// that row, or null if the decoder has no article number interface or no row exists.
		/// Existing non-empty names are left as they are.
		/// </summary>
		public static async Task<SolderaProductInformation> CopyProductInformationToDecoder(IDecoder decoder)
		{
			if (decoder is ISolderaArticleInformation)
			{
				SolderaProductInformation productInformation = await GetProductInformation((decoder as ISolderaArticleInformation).SolderaArticleNumber);
				if (productInformation != null)
				{
					for (byte i = 0; i < decoder.Functions.Count; i++)
					{
						try
						{
							// Only a function with an empty name is filled, using key "F" plus its
							// number (function 3 looks up "F3"), and only when the decoder's icon
							// equals the stored icon.
							if (decoder.Functions[i].Name.IsEmpty)
							{
								String key = String.Format("F{0}", decoder.Functions[i].Number);
								if (productInformation.Functionkeys.ContainsKey(key))
								{
									if ((byte)decoder.Functions[i].RailcomIcon == productInformation.Functionkeys[key].IconRailcom)
									{
										decoder.Functions[i].Name = productInformation.Functionkeys[key].Name;
									}
								}
							}
						}
						catch (Exception) { }
					}

					if (decoder is ISoundDecoder iSoundDecoder)
					{
						if (productInformation.IsSound && iSoundDecoder.HasSound && productInformation.Soundslots != null)
						{
							// Slots are checked from 1 to the supported count; a name is replaced
							// when it is null, empty or still the default "Soundslot {i}".
							for (byte i = 1; i <= iSoundDecoder.NumberOfSupportedSoundslot; i++)
							{
								if (productInformation.Soundslots.ContainsKey(String.Format("S{0}", i)))
								{
									try
									{
										iSoundSlot soundslot = iSoundDecoder.GetSoundslot(i);
										if (soundslot != null)
										{
											bool replaceName = false;
											if (soundslot.Name == null)
											{
												replaceName = true;
											}
											else
											{
												if (soundslot.Name.IsEmpty)
												{
													replaceName = true;
												}
												if (soundslot.Name.Translation.Equals(String.Format("Soundslot {0}", i)))
												{
													replaceName = true;
												}
											}

											if (replaceName)
											{
												// The replacement is looked up by the slot's own
												// Number; when that key is absent the name becomes
												// "-" in all languages. Exceptions for single slots
												// are swallowed.
												string key = String.Format("S{0}", soundslot.Number);
												if (productInformation.Soundslots.ContainsKey(key))
												{
													soundslot.Name = productInformation.Soundslots[key];
												}
												else
												{
													soundslot.Name.TranslationAll = "-";
												}
											}
										}
									}
									catch (Exception) { }
								}
							}
						}
					}

					for (byte i = 0; i < decoder.Connectors.Count; i++)
					{
						// Connectors without a physical name are skipped; the others get the
						// description of the first auxiliary whose name maps to the same physical
						// connector, and only when their own name is null or empty.
						if (decoder.Connectors[i].NamePhysical != eConnectorPhysical.None)
						{
							bool entryNeeded = false;
							if (decoder.Connectors[i].Name == null)
							{
								entryNeeded = true;
							}
							else if (decoder.Connectors[i].Name.IsEmpty)
							{
								entryNeeded = true;
							}
							if (entryNeeded && productInformation.Auxiliaries != null)
							{
								foreach (Auxiliary auxiliaryEntry in productInformation.Auxiliaries)
								{
									if ((eConnectorPhysical)auxiliaryEntry.Name == decoder.Connectors[i].NamePhysical)
									{
										decoder.Connectors[i].Name = auxiliaryEntry.Description;
										break;
									}
								}
							}
						}
					}
					return productInformation;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds "number (version) - name", leaving out the version when it is 0 or less and the
		/// name when no row or name exists. Example: "N", 2 gives "N (2)" plus " - " and the name
		/// if one is found. An empty number gives "" or "-" with dashIfEmpty.
		/// </summary>
		public static string FormatString(string projectNumber, int projectVersion, bool dashIfEmpty = false)
		{
			StringBuilder result = new StringBuilder();
			if (!String.IsNullOrEmpty(projectNumber))
			{
				result.Append(projectNumber);
				if (projectVersion > 0)
				{
					result.Append(String.Format(" ({0})", projectVersion));
				}
				// Blocks on the async lookup, which may read the whole table on a cache miss.
				SolderaProductInformation solderaProductInformation = AsyncHelpers.RunSync(() => GetProductInformation(projectNumber));
				if (solderaProductInformation != null && solderaProductInformation.Name != null)
				{
					result.Append(" - " + solderaProductInformation.Name.Translation);
				}
			}
			else if (dashIfEmpty)
			{
				result.Append("-");
			}
			return result.ToString();
		}

		/// <summary>
		/// Reads every row, creating the table first if this process has not yet done so.
		/// </summary>
		public static async Task<SolderaProductInformation[]> GetProductInformations()
		{
			if (!isInitialized)
			{
				await App.Database.CreateTableAsync<SolderaProductInformation>();
				isInitialized = true;
			}
			SolderaProductInformation[] result = await App.Database.Table<SolderaProductInformation>().ToArrayAsync();
			if (result != null)
			{
				return result;
			}
			return null;
		}

		/// <summary>
		/// Lightweight record of one stored row and one of its numbers, used by ExecuteUpdate to
		/// match rows without keeping full rows in memory; Id is the row's NumberSerialized key.
		/// </summary>
		private class HashDummy : IComparable<HashDummy>
		{
			public string Id { get; set; }
			public String Number { get; set; }
			public int Version { get; set; }
			/// <summary>
			/// Orders entries by row key only, ignoring number and version.
			/// </summary>
			public int CompareTo(HashDummy other)
			{
				return Id.CompareTo(other.Id);
			}
		}
	}
}
