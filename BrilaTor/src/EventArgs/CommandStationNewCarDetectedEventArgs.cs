using BrilaTor.Models.Cars;
using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for a detected new car.
    /// </summary>
    public class CommandStationNewCarDetectedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the locomotive.
        /// </summary>
        public Locomotive Locomotive { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        public CommandStationNewCarDetectedEventArgs(Locomotive locomotive) : base()
        {
            // The newly detected vehicle is always a Locomotive.
            Locomotive = locomotive;
        }
    }
}
