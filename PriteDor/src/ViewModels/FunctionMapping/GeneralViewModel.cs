/*
 * Wraps an IFunctionMappings model as a bindable settings page covering three areas: the choice
 * between simple and complex mapping, a light controller's inverted function keys, and four
 * train-bus function-key selections. Runtime type tests on the model (BaseDecoder, ProjectFile,
 * ITrainBusMapping, IFunctionKeys) decide which area has data; areas the model lacks report false,
 * an empty list, "-", string.Empty or null. Picker lists are built lazily into dictionaries keyed
 * by function number with "F{n}: {name}" texts, and each setter matches the chosen text back to a
 * key object of the model. While IsLoaded is true, handlers on the decoder's loco processor or on
 * the project file turn model property names into notifications for the derived display
 * properties. Nested classes provide the On and Off groups of inverted-key switches, and each
 * switch reads and edits the inverted key list directly.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace PriteDor.ViewModels.FunctionMapping
{
    /// <summary>
    /// Every member reads the model through FunctionMapping, and the model's runtime type picks
    /// which branch each property takes.
    /// </summary>
    public class GeneralViewModel : BaseViewModel
    {
        /// <summary>
        /// FunctionMapping to edit
        /// </summary>
        public IFunctionMappings FunctionMapping { get; private set; }

        public GeneralViewModel(IFunctionMappings functionMapping)
        {
            FunctionMapping = functionMapping;
            // The title joins two translated texts as "<function mapping title> - <general menu
            // label>".
            this.Title = String.Format("{0} - {1}", Translation.GetTranslation("title.functionMapping"), Translation.GetTranslation("menu.functionMappingGeneral"));
        }

        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                base.IsLoaded = value;
                // The handlers are attached on true and detached on false, so they are active only
                // while the page is loaded. Two true assignments without a false in between attach
                // a handler twice, and each model change then raises its notifications twice.
                if (value)
                {
                    // A decoder is watched through its loco processor, because that object raises
                    // the inverted-key changes. A model of any other type gets no handler.
                    if (FunctionMapping is BaseDecoder)
                    {
                        (FunctionMapping as BaseDecoder).LocoProcessor.PropertyChanged += LocoProcessor_PropertyChanged;
                    }
                    // A project file raises its own events for both the inverted keys and the
                    // train-bus keys.
                    if (FunctionMapping is ProjectFile)
                    {
                        (FunctionMapping as ProjectFile).PropertyChanged += ProjectFile_PropertyChanged;
                    }
                }
                else
                {
                    // Detaching uses the same type tests and handlers as attaching, so the -=
                    // finds the delegate that += added.
                    if (FunctionMapping is BaseDecoder)
                    {
                        (FunctionMapping as BaseDecoder).LocoProcessor.PropertyChanged -= LocoProcessor_PropertyChanged;
                    }
                    if (FunctionMapping is ProjectFile)
                    {
                        (FunctionMapping as ProjectFile).PropertyChanged -= ProjectFile_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Translates project-file property names into the view-model properties that display them,
        /// so bindings to derived texts refresh when the file changes.
        /// </summary>
        private void ProjectFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The project file's inverted-key list only feeds the summary text. The individual
            // switches are not notified from here.
            if (e.PropertyName.Equals("LocoProcessorInvertedFunctionKeys"))
            {
                OnPropertyChanged("LightControllerInvertedFunctionKeysString");
            }
            if (e.PropertyName.Equals("TrainBusMappingAlternativeFunctionKey1"))
            {
                OnPropertyChanged("TrainBusMappingAlternativeFunctionKey1Value");
            }
            if (e.PropertyName.Equals("TrainBusMappingAlternativeFunctionKey2"))
            {
                OnPropertyChanged("TrainBusMappingAlternativeFunctionKey2Value");
            }
            if (e.PropertyName.Equals("TrainBusMappingHead1OffFunctionKey"))
            {
                OnPropertyChanged("TrainBusMappingHead1OffFunctionKeyValue");
            }
            if (e.PropertyName.Equals("TrainBusMappingHead2OffFunctionKey"))
            {
                // Clearing the head-1 cache makes InitTrainBusMappingHead1OffFunctionKeyValues
                // rebuild it on the next read. Both head-2 properties are re-raised so the bound
                // picker reloads.
                trainBusMappingHead1OffFunctionKeyValues = null;
                OnPropertyChanged("TrainBusMappingHead2OffFunctionKeyValues");
                OnPropertyChanged("TrainBusMappingHead2OffFunctionKeyValue");
            }
        }

        /// <summary>
        /// A change of the processor's inverted keys re-raises only the summary text. The item
        /// switches refresh through LightControllerInvertedFunctionKeysIsExpanded.
        /// </summary>
        private void LocoProcessor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("InvertedFunctionKeys"))
            {
                OnPropertyChanged("LightControllerInvertedFunctionKeysString");
            }
        }

        /// <summary>
        /// Uses the same name mapping as the train-bus part of ProjectFile_PropertyChanged,
        /// including the cache reset on a head-2 change.
        /// </summary>
        private void TrainBusController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("TrainBusMappingAlternativeFunctionKey1"))
            {
                OnPropertyChanged("TrainBusMappingAlternativeFunctionKey1Value");
            }
            if (e.PropertyName.Equals("TrainBusMappingAlternativeFunctionKey2"))
            {
                OnPropertyChanged("TrainBusMappingAlternativeFunctionKey2Value");
            }
            if (e.PropertyName.Equals("TrainBusMappingHead1OffFunctionKey"))
            {
                OnPropertyChanged("TrainBusMappingHead1OffFunctionKeyValue");
            }
            if (e.PropertyName.Equals("TrainBusMappingHead2OffFunctionKey"))
            {
                // Same reset as in the project-file handler: the head-1 list is rebuilt on its
                // next read.
                trainBusMappingHead1OffFunctionKeyValues = null;
                OnPropertyChanged("TrainBusMappingHead2OffFunctionKeyValues");
                OnPropertyChanged("TrainBusMappingHead2OffFunctionKeyValue");
            }
        }

        /// <summary>
        /// Shows or hides the mode choice. This class raises no change notification for it, so a
        /// binding reads it when it attaches.
        /// </summary>
        public bool IsComplexMappingVisible
        {
            get
            {
                return FunctionMapping.IsComplexMappingSupported;
            }
        }

        /// <summary>
        /// The two mode properties are complements of the single model flag
        /// IsComplexMappingEnabled.
        /// </summary>
        public bool IsSimpleMappingEnabled
        {
            get
            {
                return !FunctionMapping.IsComplexMappingEnabled;
            }
            set
            {
                // Only true is acted on, and it switches the model to simple mapping. False
                // changes nothing, yet all three notifications still fire, so a bound control
                // returns to the model's state.
                if (value)
                {
                    FunctionMapping.IsComplexMappingEnabled = false;
                    // MainPage must be a NavigationPage, otherwise the as-cast yields null and
                    // reading CurrentPage throws. The menu is refreshed only when the master page
                    // is on top, so its entries follow the new mode.
                    if ((Application.Current.MainPage as NavigationPage).CurrentPage is MasterPage)
                    {
                        ((Application.Current.MainPage as NavigationPage).CurrentPage as MasterPage).ViewModel.RefreshMenu();
                    }
                }
                // The CV property is re-raised too, because IsComplexMappingEnabledCv builds a new
                // wrapper on each read.
                OnPropertyChanged("IsSimpleMappingEnabled");
                OnPropertyChanged("IsComplexMappingEnabled");
                OnPropertyChanged("IsComplexMappingEnabledCv");
            }
        }

        /// <summary>
        /// Mirrors IsSimpleMappingEnabled: true turns complex mapping on, while false only raises
        /// the notifications.
        /// </summary>
        public bool IsComplexMappingEnabled
        {
            get
            {
                return FunctionMapping.IsComplexMappingEnabled;
            }
            set
            {
                if (value)
                {
                    FunctionMapping.IsComplexMappingEnabled = value;
                    // The same NavigationPage requirement and menu refresh apply as in
                    // IsSimpleMappingEnabled.
                    if ((Application.Current.MainPage as NavigationPage).CurrentPage is MasterPage)
                    {
                        ((Application.Current.MainPage as NavigationPage).CurrentPage as MasterPage).ViewModel.RefreshMenu();
                    }
                }
                OnPropertyChanged("IsSimpleMappingEnabled");
                OnPropertyChanged("IsComplexMappingEnabled");
                OnPropertyChanged("IsComplexMappingEnabledCv");
            }
        }

        /// <summary>
        /// Each read creates a fresh ConfigurationVariableViewModel around the model's CV.
        /// </summary>
        public ConfigurationVariableViewModel IsComplexMappingEnabledCv
        {
            get
            {
                return new ConfigurationVariableViewModel(FunctionMapping.IsComplexMappingEnabledCv);
            }
        }

        /// <summary>
        /// If Inverted FunctionKeys are supported in the light controller
        /// </summary>
        public bool HasLightControllerInvertedFunctionKeys
        {
            get
            {
                // A decoder answers from its own loco processor.
                if (FunctionMapping is BaseDecoder)
                {
                    return (FunctionMapping as BaseDecoder).LocoProcessor.HasInvertedFunctionKeys;
                }
                // A project file answers from its DecoderInternal, but only when that object is a
                // BaseDecoder. Every other case yields false.
                return FunctionMapping is ProjectFile && ((FunctionMapping as ProjectFile).DecoderInternal is BaseDecoder && ((FunctionMapping as ProjectFile).DecoderInternal as BaseDecoder).LocoProcessor.HasInvertedFunctionKeys);
            }
        }

        /// <summary>
        /// Represents the Inverted FunctionKeys settings in a readable format
        /// </summary>
        public string LightControllerInvertedFunctionKeysString
        {
            get
            {
                // Walks the On group and then the Off group, and writes one line for each active
                // item. For example, an active On item for key 3 named Horn gives "F3 <on label>:
                // Horn". When nothing is active the result is an empty string.
                StringBuilder stringBuilder = new StringBuilder();
                // Reading the group property here builds the groups on first use.
                for (int i = 0; i < LightControllerInvertedFunctionKeyGroups.Length; i++)
                {
                    for (int j = 0; j < LightControllerInvertedFunctionKeyGroups[i].Items.Count; j++)
                    {
                        if (LightControllerInvertedFunctionKeyGroups[i].Items[j].IsActive)
                        {
                            // Each AppendLine ends with a line break, so the last line also ends
                            // with one.
                            stringBuilder.AppendLine(String.Format("F{0} {1}: {2}", LightControllerInvertedFunctionKeyGroups[i].Items[j].FunctionKey.Number, LightControllerInvertedFunctionKeyGroups[i].Items[j].StateString, LightControllerInvertedFunctionKeyGroups[i].Items[j].FunctionKey.Name));
                        }
                    }
                }
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// The section starts collapsed.
        /// </summary>
        bool lightControllerInvertedFunctionKeysIsExpanded = false;
        /// <summary>
        /// If the Detail Part is expanded or not - necessary for Andriod
        /// </summary>
        public bool LightControllerInvertedFunctionKeysIsExpanded
        {
            get
            {
                return lightControllerInvertedFunctionKeysIsExpanded;
            }
            set
            {
                // SetProperty stores the field and notifies. The negated companion property has no
                // field of its own, so it is notified by hand.
                SetProperty(ref lightControllerInvertedFunctionKeysIsExpanded, value);
                OnPropertyChanged("LightControllerInvertedFunctionKeysIsNotExpanded");
                // Expanding re-raises IsActive on every item, so each switch re-reads the inverted
                // key list when the section opens. Collapsing triggers no refresh.
                if (value)
                {
                    for (int i = 0; i < LightControllerInvertedFunctionKeyGroups.Length; i++)
                    {
                        for (int j = 0; j < LightControllerInvertedFunctionKeyGroups[i].Items.Count; j++)
                        {
                            LightControllerInvertedFunctionKeyGroups[i].Items[j].OnPropertyChanged("IsActive");
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Inverted of LightControllerInvertedFunctionKeysIsExpanded
        /// </summary>
        public bool LightControllerInvertedFunctionKeysIsNotExpanded
        {
            get
            {
                return !lightControllerInvertedFunctionKeysIsExpanded;
            }
        }

        /// <summary>
        /// Cache for the two groups. It is filled on the first read and never reset in this class.
        /// </summary>
        GeneralViewModel.LightControllerInvertedFunctionKeyGroupViewModel[] lightControllerInvertedFunctionKeyGroups = null;
        /// <summary>
        /// All FunctionKeys to map (True and False)
        /// </summary>
        public GeneralViewModel.LightControllerInvertedFunctionKeyGroupViewModel[] LightControllerInvertedFunctionKeyGroups
        {
            get
            {
                // Built once, so the items reflect the function keys the model returned at that
                // first read.
                if (lightControllerInvertedFunctionKeyGroups == null)
                {
                    //True
                    GeneralViewModel.LightControllerInvertedFunctionKeyGroupViewModel trueGroup = new GeneralViewModel.LightControllerInvertedFunctionKeyGroupViewModel();
                    trueGroup.Title = Translation.GetTranslation("label.on");
                    //False
                    GeneralViewModel.LightControllerInvertedFunctionKeyGroupViewModel falseGroup = new GeneralViewModel.LightControllerInvertedFunctionKeyGroupViewModel();
                    falseGroup.Title = Translation.GetTranslation("label.off");
                    // Both groups are always created, so the array has two entries even when the
                    // model has no inverted keys or no key list; the groups then stay empty.
                    if (HasLightControllerInvertedFunctionKeys && FunctionMapping is IFunctionKeys)
                    {
                        IFunctionKey[] functionKeys = (FunctionMapping as IFunctionKeys).GetFunctionKeys();
                        // Decoder items are bound to the loco processor and project-file items to
                        // the project file. IsActive later reads whichever of the two is set.
                        if (FunctionMapping is BaseDecoder)
                        {
                            //True
                            for (int i = 0; i < functionKeys.Length; i++)
                            {
                                // Only keys numbered below 32 get items. For example, keys F0 to
                                // F28 give 29 items in each group, 58 in all, while keys 32 and
                                // above are left out of both groups.
                                if (functionKeys[i].Number < 32)
                                {
                                    trueGroup.Items.Add(new GeneralViewModel.LightControllerInvertedFunctionKeyViewModel((FunctionMapping as BaseDecoder).LocoProcessor, functionKeys[i], true));
                                }
                            }
                            //False
                            for (int i = 0; i < functionKeys.Length; i++)
                            {
                                if (functionKeys[i].Number < 32)
                                {
                                    falseGroup.Items.Add(new GeneralViewModel.LightControllerInvertedFunctionKeyViewModel((FunctionMapping as BaseDecoder).LocoProcessor, functionKeys[i], false));
                                }
                            }
                        }
                        else if (FunctionMapping is ProjectFile)
                        {
                            // The project-file branch applies the same below-32 filter to the same
                            // key list, but binds each item to the project file.
                            for (int i = 0; i < functionKeys.Length; i++)
                            {
                                if (functionKeys[i].Number < 32)
                                {
                                    trueGroup.Items.Add(new GeneralViewModel.LightControllerInvertedFunctionKeyViewModel(FunctionMapping as ProjectFile, functionKeys[i], true));
                                }
                            }
                            for (int i = 0; i < functionKeys.Length; i++)
                            {
                                if (functionKeys[i].Number < 32)
                                {
                                    falseGroup.Items.Add(new GeneralViewModel.LightControllerInvertedFunctionKeyViewModel(FunctionMapping as ProjectFile, functionKeys[i], false));
                                }
                            }
                        }
                    }
                    // The On group comes first and the Off group second. The summary text prints
                    // its lines in this order.
                    lightControllerInvertedFunctionKeyGroups = new GeneralViewModel.LightControllerInvertedFunctionKeyGroupViewModel[] { trueGroup, falseGroup };
                }
                return lightControllerInvertedFunctionKeyGroups;
            }
        }

        /// <summary>
        /// The CV used for the Inverted FunctionKeys of the light controller
        /// </summary>
        public ConfigurationVariableViewModel LightControllerInvertedFunctionKeyCvs
        {
            get
            {
                // Uses the same type tests as HasLightControllerInvertedFunctionKeys, and creates
                // a new wrapper on each read.
                if (FunctionMapping is BaseDecoder)
                {
                    return new ConfigurationVariableViewModel((FunctionMapping as BaseDecoder).LocoProcessor.InvertedFunctionKeysCv);
                }
                else if (FunctionMapping is ProjectFile && (FunctionMapping as ProjectFile).DecoderInternal is BaseDecoder)
                {
                    return new ConfigurationVariableViewModel(((FunctionMapping as ProjectFile).DecoderInternal as BaseDecoder).LocoProcessor.InvertedFunctionKeysCv);
                }
                // No CV can be shown when neither a decoder nor a project file with a BaseDecoder
                // is present.
                return null;
            }
        }

        /// <summary>
        /// If TrainBusMappingAlternativeFunctionKey are supported for the train bus mapping of the decoder
        /// </summary>
        public bool HasTrainBusMappingAlternativeFunctionKeys
        {
            get
            {
                // A model that does not implement ITrainBusMapping reports false. Both
                // alternative-key pickers then hold only "-", and their CV properties return null.
                if (FunctionMapping is ITrainBusMapping)
                {
                    return (FunctionMapping as ITrainBusMapping).HasTrainBusMappingAlternativeFunctionKeys;
                }
                return false;
            }
        }

        /// <summary>
        /// Lazily fills the key-1 cache, which maps each function number to its display text.
        /// </summary>
        void InitTrainBusMappingAlternativeFunctionKey1Values()
        {
            if (trainBusMappingAlternativeFunctionKey1Values == null)
            {
                trainBusMappingAlternativeFunctionKey1Values = new Dictionary<byte, string>();
                // The byte.MaxValue entry "-" is added first and stands for no key. It exists even
                // when the feature is unsupported, so the picker always has at least this item.
                trainBusMappingAlternativeFunctionKey1Values.Add(byte.MaxValue, "-");
                // Without support the list stays at the single "-" entry.
                if (HasTrainBusMappingAlternativeFunctionKeys)
                {
                    IFunctionKey[] functionKeys = (FunctionMapping as ITrainBusMapping).GetTrainBusMappingAlternativeFunctionKey1PossibleFunctionKeys();
                    // A null candidate list from the model also leaves only the "-" entry.
                    if (functionKeys != null)
                    {
                        for (int i = 0; i < functionKeys.Length; i++)
                        {
                            // Dictionary.Add throws ArgumentException if two candidates share a
                            // number, or if a candidate's number equals byte.MaxValue, because
                            // that slot already holds "-".
                            trainBusMappingAlternativeFunctionKey1Values.Add(functionKeys[i].Number, String.Format("F{0}: {1}", functionKeys[i].Number, functionKeys[i].Name));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This cache is never cleared in this class.
        /// </summary>
        Dictionary<byte, string> trainBusMappingAlternativeFunctionKey1Values = null;
        /// <summary>
        /// The possible FunctionKeys from the TrainBusMappingAlternativeFunctionKey1
        /// </summary>
        public string[] TrainBusMappingAlternativeFunctionKey1Values
        {
            get
            {
                InitTrainBusMappingAlternativeFunctionKey1Values();
                // Returns the display texts for the picker as a new array on each read.
                return trainBusMappingAlternativeFunctionKey1Values.Values.ToArray();
            }
        }

        /// <summary>
        /// The selected FunctionKeys from the TrainBusMappingAlternativeFunctionKey1
        /// </summary>
        public string TrainBusMappingAlternativeFunctionKey1Value
        {
            get
            {
                // Builds the cache first, then maps the model's current key to its text by number.
                InitTrainBusMappingAlternativeFunctionKey1Values();
                if (HasTrainBusMappingAlternativeFunctionKeys)
                {
                    IFunctionKey functionKey = (FunctionMapping as ITrainBusMapping).TrainBusMappingAlternativeFunctionKey1;
                    // A null key, or a key whose number is not in the list, falls through to "-".
                    if (functionKey != null && trainBusMappingAlternativeFunctionKey1Values.ContainsKey(functionKey.Number))
                    {
                        return trainBusMappingAlternativeFunctionKey1Values[functionKey.Number];
                    }
                }
                // "-" is the same text as the placeholder entry, so the picker shows the no-key
                // item.
                return "-";
            }
            set
            {
                // The model is written only after loading, so a value that a binding pushes during
                // page setup leaves the model unchanged.
                if (IsLoaded)
                {
                    if (HasTrainBusMappingAlternativeFunctionKeys)
                    {
                        bool found = false;
                        // The candidates are fetched again from the model rather than read from
                        // the cache.
                        IFunctionKey[] functionKeys = (FunctionMapping as ITrainBusMapping).GetTrainBusMappingAlternativeFunctionKey1PossibleFunctionKeys();
                        for (int i = 0; i < functionKeys.Length; i++)
                        {
                            // The chosen text is matched against the same "F{n}: {name}" format
                            // the list was built with. For example, "F5: Horn" selects key 5 named
                            // Horn, and the first match wins.
                            if (String.Format("F{0}: {1}", functionKeys[i].Number, functionKeys[i].Name).Equals(value))
                            {
                                (FunctionMapping as ITrainBusMapping).TrainBusMappingAlternativeFunctionKey1 = functionKeys[i];
                                found = true;
                                break;
                            }
                        }
                        // Any text that matches no candidate, "-" included, clears the selection
                        // to null.
                        if (!found)
                        {
                            (FunctionMapping as ITrainBusMapping).TrainBusMappingAlternativeFunctionKey1 = null;
                        }
                    }
                }
                // Raised even when nothing was written, so the picker returns to the model's
                // actual value.
                OnPropertyChanged("TrainBusMappingAlternativeFunctionKey1Value");
            }
        }

        /// <summary>
        /// The CV of the TrainBusMappingAlternativeFunctionKey1
        /// </summary>
        public ConfigurationVariableViewModel TrainBusMappingAlternativeFunctionKey1Cv
        {
            get
            {
                // Returns null when the feature is unsupported, otherwise a new wrapper on each
                // read.
                if (HasTrainBusMappingAlternativeFunctionKeys)
                {
                    return new ConfigurationVariableViewModel((FunctionMapping as ITrainBusMapping).TrainBusMappingAlternativeFunctionKey1Cv);
                }
                return null;
            }
        }

        /// <summary>
        /// Builds the key-2 cache the same way as InitTrainBusMappingAlternativeFunctionKey1Values,
        /// from the key-2 candidates.
        /// </summary>
        void InitTrainBusMappingAlternativeFunctionKey2Values()
        {
            if (trainBusMappingAlternativeFunctionKey2Values == null)
            {
                trainBusMappingAlternativeFunctionKey2Values = new Dictionary<byte, string>();
                // The same "-" placeholder under byte.MaxValue applies, with the same
                // duplicate-number rule.
                trainBusMappingAlternativeFunctionKey2Values.Add(byte.MaxValue, "-");
                if (HasTrainBusMappingAlternativeFunctionKeys)
                {
                    IFunctionKey[] functionKeys = (FunctionMapping as ITrainBusMapping).GetTrainBusMappingAlternativeFunctionKey2PossibleFunctionKeys();
                    if (functionKeys != null)
                    {
                        for (int i = 0; i < functionKeys.Length; i++)
                        {
                            trainBusMappingAlternativeFunctionKey2Values.Add(functionKeys[i].Number, String.Format("F{0}: {1}", functionKeys[i].Number, functionKeys[i].Name));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This cache is never cleared in this class either.
        /// </summary>
        Dictionary<byte, string> trainBusMappingAlternativeFunctionKey2Values = null;
        /// <summary>
        /// The possible FunctionKeys from the TrainBusMappingAlternativeFunctionKey2
        /// </summary>
        public string[] TrainBusMappingAlternativeFunctionKey2Values
        {
            get
            {
                InitTrainBusMappingAlternativeFunctionKey2Values();
                // Returns a new array on each read.
                return trainBusMappingAlternativeFunctionKey2Values.Values.ToArray();
            }
        }

        /// <summary>
        /// The selected FunctionKeys from the TrainBusMappingAlternativeFunctionKey2
        /// </summary>
        public string TrainBusMappingAlternativeFunctionKey2Value
        {
            get
            {
                // Like the key-1 getter, a null or unlisted key shows "-".
                InitTrainBusMappingAlternativeFunctionKey2Values();
                if (HasTrainBusMappingAlternativeFunctionKeys)
                {
                    IFunctionKey functionKey = (FunctionMapping as ITrainBusMapping).TrainBusMappingAlternativeFunctionKey2;
                    if (functionKey != null && trainBusMappingAlternativeFunctionKey2Values.ContainsKey(functionKey.Number))
                    {
                        return trainBusMappingAlternativeFunctionKey2Values[functionKey.Number];
                    }
                }
                return "-";
            }
            set
            {
                // The same load guard as the key-1 setter keeps binding pushes during setup out of
                // the model.
                if (IsLoaded)
                {
                    if (HasTrainBusMappingAlternativeFunctionKeys)
                    {
                        bool found = false;
                        // Uses the same text matching as the key-1 setter, against the key-2
                        // candidates. Unmatched text sets the key to null.
                        IFunctionKey[] functionKeys = (FunctionMapping as ITrainBusMapping).GetTrainBusMappingAlternativeFunctionKey2PossibleFunctionKeys();
                        for (int i = 0; i < functionKeys.Length; i++)
                        {
                            if (String.Format("F{0}: {1}", functionKeys[i].Number, functionKeys[i].Name).Equals(value))
                            {
                                (FunctionMapping as ITrainBusMapping).TrainBusMappingAlternativeFunctionKey2 = functionKeys[i];
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            (FunctionMapping as ITrainBusMapping).TrainBusMappingAlternativeFunctionKey2 = null;
                        }
                    }
                }
                // Always raised, so the picker shows the model's value again.
                OnPropertyChanged("TrainBusMappingAlternativeFunctionKey2Value");
            }
        }

        /// <summary>
        /// The CV of the TrainBusMappingAlternativeFunctionKey2
        /// </summary>
        public ConfigurationVariableViewModel TrainBusMappingAlternativeFunctionKey2Cv
        {
            get
            {
                // Null without support, otherwise a new wrapper on each read.
                if (HasTrainBusMappingAlternativeFunctionKeys)
                {
                    return new ConfigurationVariableViewModel((FunctionMapping as ITrainBusMapping).TrainBusMappingAlternativeFunctionKey2Cv);
                }
                return null;
            }
        }


        /// <summary>
        /// If TrainBusMappingHeadsOffFunctionKeys are supported for the train bus mapping of the decoder
        /// </summary>
        public bool HasTrainBusMappingHeadsOffFunctionKeys
        {
            get
            {
                // A model without ITrainBusMapping reports false, which leaves both head pickers
                // empty.
                if (FunctionMapping is ITrainBusMapping)
                {
                    return (FunctionMapping as ITrainBusMapping).HasTrainBusMappingHeadsOffFunctionKeys;
                }
                return false;
            }
        }

        /// <summary>
        /// Builds the head-1 cache. Unlike the alternative-key lists it has no "-" entry, so the
        /// picker offers only real keys.
        /// </summary>
        void InitTrainBusMappingHead1OffFunctionKeyValues()
        {
            if (trainBusMappingHead1OffFunctionKeyValues == null)
            {
                // Without support the dictionary stays empty, and its picker has no items.
                trainBusMappingHead1OffFunctionKeyValues = new Dictionary<byte, string>();
                if (HasTrainBusMappingHeadsOffFunctionKeys)
                {
                    IFunctionKey[] functionKeys = (FunctionMapping as ITrainBusMapping).GetTrainBusMappingHead1OffPossibleFunctionKeys();
                    for (int i = 0; i < functionKeys.Length; i++)
                    {
                        // Dictionary.Add throws ArgumentException if two candidates share a
                        // function number.
                        trainBusMappingHead1OffFunctionKeyValues.Add(functionKeys[i].Number, String.Format("F{0}: {1}", functionKeys[i].Number, functionKeys[i].Name));
                    }
                }
            }
        }

        /// <summary>
        /// The property-changed handlers set this cache to null when the head-2 key changes, which
        /// forces a rebuild on the next read.
        /// </summary>
        Dictionary<byte, string> trainBusMappingHead1OffFunctionKeyValues = null;
        /// <summary>
        /// The possible FunctionKeys from the alternative train bus controlled by head1 off
        /// </summary>
        public string[] TrainBusMappingHead1OffFunctionKeyValues
        {
            get
            {
                InitTrainBusMappingHead1OffFunctionKeyValues();
                // Returns a new array on each read.
                return trainBusMappingHead1OffFunctionKeyValues.Values.ToArray();
            }
        }

        /// <summary>
        /// The selected FunctionKeys from the alternative train bus controlled by head1 off
        /// </summary>
        public string TrainBusMappingHead1OffFunctionKeyValue
        {
            get
            {
                // Builds the cache first, then maps the current key to its text by number.
                InitTrainBusMappingHead1OffFunctionKeyValues();
                if (HasTrainBusMappingHeadsOffFunctionKeys)
                {
                    IFunctionKey functionKey = (FunctionMapping as ITrainBusMapping).TrainBusMappingHead1OffFunctionKey;
                    if (functionKey != null && trainBusMappingHead1OffFunctionKeyValues.ContainsKey(functionKey.Number))
                    {
                        return trainBusMappingHead1OffFunctionKeyValues[functionKey.Number];
                    }
                }
                // Returns string.Empty rather than "-", because this list has no placeholder
                // entry.
                return string.Empty;
            }
            set
            {
                // Uses the same load guard and text matching as the alternative-key setters. Any
                // text that matches no candidate sets the head-1 key to null.
                if (IsLoaded)
                {
                    if (HasTrainBusMappingHeadsOffFunctionKeys)
                    {
                        bool found = false;
                        IFunctionKey[] functionKeys = (FunctionMapping as ITrainBusMapping).GetTrainBusMappingHead1OffPossibleFunctionKeys();
                        for (int i = 0; i < functionKeys.Length; i++)
                        {
                            // Comparing with the list's "F{n}: {name}" format maps the picker text
                            // back to the key object.
                            if (String.Format("F{0}: {1}", functionKeys[i].Number, functionKeys[i].Name).Equals(value))
                            {
                                (FunctionMapping as ITrainBusMapping).TrainBusMappingHead1OffFunctionKey = functionKeys[i];
                                found = true;
                                break;
                            }
                        }
                        // Unmatched text, for example an empty selection, clears the key.
                        if (!found)
                        {
                            (FunctionMapping as ITrainBusMapping).TrainBusMappingHead1OffFunctionKey = null;
                        }
                    }
                }
                // Always raised, so the picker shows the model's value again.
                OnPropertyChanged("TrainBusMappingHead1OffFunctionKeyValue");
            }
        }

        /// <summary>
        /// The CV of the alternative train bus controlled by head1 off
        /// </summary>
        public ConfigurationVariableViewModel TrainBusMappingHead1OffFunctionKeyCv
        {
            get
            {
                // Null without support, otherwise a new wrapper on each read.
                if (HasTrainBusMappingHeadsOffFunctionKeys)
                {
                    return new ConfigurationVariableViewModel((FunctionMapping as ITrainBusMapping).TrainBusMappingHead1OffFunctionKeyCv);
                }
                return null;
            }
        }

        /// <summary>
        /// Built the same way as the head-1 list, from the head-2 candidates and without a
        /// placeholder. The handlers re-raise this list's property but do not clear this cache.
        /// </summary>
        void InitTrainBusMappingHead2OffFunctionKeyValues()
        {
            if (trainBusMappingHead2OffFunctionKeyValues == null)
            {
                trainBusMappingHead2OffFunctionKeyValues = new Dictionary<byte, string>();
                if (HasTrainBusMappingHeadsOffFunctionKeys)
                {
                    IFunctionKey[] functionKeys = (FunctionMapping as ITrainBusMapping).GetTrainBusMappingHead2OffPossibleFunctionKeys();
                    for (int i = 0; i < functionKeys.Length; i++)
                    {
                        // A duplicate function number among the candidates makes Add throw.
                        trainBusMappingHead2OffFunctionKeyValues.Add(functionKeys[i].Number, String.Format("F{0}: {1}", functionKeys[i].Number, functionKeys[i].Name));
                    }
                }
            }
        }

        /// <summary>
        /// This cache is built on first read and is not reset in this class.
        /// </summary>
        Dictionary<byte, string> trainBusMappingHead2OffFunctionKeyValues = null;
        /// <summary>
        /// The possible FunctionKeys from the alternative train bus controlled by head2 off
        /// </summary>
        public string[] TrainBusMappingHead2OffFunctionKeyValues
        {
            get
            {
                InitTrainBusMappingHead2OffFunctionKeyValues();
                // Returns a new array on each read.
                return trainBusMappingHead2OffFunctionKeyValues.Values.ToArray();
            }
        }

        /// <summary>
        /// The selected FunctionKeys from the alternative train bus controlled by head2 off
        /// </summary>
        public string TrainBusMappingHead2OffFunctionKeyValue
        {
            get
            {
                // Builds the cache first. Like head 1, no key or an unlisted key gives
                // string.Empty.
                InitTrainBusMappingHead2OffFunctionKeyValues();
                if (HasTrainBusMappingHeadsOffFunctionKeys)
                {
                    IFunctionKey functionKey = (FunctionMapping as ITrainBusMapping).TrainBusMappingHead2OffFunctionKey;
                    if (functionKey != null && trainBusMappingHead2OffFunctionKeyValues.ContainsKey(functionKey.Number))
                    {
                        return trainBusMappingHead2OffFunctionKeyValues[functionKey.Number];
                    }
                }
                // string.Empty is returned because the list has no entry for "no key".
                return string.Empty;
            }
            set
            {
                if (IsLoaded)
                {
                    if (HasTrainBusMappingHeadsOffFunctionKeys)
                    {
                        bool found = false;
                        // Matches the picker text against the head-2 candidates. No match sets the
                        // key to null.
                        IFunctionKey[] functionKeys = (FunctionMapping as ITrainBusMapping).GetTrainBusMappingHead2OffPossibleFunctionKeys();
                        for (int i = 0; i < functionKeys.Length; i++)
                        {
                            if (String.Format("F{0}: {1}", functionKeys[i].Number, functionKeys[i].Name).Equals(value))
                            {
                                (FunctionMapping as ITrainBusMapping).TrainBusMappingHead2OffFunctionKey = functionKeys[i];
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            (FunctionMapping as ITrainBusMapping).TrainBusMappingHead2OffFunctionKey = null;
                        }
                    }
                }
                // Always raised, so the picker returns to the model's value.
                OnPropertyChanged("TrainBusMappingHead2OffFunctionKeyValue");
            }
        }

        /// <summary>
        /// The CV of the alternative train bus controlled by head2 off
        /// </summary>
        public ConfigurationVariableViewModel TrainBusMappingHead2OffFunctionKeyCv
        {
            get
            {
                // Null without support, otherwise a new wrapper on each read.
                if (HasTrainBusMappingHeadsOffFunctionKeys)
                {
                    return new ConfigurationVariableViewModel((FunctionMapping as ITrainBusMapping).TrainBusMappingHead2OffFunctionKeyCv);
                }
                return null;
            }
        }

        /// <summary>
        /// A group in the LightControllerInvertedFunctionKeys list
        /// </summary>
        public class LightControllerInvertedFunctionKeyGroupViewModel : BaseViewModel
        {
            /// <summary>
            /// Filled once by LightControllerInvertedFunctionKeyGroups and not changed afterwards
            /// in this class.
            /// </summary>
            public ObservableCollection<LightControllerInvertedFunctionKeyViewModel> Items { get; } = new ObservableCollection<LightControllerInvertedFunctionKeyViewModel>();

            public LightControllerInvertedFunctionKeyGroupViewModel()
            {
                // Every group is created already loaded.
                IsLoaded = true;
            }
        }

        /// <summary>
        /// An item in the LightControllerInvertedFunctionKeys group
        /// </summary>
        public class LightControllerInvertedFunctionKeyViewModel : BaseViewModel
        {
            /// <summary>
            /// LocoProcessor holding the inverted FunctionKeys
            /// </summary>
            public SolderaLocoProcessor LocoProcessor { get; }

            /// <summary>
            /// ProjectFile holding the inverted FunctionKeys
            /// </summary>
            public ProjectFile ProjectFile { get; }

            /// <summary>
            /// The key this switch stands for. IsActive compares it by Number, not by reference.
            /// </summary>
            public IFunctionKey FunctionKey { get; }

            /// <summary>
            /// State of the function
            /// false = Off
            /// true = On
            /// </summary>
            public bool State { get; }

            /// <summary>
            /// Decoder form: only LocoProcessor is set, and ProjectFile stays null.
            /// </summary>
            public LightControllerInvertedFunctionKeyViewModel(SolderaLocoProcessor locoProcessor, IFunctionKey functionKey, bool state)
            {
                LocoProcessor = locoProcessor;
                FunctionKey = functionKey;
                State = state;
                // The title reads, for example, "F3 Horn" for key 3 named Horn.
                Title = String.Format("F{0} {1}", FunctionKey.Number, FunctionKey.Name);
                IsLoaded = true;
            }

            /// <summary>
            /// Project-file form: only ProjectFile is set, and LocoProcessor stays null.
            /// </summary>
            public LightControllerInvertedFunctionKeyViewModel(ProjectFile projectFile, IFunctionKey functionKey, bool state)
            {
                ProjectFile = projectFile;
                FunctionKey = functionKey;
                State = state;
                Title = String.Format("F{0} {1}", FunctionKey.Number, FunctionKey.Name);
                // Every item is created already loaded.
                IsLoaded = true;
            }

            /// <summary>
            /// Gives the translated On or Off label of the group this item belongs to. It is used
            /// in the summary lines.
            /// </summary>
            public string StateString
            {
                get
                {
                    // Uses the same translation keys as the group titles, so item and group labels
                    // agree.
                    return Translation.GetTranslation(State ? "label.on" : "label.off");
                }
            }

            /// <summary>
            /// If this InvertedFunctionKey should be active or not.
            /// All on Value = true and off on Value = false combinations
            /// </summary>
            public bool IsActive
            {
                // Returns true when the inverted key list holds an entry with this item's state
                // and the same function number. An On entry and an Off entry for the same key make
                // both of its items active.
                get
                {
                    // The LocoProcessor branch is checked first. With neither source set, the item
                    // is inactive.
                    if (LocoProcessor != null)
                    {
                        for (int i = 0; i < LocoProcessor.InvertedFunctionKeys.Count; i++)
                        {
                            if (LocoProcessor.InvertedFunctionKeys[i].Value == State)
                            {
                                if (LocoProcessor.InvertedFunctionKeys[i].Key.Number == FunctionKey.Number)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else if (ProjectFile != null)
                    {
                        for (int i = 0; i < ProjectFile.LocoProcessorInvertedFunctionKeys.Length; i++)
                        {
                            // Same test on the project file's array: the state must equal this
                            // item's state and the number must match.
                            if (ProjectFile.LocoProcessorInvertedFunctionKeys[i].Value == State && ProjectFile.LocoProcessorInvertedFunctionKeys[i].Key.Number == FunctionKey.Number)
                            {
                                return true;
                            }
                        }
                    }
                    // Reached when no entry matches or no source is set.
                    return false;
                }
                set
                {
                    // For a loco processor, at most one entry matching both state and number is
                    // removed, then a fresh one is appended when value is true. An entry with the
                    // other state for the same key is left alone. Example: with the list
                    // {(F2,true)}, setting the F2 On item to true removes and re-adds that entry,
                    // while setting the F2 Off item to true appends (F2,false).
                    if (LocoProcessor != null)
                    {
                        for (int i = 0; i < LocoProcessor.InvertedFunctionKeys.Count; i++)
                        {
                            // The state is compared first, so only entries of this item's group
                            // are candidates for removal.
                            if (LocoProcessor.InvertedFunctionKeys[i].Value == State)
                            {
                                if (LocoProcessor.InvertedFunctionKeys[i].Key.Number == FunctionKey.Number)
                                {
                                    //Remove
                                    LocoProcessor.InvertedFunctionKeys.RemoveAt(i);
                                    // Stopping after the first removal keeps the loop index valid,
                                    // because RemoveAt shifts the later entries.
                                    break;
                                }
                            }
                        }
                        // The new pair is built from this item's key object and state.
                        if (value)
                        {
                            LocoProcessor.InvertedFunctionKeys.Add(new KeyValuePair<IFunctionKey, bool>(FunctionKey, State));
                        }
                    }
                    else if (ProjectFile != null)
                    {
                        // For a project file, the list edits are delegated to its add and remove
                        // methods.
                        if (value)
                        {
                            ProjectFile.LocoProcessorInvertedFunctionKeysAdd(FunctionKey, State);
                        }
                        else
                        {
                            // Passes both the key and the state, so only the entry of this item's
                            // group is targeted.
                            ProjectFile.LocoProcessorInvertedFunctionKeysRemove(FunctionKey, State);
                        }
                    }
                }
            }
        }
    }
}
