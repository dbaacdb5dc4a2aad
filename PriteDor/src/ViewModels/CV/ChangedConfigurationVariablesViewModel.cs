/*
 * Builds the list of changed configuration variables for one object and groups them by their
 * CV31/CV32 and CV1021 values. ExecuteLoadItemsCommand reads
 * CurrentObject.ChangedConfigurationVariables and places each entry in the first group whose three
 * values match, creating a group when none does. It then sorts the groups and copies them into the
 * bound ConfigurationVariables collection. The nested row view models expose one variable's value
 * as decimal, hex and eight per-bit colours with toggle commands, and every edit writes straight
 * back to the model object. A shared interface gives both row types the same set of members.
 */
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;
using ConfigurationVariable = PriteDor.Models.ConfigurationVariable;

namespace PriteDor.ViewModels.CV
{
    /// <summary>
    /// Page-level view model. It stays empty until LoadItemsCommand runs, and each run rebuilds the
    /// groups from CurrentObject.
    /// </summary>
    public class ChangedConfigurationVariablesViewModel : BaseViewModel
    {
        #region Properties

        public ICommand LoadItemsCommand { get; set; }

        /// <summary>
        /// Source of the changed variables. It is read again on every load, so later changes on
        /// this object show up after the next LoadItemsCommand.
        /// </summary>
        public IConfigurationVariables CurrentObject { get; private set; }

        /// <summary>
        /// Holds the sorted groups. Each group is itself a collection of variables, which suits a
        /// grouped list. The instance is never replaced, only cleared and refilled.
        /// </summary>
        public ObservableCollection<ConfigurationVariableGroupViewModel> ConfigurationVariables { get; } = new ObservableCollection<ConfigurationVariableGroupViewModel>();

        #endregion

        #region Classes

        /// <summary>
        /// One group of variables that share the same (Page, Bank, SusiBank) key. The key is fixed
        /// at construction and all three parts are nullable. Instances sort through CompareTo when
        /// List.Sort is called.
        /// </summary>
        public class ConfigurationVariableGroupViewModel : ObservableCollection<ConfigurationVariable>, IComparable
        {
            #region Constructors

            /// <summary>
            /// The load code passes the first variable's Cv31, Cv32 and Cv1021 here, so the group
            /// key equals that variable's values, including any nulls.
            /// </summary>
            public ConfigurationVariableGroupViewModel(byte? page = null, byte? bank = null, byte? susiBank = null)
            {
                Page = page;
                Bank = bank;
                SusiBank = susiBank;

                // The title comes from the first key part that is set. Page=0, Bank=3 gives "CV31
                // = 0, CV32 = 3". With no Page and SusiBank=2 it gives "CV1021 = 2". With all
                // three null it gives "-". A set Page with a null Bank prints an empty CV32.
                if (Page != null)
                {
                    Title = string.Format("CV31 = {0}, CV32 = {1}", Page, Bank);
                }
                else if (SusiBank != null)
                {
                    Title = string.Format("CV1021 = {0}", SusiBank);
                }
                else
                {
                    Title = "-";
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Returns true only when all three key parts equal the variable's Cv31, Cv32 and
            /// Cv1021. The load loop uses this to choose a group, so a variable can only join a
            /// group whose key matches it exactly.
            /// </summary>
            public bool CanConfigurationVariableAdded(ConfigurationVariable configurationVariable)
            {
                int? currPage = Page;
                int? configurationVariablePage = configurationVariable.Cv31;

                // These are lifted nullable comparisons. Two nulls are equal, but null never
                // equals a value, so a null Cv31 will not join a group whose Page is 0.
                if (currPage == configurationVariablePage)
                {
                    int? currBank = Bank;
                    int? configurationVariableBank = configurationVariable.Cv32;
                    if (currBank == configurationVariableBank)
                    {
                        int? currSusiBank = SusiBank;
                        int? configurationVariableSusiBank = configurationVariable.Cv1021;
                        if (currSusiBank == configurationVariableSusiBank)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Orders groups by SusiBank, then Page, then Bank. Each byte becomes exactly two hex
            /// digits, so comparing the joined strings follows the numeric order of the parts. A
            /// null part counts as 0.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (obj is ConfigurationVariableGroupViewModel)
                {
                    ConfigurationVariableGroupViewModel cv1 = this;
                    ConfigurationVariableGroupViewModel cv2 = obj as ConfigurationVariableGroupViewModel;

                    // Example: SusiBank=null, Page=0, Bank=5 gives "000005", and SusiBank=1 with
                    // the others null gives "010000". The first group sorts ahead. Keys that
                    // differ only by null against 0 produce the same string and compare equal, so
                    // List.Sort may leave them in either order.
                    return (string.Format("{0:X2}", cv1.SusiBank.GetValueOrDefault()) + string.Format("{0:X2}", cv1.Page.GetValueOrDefault()) + string.Format("{0:X2}", cv1.Bank.GetValueOrDefault()))
                        .CompareTo(string.Format("{0:X2}", cv2.SusiBank.GetValueOrDefault()) + string.Format("{0:X2}", cv2.Page.GetValueOrDefault()) + string.Format("{0:X2}", cv2.Bank.GetValueOrDefault()));
                }
                // For an object that is not a group, the result compares hash codes, so it carries
                // no meaning beyond being consistent.
                return this.GetHashCode().CompareTo(obj.GetHashCode());
            }

            #endregion

            #region Properties

            public byte? Page { get; }

            public byte? Bank { get; }
            public byte? SusiBank { get; }

            public string Title { get; }

            /// <summary>
            /// Returns the group itself, typed as its collection, so a binding path can reach the
            /// items through a named property.
            /// </summary>
            public ObservableCollection<ConfigurationVariable> ConfigurationVariables
            {
                get
                {
                    return this;
                }
            }

            #endregion
        }

        /// <summary>
        /// Row view model for a plain configuration variable. Reads and writes go directly to
        /// ConfigurationVariable.Value, and no copy of the value is kept here.
        /// </summary>
        public class ConfigurationVariableViewModel : BaseViewModel, IConfigurationVariableViewModel
        {
            private byte? cvValue;

            public ICommand ValueBin0ToggleCommand { get; private set; }
            public ICommand ValueBin1ToggleCommand { get; private set; }
            public ICommand ValueBin2ToggleCommand { get; private set; }
            public ICommand ValueBin3ToggleCommand { get; private set; }
            public ICommand ValueBin4ToggleCommand { get; private set; }
            public ICommand ValueBin5ToggleCommand { get; private set; }
            public ICommand ValueBin6ToggleCommand { get; private set; }
            public ICommand ValueBin7ToggleCommand { get; private set; }

            public ConfigurationVariable ConfigurationVariable { get; private set; }

            public ConfigurationVariableViewModel(ConfigurationVariable configurationVariable)
            {
                ConfigurationVariable = configurationVariable;

                // Only bit 0 gets a toggle command in this type.
                ValueBin0ToggleCommand = new Command(() => ExecuteValueBin0ToggleCommand());

                isLoaded = true;

                // The title is the index, with the bit appended when IndexBit is set. Index 29
                // with IndexBit 5 gives "29.5", and with no bit it gives "29".
                if (ConfigurationVariable.IndexBit == null)
                {
                    Title = string.Format("{0}", ConfigurationVariable.Index);
                }
                else
                {
                    Title = string.Format("{0}.{1}", ConfigurationVariable.Index, ConfigurationVariable.IndexBit);
                }
            }

            /// <summary>
            /// Plain variables report CV31 and CV32 as present and CV1021 as absent, whatever the
            /// model values are.
            /// </summary>
            public bool HasCV31
            {
                get
                {
                    return true;
                }
            }
            public bool HasCV32
            {
                get
                {
                    return true;
                }
            }
            public bool HasCV1021
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// The CV31, CV32 and CV1021 texts below return an empty string for a null model value
            /// and the number's ToString otherwise.
            /// </summary>
            public string CV31
            {
                get
                {
                    if (ConfigurationVariable.Cv31 == null)
                    {
                        return string.Empty;
                    }
                    return ConfigurationVariable.Cv31.ToString();
                }
            }
            public string CV32
            {
                get
                {
                    if (ConfigurationVariable.Cv32 == null)
                    {
                        return string.Empty;
                    }
                    return ConfigurationVariable.Cv32.ToString();
                }
            }
            public string CV1021
            {
                get
                {
                    if (ConfigurationVariable.Cv1021 == null)
                    {
                        return string.Empty;
                    }
                    return ConfigurationVariable.Cv1021.ToString();
                }
            }

            /// <summary>
            /// True only when ValueOld holds a non-empty string. The "decoder" text shown for this
            /// type is that old value.
            /// </summary>
            public bool HasValueDecoder
            {
                get
                {
                    return !string.IsNullOrEmpty(ValueDecoder);
                }
            }
            public string ValueDecoder
            {
                get
                {
                    return ConfigurationVariable.ValueOld;
                }
            }

            public string Description
            {
                get
                {
                    return string.Empty;
                }
            }
            /// <summary>
            /// Returns the bit position (IndexBit) as text, not Index, and an empty string when
            /// there is no bit.
            /// </summary>
            public string Index
            {
                get
                {
                    if (ConfigurationVariable.IndexBit == null)
                    {
                        return string.Empty;
                    }
                    return ConfigurationVariable.IndexBit.ToString();
                }
            }
            /// <summary>
            /// Always true, since every variable shown on this page comes from the changed list.
            /// </summary>
            public bool IsChanged
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// The model's nullable Value, with null read as 0. An unset value therefore displays
            /// as "0" / "00", and the first edit stores a real byte.
            /// </summary>
            private byte CvValue
            {
                get
                {
                    return ConfigurationVariable.Value.GetValueOrDefault();
                }
                // After writing the model it notifies the decimal and hex texts and bit 0, which
                // are the only views of the value that change here.
                set
                {
                    ConfigurationVariable.Value = value;
                    OnPropertyChanged(nameof(CvValue));
                    OnPropertyChanged(nameof(ValueDec));
                    OnPropertyChanged(nameof(ValueHex));
                    OnPropertyChanged(nameof(ValueBin0));
                }
            }
            public string ValueDec
            {
                get
                {
                    return CvValue.ToString();
                }
                set
                {

                    // Parses with the current culture into a byte. Text that fails to parse or
                    // falls outside 0–255, such as "256" or "-1", is ignored and the value stays
                    // unchanged.
                    if (byte.TryParse(value, out byte res))
                    {
                        CvValue = res;
                    }
                }
            }
            public string ValueHex
            {
                get
                {
                    return CvValue.ToString("X2");
                }
                set
                {
                    // HexNumber accepts bare hex digits, so "1F" becomes 31. A "0x" prefix or a
                    // value above "FF" fails and is ignored.
                    if (byte.TryParse(value, NumberStyles.HexNumber, null, out byte res))
                    {
                        CvValue = res;
                    }
                }
            }
            public Color ValueBin0
            {
                get
                {
                    // The colours come from static members of the namespace-level
                    // ConfigurationVariableViewModel type, not from this nested class. A set bit
                    // picks the True colour, otherwise the False colour.
                    return (CvValue & 0b0000_0001) > 0 ? PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue : PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            private void ExecuteValueBin0ToggleCommand()
            {
                // Clears the bit when it is set, otherwise sets it, by going through CvValue so
                // the model is updated and notifications are raised. Example: 0x05 & 0xFE gives
                // 0x04, and 0x04 | 0x01 gives 0x05.
                if ((CvValue & 0b0000_0001) > 0)
                {
                    CvValue &= 0b1111_1110;
                }
                else
                {
                    CvValue |= 0b0000_0001;
                }
            }
            public Color ValueBin1
            {
                get
                {
                    // For plain variables bits 1–7 always show the disabled colour, whatever the
                    // value is.
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                }
            }
            private void ExecuteValueBin1ToggleCommand()
            {
            }
            public Color ValueBin2
            {
                get
                {
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                }
            }
            private void ExecuteValueBin2ToggleCommand()
            {
            }
            public Color ValueBin3
            {
                get
                {
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                }
            }
            private void ExecuteValueBin3ToggleCommand()
            {
            }
            public Color ValueBin4
            {
                get
                {
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                }
            }
            private void ExecuteValueBin4ToggleCommand()
            {
            }
            public Color ValueBin5
            {
                get
                {
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                }
            }
            private void ExecuteValueBin5ToggleCommand()
            {
            }
            public Color ValueBin6
            {
                get
                {
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                }
            }
            private void ExecuteValueBin6ToggleCommand()
            {
            }
            public Color ValueBin7
            {
                get
                {
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                }
            }
            private void ExecuteValueBin7ToggleCommand()
            {
            }
        }

        /// <summary>
        /// Row view model for a CV1021-banked variable. It caches the value in cvValue, exposes all
        /// eight bits and gets its description, index and decoder value from the model.
        /// </summary>
        public class SusiConfigurationVariableViewModel : BaseViewModel, IConfigurationVariableViewModel
        {
            private byte? cvValue;

            public ICommand ValueBin0ToggleCommand { get; private set; }
            public ICommand ValueBin1ToggleCommand { get; private set; }
            public ICommand ValueBin2ToggleCommand { get; private set; }
            public ICommand ValueBin3ToggleCommand { get; private set; }
            public ICommand ValueBin4ToggleCommand { get; private set; }
            public ICommand ValueBin5ToggleCommand { get; private set; }
            public ICommand ValueBin6ToggleCommand { get; private set; }
            public ICommand ValueBin7ToggleCommand { get; private set; }

            public ConfigurationVariableSusi ConfigurationVariableSusi { get; private set; }

            public SusiConfigurationVariableViewModel(ConfigurationVariableSusi configurationVariableSusi)
            {
                ConfigurationVariableSusi = configurationVariableSusi;

                // Every bit has its own command here. Each one flips a single bit through the
                // CvValue setter.
                ValueBin0ToggleCommand = new Command(() => ExecuteValueBin0ToggleCommand());
                ValueBin1ToggleCommand = new Command(() => ExecuteValueBin1ToggleCommand());
                ValueBin2ToggleCommand = new Command(() => ExecuteValueBin2ToggleCommand());
                ValueBin3ToggleCommand = new Command(() => ExecuteValueBin3ToggleCommand());
                ValueBin4ToggleCommand = new Command(() => ExecuteValueBin4ToggleCommand());
                ValueBin5ToggleCommand = new Command(() => ExecuteValueBin5ToggleCommand());
                ValueBin6ToggleCommand = new Command(() => ExecuteValueBin6ToggleCommand());
                ValueBin7ToggleCommand = new Command(() => ExecuteValueBin7ToggleCommand());
            }

            /// <summary>
            /// Banked variables report only CV1021 as present. CV31 and CV32 display "-".
            /// </summary>
            public bool HasCV31
            {
                get
                {
                    return false;
                }
            }
            public bool HasCV32
            {
                get
                {
                    return false;
                }
            }
            public bool HasCV1021
            {
                get
                {
                    return true;
                }
            }
            public string CV31
            {
                get
                {
                    return "-";
                }
            }
            public string CV32
            {
                get
                {
                    return "-";
                }
            }
            public string CV1021
            {
                get
                {
                    // CV1021 shows the model's Bank.
                    return ConfigurationVariableSusi.Bank.ToString();
                }
            }

            public bool HasValueDecoder
            {
                get
                {
                    // A decoder value counts as present whenever DecoderValue is not null.
                    // ValueDecoder below returns an empty string when it is null.
                    return ConfigurationVariableSusi.DecoderValue != null;
                }
            }
            public string ValueDecoder
            {
                get
                {
                    if (!HasValueDecoder)
                    {
                        return string.Empty;
                    }
                    return ConfigurationVariableSusi.DecoderValue.ToString();
                }
            }

            public bool IsChanged
            {
                get
                {
                    // The row counts as changed while the model holds a TemporaryValue.
                    return ConfigurationVariableSusi.TemporaryValue != null;
                }
            }
            public string Description
            {
                get
                {
                    return ConfigurationVariableSusi.Name;
                }
            }
            public string Index
            {
                get
                {
                    return ConfigurationVariableSusi.Index.ToString();
                }
            }

            /// <summary>
            /// Lazily cached value. The first read copies the model's Value into cvValue. While
            /// that stays null, each read tries the model again and yields 0.
            /// </summary>
            private byte CvValue
            {
                get
                {
                    if (cvValue is null)
                    {
                        cvValue = ConfigurationVariableSusi.Value;
                    }
                    return cvValue.GetValueOrDefault();
                }
                set
                {
                    // Writes the model first and then reloads the cache from it, so the cache
                    // always holds what the model returns. All text and bit properties are then
                    // notified because any bit may have changed.
                    ConfigurationVariableSusi.Value = value;
                    cvValue = ConfigurationVariableSusi.Value;
                    OnPropertyChanged(nameof(ValueDec));
                    OnPropertyChanged(nameof(ValueHex));
                    OnPropertyChanged(nameof(ValueBin0));
                    OnPropertyChanged(nameof(ValueBin1));
                    OnPropertyChanged(nameof(ValueBin2));
                    OnPropertyChanged(nameof(ValueBin3));
                    OnPropertyChanged(nameof(ValueBin4));
                    OnPropertyChanged(nameof(ValueBin5));
                    OnPropertyChanged(nameof(ValueBin6));
                    OnPropertyChanged(nameof(ValueBin7));
                }
            }
            public string ValueDec
            {
                get
                {
                    return CvValue.ToString();
                }
                set
                {

                    // Same parsing rule as for plain variables: input that is not a decimal byte
                    // is ignored.
                    if (byte.TryParse(value, out byte res))
                    {
                        CvValue = res;
                    }

                }
            }
            public string ValueHex
            {
                get
                {
                    return CvValue.ToString("X2");
                }
                set
                {
                    // Hex input follows the HexNumber rule: "A0" gives 160, and invalid text
                    // leaves the value as it was.
                    if (byte.TryParse(value, NumberStyles.HexNumber, null, out byte res))
                    {
                        CvValue = res;
                    }
                }
            }
            public Color ValueBin0
            {
                get
                {
                    // Each ValueBinN tests the bit with mask 1<<N. Bit 0 uses 0b0000_0001 and bit
                    // 7 uses 0b1000_0000.
                    return (CvValue & 0b0000_0001) > 0 ? PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue : PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            private void ExecuteValueBin0ToggleCommand()
            {
                // Each toggle uses its mask to test the bit and the inverted mask to clear it. Bit
                // 5 on 0xA0 (160): the bit is set, so 0xA0 & 0xDF gives 0x80. Toggling again ORs
                // 0x20 back in.
                if ((CvValue & 0b0000_0001) > 0)
                {
                    CvValue &= 0b1111_1110;
                }
                else
                {
                    CvValue |= 0b0000_0001;
                }
            }
            public Color ValueBin1
            {
                get
                {
                    return (CvValue & 0b0000_0010) > 0 ? PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue : PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            private void ExecuteValueBin1ToggleCommand()
            {
                if ((CvValue & 0b0000_0010) > 0)
                {
                    CvValue &= 0b1111_1101;
                }
                else
                {
                    CvValue |= 0b0000_0010;
                }
            }
            public Color ValueBin2
            {
                get
                {
                    return (CvValue & 0b0000_0100) > 0 ? PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue : PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            private void ExecuteValueBin2ToggleCommand()
            {
                if ((CvValue & 0b0000_0100) > 0)
                {
                    CvValue &= 0b1111_1011;
                }
                else
                {
                    CvValue |= 0b0000_0100;
                }
            }
            public Color ValueBin3
            {
                get
                {
                    return (CvValue & 0b0000_1000) > 0 ? PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue : PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            private void ExecuteValueBin3ToggleCommand()
            {
                if ((CvValue & 0b0000_1000) > 0)
                {
                    CvValue &= 0b1111_0111;
                }
                else
                {
                    CvValue |= 0b0000_1000;
                }
            }
            public Color ValueBin4
            {
                get
                {
                    return (CvValue & 0b0001_0000) > 0 ? PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue : PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            private void ExecuteValueBin4ToggleCommand()
            {
                if ((CvValue & 0b0001_0000) > 0)
                {
                    CvValue &= 0b1110_1111;
                }
                else
                {
                    CvValue |= 0b0001_0000;
                }
            }
            public Color ValueBin5
            {
                get
                {
                    return (CvValue & 0b0010_0000) > 0 ? PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue : PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            private void ExecuteValueBin5ToggleCommand()
            {
                if ((CvValue & 0b0010_0000) > 0)
                {
                    CvValue &= 0b1101_1111;
                }
                else
                {
                    CvValue |= 0b0010_0000;
                }
            }
            public Color ValueBin6
            {
                get
                {
                    return (CvValue & 0b0100_0000) > 0 ? PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue : PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            private void ExecuteValueBin6ToggleCommand()
            {
                if ((CvValue & 0b0100_0000) > 0)
                {
                    CvValue &= 0b1011_1111;
                }
                else
                {
                    CvValue |= 0b0100_0000;
                }
            }
            public Color ValueBin7
            {
                get
                {
                    return (CvValue & 0b1000_0000) > 0 ? PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue : PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            private void ExecuteValueBin7ToggleCommand()
            {
                if ((CvValue & 0b1000_0000) > 0)
                {
                    // For bit 7, 0xFF & 0x7F gives 0x7F, and 0x00 | 0x80 gives 0x80.
                    CvValue &= 0b0111_1111;
                }
                else
                {
                    CvValue |= 0b1000_0000;
                }
            }
        }

        /// <summary>
        /// Common members of both row view models, so code can handle a plain or banked row the
        /// same way. Only the value texts are settable, and bit changes go through the commands.
        /// </summary>
        public interface IConfigurationVariableViewModel
        {
            bool HasCV31 { get; }
            string CV31 { get; }
            bool HasCV32 { get; }
            string CV32 { get; }

            bool HasCV1021 { get; }
            string CV1021 { get; }

            bool HasValueDecoder { get; }
            string ValueDecoder { get; }

            bool IsChanged { get; }

            string Description { get; }
            string Index { get; }

            /// <summary>
            /// Setting either text converts it to a byte and writes the model. Invalid text is
            /// dropped without an error.
            /// </summary>
            string ValueDec { get; set; }
            string ValueHex { get; set; }

            Color ValueBin0 { get; }
            Color ValueBin1 { get; }
            Color ValueBin2 { get; }
            Color ValueBin3 { get; }
            Color ValueBin4 { get; }
            Color ValueBin5 { get; }
            Color ValueBin6 { get; }
            Color ValueBin7 { get; }

            ICommand ValueBin0ToggleCommand { get; }
            ICommand ValueBin1ToggleCommand { get; }
            ICommand ValueBin2ToggleCommand { get; }
            ICommand ValueBin3ToggleCommand { get; }
            ICommand ValueBin4ToggleCommand { get; }
            ICommand ValueBin5ToggleCommand { get; }
            ICommand ValueBin6ToggleCommand { get; }
            ICommand ValueBin7ToggleCommand { get; }
        }

        #endregion

        /// <summary>
        /// Only stores the source and creates the command. No data is loaded until LoadItemsCommand
        /// is executed.
        /// </summary>
        public ChangedConfigurationVariablesViewModel(IConfigurationVariables currentObject)
        {
            CurrentObject = currentObject;
            // The page title comes from the translation key "title.cvChanged".
            Title = Translation.GetTranslation("title.cvChanged", false);

            LoadItemsCommand = new Command(ExecuteLoadItemsCommand);
        }

        /// <summary>
        /// These two flags follow the group count. They are notified only at the end of a load, not
        /// on every collection change.
        /// </summary>
        public bool HasChangedConfigurationVariables
        {
            get
            {
                return ConfigurationVariables.Count > 0;
            }
        }
        public bool HasNoChangedConfigurationVariables
        {
            get
            {
                return ConfigurationVariables.Count == 0;
            }
        }

        /// <summary>
        /// Rebuilds the groups from the current changed list. IsBusy guards against overlapping
        /// runs, and the finally block always notifies the bound properties and resets the flag.
        /// </summary>
        void ExecuteLoadItemsCommand()
        {
            // A call made while a load is running returns at once, so nothing is queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // A null array skips grouping, and the collection is then cleared, which leaves
                // the page empty.
                ConfigurationVariable[] configurationVariables = CurrentObject.ChangedConfigurationVariables;

                List<ConfigurationVariableGroupViewModel> cvGroups = new List<ConfigurationVariableGroupViewModel>();

                if (configurationVariables != null)
                {
                    for (int i = 0; i < configurationVariables.Length; i++)
                    {
                        bool cvIsAdded = false;
                        // Each variable goes into the first group whose key matches. With 3
                        // variables keyed (0,1,null), (0,2,null) and (0,1,null), the third joins
                        // the first group, which gives two groups.
                        for (int j = 0; j < cvGroups.Count; j++)
                        {
                            if (cvGroups[j].CanConfigurationVariableAdded(configurationVariables[i]))
                            {
                                cvGroups[j].Add(configurationVariables[i]);
                                cvIsAdded = true;
                                break;
                            }
                        }

                        // No group matched, so a new group is keyed by this variable's values.
                        // That makes CanConfigurationVariableAdded true for it, and for later
                        // variables with the same values.
                        if (!cvIsAdded)
                        {
                            ConfigurationVariableGroupViewModel group = new ConfigurationVariableGroupViewModel(configurationVariables[i].Cv31, configurationVariables[i].Cv32, configurationVariables[i].Cv1021);
                            group.Add(configurationVariables[i]);
                            cvGroups.Add(group);
                        }
                    }
                    // Sorts with the groups' CompareTo, which puts lower SusiBank first, then
                    // lower Page, then lower Bank.
                    cvGroups.Sort();
                    configurationVariables = null;
                }

                // Clearing comes only after grouping has finished. An exception before this point
                // leaves the earlier groups on screen.
                ConfigurationVariables.Clear();
                for (int i = 0; i < cvGroups.Count; i++)
                {
                    ConfigurationVariables.Add(cvGroups[i]);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The notifications are posted to the UI thread, while IsBusy is reset right away.
                // The flag can therefore drop before the UI has processed these updates.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged(nameof(ConfigurationVariables));
                    OnPropertyChanged(nameof(HasNoChangedConfigurationVariables));
                    OnPropertyChanged(nameof(HasChangedConfigurationVariables));
                });
                IsBusy = false;
            }
        }

    }
}
