/*
 * Carries a locomotive and its speed for a speed-changed event.
 */
using System;

namespace BrilaTor.EventArgs
{
    public class LocomotiveSpeedChangedEventArgs : System.EventArgs
    {
        public BrilaTor.Models.Cars.Locomotive Locomotive { get; private set; }
        public BrilaTor.Models.Cars.Speed OldValue { get; private set; }
        public BrilaTor.Models.Cars.Speed Value { get; private set; }

        /// <summary>
        /// The parameter has the same name as the Value property, so this.Value is needed to assign
        /// the property rather than assigning the parameter to itself.
        /// </summary>
        public LocomotiveSpeedChangedEventArgs(BrilaTor.Models.Cars.Locomotive locomotive, BrilaTor.Models.Cars.Speed Value)
        {
            Locomotive = locomotive;
            this.Value = Value;
        }
    }
}
