/*
 * Extends its base decoder with SUSI configuration variables, up to 32 sound slots and a library
 * of sound samples, and turns them into the byte images that are sent to the decoder.
 * InitFunctions fills the default SUSI variables and slots once, while the collection-changed
 * handler wires each variable so that value edits raise OnConfigurationVariableSusiValueChanged.
 * The nested SoundDecoderData reads the decoder's slots, samples and variables and lays them out
 * as three regions: a 768-byte variable block, the slot structure, and the sample area. Firmware
 * and slot-data updates go through a DrateViaProgrammer command station and throw for any other
 * station.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Interfaces;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;

using eSoundIcon = BrilaTor.Enums.RailCom.eFunctionIcon;
namespace BrilaTor.Models.Decoders.DecoderModels
{
	/// <summary>
	/// Samples are shared by id in Soundsamples, and slots are held in a private list keyed by
	/// their Number; every layout pass looks slots up by number 1 to 32.
	/// </summary>
	public class DrateViaDecoder4_1Sound : DrateViaDecoder4_1, ISoundDecoder, ISusi
	{

		// ALL CV ADDRESS ON THIS DECODER STARTS WITH 900 INSTEAD OF 257 ON SOLDERA SMARTDECODER 4.0 FOR SOME REASON...

		public ObservableCollection<ConfigurationVariableSusi> SusiConfigurationVariables { get; protected set; } = new ObservableCollection<ConfigurationVariableSusi>();

		/// <summary>
		/// Samples are keyed by id; GetSoundsampleById returns null for an unknown id, and the
		/// layout code walks all entries but copies only those that were given a position.
		/// </summary>
		public Dictionary<uint, Soundsample> Soundsamples { get; } = new Dictionary<uint, Soundsample>();
		/// <summary>
		/// Bounds the slot numbers that InitFunctions creates, 1 through 32.
		/// </summary>
		public uint NumberOfSupportedSoundslot { get; } = 32;
	
		/// <summary>
		/// The Soundslots setter replaces this list, and AddSoundslot replaces entries in place by
		/// Number.
		/// </summary>
		private List<DrateViaDecoder4_1Soundslot> soundslots = new List<DrateViaDecoder4_1Soundslot>();

		/// <summary>
		/// Bytes available for samples: 0xFE0000 - 0x030000 = 0xFB0000, which is 16,449,536.
		/// </summary>
		public double DataSpaceSoundsamples { get; } = SoundDecoderData.DF_SAMPLE_END - SoundDecoderData.DF_SAMPLE_START;

		public DrateViaDecoder4_1Sound(iCar car, DataStore.DecoderModel model, ConfigurationVariable[] configurationVariables = null) : base(car, model, configurationVariables)
		{
			Name = "SOLDERA SmartDecoder 4.1 Sound";
			// Subscribing here, before InitFunctions adds anything, makes sure every variable
			// added later is also wired for value-change notifications.
			SusiConfigurationVariables.CollectionChanged += SusiConfigurationVariables_CollectionChanged;
		}

		public override void SetSolderaArticleNumber(string solderaArticleNumber)
		{
			base.SetSolderaArticleNumber(solderaArticleNumber);
			// Left-pads with eight zeros and keeps the last eight characters, so "1234567" becomes
			// "01234567" and a longer input keeps only its last eight digits.
			solderaArticleNumber = "00000000" + solderaArticleNumber;
			solderaArticleNumber = solderaArticleNumber.Substring(solderaArticleNumber.Length - 8);
			// Each pair of characters is parsed as a decimal byte, so "01234567" writes 1, 23, 45
			// and 67 to 934 to 937; a non-digit pair makes byte.Parse throw. Missing variables are
			// created by GetSusiConfigurationVariable.
			GetSusiConfigurationVariable(2, 934, "Soldera Article Number #1").Value = byte.Parse(solderaArticleNumber.Substring(0, 2));
			GetSusiConfigurationVariable(2, 935, "Soldera Article Number #2").Value = byte.Parse(solderaArticleNumber.Substring(2, 2));
			GetSusiConfigurationVariable(2, 936, "Soldera Article Number #3").Value = byte.Parse(solderaArticleNumber.Substring(4, 2));
			GetSusiConfigurationVariable(2, 937, "Soldera Article Number #4").Value = byte.Parse(solderaArticleNumber.Substring(6, 2));
		}

		public override void SetSolderaArticleVersion(int version)
		{
			base.SetSolderaArticleVersion(version);
			// The high byte goes to 938 and the low byte to 939, after the article number's 934 to 937.
			GetSusiConfigurationVariable(2, 938, "Soldera Article Version #1").Value = (byte)(version / 256);
			// For example, version 300 writes 1 to 938 and 44 to 939.
			GetSusiConfigurationVariable(2, 939, "Soldera Article Version #2").Value = (byte)(version & 0xFF);
		}


		public virtual bool HasSound { get { return true; } }


		/// <summary>
		/// Always reports no device and ignores writes.
		/// </summary>
		public eDrateViaProgrammerSusiPowerDevice? SusiDevice { get { return null; } set { } }
		/// <summary>
		/// Always reports 0 and ignores writes.
		/// </summary>
		public byte SusiSlave { get { return 0; } set { } }

		/// <summary>
		/// The getter returns a copy, so changing the returned array leaves the internal list
		/// unchanged. The setter needs a DrateViaDecoder4_1Soundslot[] instance, otherwise the
		/// array cast throws.
		/// </summary>
		public iSoundSlot[] Soundslots { 
			get
            {
				return soundslots.ToArray();
            } 
			set
            {
				soundslots = new List<DrateViaDecoder4_1Soundslot>();
				soundslots.AddRange((DrateViaDecoder4_1Soundslot[])value);
            }
        }

        private void SusiConfigurationVariables_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Added variables get the value-change handler so that later edits are forwarded as
			// SUSI value-changed events.
			if (e.NewItems != null)
            {
				foreach (var item in e.NewItems)
                {
					(item as ConfigurationVariableSusi).PropertyChanged += ConfigurationVariableSusi_PropertyChanged;
                }
            }
			// Removed variables lose the handler so that they stop raising events for this
			// decoder.
			if (e.OldItems != null)
			{
				foreach (var item in e.OldItems)
				{
					(item as ConfigurationVariableSusi).PropertyChanged -= ConfigurationVariableSusi_PropertyChanged;
				}
			}
			// Raised for every change to the collection, whether items were added or removed.
			OnPropertyChanged("SusiConfigurationVariables");
		}

		/// <summary>
		/// Any property change on a variable is forwarded with its bank, index and value; the last
		/// argument is true while a temporary value is set.
		/// </summary>
		private void ConfigurationVariableSusi_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (sender is ConfigurationVariableSusi)
			{
				OnConfigurationVariableSusiValueChanged(new EventArgs.ConfigurationVariableSusiValueChangedEventArgs(
					((ConfigurationVariableSusi)sender).Bank, ((ConfigurationVariableSusi)sender).Index, 
					((ConfigurationVariableSusi)sender).Value, ((ConfigurationVariableSusi)sender).TemporaryValue != null)

					);
			}
		}

		public byte Share1 { get; set; }
		public byte Share2 { get; set; }
		public byte Share3 { get; set; }
		public byte Share4 { get; set; }

		public override CancellationTokenSource StartSimulation()
		{

			// The base simulation's token source also ends both countdown loops below.
			CancellationTokenSource simulationCancellationToken = base.StartSimulation();

			// Counts Timer1 down by one about every 100 ms until it reaches 0, so a full byte of
			// 255 lasts about 25.5 seconds.
			Task Timer1Countdown = new Task(() =>
			{
				while (!simulationCancellationToken.IsCancellationRequested)
				{
					Thread.Sleep(100);
					if (Timer1 > 0)
					{
						Timer1--;
					}
				}
			}, simulationCancellationToken.Token);
			Timer1Countdown.Start();

			// Alternating 12 ms and 13 ms sleeps gives an average of 12.5 ms per Timer2 tick, so
			// 255 runs out in about 3.2 seconds.
			Task Timer2Countdown = new Task(() =>
			{
				bool x = false;
				while (!simulationCancellationToken.IsCancellationRequested)
				{
					Thread.Sleep(x ? 13 : 12);
					if (Timer2 > 0)
					{
						Timer2--;
					}
					x = !x;
				}
			}, simulationCancellationToken.Token);
			Timer2Countdown.Start();

			return simulationCancellationToken;
		}
		public override void StopSimulation()
		{
			// After the base simulation has stopped, each slot's own simulation is stopped too.
			base.StopSimulation();
			for (int i = 0; i < soundslots.Count; i++)
            {
				soundslots[i].StopSimulation();
            }
		}

		public byte Timer1 { get; set; }
		public byte Timer2 { get; set; }

		public override void InitFunctions()
		{
			base.InitFunctions();
			// The defaults are added only while the collection is empty, so calling this again
			// neither duplicates variables nor adds a second set of slots.
			if (SusiConfigurationVariables.Count == 0)
            {
				// The standard NMRA SUSI variables are added first, and the bank-specific ones
				// below follow them.
				iDecoder.InitializeInitNmraSusiConfigurationVariables(this);

				// Bank 0, index 905 resets the variables when it is written with a value other
				// than 0.
				SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 0, 905, "Rücksetzen der CVs", "Zum Rücksetzen einen Wert ungleich 0 setzen", 0)); // Aktion: Die CVs werden auf ihre Werkseinstellung zurückgesetzt.

				// Register 2
				SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 900, "Gesamtlautstärke", "128 = 100%", 128)); // Standardwert 128
				// Each Add raises CollectionChanged, which hooks the new variable's
				// PropertyChanged.
				SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 905, "Minimale Zufallszeit", "", 40)); // Standardwert 40
				SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 906, "Maximale Zufallszeit", "", 80)); // Standardwert 80
				SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 907, "Dampfstoß- /Schienenstoß-Trigger Parameter1", "", 0));
				SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 908, "Dampfstoß- /Schienenstoß-Trigger Parameter2", "", 0));
				SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 910, "Funktionstaste für Lautstärkeregelung", "", 255)); // Xx = Funktionskonstante, 255 = CV ignorieren
				SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 911, "Funktionstaste für Soundfader", "", 255)); // Xx = Funktionskonstante, 255 = CV ignorieren
				SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 912, "Alternative CV", "", 0));

				// Register 3
				for (ushort i = 900; i < 940; i++)
				{
					// Forty notch entries, indices 900 to 939, described as 1 to 40.
					SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 3, i, "Fahrstufen (für Schaltgeräusche)", (i - 899).ToString(), 0)); // 0 bis 255
				}

				// Register 4
				for (ushort i = 900; i < 900 + 32; i++)
				{
					// One volume per slot, indices 900 to 931 for slots 1 to 32, each starting at
					// 128.
					SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 4, i, $"Soundslot {i - 899} - Lautstärke", "128 = 100%", 128)); // 0 bis 255
				}

				// Register 8
				for (ushort i = 900; i < 900 + 32; i++)
				{
					// One function key per slot at the same indices in bank 8; DataCvs does not
					// read these but uses each slot's own FunctionKey.
					SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 8, i, $"Soundslot {i - 899} - Funktionstaste", "", 0)); // 0 bis 255 ; Funktionsadresse, die von diesem Soundslot genutzt wird
				}

				// Slots are numbered from 1, so the byte counter runs from 1 to 32 inclusive.
				for (byte i = 1; i < NumberOfSupportedSoundslot + 1; i++)
				{
					soundslots.Add(new DrateViaDecoder4_1Soundslot(
						i,
						new Translation.TranslationDictionary($"Soundslot {i}"),
						this)
					);
				}
			}
		}

		/// <summary>
		/// Linear search over the pair of bank and index; it does not create anything, unlike
		/// GetSusiConfigurationVariable.
		/// </summary>
		public bool HasSusiConfigurationVariable(byte bank, ushort index)
		{
			for (int i = 0; i < SusiConfigurationVariables.Count; i++)
			{
				if (SusiConfigurationVariables[i].Bank == bank && SusiConfigurationVariables[i].Index == index)
				{
					return true;
				}
			}
			return false;

		}
		/// <summary>
		/// Get-or-create: an unknown bank and index pair is added with the given or default name,
		/// for example "CV 2, 934", so reads through this method (DataCvs among them) can grow the
		/// collection.
		/// </summary>
		public ConfigurationVariableSusi GetSusiConfigurationVariable(byte bank, ushort index, string name = null, string description = null, byte defaultValue = 0)
		{
			for (int i = 0; i < SusiConfigurationVariables.Count; i++)
			{
				if (SusiConfigurationVariables[i].Bank == bank && SusiConfigurationVariables[i].Index == index)
				{
					return SusiConfigurationVariables[i];
				}
			}
			if (name == null)
			{
				name = $"CV {bank}, {index}";
			}
			if (description == null)
			{
				description = "";
			}
			ConfigurationVariableSusi cv = new ConfigurationVariableSusi(this, bank, index, name, description, defaultValue);
			// Adding through the observable collection wires the new variable for value-change
			// events.
			SusiConfigurationVariables.Add(cv);
			return cv;
		}

		public Soundsample GetSoundsampleById(uint id)
		{
			if (Soundsamples.ContainsKey(id))
			{
				return Soundsamples[id];
			}
			return null;
		}
		/// <summary>
		/// Returns the first sample with an exactly matching name in dictionary enumeration order,
		/// or null.
		/// </summary>
		public Soundsample GetSoundsampleByName(string name)
		{
			foreach (uint key in Soundsamples.Keys)
			{
				if (Soundsamples[key].Name.Equals(name))
				{
					return Soundsamples[key];
				}
			}
			return null;
		}


		/// <summary>
		/// Linear lookup by slot number; null when no slot has that number.
		/// </summary>
		public iSoundSlot GetSoundslot(byte number)
		{
			for (int i = 0; i < soundslots.Count; i++)
			{
				if (soundslots[i].Number == number)
				{
					return soundslots[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Any slot with the same Number is replaced in place, keeping slot numbers unique; the
		/// argument must be a DrateViaDecoder4_1Soundslot or the cast throws.
		/// </summary>
		public iSoundSlot AddSoundslot(iSoundSlot soundslot)
		{
			// The cast requires a DrateViaDecoder4_1Soundslot; any other implementation throws
			// InvalidCastException.
			bool found = false;
			for (int i = 0; i < soundslots.Count; i++)
			{
				if (soundslots[i].Number == ((DrateViaDecoder4_1Soundslot)soundslot).Number)
				{
					soundslots[i] = (DrateViaDecoder4_1Soundslot)soundslot;
					found = true;
					break;
				}
			}
			if (!found)
			{
				// No slot with that number exists yet, so it is appended at the end of the list.
				soundslots.Add((DrateViaDecoder4_1Soundslot)soundslot);
			}
			return soundslot;
		}
		public void RemoveSoundslot(iSoundSlot soundslot)
		{
			// Only a DrateViaDecoder4_1Soundslot can be passed; any other type makes the cast
			// throw.
			soundslots.Remove((DrateViaDecoder4_1Soundslot)soundslot);
		}

		/// <summary>
		/// Caches the result of the firmware lookup; once it is set, later checks do not query
		/// again.
		/// </summary>
		private DataStore.SoftwareVersion availableFirmwareSound = null;

		public async Task<bool> FirmwareSoundCheckUpdate()
		{
			// A failed or empty lookup leaves the cache null, so the next call tries again.
			if (availableFirmwareSound == null)
			{
				try
				{
					// The fixed identifier selects the firmware entry to look up.
					availableFirmwareSound = await DataStore.SoftwareVersion.GetSoftwareVersion("cb4a0545-3261-c82d-a60d-000000032510");
				}
				catch (Exception)
				{

				}
			}
			return (availableFirmwareSound != null);
		}

		public async Task<bool> UpdateSoundFirmware(eDrateViaProgrammerSusiPowerDevice? device, IProgressState progressStateInfo = null)
		{
			if (Car.CommandStation is DrateViaProgrammer)
			{
				// Also throws "No matching firmware found" when the installed version string
				// already equals the available one.
				if (await FirmwareSoundCheckUpdate() && FirmwareVersionString != availableFirmwareSound.Version)
				{
					if (progressStateInfo != null) { progressStateInfo.Message = Translation.Translation.GetTranslation("progress.updateDownload"); }
					byte[] firmwareData = await availableFirmwareSound.GetData();
					if (progressStateInfo != null) { progressStateInfo.Message = Translation.Translation.GetTranslation("progress.updateInstall"); }
					// An empty download is rejected before any mode change on the programmer.
					if (firmwareData.Length > 0)
					{

						// update firmware
						bool response = false;

						DrateViaProgrammer tmpCommandStation = Car.CommandStation as DrateViaProgrammer;

						if (progressStateInfo != null) { progressStateInfo.Message = Translation.Translation.GetTranslation("process.updating"); }

						// A null device selects the update over the track; otherwise the firmware
						// goes over SUSI to the chosen device.
						if (device == null)
						{
							// Update over rail
							tmpCommandStation.Mode = eDrateViaProgrammerPowerMode.UpdateOverTrackV1;
							// Each mode or device change is followed by a 500 ms pause before the
							// next step.
							await Task.Delay(500);
							response = await tmpCommandStation.UpdateRailUpdateSusiFirmware(firmwareData, progressStateInfo);
							// The programmer is switched off after the transfer, and the
							// transfer's result is returned.
							tmpCommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
							await Task.Delay(500);
							return response;
						}
						else
						{
							tmpCommandStation.Mode = eDrateViaProgrammerPowerMode.UpdateOverSusi;
							await Task.Delay(500);
							// The SUSI device is selected only after the update mode is set, with
							// a pause between the two steps.
							tmpCommandStation.SusiDevice = (eDrateViaProgrammerSusiPowerDevice)device;
							await Task.Delay(500);
							response = await tmpCommandStation.SusiUpdateFirmware(firmwareData, progressStateInfo);
							tmpCommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
							await Task.Delay(500);
							return response;
						}
					}
					else
					{
						throw new Exception("Current firmware could not be loaded.");
					}
				}
				else
				{
					throw new Exception("No matching firmware found.");
				}
			}
			else
			{
				throw new Exception("Updates can only be installed over SOLDERA SmartProgrammer.");
			}
		}

		public ISoundDecoderData GetSoundData(iSoundSlot[] skipedSoundslots = null)
		{
			// Each call builds a new layout; Generate first clears the positions that earlier
			// layouts stored on samples and slots.
			SoundDecoderData data = new SoundDecoderData(this);
			data.Generate(skipedSoundslots);
			return data;
		}

		/// <summary>
		/// Its exceptions, including the one thrown when no SmartProgrammer is connected, reach the
		/// caller through the returned task.
		/// </summary>
		public async Task UpdateSoundData(ProgressStateInfo progressStateInfo = null)
		{
			if (Car.CommandStation is DrateViaProgrammer)
            {
				DrateViaProgrammer tmpCommandStation = Car.CommandStation as DrateViaProgrammer;

				if (progressStateInfo != null) { progressStateInfo.Message = Translation.Translation.GetTranslation("process.prepairing"); }
				// Only the slot structure from this layout is sent below; the variable block and
				// the samples are not transferred here.
				ISoundDecoderData data = GetSoundData(null);

				if (progressStateInfo != null) { progressStateInfo.Message = Translation.Translation.GetTranslation("process.updating"); }

				ushort oldPowerMode = tmpCommandStation.PowerMode;
				// Power mode is set to 2 only for the slot transfer and then restored, also when
				// the transfer throws.
				tmpCommandStation.PowerMode = 2;
				try
				{
					await tmpCommandStation.SusiUpdateState(data.DataSoundslots);
				}
				finally
				{
					tmpCommandStation.PowerMode = oldPowerMode;
				}

			}
            else
            {
				throw new Exception("Updates can only be installed over SOLDERA SmartProgrammer.");
			}
        }

		// Methods to write data on ISoundDecoderData
		public class SoundDecoderData : ISoundDecoderData
		{

			/// <summary>
			/// Flash addresses: the structure region starts at 0x010000, slot headers at its offset
			/// 0x0300, and samples occupy 0x030000 to 0xFE0000.
			/// </summary>
			public static uint DF_APPLICATION_START = 0x000000;
			public static uint DF_STRUCTURE_START = 0x010000;
			public static uint DF_SAMPLE_START = 0x030000;
			public static uint DF_SAMPLE_END = 0xFE0000;
			/// <summary>
			/// Each slot header takes 10 bytes, so 32 headers take 320 bytes.
			/// </summary>
			public static uint DF_SOUNDSLOT_DATASIZE = 10;
			public static uint DF_MAX_SOUNDSLOTS = 32;
			public static uint DF_SAMPLE_FILE_OFFSET = 0x020000;

			public DrateViaDecoder4_1Sound Decoder { get; private set; }

			public SoundDecoderData(DrateViaDecoder4_1Sound decoder)
			{
				Decoder = decoder;
			}

			/// <summary>
			/// Nothing in the shown code reads or writes this map.
			/// </summary>
			private Dictionary<int, uint> soundsamplePosition = new Dictionary<int, uint>();

			public void Clear()
			{
				// Clears the stored positions so that Generate places every sample and slot again.
				foreach (uint key in Decoder.Soundsamples.Keys)
				{
					Decoder.Soundsamples[key].DecoderDataPositionClear();
				}
				for (int i = 0; i < Decoder.Soundslots.Length; i++)
				{
					(Decoder.Soundslots[i] as DrateViaDecoder4_1Soundslot).DecoderDataPositionClear();
				}

				// Until the next Generate, DataSoundslots and DataSoundsamples return null.
				dataSoundsamples = null;
				dataSoundslots = null;
			}

			public void Generate(iSoundSlot[] skipedSoundslots = null)
			{
				Clear();

				// Running sample address, passed by reference so each placement can move it
				// forward.
				uint actualSoundsamplePosition = DF_SAMPLE_START;

				for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
				{
					DrateViaDecoder4_1Soundslot sslot = Decoder.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;
					if (skipedSoundslots != null)
					{
						for (int s = 0; s < skipedSoundslots.Length; s++)
						{
							// A slot listed as skipped places none of its samples, but the later
							// passes still lay out and copy its header and stages.
							if (skipedSoundslots[s].Number == i + 1)
							{
								sslot = null;
								break;
							}
						}
					}
					if (sslot != null)
					{
						for (int j = 0; j < sslot.Stages.Count; j++)
						{
							Soundsample sample = sslot.Stages[j].Soundsample;
							if (sample != null)
							{
								// A sample used by several stages or slots is placed only once, at
								// its first use, so it is stored a single time.
								if (sample.DecoderDataPosition == null)
								{
									sample.DecoderDataPositionSet(ref actualSoundsamplePosition, eDecoderModel.Soldera4_1S);
								}
							}
						}
						for (int j = 0; j < sslot.Macros.Count; j++)
						{
							for (int k = 0; k < sslot.Macros[j].Stages.Count; k++)
							{
								Soundsample sample = sslot.Macros[j].Stages[k].Soundsample;
								if (sample != null)
								{
									if (sample.DecoderDataPosition == null)
									{
										sample.DecoderDataPositionSet(ref actualSoundsamplePosition, eDecoderModel.Soldera4_1S);
									}
								}
							}
						}
					}
				}

				// Stage data begins right after the 32 headers: 0x010000 + 0x0300 + 32 * 10 =
				// 0x010440.
				uint actualSoundslotsPosition = DF_STRUCTURE_START + 0x0300 + DF_MAX_SOUNDSLOTS * DF_SOUNDSLOT_DATASIZE;
				for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
				{
					DrateViaDecoder4_1Soundslot sslot = Decoder.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;
					if (sslot != null)
					{
						sslot.DecoderDataPositionSet(ref actualSoundslotsPosition);
					}
				}

				// create array with data
				var datalist = new List<byte>();
				// The sample buffer is as long as the address range used, zero-filled, so each
				// sample can be copied at its position minus 0x030000.
				for (uint i = DF_SAMPLE_START; i < actualSoundsamplePosition; i++)
				{
					datalist.Add(0x00);
				}
				dataSoundsamples = datalist.ToArray();

				foreach (uint key in Decoder.Soundsamples.Keys)
				{
					if (Decoder.Soundsamples[key].DecoderDataPosition != null)
					{
						// Samples with no position, such as those used only by skipped slots, are
						// left out of the buffer.
						System.Buffer.BlockCopy(Decoder.Soundsamples[key].DecoderData4_1, 0, dataSoundsamples, (int)((uint)Decoder.Soundsamples[key].DecoderDataPosition - DF_SAMPLE_START), (int)Decoder.Soundsamples[key].DecoderData4_1Length);
					}
				}
				// The slot region runs from 0x010300 up to the samples: 0x030000 - 0x010000 -
				// 0x0300 = 0x1FD00 bytes.
				dataSoundslots = new byte[DF_SAMPLE_START - DF_STRUCTURE_START - 0x0300];
				// The first 320 header bytes stay zero, and every byte after them starts as 0xFF.
				for (uint j = DF_MAX_SOUNDSLOTS * DF_SOUNDSLOT_DATASIZE; j < dataSoundslots.Length; j++)
				{
					dataSoundslots[j] = 0xFF;
				}

				for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
				{
					DrateViaDecoder4_1Soundslot sslot = Decoder.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;
					if (sslot != null)
					{
						// A header goes to offset (Number - 1) * 10, so slot 3 is written at bytes
						// 20 to 29.
						System.Buffer.BlockCopy(sslot.DecoderDataSlot, 0, dataSoundslots, (int)((sslot.Number - 1) * DF_SOUNDSLOT_DATASIZE), (int)DF_SOUNDSLOT_DATASIZE);
						for (int j = 0; j < sslot.Stages.Count; j++)
						{
							// Stage addresses are absolute, so 0x010300 is subtracted to index
							// into the slot buffer.
							System.Buffer.BlockCopy(sslot.Stages[j].DecoderData, 0, dataSoundslots, (int)((uint)sslot.Stages[j].DecoderDataPosition - DF_STRUCTURE_START - 0x0300), (int)sslot.Stages[j].DecoderDataLength);
						}
						for (int j = 0; j < sslot.Macros.Count; j++)
						{
							for (int k = 0; k < sslot.Macros[j].Stages.Count; k++)
							{
								System.Buffer.BlockCopy(sslot.Macros[j].Stages[k].DecoderData, 0, dataSoundslots, (int)((uint)sslot.Macros[j].Stages[k].DecoderDataPosition - DF_STRUCTURE_START - 0x0300), (int)sslot.Macros[j].Stages[k].DecoderDataLength);
							}
						}
					}
				}
			}

			private byte[] dataSoundslots;
			public byte[] DataSoundslots {
				get
                {
					return dataSoundslots;
                }
			}

			/// <summary>
			/// Builds the 768-byte variable block (0x0300 bytes) at fixed offsets; each while loop
			/// pads up to the next section start, and missing variables fall back to the value
			/// after ??.
			/// </summary>
			public byte[] DataCvs {
				get
				{
					// Bytes 0 to 12 hold bank 2 indices 900 to 912, with reserved zero bytes at 2
					// to 4 and 9.
					List<byte> data = new List<byte>
					{
						Decoder.GetSusiConfigurationVariable(2, 900).Value ?? 0xFF,
						Decoder.GetSusiConfigurationVariable(2, 901).Value ?? 0x00,
						0x00, 0x00, 0x00, // reserved
						Decoder.GetSusiConfigurationVariable(2, 905).Value ?? 40,
						Decoder.GetSusiConfigurationVariable(2, 906).Value ?? 80,
						Decoder.GetSusiConfigurationVariable(2, 907).Value ?? 40,
						Decoder.GetSusiConfigurationVariable(2, 908).Value ?? 80,
						0x00, // reserved
						Decoder.GetSusiConfigurationVariable(2, 910).Value ?? 0xFF,
						Decoder.GetSusiConfigurationVariable(2, 911).Value ?? 0xFF,
						Decoder.GetSusiConfigurationVariable(2, 912).Value ?? 0x00,
					};
					// CVs 315 to 320 go to offsets 34 to 39.
					while (data.Count < 34) { data.Add(0x00); }
					data.Add(Decoder.GetConfigurationVariable(0, 255, 315, eConfigurationVariableType.Byte8).Value ?? 0x00);
					data.Add(Decoder.GetConfigurationVariable(0, 255, 316, eConfigurationVariableType.Byte8).Value ?? 0x00);
					data.Add(Decoder.GetConfigurationVariable(0, 255, 317, eConfigurationVariableType.Byte8).Value ?? 0x00);
					data.Add(Decoder.GetConfigurationVariable(0, 255, 318, eConfigurationVariableType.Byte8).Value ?? 0x00);
					data.Add(Decoder.GetConfigurationVariable(0, 255, 319, eConfigurationVariableType.Byte8).Value ?? 0x00);
					data.Add(Decoder.GetConfigurationVariable(0, 255, 320, eConfigurationVariableType.Byte8).Value ?? 0x00);
					// Twenty-nine notch values go to offsets 40 to 68; an unset notch i defaults
					// to i * 255 / 28, so notch 14 gives 127.
					for (byte i = 0; i < 28 + 1; i++)
					{
						// Notches
						data.Add(Decoder.GetSusiConfigurationVariable(3, (ushort)(900 + i)).Value ?? (byte)((double)i * 255 / 28)  );
					}
					// Offsets 69 to 79 are filled with 0xFF, and the slot volume defaults take 80
					// to 111, with 200 for a missing slot.
					while (data.Count < 80) { data.Add(0xFF); }
					for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
					{
						// Volume default
						DrateViaDecoder4_1Soundslot sslot = Decoder.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;
						if (sslot != null)
						{
							data.AddRange(new byte[] { sslot.VolumeDefault });
						}
						else
						{
							data.AddRange(new byte[] { 200 });
						}
					}
					// CVs 257 to 288 go to offsets 120 to 151.
					while (data.Count < 120) { data.Add(0x00); }
					data.Add(Decoder.GetConfigurationVariable(1, 0, 257, eConfigurationVariableType.Byte8).Value ?? 0x00);
					data.Add(Decoder.GetConfigurationVariable(1, 0, 258, eConfigurationVariableType.Byte8).Value ?? 0x00);
					data.Add(Decoder.GetConfigurationVariable(1, 0, 259, eConfigurationVariableType.Byte8).Value ?? 0x00);
					data.Add(Decoder.GetConfigurationVariable(1, 0, 260, eConfigurationVariableType.Byte8).Value ?? 0x00);
					for (ushort i = 261; i < 261 + 28; i++)
					{
						data.Add(Decoder.GetConfigurationVariable(1, 0, i, eConfigurationVariableType.Byte8).Value ?? 0x00);
					}
					while (data.Count < 160) { data.Add(0x00); }
					// One flag byte per function 0 to 39 at offsets 160 to 199: 0x10 inverted,
					// 0x20 physical, 0x40 sound, 0x60 logical, 0x80 momentary; an inverted
					// momentary sound key gives 0xD0.
					for (byte i = 0; i < 40; i++)
					{
						Function f = Decoder.GetFunction(i);
						byte functionData = 0;
						if (f != null)
						{
							if (f.IsInverted) { functionData += 1 << 4; }
							switch (f.ButtonType)
							{
								case eFunctionButtonType.Physical:
									functionData += 1 << 5;
									break;
								case eFunctionButtonType.Sound:
									functionData += 1 << 6;
									break;
								case eFunctionButtonType.Logical:
									functionData += (1 << 5) + (1 << 6);
									break;
							}
							if (f.IsMoment) { functionData += 1 << 7; }
						}
						data.Add(functionData);
					}
					while (data.Count < 200) { data.Add(0x00); }
					// Icons for functions 0 to 39 go to offsets 200 to 239, with the generic
					// function icon for a missing function.
					for (byte i = 0; i < 40; i++)
					{
						Function f = Decoder.GetFunction(i);
						if (f != null)
						{
							data.Add((byte)f.RailcomIcon);
						}
						else
						{
							data.Add((byte)eSoundIcon.Function);
						}
					}
					while (data.Count < 240) { data.Add(0x00); }
					// Slot function keys go to offsets 240 to 271, with 0xFF for a missing slot.
					for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
					{
						DrateViaDecoder4_1Soundslot sslot = Decoder.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;
						if (sslot != null)
						{
							data.AddRange(new byte[] { sslot.FunctionKey });
						}
						else
						{
							data.AddRange(new byte[] { 0xFF });
						}
					}
					while (data.Count < 320) { data.Add(0x00); }
					// Manufacturer and model strings are read as eight hex digits each and written
					// as four bytes apiece at offsets 320 to 327.
					data.Add(byte.Parse(Decoder.Model.Manufacturer.Substring(0, 2), System.Globalization.NumberStyles.HexNumber));
					data.Add(byte.Parse(Decoder.Model.Manufacturer.Substring(2, 2), System.Globalization.NumberStyles.HexNumber));
					data.Add(byte.Parse(Decoder.Model.Manufacturer.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));
					data.Add(byte.Parse(Decoder.Model.Manufacturer.Substring(6, 2), System.Globalization.NumberStyles.HexNumber));
					data.Add(byte.Parse(Decoder.Model.Model.Substring(0, 2), System.Globalization.NumberStyles.HexNumber));
					data.Add(byte.Parse(Decoder.Model.Model.Substring(2, 2), System.Globalization.NumberStyles.HexNumber));
					data.Add(byte.Parse(Decoder.Model.Model.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));
					data.Add(byte.Parse(Decoder.Model.Model.Substring(6, 2), System.Globalization.NumberStyles.HexNumber));
					// A missing serial is generated once and stored on the decoder, so later reads
					// reuse it.
					if (Decoder.Serial == null)
					{
						Random rand = new Random();
						uint newSerial = 0xa2e00000;
						newSerial |= (uint)rand.Next(0, 0x0effff);
						Decoder.SetSerial(newSerial);
					}
					// The serial is written least significant byte first at offsets 328 to 331.
					data.Add((byte)(Decoder.Serial));
					data.Add((byte)(Decoder.Serial >> 8));
					data.Add((byte)(Decoder.Serial >> 16));
					data.Add((byte)(Decoder.Serial >> 24));
					if (Decoder.AssembledDate == null)
					{
						Decoder.SetAssembledDate(DateTime.Now);
					}
					// The seconds since the fixed epoch in the code are written least significant
					// byte first at offsets 332 to 335; a missing assembly time is set to now
					// first and stored.
					uint datediff = (uint)((Decoder.AssembledDate ?? DateTime.Now).Subtract(new DateTime(2000, 1, 1, 0, 0, 0)).TotalSeconds);
					data.Add((byte)datediff);
					data.Add((byte)(datediff >> 8));
					data.Add((byte)(datediff >> 16));
					data.Add((byte)(datediff >> 24));
					while (data.Count < 520) { data.Add(0x00); }
					// Bank 15 index 900 sits alone at offset 520, and the block is then padded to
					// 768 bytes.
					data.Add(Decoder.GetSusiConfigurationVariable(15, 900).Value ?? 0xFF);
					while (data.Count < 768) { data.Add(0x00); }
					return data.ToArray();
				}
			}

			private byte[] dataSoundsamples;
			public byte[] DataSoundsamples {
				get
                {
					return dataSoundsamples;
                }
			}

			/// <summary>
			/// Share of the sample space used, truncated: half of 0xFB0000 gives 50. It needs
			/// Generate first, because the sample buffer is null before that.
			/// </summary>
			public byte LoadedPercentage { get { return (byte)(((double)DataSoundsamples.Length / (DF_SAMPLE_END - DF_SAMPLE_START)) * 100); } }

			/// <summary>
			/// Flash image starting at 0x010000: the variable block at 0, the slot region at 0x0300
			/// and the samples at 0x020000; the total length is 0x020000 plus the sample length.
			/// </summary>
			public byte[] DataFull { 
				get
                {
					byte[] cvs = DataCvs;
					byte[] boundslots = DataSoundslots;
					byte[] soundsamples = DataSoundsamples;
					byte[] full = new byte[(DF_SAMPLE_START - DF_STRUCTURE_START) + soundsamples.Length];
					System.Buffer.BlockCopy(cvs, 0, full, 0, cvs.Length);
					System.Buffer.BlockCopy(boundslots, 0, full, 0x0300, boundslots.Length);
					System.Buffer.BlockCopy(soundsamples, 0, full, (int)(DF_SAMPLE_START - DF_STRUCTURE_START), soundsamples.Length);
					return full;
				}
			}
		}


		public void ResetToBasicSoundCvsToFactory()
        {
			// Keys are copied to an array first, so removing entries does not disturb the
			// enumeration.
			foreach (ulong key in configurationVariableStorage.Keys.ToArray())
            {
				// The low 16 bits of a storage key are the index; the entries with indices 900 to
				// 1019 are removed.
				uint index = (uint)(key & 0xFFFF);
				if (index > 899 && index < 1020)
				{
					configurationVariableStorage.Remove(key);
				}
			}
        }
	}
}
