/*
 * Settable state of an analog track output: an on switch, the voltage both as a percent in the
 * sbyte range -128 to 127 and as a decimal, a read-only current, and an event for power state
 * changes. Changes are announced through INotifyPropertyChanged.
 */
using System;
using System.ComponentModel;

namespace PriteDor.Interfaces.CommandStation
{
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

        /// <summary>
        /// The NEM 651 tester output on this track, as ITester gives it.
        /// </summary>
        bool IsTesterNem651Enabled
        {
            get;
            set;
        }

        event EventHandler<AnalogTrackPowerStateChangedArgs> AnalogTrackPowerStateChanged;
    }

}
