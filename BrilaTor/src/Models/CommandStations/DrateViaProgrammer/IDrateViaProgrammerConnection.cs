/*
 * Programmer link contract: an identifier, async connect, disconnect and byte send each returning
 * bool, a nullable baud rate, and connection and receive-data events.
 */
using System;
using System.Threading.Tasks;

using BrilaTor.Models.DataStore;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public interface IDrateViaProgrammerConnection
    {
        string Identifier { get; }

        Task<bool> Connect();

        Task<bool> Disconnect();
        

        /// <summary>
        /// withPrefix is true unless the caller passes false.
        /// </summary>
        Task<bool> Send(byte[] data, bool withPrefix = true);

        uint? Baudrate { get; set; }

        event EventHandler<System.EventArgs> Connected;
        event EventHandler<System.EventArgs> Disconnected;
        event EventHandler<DrateViaProgrammerReceiveDataEventArgs> ReceiveData;
    }
}
