/*
 * Represents a programmer board reached over the network by IP address, using the address's text
 * form as its Id. It exposes the Connected and Disconnected events that SolderaProgrammerBoard
 * subscribes to. Send wraps a hex-text command and optional data between STX and ETX bytes. The
 * async Send overload calls it and then waits for a reply within a timeout, and Disconnect raises
 * Disconnected.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;
using BrilaTor.Interfaces;
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.SolderaProgrammerBoard
{
    public class ProgrammerBoardNetwork : ISolderaProgrammerBoardHardware
    {
        public ProgrammerBoardNetwork(IPAddress ipAddress)
        {
            this.IPAddress = ipAddress;
            // SolderaProgrammerBoard keys its static registry by this Id, so GetInstance resolves
            // every hardware object with the same address to one wrapper.
            this.Id = ipAddress.ToString();
        }

        public string Id { get; private set; }

        public IPAddress IPAddress { get; private set; }

        public bool IsConnected { get => false; }

        public event EventHandler<System.EventArgs> Connected;
        protected virtual void OnConnected(System.EventArgs e)
        {
            // Copying the delegate first stops a handler removed on another thread from turning
            // the null check and the invoke into a call on null.
            EventHandler<System.EventArgs> handler = Connected;
            handler?.Invoke(this, e);
        }
        public event EventHandler<System.EventArgs> Disconnected;
        protected virtual void OnDisconnected(System.EventArgs e)
        {
            EventHandler<System.EventArgs> handler = Disconnected;
            handler?.Invoke(this, e);
        }

        public async Task<bool> Connect()
        {
            return false;
        }

        public async Task<bool> Disconnect()
        {
            // Raising Disconnected lets SolderaProgrammerBoard unhook its App.Sleep handler and
            // clear its IsConnected flag.
            OnDisconnected(new System.EventArgs());
            return true;
        }

        public byte GetByteFromASCII(byte[] ASCIIArray, byte index)
        {
            // Reads the two ASCII hex characters at 2 * index, so for the bytes of "0A1F" and
            // index 1 it parses "1F" to 31. Non-hex text, or an index whose pair runs past the
            // array end, throws.
            return Convert.ToByte(System.Text.Encoding.Default.GetString(ASCIIArray, 2 * index, 2), 16);
        }

        public void Send(string command, string data = null)
        {
            // Pads the command to whole hex pairs, so "1" becomes "01".
            if (command.Length % 2 == 1)
            {
                command = "0" + command;
            }

            List<byte> commandBytes = new List<byte>();
            commandBytes.Add(2); // STX
            commandBytes.AddRange(Encoding.Default.GetBytes(command));
            if (data != null)
            {
                commandBytes.AddRange(Encoding.Default.GetBytes(data));
            }
            commandBytes.Add(3); // ETX
        }

        public async Task<string> Send(string command, string data = null, int timeout = 10)
        {
            this.Send(command, data);
            return this.Wait4Response(timeout);
        }

        private string Wait4Response(int timeout)
        {
            List<byte> lineBuffer = new List<byte>();
            try
            {
                bool loop;
                do
                {
                    loop = false;
                }
                while (loop);
            }
            catch (Exception e)
            {
                throw e;
            }
            return Encoding.Default.GetString(lineBuffer.ToArray());
        }
    }
}
