/*
 * Same shape as IDrateViaProgrammerConnection: identifier, async connect, disconnect and send
 * returning bool, nullable baud rate, and events. Received data arrives as
 * SolderaBatchTesterReceiveDataEventArgs.
 */
using System;
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.SolderaBatchTester
{
    public interface ISolderaBatchTesterConnection
    {
        string Identifier { get; }

        Task<bool> Connect();

        Task<bool> Disconnect();


        Task<bool> Send(byte[] data, bool withPrefix = true);

        uint? Baudrate { get; set; }

        event EventHandler<System.EventArgs> Connected;
        event EventHandler<System.EventArgs> Disconnected;
        event EventHandler<SolderaBatchTesterReceiveDataEventArgs> ReceiveData;
    }
}
