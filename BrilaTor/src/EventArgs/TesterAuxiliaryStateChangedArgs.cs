/*
 * Carries a physical connector with its interval, PWM and frequency values as get-only properties,
 * so the state cannot change once constructed; it does not derive from System.EventArgs.
 */
using BrilaTor.Enums;
using System;

namespace BrilaTor.EventArgs
{
    public class TesterAuxiliaryStateChangedArgs
    {
        public eConnectorPhysical Connector { get; }
        public double Interval { get; }
        public double PWM { get; }
        public double Frequency { get; }

        public TesterAuxiliaryStateChangedArgs(eConnectorPhysical connector, double interval, double pwm, double frequency)
        {
            Connector = connector;
            Interval = interval;
            PWM = pwm;
            Frequency = frequency;
        }
    }
}
