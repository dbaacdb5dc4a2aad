/*
 * Carries a piece of equipment with its connector state before and after a change; only the
 * constructor sets them, and handlers cannot reassign them.
 */
using BrilaTor.Enums;
using BrilaTor.Models.Cars;
using System;

namespace BrilaTor.EventArgs
{
    public class EquipmentStateChangedEventArgs : System.EventArgs
    {
        public BrilaTor.Models.Cars.Equipment Equipment { get; private set; }
        public BrilaTor.Enums.eConnectorState OldValue { get; private set; }
        public BrilaTor.Enums.eConnectorState NewValue { get; private set; }

        public EquipmentStateChangedEventArgs(BrilaTor.Models.Cars.Equipment equipment, BrilaTor.Enums.eConnectorState oldValue, BrilaTor.Enums.eConnectorState newValue)
        {
            Equipment = equipment;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
