/*
 * Read-only values reported by a measuring car. Every number is a nullable type and the texts are
 * strings, so a value not yet known can be null. INotifyPropertyChanged lets bindings update as
 * new values come in.
 */
using System.ComponentModel;

namespace PriteDor.Interfaces.Cars
{
    public interface IDrateViaMeasureCar : INotifyPropertyChanged
    {
        #region MessungSmartRadio

        ushort? Address
        {
            get;
        }

        string Firmware
        {
            get;
        }

        double? Speed
        {
            get;
        }

        ulong? Distance
        {
            get;
        }

        double? Grade
        {
            get;
        }

        double? Slope
        {
            get;
        }

        ushort? LokSpeed
        {
            get;
        }

        ushort? LokAddress
        {
            get;
        }

        bool? LokAddressAuto
        {
            get;
        }

        double? Voltage
        {
            get;
        }

        string Time
        {
            get;
        }

        double? Radius
        {
            get;
        }

        double? Battery
        {
            get;
        }

        #endregion
    }
}
