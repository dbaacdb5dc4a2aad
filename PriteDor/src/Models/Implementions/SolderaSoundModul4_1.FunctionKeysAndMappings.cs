/*
 * Adds the RailCom, decoder identity, function-key and function-mapping parts of the sound module
 * model. Most RailCom options are reported as unsupported, apart from the per-function RailCom
 * data. The identity values are read from the internal decoder and from two firmware CVs. Each
 * function key wraps a Function and exposes bit fields and an icon stored in two SUSI CVs, which
 * are fetched on first use. Each function mapping ties one key to the logical outputs Mute and
 * VolumeControl and to sound slots, all stored as CVs that hold a key number, with 0xFF meaning no
 * key. A mapping loads its collections from those CVs in its constructor, and only then subscribes
 * the handlers that write later collection edits back to the CVs.
 */
using BrilaTor.Models.Decoders;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Linq;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.CommandStation;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PriteDor.Interfaces.Project.Protocol;
using BrilaTor.Enums.RailCom;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Translation;

using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;
namespace PriteDor.Models.Implementions
{
    public partial class SolderaSoundModul4_1 : INotifyPropertyChanged, IProject, IDecoder, IDecoderDetail, IProjectInformation, IRailcom, IFunctionKeys, IFunctionMappings, ISoundStageAlternativeProcessing, IConfigurationVariables, ISounds, ISoundVolumeControl, ISoundFader, ISoundSpeedStep, ISoundTrigger, ISoundRandomizer
    {
        #region Railcom
        /// <summary>
        /// Channel 1 auto-off is not offered: the Has flag is false, no CVs back it (null), and the
        /// factory reset does nothing. Channel 2 and RailCom Plus below follow the same pattern.
        /// </summary>
        public bool HasRailcomChannel1AutoOff { get { return false; } }
        public bool IsRailcomChannel1AutoOffEnabled { get { return false; } set { value = false; } }
        public ConfigurationVariable[] IsRailcomChannel1AutoOffEnabledCv { get { return null; } }
        public void IsRailcomChannel1AutoOffEnabledFactoryReset() { }

        public bool HasRailcomChannel2 { get { return false; } }
        public bool IsRailcomChannel2Enabled { get { return false; } set { value = false; } }
        public ConfigurationVariable[] IsRailcomChannel2EnabledCv { get { return null; } }
        public void IsRailcomChannel2EnabledFactoryReset() { }

        public bool HasRailcomPlus { get { return false; } }
        public bool IsRailcomPlusEnabled { get { return false; } set { value = false; } }
        public ConfigurationVariable[] IsRailcomPlusEnabledCv { get { return null; } }
        public void IsRailcomPlusEnabledFactoryReset() { }

        /// <summary>
        /// The real speed factor is virtual. Here it always reads 0 and has no CVs, and its setter
        /// only raises a change notification, so overriding types can supply real storage.
        /// </summary>
        public virtual bool HasRailcomRealSpeedFactor { get { return false; } }
        public virtual byte RailcomRealSpeedFactor { get { return 0; } set { OnPropertyChanged(); } }
        public virtual ConfigurationVariable[] RailcomRealSpeedFactorCv { get { return null; } }
        public virtual void RailcomRealSpeedFactorFactoryReset() { }
        #endregion
        #region IDecoder
        public string ManufacturerName { get { return "SOLDERA Spielwaren GmbH, Germany"; } }
        /// <summary>
        /// The database entry is looked up once by two fixed identifiers and cached in
        /// decoderModelDatabaseEntry. The first read blocks the caller until the async lookup
        /// finishes, and later reads return the cached model. The setter stores nothing and only
        /// raises PropertyChanged.
        /// </summary>
        public BrilaTor.Models.DataStore.DecoderModel DatabaseEntry
        {
            get
            {
                return decoderModelDatabaseEntry ??= AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.DecoderModel.GetDecoderModel("a2000000", "24165000"));
            }
            set
            {
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The serial is shown as eight uppercase hex digits, and a missing serial becomes 0. So
        /// 0x1A2B gives "00001A2B" and null gives "00000000".
        /// </summary>
        public string Serial { get { return DecoderInternal.Serial.GetValueOrDefault().ToString("X8"); } }
        /// <summary>
        /// Empty when no assembly date is stored; otherwise the long date format of the current
        /// culture.
        /// </summary>
        public string AssembledDate { get { return DecoderInternal.AssembledDate.HasValue ? DecoderInternal.AssembledDate.Value.ToLongDateString() : string.Empty; } }
        /// <summary>
        /// The version is built as major.minor from the two firmware CVs, each falling back to its
        /// default when unread. For example, values 4 and 1 give "4.1".
        /// </summary>
        public string Firmware { get { return string.Format("{0}", (FirmwareSoundConfigurationVariable.Value ?? FirmwareSoundConfigurationVariable.DefaultValue).ToString() + '.' + (FirmwareSoundSubConfigurationVariable.Value ?? FirmwareSoundSubConfigurationVariable.DefaultValue).ToString()); } }
        /// <summary>
        /// Passes the progress object and data unchanged, including a null data array, to the
        /// overload that takes the decoder's SUSI device.
        /// </summary>
        public Task<bool> InstallFirmwareUpdate(BrilaTor.Interfaces.IProgressState progressStateInfo, byte[] data = null)
        {
            return InstallFirmwareUpdate(DecoderInternal.SusiDevice, progressStateInfo, data);
        }
        #endregion

        #region FunctionKey
        /// <summary>
        /// Function-key view of one decoder Function. Its type and icon live in two SUSI CVs
        /// numbered 900 plus the key number, which are fetched on first use and then reused from
        /// the private fields.
        /// </summary>
        public class SolderaSoundModulFunctionKey : IFunctionKey, IRailcomFunction
        {
            public BrilaTor.Models.Decoders.Function Function { get; private set; }
            private ConfigurationVariableSusi functionTypeConfigurationVariable = null;
            private ConfigurationVariableSusi functionIconConfigurationVariable = null;

            public SolderaSoundModulFunctionKey(BrilaTor.Models.Decoders.Function function) { Function = function; }

            public byte Number { get { return Function.Number; } }
            /// <summary>
            /// Renaming writes through to the Function's translated name, so every holder of that
            /// Function sees the new text.
            /// </summary>
            public string Name { get { return Function.Name.Translation; } set { Function.Name.Translation = value; OnPropertyChanged(); } }

            /// <summary>
            /// Direct-current enabling and SUSI redirection are not offered for these keys.
            /// </summary>
            public virtual ConfigurationVariable[] EnabledAtDirectCurrentCv { get { return null; } }
            public virtual bool CanEnabledAtDirectCurrent { get { return false; } }
            public virtual bool EnabledAtDirectCurrent { get { return false; } set { value = false; } }
            public virtual void EnabledAtDirectCurrentFactoryReset() { }
            public bool CanRedirectToSusi { get { return false; } }
            public bool EnabledRedirectToSusi { get { return false; } set { value = false; } }

            /// <summary>
            /// Every key reports RailCom function data, which is carried by the type and icon CVs
            /// below.
            /// </summary>
            public bool HasRailcomFunction { get { return true; } }

            public BrilaTor.Models.Decoders.ConfigurationVariableSusi FunctionTypeConfigurationVariable
            {
                get
                {
                    // Fetched once per key from the decoder viewed as ISusi. F3, for example, maps
                    // to CV 903 with the label "F3 Type".
                    functionTypeConfigurationVariable ??= (Function.Decoder as BrilaTor.Interfaces.Decoder.ISusi).GetSusiConfigurationVariable(6, (ushort)(900 + Number), string.Format("F{0} Type", Number));
                    return functionTypeConfigurationVariable;
                }
            }
            public bool IsFunctionInverse
            {
                get
                {
                    // Bit 4 (0x10) of the type CV is the inverse flag. An unread CV is judged by
                    // its default value.
                    return ((FunctionTypeConfigurationVariable.Value ?? FunctionTypeConfigurationVariable.DefaultValue) & 0x10) > 0;
                }
                set
                {
                    // Masking with 0xEF clears bit 4, and the sum sets it again when requested, so
                    // the other bits stay as stored. For example, 0x85 set to true becomes 0x95.
                    FunctionTypeConfigurationVariable.Value = (byte)(((FunctionTypeConfigurationVariable.Value ?? FunctionTypeConfigurationVariable.DefaultValue) & 0xEF) + (value ? 0x10 : 0x00));
                    OnPropertyChanged();
                }
            }
            public ConfigurationVariable[] IsFunctionInverseCv { get { return null; } }
            public eFunctionType FunctionRailComType
            {
                get
                {
                    // Bits 5 and 6 (0x60) hold the RailCom type, shifted down to 0..3. For
                    // example, a stored 0x35 gives (0x35 & 0x60) >> 5 = 1.
                    return (eFunctionType)(((FunctionTypeConfigurationVariable.Value ?? FunctionTypeConfigurationVariable.DefaultValue) & 0x60) >> 5);
                }
                set
                {
                    byte newValue = (byte)((byte)value << 5);
                    // Masking with 0x9F clears bits 5 and 6 before the shifted type is added,
                    // which keeps the inverse and moment bits. For example, stored 0x35 with type
                    // 2 becomes 0x15 + 0x40 = 0x55.
                    FunctionTypeConfigurationVariable.Value = (byte)(((FunctionTypeConfigurationVariable.Value ?? FunctionTypeConfigurationVariable.DefaultValue) & 0x9F) + newValue);
                    OnPropertyChanged();
                }
            }
			public void IsFunctionInverseFactoryReset()
			{
			}
			public bool IsFunctionMoment
            {
                get
                {
                    // Bit 7 (0x80) marks a momentary key.
                    return ((FunctionTypeConfigurationVariable.Value ?? FunctionTypeConfigurationVariable.DefaultValue) & 0x80) > 0;
                }
                set
                {
                    // Masking with 0x7F clears bit 7, and the sum restores it when true, keeping
                    // all other bits. For example, 0x15 set to true becomes 0x95.
                    FunctionTypeConfigurationVariable.Value = (byte)(((FunctionTypeConfigurationVariable.Value ?? FunctionTypeConfigurationVariable.DefaultValue) & 0x7F) + (value ? 0x80 : 0x00));
                    OnPropertyChanged();
                }
            }
            public ConfigurationVariable[] IsFunctionMomentCv
            {
                get
                {
                    // Lists the type CV itself, since the moment flag is a bit inside it. A new
                    // wrapper array is built on every read.
                    return new ConfigurationVariable[] { new ConfigurationVariable(FunctionTypeConfigurationVariable, true) };
                }
            }
			public void IsFunctionMomentFactoryReset()
			{
			}
			public BrilaTor.Models.Decoders.ConfigurationVariableSusi FunctionIconConfigurationVariable
            {
                get
                {
                    // Same lookup-once pattern as the type CV, with first argument 7 instead of 6
                    // and the label "F{n} Icon".
                    functionIconConfigurationVariable ??= (Function.Decoder as BrilaTor.Interfaces.Decoder.ISusi).GetSusiConfigurationVariable(7, (ushort)(900 + Number), string.Format("F{0} Icon", Number));
                    return functionIconConfigurationVariable;
                }
            }
            public eFunctionIcon FunctionRailComIcon
            {
                get
                {
                    // The raw byte is cast to the icon enum without a range check. An unread CV
                    // uses its default.
                    return (FunctionIconConfigurationVariable.Value != null) ? (eFunctionIcon)FunctionIconConfigurationVariable.Value : (eFunctionIcon)FunctionIconConfigurationVariable.DefaultValue;
                }
                set
                {
                    // Any icon value is stored as its byte.
                    FunctionIconConfigurationVariable.Value = (byte)value;
                    OnPropertyChanged();
                }
            }
            public ConfigurationVariable[] FunctionRailComIconCv { get { return new ConfigurationVariable[] { new ConfigurationVariable(FunctionIconConfigurationVariable, true) }; } }
			public void FunctionRailComIconFactoryReset()
			{
			}
			/// <summary>
			/// These consist properties have no initialiser, so the Can flags read false and the Cv
			/// arrays read null. The setters keep nothing and only notify.
			/// </summary>
			public virtual bool CanControlledByConsistAddress { get; }
            public virtual bool IsControlledByConsistAddress { get { return false; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] IsControlledByConsistAddressCv { get; }
            public virtual bool CanControlledByConsistAddressBackwards { get; }
            public virtual bool IsControlledByConsistAddressBackwards { get { return false; } set { OnPropertyChanged(); } }
            public virtual void IsControlledByConsistAddressFactoryReset() { }

            public bool CanToggleFunctionKey { get; } = true;

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills in the calling property's name, so setters can call this
            /// without arguments.
            /// </summary>
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region FunctionMapping
        public partial class SolderaSoundModul4_1FunktionMapping : IFunctionMapping
        {
            /// <summary>
            /// The key currently mapped. It is null for a new, empty mapping, and it is replaced
            /// when exactly one key is added to Ons.
            /// </summary>
            public IFunctionKey FunctionKey { get; private set; }
            public SolderaSoundModul4_1 Modul { get; private set; }
            /// <summary>
            /// All decoder keys, captured once in the constructor.
            /// </summary>
            public IFunctionKey[] PossibleSwitchingFunctions { get; private set; }
            public IFunctionMappingOns Ons { get; private set; } = new SolderaSoundModul4_1FunktionMappingOns();
            public ConfigurationVariable[] OnsCv { get { return null; } }
            /// <summary>
            /// Off conditions, shift mode, driving state and direction are not offered. Offs and
            /// all of these CV lists read null.
            /// </summary>
            public bool HasOffs { get { return false; } }
            public IFunctionMappingOffs Offs { get { return null; } }
            public ConfigurationVariable[] OffsCv { get { return null; } }
            public bool HasShiftMode { get { return false; } }
            public bool IsShiftMode { get { return false; } set => value = false; }
            public ConfigurationVariable[] IsShiftModeCv { get { return null; } }
            public bool HasDriving { get { return false; } }
            public bool? Driving { get { return false; } set => value = false; }
            public ConfigurationVariable[] DrivingCv { get { return null; } }
            public bool HasDirection { get { return false; } }
            public eDirections? Direction { get { return null; } set => value = null; }
            public ConfigurationVariable[] DirectionCv { get { return null; } }

            /// <summary>
            /// Offers Mute when the fader CV is free (255) or already holds this key, and offers
            /// VolumeControl under the same rule for the volume CV. For example, fader CV 255 and
            /// volume CV 4 on key 2 give only Mute. Returns null rather than an empty array when
            /// nothing qualifies or no key is set.
            /// </summary>
            public eConnectorName[] PossibleOutsLogical
            {
                get
                {
                    if (FunctionKey != null)
                    {
                        List <eConnectorName> elements = new List<eConnectorName>();
                        if ((Modul.FunctionKeyForSoundFaderConfigurationVariable.Value ?? Modul.FunctionKeyForSoundFaderConfigurationVariable.DefaultValue) == 255 ||
                            (Modul.FunctionKeyForSoundFaderConfigurationVariable.Value ?? Modul.FunctionKeyForSoundFaderConfigurationVariable.DefaultValue) == FunctionKey.Number)
                        {
                            elements.Add(eConnectorLogical.Mute);
                        }
                        if ((Modul.FunctionKeyForVolumeControlConfigurationVariable.Value ?? Modul.FunctionKeyForVolumeControlConfigurationVariable.DefaultValue) == 255 ||
                            (Modul.FunctionKeyForVolumeControlConfigurationVariable.Value ?? Modul.FunctionKeyForVolumeControlConfigurationVariable.DefaultValue) == FunctionKey.Number)
                        {
                            elements.Add(eConnectorLogical.VolumeControl);
                        }
                        if (elements.Count > 0) { return elements.ToArray(); }
                    }
                    return null;
                }
            }

            /// <summary>
            /// Runs when Ons changes. Only an add of exactly one key switches the mapping to that
            /// key. The new key's number is then written to whichever of the fader and volume CVs
            /// this mapping holds, and to every sound slot in OutsSound.
            /// </summary>
            private void Ons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.NewItems != null && e.NewItems.Count == 1)
                {
                    FunctionKey = (IFunctionKey)e.NewItems[0];
                    if (OutsLogical.Contains(eConnectorLogical.Mute))
                    {
                        Modul.FunctionKeyForSoundFaderConfigurationVariable.Value = FunctionKey.Number;
                    }
                    if (OutsLogical.Contains(eConnectorLogical.VolumeControl))
                    {
                        Modul.FunctionKeyForVolumeControlConfigurationVariable.Value = FunctionKey.Number;
                    }
                    // Slots in OutsSound are cast to the module's Soundslot type so that their key
                    // can be set.
                    foreach (ISoundslot obj in OutsSound)
                    {
                        (obj as SolderaSoundModul4_1.Soundslot).Function = FunctionKey.Number;
                    }
                }
            }

            /// <summary>
            /// No physical outputs are offered; the array is empty, not null.
            /// </summary>
            public eConnectorName[] PossibleOutsPhysical { get; private set; } = new eConnectorName[0];
            public IFunctionMappingOutsPhysical OutsPhysical { get; private set; } = new SolderaSoundModul4_1FunktionMappingOutsPhysical();
            public IFunctionMappingOutsLogical OutsLogical { get; private set; } = new SolderaSoundModul4_1FunktionMappingOutsLogical();
            /// <summary>
            /// Keeps the fader and volume CVs in step with the logical outputs, using the first key
            /// in Ons. A contained output writes that key's number. A removed output releases its
            /// CV to 0xFF, but only if the CV still holds this key, so another mapping's assignment
            /// is left alone.
            /// </summary>
            private void OutsLogical_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (OutsLogical.Contains(eConnectorLogical.Mute))
                {
                    Modul.FunctionKeyForSoundFaderConfigurationVariable.Value = Ons[0].Number;
                }
                else if ((Modul.FunctionKeyForSoundFaderConfigurationVariable.Value ?? Modul.FunctionKeyForSoundFaderConfigurationVariable.DefaultValue) == Ons[0].Number)
                {
                    Modul.FunctionKeyForSoundFaderConfigurationVariable.Value = 0xFF;
                }
                if (OutsLogical.Contains(eConnectorLogical.VolumeControl))
                {
                    Modul.FunctionKeyForVolumeControlConfigurationVariable.Value = Ons[0].Number;
                }
                else if ((Modul.FunctionKeyForVolumeControlConfigurationVariable.Value ?? Modul.FunctionKeyForVolumeControlConfigurationVariable.DefaultValue) == Ons[0].Number)
                {
                    Modul.FunctionKeyForVolumeControlConfigurationVariable.Value = 0xFF;
                }
            }
            /// <summary>
            /// Offers slots that have no key or already have this key, so a slot held by another
            /// key is hidden here. Returns null when none qualify or no key is set.
            /// </summary>
            public ISoundslot[] PossibleOutsSound
            {
                get
                {
                    if (FunctionKey != null)
                    {
                        List<ISoundslot> elements = new List<ISoundslot>();
                        // Alle die frei oder mir schon zugeordnet sind.
                        foreach (var item in Modul.GetSoundslots())
                        {
                            if ((item as Soundslot).Function == null || (item as Soundslot).Function == FunctionKey.Number)
                            {
                                elements.Add(item);
                            }
                        }
                        if (elements.Count > 0) { return elements.ToArray(); }
                    }
                    return null;
                }
            }
            public IFunctionMappingOutsSound OutsSound { get; private set; } = new SolderaSoundModul4_1FunktionMappingOutsSound();
            /// <summary>
            /// A Reset clears the collection without listing old items, so every slot CV still
            /// holding this key is set to 0xFF directly. Removed slots lose their key, and added
            /// slots take the number of the first key in Ons.
            /// </summary>
            private void OutsSound_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.Action == NotifyCollectionChangedAction.Reset && FunctionKey != null)
                {
                    // Diese Tastenzuordnung aus allen Soundslots entfernen.
                    for (byte i = 1; i <= Modul.DecoderInternal.NumberOfSupportedSoundslot; i++)
                    {
                        var cv = Modul.GetFunctionKeyForSoundslotConfigurationVariable(i);
                        if ((cv.Value ?? cv.DefaultValue) == FunctionKey.Number) { cv.Value = 0xff; }
                    }
                }

                if (e.OldItems != null)
                {
                    foreach (Soundslot soundslot in e.OldItems) { soundslot.Function = null; }
                }
                if (e.NewItems != null)
                {
                    foreach (Soundslot soundslot in e.NewItems) { soundslot.Function = Ons[0].Number; }
                }
            }

            /// <summary>
            /// Loads state from the CVs: the key goes into Ons, Mute and VolumeControl are added
            /// when the module's fader or volume key has the same number, and every slot whose CV
            /// holds this key number is added. The handlers are subscribed last, so these initial
            /// Adds do not write back to the CVs.
            /// </summary>
            public SolderaSoundModul4_1FunktionMapping(SolderaSoundModul4_1 modul, IFunctionKey functionKey)
            {
                Modul = modul;
                FunctionKey = functionKey;
                PossibleSwitchingFunctions = Modul.GetFunctionKeys();

                if (FunctionKey != null)
                {
                    Ons.Add(FunctionKey);

                    if (Modul.FunctionKeyForVolumeControl != null && Modul.FunctionKeyForVolumeControl.Number == FunctionKey.Number)
                    {
                        OutsLogical.Add(eConnectorLogical.VolumeControl);
                    }
                    if (Modul.FunctionKeyForSoundFader != null && Modul.FunctionKeyForSoundFader.Number == FunctionKey.Number)
                    {
                        OutsLogical.Add(eConnectorLogical.Mute);
                    }
                    var soundSlot = Modul.GetSoundslots();

                    // Die der Taste zugeordneten Soundslots erkennen und markieren.
                    for (byte i = 1; i <= Modul.DecoderInternal.NumberOfSupportedSoundslot; i++)
                    {
                        // Slot CVs are numbered from 1. Each match is looked up by Id among the
                        // module's slot objects, stopping at the first hit.
                        var cv = Modul.GetFunctionKeyForSoundslotConfigurationVariable(i);
                        if ((cv.Value ?? cv.DefaultValue) == FunctionKey.Number)
                        {
                            for (int j = 0; j < soundSlot.Length; j++)
                            {
                                if (soundSlot[j].Id == i)
                                {
                                    OutsSound.Add(soundSlot[j]);
                                    break;
                                }
                            }
                        }
                    }
                }
                Ons.CollectionChanged += Ons_CollectionChanged;
                OutsLogical.CollectionChanged += OutsLogical_CollectionChanged;
                OutsSound.CollectionChanged += OutsSound_CollectionChanged;
            }

            /// <summary>
            /// Sorting index: the key number, or 0 for an unassigned mapping.
            /// </summary>
            public int Index { get { return (FunctionKey != null) ? FunctionKey.Number : 0; } }
            /// <summary>
            /// Shown as "F3-Horn" for key 3 named Horn, or as a translated label for a new mapping.
            /// The setter only notifies.
            /// </summary>
            public string Name { get { return (FunctionKey != null) ? $"F{FunctionKey.Number}-{FunctionKey.Name}" : Translation.GetTranslation("label.newFunctionMapping"); } set { OnPropertyChanged(); } }
            public bool CanRemove { get { return true; } }
            public bool IsOnsMultiSelect { get { return false; } }
            public bool HasFunctionMappingInfo { get { return false; } }
            public string FunctionMappingInfo { get { return string.Empty; } }

            /// <summary>
            /// Gathers every CV this key is written into: matching slot CVs in slot order, then the
            /// volume CV, then the fader CV. Returns null instead of an empty array when none match
            /// or no key is set.
            /// </summary>
            public ConfigurationVariable[] OutsCv
            {
                get
                {
                    if (FunctionKey != null)
                    {
                        List<ConfigurationVariable> cvs = new List<ConfigurationVariable>();
                        for (byte i = 1; i < Modul.DecoderInternal.NumberOfSupportedSoundslot + 1; i++)
                        {
                            var cv = Modul.GetFunctionKeyForSoundslotConfigurationVariable(i);
                            if ((cv.Value ?? cv.DefaultValue).Equals(FunctionKey.Number))
                            {
                                cvs.Add(new ConfigurationVariable(cv, true));
                            }
                        }
                        if ((Modul.FunctionKeyForVolumeControlConfigurationVariable.Value ?? Modul.FunctionKeyForVolumeControlConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            cvs.Add(new ConfigurationVariable(Modul.FunctionKeyForVolumeControlConfigurationVariable, true));
                        }
                        if ((Modul.FunctionKeyForSoundFaderConfigurationVariable.Value ?? Modul.FunctionKeyForSoundFaderConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            cvs.Add(new ConfigurationVariable(Modul.FunctionKeyForSoundFaderConfigurationVariable, true));
                        }
                        if (cvs.Count > 0) { return cvs.ToArray(); }
                    }
                    return null;
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            public int CompareTo(IFunctionMapping other)
            {
                // Orders mappings by key number. A mapping of another type compares as equal.
                return ((other is SolderaSoundModul4_1FunktionMapping) ? FunctionKey.Number.CompareTo((other as SolderaSoundModul4_1FunktionMapping).FunctionKey.Number) : 0);
            }
        }
        #endregion
    }
}
