using BrilaTor.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for command station power mode changes.
    /// </summary>
    public class CommandStationPowerModeChangedEventArgs
    {
        /// <summary>
        /// Modes
        /// </summary>
        public eCommandStationPowerMode[] Modes { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        public CommandStationPowerModeChangedEventArgs(eCommandStationPowerMode[] modes)
        {
            // The array is stored as passed, so later changes to it by the caller are visible
            // here.
            Modes = modes;
        }

        /// <summary>
        /// Ctor. Converts the data of the command station power mode
        /// </summary>
        public CommandStationPowerModeChangedEventArgs(ushort value)
        {
            // Treats the value as a bit field. Every enum member that shares a bit with it is
            // included. Example: with members 1 and 4, the value 5 yields both. An enum member of
            // 0 is never included.
            var modes = new List<eCommandStationPowerMode>();
            var values = (eCommandStationPowerMode[])Enum.GetValues(typeof(eCommandStationPowerMode));
            foreach (var mode in values)
            {
                if ((value & (ushort)mode) > 0) modes.Add(mode);
            }
            Modes = modes.ToArray();
        }
    }
}
