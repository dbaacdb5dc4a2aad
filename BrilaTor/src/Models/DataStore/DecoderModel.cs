/*
 * Keeps a local SQLite table of decoder models in step with a webservice and reads rows back from
 * it. ExecuteUpdate asks CheckUpdateAvailable whether the remote status string differs from the
 * stored "DecoderModelLastUpdatedAt" key. If it does, ExecuteUpdate downloads a JSON array, loads
 * each record and hands it to CreateFromWebserviceDecoderModel, which flattens the record and
 * inserts or replaces its row. The methods share static state: isInitialized so the table is
 * created once, CheckUpdateLastUpdatedAt to carry the remote status from the check to the final
 * key write, and a cache keyed by manufacturer plus model. CV data and CV descriptions are stored
 * as JSON strings and decoded again on every read of their ignored properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using SQLite;
using Xamarin.Essentials;
using Newtonsoft.Json;

using BrilaTor.Interfaces;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using System.Net.Http;
using System.Linq;

namespace BrilaTor.Models.DataStore
{
	using EventArgs = System.EventArgs;

	/// <summary>
	/// One row of the decoder_models table; the static members fill, query and clear that table,
	/// and the instance members hold one model's columns and its feature flags.
	/// </summary>
	[Table("decoder_models")]
	public class DecoderModel
	{
		/// <summary>
		/// Copies a webservice record into a new row object, JSON-encodes its CV data, turns true
		/// feature tags into flags, then writes the row synchronously through .Wait() when a
		/// database exists. It returns the object even when nothing was stored.
		/// </summary>
		public static DecoderModel CreateFromWebserviceDecoderModel(BrilaTor.Models.SolderaProductDatabase.DecoderModel decoderModel)
		{
			DecoderModel decoderModelNew = new DecoderModel();
			decoderModelNew.Id = decoderModel.Id;
			// The timestamp is the local time of conversion, not a value from the service, written
			// as year-month-day then 24-hour time.
			decoderModelNew.UpdatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			decoderModelNew.Manufacturer = decoderModel.Manufacturer;
			decoderModelNew.Model = decoderModel.Model;
			decoderModelNew.ModelAsSound = decoderModel.ModelAsSound;
			decoderModelNew.Name = decoderModel.Name;
			decoderModelNew.Class = decoderModel.Class;
			decoderModelNew.Articlenumber = decoderModel.Articlenumber;

			// use Enum id of Socket
			decoderModelNew.Socket = (decoderModel.Socket != null) ? decoderModel.Socket.Id.ToString() : string.Empty;

			// serialize and save CVs and CVDescriptions
			if (decoderModel.CVs != null)
				decoderModelNew.CVsEncoded = JsonConvert.SerializeObject(decoderModel.CVs);
			// When a source collection is null the encoded column keeps its empty-string default,
			// which the CVs getter turns into an empty dictionary.
			if (decoderModel.CvDescriptions != null)
				decoderModelNew.CvDescriptionsEncoded = JsonConvert.SerializeObject(decoderModel.CvDescriptions);

			// A missing firmware gives an empty id rather than null, matching the field's default.
			decoderModelNew.FirmwareId = (decoderModel.Firmware != null) ? decoderModel.Firmware.Id : string.Empty;

			// fill in features information
			if (decoderModel.Features != null)
			{
				// Flags start false, so only tags present with a true value change anything; false
				// values and tags not listed below leave the defaults.
				foreach (string tag in decoderModel.Features.Keys)
				{
					if (decoderModel.Features[tag] == false)
						continue;

					// Each known tag maps to exactly one flag, e.g. {"protocol_mfx": true,
					// "connector_a1": false} sets only HasFeatureProtocolMfx. Tag, property and
					// column names do not always match: "susi_as_servo" fills
					// HasFeatureSusiAsServo, whose column is f_susi_as_susi.
					switch (tag)
					{
						case "protocol_analog":
							decoderModelNew.HasFeatureProtocolDc = true;
							break;
						case "protocol_analog_ac":
							decoderModelNew.HasFeatureProtocolAc = true;
							break;
						case "protocol_mfx":
							decoderModelNew.HasFeatureProtocolMfx = true;
							break;
						case "protocol_selectrix":
							decoderModelNew.HasFeatureProtocolSx = true;
							break;
						case "protocol_railcom":
							decoderModelNew.HasFeatureProtocolRailCom = true;
							break;
						case "intellimatic":
							decoderModelNew.HasFeatureProtocolIntellimatic = true;
							break;
						case "connector_a1":
							decoderModelNew.HasFeatureConnectorA1 = true;
							break;
						case "connector_a1_logic":
							decoderModelNew.HasFeatureConnectorA1OnlyLogic = true;
							break;
						case "connector_a2":
							decoderModelNew.HasFeatureConnectorA2 = true;
							break;
						case "connector_a2_logic":
							decoderModelNew.HasFeatureConnectorA2OnlyLogic = true;
							break;
						case "connector_a3":
							decoderModelNew.HasFeatureConnectorA3 = true;
							break;
						case "connector_a3_logic":
							decoderModelNew.HasFeatureConnectorA3OnlyLogic = true;
							break;
						case "connector_a4":
							decoderModelNew.HasFeatureConnectorA4 = true;
							break;
						case "connector_a4_logic":
							decoderModelNew.HasFeatureConnectorA4OnlyLogic = true;
							break;
						case "connector_a5":
							decoderModelNew.HasFeatureConnectorA5 = true;
							break;
						case "connector_a5_logic":
							decoderModelNew.HasFeatureConnectorA5OnlyLogic = true;
							break;
						case "connector_a6":
							decoderModelNew.HasFeatureConnectorA6 = true;
							break;
						case "connector_a6_logic":
							decoderModelNew.HasFeatureConnectorA6OnlyLogic = true;
							break;
						case "connector_a7":
							decoderModelNew.HasFeatureConnectorA7 = true;
							break;
						case "connector_a7_logic":
							decoderModelNew.HasFeatureConnectorA7OnlyLogic = true;
							break;
						case "connector_a8":
							decoderModelNew.HasFeatureConnectorA8 = true;
							break;
						case "connector_e8":
							decoderModelNew.HasFeatureConnectorE8 = true;
							break;
						case "connector_a8_logic":
							decoderModelNew.HasFeatureConnectorA8OnlyLogic = true;
							break;
						case "connector_a9":
							decoderModelNew.HasFeatureConnectorA9 = true;
							break;
						case "connector_a9_logic":
							decoderModelNew.HasFeatureConnectorA9OnlyLogic = true;
							break;
						case "susi_as_output":
							decoderModelNew.HasFeatureSusiAsAuxiliary = true;
							break;
						case "susi_as_servo":
							decoderModelNew.HasFeatureSusiAsServo = true;
							break;
						case "susi_as_input":
							decoderModelNew.HasFeatureSusiAsInput = true;
							break;
						case "susi_available":
							decoderModelNew.HasFeatureSusi = true;
							break;
						case "servo_extension":
							decoderModelNew.HasFeatureServoExtension = true;
							break;
						case "pikosound":
							decoderModelNew.HasFeatureSolderaSound = true;
							break;
						default:
							// this is normal because there are new decoder features introduced by the webservice
							continue;
					}
				}
			}

			// Without a database the converted object is only returned, not persisted.
			if (App.Database != null)
			{
				// isInitialized is shared with the query and clear methods, so whichever runs
				// first creates the table and the others skip it.
				if (!isInitialized)
				{
					App.Database.CreateTableAsync<BrilaTor.Models.DataStore.DecoderModel>().Wait();
					isInitialized = true;
				}

				// Id carries a unique constraint, so SQLite's insert-or-replace overwrites an
				// existing row with the same id instead of adding a second one.
				App.Database.InsertOrReplaceAsync(decoderModelNew).Wait();
			}

			return decoderModelNew;
		}

		#region Local flags to mark something as outdated
		/// <summary>
		/// Remote status string cached between CheckUpdateAvailable and the end of ExecuteUpdate;
		/// the check fetches it only while this is null or empty, and ExecuteUpdate resets it to
		/// force a fresh fetch.
		/// </summary>
		public static string CheckUpdateLastUpdatedAt = null;

		/// <summary>
		/// Three-way result: null on cancellation before starting, an empty remote status or any
		/// exception; false when the stored key equals the remote status; true otherwise, after
		/// raising DecoderModelUpdateAvailable.
		/// </summary>
		public static async Task<bool?> CheckUpdateAvailable(CancellationTokenSource cts)
		{
			try
			{
				if (cts.IsCancellationRequested)
					return null;

				KeyValue lastUpdatedAt = await KeyValue.GetKey("DecoderModelLastUpdatedAt");

				if (String.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
					CheckUpdateLastUpdatedAt = await BrilaTor.Models.SolderaProductDatabase.DecoderModel.GetStatus(cts);

				if (String.IsNullOrEmpty(CheckUpdateLastUpdatedAt))
					return null;

				// Plain string equality decides, so any difference counts as an update. After
				// Clear empties the key, the next check reports true whenever the service returns
				// a status.
				if (lastUpdatedAt.Value.Equals(CheckUpdateLastUpdatedAt))
					return false;

				DecoderModel.OnDecoderModelUpdateAvailable(null, new EventArgs());
				return true;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Static event raised with a null sender whenever a check finds the stored status out of
		/// date.
		/// </summary>
		public static event EventHandler<EventArgs> DecoderModelUpdateAvailable;
		private static void OnDecoderModelUpdateAvailable(object sender, EventArgs e)
		{
			Models.SolderaProductDatabase.WebService.WriteLogEntry("DecoderModel Update Available");

			// Copying the delegate first means a subscriber removed between the null test and the
			// call cannot cause a null invocation.
			EventHandler<EventArgs> handler = DecoderModelUpdateAvailable;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Static event raised after every downloaded record has been written and the status key
		/// assigned.
		/// </summary>
		public static event EventHandler<EventArgs> DecoderModelUpdated;
		private static void OnDecoderModelUpdated(object sender, EventArgs e)
		{
			Models.SolderaProductDatabase.WebService.WriteLogEntry("DecoderModel Updated");

			EventHandler<EventArgs> handler = DecoderModelUpdated;
			if (handler != null)
			{
				handler(sender, e);
			}
		}
		#endregion

		#region Update Methods
		/// <summary>
		/// Full refresh driven by progressState: OnStart first, then OnError or OnFinish on the
		/// outcomes below. It returns true when nothing needed updating or the refresh completed,
		/// and false otherwise.
		/// </summary>
		public static async Task<bool> ExecuteUpdate(CancellationTokenSource cts, IProgressState progressState)
		{
			BrilaTor.Models.SolderaProductDatabase.WebService.WriteLogEntry("Start Refresh DecoderModel");

			progressState.OnStart(null, new EventArgs());

			progressState.Message = Translation.Translation.GetTranslation("process.checking");
			// Clearing the cache makes CheckUpdateAvailable fetch the remote status again instead
			// of reusing an older value.
			CheckUpdateLastUpdatedAt = null;

			bool? isUpdateAvailable = await DecoderModel.CheckUpdateAvailable(cts);
			if (isUpdateAvailable == null)
			{
				progressState.OnError(null, new EventArgs());
				return false;
			}
			// Already up to date: finish without downloading.
			if (isUpdateAvailable.Value == false)
			{
				progressState.OnFinish(null, new EventArgs());
				return true;
			}

			if (cts.IsCancellationRequested)
				return false;

			string json;
			try
			{
				// A new client per refresh, with a 60-second timeout; a timeout, cancellation
				// through cts.Token or a network error all land in the catch below.
				HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 60) };
				json = await (await client.GetAsync(BrilaTor.Models.SolderaProductDatabase.DecoderModel.Url, cts.Token)).Content.ReadAsStringAsync();
			}
			catch (Exception)
			{
				progressState.OnError(null, new EventArgs());
				return false;
			}

			if (String.IsNullOrEmpty(json))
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
				progressState.Message = Translation.Translation.GetTranslation("process.loading");
				// The whole response must parse as an array of webservice records; a JSON null
				// yields null and is treated as an error.
				BrilaTor.Models.SolderaProductDatabase.DecoderModel[] decoderModels = JsonConvert.DeserializeObject<BrilaTor.Models.SolderaProductDatabase.DecoderModel[]>(json);
				if (decoderModels == null)
				{
					progressState.OnError(null, new EventArgs());
					return false;
				}

				progressState.Current = 0;
				// Current counts up from 0 to this Total, one step per record stored.
				progressState.Total = (uint)decoderModels.Length;

				progressState.Message = Translation.Translation.GetTranslation("process.updating");

				BrilaTor.Models.SolderaProductDatabase.WebService.WriteLogEntry("Refresh DecoderModels: " + (uint)decoderModels.Length + " available");

				// Cancellation is checked before each record. Rows already written stay, but the
				// status key is assigned only after the loop, so an interrupted run still reports
				// an update on the next check.
				for (int i = 0; i < decoderModels.Length; i++)
				{
					if (cts.IsCancellationRequested)
					{
						progressState.OnError(null, new EventArgs());
						return false;
					}

					// Each record's Load is awaited before conversion, and the conversion then
					// blocks on its own database write, so records are processed strictly one
					// after another.
					await decoderModels[i].Load();
					CreateFromWebserviceDecoderModel(decoderModels[i]);

					progressState.Current++;
				}

				// The key receives the remote status captured by the check, so the next
				// CheckUpdateAvailable compares equal and returns false.
				KeyValue lastUpdatedAt = await KeyValue.GetKey("DecoderModelLastUpdatedAt");
				lastUpdatedAt.Value = CheckUpdateLastUpdatedAt;

				DecoderModel.OnDecoderModelUpdated(null, new EventArgs());
			}
			catch (Exception ex)
			{
				// Any failure while parsing or storing is logged with its stack trace before
				// reporting the error.
				BrilaTor.Models.SolderaProductDatabase.WebService.WriteLogEntry(ex.Message + "\n" + ex.StackTrace, true);

				progressState.OnError(null, new EventArgs());
				return false;
			}

			BrilaTor.Models.SolderaProductDatabase.WebService.WriteLogEntry("Finish Refresh DecoderModels");

			progressState.Message = Translation.Translation.GetTranslation("process.finishing");
			progressState.OnFinish(null, new EventArgs());
			return true;
		}
		#endregion

		/// <summary>
		/// Declared order fixes the numeric values: IntelliDrive2 is 0 and PowerUpNow is 11.
		/// </summary>
		public enum ClassType
		{
			IntelliDrive2,
			IntelliDrive2small,
			IntelliDrive2large,
			IntelliDrive2LowVoltage,
			IntelliDrive2smallLowVoltage,
			IntelliDrive2largeLowVoltage,
			IntelliDrive2FD,
			IntelliDriveFD,
			IntelliDrive2ERR,
			XP5_1,
			Offline,
			PowerUpNow
		}

		/// <summary>
		/// A new instance starts with fixed all-zero-digit manufacturer and model strings and empty
		/// strings elsewhere; updated_at and modelAsSound start null.
		/// </summary>
		private string id = string.Empty;
		private string updated_at;
		private string manufacturer = "000000";
		private string model = "00000000";
		private string modelAsSound;
		private string name = string.Empty;
		private string articlenumber = string.Empty;
		private string socket = string.Empty;
		private string classname = string.Empty;
		private string firmware = string.Empty;
		private string cvs = string.Empty;
		private string cv_descriptions = string.Empty;

		/// <summary>
		/// The unique constraint on id is what lets InsertOrReplaceAsync replace a model's previous
		/// row.
		/// </summary>
		[Unique][Column("id")]
		public string Id { get => id;
			set => id = value;
		}
		[Column("updated_at")]
		public string UpdatedAt { get => updated_at; set => updated_at = value; }
		[Column("manufacturer")]
		public string Manufacturer { get => manufacturer;
			set => manufacturer = value;
		}
		[Column("model")]
		public string Model { get => model;
			set => model = value;
		}
		[Column("model_sound")]
		public string ModelAsSound
		{
			get => modelAsSound;
			set => modelAsSound = value;
		}
		[Column("name")]
		public string Name { get => name;
			set => name = value;
		}
		[Column("articlenumber")]
		public string Articlenumber { get => articlenumber;
			set => articlenumber = value;
		}
		[Column("socket")]
		public string Socket
		{
			get => socket;
			set => socket = value;
		}
		[Column("class")]
		public string Class { get => classname;
			set => classname = value;
		}
		[Column("firmware_id")]
		public string FirmwareId { get => firmware;
			set => firmware = value;
		}
		[Column("cvs")]
		public string CVsEncoded { get => cvs;
			set => cvs = value;
		}
		/// <summary>
		/// Not a column: it is derived from CVsEncoded, a JSON object whose keys are the two bytes
		/// joined by a comma and whose values are base64. For example, key (1, 29) with bytes [3]
		/// is stored as "1,29": "Aw==".
		/// </summary>
		[Ignore]
		public Dictionary<KeyValuePair<byte, byte>, byte[]> CVs
		{
			get
			{
				// Each read builds a new dictionary, so edits to the returned one are lost unless
				// the whole dictionary is assigned back through the setter.
				Dictionary<string, string> decodedCVs = JsonConvert.DeserializeObject<Dictionary<string, string>>(CVsEncoded);
				Dictionary<KeyValuePair<byte, byte>, byte[]> returnCVs = new Dictionary<KeyValuePair<byte, byte>, byte[]>();

				if (decodedCVs == null)
					return returnCVs;

				foreach (string key in decodedCVs.Keys)
				{
					// A key without a comma, or with a part outside 0–255, makes Substring or
					// byte.Parse throw; unlike CvDescriptions, nothing here catches that.
					returnCVs.Add(new KeyValuePair<byte, byte>(byte.Parse(key.Substring(0, key.IndexOf(','))), byte.Parse(key.Substring(key.IndexOf(',') + 1))), Convert.FromBase64String(decodedCVs[key]));
				}

				return returnCVs;
			}

			set
			{
				Dictionary<string, string> encodeCVs = new Dictionary<string, string>();
				foreach (KeyValuePair<byte, byte> key in value.Keys)
				{
					// Writes the inverse format of the getter, so a dictionary set here reads back
					// with equal keys and byte contents.
					encodeCVs.Add(key.Key + "," + key.Value, Convert.ToBase64String(value[key]));
				}

				CVsEncoded = JsonConvert.SerializeObject(encodeCVs);
			}
		}
		[Column("cv_descriptions")]
		public string CvDescriptionsEncoded { get => cv_descriptions;
			set => cv_descriptions = value;
		}
		/// <summary>
		/// Derived from CvDescriptionsEncoded; any parse failure yields an empty dictionary instead
		/// of an exception, and each read returns a new object.
		/// </summary>
		[Ignore]
		public Dictionary<string, TranslationDictionary> CvDescriptions
		{
			get
			{
				try
				{
					return JsonConvert.DeserializeObject<Dictionary<string, TranslationDictionary>>(CvDescriptionsEncoded);
				}
				catch (Exception)
				{
					return new Dictionary<string, TranslationDictionary>();
				}
			}

			set
			{
				CvDescriptionsEncoded = JsonConvert.SerializeObject(value);
			}
		}
		public KeyValuePair<string, byte> GetCvDescription(UInt16 index, byte? cv31 = null, byte? cv32 = null, byte? cv1021 = null)
		{
			return new KeyValuePair<string, byte>(string.Empty, 255);
		}

		#region Helper flags
		/// <summary>
		/// Backing fields for the feature columns; all default to false and are set true only by
		/// CreateFromWebserviceDecoderModel.
		/// </summary>
		private bool hasFeatureProtocolRailCom;
		private bool hasFeatureProtocolMfx;
		private bool hasFeatureProtocolDc;
		private bool hasFeatureProtocolAc;
		private bool hasFeatureProtocolSx;
		private bool hasFeatureProtocolIntellimatic;
		private bool hasFeatureConnectorA1;
		private bool hasFeatureConnectorA1OnlyLogic;
		private bool hasFeatureConnectorA2;
		private bool hasFeatureConnectorA2OnlyLogic;
		private bool hasFeatureConnectorA3;
		private bool hasFeatureConnectorA3OnlyLogic;
		private bool hasFeatureConnectorA4;
		private bool hasFeatureConnectorA4OnlyLogic;
		private bool hasFeatureConnectorA5;
		private bool hasFeatureConnectorA5OnlyLogic;
		private bool hasFeatureConnectorA6;
		private bool hasFeatureConnectorA6OnlyLogic;
		private bool hasFeatureConnectorA7;
		private bool hasFeatureConnectorA7OnlyLogic;
		private bool hasFeatureConnectorA8;
		private bool hasFeatureConnectorE8;
		private bool hasFeatureConnectorA8OnlyLogic;
		private bool hasFeatureConnectorA9;
		private bool hasFeatureConnectorA9OnlyLogic;
		private bool hasFeatureSusiAsAuxiliary;
		private bool hasFeatureSusiAsServo;
		private bool hasFeatureSusiAsInput;
		private bool hasFeatureSusi;
		private bool hasFeatureServoExtension;
		private bool hasFeatureSolderaSound;

		/// <summary>
		/// Feature setters go through SetProperty and raise PropertyChanged only on a real change;
		/// the text columns above assign their fields directly and raise nothing.
		/// </summary>
		[Column("f_protocol_railcom")]
		public bool HasFeatureProtocolRailCom { get => hasFeatureProtocolRailCom;
			set => SetProperty(ref hasFeatureProtocolRailCom, value);
		}
		[Column("f_protocol_mfx")]
		public bool HasFeatureProtocolMfx { get => hasFeatureProtocolMfx;
			set => SetProperty(ref hasFeatureProtocolMfx, value);
		}
		[Column("f_protocol_dc")]
		public bool HasFeatureProtocolDc { get => hasFeatureProtocolDc;
			set => SetProperty(ref hasFeatureProtocolDc, value);
		}
		[Column("f_protocol_ac")]
		public bool HasFeatureProtocolAc { get => hasFeatureProtocolAc;
			set => SetProperty(ref hasFeatureProtocolAc, value);
		}
		[Column("f_protocol_sx")]
		public bool HasFeatureProtocolSx { get => hasFeatureProtocolSx;
			set => SetProperty(ref hasFeatureProtocolSx, value);
		}
		[Column("f_protocol_intellimatic")]
		public bool HasFeatureProtocolIntellimatic { get => hasFeatureProtocolIntellimatic;
			set => SetProperty(ref hasFeatureProtocolIntellimatic, value);
		}
		[Column("f_connector_a1")]
		public bool HasFeatureConnectorA1 { get => hasFeatureConnectorA1;
			set => SetProperty(ref hasFeatureConnectorA1, value);
		}
		[Column("f_connector_a1_logic")]
		public bool HasFeatureConnectorA1OnlyLogic { get => hasFeatureConnectorA1OnlyLogic;
			set => SetProperty(ref hasFeatureConnectorA1OnlyLogic, value);
		}
		[Column("f_connector_a2")]
		public bool HasFeatureConnectorA2 { get => hasFeatureConnectorA2;
			set => SetProperty(ref hasFeatureConnectorA2, value);
		}
		[Column("f_connector_a2_logic")]
		public bool HasFeatureConnectorA2OnlyLogic { get => hasFeatureConnectorA2OnlyLogic;
			set => SetProperty(ref hasFeatureConnectorA2OnlyLogic, value);
		}
		[Column("f_connector_a3")]
		public bool HasFeatureConnectorA3{ get => hasFeatureConnectorA3;
			set => SetProperty(ref hasFeatureConnectorA3, value);
		}
		[Column("f_connector_a3_logic")]
		public bool HasFeatureConnectorA3OnlyLogic { get => hasFeatureConnectorA3OnlyLogic;
			set => SetProperty(ref hasFeatureConnectorA3OnlyLogic, value);
		}
		[Column("f_connector_a4")]
		public bool HasFeatureConnectorA4 { get => hasFeatureConnectorA4;
			set => SetProperty(ref hasFeatureConnectorA4, value);
		}
		[Column("f_connector_a4_logic")]
		public bool HasFeatureConnectorA4OnlyLogic { get => hasFeatureConnectorA4OnlyLogic;
			set => SetProperty(ref hasFeatureConnectorA4OnlyLogic, value);
		}
		[Column("f_connector_a5")]
		public bool HasFeatureConnectorA5 { get => hasFeatureConnectorA5;
			set => SetProperty(ref hasFeatureConnectorA5, value);
		}
		[Column("f_connector_a5_logic")]
		public bool HasFeatureConnectorA5OnlyLogic { get => hasFeatureConnectorA5OnlyLogic;
			set => SetProperty(ref hasFeatureConnectorA5OnlyLogic, value);
		}
		[Column("f_connector_a6")]
		public bool HasFeatureConnectorA6 { get => hasFeatureConnectorA6;
			set => SetProperty(ref hasFeatureConnectorA6, value);
		}
		[Column("f_connector_a6_logic")]
		public bool HasFeatureConnectorA6OnlyLogic { get => hasFeatureConnectorA6OnlyLogic;
			set => SetProperty(ref hasFeatureConnectorA6OnlyLogic, value);
		}
		[Column("f_connector_a7")]
		public bool HasFeatureConnectorA7 { get => hasFeatureConnectorA7;
			set => SetProperty(ref hasFeatureConnectorA7, value);
		}
		[Column("f_connector_a7_logic")]
		public bool HasFeatureConnectorA7OnlyLogic { get => hasFeatureConnectorA7OnlyLogic;
			set => SetProperty(ref hasFeatureConnectorA7OnlyLogic, value);
		}
		[Column("f_connector_a8")]
		public bool HasFeatureConnectorA8 { get => hasFeatureConnectorA8;
			set => SetProperty(ref hasFeatureConnectorA8, value);
		}
		[Column("f_connector_e8")]
		public bool HasFeatureConnectorE8 { get => hasFeatureConnectorE8;
			set => SetProperty(ref hasFeatureConnectorE8, value);
		}
		[Column("f_connector_a8_logic")]
		public bool HasFeatureConnectorA8OnlyLogic { get => hasFeatureConnectorA8OnlyLogic;
			set => SetProperty(ref hasFeatureConnectorA8OnlyLogic, value);
		}
		[Column("f_connector_a9")]
		public bool HasFeatureConnectorA9 { get => hasFeatureConnectorA9;
			set => SetProperty(ref hasFeatureConnectorA9, value);
		}
		[Column("f_connector_a9_logic")]
		public bool HasFeatureConnectorA9OnlyLogic { get => hasFeatureConnectorA9OnlyLogic;
			set => SetProperty(ref hasFeatureConnectorA9OnlyLogic, value);
		}
		[Column("f_susi_as_auxiliary")]
		public bool HasFeatureSusiAsAuxiliary { get => hasFeatureSusiAsAuxiliary;
			set => SetProperty(ref hasFeatureSusiAsAuxiliary, value);
		}
		/// <summary>
		/// Column name and property name differ here; renaming either changes which stored column
		/// the flag is read from.
		/// </summary>
		[Column("f_susi_as_susi")]
		public bool HasFeatureSusiAsServo { get => hasFeatureSusiAsServo;
			set => SetProperty(ref hasFeatureSusiAsServo, value);
		}
		[Column("f_susi_as_input")]
		public bool HasFeatureSusiAsInput { get => hasFeatureSusiAsInput;
			set => SetProperty(ref hasFeatureSusiAsInput, value);
		}
		[Column("f_has_susi")]
		public bool HasFeatureSusi { get => hasFeatureSusi;
			set => SetProperty(ref hasFeatureSusi, value);
		}
		/// <summary>
		/// The column is f_has_servo2 while the tag and property say servo extension; the column
		/// name is what existing tables contain.
		/// </summary>
		[Column("f_has_servo2")]
		public bool HasFeatureServoExtension { get => hasFeatureServoExtension;
			set => SetProperty(ref hasFeatureServoExtension, value);
		}
		[Column("f_has_soldera_sound")]
		public bool HasFeatureSolderaSound { get => hasFeatureSolderaSound;
			set => SetProperty(ref hasFeatureSolderaSound, value);
		}
		#endregion

		#region Boilerplate
		/// <summary>
		/// Raised by SetProperty with the changed property's name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// CallerMemberName fills in the calling property's name, so setters do not pass it.
		/// </summary>
		protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
		{
			var changed = PropertyChanged;
			if (changed == null)
				return;

			changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// Returns false and does nothing when the value is equal; otherwise it stores the value,
		/// runs onChanged, then notifies, in that order.
		/// </summary>
		protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", Action onChanged = null)
		{
			if (EqualityComparer<T>.Default.Equals(backingStore, value))
				return false;

			backingStore = value;
			onChanged?.Invoke();
			OnPropertyChanged(propertyName);
			return true;
		}
		#endregion

		#region SQLITE related Methods
		/// <summary>
		/// Set after the first CreateTableAsync by any of the table methods, so later calls skip
		/// table creation.
		/// </summary>
		private static bool isInitialized = false;

		/// <summary>
		/// Both arguments are upper-cased before the cache lookup and the query, so only rows
		/// stored in upper case can match; null arguments throw at ToUpper. A telemetry entry is
		/// written on every call, cache hits included.
		/// </summary>
		public static async Task<DecoderModel> GetDecoderModel(string manufacturer, string model)
		{
			manufacturer = manufacturer.ToUpper();
			model = model.ToUpper();

			Telemetry.CreateEntry("database.decodermodel", new Dictionary<string, string> { { "manufacturer", manufacturer }, { "model", model } });

			// Cache key is the plain concatenation, e.g. "0A" and "1B" give "0A1B".
			if (DecoderModels.ContainsKey(manufacturer + model))
			{
				return DecoderModels[manufacturer + model];
			}

			if (App.Database != null)
			{
				if (!isInitialized)
				{
					await App.Database.CreateTableAsync<BrilaTor.Models.DataStore.DecoderModel>();
					isInitialized = true;
				}

				DecoderModel storedDecoderModel = await App.Database.Table<BrilaTor.Models.DataStore.DecoderModel>()
					.Where(decoderModel => decoderModel.Manufacturer == manufacturer && decoderModel.Model == model)
					.FirstOrDefaultAsync();

				// Only found rows are cached; a miss returns null and queries the database again
				// next time.
				if (storedDecoderModel != null)
				{
					DecoderModels.Add(manufacturer + model, storedDecoderModel);
					return storedDecoderModel;
				}
			}

			return null;
		}

		/// <summary>
		/// Process-wide cache filled only by GetDecoderModel; Clear and ExecuteUpdate leave it
		/// untouched.
		/// </summary>
		private static Dictionary<string, DecoderModel> DecoderModels = new Dictionary<string, DecoderModel>();

		/// <summary>
		/// Reads every row straight from the table without the cache; returns an empty array when
		/// there is no database.
		/// </summary>
		public static async Task<DecoderModel[]> GetDecoderModels()
		{
			if (App.Database != null)
			{
				if (!isInitialized)
				{
					await App.Database.CreateTableAsync<BrilaTor.Models.DataStore.DecoderModel>();
					isInitialized = true;
				}

				return await App.Database.Table<BrilaTor.Models.DataStore.DecoderModel>().ToArrayAsync();
			}

			return new DecoderModel[] { };
		}

		/// <summary>
		/// Empties the table and blanks the stored status so the next check reports an update; any
		/// exception, including one from a missing database, returns false.
		/// </summary>
		public static async Task<bool> Clear()
		{
			try
			{
				if (!isInitialized)
				{
					await App.Database.CreateTableAsync<BrilaTor.Models.DataStore.DecoderModel>();
					isInitialized = true;
				}

				// RunSync blocks this async method until the key is read.
				KeyValue lastUpdatedAt = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await KeyValue.GetKey("DecoderModelLastUpdatedAt"));
				lastUpdatedAt.Value = string.Empty;

				await App.Database.DeleteAllAsync<BrilaTor.Models.DataStore.DecoderModel>();

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		#endregion
	}
}
