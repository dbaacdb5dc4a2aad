/*
 * Presents an IPowerManagement model's power-loss and battery settings to a page, one group per
 * setting. Each group has a Has flag for whether the model supports it, a value or enabled flag,
 * and a ConfigurationVariableViewModel for the CV behind it. Numeric values also get a maximum and
 * a multiplier. Getters read straight from the model, while setters write to it only once IsLoaded
 * is true and then raise notifications for the property and any dependent ones. The constructor
 * subscribes to the model, so changes to two support flags made elsewhere still reach the view.
 */
using BrilaTor.Extensions;
using BrilaTor.Models;
using PriteDor.Interfaces.Project;
using System;
using PT = BrilaTor.Translation.Translation;

namespace PriteDor.ViewModels.Information
{
    public class PowerManagementViewModel : BaseViewModel
    {
        #region Binded Properties

        /// <summary>
        /// Every property dereferences this model, and the constructor subscribes to it at once, so
        /// a null argument fails during construction.
        /// </summary>
        public IPowerManagement CurrentObject { get; private set; }

        #endregion Binded Properties

        #region Constructors

        public PowerManagementViewModel(IPowerManagement currentObject) :base()
        {
            CurrentObject = currentObject;

            Title = PT.GetTranslation("title.powerManagement");

            // Only these two property names are relayed; other model changes reach the view only
            // through this class's own setters. Nothing here removes the handler.
            CurrentObject.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals("HasPowerBatteryFastChargingEnabled"))
                    OnPropertyChanged("HasPowerBatteryFastChargingEnabled");

                if (e.PropertyName.Equals("HasPowerLostBatteryTimeout"))
                    OnPropertyChanged("HasPowerLostBatteryTimeout");
            };
        }

        #endregion Constructors

        #region Binded Properties (Conditions)

        /// <summary>
        /// True when charging cannot be switched on the model but the battery timeout or the
        /// charging offset is supported, or when charging is switched on. Example: charging
        /// switchable but off gives false whatever the other two flags are; switching it on gives
        /// true.
        /// </summary>
        public bool HasPowerBatterySupport
        {
            get
            {
                return (!HasPowerBatteryChargingEnabled && (CurrentObject.HasPowerLostBatteryTimeout || CurrentObject.HasPowerBatteryChargingOffset)) || IsPowerBatteryChargingEnabled;
            }
        }

        #endregion Binded Properties (Conditions)


        #region Binded Properties (IsPowerLostSpeedRecoverEnabled)

        public bool HasPowerLostSpeedRecover
        {
            get
            {
                return CurrentObject.HasPowerLostSpeedRecover;
            }
        }

        public bool IsPowerLostSpeedRecoverEnabled
        {
            get
            {
                return CurrentObject.IsPowerLostSpeedRecoverEnabled;
            }
            set
            {
                // Before loading, the value is not stored; the notifications still fire, so bound
                // controls re-read the model.
                if (IsLoaded)
                    CurrentObject.IsPowerLostSpeedRecoverEnabled = value;
                OnPropertyChanged();
                // The CV wrapper is rebuilt on every read, so this notification makes the view
                // fetch a new one built from the model's current CV.
                OnPropertyChanged("IsPowerLostSpeedRecoverEnabledCv");
            }
        }

        public ConfigurationVariableViewModel IsPowerLostSpeedRecoverEnabledCv
        {
            get
            {
                // A new wrapper is created on each access; every CV property in this class passes
                // false as the second argument.
                return new ConfigurationVariableViewModel(CurrentObject.IsPowerLostSpeedRecoverEnabledCv, false);
            }
        }

        #endregion Binded Properties (IsPowerLostSpeedRecoverEnabled)

        #region Binded Properties (IsPowerLostFunctionStateRecoverEnabled)

        public bool HasPowerLostFunctionStateRecover
        {
            get
            {
                return CurrentObject.HasPowerLostFunctionStateRecover;
            }
        }

        public bool IsPowerLostFunctionStateRecoverEnabled
        {
            get
            {
                return CurrentObject.IsPowerLostFunctionStateRecoverEnabled;
            }
            set
            {
                if (IsLoaded)
                    CurrentObject.IsPowerLostFunctionStateRecoverEnabled = value;
                OnPropertyChanged();
                // Keeps the CV display in step with the flag, as for the speed-recover setting.
                OnPropertyChanged("IsPowerLostFunctionStateRecoverEnabledCv");
            }
        }

        public ConfigurationVariableViewModel IsPowerLostFunctionStateRecoverEnabledCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject.IsPowerLostFunctionStateRecoverEnabledCv, false);
            }
        }

        #endregion Binded Properties (IsPowerLostFunctionStateRecoverEnabled)

        #region Binded Properties (PowerLostDataTimeout)

        public bool HasPowerLostDataTimeout
        {
            get
            {
                return CurrentObject.HasPowerLostDataTimeout;
            }
        }

        public byte PowerLostDataTimeout
        {
            get
            {
                // Exposed as the model's unscaled byte; the maximum and multiplier are offered as
                // separate properties.
                return CurrentObject.PowerLostDataTimeout;
            }
            set
            {
                if (IsLoaded)
                    CurrentObject.PowerLostDataTimeout = value;
                OnPropertyChanged();
            }
        }

        public ConfigurationVariableViewModel PowerLostDataTimeoutCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject.PowerLostDataTimeoutCv, false);
            }
        }

        public uint PowerLostDataTimeoutMaximum
        {
            get
            {
                return CurrentObject.PowerLostDataTimeoutMaximum;
            }
        }

        /// <summary>
        /// Exposes the model's multiplier under the name the binding uses.
        /// </summary>
        public double PowerLostDataTimeoutMultiplicator
        {
            get
            {
                return CurrentObject.PowerLostDataTimeoutMultiplier;
            }
        }

        #endregion Binded Properties (PowerLostDataTimeout)

        #region Binded Properties (PowerLostBatteryTimeout)

        public bool HasPowerLostBatteryTimeout
        {
            get
            {
                return CurrentObject.HasPowerLostBatteryTimeout;
            }
        }

        public byte PowerLostBatteryTimeout
        {
            get
            {
                return CurrentObject.PowerLostBatteryTimeout;
            }
            set
            {
                if (IsLoaded)
                    CurrentObject.PowerLostBatteryTimeout = value;
                OnPropertyChanged();
            }
        }

        public ConfigurationVariableViewModel PowerLostBatteryTimeoutCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject.PowerLostBatteryTimeoutCv, false);
            }
        }

        /// <summary>
        /// Unlike the other numeric settings, the battery timeout also has a base value, and its
        /// maximum is a double rather than a uint.
        /// </summary>
        public double PowerLostBatteryTimeoutBase
        {
            get
            {
                return CurrentObject.PowerLostBatteryTimeoutBase;
            }
        }

        public double PowerLostBatteryTimeoutMaximum
        {
            get
            {
                return CurrentObject.PowerLostBatteryTimeoutMaximum;
            }
        }

        public double PowerLostBatteryTimeoutMultiplicator
        {
            get
            {
                return CurrentObject.PowerLostBatteryTimeoutMultiplier;
            }
        }

        #endregion Binded Properties (PowerLostBatteryTimeout)

        #region Binded Properties (PowerBatteryChargingOffset)

        public bool HasPowerBatteryChargingOffset
        {
            get
            {
                return CurrentObject.HasPowerBatteryChargingOffset;
            }
        }

        public ConfigurationVariableViewModel PowerBatteryChargingOffsetCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject.PowerBatteryChargingOffsetCv, false);
            }
        }

        public byte PowerBatteryChargingOffset
        {
            get
            {
                return CurrentObject.PowerBatteryChargingOffset;
            }
            set
            {
                if (IsLoaded)
                    CurrentObject.PowerBatteryChargingOffset = value;
                OnPropertyChanged();
            }
        }

        public uint PowerBatteryChargingOffsetMaximum
        {
            get
            {
                // The maximum and multiplier are read-only; they come from the model and cannot be
                // changed through this view model.
                return CurrentObject.PowerBatteryChargingOffsetMaximum;
            }
        }

        public double PowerBatteryChargingOffsetMultiplicator
        {
            get
            {
                return CurrentObject.PowerBatteryChargingOffsetMultiplier;
            }
        }

        #endregion Binded Properties (PowerBatteryChargingOffset)

        #region Binded Properties (IsPowerBatteryChargingEnabled)

        public bool HasPowerBatteryChargingEnabled
        {
            get
            {
                return CurrentObject.HasPowerBatteryChargingEnabled;
            }
        }

        public bool IsPowerBatteryChargingEnabled
        {
            get
            {
                // Reports false when the model cannot switch charging, whatever flag value the
                // model stores.
                if (!CurrentObject.HasPowerBatteryChargingEnabled)
                    return false;
                return CurrentObject.IsPowerBatteryChargingEnabled;
            }
            set
            {
                // Writes are also blocked when the feature is unsupported, so toggling on such a
                // model only re-raises notifications.
                if (IsLoaded && HasPowerBatteryChargingEnabled)
                    CurrentObject.IsPowerBatteryChargingEnabled = value;
                OnPropertyChanged();
                // HasPowerBatterySupport depends on this flag, so it is re-evaluated here.
                OnPropertyChanged("HasPowerBatterySupport");
            }
        }

        public ConfigurationVariableViewModel IsPowerBatteryChargingEnabledCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject.IsPowerBatteryChargingEnabledCv, false);
            }
        }

        #endregion Binded Properties (IsPowerBatteryChargingEnabled)

        #region Binded Properties (IsPowerBatteryFastChargingEnabled)

        public bool HasPowerBatteryFastChargingEnabled
        {
            get
            {
                return CurrentObject.HasPowerBatteryFastChargingEnabled;
            }
        }

        public bool IsPowerBatteryFastChargingEnabled
        {
            get
            {
                // Same guard as normal charging: an unsupported feature reads as false.
                if (!CurrentObject.HasPowerBatteryFastChargingEnabled)
                    return false;
                return CurrentObject.IsPowerBatteryFastChargingEnabled;
            }
            set
            {
                // No dependent property is notified here; changes to fast-charging support arrive
                // through the constructor's model subscription.
                if (IsLoaded && HasPowerBatteryFastChargingEnabled)
                    CurrentObject.IsPowerBatteryFastChargingEnabled = value;
                OnPropertyChanged();
            }
        }

        public ConfigurationVariableViewModel IsPowerBatteryFastChargingEnabledCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject.IsPowerBatteryFastChargingEnabledCv, false);
            }
        }

        #endregion Binded Properties (IsPowerBatteryFastChargingEnabled)
    }
}
