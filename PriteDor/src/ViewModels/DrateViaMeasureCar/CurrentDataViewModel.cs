/*
 * Wraps an object that may be a measuring car and turns its nullable readings into display strings
 * for binding. The constructor keeps the object, sets a translated title and, for a car, re-raises
 * each of the car's property changes under the same name. Every getter checks the type and the
 * value again on each read, so a refreshed binding sees the car's current reading. A non-car
 * object or a missing reading gives "-", and the one bool gives false.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Cars;
using System;

namespace PriteDor.ViewModels.DrateViaMeasureCar
{
    /// <summary>
    /// Shows live readings of a measuring car; any other object makes every value show as "-" or
    /// false.
    /// </summary>
    public class CurrentDataViewModel : BaseViewModel
    {
        /// <summary>
        /// Only the constructor sets this, so the single event subscription always matches the
        /// object held here.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// A null argument is allowed: the is checks fail for null, so no handler is attached and
        /// every property shows "-".
        /// </summary>
        public CurrentDataViewModel(object currentObject)
        {
            CurrentObject = currentObject;

            // The title comes from a fixed translation key and is the same whether or not a car is
            // passed.
            Title = Translation.GetTranslation("title.drateViaMeasureCar");

            // Every car property change is raised under the same name here, so bindings on these
            // same-named properties refresh. The handler is never removed, so the car keeps this
            // view model alive.
            if (CurrentObject is IDrateViaMeasureCar)
            {
                (CurrentObject as IDrateViaMeasureCar).PropertyChanged += (sender, e) => OnPropertyChanged(e.PropertyName);
            }
        }

        public string Address
        {
            get
            {
                // A missing reading is shown as "-" rather than empty so the layout keeps a
                // placeholder.
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Address.HasValue)
                {
                    // The number is shown with no unit or fixed decimals, for example 3 becomes
                    // "3".
                    return (CurrentObject as IDrateViaMeasureCar).Address.ToString();
                }
                return "-";
            }
        }

        public string Battery
        {
            get
            {
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Battery.HasValue)
                {
                    // Values are shown with one decimal in the current culture, for example 11.96
                    // becomes 12.0 V.
                    return String.Format("{0:0.0} V", (CurrentObject as IDrateViaMeasureCar).Battery);
                }
                return "-";
            }
        }

        public string Distance
        {
            get
            {
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Distance.HasValue)
                {
                    // Distance keeps one decimal with a centimetre unit, so 12.34 shows as "12.3
                    // cm".
                    return String.Format("{0:0.0} cm", (CurrentObject as IDrateViaMeasureCar).Distance);
                }
                return "-";
            }
        }

        public string Firmware
        {
            get
            {
                // Only null falls back to "-"; an empty firmware string is passed through and
                // shows as blank.
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Firmware != null)
                {
                    return (CurrentObject as IDrateViaMeasureCar).Firmware;
                }
                return "-";
            }
        }

        public string Grade
        {
            get
            {
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Grade.HasValue)
                {
                    // Grade and Slope share the same degree format, so 2.04 shows as "2.0 °".
                    return String.Format("{0:0.0} °", (CurrentObject as IDrateViaMeasureCar).Grade);
                }
                return "-";
            }
        }

        public string LokAddress
        {
            get
            {
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).LokAddress.HasValue)
                {
                    // Like Address, the locomotive address is shown as a plain number.
                    return (CurrentObject as IDrateViaMeasureCar).LokAddress.ToString();
                }
                return "-";
            }
        }

        public bool LokAddressAuto
        {
            get
            {
                // A non-car object falls through to false, matching the "-" default of the text
                // properties.
                if (CurrentObject is IDrateViaMeasureCar)
                {
                    // A null LokAddressAuto counts as false.
                    return (CurrentObject as IDrateViaMeasureCar).LokAddressAuto == true;
                }
                return false;
            }
        }

        public string LokSpeed
        {
            get
            {
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).LokSpeed.HasValue)
                {
                    // The locomotive speed is shown raw, without the division by 10 or unit used
                    // by Speed.
                    return (CurrentObject as IDrateViaMeasureCar).LokSpeed.ToString();
                }
                return "-";
            }
        }

        public string Radius
        {
            get
            {
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Radius.HasValue)
                {
                    // Radius uses the same centimetre format as Distance.
                    return String.Format("{0:0.0} cm", (CurrentObject as IDrateViaMeasureCar).Radius);
                }
                return "-";
            }
        }

        public string Slope
        {
            get
            {
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Slope.HasValue)
                {
                    return String.Format("{0:0.0} °", (CurrentObject as IDrateViaMeasureCar).Slope);
                }
                return "-";
            }
        }

        public string Speed
        {
            get
            {
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Speed.HasValue)
                {
                    // The raw speed is divided by 10 before formatting, so a reading of 250 shows
                    // as "25.0 cm/s".
                    return String.Format("{0:0.0} cm/s", (CurrentObject as IDrateViaMeasureCar).Speed / 10);
                }
                return "-";
            }
        }

        public string Time
        {
            get
            {
                // Time arrives as ready formatted text and is shown as it is.
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Time != null)
                {
                    return (CurrentObject as IDrateViaMeasureCar).Time;
                }
                return "-";
            }
        }

        public string Voltage
        {
            get
            {
                if (CurrentObject is IDrateViaMeasureCar && (CurrentObject as IDrateViaMeasureCar).Voltage.HasValue)
                {
                    // Voltage is formatted like Battery, so both show one decimal followed by "V".
                    return String.Format("{0:0.0} V", (CurrentObject as IDrateViaMeasureCar).Voltage);
                }
                return "-";
            }
        }
    }
}
