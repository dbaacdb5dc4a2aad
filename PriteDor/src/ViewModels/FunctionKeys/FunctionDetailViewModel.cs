/*
 * Backs the detail page for a single function key. It exposes the key's name, moment and inverse
 * flags, actuator type and icon (RailCom and Mfx variants), direct-current flag and
 * consist-address flags to data binding, and writes each edit into the IFunctionKey only while
 * IsLoaded is true. The constructor calls InitIcons first, because the selected type index and
 * every icon getter look up the two icon dictionaries by the entries of the types array. Swapping
 * with another key goes through the manager: ToggleFunctionKeys lists the candidates, and the
 * command asks for confirmation, shows a HUD, runs the swap on a worker thread, then refreshes the
 * titles and the menu. Setting IsLoaded to false on a ZendalixIntelliDrive manager writes the
 * decoder details back before the setter returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using Xamarin.Forms;

namespace PriteDor.ViewModels.FunctionKeys
{
    public class FunctionDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// One candidate key in the swap list. Title is copied from the key's name and then kept in
        /// step with it, and the IsActive flag switches the text and background colors.
        /// </summary>
        public class ToggleFunctionKeyItem : BaseViewModel
        {
            private bool isActive = false;

            public IFunctionKey FunctionKey { get; private set; }

            public ToggleFunctionKeyItem(IFunctionKey functionKey)
            {
                this.FunctionKey = functionKey;

                this.Title = this.FunctionKey.Name;
                this.IsLoaded = true;

                // Only a "Name" change updates Title, so the list shows renames made elsewhere,
                // for example by a swap. Other property changes on the key are ignored.
                this.FunctionKey.PropertyChanged += delegate (object sender, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName.Equals("Name")) this.Title = this.FunctionKey.Name;
                };
            }

            public bool IsActive
            {
                get
                {
                    return this.isActive;
                }
                set
                {
                    // The guard raises the two color notifications only on a real change.
                    // SetProperty covers IsActive itself, but the colors are computed properties
                    // that bindings would not otherwise re-read.
                    if (this.isActive != value)
                    {
                        this.SetProperty(ref this.isActive, value);

                        this.OnPropertyChanged("TextColor");
                        this.OnPropertyChanged("BackgroundColor");
                    }
                }
            }
            /// <summary>
            /// When inactive, the text is LabelActive on BackgroundPrimary. When active, the text
            /// is BackgroundPrimary on LabelInactive, so the pair inverts. Both keys must exist in
            /// the application resources for the cast to get a Color.
            /// </summary>
            public Color TextColor
            {
                get
                {
                    if (!this.IsActive) return (Color)Application.Current.Resources["LabelActive"];
                    else return (Color)Application.Current.Resources["BackgroundPrimary"];
                }
            }
            public Color BackgroundColor
            {
                get
                {
                    if (!this.IsActive) return (Color)Application.Current.Resources["BackgroundPrimary"];
                    else return (Color)Application.Current.Resources["LabelInactive"];
                }
            }
            /// <summary>
            /// The key number is formatted with no prefix, so key 5 gives "5". The swap dialog adds
            /// the "F".
            /// </summary>
            public string Number
            {
                get
                {
                    return this.FunctionKey.Number.ToString();
                }
            }
        }

        /// <summary>
        /// Function is the key being edited. Manager is the owning collection, which supplies swap
        /// candidates and warnings and performs the swap itself.
        /// </summary>
        public IFunctionKey Function { get; private set; }
        public IFunctionKeys Manager { get; private set; }

        private bool functionNameChanged = false;
        private string titleToggle = string.Empty;
        private ToggleFunctionKeyItem[] toggleFunctionKeys = null;

        /// <summary>
        /// Titles are built from the translated templates with the key's number and current name.
        /// The swap list is prepared here only when the key can be swapped. Otherwise the field
        /// stays null, and the ToggleFunctionKeys getter deals with it on first read.
        /// </summary>
        public FunctionDetailViewModel(IFunctionKeys manager, IFunctionKey function)
        {
            // Must come first: TypeSelectedIndex, the Type accessors and all icon accessors index
            // railComIcons and mfxIcons, so these dictionaries need their five entries before any
            // binding reads them.
            this.InitIcons();

            this.Manager = manager;
            this.Function = function;

            this.Title = string.Format(Translation.GetTranslation("title.functionKeyDetail"), this.Function.Number, this.Function.Name);
            this.TitleToggle = string.Format(Translation.GetTranslation("title.functionKeySwap"), this.Function.Number);

            this.ToggleFunctionKeyCommand = new Command(OnToggleFunctionKeyCommand);
            if (this.Function.CanToggleFunctionKey)
            {
                List<ToggleFunctionKeyItem> items = new List<ToggleFunctionKeyItem>();

                // Each possible partner key becomes its own item. Each item subscribes to its
                // key's PropertyChanged, so titles follow later renames.
                IFunctionKey[] toggleFunctionKeys = this.Manager.GetToggleFunctionKeyPossibilities(this.Function);
                for (int n = 0; n < toggleFunctionKeys.Length; n++)
                {
                    items.Add(new ToggleFunctionKeyItem(toggleFunctionKeys[n]));
                }

                this.toggleFunctionKeys = items.ToArray();
            }
        }

        public string Number
        {
            get
            {
                return this.Function.Number.ToString();
            }
        }
        /// <summary>
        /// For key number 5, this yields the translated "menu.functionKey" text followed by " 5".
        /// It is shown when the name field is empty.
        /// </summary>
        public string FunctionNamePlaceholder
        {
            get
            {
                return string.Format("{0} {1}", Translation.GetTranslation("menu.functionKey"), this.Number);
            }
        }
        public string TitleToggle
        {
            get
            {
                return this.titleToggle;
            }
            private set
            {
                this.SetProperty(ref this.titleToggle, value);
            }
        }
        public string FunctionName
        {
            get
            {
                return this.Function.Name;
            }
            set
            {
                // Edits reach the key and rebuild the title only while IsLoaded is true. Values
                // pushed earlier are dropped.
                if (this.IsLoaded)
                {
                    this.Function.Name = value;
                    this.Title = string.Format(Translation.GetTranslation("title.functionKeyDetail"), this.Function.Number, this.Function.Name);
                    this.functionNameChanged = true;
                }

                // These notifications fire even when the write was skipped, so the view re-reads
                // FunctionName and shows the name actually stored in the key.
                this.OnPropertyChanged("FunctionName");
                this.OnPropertyChanged("TitleToggle");
            }
        }
        /// <summary>
        /// Setting this to false writes the collected changes back to the decoder, and only for an
        /// ZendalixIntelliDrive manager. The call blocks the setter until StoreDecoderDetails has
        /// finished.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                base.IsLoaded = value;

                // The base value is assigned before the store, and the store runs on every
                // assignment of false, not only on a change from true. Other manager types get no
                // write-back here.
                if (!value && this.Manager is ZendalixIntelliDrive)
                {
                    AsyncHelpers.RunSync(delegate () { return ((ZendalixIntelliDrive)this.Manager).Decoder.StoreDecoderDetails(); });
                }
            }
        }

        // Return true if the railcom or mfx moment section should be visible
        public bool IsMomentVisible
        {
            get
            {
                // Moment settings are offered whenever either the RailCom or the Mfx feature is
                // reported as present on the key.
                return this.IsIconRailComVisible || this.IsIconMfxVisible;
            }
        }
        // Railcom or Mfx Moment
        public bool IsMoment
        {
            get
            {
                // RailCom takes precedence. A key that implements both interfaces reports only its
                // RailCom moment flag, even if its Mfx flag is set.
                if (this.Function is IRailcomFunction)
                {
                    return ((IRailcomFunction)this.Function).IsFunctionMoment;
                }
                else if (this.Function is IMfxFunction && ((IMfxFunction)this.Function).IsFunctionMoment)
                {
                    return true;
                }

                return false;
            }
            set
            {
                // This follows the same precedence as the getter: a key with both interfaces has
                // only its RailCom flag written. Nothing is written before loading, but the
                // notification still lets the view fall back to the stored value.
                if (this.IsLoaded)
                {
                    if (this.Function is IRailcomFunction)
                    {
                        ((IRailcomFunction)this.Function).IsFunctionMoment = value;
                    }
                    else if (this.Function is IMfxFunction)
                    {
                        ((IMfxFunction)this.Function).IsFunctionMoment = value;
                    }
                }

                this.OnPropertyChanged("IsMoment");
            }
        }
        // Configuration variable for Railcom or Mfx Moment
        public ConfigurationVariableViewModel IsMomentCv
        {
            get
            {
                // If the key implements neither interface, cv stays null and null is passed on to
                // the view model, the same as TypeCv does.
                PriteDor.Models.ConfigurationVariable[] cv = null;
                if (this.Function is IRailcomFunction)
                {
                    cv = ((IRailcomFunction)this.Function).IsFunctionMomentCv;
                }
                else if (this.Function is IMfxFunction)
                {
                    cv = ((IMfxFunction)this.Function).IsFunctionMomentCv;
                }

                return new ConfigurationVariableViewModel(cv);
            }
        }

        // Return true if the inverse section should be visible
        public bool IsInverseVisible
        {
            get
            {
                // Inverse applies only to RailCom, so this is hidden for Mfx-only keys even when
                // the moment section shows.
                return this.IsIconRailComVisible;
            }
        }
        // Is inverse enabled
        public bool IsInverse
        {
            get
            {
                return (this.Function is IRailcomFunction && ((IRailcomFunction)this.Function).IsFunctionInverse);
            }
            set
            {
                // The write needs both a loaded page and a RailCom key. For any other key the
                // toggle is reset by the notification below, because the getter then returns
                // false.
                if (this.IsLoaded && this.Function is IRailcomFunction)
                {
                    ((IRailcomFunction)this.Function).IsFunctionInverse = value;
                }

                this.OnPropertyChanged("IsInverse");
            }
        }
        // Configuration variable for inverse
        public ConfigurationVariableViewModel IsInverseCv
        {
            get
            {
                return new ConfigurationVariableViewModel(this.Function is IRailcomFunction ? ((IRailcomFunction)this.Function).IsFunctionInverseCv : null);
            }
        }

        // Return true if the type section should be visible (type of actuator and icon)
        public bool IsTypeVisible
        {
            get
            {
                return (this.IsIconRailComVisible || this.IsIconMfxVisible);
            }
        }

        /// <summary>
        /// The order here defines what TypeSelectedIndex means and the order of the type picker.
        /// Every entry needs a key in both railComIcons and mfxIcons, or the icon lookups throw
        /// KeyNotFoundException.
        /// </summary>
        private eFunctionButtonType[] types = new eFunctionButtonType[] { eFunctionButtonType.StateFunction, eFunctionButtonType.SoundFunction, eFunctionButtonType.SoundFunctionVolume, eFunctionButtonType.StepSoundFunction, eFunctionButtonType.ConstructionFunction };

        public string[] TypeItemsSource
        {
            get
            {
                List<string> items = new List<string>();
                foreach (eFunctionButtonType type in this.types)
                {
                    // The translation key is built from the enum name, for example
                    // "eFunctionButtonType.SoundFunction". The Type setter matches the picked text
                    // back with the same key.
                    items.Add(Translation.GetTranslation(string.Format("eFunctionButtonType.{0}", type)));
                }

                return items.ToArray();
            }
        }

        /// <summary>
        /// A value of -1 means "not yet derived". Once set, the index is only changed by the Type
        /// setter, not by later icon changes made elsewhere.
        /// </summary>
        private int typeSelectedIndex = -1;
        /// <summary>
        /// Derives the actuator type from the key's current icon on first read and caches it. The
        /// RailCom list is searched first, then the Mfx list, and the first type whose list
        /// contains the icon wins. Example: the RailCom icon AuxFunction1_Sound___0B sits only in
        /// the SoundFunctionVolume list, so the index becomes 2.
        /// </summary>
        private int TypeSelectedIndex
        {
            get
            {
                if (this.typeSelectedIndex < 0)
                {
                    if (this.Function is IRailcomFunction)
                    {
                        for (int n = 0; n < this.types.Length; n++)
                        {
                            if (Array.IndexOf(this.railComIcons[this.types[n]], ((IRailcomFunction)this.Function).FunctionRailComIcon) > -1)
                            {
                                this.typeSelectedIndex = n;
                                break;
                            }
                        }
                    }
                    // Mfx is tried only if the RailCom search found nothing, so a key with both
                    // interfaces is typed by its RailCom icon when that icon is listed.
                    if (this.typeSelectedIndex < 0 && this.Function is IMfxFunction)
                    {
                        for (int n = 0; n < this.types.Length; n++)
                        {
                            if (Array.IndexOf(this.mfxIcons[this.types[n]], ((IMfxFunction)this.Function).FunctionMfxIcon) > -1)
                            {
                                this.typeSelectedIndex = n;
                                break;
                            }
                        }
                    }

                    // An icon listed under no type falls back to index 0, StateFunction. The icon
                    // getters then add the unlisted icon to that type's list.
                    if (this.typeSelectedIndex < 0)
                    {
                        this.typeSelectedIndex = 0;
                    }
                }

                return this.typeSelectedIndex;
            }
        }
        // Get type of actuator
        public string Type
        {
            get
            {
                return Translation.GetTranslation(string.Format("eFunctionButtonType.{0}", this.types[this.TypeSelectedIndex]));
            }
            // The picked text is mapped back by comparing it with the translation of each type.
            // Text that matches no type changes nothing, but the notifications below still fire.
            set
            {
                if (this.IsLoaded)
                {
                    for (int n = 0; n < this.types.Length; n++)
                    {
                        if (Translation.GetTranslation(string.Format("eFunctionButtonType.{0}", this.types[n])).Equals(value))
                        {
                            // Changing type resets the icon to the first entry of the new type's
                            // list, for both protocols if the key has both. Example: picking
                            // StepSoundFunction sets the RailCom icon AuxFunction1_Sound___06 and
                            // the Mfx icon Icon_002400.
                            this.SetProperty(ref this.typeSelectedIndex, n);
                            if (this.Function is IRailcomFunction)
                            {
                                ((IRailcomFunction)this.Function).FunctionRailComIcon = this.railComIcons[this.types[n]][0];
                            }
                            if (this.Function is IMfxFunction)
                            {
                                ((IMfxFunction)this.Function).FunctionMfxIcon = this.mfxIcons[this.types[n]][0];
                            }

                            break;
                        }
                    }
                }

                // The icon lists, the selected icons and the image all depend on
                // TypeSelectedIndex, so they are re-read after any type change.
                this.OnPropertyChanged("Type");
                this.OnPropertyChanged("IconRailComItemsSource");
                this.OnPropertyChanged("IconRailCom");
                this.OnPropertyChanged("IconRailComImage");
                this.OnPropertyChanged("IconMfxItemsSource");
                this.OnPropertyChanged("IconMfx");
            }
        }
        // Configuration variable for actuator type
        public ConfigurationVariableViewModel TypeCv
        {
            get
            {
                // No configuration variable is tied to the actuator type itself, so the view model
                // always receives null.
                return new ConfigurationVariableViewModel(null);
            }
        }


        /// <summary>
        /// These dictionaries map each actuator type to the icons offered for it. Index 0 of each
        /// array is the default used by the Type setter and by the icon getters' fallback. The icon
        /// getters can append further icons at runtime, and those stay until the view model is
        /// discarded.
        /// </summary>
        private Dictionary<eFunctionButtonType, eFunctionIcon[]> railComIcons = new Dictionary<eFunctionButtonType, eFunctionIcon[]>();
        private Dictionary<eFunctionButtonType, BrilaTor.Enums.Mfx.eFunctionIcon[]> mfxIcons = new Dictionary<eFunctionButtonType, BrilaTor.Enums.Mfx.eFunctionIcon[]>();

        /// <summary>
        /// This runs once from the constructor. A second call would throw ArgumentException from
        /// Dictionary.Add, because all five keys already exist.
        /// </summary>
        private void InitIcons()
        {
            this.railComIcons.Add(eFunctionButtonType.StateFunction, new eFunctionIcon[] { eFunctionIcon.AuxFunction1_OneTime__01, eFunctionIcon.AuxFunction1_OneTime__02, eFunctionIcon.AuxFunction1_OneTime__00 });
            this.railComIcons.Add(eFunctionButtonType.SoundFunction, new eFunctionIcon[] { eFunctionIcon.AuxFunction1_Sound___03, eFunctionIcon.AuxFunction1_Sound___04, eFunctionIcon.AuxFunction1_Sound___05, eFunctionIcon.AuxFunction1_Sound___24, eFunctionIcon.AuxFunction2_Hours_III_215___0E, eFunctionIcon.AuxFunction2Number_Hours_III_215___16, eFunctionIcon.AuxFunctionDf100_Hours_Iv_219___3C, eFunctionIcon.AuxFunctionDf100_Hours_Iv_219___3D, eFunctionIcon.AuxFunctionDf100_Hours_Iv_219___1A });
            this.railComIcons.Add(eFunctionButtonType.SoundFunctionVolume, new eFunctionIcon[] { eFunctionIcon.AuxFunction1_Sound___0B, eFunctionIcon.AuxFunction1_Sound___0C, eFunctionIcon.AuxFunction1_Sound___0D, eFunctionIcon.AuxFunction1_Sound___18, eFunctionIcon.AuxFunction1_Sound___19, eFunctionIcon.AuxFunction2_Hours_III_215___1B });
            this.railComIcons.Add(eFunctionButtonType.StepSoundFunction, new eFunctionIcon[] { eFunctionIcon.AuxFunction1_Sound___06, eFunctionIcon.AuxFunction1_Sound___07, eFunctionIcon.AuxFunction1_Sound___08, eFunctionIcon.AuxFunction1_Sound___0F, eFunctionIcon.AuxFunction1_Sound___10, eFunctionIcon.AuxFunction1_Sound___11, eFunctionIcon.AuxFunction1_Sound___12, eFunctionIcon.AuxFunction1_Sound___13, eFunctionIcon.AuxFunction1_Sound___14, eFunctionIcon.AuxFunction1_Sound___17, eFunctionIcon.AuxFunction1_Sound___1C, eFunctionIcon.AuxFunction1_Sound___1D, eFunctionIcon.AuxFunction1_Sound___1E, eFunctionIcon.AuxFunction1_Sound___1F, eFunctionIcon.AuxFunction1_Sound___20, eFunctionIcon.AuxFunction1_Sound___21, eFunctionIcon.AuxFunction1_Sound___22, eFunctionIcon.AuxFunction1_Sound___23, eFunctionIcon.AuxFunction1_Sound___26, eFunctionIcon.AuxFunction1_Sound___28, eFunctionIcon.AuxFunction1_Sound___2C, eFunctionIcon.AuxFunction1_Sound___2D, eFunctionIcon.AuxFunction1_Sound___2F, eFunctionIcon.AuxFunction1_Sound___30, eFunctionIcon.AuxFunction1_Sound___39, eFunctionIcon.AuxFunction1_Sound___3A, eFunctionIcon.AuxFunction1_Sound___3B });
            this.railComIcons.Add(eFunctionButtonType.ConstructionFunction, new eFunctionIcon[] { eFunctionIcon.AuxFunction1_Lighting_220___09, eFunctionIcon.AuxFunction1_Lighting_220___0A, eFunctionIcon.AuxFunction1_Lighting_320___15, eFunctionIcon.AuxFunction2_Hours_III_215___4C, eFunctionIcon.AuxFunction2_Hours_III_215___4D });

            this.mfxIcons.Add(eFunctionButtonType.StateFunction, new BrilaTor.Enums.Mfx.eFunctionIcon[] { BrilaTor.Enums.Mfx.eFunctionIcon.Icon_000000, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_020200 });
            this.mfxIcons.Add(eFunctionButtonType.SoundFunction, new BrilaTor.Enums.Mfx.eFunctionIcon[] { BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002300, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002340, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002380, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_021F00, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_030300, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_030340, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_030380, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_032300, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_040400, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_040401, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_040404, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_040405, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_040406, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_040407, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_050500, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_050501, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_050502, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_050503, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_050506, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_050507, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_050509 });
            this.mfxIcons.Add(eFunctionButtonType.SoundFunctionVolume, new BrilaTor.Enums.Mfx.eFunctionIcon[] { BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002000, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002040, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002080, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002100, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002200, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002240, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002280, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002701, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002801, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B00, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B01, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B02, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B03, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B04, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B05, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B06, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B07, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B08, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B09, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B0A, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002B0C, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_060600 });
            this.mfxIcons.Add(eFunctionButtonType.StepSoundFunction, new BrilaTor.Enums.Mfx.eFunctionIcon[] { BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002400, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002500, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002600, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002700, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002800, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002900, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002901, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002902, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002904, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002905, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002A00, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002C01, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070702, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_062000, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_062100, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_062200, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070700, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070701, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070705, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070706, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070708, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070709, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_07070A, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_07070D, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_07070E, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_07070F, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070711, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070713, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_070714, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_07072E, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_07072F, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_072400, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_072500, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_072600, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_080800, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_090900, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_090901, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_090902, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_090904, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_090905 });
            this.mfxIcons.Add(eFunctionButtonType.ConstructionFunction, new BrilaTor.Enums.Mfx.eFunctionIcon[] { BrilaTor.Enums.Mfx.eFunctionIcon.Icon_002C00, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_0A0A00, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_0A0A01, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_0B0B00, BrilaTor.Enums.Mfx.eFunctionIcon.Icon_0B0B01 });
        }

        // Gets the translated RailCom icon names for the selected type of actuator
        public string[] IconRailComItemsSource
        {
            get
            {
                // Create list with language dependent item names (needed for sorting)
                List<string> items = new List<string>();
                // The list follows the current actuator type, so it changes whenever Type changes.
                foreach (eFunctionIcon icon in this.railComIcons[this.types[this.TypeSelectedIndex]])
                {
                    items.Add(Translation.GetTranslation(string.Format("eFunctionIconRailCom.{0}", icon)));
                }

                // Sorting by translated text means the picker order does not match the array
                // order. The IconRailCom setter therefore matches by text, not by position.
                items.Sort();

                string[] iconNames = new string[items.Count];
                for (int i = 0; i < items.Count; i++)
                {
                    iconNames[i] = items[i];
                }

                return iconNames;
            }
        }

        /// <summary>
        /// The key reports whether the RailCom feature is present. Keys without the RailCom
        /// interface always return false.
        /// </summary>
        public bool IsIconRailComVisible
        {
            get
            {
                if (this.Function is IRailcomFunction)
                {
                    return ((IRailcomFunction)this.Function).HasRailcomFunction;
                }

                return false;
            }
        }
        // Get RailCom Icon
        public string IconRailCom
        {
            // There are three outcomes: an icon in the current type's list returns its translated
            // name; a non-zero icon not in the list is added to the list; anything else returns
            // the type's first icon.
            get
            {
                if (this.Function is IRailcomFunction)
                {
                    eFunctionIcon iconRailCom = ((IRailcomFunction)this.Function).FunctionRailComIcon;
                    for (int n = 0; n < this.railComIcons[this.types[this.TypeSelectedIndex]].Length; n++)
                    {
                        if (iconRailCom == this.railComIcons[this.types[this.TypeSelectedIndex]][n])
                        {
                            return Translation.GetTranslation(string.Format("eFunctionIconRailCom.{0}", this.railComIcons[this.types[this.TypeSelectedIndex]][n]));
                        }
                    }

                    // An unlisted non-zero icon is added to the current type's array. This getter
                    // then returns an empty string once, and the notifications make the view read
                    // the lists again, when the icon is found and shown by name.
                    if (iconRailCom != 0)
                    {
                        // If the current configured RailCom icon is not supported but stored in the decoder, then allow it
                        List<eFunctionIcon> icons = new List<eFunctionIcon>();
                        icons.AddRange(this.railComIcons[this.types[this.TypeSelectedIndex]]);
                        icons.Add(iconRailCom);
                        this.railComIcons[this.types[this.TypeSelectedIndex]] = icons.ToArray();

                        // Retrigger icon selection
                        this.OnPropertyChanged("IconRailComItemsSource");
                        this.OnPropertyChanged("IconRailCom");

                        return string.Empty;
                    }
                }

                // This is reached for a zero icon or a non-RailCom key and returns the type's
                // default icon. Any exception during the lookup or translation gives an empty
                // string.
                try
                {
                    return Translation.GetTranslation(string.Format("eFunctionIconRailCom.{0}", this.railComIcons[this.types[this.TypeSelectedIndex]][0]));
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            set
            {
                // The write uses the base field isLoaded directly instead of the overridden
                // property, and only RailCom keys are written. Text that matches no icon of the
                // current type leaves the icon unchanged.
                if (this.isLoaded && this.Function is IRailcomFunction)
                {
                    for (int n = 0; n < this.railComIcons[this.types[this.TypeSelectedIndex]].Length; n++)
                    {
                        if (Translation.GetTranslation(string.Format("eFunctionIconRailCom.{0}", this.railComIcons[this.types[this.TypeSelectedIndex]][n])).Equals(value))
                        {
                            ((IRailcomFunction)this.Function).FunctionRailComIcon = this.railComIcons[this.types[this.TypeSelectedIndex]][n];
                            break;
                        }
                    }
                }

                this.OnPropertyChanged("IconRailCom");
                this.OnPropertyChanged("IconRailComImage");
            }
        }
        // Configuration variable for RailCom Icon
        public ConfigurationVariableViewModel IconRailComCv
        {
            get
            {
                return new ConfigurationVariableViewModel(this.Function is IRailcomFunction ? ((IRailcomFunction)this.Function).FunctionRailComIconCv : null);
            }
        }
        // Get image path of current RailCom icon
        public string IconRailComImage
        {
            get
            {
                if (this.Function is IRailcomFunction)
                {
                    // The enum value is cast to a byte to look up the symbol path, using the black
                    // icon color. Keys without the RailCom interface get null, so no image is
                    // shown.
                    return SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath((byte)((IRailcomFunction)this.Function).FunctionRailComIcon, true, eIconColor.black);
                }

                return null;
            }
        }


        /// <summary>
        /// This mirrors IsIconRailComVisible: only keys with the Mfx interface can report the Mfx
        /// feature, and all others return false.
        /// </summary>
        public bool IsIconMfxVisible
        {
            get
            {
                if (this.Function is IMfxFunction)
                {
                    return ((IMfxFunction)this.Function).HasMfxFunction;
                }

                return false;
            }
        }
        // Gets the translated Mfx icon names for the selected type of actuator
        public string[] IconMfxItemsSource
        {
            // This is built and sorted the same way as the RailCom list, but it uses the Mfx icon
            // dictionary and the "eFunctionIconMfx." translation prefix.
            get
            {
                // Create list with language dependent item names (needed for sorting)
                List<string> items = new List<string>();
                foreach (BrilaTor.Enums.Mfx.eFunctionIcon icon in this.mfxIcons[this.types[this.TypeSelectedIndex]])
                {
                    items.Add(Translation.GetTranslation(string.Format("eFunctionIconMfx.{0}", icon)));
                }

                items.Sort();

                string[] iconNames = new string[items.Count];
                for (int i = 0; i < items.Count; i++)
                {
                    iconNames[i] = items[i];
                }

                return iconNames;
            }
        }
        // Get Mfx Icon
        public string IconMfx
        {
            // This follows the RailCom getter step by step: a listed icon returns its name, a
            // non-zero unlisted icon is added to the current type's Mfx list and causes a re-read,
            // and anything else returns the type's first Mfx icon.
            get
            {
                if (this.Function is IMfxFunction)
                {
                    BrilaTor.Enums.Mfx.eFunctionIcon iconMfx = ((IMfxFunction)this.Function).FunctionMfxIcon;
                    for (int n = 0; n < this.mfxIcons[this.types[this.TypeSelectedIndex]].Length; n++)
                    {
                        if (iconMfx == this.mfxIcons[this.types[this.TypeSelectedIndex]][n])
                        {
                            return Translation.GetTranslation(string.Format("eFunctionIconMfx.{0}", this.mfxIcons[this.types[this.TypeSelectedIndex]][n]));
                        }
                    }

                    // After the append, this read returns an empty string. The next read,
                    // triggered by the notifications, finds the icon in the enlarged list.
                    if (iconMfx != 0)
                    {
                        // If the current configured Mfx icon is not supported but stored in the decoder, then allow it
                        List<BrilaTor.Enums.Mfx.eFunctionIcon> icons = new List<BrilaTor.Enums.Mfx.eFunctionIcon>();
                        icons.AddRange(this.mfxIcons[this.types[this.TypeSelectedIndex]]);
                        icons.Add(iconMfx);
                        this.mfxIcons[this.types[this.TypeSelectedIndex]] = icons.ToArray();

                        // Retrigger icon selection
                        this.OnPropertyChanged("IconMfxItemsSource");
                        this.OnPropertyChanged("IconMfx");

                        return string.Empty;
                    }
                }

                try
                {
                    return Translation.GetTranslation(string.Format("eFunctionIconMfx.{0}", this.mfxIcons[this.types[this.TypeSelectedIndex]][0]));
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            set
            {
                // The text is matched back to an icon of the current type through its translation.
                // Unmatched text writes nothing, and non-Mfx keys are never written.
                if (this.isLoaded && this.Function is IMfxFunction)
                {
                    for (int n = 0; n < this.mfxIcons[this.types[this.TypeSelectedIndex]].Length; n++)
                    {
                        if (Translation.GetTranslation(string.Format("eFunctionIconMfx.{0}", this.mfxIcons[this.types[this.TypeSelectedIndex]][n])).Equals(value))
                        {
                            ((IMfxFunction)this.Function).FunctionMfxIcon = this.mfxIcons[this.types[this.TypeSelectedIndex]][n];
                            break;
                        }
                    }
                }

                // Only IconMfx is notified here, because no Mfx image property is exposed
                // alongside it.
                this.OnPropertyChanged("IconMfx");
            }
        }
        // Configuration variable for Mfx Icon
        public ConfigurationVariableViewModel IconMfxCv
        {
            get
            {
                return new ConfigurationVariableViewModel(this.Function is IMfxFunction ? ((IMfxFunction)this.Function).FunctionMfxIconCv : null);
            }
        }


        // Return true if the direct current enabled section should be visible
        public bool IsDirectCurrentVisible
        {
            get
            {
                // The section is shown only if the key says it supports enabling on direct
                // current.
                return this.Function.CanEnabledAtDirectCurrent;
            }
        }
        public bool IsAtDirectCurrentEnabled
        {
            get
            {
                return this.Function.EnabledAtDirectCurrent;
            }
            set
            {
                // This setter is gated like the others. Before loading, the notification only
                // makes the view re-read the stored flag.
                if (this.isLoaded)
                {
                    this.Function.EnabledAtDirectCurrent = value;
                }

                this.OnPropertyChanged("IsAtDirectCurrentEnabled");
            }
        }
        public ConfigurationVariableViewModel IsAtDirectCurrentEnabledCv
        {
            get
            {
                // The key's own configuration variable is passed through unchanged.
                return new ConfigurationVariableViewModel(this.Function.EnabledAtDirectCurrentCv);
            }
        }

        /// <summary>
        /// The list is built here only when the constructor left it null. If the key can now be
        /// swapped, the list is built from the manager. If not, an alert is shown on the main
        /// thread and an empty array is cached, so the alert appears once per view model.
        /// </summary>
        public ToggleFunctionKeyItem[] ToggleFunctionKeys
        {
            get
            {
                // Build the list if it was never set before
                if (this.toggleFunctionKeys == null)
                {
                    List<ToggleFunctionKeyItem> items = new List<ToggleFunctionKeyItem>();
                    if (this.Function.CanToggleFunctionKey)
                    {
                        IFunctionKey[] toggleFunctionKeys = this.Manager.GetToggleFunctionKeyPossibilities(this.Function);
                        foreach (IFunctionKey toggleFunctionKey in toggleFunctionKeys)
                        {
                            items.Add(new ToggleFunctionKeyItem(toggleFunctionKey));
                        }
                    }
                    else
                    {
                        // The alert is posted to the main thread, so this getter returns the empty
                        // list without waiting for the user.
                        Device.BeginInvokeOnMainThread(delegate
                        {
                            Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.functionKeySwapNotPossibleTitle"),
                                                                       Translation.GetTranslation("dialog.functionKeySwapNotPossibleMessage"),
                                                                       Translation.GetTranslation("dialog.ok"));
                        });
                    }

                    this.toggleFunctionKeys = items.ToArray();
                }

                return this.toggleFunctionKeys;
            }
        }

        /// <summary>
        /// The picker binding sets this item, and the swap command reads it. With no selection, the
        /// command does nothing.
        /// </summary>
        public ToggleFunctionKeyItem ToggleFunctionKeysSelectedItem { get; set; }

        // Swap function key actions
        public ICommand ToggleFunctionKeyCommand { get; private set; }
        /// <summary>
        /// The confirmation message names both keys, for example "F3: Horn" and "F7: Bell", inside
        /// the translated template. Manager warnings are then appended as translated bullet lines.
        /// The swap runs only if the user answers yes.
        /// </summary>
        public async void OnToggleFunctionKeyCommand()
        {
            if (this.ToggleFunctionKeysSelectedItem != null)
            {
                string message = string.Format(Translation.GetTranslation("dialog.functionKeySwapMessage"), string.Format("F{0}: {1}", this.Function.Number, this.Function.Name), string.Format("F{0}: {1}", this.ToggleFunctionKeysSelectedItem.Number, this.ToggleFunctionKeysSelectedItem.Title));
                string[] warnings = this.Manager.GetToggleFunctionKeyWarnings(this.Function, this.ToggleFunctionKeysSelectedItem.FunctionKey);
                // A null result means no warning block. An empty array still adds the warning
                // heading but no bullet lines.
                if (warnings != null)
                {
                    message += "\n\n" + Translation.GetTranslation("dialog.functionKeySwapWarning");

                    foreach (string warning in warnings)
                    {
                        message += "\n - " + Translation.GetTranslation(warning);
                    }
                }

                if (await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.functionKeySwapTitle"), message, Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
                {
                    CancellationTokenSource cts = new CancellationTokenSource();
                    // The activity HUD stays up until OnRemoveHud at the end of the confirmed
                    // branch.
                    BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.writing") });

                    // We need to use Task.Delay here to delay swap function to let the HUD time to show correctly
                    await Task.Delay(300);

                    // The swap runs on a pool thread, followed by a 100 ms pause, and then cancels
                    // cts, whose wait handle is the signal for the wait below.
                    await Task.Run(async () =>
                    {
                        this.Manager.ToggleFunctionKey(this.Function, this.ToggleFunctionKeysSelectedItem.FunctionKey);

                        await Task.Delay(100);
                        cts.Cancel();
                    });

                    // Wait until thread is terminated
                    WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });

                    // The swap can change this key's name, so both titles are rebuilt from the
                    // current values.
                    this.Title = string.Format(Translation.GetTranslation("title.functionKeyDetail"), this.Function.Number, this.Function.Name);
                    this.TitleToggle = string.Format(Translation.GetTranslation("title.functionKeySwap"), this.Function.Number);

                    // The menu is refreshed only when the navigation stack's current page is the
                    // master page.
                    if (((NavigationPage)Application.Current.MainPage).CurrentPage is MasterPage)
                    {
                        ((MasterPage)((NavigationPage)Application.Current.MainPage).CurrentPage).ViewModel.RefreshMenu();
                    }

                    // The notification makes the view re-read the swap list. The cached array is
                    // returned as is, and its items' titles have already followed any renames
                    // through their own handlers.
                    this.OnPropertyChanged("ToggleFunctionKeys");

                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                }
            }
        }

        public bool IsConsistAddressVisible
        {
            get
            {
                // The section is shown only if the key supports control by the consist address.
                return this.Function.CanControlledByConsistAddress;
            }
        }
        public ConfigurationVariableViewModel IsControlledByConsistAddressCv
        {
            get
            {
                return new ConfigurationVariableViewModel(this.Function.IsControlledByConsistAddressCv);
            }
        }
        public bool IsControlledByConsistAddress
        {
            get
            {
                return this.Function.IsControlledByConsistAddress;
            }
            set
            {
                // As with the other flags, the value is written only after loading. The
                // notification then lets the view show the stored value.
                if (this.IsLoaded)
                {
                    this.Function.IsControlledByConsistAddress = value;
                }

                this.OnPropertyChanged("IsControlledByConsistAddress");
            }
        }
        public bool IsConsistAddressBackwardsVisible
        {
            get
            {
                // Backwards consist control has its own capability flag, separate from forward
                // consist control, so each section's visibility is decided on its own.
                return this.Function.CanControlledByConsistAddressBackwards;
            }
        }
        public bool IsControlledByConsistAddressBackwards
        {
            get
            {
                return this.Function.IsControlledByConsistAddressBackwards;
            }
            set
            {
                // The value is written only after loading. Before that, the notification makes the
                // view show the value already stored in the key.
                if (this.IsLoaded)
                {
                    this.Function.IsControlledByConsistAddressBackwards = value;
                }

                this.OnPropertyChanged("IsControlledByConsistAddressBackwards");
            }
        }
    }
}
