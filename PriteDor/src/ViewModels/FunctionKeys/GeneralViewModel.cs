/*
 * Exposes one arbitrary object to a function key settings page by testing, on each property
 * access, which function key interfaces that object implements and forwarding to it. When the
 * object does not implement an interface, the property falls back to false, an empty string or a
 * null-backed ConfigurationVariableViewModel. The seven manipulation switches, numbered 22 to 28,
 * write straight through to the object and then announce a change for every one of the seven
 * configuration variable views. The two event triggers share one enable switch: changing it clears
 * both cached key lists and announces the dependent properties, so the lists are rebuilt from the
 * object's possible keys on the next read. Key choices travel as display labels of the form
 * "F<number>: <name>", and the setters match those labels back to key objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriteDor.Interfaces.Project;
using PriteDor.Models;
using Xamarin.Forms;
using IFunctionKey = PriteDor.Interfaces.Project.IFunctionKey;


namespace PriteDor.ViewModels.FunctionKeys
{
    /// <summary>
    /// Holds no copy of the settings apart from the two key-label caches. Every other value is read
    /// from or written to CurrentObject at the moment of access, so a re-read after a change
    /// notification shows the object's current state.
    /// </summary>
    public class GeneralViewModel : BaseViewModel
    {
        /// <summary>
        /// Cache of trigger 1 labels keyed by function key number. Null means the next read of a
        /// trigger 1 key property rebuilds it through InitFunctionKeyEventTrigger1FunctionKeys.
        /// </summary>
        private Dictionary<byte, string> functionKeyEventTrigger1FunctionKeys;
        /// <summary>
        /// Trigger 2 counterpart of the cache above, cleared and rebuilt under the same rules.
        /// </summary>
        private Dictionary<byte, string> functionKeyEventTrigger2FunctionKeys;
        /// <summary>
        /// Within this class it is set only by the constructor. A null or unrelated object makes
        /// every pattern match below fail, so the page shows defaults instead of throwing.
        /// </summary>
        public object CurrentObject { get; private set; }

        public GeneralViewModel(object currentObject)
        {
            CurrentObject = currentObject;
            // The title is computed once here and not refreshed later; for example, translations
            // "A" and "B" give "A - B".
            Title = string.Format("{0} - {1}", BrilaTor.Translation.Translation.GetTranslation("label.functionKeys", false),
                BrilaTor.Translation.Translation.GetTranslation("menu.functionKeysGeneral", false));
        }

        /// <summary>
        /// Master flag for the 22 to 28 block; it is false when the object lacks
        /// IFunctionKeyManipulation, including when CurrentObject is null.
        /// </summary>
        public bool CanFunctionMappingManipulateSusiFunctions
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.HasFunctionKeyManipulation;
            }
        }

        #region FM22

        /// <summary>
        /// Each FM region repeats one pattern: a Can flag taken from the object's Has member, a
        /// caption, a configuration variable view and the switch itself. A change to one region's
        /// shape has to be mirrored in the other six.
        /// </summary>
        public bool CanManipulateSusiFunction22
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.HasManipulateSusiFunction22;
            }
        }

        /// <summary>
        /// Returns an empty string rather than null, so a bound label stays blank when the
        /// interface is missing.
        /// </summary>
        public string IsManipulateSusiFunction22Caption
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return string.Empty;
                }

                return x.IsManipulateSusiFunction22Caption;
            }
        }

        /// <summary>
        /// A new ConfigurationVariableViewModel is built on every read, so raising a change for
        /// this name is enough for the view to pick up a fresh instance. Null is passed when the
        /// interface is missing.
        /// </summary>
        public ConfigurationVariableViewModel IsManipulateSusiFunction22Cv =>
            new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyManipulation x ? x.IsManipulateSusiFunction22Cv : null);

        public bool IsManipulateSusiFunction22
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.IsManipulateSusiFunction22;
            }
            set
            {
                // For objects without the interface the write is skipped, yet the notifications
                // below still fire, so the view re-reads and gets false back.
                if (CurrentObject is IFunctionKeyManipulation x)
                {
                    x.IsManipulateSusiFunction22 = value;
                }

                // After the own switch, all seven Cv names are raised, so each bound view rebuilds
                // its ConfigurationVariableViewModel after any switch from 22 to 28 changes. A
                // name left out here keeps its old instance until something else raises it.
                OnPropertyChanged(nameof(IsManipulateSusiFunction22));
                OnPropertyChanged(nameof(IsManipulateSusiFunction22Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction23Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction24Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction25Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction26Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction27Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction28Cv));
            }
        }

        #endregion

        #region FM23

        /// <summary>
        /// Same shape as FM22: the Can flag is false for objects without IFunctionKeyManipulation.
        /// </summary>
        public bool CanManipulateSusiFunction23
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.HasManipulateSusiFunction23;
            }
        }

        public string IsManipulateSusiFunction23Caption
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return string.Empty;
                }

                return x.IsManipulateSusiFunction23Caption;
            }
        }

        public ConfigurationVariableViewModel IsManipulateSusiFunction23Cv =>
            new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyManipulation x ? x.IsManipulateSusiFunction23Cv : null);

        public bool IsManipulateSusiFunction23
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.IsManipulateSusiFunction23;
            }
            set
            {
                // The write-through and fallback rules are the same as FM22's setter.
                if (CurrentObject is IFunctionKeyManipulation x)
                {
                    x.IsManipulateSusiFunction23 = value;
                }

                // The notification set is the same as FM22's: the own switch first, then all seven
                // Cv views.
                OnPropertyChanged(nameof(IsManipulateSusiFunction23));
                OnPropertyChanged(nameof(IsManipulateSusiFunction22Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction23Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction24Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction25Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction26Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction27Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction28Cv));
            }
        }

        #endregion

        #region FM24

        public bool CanManipulateSusiFunction24
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.HasManipulateSusiFunction24;
            }
        }

        public string IsManipulateSusiFunction24Caption
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return string.Empty;
                }

                return x.IsManipulateSusiFunction24Caption;
            }
        }

        public ConfigurationVariableViewModel IsManipulateSusiFunction24Cv =>
            new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyManipulation x ? x.IsManipulateSusiFunction24Cv : null);

        public bool IsManipulateSusiFunction24
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.IsManipulateSusiFunction24;
            }
            set
            {
                // The write is skipped for objects lacking the interface, yet every notification
                // below still fires.
                if (CurrentObject is IFunctionKeyManipulation x)
                {
                    x.IsManipulateSusiFunction24 = value;
                }

                OnPropertyChanged(nameof(IsManipulateSusiFunction24));
                OnPropertyChanged(nameof(IsManipulateSusiFunction22Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction23Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction24Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction25Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction26Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction27Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction28Cv));
            }
        }

        #endregion

        #region FM25

        public bool CanManipulateSusiFunction25
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.HasManipulateSusiFunction25;
            }
        }

        public string IsManipulateSusiFunction25Caption
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return string.Empty;
                }

                return x.IsManipulateSusiFunction25Caption;
            }
        }

        public ConfigurationVariableViewModel IsManipulateSusiFunction25Cv =>
            new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyManipulation x ? x.IsManipulateSusiFunction25Cv : null);

        public bool IsManipulateSusiFunction25
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.IsManipulateSusiFunction25;
            }
            set
            {
                // Same write-through as the other switches; only the HasManipulateSusiFunction25
                // flag decides whether the page offers it.
                if (CurrentObject is IFunctionKeyManipulation x)
                {
                    x.IsManipulateSusiFunction25 = value;
                }

                OnPropertyChanged(nameof(IsManipulateSusiFunction25));
                OnPropertyChanged(nameof(IsManipulateSusiFunction22Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction23Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction24Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction25Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction26Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction27Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction28Cv));
            }
        }

        #endregion

        #region FM26

        public bool CanManipulateSusiFunction26
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.HasManipulateSusiFunction26;
            }
        }

        public string IsManipulateSusiFunction26Caption
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return string.Empty;
                }

                return x.IsManipulateSusiFunction26Caption;
            }
        }

        public ConfigurationVariableViewModel IsManipulateSusiFunction26Cv =>
            new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyManipulation x ? x.IsManipulateSusiFunction26Cv : null);

        public bool IsManipulateSusiFunction26
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.IsManipulateSusiFunction26;
            }
            set
            {
                if (CurrentObject is IFunctionKeyManipulation x)
                {
                    x.IsManipulateSusiFunction26 = value;
                }

                // Raises the own switch and then the full 22 to 28 Cv list, like every other
                // switch in this block.
                OnPropertyChanged(nameof(IsManipulateSusiFunction26));
                OnPropertyChanged(nameof(IsManipulateSusiFunction22Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction23Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction24Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction25Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction26Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction27Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction28Cv));
            }
        }

        #endregion

        #region FM27
        
        public bool CanManipulateSusiFunction27
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.HasManipulateSusiFunction27;
            }
        }

        public string IsManipulateSusiFunction27Caption
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return string.Empty;
                }

                return x.IsManipulateSusiFunction27Caption;
            }
        }

        public ConfigurationVariableViewModel IsManipulateSusiFunction27Cv =>
            new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyManipulation x ? x.IsManipulateSusiFunction27Cv : null);

        public bool IsManipulateSusiFunction27
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.IsManipulateSusiFunction27;
            }
            set
            {
                if (CurrentObject is IFunctionKeyManipulation x)
                {
                    x.IsManipulateSusiFunction27 = value;
                }

                // Same notification set as the other switches; the list order has no effect beyond
                // the order in which the view re-reads.
                OnPropertyChanged(nameof(IsManipulateSusiFunction27));
                OnPropertyChanged(nameof(IsManipulateSusiFunction22Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction23Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction24Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction25Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction26Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction27Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction28Cv));
            }
        }

        #endregion

        #region FM28
        
        /// <summary>
        /// The notification lists in every setter name Cv views 22 through 28 only. A further
        /// number added after this region is not refreshed by the other switches unless those lists
        /// grow too.
        /// </summary>
        public bool CanManipulateSusiFunction28
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.HasManipulateSusiFunction28;
            }
        }

        public string IsManipulateSusiFunction28Caption
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return string.Empty;
                }

                return x.IsManipulateSusiFunction28Caption;
            }
        }
        
        public ConfigurationVariableViewModel IsManipulateSusiFunction28Cv =>
            new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyManipulation x ? x.IsManipulateSusiFunction28Cv : null);
        
        public bool IsManipulateSusiFunction28
        {
            get
            {
                if (!(CurrentObject is IFunctionKeyManipulation x))
                {
                    return false;
                }

                return x.IsManipulateSusiFunction28;
            }
            set
            {
                if (CurrentObject is IFunctionKeyManipulation x)
                {
                    x.IsManipulateSusiFunction28 = value;
                }

                // Completes the pattern: the own switch first, then all seven Cv views, so the
                // block stays consistent whichever switch the user changes.
                OnPropertyChanged(nameof(IsManipulateSusiFunction28));
                OnPropertyChanged(nameof(IsManipulateSusiFunction22Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction23Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction24Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction25Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction26Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction27Cv));
                OnPropertyChanged(nameof(IsManipulateSusiFunction28Cv));
            }
        }

        #endregion

        #region FKC Trigger

        /// <summary>
        /// True if either trigger is currently shown; both inner checks already account for the
        /// shared enable switch.
        /// </summary>
        public bool HasFunctionKeyEventTrigger => HasFunctionKeyEventTrigger1 || HasFunctionKeyEventTrigger2;

        /// <summary>
        /// Exactly one of this and CanFunctionKeyEventTriggerEnabled is true for any object; for
        /// example, an object with neither trigger interface shows the title.
        /// </summary>
        public bool ShowFunctionKeyEventTriggerTitle => !CanFunctionKeyEventTriggerEnabled;

        /// <summary>
        /// True when at least one trigger interface is implemented and reports an enable switch. An
        /// object implementing both counts if either one does.
        /// </summary>
        public bool CanFunctionKeyEventTriggerEnabled =>
            (CurrentObject is IFunctionKeyEventTrigger1 x && x.CanFunctionKeyEventTrigger1Enabled) ||
            (CurrentObject is IFunctionKeyEventTrigger2 y && y.CanFunctionKeyEventTrigger2Enabled);

        public bool IsFunctionKeyEventTriggerEnabled
        {
            get
            {
                // With no enable switch, the triggers count as enabled, which keeps
                // HasFunctionKeyEventTrigger1 and 2 from hiding them.
                if (CanFunctionKeyEventTriggerEnabled)
                {
                    // Trigger 1 wins when it has a switch, so if both have switches and disagree,
                    // trigger 1's value is shown.
                    if (CurrentObject is IFunctionKeyEventTrigger1 x && x.CanFunctionKeyEventTrigger1Enabled)
                    {
                        return x.IsFunctionKeyEventTrigger1Enabled;
                    }
                    // Reached only when trigger 1 offers no switch. Since
                    // CanFunctionKeyEventTriggerEnabled is true here, trigger 2 must be the one
                    // offering it.
                    return CurrentObject is IFunctionKeyEventTrigger2 y && y.CanFunctionKeyEventTrigger2Enabled && y.IsFunctionKeyEventTrigger2Enabled;
                }
                return true;
            }
            set
            {
                // Writes reach the object only when IsLoaded is true. Values pushed by binding
                // before that leave the object untouched, but the caches are still cleared and the
                // notifications still raised.
                if (IsLoaded)
                {
                    // Each implemented trigger interface receives the value, even one whose Can
                    // flag is false, so the two switches on the object stay in step.
                    if (CurrentObject is IFunctionKeyEventTrigger1 x)
                    {
                        x.IsFunctionKeyEventTrigger1Enabled = value;
                    }
                    if (CurrentObject is IFunctionKeyEventTrigger2 y)
                    {
                        y.IsFunctionKeyEventTrigger2Enabled = value;
                    }
                }
                
                // The key lists depend on this switch, so they are rebuilt on next access.
                functionKeyEventTrigger1FunctionKeys = null;
                functionKeyEventTrigger2FunctionKeys = null;

                // HasFunctionKeyEventTrigger1 and 2 read this switch, and the key lists and
                // selected labels read those, so the whole chain is announced for the view to
                // re-read.
                OnPropertyChanged(nameof(IsFunctionKeyEventTriggerEnabled));
                OnPropertyChanged(nameof(HasFunctionKeyEventTrigger1));
                OnPropertyChanged(nameof(HasFunctionKeyEventTrigger2));
                OnPropertyChanged(nameof(FunctionKeyEventTrigger1FunctionKeys));
                OnPropertyChanged(nameof(FunctionKeyEventTrigger1FunctionKey));
                OnPropertyChanged(nameof(FunctionKeyEventTrigger2FunctionKeys));
                OnPropertyChanged(nameof(FunctionKeyEventTrigger2FunctionKey));
            }
        }

        public ConfigurationVariableViewModel IsFunctionKeyEventTriggerEnabledCv
        {
            get
            {
                // Gathers the enable configuration variables of both triggers into one combined
                // view.
                var newCvs = new List<ConfigurationVariable>();
                try
                {
                    // This tests the interface's own Has flag, not this class's
                    // HasFunctionKeyEventTrigger1. The variables are therefore included even while
                    // the switch is off and the trigger is hidden.
                    if (CurrentObject is IFunctionKeyEventTrigger1 x && x.HasFunctionKeyEventTrigger1)
                    {
                        newCvs.AddRange(x.IsFunctionKeyEventTrigger1EnabledCv);
                    }
                    
                    if (CurrentObject is IFunctionKeyEventTrigger2 y && y.HasFunctionKeyEventTrigger2)
                    {
                        newCvs.AddRange(y.IsFunctionKeyEventTrigger2EnabledCv);
                    }
                }
                catch (Exception)
                {
                }
                // If an exception is thrown while collecting, the variables added before it are
                // still used; for example, trigger 1's set survives a failure on trigger 2's. With
                // nothing collected, the view gets an empty array, not null.
                return new ConfigurationVariableViewModel(newCvs.ToArray());
            }
        }

        #endregion
        
        #region FKC Trigger 1
        
        public bool HasFunctionKeyEventTrigger1
        {
            get
            {
                // A trigger is hidden while an existing enable switch is off. When no switch
                // exists, this check is skipped and only the interface decides.
                if (CanFunctionKeyEventTriggerEnabled && !IsFunctionKeyEventTriggerEnabled)
                {
                    return false;
                }

                if (!(CurrentObject is IFunctionKeyEventTrigger1 x))
                {
                    return false;
                }

                return x.HasFunctionKeyEventTrigger1;
            }
        }

        /// <summary>
        /// The list is built on first access and rebuilt after the enable switch changes. Its
        /// contents depend on HasFunctionKeyEventTrigger1 at that moment: if the trigger is hidden
        /// then, the list stays empty until the switch changes.
        /// </summary>
        private void InitFunctionKeyEventTrigger1FunctionKeys()
        {
            // The null test makes this a no-op after the first build, until the enable setter
            // clears the field.
            if (functionKeyEventTrigger1FunctionKeys == null)
            {
                functionKeyEventTrigger1FunctionKeys = new Dictionary<byte, string>();

                // Even when this gate is closed, the cached dictionary is non-null, so the
                // accessors below never dereference null after this call.
                if (HasFunctionKeyEventTrigger1)
                {
                    var keys = (CurrentObject as IFunctionKeyEventTrigger1).GetFunctionKeyEventTrigger1PossibleFunctionKeys();

                    for (var i = 0; i < keys.Length; i++)
                    {
                        // Keys are function key numbers and values are display labels; for
                        // example, Number 5 with Name "Light" gives "F5: Light". Dictionary.Add
                        // throws ArgumentException if two possible keys share a number.
                        functionKeyEventTrigger1FunctionKeys.Add(keys[i].Number, string.Format("F{0}: {1}", keys[i].Number, keys[i].Name));
                    }
                }
            }
        }

        public string[] FunctionKeyEventTrigger1FunctionKeys
        {
            get
            {
                InitFunctionKeyEventTrigger1FunctionKeys();
                // Returns a fresh array of labels from the cache. A choice comes back through
                // FunctionKeyEventTrigger1FunctionKey as one of these same strings.
                return functionKeyEventTrigger1FunctionKeys.Values.ToArray();
            }
        }

        public string FunctionKeyEventTrigger1FunctionKey
        {
            get
            {
                // Builds the cache first, so the lookup below can map the object's current key
                // number to its label.
                InitFunctionKeyEventTrigger1FunctionKeys();

                if (HasFunctionKeyEventTrigger1)
                {
                    var f = (CurrentObject as IFunctionKeyEventTrigger1).FunctionKeyEventTrigger1FunctionKey;

                    // No key, or a key whose number is not among the cached possible keys, shows
                    // as an empty string rather than as its own label.
                    if (f != null && functionKeyEventTrigger1FunctionKeys.ContainsKey(f.Number))
                    {
                        return functionKeyEventTrigger1FunctionKeys[f.Number];
                    }
                }

                return string.Empty;
            }
            set
            {
                // As with the enable switch, edits before IsLoaded do not reach the object, but
                // the change is still announced so the view re-reads the object's value.
                if (IsLoaded)
                {
                    if (HasFunctionKeyEventTrigger1)
                    {
                        var found = false;

                        // Matching uses a fresh list from the object rather than the cache, and
                        // rebuilds each label in the same format as the init method so the strings
                        // compare equal.
                        var keys = (CurrentObject as IFunctionKeyEventTrigger1).GetFunctionKeyEventTrigger1PossibleFunctionKeys();

                        for (var i = 0; i < keys.Length; i++)
                        {
                            // Ordinal, case-sensitive comparison where the first matching key
                            // wins; for example, picking "F5: Light" selects the key with Number
                            // 5.
                            if (string.Format("F{0}: {1}", keys[i].Number, keys[i].Name).Equals(value))
                            {
                                (CurrentObject as IFunctionKeyEventTrigger1).FunctionKeyEventTrigger1FunctionKey = keys[i];
                                found = true;
                                break;
                            }
                        }

                        // Any value that matches no label, including null or an empty string,
                        // clears the selection on the object.
                        if (!found)
                        {
                            (CurrentObject as IFunctionKeyEventTrigger1).FunctionKeyEventTrigger1FunctionKey = null;
                        }
                    }
                }
                OnPropertyChanged(nameof(FunctionKeyEventTrigger1FunctionKey));
            }
        }

        /// <summary>
        /// Built afresh on every read like the other Cv views; nothing in this class raises a
        /// change for it.
        /// </summary>
        public ConfigurationVariableViewModel FunctionKeyEventTrigger1FunctionKeyCv =>
            new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyEventTrigger1 x ? x.FunctionKeyEventTrigger1FunctionKeyCv : null);

        #endregion

        #region FKC Trigger 2

        /// <summary>
        /// Mirrors HasFunctionKeyEventTrigger1, including the shared enable switch, so turning that
        /// switch off hides both triggers together.
        /// </summary>
        public bool HasFunctionKeyEventTrigger2
        {
            get
            {
                if (CanFunctionKeyEventTriggerEnabled && !IsFunctionKeyEventTriggerEnabled)
                {
                    return false;
                }

                if (!(CurrentObject is IFunctionKeyEventTrigger2 x))
                {
                    return false;
                }

                return x.HasFunctionKeyEventTrigger2;
            }
        }

        /// <summary>
        /// Built like the trigger 1 list; contents depend on HasFunctionKeyEventTrigger2 at
        /// first access and are refreshed after the enable switch changes.
        /// </summary>
        private void InitFunctionKeyEventTrigger2FunctionKeys()
        {
            if (functionKeyEventTrigger2FunctionKeys == null)
            {
                functionKeyEventTrigger2FunctionKeys = new Dictionary<byte, string>();

                // Gated by the view model's Has flag, so a hidden trigger 2 caches an empty
                // dictionary until the enable setter clears it.
                if (HasFunctionKeyEventTrigger2)
                {
                    var keys = (CurrentObject as IFunctionKeyEventTrigger2).GetFunctionKeyEventTrigger2PossibleFunctionKeys();

                    for (var i = 0; i < keys.Length; i++)
                    {
                        // Same label format and same duplicate-number rule as trigger 1; for
                        // example, Number 2 gives a label starting "F2: ".
                        functionKeyEventTrigger2FunctionKeys.Add(keys[i].Number, string.Format("F{0}: {1}", keys[i].Number, keys[i].Name));
                    }
                }
            }
        }

        public string[] FunctionKeyEventTrigger2FunctionKeys
        {
            get
            {
                InitFunctionKeyEventTrigger2FunctionKeys();
                return functionKeyEventTrigger2FunctionKeys.Values.ToArray();
            }
        }

        public string FunctionKeyEventTrigger2FunctionKey
        {
            get
            {
                // Same lookup as trigger 1, made against trigger 2's own cache.
                InitFunctionKeyEventTrigger2FunctionKeys();

                if (HasFunctionKeyEventTrigger2)
                {
                    var f = (CurrentObject as IFunctionKeyEventTrigger2).FunctionKeyEventTrigger2FunctionKey;

                    if (f != null && functionKeyEventTrigger2FunctionKeys.ContainsKey(f.Number))
                    {
                        return functionKeyEventTrigger2FunctionKeys[f.Number];
                    }
                }

                return string.Empty;
            }
            set
            {
                // Gated by IsLoaded and the view model's Has flag, exactly like trigger 1.
                if (IsLoaded)
                {
                    if (HasFunctionKeyEventTrigger2)
                    {
                        var found = false;

                        var keys = (CurrentObject as IFunctionKeyEventTrigger2).GetFunctionKeyEventTrigger2PossibleFunctionKeys();

                        for (var i = 0; i < keys.Length; i++)
                        {
                            // Labels are rebuilt from a fresh possible-key list and compared
                            // exactly, as for trigger 1.
                            if (string.Format("F{0}: {1}", keys[i].Number, keys[i].Name).Equals(value))
                            {
                                (CurrentObject as IFunctionKeyEventTrigger2).FunctionKeyEventTrigger2FunctionKey = keys[i];
                                found = true;
                                break;
                            }
                        }

                        // No match clears only trigger 2's key; trigger 1's selection is
                        // unaffected.
                        if (!found)
                        {
                            (CurrentObject as IFunctionKeyEventTrigger2).FunctionKeyEventTrigger2FunctionKey = null;
                        }
                    }
                }
                // Raised even when nothing was written, so the view falls back to the object's
                // stored key.
                OnPropertyChanged(nameof(FunctionKeyEventTrigger2FunctionKey));
            }
        }

        /// <summary>
        /// Null is passed for objects lacking the trigger 2 interface.
        /// </summary>
        public ConfigurationVariableViewModel FunctionKeyEventTrigger2FunctionKeyCv =>
            new ConfigurationVariableViewModel(CurrentObject is IFunctionKeyEventTrigger2 x ? x.FunctionKeyEventTrigger2FunctionKeyCv : null);

        #endregion
    }
}
