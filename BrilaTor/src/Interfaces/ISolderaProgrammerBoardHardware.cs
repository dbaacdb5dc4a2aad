/*
 * Board connection contract with async connect and disconnect, Connected/Disconnected events and
 * two Send overloads.
 */
using BrilaTor.Enums;
using BrilaTor.Models.DataStore;
using System;
using System.Threading.Tasks;

namespace BrilaTor.Interfaces
{
    public interface ISolderaProgrammerBoardHardware
    {
        string Id { get; }

        Task<bool> Connect();

        Task<bool> Disconnect();

        bool IsConnected { get; }

        void Send(string command, string data = null);
        /// <summary>
        /// Unlike the void overload, this one returns Task&lt;string&gt; and takes a timeout that
        /// defaults to 10.
        /// </summary>
        Task<string> Send(string command, string data = null, int timeout = 10);

        event EventHandler<System.EventArgs> Connected;
        event EventHandler<System.EventArgs> Disconnected;
    }
}
