using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for decoder model changes.
    /// </summary>
    public class DecoderChangedEventArgs
    {
        /// <summary>
        /// Gets the Fahrzeug.
        /// </summary>
        public iCar Car { get; private set; }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public iDecoder OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public iDecoder NewValue { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        public DecoderChangedEventArgs(iCar car, iDecoder oldValue, iDecoder newValue)
        {
            // Either decoder may be null, as nothing here checks them.
            Car = car;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
