using System;
using System.ComponentModel;

namespace PriteDor.Interfaces.CommandStation
{
    /// <summary>
    /// Analog track output; the voltage can be set either as a signed percentage or as an absolute
    /// value.
    /// </summary>
    public interface IAnalogTrack : INotifyPropertyChanged
    {
        bool IsAnalogTrackEnabled
        {
            get;
            set;
        }

        sbyte AnalogTrackVoltagePercent
        {
            get;
            set;
        }

        decimal AnalogTrackVoltage
        {
            get;
            set;
        }

        decimal AnalogTrackCurrent
        {
            get;
        }

        event EventHandler<AnalogTrackPowerStateChangedArgs> AnalogTrackPowerStateChanged;
    }

}
