/*
 * Exposes the analog direct-voltage motor-control settings of an IEngineDirectCurrent object for
 * binding. These are the choice among the no-speed-check, maximum-speed-check and voltage-based
 * maximum-speed-check modes, plus the numeric values that depend on that choice. The constructor
 * keeps the object only when it supports engine direct current, and every member falls back to a
 * fixed default when it did not. Has* properties combine the object's capabilities with the
 * current Use* mode to decide visibility, so each setter and the reset call RefreshAllControlls to
 * make bound controls re-evaluate both visibility and values. When an object is present, reading a
 * Use* flag also updates the IsHide state of its cached configuration-variable wrapper.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.AnalogConfiguration
{
    public class AnalogVoltageViewModel : BaseViewModel
    {
        public IEngineDirectCurrent EngineObject { get; private set; }
        public AnalogVoltageViewModel(IEngineDirectCurrent currentObject)
        {
            // An object without engine direct current is treated like null: EngineObject stays
            // null, the getters return their defaults (false, 0, 1 or 1.0), and the setters and
            // reset leave the model untouched.
            if ((currentObject != null) && (currentObject.HasEngineDirectCurrent))
            {
                EngineObject = currentObject;
            }
            Title = Translation.GetTranslation("title.analogVoltageConfiguration");
            ResetButtonClicked = new Command(OnResetButtonClicked);
        }

        /// <summary>
        /// Alle Werte änderen sich, somit auch die Vorbelegung.
        /// </summary>
        public ICommand ResetButtonClicked { get; private set; }
        /// <summary>
        /// Does nothing when the constructor rejected the object and EngineObject is null.
        /// </summary>
        public void OnResetButtonClicked()
        {
            if (EngineObject == null) return;
            // All nine factory resets run before a single refresh, so visibility derived from the
            // restored Use* modes is evaluated once, against the complete new state rather than a
            // partly reset object.
            EngineObject.UseMotorControlTheoryAnalogNoSpeedFactoryReset();
            EngineObject.DirectCurrentDirectVoltageSpeedAdjustFactoryReset();
            EngineObject.UseMotorControlTheoryAnalogMaxSpeedCheckFactoryReset();
            EngineObject.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageFactoryReset();
            EngineObject.DirectCurrentMinimumVoltageFactoryReset();
            EngineObject.DirectCurrentMinimumVoltageSoundFactoryReset();
            EngineObject.DirectCurrentMaximumVoltageFactoryReset();
            EngineObject.DirectCurrentHystereseFactoryReset();
            EngineObject.DirectCurrentMaximumSpeedFactoryReset();

            RefreshAllControlls();
        }
        /// <summary>
        /// Raises notifications for the visibility flags, the numeric values and the three Use*
        /// modes; bindings then re-read them, and re-reading the Use* getters is what refreshes
        /// IsHide on the cached wrappers. HasNoSpeedCheck, HasOnlyMaxSpeedCheck and the other
        /// capability-only properties are not raised here. They read only the object's Has*
        /// members, and this class assigns none of those.
        /// </summary>
        private void RefreshAllControlls()
        {
            OnPropertyChanged(nameof(HasHysterese));
            OnPropertyChanged(nameof(HasMaximumSpeed));
            OnPropertyChanged(nameof(HasDirectVoltageSpeedAdjust));
            OnPropertyChanged(nameof(HasMaximumVoltage));
            OnPropertyChanged(nameof(HasMaxSpeedCheckVoltage));
            OnPropertyChanged(nameof(HasMinimumVoltage));
            OnPropertyChanged(nameof(HasMinimumVoltageSound));

            OnPropertyChanged(nameof(DirectVoltageSpeedAdjust));
            OnPropertyChanged(nameof(Hysterese));
            OnPropertyChanged(nameof(MaximumSpeed));
            OnPropertyChanged(nameof(MaximumVoltage));
            OnPropertyChanged(nameof(MinimumVoltage));
            OnPropertyChanged(nameof(MinimumVoltageSound));

            OnPropertyChanged(nameof(UseMaxSpeedCheck));
            OnPropertyChanged(nameof(UseMaxSpeedCheckVoltage));
            OnPropertyChanged(nameof(UseNoSpeedCheck));
        }


        public bool HasNoSpeedCheck
        {
            get
            {
                if (EngineObject == null) return false;
                return EngineObject.HasMotorControlTheoryAnalogNoSpeedCheck;
            }
        }
        public bool UseNoSpeedCheck
        {
            get
            {
                if (EngineObject != null)
                {
                    // The getter has a side effect: it sets IsHide on the cached wrapper to the
                    // inverse of the mode, so the wrapper is hidden whenever this mode is off.
                    // Because bindings read this again after each RefreshAllControlls, the
                    // wrapper's state follows the model.
                    UseNoSpeedCheckCv.IsHide = !EngineObject.UseMotorControlTheoryAnalogNoSpeedCheck;
                    return EngineObject.UseMotorControlTheoryAnalogNoSpeedCheck;
                }
                return false;
            }
            set
            {
                if (IsLoaded)
                {
                    if (EngineObject != null)
                    {
                        // Only true is written; a false from the view is dropped, and the
                        // following refresh makes the control re-read the model's value, so
                        // through this setter a mode can only be switched on. Whether setting one
                        // mode clears the others is up to the model object.
                        if (value == true)
                        {
                            EngineObject.UseMotorControlTheoryAnalogNoSpeedCheck = value;
                        }
                    }
                }
                RefreshAllControlls();
            }
        }
        /// <summary>
        /// Created lazily and then cached, unlike most *Cv properties, so the IsHide value written
        /// by UseNoSpeedCheck lands on the same instance the view is bound to. When EngineObject is
        /// null, the wrapper is built around a null variable.
        /// </summary>
        ConfigurationVariableViewModel useNoSpeedCheckCv = null;
        public ConfigurationVariableViewModel UseNoSpeedCheckCv
        {
            get
            {
                if (useNoSpeedCheckCv == null)
                {
                    useNoSpeedCheckCv = new ConfigurationVariableViewModel(EngineObject?.UseMotorControlTheoryAnalogNoSpeedCheckCv);
                }
                return useNoSpeedCheckCv;
            }
        }


        /// <summary>
        /// True only for an object offering the maximum-speed check alone: with no-speed check
        /// false, maximum-speed check true and voltage check false it is true, and adding either
        /// other capability makes it false.
        /// </summary>
        public bool HasOnlyMaxSpeedCheck
        {
            get
            {
                if (EngineObject == null) return false;
                return !EngineObject.HasMotorControlTheoryAnalogNoSpeedCheck && EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheck && !EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheckVoltage;
            }
        }
        /// <summary>
        /// The counterpart of HasOnlyMaxSpeedCheck: true when the maximum-speed check exists
        /// together with at least one other mode. Example: no-speed false, max-speed true and
        /// voltage true gives true here and false there.
        /// </summary>
        public bool HasMaxSpeedCheck
        {
            get
            {
                if (EngineObject == null) return false;
                return EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheck && (EngineObject.HasMotorControlTheoryAnalogNoSpeedCheck || EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheckVoltage);
            }
        }
        public bool UseMaxSpeedCheck
        {
            get
            {
                if (EngineObject != null)
                {
                    // Like UseNoSpeedCheck, reading this hides UseMaxSpeedCheckCv while the mode
                    // is off; HasMaximumSpeed reads it, so one refresh updates both.
                    UseMaxSpeedCheckCv.IsHide = !EngineObject.UseMotorControlTheoryAnalogMaxSpeedCheck;
                    return EngineObject.UseMotorControlTheoryAnalogMaxSpeedCheck;
                }
                return false;
            }
            set
            {
                if (IsLoaded)
                {
                    if (EngineObject != null)
                    {
                        if (value == true)
                        {
                            EngineObject.UseMotorControlTheoryAnalogMaxSpeedCheck = value;
                        }
                    }
                }
                RefreshAllControlls();
            }
        }
        /// <summary>
        /// Cached for the same reason as useNoSpeedCheckCv: UseMaxSpeedCheck writes IsHide on this
        /// instance.
        /// </summary>
        ConfigurationVariableViewModel useMaxSpeedCheckCv = null;
        public ConfigurationVariableViewModel UseMaxSpeedCheckCv
        {
            get
            {
                if (useMaxSpeedCheckCv == null)
                {
                    useMaxSpeedCheckCv = new ConfigurationVariableViewModel(EngineObject?.UseMotorControlTheoryAnalogMaxSpeedCheckCv);
                }
                return useMaxSpeedCheckCv;
            }
        }


        /// <summary>
        /// Evaluates the same capability condition as HasOnlyMaxSpeedCheck. HasMinimumVoltage,
        /// HasMinimumVoltageSound, HasMaximumVoltage and HasHysterese use it to show their fields
        /// when the maximum-speed check is the object's only mode.
        /// </summary>
        public bool HasOnlyDirectVoltageSpeedAdjust
        {
            get
            {
                if (EngineObject == null) return false;
                return !EngineObject.HasMotorControlTheoryAnalogNoSpeedCheck && EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheck && !EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheckVoltage;
            }
        }
        /// <summary>
        /// True when the voltage-based check is the object's only mode: no-speed false, max-speed
        /// false, voltage true.
        /// </summary>
        public bool HasOnlyMaxSpeedCheckVoltage
        {
            get
            {
                if (EngineObject == null) return false;
                return !EngineObject.HasMotorControlTheoryAnalogNoSpeedCheck && !EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheck && EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheckVoltage;
            }
        }
        /// <summary>
        /// True when the voltage check is offered next to at least one other mode. With voltage
        /// true but both others false it is false, and HasOnlyMaxSpeedCheckVoltage is true instead.
        /// </summary>
        public bool HasMaxSpeedCheckVoltage
        {
            get
            {
                if (EngineObject == null) return false;
                return (EngineObject.HasMotorControlTheoryAnalogNoSpeedCheck || EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheck) && EngineObject.HasMotorControlTheoryAnalogMaxSpeedCheckVoltage;
            }
        }
        public bool UseMaxSpeedCheckVoltage
        {
            get
            {
                if (EngineObject != null)
                {
                    UseMaxSpeedCheckVoltageCv.IsHide = !EngineObject.UseMotorControlTheoryAnalogMaxSpeedCheckVoltage;
                    return EngineObject.UseMotorControlTheoryAnalogMaxSpeedCheckVoltage;
                }
                return false;
            }
            set
            {
                if (IsLoaded)
                {
                    if (EngineObject != null)
                    {
                        if (value == true)
                        {
                            EngineObject.UseMotorControlTheoryAnalogMaxSpeedCheckVoltage = value;
                        }
                    }
                }
                RefreshAllControlls();
            }
        }
        /// <summary>
        /// Cached for the same reason as useNoSpeedCheckCv: UseMaxSpeedCheckVoltage writes IsHide
        /// on this instance.
        /// </summary>
        ConfigurationVariableViewModel useMaxSpeedCheckVoltageCv = null;
        public ConfigurationVariableViewModel UseMaxSpeedCheckVoltageCv
        {
            get
            {
                if (useMaxSpeedCheckVoltageCv == null)
                {
                    useMaxSpeedCheckVoltageCv = new ConfigurationVariableViewModel(EngineObject?.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageCv);
                }
                return useMaxSpeedCheckVoltageCv;
            }
        }


        public bool HasDirectVoltageSpeedAdjust
        {
            get
            {
                if (EngineObject == null) return false;
                // Reading UseNoSpeedCheck here also refreshes IsHide on its wrapper. The value
                // field is shown only while the no-speed-check mode is in use, so after a refresh
                // that changed the mode it appears or disappears accordingly.
                return EngineObject.HasDirectCurrentDirectVoltageSpeedAdjust && UseNoSpeedCheck;
            }
        }
        public int DirectVoltageSpeedAdjust
        {
            get
            {
                // Without an object the value and its maximum both fall back to 1, whereas the
                // other values fall back to 0.
                if (EngineObject == null) return 1;
                return EngineObject.DirectCurrentDirectVoltageSpeedAdjust;
            }
            set
            {
                if (IsLoaded)
                {
                    if (EngineObject != null)
                    {
                        // The cast to short keeps only the low 16 bits, so an int above 32767
                        // wraps; for example, 40000 becomes -25536. Values within short range pass
                        // unchanged.
                        EngineObject.DirectCurrentDirectVoltageSpeedAdjust = (short)value;
                    }
                }
                RefreshAllControlls();
            }
        }
        public int DirectVoltageSpeedAdjustMaximum
        {
            get
            {
                if (EngineObject == null) return 1;
                return EngineObject.DirectCurrentDirectVoltageSpeedAdjustMaximum;
            }
        }
        public ConfigurationVariableViewModel DirectVoltageSpeedAdjustCv
        {
            get
            {
                // Built anew on each read from the object's variable, or around null without an
                // object; unlike the Use* wrappers, it keeps no IsHide state.
                return new ConfigurationVariableViewModel(EngineObject?.DirectCurrentDirectVoltageSpeedAdjustCv);
            }
        }


        public bool HasMinimumVoltage
        {
            get
            {
                if (EngineObject == null) return false;
                // Shown when the object has the setting and either the voltage check is in use or
                // HasOnlyDirectVoltageSpeedAdjust holds. Example: an object offering only the
                // maximum-speed check shows it even with UseMaxSpeedCheckVoltage false, while an
                // object offering several modes shows it only once the voltage check is in use.
                return EngineObject.HasDirectCurrentMinimumVoltage && (UseMaxSpeedCheckVoltage || HasOnlyDirectVoltageSpeedAdjust);
            }
        }
        public int MinimumVoltage
        {
            get
            {
                if (EngineObject == null) return 0;
                return EngineObject.DirectCurrentMinimumVoltage;
            }
            set
            {
                if (IsLoaded)
                {
                    if (EngineObject != null)
                    {
                        // Same short cast as DirectVoltageSpeedAdjust; the refresh afterwards
                        // re-reads the value, so the control shows what the model stored.
                        EngineObject.DirectCurrentMinimumVoltage = (short)value;
                    }
                }
                RefreshAllControlls();
            }
        }
        public int MinimumVoltageMaximum
        {
            get
            {
                if (EngineObject == null) return 1;
                return EngineObject.DirectCurrentMinimumVoltageMaximum;
            }
        }
        public double MinimumVoltageMultiplier
        {
            get
            {
                // Falls back to 1.0 without an object, so multiplying by it leaves a value
                // unchanged.
                if (EngineObject == null) return 1.0;
                return EngineObject.DirectCurrentMinimumVoltageMultiplier;
            }
        }
        public ConfigurationVariableViewModel MinimumVoltageCv
        {
            get
            {
                return new ConfigurationVariableViewModel(EngineObject?.DirectCurrentMinimumVoltageCv);
            }
        }


        public bool HasMinimumVoltageSound
        {
            get
            {
                if (EngineObject == null) return false;
                // Same visibility rule as HasMinimumVoltage, applied to the sound voltage setting.
                return EngineObject.HasDirectCurrentMinimumVoltageSound && (UseMaxSpeedCheckVoltage || HasOnlyDirectVoltageSpeedAdjust);
            }
        }
        public int MinimumVoltageSound
        {
            get
            {
                if (EngineObject == null) return 0;
                return EngineObject.DirectCurrentMinimumVoltageSound;
            }
            set
            {
                if (IsLoaded)
                {
                    if (EngineObject != null)
                    {
                        EngineObject.DirectCurrentMinimumVoltageSound = (short)value;
                    }
                }
                RefreshAllControlls();
            }
        }
        public int MinimumVoltageSoundMaximum
        {
            get
            {
                if (EngineObject == null) return 1;
                return EngineObject.DirectCurrentMinimumVoltageSoundMaximum;
            }
        }
        public double MinimumVoltageSoundMultiplier
        {
            get
            {
                if (EngineObject == null) return 1.0;
                return EngineObject.DirectCurrentMinimumVoltageSoundMultiplier;
            }
        }
        public ConfigurationVariableViewModel MinimumVoltageSoundCv
        {
            get
            {
                return new ConfigurationVariableViewModel(EngineObject?.DirectCurrentMinimumVoltageSoundCv);
            }
        }


        public bool HasMaximumVoltage
        {
            get
            {
                if (EngineObject == null) return false;
                // Same visibility rule as HasMinimumVoltage; HasHysterese below follows it too.
                return EngineObject.HasDirectCurrentMaximumVoltage && (UseMaxSpeedCheckVoltage || HasOnlyDirectVoltageSpeedAdjust);
            }
        }
        public int MaximumVoltage
        {
            get
            {
                if (EngineObject == null) return 0;
                return EngineObject.DirectCurrentMaximumVoltage;
            }
            set
            {
                if (IsLoaded)
                {
                    if (EngineObject != null)
                    {
                        EngineObject.DirectCurrentMaximumVoltage = (short)value;
                    }
                }
                RefreshAllControlls();
            }
        }
        public int MaximumVoltageMaximum
        {
            get
            {
                if (EngineObject == null) return 1;
                return EngineObject.DirectCurrentMaximumVoltageMaximum;
            }
        }
        public double MaximumVoltageMultiplier
        {
            get
            {
                if (EngineObject == null) return 1.0;
                return EngineObject.DirectCurrentMaximumVoltageMultiplier;
            }
        }
        public ConfigurationVariableViewModel MaximumVoltageCv
        {
            get
            {
                return new ConfigurationVariableViewModel(EngineObject?.DirectCurrentMaximumVoltageCv);
            }
        }


        public bool HasHysterese
        {
            get
            {
                if (EngineObject == null) return false;
                // Reads UseMaxSpeedCheckVoltage first unless the object lacks the setting, since
                // && stops at a false left side; the wrapper's IsHide is then updated only on that
                // path.
                return EngineObject.HasDirectCurrentHysterese && (UseMaxSpeedCheckVoltage || HasOnlyDirectVoltageSpeedAdjust);
            }
        }
        public int Hysterese
        {
            get
            {
                if (EngineObject == null) return 0;
                return EngineObject.DirectCurrentHysterese;
            }
            set
            {
                if (IsLoaded)
                {
                    if (EngineObject != null)
                    {
                        EngineObject.DirectCurrentHysterese = (short)value;
                    }
                }
                RefreshAllControlls();
            }
        }
        public int HystereseMaximum
        {
            get
            {
                if (EngineObject == null) return 1;
                return EngineObject.DirectCurrentHystereseMaximum;
            }
        }
        public ConfigurationVariableViewModel HystereseCv
        {
            get
            {
                return new ConfigurationVariableViewModel(EngineObject?.DirectCurrentHystereseCv);
            }
        }

        public bool HasMaximumSpeed
        {
            get
            {
                if (EngineObject == null) return false;
                // Depends on the chosen mode rather than on the capability alone: reading
                // UseMaxSpeedCheck updates its wrapper's IsHide, and the field appears only while
                // that mode is in use.
                return EngineObject.HasDirectCurrentMaximumSpeed && UseMaxSpeedCheck;
            }
        }
        public int MaximumSpeed
        {
            get
            {
                if (EngineObject == null) return 0;
                return EngineObject.DirectCurrentMaximumSpeed;
            }
            set
            {
                if (IsLoaded)
                {
                    if (EngineObject != null)
                    {
                        // Written only while IsLoaded and with an object, cast to short like the
                        // other values; RefreshAllControlls runs in every case.
                        EngineObject.DirectCurrentMaximumSpeed = (short)value;
                    }
                }
                RefreshAllControlls();
            }
        }
        public int MaximumSpeedMaximum
        {
            get
            {
                if (EngineObject == null) return 1;
                return EngineObject.DirectCurrentMaximumSpeedMaximum;
            }
        }
        public double MaximumSpeedMultiplier
        {
            get
            {
                if (EngineObject == null) return 1.0;
                return EngineObject.DirectCurrentMaximumSpeedMultiplier;
            }
        }
        public ConfigurationVariableViewModel MaximumSpeedCv
        {
            get
            {
                return new ConfigurationVariableViewModel(EngineObject?.DirectCurrentMaximumSpeedCv);
            }
        }
    }
}
