/*
 * Models one sound decoder with 32 soundslots. It sets up the decoder's connectors, reads and
 * writes identity data kept in CVs, installs firmware through a DrateViaProgrammer command station
 * and packs sound slots and samples into a flash image. The nested SoundDecoderData walks the
 * slots, gives each unplaced sample and each slot an address in the flash layout, and copies their
 * bytes into two buffers: one for the structure area and one for the sample area. Article number,
 * article version and firmware version are read lazily from CVs and cached in fields, so the
 * setters here also update those fields. Write, GetConfigurationVariablesToCompareCrc and
 * ReadStepByStep share writtenValues and compareDifference and are meant to be called in that
 * order.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.Cars;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.Decoders.DecoderModels
{
    /// <summary>
    /// Uses iDecoder as its base and adds the sound and SUSI interfaces. Its soundslots live in a
    /// private list that InitFunctions fills and the Soundslots setter replaces.
    /// </summary>
    public class DrateViaDecoderXP5_1 : iDecoder, ISoundDecoder, ISusi
    {
        /// <summary>
        /// Built per request by GetSoundData, which calls Generate once. The positions it assigns
        /// are stored on the decoder's samples and slots, not in this object. Both byte arrays are
        /// null until Generate runs and again after Clear.
        /// </summary>
        public class SoundDecoderData : ISoundDecoderData
        {

            // flash layout
            public static uint	DF_APPLICATION_START = 0x000000;
			/// <summary>
			/// The structure area runs from 0x010000 up to 0x030000, which is 0x20000 (131072)
			/// bytes. The sample area runs from 0x030000 up to 0xFE0000, which is 0xFB0000
			/// (16449536) bytes.
			/// </summary>
			public static uint	DF_STRUCTURE_START   = 0x010000;
			public static uint	DF_SAMPLE_START      = 0x030000;
			public static uint	DF_SAMPLE_END        = 0xFE0000;
            // structure data
            public static uint	DF_SOUNDSLOT_DATASIZE = 30;
			/// <summary>
			/// Each slot has a fixed 30-byte record at the start of the structure area, so 32
			/// records take 960 bytes and state data begins at 0x0103C0.
			/// </summary>
			public static uint	DF_MAX_SOUNDSLOTS    = 32;			// supported by XP 5.1
			// sample file
			public static uint	DF_SAMPLE_FILE_OFFSET = 128 * 1024;


            /// <summary>
            /// Structure-area image, 0x20000 bytes once generated. Index k stands for flash address
            /// DF_STRUCTURE_START + k.
            /// </summary>
            private byte[] dataSoundslots = null;
            /// <summary>
            /// Sample-area image. Index k stands for flash address DF_SAMPLE_START + k, and its
            /// length ends where the last placed sample ends.
            /// </summary>
            private byte[] dataSoundsamples = null;
            public DrateViaDecoderXP5_1 Decoder { get; private set; }

            Dictionary<int, uint> soundsamplePosition = new Dictionary<int, uint>();
            
            public SoundDecoderData(DrateViaDecoderXP5_1 decoder)
            {
                Decoder = decoder;
            }

            /// <summary>
            /// Drops the positions set by an earlier Generate on every sample in the decoder's
            /// dictionary and on every slot. This lets the next layout start again from the start
            /// addresses; both buffers go back to null.
            /// </summary>
            public void Clear()
            {
                foreach (uint id in Decoder.Soundsamples.Keys)
                {
                    Decoder.Soundsamples[id].DecoderDataPositionClear();
                }
                for (int i = 0; i < Decoder.Soundslots.Length; i++)
                {
                    (Decoder.Soundslots[i] as DrateViaDecoderXP5_1Soundslot).DecoderDataPositionClear();
                }

                dataSoundsamples = null;
                dataSoundslots = null;
            }

            /// <summary>
            /// Works in three passes over slot numbers 1 to 32: sample placement, slot placement,
            /// then the byte copy. The sample pass must finish before the sample buffer is sized,
            /// because that buffer's length is the final running address minus DF_SAMPLE_START.
            /// </summary>
            public void Generate(iSoundSlot[] skipedSoundslots = null)
            {
                Clear();
                uint samplePositionAdress = DF_SAMPLE_START;
                
                for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
				{
					// Slot numbers are 1-based while i counts from 0. A missing slot, or one of
					// another type, gives null and is passed over.
					var soundslot = Decoder.GetSoundslot((byte)(i + 1)) as DrateViaDecoderXP5_1Soundslot;

                    // A slot listed in skipedSoundslots, matched by Number, counts as absent for
                    // this sample pass only. The structure passes below still go through all 32
                    // slots.
                    if (skipedSoundslots != null)
                    {
                        for (int j = 0;  j< skipedSoundslots.Length; j++)
                        {
                            if (skipedSoundslots[j].Number == i + 1)
                            {
                                soundslot = null;
                                break;
                            }
                        }
                    }
                    if (soundslot != null)
					{
	                    for (int j = 0; j < soundslot.States.Count; j++)
	                    {
		                    var soundsamples = soundslot.States[j].Soundsamples;
		                    if (soundsamples != null)
		                    {
                                for (int k = 0; k < soundsamples.Length; k++)
                                {
                                    // A sample used by several states or slots is placed once.
                                    // After its first placement DecoderDataPosition is no longer
                                    // null, so later references keep that address. The running
                                    // address is passed by ref, and where it stands after the loop
                                    // fixes the sample buffer's length.
                                    if (soundsamples[k].DecoderDataPosition == null)
                                    {
                                        soundsamples[k].DecoderDataPositionSet(   // update soundsamples positions
                                                                                ref samplePositionAdress,
                                                                                eDecoderModel.SolderaXP5_1S);
                                    }
                                }
		                    }
	                    }
					}
				}

				// calculate address of structure data
				uint structurePositionAdress = DF_STRUCTURE_START + DF_MAX_SOUNDSLOTS * DF_SOUNDSLOT_DATASIZE;

				// State data follows the 32 fixed slot records: 0x010000 + 32 * 30 = 0x0103C0. The
				// slots are visited in number order with one running address passed by ref. The
				// copy pass below reads the state positions from there.
				for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
                {
					var soundslot = Decoder.GetSoundslot((byte)(i + 1)) as DrateViaDecoderXP5_1Soundslot;
					if (soundslot != null)
					{
						soundslot.DecoderDataPositionSet(
							                            ref structurePositionAdress);    // update soundslot positions
					}
				}

				var tmpSoundsamples = new List<byte>();

				// The sample buffer is zero-filled up to the final running address. If the first
				// sample sits at 0x030000 and the address ends at 0x030400, the buffer holds 0x400
				// bytes. If nothing was placed, the address stays at DF_SAMPLE_START and the
				// buffer is empty.
				for (uint i = DF_SAMPLE_START; i< samplePositionAdress; i++)
                {
					tmpSoundsamples.Add(0);
				}

				dataSoundsamples = tmpSoundsamples.ToArray();

                // copy soundsamples to byte array
                foreach (uint id in Decoder.Soundsamples.Keys)
                {
                    // Samples without a position are left out, for example those reached only
                    // through skipped slots. Each placed sample is copied to its address minus
                    // DF_SAMPLE_START, so a sample at 0x030400 lands at index 0x400.
                    if (Decoder.Soundsamples[id].DecoderDataPosition != null)
                    {
                        Buffer.BlockCopy(Decoder.Soundsamples[id].DecoderDataXP5_1, 0, dataSoundsamples, (int)(Decoder.Soundsamples[id].DecoderDataPosition - DF_SAMPLE_START), (int)Decoder.Soundsamples[id].DecoderDataXP5_1Length);
                    }
                }

                // create soundslot configuration file
                dataSoundslots = new byte[(int)(DF_SAMPLE_START - DF_STRUCTURE_START)];

                // The slot record table, the first 960 bytes, stays zero except where slots fill
                // it. Everything after it starts as 0xFF and is then overwritten wherever state
                // data goes.
                for (uint i = DF_MAX_SOUNDSLOTS * DF_SOUNDSLOT_DATASIZE; i < dataSoundslots.Length; i++)
                {
                    dataSoundslots[i] = 0xFF;
                }

                for (byte i = 0; i< DF_MAX_SOUNDSLOTS; i++)
                {
                    var soundslot = Decoder.GetSoundslot((byte)(i + 1)) as DrateViaDecoderXP5_1Soundslot;
                    if (soundslot != null)
                    {
                        // Each slot's record lands at a fixed offset derived from its number, so
                        // slot 3 takes bytes 60 to 89. Its states are copied to their positions
                        // minus DF_STRUCTURE_START, so a state placed at 0x0103C0 begins at index
                        // 960.
                        Buffer.BlockCopy(soundslot.DecoderDataSlot, 0, dataSoundslots, (int)((soundslot.Number - 1) * DF_SOUNDSLOT_DATASIZE), (int)DF_SOUNDSLOT_DATASIZE);

						for (int j = 0; j < soundslot.States.Count; j++)
						{
							Buffer.BlockCopy(soundslot.States[j].DecoderData, 0, dataSoundslots, (int)(soundslot.States[j].DecoderDataPosition - DF_STRUCTURE_START), (int)soundslot.States[j].DecoderDataLength);
						}
                    }
                }
            }

            public byte[] DataSoundslots { get { return dataSoundslots; } }
            public byte[] DataSoundsamples { get { return dataSoundsamples; } }
            /// <summary>
            /// Share of the sample area in use, truncated by the byte cast: 8224768 bytes out of
            /// 16449536 give 50. It reads DataSoundsamples, so Generate must have run first.
            /// </summary>
            public byte LoadedPercentage { get { return (byte)(DataSoundsamples.Length / (double)(DF_SAMPLE_END - DF_SAMPLE_START) * 100); } }

            /// <summary>
            /// Joins both buffers into one image that starts at flash address DF_STRUCTURE_START.
            /// The structure image fills the first 0x20000 bytes and the samples follow at 0x20000,
            /// the distance from DF_STRUCTURE_START to DF_SAMPLE_START. With 0x400 bytes of samples
            /// the result is 0x20400 bytes long.
            /// </summary>
            public byte[] DataFull
            {
                get
                {
                    byte[] dataSoundslots = DataSoundslots;
                    byte[] dataSounsamples = DataSoundsamples;
                    byte[] data = new byte[(DF_SAMPLE_START - DF_STRUCTURE_START) + dataSounsamples.Length];

                    Buffer.BlockCopy(dataSoundslots, 0, data, 0, dataSoundslots.Length);
                    Buffer.BlockCopy(dataSounsamples, 0, data, (int)(DF_SAMPLE_START - DF_STRUCTURE_START), dataSounsamples.Length);      // write samples at xp5.1 specific offset

                    return data;
                }
            }

        }

        /// <summary>
        /// Four logical outputs exist for every plug type. Physical AUX outputs are then added per
        /// plug only when GetConnectorByName does not find them, so connectors that already exist
        /// are not doubled. Next18 gets AUX1 to AUX6, Next18S and PluX16 get AUX1 to AUX4, and
        /// PluX22 gets AUX1 to AUX9 plus input IN1.
        /// </summary>
        public DrateViaDecoderXP5_1(iCar car, DecoderModel model, ConfigurationVariable[] configurationVariables = null) : base(car, configurationVariables)
        {
            Name = "SOLDERA SmartDecoder XP 5.1";
            // Going through the Model setter clears modelCvInfoOverriden, so the CV data swap in
            // the Model getter happens on its next read.
            Model = model;
            Connectors.Add(new Connector(eConnectorLogical.ABV1, eConnectorType.Output, eConnectorState.Off));
            Connectors.Add(new Connector(eConnectorLogical.ABV2, eConnectorType.Output, eConnectorState.Off));
            Connectors.Add(new Connector(eConnectorLogical.ABV3, eConnectorType.Output, eConnectorState.Off));
            Connectors.Add(new Connector(eConnectorLogical.AUX0_P2, eConnectorType.Output, eConnectorState.Off));

            /* Next18 equipment */
            if (ConnectorPlug == eConnectorPlug.NMRA_Next18)
            {
                if (GetConnectorByName(eConnectorPhysical.AUX1) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX1, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX2) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX2, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX3) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX3, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX4) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX4, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX5) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX5, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX6) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX6, eConnectorType.Output, eConnectorState.Off));
                }
            }

            /* Next18S equipment */
            if (ConnectorPlug == eConnectorPlug.NMRA_Next18S)
            {
                if (GetConnectorByName(eConnectorPhysical.AUX1) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX1, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX2) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX2, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX3) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX3, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX4) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX4, eConnectorType.Output, eConnectorState.Off));
                }
            }

            /* PluX16 equipment */
            if (ConnectorPlug == eConnectorPlug.NMRA_PluX16)
            {
                if (GetConnectorByName(eConnectorPhysical.AUX1) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX1, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX2) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX2, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX3) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX3, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX4) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX4, eConnectorType.Output, eConnectorState.Off));
                }
            }

            /* PluX22 equipment */
            if (ConnectorPlug == eConnectorPlug.NMRA_PluX22)
            {
                if (GetConnectorByName(eConnectorPhysical.AUX1) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX1, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX2) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX2, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX3) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX3, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX4) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX4, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX5) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX5, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX6) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX6, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX7) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX7, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX8) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX8, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.AUX9) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.AUX9, eConnectorType.Output, eConnectorState.Off));
                }
                if (GetConnectorByName(eConnectorPhysical.IN1) == null)
                {
                    Connectors.Add(new Connector(eConnectorPhysical.IN1, eConnectorType.Input, eConnectorState.Off));
                }
            }
                
            // Each physical AUX1 to AUX9 that now exists, however it was added, gets a matching
            // logical AUXn_P2 output. A PluX16 decoder thus ends with AUX1_P2 to AUX4_P2.
            if (GetConnectorByName(eConnectorPhysical.AUX1) != null)
            {
                Connectors.Add(new Connector(eConnectorLogical.AUX1_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX2) != null)
            {
                Connectors.Add(new Connector(eConnectorLogical.AUX2_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX3) != null)
            {
                Connectors.Add(new Connector(eConnectorLogical.AUX3_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX4) != null)
            {
                Connectors.Add(new Connector(eConnectorLogical.AUX4_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX5) != null)
            {
                Connectors.Add(new Connector(eConnectorLogical.AUX5_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX6) != null)
            {
                Connectors.Add(new Connector(eConnectorLogical.AUX6_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX7) != null)
            {
                Connectors.Add(new Connector(eConnectorLogical.AUX7_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX8) != null)
            {
                Connectors.Add(new Connector(eConnectorLogical.AUX8_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX9) != null)
            {
                Connectors.Add(new Connector(eConnectorLogical.AUX9_P2, eConnectorType.Output, eConnectorState.Off));
            }

            IsSupportingSusiOverPom = true;

        }


        public override uint NumberOfSupportedFunctions { get; } = 68;
        /// <summary>
        /// This count sets how many slots InitFunctions creates, numbered 1 to 32.
        /// </summary>
        public uint NumberOfSupportedSoundslot { get; } = 32;
        private byte[] firmwareVersion;

        /// <summary>
        /// Bytes available for samples: 0xFB0000, or 16449536, the size of the sample area in the
        /// flash layout.
        /// </summary>
        public double DataSpaceSoundsamples { get; } = (SoundDecoderData.DF_SAMPLE_END - SoundDecoderData.DF_SAMPLE_START);
        /// <summary>
        /// Samples keyed by id. Generate places and copies them, and Clear resets their positions.
        /// </summary>
        public Dictionary<uint, Soundsample> Soundsamples { get; } = new Dictionary<uint, Soundsample>();
        private List<DrateViaDecoderXP5_1Soundslot> soundslots = new List<DrateViaDecoderXP5_1Soundslot>();
        private Dictionary<byte, string> extendedBlinkGeneratorNames = new Dictionary<byte, string>();


        /// <summary>
        /// Starts as true, so a firmware update waits the longer discharge time unless this is set
        /// to false.
        /// </summary>
        private bool hasPowerPackConnected = true;
        

        #region Overrides of Decoder
        /// <summary>
        /// Three bytes from CVs 280, 281 and 282, read once while automatic CV reading is on and
        /// then cached; a CV without a value counts as 0. With automatic reading off and nothing
        /// cached, the getter returns null. UpdateFirmware sets this back to null so the next read
        /// fetches the new version.
        /// </summary>
        public override byte[] FirmwareVersion
        {
            get
            {
                if (firmwareVersion == null && AutomaticReadConfigurationVariable)
                {
                    firmwareVersion = new byte[3] {
                        GetConfigurationVariable(0, 255, 280).Value.GetValueOrDefault(),
                        GetConfigurationVariable(0, 255, 281).Value.GetValueOrDefault(),
                        GetConfigurationVariable(0, 255, 282).Value.GetValueOrDefault()
                    };
                }
                return firmwareVersion;
            }
            protected set
            {
                firmwareVersion = value;
            }
        }

        public bool HasPowerPackConnected
        {
            get
            {
                return hasPowerPackConnected;
            }
            set
            {
                SetProperty(ref hasPowerPackConnected, value);
            }
        }


        bool modelCvInfoOverriden = false;
        /// <summary>
        /// On the first read, the model's CVs and CV descriptions are replaced by those of a fixed
        /// model lookup, unless the car's command station is a DrateViaProgrammer. The flag is set
        /// either way, so this happens once per assigned model. The lookup runs synchronously
        /// through AsyncHelpers.RunSync.
        /// </summary>
        public override DecoderModel Model
        {
            get
            {
                if (!modelCvInfoOverriden)
                {
                    if (!(Car.CommandStation is DrateViaProgrammer))
                    {
                        DecoderModel decoderModel = AsyncHelpers.RunSync(async () => await DecoderModel.GetDecoderModel("A2000000", "B4DC0001"));
                        base.Model.CVs = decoderModel.CVs;
                        base.Model.CvDescriptions = decoderModel.CvDescriptions;
                    }
                    modelCvInfoOverriden = true;
                }
                return base.Model;
            }
            protected set
            {
                modelCvInfoOverriden = false;
                base.Model = value;
            }
        }

        SoftwareVersion availableFirmware = null;
        /// <summary>
        /// The first successful lookup is cached in availableFirmware and later calls reuse it. A
        /// lookup that throws returns false and leaves the field null, so the next call tries
        /// again. A lookup that returns null also gives false.
        /// </summary>
        public async Task<bool> FirmwareCheckUpdate()
        {
            if (availableFirmware == null)
            {
                try
                {
                    availableFirmware = await SoftwareVersion.GetSoftwareVersion(Model.FirmwareId);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return availableFirmware != null;
        }

        /// <summary>
        /// Runs the update on a new thread and hands the outcome back through a
        /// TaskCompletionSource. With data null, new firmware is fetched only when the check
        /// succeeds, the project allows "firmware_update" and the installed version is lower; an
        /// equal or higher installed version completes with true without writing. With data given,
        /// those checks are skipped and the bytes are installed as they are.
        /// </summary>
        public Task<bool> UpdateFirmware(IProgressState progressStateInfo = null, byte[] data = null)
        {
            var response = new TaskCompletionSource<bool>();

            new Thread(async () =>
            {
                try
                {
                if (Car.CommandStation is DrateViaProgrammer commandStation)
                {
                    SolderaDecoderFirmwareFile[] firmwareFile;
                    if (data == null)
                    {
                        if (await FirmwareCheckUpdate() == true)         // check for updated firmware data
                        {
                            if (await VerifyVersionCompatibility("firmware_update"))
                            {
                                // Automatic reading is switched on so FirmwareVersion can fetch
                                // CVs 280 to 282. A null result means the installed version is
                                // unknown, and the update ends with false.
                                AutomaticReadConfigurationVariable = true;
                                if (FirmwareVersion == null)
                                {
                                    response.SetResult(false);
                                    return;
                                }

                                // Compared as System.Version: installed 1.4.17 against offered
                                // 1.4.18 gives a negative result and starts the download.
                                if (new Version(FirmwareVersionString).CompareTo(new Version(availableFirmware.Version)) < 0)
                                {
                                    // Function mapping refresh stays off during the update. It is
                                    // set back to true on the success, failure and missing-file
                                    // paths below.
                                    AuroRefreshFunctionMappings = false;
                                    if (progressStateInfo != null) progressStateInfo.Message = Translation.Translation.GetTranslation("progress.updateDownload");
                                    firmwareFile = SolderaDecoderFirmwareFile.Load(await availableFirmware.GetData());
                                }
                                else
                                {
                                    response.SetResult(true);
                                    return;
                                }
                            }
                            else
                            {
                                if (progressStateInfo != null) progressStateInfo.Message = Translation.Translation.GetTranslation("dialog.projectFirmwareUpdateDenied");
                                response.SetResult(false);
                                return;
                            }
                        }
                        else
                        {
                            response.SetResult(false);
                            return;
                        }
                    }
                    else
                    {
                        firmwareFile = SolderaDecoderFirmwareFile.Load(data);
                    }

                    if (progressStateInfo != null) progressStateInfo.Message = Translation.Translation.GetTranslation("progress.updateInstall");

                    // The cached version and the stored CVs 280 to 282 are dropped before
                    // installing, so the old values are not reused after the update.
                    FirmwareVersion = null;
                    ClearConfigurationVariableStorage(0, 255, 280);
                    ClearConfigurationVariableStorage(0, 255, 281);
                    ClearConfigurationVariableStorage(0, 255, 282);

                    if (firmwareFile != null)
                    {

                        var programmer = Car.CommandStation as DrateViaProgrammer;
                        if (progressStateInfo != null) progressStateInfo.Message = Translation.Translation.GetTranslation("process.updating");
                        // Track power goes off first. With a power pack the wait is 8 seconds
                        // instead of 1, so stored energy can drain.
                        programmer.Mode = eDrateViaProgrammerPowerMode.PowerOff;

                        if (HasPowerPackConnected)
                        {
                            if (progressStateInfo != null) progressStateInfo.Message = Translation.Translation.GetTranslation("process.dischargeEnergyStorage");
                            await Task.Delay(8000);                                                        // wait until power is down
                        }
                        else
                        {
                            await Task.Delay(1000);
                        }

                        // Switches to update-over-track mode and then to the decoder-data
                        // sub-mode, with a 500 ms pause after each step.
                        programmer.Mode = eDrateViaProgrammerPowerMode.UpdateOverTrackV2;
                        await AsyncHelpers.Delay(500);
                        await programmer.UpdateRailV2Mode(eDrateViaProgrammerRailUpdateV2Mode.DecoderData);
                        await AsyncHelpers.Delay(500);
                        bool firmwareUpdateOk = false;
                        // A single file goes straight to the decoder firmware update. Several
                        // files are handled by name, case-insensitively: each "sub" file is
                        // converted with Hex2Pfd and flashed, then after 2 seconds each "main"
                        // file goes through the firmware update. firmwareUpdateOk holds the result
                        // of the last write made, and stays false if no file has either name.
                        if (firmwareFile.Length == 1)
                        {
                            firmwareUpdateOk = await programmer.UpdateRailV2UpdateDecoderFirmware(firmwareFile[0].FileData, Address, progressStateInfo);
                        }
                        else
                        {
                            for (int i = 0; i < firmwareFile.Length; i++)
                            {
                                if (firmwareFile[i].Name.ToLower().Equals("sub"))
                                {
                                    firmwareUpdateOk = await programmer.UpdateRailV2WriteFlash(
                                        DrateViaProgrammerHex2Pfd.Hex2Pfd(firmwareFile[i].FileData),
                                        0,                  // 0
                                        118784,              // 0x1d000
                                        progressStateInfo);
                                }
                            }
                            await AsyncHelpers.Delay(2000);
                            for (int i = 0; i < firmwareFile.Length; i++)
                            {
                                if (firmwareFile[i].Name.ToLower().Equals("main"))
                                {
                                    firmwareUpdateOk = await programmer.UpdateRailV2UpdateDecoderFirmware(firmwareFile[i].FileData, Address, progressStateInfo);
                                }
                            }
                            // After a multi-file update the decoder is powered off for 10 seconds
                            // and then brought back in digital track mode.
                            await AsyncHelpers.Delay(2000);
                            programmer.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                            await AsyncHelpers.Delay(10000);
                            programmer.Mode = eDrateViaProgrammerPowerMode.TrackDigital;
                        }
                        // Both paths end with a 5-second wait and power off. The programmer then
                        // beeps three times on failure or once long on success.
                        await Task.Delay(5000);
                        programmer.Mode = eDrateViaProgrammerPowerMode.PowerOff;

                        if (!firmwareUpdateOk)
                        {
                            await programmer.InternalSequence(eDrateViaProgrammerSequence.TripleBeep);
                            AuroRefreshFunctionMappings = true;
                            response.SetResult(false);
                            return;
                        }

                        await programmer.InternalSequence(eDrateViaProgrammerSequence.LongBeep);

                        await Task.Delay(1000);
                        // Cleared again, so the next read fetches the version from the decoder
                        // after the restart.
                        FirmwareVersion = null;
                        AuroRefreshFunctionMappings = true;
                        response.SetResult(true);
                        return;
                    }

                    // Reached when SolderaDecoderFirmwareFile.Load gave null. The result is set to
                    // false before the throw, so the TrySetException below leaves the task at
                    // false. The same holds when the command station is not a DrateViaProgrammer.
                    AuroRefreshFunctionMappings = true;
                    response.SetResult(false);
                    throw new Exception("Current firmware could not be loaded.");
                }

                response.SetResult(false);
                throw new Exception("Updates can only be installed over SOLDERA SmartProgrammer.");
                }
                catch (Exception ex)
                {
                    // Exceptions raised before a result was set end the task faulted. After
                    // SetResult, TrySetException changes nothing.
                    response.TrySetException(ex);
                }
            })
            .Start();

            return response.Task;
        }

        #endregion

        #region Overrides of iDecoder

        /// <summary>
        /// Creates slots 1 to 32 after the base setup, each named "Soundslot n". GetSoundslot and
        /// Generate look them up by these numbers.
        /// </summary>
        public override void InitFunctions()
        {
            base.InitFunctions();

            for (byte i = 1; i < NumberOfSupportedSoundslot + 1; i++)
            {
                soundslots.Add(new DrateViaDecoderXP5_1Soundslot(i, new TranslationDictionary(string.Format("Soundslot {0}", i.ToString())), this));
            }
        }

        /// <summary>
        /// The getter returns a new array each time, so changing that array does not change the
        /// decoder's list. The setter casts the array itself, so the array's runtime type must be
        /// DrateViaDecoderXP5_1Soundslot[]; an iSoundSlot[] holding such objects throws
        /// InvalidCastException.
        /// </summary>
        public iSoundSlot[] Soundslots
        {
            get
            {
                return soundslots.ToArray();
            }
            set
            {
                this.soundslots = new List<DrateViaDecoderXP5_1Soundslot>();
                this.soundslots.AddRange((DrateViaDecoderXP5_1Soundslot[])value);
            }
        }

        /// <summary>
        /// Removes by reference. Any argument that is not a DrateViaDecoderXP5_1Soundslot fails the
        /// cast.
        /// </summary>
        public void RemoveSoundslot(iSoundSlot soundSlot)
        {
            soundslots.Remove((DrateViaDecoderXP5_1Soundslot)soundSlot);
        }

        /// <summary>
        /// Replaces the slot with the same Number in place, keeping list order, or appends the slot
        /// when no number matches. The argument is returned.
        /// </summary>
        public iSoundSlot AddSoundslot(iSoundSlot soundSlot)
        {
            bool alreadyExists = false;

            for (int i = 0; i < soundslots.Count; i++)
            {
                if (soundslots[i].Number == soundSlot.Number)
                {
                    soundslots[i] = (DrateViaDecoderXP5_1Soundslot)soundSlot;
                    alreadyExists = true;
                    break;
                }
            }

            if (!alreadyExists)
            {
                soundslots.Add((DrateViaDecoderXP5_1Soundslot)soundSlot);
            }

            return soundSlot;
        }

        /// <summary>
        /// Linear search by Number. It returns null when no slot has that number, and Generate
        /// treats null as an empty slot.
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
        /// Builds a fresh SoundDecoderData and lays out the flash image at once. Because Generate
        /// starts with Clear, earlier positions on samples and slots are reset.
        /// </summary>
        public ISoundDecoderData GetSoundData(iSoundSlot[] skipedSoundslots = null)
        {
            var data = new SoundDecoderData(this);
            data.Generate(skipedSoundslots);
            return data;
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
        /// Returns the first sample whose Name equals the argument, case-sensitive, in the
        /// dictionary's enumeration order, or null when none matches.
        /// </summary>
        public Soundsample GetSoundsampleByName(string name)
        {
            foreach (uint id in Soundsamples.Keys)
            {
                if (Soundsamples[id].Name.Equals(name))
                {
                    return Soundsamples[id];
                }
            }
            return null;
        }

        public bool HasSound { get { return Model.HasFeatureSolderaSound; } }

        #endregion

        /// <summary>
        /// Names are cached per index. On a miss, the data store is searched for the key
        /// ExtendesBlinkGenerator{index:00}Name, so index 3 looks for ExtendesBlinkGenerator03Name;
        /// errors there are ignored. Without a stored name, the translated default plus index + 1
        /// is used, so index 0 shows as number 1.
        /// </summary>
        public string GetExtendedBlinkGeneratorName(byte generatorIndex)
        {

            if (!extendedBlinkGeneratorNames.ContainsKey(generatorIndex))
            {
                if (dataStore != null)
                {
                    try
                    {
                        Models.DataStore.Decoder.DataKeys key;
                        Enum.TryParse(string.Format("ExtendesBlinkGenerator{0:00}Name", generatorIndex), out key);
                        foreach (DataKeyStringPair pair in dataStore.Data)
                        {
                            if (pair.Key == key)
                            {
                                extendedBlinkGeneratorNames.Add(generatorIndex, pair.Value);
                                break;
                            }
                        }
                    }
                    catch (Exception) { }
                }
                if (!extendedBlinkGeneratorNames.ContainsKey(generatorIndex))
                {
                    extendedBlinkGeneratorNames.Add(generatorIndex, string.Format("{0} {1}", Translation.Translation.GetTranslation("eConnectorEffect.OwnBlinkGenerator"), generatorIndex + 1));
                }
            }

            return extendedBlinkGeneratorNames[generatorIndex];
        }

        /// <summary>
        /// Replaces the cached name first, then the data store entry: the first pair with the same
        /// key is removed before the new pair is added. Data store errors are swallowed, and the
        /// cached name stays updated anyway.
        /// </summary>
        public void SetExtendedBlinkGeneratorName(byte generatorIndex, string name)
        {
            extendedBlinkGeneratorNames.Remove(generatorIndex);
            extendedBlinkGeneratorNames.Add(generatorIndex, name);

            if (dataStore != null)
            {
                try
                {
                    Models.DataStore.Decoder.DataKeys key;
                    Enum.TryParse(string.Format("ExtendesBlinkGenerator{0:00}Name", generatorIndex), out key);
                    foreach (DataKeyStringPair pair in dataStore.Data)
                    {
                        if (pair.Key == key)
                        {
                            dataStore.Data.Remove(pair);
                            break;
                        }
                    }
                    dataStore.Data.Add(new DataKeyStringPair(key, name));
                }
                catch (Exception) { }
            }
        }


        #region SolderaArticle
        string solderaArticleNumber = null;
        /// <summary>
        /// Built once from CVs 314 to 317, each printed as two digits, with leading zeros then
        /// trimmed: values 0, 12, 34, 56 give "123456". All zeros give an empty string. That turns
        /// into a lookup by car name, and only a single match with a number is stored through
        /// SetSolderaArticleNumber.
        /// </summary>
        public override string SolderaArticleNumber
        {
            get
            {
                if (solderaArticleNumber == null)
                {
                    solderaArticleNumber =
                        string.Format(
                            "{0:00}{1:00}{2:00}{3:00}",
                            GetConfigurationVariable(0, 255, 314).Value.GetValueOrDefault(),
                            GetConfigurationVariable(0, 255, 315).Value.GetValueOrDefault(),
                            GetConfigurationVariable(0, 255, 316).Value.GetValueOrDefault(),
                            GetConfigurationVariable(0, 255, 317).Value.GetValueOrDefault()
                            ).TrimStart('0');

                    if (string.IsNullOrEmpty(solderaArticleNumber))
                    {
                        solderaArticleNumber = null;
                        var products = AsyncHelpers.RunSync(async () => await SolderaProductInformation.FindProductInformationByName(true, Car.Name));
                        if (products != null && products.Length == 1 && products[0].Number.Length > 0)
                        {
                            SetSolderaArticleNumber(products[0].Number[0]);
                        }
                    }

                    // With a number known, the product information is copied to the decoder and
                    // the details are stored. When that returns data, the car's connector names
                    // and equipment are filled from it. Because the number is cached, this runs
                    // only on the read that first finds a number.
                    if (solderaArticleNumber != null)
                    {
                        SolderaProductInformation productInformation = null;

                        AsyncHelpers.RunSync(async () =>
                        {
                            productInformation = await SolderaProductInformation.CopyProductInformationToDecoder(this);
                            if (productInformation != null)
                            {
                                await StoreDecoderDetails();
                            }
                        });

                        if (Car != null && productInformation != null)
                        {
                            // ConnectorNames
                            for (byte i = 0; i < Car.Connectors.Count; i++)
                            {
                                // A physical connector takes the description of the auxiliary with
                                // the same physical name. The first match wins.
                                if (Car.Connectors[i].NamePhysical != eConnectorPhysical.None)
                                {
                                    foreach (Models.SolderaProductDatabase.Auxiliary auxiliary in productInformation.Auxiliaries)
                                    {
                                        if (auxiliary.Name == Car.Connectors[i].NamePhysical)
                                        {
                                            Car.Connectors[i].Name = auxiliary.Description;
                                            break;
                                        }
                                    }
                                }
                            }

                            // Equipments
                            if (productInformation.Equipments != null)
                            {
                                foreach (Models.SolderaProductDatabase.Equipment equipment in productInformation.Equipments)
                                {

                                    List<Equipment.Condition> conditions = new List<Equipment.Condition>();
                                    foreach (eConnectorName connectorName in equipment.Auxilaries.Keys)
                                    {
                                        // Each auxiliary entry becomes one condition chosen by its
                                        // text, case-insensitively. "and" means connector on in an
                                        // AND group, and "andnot" means off in an AND group.
                                        // "ornot" and "not" mean off in an OR group, and any other
                                        // text means on in an OR group.
                                        switch (equipment.Auxilaries[connectorName].ToLower())
                                        {
                                            case "and":
                                                conditions.Add(Equipment.ConditionAnd.ConditionConnectorOn(Car.GetConnectorByName(connectorName)));
                                                break;
                                            case "ornot":
                                                conditions.Add(Equipment.ConditionOr.ConditionConnectorOff(Car.GetConnectorByName(connectorName)));
                                                break;
                                            case "andnot":
                                                conditions.Add(Equipment.ConditionAnd.ConditionConnectorOff(Car.GetConnectorByName(connectorName)));
                                                break;
                                            case "not":
                                                conditions.Add(Equipment.ConditionOr.ConditionConnectorOff(Car.GetConnectorByName(connectorName)));
                                                break;
                                            default:
                                                conditions.Add(Equipment.ConditionOr.ConditionConnectorOn(Car.GetConnectorByName(connectorName)));
                                                break;
                                        }
                                    }

                                    // Every product equipment becomes a new Equipment with its
                                    // graphic, and each pass through this block adds to
                                    // Car.Equipments.
                                    Equipment newEquipment = new Equipment(Car, conditions.ToArray(), equipment.Type)
                                    {
                                        Image = equipment.Graphic.Data
                                    };
                                    Car.Equipments.Add(newEquipment);
                                }
                            }
                        }

                        productInformation = null;
                    }
                }
                return solderaArticleNumber;
            }
        }

        /// <summary>
        /// Left-pads to eight digits and keeps the last eight, so "12345" becomes "00012345" and
        /// CVs 314 to 317 get 0, 1, 23, 45. CVs 269 to 271 under the other leading arguments get
        /// the first three pairs, and CV 272 gets a fixed value. Text that is not digits makes
        /// byte.Parse throw. The cache then holds the padded form, unlike the getter's trimmed
        /// form.
        /// </summary>
        public override void SetSolderaArticleNumber(string solderaArticleNumber)
        {
            bool backupAutmaticWrite = AutomaticWriteConfigurationVariable;
            // With RailCom support, automatic writing is switched on for these writes and restored
            // to the saved setting afterwards.
            if (IsSupportingRailcom)
            {
                AutomaticWriteConfigurationVariable = true;
            }

            solderaArticleNumber = "00000000" + solderaArticleNumber;
            solderaArticleNumber = solderaArticleNumber.Substring(solderaArticleNumber.Length - 8);

            GetConfigurationVariable(0, 255, 314).Value = byte.Parse(solderaArticleNumber.Substring(0, 2));
            GetConfigurationVariable(0, 255, 315).Value = byte.Parse(solderaArticleNumber.Substring(2, 2));
            GetConfigurationVariable(0, 255, 316).Value = byte.Parse(solderaArticleNumber.Substring(4, 2));
            GetConfigurationVariable(0, 255, 317).Value = byte.Parse(solderaArticleNumber.Substring(6, 2));
            GetConfigurationVariable(0xFE, 0, 269).Value = byte.Parse(solderaArticleNumber.Substring(0, 2));
            GetConfigurationVariable(0xFE, 0, 270).Value = byte.Parse(solderaArticleNumber.Substring(2, 2));
            GetConfigurationVariable(0xFE, 0, 271).Value = byte.Parse(solderaArticleNumber.Substring(4, 2));
            GetConfigurationVariable(0xFE, 0, 272).Value = 162;

            this.solderaArticleNumber = solderaArticleNumber;

            AutomaticWriteConfigurationVariable = backupAutmaticWrite;
        }

        int? solderaArticleVersion = null;
        /// <summary>
        /// CV 318 is the high byte and CV 319 the low byte, so 2 and 5 give 517. The value is
        /// cached after the first read; unset CVs count as 0, so the result is never below 0.
        /// </summary>
        public override int SolderaArticleVersion
        {
            get
            {
                if (solderaArticleVersion == null)
                {
                    solderaArticleVersion =
                        (GetConfigurationVariable(0, 255, 318).Value.GetValueOrDefault() * 256) +
                        GetConfigurationVariable(0, 255, 319).Value.GetValueOrDefault();
                }
                return solderaArticleVersion.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Splits the value into the same two bytes: 517 becomes 2 and 5. Only values up to 65535
        /// fit, because in the default unchecked context a high byte above 255 wraps.
        /// </summary>
        public override void SetSolderaArticleVersion(int version)
        {
            bool backupAutmaticWrite = AutomaticWriteConfigurationVariable;
            if (IsSupportingRailcom)
            {
                AutomaticWriteConfigurationVariable = true;
            }

            GetConfigurationVariable(0, 255, 318).Value = (byte)(version / 256);
            GetConfigurationVariable(0, 255, 319).Value = (byte)(version & 0xFF);

            this.solderaArticleVersion = version;

            AutomaticWriteConfigurationVariable = backupAutmaticWrite;
        }

        #endregion


        #region SUSI

        public ObservableCollection<ConfigurationVariableSusi> SusiConfigurationVariables { get; protected set; } = new ObservableCollection<ConfigurationVariableSusi>();

        /// <summary>
        /// Linear search on bank and index. It never adds an entry.
        /// </summary>
        public bool HasSusiConfigurationVariable(byte bank, ushort index)
        {
            for (int i = 0; i < SusiConfigurationVariables.Count; ++i)
            {
                if (SusiConfigurationVariables[i].Bank == bank && SusiConfigurationVariables[i].Index == index)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the existing entry for bank and index, or creates and adds a new one. Name,
        /// description and default apply only to a new entry; with no name given, bank 1 and index
        /// 900 give "CV 1, 900".
        /// </summary>
        public ConfigurationVariableSusi GetSusiConfigurationVariable(byte bank, ushort index, string name = null, string description = null, byte defaultValue = 0)
        {
            for(int i = 0; i < SusiConfigurationVariables.Count; ++i)
            {
                if (SusiConfigurationVariables[i].Bank == bank && SusiConfigurationVariables[i].Index == index)
                {
                    return SusiConfigurationVariables[i];
                }
            }

            if (name == null)
            {
                name = string.Format("CV {0}, {1}", bank, index);
            }
            if (description == null)
            {
                description = "";
            }

            var newConfigurationVariable = new ConfigurationVariableSusi(this, bank, index, name, description, defaultValue);
            SusiConfigurationVariables.Add(newConfigurationVariable);

            return newConfigurationVariable;
        }

        /// <summary>
        /// No SUSI device or slave is tied to this decoder. The getters return null and 0, and the
        /// setters ignore the value.
        /// </summary>
        public eDrateViaProgrammerSusiPowerDevice? SusiDevice
        {
            get { return null; }
            set { }
        }

        public byte SusiSlave
        {
            get { return 0; }
            set { }
        }

        #endregion

        #region "Version compatibility"

        /// <returns>false, when instruction is denied</returns>
        public async Task<bool> VerifyVersionCompatibility(string function)
        {
            // Checks each compatibility rule of the product. A rule applies when all its
            // conditions hold, tested in order until one fails, and a rule with no conditions
            // always applies. If an applying rule lists the function, compared case-insensitively,
            // the call returns false. Any exception, such as an unknown field or an unparsable
            // value, ends the check with true.
            try
            {
                // Reading SolderaArticleNumber may trigger its lazy CV read and product lookup.
                if (!string.IsNullOrEmpty(SolderaArticleNumber))
                {
                    var productInformation = await SolderaProductInformation.GetProductInformation(SolderaArticleNumber);
                    if (productInformation != null && productInformation.VersionCompatibility != null)
                    {
                        for (int i = 0; i < productInformation.VersionCompatibility.Length; i++)
                        {
                            bool issue = true;
                            for (int j = 0; j < productInformation.VersionCompatibility[i].Conditions.Length; j++)
                            {
                                if (!issue) break;

                                if (productInformation.VersionCompatibility[i].Conditions[j].Field.ToLower() == "project_version")
                                {
                                    if (SolderaArticleVersion < 0)
                                    {
                                        throw new Exception("Not enough information");
                                    }
                                    // With project version 3, "lower" with "5" holds while
                                    // "higher" with "5" does not. An unknown comparer leaves the
                                    // condition counted as holding.
                                    switch (productInformation.VersionCompatibility[i].Conditions[j].Comparer.ToLower())
                                    {
                                        case "lower":
                                            issue = SolderaArticleVersion < int.Parse(productInformation.VersionCompatibility[i].Conditions[j].Value);
                                            break;
                                        case "equal":
                                            issue = SolderaArticleVersion == int.Parse(productInformation.VersionCompatibility[i].Conditions[j].Value);
                                            break;
                                        case "higher":
                                            issue = SolderaArticleVersion > int.Parse(productInformation.VersionCompatibility[i].Conditions[j].Value);
                                            break;
                                    }
                                }
                                else
                                {
                                    throw new Exception("Unknow Condition");
                                }
                            }

                            if (issue)
                            {
                                for (int j = 0; j < productInformation.VersionCompatibility[i].DeniedFunctions.Length; j++)
                                {
                                    if (productInformation.VersionCompatibility[i].DeniedFunctions[j].ToLower().Equals(function.ToLower()))
                                    {
                                        return false;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception) {}
            return true;
        }

        #endregion


        #region Store changes (write, read back, compare)

        public delegate void ErrorEventHandler(object sender, System.EventArgs e);

        /// <summary>
        /// For the sound data warning of the project's short-circuit test. This model loads no
        /// sound data itself, so nothing here raises it.
        /// </summary>
        public event ErrorEventHandler SoundDataCouldNotLoaded;

        /// <summary>The full byte each CV had when Write sent it, for the check after writing.</summary>
        private readonly Dictionary<ConfigurationVariable, byte> writtenValues = new Dictionary<ConfigurationVariable, byte>();
        /// <summary>
        /// Set by GetConfigurationVariablesToCompareCrc and cleared when ReadStepByStep finishes,
        /// so only the read right after setting it does any comparing.
        /// </summary>
        private Action<ushort, byte, byte> compareDifference;

        /// <summary>
        /// The CVs with a pending value, one per page, bank and index. onError runs, and the list
        /// is empty, when the CV list cannot be gone through.
        /// </summary>
        public ConfigurationVariable[] GetConfigurationVariablesToWrite(Action onError)
        {
            List<ConfigurationVariable> response = new List<ConfigurationVariable>();
            try
            {
                foreach (ConfigurationVariable cv in ConfigurationVariables)
                {
                    // A CV is taken when its value changed and no earlier CV in the list shares
                    // its page, bank and index. Among duplicates, the first changed one in
                    // ConfigurationVariables wins.
                    if (cv.IsValueChanged && !response.Exists(c => c.Page == cv.Page && c.Bank == cv.Bank && c.Index == cv.Index))
                    {
                        response.Add(cv);
                    }
                }
            }
            catch (Exception)
            {
                // The error callback runs instead of a throw, and the call returns an empty array
                // rather than the CVs gathered so far.
                onError?.Invoke();
                return new ConfigurationVariable[0];
            }
            return response.ToArray();
        }

        /// <summary>
        /// Writes the CVs one by one through the car's command station and reports each one done
        /// as (source, done, count); cancelling the source stops before the next CV. A CV the
        /// station does not confirm throws.
        /// </summary>
        public void Write(ConfigurationVariable[] configurationVariables, Action<CancellationTokenSource, int, int> progress)
        {
            // The token source is local and only handed out through progress, so only the progress
            // callback can cancel it. Cancelling stops before the next CV, and the CVs already
            // written stay in writtenValues.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Cleared first, so the compare after this Write covers only its CVs. If a write
            // throws, the entries before it remain.
            writtenValues.Clear();
            for (int i = 0; i < configurationVariables.Length && !cancellationTokenSource.IsCancellationRequested; i++)
            {
                ConfigurationVariable cv = configurationVariables[i];
                // The byte is taken before the write, so the later comparison uses the value that
                // went into the write.
                byte value = ConfigurationVariable.GetFullByteCV(cv);
                if (!AsyncHelpers.RunSync(() => cv.Write()))
                {
                    throw new Exception(string.Format("CV {0} ({1}) could not be written.", cv.Index, cv.CV31CV32));
                }
                writtenValues[cv] = value;
                progress?.Invoke(cancellationTokenSource, i + 1, configurationVariables.Length);
            }
        }

        /// <summary>
        /// The CVs of the last Write, to be read back with ReadStepByStep. No CRC or checksum CV is
        /// known for this decoder, so the check compares each CV read back with the value written:
        /// onDifference gets (index, written value, value read).
        /// </summary>
        public ConfigurationVariable[] GetConfigurationVariablesToCompareCrc(Action<ushort, byte, byte> onDifference)
        {
            compareDifference = onDifference;
            // Returns a copy of the keys, so a later Write that clears writtenValues does not
            // change the returned array.
            return new List<ConfigurationVariable>(writtenValues.Keys).ToArray();
        }

        /// <summary>
        /// Reads the CVs one by one from the decoder. A CV that cannot be read throws when
        /// throwOnError is set and is skipped otherwise. CVs of the last Write are compared as set
        /// up by GetConfigurationVariablesToCompareCrc.
        /// </summary>
        public void ReadStepByStep(ConfigurationVariable[] configurationVariables, bool throwOnError)
        {
            for (int i = 0; i < configurationVariables.Length; i++)
            {
                ConfigurationVariable cv = configurationVariables[i];
                if (!AsyncHelpers.RunSync(() => cv.Read()))
                {
                    if (throwOnError)
                    {
                        throw new Exception(string.Format("CV {0} ({1}) could not be read.", cv.Index, cv.CV31CV32));
                    }
                    continue;
                }
                // A CV that was read but has no full-byte value compares as null against the
                // written byte, differs, and is reported as 0.
                byte? value = ConfigurationVariable.GetFullByteCVDecoder(cv);
                if (compareDifference != null && writtenValues.TryGetValue(cv, out byte written) && value != written)
                {
                    compareDifference(cv.Index, written, value.GetValueOrDefault());
                }
            }
            // Reset only when the loop finishes. A throw on a failed read leaves the callback in
            // place.
            compareDifference = null;
        }

        #endregion

        #region Overrides of iDecoder

        public override KeyValuePair<ulong, byte>[] GetConfigurationVariables()
        {
            if (Car.CommandStation is VirtualCommandStation || (new Version(FirmwareVersionString).CompareTo(new Version(1, 4, 18, 0)) >= 0))
            {
                SetConfigurationVariableStorage(0, 0, 7, 1, 1);
            }
            return base.GetConfigurationVariables();
        }

        #endregion

    }
}
