/*
 * Identifies, models and caches the state of a DCC vehicle decoder reached through a command
 * station. Detection probes a locomotive through a temporary decoder, using RailCom, XPoM, SUSI
 * and plain CV reads. It then looks up a decoder model by the IDs it read and replaces the
 * temporary object with a concrete subclass picked by the model's class and manufacturer key. CV
 * values live in one dictionary keyed by page, bank and index (or SUSI bank and index). Each entry
 * holds a decoder value, a changed value and a default, while ConfigurationVariable objects are
 * matched by page, bank, index and type. Serial, assembly date, article number and version are
 * built lazily from bank-255 CVs and cached; the serial links the decoder to a stored record of
 * connector, function and sound-slot names. Collection and item events from connectors, functions
 * and CVs are re-raised as the decoder's own events.
 */
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.EventArgs;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrilaTor.Models.Cars;
using DecoderModel = BrilaTor.Models.DataStore.DecoderModel;
using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;

namespace BrilaTor.Models.Abstracts
{
    /// <summary>
    /// Shared base for decoder models. Its constructors are protected, so instances come from
    /// subclasses such as UnknowDecoder, although the class is not declared abstract. A decoder is
    /// bound either to a car or to an accessory, depending on which constructor ran. Many members
    /// (RailCom detection, refresh, the track writes, the product lookups) dereference Car, so they
    /// only work in the car case. Property notifications go through SetProperty and
    /// OnPropertyChanged at the end of the class.
    /// </summary>
    public class iDecoder : INotifyPropertyChanged, BrilaTor.Interfaces.Decoder.IDecoder, BrilaTor.Interfaces.Decoder.IHasDecoderConnector, BrilaTor.Interfaces.Decoder.ISolderaArticleInformation
    {
        /// <summary>
        /// Cache for Serial, built from CVs 265–268 of page 0, bank 255. Null means not built yet,
        /// or read as zero. SetSerial can fill it without any CV access.
        /// </summary>
        private uint? serial;
        /// <summary>
        /// Cache for AssembledDate. It stays null while the four timestamp CVs read as zero, so
        /// every access then repeats the reads.
        /// </summary>
        private DateTime? assembledDate;
        /// <summary>
        /// Cached article number as decimal digits without leading zeros. Null makes the
        /// SolderaArticleNumber getter rebuild it from CVs 315–318 and repeat the product lookups
        /// on every access until a number is found.
        /// </summary>
        private string solderaArticleNumber;
        /// <summary>
        /// Cached article version. Once it has a value, even 0, the getter no longer reads CVs 319
        /// and 320; SetSolderaArticleVersion replaces it.
        /// </summary>
        private int? solderaArticleVersion;
        private SolderaProductInformation solderaArticleInformation;
        /// <summary>
        /// Set just before the blocking lookup in SolderaArticleInformation, so a lookup that finds
        /// nothing is not repeated. SetSolderaArticleNumber clears it.
        /// </summary>
        private bool hasSolderaArticleInformationLookedUp;
        private DecoderModel model;
        private byte[] manufacturer;
        private byte[] firmwareVersion;
        private iCar car;
        private ObservableCollection<Connector> connectors;
        private eConnectorPlug connectorPlug;
        /// <summary>
        /// Set at the start of DetectIsSupportingRailcom, so the probe runs once per object, even
        /// when its reads throw; later calls return the stored IsSupportingRailcom.
        /// </summary>
        private bool hasDetectIsSupportingRailcom;
        /// <summary>
        /// Backing field for IsConfigurationVariablesUpdating. Setting the property to false raises
        /// one ConfigurationVariableValueChanged with empty arguments.
        /// </summary>
        private bool configurationVariablesUpdating;
        private ObservableCollection<Function> functions;
        private ObservableCollection<FunctionMapping> functionMappings;
        /// <summary>
        /// Non-null while the timer started by StartSimulation runs. The timer callback sets it
        /// back to null when it finds cancellation requested, so the next StartSimulation starts a
        /// new timer.
        /// </summary>
        private CancellationTokenSource simulationCancellationTokenSource;
        private bool isDriveLock;
        /// <summary>
        /// Stored record for this decoder's serial. LoadConfigurationVariableFromDataStore fetches
        /// it; StoreDecoderDetails and ResetDecoderDetails create it when the serial is non-zero.
        /// Connectors_CollectionChanged reads names from it for newly added connectors.
        /// </summary>
        protected DataStore.Decoder dataStore;

        #region Public CreateDecoder Methods
        /// <summary>
        /// Builds the decoder object for a locomotive by probing it. The order is: RailCom check,
        /// body information via XPoM, CVs 7, 8 and 257–264 to find a model, then a class switch
        /// that creates the concrete type. Cancellation is only polled between steps; cts is never
        /// passed to a read. A cancelled run returns the temporary decoder as it stands.
        /// Precondition: car.CommandStation must be a DrateViaProgrammer, because the casts in
        /// the XPoM read and in DetectIsSupportingRailcom are not checked.
        /// </summary>
        public static async Task<iDecoder> DetectDecoder(iCar car, ushort address, CancellationTokenSource cts = null)
        {
            // All probing goes through a throwaway UnknowDecoder attached to a new Locomotive
            // built from the car's command station and Id. Every ConfigurationVariable created
            // below belongs to that temporary object, not to the decoder the car already holds.
            iDecoder tmpDecoder = new Models.Decoders.UnknowDecoder(new Locomotive(car.CommandStation, car.Id));
            tmpDecoder.Address = address;
            // With this flag on, the Manufacturer and FirmwareVersion getters read CVs 8 and 7 on
            // first access. The XPoM branch depends on this: when it finds a model, the explicit
            // reads of CVs 7 and 8 below are skipped, and the class switch still copies both
            // values from the lazy getters.
            tmpDecoder.AutomaticReadConfigurationVariable = true;
            // The RailCom result gates the XPoM body probe right below. The same call also sets
            // IsSupportingXPom, which the class switch later copies onto XP5_1 decoders.
            await tmpDecoder.DetectIsSupportingRailcom();
            DecoderModel model = null;
            // Lokdecoder Gehäuseerkennung durch den Decoder
            if (tmpDecoder.IsSupportingRailcom)
            {
                try
                {
                    // One XPoM read at address 0 of index 16, page 255, bank 9. Of the returned
                    // bytes, index 3 must match the confirmation value, index 1 is the sound flag
                    // (exactly 1 means sound) and index 2 is the connector code decoded by the
                    // switch below.
                    KeyValuePair<byte, byte[]> data = await (car.CommandStation as DrateViaProgrammer).DccConfigurationVariableXPomModeRead(0, 255, 9, 16);
                    if (data.Value[3] == 51) // Wert der Bestätigung
                    {
                        bool isSound = data.Value[1] == 1;
                        bool isWithoutBodyModel = false;
                        string connector = string.Empty;
                        // Connector code table. Example: code 3 gives "6621" when the sound flag
                        // is 1 and "662" otherwise. Codes 8–10 set a connector but also mark the
                        // decoder as having no body model, so no database lookup follows. An
                        // unlisted code leaves the connector empty. In both cases model stays null
                        // and the CV path runs.
                        switch (data.Value[2])
                        {
                            case 1: connector = "65822"; break;
                            case 2: connector = "65816"; break;
                            case 3: connector = isSound ? "6621" : "662"; break;
                            case 4: connector = "36511"; break;
                            case 8: connector = "65822"; isWithoutBodyModel = true; break;// PluX22, NEM 651 Nummer bekannt - Decoder ohne Gehäuse
                            case 9: connector = "65816"; isWithoutBodyModel = true; break;// PluX16, NEM 651 Nummer bekannt - Decoder ohne Gehäuse
                            case 10: connector = "662"; isWithoutBodyModel = true; break; // 8-polig nach NEM 662 - Decoder ohne Gehäuse
                        }
                        if (!string.IsNullOrEmpty(connector) && !isWithoutBodyModel)
                        {
                            // Takes the first stored model of class XP5_1 whose Socket equals the
                            // decoded connector and whose sound feature equals the sound flag. No
                            // row leaves model null, and detection falls through to the CV-based
                            // identification.
                            var foundModel = await App.Database.Table<DecoderModel>().Where(decoderModel => decoderModel.Class == "XP5_1" && decoderModel.Socket == connector && decoderModel.HasFeatureSolderaSound == isSound).FirstOrDefaultAsync();
                            if (foundModel != null)
                            {
                                model = foundModel;
                            }
                        }
                    }
                }
                catch (Exception) { }
            }

            // Gehäuse (alter) oder von Adresse ausgehend Lokdecodertypenerkennung
            if (model == null)
            {
                if (cts != null && cts.IsCancellationRequested)
                {
                    return tmpDecoder;
                }
                // CVs 7 and 8 of page 0, bank 0 are stored as one-byte arrays. An unread value
                // becomes 0 through GetValueOrDefault. Such a decoder fails the 0x55 manufacturer
                // test further down and ends up as UnknowDecoder unless CV 257 yields a model.
                tmpDecoder.FirmwareVersion = new byte[] { new ConfigurationVariable(tmpDecoder, 0, 0, 7).Value.GetValueOrDefault() };
                if (cts != null && cts.IsCancellationRequested)
                {
                    return tmpDecoder;
                }
                tmpDecoder.Manufacturer = new byte[] { new ConfigurationVariable(tmpDecoder, 0, 0, 8).Value.GetValueOrDefault() };
                if (cts != null && cts.IsCancellationRequested)
                {
                    return tmpDecoder;
                }

                // CV 257 of page 0, bank 255 is the gate. Only a value above zero leads to reading
                // 258–264 and the ID-based model lookup. Zero or no value takes the else branch,
                // where the manufacturer and firmware test decides.
                ConfigurationVariable cv0_255_257 = new ConfigurationVariable(tmpDecoder, 0, 255, 257);
                if (cts != null && cts.IsCancellationRequested)
                {
                    return tmpDecoder;
                }
                if (cv0_255_257.Value > 0)
                {
                    ConfigurationVariable cv0_255_258 = new ConfigurationVariable(tmpDecoder, 0, 255, 258);
                    await cv0_255_258.Read();
                    if (cts != null && cts.IsCancellationRequested)
                    {
                        return tmpDecoder;
                    }
                    ConfigurationVariable cv0_255_259 = new ConfigurationVariable(tmpDecoder, 0, 255, 259);
                    await cv0_255_259.Read();
                    if (cts != null && cts.IsCancellationRequested)
                    {
                        return tmpDecoder;
                    }
                    ConfigurationVariable cv0_255_260 = new ConfigurationVariable(tmpDecoder, 0, 255, 260);
                    await cv0_255_260.Read();
                    if (cts != null && cts.IsCancellationRequested)
                    {
                        return tmpDecoder;
                    }
                    ConfigurationVariable cv0_255_261 = new ConfigurationVariable(tmpDecoder, 0, 255, 261);
                    await cv0_255_261.Read();
                    if (cts != null && cts.IsCancellationRequested)
                    {
                        return tmpDecoder;
                    }
                    ConfigurationVariable cv0_255_262 = new ConfigurationVariable(tmpDecoder, 0, 255, 262);
                    await cv0_255_262.Read();
                    if (cts != null && cts.IsCancellationRequested)
                    {
                        return tmpDecoder;
                    }
                    ConfigurationVariable cv0_255_263 = new ConfigurationVariable(tmpDecoder, 0, 255, 263);
                    await cv0_255_263.Read();
                    if (cts != null && cts.IsCancellationRequested)
                    {
                        return tmpDecoder;
                    }
                    ConfigurationVariable cv0_255_264 = new ConfigurationVariable(tmpDecoder, 0, 255, 264);
                    await cv0_255_264.Read();
                    if (cts != null && cts.IsCancellationRequested)
                    {
                        return tmpDecoder;
                    }
                    // The eight ID bytes become two eight-digit uppercase hex keys: CVs 257–260
                    // form the manufacturer key and 261–264 the model key, the same pair
                    // StoreDecoderDetails saves. Example: bytes 1, 10, 0, 0 give "010A0000". Any
                    // unread CV contributes "00", and a key with no stored model leaves model
                    // null.
                    model = await DecoderModel.GetDecoderModel($"{cv0_255_257.Value.GetValueOrDefault():X2}{cv0_255_258.Value.GetValueOrDefault():X2}{cv0_255_259.Value.GetValueOrDefault():X2}{cv0_255_260.Value.GetValueOrDefault():X2}", $"{cv0_255_261.Value.GetValueOrDefault():X2}{cv0_255_262.Value.GetValueOrDefault():X2}{cv0_255_263.Value.GetValueOrDefault():X2}{cv0_255_264.Value.GetValueOrDefault():X2}");
                    if (model != null)
                    {
                        // An ID match of class XP5_1 is refined by its connector. CVs 276, 274 and
                        // 275 of page 255, bank 9 act as confirmation byte, sound flag and
                        // connector code, decoded with the same table as the XPoM probe. Without a
                        // confirmed, body-holding match, the ID-based model stays.
                        if (model.Class.Equals("XP5_1"))
                        {
                            if (car.CommandStation is Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                            {
                                try
                                {
                                    ConfigurationVariable cv255_9_276 = new ConfigurationVariable(tmpDecoder, 255, 9, 276);
                                    await cv255_9_276.Read();
                                    if (cv255_9_276.Value == 51)
                                    {
                                        ConfigurationVariable cv255_9_cv255_9_274 = new ConfigurationVariable(tmpDecoder, 255, 9, 274);
                                        await cv255_9_cv255_9_274.Read();
                                        ConfigurationVariable cv255_9_cv255_9_275 = new ConfigurationVariable(tmpDecoder, 255, 9, 275);
                                        await cv255_9_cv255_9_275.Read();
                                        bool isSound = cv255_9_cv255_9_274.Value == 1;
                                        bool isWithoutBodyModel = false;
                                        string connector = string.Empty;
                                        switch (cv255_9_cv255_9_275.Value)
                                        {
                                            case 1: connector = "65822"; break;
                                            case 2: connector = "65816"; break;
                                            case 3: connector = isSound ? "6621" : "662"; break;
                                            case 4: connector = "36511"; break;
                                            case 8: connector = "65822"; isWithoutBodyModel = true; break;// PluX22, NEM 651 Nummer bekannt - Decoder ohne Gehäuse
                                            case 9: connector = "65816"; isWithoutBodyModel = true; break;// PluX16, NEM 651 Nummer bekannt - Decoder ohne Gehäuse
                                            case 10: connector = "662"; isWithoutBodyModel = true; break; // 8-polig nach NEM 662 - Decoder ohne Gehäuse
                                        }
                                        if (!string.IsNullOrEmpty(connector) && !isWithoutBodyModel)
                                        {
                                            var foundModel = await App.Database.Table<DecoderModel>().Where(decoderModel => decoderModel.Class == "XP5_1" && decoderModel.Socket == connector && decoderModel.HasFeatureSolderaSound == isSound).FirstOrDefaultAsync();
                                            if (foundModel != null)
                                            {
                                                model = foundModel;
                                            }
                                        }
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                        else if (!string.IsNullOrEmpty(model.ModelAsSound))
                        {
                            var tmpSoundDecoder = new Models.Decoders.UnknowSusiDecoder(car);
                            tmpSoundDecoder.AutomaticReadConfigurationVariable = true;
                            ConfigurationVariableSusi cvX = new ConfigurationVariableSusi(tmpSoundDecoder, 0, 1021, 0);
                            await cvX.Write();
                            cvX = new ConfigurationVariableSusi(tmpSoundDecoder, 0, 900, 0);
                            await cvX.Read();
                            if (cvX.Value > 0)
                            {
                                model = await DecoderModel.GetDecoderModel("A2000000", model.ModelAsSound);
                            }
                        }
                    }
                }
                else
                {
                    if (cts != null && cts.IsCancellationRequested)
                    {
                        return tmpDecoder;
                    }
                    // Fallback when CV 257 gave nothing: only a decoder whose CV 8 reads 0x55 and
                    // whose CV 7 reads below 10 gets a model. The model is picked by whether CV 14
                    // yields a decoder value. Every other decoder keeps model null and is rebuilt
                    // as UnknowDecoder after the switch.
                    if (tmpDecoder.Manufacturer[0] == 0x55 && tmpDecoder.FirmwareVersion[0] < 10)
                    {
                        ConfigurationVariable cv0_255_264 = new ConfigurationVariable(tmpDecoder, 14);
                        await cv0_255_264.Read();
                        tmpDecoder.AutomaticReadConfigurationVariable = true;
                        if (cv0_255_264.DecoderValue.HasValue)
                        {
                            model = await DecoderModel.GetDecoderModel("A2000000", "380C3C29");
                        }
                        else
                        {
                            model = await DecoderModel.GetDecoderModel("A2000000", "2E151429");
                        }
                    }
                }
            }
            if (cts != null && cts.IsCancellationRequested)
            {
                return tmpDecoder;
            }
            if (model != null)
            {
                // These four values are saved before the switch because each case replaces
                // tmpDecoder with a new instance that starts without them. Manufacturer and
                // firmware are restored on any non-null result; the RailCom and XPoM flags only in
                // the XP5_1 case.
                bool IsSupportingRailcom = tmpDecoder.IsSupportingRailcom;
                bool IsSupportingXPom = tmpDecoder.IsSupportingXPom;
                byte[] manufacturer = tmpDecoder.Manufacturer;
                byte[] firmwareVersion = tmpDecoder.FirmwareVersion;
                // The class name picks the family, then the manufacturer key picks the type.
                // Example: an IntelliDrive2 class with key "A2000000", no sound feature and model
                // "240C3229" gets the SUSI probe and a DrateViaDecoder4_1_G; the same key with any
                // other non-sound model gives DrateViaDecoder4_1. An unlisted class, or an
                // IntelliDrive2 model with another key, leaves the temporary UnknowDecoder for the
                // rebuild below.
                switch (model.Class)
                {
                    case "IntelliDrive2":
                    case "IntelliDrive2small":
                    case "IntelliDrive2large":
                    case "IntelliDrive2LowVoltage":
                    case "IntelliDrive2smallLowVoltage":
                    case "IntelliDrive2largeLowVoltage":
                    case "IntelliDrive2FD":
                        switch (model.Manufacturer)
                        {
                            case "55000000":
                                tmpDecoder = new ZendalixIntelliDrive(car, model);
                                break;
                            case "A2000000":
                                if (model.HasFeatureSolderaSound)
                                {
                                    tmpDecoder = new DrateViaDecoder4_1Sound(car, model);
                                }
                                else
                                {
                                    // These three model keys get the same SUSI probe. Whether CV
                                    // 900 read above zero is passed to DrateViaDecoder4_1_G.
                                    if (model.Model.Equals("240C3229") || model.Model.Equals("25170A29") || model.Model.Equals("25180A29"))
                                    {
                                        var tmpSoundDecoder = new Models.Decoders.UnknowSusiDecoder(car);
                                        tmpSoundDecoder.AutomaticReadConfigurationVariable = true;
                                        ConfigurationVariableSusi cvX = new ConfigurationVariableSusi(tmpSoundDecoder, 0, 1021, 0);
                                        await cvX.Write();
                                        cvX = new ConfigurationVariableSusi(tmpSoundDecoder, 0, 900, 0);
                                        await cvX.Read();
                                        // The last constructor argument is true when SUSI CV 900
                                        // read above zero after the 1021 write; an unread value
                                        // compares as false.
                                        tmpDecoder = new DrateViaDecoder4_1_G(car, model, null, (cvX.Value > 0));
                                    }
                                    else
                                    {
                                        tmpDecoder = new DrateViaDecoder4_1(car, model);
                                    }
                                }
                                break;
                        }
                        break;
                    case "IntelliDriveFD":

                        // The flag passed here is true only for model key "2E151429". That is the
                        // key the CV 14 fallback chooses when CV 14 has no decoder value, and it
                        // matches the rebuild further down, which passes true when CV 14 reads
                        // null.
                        tmpDecoder = new SolderaFunctionDecoder56124(car, null, model.Model.Equals("2E151429"));
                        break;
                    case "XP5_1":
                    case "IntelliDrive2ERR":
                        // Socket "36511" selects the G variant. Every other socket, including one
                        // set by the connector refinement above, gives DrateViaDecoderXP5_1.
                        if (model.Socket.Equals("36511"))
                        {
                            tmpDecoder = new DrateViaDecoderXP5_1G(car, model);
                        }
                        else
                        {
                            tmpDecoder = new DrateViaDecoderXP5_1(car, model);
                        }
                        tmpDecoder.IsSupportingRailcom = IsSupportingRailcom;
                        tmpDecoder.IsSupportingXPom = IsSupportingXPom;
                        break;
                }
                if (tmpDecoder != null)
                {
                    tmpDecoder.Manufacturer = manufacturer;
                    tmpDecoder.FirmwareVersion = firmwareVersion;
                }
            }
            if (cts != null && cts.IsCancellationRequested)
            {
                return tmpDecoder;
            }
            // If the decoder is still unknown, it is rebuilt for the real car. It becomes either
            // SolderaFunctionDecoder56124 or a fresh UnknowDecoder carrying the RailCom and XPoM
            // flags. A model found earlier is kept.
            if (tmpDecoder is UnknowDecoder)
            {
                tmpDecoder.ConnectorPlug = eConnectorPlug.Cable;
                bool IsSupportingRailcom = tmpDecoder.IsSupportingRailcom;
                bool IsSupportingXPom = tmpDecoder.IsSupportingXPom;
                // Same manufacturer and firmware test as the fallback. Here CV 14 is read again
                // through the two-argument constructor, and a null value passes true. When the
                // XPoM branch skipped the explicit CV 8 read, Manufacturer comes from the lazy
                // getter at this point.
                if (tmpDecoder.Manufacturer[0] == 0x55 && tmpDecoder.FirmwareVersion[0] < 10)
                {
                    var cv_14 = new ConfigurationVariable(tmpDecoder, 14, 0);
                    await cv_14.Read();
                    tmpDecoder = new SolderaFunctionDecoder56124(car, null, (cv_14.Value == null));
                }
                else
                {
                    // Any other unidentified decoder becomes a fresh UnknowDecoder bound to the
                    // real car rather than the temporary Locomotive. The RailCom and XPoM flags
                    // from the probe are set on it again.
                    tmpDecoder = new UnknowDecoder(car);
                    tmpDecoder.IsSupportingRailcom = IsSupportingRailcom;
                    tmpDecoder.IsSupportingXPom = IsSupportingXPom;
                }
                if (model != null)
                {
                    tmpDecoder.Model = model;
                }
            }
            if (cts != null && cts.IsCancellationRequested)
            {
                return tmpDecoder;
            }
            // A serial already known on the car's current decoder is handed over through
            // SetSerial. That fills the cache, so Serial on the new object does not read CVs
            // 265–268. A decoder whose serial is null is skipped.
            if (car.Decoder != null)
            {
                if (car.Decoder.Serial != null)
                {
                    tmpDecoder.SetSerial(car.Decoder.Serial.Value);
                }
            }
            // Newly constructed decoders start with Address 0, so the probed address is set last
            // on whichever object is returned.
            tmpDecoder.Address = address;
            return tmpDecoder;
        }
        #endregion

        #region Writes
        /// <summary>
        /// Writes each regular CV flagged IsValueChanged, one after another in list order. For
        /// decoders implementing ISusi it then writes the flagged SUSI CVs. Write results are not
        /// inspected and the method returns true; an exception from a write ends the loop and
        /// propagates to the caller.
        /// </summary>
        public async Task<bool> WriteChangedConfigurationVariables()
        {
            for (int i = 0; i < ConfigurationVariables.Count; i++)
            {
                if (ConfigurationVariables[i].IsValueChanged)
                {
                    await ConfigurationVariables[i].Write();
                }
            }
            if (this is BrilaTor.Interfaces.Decoder.ISusi)
            {
                for (int i = 0; i < (this as BrilaTor.Interfaces.Decoder.ISusi).SusiConfigurationVariables.Count; i++)
                {
                    if ((this as BrilaTor.Interfaces.Decoder.ISusi).SusiConfigurationVariables[i].IsValueChanged)
                    {
                        await (this as BrilaTor.Interfaces.Decoder.ISusi).SusiConfigurationVariables[i].Write();
                    }
                }
            }
            return true;
        }
        #endregion

        #region Public Detect and Init Methods
        public static iDecoder DetectDecoder(iAccessory accessory)
        {
            iDecoder tmpDecoder = new UnknowDecoder(accessory);

            var cv7 = new ConfigurationVariable(tmpDecoder, 7, 0);
            AsyncHelpers.RunSync(async () => { return await cv7.Read(); });

            var cv8 = new ConfigurationVariable(tmpDecoder, 7, 0);
            AsyncHelpers.RunSync(async () => { return await cv8.Read(); });

            return new UnknowDecoder(accessory);
        }

        /// <summary>
        /// Adds named entries for CVs 1–96 and for CVs 315–320 of page 0, bank 255, each with
        /// display name, help text, default and type. Several entries share one CV number and
        /// differ only by type: CV 12 has seven, CV 33 eight. HasConfigurationVariable and
        /// GetConfigurationVariable tell them apart by that type, so a lookup must pass the type
        /// used here. The block is skipped when a Byte8 entry for page 0, bank 0, index 1 exists.
        /// </summary>
        public static void InitializeInitNmraConfigurationVariables(iDecoder decoder)
        {
            if (!decoder.HasConfigurationVariable(0, 0, 1))
            {
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 1, "Adresse der Lok", "DCC: 1 - 127 \n Motorola: 1 - 80", 3, eConfigurationVariableType.Address));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 2, "Start-Spannung", "Definiert die Fahrspannung, die bei niedrigster Fahrstufe am Motor anliegt.", 1, eConfigurationVariableType.Voltage));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 3, "Beschleunigungsrate", "Definiert die Länge der Wartezeit, die beim Beschleunigen jeweils vor dem Hochschalten zur nächst höheren Fahrstufe vergeht.", 5, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 4, "Bremsrate", "Definiert die Länge der Wartezeit, die beim Bremsen jeweils vor dem Herunterschalten zur nächst niedrigen Fahrstufe vergeht.", 5, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 5, "Maximale Spannung", "Definiert die Fahrspannung, die bei höchster Fahrstufe am Motor anliegt. (muss größer als CV 2 sein)", 48, eConfigurationVariableType.Byte8));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 6, "Mittlere Spannung", "Definiert die Fahrspannung, die bei mittlerer Fahrstufe am Motor anliegt. (muss größer als CV 2 und kleiner als CV 5 sein)", 24, eConfigurationVariableType.Byte8));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 7, "Softwareversion", "(Der verwendete Prozessor kann upgedatet werden)", 0, eConfigurationVariableType.Manufacturer));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 8, "Herstellerkennung Decoderreset", "Werte wie in CV 59", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 9, "PWM-Periode", "Die am Motor anliegende Spannung wird durch eine Pulsweitenmodulation (Ein- und Ausschalten der Maximal-Spannung) erzeugt. ", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 11, "Maximalzeit ohne Datenempfang", "", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 12, "Zulässige Betriebsarten", "DC (Analogbetrieb Gleichstrom)", 0xFF, eConfigurationVariableType.DCC));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 12, "Zulässige Betriebsarten", "Funksteuerung", 0xFF, eConfigurationVariableType.Wireless));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 12, "Zulässige Betriebsarten", "DCC (Digitalbetrieb)", 0xFF, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 12, "Zulässige Betriebsarten", "Selectrix (Digitalbetrieb)", 0xFF, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 12, "Zulässige Betriebsarten", "AC (Analogbetrieb Wechselstrom)", 0xFF, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 12, "Zulässige Betriebsarten", "Motorola (Digitalbetrieb)", 0xFF, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 12, "Zulässige Betriebsarten", "mfx (Digitalbetrieb)", 0xFF, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 13, "Alternative Betriebsart-F1", "", 0, eConfigurationVariableType.All));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 13, "Alternative Betriebsart-F2", "", 0, eConfigurationVariableType.AllExceptDC));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 13, "Alternative Betriebsart-F3", "", 0, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 13, "Alternative Betriebsart-F4", "", 0, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 13, "Alternative Betriebsart-F5", "", 0, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 13, "Alternative Betriebsart-F6", "", 0, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 13, "Alternative Betriebsart-F7", "", 0, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 13, "Alternative Betriebsart-F8", "", 0, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 14, "Alternative Betriebsart-F0-Vorwärts", "", 0x01, eConfigurationVariableType.All));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 14, "Alternative Betriebsart-F0-Rückwärts", "", 0x01, eConfigurationVariableType.AllExceptDC));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 14, "Alternative Betriebsart-F9", "", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 14, "Alternative Betriebsart-F10", "", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 14, "Alternative Betriebsart-F11", "", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 14, "Alternative Betriebsart-F12", "", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 15, "Decodersperre Check", "Sperr-Schlüssel zur Überprüfung ", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 16, "Decodersperre Id", "Id des Decoders", 0, eConfigurationVariableType.SpeedLevel));
                // Defaults 199 for CV 17 and 208 for CV 18 decode through ConvertLongAddress to
                // long address 2000: (199 − 192) × 256 + 208.
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 17, "Lange Lokadresse - Höherwertiges Byte", "", 199, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 18, "Lange Lokadresse - Niederwertiges Byte", "", 208, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 19, "Consist-Adresse", "Definiert die alternative (zweite Adresse) des Decoders. ", 0, eConfigurationVariableType.Address));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 19, "Consist-Richtung", "Die Richtung innerhalb der Mehrfachtraktion normal ist (0) oder invertiert (1).", 0, eConfigurationVariableType.Direction));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 21, "Consist-F1", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.Function));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 21, "Consist-F2", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 21, "Consist-F3", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 21, "Consist-F4", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 21, "Consist-F5", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 21, "Consist-F6", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 21, "Consist-F7", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 21, "Consist-F8", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 22, "Consist-F0-Vorwärts", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.Function));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 22, "Consist-F0-Rückwärts", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 22, "Consist-F9", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 22, "Consist-F10", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 22, "Consist-F11", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 22, "Consist-F12", "Decoder reagiert auf F0 an der Consist-Adresse.", 0, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 23, "Justieren Beschleunigen", " (Value * 0.896) / (Anzahl der gewählten Fahrstufen) zum Wert in CV 3 addiert ", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 24, "Justieren Bremsen", " (Value * 0.896) / (Anzahl der gewählten Fahrstufen) zum Wert in CV 4 addiert ", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 27, "Automatisches Anhalten", "asymmetrischen DCC-Signal, positiv an der rechten Schiene", 0, eConfigurationVariableType.HaltA));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 27, "Automatisches Anhalten", "asymmetrischen DCC-Signal, positiv an der linken Schiene", 0, eConfigurationVariableType.HaltB));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 27, "Automatisches Anhalten", "Austastlücken in den Synchronbits codierten Haltsignal(HLU)", 0, eConfigurationVariableType.HaltC));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 27, "Automatisches Anhalten", "Gleichspannung, die einem Fahren in der entgegengesetzten Richtung entspricht", 0, eConfigurationVariableType.HaltE));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 27, "Automatisches Anhalten", "Gleichspannung, die einem Fahren in der gleichen Richtung entspricht", 0, eConfigurationVariableType.HaltF));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 28, "RailCom-Channel1", "RailCom Kanal 1 für selbständiges Adressen-Senden verwendet.", 0, eConfigurationVariableType.RailComChannel1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 28, "RailCom-Channel2", "RailCom  Kanal 2 für Daten-Senden verwendet. (Nur auf Aufforderung, z.B. CVs)", 0, eConfigurationVariableType.RailComChannel2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 28, "RailCom-Kanal", "0: feste Kanalbenutzung, 1: dynamische Kanalbenutzung", 0, eConfigurationVariableType.RailComChannel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 28, "RailCom-Plus", "Freigabe der railcom+ Funktionaltät im Dekoder.", 0, eConfigurationVariableType.RailComPlusActive));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 29, "Fahrtrichtung", "0: Fahrtrichtung normal, 1: Fahrtrichtung invertiert.", 0, eConfigurationVariableType.AdvancedConfiguration1Reverse));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 29, "Geschwindigkeitsstufen", "0: 14 speed steps, 1: 28 / 128 speed steps", 0, eConfigurationVariableType.AdvancedConfiguration1Steps));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 29, "Analogmodus", "0:Only DCC, 1: DCC and DC", 0, eConfigurationVariableType.AdvancedConfiguration1UseDC));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 29, "RailCom", "0: abgeschaltet, 1: eingeschaltet", 0, eConfigurationVariableType.AdvancedConfiguration1UseRailcom));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 29, "Alternative Geschwindigkeitslinie", "0: Geschwindigkeit gemäß CV2, CV5 und CV6; 1: Individuelle Kurve gemäß CV66-CV95", 0, eConfigurationVariableType.AdvancedConfiguration1AlternativeSpeedCurveInUse));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 29, "Adressmodus", "0: kurze Adresse in CV1, 1: lange Adresse in CV17-CV18", 0, eConfigurationVariableType.AdvancedConfiguration1LongAddressInUse));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 30, "Fehlerspeicher für Funktionsausgänge, Motor und Temperaturüberwachung", "1 = Fehler Fkt.- Ausgänge, 2 = Fehler Motor, 4 = Temperaturüberschreitung", 0, eConfigurationVariableType.Manufacturer));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 31, "1. Zeiger CV für CV-Bänke 0, 1, 8 0", "", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 32, "2. Zeiger CV für CV-Bänke 0,1,3,4,5,255 255", "", 255, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 33, "Einfaches Function Mapping F0 Vorwärtsfahrt", "AUX0F", 0x01, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 33, "Einfaches Function Mapping F0 Vorwärtsfahrt", "AUX0R", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 33, "Einfaches Function Mapping F0 Vorwärtsfahrt", "AUX1", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 33, "Einfaches Function Mapping F0 Vorwärtsfahrt", "AUX2", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 33, "Einfaches Function Mapping F0 Vorwärtsfahrt", "AUX3", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 33, "Einfaches Function Mapping F0 Vorwärtsfahrt", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 33, "Einfaches Function Mapping F0 Vorwärtsfahrt", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 33, "Einfaches Function Mapping F0 Vorwärtsfahrt", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 34, "Einfaches Function Mapping F0 Rückwärtsfahrt", "AUX0F", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 34, "Einfaches Function Mapping F0 Rückwärtsfahrt", "AUX0R", 0x01, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 34, "Einfaches Function Mapping F0 Rückwärtsfahrt", "AUX1", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 34, "Einfaches Function Mapping F0 Rückwärtsfahrt", "AUX2", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 34, "Einfaches Function Mapping F0 Rückwärtsfahrt", "AUX3", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 34, "Einfaches Function Mapping F0 Rückwärtsfahrt", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 34, "Einfaches Function Mapping F0 Rückwärtsfahrt", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 34, "Einfaches Function Mapping F0 Rückwärtsfahrt", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 35, "Einfaches Function Mapping F1", "AUX0F", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 35, "Einfaches Function Mapping F1", "AUX0R", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 35, "Einfaches Function Mapping F1", "AUX1", 0x01, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 35, "Einfaches Function Mapping F1", "AUX2", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 35, "Einfaches Function Mapping F1", "AUX3", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 35, "Einfaches Function Mapping F1", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 35, "Einfaches Function Mapping F1", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 35, "Einfaches Function Mapping F1", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 36, "Einfaches Function Mapping F2", "AUX0F", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 36, "Einfaches Function Mapping F2", "AUX0R", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 36, "Einfaches Function Mapping F2", "AUX1", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 36, "Einfaches Function Mapping F2", "AUX2", 0x01, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 36, "Einfaches Function Mapping F2", "AUX3", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 36, "Einfaches Function Mapping F2", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 36, "Einfaches Function Mapping F2", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 36, "Einfaches Function Mapping F2", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 37, "Einfaches Function Mapping F3", "AUX0F", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 37, "Einfaches Function Mapping F3", "AUX0R", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 37, "Einfaches Function Mapping F3", "AUX1", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 37, "Einfaches Function Mapping F3", "AUX2", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 37, "Einfaches Function Mapping F3", "AUX3", 0x01, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 37, "Einfaches Function Mapping F3", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 37, "Einfaches Function Mapping F3", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 37, "Einfaches Function Mapping F3", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 38, "Einfaches Function Mapping F4", "AUX2", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 38, "Einfaches Function Mapping F4", "AUX3", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 38, "Einfaches Function Mapping F4", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 38, "Einfaches Function Mapping F4", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 38, "Einfaches Function Mapping F4", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 38, "Einfaches Function Mapping F4", "AUX7", 0x01, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 38, "Einfaches Function Mapping F4", "AUX8", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 38, "Einfaches Function Mapping F4", "AUX9", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 39, "Einfaches Function Mapping F5", "AUX2", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 39, "Einfaches Function Mapping F5", "AUX3", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 39, "Einfaches Function Mapping F5", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 39, "Einfaches Function Mapping F5", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 39, "Einfaches Function Mapping F5", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 39, "Einfaches Function Mapping F5", "AUX7", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 39, "Einfaches Function Mapping F5", "AUX8", 0x01, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 39, "Einfaches Function Mapping F5", "AUX9", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 40, "Einfaches Function Mapping F6", "AUX2", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 40, "Einfaches Function Mapping F6", "AUX3", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 40, "Einfaches Function Mapping F6", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 40, "Einfaches Function Mapping F6", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 40, "Einfaches Function Mapping F6", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 40, "Einfaches Function Mapping F6", "AUX7", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 40, "Einfaches Function Mapping F6", "AUX8", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 40, "Einfaches Function Mapping F6", "AUX9", 0x01, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 41, "Einfaches Function Mapping F7", "AUX2", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 41, "Einfaches Function Mapping F7", "AUX3", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 41, "Einfaches Function Mapping F7", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 41, "Einfaches Function Mapping F7", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 41, "Einfaches Function Mapping F7", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 41, "Einfaches Function Mapping F7", "AUX7", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 41, "Einfaches Function Mapping F7", "AUX8", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 41, "Einfaches Function Mapping F7", "AUX9", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 42, "Einfaches Function Mapping F8", "AUX2", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 42, "Einfaches Function Mapping F8", "AUX3", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 42, "Einfaches Function Mapping F8", "AUX4", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 42, "Einfaches Function Mapping F8", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 42, "Einfaches Function Mapping F8", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 42, "Einfaches Function Mapping F8", "AUX7", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 42, "Einfaches Function Mapping F8", "AUX8", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 42, "Einfaches Function Mapping F8", "AUX9", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 43, "Einfaches Function Mapping F9", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 43, "Einfaches Function Mapping F9", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 43, "Einfaches Function Mapping F9", "AUX7", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 43, "Einfaches Function Mapping F9", "AUX8", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 43, "Einfaches Function Mapping F9", "AUX9", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 43, "Einfaches Function Mapping F9", "AUX10", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 43, "Einfaches Function Mapping F9", "AUX11", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 43, "Einfaches Function Mapping F9", "AUX12", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 44, "Einfaches Function Mapping F10", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 44, "Einfaches Function Mapping F10", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 44, "Einfaches Function Mapping F10", "AUX7", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 44, "Einfaches Function Mapping F10", "AUX8", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 44, "Einfaches Function Mapping F10", "AUX9", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 44, "Einfaches Function Mapping F10", "AUX10", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 44, "Einfaches Function Mapping F10", "AUX11", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 44, "Einfaches Function Mapping F10", "AUX12", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 45, "Einfaches Function Mapping F11", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 45, "Einfaches Function Mapping F11", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 45, "Einfaches Function Mapping F11", "AUX7", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 45, "Einfaches Function Mapping F11", "AUX8", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 45, "Einfaches Function Mapping F11", "AUX9", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 45, "Einfaches Function Mapping F11", "AUX10", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 45, "Einfaches Function Mapping F11", "AUX11", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 45, "Einfaches Function Mapping F11", "AUX12", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 46, "Einfaches Function Mapping F12", "AUX5", 0x00, eConfigurationVariableType.FunctionMappingF0AUX0));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 46, "Einfaches Function Mapping F12", "AUX6", 0x00, eConfigurationVariableType.FunctionMappingF0AUX1));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 46, "Einfaches Function Mapping F12", "AUX7", 0x00, eConfigurationVariableType.FunctionMappingF0AUX2));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 46, "Einfaches Function Mapping F12", "AUX8", 0x00, eConfigurationVariableType.FunctionMappingF0AUX3));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 46, "Einfaches Function Mapping F12", "AUX9", 0x00, eConfigurationVariableType.FunctionMappingF0AUX4));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 46, "Einfaches Function Mapping F12", "AUX10", 0x00, eConfigurationVariableType.FunctionMappingF0AUX5));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 46, "Einfaches Function Mapping F12", "AUX11", 0x00, eConfigurationVariableType.FunctionMappingF0AUX6));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 46, "Einfaches Function Mapping F12", "AUX12", 0x00, eConfigurationVariableType.FunctionMappingF0AUX7));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 66, "Geschwindigkeitskorrektur vorwärts", "", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 67, "Kennlinie Step 1", "Alternative Geschwindigkeitkennlinie. Fahrstufe 1", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 68, "Kennlinie Step 2", "Alternative Geschwindigkeitkennlinie. Fahrstufe 2", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 69, "Kennlinie Step 3", "Alternative Geschwindigkeitkennlinie. Fahrstufe 3", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 70, "Kennlinie Step 4", "Alternative Geschwindigkeitkennlinie. Fahrstufe 4", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 71, "Kennlinie Step 5", "Alternative Geschwindigkeitkennlinie. Fahrstufe 5", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 72, "Kennlinie Step 6", "Alternative Geschwindigkeitkennlinie. Fahrstufe 6", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 73, "Kennlinie Step 7", "Alternative Geschwindigkeitkennlinie. Fahrstufe 7", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 74, "Kennlinie Step 8", "Alternative Geschwindigkeitkennlinie. Fahrstufe 8", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 75, "Kennlinie Step 9", "Alternative Geschwindigkeitkennlinie. Fahrstufe 9", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 76, "Kennlinie Step 10", "Alternative Geschwindigkeitkennlinie. Fahrstufe 10", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 77, "Kennlinie Step 11", "Alternative Geschwindigkeitkennlinie. Fahrstufe 11", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 78, "Kennlinie Step 12", "Alternative Geschwindigkeitkennlinie. Fahrstufe 12", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 79, "Kennlinie Step 13", "Alternative Geschwindigkeitkennlinie. Fahrstufe 13", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 80, "Kennlinie Step 14", "Alternative Geschwindigkeitkennlinie. Fahrstufe 14", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 81, "Kennlinie Step 15", "Alternative Geschwindigkeitkennlinie. Fahrstufe 15", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 82, "Kennlinie Step 16", "Alternative Geschwindigkeitkennlinie. Fahrstufe 16", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 83, "Kennlinie Step 17", "Alternative Geschwindigkeitkennlinie. Fahrstufe 17", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 84, "Kennlinie Step 18", "Alternative Geschwindigkeitkennlinie. Fahrstufe 18", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 85, "Kennlinie Step 19", "Alternative Geschwindigkeitkennlinie. Fahrstufe 19", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 86, "Kennlinie Step 20", "Alternative Geschwindigkeitkennlinie. Fahrstufe 20", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 87, "Kennlinie Step 21", "Alternative Geschwindigkeitkennlinie. Fahrstufe 21", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 88, "Kennlinie Step 22", "Alternative Geschwindigkeitkennlinie. Fahrstufe 22", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 89, "Kennlinie Step 23", "Alternative Geschwindigkeitkennlinie. Fahrstufe 23", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 90, "Kennlinie Step 24", "Alternative Geschwindigkeitkennlinie. Fahrstufe 24", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 91, "Kennlinie Step 25", "Alternative Geschwindigkeitkennlinie. Fahrstufe 25", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 92, "Kennlinie Step 26", "Alternative Geschwindigkeitkennlinie. Fahrstufe 26", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 93, "Kennlinie Step 27", "Alternative Geschwindigkeitkennlinie. Fahrstufe 27", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 94, "Kennlinie Step 28", "Alternative Geschwindigkeitkennlinie. Fahrstufe 28", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 95, "Geschwindigkeitskorrektur rückwärts", "", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 96, "Art des Function Mappings", "0: einfaches Function Mapping, 1: erweitertes Function Mapping", 0, eConfigurationVariableType.FunctionMappingF0AUX0));
                // CVs 315–320 on page 0, bank 255 back SolderaArticleNumber (315–318) and
                // SolderaArticleVersion (319–320).
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 0, 255, 315, "SOLDERA Artikelnummer", "", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 0, 255, 316, "SOLDERA Artikelnummer", "", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 0, 255, 317, "SOLDERA Artikelnummer", "", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 0, 255, 318, "SOLDERA Artikelnummer", "", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 0, 255, 319, "SOLDERA Versionsnummer", "", 0, eConfigurationVariableType.SpeedLevel));
                decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 0, 255, 320, "SOLDERA Versionsnummer", "", 0, eConfigurationVariableType.SpeedLevel));
            }
        }
        /// <summary>
        /// Adds entries in three blocks, each with its own guard: page 1, bank 0 indices 257–288 as
        /// symbol and name bytes; page 1, bank 1 as a pair of indices per function; and the whole
        /// range 257–511 of page 0, bank 255. Each guard asks for a Byte8 entry at the first index
        /// of its block.
        /// </summary>
        public static void InitializeInitEsuConfigurationVariables(iDecoder decoder)
        {
            if (!decoder.HasConfigurationVariable(1, 1, 257))
            {
                // Indices 257–260 carry the "Lok Symbol" label, four entries; 261–288 carry "Lok
                // Name", 28 entries.
                for (ushort i = 257; i < 261; i++)
                {
                    decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 1, 0, i, "RailCom Plus", "Lok Symbol", 0, eConfigurationVariableType.SpeedLevel));
                }
                for (ushort i = 261; i < 289; i++)
                {
                    decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 1, 0, i, "RailCom Plus", "Lok Name", 0, eConfigurationVariableType.SpeedLevel));
                }
                // Functions F0 to F28, 29 in all. Index 257 + 2f holds four entries typed
                // Inverted, Category1, Category2 and FunctionMomentary; 258 + 2f holds the icon.
                // Example: F3 uses indices 263 and 264, and F28 ends at 313 and 314.
                for (int f = 0; f < (28 + 1); f++)
                {
                    decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 1, 1, (ushort)(257 + (f * 2)), "RailCom Plus F" + f.ToString(), "Invertiert", 0, eConfigurationVariableType.Inverted));
                    decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 1, 1, (ushort)(257 + (f * 2)), "RailCom Plus F" + f.ToString(), "Kategorie1", 0, eConfigurationVariableType.Category1));
                    decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 1, 1, (ushort)(257 + (f * 2)), "RailCom Plus F" + f.ToString(), "Kategorie2", 0, eConfigurationVariableType.Category2));
                    decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 1, 1, (ushort)(257 + (f * 2)), "RailCom Plus F" + f.ToString(), "Moment", 0, eConfigurationVariableType.FunctionMomentary));
                    decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 1, 1, (ushort)(258 + (f * 2)), "RailCom Plus F" + f.ToString(), "Icon", 0, eConfigurationVariableType.SpeedLevel));
                }
            }
            if (!decoder.HasConfigurationVariable(0, 255, 257))
            {
                // 255 entries, indices 257 through 511, all typed SpeedLevel under one shared
                // label. The ID bytes 257–264, serial 265–268 and date 269–272 used elsewhere in
                // this class fall inside this range.
                for (ushort i = 257; i < 512; i++)
                {
                    decoder.ConfigurationVariables.Add(new ConfigurationVariable(decoder, 0, 255, i, "RailComPlus", "", 0, eConfigurationVariableType.SpeedLevel));
                }
            }
        }

        /// <summary>
        /// CV 17 carries the high part of the address plus 192, CV 18 the low byte. Example: 199
        /// and 208 give 7 × 256 + 208 = 2000. A CV 17 below 192 makes the subtraction negative, and
        /// the ushort cast wraps the result.
        /// </summary>
        public static ushort ConvertLongAddress(byte cv17, byte cv18)
        {
            return (ushort)((ushort)((cv17 - 192) * 256) + cv18);
        }
        /// <summary>
        /// Inverse of the overload above: address / 256 + 192 goes to CV 17, the remainder to CV
        /// 18. Example: 2000 / 256 = 7, so CV 17 = 199 and CV 18 = 2000 − 1792 = 208. 16383 gives
        /// 255 and 255. Above it the byte cast wraps CV 17, since the high part plus 192 exceeds
        /// 255.
        /// </summary>
        public static KeyValuePair<byte, byte> ConvertLongAddress(ushort address)
        {
            byte cv17 = (byte)((address / 256) + 192);
            byte cv18 = (byte)(address - ((cv17 - 192) * 256));
            return new KeyValuePair<byte, byte>(cv17, cv18);
        }

        /// <summary>
        /// Adds seven SUSI entries keyed (0, 900), (0, 901), (0, 1020), (1, 900), (1, 901), (254,
        /// 900) and (254, 901) in constructor-argument order. The block is skipped when (0, 900)
        /// exists already.
        /// </summary>
        public static void InitializeInitNmraSusiConfigurationVariables(Interfaces.Decoder.ISusi decoder)
        {
            if (!decoder.HasSusiConfigurationVariable(0, 900))
            {
                decoder.SusiConfigurationVariables.Add(new Models.Decoders.ConfigurationVariableSusi(decoder, 0, 900, "Herstellerkennung"));
                decoder.SusiConfigurationVariables.Add(new Models.Decoders.ConfigurationVariableSusi(decoder, 0, 901, "Versionsnummer"));
                decoder.SusiConfigurationVariables.Add(new Models.Decoders.ConfigurationVariableSusi(decoder, 0, 1020, "Statusbits"));
                decoder.SusiConfigurationVariables.Add(new Models.Decoders.ConfigurationVariableSusi(decoder, 1, 900, "Hardwarekennung"));
                decoder.SusiConfigurationVariables.Add(new Models.Decoders.ConfigurationVariableSusi(decoder, 1, 901, "Unterversionsnummer"));
                decoder.SusiConfigurationVariables.Add(new Models.Decoders.ConfigurationVariableSusi(decoder, 254, 900, "Alternative Herstellerkennung"));
                decoder.SusiConfigurationVariables.Add(new Models.Decoders.ConfigurationVariableSusi(decoder, 254, 901, "SUSI-Version"));
            }
        }

        #endregion

        /// <summary>
        /// Key layout: the index fills the low 16 bits. Page/bank keys put cv31 at bit 47 and cv32
        /// at bit 39; SUSI keys put cv1021 at bit 23. Example: page 0, bank 255, index 265 gives
        /// 0x7F8000000109; SUSI bank 1, index 900 gives 0x800384. A page 0, bank 0 key equals its
        /// bare index, which ResetToBasicCvsToFactory relies on.
        /// </summary>
        protected Dictionary<ulong, ConfigurationVariableValue> configurationVariableStorage = new Dictionary<ulong, ConfigurationVariableValue>();
        /// <summary>
        /// Target speed set through Speed or SetSpeed. The simulation timer moves currentSpeed
        /// toward it one step per tick.
        /// </summary>
        private Speed speed = new Speed(0, eDirections.Stop);
        private eLocomotiveSpeedSteps protocol = eLocomotiveSpeedSteps.DCC14;

        /// <summary>
        /// Speed the locomotive is treated as running at; it raises LocomotiveSpeedChanged when it
        /// changes.
        /// </summary>
        private Speed currentSpeed = new Speed(0, eDirections.Stop);

        /// <summary>
        /// InitFunctions creates Function objects numbered 0 through this value inclusive, so 29
        /// functions with the default.
        /// </summary>
        public virtual uint NumberOfSupportedFunctions { get; } = 28;

        /// <summary>
        /// Accessory-bound decoder; Car stays null. Init runs with the updating flag set, and
        /// clearing it afterwards raises one ConfigurationVariableValueChanged with empty
        /// arguments.
        /// </summary>
        protected iDecoder(iAccessory accessory, ConfigurationVariable[] ConfigurationVariables = null)
        {
            this.Accessory = accessory;
            this.IsConfigurationVariablesUpdating = true;
            Init(ConfigurationVariables);
            this.IsConfigurationVariablesUpdating = false;
        }
        /// <summary>
        /// Car-bound decoder. The Car setter runs while the car field is still null, so it removes
        /// nothing from a command station's Cars list.
        /// </summary>
        protected iDecoder(iCar car, ConfigurationVariable[] ConfigurationVariables = null)
        {
            this.Car = car;
            this.IsConfigurationVariablesUpdating = true;
            Init(ConfigurationVariables);
            this.IsConfigurationVariablesUpdating = false;
        }

        public ushort Address { get; set; }
        /// <summary>
        /// Built from CVs 265–268 of page 0, bank 255, with 268 as the most significant byte.
        /// Example: 0x12, 0x34, 0x56, 0x78 from 268 down to 265 give 0x12345678. The field is set
        /// to 0 before the reads, so a nested Serial read triggered by them returns 0 instead of
        /// reading again. A total of zero clears the four storage entries, sets IsSupportingRailcom
        /// to false and returns null; the next access reads again.
        /// </summary>
        public uint? Serial
        {
            get
            {
                if (serial == null)
                {
                    serial = 0;
                    serial |= (uint)GetConfigurationVariable(0, 255, 268).Value.GetValueOrDefault() << (8 * 3);
                    serial |= (uint)GetConfigurationVariable(0, 255, 267).Value.GetValueOrDefault() << (8 * 2);
                    serial |= (uint)GetConfigurationVariable(0, 255, 266).Value.GetValueOrDefault() << (8 * 1);
                    serial |= (uint)GetConfigurationVariable(0, 255, 265).Value.GetValueOrDefault() << (8 * 0);
                    if (serial == 0)
                    {
                        ClearConfigurationVariableStorage(0, 255, 265);
                        ClearConfigurationVariableStorage(0, 255, 266);
                        ClearConfigurationVariableStorage(0, 255, 267);
                        ClearConfigurationVariableStorage(0, 255, 268);
                        IsSupportingRailcom = false;
                        serial = null;
                    }
                }
                return serial;
            }
        }
        /// <summary>
        /// Zero is stored as null, so a later Serial read rebuilds the value from the CVs. Only the
        /// cache changes; no CV is written.
        /// </summary>
        public void SetSerial(uint value)
        {
            if (value > 0)
            {
                this.serial = value;
            }
            else
            {
                this.serial = null;
            }
        }
        /// <summary>
        /// Seconds since the epoch built below, held in CVs 269–272 with 272 as the most
        /// significant byte. Example: 0x00000E10 = 3600 seconds, one hour after the epoch. A sum of
        /// zero clears the four storage entries and caches nothing, so each access repeats the
        /// reads.
        /// </summary>
        public DateTime? AssembledDate
        {
            get
            {
                if (assembledDate == null)
                {
                    uint secondsSince2000 = 0;
                    secondsSince2000 |= (uint)GetConfigurationVariable(0, 255, 272).Value.GetValueOrDefault() << (8 * 3);
                    secondsSince2000 |= (uint)GetConfigurationVariable(0, 255, 271).Value.GetValueOrDefault() << (8 * 2);
                    secondsSince2000 |= (uint)GetConfigurationVariable(0, 255, 270).Value.GetValueOrDefault() << (8 * 1);
                    secondsSince2000 |= (uint)GetConfigurationVariable(0, 255, 269).Value.GetValueOrDefault() << (8 * 0);
                    if (secondsSince2000 == 0)
                    {
                        ClearConfigurationVariableStorage(0, 255, 269);
                        ClearConfigurationVariableStorage(0, 255, 270);
                        ClearConfigurationVariableStorage(0, 255, 271);
                        ClearConfigurationVariableStorage(0, 255, 272);
                    }
                    else
                    {
                        assembledDate = (new DateTime(2000, 1, 1, 0, 0, 0)).AddSeconds(secondsSince2000);
                    }
                }
                return assembledDate;
            }
        }
        /// <summary>
        /// Changes only the cache, not the CVs. Values at or before the epoch used by AssembledDate
        /// clear it, and the getter then reads the CVs again.
        /// </summary>
        public void SetAssembledDate(DateTime value)
        {
            if(value > new DateTime(2000, 1, 1, 0, 0, 0))
            {
                assembledDate = value;
            }
            else
            {
                assembledDate = null;
            }
        }

        /// <summary>
        /// Four CVs of page 0, bank 255 are formatted as two-digit decimals, joined and stripped of
        /// leading zeros. Example: 0, 5, 12, 34 give "00051234", then "51234". A CV above 99 adds a
        /// third digit for its part. The article number, product copy, connector names and
        /// equipment are set up only on a call that found the cache empty.
        /// </summary>
        public virtual string SolderaArticleNumber
        {
            get
            {
                if (solderaArticleNumber == null)
                {
                    solderaArticleNumber = string.Format("{0:00}{1:00}{2:00}{3:00}", (int)GetConfigurationVariable(0, 255, 315).Value.GetValueOrDefault(), (int)GetConfigurationVariable(0, 255, 316).Value.GetValueOrDefault(), (int)GetConfigurationVariable(0, 255, 317).Value.GetValueOrDefault(), (int)GetConfigurationVariable(0, 255, 318).Value.GetValueOrDefault()).TrimStart(new char[] { '0' });
                    if (string.IsNullOrEmpty(solderaArticleNumber))
                    {
                        solderaArticleNumber = null;
                        // When all four CVs are zero, the products are searched by the car's name
                        // (blocking). Only exactly one hit is accepted; its first number goes
                        // through SetSolderaArticleNumber, which fills the CVs and the cache. Zero
                        // or several hits leave the number null.
                        var productInformation = Car == null ? null : AsyncHelpers.RunSync(async () => { return await SolderaProductInformation.FindProductInformationByName(true, Car.Name); });
                        if (productInformation != null && productInformation.Length == 1)
                        {
                            this.SetSolderaArticleNumber(productInformation[0].Number[0]);
                        }
                    }
                    if (solderaArticleNumber != null)
                    {
                        // The product copy runs synchronously on the calling thread. When it
                        // returns information, the decoder details are stored; that path reads
                        // SolderaArticleNumber again, but the field is already set, so it returns
                        // the cache instead of recursing.
                        var productInformation = AsyncHelpers.RunSync(async () =>
                        {
                            var tmpProductInformation = await SolderaProductInformation.CopyProductInformationToDecoder(this);
                            if (tmpProductInformation != null)
                            {
                                await StoreDecoderDetails();
                            }
                            return tmpProductInformation;
                        });
                        if (this.Car != null && productInformation != null)
                        {
                            // Each car connector with a physical name takes the description of the
                            // first product auxiliary whose name equals that physical name.
                            // Connectors without a match keep their names.
                            for (byte i = 0; i < Car.Connectors.Count; i++)
                            {
                                if (Car.Connectors[i].NamePhysical != eConnectorPhysical.None)
                                {
                                    for (byte j = 0; j < productInformation.Auxiliaries.Length; j++)
                                    {
                                        if (productInformation.Auxiliaries[j].Name == Car.Connectors[i].NamePhysical)
                                        {
                                            Car.Connectors[i].Name = productInformation.Auxiliaries[j].Description;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (productInformation.Equipments != null)
                            {
                                foreach (SolderaProductDatabase.Equipment equipment in productInformation.Equipments)
                                {
                                    // Each product equipment entry becomes one Equipment on the
                                    // car, with one condition per auxiliary key. This block runs
                                    // only on a getter call that found the cache empty, so
                                    // equipment is added once per filled cache, not on every
                                    // access.
                                    List<Models.Cars.Equipment.Condition> conditions = new List<Models.Cars.Equipment.Condition>();
                                    foreach (eConnectorName key in equipment.Auxilaries.Keys)
                                    {
                                        // The auxiliary's operator text is compared in lower case.
                                        // "and" gives an AND-on condition and "andnot" an AND-off
                                        // one. "ornot" and "not" both give an OR-off condition.
                                        // Any other text, including an empty one, gives an OR-on
                                        // condition.
                                        switch (equipment.Auxilaries[key].ToLower())
                                        {
                                            case "and":
                                                conditions.Add(Models.Cars.Equipment.ConditionAnd.ConditionConnectorOn(Car.GetConnectorByName(key)));
                                                break;
                                            case "ornot":
                                                conditions.Add(Models.Cars.Equipment.ConditionOr.ConditionConnectorOff(Car.GetConnectorByName(key)));
                                                break;
                                            case "andnot":
                                                conditions.Add(Models.Cars.Equipment.ConditionAnd.ConditionConnectorOff(Car.GetConnectorByName(key)));
                                                break;
                                            case "not":
                                                conditions.Add(Models.Cars.Equipment.ConditionOr.ConditionConnectorOff(Car.GetConnectorByName(key)));
                                                break;
                                            default:
                                                conditions.Add(Models.Cars.Equipment.ConditionOr.ConditionConnectorOn(Car.GetConnectorByName(key)));
                                                break;
                                        }
                                    }
                                    Models.Cars.Equipment myEquipment = new Models.Cars.Equipment(Car, conditions.ToArray(), equipment.Type);
                                    myEquipment.Image = equipment.Graphic.Data;
                                    Car.Equipments.Add(myEquipment);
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
        /// Pads on the left with eight zeros and keeps the last eight characters, then writes two
        /// decimal digits per CV. Example: "51234" becomes "00051234", giving 0, 5, 12 and 34 for
        /// CVs 315–318. Longer inputs keep only their last eight characters, and a non-digit makes
        /// byte.Parse throw. The cache keeps the padded text.
        /// </summary>
        public virtual void SetSolderaArticleNumber(string solderaArticleNumber)
        {
            // Clearing this flag lets SolderaArticleInformation search again, but only while it
            // holds no cached result.
            this.hasSolderaArticleInformationLookedUp = false;
            // While RailCom support is set, AutomaticWriteConfigurationVariable is switched on for
            // the four CV assignments, then set back to its earlier value.
            var previousAutomaticWriteConfigurationVariable = this.AutomaticWriteConfigurationVariable;
            if (this.IsSupportingRailcom == true)
            {
                this.AutomaticWriteConfigurationVariable = true;
            }
            solderaArticleNumber = "00000000" + solderaArticleNumber;
            solderaArticleNumber = solderaArticleNumber.Substring(solderaArticleNumber.Length - 8, 8);
            GetConfigurationVariable(0, 255, 315).Value = byte.Parse(solderaArticleNumber.Substring(0, 2));
            GetConfigurationVariable(0, 255, 316).Value = byte.Parse(solderaArticleNumber.Substring(2, 2));
            GetConfigurationVariable(0, 255, 317).Value = byte.Parse(solderaArticleNumber.Substring(4, 2));
            GetConfigurationVariable(0, 255, 318).Value = byte.Parse(solderaArticleNumber.Substring(6, 2));
            this.solderaArticleNumber = solderaArticleNumber;
            this.AutomaticWriteConfigurationVariable = previousAutomaticWriteConfigurationVariable;
        }
        /// <summary>
        /// CV 319 is the high byte and 320 the low byte. Example: 1 and 2 give 1 × 256 + 2 = 258.
        /// Unread CVs count as 0, and that 0 is then cached.
        /// </summary>
        public virtual int SolderaArticleVersion
        {
            get
            {
                if (!solderaArticleVersion.HasValue)
                {
                    solderaArticleVersion = GetConfigurationVariable(0, 255, 319).Value.GetValueOrDefault() * 256 + GetConfigurationVariable(0, 255, 320).Value.GetValueOrDefault();
                }
                return solderaArticleVersion.GetValueOrDefault();
            }
        }
        /// <summary>
        /// Splits the version the other way: 258 gives 1 for CV 319 and 2 for CV 320. The byte
        /// casts drop any bits above 16. The write flag is switched just as in
        /// SetSolderaArticleNumber.
        /// </summary>
        public virtual void SetSolderaArticleVersion(int version)
        {
            var previousAutomaticWriteConfigurationVariable = this.AutomaticWriteConfigurationVariable;
            if (this.IsSupportingRailcom == true)
            {
                this.AutomaticWriteConfigurationVariable = true;
            }
            GetConfigurationVariable(0, 255, 319).Value = (byte)(version / 256);
            GetConfigurationVariable(0, 255, 320).Value = (byte)(version & 0xFF);
            this.solderaArticleVersion = version;
            this.AutomaticWriteConfigurationVariable = previousAutomaticWriteConfigurationVariable;
        }
        /// <summary>
        /// Returns the cached product record. Otherwise it looks it up once by article number,
        /// blocking the caller. Reading SolderaArticleNumber here can itself run that property's CV
        /// reads and name search. A lookup that finds nothing returns null and is not repeated
        /// until SetSolderaArticleNumber clears the flag.
        /// </summary>
        public SolderaProductInformation SolderaArticleInformation
        {
            get
            {
                if (solderaArticleInformation != null)
                {
                    return solderaArticleInformation;
                }
                else if (!string.IsNullOrEmpty(SolderaArticleNumber) && !hasSolderaArticleInformationLookedUp)
                {
                    hasSolderaArticleInformationLookedUp = true;
                    solderaArticleInformation = AsyncHelpers.RunSync(async () => { return await SolderaProductInformation.GetProductInformation(SolderaArticleNumber); });
                    if (solderaArticleInformation != null)
                    {
                        return solderaArticleInformation;
                    }
                }
                return null;
            }
        }
        public bool AutomaticReadConfigurationVariable { get; set; }
        public bool AutomaticWriteConfigurationVariable { get; set; }
        public ObservableCollection<ConfigurationVariable> ConfigurationVariables { get; protected set; }
        public string Name { get; protected set; }
        /// <summary>
        /// Setting a model also sets ConnectorPlug from the model's Socket parsed as an integer.
        /// Example: Socket "65822" gives (eConnectorPlug)65822. A null or non-numeric Socket makes
        /// the parse throw, and the plug falls back to NMRA_PluX22. A null model leaves the plug
        /// unchanged.
        /// </summary>
        public virtual DecoderModel Model {
            get { return model; }
            protected set
            {
                SetProperty(ref model, value);
                if (Model != null)
                {
                    try
                    {
                        ConnectorPlug = (eConnectorPlug)int.Parse(Model.Socket);
                    }
                    catch (Exception)
                    {
                        ConnectorPlug = eConnectorPlug.NMRA_PluX22;
                    }
                }
            }
        }
        /// <summary>
        /// Read lazily from CV 8 when still null and AutomaticReadConfigurationVariable is on; with
        /// the flag off it stays null until set.
        /// </summary>
        public virtual byte[] Manufacturer {
            get
            {
                if(manufacturer == null && AutomaticReadConfigurationVariable)
                {
                    manufacturer = new byte[]{ (GetConfigurationVariable(0,0,8)).Value.GetValueOrDefault() };
                }
                return manufacturer;
            }
            protected set { manufacturer = value; }
        }
        /// <summary>
        /// Each manufacturer byte becomes two uppercase hex digits, and the list is padded with
        /// "00" to five entries. Example: a single byte 0x0D gives "0D00000000". Null gives an
        /// empty string, and more than five bytes are all kept.
        /// </summary>
        public string ManufacturerString
        {
            get
            {
                if (Manufacturer == null)
                {
                    return string.Empty;
                }
                List<string> returnValues = new List<string>();
                for (int i = 0; i < Manufacturer.Length; i++)
                {
                    returnValues.Add(Manufacturer[i].ToString("X2"));
                }
                while (returnValues.Count < 5)
                {
                    returnValues.Add("00");
                }
                return string.Join(string.Empty, returnValues.ToArray());
            }
        }
        /// <summary>
        /// Same lazy scheme as Manufacturer, from CV 7.
        /// </summary>
        public virtual byte[] FirmwareVersion {
            get
            {
                if (firmwareVersion == null && AutomaticReadConfigurationVariable)
                {
                    firmwareVersion = new byte[]{ (GetConfigurationVariable(0, 0, 7 )).Value.GetValueOrDefault() };
                }
                return firmwareVersion;
            }
            protected set { firmwareVersion = value; }
        }
        public virtual string FirmwareVersionString
        {
            get
            {
                if (FirmwareVersion == null)
                {
                    return string.Empty;
                }
                List<string> returnValues = new List<string>();
                for (int i = 0; i < FirmwareVersion.Length; i++)
                {
                    returnValues.Add(FirmwareVersion[i].ToString());
                }
                while (returnValues.Count < 4)
                {
                    returnValues.Add("0");
                }
                return string.Join(".", returnValues.ToArray());
            }
        }
        public iAccessory Accessory { get; protected set; }
        /// <summary>
        /// Before a new car is stored, the previous car is removed from its own command station's
        /// Cars list.
        /// </summary>
        public iCar Car { get => car;
            protected set
            {
                if (Car != null) {
                    Car.CommandStation.Cars.Remove(Car);
                }
                SetProperty(ref car, value);
            }
        }
        /// <summary>
        /// Assigning a new collection subscribes Connectors_CollectionChanged to it. Connectors
        /// already in that collection do not pass through the handler, so they get no state or name
        /// subscriptions.
        /// </summary>
        public ObservableCollection<Connector> Connectors {
            get
            {
                return connectors;
            }
            set
            {
                connectors = value;
                connectors.CollectionChanged += Connectors_CollectionChanged;
                OnPropertyChanged(nameof(Connectors));
            }
        }

        #region Storage Methods
        /// <summary>
        /// A missing key returns a new empty value that is not added to the dictionary, so changes
        /// made to it are not kept.
        /// </summary>
        public ConfigurationVariableValue GetConfigurationVariableStorage(byte cv31, byte cv32, ushort index)
        {
            ulong key = index;
            key |= ((ulong)cv31) << 47;
            key |= ((ulong)cv32) << 39;
            if (this.configurationVariableStorage.ContainsKey(key))
            {
                return this.configurationVariableStorage[key];
            }
            return new ConfigurationVariableValue();
        }
        /// <summary>
        /// SUSI counterpart, keyed by SUSI bank and index.
        /// </summary>
        public ConfigurationVariableValue GetConfigurationVariableStorage(byte cv1021, ushort index)
        {
            ulong key = index;
            key |= ((ulong)cv1021) << 23;
            if (this.configurationVariableStorage.ContainsKey(key))
            {
                return this.configurationVariableStorage[key];
            }
            return new ConfigurationVariableValue();
        }

        /// <summary>
        /// Replaces the whole entry with the given object. Decoder, changed and default values all
        /// come from the argument, and no event is raised.
        /// </summary>
        public void LoadConfigurationVariableStorage(byte cv31, byte cv32, ushort index, ConfigurationVariableValue value)
        {
            ulong key = index;
            key |= ((ulong)cv31) << 47;
            key |= ((ulong)cv32) << 39;
            this.configurationVariableStorage.Remove(key);
            this.configurationVariableStorage.Add(key, value);
        }
        public void LoadConfigurationVariableStorage(byte cv1021, ushort index, ConfigurationVariableValue value)
        {
            ulong key = index;
            key |= ((ulong)cv1021) << 23;
            this.configurationVariableStorage.Remove(key);
            this.configurationVariableStorage.Add(key, value);
        }

        /// <summary>
        /// Records a changed value without raising an event. When it equals the stored decoder
        /// value, the changed value is cleared, so setting a CV back to what the decoder holds no
        /// longer counts as a change. A missing key gets a new entry holding only the changed
        /// value.
        /// </summary>
        public void SaveConfigurationVariableStorage(byte cv31, byte cv32, ushort index, byte? value)
        {
            ulong key = index;
            key |= ((ulong)cv31) << 47;
            key |= ((ulong)cv32) << 39;
            if (this.configurationVariableStorage.ContainsKey(key))
            {
                if (this.configurationVariableStorage[key].Decoder == value)
                {
                    this.configurationVariableStorage[key].Temporary = null;
                }
                else
                {
                    this.configurationVariableStorage[key].Temporary = value;
                }
            }
            else
            {
                var newValue = new ConfigurationVariableValue();
                newValue.Temporary = value;
                this.configurationVariableStorage.Add(key, newValue);
            }
        }
        /// <summary>
        /// SUSI counterpart with the same rules.
        /// </summary>
        public void SaveConfigurationVariableStorage(byte cv1021, ushort index, byte? value)
        {
            ulong key = index;
            key |= ((ulong)cv1021) << 23;
            if (this.configurationVariableStorage.ContainsKey(key))
            {
                if (this.configurationVariableStorage[key].Decoder == value)
                {
                    this.configurationVariableStorage[key].Temporary = null;
                }
                else
                {
                    this.configurationVariableStorage[key].Temporary = value;
                }
            }
            else
            {
                var newValue = new ConfigurationVariableValue();
                newValue.Temporary = value;
                this.configurationVariableStorage.Add(key, newValue);
            }
        }
        /// <summary>
        /// Stores a decoder value and drops any changed value; a non-null factoryDefault also
        /// replaces the default. It raises ConfigurationVariableValueChanged with the temporary
        /// flag false.
        /// </summary>
        public void SetConfigurationVariableStorage(byte cv31, byte cv32, ushort index, byte value, byte? factoryDefault = null)
        {
            ulong key = index;
            key |= ((ulong)cv31) << 47;
            key |= ((ulong)cv32) << 39;
            if (this.configurationVariableStorage.ContainsKey(key))
            {
                if (factoryDefault != null)
                {
                    this.configurationVariableStorage[key].Default = factoryDefault.Value;
                }
                this.configurationVariableStorage[key].Decoder = value;
                this.configurationVariableStorage[key].Temporary = null;
            }
            else
            {
                var newValue = new ConfigurationVariableValue();
                newValue.Decoder = value;
                if (factoryDefault != null)
                {
                    newValue.Default = factoryDefault.Value;
                }
                this.configurationVariableStorage.Add(key, newValue);
            }
            this.OnConfigurationVariableValueChanged(new ConfigurationVariableValueChangedEventArgs(cv31, cv32, index, value, false));
        }
        /// <summary>
        /// Changes only the default of an entry, creating it when missing. Its decoder and changed
        /// values stay as they were, and no event is raised.
        /// </summary>
        public void SetConfigurationVariableStorageDefault(byte cv31, byte cv32, ushort index, byte factoryDefault)
        {
            ulong key = index;
            key |= ((ulong)cv31) << 47;
            key |= ((ulong)cv32) << 39;
            if (this.configurationVariableStorage.ContainsKey(key))
            {
                this.configurationVariableStorage[key].Default = factoryDefault;
            }
            else
            {
                var newValue = new ConfigurationVariableValue();
                newValue.Default = factoryDefault;
                this.configurationVariableStorage.Add(key, newValue);
            }
        }
        /// <summary>
        /// SUSI counterpart of the page/bank setter. It has no default parameter and raises no
        /// event.
        /// </summary>
        public void SetConfigurationVariableStorage(byte cv1021, ushort index, byte value)
        {
            ulong key = index;
            key |= ((ulong)cv1021) << 23;
            if (this.configurationVariableStorage.ContainsKey(key))
            {
                this.configurationVariableStorage[key].Decoder = value;
                this.configurationVariableStorage[key].Temporary = null;
            }
            else
            {
                var newValue = new ConfigurationVariableValue();
                newValue.Decoder = value;
                this.configurationVariableStorage.Add(key, newValue);
            }
        }
        /// <summary>
        /// Removes the entry, so a later lookup returns an empty value. Serial and AssembledDate
        /// use this to forget all-zero readings.
        /// </summary>
        public void ClearConfigurationVariableStorage(byte cv31, byte cv32, ushort index)
        {
            ulong key = index;
            key |= ((ulong)cv31) << 47;
            key |= ((ulong)cv32) << 39;
            this.configurationVariableStorage.Remove(key);
        }
        public void ClearConfigurationVariableStorage(byte cv1021, ushort index)
        {
            ulong key = index;
            key |= ((ulong)cv1021) << 23;
            this.configurationVariableStorage.Remove(key);
        }
        /// <summary>
        /// Makes each known decoder value the default. ResetToBasicCvsToFactory later restores
        /// defaults, so this marks the current state as the baseline. Entries without a decoder
        /// value keep their defaults.
        /// </summary>
        public void CopyConfigurationVariableStorageValueToDefault()
        {
            ulong[] keys = this.configurationVariableStorage.Keys.ToArray();
            for (int i = 0; i < keys.Length; i++)
            {
                if (this.configurationVariableStorage[keys[i]].Decoder != null)
                {
                    this.configurationVariableStorage[keys[i]].Default = this.configurationVariableStorage[keys[i]].Decoder.Value;
                }
            }
        }
        /// <summary>
        /// One pair per key, using the changed value when present, else the decoder value. Example:
        /// decoder 3 with changed 5 gives 5. An entry holding only a default is left out.
        /// </summary>
        public virtual KeyValuePair<ulong, byte>[] GetConfigurationVariables()
        {
            List<KeyValuePair<ulong, byte>> returnConfigurationVariables = new List<KeyValuePair<ulong, byte>>();
            foreach (ulong key in this.configurationVariableStorage.Keys)
            {
                if (this.configurationVariableStorage[key].Temporary != null)
                {
                    returnConfigurationVariables.Add(new KeyValuePair<ulong, byte>(key, this.configurationVariableStorage[key].Temporary.Value));
                }
                else if (this.configurationVariableStorage[key].Decoder != null)
                {
                    returnConfigurationVariables.Add(new KeyValuePair<ulong, byte>(key, this.configurationVariableStorage[key].Decoder.Value));
                }
            }
            return returnConfigurationVariables.ToArray();
        }
        /// <summary>
        /// Only entries with a changed value, that is values saved but not confirmed by
        /// SetConfigurationVariableStorage.
        /// </summary>
        public KeyValuePair<ulong, byte>[] GetConfigurationVariablesWithChange()
        {
            List<KeyValuePair<ulong, byte>> returnConfigurationVariables = new List<KeyValuePair<ulong, byte>>();
            foreach (ulong key in this.configurationVariableStorage.Keys)
            {
                if (this.configurationVariableStorage[key].Temporary != null)
                {
                    returnConfigurationVariables.Add(new KeyValuePair<ulong, byte>(key, this.configurationVariableStorage[key].Temporary.Value));
                }
            }
            return returnConfigurationVariables.ToArray();
        }
        #endregion

        /// <summary>
        /// The setter runs Connector.InitializePlug on every assignment, even with an unchanged
        /// value. It copies the plug to the car only when the car's value differs.
        /// </summary>
        public eConnectorPlug ConnectorPlug
        {
            get
            {
                return connectorPlug;
            }
            set
            {
                connectorPlug = value;
                Models.Decoders.Connector.InitializePlug(this, connectorPlug);
                if(this.Car != null && this.Car.ConnectorPlug != value)
                {
                    this.Car.ConnectorPlug = value;
                }
            }
        }
        public virtual bool IsSupportingRailcom { get; set; }
        /// <summary>
        /// Powers the track up when needed, reads CV 29 over PoM and takes bit value 8 as RailCom
        /// support. When that bit is set, it power-cycles again and tries an XPoM read.
        /// Cancellation is not supported.
        /// </summary>
        public async Task<bool> DetectIsSupportingRailcom()
        {
            if (!hasDetectIsSupportingRailcom)
            {
                hasDetectIsSupportingRailcom = true;
                // When PowerMode is not already 2, it goes to 0, then after 500 ms to 2, followed
                // by a 300 ms wait before the read.
                if ((Car.CommandStation as DrateViaProgrammer).PowerMode != 2)
                {
                    (Car.CommandStation as DrateViaProgrammer).PowerMode = 0;
                    await Task.Delay(500);
                    (Car.CommandStation as DrateViaProgrammer).PowerMode = 2;
                    await Task.Delay(300);
                }
                try
                {
                    KeyValuePair<ushort, byte> cv29 = await (Car.CommandStation as DrateViaProgrammer).DccConfigurationVariablePomModeRead(0, 29);
                    // Example: CV 29 = 14 (0x0E) has bit value 8 set, so support is true; 6 gives
                    // false. A failed read also gives false.
                    this.IsSupportingRailcom = (cv29.Value & 8) > 0;
                }
                catch (Exception ex)
                {
                    this.IsSupportingRailcom = false;
                }
                // The result is also copied to Car.Decoder, which can be a different object from
                // this one.
                Car.Decoder.IsSupportingRailcom = IsSupportingRailcom;
                if (this.IsSupportingRailcom && Car.CommandStation is Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                {
                    try
                    {
                        (Car.CommandStation as DrateViaProgrammer).PowerMode = 0;
                        await Task.Delay(500);
                        (Car.CommandStation as DrateViaProgrammer).PowerMode = 2;
                        await Task.Delay(300);
                        // After another power cycle, an XPoM read at this decoder's address of
                        // index 0, page 0, bank 255. Any non-zero byte among the first four counts
                        // as XPoM support. A failure, including fewer than four bytes, leaves
                        // IsSupportingXPom as it was.
                        KeyValuePair<byte, byte[]> cv255_0 = await (Car.CommandStation as DrateViaProgrammer).DccConfigurationVariableXPomModeRead(this.Address, 0, 255, 0);
                        this.IsSupportingXPom = cv255_0.Value[0] > 0 || cv255_0.Value[1] > 0 || cv255_0.Value[2] > 0 || cv255_0.Value[3] > 0;
                        Car.Decoder.IsSupportingXPom = this.IsSupportingXPom;
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            return this.IsSupportingRailcom;
        }
        public virtual bool IsSupportingXPom { get; set; }
        public virtual bool IsSupportingSusiOverPom { get; set; }

        /// <summary>
        /// Wrapping a batch of CV changes in true/false yields one closing
        /// ConfigurationVariableValueChanged with empty arguments in place of a per-CV summary.
        /// </summary>
        public bool IsConfigurationVariablesUpdating
        {
            get
            {
                return configurationVariablesUpdating;
            }
            set
            {
                configurationVariablesUpdating = value;
                if (!value)
                {
                    OnConfigurationVariableValueChanged(new ConfigurationVariableValueChangedEventArgs());
                }
            }
        }
        /// <summary>
        /// Returns the entry matching page, bank, index and type, and creates and adds one when
        /// none matches. The type takes part in the match: asking for CV 8 as Byte8 adds a separate
        /// entry, because the standard list holds CV 8 typed SpeedLevel.
        /// </summary>
        public ConfigurationVariable GetConfigurationVariable(byte page, byte bank, ushort index, eConfigurationVariableType type = eConfigurationVariableType.Byte8, string name = null, string description = null, byte defaultValue = 0)
        {
            // An empty or null list first triggers a blocking load of the stored record. That load
            // reads Serial, which can call back into this method.
            if (this.ConfigurationVariables == null)
            {
                AsyncHelpers.RunSync(async () => { return await LoadConfigurationVariableFromDataStore(); });
            }
            else if (this.ConfigurationVariables.Count == 0)
            {
                AsyncHelpers.RunSync(async () => { return await LoadConfigurationVariableFromDataStore(); });
            }

            // Exceptions while scanning are swallowed, and the method then creates a new entry.
            try
            {
                for (int i = 0; i < ConfigurationVariables.Count; i++)
                {
                    if (ConfigurationVariables[i].Page == page && ConfigurationVariables[i].Bank == bank && ConfigurationVariables[i].Index == index && ConfigurationVariables[i].Type == type)
                    {
                        return ConfigurationVariables[i];
                    }
                }
            }
            catch (Exception) { }

            if (name == null)
            {
                // Default name built from the three numbers, for example "CV 0, 255, 265".
                name = string.Format("CV {0}, {1}, {2}", page, bank, index);
            }
            if (description == null)
            {
                description = "";
            }
            ConfigurationVariable newCv = new ConfigurationVariable(this, page, bank, index, name, description, defaultValue, type);
            ConfigurationVariables.Add(newCv);
            return newCv;
        }
        /// <summary>CV of page 0, bank 0.</summary>
        public ConfigurationVariable GetConfigurationVariable(ushort index, eConfigurationVariableType type = eConfigurationVariableType.Byte8, string name = null, string description = null, byte defaultValue = 0)
        {
            return GetConfigurationVariable(0, 0, index, type, name, description, defaultValue);
        }
        /// <summary>
        /// Only works when the serial is non-zero. It then fetches the stored record and copies the
        /// article number, model, connector, function, sound-slot and car-connector names from it.
        /// Names use keys assembled as text and parsed into DataKeys; text with no enum member is
        /// skipped. It returns true in every case.
        /// </summary>
        public async Task<bool> LoadConfigurationVariableFromDataStore()
        {
            uint serial = Serial.GetValueOrDefault();
            if (serial > 0)
            {
                dataStore = await Models.DataStore.Decoder.GetDecoder(serial);
                if (dataStore != null)
                {
                    foreach (var data in dataStore.Data)
                    {
                        // The first stored article number goes straight into the cache, bypassing
                        // CVs 315–318.
                        if (data.Key == DataStore.Decoder.DataKeys.SolderaArticleNumber)
                        {
                            solderaArticleNumber = data.Value;
                            break;
                        }
                    }
                    foreach (var data in dataStore.Data)
                    {
                        // The stored model string holds the manufacturer key in characters 0–7 and
                        // the model key in 8–15, as written by StoreDecoderDetails. It replaces
                        // Model only when none is set or the current manufacturer key is
                        // "00000000". Assigning Model also resets ConnectorPlug.
                        if (data.Key == DataStore.Decoder.DataKeys.DecoderModel)
                        {
                            if(Model == null)
                            {
                                Model = await DecoderModel.GetDecoderModel(data.Value.Substring(0,8), data.Value.Substring(8, 8));
                                break;
                            }
                            else if(Model.Manufacturer.Equals("00000000"))
                            {
                                Model = await DecoderModel.GetDecoderModel(data.Value.Substring(0, 8), data.Value.Substring(8, 8));
                                break;
                            }
                            break;
                        }
                    }
                    // Key per connector: "Connector" + physical name + "Name". When several stored
                    // pairs match, the last one wins, since the loop does not stop.
                    for (byte i = 0; i < Connectors.Count; i++)
                    {
                        try
                        {
                            if (Enum.TryParse<DataStore.Decoder.DataKeys>("Connector" + Connectors[i].NamePhysical + "Name", out DataStore.Decoder.DataKeys dataKey))
                            {
                                foreach (var data in dataStore.Data)
                                {
                                    if (data.Key == dataKey)
                                    {
                                        Connectors[i].Name = new TranslationDictionary(data.Value);
                                    }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    // Key per function: "Function" + two-digit number + "Name". Example: function
                    // 5 uses "Function05Name".
                    for (byte i = 0; i < NumberOfSupportedFunctions; i++)
                    {
                        Function function = GetFunction(i);
                        if (function != null)
                        {
                            try
                            {
                                if (Enum.TryParse<DataStore.Decoder.DataKeys>("Function" + i.ToString("D2") + "Name", out DataStore.Decoder.DataKeys dataKey))
                                {
                                    foreach (var data in dataStore.Data)
                                    {
                                        if (data.Key == dataKey)
                                        {
                                            function.Name = new TranslationDictionary(data.Value);
                                        }
                                    }
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                    // Each sound slot's name is first set to "-", so a slot without a stored name
                    // shows that placeholder.
                    if (this is Interfaces.Decoder.ISoundDecoder)
                    {
                        for (byte i = 0; i < (this as Interfaces.Decoder.ISoundDecoder).NumberOfSupportedSoundslot; i++)
                        {
                            iSoundSlot SoundSlot = (this as Interfaces.Decoder.ISoundDecoder).GetSoundslot(i);
                            if (SoundSlot != null)
                            {
                                try
                                {
                                    if (Enum.TryParse<DataStore.Decoder.DataKeys>("Soundslot" + SoundSlot.Number.ToString("D2") + "Name", out DataStore.Decoder.DataKeys dataKey))
                                    {
                                        SoundSlot.Name.TranslationAll = "-";
                                        foreach (var data in dataStore.Data)
                                        {
                                            if (data.Key == dataKey)
                                            {
                                                SoundSlot.Name = new TranslationDictionary(data.Value);
                                            }
                                        }
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                    // Car connectors are keyed by their Name rather than their physical name, so
                    // the key only parses when that text forms a DataKeys member.
                    if (Car != null)
                    {
                        for (byte i = 0; i < Car.Connectors.Count; i++)
                        {
                            try
                            {
                                if (!Enum.TryParse<DataStore.Decoder.DataKeys>("Connector" + Car.Connectors[i].Name + "Name", out DataStore.Decoder.DataKeys dataKey)) continue;
                                foreach (var data in dataStore.Data)
                                {
                                    if (data.Key == dataKey)
                                    {
                                        Car.Connectors[i].Name = new TranslationDictionary(data.Value);
                                    }
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Deletes the stored record for this serial, creating the record object first when none is
        /// loaded. With serial 0 and nothing loaded, nothing happens.
        /// </summary>
        public async Task<bool> ResetDecoderDetails()
        {
            if (dataStore == null)
            {
                uint serial = Serial.GetValueOrDefault();
                if (serial > 0)
                {
                    dataStore = new Models.DataStore.Decoder(serial);
                }
            }
            if (dataStore != null)
            {
                await dataStore.Delete();
            }
            return true;
        }
        /// <summary>
        /// Writes article number, model keys and the names of functions, connectors and sound slots
        /// into the record for this serial, between BatchBeginn and BatchCommit, then persists it.
        /// Each key is removed before being added, so it appears once. With serial 0 and no loaded
        /// record, nothing is stored.
        /// </summary>
        public async Task<bool> StoreDecoderDetails()
        {
            if (dataStore == null)
            {
                uint serial = Serial.GetValueOrDefault();
                if (serial > 0)
                {
                    dataStore = new Models.DataStore.Decoder(serial);
                }
            }
            if (dataStore != null)
            {
                var prevAutomaticReadConfigurationVariable = AutomaticReadConfigurationVariable;
                dataStore.BatchBeginn();
                if (!string.IsNullOrEmpty(this.solderaArticleNumber))
                {
                    dataStore.RemoveDataPair(DataStore.Decoder.DataKeys.SolderaArticleNumber);
                    dataStore.Data.Add(new Models.DataStore.DataKeyStringPair(Models.DataStore.Decoder.DataKeys.SolderaArticleNumber, solderaArticleNumber));
                }
                if (this.Model != null)
                {
                    dataStore.RemoveDataPair(DataStore.Decoder.DataKeys.DecoderModel);
                    // Manufacturer and model keys are joined directly.
                    // LoadConfigurationVariableFromDataStore reads them back as two 8-character
                    // halves, so both keys need exactly eight characters to load correctly.
                    dataStore.Data.Add(new Models.DataStore.DataKeyStringPair(Models.DataStore.Decoder.DataKeys.DecoderModel, Model.Manufacturer + Model.Model));
                }
                for (byte i = 0; i < NumberOfSupportedFunctions; i++)
                {
                    Function function = GetFunction(i);
                    if (function != null)
                    {
                        try
                        {
                            if (Enum.TryParse<DataStore.Decoder.DataKeys>("Function" + i.ToString("D2") + "Name", out DataStore.Decoder.DataKeys dataKey))
                            {
                                dataStore.RemoveDataPair(dataKey);
                                // A function without a name is stored as an empty
                                // TranslationDictionary in JSON rather than left out.
                                if (function.Name == null)
                                {
                                    dataStore.Data.Add(new Models.DataStore.DataKeyStringPair(dataKey, new TranslationDictionary(string.Empty).ToJson()));
                                }
                                else
                                {
                                    dataStore.Data.Add(new Models.DataStore.DataKeyStringPair(dataKey, function.Name.ToJson()));
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
                for (byte i = 0; i < Connectors.Count; i++)
                {
                    // Connectors without a physical name are not stored, since their key would not
                    // identify them.
                    if(Connectors[i].NamePhysical != eConnectorPhysical.None)
                    {
                        try
                        {
                            if (Enum.TryParse<DataStore.Decoder.DataKeys>("Connector" + Connectors[i].NamePhysical + "Name", out DataStore.Decoder.DataKeys dataKey))
                            {
                                dataStore.RemoveDataPair(dataKey);
                                dataStore.Data.Add(new Models.DataStore.DataKeyStringPair(dataKey, Connectors[i].Name.ToJson()));
                            }
                        }
                        catch (Exception) { }
                    }
                }
                // Reading SolderaArticleInformation can run the blocking product lookup.
                if (this.SolderaArticleInformation != null)
                {
                    for (int i = 0; i < this.SolderaArticleInformation.Auxiliaries.Length; i++)
                    {
                        if (this.SolderaArticleInformation.Auxiliaries[i].Description != null && Enum.TryParse<DataStore.Decoder.DataKeys>("Connector" + SolderaArticleInformation.Auxiliaries[i].Name + "Name", out DataStore.Decoder.DataKeys dataKey))
                        {
                            bool alreadyExistedInDb = false;
                            try
                            {
                                // The loop stops right after RemoveDataPair, so it does not go on
                                // enumerating a collection that has just changed.
                                foreach (var data in dataStore.Data)
                                {
                                    if (data.Key == dataKey)
                                    {
                                        if (new TranslationDictionary(data.Value).IsEmpty)
                                        {
                                            dataStore.RemoveDataPair(dataKey);
                                        }
                                        else
                                        {
                                            alreadyExistedInDb = true;
                                        }
                                        break;
                                    }
                                }
                            }
                            catch (Exception) { }
                            // Product descriptions only fill keys that are missing or hold an
                            // empty name. A non-empty name stored earlier, including one written
                            // in this same call, is kept.
                            if (!alreadyExistedInDb)
                            {
                                dataStore.Data.Add(new Models.DataStore.DataKeyStringPair(dataKey, SolderaArticleInformation.Auxiliaries[i].Description.ToJson()));
                            }
                        }
                    }
                }
                // Sound-slot names are stored only when the decoder reports HasSound.
                if (this is Interfaces.Decoder.ISoundDecoder && (this as Interfaces.Decoder.ISoundDecoder).HasSound)
                {
                    for (byte i = 0; i < (this as Interfaces.Decoder.ISoundDecoder).NumberOfSupportedSoundslot; i++)
                    {
                        iSoundSlot SoundSlot = (this as Interfaces.Decoder.ISoundDecoder).GetSoundslot(i);
                        if (SoundSlot != null)
                        {
                            try
                            {
                                if (Enum.TryParse<DataStore.Decoder.DataKeys>("Soundslot" + SoundSlot.Number.ToString("D2") + "Name", out DataStore.Decoder.DataKeys dataKey))
                                {
                                    dataStore.RemoveDataPair(dataKey);
                                    dataStore.Data.Add(new Models.DataStore.DataKeyStringPair(dataKey, SoundSlot.Name.ToJson()));
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
                dataStore.BatchCommit();
                await dataStore.Store();
            }
            return true;
        }

        /// <summary>
        /// Returns the first connector whose physical or logical name equals the given name, or
        /// null.
        /// </summary>
        public Connector GetConnectorByName(eConnectorName name)
        {
            for (int i = 0; i < connectors.Count; i++)
            {
                if(connectors[i].NamePhysical == name || connectors[i].NameLogical == name)
                {
                    return connectors[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Assigning a new collection subscribes Functions_CollectionChanged. Functions already in
        /// the collection are not wired to the state handlers.
        /// </summary>
        public ObservableCollection<Function> Functions
        {
            get
            {
                return functions;
            }
            set
            {
                functions = value;
                functions.CollectionChanged += Functions_CollectionChanged;
                OnPropertyChanged(nameof(Functions));
            }
        }

        /// <summary>
        /// Added functions get the before and after state handlers; removed ones lose them. Every
        /// change also raises PropertyChanged for Functions.
        /// </summary>
        private void Functions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Function newItem in e.NewItems)
                {
                    newItem.BeforeStateChanged += Car_FunctionBeforeStateChanged;
                    newItem.AfterStateChanged += Car_FunctionAfterStateChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (Function oldItem in e.OldItems)
                {
                    oldItem.BeforeStateChanged -= Car_FunctionBeforeStateChanged;
                    oldItem.AfterStateChanged -= Car_FunctionAfterStateChanged;
                }
            }
            OnPropertyChanged(nameof(Functions));
        }

        /// <summary>
        /// A function's change before it happens is re-raised as SetFunctionState, only when the
        /// old and new values differ.
        /// </summary>
        private void Car_FunctionBeforeStateChanged(object sender, DecoderFunctionStateChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                OnSetFunctionState(e);
            }
        }
        /// <summary>
        /// A function's completed change is re-raised as FunctionStateChanged, again only when the
        /// old and new values differ.
        /// </summary>
        private void Car_FunctionAfterStateChanged(object sender, DecoderFunctionStateChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                OnFunctionStateChanged(e);
            }
        }

        public event EventHandler<DecoderFunctionStateChangedEventArgs> SetFunctionState;
        protected virtual void OnSetFunctionState(DecoderFunctionStateChangedEventArgs e)
        {
            EventHandler<DecoderFunctionStateChangedEventArgs> handler = SetFunctionState;
            handler?.Invoke(this, e);
        }
        public event EventHandler<DecoderFunctionStateChangedEventArgs> FunctionStateChanged;
        protected virtual void OnFunctionStateChanged(DecoderFunctionStateChangedEventArgs e)
        {
            EventHandler<DecoderFunctionStateChangedEventArgs> handler = FunctionStateChanged;
            handler?.Invoke(this, e);
        }
        public event EventHandler<ConfigurationVariableValueChangedEventArgs> ConfigurationVariableValueChanged;
        protected virtual void OnConfigurationVariableValueChanged(ConfigurationVariableValueChangedEventArgs e)
        {
            EventHandler<ConfigurationVariableValueChangedEventArgs> handler = ConfigurationVariableValueChanged;
            handler?.Invoke(this, e);
        }
        public event EventHandler<ConfigurationVariableSusiValueChangedEventArgs> ConfigurationVariableSusiValueChanged;
        protected virtual void OnConfigurationVariableSusiValueChanged(ConfigurationVariableSusiValueChangedEventArgs e)
        {
            EventHandler<ConfigurationVariableSusiValueChangedEventArgs> handler = ConfigurationVariableSusiValueChanged;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Connector
        /// </summary>
        public event EventHandler<ConnectorStateChangedEventArgs> ConnectorStateChanged;
        protected virtual void OnConnectorStateChanged(ConnectorStateChangedEventArgs e)
        {
            EventHandler<ConnectorStateChangedEventArgs> handler = ConnectorStateChanged;
            handler?.Invoke(this, e);
        }

        public ObservableCollection<FunctionMapping> FunctionMappings
        {
            get
            {
                return functionMappings;
            }
            set
            {
                functionMappings = value;
                OnPropertyChanged(nameof(FunctionMappings));
            }
        }

        public bool AuroRefreshFunctionMappings { get; set; }
        /// <summary>
        /// The base class builds no mappings and reports false.
        /// </summary>
        public virtual bool InitFunctionMappings()
        {
            return false;
        }
        /// <summary>
        /// Runs only while Functions is empty. It adds the standard and page-1 CV sets, then one
        /// Function per number from 0 to NumberOfSupportedFunctions inclusive.
        /// </summary>
        public virtual void InitFunctions()
        {
            if (Functions.Count == 0)
            {
                InitializeInitNmraConfigurationVariables(this);
                InitializeInitEsuConfigurationVariables(this);
                for (byte i = 0; i <= NumberOfSupportedFunctions; i++)
                {
                    Functions.Add(new Function(this, i));
                }
            }
        }

        /// <summary>
        /// With an empty CV list, it creates CVs 1–255 and reads each through the accessory's or
        /// car's command station, adding each after its read. The first exception returns false,
        /// keeping the CVs added so far, and with neither accessory nor car it returns false. A
        /// non-empty list is instead re-read entry by entry in list order.
        /// </summary>
        public async Task<bool> ReadAllCv()
        {
            if (ConfigurationVariables.Count == 0)
            {
                for (ushort i = 1; i < 256; i++)
                {
                    ConfigurationVariable cv;
                    if (Accessory != null)
                    {
                        try
                        {
                            cv = new ConfigurationVariable(this, i, 0);
                            await Accessory.CommandStation.ReadCV(Accessory, cv);
                            ConfigurationVariables.Add(cv);
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    }
                    else if (Car != null)
                    {
                        try
                        {
                            if (!HasConfigurationVariable(0, 0, i))
                            {
                                cv = new ConfigurationVariable(this, 0, 0, i, string.Format("CV {0}", i), "", 0, eConfigurationVariableType.SpeedLevel);
                                await Car.CommandStation.ReadCV(Car, cv);
                                ConfigurationVariables.Add(cv);
                            }
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            for (int i = 0; i < ConfigurationVariables.Count; i++)
            {
                await ConfigurationVariables[i].Read();
            }
            return true;
        }

        /// <summary>
        /// Only a different value is applied. BeforeSpeedChanged fires with the old and new value
        /// before the store, AfterSpeedChanged after it.
        /// </summary>
        public Speed Speed
        {
            get
            {
                return speed;
            }
            set
            {
                if (!value.Equals(this.Speed))
                {
                    Speed oldValue = this.Speed;
                    OnBeforeSpeedChanged(new DecoderSpeedChangedEventArgs(this, oldValue, value));
                    speed = value;
                    OnAfterSpeedChanged(new DecoderSpeedChangedEventArgs(this, oldValue, value));
                }
            }
        }
        /// <summary>
        /// Compares against CurrentSpeed, not Speed. It sets the target without BeforeSpeedChanged
        /// and moves CurrentSpeed to it at once, so no simulated ramp follows.
        /// </summary>
        public void SetSpeed(Speed value)
        {
            if (!value.Equals(this.CurrentSpeed))
            {
                Speed oldValue = this.Speed;
                speed = value;
                OnAfterSpeedChanged(new DecoderSpeedChangedEventArgs(this, oldValue, value));
                this.CurrentSpeed = value;
            }
        }
        /// <summary>
        /// A different value raises PropertyChanged and then LocomotiveSpeedChanged.
        /// </summary>
        public Speed CurrentSpeed
        {
            get
            {
                return currentSpeed;
            }
            set
            {
                if (!value.Equals(this.CurrentSpeed))
                {
                    Speed oldValue = this.CurrentSpeed;
                    SetProperty(ref currentSpeed, value);
                    OnLocomotiveSpeedChanged(new DecoderSpeedChangedEventArgs(this, oldValue, value));
                }
            }
        }
        public event EventHandler<DecoderSpeedChangedEventArgs> BeforeSpeedChanged;
        protected virtual void OnBeforeSpeedChanged(DecoderSpeedChangedEventArgs e)
        {
            EventHandler<DecoderSpeedChangedEventArgs> handler = BeforeSpeedChanged;
            handler?.Invoke(this, e);
        }
        public event EventHandler<DecoderSpeedChangedEventArgs> AfterSpeedChanged;
        protected virtual void OnAfterSpeedChanged(DecoderSpeedChangedEventArgs e)
        {
            EventHandler<DecoderSpeedChangedEventArgs> handler = AfterSpeedChanged;
            handler?.Invoke(this, e);
        }
        public event EventHandler<DecoderSpeedChangedEventArgs> LocomotiveSpeedChanged;
        protected virtual void OnLocomotiveSpeedChanged(DecoderSpeedChangedEventArgs e)
        {
            EventHandler<DecoderSpeedChangedEventArgs> handler = LocomotiveSpeedChanged;
            handler?.Invoke(this, e);
        }

        public eLocomotiveSpeedSteps Protocol
        {
            get
            {
                return protocol;
            }
            set
            {
                protocol = value;
                OnPropertyChanged(nameof(Protocol));
            }
        }

        /// <summary>
        /// Starts one Device.StartTimer loop per object, ticking every 250 ms; further calls while
        /// it runs return the same token source. Each tick moves CurrentSpeed one step toward
        /// Speed. Cancelling stops the timer on its next tick and clears the field.
        /// </summary>
        public virtual CancellationTokenSource StartSimulation()
        {
            if (simulationCancellationTokenSource == null)
            {
                simulationCancellationTokenSource = new CancellationTokenSource();
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                {
                    // A direction change waits for step 0. Example: from step 3 forward to step 2
                    // backward, the ticks give 2, 1, 0 forward, then 0 backward, then 1 and 2
                    // backward: six ticks, 1.5 s.
                    if (!this.Speed.Equals(this.CurrentSpeed))
                    {
                        if (this.Speed.Direction == this.CurrentSpeed.Direction)
                        {
                            if(this.Speed.Step > this.CurrentSpeed.Step)
                            {
                                this.CurrentSpeed = new Speed((byte)(this.CurrentSpeed.Step + 1), this.CurrentSpeed.Direction);
                            }
                            else
                            {
                                this.CurrentSpeed = new Speed((byte)(this.CurrentSpeed.Step - 1), this.CurrentSpeed.Direction);
                            }
                        }
                        else if(this.CurrentSpeed.Step == 0)
                        {
                            this.CurrentSpeed = new Speed(this.CurrentSpeed.Step, this.Speed.Direction);
                        }
                        else
                        {
                            this.CurrentSpeed = new Speed((byte)(this.CurrentSpeed.Step - 1), this.CurrentSpeed.Direction);
                        }
                    }
                    if (simulationCancellationTokenSource.IsCancellationRequested)
                    {
                        simulationCancellationTokenSource = null;
                        return false;
                    }
                    return true;
                });
            }
            return simulationCancellationTokenSource;
        }

        /// <summary>
        /// Clears the changed-in-session flag on every regular CV and, for ISusi decoders, on every
        /// SUSI CV; stored values are untouched.
        /// </summary>
        public virtual void ResetChangedConfigurationVariablesState()
        {
            for (int i = 0; i < this.ConfigurationVariables.Count; i++)
            {
                this.ConfigurationVariables[i].ResetIsValueChangedInSession();
            }
            var susiDecoder = this as Interfaces.Decoder.ISusi;
            if (susiDecoder != null)
            {
                for (int i = 0; i < susiDecoder.SusiConfigurationVariables.Count; i++)
                {
                    susiDecoder.SusiConfigurationVariables[i].ResetIsValueChangedInSession();
                }
            }
        }

        /// <summary>
        /// Keys below 257 are page 0, bank 0 entries with index 0–256, plus SUSI bank 0 entries
        /// below index 257. Each gets its default as decoder value and loses any changed value.
        /// Higher pages, banks and indices are kept.
        /// </summary>
        public virtual void ResetToBasicCvsToFactory()
        {
            ulong[] keys = this.configurationVariableStorage.Keys.ToArray();
            for (int i = 0; i < keys.Length;i++)
            {
                if(keys[i] < 257)
                {
                    this.configurationVariableStorage[keys[i]].Decoder = this.configurationVariableStorage[keys[i]].Default;
                    this.configurationVariableStorage[keys[i]].Temporary = null;
                }
            }
        }

        public bool IsDriveLock { 
            get
            {
                return isDriveLock;
            }
            set
            {
                SetProperty(ref isDriveLock, value);
            }
        }

        /// <summary>
        /// Added CVs get the property handler, and removed ones lose it. Every change also raises
        /// PropertyChanged for ConfigurationVariables.
        /// </summary>
        private void ConfigurationVariables_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ConfigurationVariable newItem in e.NewItems)
                {
                    newItem.PropertyChanged += ConfigurationVariable_PropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (ConfigurationVariable oldItem in e.OldItems)
                {
                    oldItem.PropertyChanged -= ConfigurationVariable_PropertyChanged;
                }
            }
            OnPropertyChanged(nameof(ConfigurationVariables));
        }

        /// <summary>
        /// Any property change of a CV, not only its value, is re-raised as
        /// ConfigurationVariableValueChanged with page, bank, index and value. The temporary flag
        /// is true while the CV holds a TemporaryValue.
        /// </summary>
        private void ConfigurationVariable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ConfigurationVariable)
            {
                this.OnConfigurationVariableValueChanged(new ConfigurationVariableValueChangedEventArgs((sender as ConfigurationVariable).Page, (sender as ConfigurationVariable).Bank, (sender as ConfigurationVariable).Index, (sender as ConfigurationVariable).Value, (sender as ConfigurationVariable).TemporaryValue != null));
            }
        }


        /// <summary>
        /// The collections and their handlers are created before any item is added, so each CV and
        /// connector added later is wired up. Setting ConnectorPlug to Special runs InitializePlug.
        /// A supplied CV array replaces the default setup; otherwise InitFunctions adds the
        /// standard CVs and functions.
        /// </summary>
        private void Init(ConfigurationVariable[] ConfigurationVariables = null)
        {
            connectors = new ObservableCollection<Connector>();
            connectors.CollectionChanged += Connectors_CollectionChanged;
            functions = new ObservableCollection<Function>();
            functions.CollectionChanged += Functions_CollectionChanged;
            functionMappings = new ObservableCollection<FunctionMapping>();
            this.ConfigurationVariables = new ObservableCollection<ConfigurationVariable>();
            this.ConfigurationVariables.CollectionChanged += ConfigurationVariables_CollectionChanged;
            ConnectorPlug = eConnectorPlug.Special;
            if (ConfigurationVariables != null)
            {
                foreach (var cv in ConfigurationVariables)
                {
                    this.ConfigurationVariables.Add(cv);
                }
            }
            else
            {
                InitFunctions();
            }
        }

        /// <summary>
        /// A new connector takes its stored name when a record is already loaded, first match
        /// winning. It is then wired to the name and state handlers, and removed connectors are
        /// unwired.
        /// </summary>
        private void Connectors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Connector newItem in e.NewItems)
                {
                    if(dataStore != null && newItem.NamePhysical != null && dataStore.Data != null)
                    {
                        if (Enum.TryParse<Models.DataStore.Decoder.DataKeys>("Connector" + newItem.NamePhysical + "Name", out Models.DataStore.Decoder.DataKeys dataKey))
                        {
                            foreach (var data in dataStore.Data)
                            {
                                if(data.Key == dataKey)
                                {
                                    newItem.Name = new TranslationDictionary(data.Value);
                                    break;
                                }
                            }
                        }
                    }
                    newItem.PropertyChanged += Connector_PropertyChanged;
                    newItem.StateChanged += Connector_StateChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (Connector oldItem in e.OldItems)
                {
                    oldItem.PropertyChanged -= Connector_PropertyChanged;
                    oldItem.StateChanged -= Connector_StateChanged;
                }
            }
            OnPropertyChanged(nameof(Connectors));
        }

        /// <summary>
        /// Every connector rename stores all decoder details at once. Being async void, it returns
        /// before the store completes.
        /// </summary>
        private async void Connector_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Models.Decoders.Connector.Name))
            {
                await StoreDecoderDetails();
            }
        }
        /// <summary>
        /// Connector state changes are re-raised as this decoder's ConnectorStateChanged with the
        /// same arguments.
        /// </summary>
        private void Connector_StateChanged(object sender, ConnectorStateChangedEventArgs e)
        {
            OnConnectorStateChanged(e);
        }

        /// <summary>
        /// Linear search by function number; returns null when no function has that number.
        /// </summary>
        public Function GetFunction(byte number)
        {
            for (int i = 0; i < Functions.Count; i++)
            {
                if (Functions[i].Number == number)
                {
                    return Functions[i];
                }
            }
            return null;
        }

        #region IConfigurationVariables

        /// <summary>
        /// Matches page, bank, index and type; the type defaults to Byte8, so entries of other
        /// types at the same address are not found.
        /// </summary>
        public bool HasConfigurationVariable(byte page, byte bank, ushort index, eConfigurationVariableType type = eConfigurationVariableType.Byte8)
        {
            for (int i = 0; i < ConfigurationVariables.Count; i++)
            {
                if (ConfigurationVariables[i].Page == page && ConfigurationVariables[i].Bank == bank && ConfigurationVariables[i].Index == index && ConfigurationVariables[i].Type == type)
                {
                    return true;
                }
            }
            return false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Reads the decoder's details again through the car's command station: firmware version
        /// (CV 7) and manufacturer (CV 8), with readAllConfigurationVariables every CV too, then the
        /// names and identifiers stored for it. resetDecoderDetails drops the stored record first,
        /// storeDecoderDetails stores the details afterwards. A refresh that takes longer than
        /// timeout ms (0: no limit) counts as failed. progressState is started, then finished or
        /// errored.
        /// </summary>
        public virtual async Task<bool> RefreshDecoderDetail(bool readAllConfigurationVariables = false, bool resetDecoderDetails = false, bool storeDecoderDetails = false, int timeout = 0, IProgressState progressState = null)
        {
            // OnStart fires before the work is queued; exactly one of OnFinish and OnError
            // follows.
            progressState?.OnStart(this, new System.EventArgs());
            Task<bool> refresh = Task.Run(async () =>
            {
                ConfigurationVariable firmwareVersionCv = GetConfigurationVariable(0, 0, 7);
                ConfigurationVariable manufacturerCv = GetConfigurationVariable(0, 0, 8);
                // The reads run in order and stop at the first one that returns false, so the
                // manufacturer is not read after a failed firmware read and neither cache changes.
                if (!await Car.CommandStation.ReadCV(Car, firmwareVersionCv) || !await Car.CommandStation.ReadCV(Car, manufacturerCv))
                    return false;
                FirmwareVersion = new byte[] { firmwareVersionCv.Value.GetValueOrDefault() };
                Manufacturer = new byte[] { manufacturerCv.Value.GetValueOrDefault() };
                if (readAllConfigurationVariables && !await ReadAllCv())
                    return false;
                if (resetDecoderDetails)
                    await ResetDecoderDetails();
                await LoadConfigurationVariableFromDataStore();
                if (storeDecoderDetails)
                    await StoreDecoderDetails();
                return true;
            });
            bool response;
            try
            {
                // With a positive timeout, the refresh races Task.Delay. Example: timeout 2000 and
                // a refresh needing 3000 ms return false after 2 s, and the refresh keeps running
                // in the background and can still store details. An exception inside the refresh
                // also gives false.
                response = (timeout <= 0 || await Task.WhenAny(refresh, Task.Delay(timeout)) == refresh) && await refresh;
            }
            catch (Exception)
            {
                response = false;
            }
            if (response)
                progressState?.OnFinish(this, new System.EventArgs());
            else
                progressState?.OnError(this, new System.EventArgs());
            return response;
        }

        /// <summary>
        /// True once the decoder answers on the track after power-up: a read of its manufacturer
        /// CV (8) goes through the car's command station.
        /// </summary>
        public bool IsBooted => Car != null && AsyncHelpers.RunSync(() => Car.CommandStation.ReadCV(Car, GetConfigurationVariable(0, 0, 8)));

        /// <summary>
        /// Writes a sound project over the programming track into the decoder at the given SUSI
        /// address (the decoder's own address when none is given). False when the car's station
        /// is not a DrateViaProgrammer.
        /// </summary>
        public Task<bool> ProgTrackWrite(byte[] data, IProgressState progressState = null, ushort? address = null, bool hasPowerPackConnected = true)
        {
            // The pattern match also handles a null car: both cases return a completed false task
            // without calling the programmer.
            if (!(Car?.CommandStation is DrateViaProgrammer programmer))
                return Task.FromResult(false);
            // An omitted address uses this decoder's Address.
            return programmer.UpdateRailV2SoundData(address ?? Address, data, progressState, hasPowerPackConnected);
        }

        /// <summary>
        /// Writes a sound project over SUSI into the sound module that the given device powers.
        /// False when the car's station is not a DrateViaProgrammer.
        /// </summary>
        public Task<bool> MainTrackSusiWrite(byte[] data, BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice device, IProgressState progressState = null, bool hasPowerPackConnected = true)
        {
            if (!(Car?.CommandStation is DrateViaProgrammer programmer))
                return Task.FromResult(false);
            return programmer.UpdateRailV2SoundDataHighSpeed(device, data, progressState, hasPowerPackConnected);
        }

        /// <summary>
        /// Returns false without notifying when the value is equal by EqualityComparer.Default.
        /// Otherwise it stores the value, runs onChanged and raises PropertyChanged under the
        /// caller's member name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName]string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        protected void OnPropertyChanged(string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
