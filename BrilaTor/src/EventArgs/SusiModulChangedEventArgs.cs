/*
 * Carries a car with its ISusi value before and after a change; unlike most args here, it does not
 * derive from System.EventArgs.
 */
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Abstracts;
using System;
using System.Text;

namespace BrilaTor.EventArgs
{
    public class SusiModulChangedEventArgs
    {
        public BrilaTor.Models.Abstracts.iCar Car { get; private set; }
        public BrilaTor.Interfaces.Decoder.ISusi OldValue { get; private set; }
        public BrilaTor.Interfaces.Decoder.ISusi NewValue { get; private set; }

        public SusiModulChangedEventArgs(BrilaTor.Models.Abstracts.iCar car, BrilaTor.Interfaces.Decoder.ISusi oldValue, BrilaTor.Interfaces.Decoder.ISusi newValue)
        {
            Car = car;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
