/*
 * Carries a decoder function with its old and new mfx function icon values; private setters mean
 * only the constructor assigns them, so every handler sees the same values.
 */
using BrilaTor.Enums.Mfx;
using BrilaTor.Models.Decoders;
using System;

namespace BrilaTor.EventArgs
{
    public class DecoderFunctionMfxIconChangedEventArgs : System.EventArgs
    {
        public BrilaTor.Models.Decoders.Function Function { get; private set; }
        public BrilaTor.Enums.Mfx.eFunctionIcon OldValue { get; private set; }
        public BrilaTor.Enums.Mfx.eFunctionIcon NewValue { get; private set; }

        public DecoderFunctionMfxIconChangedEventArgs(BrilaTor.Models.Decoders.Function function, BrilaTor.Enums.Mfx.eFunctionIcon oldValue, BrilaTor.Enums.Mfx.eFunctionIcon newValue)
        {
            Function = function;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

}
