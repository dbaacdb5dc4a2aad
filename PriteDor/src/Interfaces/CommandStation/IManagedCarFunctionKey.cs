/*
 * Describes one function key of a car, found by its read-only Index. It has a name that may be
 * null, flags for active, momentary and inverted, an icon, and the same store/dismiss pattern as
 * ICar.
 */
using BrilaTor.Enums.RailCom;
using System;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IManagedCarFunctionKey
    {
        public void StoreChanges();
        public void DismissChanges();

        public int Index { get; }

        /// <summary>
        /// Tells whether the Name setter is meant to be used for this key.
        /// </summary>
        public bool IsNameEditable { get; }
        public string? Name { get; set; }
        public bool IsActive { get; set; }
        public eFunctionIcon Icon { get; set; }
        public bool IsMoment { get; set; }
        public bool IsInverted { get; set; }
        public bool ShowSaveIcon { get; }
    }
}
