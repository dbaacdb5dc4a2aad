using System;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    /// <summary>
    /// Receivedata EventArgs
    /// </summary>
    public class DrateViaProgrammerReceiveDataEventArgs : System.EventArgs
    {
        /// <summary>
        /// EmpfangsData
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// DrateViaProgrammerReceiveDataEventArgs
        /// </summary>
        /// <param name="data">Data</param>
        public DrateViaProgrammerReceiveDataEventArgs(byte[] data)
        {
            // The array is stored as given; the listener passes a fresh copy for each frame.
            Data = data;
        }
    }
}
