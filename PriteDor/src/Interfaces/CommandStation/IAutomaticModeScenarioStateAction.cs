/*
 * Describes one action of a scenario state, with its read-only Type and properties grouped for
 * timer actions, locomotive speed actions and accessory state actions.
 */
using BrilaTor.Models.Cars;
using System;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IAutomaticModeScenarioStateAction
    {
        //
        // Properties (general)
        //
        public AutomaticModeScenarioStateActionTypes Type { get; }
        //
        // Properties (Timer)
        //
        public byte Timer { get; set; }
        /// <summary>
        /// Lists the byte timer numbers offered for the Timer property.
        /// </summary>
        public byte[] GetPossibleTimers();
        public uint TimerValue { get; set; }
        /// <summary>
        /// Read-only limit that goes with TimerValue, which is a uint.
        /// </summary>
        public uint TimerValueMaximum { get; }
        //
        // Properties (LocomotiveSpeed)
        //
        public byte LocomotiveAddress { get; set; }
        /// <summary>
        /// Uses the Speed model, while the address next to it is a byte from 0 to 255.
        /// </summary>
        public Speed LocomotiveSpeed { get; set; }
        //
        // Properties (AccessoryState)
        //
        public byte AccessoryAddress { get; set; }
        /// <summary>
        /// Accessory state is only on or off, stored as a bool.
        /// </summary>
        public bool AccessoryState { get; set; }


    }
}
