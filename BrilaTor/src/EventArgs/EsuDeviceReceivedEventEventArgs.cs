/*
 * Wraps a received response message, typed by the iResponseMessage interface, and assigns it once
 * in the constructor.
 */
using BrilaTor.Models.CommandStations.Esu.Platform2;
using System;

namespace BrilaTor.EventArgs
{
    public class EsuDeviceReceivedEventEventArgs : System.EventArgs
    {
        public BrilaTor.Models.CommandStations.Esu.Platform2.iResponseMessage Message { get; private set; }

        public EsuDeviceReceivedEventEventArgs(iResponseMessage message)
        {
            Message = message;
        }
    }
}
