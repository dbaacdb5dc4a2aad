/*
 * Event data holding one DrateViaProgrammer instance, set once in the constructor and readable,
 * but not replaceable, by handlers.
 */
using System;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    /// <summary>
    /// Neuer Soldera Smart Programmer gefunden
    /// </summary>
    public class DrateViaProgrammerFoundEventArgs : System.EventArgs
    {
        public DrateViaProgrammer DrateViaProgrammer { get; private set; }

        public DrateViaProgrammerFoundEventArgs(DrateViaProgrammer drateViaProgrammer)
        {
            DrateViaProgrammer = drateViaProgrammer;
        }
    }
}
