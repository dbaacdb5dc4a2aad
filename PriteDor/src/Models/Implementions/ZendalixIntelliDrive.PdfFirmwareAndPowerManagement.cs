/*
 * Gathers decoder data for a printable information document and covers the error log, firmware
 * update, power-management, identity and factory-reset members of the decoder. PreparePdfDocument
 * reads connectors, function keys, function mappings and sound slots into a
 * DecoderInformationDocument. In that step each mapping is attached to the function whose number
 * matches its last "on" key. Firmware checks share the cached availableFirmware and
 * isFirmwareUpdateAvailable fields, which InstallFirmwareUpdate clears after a successful update
 * so the next query fetches and compares again. Several CV objects are fetched lazily and cached
 * in fields, and ResetBasicSettings nulls those fields after a reset so later reads fetch the CVs
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Essentials;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic, IABC, IDC, IConstantBrakingDistance,
        IShuntingTango, IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling,
        ISmokeUnit, IServo1, IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, IEngineDirectCurrent, ILissy,
        IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, INotifyPropertyChanged, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        /// <summary>
        /// Builds the document in fixed stages: header values, then connectors, then function keys,
        /// then mappings attached to those keys, then sound slots. Mappings can only attach to
        /// functions already added, so the function stage must run before the mapping stage. The
        /// method blocks on asynchronous work and ends with a forced garbage collection, so it
        /// should not be called on a thread that must stay responsive.
        /// </summary>
        internal override DecoderInformationDocument PreparePdfDocument()
        {
            DecoderInformationDocument document = new DecoderInformationDocument();

            document.Title = ProjectName;
            document.Name = RailComLocomotiveName;
            // Only one address goes into the document: the long DCC address when it is in use,
            // otherwise the short one.
            if (HasLongDccAddress)
            {
                document.Address = LongDccAddress;
            }
            else
            {
                document.Address = ShortDccAddress;
            }
            // The serial is left at the document's own default when this decoder reports an empty
            // or null serial.
            if (!string.IsNullOrEmpty(Serial))
            {
                document.Serial = Serial;
            }
            if (SolderaProduct != null)
            {
                // Only the first entry of the product's Number collection is used, and the project
                // stays unset when there is no SolderaProduct.
                document.Project = SolderaProduct.Number[0];
            }
            document.Hardware = Decoder.Model.Name;
            document.Software = Firmware;

            document.Connectors.Clear();
            // Connectors are copied by name and description in the order GetConnectors returns
            // them.
            IConnector[] connectors = GetConnectors();
            for (int i = 0; i < connectors.Length; i++)
            {
                DecoderInformationDocument.DocumentConnector connector = new DecoderInformationDocument.DocumentConnector();

                connector.Name = connectors[i].Name;
                connector.Description = connectors[i].Description;

                document.Connectors.Add(connector);
            }
            connectors = null;

            document.Functions.Clear();
            IFunctionKey[] fnkeys = GetFunctionKeys();
            for (int i = 0; i < fnkeys.Length; i++)
            {
                // Keys of any other type, and keys whose RailCom icon is NoSet, are left out of
                // the document. Their mappings then find no matching function below and are
                // dropped too.
                if (fnkeys[i] is ZendalixIntelliDriveFunctionKey && (fnkeys[i] as ZendalixIntelliDriveFunctionKey).FunctionRailComIcon != eFunctionIcon.NoSet)
                {
                    DecoderInformationDocument.DocumentFunction function = new DecoderInformationDocument.DocumentFunction();

                    function.Number = fnkeys[i].Number;
                    function.IsMoment = (fnkeys[i] as ZendalixIntelliDriveFunctionKey).IsFunctionMoment;
                    function.IsInverse = (fnkeys[i] as ZendalixIntelliDriveFunctionKey).IsFunctionInverse;
                    function.IsAnalog = fnkeys[i].EnabledAtDirectCurrent;
                    function.Name = fnkeys[i].Name;
                    // The icon enum is cast to a byte to look up the symbol path, and the symbol
                    // is always requested in black.
                    function.IconPath = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath((byte)(fnkeys[i] as ZendalixIntelliDriveFunctionKey).FunctionRailComIcon, true, eIconColor.black);

                    document.Functions.Add(function);
                }
            }
            fnkeys = null;
            // Blocks until simple mappings are converted to complex ones, so GetFunctionMappings
            // below returns them in the Ons/Offs form that the matching loop reads.
            AsyncHelpers.RunSync<bool>(async () => await ConvertSimpleMappingToComplexMapping());
            IFunctionMapping[] functions = GetFunctionMappings();
            for (int i = 0; i < functions.Length; i++)
            {
                for (int i1 = 0; i1 < document.Functions.Count; i1++)
                {
                    // The last entry in Ons names the function that owns the mapping. For example,
                    // Ons numbers 3, 0, 5 attach the mapping to document function 5, with keys 3
                    // and 0 as extra "on" conditions. A mapping with an empty Ons list is skipped.
                    if (functions[i].Ons.Count == 0 || document.Functions[i1].Number != functions[i].Ons[functions[i].Ons.Count - 1].Number)
                    {
                        continue;
                    }

                    DecoderInformationDocument.DocumentFunctionOutput output = new DecoderInformationDocument.DocumentFunctionOutput();

                    // The loop stops one short of the end because the last Ons entry is the owning
                    // function itself, not an extra condition.
                    for (int i2 = 0; i2 < functions[i].Ons.Count - 1; i2++)
                    {
                        output.KeysOn.Add(functions[i].Ons[i2].Number);
                    }
                    for (int i2 = 0; i2 < functions[i].Offs.Count; i2++)
                    {
                        output.KeysOff.Add(functions[i].Offs[i2].Number);
                    }
                    output.IsDriving = functions[i].Driving;
                    output.IsDirection = functions[i].Direction;
                    for (int i2 = 0; i2 < functions[i].OutsLogical.Count; i2++)
                    {
                        output.Logics.Add(functions[i].OutsLogical[i2]);
                    }
                    for (int i2 = 0; i2 < functions[i].OutsPhysical.Count; i2++)
                    {
                        output.Connectors.Add(functions[i].OutsPhysical[i2]);
                    }
                    for (int i2 = 0; i2 < functions[i].OutsSound.Count; i2++)
                    {
                        // Sounds are stored by their slot Id, not by the sound object.
                        output.Sounds.Add(functions[i].OutsSound[i2].Id);
                    }

                    // The mapping is attached to the first function with a matching number only;
                    // the break stops it being added twice if numbers repeat.
                    document.Functions[i1].FunctionOutputs.Add(output);

                    break;
                }
            }
            functions = null;

            // Sound slots are only added when the runtime object also implements ISounds;
            // otherwise the document's soundslot list is left untouched.
            if (this is ISounds)
            {
                ISoundslot[] soundslots = (this as ISounds).GetSoundslots();
                for (int i = 0; i < soundslots.Length; i++)
                {
                    DecoderInformationDocument.DocumentSoundslot soundslot = new DecoderInformationDocument.DocumentSoundslot();

                    soundslot.Number = soundslots[i].Id;
                    soundslot.Name = soundslots[i].Name;

                    document.Soundslots.Add(soundslot);
                }
                soundslots = null;
            }
            // Forces a full collection after the large arrays above are released, which adds a
            // blocking pause on every call.
            GC.Collect();

            return document;
        }

        public bool HasErrorLog => true;
        /// <summary>
        /// Reads CV 30 on every access and turns each set bit into a translated message, so the
        /// result follows the CV's current value. For example, a value of 5 (bits 1 and 4) yields
        /// the output message followed by the overtemperature message.
        /// </summary>
        public string[] LastErrorMessages
        {
            get
            {
                List<string> result = new List<string>();

                BrilaTor.Models.Decoders.ConfigurationVariable cv = Decoder.GetConfigurationVariable(0x00, 0x00, 30, eConfigurationVariableType.Byte8, "Fehlerspeicher für Funktionsausgänge, Motor und Temperaturüberwachung", "1 = Fehler Fkt.- Ausgänge, 2 = Fehler Motor, 4 = Temperaturüberschreitung");
                if ((cv.Value & 0b000000001) != 0)
                {
                    result.Add(Translation.GetTranslation("label.errorMemoryEntryOutput"));
                }
                if ((cv.Value & 0b000000010) != 0)
                {
                    result.Add(Translation.GetTranslation("label.errorMemoryEntryEngine"));
                }
                if ((cv.Value & 0b000000100) != 0)
                {
                    result.Add(Translation.GetTranslation("label.errorMemoryEntryOvertemperature"));
                }

                return result.ToArray();
            }
        }
        /// <summary>
        /// Sets the cached CV 30 value to zero, which empties LastErrorMessages on its next read.
        /// </summary>
        public void ResetErrorLog()
        {
            BrilaTor.Models.Decoders.ConfigurationVariable cv = Decoder.GetConfigurationVariable(0x00, 0x00, 30, eConfigurationVariableType.Byte8, "Fehlerspeicher für Funktionsausgänge, Motor und Temperaturüberwachung", "1 = Fehler Fkt.- Ausgänge, 2 = Fehler Motor, 4 = Temperaturüberschreitung");
            cv.Value = 0x00;
        }

        public override bool HasFirmwareUpdate => true;
        public override KeyValuePair<string, string>[] FirmwareVersionCurrent
        {
            get
            {
                // Returns a single pair: the main-processor label, and the firmware CV value (or
                // its default) joined with the availability text. For example, value 12 with no
                // newer release gives "12 - " plus the current-version label. Reading this can
                // trigger the synchronous firmware lookup inside IsFirmwareUpdateAvailable.
                return new KeyValuePair<string, string>[] { new KeyValuePair<string, string>(Translation.GetTranslation("label.updateMainProcessor"), string.Format("{0} - {1}", (FirmwareConfigurationVariable.Value ?? FirmwareConfigurationVariable.DefaultValue).ToString(), Translation.GetTranslation(IsFirmwareUpdateAvailable ? "label.updateAvailable" : "label.updateCurrentVersion"))) };
            }
        }
        /// <summary>
        /// Starts LoadFirmware on the thread pool and returns at once without waiting. The result
        /// shows up later through availableFirmware and FirmwareUpdateAvailable.
        /// </summary>
        public override void CheckFirmwareUpdateAvailable()
        {
            try
            {
                Task.Run(async () => await LoadFirmware());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cache of the latest release for this decoder model. It is filled by LoadFirmware and
        /// nulled after a successful install.
        /// </summary>
        private SoftwareVersion availableFirmware;
        /// <summary>
        /// Queries the release for Decoder.Model.FirmwareId only while the cache is empty, so
        /// repeated calls cost one lookup. When a release is known it publishes that version as a
        /// one-element FirmwareUpdateAvailable array. The method always returns true, whatever the
        /// lookup found.
        /// </summary>
        private async Task<bool> LoadFirmware()
        {
            if (availableFirmware == null)
            {
                availableFirmware = await SoftwareVersion.GetSoftwareVersion(Decoder.Model.FirmwareId);
            }
            if (availableFirmware != null)
            {
                FirmwareUpdateAvailable = new string[] { availableFirmware == null ? string.Empty : availableFirmware.Version };
            }

            return true;
        }
        public override async Task<bool> InstallFirmwareUpdate(IProgressState progressState, byte[] data = null)
        {
            // Automatic CV reading is switched off while the decoder is being flashed and switched
            // back on once UpdateFirmware returns.
            Decoder.AutomaticReadConfigurationVariable = false;
            bool response = await Decoder.UpdateFirmware(progressState, data);
            Decoder.AutomaticReadConfigurationVariable = true;

            if (response)
            {
                // Clearing both caches makes the next IsFirmwareUpdateAvailable call fetch the
                // release again and compare it with the new firmware CV.
                availableFirmware = null;
                isFirmwareUpdateAvailable = null;
                // Waits 750 ms after a successful update and then reads the firmware CV from the
                // decoder, so the version shown afterwards comes from the device and not from the
                // old cached value.
                await Task.Delay(750);
                await FirmwareConfigurationVariable.Read();
            }

            return response;
        }

        /// <summary>
        /// These defaults report no power-management support. Only the data-timeout CV below is
        /// backed by a real configuration variable.
        /// </summary>
        public virtual bool HasPowerManagement => false;
        public virtual bool HasPowerLostSpeedRecover => false;
        public virtual bool IsPowerLostSpeedRecoverEnabled
        {
            get;
            set;
        }
        public virtual ConfigurationVariable[] IsPowerLostSpeedRecoverEnabledCv => null;
        public virtual bool HasPowerLostFunctionStateRecover => false;
        public virtual bool IsPowerLostFunctionStateRecoverEnabled
        {
            get;
            set;
        }
        public virtual ConfigurationVariable[] IsPowerLostFunctionStateRecoverEnabledCv => null;

        public virtual bool HasPowerLostDataTimeout => false;
        /// <summary>
        /// Lazily created cache for CV 11, reused until ResetBasicSettings sets it back to null.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable powerLostDataTimeoutConfigurationVariable;
        public virtual BrilaTor.Models.Decoders.ConfigurationVariable PowerLostDataTimeoutConfigurationVariable
        {
            get
            {
                if (powerLostDataTimeoutConfigurationVariable == null)
                {
                    powerLostDataTimeoutConfigurationVariable = Decoder.GetConfigurationVariable(0x00, 0x00, 11, eConfigurationVariableType.Byte8, "Timout für Stromunterbrechnung");
                }

                return powerLostDataTimeoutConfigurationVariable;
            }
        }
        public virtual byte PowerLostDataTimeout
        {
            get
            {
                // Falls back to the CV's default value when no value has been read yet.
                return PowerLostDataTimeoutConfigurationVariable.Value ?? PowerLostDataTimeoutConfigurationVariable.DefaultValue;
            }
            set
            {
                PowerLostDataTimeoutConfigurationVariable.Value = value;
            }
        }
        /// <summary>
        /// A new array and wrapper are built on every access, wrapping the cached CV with the flag
        /// set to true.
        /// </summary>
        public virtual ConfigurationVariable[] PowerLostDataTimeoutCv => new ConfigurationVariable[] { new ConfigurationVariable(PowerLostDataTimeoutConfigurationVariable, true) };
        /// <summary>
        /// The timeout is edited in raw byte steps from 0 to 255, and the multiplier of 1 means the
        /// raw value is shown without scaling.
        /// </summary>
        public virtual uint PowerLostDataTimeoutMaximum => 255;
        public virtual double PowerLostDataTimeoutMultiplier => 1;

        public virtual bool HasPowerLostBatteryTimeout => false;
        public virtual byte PowerLostBatteryTimeout
        {
            get;
            set;
        }
        public virtual ConfigurationVariable[] PowerLostBatteryTimeoutCv => null;
        public virtual double PowerLostBatteryTimeoutBase => 0.5;

        public virtual bool HasPowerBatteryChargingOffset => false;
        public virtual byte PowerBatteryChargingOffset
        {
            get
            {
                return 0x00;
            }
            set
            {
                value = 0x00;
            }
        }
        public virtual ConfigurationVariable[] PowerBatteryChargingOffsetCv => null;
        public virtual uint PowerBatteryChargingOffsetMaximum => 1;
        public virtual double PowerBatteryChargingOffsetMultiplier => 1;

        public virtual bool HasPowerBatteryChargingEnabled => false;
        /// <summary>
        /// The getter always returns false, and the setter only raises a change notification, so a
        /// bound control snaps back to false.
        /// </summary>
        public virtual bool IsPowerBatteryChargingEnabled
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged(nameof(IsPowerBatteryChargingEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsPowerBatteryChargingEnabledCv => null;

        public virtual bool HasPowerBatteryFastChargingEnabled => false;
        public virtual bool IsPowerBatteryFastChargingEnabled
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged(nameof(IsPowerBatteryFastChargingEnabled));
            }
        }
        public virtual ConfigurationVariable[] IsPowerBatteryFastChargingEnabledCv => null;

        public override bool HasDecoderDetail => true;
        public override string DecoderAddress => Decoder.Address.ToString();
        public override string ManufacturerId => "85";
        public override string ManufacturerName => "Zendalix Elektronik GmbH, Germany";
        public override string Model => string.Empty;
        /// <summary>
        /// Builds the product text from the decoder model name. When a loco processor is present,
        /// its model name is added on a second line.
        /// </summary>
        public override string Product
        {
            get
            {
                string result = Decoder.Model.Name;

                if (LocoProcessor.HasLocoProcessor)
                {
                    // Fetches the loco-processor model synchronously on every read of Product, and
                    // the suffix is left out when the lookup returns null.
                    DecoderModel locoprocessorModel = AsyncHelpers.RunSync(async () => await DecoderModel.GetDecoderModel("A2000000", "5049435F"));
                    if (locoprocessorModel != null)
                    {
                        result += "\n + " + locoprocessorModel.Name;
                    }
                }

                return result;
            }
        }
        /// <summary>
        /// Formats the serial as eight uppercase hex digits, so 0x1A2B becomes "00001A2B". A
        /// missing serial gives "00000000".
        /// </summary>
        public override string Serial => Decoder.Serial.GetValueOrDefault().ToString("X8");
        /// <summary>
        /// Joins every FirmwareVersionCurrent pair as "key: value", one pair per line, with no
        /// trailing newline. The current single pair produces a single line.
        /// </summary>
        public override string Firmware
        {
            get
            {
                string result = string.Empty;

                KeyValuePair<string, string>[] items = FirmwareVersionCurrent;
                for (int i = 0; i < items.Length; i++)
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        result += Environment.NewLine;
                    }

                    result += string.Format("{0}: {1}", items[i].Key, items[i].Value);
                }

                return result;
            }
        }

        /// <summary>
        /// Cache for the assembly date, computed once on first access and never cleared in this
        /// code.
        /// </summary>
        private DateTime? assembledDate;
        public override string AssembledDate
        {
            get
            {
                if (!assembledDate.HasValue)
                {
                    assembledDate = new DateTime(2000, 1, 1, 0, 0, 0);
                    // Joins CVs 272, 271, 270 and 269 as two-digit hex bytes, from most to least
                    // significant, and reads the result as a count of seconds added to the base
                    // moment set above. For example, bytes 0x00, 0x01, 0x51, 0x80 give "00015180",
                    // which is 86400 seconds, one day after the base. Unread CVs count as 00.
                    assembledDate = assembledDate.Value.AddSeconds(
                        int.Parse(string.Format("{0}{1}{2}{3}",
                        Decoder.GetConfigurationVariable(0x00, 0xFF, 272, eConfigurationVariableType.Byte8, null, null).Value.GetValueOrDefault().ToString("X2"),
                        Decoder.GetConfigurationVariable(0x00, 0xFF, 271, eConfigurationVariableType.Byte8, null, null).Value.GetValueOrDefault().ToString("X2"),
                        Decoder.GetConfigurationVariable(0x00, 0xFF, 270, eConfigurationVariableType.Byte8, null, null).Value.GetValueOrDefault().ToString("X2"),
                        Decoder.GetConfigurationVariable(0x00, 0xFF, 269, eConfigurationVariableType.Byte8, null, null).Value.GetValueOrDefault().ToString("X2")),
                        System.Globalization.NumberStyles.HexNumber));
                }

                // The date text follows the current culture's long date format.
                return assembledDate.Value.ToLongDateString();
            }
        }

        /// <summary>
        /// Tri-state cache: null means not yet checked, and a computed true or false is kept until
        /// InstallFirmwareUpdate clears it.
        /// </summary>
        bool? isFirmwareUpdateAvailable;
        public override bool IsFirmwareUpdateAvailable
        {
            get
            {
                if (!isFirmwareUpdateAvailable.HasValue)
                {
                    // Set to false first so the result stays false when the model is missing or no
                    // release is found, and so that case is not rechecked.
                    isFirmwareUpdateAvailable = false;
                    if (Decoder.Model != null)
                    {
                        if (availableFirmware == null)
                        {
                            // Blocks the calling thread until the release lookup finishes.
                            AsyncHelpers.RunSync(async () => await LoadFirmware());
                        }

                        if (availableFirmware != null)
                        {
                            isFirmwareUpdateAvailable = new Version(availableFirmware.Version) > new Version((FirmwareConfigurationVariable.Value ?? FirmwareConfigurationVariable.DefaultValue).ToString() + ".0.0.0");
                        }
                    }
                }

                return isFirmwareUpdateAvailable.GetValueOrDefault();
            }
        }
        public override string FirmwareUpdateInformation
        {
            get
            {
                // Release notes are only returned while an update is reported; otherwise the
                // result is an empty string.
                if (IsFirmwareUpdateAvailable && availableFirmware != null)
                {
                    return availableFirmware.ReleaseNotes.Translation;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Resets the decoder by writing 1 to CV 59, then resets the loco processor, the local CV
        /// values and RailCom. Finally it drops every cached CV object so later property reads
        /// fetch fresh ones. The method always returns true.
        /// </summary>
        public virtual async Task<bool> ResetBasicSettings()
        {
            BrilaTor.Models.Decoders.ConfigurationVariable resetCv = Decoder.GetConfigurationVariable(0x00, 0x00, 59, eConfigurationVariableType.Byte8, "Reset");
            // The same reset value is written twice, with a 300 ms pause after each write, before
            // any other reset step runs.
            resetCv.Value = 0x01;
            await resetCv.Write();
            await Task.Delay(300);
            await resetCv.Write();
            await Task.Delay(300);

            // The loco-processor reset only starts after both decoder reset writes and pauses have
            // finished.
            await LocoProcessor.ResetBasicSettings();

            Decoder.ResetToBasicCvsToFactory();
            Decoder.Car.InitRailcom();

            // Nulling these cached fields makes their lazy getters, such as
            // PowerLostDataTimeoutConfigurationVariable, call GetConfigurationVariable again on
            // next use instead of returning objects from before the reset.
            abcBrakeSpeedConfigurationVariable = null;
            abcBrakeVoltageDifferenceConfigurationVariable = null;
            areFrontRearLightsInterchangedConfigurationVariable = null;
            blinkGenerator1OffTimeConfigurationVariable = null;
            blinkGenerator1OnTimeConfigurationVariable = null;
            constantBrakingDistanceAlternativeStoppingDistanceConfigurationVariable = null;
            constantBrakingDistanceMaxSpeedDistance141ConfigurationVariable = null;
            constantBrakingDistanceMaxSpeedDistance142ConfigurationVariable = null;
            constantBrakingDistanceSpeedThresholdConfigurationVariable = null;
            constantBrakingDistanceStoppingDistanceConfigurationVariable = null;
            controlTheoryDynamicPeriodeDurationConfigurationVariable = null;
            controlTheoryDynamicPeriodeMaximumDurationConfigurationVariable = null;
            controlTheoryDynamicPeriodeMaximumSpeedConfigurationVariable = null;
            controlTheoryDynamicPeriodeMinimumSpeedConfigurationVariable = null;
            controlTheoryMeasurementGapEMFConfigurationVariable = null;
            controlTheoryOffsetConfigurationVariable = null;
            controlTheoryPIDConstantDConfigurationVariable = null;
            controlTheoryPIDConstantIConfigurationVariable = null;
            controlTheoryPIDConstantPConfigurationVariable = null;
            couplingPwmHoldingConfigurationVariable = null;
            couplingRepeatConfigurationVariable = null;
            couplingTimeActivatingConfigurationVariable = null;
            couplingTimeBreakConfigurationVariable = null;
            couplingTimeHoldingConfigurationVariable = null;
            energySavingLampEffectBrightnessConfigurationVariable = null;
            energySavingLampEffectOnTimeConfigurationVariable = null;
            fadeEffectTimeConfigurationVariable = null;
            isAbcLeftTrackPositivConfigurationVariable = null;
            isAbcRightTrackPositivConfigurationVariable = null;
            isConstantBrakingDistanceActivatingAbcConfigurationVariable = null;
            isConstantBrakingDistanceActivatingDccConfigurationVariable = null;
            isConstantBrakingDistanceActivatingDcConfigurationVariable = null;
            isConstantBrakingDistanceActivatingSpeed0ConfigurationVariable = null;
            isControlTheoryDynamicPeriodeEnabledConfigurationVariable = null;
            isControlTheoryEnabledConfigurationVariable = null;
            isControlTheorySXEnabledConfigurationVariable = null;
            isDcBrakeContrariwiseDirectionConfigurationVariable = null;
            isDcBrakeInDirectionConfigurationVariable = null;
            isFireboxesFlickerMaxBrightnessConfigurationVariable = null;
            isIntellimaticEnabledConfigurationVariable = null;
            isManipulateSusiFunction22ConfigurationVariable = null;
            isManipulateSusiFunction23ConfigurationVariable = null;
            isManipulateSusiFunction24ConfigurationVariable = null;
            isManipulateSusiFunction25ConfigurationVariable = null;
            isManipulateSusiFunction26ConfigurationVariable = null;
            isManipulateSusiFunction27ConfigurationVariable = null;
            isManipulateSusiFunction28ConfigurationVariable = null;
            isMfxEnabledConfigurationVariable = null;
            isMotorolaEnabled12_3ConfigurationVariable = null;
            isRailcomEnabledConfigurationVariable = null;
            isSelectrixEnabledConfigurationVariable = null;
            lissyCategoryConfigurationVariable = null;
            mfxLocomotiveIcon347ConfigurationVariable = null;
            mfxLocomotiveIcon348ConfigurationVariable = null;
            mfxLocomotiveIcon349ConfigurationVariable = null;
            mfxLocomotiveIcon350ConfigurationVariable = null;
            motorolaAddress2ConfigurationVariable = null;
            motorolaAddress3ConfigurationVariable = null;
            motorolaAddress4ConfigurationVariable = null;
            neonLightFlashCountConfigurationVariable = null;
            neonLightFlashTimeConfigurationVariable = null;
            powerLostDataTimeoutConfigurationVariable = null;
            railComLocomotiveIcon257ConfigurationVariable = null;
            railComLocomotiveIcon258ConfigurationVariable = null;
            railComLocomotiveIcon259ConfigurationVariable = null;
            railComLocomotiveIcon260ConfigurationVariable = null;
            railComLocomotiveNameConfigurationVariable = null;
            servo1PositionAConfigurationVariable = null;
            servo1PositionBConfigurationVariable = null;
            servo1SpeedConfigurationVariable = null;
            servo2PositionAConfigurationVariable = null;
            servo2PositionBConfigurationVariable = null;
            servo2SpeedConfigurationVariable = null;
            servoConnectorConfigurationVariable = null;
            shuntingTangoSpeedConfigurationVariable = null;
            shuntingTangoTimePullConfigurationVariable = null;
            shuntingTangoTimePushConfigurationVariable = null;
            smokeUnitLoadThresholdConfigurationVariable = null;
            smokeUnitPwmDrivingModeConfigurationVariable = null;
            smokeUnitPwmIdleModeConfigurationVariable = null;
            smokeUnitWaitingTime130_0TimeConfigurationVariable = null;
            smokeUnitWaitingTime130_1TimeConfigurationVariable = null;
            smokeUnitWaitingTime130_2TimeConfigurationVariable = null;
            smokeUnitWaitingTime130_3TimeConfigurationVariable = null;
            smokeUnitWaitingTime130_4TimeConfigurationVariable = null;
            smokeUnitWaitingTime130_5TimeConfigurationVariable = null;
            smokeUnitWaitingTime130_6TimeConfigurationVariable = null;
            smokeUnitWaitingTime130_7TimeConfigurationVariable = null;
            smokeUnitStartingTimeConfigurationVariable = null;
            susiConnectorsAsLogicInputsConfigurationVariable = null;
            useHighPwmFrequencyConfigurationVariable = null;
            useSusiConnectorsAsLogicOutputsConfigurationVariable = null;
            useSusiConnectorsAsServosConfigurationVariable = null;

            return true;
        }
        public virtual bool CanResetAdvancedSettings => true;
        /// <summary>
        /// Builds a new list on each access: the decoder's four own reset keys first, followed by
        /// whatever keys the loco processor offers.
        /// </summary>
        public virtual string[] ResetAvailableAdvancedSettings
        {
            get
            {
                List<string> result = new List<string>();

                result.AddRange(new string[]
                    {
                        "resetAdvancedCvBasis",
                        "resetAdvancedCvRailcom",
                        "resetAdvancedCvFunctionMapping",
                        "resetAdvancedCvBlinkGenerators"
                    });
                result.AddRange(LocoProcessor.ResetAvailableAdvancedSettings);

                return result.ToArray();
            }
        }
    }
}
