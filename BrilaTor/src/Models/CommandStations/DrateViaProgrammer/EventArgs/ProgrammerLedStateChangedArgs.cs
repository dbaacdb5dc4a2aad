using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using System;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.EventArgs
{
    /// <summary>
    /// LED-Statusänderung
    /// </summary>
    public class ProgrammerLedStateChangedArgs : System.EventArgs
    {
        /// <summary>
        /// Parameter
        /// </summary>
        public eDrateViaProgrammerLed Led { get; }

        /// <summary>
        /// Parameter
        /// </summary>
        public eDrateViaProgrammerLedState State { get; }

        /// <summary>
        /// LED-Statusänderung erstellen
        /// </summary>
        /// <param name="led">LED</param>
        /// <param name="state">State</param>
        public ProgrammerLedStateChangedArgs(eDrateViaProgrammerLed led, eDrateViaProgrammerLedState state)
        {
            // Pairs the LED with its new state so handlers need not query the device.
            Led = led;
            State = state;
        }
    }
}
