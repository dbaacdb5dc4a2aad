using BrilaTor.Enums.RailCom;
using BrilaTor.Models.Decoders;
using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for decoder function RailCom icon changes.
    /// </summary>
    public class DecoderFunctionRailcomIconChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the Function.
        /// </summary>
        public Function Function { get; private set; }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public eFunctionIcon OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public eFunctionIcon NewValue { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
		public DecoderFunctionRailcomIconChangedEventArgs(Function function, eFunctionIcon oldValue, eFunctionIcon newValue) : base()
        {
            // Both the old and the new icon are carried with the function they belong to.
            Function = function;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
