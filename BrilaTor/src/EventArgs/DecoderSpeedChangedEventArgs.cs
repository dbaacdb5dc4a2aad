/*
 * Carries the decoder whose speed changed, together with its speed before and after the change;
 * the constructor stores all three as given, with no check.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using System;
using System.Text;

namespace BrilaTor.EventArgs
{
    public class DecoderSpeedChangedEventArgs : System.EventArgs
    {
        public BrilaTor.Models.Abstracts.iDecoder Decoder { get; private set; }
        public BrilaTor.Models.Cars.Speed OldValue { get; private set; }
        public BrilaTor.Models.Cars.Speed NewValue { get; private set; }

        public DecoderSpeedChangedEventArgs(BrilaTor.Models.Abstracts.iDecoder decoder, BrilaTor.Models.Cars.Speed oldValue, BrilaTor.Models.Cars.Speed newValue)
        {
            Decoder = decoder;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
