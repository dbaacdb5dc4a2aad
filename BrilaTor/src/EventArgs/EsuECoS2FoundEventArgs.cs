/*
 * Wraps the EsuECoS2 instance that a found event reports; the constructor sets it once.
 */
using BrilaTor.Models.CommandStations.Esu;
using System;

namespace BrilaTor.EventArgs
{
    public class EsuECoS2FoundEventArgs : System.EventArgs
    {
        public BrilaTor.Models.CommandStations.Esu.EsuECoS2 EsuECoS2 { get; private set; }

        public EsuECoS2FoundEventArgs(EsuECoS2 esuECoS2)
        {
            EsuECoS2 = esuECoS2;
        }
    }
}
