using BrilaTor.Models.Abstracts;
using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for accessory state changes.
    /// </summary>
    public class AccessoryStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the accessory.
        /// </summary>
        public iAccessory Accessory { get; private set; }

        /// <summary>
        /// Gets the old value of the accessory state.
        /// </summary>
        public byte OldValue { get; private set; }

        /// <summary>
        /// Gets the new value of the accessory state.
        /// </summary>
        public byte NewValue { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
		public AccessoryStateChangedEventArgs(iAccessory accessory, byte oldValue, byte newValue) : base()
        {
            // The old and new values are raw state bytes, stored without checking.
            Accessory = accessory;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
