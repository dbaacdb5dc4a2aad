/*
 * Carries a decoder function with its name before and after a change; the constructor stores the
 * strings as given, with no null check.
 */
using BrilaTor.Models.Decoders;
using System;

namespace BrilaTor.EventArgs
{
    public class DecoderFunctionNameChangedEventArgs : System.EventArgs
    {
        public BrilaTor.Models.Decoders.Function Function { get; private set; }
        public string OldValue { get; private set; }
        public string NewValue { get; private set; }

        public DecoderFunctionNameChangedEventArgs(BrilaTor.Models.Decoders.Function function, string oldValue, string newValue)
        {
            Function = function;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
