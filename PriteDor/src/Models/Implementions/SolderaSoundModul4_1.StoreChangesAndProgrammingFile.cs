/*
 * Connects a Soldera sound module project to a DrateViaProgrammer command station and to the
 * locomotive programming file format. OnStoreChangesCommand does the transfer in one of two ways.
 * It either writes the changed SUSI configuration variables one by one or, when any sound slot is
 * not stored, updates the sound firmware and copies the full sound data. The work runs on a
 * separate thread while the caller blocks on a cancellation token that serves as a completion
 * signal. GetLocomotiveProgrammingFile gathers names, function keys, mappings, sound settings,
 * samples and slots into one file object. The remaining properties map project values such as
 * article number, version, RailCom name, type and icon onto groups of SUSI configuration
 * variables, most of them created lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using BrilaTor.Resources;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.ViewModels.CommandStation;

using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;
namespace PriteDor.Models.Implementions
{
    public partial class SolderaSoundModul4_1 : INotifyPropertyChanged, IProject, IDecoder, IDecoderDetail, IProjectInformation, IRailcom, IFunctionKeys,
        IFunctionMappings, ISoundStageAlternativeProcessing, IConfigurationVariables, ISounds, ISoundVolumeControl, ISoundFader, ISoundSpeedStep, ISoundTrigger, ISoundRandomizer
    {
    #region Commandstation

        /// <summary>
        /// Diese Methode wird aufgerufen, sobald die Option "Ändern im Direktzugriff schreiben" aktiviert wurde.
        /// Diese Funktion schreibt alle Variablen, welche nicht in einer Lokdatei eingebettet werden können.
        /// </summary>
        public async Task<bool> OnStoreChangesCommand()
        {
            // Only a DrateViaProgrammer is used for the SUSI writes below; with any other command
            // station the method returns false at once, before any HUD is shown.
            if(!(DecoderInternal.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer))
                return false;
            
            // This one ShowHudEventArgs instance is kept and changed later from the worker (first
            // its message, then its type), so the HUD shown here is updated rather than replaced.
            ShowHudEventArgs e = new ShowHudEventArgs();
            e.HudType = ShowHudEventArgs.eHudType.Default;
            e.Message = Translation.GetTranslation("process.writingCV", false);
            Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnShowHud(this, e));
            await Task.Delay(100);
            // The token source is not used to stop work: calling Cancel is how the worker tells
            // the caller waiting at WaitAny that it has finished or failed. The shared error flag
            // is read by the caller after that signal.
            var cT = new CancellationTokenSource();
            bool error = false;


            // Runs the transfer on a separate thread so the caller can wait for it synchronously
            // at WaitAny; the lambda is async, so everything after its first await continues on
            // thread-pool threads.
            new Thread(async() =>
            {

                await Task.Delay(100);

                bool soundFullStore = false;

                // A single slot with IsStored false is enough to switch to a full sound store;
                // plain configuration variables are written only when every slot is stored.
                for (int i = 0; i < GetSoundslots().Length; i++)
                {
                    if (!soundslots[i].IsStored)
                    {
                        soundFullStore = true;
                        break;
                    }
                }

                if (!soundFullStore)
                {
                    List<KeyValuePair<ulong, byte>> cvs = new List<KeyValuePair<ulong, byte>>();
                    // Only variables reported as changed by DecoderInternal are sent; an empty
                    // list writes nothing and the worker still ends normally after its final
                    // delay.
                    cvs.AddRange(DecoderInternal.GetConfigurationVariablesWithChange());
                    // Holds the last page number sent to SUSI variable 124, so the page is only
                    // resent when the next variable lies on a different page. It starts at 0, so a
                    // first variable on page 0 causes no page write.
                    byte cv1021 = 0x00;

                    ((DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)).Mode = eDrateViaProgrammerPowerMode.SusiConfigurationVariable;
                    await Task.Delay(300);
                    ((DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)).SusiDevice = DecoderInternal.SusiDevice.GetValueOrDefault();
                    await Task.Delay(2000);

                    foreach (KeyValuePair<ulong, byte> cv in cvs)
                    {
                        int errorCounter = 0;
                        bool written = false;

                        // Each variable gets up to four attempts; a successful write leaves the
                        // loop through break, a failure waits 300 ms and tries again.
                        while (errorCounter < 4)
                        {
                            errorCounter++;

                            // Any exception from the page write or the value write counts as one
                            // failed attempt.
                            try
                            {
                                // The key carries the variable number in its low 16 bits and the
                                // page in bits 23 to 30. Example: key (3 << 23) | 900 gives
                                // cv_index 900 and page 3.
                                UInt16 cv_index = (UInt16)(cv.Key & 0xFFFF);
                                byte i = (byte)((cv.Key >> (16 + 7)) & 0xFF);

                                // Only numbers above 896 are sent over SUSI, as an offset from
                                // 897: number 900 is written to SUSI address 3. Variables at or
                                // below 896 are counted as written without any transfer.
                                if (cv_index > 896)
                                {
                                    if (soundFullStore)
                                        continue;

                                    // Example: consecutive variables on pages 3, 3 and 5 cause
                                    // page writes of 3 and 5 only.
                                    if (cv1021 != i)
                                    {
                                        cv1021 = i;
                                        await ((DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)).SusiConfigurationVariableWrite(124, cv1021);
                                    }

                                    await ((DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)).SusiConfigurationVariableWrite((byte)(cv_index - 897), cv.Value);
                                }
                                // Reached after a successful write or for a variable that needs no
                                // transfer; an exception from either SUSI write goes to the catch
                                // instead.
                                written = true;
                                break;
                            }
                            catch (Exception)
                            {
                                await Task.Delay(300);
                            }
                        }
                        // A variable that failed all its attempts sets error, which is kept to the
                        // end, and releases the waiting caller.
                        if (!written)
                        {
                            error = true;
                            cT.Cancel();
                        }
                    }
                }
                else
                {
                    // Full store path. The message changes on the main thread because e is the
                    // object the HUD displays.
                    Device.BeginInvokeOnMainThread(() => e.Message = Translation.GetTranslation("process.preparing", false));
                    // The complete sound data is taken before power is switched off and is handed
                    // to CopySoundData later.
                    byte[] data = DecoderInternal.GetSoundData().DataFull;
                    (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).PowerMode = (UInt16)eDrateViaProgrammerPowerMode.PowerOff;
                    await Task.Delay(5000);
                    Device.BeginInvokeOnMainThread(() => { e.HudType = ShowHudEventArgs.eHudType.Progress; BrilaTor.Models.App.OnShowHud(this, e);  });
                    await Task.Delay(300);
                        
                    // The firmware goes first, and the sound data is copied only if the firmware
                    // update succeeded; each result overwrites error.
                    bool noerror = await WriteProjectToDecoderViewModel.UpdateSoundFirmware(DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer, e, DecoderInternal.SusiDevice);
                    error = !noerror;

                    if (!error)
                    {
                        noerror = await WriteProjectToDecoderViewModel.CopySoundData(DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer, data, e, DecoderInternal.SusiDevice);
                        error = !noerror;
                    }

                    // The programmer is powered off after both transfers, whether they succeeded
                    // or not.
                    await Task.Delay(2500);
                    (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).Mode = eDrateViaProgrammerPowerMode.PowerOff;

                    // SoundDataReplaced flags are cleared only after a fully successful transfer,
                    // so a failed run leaves them set.
                    if (!error)
                    {
                        for (int i = 0; i < GetSoundslots().Length; i++)
                            { soundslots[i].SoundDataReplaced = false; }
                    }
                }

                // Normal end of both paths releases the caller after 3 s. If a failed variable
                // already called Cancel, this second call has no further effect.
                await Task.Delay(3000);
                cT.Cancel();
            }).Start();
                

            ((DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)).Mode = eDrateViaProgrammerPowerMode.PowerOff;
           

            // Blocks the calling thread until the worker calls Cancel. After a failed variable
            // that happens early, so the caller may resume while the worker is still writing the
            // remaining variables.
            WaitHandle.WaitAny(new WaitHandle[] { cT.Token.WaitHandle });
                
            // Decoder details are stored synchronously after the signal, whatever the outcome.
            AsyncHelpers.RunSync<bool>(async () => await DecoderInternal.StoreDecoderDetails());

            // Removing the HUD and showing the error alert are queued to the main thread; the
            // method does not wait for the alert to be closed.
            Device.BeginInvokeOnMainThread(async () =>
            {
                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                if(error)
                {
                    await Task.Delay(300);
                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.error"), Translation.GetTranslation("dialog.errorProjectMessage"), Translation.GetTranslation("dialog.ok"));
                }
            });


            await Task.Delay(300);
            // False when the transfer failed, which the alert above also reports to the user.
            return !error;
        }

        #endregion

        #region LocomotiveFileLoader

        /// <summary>
        /// Laden der Daten vom Server
        /// </summary>
        private async Task<bool> LoadSoundslotWebData()
        {
            // Loads nothing and completes synchronously with true.
            return true;
        }
        /// <summary>
        /// Bereitstellung der LocomotiveFile
        /// </summary>
        protected LocomotiveProgrammingFile GetLocomotiveProgrammingFile()
        {
            // The result is not awaited; the returned task is already complete because the method
            // contains no await.
            LoadSoundslotWebData();

            LocomotiveProgrammingFile programmingFile = new LocomotiveProgrammingFile(eDecoderModel.SolderaSoundModul_4_1);
            programmingFile.Information.Date = DateTime.Now.ToString();
            programmingFile.Information.Project = SolderaArticleNumber;
            programmingFile.Information.Version = SolderaArticleVersion;
            programmingFile.Information.Plug = eConnectorPlug.NemaDCC;
            // Serial is read as hexadecimal: "1A2B" gives 6699. Text that is not hex throws
            // FormatException, and a value above FFFFFFFF throws OverflowException.
            programmingFile.Information.DecoderSerial = UInt32.Parse(Serial, NumberStyles.HexNumber);
            programmingFile.Information.Name = new Dictionary<string, string>();
            // The project name is stored under the current UI language code in lower case, for
            // example "de".
            programmingFile.Information.Name.Add(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower(), ProjectName);

            programmingFile.Behavior.LocomotiveName = ProjectName;

            // Funktionstasten
            foreach (IFunctionKey fk in GetFunctionKeys())
            {
                // One entry is created per key number; a repeated number updates the same entry,
                // and the later key's values overwrite the earlier ones.
                if (!programmingFile.Functions.ContainsKey(fk.Number))
                {
                    programmingFile.Functions.Add(fk.Number, new LocomotiveProgrammingFile.Function(fk.Number));
                }
                programmingFile.Functions[fk.Number].Name.Translation = fk.Name;
                // IsAnalog keeps its default when the key cannot be enabled at direct current.
                if (fk.CanEnabledAtDirectCurrent)
                {
                    programmingFile.Functions[fk.Number].IsAnalog = fk.EnabledAtDirectCurrent;
                }

                // RailCom type, icon, momentary and inverted settings are copied only for keys
                // that implement IRailcomFunction.
                if(fk is IRailcomFunction)
                {
                    programmingFile.Functions[fk.Number].Type = (fk as IRailcomFunction).FunctionRailComType;
                    programmingFile.Functions[fk.Number].RailcomIcon = (int)(fk as IRailcomFunction).FunctionRailComIcon;
                    programmingFile.Functions[fk.Number].IsMoment = (fk as IRailcomFunction).IsFunctionMoment;
                    programmingFile.Functions[fk.Number].IsInverted = (fk as IRailcomFunction).IsFunctionInverse;
                }
            }

            // Mappings
            foreach(IFunctionMapping fm in GetFunctionMappings())
            {
                LocomotiveProgrammingFile.Mapping mapping = new LocomotiveProgrammingFile.Mapping();
                mapping.Index = fm.Index;
                mapping.Ons.AddRange(fm.Ons.GetList());
                // Offs, Driving and Direction are copied only when their Has flags are set; Ons
                // and both out lists are always copied.
                if (fm.HasOffs)
                {
                    mapping.Offs.AddRange(fm.Offs.GetList());
                }
                if (fm.HasDriving)
                {
                    mapping.Driving = fm.Driving;
                }
                if (fm.HasDirection)
                {
                    // Forward maps to true and Backward to false; any other direction leaves the
                    // mapping's default.
                    if(fm.Direction == eDirections.Forward)
                    {
                        mapping.Direction = true;
                    }
                    if (fm.Direction == eDirections.Backward)
                    {
                        mapping.Direction = false;
                    }
                }
                mapping.OutsPhysical.AddRange(fm.OutsPhysical.GetList());
                mapping.OutsLogical.AddRange(fm.OutsLogical.GetList());
                // Sound outs may be null and are then skipped, unlike physical and logical outs.
                if (fm.OutsSound != null)
                {
                    mapping.OutsSound.AddRange(fm.OutsSound.GetList());
                }

                mapping.Name = new TranslationDictionary();
                mapping.Name.Translation = fm.Name;

                programmingFile.Mappings.Add(mapping);
            }

            // Allgemeines
            programmingFile.Behavior.Sound.FunctionKeyForSoundFader = FunctionKeyForSoundFader == null ? (ushort?)null : FunctionKeyForSoundFader.Number;
            programmingFile.Behavior.Sound.FunctionKeyForVolumeControl = FunctionKeyForVolumeControl == null ? (ushort?)null : FunctionKeyForVolumeControl.Number;
            programmingFile.Behavior.Sound.VolumeControlViaPotentiometerEnabled = IsVolumeControlByPotentiometer;
            programmingFile.Behavior.Sound.VolumeMaximum = MaxVolumeDefault;
            programmingFile.Behavior.Sound.VolumeDefault = VolumeDefault;
            // All 40 speed steps in order; null entries are kept, so positions stay matched to
            // step numbers.
            programmingFile.Behavior.Sound.SoundSpeedSteps = new List<byte?>() { SoundSpeedStep1, SoundSpeedStep2, SoundSpeedStep3, SoundSpeedStep4, SoundSpeedStep5, SoundSpeedStep6, SoundSpeedStep7, SoundSpeedStep8, SoundSpeedStep9, SoundSpeedStep10, SoundSpeedStep11, SoundSpeedStep12, SoundSpeedStep13, SoundSpeedStep14, SoundSpeedStep15, SoundSpeedStep16, SoundSpeedStep17, SoundSpeedStep18, SoundSpeedStep19, SoundSpeedStep20, SoundSpeedStep21, SoundSpeedStep22, SoundSpeedStep23, SoundSpeedStep24, SoundSpeedStep25, SoundSpeedStep26, SoundSpeedStep27, SoundSpeedStep28, SoundSpeedStep29, SoundSpeedStep30, SoundSpeedStep31, SoundSpeedStep32, SoundSpeedStep33, SoundSpeedStep34, SoundSpeedStep35, SoundSpeedStep36, SoundSpeedStep37, SoundSpeedStep38, SoundSpeedStep39, SoundSpeedStep40 };

            // Soundrandom / Soundtrigger
            programmingFile.Behavior.Sound.RandomizerMinimum = (byte)SoundRandomizerMinimum;
            programmingFile.Behavior.Sound.RandomizerMaximum = (byte)SoundRandomizerMaximum;
            programmingFile.Behavior.Sound.SoundTriggerOffset = SoundTriggerOffset;
            programmingFile.Behavior.Sound.SoundTriggerGain = SoundTriggerGain;


            // Soundsamples
            foreach(KeyValuePair<uint, Soundsample> ss in DecoderInternal.Soundsamples)
            {
                // Each sample is copied into a new file entry with its id, name and data under the
                // same key.
                programmingFile.Soundsamples.Add(ss.Key, new LocomotiveProgrammingFile.Soundsample()
                {
                    Id = ss.Value.Id,
                    Name = ss.Value.Name,
                    Data = ss.Value.Data
                });
            }

            // Soundslots
            foreach(iSoundSlot slot in DecoderInternal.Soundslots)
            {
                // Each slot converts itself and receives the file object being built.
                programmingFile.Soundslots.Add(slot.Number, slot.ToLocomotiveProgrammingFileSoundslot(programmingFile));
            }

            return programmingFile;
        }
        #endregion

        /// <summary>
        /// Returns null for any page, bank or index.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable GetConfigurationVariable(byte? page = null, byte? bank = null, ushort? index = null)
        {
            return null;
        }

        public String ProjectName
        {
            get
            {
                // The name is cached after the first read. It comes from the RailCom name
                // variables and falls back to the decoder name when those are empty; if the result
                // is null, it is recomputed on the next read.
                if (projectName == null)
                {
                    if (String.IsNullOrEmpty(RailComLocomotiveName))
                    {
                        projectName = DecoderInternal.Name;
                    }
                    else
                    {
                        projectName = RailComLocomotiveName;
                    }
                }
                return projectName;
            }
            set
            {
                // SetProperty updates the backing field, and the same text is then written to the
                // RailCom name variables so both stay equal.
                SetProperty(ref projectName, value);

                RailComLocomotiveName = value;
            }
        }
        ConfigurationVariableSusi[] solderaArticleNumberConfigurationVariable;
        public ConfigurationVariableSusi[] SolderaArticleNumberConfigurationVariable
        {
            get
            {
                if (solderaArticleNumberConfigurationVariable == null)
                {
                    // Four SUSI variables, 934 to 937 with first argument 2, each holding two
                    // decimal digits of the article number; they are created once and reused.
                    solderaArticleNumberConfigurationVariable = new ConfigurationVariableSusi[]
                    {
                        DecoderInternal.GetSusiConfigurationVariable(2, 934, "Soldera Article Number #1"),
                        DecoderInternal.GetSusiConfigurationVariable(2, 935, "Soldera Article Number #2"),
                        DecoderInternal.GetSusiConfigurationVariable(2, 936, "Soldera Article Number #3"),
                        DecoderInternal.GetSusiConfigurationVariable(2, 937, "Soldera Article Number #4")
                    };
                }
                return solderaArticleNumberConfigurationVariable;
            }
        }
        public String SolderaArticleNumber
        {
            // Each byte is formatted as two digits, the results are joined and leading zeros
            // removed: 1, 23, 45, 6 gives "01234506" and then "1234506".
            get { return String.Format("{0:00}{1:00}{2:00}{3:00}", SolderaArticleNumberConfigurationVariable[0].Value, SolderaArticleNumberConfigurationVariable[1].Value, SolderaArticleNumberConfigurationVariable[2].Value, SolderaArticleNumberConfigurationVariable[3].Value).TrimStart(new char[] { '0' }); }
            set
            {
                // Pads on the left and keeps the last 8 characters: "123456" becomes "00123456",
                // split into 0, 12, 34, 56. Longer input keeps only its last 8 characters, and a
                // non-digit pair throws FormatException from byte.Parse.
                value = "00000000" + value;
                value = value.Substring(value.Length - 8);
                // Resetting the flag makes SolderaProduct look up the product again for the new
                // number.
                solderaProductLookup = false;
                SolderaArticleNumberConfigurationVariable[0].Value = byte.Parse(value.Substring(0, 2));
                SolderaArticleNumberConfigurationVariable[1].Value = byte.Parse(value.Substring(2, 2));
                SolderaArticleNumberConfigurationVariable[2].Value = byte.Parse(value.Substring(4, 2));
                SolderaArticleNumberConfigurationVariable[3].Value = byte.Parse(value.Substring(6, 2));
            }
        }
        ConfigurationVariableSusi[] solderaArticleVersionConfigurationVariable;
        public ConfigurationVariableSusi[] SolderaArticleVersionConfigurationVariable
        {
            get
            {
                if (solderaArticleVersionConfigurationVariable == null)
                {
                    // Two SUSI variables, 938 holding the high byte and 939 the low byte of the
                    // version.
                    solderaArticleVersionConfigurationVariable = new ConfigurationVariableSusi[]
                    {
                        DecoderInternal.GetSusiConfigurationVariable(2, 938, "Soldera Article Version #1"),
                        DecoderInternal.GetSusiConfigurationVariable(2, 939, "Soldera Article Version #2")
                    };
                }
                return solderaArticleVersionConfigurationVariable;
            }
        }
        public int SolderaArticleVersion
        {
            // Example: bytes 1 and 2 give 1 * 256 + 2 = 258; unset bytes count as 0.
            get { return SolderaArticleVersionConfigurationVariable[0].Value.GetValueOrDefault() * 256 + SolderaArticleVersionConfigurationVariable[1].Value.GetValueOrDefault(); }
            set
            {
                // Example: 258 splits into 1 and 2. For 65536 or more the high byte wraps, so
                // 65536 / 256 = 256 is stored as 0.
                SolderaArticleVersionConfigurationVariable[0].Value = (byte)(value / 256);
                SolderaArticleVersionConfigurationVariable[1].Value = (byte)(value & 0xFF);
            }
        }
        SolderaProductInformation solderaProduct;
        bool solderaProductLookup;
        public SolderaProductInformation SolderaProduct
        {
            get
            {
                // The lookup runs synchronously on the first read and again after the article
                // number setter resets the flag; its result, null included, is cached until then.
                if (solderaProductLookup == false)
                {
                    solderaProductLookup = true;
                    solderaProduct = AsyncHelpers.RunSync(() => SolderaProductInformation.GetProductInformation(this.SolderaArticleNumber));
                }
                return solderaProduct;
            }
        }
        public bool HasRailcom
        {
            get
            {
                // Reports no RailCom support; the enable and channel properties below return fixed
                // values and store nothing.
                return false;
            }
        }
        public bool IsRailcomEnabled
        {
            get
            {
                return false;
            }
            set
            {
                // Assigning to value only changes the parameter, so the property keeps reading
                // false.
                value = false;
            }
        }
        public ConfigurationVariable[] IsRailcomEnabledCv
        {
            get
            {
                // No configuration variables back this setting.
                return null;
            }
        }
        public void IsRailcomEnabledFactoryReset()
        {
            return;
        }

        public String RailComLocomotiveName
        {
            get
            {
                List<Byte> RailComLocomotiveName = new List<Byte>();

                // Reads up to 28 name bytes from SUSI variables 904 to 931 with first argument 5;
                // the first zero or unset byte ends the name. Example: 65, 66, 0 passes two bytes
                // to the decoder. The variables are looked up on every read.
                for (ushort i = 0; i < 28; i++)
                {
                    ConfigurationVariableSusi cv = DecoderInternal.GetSusiConfigurationVariable(5, (ushort)(904 + i), String.Format("Railcom Name #{0}", i + 1));
                    if (cv.Value.GetValueOrDefault() == 0)
                        break;

                    RailComLocomotiveName.Add(cv.Value.GetValueOrDefault());
                }

                return RailCom.DecodeRailcomName(RailComLocomotiveName.ToArray());
            }
            set
            {
                // Writes all 28 variables: the encoded bytes first, then zeros, so the getter
                // stops at the end of the name; encoded bytes beyond the 28th are dropped.
                byte[] name = RailCom.EncodeRailcomName(value);

                for (ushort i = 0; i < 28; i++)
                {
                    byte n = 0x00;
                    if (name.Length > i)
                        n = name[i];
                    DecoderInternal.GetSusiConfigurationVariable(5, (ushort)(904 + i), String.Format("Railcom Name #{0}", i + 1)).Value = n;
                }

            }
        }
        public ConfigurationVariable[] RailComLocomotiveNameCv { get; }
        /// <summary>
        /// Does nothing, like the other FactoryReset methods here.
        /// </summary>
        public void RailComLocomotiveNameFactoryReset()
        {
            return;
        }

        ConfigurationVariableSusi railComLocomotiveTypeConfigurationVariable;
        public ConfigurationVariableSusi RailComLocomotiveTypeConfigurationVariable
        {
            get
            {
                if (railComLocomotiveTypeConfigurationVariable == null)
                {
                    // SUSI variable 900, created on first access and cached.
                    railComLocomotiveTypeConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(5, 900, "ESU Lok Type");
                }
                return railComLocomotiveTypeConfigurationVariable;
            }
        }
        public eEsuLocoType RailComLocomotiveType
        {
            get
            {
                // Only the four listed codes map to a type; null and any other value give NONE.
                switch (RailComLocomotiveTypeConfigurationVariable.Value)
                {
                    case 0x20:
                        return eEsuLocoType.LOCO_TYPE_STEAM;
                    case 0x40:
                        return eEsuLocoType.LOCO_TYPE_DIESEL;
                    case 0x80:
                        return eEsuLocoType.LOCO_TYPE_ELECTRIC;
                    case 0xC0:
                        return eEsuLocoType.LOCO_TYPE_MISC;
                    default:
                        return eEsuLocoType.NONE;
                }
            }
            set
            {
                switch (value)
                {
                    case eEsuLocoType.LOCO_TYPE_STEAM:
                        RailComLocomotiveTypeConfigurationVariable.Value = 0x20;
                        break;
                    case eEsuLocoType.LOCO_TYPE_DIESEL:
                        RailComLocomotiveTypeConfigurationVariable.Value = 0x40;
                        break;
                    case eEsuLocoType.LOCO_TYPE_ELECTRIC:
                        RailComLocomotiveTypeConfigurationVariable.Value = 0x80;
                        break;
                    case eEsuLocoType.LOCO_TYPE_MISC:
                        RailComLocomotiveTypeConfigurationVariable.Value = 0xC0;
                        break;
                    // NONE and any other value write 0, which the getter maps back to NONE.
                    default:
                        RailComLocomotiveTypeConfigurationVariable.Value = 0x00;
                        break;
                }
            }
        }
        public ConfigurationVariable[] RailComLocomotiveTypeCv
        {
            get
            {
                // Each read builds a new array that wraps the cached variable.
                return new ConfigurationVariable[] {
                    new ConfigurationVariable(RailComLocomotiveTypeConfigurationVariable, true)
                };
            }
        }
        public void RailComLocomotiveTypeFactoryReset()
        {
            return;
        }

        ConfigurationVariableSusi railComLocomotiveIcon1ConfigurationVariable;
        public ConfigurationVariableSusi RailComLocomotiveIcon1ConfigurationVariable
        {
            get
            {
                if (railComLocomotiveIcon1ConfigurationVariable == null)
                {
                    // Variables 901, 902 and 903 hold the icon's high, middle and low byte.
                    railComLocomotiveIcon1ConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(5, 901, "ESU Lok Icon", "Byte1");
                }
                return railComLocomotiveIcon1ConfigurationVariable;
            }
        }
        ConfigurationVariableSusi railComLocomotiveIcon2ConfigurationVariable;
        public ConfigurationVariableSusi RailComLocomotiveIcon2ConfigurationVariable
        {
            get
            {
                if (railComLocomotiveIcon2ConfigurationVariable == null)
                {
                    railComLocomotiveIcon2ConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(5, 902, "ESU Lok Icon", "Byte2");
                }
                return railComLocomotiveIcon2ConfigurationVariable;
            }
        }
        ConfigurationVariableSusi railComLocomotiveIcon3ConfigurationVariable;
        public ConfigurationVariableSusi RailComLocomotiveIcon3ConfigurationVariable
        {
            get
            {
                if (railComLocomotiveIcon3ConfigurationVariable == null)
                {
                    railComLocomotiveIcon3ConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(5, 903, "ESU Lok Icon", "Byte3");
                }
                return railComLocomotiveIcon3ConfigurationVariable;
            }
        }

        public virtual eEsuLocoIcon RailComLocomotiveIcon
        {
            get
            {
                // Joins the three bytes high to low: 0x01, 0x02, 0x03 give 0x010203; unset bytes
                // count as 0.
                return (eEsuLocoIcon)(0x000000 | ((uint)RailComLocomotiveIcon1ConfigurationVariable.Value.GetValueOrDefault() * 65536) | ((uint)RailComLocomotiveIcon2ConfigurationVariable.Value.GetValueOrDefault() * 256) | ((uint)RailComLocomotiveIcon3ConfigurationVariable.Value.GetValueOrDefault()));
            }
            set
            {
                // Splits the value into three bytes, high to low; bits above the lowest 24 are
                // dropped.
                RailComLocomotiveIcon1ConfigurationVariable.Value = (byte)(((uint)value / 65536) & 0xFF);
                RailComLocomotiveIcon2ConfigurationVariable.Value = (byte)(((uint)value / 256) & 0xFF);
                RailComLocomotiveIcon3ConfigurationVariable.Value = (byte)((uint)value & 0xFF);
            }
        }
        public ConfigurationVariable[] RailComLocomotiveIconCv
        {
            get
            {
                return new ConfigurationVariable[] {
                    new ConfigurationVariable(RailComLocomotiveIcon1ConfigurationVariable, true),
                    new ConfigurationVariable(RailComLocomotiveIcon2ConfigurationVariable, true),
                    new ConfigurationVariable(RailComLocomotiveIcon3ConfigurationVariable, true)
                };
            }
        }
        public void RailComLocomotiveIconFactoryReset()
        {
            return;
        }

        public bool HasRailcomChannel1
        {
            get
            {
                return false;
            }
        }
        public bool IsRailcomChannel1Enabled
        {
            get
            {
                return false;
            }
            set
            {
                // As with IsRailcomEnabled, the assignment only changes the parameter and the
                // property stays false.
                value = false;
            }
        }
        public ConfigurationVariable[] IsRailcomChannel1EnabledCv
        {
            get
            {
                return null;
            }
        }
        public void IsRailcomChannel1EnabledFactoryReset()
        {
            return;
        }
    }
}
