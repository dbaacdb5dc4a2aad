/*
 * Wraps an IAnalog object for data binding, exposing availability flags (Has*), current settings
 * (Use*, IsEngineControlUnitEnabled) and configuration-variable views (*Cv). Getters read straight
 * from AnalogObject on every call, and setters write to it only once IsLoaded is true. After
 * writing, setters raise change notifications for the properties that depend on the new value. The
 * reset command factory-resets four settings on the object and then re-notifies every bound
 * boolean so the view re-reads them. The UsePID and UseSX getters set IsHide on cached variable
 * views as a side effect, so the view must bind those same instances.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.MotorControlTheory;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.AnalogConfiguration
{
    /// <summary>
    /// View model for the analog motor control settings. PID, SX and the dynamic repeat rate appear
    /// only while the engine control unit is enabled.
    /// </summary>
    public class AnalogMotorTheoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned only in the constructor, so it is either a motor-control-capable object or null
        /// for the view model's lifetime.
        /// </summary>
        public IAnalog AnalogObject { get; private set; }

        public AnalogMotorTheoryViewModel(IAnalog currentObject)
        {
            // AnalogObject stays null unless the object supports analog motor control; the getters
            // then return false.
            if ((currentObject != null) && (currentObject.HasMotorControlTheoryAnalog))
            {
                AnalogObject = currentObject;
            }
            Title = Translation.GetTranslation("title.analogMotorControlTheory");
            // The view binds to ResetButtonClicked; the method stays public so it can also be
            // called directly.
            ResetButtonClicked = new Command(OnResetButtonClicked);
        }
        public ICommand ResetButtonClicked { get; private set; }
        /// <summary>
        /// Does nothing if AnalogObject is null.
        /// </summary>
        public void OnResetButtonClicked()
        {
            if (AnalogObject == null) return;
            // Each call restores one setting on the object; the view model keeps no copy of these
            // values, so nothing local needs resetting.
            AnalogObject.IsDirectCurrentIsEngineControlUnitEnabledFactoryReset();
            AnalogObject.DirectCurrentUsePIDFactoryReset();
            AnalogObject.DirectCurrentUseSXFactoryReset();
            AnalogObject.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateFactoryReset();

            // The Has* flags are re-notified as well because HasPID, HasSX and
            // HasDynamicRepeatRate read IsEngineControlUnitEnabled, which the first reset may
            // change; re-reading UsePID and UseSX also reapplies IsHide on their cached variable
            // views.
            OnPropertyChanged(nameof(HasDynamicRepeatRate));
            OnPropertyChanged(nameof(HasEngineControlUnit));
            OnPropertyChanged(nameof(HasPID));
            OnPropertyChanged(nameof(HasSX));
            OnPropertyChanged(nameof(IsEngineControlUnitEnabled));
            OnPropertyChanged(nameof(UseDynamicRepeatRate));
            OnPropertyChanged(nameof(UsePID));
            OnPropertyChanged(nameof(UseSX));
        }

        public bool HasEngineControlUnit
        {
            get
            {
                if (AnalogObject == null) return false;
                return AnalogObject.HasDirectCurrentIsEngineControlUnit;
            }
        }
        public bool IsEngineControlUnitEnabled
        {
            get
            {
                if (AnalogObject == null) return false;
                return AnalogObject.IsDirectCurrentIsEngineControlUnitEnabled;
            }
            set
            {
                // Before IsLoaded, values pushed by the initial binding are not written, but the
                // notifications below still fire, so the view re-reads and shows the stored value.
                if (IsLoaded)
                {
                    if (AnalogObject != null)
                    {
                        AnalogObject.IsDirectCurrentIsEngineControlUnitEnabled = value;
                    }
                }
                // The PID, SX and repeat-rate visibility depends on this flag, so those properties
                // are notified too.
                OnPropertyChanged(nameof(IsEngineControlUnitEnabled));
                OnPropertyChanged(nameof(HasPID));
                OnPropertyChanged(nameof(HasSX));
                OnPropertyChanged(nameof(HasDynamicRepeatRate));
            }
        }
        public ConfigurationVariableViewModel IsEngineControlUnitEnabledCv
        {
            get
            {
                // A new instance is created on every read; with a null AnalogObject it wraps null.
                return new ConfigurationVariableViewModel(AnalogObject?.IsDirectCurrentIsEngineControlUnitEnabledCv);
            }
        }


        public bool HasPID
        {
            get
            {
                if (AnalogObject == null) return false;
                // Example: the object supports PID but the engine control unit is disabled, so
                // this returns false and the PID option is hidden.
                return AnalogObject.HasDirectCurrentUsePID && IsEngineControlUnitEnabled;
            }
        }
        public bool UsePID
        {
            get
            {
                if (AnalogObject != null)
                {
                    // Hides the linked variable while PID is off, so only the mode in use shows
                    // its variable.
                    UsePIDCv.IsHide = !AnalogObject.DirectCurrentUsePID;
                    return AnalogObject.DirectCurrentUsePID;
                }
                return false;
            }
            set
            {
                if (IsLoaded)
                {
                    if (AnalogObject != null)
                    {
                        AnalogObject.DirectCurrentUsePID = value;
                    }
                }
                // UseSX is notified as well, since PID and SX may exclude each other inside
                // AnalogObject.
                OnPropertyChanged(nameof(UsePID));
                OnPropertyChanged(nameof(UseSX));
            }
        }
        /// <summary>
        /// Cached so the IsHide state set by the UsePID getter persists on the bound instance.
        /// </summary>
        ConfigurationVariableViewModel usePIDCv = null;
        public ConfigurationVariableViewModel UsePIDCv
        {
            get
            {
                if (usePIDCv == null)
                {
                    // Built on first read only. Because AnalogObject cannot change after
                    // construction, the wrapped variable never goes stale.
                    usePIDCv = new ConfigurationVariableViewModel(AnalogObject?.DirectCurrentUsePIDCv);
                }
                return usePIDCv;
            }
        }


        public bool HasSX
        {
            get
            {
                if (AnalogObject == null) return false;
                return AnalogObject.HasDirectCurrentUseSX && IsEngineControlUnitEnabled;
            }
        }
        public bool UseSX
        {
            get
            {
                if (AnalogObject != null)
                {
                    // Same hiding rule as in UsePID: the SX variable shows only while SX is
                    // selected.
                    UseSXCv.IsHide = !AnalogObject.DirectCurrentUseSX;
                    return AnalogObject.DirectCurrentUseSX;
                }
                return false;
            }
            set
            {
                if (IsLoaded)
                {
                    if (AnalogObject != null)
                    {
                        AnalogObject.DirectCurrentUseSX = value;
                    }
                }
                // UsePID is notified as well, for the same possible exclusion as in UsePID.
                OnPropertyChanged(nameof(UseSX));
                OnPropertyChanged(nameof(UsePID));
            }
        }
        /// <summary>
        /// Cached for the same reason as usePIDCv, because the UseSX getter sets IsHide on it.
        /// </summary>
        ConfigurationVariableViewModel useSXCv = null;
        public ConfigurationVariableViewModel UseSXCv
        {
            get
            {
                if (useSXCv == null)
                {
                    useSXCv = new ConfigurationVariableViewModel(AnalogObject?.DirectCurrentUseSXCv);
                }
                return useSXCv;
            }
        }


        public bool HasDynamicRepeatRate
        {
            get
            {
                if (AnalogObject == null) return false;
                // Gated on IsEngineControlUnitEnabled like HasPID and HasSX, so disabling the unit
                // hides the repeat-rate option as well.
                return AnalogObject.HasDirectCurrentIsEngineControlUnitDynamicRepeatRate && IsEngineControlUnitEnabled;
            }
        }
        public bool UseDynamicRepeatRate
        {
            get
            {
                if (AnalogObject == null) return false;
                // Unlike UsePID and UseSX, this getter sets no IsHide, so its variable view needs
                // no caching.
                return AnalogObject.UseDirectCurrentIsEngineControlUnitDynamicRepeatRate;
            }
            set
            {
                if (IsLoaded)
                {
                    if (AnalogObject != null)
                    {
                        AnalogObject.UseDirectCurrentIsEngineControlUnitDynamicRepeatRate = value;
                    }
                }
                // Only this property is notified because no other property here reads the
                // repeat-rate setting.
                OnPropertyChanged(nameof(UseDynamicRepeatRate));
            }
        }
        public ConfigurationVariableViewModel UseDynamicRepeatRateCv
        {
            get
            {
                // Rebuilt on each read, like IsEngineControlUnitEnabledCv.
                return new ConfigurationVariableViewModel(AnalogObject?.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateCv);
            }
        }




    }
}
