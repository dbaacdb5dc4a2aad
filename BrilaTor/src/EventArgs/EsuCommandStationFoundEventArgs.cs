/*
 * Wraps the command station, typed as Platform2.Base, that a found event reports; it is set only
 * in the constructor.
 */
using BrilaTor.Models.CommandStations.Esu.Platform2;
using System;

namespace BrilaTor.EventArgs
{
    public class EsuCommandStationFoundEventArgs : System.EventArgs
    {
        public BrilaTor.Models.CommandStations.Esu.Platform2.Base CommandStation { get; private set; }

        public EsuCommandStationFoundEventArgs(Base commandStation)
        {
            CommandStation = commandStation;
        }
    }
}
