/*
 * Wraps the DrateViaBox instance that a found event reports; the constructor sets the reference
 * once.
 */
using BrilaTor.Models.CommandStations.Esu;
using System;

namespace BrilaTor.EventArgs
{
    public class DrateViaBoxFoundEventArgs : System.EventArgs
    {
        public BrilaTor.Models.CommandStations.Esu.DrateViaBox DrateViaBox { get; private set; }

        public DrateViaBoxFoundEventArgs(BrilaTor.Models.CommandStations.Esu.DrateViaBox drateViaBox)
        {
            DrateViaBox = drateViaBox;
        }
    }
}
