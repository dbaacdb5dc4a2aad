/*
 * Carries a decoder function with its moment flag before and after a change; the constructor sets
 * all three values, and the private setters keep handlers from altering them.
 */
using BrilaTor.Models.Decoders;
using System;

namespace BrilaTor.EventArgs
{
    public class DecoderFunctionIsMomentChangedEventArgs : System.EventArgs
    {
        public BrilaTor.Models.Decoders.Function Function { get; private set; }
        public bool OldValue { get; private set; }
        public bool NewValue { get; private set; }

        public DecoderFunctionIsMomentChangedEventArgs(BrilaTor.Models.Decoders.Function function, bool oldValue, bool newValue)
        {
            Function = function;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
