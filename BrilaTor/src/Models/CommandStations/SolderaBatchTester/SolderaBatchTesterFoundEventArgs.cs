/*
 * Event data that holds the SolderaBatchTester that was found. It is set once in the constructor
 * and is read-only to outside code.
 */
using System;
namespace BrilaTor.Models.CommandStations.SolderaBatchTester
{
    public class SolderaBatchTesterFoundEventArgs : System.EventArgs
    {
        public SolderaBatchTester SolderaBatchTester { get; private set; }
        public SolderaBatchTesterFoundEventArgs(SolderaBatchTester SolderaBatchTester)
        {
            this.SolderaBatchTester = SolderaBatchTester;
        }
    }
}
