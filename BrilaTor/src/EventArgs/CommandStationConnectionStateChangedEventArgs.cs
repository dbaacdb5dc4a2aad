using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for command station connection state changes.
    /// </summary>
    public class CommandStationConnectionStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the state.
        /// </summary>
        public bool State { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        public CommandStationConnectionStateChangedEventArgs(bool state) : base()
        {
            // A plain flag for the connection state, stored as given.
            State = state;
        }
    }
}
