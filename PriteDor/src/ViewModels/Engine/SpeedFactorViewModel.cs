/*
 * Exposes the speed, direction and deceleration settings of one project object to a Xamarin.Forms
 * page, adapting to whichever engine interfaces that object implements. Every property tests
 * CurrentObject against IEngineBase, IEngineSpeedRate2, IEngineSpeedRate3 or
 * IEmergencyBrakeDeceleration, and returns a fixed fallback when the interface is missing, so the
 * view model can be bound to any object. Setters write through to the model only once IsLoaded is
 * true, but they raise change notifications either way. ResetCommand asks the user to confirm,
 * restores factory values for each supported setting and notifies the matching properties. The
 * additional speed rate rows appear only while IsSpeedRateAdditionalExpanded is true, because
 * their Has flags depend on it.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Engine
{
    /// <summary>
    /// Holds no copy of any setting value apart from the two expansion flags; every getter reads
    /// the model on each call, so the page always shows the model's current state.
    /// </summary>
    public class SpeedFactorViewModel : BaseViewModel
    {
        /// <summary>
        /// Only the constructor assigns this in the shown code, so each type test gives the same
        /// answer for the view model's whole lifetime. That is why the lazily cached Cv wrappers
        /// below can be built once and reused.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Any object is accepted, including null. With null, every "is" test fails, so every
        /// property returns its fallback and a confirmed reset changes nothing.
        /// </summary>
        public SpeedFactorViewModel(object currentObject)
        { 
            CurrentObject = currentObject;
            
            // The title is looked up by translation key once, at construction, so a later language
            // change does not update it here.
            Title = Translation.GetTranslation("title.speedFactor");

            //Create actions for commands
            ResetCommand = new Command(OnResetCommand);
        }

        //Commands
        public System.Windows.Input.ICommand ResetCommand { get; }

        /// <summary>
        /// Runs when ResetCommand executes. The command returns at once; the dialog and any resets
        /// happen later, in the queued lambda.
        /// </summary>
        void OnResetCommand()
        {
            // DisplayAlert is awaited inside a lambda queued on the main thread, so the alert and
            // the following OnPropertyChanged calls run on the UI thread even if the command is
            // invoked from elsewhere.
            Device.BeginInvokeOnMainThread(async () => {
                // The four translated strings are the title, the question and the yes and no
                // button labels, in the order DisplayAlert takes them. The returned bool is true
                // only for the yes button.
                bool answer = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.resetSettingsCvTitle"), 
                    Translation.GetTranslation("dialog.resetSettingsCvQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no"));
                // Choosing no, or dismissing the dialog, leaves every setting untouched.
                if (answer == true)
                {
                    // The four interface blocks are independent ifs, not else-ifs. An object that
                    // implements several interfaces has every applicable group reset, in the order
                    // written.
                    if (CurrentObject is IEngineBase)
                    {
                        IEngineBase obj = CurrentObject as IEngineBase;
                        // The direction reset is unconditional within IEngineBase, unlike the
                        // settings below, which are reset only when their Has flag is true.
                        obj.IsEngineDirectionToggledFactoryReset();
                        // Each reset is followed by a notification that uses the view model's
                        // property name. A bound control then re-reads the getter, which returns
                        // the model's new value; without it the page would keep showing the old
                        // value.
                        OnPropertyChanged("IsEngineDirectionToggled");
                        // Settings the model does not support are skipped. For example, an engine
                        // with HasSpeedRateDeceleration false keeps its deceleration value and
                        // gets no notification for it.
                        if (obj.HasSpeedRateAcceleration == true) {
                            obj.SpeedRateAccelerationFactoryReset();
                            OnPropertyChanged("SpeedRateAcceleration");
                        }
                        if (obj.HasSpeedRateDeceleration == true)
                        {
                            obj.SpeedRateDecelerationFactoryReset();
                            OnPropertyChanged("SpeedRateDeceleration");
                        }                  
                        if (obj.HasSpeedRateSmoothAcceleration == true)
                        {
                            obj.SpeedRateSmoothAccelerationFactoryReset();
                            OnPropertyChanged("SpeedRateSmoothAcceleration");
                        }
                        if (obj.HasSpeedTrimForward == true)
                        {
                            obj.SpeedTrimForwardFactoryReset();
                            OnPropertyChanged("SpeedTrimForward");
                        }
                        if (obj.HasSpeedTrimReverse == true)
                        {
                            obj.SpeedTrimReverseFactoryReset();
                            OnPropertyChanged("SpeedTrimReverse");
                        }
                    }
                    //Engine speed rates additional
                    if (CurrentObject is IEngineSpeedRate2)
                    {
                        // These checks use the model's own Has flags, not this view model's
                        // HasSpeedRateAcceleration2 and HasSpeedRateDeceleration2. The resets
                        // therefore run even while the additional section is collapsed, when those
                        // view model flags read false.
                        IEngineSpeedRate2 obj = CurrentObject as IEngineSpeedRate2;
                        if (obj.HasSpeedRateAcceleration2 == true)
                        {
                            obj.SpeedRateAcceleration2FactoryReset();
                            OnPropertyChanged("SpeedRateAcceleration2");
                        }
                        if (obj.HasSpeedRateDeceleration2 == true)
                        {
                            obj.SpeedRateDeceleration2FactoryReset();
                            OnPropertyChanged("SpeedRateDeceleration2");
                        }
                    }
                    if (CurrentObject is IEngineSpeedRate3)
                    {
                        // Same pattern as the IEngineSpeedRate2 block: each rate is reset only if
                        // the model reports it, then notified by name.
                        IEngineSpeedRate3 obj = CurrentObject as IEngineSpeedRate3;
                        if (obj.HasSpeedRateAcceleration3 == true)
                        {
                            obj.SpeedRateAcceleration3FactoryReset();
                            OnPropertyChanged("SpeedRateAcceleration3");
                        }
                        if (obj.HasSpeedRateDeceleration3 == true)
                        {
                            obj.SpeedRateDeceleration3FactoryReset();
                            OnPropertyChanged("SpeedRateDeceleration3");
                        }
                    }
                    if (CurrentObject is IEmergencyBrakeDeceleration)
                    {
                        // The emergency brake value is reset only when the model reports it,
                        // independent of the expansion state.
                        IEmergencyBrakeDeceleration obj = CurrentObject as IEmergencyBrakeDeceleration;
                        if (obj.HasEmergencyBrakeDeceleration == true)
                        {
                            obj.EmergencyBrakeDecelerationFactoryReset();
                            OnPropertyChanged("EmergencyBrakeDeceleration");
                        }
                    }
                }
             });
        }

        //Waittime on direction change
        public bool HasWaitTimeOnDirectionChange
        {
            // False for any object that is not an IEngineBase, so a page bound to this can hide
            // the wait time row.
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return false;
                return (CurrentObject as IEngineBase).HasWaitTimeOnDirectionChange;
            }
        }
        public int WaitTimeOnDirectionChange
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 0;
                // The model stores a uint and this returns an int. In an unchecked context, a
                // value above int.MaxValue would read back as a negative number.
                return (int)(CurrentObject as IEngineBase).WaitTimeOnDirectionChange;
            }
            set
            {
                // Until IsLoaded is true, values pushed by bindings are not written to the model.
                // The notification below still fires, so the control reads back the model's value
                // from the getter.
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineBase == true)
                    {
                        (CurrentObject as IEngineBase).WaitTimeOnDirectionChange = (uint)value;
                    }
                }
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Falls back to 1 when no engine is present.
        /// </summary>
        public double WaitTimeOnDirectionChangeMultiplier
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).WaitTimeOnDirectionChangeMultiplier;
            }
        }
        /// <summary>
        /// Falls back to 1 rather than 0 when no engine is present.
        /// </summary>
        public uint WaitTimeOnDirectionChangeMaximum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).WaitTimeOnDirectionChangeMaximum;
            }
        }
        /// <summary>
        /// Builds a new wrapper on every read, unlike SpeedRateAccelerationCv, which caches one.
        /// Without an engine, it wraps null.
        /// </summary>
        public ConfigurationVariableViewModel WaitTimeOnDirectionChangeCv
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return new ConfigurationVariableViewModel(null, false);
                return new ConfigurationVariableViewModel((CurrentObject as IEngineBase).WaitTimeOnDirectionChangeCv, false);
            }
        }

        //Engine direction
        public bool HasEngineDirectionToggle
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return false;
                // Maps to the model's CanEngineDirectionToggled flag, which is named differently
                // from this property.
                return (CurrentObject as IEngineBase).CanEngineDirectionToggled;
            }
        }
        public bool IsEngineDirectionToggled
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return false;                
                return (CurrentObject as IEngineBase).IsEngineDirectionToggled;
            }
            set
            {
                // Same IsLoaded gate as the other setters, with both conditions in one test. The
                // notification fires even when nothing is written.
                if (IsLoaded == true && CurrentObject is IEngineBase == true)
                {
                    (CurrentObject as IEngineBase).IsEngineDirectionToggled = value;
                }
                OnPropertyChanged();
            }
        }
        public ConfigurationVariableViewModel IsEngineDirectionToggledCv
        {
            get
            {
                // Like WaitTimeOnDirectionChangeCv, this creates a fresh wrapper on every read.
                if (CurrentObject is IEngineBase == true)
                { 
                    return new ConfigurationVariableViewModel((CurrentObject as IEngineBase).IsEngineDirectionToggledCv, false);
                }
                return new ConfigurationVariableViewModel(null, false);
            }
        }

        //SpeedAcceleration
        public bool HasSpeedTrim
        {
            // True if any one of the four flags is true. For example, an engine that supports only
            // forward trim gives true. Smooth acceleration is not part of this test.
            get { return (HasSpeedRateAcceleration == true || HasSpeedRateDeceleration == true || HasSpeedTrimForward == true || HasSpeedTrimReverse == true); }
        }
        /// <summary>
        /// UI-only state for the collapsible trim section. It is not stored in the model and starts
        /// collapsed.
        /// </summary>
        bool isSpeedTrimExpanded = false;
        public bool IsSpeedTrimExpanded
        {
            get { return isSpeedTrimExpanded; }
            // SetProperty from the base class updates the field and handles the change
            // notification for this property.
            set { SetProperty(ref isSpeedTrimExpanded, value); }
        }

        //Engine speed rate
        public bool HasSpeedRateAcceleration
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return false;
                return (CurrentObject as IEngineBase).HasSpeedRateAcceleration;
            }
        }
        public uint SpeedRateAcceleration
        {
            get
            {
                // Returns 0 when the object is not an engine.
                if (CurrentObject is IEngineBase)
                    return ((CurrentObject as IEngineBase).SpeedRateAcceleration);
                else
                    return 0;
            }
            // The uint from the binding is cast to byte before it reaches the model. In an
            // unchecked context, only the low eight bits survive, so 260 would be stored as 4.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineBase == true)
                    {
                        (CurrentObject as IEngineBase).SpeedRateAcceleration = (byte)value;
                    }
                }
                OnPropertyChanged("IsSpeedRateAcceleration");
                OnPropertyChanged("SpeedRateAcceleration");
            }
        }
        /// <summary>
        /// Lazily built wrapper. It stays null until the first read of SpeedRateAccelerationCv.
        /// </summary>
        ConfigurationVariableViewModel speedRateAccelerationCv;
        public ConfigurationVariableViewModel SpeedRateAccelerationCv
        {
            get
            {
                // The first read creates the wrapper, and every later read returns that same
                // instance. For a non-engine object, the cached wrapper holds null.
                if (speedRateAccelerationCv == null)
                {
                    if (CurrentObject is IEngineBase == false)
                        speedRateAccelerationCv = new ConfigurationVariableViewModel(null, false);
                    else
                        speedRateAccelerationCv = new ConfigurationVariableViewModel((CurrentObject as IEngineBase).SpeedRateAccelerationCv, false);
                }
                return speedRateAccelerationCv;
            }
        }
        /// <summary>
        /// Falls back to 1 when no engine is present.
        /// </summary>
        public uint SpeedRateAccelerationMaximum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;                
                return (CurrentObject as IEngineBase).SpeedRateAccelerationMaximum;
            }
        }
        /// <summary>
        /// Unlike the wait time and speed adjust multipliers, which fall back to 1, this one falls
        /// back to 0.
        /// </summary>
        public double SpeedRateAccelerationMultiplier
        {
            get
            {
                if (CurrentObject is IEngineBase)
                    return ((CurrentObject as IEngineBase).SpeedRateAccelerationMultiplier);
                return 0;
            }
        }

        public bool HasSpeedRateDeceleration
        {
            get
            {
                // False for non-engine objects, which also makes HasSpeedTrim depend only on the
                // remaining flags.
                if (CurrentObject is IEngineBase == false)
                    return false;
                return (CurrentObject as IEngineBase).HasSpeedRateDeceleration;
            }
        }
        public uint SpeedRateDeceleration
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 0;
                return (CurrentObject as IEngineBase).SpeedRateDeceleration;
            }
            // The same IsLoaded gate and byte cast as SpeedRateAcceleration apply. Only this
            // property's own name is notified.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineBase == true)
                    {
                        (CurrentObject as IEngineBase).SpeedRateDeceleration = (byte)value;
                    }
                }
                OnPropertyChanged("SpeedRateDeceleration");
            }
        }
        /// <summary>
        /// Cached the same way as speedRateAccelerationCv: built on first read, then reused.
        /// </summary>
        ConfigurationVariableViewModel speedRateDecelerationCv;
        public ConfigurationVariableViewModel SpeedRateDecelerationCv
        {
            get 
            {
                if (speedRateDecelerationCv == null)
                {
                    if (CurrentObject is IEngineBase == false)
                        speedRateDecelerationCv = new ConfigurationVariableViewModel(null, false);
                    else
                        speedRateDecelerationCv = new ConfigurationVariableViewModel((CurrentObject as IEngineBase).SpeedRateDecelerationCv, false);
                }
                return speedRateDecelerationCv;
            }
        }
        /// <summary>
        /// Falls back to 1 when no engine is present.
        /// </summary>
        public uint SpeedRateDecelerationMaximum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).SpeedRateDecelerationMaximum;
            }
        }
        /// <summary>
        /// Falls back to 0, matching SpeedRateAccelerationMultiplier.
        /// </summary>
        public double SpeedRateDecelerationMultiplier
        {
            get
            {
                if (CurrentObject is IEngineBase)
                    return (CurrentObject as IEngineBase).SpeedRateDecelerationMultiplier;
                return 0;
            }
        }

        /// <summary>
        /// Only this flag controls the smooth acceleration row; HasSpeedTrim does not include it.
        /// </summary>
        public bool HasSpeedRateSmoothAcceleration
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return false;
                return (CurrentObject as IEngineBase).HasSpeedRateSmoothAcceleration;
            }
        }
        public uint SpeedRateSmoothAcceleration
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 0;
                return (CurrentObject as IEngineBase).SpeedRateSmoothAcceleration;
            }
            // Writes a byte to the model under the IsLoaded gate, then notifies
            // SpeedRateSmoothAcceleration.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineBase == true)
                    {
                        (CurrentObject as IEngineBase).SpeedRateSmoothAcceleration = (byte)value;
                    }
                }
                OnPropertyChanged("SpeedRateSmoothAcceleration");
            }
        }
        /// <summary>
        /// Not cached; each read returns a new wrapper.
        /// </summary>
        public ConfigurationVariableViewModel SpeedRateSmoothAccelerationCv
        {
            get 
            {
                if (CurrentObject is IEngineBase == false)
                    return new ConfigurationVariableViewModel(null, false);
                return new ConfigurationVariableViewModel((CurrentObject as IEngineBase).SpeedRateSmoothAccelerationCv, false);
            }            
        }
        /// <summary>
        /// Falls back to 0, unlike the other maxima in this class, which fall back to 1.
        /// </summary>
        public uint SpeedRateSmoothAccelerationMaximum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 0;
                return (CurrentObject as IEngineBase).SpeedRateAccelerationMaximum;
            }
        }

        public bool HasSpeedTrimForward
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return false;
                return (CurrentObject as IEngineBase).HasSpeedTrimForward;
            }
        }
        /// <summary>
        /// Falls back to 1 when no engine is present, while the text form below falls back to an
        /// empty string.
        /// </summary>
        public uint SpeedTrimForward
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).SpeedTrimForward;
            }
            // Also notifies SpeedTrimForwardText, because that text is derived from the same model
            // value and would otherwise show the old number or label.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineBase == true)
                    {
                        (CurrentObject as IEngineBase).SpeedTrimForward = (byte)value;
                    }
                }
                OnPropertyChanged("IsSpeedTrimForward");
                OnPropertyChanged("SpeedTrimForward");
                OnPropertyChanged("SpeedTrimForwardText");
            }
        }
        /// <summary>
        /// Built on first read and then reused, like the other cached Cv wrappers.
        /// </summary>
        ConfigurationVariableViewModel speedTrimForwardCv;
        public ConfigurationVariableViewModel SpeedTrimForwardCv
        {
            get 
            {
                if (speedTrimForwardCv == null)
                {
                    if (CurrentObject is IEngineBase == false)
                        speedTrimForwardCv = new ConfigurationVariableViewModel(null, false);
                    else
                        speedTrimForwardCv = new ConfigurationVariableViewModel((CurrentObject as IEngineBase).SpeedTrimForwardCv, false);
                }
                return speedTrimForwardCv;
            }
        }
        /// <summary>
        /// Falls back to 1 when no engine is present.
        /// </summary>
        public uint SpeedTrimForwardMaximum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).SpeedTrimForwardMaximum;
            }
        }
        /// <summary>
        /// Turns the trim value into display text. 0 becomes the translated "label.off" string; any
        /// other value is printed as a number, so 37 becomes "37". Without an engine, it returns an
        /// empty string.
        /// </summary>
        public string SpeedTrimForwardText
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return string.Empty;                
                else
                {
                    // This reads the model directly rather than the SpeedTrimForward property, so
                    // the fallback of 1 never reaches this text.
                    if ((CurrentObject as IEngineBase).SpeedTrimForward == 0)
                        return Translation.GetTranslation("label.off");
                    else
                        return (CurrentObject as IEngineBase).SpeedTrimForward.ToString();
                }
            }
        }

        public bool HasSpeedTrimReverse
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return false;
                return (CurrentObject as IEngineBase).HasSpeedTrimReverse;
            }
        }
        /// <summary>
        /// Falls back to 128 when no engine is present, unlike forward trim, which falls back to 1.
        /// </summary>
        public uint SpeedTrimReverse
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 128;
                return (CurrentObject as IEngineBase).SpeedTrimReverse;
            }
            // Notifies both the value and SpeedTrimReverseText, so the number and its label stay
            // in step.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineBase == true)
                    {
                        (CurrentObject as IEngineBase).SpeedTrimReverse = (byte)value;
                    }
                }
                OnPropertyChanged("SpeedTrimReverse");
                OnPropertyChanged("SpeedTrimReverseText");
            }
        }
        /// <summary>
        /// Built on first read and then reused.
        /// </summary>
        ConfigurationVariableViewModel speedTrimReverseCv;
        public ConfigurationVariableViewModel SpeedTrimReverseCv
        {
            get 
            {
                if (speedTrimReverseCv == null)
                {
                    if (CurrentObject is IEngineBase == false)
                        speedTrimReverseCv = new ConfigurationVariableViewModel(null, false);
                    else
                        speedTrimReverseCv = new ConfigurationVariableViewModel((CurrentObject as IEngineBase).SpeedTrimReverseCv, false);
                }
                return speedTrimReverseCv;
            }
        }
        /// <summary>
        /// Falls back to 1 when no engine is present.
        /// </summary>
        public uint SpeedTrimReverseMaximum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).SpeedTrimReverseMaximum;
            }
        }
        /// <summary>
        /// Same mapping as SpeedTrimForwardText: 0 gives the translated off label, and any other
        /// value gives its decimal text.
        /// </summary>
        public string SpeedTrimReverseText
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return string.Empty;
                else
                {
                    if ((CurrentObject as IEngineBase).SpeedTrimReverse == 0)
                        return Translation.GetTranslation("label.off");
                    else
                        return (CurrentObject as IEngineBase).SpeedTrimReverse.ToString();
                }
            }
        }

        //Speed adjust acceleration
        public bool HasSpeedAdjustAcceleration
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return false;                
                return (CurrentObject as IEngineBase).HasSpeedAdjustAcceleration;
            }
        }
        /// <summary>
        /// The speed adjust values are signed ints with an explicit minimum, so unlike the
        /// byte-backed rates, this range can start below zero.
        /// </summary>
        public int SpeedAdjustAccelerationMinimum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 0;
                return (CurrentObject as IEngineBase).SpeedAdjustAccelerationMinimum;
            }
        }
        public int SpeedAdjustAccelerationMaximum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).SpeedAdjustAccelerationMaximum;
            }
        }
        /// <summary>
        /// The value goes to the model as an int with no byte cast.
        /// </summary>
        public int SpeedAdjustAcceleration
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 0;
                return (CurrentObject as IEngineBase).SpeedAdjustAcceleration;
            }
            set
            {
                // Written only after loading and only to an engine. The notification below fires
                // in every case.
                if (IsLoaded == true && CurrentObject is IEngineBase == true) {
                    (CurrentObject as IEngineBase).SpeedAdjustAcceleration = value;
                }
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Returns null rather than a wrapper around null when no engine is present, so anything
        /// bound here must tolerate null. With an engine, a new wrapper is created on each read.
        /// </summary>
        public ConfigurationVariableViewModel SpeedAdjustAccelerationCv
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return null;
                return new ConfigurationVariableViewModel((CurrentObject as IEngineBase).SpeedAdjustAccelerationCv, false);
            }
        }
        /// <summary>
        /// Falls back to 1 when no engine is present.
        /// </summary>
        public double SpeedAdjustAccelerationMultiplier
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).SpeedAdjustAccelerationMultiplier;
            }
        }

        //Speed adjust deceleration
        public bool HasSpeedAdjustDeceleration
        {
            // Reports the model's flag directly; this property does not depend on any expansion
            // state.
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return false;
                return (CurrentObject as IEngineBase).HasSpeedAdjustDeceleration;
            }
        }
        /// <summary>
        /// Falls back to 0 when no engine is present, like SpeedAdjustAccelerationMinimum.
        /// </summary>
        public int SpeedAdjustDecelerationMinimum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 0;
                return (CurrentObject as IEngineBase).SpeedAdjustDecelerationMinimum;
            }
        }
        /// <summary>
        /// Falls back to 1 when no engine is present.
        /// </summary>
        public int SpeedAdjustDecelerationMaximum
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).SpeedAdjustDecelerationMaximum;
            }
        }
        /// <summary>
        /// Passed through as an int under the same IsLoaded gate as SpeedAdjustAcceleration.
        /// </summary>
        public int SpeedAdjustDeceleration
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 0;
                return (CurrentObject as IEngineBase).SpeedAdjustDeceleration;
            }
            set
            {
                if (IsLoaded == true && CurrentObject is IEngineBase == true) {
                    (CurrentObject as IEngineBase).SpeedAdjustDeceleration = value;
                }
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Returns null when no engine is present, matching SpeedAdjustAccelerationCv.
        /// </summary>
        public ConfigurationVariableViewModel SpeedAdjustDecelerationCv
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return null;

                return new ConfigurationVariableViewModel((CurrentObject as IEngineBase).SpeedAdjustDecelerationCv, false);
            }
        }
        /// <summary>
        /// Falls back to 1 when no engine is present.
        /// </summary>
        public double SpeedAdjustDecelerationMultiplier
        {
            get
            {
                if (CurrentObject is IEngineBase == false)
                    return 1;
                return (CurrentObject as IEngineBase).SpeedAdjustDecelerationMultiplier;
            }
        }

        //Additional speed factors
        public bool HasSpeedRateAdditional
        {
            // Checks the model's flags directly and ignores IsSpeedRateAdditionalExpanded, so it
            // stays true while the section is collapsed. It returns true at the first supported
            // setting found and false only if none of the five is supported.
            get
            {
                if (CurrentObject is IEngineSpeedRate2)
                {
                    if ((CurrentObject as IEngineSpeedRate2).HasSpeedRateAcceleration2 == true ||
                    (CurrentObject as IEngineSpeedRate2).HasSpeedRateDeceleration2 == true)
                        return true;
                }
                if (CurrentObject is IEngineSpeedRate3)
                {
                    if ((CurrentObject as IEngineSpeedRate3).HasSpeedRateAcceleration3 == true ||
                    (CurrentObject as IEngineSpeedRate3).HasSpeedRateDeceleration3 == true)
                        return true;
                }
                if (CurrentObject is IEmergencyBrakeDeceleration)
                {
                    if ((CurrentObject as IEmergencyBrakeDeceleration).HasEmergencyBrakeDeceleration == true)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// UI-only state for the additional speed section. It starts collapsed, which makes all
        /// five additional Has properties read false.
        /// </summary>
        bool isSpeedRateAdditionalExpanded = false;
        public bool IsSpeedRateAdditionalExpanded
        {
            get { return isSpeedRateAdditionalExpanded; }
            // Stores the value and then notifies the five Has properties, because their getters
            // depend on this flag. That makes their rows appear or disappear. No notification is
            // raised for IsSpeedRateAdditionalExpanded itself.
            set { 
                isSpeedRateAdditionalExpanded = value;
                OnPropertyChanged("HasSpeedRateAcceleration2");
                OnPropertyChanged("HasSpeedRateDeceleration2");
                OnPropertyChanged("HasSpeedRateAcceleration3");
                OnPropertyChanged("HasSpeedRateDeceleration3");
                OnPropertyChanged("HasEmergencyBrakeDeceleration");
            }
        }

        public bool HasSpeedRateAcceleration2
        {
            get
            {
                //Special case
                if (CurrentObject is IEngineSpeedRate2 == false)
                    return false;
                // For example, if the model supports this rate and the section is collapsed, the
                // result is false; once expanded, it is the model's flag.
                if (IsSpeedRateAdditionalExpanded == false)
                    return false;
                return (CurrentObject as IEngineSpeedRate2).HasSpeedRateAcceleration2;
            }
        }
        /// <summary>
        /// Exposed as int, but the setter casts to byte. The getter returns 0 when the interface is
        /// missing.
        /// </summary>
        public int SpeedRateAcceleration2
        {
            get
            {
                if (CurrentObject is IEngineSpeedRate2)
                    return ((CurrentObject as IEngineSpeedRate2).SpeedRateAcceleration2);
                else
                    return 0;
            }
            // The value is written only when loaded and only to an IEngineSpeedRate2 object; the
            // notification always fires.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineSpeedRate2 == true)
                    {
                        (CurrentObject as IEngineSpeedRate2).SpeedRateAcceleration2 = (byte)value;
                    }
                }
                OnPropertyChanged("SpeedRateAcceleration2");
            }
        }
        ConfigurationVariableViewModel speedRateAcceleration2Cv;
        public ConfigurationVariableViewModel SpeedRateAcceleration2Cv
        {
            get
            {
                if (speedRateAcceleration2Cv == null)
                {
                    // The conditional picks the interface reference or null, so the next line
                    // wraps either the model's Cv or null. The result is cached for later reads.
                    var obj = CurrentObject is IEngineSpeedRate2 ? CurrentObject as IEngineSpeedRate2 : null;
                    speedRateAcceleration2Cv = new ConfigurationVariableViewModel(obj == null ? null : obj.SpeedRateAcceleration2Cv, false);
                }
                return speedRateAcceleration2Cv;
            }
        }
        /// <summary>
        /// Falls back to 1 when the object lacks IEngineSpeedRate2.
        /// </summary>
        public uint SpeedRateAcceleration2Maximum
        {
            get
            {
                var obj = CurrentObject is IEngineSpeedRate2 ? CurrentObject as IEngineSpeedRate2 : null;
                if (obj != null)
                    return obj.SpeedRateAcceleration2Maximum;
                return 1;
            }
        }
        /// <summary>
        /// Falls back to 0 when the object lacks IEngineSpeedRate2.
        /// </summary>
        public double SpeedRateAcceleration2Multiplier
        {
            get
            {
                var obj = CurrentObject is IEngineSpeedRate2 ? CurrentObject as IEngineSpeedRate2 : null;
                if (obj != null)
                    return (obj).SpeedRateAcceleration2Multiplier;
                return 0;
            }
        }

        public bool HasSpeedRateDeceleration2
        {
            get
            {
                //Special case
                if (CurrentObject is IEngineSpeedRate2 == false)
                    return false;
                // Hidden while the additional section is collapsed, even if the model supports it.
                if (IsSpeedRateAdditionalExpanded == false)
                    return false;
                return (CurrentObject as IEngineSpeedRate2).HasSpeedRateDeceleration2;
            }
        }
        public int SpeedRateDeceleration2
        {
            get
            {
                if (CurrentObject is IEngineSpeedRate2)
                    return (CurrentObject as IEngineSpeedRate2).SpeedRateDeceleration2;
                else
                    return 0;
            }
            // Same gate and byte cast as SpeedRateAcceleration2.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineSpeedRate2 == true)
                    {
                        (CurrentObject as IEngineSpeedRate2).SpeedRateDeceleration2 = (byte)value;
                    }
                }
                OnPropertyChanged("SpeedRateDeceleration2");
            }
        }
        ConfigurationVariableViewModel speedRateDeceleration2Cv;
        public ConfigurationVariableViewModel SpeedRateDeceleration2Cv
        {
            get
            {
                if (speedRateDeceleration2Cv == null)
                {
                    // Cached on first read; without IEngineSpeedRate2, it wraps null.
                    var obj = CurrentObject is IEngineSpeedRate2 ? CurrentObject as IEngineSpeedRate2 : null;
                    speedRateDeceleration2Cv = new ConfigurationVariableViewModel(obj == null ? null : obj.SpeedRateDeceleration2Cv, false);
                }
                return speedRateDeceleration2Cv;
            }
        }
        /// <summary>
        /// Falls back to 1 when the object lacks IEngineSpeedRate2.
        /// </summary>
        public uint SpeedRateDeceleration2Maximum
        {
            get
            {
                var obj = CurrentObject is IEngineSpeedRate2 ? CurrentObject as IEngineSpeedRate2 : null;
                if (obj != null)
                    return obj.SpeedRateDeceleration2Maximum;
                return 1;
            }
        }
        /// <summary>
        /// Falls back to 0 when the object lacks IEngineSpeedRate2.
        /// </summary>
        public double SpeedRateDeceleration2Multiplier
        {
            get
            {
                var obj = CurrentObject is IEngineSpeedRate2 ? CurrentObject as IEngineSpeedRate2 : null;
                if (obj != null)
                    return (obj).SpeedRateDeceleration2Multiplier;
                return 0;
            }
        }

        public bool HasSpeedRateAcceleration3
        {
            get
            {
                //Special case
                if (CurrentObject is IEngineSpeedRate3 == false)
                    return false;
                // Requires both IEngineSpeedRate3 and an expanded section before the model's flag
                // is consulted.
                if (IsSpeedRateAdditionalExpanded == false)
                    return false;
                return (CurrentObject as IEngineSpeedRate3).HasSpeedRateAcceleration3;
            }
        }
        public int SpeedRateAcceleration3
        {
            get
            {
                if (CurrentObject is IEngineSpeedRate3)
                    return ((CurrentObject as IEngineSpeedRate3).SpeedRateAcceleration3);
                else
                    return 0;
            }
            // Writes a byte to an IEngineSpeedRate3 object only after loading; the notification
            // always fires.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineSpeedRate3 == true)
                    {
                        (CurrentObject as IEngineSpeedRate3).SpeedRateAcceleration3 = (byte)value;
                    }
                }
                OnPropertyChanged("SpeedRateAcceleration3");
            }
        }
        ConfigurationVariableViewModel speedRateAcceleration3Cv;
        public ConfigurationVariableViewModel SpeedRateAcceleration3Cv
        {
            get
            {
                if (speedRateAcceleration3Cv == null)
                {
                    // Cached on first read; without IEngineSpeedRate3, it wraps null.
                    var obj = CurrentObject is IEngineSpeedRate3 ? CurrentObject as IEngineSpeedRate3 : null;
                    speedRateAcceleration3Cv = new ConfigurationVariableViewModel(obj == null ? null : obj.SpeedRateAcceleration3Cv, false);
                }
                return speedRateAcceleration3Cv;
            }
        }
        /// <summary>
        /// Falls back to 1 when the object lacks IEngineSpeedRate3.
        /// </summary>
        public uint SpeedRateAcceleration3Maximum
        {
            get
            {
                var obj = CurrentObject is IEngineSpeedRate3 ? CurrentObject as IEngineSpeedRate3 : null;
                if (obj != null)
                    return obj.SpeedRateAcceleration3Maximum;
                return 1;
            }
        }
        /// <summary>
        /// Falls back to 0 when the object lacks IEngineSpeedRate3.
        /// </summary>
        public double SpeedRateAcceleration3Multiplier
        {
            get
            {
                var obj = CurrentObject is IEngineSpeedRate3 ? CurrentObject as IEngineSpeedRate3 : null;
                if (obj != null)
                    return obj.SpeedRateAcceleration3Multiplier;
                return 0;
            }
        }

        public bool HasSpeedRateDeceleration3
        {
            get
            {
                //Special case
                if (CurrentObject is IEngineSpeedRate3 == false)
                    return false;
                // Hidden while collapsed, like the other additional rates.
                if (IsSpeedRateAdditionalExpanded == false)
                    return false;
                return (CurrentObject as IEngineSpeedRate3).HasSpeedRateDeceleration3;
            }
        }
        public int SpeedRateDeceleration3
        {
            get
            {
                if (CurrentObject is IEngineSpeedRate3)
                    return ((CurrentObject as IEngineSpeedRate3).SpeedRateDeceleration3);
                else
                    return 0;
            }
            // Same gate and byte cast as SpeedRateAcceleration3.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEngineSpeedRate3 == true)
                    {
                        (CurrentObject as IEngineSpeedRate3).SpeedRateDeceleration3 = (byte)value;
                    }
                }
                OnPropertyChanged("SpeedRateDeceleration3");
            }
        }
        ConfigurationVariableViewModel speedRateDeceleration3Cv;
        public ConfigurationVariableViewModel SpeedRateDeceleration3Cv
        {
            get
            {
                if (speedRateDeceleration3Cv == null)
                {
                    // Cached on first read; without IEngineSpeedRate3, it wraps null.
                    var obj = CurrentObject is IEngineSpeedRate3 ? CurrentObject as IEngineSpeedRate3 : null;
                    speedRateDeceleration3Cv = new ConfigurationVariableViewModel(obj == null ? null : obj.SpeedRateDeceleration3Cv, false);
                }
                return speedRateDeceleration3Cv;
            }
        }
        /// <summary>
        /// Falls back to 1 when the object lacks IEngineSpeedRate3.
        /// </summary>
        public uint SpeedRateDeceleration3Maximum
        {
            get
            {
                var obj = CurrentObject is IEngineSpeedRate3 ? CurrentObject as IEngineSpeedRate3 : null;
                if (obj != null)
                    return obj.SpeedRateDeceleration3Maximum;
                return 1;
            }
        }
        /// <summary>
        /// Falls back to 0 when the object lacks IEngineSpeedRate3.
        /// </summary>
        public double SpeedRateDeceleration3Multiplier
        {
            get
            {
                var obj = CurrentObject is IEngineSpeedRate3 ? CurrentObject as IEngineSpeedRate3 : null;
                if (obj != null)
                    return obj.SpeedRateDeceleration3Multiplier;
                return 0;
            }
        }

        //Emergency brake deceleration
        public bool HasEmergencyBrakeDeceleration
        {
            get
            {
                //Special case
                if (CurrentObject is IEmergencyBrakeDeceleration == false)
                    return false;
                // The emergency brake row follows the same expansion rule as the additional speed
                // rates, so it is hidden while the section is collapsed.
                if (IsSpeedRateAdditionalExpanded == false)
                    return false;
                return (CurrentObject as IEmergencyBrakeDeceleration).HasEmergencyBrakeDeceleration;
            }
        }
        public int EmergencyBrakeDeceleration
        {
            get
            {
                if (CurrentObject is IEmergencyBrakeDeceleration)
                    return (CurrentObject as IEmergencyBrakeDeceleration).EmergencyBrakeDeceleration;
                else
                    return 0;
            }
            // Values pass through a byte cast, so in an unchecked context anything above 255 keeps
            // only its low eight bits.
            set
            {
                if (IsLoaded == true)
                {
                    if (CurrentObject is IEmergencyBrakeDeceleration == true)
                    {
                        (CurrentObject as IEmergencyBrakeDeceleration).EmergencyBrakeDeceleration = (byte)value;
                    }
                }
                OnPropertyChanged("EmergencyBrakeDeceleration");
            }
        }
        ConfigurationVariableViewModel emergencyBrakeDecelerationCv;
        public ConfigurationVariableViewModel EmergencyBrakeDecelerationCv
        {
            get
            {
                // Built once on first read; without IEmergencyBrakeDeceleration, it wraps null.
                if (emergencyBrakeDecelerationCv == null)
                {
                    var obj = CurrentObject is IEmergencyBrakeDeceleration ? CurrentObject as IEmergencyBrakeDeceleration : null;
                    emergencyBrakeDecelerationCv = new ConfigurationVariableViewModel(obj == null ? null : obj.EmergencyBrakeDecelerationCv, false);
                }
                return emergencyBrakeDecelerationCv;
            }
        }
        /// <summary>
        /// Falls back to 1 when the object lacks IEmergencyBrakeDeceleration.
        /// </summary>
        public uint EmergencyBrakeDecelerationMaximum
        {
            get
            {
                var obj = CurrentObject is IEmergencyBrakeDeceleration ? CurrentObject as IEmergencyBrakeDeceleration : null;
                if (obj != null)
                    return obj.EmergencyBrakeDecelerationMaximum;
                return 1;
            }
        }
        /// <summary>
        /// Falls back to 0, like the other speed rate multipliers in this class.
        /// </summary>
        public double EmergencyBrakeDecelerationMultiplier
        {
            get
            {
                var obj = CurrentObject is IEmergencyBrakeDeceleration ? CurrentObject as IEmergencyBrakeDeceleration : null;
                if (obj != null)
                    return obj.EmergencyBrakeDecelerationMultiplier;
                return 0;
            }
        }
    }
}
