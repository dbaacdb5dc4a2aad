/*
 * Presents one decoder object as bindable settings grouped by protocol: DCC, RailCom, mfx,
 * Motorola, Selectrix, Lissy, radio and command-station compatibility options. Every property
 * casts CurrentObject to the matching interface at the moment it is called and falls back to a
 * fixed value when the cast fails, so one object can drive several sections at once. Setters write
 * to the model only once IsLoaded is true and then raise their own change notification, while
 * changes made inside the model reach the screen through CurrentObject_PropertyChanged. Each
 * setting has a companion ConfigurationVariableViewModel that wraps the model's CV array; a few
 * are cached in fields and the rest are rebuilt on every read. FactoryResetCommand calls the reset
 * methods of each interface the object implements.
 */
using BrilaTor.Translation;
using PriteDor.Enums;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Information
{
    /// <summary>
    /// The screen model for protocol and address settings of one decoder object. Each section is
    /// active only when the object implements the matching interface, and writes are applied only
    /// after IsLoaded, so that initial binding pushes do not change the model.
    /// </summary>
    public class AddressViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only in the constructor. Every getter and setter tests it afresh with is or as
        /// instead of holding typed references, so the interface checks run on each access.
        /// </summary>
        public object CurrentObject { get; private set; }

        public AddressViewModel(object currentObject) : base()
        {
            // The object is stored before the subscription below so the handler and every property
            // see the same instance from the start.
            CurrentObject = currentObject;
            // The title comes from a translation key, so the text shown depends on the active
            // language.
            Title = Translation.GetTranslation("title.protocolsAddresses");
            // The command is built once here and stays bound to the object held now, because
            // CurrentObject cannot be replaced later.
            FactoryResetCommand = new Command(OnFactoryResetCommand);

            // Only objects that raise PropertyChanged are subscribed. For any other object,
            // bindings refresh only through this class's own setters and the expansion toggle.
            if (CurrentObject is INotifyPropertyChanged)
            {
                (CurrentObject as INotifyPropertyChanged).PropertyChanged += CurrentObject_PropertyChanged;
            }
        }

        /// <summary>
        /// Changes raised by the model are mapped to this class's property names, which differ from
        /// the model's. A model property missing here does not refresh its binding.
        /// </summary>
        private void CurrentObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The names are compared as exact strings, and the chain stops at the first match, so
            // one model event raises at most the two view names in its branch.
            if (e.PropertyName.Equals(nameof(IDccCommandStationImprovments.NceDccLegacyCommandRegistrymodeAndPagedMode)))
            {
                // The model name lacks the Is prefix used by the view property. The getter still
                // reads false while the compatibility section is collapsed, so this refresh shows
                // the stored value only when it is expanded.
                OnPropertyChanged(nameof(IsNceDccLegacyCommandRegistrymodeAndPagedMode));
            }
            else if (e.PropertyName.Equals(nameof(IDccCommandStationImprovments.NceAcceptDcc28StopAtDcc128Mode)))
            {
                OnPropertyChanged(nameof(IsNceAcceptDcc28StopAtDcc128Mode));
            }
            else if (e.PropertyName.Equals(nameof(IDcc.DccAcceptProgramingCommandWithoutRepeat)))
            {
                // The view property has the same name as the model's, but it is still relayed here
                // because this class and not the model is the binding source.
                OnPropertyChanged(nameof(DccAcceptProgramingCommandWithoutRepeat));
            }
            else if (e.PropertyName.Equals(nameof(IMM.CanMotorolaAddress2Enabled)))
            {
                // Whether an enable switch exists changes both the address visibility, which
                // depends on that switch, and whether the switch itself is shown.
                OnPropertyChanged(nameof(HasMotorolaAddress2));
                OnPropertyChanged(nameof(HasCanMotorolaAddress2));
            }
            else if (e.PropertyName.Equals(nameof(IMM.CanMotorolaAddress3Enabled)))
            {
                // Same pair as for address 2, applied to address 3.
                OnPropertyChanged(nameof(HasMotorolaAddress3));
                OnPropertyChanged(nameof(HasCanMotorolaAddress3));
            }
            else if (e.PropertyName.Equals(nameof(IMM.CanMotorolaAddress4Enabled)))
            {
                // Same pair as for address 2, applied to address 4.
                OnPropertyChanged(nameof(HasMotorolaAddress4));
                OnPropertyChanged(nameof(HasCanMotorolaAddress4));
            }
            else if (e.PropertyName.Equals(nameof(IMM.IsMotorolaAddress2Enabled)))
            {
                // Flipping the switch changes the switch state and the address visibility
                // together, because HasMotorolaAddress2 requires the switch to be on whenever one
                // exists.
                OnPropertyChanged(nameof(CanMotorolaAddress2));
                OnPropertyChanged(nameof(HasMotorolaAddress2));
            }
            else if (e.PropertyName.Equals(nameof(IMM.IsMotorolaAddress3Enabled)))
            {
                // Same pair as for address 2, applied to address 3.
                OnPropertyChanged(nameof(CanMotorolaAddress3));
                OnPropertyChanged(nameof(HasMotorolaAddress3));
            }
            else if (e.PropertyName.Equals(nameof(IMM.IsMotorolaAddress4Enabled)))
            {
                // Same pair as for address 2, applied to address 4.
                OnPropertyChanged(nameof(CanMotorolaAddress4));
                OnPropertyChanged(nameof(HasMotorolaAddress4));
            }
        }

        #region IDcc
        /// <summary>
        /// This is the decoder's capability and is kept apart from IsDccEnabled, which is the
        /// user's setting. An object that is not IDcc hides the section.
        /// </summary>
        public bool IsDccVisible
        {
            get
            {
                return (CurrentObject as IDcc)?.HasDcc ?? false;
            }
        }
        public bool IsDccEnabled
        {
            get
            {
                return (CurrentObject as IDcc)?.IsDccEnabled ?? false;
            }
            set
            {
                // Before IsLoaded the incoming value is discarded, but the notification below
                // still fires, so the binding reads the model value again and the control returns
                // to what is stored. Most setters in this class follow the same pattern.
                if (IsLoaded && CurrentObject is IDcc)
                {
                    (CurrentObject as IDcc).IsDccEnabled = value;
                }
                OnPropertyChanged(nameof(IsDccEnabled));
            }
        }
        /// <summary>
        /// Cached on first read and reused afterwards, so every binding shares one instance. Most
        /// CV views further down are built afresh on each read instead.
        /// </summary>
        private ConfigurationVariableViewModel isDccEnabledCv;
        public ConfigurationVariableViewModel IsDccEnabledCv
        {
            get
            {
                // Built lazily. Both branches assign a new view, so once this block has run the
                // getter never returns null.
                if (isDccEnabledCv == null)
                {
                    if (CurrentObject is IDcc)
                    {
                        isDccEnabledCv = new ConfigurationVariableViewModel((CurrentObject as IDcc).IsDccEnabledCv, false);
                    }
                    else
                    {
                        // Without IDcc an empty view over a null array is cached, which gives
                        // bindings an object rather than null.
                        isDccEnabledCv = new ConfigurationVariableViewModel(null, false);
                    }
                }
                return isDccEnabledCv;
            }
        }
        /// <summary>
        /// The text shows whichever of the two stored addresses HasLongDccAddress selects, so the
        /// other stored value stays in the model but is not shown.
        /// </summary>
        public string DccAddress
        {
            get
            {
                if (CurrentObject is IDcc)
                {
                    if ((CurrentObject as IDcc).HasLongDccAddress)
                    {
                        // For example, a decoder with the long flag set and long address 1234
                        // shows "1234" here, whatever its short address holds.
                        return (CurrentObject as IDcc).LongDccAddress.ToString();
                    }
                    else
                    {
                        return (CurrentObject as IDcc).ShortDccAddress.ToString();
                    }
                }
                // Without a DCC-capable object the field shows 3, and any typed address is not
                // stored.
                return "3";
            }
            set
            {
                // Empty text is ignored and no notification is raised, so clearing the field
                // leaves the stored address unchanged in the model.
                if (IsLoaded && !string.IsNullOrEmpty(value))
                {
                    // Everything after parsing sits in this try, so an exception from parsing or
                    // from any model setter is caught by the empty catch and the edit is dropped
                    // with no notification.
                    try
                    {
                        if (CurrentObject is IDcc)
                        {
                            // The text is parsed as ushort, so a negative or non-numeric value, or
                            // one above 65535, throws and the catch below drops the edit without
                            // raising any change notification; the bound shows the old value.
                            ushort longAddress = ushort.Parse(value.Trim());
                            // Values above 9999 are clamped rather than rejected, so typing 12000
                            // stores 9999 as a long address.
                            if (longAddress > 9999)
                            {
                                // After clamping, the value always lies in 0 to 9999, so the
                                // long-address branch below never stores more than 9999.
                                longAddress = 9999;
                            }
                            // The split at 128 decides which form is written: 0 to 127 goes to the
                            // short address as a byte and clears the long flag, while 128 to 9999
                            // sets the long flag and stores the full value. For example, 100
                            // becomes a short address and 100 with 128 becomes a long one.
                            if (longAddress < 128)
                            {
                                (CurrentObject as IDcc).HasLongDccAddress = false;
                                (CurrentObject as IDcc).ShortDccAddress = (byte)longAddress;
                            }
                            else
                            {
                                (CurrentObject as IDcc).HasLongDccAddress = true;
                                (CurrentObject as IDcc).LongDccAddress = longAddress;
                            }
                        }
                        // Both the text and its CV view are refreshed, because switching between
                        // short and long changes which CVs DccAddressCv gathers.
                        OnPropertyChanged(nameof(DccAddress));
                        OnPropertyChanged(nameof(DccAddressCv));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// A new view model is built on every read, listing the long-address flag CVs first and
        /// then either the long or the short address CVs, following the current HasLongDccAddress.
        /// </summary>
        public ConfigurationVariableViewModel DccAddressCv
        {
            // Built anew on every read, so a binding that keeps an old instance still shows the CV
            // set from before a short/long switch until DccAddressCv is raised again.
            get
            {
                if (CurrentObject is IDcc)
                {
                    // The flag CVs are added before the branch, so they are part of the view in
                    // both the short and the long form.
                    List<ConfigurationVariable> configurationVariables = new List<ConfigurationVariable>();
                    configurationVariables.AddRange((CurrentObject as IDcc).HasLongDccAddressCv);
                    if ((CurrentObject as IDcc).HasLongDccAddress)
                    {
                        configurationVariables.AddRange((CurrentObject as IDcc).LongDccAddressCv);
                    }
                    else
                    {
                        configurationVariables.AddRange((CurrentObject as IDcc).ShortDccAddressCv);
                    }
                    // ToArray copies the list, so a view that has been handed out keeps its own CV
                    // array even after a later switch between short and long.
                    return new ConfigurationVariableViewModel(configurationVariables.ToArray(), false);
                }
                else
                {
                    // Without IDcc the view wraps null, so bindings still get an object.
                    return new ConfigurationVariableViewModel(null, false);
                }
            }
        }
        public bool IsDcc14Enabled
        {
            get
            {
                // The 14 and 28 step options are two views of one flag, so 14 steps reads as "not
                // 28". Without IDcc both read false.
                return (CurrentObject is IDcc) ? !(CurrentObject as IDcc).IsSpeedSteps28Enabled : false;
            }
            // The two setters store the same model value for a matching pair of inputs:
            // IsDcc14Enabled = false and IsDcc28Enabled = true both set IsSpeedSteps28Enabled to
            // true. Paired controls therefore agree whichever one reports first.
            set
            {
                if (IsLoaded && CurrentObject is IDcc)
                {
                    (CurrentObject as IDcc).IsSpeedSteps28Enabled = !value;
                }
                // Each setter raises both names, so the paired radio buttons stay mutually
                // exclusive on screen.
                OnPropertyChanged(nameof(IsDcc14Enabled));
                OnPropertyChanged(nameof(IsDcc28Enabled));
            }
        }
        /// <summary>
        /// This always returns an empty CV view, since 14 steps has no CV of its own here.
        /// </summary>
        public ConfigurationVariableViewModel Dcc14Cv
        {
            get
            {
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        public bool IsDcc28Enabled
        {
            get
            {
                // Reads the model flag directly, so this is exactly the negation of IsDcc14Enabled
                // whenever the object is IDcc.
                return (CurrentObject is IDcc) ? (CurrentObject as IDcc).IsSpeedSteps28Enabled : false;
            }
            set
            {
                // Same IsLoaded gate as the 14-step setter, which writes the negated value to the
                // same model flag.
                if (IsLoaded && CurrentObject is IDcc)
                {
                    (CurrentObject as IDcc).IsSpeedSteps28Enabled = value;
                }
                OnPropertyChanged(nameof(IsDcc14Enabled));
                OnPropertyChanged(nameof(IsDcc28Enabled));
            }
        }
        public ConfigurationVariableViewModel Dcc28Cv
        {
            get
            {
                // The 28-step CV view wraps the speed-step flag CVs, while the 14-step view stays
                // empty, so those CVs appear only once on screen.
                if (CurrentObject is IDcc)
                {
                    return new ConfigurationVariableViewModel((CurrentObject as IDcc).IsSpeedSteps28EnabledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false); ;
            }
        }
        public bool IsConsistingEnabled
        {
            get
            {
                // Consisting counts as on whenever the consist address is non-zero; no separate
                // flag is kept.
                return (CurrentObject is IDcc) ? (CurrentObject as IDcc).ConsistAddress > 0 : false;
            }
            set
            {
                // Switching on writes consist address 6 and replaces any address already stored,
                // and switching off writes 0. Turning the switch off and on again therefore resets
                // a custom consist address to 6.
                if (IsLoaded && CurrentObject is IDcc)
                {
                    (CurrentObject as IDcc).ConsistAddress = (value == true) ? (byte)6 : (byte)0;
                    // The flag CV view and the address CV view share the same CVs, and exactly one
                    // of them is shown: the address view while consisting is on, the flag view
                    // while it is off. Both are reached through their getters so they exist before
                    // IsHide is set.
                    IsConsistingEnabledCv.IsHide = IsConsistingEnabled;
                    ConsistingAddressCv.IsHide = !IsConsistingEnabled;
                }
                // Raised even when the write was skipped before IsLoaded, so the switch goes back
                // to the state derived from the stored address.
                OnPropertyChanged(nameof(IsConsistingEnabled));
                // The address text is refreshed too, because the setter above has just rewritten
                // it to 6 or 0.
                OnPropertyChanged(nameof(ConsistingAddress));
            }
        }
        /// <summary>
        /// Cached like the DCC enable view. Its IsHide is changed later by the IsConsistingEnabled
        /// setter, which is why one shared instance is needed.
        /// </summary>
        private ConfigurationVariableViewModel isConsistingEnabledCv;
        public ConfigurationVariableViewModel IsConsistingEnabledCv
        {
            get
            {
                // The getter for IsConsistingEnabled is called while this field is being filled,
                // and it reads only the model, so no recursion back into this getter occurs.
                if (isConsistingEnabledCv == null)
                {
                    if (CurrentObject is IDcc)
                    {
                        isConsistingEnabledCv = new ConfigurationVariableViewModel((CurrentObject as IDcc).ConsistAddressCv, false);
                        // On first creation the visibility is set from the current state, with the
                        // same rule as the setter.
                        isConsistingEnabledCv.IsHide = IsConsistingEnabled;
                    }
                    else
                    {
                        isConsistingEnabledCv = new ConfigurationVariableViewModel(null, false);
                    }
                }
                return isConsistingEnabledCv;
            }
        }
        /// <summary>
        /// Shows the raw consist address. While consisting is off it reads "0" for an IDcc object.
        /// </summary>
        public string ConsistingAddress
        {
            get
            {
                if (CurrentObject is IDcc)
                {
                    return (CurrentObject as IDcc).ConsistAddress.ToString();
                }
                // Without IDcc the field shows 6, matching the value written when consisting is
                // switched on.
                return "6";
            }
            set
            {
                // Same empty-text rule as DccAddress: blank text is ignored and no notification is
                // raised.
                if (IsLoaded && !string.IsNullOrEmpty(value))
                {
                    try
                    {
                        // Parsing and the model write sit inside the try, so a failure from either
                        // leaves the stored address as it was.
                        if (CurrentObject is IDcc)
                        {
                            // Parsing follows the same rules as the DCC address. Values above 127
                            // are clamped, so 200 stores 127, and 0 is accepted, which turns
                            // consisting off but leaves the CV views' IsHide unchanged.
                            ushort address = ushort.Parse(value.Trim());
                            if (address > 127)
                            {
                                address = 127;
                            }
                            (CurrentObject as IDcc).ConsistAddress = (byte)address;
                        }
                        // Only the address text is raised here, so IsConsistingEnabled is derived
                        // again only when something reads it.
                        OnPropertyChanged(nameof(ConsistingAddress));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Second cached view over the same consist CVs. It is kept as a separate instance so that
        /// its IsHide can be the opposite of the flag view's.
        /// </summary>
        private ConfigurationVariableViewModel consistingAddressCv;
        public ConfigurationVariableViewModel ConsistingAddressCv
        {
            get
            {
                if (consistingAddressCv == null)
                {
                    if (CurrentObject is IDcc)
                    {
                        consistingAddressCv = new ConfigurationVariableViewModel((CurrentObject as IDcc).ConsistAddressCv, false);
                        // This uses the opposite rule to the flag view. With address 0 the flag
                        // view shows and this one hides, and with 6 the flag view hides and this
                        // one shows.
                        consistingAddressCv.IsHide = !IsConsistingEnabled;
                    }
                    else
                    {
                        consistingAddressCv = new ConfigurationVariableViewModel(null, false);
                    }
                }
                return consistingAddressCv;
            }
        }
        public bool ConsistingDirection
        {
            get
            {
                // The direction flag is passed through from the model with no derivation. An
                // object that is not IDcc reads false.
                return (CurrentObject is IDcc) ? (CurrentObject as IDcc).IsConsistDirectionToggled : false;
            }
            set
            {
                // Follows the shared gate: no write before IsLoaded, but the notification below
                // still makes the control show the stored value again.
                if (IsLoaded && CurrentObject is IDcc)
                {
                    (CurrentObject as IDcc).IsConsistDirectionToggled = value;
                }
                OnPropertyChanged(nameof(ConsistingDirection));
            }
        }
        /// <summary>
        /// Cached on first read like the other DCC flag views. Unlike the RailCom views, it falls
        /// back to an empty view rather than null.
        /// </summary>
        private ConfigurationVariableViewModel consistingDirectionCv;
        public ConfigurationVariableViewModel ConsistingDirectionCv
        {
            get
            {
                if (consistingDirectionCv == null)
                {
                    if (CurrentObject is IDcc)
                    {
                        consistingDirectionCv = new ConfigurationVariableViewModel((CurrentObject as IDcc).IsConsistDirectionToggledCv, false);
                    }
                    else
                    {
                        consistingDirectionCv = new ConfigurationVariableViewModel(null, false); ;
                    }
                }
                return consistingDirectionCv;
            }
        }
        public bool HasDccAckPulseLength
        {
            get 
            {
                // The acknowledge pulse length is only offered in the expert user-interface mode,
                // even when the decoder supports it.
                if (CurrentObject is IDcc && Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                {
                    // This is the decoder's own capability. Both this and the expert-mode check
                    // must hold for the setting to be offered.
                    return (CurrentObject as IDcc).HasDccAckPulseLength;
                }
                return false;
            }
        }
        /// <summary>
        /// The stored value is exposed as an int so that a slider can bind to it. The model value
        /// is passed through unscaled.
        /// </summary>
        public int DccAckPulseLength
        {
            get
            {
                if (CurrentObject is IDcc)
                {
                    return (CurrentObject as IDcc).DccAckPulseLength;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // The int from the view is narrowed to a byte before storing, so only values from
                // 0 to 255 are kept as given.
                if (IsLoaded && CurrentObject is IDcc)
                {
                    (CurrentObject as IDcc).DccAckPulseLength = (byte)value;
                }
                OnPropertyChanged(nameof(DccAckPulseLength));
            }
        }
        /// <summary>
        /// The multiplier and the maximum are passed through for the view to scale and limit the
        /// raw value. This class does no scaling itself.
        /// </summary>
        public double DccAckPulseLengthMultiplier
        {
            get
            {
                if (CurrentObject is IDcc)
                {
                    return (CurrentObject as IDcc).DccAckPulseLengthMultiplier;
                }
                else
                {
                    // Without IDcc the multiplier and the maximum fall back to 1, so a bound
                    // slider has a non-zero scale.
                    return 1;
                }
            }
        }
        public uint DccAckPulseLengthMaximum
        {
            get
            {
                if (CurrentObject is IDcc)
                {
                    // Taken from the model as an unsigned value, so the maximum is never negative.
                    return (CurrentObject as IDcc).DccAckPulseLengthMaximum;
                }
                else
                {
                    return 1;
                }
            }
        }
        public ConfigurationVariableViewModel DccAckPulseLengthCv
        {
            get
            {
                if (CurrentObject is IDcc)
                {
                    // Rebuilt on every read, unlike the cached DCC enable view.
                    return new ConfigurationVariableViewModel((CurrentObject as IDcc).DccAckPulseLengthCv, false);
                }
                return new ConfigurationVariableViewModel(null, false); ;
            }
        }
        public bool IsProgramLockEnabled
        {
            get
            {
                // The program lock is shown as enabled while its stored value is non-zero, and the
                // value itself is the lock code.
                return (CurrentObject is IDcc) ? (CurrentObject as IDcc).ProgramingLock > 0 : false;
            }
            set
            {
                // Switching on writes lock code 1 and replaces any code already stored, and
                // switching off writes 0. A decoder with code 5 therefore drops to 1 if the switch
                // is turned off and on again.
                if (IsLoaded && CurrentObject is IDcc)
                {
                    (CurrentObject as IDcc).ProgramingLock = (byte)((value == true) ? 1 : 0);
                }
                OnPropertyChanged(nameof(IsProgramLockEnabled));
                // The code text is raised together with the switch, because both are derived from
                // the one stored value.
                OnPropertyChanged(nameof(ProgramLockCode));
            }
        }
        public ConfigurationVariableViewModel IsProgramLockEnabledCv
        {
            get
            {
                // The flag and code CV views wrap the same CVs, and each is filled only in its own
                // state: the flag view while the lock is 0, the code view while it is non-zero.
                // Otherwise the view is empty.
                if (CurrentObject is IDcc && (CurrentObject as IDcc).ProgramingLock == 0)
                {
                    // Chosen while the lock is 0, so the flag view and ProgramLockCodeCv never
                    // both wrap the lock CVs at once.
                    return new ConfigurationVariableViewModel((CurrentObject as IDcc).ProgramingLockCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        public string ProgramLockCode
        {
            get
            {
                if (CurrentObject is IDcc)
                {
                    return (CurrentObject as IDcc).ProgramingLock.ToString();
                }
                // Without IDcc the code field shows 1, the value the switch writes when the lock
                // is turned on.
                return "1";
            }
            set
            {
                // Same empty-text rule as the address fields. The text is parsed as ushort and
                // then narrowed to byte, so values from 0 to 255 are stored as typed, and text
                // that does not parse throws and is ignored.
                if (IsLoaded && !string.IsNullOrEmpty(value))
                {
                    try
                    {
                        if (CurrentObject is IDcc)
                        {
                            (CurrentObject as IDcc).ProgramingLock = (byte)ushort.Parse(value.Trim());
                        }
                        // Writing 0 through this field also turns the lock off, since
                        // IsProgramLockEnabled is derived from the same stored value.
                        OnPropertyChanged(nameof(ProgramLockCode));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        public ConfigurationVariableViewModel ProgramLockCodeCv
        {
            get
            {
                // Filled only while a code is set, the opposite condition to
                // IsProgramLockEnabledCv. Both read the lock value at the moment they are called.
                if (CurrentObject is IDcc && (CurrentObject as IDcc).ProgramingLock > 0)
                {
                    return new ConfigurationVariableViewModel((CurrentObject as IDcc).ProgramingLockCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        #endregion

        #region IRailcom
        public bool HasRailcom
        {
            get
            {
                // A capability flag. The RailCom getters and setters below check only the IRailcom
                // interface, not this flag, so the enable values still pass through when it is
                // false.
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).HasRailcom : false;
            }
        }
        public bool IsRailcomEnabled
        {
            get
            {
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).IsRailcomEnabled : false;
            }
            set
            {
                // Same IsLoaded gate and echo as the DCC setters.
                if (IsLoaded && CurrentObject is IRailcom)
                {
                    (CurrentObject as IRailcom).IsRailcomEnabled = value;
                }
                OnPropertyChanged(nameof(IsRailcomEnabled));
            }
        }
        /// <summary>
        /// Cached view field. It stays null while the object is not IRailcom, so the interface
        /// check is repeated on each read.
        /// </summary>
        private ConfigurationVariableViewModel isRailcomEnabledCv;
        public ConfigurationVariableViewModel IsRailcomEnabledCv
        {
            get
            {
                if (isRailcomEnabledCv == null)
                {
                    if (CurrentObject is IRailcom)
                    {
                        // Built once and reused, so every binding to this property shares one
                        // instance.
                        isRailcomEnabledCv = new ConfigurationVariableViewModel((CurrentObject as IRailcom).IsRailcomEnabledCv, false);
                    }
                }
                // Unlike the DCC CV properties, the RailCom CV views stay null when the object has
                // no IRailcom, so bindings must tolerate null.
                return isRailcomEnabledCv;
            }
        }
        public bool HasRailcomChannel1
        {
            get
            {
                // Channel 1, its auto-off option, channel 2 and RailCom Plus each repeat the same
                // pattern: a capability flag, a setting written only after IsLoaded, and a cached
                // CV view that can be null.
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).HasRailcomChannel1 : false;
            }
        }
        public bool IsRailcomChannel1Enabled
        {
            get
            {
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).IsRailcomChannel1Enabled : false;
            }
            set
            {
                // Written only after IsLoaded, like the main RailCom switch, with the notification
                // raised in either case.
                if (IsLoaded && CurrentObject is IRailcom)
                {
                    (CurrentObject as IRailcom).IsRailcomChannel1Enabled = value;
                }
                OnPropertyChanged(nameof(IsRailcomChannel1Enabled));
            }
        }
        private ConfigurationVariableViewModel isRailcomChannel1EnabledCv;
        public ConfigurationVariableViewModel IsRailcomChannel1EnabledCv
        {
            get
            {
                if (isRailcomChannel1EnabledCv == null)
                {
                    if (CurrentObject is IRailcom)
                    {
                        // Cached like the main RailCom view, and null for objects that are not
                        // IRailcom.
                        isRailcomChannel1EnabledCv = new ConfigurationVariableViewModel((CurrentObject as IRailcom).IsRailcomChannel1EnabledCv, false);
                    }
                }
                return isRailcomChannel1EnabledCv;
            }
        }
        public bool HasRailcomChannel1AutoOff
        {
            get
            {
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).HasRailcomChannel1AutoOff : false;
            }
        }
        public bool IsRailcomChannel1AutoOffEnabled
        {
            get
            {
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).IsRailcomChannel1AutoOffEnabled : false;
            }
            set
            {
                // The auto-off setting is stored on its own, without reference to whether channel
                // 1 is enabled.
                if (IsLoaded && CurrentObject is IRailcom)
                {
                    (CurrentObject as IRailcom).IsRailcomChannel1AutoOffEnabled = value;
                }
                OnPropertyChanged(nameof(IsRailcomChannel1AutoOffEnabled));
            }
        }
        private ConfigurationVariableViewModel isRailcomChannel1AutoOffEnabledCv;
        public ConfigurationVariableViewModel IsRailcomChannel1AutoOffEnabledCv
        {
            get
            {
                if (isRailcomChannel1AutoOffEnabledCv == null)
                {
                    if (CurrentObject is IRailcom)
                    {
                        // Cached on first read. This view has no empty fallback.
                        isRailcomChannel1AutoOffEnabledCv = new ConfigurationVariableViewModel((CurrentObject as IRailcom).IsRailcomChannel1AutoOffEnabledCv, false);
                    }
                }
                return isRailcomChannel1AutoOffEnabledCv;
            }
        }
        public bool HasRailcomChannel2
        {
            get
            {
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).HasRailcomChannel2 : false;
            }
        }
        public bool IsRailcomChannel2Enabled
        {
            get
            {
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).IsRailcomChannel2Enabled : false;
            }
            set
            {
                // Same gate and echo as the channel 1 setter.
                if (IsLoaded && CurrentObject is IRailcom)
                {
                    (CurrentObject as IRailcom).IsRailcomChannel2Enabled = value;
                }
                OnPropertyChanged(nameof(IsRailcomChannel2Enabled));
            }
        }
        private ConfigurationVariableViewModel isRailcomChannel2EnabledCv;
        public ConfigurationVariableViewModel IsRailcomChannel2EnabledCv
        {
            get
            {
                if (isRailcomChannel2EnabledCv == null)
                {
                    if (CurrentObject is IRailcom)
                    {
                        // Cached on first read, and null when the object is not IRailcom.
                        isRailcomChannel2EnabledCv = new ConfigurationVariableViewModel((CurrentObject as IRailcom).IsRailcomChannel2EnabledCv, false);
                    }
                }
                return isRailcomChannel2EnabledCv;
            }
        }
        public bool HasRailcomPlus
        {
            get
            {
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).HasRailcomPlus : false;
            }
        }
         public bool IsRailcomPlusEnabled
        {
            get
            {
                return (CurrentObject is IRailcom) ? (CurrentObject as IRailcom).IsRailcomPlusEnabled : false;
            }
            set
            {
                // Same gate and echo as the other RailCom setters.
                if (IsLoaded && CurrentObject is IRailcom)
                {
                    (CurrentObject as IRailcom).IsRailcomPlusEnabled = value;
                }
                OnPropertyChanged(nameof(IsRailcomPlusEnabled));
            }
        }
         private ConfigurationVariableViewModel isRailcomPlusEnabledCv;
         public ConfigurationVariableViewModel IsRailcomPlusEnabledCv
        {
            get
            {
                if (isRailcomPlusEnabledCv == null)
                {
                    if (CurrentObject is IRailcom)
                    {
                        // Cached on first read, and null when the object is not IRailcom.
                        isRailcomPlusEnabledCv = new ConfigurationVariableViewModel((CurrentObject as IRailcom).IsRailcomPlusEnabledCv, false);
                    }
                }
                return isRailcomPlusEnabledCv;
            }
        }
        #endregion

        #region IMfx
        public bool IsMfxVisible
        {
            get
            {
                // Visibility follows the mfx capability, and IsMfxEnabled holds the user setting.
                return (CurrentObject is IMfx) ? (CurrentObject as IMfx).HasMfx : false;
            }
        }
        public bool IsMfxEnabled
        {
            get
            {
                return (CurrentObject is IMfx) ? (CurrentObject as IMfx).IsMfxEnabled : false;
            }
            set
            {
                // Same IsLoaded gate and echo as the DCC and RailCom setters.
                if (IsLoaded && CurrentObject is IMfx)
                {
                    (CurrentObject as IMfx).IsMfxEnabled = value;
                }
                OnPropertyChanged(nameof(IsMfxEnabled));
            }
        }
        public ConfigurationVariableViewModel IsMfxEnabledCv
        {
            get
            {
                if (CurrentObject is IMfx)
                {
                    // Unlike the DCC and RailCom enable views, this view is rebuilt on each read
                    // rather than cached.
                    return new ConfigurationVariableViewModel((CurrentObject as IMfx).IsMfxEnabledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false); ;
            }
        }
        #endregion

        #region IMM
        public bool IsMmVisible
        {
            get
            {
                // Visibility follows the Motorola capability. An object that is not IMM hides the
                // whole Motorola section.
                return (CurrentObject is IMM) ? (CurrentObject as IMM).HasMotorola : false;
            }
        }
        public bool IsMmEnabled
        {
            get
            {
                return (CurrentObject is IMM) ? (CurrentObject as IMM).IsMotorolaEnabled : false;
            }
            set
            {
                // Same IsLoaded gate and echo as the other protocol switches.
                if (IsLoaded && CurrentObject is IMM)
                {
                    (CurrentObject as IMM).IsMotorolaEnabled = value;
                }
                OnPropertyChanged(nameof(IsMmEnabled));
            }
        }
        public ConfigurationVariableViewModel IsMmEnabledCv
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    // Rebuilt on each read, with an empty view when the object is not IMM.
                    return new ConfigurationVariableViewModel((CurrentObject as IMM).IsMotorolaEnabledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false); ;
            }
        }
        public bool HasMultipleMotorolaAddresses
        {
            get
            {
                // Passed through from the model. The per-address properties below do not consult
                // it, so each address is gated only by its own Has and switch flags.
                return (CurrentObject is IMM) ? (CurrentObject as IMM).HasMultipleMotorolaAddresses : false;
            }
        }
        public bool HasCanMotorolaAddress2
        {
            get
            {
                // True when the decoder has an enable switch for address 2. This flag decides
                // whether CanMotorolaAddress2 mirrors the switch or the address capability.
                return (CurrentObject is IMM) ? (CurrentObject as IMM).CanMotorolaAddress2Enabled : false;
            }
        }
        public bool HasMotorolaAddress2
        {
            // For example, with HasMotorolaAddress2 true and a switch that is off this gives
            // false, and turning the switch on gives true. With no switch it gives true whatever
            // IsMotorolaAddress2Enabled holds.
            get
            {
                // The address is shown when the decoder has it, and when the enable switch exists,
                // only once it is on. If there is no switch, HasMotorolaAddress2 alone decides.
                return (CurrentObject is IMM) ? (CurrentObject as IMM).HasMotorolaAddress2 && (!(CurrentObject as IMM).CanMotorolaAddress2Enabled || (CurrentObject as IMM).IsMotorolaAddress2Enabled) : false;
            }
        }
        /// <summary>
        /// Without an enable switch this reflects whether the address exists. With a switch it
        /// mirrors the switch.
        /// </summary>
        public bool CanMotorolaAddress2
        {
            get
            {
                // For example, with no switch and HasMotorolaAddress2 true this reads true, so a
                // bound checkbox shows as ticked even though the decoder has nothing to toggle.
                if (CurrentObject is IMM)
                {
                    if ((CurrentObject as IMM).CanMotorolaAddress2Enabled)
                    {
                        return (CurrentObject as IMM).IsMotorolaAddress2Enabled;
                    }
                    return (CurrentObject as IMM).HasMotorolaAddress2;
                }
                return false;
            }
            set 
            { 
                // The IMM cast is not type-checked here, unlike the other setters, so this relies
                // on the view showing the control only for IMM objects.
                if (IsLoaded)
                {
                    (CurrentObject as IMM).IsMotorolaAddress2Enabled = value;
                }
                // Only this name is raised here. The address visibility is refreshed through the
                // model's IsMotorolaAddress2Enabled event, which CurrentObject_PropertyChanged
                // relays when the model raises it.
                OnPropertyChanged(nameof(CanMotorolaAddress2));
            }
        }
        public string MotorolaAddress2
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    return (CurrentObject as IMM).MotorolaAddress2.ToString();
                }
                // Without IMM the field shows 0.
                return "0";
            }
            set
            {
                // Same empty-text rule as the other address fields: blank input is ignored and no
                // notification is raised.
                if (IsLoaded && !string.IsNullOrEmpty(value))
                {
                    try
                    {
                        if (CurrentObject is IMM)
                        {
                            // Parsing as byte makes input above 255 throw and be ignored, while 81
                            // to 255 is clamped to 80, so 90 stores 80.
                            ushort address = byte.Parse(value.Trim());
                            if (address > 80)
                            {
                                address = 80;
                            }
                            (CurrentObject as IMM).MotorolaAddress2 = (byte)address;
                        }
                        // Raised only after a successful parse, so rejected text is left in the
                        // field until the model value is read again.
                        OnPropertyChanged(nameof(MotorolaAddress2));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        public ConfigurationVariableViewModel MotorolaAddress2Cv
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    // The address CVs are kept apart from the switch CVs wrapped by
                    // CanMotorolaAddress2Cv, so each control shows only its own CVs.
                    return new ConfigurationVariableViewModel((CurrentObject as IMM).MotorolaAddress2Cv, false);
                }
                return new ConfigurationVariableViewModel(null, false); ;
            }
        }
        public ConfigurationVariableViewModel CanMotorolaAddress2Cv
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    // Wraps the CVs of the enable switch for address 2, not the address itself.
                    return new ConfigurationVariableViewModel((CurrentObject as IMM).IsMotorolaAddress2EnabledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        public bool HasCanMotorolaAddress3
        {
            get
            {
                // Address 3 repeats the rules of address 2 with its own model members.
                return (CurrentObject is IMM) ? (CurrentObject as IMM).CanMotorolaAddress3Enabled : false;
            }
        }
        public bool HasMotorolaAddress3
        {
            get
            {
                // Same visibility rule as address 2: shown when the address exists and either
                // there is no switch or the switch is on.
                return (CurrentObject is IMM) ? (CurrentObject as IMM).HasMotorolaAddress3 && (!(CurrentObject as IMM).CanMotorolaAddress3Enabled || (CurrentObject as IMM).IsMotorolaAddress3Enabled) : false;
            }
        }
        public bool CanMotorolaAddress3
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    // Mirrors the switch when one exists, otherwise the address capability, as for
                    // address 2.
                    if ((CurrentObject as IMM).CanMotorolaAddress3Enabled)
                    {
                        return (CurrentObject as IMM).IsMotorolaAddress3Enabled;
                    }
                    return (CurrentObject as IMM).HasMotorolaAddress3;
                }
                return false;
            }
            set
            {
                // As with address 2, the IMM cast is not type-checked here.
                if (IsLoaded)
                {
                    (CurrentObject as IMM).IsMotorolaAddress3Enabled = value;
                }
                OnPropertyChanged(nameof(CanMotorolaAddress3));
            }
        }
        public string MotorolaAddress3
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    return (CurrentObject as IMM).MotorolaAddress3.ToString();
                }
                return "0";
            }
            set
            {
                if (IsLoaded && !string.IsNullOrEmpty(value))
                {
                    try
                    {
                        if (CurrentObject is IMM)
                        {
                            // Same parsing as address 2: a byte is parsed, and 81 to 255 is
                            // clamped to 80.
                            ushort address = byte.Parse(value.Trim());
                            if (address > 80)
                            {
                                address = 80;
                            }
                            (CurrentObject as IMM).MotorolaAddress3 = (byte)address;
                        }
                        OnPropertyChanged(nameof(MotorolaAddress3));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        public ConfigurationVariableViewModel MotorolaAddress3Cv
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    // Rebuilt on each read, with an empty view when the object is not IMM.
                    return new ConfigurationVariableViewModel((CurrentObject as IMM).MotorolaAddress3Cv, false);
                }
                return new ConfigurationVariableViewModel(null, false); ;
            }
        }
        public ConfigurationVariableViewModel CanMotorolaAddress3Cv
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    return new ConfigurationVariableViewModel((CurrentObject as IMM).IsMotorolaAddress3EnabledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        public bool HasCanMotorolaAddress4
        {
            get
            {
                // Address 4 repeats the rules of address 2 with its own model members.
                return (CurrentObject is IMM) ? (CurrentObject as IMM).CanMotorolaAddress4Enabled : false;
            }
        }
        public bool HasMotorolaAddress4
        {
            get
            {
                // Same visibility rule as addresses 2 and 3.
                return (CurrentObject is IMM) ? (CurrentObject as IMM).HasMotorolaAddress4 && (!(CurrentObject as IMM).CanMotorolaAddress4Enabled || (CurrentObject as IMM).IsMotorolaAddress4Enabled) : false;
            }
        }
        public bool CanMotorolaAddress4
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    // Mirrors the switch when one exists, otherwise the address capability.
                    if ((CurrentObject as IMM).CanMotorolaAddress4Enabled)
                    {
                        return (CurrentObject as IMM).IsMotorolaAddress4Enabled;
                    }
                    return (CurrentObject as IMM).HasMotorolaAddress4;
                }
                return false;
            }
            set
            {
                // As with addresses 2 and 3, the IMM cast is not type-checked here.
                if (IsLoaded)
                {
                    (CurrentObject as IMM).IsMotorolaAddress4Enabled = value;
                }
                OnPropertyChanged(nameof(CanMotorolaAddress4));
            }
        }
        public string MotorolaAddress4
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    return (CurrentObject as IMM).MotorolaAddress4.ToString();
                }
                return "0";
            }
            set
            {
                if (IsLoaded && !string.IsNullOrEmpty(value))
                {
                    try
                    {
                        if (CurrentObject is IMM)
                        {
                            // Same byte parsing and clamp to 80 as the other Motorola addresses.
                            ushort address = byte.Parse(value.Trim());
                            if (address > 80)
                            {
                                address = 80;
                            }
                            (CurrentObject as IMM).MotorolaAddress4 = (byte)address;
                        }
                        OnPropertyChanged(nameof(MotorolaAddress4));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        public ConfigurationVariableViewModel MotorolaAddress4Cv
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    return new ConfigurationVariableViewModel((CurrentObject as IMM).MotorolaAddress4Cv, false);
                }
                return new ConfigurationVariableViewModel(null, false); ;
            }
        }
        public ConfigurationVariableViewModel CanMotorolaAddress4Cv
        {
            get
            {
                if (CurrentObject is IMM)
                {
                    // Wraps the switch CVs for address 4, separate from the address CVs above.
                    return new ConfigurationVariableViewModel((CurrentObject as IMM).IsMotorolaAddress4EnabledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        #endregion

        #region ISelectrix
        public bool IsSelectrixVisible
        {
            get
            {
                // Visibility follows the Selectrix capability. The enable getter and the CV view
                // below also depend on it.
                return (CurrentObject is ISelectrix) ? (CurrentObject as ISelectrix).HasSelectrix : false;
            }
        }
        public bool IsSelectrixEnabled
        {
            get
            {
                // Selectrix reads as disabled whenever the decoder reports no Selectrix support,
                // whatever the stored flag.
                return ((IsSelectrixVisible) && (CurrentObject is ISelectrix)) ? (CurrentObject as ISelectrix).IsSelectrixEnabled : false;
            }
            set
            {
                // Writes need only ISelectrix and IsLoaded, while the getter also requires
                // HasSelectrix, so on a decoder without Selectrix support the echo reads false
                // whatever was stored.
                if (IsLoaded && CurrentObject is ISelectrix)
                {
                    (CurrentObject as ISelectrix).IsSelectrixEnabled = value;
                }
                OnPropertyChanged(nameof(IsSelectrixEnabled));
            }
        }
        public ConfigurationVariableViewModel IsSelectrixEnabledCv
        {
            get
            {
                // Gated by the same capability as the getter, so a decoder without Selectrix
                // support gets an empty view.
                if (IsSelectrixVisible && (CurrentObject is ISelectrix))
                {
                    return new ConfigurationVariableViewModel((CurrentObject as ISelectrix).IsSelectrixEnabledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        #endregion

        #region ILissy
        public bool HasLissy
        {
            get
            {
                // The Lissy capability, passed through from the model, with false for objects that
                // are not ILissy.
                return (CurrentObject is ILissy) ? (CurrentObject as ILissy).HasLissy : false;
            }
        }
        public bool IsLissyEnabled
        {
            get
            {
                return (CurrentObject is ILissy) ? (CurrentObject as ILissy).IsLissyEnabled : false;
            }
            set
            {
                // Unlike the other setters, nothing is raised before the object is loaded, so an
                // early binding write gives no echo.
                if (IsLoaded)
                {
                    // The interface is checked inside the IsLoaded block, so after loading the
                    // notifications are raised even for an object that is not ILissy.
                    if (CurrentObject is ILissy)
                    {
                        (CurrentObject as ILissy).IsLissyEnabled = value;
                    }
                    OnPropertyChanged(nameof(IsLissyEnabled));
                    // The category is raised as well, since its display can depend on the enable
                    // state.
                    OnPropertyChanged(nameof(LissyCategory));
                }
            }
        }
        public ConfigurationVariableViewModel IsLissyEnabledCv
        {
            get
            {
                if (CurrentObject is ILissy)
                {
                    // Rebuilt on each read, with an empty view when the object is not ILissy.
                    return new ConfigurationVariableViewModel((CurrentObject as ILissy).IsLissyEnabledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        public string LissyCategory
        {
            get
            {
                if (CurrentObject is ILissy)
                {
                    return (CurrentObject as ILissy).LissyCategory.ToString();
                }
                // Without ILissy the field shows 1, the lowest category accepted by the setter.
                return "1";
            }
            set
            {
                // Blank text is ignored, like the other text fields. A category typed while Lissy
                // is disabled is also ignored, and no notification is raised.
                if (IsLoaded && !string.IsNullOrEmpty(value))
                {
                    // A category is only accepted while Lissy is enabled. Input is clamped to
                    // 1..4, so 0 becomes 1 and 9 becomes 4, and non-numeric text is ignored.
                    if (IsLissyEnabled && CurrentObject is ILissy)
                    {
                        try
                        {
                            // Unlike the other text fields this parses as int, so a negative
                            // number is clamped up instead of being rejected: -3 stores 1.
                            int category = int.Parse(value);
                            if (category < 1)
                            {
                                category = 1;
                            }
                            if (category > 4)
                            {
                                category = 4;
                            }
                            (CurrentObject as ILissy).LissyCategory = (byte)category;
                            // After a successful write, the enable flag, the category and both CV
                            // views are raised, so every Lissy binding reads its value again.
                            OnPropertyChanged(nameof(IsLissyEnabled));
                            OnPropertyChanged(nameof(IsLissyEnabledCv));
                            OnPropertyChanged(nameof(LissyCategory));
                            OnPropertyChanged(nameof(LissyCategoryCv));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
        public ConfigurationVariableViewModel LissyCategoryCv
        {
            get
            {
                if (CurrentObject is ILissy)
                {
                    // Rebuilt on each read, with an empty view when the object is not ILissy.
                    return new ConfigurationVariableViewModel((CurrentObject as ILissy).LissyCategoryCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        #endregion

        #region FactoryReset
        /// <summary>
        /// Assigned once in the constructor. The private setter keeps the same command instance for
        /// the view model's lifetime.
        /// </summary>
        public ICommand FactoryResetCommand { get; private set; }

        /// <summary>
        /// The reset covers the enable flags, speed steps, DCC address and consist address.
        /// Motorola secondary addresses, program lock, pulse length, Lissy and the command-station
        /// options are left untouched. No change notifications are raised here, so the screen
        /// relies on the model's own events.
        /// </summary>
        private void OnFactoryResetCommand()
        {
            // Each family is looked up with as and a null check, so an object that implements
            // several interfaces has each of those families reset in turn, in the order DCC,
            // RailCom, mfx, Motorola, Selectrix, radio.
            IDcc iDcc = CurrentObject as IDcc;
            if (iDcc != null)
            {
                // DCC resets run in this order: enable flag, speed steps, address, then consist
                // address.
                iDcc.IsDccEnabledFactoryReset();
                iDcc.IsSpeedSteps28EnabledFactoryReset();
                iDcc.DccAddressFactoryReset();
                iDcc.ConsistAddressFactoryReset();
            }

            IRailcom iRailcom = CurrentObject as IRailcom;
            if (iRailcom != null)
            {
                // All five RailCom switches are reset, including the channel options and RailCom
                // Plus.
                iRailcom.IsRailcomEnabledFactoryReset();
                iRailcom.IsRailcomChannel1EnabledFactoryReset();
                iRailcom.IsRailcomChannel2EnabledFactoryReset();
                iRailcom.IsRailcomChannel1AutoOffEnabledFactoryReset();
                iRailcom.IsRailcomPlusEnabledFactoryReset();
            }

            IMfx iMfx = CurrentObject as IMfx;
            if (iMfx != null)
            {
                // Only the mfx enable flag has a reset here.
                iMfx.IsMfxEnabledFactoryReset();
            }

            IMM iMm = CurrentObject as IMM;
            if (iMm != null)
            {
                // Only the main Motorola switch is reset. Addresses 2 to 4 and their switches keep
                // their values.
                iMm.IsMotorolaEnabledFactoryReset();
            }

            ISelectrix iSelextrix = CurrentObject as ISelectrix;
            if (iSelextrix != null)
            {
                iSelextrix.IsSelectrixEnabledFactoryReset();
            }

            IRadio iRadio = CurrentObject as IRadio;
            if (iRadio != null)
            {
                // Radio is reset last, after the other families.
                iRadio.IsRadioEnabledFactoryReset();
            }

        }
        #endregion

        #region IRadio
        public bool IsRadioVisible
        {
            get
            {
                // Visibility follows the radio capability, with false for objects that are not
                // IRadio.
                return (CurrentObject is IRadio) ? (CurrentObject as IRadio).HasRadio : false;
            }
        }
        public bool IsRadioEnabled
        {
            get
            {
                // The cast is safe only because IsRadioVisible is false for objects that are not
                // IRadio.
                return IsRadioVisible && (CurrentObject as IRadio).IsRadioEnabled;
            }
            set
            {
                // The write is gated by IsRadioVisible, meaning the HasRadio capability, rather
                // than by the interface check that most setters use.
                if (IsLoaded && IsRadioVisible)
                {
                    (CurrentObject as IRadio).IsRadioEnabled = value;
                }
                OnPropertyChanged(nameof(IsRadioEnabled));
            }
        }
        public ConfigurationVariableViewModel IsRadioEnabledCv
        {
            get
            {

                // Both checks are required, so a radio-capable object whose HasRadio is false gets
                // an empty view.
                if (IsRadioVisible && (CurrentObject is IRadio))
                {
                    return new ConfigurationVariableViewModel((CurrentObject as IRadio).IsRadioEnabledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }
        #endregion

        #region IDccCommandStationImprovments
        /// <summary>
        /// This capability comes from IDcc, while the two NCE options come from
        /// IDccCommandStationImprovments, so an object can offer some of the three without the
        /// other interface.
        /// </summary>
        public bool HasDccAcceptProgramingCommandWithoutRepeat
        {
            get
            {
                if (CurrentObject is IDcc)
                {
                    return (CurrentObject as IDcc).HasDccAcceptProgramingCommandWithoutRepeat;
                }
                return false;
            }
        }

        public bool DccAcceptProgramingCommandWithoutRepeat
        {
            get
            {
                // While the compatibility section is collapsed these options read false whatever
                // is stored, and writes are dropped. This keeps collapsed switches from showing or
                // changing state.
                if ((CurrentObject is IDcc) && IsCommandStationsCompatibilityExpanded)
                {
                    // Read only while the section is expanded. Collapsing it makes this read false
                    // on the next notification, even though the model keeps its value.
                    return (CurrentObject as IDcc).DccAcceptProgramingCommandWithoutRepeat;
                }
                return false;
            }
            set
            {
                // HasDccAcceptProgramingCommandWithoutRepeat is true only for IDcc objects, so the
                // IDcc cast below runs only when that check has passed.
                if (IsLoaded && HasDccAcceptProgramingCommandWithoutRepeat && IsCommandStationsCompatibilityExpanded)
                {
                    (CurrentObject as IDcc).DccAcceptProgramingCommandWithoutRepeat = value;
                }
                OnPropertyChanged(nameof(DccAcceptProgramingCommandWithoutRepeat));
            }
        }
        public ConfigurationVariableViewModel DccAcceptProgramingCommandWithoutRepeatCv
        {
            get
            {
                if (CurrentObject is IDcc)
                {
                    // Rebuilt on each read.
                    return new ConfigurationVariableViewModel((CurrentObject as IDcc).DccAcceptProgramingCommandWithoutRepeatCv, false);
                }
                // These CV properties return null rather than an empty view when the interface is
                // missing, unlike most others in this class.
                return null;
            }
        }

        public bool HasCommandStationsCompatibility
        {
            get
            {
                // The section appears when at least one of the three options is offered. For
                // example, an IDcc object that offers only the programming-without-repeat option
                // still shows it.
                return HasNceDccLegacyCommandRegistrymodeAndPagedMode || HasNceAcceptDcc28StopAtDcc128Mode || HasDccAcceptProgramingCommandWithoutRepeat;
            }
        }

        /// <summary>
        /// Starts collapsed, so all three options read false and ignore writes until the user
        /// expands the section.
        /// </summary>
        private bool isCommandStationsCompatibilityExpanded = false;
        public bool IsCommandStationsCompatibilityExpanded
        {
            get { return isCommandStationsCompatibilityExpanded; }
            set
            {
                // After the section is expanded or collapsed, the three options are refreshed
                // after 300 ms on a pool thread, so their bound switches pick up the stored or
                // forced-false values once the section has changed.
                SetProperty(ref isCommandStationsCompatibilityExpanded, value);
                // The task is not awaited, so the setter returns at once. The three notifications
                // are raised later from a thread-pool thread, not the thread that set the
                // property.
                Task.Run(async () =>
                {
                    await Task.Delay(300);
                    OnPropertyChanged(nameof(IsNceDccLegacyCommandRegistrymodeAndPagedMode));
                    OnPropertyChanged(nameof(IsNceAcceptDcc28StopAtDcc128Mode));
                    OnPropertyChanged(nameof(DccAcceptProgramingCommandWithoutRepeat));
                });
            }
        }

        public bool HasNceDccLegacyCommandRegistrymodeAndPagedMode
        {
            get
            {
                if (CurrentObject is IDccCommandStationImprovments)
                {
                    // Passed through from the model, with false for objects that lack the
                    // interface.
                    return (CurrentObject as IDccCommandStationImprovments).HasNceDccLegacyCommandRegistrymodeAndPagedMode;
                }
                return false;
            }
        }

        public bool IsNceDccLegacyCommandRegistrymodeAndPagedMode
        {
            get
            {
                // Like the DCC option above, the value reads false while the section is collapsed.
                if ((CurrentObject is IDccCommandStationImprovments) && IsCommandStationsCompatibilityExpanded)
                {
                    return (CurrentObject as IDccCommandStationImprovments).NceDccLegacyCommandRegistrymodeAndPagedMode;
                }
                return false;
            }
            set
            {
                // The Has check is false for objects without the interface, so the cast below runs
                // only on IDccCommandStationImprovments objects.
                if (IsLoaded && HasNceDccLegacyCommandRegistrymodeAndPagedMode && IsCommandStationsCompatibilityExpanded)
                {
                    (CurrentObject as IDccCommandStationImprovments).NceDccLegacyCommandRegistrymodeAndPagedMode = value;
                }
                OnPropertyChanged(nameof(IsNceDccLegacyCommandRegistrymodeAndPagedMode));
            }
        }
        public ConfigurationVariableViewModel NceDccLegacyCommandRegistrymodeAndPagedModeEnabledCv
        {
            get
            {
                if (CurrentObject is IDccCommandStationImprovments)
                {
                    // The view property's name adds Enabled, which the model CV member's name
                    // lacks, so bindings must use this class's name.
                    return new ConfigurationVariableViewModel((CurrentObject as IDccCommandStationImprovments).NceDccLegacyCommandRegistrymodeAndPagedModeCv, false);
                }
                return null;
            }
        }

        public bool HasNceAcceptDcc28StopAtDcc128Mode
        {
            get
            {
                if (CurrentObject is IDccCommandStationImprovments)
                {
                    // Passed through from the model, with false for objects that lack the
                    // interface.
                    return (CurrentObject as IDccCommandStationImprovments).HasNceAcceptDcc28StopAtDcc128Mode;
                }
                return false;
            }
        }

        public bool IsNceAcceptDcc28StopAtDcc128Mode
        {
            get
            {
                // Reads false while collapsed, like the other two compatibility options.
                if ((CurrentObject is IDccCommandStationImprovments) && IsCommandStationsCompatibilityExpanded)
                {
                    return (CurrentObject as IDccCommandStationImprovments).NceAcceptDcc28StopAtDcc128Mode;
                }
                return false;
            }
            set
            {
                // The same three-part gate as the other compatibility setters: loaded, offered and
                // expanded.
                if (IsLoaded && HasNceAcceptDcc28StopAtDcc128Mode && IsCommandStationsCompatibilityExpanded)
                {
                    (CurrentObject as IDccCommandStationImprovments).NceAcceptDcc28StopAtDcc128Mode = value;
                }
                OnPropertyChanged(nameof(IsNceAcceptDcc28StopAtDcc128Mode));
            }
        }
        public ConfigurationVariableViewModel NceAcceptDcc28StopAtDcc128ModeCv
        {
            get
            {
                if (CurrentObject is IDccCommandStationImprovments)
                {
                    // Rebuilt on each read. It returns null without the interface, like the other
                    // compatibility CV views.
                    return new ConfigurationVariableViewModel((CurrentObject as IDccCommandStationImprovments).NceAcceptDcc28StopAtDcc128ModeCv, false);
                }
                return null;
            }
        }
        #endregion
    }
}
