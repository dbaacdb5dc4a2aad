/*
 * Wraps one equipment object and exposes its coupling, smoke unit, two servo and blink generator
 * settings as bindable properties. Each group applies only when the object implements the matching
 * interface. Every numeric property reads straight through to the object and writes back as a
 * byte. Each has a read-only Text companion that formats the same raw value for display. Setters
 * raise change notifications for both the value and its Text companion, and the Is...Visible flags
 * let a view hide groups the object does not support.
 */
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project;

namespace PriteDor.ViewModels.Equipment
{
    public class SmokeUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Held as object because one piece of equipment may implement any mix of the capability
        /// interfaces, so every property re-tests the type on each access.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// No null check: a null object fails every type test, so all values read 0, all texts are
        /// empty and every visibility flag is false.
        /// </summary>
        public SmokeUnitViewModel(object currentObject)
        {
            CurrentObject = currentObject;
        }

        /// <summary>
        /// Only the constructor assigns CurrentObject, so this flag stays fixed for the life of the
        /// view model.
        /// </summary>
        public bool IsCouplingVisible => CurrentObject is ICoupling;

        public uint CouplingRepeat
        {
            // Returns 0 when the object is not a coupling, so a bound control shows a neutral
            // value instead of failing.
            get => (CurrentObject is ICoupling ComponentCoupling) ? ComponentCoupling.CouplingRepeat : default;
            set
            {
                if (CurrentObject is ICoupling ComponentCoupling)
                {
                    // The uint is narrowed to a byte, and in an unchecked context only the low
                    // eight bits are kept, so 300 would be stored as 44; bound controls have to
                    // stay within 0 to 255.
                    ComponentCoupling.CouplingRepeat = (byte)value;
                }
                // Both notifications fire whether or not the write happened. The Text property
                // must be raised as well, because it is derived from the same field and a binding
                // would not otherwise re-read it.
                OnPropertyChanged(nameof(CouplingRepeat));
                OnPropertyChanged(nameof(CouplingRepeatText));
            }
        }
        public string CouplingRepeatText
        {
            // Format 0 shows a whole number, so a stored 3 appears as "3 x".
            get => (CurrentObject is ICoupling ComponentCoupling) ? $"{ComponentCoupling.CouplingRepeat:0} x" : string.Empty;
        }

        public uint CouplingTimeActivating
        {
            get => (CurrentObject is ICoupling ComponentCoupling) ? ComponentCoupling.CouplingTimeActivating : default;
            set
            {
                if (CurrentObject is ICoupling ComponentCoupling)
                {
                    ComponentCoupling.CouplingTimeActivating = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingTimeActivating));
                OnPropertyChanged(nameof(CouplingTimeActivatingText));
            }
        }
        public string CouplingTimeActivatingText
        {
            // The raw value counts tenths of a second: 25 becomes 2.5 and is shown as "2.50 s",
            // with the decimal separator taken from the current culture.
            get => (CurrentObject is ICoupling ComponentCoupling) ? $"{ComponentCoupling.CouplingTimeActivating * 0.1:0.00} s" : string.Empty;
        }

        public uint CouplingTimeHolding
        {
            get => (CurrentObject is ICoupling ComponentCoupling) ? ComponentCoupling.CouplingTimeHolding : default;
            set
            {
                if (CurrentObject is ICoupling ComponentCoupling)
                {
                    ComponentCoupling.CouplingTimeHolding = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingTimeHolding));
                OnPropertyChanged(nameof(CouplingTimeHoldingText));
            }
        }
        public string CouplingTimeHoldingText
        {
            // Holding time uses the same tenths scale, so the largest byte, 255, shows as "25.50
            // s".
            get => (CurrentObject is ICoupling ComponentCoupling) ? $"{ComponentCoupling.CouplingTimeHolding * 0.1:0.00} s" : string.Empty;
        }

        public uint CouplingTimeBreak
        {
            get => (CurrentObject is ICoupling ComponentCoupling) ? ComponentCoupling.CouplingTimeBreak : default;
            set
            {
                if (CurrentObject is ICoupling ComponentCoupling)
                {
                    ComponentCoupling.CouplingTimeBreak = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingTimeBreak));
                OnPropertyChanged(nameof(CouplingTimeBreakText));
            }
        }
        public string CouplingTimeBreakText
        {
            get => (CurrentObject is ICoupling ComponentCoupling) ? $"{ComponentCoupling.CouplingTimeBreak * 0.1:0.00} s" : string.Empty;
        }

        public uint CouplingPwmActivating
        {
            get => (CurrentObject is ICoupling ComponentCoupling) ? ComponentCoupling.CouplingPwmActivating : default;
            set
            {
                if (CurrentObject is ICoupling ComponentCoupling)
                {
                    ComponentCoupling.CouplingPwmActivating = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingPwmActivating));
                OnPropertyChanged(nameof(CouplingPwmActivatingText));
            }
        }
        public string CouplingPwmActivatingText
        {
            // Maps 0 to 63 onto 0 to 100 and truncates through the int cast before formatting. For
            // example, 32 gives 50.79, which is cut to "50 %", while 63 gives "100 %".
            get => (CurrentObject is ICoupling ComponentCoupling) ? $"{(int)(ComponentCoupling.CouplingPwmActivating / 63d * 100):0} %" : string.Empty;
        }

        public uint CouplingPwmHolding
        {
            get => (CurrentObject is ICoupling ComponentCoupling) ? ComponentCoupling.CouplingPwmHolding : default;
            set
            {
                if (CurrentObject is ICoupling ComponentCoupling)
                {
                    ComponentCoupling.CouplingPwmHolding = (byte)value;
                }
                OnPropertyChanged(nameof(CouplingPwmHolding));
                OnPropertyChanged(nameof(CouplingPwmHoldingText));
            }
        }
        public string CouplingPwmHoldingText
        {
            // Uses a 0 to 255 scale instead of the 63 one above, and format 0 rounds: 128 / 2.55
            // is 50.2, shown as "50 %", and 255 shows as "100 %".
            get => (CurrentObject is ICoupling ComponentCoupling) ? $"{ComponentCoupling.CouplingPwmHolding / 2.55:0} %" : string.Empty;
        }

        /// <summary>
        /// Checked independently of IsCouplingVisible, so an object that also implements the
        /// coupling interface shows both groups.
        /// </summary>
        public bool IsSmokeUnitControlVisible => CurrentObject is ISmokeUnit;

        public uint SmokeUnitWaitingTime
        {
            get => (CurrentObject is ISmokeUnit ComponentSmokeUnit) ? ComponentSmokeUnit.SmokeUnitWaitingTime : default;
            set
            {
                // Unlike the other setters, this one writes and notifies only while the base class
                // IsLoaded flag is true; otherwise the incoming value is dropped with no
                // notification.
                if (IsLoaded)
                {
                    if (CurrentObject is ISmokeUnit ComponentSmokeUnit)
                    {
                        ComponentSmokeUnit.SmokeUnitWaitingTime = (byte)value;
                    }
                    OnPropertyChanged(nameof(SmokeUnitWaitingTime));
                    OnPropertyChanged(nameof(SmokeUnitWaitingTimeText));
                }
            }
        }
        public string SmokeUnitWaitingTimeText
        {
            // Reads the value regardless of IsLoaded, using the tenths-of-a-second scale, so 50
            // shows as "5.00 s".
            get => (CurrentObject is ISmokeUnit ComponentSmokeUnit) ? $"{ComponentSmokeUnit.SmokeUnitWaitingTime * 0.1:0.00} s" : string.Empty;
        }

        public uint SmokeUnitLoadThreshold
        {
            get => (CurrentObject is ISmokeUnit ComponentSmokeUnit) ? ComponentSmokeUnit.SmokeUnitLoadThreshold : default;
            set
            {
                if (CurrentObject is ISmokeUnit ComponentSmokeUnit)
                {
                    ComponentSmokeUnit.SmokeUnitLoadThreshold = (byte)value;
                }
                OnPropertyChanged(nameof(SmokeUnitLoadThreshold));
                OnPropertyChanged(nameof(SmokeUnitLoadThresholdText));
            }
        }
        public string SmokeUnitLoadThresholdText
        {
            // Shown as the bare stored number, with no unit or scaling.
            get => (CurrentObject is ISmokeUnit ComponentSmokeUnit) ? $"{ComponentSmokeUnit.SmokeUnitLoadThreshold}" : string.Empty;
        }

        public uint SmokeUnitPwmDrivingMode
        {
            get => (CurrentObject is ISmokeUnit ComponentSmokeUnit) ? ComponentSmokeUnit.SmokeUnitPwmDrivingMode : default;
            set
            {
                if (CurrentObject is ISmokeUnit ComponentSmokeUnit)
                {
                    ComponentSmokeUnit.SmokeUnitPwmDrivingMode = (byte)value;
                }
                OnPropertyChanged(nameof(SmokeUnitPwmDrivingMode));
                OnPropertyChanged(nameof(SmokeUnitPwmDrivingModeText));
            }
        }
        public string SmokeUnitPwmDrivingModeText
        {
            // Same 0 to 63 mapping as the coupling activation text, but without the int cast, so
            // format 0 rounds instead of truncating: 32 gives 50.79, shown as "51 %".
            get => (CurrentObject is ISmokeUnit ComponentSmokeUnit) ? $"{ComponentSmokeUnit.SmokeUnitPwmDrivingMode / 63d * 100:0} %" : string.Empty;
        }

        public uint SmokeUnitPwmIdleMode
        {
            get => (CurrentObject is ISmokeUnit ComponentSmokeUnit) ? ComponentSmokeUnit.SmokeUnitPwmIdleMode : default;
            set
            {
                if (CurrentObject is ISmokeUnit ComponentSmokeUnit)
                {
                    ComponentSmokeUnit.SmokeUnitPwmIdleMode = (byte)value;
                }
                OnPropertyChanged(nameof(SmokeUnitPwmIdleMode));
                OnPropertyChanged(nameof(SmokeUnitPwmIdleModeText));
            }
        }
        public string SmokeUnitPwmIdleModeText
        {
            // Idle mode uses the same rounding 0 to 63 mapping, so 16 gives 25.4 and shows as "25
            // %".
            get => (CurrentObject is ISmokeUnit ComponentSmokeUnit) ? $"{ComponentSmokeUnit.SmokeUnitPwmIdleMode / 63d * 100:0} %" : string.Empty;
        }

        /// <summary>
        /// Servo1 and Servo2 are separate interfaces, so an object may expose either servo group
        /// alone or both.
        /// </summary>
        public bool IsServo1Visible => CurrentObject is IServo1;

        public uint Servo1PositionA
        {
            get => (CurrentObject is IServo1 ComponentServo) ? ComponentServo.Servo1PositionA : default;
            set
            {
                if (CurrentObject is IServo1 ComponentServo)
                {
                    ComponentServo.Servo1PositionA = (byte)value;
                }
                OnPropertyChanged(nameof(Servo1PositionA));
                OnPropertyChanged(nameof(Servo1PositionAText));
            }
        }
        public string Servo1PositionAText
        {
            // Position text is the raw byte followed by a degree sign, with no scaling.
            get => (CurrentObject is IServo1 ComponentServo) ? $"{ComponentServo.Servo1PositionA} °" : string.Empty;
        }

        public uint Servo1PositionB
        {
            get => (CurrentObject is IServo1 ComponentServo) ? ComponentServo.Servo1PositionB : default;
            set
            {
                if (CurrentObject is IServo1 ComponentServo)
                {
                    ComponentServo.Servo1PositionB = (byte)value;
                }
                OnPropertyChanged(nameof(Servo1PositionB));
                OnPropertyChanged(nameof(Servo1PositionBText));
            }
        }
        public string Servo1PositionBText
        {
            get => (CurrentObject is IServo1 ComponentServo) ? $"{ComponentServo.Servo1PositionB} °" : string.Empty;
        }

        public uint Servo1Speed
        {
            get => (CurrentObject is IServo1 ComponentServo) ? ComponentServo.Servo1Speed : default;
            set
            {
                if (CurrentObject is IServo1 ComponentServo)
                {
                    ComponentServo.Servo1Speed = (byte)value;
                }
                OnPropertyChanged(nameof(Servo1Speed));
                OnPropertyChanged(nameof(Servo1SpeedText));
            }
        }
        public string Servo1SpeedText
        {
            // Speed uses the same tenths-of-a-second scale as the coupling times, so 12 shows as
            // "1.20 s".
            get => (CurrentObject is IServo1 ComponentServo) ? $"{ComponentServo.Servo1Speed * 0.1:0.00} s" : string.Empty;
        }

        /// <summary>
        /// This group mirrors Servo1 member for member, reading the Servo2 members of its own
        /// interface.
        /// </summary>
        public bool IsServo2Visible => CurrentObject is IServo2;

        public uint Servo2PositionA
        {
            get => (CurrentObject is IServo2 ComponentServo) ? ComponentServo.Servo2PositionA : default;
            set
            {
                if (CurrentObject is IServo2 ComponentServo)
                {
                    ComponentServo.Servo2PositionA = (byte)value;
                }
                OnPropertyChanged(nameof(Servo2PositionA));
                OnPropertyChanged(nameof(Servo2PositionAText));
            }
        }
        public string Servo2PositionAText
        {
            get => (CurrentObject is IServo2 ComponentServo) ? $"{ComponentServo.Servo2PositionA} °" : string.Empty;
        }

        public uint Servo2PositionB
        {
            get => (CurrentObject is IServo2 ComponentServo) ? ComponentServo.Servo2PositionB : default;
            set
            {
                if (CurrentObject is IServo2 ComponentServo)
                {
                    ComponentServo.Servo2PositionB = (byte)value;
                }
                OnPropertyChanged(nameof(Servo2PositionB));
                OnPropertyChanged(nameof(Servo2PositionBText));
            }
        }
        public string Servo2PositionBText
        {
            get => (CurrentObject is IServo2 ComponentServo) ? $"{ComponentServo.Servo2PositionB} °" : string.Empty;
        }

        public uint Servo2Speed
        {
            get => (CurrentObject is IServo2 ComponentServo) ? ComponentServo.Servo2Speed : default;
            set
            {
                if (CurrentObject is IServo2 ComponentServo)
                {
                    ComponentServo.Servo2Speed = (byte)value;
                }
                OnPropertyChanged(nameof(Servo2Speed));
                OnPropertyChanged(nameof(Servo2SpeedText));
            }
        }
        public string Servo2SpeedText
        {
            get => (CurrentObject is IServo2 ComponentServo) ? $"{ComponentServo.Servo2Speed * 0.1:0.00} s" : string.Empty;
        }

        public bool IsBlinkGeneratorsVisible => CurrentObject is IExtendedBlinkGenerators;

        /// <summary>
        /// Returns the array from GetBlinkGenerators unchanged for a list view to bind to. When the
        /// object has no blink generators the source is null rather than an empty array. The call
        /// runs again on each read, and this class raises no change notification for it.
        /// </summary>
        public IExtendedBlinkGenerator[] ListViewBlinkGeneratorsSource =>
            (CurrentObject is IExtendedBlinkGenerators ComponentBlinkGenerators) ? ComponentBlinkGenerators.GetBlinkGenerators() : null;
    }
}
