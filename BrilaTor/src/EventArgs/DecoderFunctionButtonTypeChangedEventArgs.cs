using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for decoder function button changes.
    /// </summary>
    public class DecoderFunctionButtonTypeChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the Function.
        /// </summary>
        public Function Function { get; private set; }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public eFunctionButtonType OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public eFunctionButtonType NewValue { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
		public DecoderFunctionButtonTypeChangedEventArgs(Function function, eFunctionButtonType oldValue, eFunctionButtonType newValue) : base()
        {
            // Both the old and the new button type are carried with the function they belong to.
            Function = function;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
