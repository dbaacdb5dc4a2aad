/*
 * Exposes the motor-control settings of one model object to data-bound views, grouped by the
 * interfaces that object may implement: a base group, a dynamic period group, PID, SX and an
 * extended group under IControlTheoryXP5_1. Every property tests the interface each time it is
 * read or written, so one view model serves any object and falls back to a fixed default when a
 * group is missing. Setters write to the model only while IsLoaded is true, then notify their own
 * name and every property computed from them. The reset command asks for confirmation on the main
 * thread, restores factory values group by group, then re-notifies the affected bindings.
 */
using System;
using System.Windows.Input;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.MotorControlTheory;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Engine
{
    /// <summary>
    /// Keeps no copy of model values. Every getter reads through to CurrentObject, so after a
    /// write, a clamp or a reset the view shows whatever the model now holds, as soon as a
    /// notification makes it re-read.
    /// </summary>
    public class MotorControlTheoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for IsProportionalExpanded. It holds view state only and is never written
        /// to the model.
        /// </summary>
        private bool isProportionalExpanded;

        /// <summary>
        /// The model being edited, stored untyped. Members test it against IBaseControlTheory,
        /// IDynamicPeriode, IPID, ISX and IControlTheoryXP5_1 separately, so several groups can
        /// apply to the same object at once. It is assigned only in the constructor.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// A null object fails every is-test. All getters then return their defaults and every
        /// setter only raises notifications.
        /// </summary>
        public MotorControlTheoryViewModel(object currentObject)
        {
            CurrentObject = currentObject;
            // The page title is looked up in the translation table by key.
            Title = Translation.GetTranslation("title.motorControlTheory");
            // The command is created without a can-execute condition. If the object implements
            // none of the interfaces, a confirmed reset runs but changes nothing.
            ResetCommand = new Command(OnResetCommand);
        }

            /// <summary>
            /// Bound by the view and routed to OnResetCommand.
            /// </summary>
            public ICommand ResetCommand { get; }

        /// <summary>
        /// Runs the interface blocks below in a fixed order once the user confirms. They are
        /// independent if-statements rather than else-ifs, so an object implementing several
        /// interfaces has every matching group reset.
        /// </summary>
        private void OnResetCommand()
        {
            // The dialog is shown from the main thread and the lambda is async so it can await the
            // answer. OnResetCommand itself returns before the user responds.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // DisplayAlert yields true for the accept button, here the translated yes, and
                // false for cancel. Only true leads to a reset.
                if (await Application.Current.MainPage.DisplayAlert(
                    Translation.GetTranslation("dialog.resetSettingsCvTitle"),
                    Translation.GetTranslation("dialog.resetSettingsCvQuestion"),
                    Translation.GetTranslation("dialog.yes"),
                    Translation.GetTranslation("dialog.no")))
                {
                    // In each block the factory-reset calls come before the notifications.
                    // Bindings that re-read on notification therefore see the restored values, not
                    // the old ones.
                    if (CurrentObject is IBaseControlTheory)
                    {
                        (CurrentObject as IBaseControlTheory).IsControlTheoryEnabledFactoryReset();
                        (CurrentObject as IBaseControlTheory).ControlTheoryOffsetFactoryReset();
                        (CurrentObject as IBaseControlTheory).ControlTheoryMeasurementGapEMFFactoryReset();
                        (CurrentObject as IBaseControlTheory).KickPulseFactoryReset();
                        // Besides the base values, this notifies the flags whose getters pass
                        // through IsMotorControlEnabled: the dynamic-period disabled state, the
                        // speed-dependent flag and the PID and SX enabled states.
                        OnPropertyChanged("IsMotorControlEnabled");
                        OnPropertyChanged("IsMotorControlDynamicPeriodeDisabled");
                        OnPropertyChanged("HasMotorControlDynamicPeriodeSpeedDependent");
                        OnPropertyChanged("IsMotorControlPidEnabled");
                        OnPropertyChanged("IsMotorControlSxEnabled");
                        OnPropertyChanged("MotorControlOffset");
                        OnPropertyChanged("MotorControlMeasurementGap");
                        OnPropertyChanged("KickPulse");
                    }

                    // Duration, maximum duration and both speed bounds are reset straight on the
                    // model. This class's setters are bypassed, so their duration/maximum and
                    // minimum/maximum speed adjustments are not applied here.
                    if (CurrentObject is IDynamicPeriode)
                    {
                        (CurrentObject as IDynamicPeriode).IsControlTheoryDynamicPeriodeEnabledFactoryReset();
                        (CurrentObject as IDynamicPeriode).IsControlTheoryDynamicPeriodeSpeedDependentEnabledFactoryReset();
                        (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeDurationFactoryReset();
                        (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumDurationFactoryReset();
                        (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumSpeedFactoryReset();
                        (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMinimumSpeedFactoryReset();
                        // HasMotorControlDynamicPeriodeSpeedDependent may already have been
                        // notified by the base block. Notifying it twice only makes bindings
                        // re-read the same value.
                        OnPropertyChanged("IsMotorControlDynamicPeriodeEnabled");
                        OnPropertyChanged("HasMotorControlDynamicPeriodeSpeedDependent");
                        OnPropertyChanged("MotorControlDynamicPeriodeDuration");
                        OnPropertyChanged("MotorControlDynamicPeriodeMaximumDuration");
                        OnPropertyChanged("MotorControlDynamicPeriodeMinimumSpeed");
                        OnPropertyChanged("MotorControlDynamicPeriodeMaximumSpeed");
                    }

                    // Resetting PID straight on the model does not apply the PID/SX exclusion that
                    // the enabled setters below carry out.
                    if (CurrentObject is IPID)
                    {
                        (CurrentObject as IPID).IsControlTheoryPIDEnabledFactoryReset();
                        (CurrentObject as IPID).ControlTheoryPIDConstantPFactoryReset();
                        (CurrentObject as IPID).ControlTheoryPIDConstantIFactoryReset();
                        (CurrentObject as IPID).ControlTheoryPIDConstantDFactoryReset();
                        // IsMotorControlPidEnabled is notified again even if the base block
                        // already did so.
                        OnPropertyChanged("IsMotorControlPidEnabled");
                        OnPropertyChanged("MotorControlPidConstP");
                        OnPropertyChanged("MotorControlPidConstI");
                        OnPropertyChanged("MotorControlPidConstD");
                    }

                    // The SX block mirrors the PID block for its enabled flag and its plus and
                    // minus constants.
                    if (CurrentObject is ISX)
                    {
                        (CurrentObject as ISX).IsControlTheorySXEnabledFactoryReset();
                        (CurrentObject as ISX).ControlTheorySXConstantPlusFactoryReset();
                        (CurrentObject as ISX).ControlTheorySXConstantMinusFactoryReset();
                        // These string names must match the SX properties declared later in the
                        // class, or their bindings will not refresh.
                        OnPropertyChanged("IsMotorControlSxEnabled");
                        OnPropertyChanged("MotorControlSxConstPlus");
                        OnPropertyChanged("MotorControlSxConstMinus");
                    }

                    // Extended group: each XP5_1 setting exposed by this class is reset here.
                    if (CurrentObject is IControlTheoryXP5_1)
                    {
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryMotorTypeFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheoryControlPackageWidthFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheoryKPeriodFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheoryIsMinMaxAdaptivEnabledFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryMeasurementOffsetMotorBEMFFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryMinimumPwmPacketLengthFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitDigitalFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitAnalogFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitDigitalFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitAnalogFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryOffsetFastPushDownFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryDampingWhenSlippingFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheoryIncreaseMinimumControlVoltageFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheorySlowerAutomaticAdaptationOfParameterPFactoryReset();
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedFactoryReset();
                        // Each string here must equal the name of a property declared below. A
                        // mismatch would raise a notification that no binding listens to, leaving
                        // that control showing the old value.
                        OnPropertyChanged("ControlTheoryMotorType");
                        OnPropertyChanged("IsControlTheoryControlPackageWidth");
                        OnPropertyChanged("IsControlTheoryKPeriod");
                        OnPropertyChanged("IsControlTheoryMinMaxAdaptivEnabled");
                        OnPropertyChanged("ControlTheoryMeasurementOffsetMotorBEMF");
                        OnPropertyChanged("ControlTheoryMinimumPwmPacketLength");
                        OnPropertyChanged("ControlTheoryProportionalRisingLimitDigital");
                        OnPropertyChanged("ControlTheoryProportionalRisingLimitAnalog");
                        OnPropertyChanged("ControlTheoryProportionalFallingLimitDigital");
                        OnPropertyChanged("ControlTheoryProportionalFallingLimitAnalog");
                        OnPropertyChanged("ControlTheoryOffsetFastPushDown");
                        OnPropertyChanged("ControlTheoryDampingWhenSlipping");
                        OnPropertyChanged("IsControlTheoryIncreaseMinimumControlVoltage");
                        OnPropertyChanged("IsControlTheorySlowerAutomaticAdaptationOfParameterP");
                        OnPropertyChanged("ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed");
                    }
                }
            });
        }

        #region MotorControl (Ctr)

        /// <summary>
        /// True when the model has its own on/off switch for motor control. False for objects
        /// without the base interface.
        /// </summary>
        public bool HasMotorControlEnabled
        {
            get
            {
                if (!(CurrentObject is IBaseControlTheory))
                {
                    return false;
                }
                return (CurrentObject as IBaseControlTheory).HasControlTheoryEnabled;
            }
        }

        /// <summary>
        /// Effective on/off state of motor control. The PID, SX and dynamic-period getters use it
        /// as a gate.
        /// </summary>
        public bool IsMotorControlEnabled
        {
            get
            {
                // Objects without the base interface always report false.
                if (CurrentObject is IBaseControlTheory)
                {
                    // If the model has no separate enable switch but offers an offset, measurement
                    // gap or kick pulse, motor control counts as on. Example:
                    // HasControlTheoryEnabled false and HasKickPulse true gives true, whatever
                    // IsControlTheoryEnabled holds.
                    if (!(CurrentObject as IBaseControlTheory).HasControlTheoryEnabled)
                    {
                        if ((CurrentObject as IBaseControlTheory).HasControlTheoryOffset == true ||
                            (CurrentObject as IBaseControlTheory).HasControlTheoryMeasurementGapEMF == true ||
                            (CurrentObject as IBaseControlTheory).HasKickPulse == true)
                        {
                            return true;
                        }
                    }
                    // An object whose XP5_1 group is present also reports true before its flag is
                    // read. An object without that interface falls through to the flag.
                    if ((CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).HasControlTheoryXP5_1 : false))
                    {
                        return true;
                    }

                    // The stored enable flag decides only when neither shortcut applied.
                    return (CurrentObject as IBaseControlTheory).IsControlTheoryEnabled;
                }
                return false;
            }
            set
            {
                // When IsLoaded is false nothing is written, but the notifications below still
                // fire. The bound control then re-reads the model and the user's change does not
                // stick.
                if (IsLoaded)
                {
                    if (CurrentObject is IBaseControlTheory)
                    {
                        (CurrentObject as IBaseControlTheory).IsControlTheoryEnabled = value;
                    }
                }
                // The getter can return true through the shortcuts even after false was written,
                // so this notification lets the control snap back to the effective state.
                OnPropertyChanged(nameof(IsMotorControlEnabled));
                // Refreshes the dependents gated on this property and the enable CV wrapper.
                OnPropertyChanged(nameof(IsMotorControlDynamicPeriodeDisabled));
                OnPropertyChanged(nameof(HasMotorControlDynamicPeriodeSpeedDependent));
                OnPropertyChanged(nameof(IsMotorControlPidEnabled));
                OnPropertyChanged(nameof(IsMotorControlSxEnabled));
                OnPropertyChanged(nameof(IsMotorControlEnabledCv));
            }
        }

        #region Dynamic Period (Ctrp)

        /// <summary>
        /// True only when the model implements the dynamic period interface and reports the feature
        /// as present.
        /// </summary>
        public bool HasMotorControlDynamicPeriode
        {
            get
            {
                if (!(CurrentObject is IDynamicPeriode))
                {
                    return false;
                }
                return (CurrentObject as IDynamicPeriode).HasControlTheoryDynamicPeriode;
            }
        }

        /// <summary>
        /// Reads the model flag only when the feature is present. Unlike the PID and SX getters, it
        /// is not gated on IsMotorControlEnabled.
        /// </summary>
        public bool IsMotorControlDynamicPeriodeEnabled
        {
            get
            {
                if (!HasMotorControlDynamicPeriode) { return false; }
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).IsControlTheoryDynamicPeriodeEnabled : false;
            }
            set
            {
                // As in the other setters, a write reaches the model only while IsLoaded is true.
                if (IsLoaded)
                {
                    if (CurrentObject is IDynamicPeriode)
                    {
                        (CurrentObject as IDynamicPeriode).IsControlTheoryDynamicPeriodeEnabled = value;
                    }
                }
                // Each Cv getter builds a new ConfigurationVariableViewModel on every read.
                // Notifying the Cv names therefore makes the view fetch fresh wrappers for the
                // enable switch, SX and PID.
                OnPropertyChanged(nameof(IsMotorControlDynamicPeriodeEnabled));
                OnPropertyChanged(nameof(IsMotorControlDynamicPeriodeDisabled));
                OnPropertyChanged(nameof(IsMotorControlDynamicPeriodeEnabledCv));
                OnPropertyChanged(nameof(HasMotorControlDynamicPeriodeSpeedDependent));
                OnPropertyChanged(nameof(IsMotorControlEnabledCv));
                OnPropertyChanged(nameof(IsMotorControlSxEnabledCv));
                OnPropertyChanged(nameof(IsMotorControlPidEnabledCv));
            }
        }

        /// <summary>
        /// True only when motor control is on, the dynamic period is present and it is switched
        /// off. Example: on, present, flag false gives true. With motor control off the result is
        /// false, not disabled.
        /// </summary>
        public bool IsMotorControlDynamicPeriodeDisabled
        {
            get
            {
                if (!IsMotorControlEnabled) { return false; }
                if (!HasMotorControlDynamicPeriode) { return false; }
                return !IsMotorControlDynamicPeriodeEnabled;
            }
        }

        /// <summary>
        /// Exposed as ushort for binding and narrowed to byte when stored. The default of 100 is
        /// shown when the object lacks the interface.
        /// </summary>
        public ushort MotorControlDynamicPeriodeDuration
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeDuration : (ushort)100;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IDynamicPeriode)
                    {
                        (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeDuration = (byte)value;
                        // Keeps the maximum duration at or above the duration. The property setter
                        // is used rather than the model field, so its own clamp and notifications
                        // run too. Example: duration 120 with maximum 100 raises the maximum to
                        // 120. Its setter then finds the duration not above 120 and leaves it.
                        if (MotorControlDynamicPeriodeMaximumDuration < value)
                        {
                            MotorControlDynamicPeriodeMaximumDuration = (byte)value;
                        }
                    }
                }
                // Both names are notified because this setter may have changed either value.
                OnPropertyChanged(nameof(MotorControlDynamicPeriodeDuration));
                OnPropertyChanged(nameof(MotorControlDynamicPeriodeMaximumDuration));
            }
        }

        /// <summary>
        /// Speed dependence is offered only when motor control and the dynamic period are both on
        /// and the model supports it. The first false gate returns false.
        /// </summary>
        public bool HasMotorControlDynamicPeriodeSpeedDependent
        {
            get
            {
                if (!IsMotorControlEnabled) { return false; }
                if (!IsMotorControlDynamicPeriodeEnabled) { return false; }
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).HasControlTheoryDynamicPeriodeSpeedDependent : false;
            }
        }

        /// <summary>
        /// Upper bound for the dynamic period duration, defaulting to 250 without the interface.
        /// </summary>
        public ushort MotorControlDynamicPeriodeMaximumDuration
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumDuration : (ushort)250;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IDynamicPeriode)
                    {
                        (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumDuration = (byte)value;
                        // The reverse of the duration setter's rule, written straight to the
                        // model. Lowering the maximum below the current duration pulls the
                        // duration down with it. Example: maximum 80 with duration 100 leaves both
                        // at 80.
                        if ((CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeDuration > value)
                        {
                            (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeDuration = (byte)value;
                        }
                    }
                }
                // Both values are notified because the duration may have moved.
                OnPropertyChanged(nameof(MotorControlDynamicPeriodeDuration));
                OnPropertyChanged(nameof(MotorControlDynamicPeriodeMaximumDuration));
            }
        }

        /// <summary>
        /// Scale factor read from the model's maximum-duration multiplier, or 1.0 when the
        /// interface is missing.
        /// </summary>
        public double MotorControlDynamicPeriodeDurationMultiplier => CurrentObject
            is IDynamicPeriode
                ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumDurationMultiplier
                : 1.0;

        /// <summary>
        /// Lower speed bound of the dynamic period, defaulting to 10.
        /// </summary>
        public ushort MotorControlDynamicPeriodeMinimumSpeed
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMinimumSpeed : (ushort)10;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IDynamicPeriode)
                    {
                        // Clamped to 254 so that a maximum one higher still fits in a byte.
                        // Example: 300 becomes 254.
                        if (value > 254) { value = 254; }
                        (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMinimumSpeed = (byte)value;
                        // Keeps the maximum speed strictly above the minimum. Example: minimum 200
                        // with maximum 150 moves the maximum to 201. Minimum 254 forces the
                        // maximum to 255.
                        if ((CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumSpeed < value + 1)
                        {
                            (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumSpeed = (byte)(value + 1);
                        }
                    }
                }
                // The maximum is notified too, because this setter may have raised it.
                OnPropertyChanged(nameof(MotorControlDynamicPeriodeMaximumSpeed));
                OnPropertyChanged(nameof(MotorControlDynamicPeriodeMinimumSpeed));
            }
        }

        /// <summary>
        /// The model's scale factor for the minimum speed, or 1.0 without the interface.
        /// </summary>
        public double MotorControlDynamicPeriodeMinimumSpeedMultiplier => CurrentObject
            is IDynamicPeriode
                ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMinimumSpeedMultiplier
                : 1.0;

        /// <summary>
        /// Upper speed bound of the dynamic period, defaulting to 150.
        /// </summary>
        public ushort MotorControlDynamicPeriodeMaximumSpeed
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumSpeed : (ushort)150;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IDynamicPeriode)
                    {
                        // Raised to at least 1 so that value - 1 in the check below is never
                        // negative.
                        if (value < 1) { value = 1; }
                        (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumSpeed = (byte)value;
                        // Keeps the minimum strictly below the maximum. Example: maximum 5 with
                        // minimum 10 lowers the minimum to 4. Maximum 0 is first raised to 1, and
                        // the minimum then becomes 0.
                        if ((CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMinimumSpeed > value - 1)
                        {
                            (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMinimumSpeed = (byte)(value - 1);
                        }
                    }
                }
                // The minimum is notified too, because this setter may have lowered it.
                OnPropertyChanged(nameof(MotorControlDynamicPeriodeMaximumSpeed));
                OnPropertyChanged(nameof(MotorControlDynamicPeriodeMinimumSpeed));
            }
        }

        /// <summary>
        /// The model's scale factor for the maximum speed, or 1.0 without the interface.
        /// </summary>
        public double MotorControlDynamicPeriodeMaximumSpeedMultiplier => CurrentObject
            is IDynamicPeriode
                ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumSpeedMultiplier
                : 1.0;

        #endregion

        /// <summary>
        /// Whether the model offers the offset setting. False without the base interface.
        /// </summary>
        public bool HasMotorControlOffset
        {
            get
            {
                if (!(CurrentObject is IBaseControlTheory))
                {
                    return false;
                }
                return (CurrentObject as IBaseControlTheory).HasControlTheoryOffset;
            }
        }

        /// <summary>
        /// The offset value, defaulting to 100 and narrowed to byte when written.
        /// </summary>
        public ushort MotorControlOffset
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? (CurrentObject as IBaseControlTheory).ControlTheoryOffset : (ushort)100;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IBaseControlTheory)
                    {
                        (CurrentObject as IBaseControlTheory).ControlTheoryOffset = (byte)value;
                    }
                }
                // Refreshes the value, the name MotorControlOffsetText and the CV wrapper, so
                // every binding tied to the offset re-reads.
                OnPropertyChanged(nameof(MotorControlOffset));
                OnPropertyChanged("MotorControlOffsetText");
                OnPropertyChanged(nameof(MotorControlOffsetCv));

            }
        }

        /// <summary>
        /// Whether the BEMF measurement gap setting is offered. False without the base interface.
        /// </summary>
        public bool HasMotorControlMeasurementGap
        {
            get
            {
                if (!(CurrentObject is IBaseControlTheory))
                {
                    return false;
                }
                return (CurrentObject as IBaseControlTheory).HasControlTheoryMeasurementGapEMF;
            }
        }

        /// <summary>
        /// Measurement gap value, defaulting to 100 and narrowed to byte on write.
        /// </summary>
        public ushort MotorControlMeasurementGap
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? (CurrentObject as IBaseControlTheory).ControlTheoryMeasurementGapEMF : (ushort)100;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IBaseControlTheory)
                    {
                        (CurrentObject as IBaseControlTheory).ControlTheoryMeasurementGapEMF = (byte)value;
                    }
                }
                // The CV is re-notified so the view fetches a new wrapper.
                OnPropertyChanged(nameof(MotorControlMeasurementGap));
                OnPropertyChanged(nameof(MotorControlMeasurementGapCv));
            }
        }

        /// <summary>
        /// The model's scale factor for the measurement gap, or 1.0 without the base interface.
        /// </summary>
        public double MotorControlMeasurementGapMultiplier => CurrentObject
            is IBaseControlTheory
                ? (CurrentObject as IBaseControlTheory).ControlTheoryMeasurementGapEMFMultiplier
                : 1.0;

        #region PID

        /// <summary>
        /// Visibility depends only on model support, not on whether motor control is on. The
        /// enabled getter below adds that gate.
        /// </summary>
        public bool IsMotorControlPidVisible
        {
            get
            {
                if (!(CurrentObject is IPID))
                {
                    return false;
                }
                return (CurrentObject as IPID).HasControlTheoryPID;
            }
        }

        /// <summary>
        /// PID counts as enabled only when motor control is on, the model supports PID and its flag
        /// is set.
        /// </summary>
        public bool IsMotorControlPidEnabled
        {
            get
            {
                if (!IsMotorControlEnabled) { return false; }
                return CurrentObject is IPID ? (CurrentObject as IPID).HasControlTheoryPID && (CurrentObject as IPID).IsControlTheoryPIDEnabled : false;
            }
            set
            {
                if (IsLoaded)
                {
                    // The switch-on path turns PID on here and turns SX off below when SX is
                    // offered, so this setter never leaves both enabled by itself.
                    if (CurrentObject is IPID & value)
                    {
                        (CurrentObject as IPID).IsControlTheoryPIDEnabled = true;
                        // IsMotorControlSxVisible has already tested for ISX, so the as-cast below
                        // yields a usable reference.
                        if (IsMotorControlSxVisible)
                        {
                            // SX is switched off directly in the model, so this does not call
                            // back into PID and cannot recurse.
                            (CurrentObject as ISX).IsControlTheorySXEnabled = false;
                            // The SX switch is re-notified because its model flag just changed.
                            OnPropertyChanged(nameof(IsMotorControlSxEnabled));
                        }
                    }
                }
                // Refreshes this switch and fresh CV wrappers for the three related switches.
                OnPropertyChanged(nameof(IsMotorControlPidEnabled));
                OnPropertyChanged(nameof(IsMotorControlDynamicPeriodeEnabledCv));
                OnPropertyChanged(nameof(IsMotorControlSxEnabledCv));
                OnPropertyChanged(nameof(IsMotorControlPidEnabledCv));
            }
        }

        /// <summary>
        /// The P constant, defaulting to 100 and narrowed to byte when stored.
        /// </summary>
        public ushort MotorControlPidConstP
        {
            get
            {
                return CurrentObject is IPID ? (CurrentObject as IPID).ControlTheoryPIDConstantP : (ushort)100;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IPID)
                    {
                        (CurrentObject as IPID).ControlTheoryPIDConstantP = (byte)value;
                    }
                }
                // Notifies the value, its Text name and its CV wrapper.
                OnPropertyChanged(nameof(MotorControlPidConstP));
                OnPropertyChanged("MotorControlPidConstPText");
                OnPropertyChanged(nameof(MotorControlPidConstPCv));

            }
        }

        public ushort MotorControlPidConstI
        {
            get
            {
                return CurrentObject is IPID ? (CurrentObject as IPID).ControlTheoryPIDConstantI : (ushort)100;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IPID)
                    {
                        (CurrentObject as IPID).ControlTheoryPIDConstantI = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(MotorControlPidConstI));
                OnPropertyChanged("MotorControlPidConstIText");
                OnPropertyChanged(nameof(MotorControlPidConstICv));

            }
        }

        /// <summary>
        /// The D constant, defaulting to 100 and stored as a byte.
        /// </summary>
        public ushort MotorControlPidConstD
        {
            get
            {
                return CurrentObject is IPID ? (CurrentObject as IPID).ControlTheoryPIDConstantD : (ushort)100;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IPID)
                    {
                        (CurrentObject as IPID).ControlTheoryPIDConstantD = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(MotorControlPidConstD));
                OnPropertyChanged("MotorControlPidConstDText");
                OnPropertyChanged(nameof(MotorControlPidConstDCv));

            }
        }

        #endregion

        #region SX (Ctrs)

        /// <summary>
        /// Visibility of the SX section, based only on model support.
        /// </summary>
        public bool IsMotorControlSxVisible
        {
            get
            {
                if (!(CurrentObject is ISX))
                {
                    return false;
                }
                return (CurrentObject as ISX).HasControlTheorySX;
            }
        }

        /// <summary>
        /// SX counts as enabled only when motor control is on, SX is supported and its flag is set.
        /// </summary>
        public bool IsMotorControlSxEnabled
        {
            get
            {
                if (!IsMotorControlEnabled) { return false; }
                return CurrentObject is ISX ? (CurrentObject as ISX).HasControlTheorySX && (CurrentObject as ISX).IsControlTheorySXEnabled : false;
            }
            set
            {
                if (IsLoaded)
                {
                    // Mirrors the PID setter. Switching SX on switches PID off when PID is
                    // offered, keeping the two modes apart.
                    if (CurrentObject is ISX & value)
                    {
                        (CurrentObject as ISX).IsControlTheorySXEnabled = true;
                        // IsMotorControlPidVisible has tested for IPID, so the cast below is
                        // valid.
                        if (IsMotorControlPidVisible)
                        {
                            // PID is switched off directly in the model, so the exclusion does
                            // not bounce back to SX.
                            (CurrentObject as IPID).IsControlTheoryPIDEnabled = false;
                            OnPropertyChanged(nameof(IsMotorControlPidEnabled));
                        }
                    }
                }
                // Refreshes SX together with the CV wrappers of the dynamic period, SX and PID
                // switches.
                OnPropertyChanged(nameof(IsMotorControlSxEnabled));
                OnPropertyChanged(nameof(IsMotorControlDynamicPeriodeEnabledCv));
                OnPropertyChanged(nameof(IsMotorControlSxEnabledCv));
                OnPropertyChanged(nameof(IsMotorControlPidEnabledCv));
            }
        }

        /// <summary>
        /// SX plus constant, defaulting to 100 and narrowed to byte on write.
        /// </summary>
        public ushort MotorControlSxConstPlus
        {
            get
            {
                return CurrentObject is ISX ? (CurrentObject as ISX).ControlTheorySXConstantPlus : (ushort)100;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISX)
                    {
                        (CurrentObject as ISX).ControlTheorySXConstantPlus = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(MotorControlSxConstPlus));
                OnPropertyChanged("MotorControlSxConstPlusText");
                OnPropertyChanged(nameof(MotorControlSxConstPlusCv));

            }
        }

        /// <summary>
        /// SX minus constant, defaulting to 100 and narrowed to byte on write.
        /// </summary>
        public ushort MotorControlSxConstMinus
        {
            get
            {
                return CurrentObject is ISX ? (CurrentObject as ISX).ControlTheorySXConstantMinus : (ushort)100;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISX)
                    {
                        (CurrentObject as ISX).ControlTheorySXConstantMinus = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(MotorControlSxConstMinus));
                OnPropertyChanged("MotorControlSxConstMinusText");
                OnPropertyChanged(nameof(MotorControlSxConstMinusCv));

            }
        }

        #endregion

        #region CV's

        /// <summary>
        /// Wraps the model's CV in a new view model on every read. For the base, dynamic period,
        /// PID and SX groups, a missing interface yields a wrapper around null rather than null.
        /// </summary>
        public ConfigurationVariableViewModel IsMotorControlDynamicPeriodeEnabledCv
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? new ConfigurationVariableViewModel((CurrentObject as IDynamicPeriode).IsControlTheoryDynamicPeriodeEnabledCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// CV behind the motor-control enable switch.
        /// </summary>
        public ConfigurationVariableViewModel IsMotorControlEnabledCv
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? new ConfigurationVariableViewModel((CurrentObject as IBaseControlTheory).IsControlTheoryEnabledCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// CV behind the PID enable flag.
        /// </summary>
        public ConfigurationVariableViewModel IsMotorControlPidEnabledCv
        {
            get
            {
                return CurrentObject is IPID ? new ConfigurationVariableViewModel((CurrentObject as IPID).IsControlTheoryPIDEnabledCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// CV behind the SX enable flag.
        /// </summary>
        public ConfigurationVariableViewModel IsMotorControlSxEnabledCv
        {
            get
            {
                return CurrentObject is ISX ? new ConfigurationVariableViewModel((CurrentObject as ISX).IsControlTheorySXEnabledCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// CV holding the dynamic period duration.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlDynamicPeriodeDurationCv
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? new ConfigurationVariableViewModel((CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeDurationCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Upper input limit for the duration, taken from the model, or 255 without the interface.
        /// </summary>
        public uint MotorControlDynamicPeriodeDurationMaximum
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeDurationMaximum : 255;
            }
        }

        /// <summary>
        /// CV holding the maximum duration.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlDynamicPeriodeMaximumDurationCv
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? new ConfigurationVariableViewModel((CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumDurationCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Input limit for the maximum duration, or 255 without the interface.
        /// </summary>
        public uint MotorControlDynamicPeriodeMaximumDurationMaximum
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumDurationMaximum : 255;
            }
        }

        /// <summary>
        /// CV holding the maximum speed.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlDynamicPeriodeMaximumSpeedCv
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? new ConfigurationVariableViewModel((CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumSpeedCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Input limit for the maximum speed, or 255.
        /// </summary>
        public uint MotorControlDynamicPeriodeMaximumSpeedMaximum
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMaximumSpeedMaximum : 255;
            }
        }

        /// <summary>
        /// CV holding the minimum speed.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlDynamicPeriodeMinimumSpeedCv
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? new ConfigurationVariableViewModel((CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMinimumSpeedCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Input limit for the minimum speed, or 255. The minimum setter's own clamp to 254 applies
        /// regardless.
        /// </summary>
        public uint MotorControlDynamicPeriodeMinimumSpeedMaximum
        {
            get
            {
                return CurrentObject is IDynamicPeriode ? (CurrentObject as IDynamicPeriode).ControlTheoryDynamicPeriodeMinimumSpeedMaximum : 255;
            }
        }

        /// <summary>
        /// CV holding the measurement gap.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlMeasurementGapCv
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? new ConfigurationVariableViewModel((CurrentObject as IBaseControlTheory).ControlTheoryMeasurementGapEMFCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Input limit for the measurement gap, or 255 without the base interface.
        /// </summary>
        public uint MotorControlMeasurementGapMaximum
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? (CurrentObject as IBaseControlTheory).ControlTheoryMeasurementGapEMFMaximum : 255;
            }
        }

        /// <summary>
        /// CV holding the offset.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlOffsetCv
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? new ConfigurationVariableViewModel((CurrentObject as IBaseControlTheory).ControlTheoryOffsetCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Input limit for the offset, or 255.
        /// </summary>
        public uint MotorControlOffsetMaximum
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? (CurrentObject as IBaseControlTheory).ControlTheoryOffsetMaximum : 255;
            }
        }

        /// <summary>
        /// CV holding the PID D constant.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlPidConstDCv
        {
            get
            {
                return CurrentObject is IPID ? new ConfigurationVariableViewModel((CurrentObject as IPID).ControlTheoryPIDConstantDCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Input limit for the D constant, or 255 without IPID.
        /// </summary>
        public uint MotorControlPidConstDMaximum
        {
            get
            {
                return CurrentObject is IPID ? (CurrentObject as IPID).ControlTheoryPIDConstantDMaximum : 255;
            }
        }

        public ConfigurationVariableViewModel MotorControlPidConstICv
        {
            get
            {
                return CurrentObject is IPID ? new ConfigurationVariableViewModel((CurrentObject as IPID).ControlTheoryPIDConstantICv) : new ConfigurationVariableViewModel(null);
            }
        }

        public uint MotorControlPidConstIMaximum
        {
            get
            {
                return CurrentObject is IPID ? (CurrentObject as IPID).ControlTheoryPIDConstantIMaximum : 255;
            }
        }

        /// <summary>
        /// CV holding the PID P constant.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlPidConstPCv
        {
            get
            {
                return CurrentObject is IPID ? new ConfigurationVariableViewModel((CurrentObject as IPID).ControlTheoryPIDConstantPCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Input limit for the P constant, or 255.
        /// </summary>
        public uint MotorControlPidConstPMaximum
        {
            get
            {
                return CurrentObject is IPID ? (CurrentObject as IPID).ControlTheoryPIDConstantPMaximum : 255;
            }
        }

        /// <summary>
        /// CV holding the SX minus constant.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlSxConstMinusCv
        {
            get
            {
                return CurrentObject is ISX ? new ConfigurationVariableViewModel((CurrentObject as ISX).ControlTheorySXConstantMinusCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Input limit for the SX minus constant, or 255 without ISX.
        /// </summary>
        public uint MotorControlSxConstMinusMaximum
        {
            get
            {
                return CurrentObject is ISX ? (CurrentObject as ISX).ControlTheorySXConstantMinusMaximum : 255;
            }
        }

        /// <summary>
        /// CV holding the SX plus constant.
        /// </summary>
        public ConfigurationVariableViewModel MotorControlSxConstPlusCv
        {
            get
            {
                return CurrentObject is ISX ? new ConfigurationVariableViewModel((CurrentObject as ISX).ControlTheorySXConstantPlusCv) : new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Input limit for the SX plus constant, or 255.
        /// </summary>
        public uint MotorControlSxConstPlusMaximum
        {
            get
            {
                return CurrentObject is ISX ? (CurrentObject as ISX).ControlTheorySXConstantPlusMaximum : 255;
            }
        }

        #endregion

        #endregion

        #region KickPulse (Ctrk)

        /// <summary>
        /// Whether the model offers a kick pulse. False without the base interface.
        /// </summary>
        public bool HasKickPulse
        {
            get
            {
                if (!(CurrentObject is IBaseControlTheory))
                {
                    return false;
                }
                return (CurrentObject as IBaseControlTheory).HasKickPulse;
            }
        }

        /// <summary>
        /// Kick pulse maximum converted to int for the view, or 1 when the base interface is
        /// missing.
        /// </summary>
        public int KickPulseMaximum
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? (int)(CurrentObject as IBaseControlTheory).KickPulseMaximum : 1;
            }
        }

        /// <summary>
        /// Kick pulse converted from the model's uint, defaulting to 0.
        /// </summary>
        public int KickPulse
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? (int)(CurrentObject as IBaseControlTheory).KickPulse : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    // Written only when the model offers a kick pulse, so a bound control cannot
                    // set it on objects without the feature. HasKickPulse repeats the interface
                    // test on its own.
                    if (CurrentObject is IBaseControlTheory & HasKickPulse)
                    {
                        (CurrentObject as IBaseControlTheory).KickPulse = (uint)value;
                    }
                }
                // Notified even when nothing was written, so the control re-reads the stored
                // value.
                OnPropertyChanged(nameof(KickPulse));
            }
        }

        /// <summary>
        /// The model's scale factor for the kick pulse, or 1.0.
        /// </summary>
        public double KickPulseMultiplier
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? (CurrentObject as IBaseControlTheory).KickPulseMultiplier : 1.0;
            }
        }

        /// <summary>
        /// Unlike the other base-group Cv getters, this returns null rather than a wrapper when the
        /// interface is absent.
        /// </summary>
        public ConfigurationVariableViewModel KickPulseCv
        {
            get
            {
                return CurrentObject is IBaseControlTheory ? new ConfigurationVariableViewModel((CurrentObject as IBaseControlTheory).KickPulseCv) : null;
            }
        }

        #endregion

        #region Common in XP5 V1.2

        /// <summary>
        /// Whether the K period option is offered. False for objects without IControlTheoryXP5_1.
        /// </summary>
        public bool HasControlTheoryKPeriod
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryKPeriod;
            }
        }

        /// <summary>
        /// The K period flag, false without the interface.
        /// </summary>
        public bool IsControlTheoryKPeriod
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).IsControlTheoryKPeriod;
            }
            set
            {
                if (IsLoaded)
                {
                    // Requires model support as well as IsLoaded. Both operands of & are
                    // evaluated, and HasControlTheoryKPeriod does its own interface test.
                    if (CurrentObject is IControlTheoryXP5_1 & HasControlTheoryKPeriod)
                    {
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheoryKPeriod = value;
                    }
                }
                OnPropertyChanged(nameof(IsControlTheoryKPeriod));
            }
        }

        /// <summary>
        /// The XP5_1 Cv getters return null when the interface is missing, following KickPulseCv
        /// rather than the wrapper-around-null pattern.
        /// </summary>
        public ConfigurationVariableViewModel IsControlTheoryKPeriodCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).IsControlTheoryKPeriodCv) : null;
            }
        }

        /// <summary>
        /// Whether the model lets the motor type be chosen.
        /// </summary>
        public bool HasControlTheoryMotorType
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryMotorType;
            }
        }

        /// <summary>
        /// Shows the motor type as translated text, built from the key prefix
        /// eControlTheoryMotorType. and the enum member name. Without the interface the DcMotor
        /// entry is shown.
        /// </summary>
        public string ControlTheoryMotorType
        {
            get
            {
                // The enum name of the model's current type becomes the translation key, so
                // translated text is what the picker binds to.
                return Translation.GetTranslation(String.Format("eControlTheoryMotorType.{0}", CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).ControlTheoryMotorType.ToString() : "DcMotor"));
            }
            set
            {
                if (IsLoaded)
                {
                    // && short-circuits here, so the availability check runs only for XP5_1
                    // objects.
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryMotorType)
                    {
                        // Maps the chosen text back to an enum by translating each possible type
                        // and comparing strings. The first equal one is stored, and if none
                        // matches the model keeps its current type.
                        foreach (BrilaTor.Enums.eControlTheoryMotorType item in (CurrentObject as IControlTheoryXP5_1).PossibleControlTheoryMotorTypes)
                        {
                            if (Translation.GetTranslation(String.Format("eControlTheoryMotorType.{0}", item.ToString())).Equals(value))
                            {
                                (CurrentObject as IControlTheoryXP5_1).ControlTheoryMotorType = item;
                                // Stops at the first match, so later types are not translated or
                                // compared.
                                break;
                            }
                        }
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryMotorType));
            }
        }

        /// <summary>
        /// Picker items, one translated string per possible motor type, in the order the model
        /// lists them.
        /// </summary>
        public string[] ControlTheoryMotorTypes
        {
            get
            {
                System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                // HasControlTheoryMotorType is false for objects without IControlTheoryXP5_1, so
                // the as-cast below runs only when the cast succeeds. Otherwise the result is an
                // empty array.
                if (HasControlTheoryMotorType)
                {
                    foreach (BrilaTor.Enums.eControlTheoryMotorType item in (CurrentObject as IControlTheoryXP5_1).PossibleControlTheoryMotorTypes)
                    {
                        list.Add(Translation.GetTranslation(String.Format("eControlTheoryMotorType.{0}", item.ToString())));
                    }
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// CV holding the motor type, or null without the interface.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryMotorTypeCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryMotorTypeCv) : null;
            }
        }

        /// <summary>
        /// Whether the adaptive min/max option is offered.
        /// </summary>
        public bool HasControlTheoryMinMaxAdaptivEnabled
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryIsMinMaxAdaptivEnabled;
            }
        }

        /// <summary>
        /// The adaptive min/max flag, false without the interface.
        /// </summary>
        public bool IsControlTheoryMinMaxAdaptivEnabled
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }

                return (CurrentObject as IControlTheoryXP5_1).IsControlTheoryIsMinMaxAdaptivEnabled;
            }
            set
            {
                if (IsLoaded)
                {
                    // Writes only when the model supports the option, and only while IsLoaded is
                    // true.
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryMinMaxAdaptivEnabled)
                    {
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheoryIsMinMaxAdaptivEnabled = value;
                    }
                }
                OnPropertyChanged(nameof(IsControlTheoryMinMaxAdaptivEnabled));
            }
        }

        /// <summary>
        /// CV for the adaptive min/max flag, or null.
        /// </summary>
        public ConfigurationVariableViewModel IsControlTheoryMinMaxAdaptivEnabledCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).IsControlTheoryIsMinMaxAdaptivEnabledCv) : null;
            }
        }

        /// <summary>
        /// Whether the control package width option is offered.
        /// </summary>
        public bool HasControlTheoryControlPackageWidth
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryControlPackageWidth;
            }
        }

        /// <summary>
        /// The package width flag, false without the interface.
        /// </summary>
        public bool IsControlTheoryControlPackageWidth
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).IsControlTheoryControlPackageWidth;
            }
            set
            {
                if (IsLoaded)
                {
                    // Same guard as the other XP5_1 setters: loaded, right interface, and the
                    // option present.
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryControlPackageWidth)
                    {
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheoryControlPackageWidth = value;
                    }
                }
                OnPropertyChanged(nameof(IsControlTheoryControlPackageWidth));
            }
        }

        /// <summary>
        /// CV for the package width flag, or null.
        /// </summary>
        public ConfigurationVariableViewModel IsControlTheoryControlPackageWidthCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).IsControlTheoryControlPackageWidthCv) : null;
            }
        }

        /// <summary>
        /// Whether the motor BEMF measurement offset is offered.
        /// </summary>
        public bool HasControlTheoryMeasurementOffsetMotorBEMF
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryMeasurementOffsetMotorBEMF;
            }
        }

        /// <summary>
        /// Exposed as int for binding, defaulting to 0 without the interface.
        /// </summary>
        public int ControlTheoryMeasurementOffsetMotorBEMF
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).ControlTheoryMeasurementOffsetMotorBEMF : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    // The value is narrowed to byte when written.
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryMeasurementOffsetMotorBEMF)
                    {
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryMeasurementOffsetMotorBEMF = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryMeasurementOffsetMotorBEMF));
            }
        }

        /// <summary>
        /// CV for the BEMF measurement offset, or null.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryMeasurementOffsetMotorBEMFCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryMeasurementOffsetMotorBEMFCv) : null;
            }
        }

        /// <summary>
        /// Input limit from the model, or 1 without the interface.
        /// </summary>
        public int ControlTheoryMeasurementOffsetMotorBEMFMaximum
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryMeasurementOffsetMotorBEMFMaximum : 1;
            }
        }

        /// <summary>
        /// Whether the minimum PWM packet length is offered.
        /// </summary>
        public bool HasControlTheoryMinimumPwmPacketLength
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryMinimumPwmPacketLength;
            }
        }

        /// <summary>
        /// Minimum PWM packet length as int, defaulting to 0.
        /// </summary>
        public int ControlTheoryMinimumPwmPacketLength
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).ControlTheoryMinimumPwmPacketLength : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    // Narrowed to byte and written only when supported and loaded.
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryMinimumPwmPacketLength)
                    {
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryMinimumPwmPacketLength = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryMinimumPwmPacketLength));
            }
        }

        /// <summary>
        /// CV for the minimum PWM packet length, or null.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryMinimumPwmPacketLengthCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryMinimumPwmPacketLengthCv) : null;
            }
        }

        /// <summary>
        /// Input limit for the PWM packet length, or 1.
        /// </summary>
        public int ControlTheoryMinimumPwmPacketLengthMaximum
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryMinimumPwmPacketLengthMaximum : 1;
            }
        }

        #region Proportional
        /// <summary>
        /// True when any of the four proportional limits is offered, so the section can be shown if
        /// at least one entry applies. It is false without IControlTheoryXP5_1, because each part
        /// returns false then.
        /// </summary>
        public bool HasProportional => HasControlTheoryProportionalFallingLimitAnalog ||
                                    HasControlTheoryProportionalFallingLimitDigital ||
                                    HasControlTheoryProportionalRisingLimitAnalog ||
                                    HasControlTheoryProportionalRisingLimitDigital;

        /// <summary>
        /// Expansion state of the proportional section, kept in the private field and set through
        /// the base class's SetProperty, which receives the field by reference.
        /// </summary>
        public bool IsProportionalExpanded
        {
            get => isProportionalExpanded;
            set => SetProperty(ref isProportionalExpanded, value);
        }

        /// <summary>
        /// Whether the analog falling limit is offered.
        /// </summary>
        public bool HasControlTheoryProportionalFallingLimitAnalog
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryProportionalFallingLimitAnalog;
            }
        }

        /// <summary>
        /// Analog falling limit, defaulting to 0 and narrowed to byte on write.
        /// </summary>
        public int ControlTheoryProportionalFallingLimitAnalog
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitAnalog : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryProportionalFallingLimitAnalog)
                    {
                           (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitAnalog = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryProportionalFallingLimitAnalog));
            }
        }

        /// <summary>
        /// CV for the analog falling limit, or null.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryProportionalFallingLimitAnalogCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitAnalogCv) : null;
            }
        }

        /// <summary>
        /// Input limit for the analog falling limit, or 1.
        /// </summary>
        public int ControlTheoryProportionalFallingLimitAnalogMaximum
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitAnalogMaximum : 1;
            }
        }

        /// <summary>
        /// Whether the digital falling limit is offered.
        /// </summary>
        public bool HasControlTheoryProportionalFallingLimitDigital
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryProportionalFallingLimitDigital;
            }
        }

        /// <summary>
        /// Digital falling limit, defaulting to 0 and narrowed to byte on write.
        /// </summary>
        public int ControlTheoryProportionalFallingLimitDigital
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitDigital : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryProportionalFallingLimitDigital)
                    {
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitDigital = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryProportionalFallingLimitDigital));
            }
        }

        /// <summary>
        /// CV for the digital falling limit, or null.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryProportionalFallingLimitDigitalCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitDigitalCv) : null;
            }
        }

        /// <summary>
        /// Input limit for the digital falling limit, or 1.
        /// </summary>
        public int ControlTheoryProportionalFallingLimitDigitalMaximum
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalFallingLimitDigitalMaximum : 1;
            }
        }

        /// <summary>
        /// Whether the analog rising limit is offered.
        /// </summary>
        public bool HasControlTheoryProportionalRisingLimitAnalog
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryProportionalRisingLimitAnalog;
            }
        }

        /// <summary>
        /// Analog rising limit, defaulting to 0 and narrowed to byte on write.
        /// </summary>
        public int ControlTheoryProportionalRisingLimitAnalog
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitAnalog : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryProportionalRisingLimitAnalog)
                    {
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitAnalog = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryProportionalRisingLimitAnalog));
            }
        }

        /// <summary>
        /// CV for the analog rising limit, or null.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryProportionalRisingLimitAnalogCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitAnalogCv) : null;
            }
        }

        /// <summary>
        /// Input limit for the analog rising limit, or 1.
        /// </summary>
        public int ControlTheoryProportionalRisingLimitAnalogMaximum
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitAnalogMaximum : 1;
            }
        }

        /// <summary>
        /// Whether the digital rising limit is offered.
        /// </summary>
        public bool HasControlTheoryProportionalRisingLimitDigital
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryProportionalRisingLimitDigital;
            }
        }

        /// <summary>
        /// Digital rising limit, defaulting to 0 and narrowed to byte on write.
        /// </summary>
        public int ControlTheoryProportionalRisingLimitDigital
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitDigital : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryProportionalRisingLimitDigital)
                    {
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitDigital = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryProportionalRisingLimitDigital));
            }
        }

        /// <summary>
        /// CV for the digital rising limit, or null.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryProportionalRisingLimitDigitalCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitDigitalCv) : null;
            }
        }

        /// <summary>
        /// Input limit for the digital rising limit, or 1.
        /// </summary>
        public int ControlTheoryProportionalRisingLimitDigitalMaximum
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryProportionalRisingLimitDigitalMaximum : 1;
            }
        }
        #endregion

        /// <summary>
        /// Whether the fast push-down offset is offered.
        /// </summary>
        public bool HasControlTheoryOffsetFastPushDown
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryOffsetFastPushDown;
            }
        }

        /// <summary>
        /// Fast push-down offset, defaulting to 0 and narrowed to byte on write.
        /// </summary>
        public int ControlTheoryOffsetFastPushDown
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).ControlTheoryOffsetFastPushDown : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryOffsetFastPushDown)
                    {
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryOffsetFastPushDown = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryOffsetFastPushDown));
            }
        }

        /// <summary>
        /// CV for the fast push-down offset, or null.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryOffsetFastPushDownCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryOffsetFastPushDownCv) : null;
            }
        }

        /// <summary>
        /// Input limit for the fast push-down offset, or 1.
        /// </summary>
        public int ControlTheoryOffsetFastPushDownMaximum
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryOffsetFastPushDownMaximum : 1;
            }
        }

        /// <summary>
        /// Whether damping when slipping is offered.
        /// </summary>
        public bool HasControlTheoryDampingWhenSlipping
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryDampingWhenSlipping;
            }
        }

        /// <summary>
        /// Damping when slipping, defaulting to 0 and narrowed to byte on write.
        /// </summary>
        public int ControlTheoryDampingWhenSlipping
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (CurrentObject as IControlTheoryXP5_1).ControlTheoryDampingWhenSlipping : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryDampingWhenSlipping)
                    {
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryDampingWhenSlipping = (byte)value;
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryDampingWhenSlipping));
            }
        }

        /// <summary>
        /// CV for the slip damping value, or null.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryDampingWhenSlippingCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryDampingWhenSlippingCv) : null;
            }
        }

        /// <summary>
        /// Input limit for slip damping, or 1.
        /// </summary>
        public int ControlTheoryDampingWhenSlippingMaximum
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryDampingWhenSlippingMaximum : 1;
            }
        }

        /// <summary>
        /// Whether the increased minimum control voltage option is offered.
        /// </summary>
        public bool HasControlTheoryIncreaseMinimumControlVoltage
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryIncreaseMinimumControlVoltage;
            }
        }

        /// <summary>
        /// The increased minimum control voltage flag, false without the interface.
        /// </summary>
        public bool IsControlTheoryIncreaseMinimumControlVoltage
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).IsControlTheoryIncreaseMinimumControlVoltage;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryIncreaseMinimumControlVoltage)
                    {
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheoryIncreaseMinimumControlVoltage = value;
                    }
                }
                OnPropertyChanged(nameof(IsControlTheoryIncreaseMinimumControlVoltage));
            }
        }

        /// <summary>
        /// CV for the minimum control voltage flag, or null.
        /// </summary>
        public ConfigurationVariableViewModel IsControlTheoryIncreaseMinimumControlVoltageCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).IsControlTheoryIncreaseMinimumControlVoltageCv) : null;
            }
        }

        /// <summary>
        /// Whether the slower automatic adaptation of P option is offered.
        /// </summary>
        public bool HasControlTheorySlowerAutomaticAdaptationOfParameterP
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheorySlowerAutomaticAdaptationOfParameterP;
            }
        }

        /// <summary>
        /// The slower P adaptation flag, false without the interface.
        /// </summary>
        public bool IsControlTheorySlowerAutomaticAdaptationOfParameterP
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).IsControlTheorySlowerAutomaticAdaptationOfParameterP;
            }
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheorySlowerAutomaticAdaptationOfParameterP)
                    {
                        (CurrentObject as IControlTheoryXP5_1).IsControlTheorySlowerAutomaticAdaptationOfParameterP = value;
                    }
                }
                OnPropertyChanged(nameof(IsControlTheorySlowerAutomaticAdaptationOfParameterP));
            }
        }

        /// <summary>
        /// CV for the slower P adaptation flag, or null.
        /// </summary>
        public ConfigurationVariableViewModel IsControlTheorySlowerAutomaticAdaptationOfParameterPCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).IsControlTheorySlowerAutomaticAdaptationOfParameterPCv) : null;
            }
        }

        /// <summary>
        /// Whether flattening of the characteristic curve near target speed is offered.
        /// </summary>
        public bool HasControlTheoryFlatteningCharacteristicCurveNearTargetSpeed
        {
            get
            {
                if (!(CurrentObject is IControlTheoryXP5_1))
                {
                    return false;
                }
                return (CurrentObject as IControlTheoryXP5_1).HasControlTheoryFlatteningCharacteristicCurveNearTargetSpeed;
            }
        }

        /// <summary>
        /// Input limit for the flattening value, or 1 without the interface. The multiplier below
        /// is derived from it.
        /// </summary>
        public int ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedMaximum
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedMaximum : 1;
            }
        }

        /// <summary>
        /// The flattening value as int. Unlike the byte-valued settings above, the model stores it
        /// as uint.
        /// </summary>
        public int ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? (int)(CurrentObject as IControlTheoryXP5_1).ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed : 0;
            }
            set
            {
                if (IsLoaded)
                {
                    // Converted to uint on write, and only when supported and loaded.
                    if (CurrentObject is IControlTheoryXP5_1 && HasControlTheoryFlatteningCharacteristicCurveNearTargetSpeed)
                    {
                        (CurrentObject as IControlTheoryXP5_1).ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed = (uint)value;
                    }
                }
                OnPropertyChanged(nameof(ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed));
            }
        }

        /// <summary>
        /// CV for the flattening value, or null.
        /// </summary>
        public ConfigurationVariableViewModel ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedCv
        {
            get
            {
                return CurrentObject is IControlTheoryXP5_1 ? new ConfigurationVariableViewModel((CurrentObject as IControlTheoryXP5_1).ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedCv) : null;
            }
        }

        /// <summary>
        /// Derived as 100 divided by the maximum. Example: maximum 50 gives 2.0 and maximum 200
        /// gives 0.5. Without the interface the maximum is 1, giving 100.0.
        /// </summary>
        public double ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedMultiplier => 100.0 / ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedMaximum;
        #endregion
    }
}
