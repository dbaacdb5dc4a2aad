/*
 * Carries a decoder function with its old and new on/off state, assigned once in either
 * constructor.
 */
using BrilaTor.Models.Decoders;
using System;

namespace BrilaTor.EventArgs
{
    public class DecoderFunctionStateChangedEventArgs : System.EventArgs
    {
        public BrilaTor.Models.Decoders.Function Function { get; private set; }
        public bool OldValue { get; private set; }
        public bool NewValue { get; private set; }

        public DecoderFunctionStateChangedEventArgs(BrilaTor.Models.Decoders.Function function, bool oldValue, bool newValue)
        {
            Function = function;
            OldValue = oldValue;
            NewValue = newValue;
        }


        /// <summary>
        /// Copies the old and new values from an existing args object but attaches the given
        /// function instead of e.Function; a null e throws.
        /// </summary>
        public DecoderFunctionStateChangedEventArgs(BrilaTor.Models.Decoders.Function function, DecoderFunctionStateChangedEventArgs e)
        {
            Function = function;
            OldValue = e.OldValue;
            NewValue = e.NewValue;
        }

    }

}
