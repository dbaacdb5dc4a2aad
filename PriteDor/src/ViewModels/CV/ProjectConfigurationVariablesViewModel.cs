/*
 * Shows the configuration variables of a decoder, or of a project's decoder, as editable rows with
 * decimal, hex and per-bit views of each value. The outer view model fills one observable list
 * with a row for each ordinary CV and then each SUSI CV that holds a decoder or temporary value.
 * When the object is a BaseDecoder whose car has a command station, it also offers commands that
 * read every listed CV from the decoder or write the changed ones, each followed by a reload. Each
 * row wraps one model CV, caches its byte, writes edits to the model and raises its value views
 * when the model reports a change. Ordinary rows also disable some bit toggles depending on where
 * the CV's type falls in the enum order, while SUSI rows leave all eight bits open.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using BrilaTor.Enums;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Models.Implementions;

namespace PriteDor.ViewModels.CV
{
    /// <summary>
    /// Its list starts empty, since the constructor wires LoadItemsCommand but never runs it; the
    /// list fills only when that command executes.
    /// </summary>
    public class ProjectConfigurationVariablesViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds both row kinds behind one interface and is cleared and refilled in place by each
        /// load, so anything bound to it keeps the same collection instance while its contents are
        /// rebuilt.
        /// </summary>
        public ObservableCollection<IConfigurationVariableViewModel> ConfigurationVariables { get; } = new ObservableCollection<IConfigurationVariableViewModel>();
        public ICommand LoadItemsCommand { get; set; }
        /// <summary>
        /// Both this and ReadCVsCommand stay null unless the constructor finds a command station
        /// behind a BaseDecoder.
        /// </summary>
        public ICommand WriteCVsCommand { get; set; }
        public ICommand ReadCVsCommand { get; set; }
        public IConfigurationVariables CurrentObject { get; private set; }
        /// <summary>
        /// Both flags read through to the object on every access, with nothing cached.
        /// </summary>
        public bool HasCv31_Cv32 { get { return CurrentObject.HasConfigurationVariables; } }
        public bool HasCv1021 { get { return CurrentObject.HasSusiConfigurationVariables; } }

        public ProjectConfigurationVariablesViewModel(IConfigurationVariables currentObject)
        {
            CurrentObject = currentObject;
            // A fixed literal, unlike the translated title of the export view model.
            Title = "CVs";
            LoadItemsCommand = new Command(() => ExecuteLoadItemsCommand());
            // Read and write reach the decoder through its car's command station; a project opened from a file has
            // none, and its page offers neither (the rule of the engine menu's calibration).
            if (CurrentObject is BaseDecoder && (CurrentObject as BaseDecoder).Decoder.Car?.CommandStation != null)
            {
                // Reading and writing are wired only inside this check, so every path that runs
                // them can rely on CurrentObject being a BaseDecoder.
                ReadCVsCommand = new Command(async () => await ExecuteReadCVsCommand());
                WriteCVsCommand = new Command(async () => await ExecuteWriteCVsCommand());
            }
        }

        /// <summary>Each listed CV read from the decoder, then the list reloaded with the values read.</summary>
        async System.Threading.Tasks.Task ExecuteReadCVsCommand()
        {
            // Works on a snapshot from ToArray, so the collection can change while reads are
            // awaited without breaking the enumeration. Reads run one at a time, each awaited
            // before the next begins, and rows of any other type are skipped.
            foreach (IConfigurationVariableViewModel row in ConfigurationVariables.ToArray())
                if (row is ConfigurationVariableViewModel configurationVariable)
                    await configurationVariable.ConfigurationVariable.Read();
                else if (row is SusiConfigurationVariableViewModel configurationVariableSusi)
                    await configurationVariableSusi.ConfigurationVariableSusi.Read();
            // The reload builds fresh rows from the models; if a load is already running, this
            // call returns at once and the current rows stay.
            ExecuteLoadItemsCommand();
        }

        /// <summary>The changed CVs written into the decoder, as the decoders' pages write them, then the list reloaded.</summary>
        async System.Threading.Tasks.Task ExecuteWriteCVsCommand()
        {
            // The cast holds because the constructor creates this command only for a BaseDecoder;
            // the changed CVs are written through its DecoderInternal.
            await (CurrentObject as BaseDecoder).DecoderInternal.WriteChangedConfigurationVariables();
            ExecuteLoadItemsCommand();
        }

        /// <summary>
        /// Any exception during the rebuild is caught and dropped, leaving the list as far as it
        /// got, anywhere from empty to nearly full, with no message shown.
        /// </summary>
        void ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The list is filled from the CVs of the decoder behind the object (a project's
                // decoder holds the project's values), the lists its changed CVs are taken from
                // (BaseDecoder.ChangedConfigurationVariables), here each one that holds a value (the
                // project's or the decoder's): its CVs, then its SUSI CVs. IsBusy keeps a second
                // trigger from running while the first is still in progress.
                ConfigurationVariables.Clear();
                // The ProjectFile branch is tried first. When the object is not a ProjectFile or
                // its DecoderInternal is not a BaseDecoder, the object itself is tried as a
                // BaseDecoder; if both fail, the list stays empty after the Clear above.
                BaseDecoder decoder = (CurrentObject as ProjectFile)?.DecoderInternal as BaseDecoder ?? CurrentObject as BaseDecoder;
                if (decoder != null)
                {
                    // ToArray takes a snapshot of the model's list before rows are added; a CV
                    // that has only a temporary value gets a row whose decoder column shows '-'.
                    foreach (ConfigurationVariable configurationVariable in decoder.Decoder.ConfigurationVariables.ToArray())
                        if (configurationVariable.TemporaryValue.HasValue || configurationVariable.DecoderValue.HasValue)
                            ConfigurationVariables.Add(new ConfigurationVariableViewModel(configurationVariable));
                    // The SUSI pass runs only when the decoder implements ISusi; any other decoder
                    // yields ordinary rows only.
                    if (decoder.Decoder is BrilaTor.Interfaces.Decoder.ISusi susi)
                        foreach (ConfigurationVariableSusi configurationVariableSusi in susi.SusiConfigurationVariables.ToArray())
                            if (configurationVariableSusi.TemporaryValue.HasValue || configurationVariableSusi.DecoderValue.HasValue)
                                ConfigurationVariables.Add(new SusiConfigurationVariableViewModel(configurationVariableSusi));
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Reset in finally so that a thrown exception cannot leave IsBusy set and block
                // every later load.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Row for one ordinary CV: it shows the CV's page, bank, index, decoder value and current
        /// value as decimal, hex and eight bit colours, and writes edits back to the model.
        /// </summary>
        public class ConfigurationVariableViewModel : BaseViewModel, IConfigurationVariableViewModel
        {
            /// <summary>
            /// Cached byte of the model's value; null means not loaded yet, so the first read of
            /// CvValue fills it from the model.
            /// </summary>
            private byte? cvValue = null;

            public ConfigurationVariable ConfigurationVariable { get; private set; }

            public ConfigurationVariableViewModel(ConfigurationVariable configurationVariable)
            {
                this.ConfigurationVariable = configurationVariable;

                ValueBin0ToggleCommand = new Command(() => ExecuteValueBin0ToggleCommand());
                ValueBin1ToggleCommand = new Command(() => ExecuteValueBin1ToggleCommand());
                ValueBin2ToggleCommand = new Command(() => ExecuteValueBin2ToggleCommand());
                ValueBin3ToggleCommand = new Command(() => ExecuteValueBin3ToggleCommand());
                ValueBin4ToggleCommand = new Command(() => ExecuteValueBin4ToggleCommand());
                ValueBin5ToggleCommand = new Command(() => ExecuteValueBin5ToggleCommand());
                ValueBin6ToggleCommand = new Command(() => ExecuteValueBin6ToggleCommand());
                ValueBin7ToggleCommand = new Command(() => ExecuteValueBin7ToggleCommand());

                // Any property change on the model, not only a change of its value, refreshes the
                // cache and raises the ten value views; ValueDecoder and IsChanged are not raised
                // here.
                ConfigurationVariable.PropertyChanged += (sender, e) =>
                {
                    cvValue = ConfigurationVariable.Value;
                    OnPropertyChanged("ValueDec");
                    OnPropertyChanged("ValueHex");
                    OnPropertyChanged("ValueBin0");
                    OnPropertyChanged("ValueBin1");
                    OnPropertyChanged("ValueBin2");
                    OnPropertyChanged("ValueBin3");
                    OnPropertyChanged("ValueBin4");
                    OnPropertyChanged("ValueBin5");
                    OnPropertyChanged("ValueBin6");
                    OnPropertyChanged("ValueBin7");
                };
            }

            /// <summary>
            /// An ordinary row always shows the CV31 and CV32 columns, filled from the CV's Page
            /// and Bank, and never the CV1021 column; the SUSI row does the reverse.
            /// </summary>
            public bool HasCV31 { get { return true; } }
            public bool HasCV32 { get { return true; } }
            public bool HasCV1021 { get { return false; } }
            public string CV31 { get { return ConfigurationVariable.Page.ToString(); } }
            public string CV32 { get { return ConfigurationVariable.Bank.ToString(); } }
            public string CV1021 { get { return "-"; } }

            public bool HasValueDecoder { get { return ConfigurationVariable.DecoderValue.HasValue; } }
            /// <summary>
            /// Shows '-' when the decoder value is unknown, whereas the SUSI row shows an empty
            /// string in that case.
            /// </summary>
            public string ValueDecoder
            {
                get
                {
                    if (!HasValueDecoder)
                        return "-";

                    return ConfigurationVariable.DecoderValue.ToString();
                }
            }
            /// <summary>
            /// Any pending temporary value counts as a change, even one equal to the decoder value.
            /// </summary>
            public bool IsChanged { get { return ConfigurationVariable.TemporaryValue.HasValue; } }
            public string Description { get { return ConfigurationVariable.Name; } }

            /// <summary>
            /// Cache for Index. It is never cleared, so the text stays as first built even if the
            /// CV's Index or Type changes later.
            /// </summary>
            private string index = string.Empty;
            /// <summary>
            /// Built once and cached. Bit-range types add a range suffix, for example index 29 with
            /// LowNib gives "29.0-3". Other partial types add their numeric enum value, giving for
            /// example "29.3" when that value is 3. All and Byte8 show the bare index.
            /// </summary>
            public string Index
            {
                get
                {
                    if (string.IsNullOrEmpty(index))
                    {
                        index = ConfigurationVariable.Index.ToString();
                        if (ConfigurationVariable.Type != eConfigurationVariableType.All && ConfigurationVariable.Type != eConfigurationVariableType.Byte8)
                        {
                            // The named ranges are checked before the numeric fallback, so HighNib
                            // on index 30 gives '30.4-7', never its enum number.
                            if (ConfigurationVariable.Type == eConfigurationVariableType.Byte7)
                                index += ".0-6";
                            else if (ConfigurationVariable.Type == eConfigurationVariableType.Byte6)
                                index += ".0-5";
                            else if (ConfigurationVariable.Type == eConfigurationVariableType.LowNib)
                                index += ".0-3";
                            else if (ConfigurationVariable.Type == eConfigurationVariableType.HighNib)
                                index += ".4-7";
                            else
                                index += "." + ((int)ConfigurationVariable.Type).ToString();
                        }
                    }

                    return index;
                }
            }

            public ICommand ValueBin0ToggleCommand { get; private set; }
            public ICommand ValueBin1ToggleCommand { get; private set; }
            public ICommand ValueBin2ToggleCommand { get; private set; }
            public ICommand ValueBin3ToggleCommand { get; private set; }
            public ICommand ValueBin4ToggleCommand { get; private set; }
            public ICommand ValueBin5ToggleCommand { get; private set; }
            public ICommand ValueBin6ToggleCommand { get; private set; }
            public ICommand ValueBin7ToggleCommand { get; private set; }

            /// <summary>
            /// Lazy read of the cache: should the model return no value, the getter yields 0 and,
            /// with cvValue still null, asks the model again next time.
            /// </summary>
            byte CvValue
            {
                get
                {
                    if (!cvValue.HasValue)
                        cvValue = ConfigurationVariable.Value;

                    return cvValue.GetValueOrDefault();
                }
                // Writes only to the model and leaves the cache alone, so the views show the edit
                // once the model raises PropertyChanged and the handler in the constructor reloads
                // it.
                set
                {
                    ConfigurationVariable.Value = value;
                }
            }

            /// <summary>
            /// The setter ignores text that is not a whole number from 0 to 255, so '256' or '-1'
            /// leave the value unchanged; parsing follows the current culture.
            /// </summary>
            public string ValueDec
            {
                get { return CvValue.ToString(); }
                set
                {
                    byte temp = 0;
                    if (byte.TryParse(value, out temp))
                    {
                        CvValue = temp;
                    }
                }
            }
            /// <summary>
            /// Shown as two upper-case hex digits, so 10 reads '0A'. Input is parsed as plain hex
            /// without a '0x' prefix, so '1f' sets 31 while '0x1F' is ignored.
            /// </summary>
            public string ValueHex
            {
                get { return CvValue.ToString("X2"); }
                set
                {
                    byte temp = 0;
                    if (byte.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out temp))
                        CvValue = temp;
                }
            }

            /// <summary>
            /// Bit 0 (mask 0x01) has no type check, so it is enabled for every type.
            /// </summary>
            public Color ValueBin0
            {
                get
                {
                    if ((CvValue & 0x01) > 0)
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            /// <summary>
            /// Flips bit 0 through the CvValue setter, so 0x2A becomes 0x2B and back again. The
            /// byte cast is needed because ~, &amp; and | work on int.
            /// </summary>
            void ExecuteValueBin0ToggleCommand()
            {
                if ((CvValue & 0x01) > 0)
                    CvValue = (byte)(CvValue & ~0x01);
                else
                    CvValue = (byte)(CvValue | 0x01);
            }

            /// <summary>
            /// Bits 1 to 3 are enabled only for types ordered after Bit7 in
            /// eConfigurationVariableType. For any earlier type the getter gives the disabled
            /// colour and the matching toggle does nothing.
            /// </summary>
            public Color ValueBin1
            {
                get
                {
                    if (ConfigurationVariable.Type > eConfigurationVariableType.Bit7)
                    {
                        if ((CvValue & 0x02) > 0)
                            return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                    }
                    else
                    {
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                    }
                }
            }
            /// <summary>
            /// Checks the same condition as the getter, so a disabled bit cannot change through the
            /// command; when allowed, 0x06 becomes 0x04.
            /// </summary>
            void ExecuteValueBin1ToggleCommand()
            {
                if (ConfigurationVariable.Type > eConfigurationVariableType.Bit7)
                {
                    if ((CvValue & 0x02) > 0)
                        CvValue = (byte)(CvValue & ~0x02);
                    else
                        CvValue = (byte)(CvValue | 0x02);
                }
            }

            /// <summary>
            /// Same rule as bit 1, for mask 0x04.
            /// </summary>
            public Color ValueBin2
            {
                get
                {
                    if (ConfigurationVariable.Type > eConfigurationVariableType.Bit7)
                    {
                        if ((CvValue & 0x04) > 0)
                            return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                    }
                    else
                    {
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                    }
                }
            }
            /// <summary>
            /// When allowed, 0x03 becomes 0x07.
            /// </summary>
            void ExecuteValueBin2ToggleCommand()
            {
                if (ConfigurationVariable.Type > eConfigurationVariableType.Bit7)
                {
                    if ((CvValue & 0x04) > 0)
                        CvValue = (byte)(CvValue & ~0x04);
                    else
                        CvValue = (byte)(CvValue | 0x04);
                }
            }

            /// <summary>
            /// Same rule as bit 1, for mask 0x08.
            /// </summary>
            public Color ValueBin3
            {
                get
                {
                    if (ConfigurationVariable.Type > eConfigurationVariableType.Bit7)
                    {
                        if ((CvValue & 0x08) > 0)
                            return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                    }
                    else
                    {
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                    }
                }
            }
            /// <summary>
            /// When allowed, 0x0F becomes 0x07.
            /// </summary>
            void ExecuteValueBin3ToggleCommand()
            {
                if (ConfigurationVariable.Type > eConfigurationVariableType.Bit7)
                {
                    if ((CvValue & 0x08) > 0)
                        CvValue = (byte)(CvValue & ~0x08);
                    else
                        CvValue = (byte)(CvValue | 0x08);
                }
            }

            public Color ValueBin4
            {
                get
                {
                    // Bits 4 and 5 are enabled only for types ordered after LowNib. Ranges up to
                    // 0-3 grey them out.
                    if (ConfigurationVariable.Type > eConfigurationVariableType.LowNib)
                    {
                        if ((CvValue & 0x10) > 0)
                            return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                    }
                    else
                    {
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                    }
                }
            }
            /// <summary>
            /// Mirrors the getter's LowNib check; when allowed, 0x10 becomes 0x00.
            /// </summary>
            void ExecuteValueBin4ToggleCommand()
            {
                if (ConfigurationVariable.Type > eConfigurationVariableType.LowNib)
                {
                    if ((CvValue & 0x10) > 0)
                        CvValue = (byte)(CvValue & ~0x10);
                    else
                        CvValue = (byte)(CvValue | 0x10);
                }
            }

            /// <summary>
            /// Shares bit 4's rule, for mask 0x20.
            /// </summary>
            public Color ValueBin5
            {
                get
                {
                    if (ConfigurationVariable.Type > eConfigurationVariableType.LowNib)
                    {
                        if ((CvValue & 0x20) > 0)
                            return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                    }
                    else
                    {
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                    }
                }
            }
            /// <summary>
            /// When allowed, 0x1F becomes 0x3F.
            /// </summary>
            void ExecuteValueBin5ToggleCommand()
            {
                if (ConfigurationVariable.Type > eConfigurationVariableType.LowNib)
                {
                    if ((CvValue & 0x20) > 0)
                        CvValue = (byte)(CvValue & ~0x20);
                    else
                        CvValue = (byte)(CvValue | 0x20);
                }
            }

            public Color ValueBin6
            {
                get
                {
                    // Bit 6 needs a type after Byte6 in the enum order.
                    if (ConfigurationVariable.Type > eConfigurationVariableType.Byte6)
                    {
                        if ((CvValue & 0x40) > 0)
                            return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                    }
                    else
                    {
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                    }
                }
            }
            /// <summary>
            /// Mirrors the getter's Byte6 check; when allowed, 0x3F becomes 0x7F.
            /// </summary>
            void ExecuteValueBin6ToggleCommand()
            {
                if (ConfigurationVariable.Type > eConfigurationVariableType.Byte6)
                {
                    if ((CvValue & 0x40) > 0)
                        CvValue = (byte)(CvValue & ~0x40);
                    else
                        CvValue = (byte)(CvValue | 0x40);
                }
            }

            public Color ValueBin7
            {
                get
                {
                    // Bit 7 needs a type after Byte7, so a 0-6 range keeps the top bit fixed.
                    if (ConfigurationVariable.Type > eConfigurationVariableType.Byte7)
                    {
                        if ((CvValue & 0x80) > 0)
                            return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                    }
                    else
                    {
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorDisabled;
                    }
                }
            }
            /// <summary>
            /// Mirrors the getter's Byte7 check: when allowed, 0x7F becomes 0xFF, and otherwise the
            /// command leaves the value as it is. Typing 128 or more into ValueDec or ValueHex
            /// still sets the top bit, since those setters check no type.
            /// </summary>
            void ExecuteValueBin7ToggleCommand()
            {
                if (ConfigurationVariable.Type > eConfigurationVariableType.Byte7)
                {
                    if ((CvValue & 0x80) > 0)
                        CvValue = (byte)(CvValue & ~0x80);
                    else
                        CvValue = (byte)(CvValue | 0x80);
                }
            }
        }

        /// <summary>
        /// Row for one SUSI CV, with the same value views as the ordinary row but no type rules, so
        /// all eight bits are always enabled.
        /// </summary>
        public class SusiConfigurationVariableViewModel : BaseViewModel, IConfigurationVariableViewModel
        {
            /// <summary>
            /// Same lazy cache as the ordinary row; ReloadValue overwrites it from the model.
            /// </summary>
            private byte? cvValue = null;

            public ConfigurationVariableSusi ConfigurationVariableSusi { get; private set; }

            public SusiConfigurationVariableViewModel(ConfigurationVariableSusi configurationVariableSusi)
            {
                this.ConfigurationVariableSusi = configurationVariableSusi;

                ValueBin0ToggleCommand = new Command(() => ExecuteValueBin0ToggleCommand());
                ValueBin1ToggleCommand = new Command(() => ExecuteValueBin1ToggleCommand());
                ValueBin2ToggleCommand = new Command(() => ExecuteValueBin2ToggleCommand());
                ValueBin3ToggleCommand = new Command(() => ExecuteValueBin3ToggleCommand());
                ValueBin4ToggleCommand = new Command(() => ExecuteValueBin4ToggleCommand());
                ValueBin5ToggleCommand = new Command(() => ExecuteValueBin5ToggleCommand());
                ValueBin6ToggleCommand = new Command(() => ExecuteValueBin6ToggleCommand());
                ValueBin7ToggleCommand = new Command(() => ExecuteValueBin7ToggleCommand());

                // Any property change on the model runs ReloadValue, the same routine the setter
                // calls after writing.
                ConfigurationVariableSusi.PropertyChanged += (sender, e) => ReloadValue();
            }

            /// <summary>
            /// A SUSI row hides the CV31 and CV32 columns and puts the CV's Bank in the CV1021
            /// column.
            /// </summary>
            public bool HasCV31 { get { return false; } }
            public bool HasCV32 { get { return false; } }
            public bool HasCV1021 { get { return true; } }
            public string CV31 { get { return "-"; } }
            public string CV32 { get { return "-"; } }
            public string CV1021 { get { return ConfigurationVariableSusi.Bank.ToString(); } }

            public bool HasValueDecoder { get { return ConfigurationVariableSusi.DecoderValue.HasValue; } }
            public string ValueDecoder
            {
                get
                {
                    if (!HasValueDecoder)
                        return string.Empty;

                    return ConfigurationVariableSusi.DecoderValue.ToString();
                }
            }
            /// <summary>
            /// As in the ordinary row, any pending temporary value counts as a change.
            /// </summary>
            public bool IsChanged { get { return ConfigurationVariableSusi.TemporaryValue.HasValue; } }
            public string Description { get { return ConfigurationVariableSusi.Name; } }
            /// <summary>
            /// Built on each read from the bare index, with no range suffix and no cache.
            /// </summary>
            public string Index { get { return ConfigurationVariableSusi.Index.ToString(); } }

            public ICommand ValueBin0ToggleCommand { get; private set; }
            public ICommand ValueBin1ToggleCommand { get; private set; }
            public ICommand ValueBin2ToggleCommand { get; private set; }
            public ICommand ValueBin3ToggleCommand { get; private set; }
            public ICommand ValueBin4ToggleCommand { get; private set; }
            public ICommand ValueBin5ToggleCommand { get; private set; }
            public ICommand ValueBin6ToggleCommand { get; private set; }
            public ICommand ValueBin7ToggleCommand { get; private set; }

            byte CvValue
            {
                // Loads lazily as in the ordinary row, yielding 0 if the model gives no value.
                get
                {
                    if (!cvValue.HasValue)
                        cvValue = ConfigurationVariableSusi.Value;

                    return cvValue.GetValueOrDefault();
                }
                // This row refreshes its own cache and raises every value view in the setter. It
                // also listens to the model's PropertyChanged for changes made elsewhere.
                set
                {
                    ConfigurationVariableSusi.Value = value;
                    ReloadValue();
                }
            }

            /// <summary>Reading the value back stores what the model actually kept, not the raw value that was passed
            /// in; then every value view is raised.</summary>
            private void ReloadValue()
            {
                cvValue = ConfigurationVariableSusi.Value;
                OnPropertyChanged("ValueDec");
                OnPropertyChanged("ValueHex");
                OnPropertyChanged("ValueBin0");
                OnPropertyChanged("ValueBin1");
                OnPropertyChanged("ValueBin2");
                OnPropertyChanged("ValueBin3");
                OnPropertyChanged("ValueBin4");
                OnPropertyChanged("ValueBin5");
                OnPropertyChanged("ValueBin6");
                OnPropertyChanged("ValueBin7");
            }

            /// <summary>
            /// Same parsing as the ordinary row, so text outside 0 to 255 is ignored; a valid value
            /// goes through the setter, which refreshes the views at once.
            /// </summary>
            public string ValueDec
            {
                get { return CvValue.ToString(); }
                set
                {
                    byte temp = 0;
                    if (byte.TryParse(value, out temp))
                        CvValue = temp;
                }
            }
            /// <summary>
            /// Hex input follows the ordinary row's rules, so 'FF' sets 255 and '100' is ignored as
            /// out of range.
            /// </summary>
            public string ValueHex
            {
                get { return CvValue.ToString("X2"); }
                set
                {
                    byte temp = 0;
                    if (byte.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out temp))
                        CvValue = temp;
                }
            }

            /// <summary>
            /// None of the eight bit views checks a type, so each shows only the true or false
            /// colour, never the disabled one.
            /// </summary>
            public Color ValueBin0
            {
                get
                {
                    if ((CvValue & 0x01) > 0)
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            /// <summary>
            /// Each toggle writes through the setter, which reloads the cache and raises all ten
            /// views; toggling bit 0 on 0x00 gives 0x01.
            /// </summary>
            void ExecuteValueBin0ToggleCommand()
            {
                if ((CvValue & 0x01) > 0)
                    CvValue = (byte)(CvValue & ~0x01);
                else
                    CvValue = (byte)(CvValue | 0x01);
            }

            public Color ValueBin1
            {
                get
                {
                    if ((CvValue & 0x02) > 0)
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            /// <summary>
            /// Toggling bit 1 on 0x03 gives 0x01.
            /// </summary>
            void ExecuteValueBin1ToggleCommand()
            {
                if ((CvValue & 0x02) > 0)
                    CvValue = (byte)(CvValue & ~0x02);
                else
                    CvValue = (byte)(CvValue | 0x02);
            }

            public Color ValueBin2
            {
                get
                {
                    if ((CvValue & 0x04) > 0)
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            /// <summary>
            /// Toggling bit 2 on 0x00 gives 0x04.
            /// </summary>
            void ExecuteValueBin2ToggleCommand()
            {
                if ((CvValue & 0x04) > 0)
                    CvValue = (byte)(CvValue & ~0x04);
                else
                    CvValue = (byte)(CvValue | 0x04);
            }

            public Color ValueBin3
            {
                get
                {
                    if ((CvValue & 0x08) > 0)
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            void ExecuteValueBin3ToggleCommand()
            {
                if ((CvValue & 0x08) > 0)
                    CvValue = (byte)(CvValue & ~0x08);
                else
                    CvValue = (byte)(CvValue | 0x08);
            }

            public Color ValueBin4
            {
                get
                {
                    if ((CvValue & 0x10) > 0)
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            /// <summary>
            /// Toggling bit 4 on 0x1F gives 0x0F.
            /// </summary>
            void ExecuteValueBin4ToggleCommand()
            {
                if ((CvValue & 0x10) > 0)
                    CvValue = (byte)(CvValue & ~0x10);
                else
                    CvValue = (byte)(CvValue | 0x10);
            }

            public Color ValueBin5
            {
                get
                {
                    if ((CvValue & 0x20) > 0)
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            void ExecuteValueBin5ToggleCommand()
            {
                if ((CvValue & 0x20) > 0)
                    CvValue = (byte)(CvValue & ~0x20);
                else
                    CvValue = (byte)(CvValue | 0x20);
            }

            public Color ValueBin6
            {
                get
                {
                    if ((CvValue & 0x40) > 0)
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            /// <summary>
            /// Toggling bit 6 on 0x40 gives 0x00.
            /// </summary>
            void ExecuteValueBin6ToggleCommand()
            {
                if ((CvValue & 0x40) > 0)
                    CvValue = (byte)(CvValue & ~0x40);
                else
                    CvValue = (byte)(CvValue | 0x40);
            }

            public Color ValueBin7
            {
                get
                {
                    if ((CvValue & 0x80) > 0)
                        return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorTrue;
                    return PriteDor.ViewModels.CV.ConfigurationVariableViewModel.CvValueBinColorFalse;
                }
            }
            /// <summary>
            /// Toggling bit 7 on 0x80 gives 0x00, and on 0x7F gives 0xFF.
            /// </summary>
            void ExecuteValueBin7ToggleCommand()
            {
                if ((CvValue & 0x80) > 0)
                    CvValue = (byte)(CvValue & ~0x80);
                else
                    CvValue = (byte)(CvValue | 0x80);
            }
        }

        /// <summary>
        /// Common shape of both row kinds, which lets the one ConfigurationVariables list hold
        /// ordinary and SUSI rows; the Has flags say which of the CV31, CV32 and CV1021 columns a
        /// row fills.
        /// </summary>
        public interface IConfigurationVariableViewModel
        {
            bool HasCV31 { get; }
            string CV31 { get; }
            bool HasCV32 { get; }
            string CV32 { get; }
            bool HasCV1021 { get; }
            string CV1021 { get; }

            /// <summary>
            /// ValueDecoder's text for an unknown value differs by row kind, '-' or empty, so
            /// HasValueDecoder is the flag to test.
            /// </summary>
            bool HasValueDecoder { get; }
            string ValueDecoder { get; }
            bool IsChanged { get; }
            string Description { get; }
            string Index { get; }

            /// <summary>
            /// The only settable members; bit colours change through the toggle commands instead.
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

            /// <summary>
            /// Each command flips one bit of the value; in ordinary rows some of them do nothing,
            /// depending on the CV's type.
            /// </summary>
            ICommand ValueBin0ToggleCommand { get; }
            ICommand ValueBin1ToggleCommand { get; }
            ICommand ValueBin2ToggleCommand { get; }
            ICommand ValueBin3ToggleCommand { get; }
            ICommand ValueBin4ToggleCommand { get; }
            ICommand ValueBin5ToggleCommand { get; }
            ICommand ValueBin6ToggleCommand { get; }
            ICommand ValueBin7ToggleCommand { get; }
        }
    }
}
