using BrilaTor.Models.Abstracts;
using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for a detected new accessory.
    /// </summary>
    public class CommandStationNewAccessoryDetectedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the accessory.
        /// </summary>
        public iAccessory Accessory { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        public CommandStationNewAccessoryDetectedEventArgs(iAccessory accessory) : base()
        {
            // Carries the accessory the command station reported as new.
            Accessory = accessory;
        }
    }
}
