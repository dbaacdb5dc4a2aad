/*
 * Wraps a decoder configuration variable for display: its index, bit position, value, addressing
 * bytes and a "*" marker, turned into info text. Constructors build it from raw numbers or from a
 * decoder element. With withValue set, the element constructors read the current value and
 * storage, then subscribe to the element's PropertyChanged. Each later change recomputes Value,
 * ValueFull, ValueString and the marker, then raises PropertyChanged with an empty name. ToString
 * builds text only when the Datastore info box flag is on and an index is set.
 */
using BrilaTor.Models.Decoders;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using ConfigurationVariableElement = BrilaTor.Models.Decoders.ConfigurationVariable;

namespace PriteDor.Models
{
    public class ConfigurationVariable : INotifyPropertyChanged
    {
        public byte? Cv31 { get; set; }
        public byte? Cv32 { get; set; }
        public byte? Cv1021 { get; set; }
        public ushort? Index { get; set; }
        /// <summary>
        /// Holds the variable type cast to byte; values 0 to 7 are treated as a bit position,
        /// adding ".bit" and "(CV = full byte)" to the text.
        /// </summary>
        public byte? IndexBit { get; set; }
        public byte? Value { get; set; }
        public byte? ValueFull { get; set; }
        /// <summary>
        /// ValueOriginal is kept as text, with the empty string meaning no original value.
        /// </summary>
        public bool HasValueOriginal { get { return !string.IsNullOrEmpty(ValueOriginal); } }
        /// <summary>
        /// Holds "*" when the stored value is temporary or not yet written, otherwise empty;
        /// ToString appends it to the end of the output.
        /// </summary>
        public string ValueOld { get; set; } = string.Empty;
        public string ValueOriginal { get; set; } = string.Empty;


        public ConfigurationVariable() { }

        public ConfigurationVariable(byte cv31, byte cv32, ushort index, BrilaTor.Enums.eConfigurationVariableType type = BrilaTor.Enums.eConfigurationVariableType.Byte8, byte? value = null, byte? valueFull = null, byte? valueOriginal = null)
        {
            Cv31 = cv31;
            Cv32 = cv32;
            Index = index;
            IndexBit = (byte)type;
            Value = value;
            ValueFull = valueFull;
            // A null original becomes the empty string, so HasValueOriginal reports false.
            ValueOriginal = valueOriginal.HasValue ? valueOriginal.ToString() : string.Empty;
        }
        /// <summary>
        /// Cv31 and Cv32 stay null here, so for indexes of 256 and up ToString labels the prefix
        /// "CV 1021" instead of CV 31/32.
        /// </summary>
        public ConfigurationVariable(byte cv1021, ushort index, byte? value = null)
        {
            Cv1021 = cv1021;
            Index = index;
            Value = value;
        }
        public ConfigurationVariable(ConfigurationVariableElement cv, bool withValue = false)
        {
            if (cv != null)
            {
                // Page and bank are kept only for high indexes; otherwise Cv31 stays null.
                if (cv.Index > 256)
                {
                    Cv31 = cv.Page;
                    Cv32 = cv.Bank;
                }
                Index = cv.Index;
                IndexBit = (byte)cv.Type;
                IndexString = $"{Index}";

                // For example, Index 29 with IndexBit 3 gives "29.3".
                if (IndexBit < 10) IndexString = $"{Index}.{IndexBit}";
                
                if (withValue)
                {
                    // For bit types the full byte falls back from temporary to decoder to default
                    // storage, then 0.
                    var response = cv.Decoder.GetConfigurationVariableStorage(cv.Page, cv.Bank, cv.Index);
                    Value = cv.Value ?? cv.DefaultValue;
                    if (cv.Type == BrilaTor.Enums.eConfigurationVariableType.Byte8)
                        ValueFull = Value;
                    else
                        ValueFull = response?.Temporary ?? response?.Decoder ?? response?.Default ?? 0;
                    
                    // For example, Value 1 and ValueFull 9 give "1 (CV = 9)".
                    ValueString = IndexBit >= 0 && IndexBit <= 7 ? $"{Value} (CV = {ValueFull})" : $"{Value}";

                    if (response?.Temporary != null)
                        ValueOld = "*";

                    ValueOriginal = cv.ValueOriginal?.ToString() ?? string.Empty;
                    // The handler captures both the element and this model, so the element keeps
                    // this model reachable while subscribed.
                    cv.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
                    {
                        var c = sender as ConfigurationVariableElement;
                        Value = cv.Value ?? cv.DefaultValue;
                        if (cv.Type == BrilaTor.Enums.eConfigurationVariableType.Byte8)
                            ValueFull = Value;
                        else
                            ValueFull = ConfigurationVariableElement.GetFullByteCV(c);

                        ValueString = IndexBit >= 0 && IndexBit <= 7 ? $"{Value} (CV = {ValueFull})" : $"{Value}";

                        ValueOld = "";
                        ValueOriginal = cv.ValueOriginal?.ToString() ?? string.Empty;
                        // After a change the marker comes from the element's IsWritten flag;
                        // storage is not read again.
                        if (c != null && !c.IsWritten)
                            ValueOld = "*";
                        // Called with an empty name, so listeners refresh every property of this
                        // model on each refresh.
                        OnPropertyChanged(string.Empty);
                    };
                }
            }
        }

        private void Decoder_ConfigurationVariableValueChanged(object sender, BrilaTor.EventArgs.ConfigurationVariableValueChangedEventArgs e)
        {
            // Unset Cv31, Cv32 or Index compare as 0.
            if (e.Page == Cv31.GetValueOrDefault())
            {
                if (e.Bank == Cv32.GetValueOrDefault())
                {
                    if (e.Index == Index.GetValueOrDefault())
                    {
                        ValueOld = e.IsTemporary ? "*" : "";
                        // CallerMemberName passes this method's name as the property name.
                        OnPropertyChanged();
                    }
                }
            }
        }

        public string IndexString { get; private set; }
        public string ValueString { get; private set; }

        /// <summary>
        /// These variables are always whole bytes, so IndexBit is Byte8, ValueFull equals Value and
        /// Cv31/Cv32 are never set.
        /// </summary>
        public ConfigurationVariable(ConfigurationVariableSusi cv, bool withValue = false)
        {
            if (cv != null)
            {
                Index = cv.Index;
                IndexBit = (byte)BrilaTor.Enums.eConfigurationVariableType.Byte8;
                IndexString = $"{Index}";

                if (withValue)
                {
                    var response = cv.Decoder.GetConfigurationVariableStorage(cv.Bank, cv.Index);
                    Value = cv.Value ?? cv.DefaultValue;
                    ValueFull = Value;

                    ValueString = IndexBit >= 0 && IndexBit <= 7 ? $"{Value} (CV = {ValueFull})" : $"{Value}";

                    if (response?.Temporary != null)
                        ValueOld = "*";

                    cv.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
                    {
                        Value = cv.Value ?? cv.DefaultValue;
                        ValueFull = Value;
                        ValueString = $"{Value}";

                        ValueOld = "";
                        // The marker uses the storage response captured at construction, not a
                        // fresh read.
                        if (response?.Temporary != null)
                            ValueOld = "*";
                        OnPropertyChanged(string.Empty);
                    };
                }
            }
        }


        public override string ToString()
        {
            if (!Datastore.IsShowCvInfoBoxEnabled || !Index.HasValue)
                return string.Empty;
            // The parameterless form always gives the bit view.
            return ToString(false);
        }

        public string ToString(bool asFullByte = false)
        {
            if (!Datastore.IsShowCvInfoBoxEnabled || !Index.HasValue)
                return string.Empty;

            if (Index == null)
                return string.Empty;
            // For example, Index 29, IndexBit 3, Value 1, ValueFull 9 and no marker give "CV 29.3:
            // 1 (CV = 9)"; the full-byte form with ValueFull 6 and marker "*" gives "CV 29: 6*".
            // Indexes of 256 and up gain a "(CV 31: x, CV 32: y) " prefix.
            return asFullByte
                ? string.Format(((Index < 256) ? "" : "(" + (Cv31 != null ? "CV 31: {0}, CV 32: {1}" : "CV 1021: {2}") + ") ") + "CV {3}" + (Value != null ? ": {4}" : "") + "{5}", Cv31, Cv32, Cv1021, Index, ValueFull, ValueOld)
                : string.Format(((Index < 256) ? "" : "(" + (Cv31 != null ? "CV 31: {0}, CV 32: {1}" : "CV 1021: {2}") + ") ") + "CV {3}" + (IndexBit >= 0 && IndexBit <= 7 ? ".{4}" : "") + (Value != null ? ": {5}" : "") + (ValueFull != null ? " (CV = {6}{7})" : "{7}"), Cv31, Cv32, Cv1021, Index, IndexBit, Value, ValueFull, ValueOld);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// An empty name, as the change handlers pass, tells listeners that every property changed.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
