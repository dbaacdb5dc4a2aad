/*
 * Builds the printable decoder information document and supplies the decoder detail values shown
 * for a decoder, mostly derived from configuration variables read through DecoderInternal.
 * PreparePdfDocument first copies connectors and function keys, then attaches each function
 * mapping to the function that its last "on" key names, then adds sound slots when the decoder has
 * them. The detail properties compute their value on first read and keep it in a backing field, so
 * later reads reuse it. Several getters block on async lookups through AsyncHelpers.RunSync. The
 * nested function key class and the change-notification helpers give data binding its
 * PropertyChanged events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Runtime.CompilerServices;
using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;
using Newtonsoft.Json;
using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Essentials;
using IDecoder = PriteDor.Interfaces.Project.IDecoder;


namespace PriteDor.Models.Implementions
{
    public abstract partial class BaseDecoder : INotifyPropertyChanged, IProject, IDecoder, IProjectInformation, IDecoderDetail,
        IDirectCurrent, IDcc, ISelectrix, IMfx, IMM, IEngineBase, IFunctionKeys, IFunctionMappings, IConnectors, IPrint,
        IFirmware, IConfigurationVariables
    {
        #region Decoder information PDF methods
        /// <summary>
        /// Fills a fresh document from the decoder's current state; the mapping step depends on the
        /// function list already being filled, because each mapping is attached by matching
        /// function numbers in pdfInformation.Functions.
        /// </summary>
        internal virtual DecoderInformationDocument PreparePdfDocument()
        {
            DecoderInformationDocument pdfInformation = new DecoderInformationDocument();
            if (HasLongDccAddress)
                pdfInformation.Address = LongDccAddress;
            else
                pdfInformation.Address = ShortDccAddress;
            // The display name is built from whichever address was chosen above, e.g. a short
            // address of 3 gives "Lok 3".
            pdfInformation.Name = $"Lok {pdfInformation.Address}";
            pdfInformation.Connectors.Clear();
            foreach (var connector in GetConnectors())
            {
                DecoderInformationDocument.DocumentConnector pdfConnector = new DecoderInformationDocument.DocumentConnector();
                pdfConnector.Name = connector.Name;
                pdfConnector.Description = connector.Description;
                pdfInformation.Connectors.Add(pdfConnector);
            }
            pdfInformation.Functions.Clear();
            var functionKeys = GetFunctionKeys();
            for (int i = 0; i < functionKeys.Length; i++)
            {
                // Keys that are not IRailcomFunction are always listed; RailCom keys are listed
                // only when their icon is Fhalf_on_2sec_off, so the inner IRailcomFunction branch
                // below only ever sees keys with that icon.
                if (!(functionKeys[i] is IRailcomFunction rcFunction) || rcFunction.FunctionRailComIcon == eFunctionIcon.Fhalf_on_2sec_off)
                {
                    DecoderInformationDocument.DocumentFunction pdfFunction = new DecoderInformationDocument.DocumentFunction();
                    pdfFunction.Number = functionKeys[i].Number;
                    if (functionKeys[i] is IRailcomFunction railcomFunction)
                    {
                        pdfFunction.IsMoment = railcomFunction.IsFunctionMoment;
                        pdfFunction.IsInverse = railcomFunction.IsFunctionInverse;
                        pdfFunction.IconPath =
                            SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath((byte)railcomFunction.FunctionRailComIcon, true);
                    }

                    // Read for every listed key; the base key class always reports false here, so
                    // only derived keys can mark a function as analog.
                    pdfFunction.IsAnalog = functionKeys[i].EnabledAtDirectCurrent;
                    pdfFunction.Name = functionKeys[i].Name;
                    pdfInformation.Functions.Add(pdfFunction);
                }
            }
            // Runs the mapping conversion to completion before the mappings are read, blocking the
            // calling thread until it finishes.
            AsyncHelpers.RunSync(() => ConvertSimpleMappingToComplexMapping());
            var functionMappings = GetFunctionMappings();
            for (int i = 0; i < functionMappings.Length; i++)
            {
                for (int j = 0; j < pdfInformation.Functions.Count; j++)
                {
                    // The last entry in Ons is taken as the key that owns the mapping, and every
                    // earlier entry becomes an extra required key: Ons [F1, F4] attaches to
                    // function 4 with KeysOn [1]. Mappings with an empty Ons list, or whose last
                    // key is not among the listed functions, are left out of the document.
                    if (functionMappings[i].Ons.Count != 0
                        && pdfInformation.Functions[j].Number ==
                        functionMappings[i].Ons[functionMappings[i].Ons.Count - 1].Number)
                    {
                        DecoderInformationDocument.DocumentFunctionOutput pdfOutput = new DecoderInformationDocument.DocumentFunctionOutput();
                        for (int k = 0; k < functionMappings[i].Ons.Count - 1; k++)
                        {
                            pdfOutput.KeysOn.Add(functionMappings[i].Ons[k].Number);
                        }
                        // Offs, driving and direction are copied only when the mapping flags them,
                        // so unflagged values keep the output's defaults.
                        if (functionMappings[i].HasOffs)
                        {
                            for (int k = 0; k < functionMappings[i].Offs.Count; k++)
                            {
                                pdfOutput.KeysOff.Add(functionMappings[i].Offs[k].Number);
                            }
                        }
                        if (functionMappings[i].HasDriving)
                        {
                            pdfOutput.IsDriving = functionMappings[i].Driving;
                        }
                        if (functionMappings[i].HasDirection)
                        {
                            pdfOutput.IsDirection = functionMappings[i].Direction;
                        }
                        if (functionMappings[i].OutsLogical != null)
                        {
                            for (int k = 0; k < functionMappings[i].OutsLogical.Count; k++)
                            {
                                pdfOutput.Logics.Add(functionMappings[i].OutsLogical[k]);
                            }
                        }
                        if (functionMappings[i].OutsPhysical != null)
                        {
                            for (int k = 0; k < functionMappings[i].OutsPhysical.Count; k++)
                            {
                                pdfOutput.Connectors.Add(functionMappings[i].OutsPhysical[k]);
                            }
                        }
                        if (functionMappings[i].OutsSound != null)
                        {
                            for (int k = 0; k < functionMappings[i].OutsSound.Count; k++)
                            {
                                pdfOutput.Sounds.Add(functionMappings[i].OutsSound[k].Id);
                            }
                        }
                        pdfInformation.Functions[j].FunctionOutputs.Add(pdfOutput);
                        // Stops after the first function with a matching number, so a mapping is
                        // attached at most once even if numbers repeat.
                        break;
                    }
                }
            }

            // Only decoders that also implement ISounds contribute sound slots; for all others the
            // list is left as it is.
            if (this is ISounds theSoundsDecoder)
            {
                ISoundslot[] soundSlots = theSoundsDecoder.GetSoundslots();
                for (int i = 0; i < soundSlots.Length; i++)
                {
                    DecoderInformationDocument.DocumentSoundslot pdfSoundslot = new DecoderInformationDocument.DocumentSoundslot();
                    pdfSoundslot.Number = soundSlots[i].Id;
                    pdfSoundslot.Name = soundSlots[i].Name;
                    pdfInformation.Soundslots.Add(pdfSoundslot);
                }
            }

            return pdfInformation;
        }
        #endregion

        #region Decoder properties
        #region IDecoderDetail
        public virtual Boolean HasDecoderDetail => true;

        public virtual String DecoderAddress => DecoderInternal.Address.ToString();

        public virtual String ManufacturerId
        {
            get
            {
                // Computed once: after the first read the backing field is non-empty and returned
                // directly.
                if (String.IsNullOrEmpty(manufacturerId))
                {
                    String manufacturerIdFirstByte =
                        DecoderInternal.GetConfigurationVariable(0, 255, 257, eConfigurationVariableType.Byte8).Value
                            .GetValueOrDefault().ToString("X2");
                    // When the first byte reads 00 the result is one two-digit hex byte from
                    // another variable; otherwise four bytes are joined in order. First bytes 01,
                    // 02, 03, 04 give "01020304". A missing value reads as 0 through
                    // GetValueOrDefault, i.e. "00".
                    if (manufacturerIdFirstByte.Equals("00"))
                        manufacturerId =
                            DecoderInternal.GetConfigurationVariable(0, 0, 8, eConfigurationVariableType.Byte8).Value
                                .GetValueOrDefault().ToString("X2");
                    else
                        manufacturerId = manufacturerIdFirstByte +
                                         DecoderInternal
                                             .GetConfigurationVariable(0, 255, 258, eConfigurationVariableType.Byte8).Value
                                             .GetValueOrDefault().ToString("X2") +
                                         DecoderInternal
                                             .GetConfigurationVariable(0, 255, 259, eConfigurationVariableType.Byte8).Value
                                             .GetValueOrDefault().ToString("X2") +
                                         DecoderInternal
                                             .GetConfigurationVariable(0, 255, 260, eConfigurationVariableType.Byte8).Value
                                             .GetValueOrDefault().ToString("X2");
                }

                return manufacturerId;
            }
        }

        public virtual String ManufacturerName
        {
            get
            {
                // Parses only the first two hex characters of ManufacturerId, so the long and
                // short forms both give one byte: "01020304" becomes 1.
                if (String.IsNullOrEmpty(manufacturerName))
                {
                    try
                    {
                        manufacturerName = AsyncHelpers.RunSync(
                            async () => await NmraManufacturer.GetNmraManufacturer(Int32.Parse(
                                (ManufacturerId.Substring(0, 2)), System.Globalization.NumberStyles.HexNumber)))
                            .Name;
                    }
                    catch (Exception)
                    {
                        // Any failure, whether in parsing or in the lookup, returns "-" without
                        // storing it, so the next read tries the lookup again.
                        return "-";
                    }
                }

                return manufacturerName;
            }
        }

        public virtual DecoderModel DatabaseEntry
        {
            get
            {
                // The lookup happens only while nothing is stored; a null result is not kept, so
                // each later read repeats the search.
                if (modelDatabaseEntry == null && !String.IsNullOrEmpty(ManufacturerId) &&
                    !String.IsNullOrEmpty(Model))
                {
                    AsyncHelpers.RunSync(async () =>
                    {
                        modelDatabaseEntry = await DecoderModel.GetDecoderModel(ManufacturerId, Model);
                        // For sound decoders whose entry names a ModelAsSound, the entry is
                        // replaced by a second lookup of that model; if that second lookup returns
                        // null, the stored entry becomes null.
                        if (modelDatabaseEntry != null &&
                            IsSound && !String.IsNullOrEmpty(modelDatabaseEntry.ModelAsSound))
                        {
                            modelDatabaseEntry =
                                await DecoderModel.GetDecoderModel(ManufacturerId, modelDatabaseEntry.ModelAsSound);
                        }
                    });
                }

                return modelDatabaseEntry;
            }
            // Raises PropertyChanged only when the new entry differs from the stored one.
            set { SetProperty(ref modelDatabaseEntry, value); }
        }

        public virtual String Model
        {
            get
            {
                // Follows the same pattern as ManufacturerId: a 00 first byte selects a single
                // byte from a fallback variable, otherwise four bytes are joined into eight hex
                // characters; the result is cached after the first read.
                if (String.IsNullOrEmpty(model))
                {
                    String modelFirstByte = 
                        DecoderInternal.GetConfigurationVariable(0, 255, 261, eConfigurationVariableType.Byte8).Value
                            .GetValueOrDefault().ToString("X2");
                    if (modelFirstByte.Equals("00"))
                        model = DecoderInternal.GetConfigurationVariable(0, 0, 7, eConfigurationVariableType.Byte8).Value
                            .GetValueOrDefault().ToString("X2");
                    else
                        model = modelFirstByte +
                                DecoderInternal.GetConfigurationVariable(0, 255, 262, eConfigurationVariableType.Byte8)
                                    .Value.GetValueOrDefault().ToString("X2") +
                                DecoderInternal.GetConfigurationVariable(0, 255, 263, eConfigurationVariableType.Byte8)
                                    .Value.GetValueOrDefault().ToString("X2") +
                                DecoderInternal.GetConfigurationVariable(0, 255, 264, eConfigurationVariableType.Byte8)
                                    .Value.GetValueOrDefault().ToString("X2");
                }

                return model;
            }
        }

        public virtual Boolean IsSound => false;

        public virtual String Product => "-";

        /// <summary>
        /// Formatted as eight uppercase hex digits; a missing serial reads as "00000000".
        /// </summary>
        public virtual String Serial => DecoderInternal.Serial.GetValueOrDefault().ToString("X8");

        public virtual String Firmware
        {
            get
            {
                // Cached after the first read, like Model.
                if (String.IsNullOrEmpty(firmware))
                    firmware = DecoderInternal
                        .GetConfigurationVariable(0, 0, 7, eConfigurationVariableType.Byte8).Value.GetValueOrDefault().ToString("X2");
                return firmware;
            }
        }

        public virtual String AssembledDate
        {
            get
            {
                // Computed once; afterwards only the formatting below runs.
                if (!assembledDate.HasValue)
                {
                    assembledDate = new DateTime(2000, 1, 1, 0, 0, 0);
                    // The four bytes are joined from the highest index down, so the byte at 272
                    // supplies the most significant hex digits. Bytes 00, 00, 01, 00 in that order
                    // give "00000100", which is 256 seconds after the base date.
                    String assembledDateString =
                        DecoderInternal.GetConfigurationVariable(0, 255, 272, eConfigurationVariableType.Byte8).Value
                                       .GetValueOrDefault().ToString("X2") +
                        DecoderInternal.GetConfigurationVariable(0, 255, 271, eConfigurationVariableType.Byte8).Value
                                       .GetValueOrDefault().ToString("X2") +
                        DecoderInternal.GetConfigurationVariable(0, 255, 270, eConfigurationVariableType.Byte8).Value
                                       .GetValueOrDefault().ToString("X2") +
                        DecoderInternal.GetConfigurationVariable(0, 255, 269, eConfigurationVariableType.Byte8).Value
                                       .GetValueOrDefault().ToString("X2");
                    // Int32.Parse with HexNumber reads eight digits as a signed value, so a
                    // leading digit of 8 or higher yields a negative count and a date before the
                    // base.
                    assembledDate = assembledDate.Value.AddSeconds(Int32.Parse(assembledDateString,
                        System.Globalization.NumberStyles.HexNumber));
                }

                // The result is culture dependent because ToLongDateString uses the current
                // culture.
                return assembledDate.Value.ToLongDateString();
            }
        }

        public virtual eConnectorPlug ConnectorPlug
        {
            get
            {
                try
                {
                    // When DecoderInternal carries a model, its socket text must parse as an
                    // integer. If that parse throws, control jumps to the catch block, and the
                    // database lookup below is skipped.
                    if (DecoderInternal != null && DecoderInternal.Model != null)
                        return (eConnectorPlug)Int32.Parse(DecoderInternal.Model.Socket);
                    // This lookup is neither cached nor routed through DatabaseEntry, so it runs
                    // on every read and ignores the sound-model substitution.
                    var fetchedModel = AsyncHelpers.RunSync(() => DecoderModel.GetDecoderModel(ManufacturerId, Model));
                    if (fetchedModel != null)
                        return (eConnectorPlug)Int32.Parse(fetchedModel.Socket);
                }
                catch (Exception)
                {
                    // ignored
                }

                // Reached whenever no model is found, parsing fails or a lookup throws.
                return eConnectorPlug.Special;
            }
        }
        #endregion

        #region IFunctionKeys
        /// <summary>
        /// Base function key backed by a Function object: renaming writes through to the function's
        /// translation, and the capability members report false or nothing unless a derived class
        /// overrides them.
        /// </summary>
        public class BaseDecoderFunctionKey : IFunctionKey, INotifyPropertyChanged
        {
            public Function Function { get; private set; }
            private String name = String.Empty;
            
            public BaseDecoderFunctionKey(Function function)
            {
                this.Function = function;
                // Going through the Name setter here also writes Function.Name.Translation; no
                // handler can be attached yet, so the change event reaches nobody.
                if (function.Name != null)
                    Name = function.Name.Translation;
                // The fallback writes the field directly, so Function.Name is left untouched: a
                // key numbered 5 without a name shows "F5".
                if (String.IsNullOrEmpty(Name))
                    name = "F" + function.Number;
            }

            public Byte Number => Function.Number;


            public String Name
            {
                get => name;
                set
                {
                    name = value;
                    // The setter dereferences Function.Name, so assigning a name requires that
                    // object to be non-null.
                    Function.Name.Translation = value;
                    this.OnPropertyChanged();
                }
            }

            
            public virtual ConfigurationVariable[] EnabledAtDirectCurrentCv => null;

            public virtual Boolean CanEnabledAtDirectCurrent => false;

            public virtual Boolean EnabledAtDirectCurrent
            {
                get => false;
                // The assigned value is discarded and the getter keeps returning false, so setting
                // this on the base key has no visible effect.
                set => value = false;
            }

            public virtual void EnabledAtDirectCurrentFactoryReset()
            {
                
            }

            public Boolean CanRedirectToSusi => false;

            
            public Boolean EnabledRedirectToSusi
            {
                get => false;
                set => value = false;
            }


            public virtual Boolean CanControlledByConsistAddress { get; }

            public virtual Boolean IsControlledByConsistAddress
            {
                get => false;
                // Only raises a change notification; the getter keeps returning false.
                set => this.OnPropertyChanged();
            }

            public virtual ConfigurationVariable[] IsControlledByConsistAddressCv { get; }

            public virtual Boolean CanControlledByConsistAddressBackwards { get; }

            public virtual Boolean IsControlledByConsistAddressBackwards
            {
                get => false;
                set => this.OnPropertyChanged();
            }

            public virtual void IsControlledByConsistAddressFactoryReset()
            {
            }

            /// <summary>
            /// Null means not yet found; it is set only when the article information contains an
            /// entry for this key.
            /// </summary>
            private Boolean? canToggleFunctionKey = null;
            public virtual Boolean CanToggleFunctionKey
            {
                get
                {
                    // Looks up the key text "F" plus the number, e.g. "F3", and allows toggling
                    // unless that entry is fixed. While no entry is found the lookup is repeated
                    // on each read, and the result defaults to true.
                    if (!canToggleFunctionKey.HasValue && Function.Decoder is ISolderaArticleInformation articleInformation)
                    {
                        var entry = articleInformation.SolderaArticleInformation;
                        if (entry != null)
                        {
                            if (entry.Functionkeys != null && entry.Functionkeys.ContainsKey($"F{Number}"))
                            {
                                canToggleFunctionKey = !entry.Functionkeys[$"F{Number}"].IsFixed;
                            }
                        }
                    }

                    return canToggleFunctionKey ?? true;
                }
            }
            
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                // Copying the delegate first keeps the null check and the invocation on the same
                // handler list, even if a subscriber detaches in between.
                var changed = PropertyChanged;
                if (changed == null)
                    return;

                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IFunctionsMappings
        public partial class NmraFunctionMapping : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            private eDirections? direction = null;

            /// <summary>
            /// The owning decoder, key and configuration variable can only be set from within the
            /// class, so they stay fixed for outside callers.
            /// </summary>
            public BaseDecoder Decoder { get; private set; }

            public IFunctionKey FunctionKey { get; private set; }

            public BrilaTor.Models.Decoders.ConfigurationVariable NmraFunctionMappingConfigurationVariable { get; private set; }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Returns false and does nothing when the value is equal under the default comparer.
        /// Otherwise it stores the value, runs onChanged and then raises PropertyChanged, so
        /// handlers already see the new value.
        /// </summary>
        protected Boolean SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] String propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        protected void OnPropertyChanged([CallerMemberName] String propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #endregion
    }
}
