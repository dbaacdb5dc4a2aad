/*
 * Controls a tester with on/off switches for the tester and its NEM651 mode, each gated by a Has
 * flag. It has events for auxiliary and motor state changes.
 */
using BrilaTor.EventArgs;
using System;

namespace PriteDor.Interfaces.CommandStation
{
    public interface ITester
    {
        public bool HasTester { get; }
        public bool IsTesterEnabled { get; set; }

        public event EventHandler<TesterAuxiliaryStateChangedArgs>? TesterAuxiliaryStateChanged;
        public event EventHandler<TesterMotorStateChangedArgs>? TesterMotorStateChanged;

        public bool HasTesterNem651 { get; }
        public bool IsTesterNem651Enabled { get; set; }
    }
}
