/*
 * Carries a single boolean Value for a change event, set once in the constructor.
 */
using System;

namespace BrilaTor.EventArgs
{
    public class SolderaProgrammerBoardHasUsingRailcomChangedEventArgs : System.EventArgs
    {
        public bool Value { get; private set; }

        public SolderaProgrammerBoardHasUsingRailcomChangedEventArgs(bool value)
        {
            Value = value;
        }
    }
}
