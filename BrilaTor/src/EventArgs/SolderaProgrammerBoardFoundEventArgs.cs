/*
 * Wraps the SolderaProgrammerBoard instance that a found event reports; the constructor assigns
 * the property once, and it is read-only to handlers.
 */
using BrilaTor.Models.CommandStations.SolderaProgrammerBoard;
using System;

namespace BrilaTor.EventArgs
{
    public class SolderaProgrammerBoardFoundEventArgs : System.EventArgs
    {
        public BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard SolderaProgrammerBoard { get; private set; }

        public SolderaProgrammerBoardFoundEventArgs(BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard solderaProgrammerBoard)
        {
            SolderaProgrammerBoard = solderaProgrammerBoard;
        }
    }
}
