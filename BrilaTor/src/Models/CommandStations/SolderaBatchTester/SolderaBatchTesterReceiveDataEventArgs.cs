/*
 * Event data that wraps received bytes. It stores the array reference exactly as given, which may
 * be null.
 */
using System;
namespace BrilaTor.Models.CommandStations.SolderaBatchTester
{
    public class SolderaBatchTesterReceiveDataEventArgs : System.EventArgs
    {
        public byte[] Data { get; }
        public SolderaBatchTesterReceiveDataEventArgs(byte[] data)
        {
            Data = data;
        }
    }
}
