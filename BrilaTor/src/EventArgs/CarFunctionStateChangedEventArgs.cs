using BrilaTor.Models.Abstracts;
using System;

namespace BrilaTor.EventArgs
{
    /// <summary>
    /// Event argument class for car function changes.
    /// </summary>
    public class CarFunctionStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the car.
        /// </summary>
        public iCar Car { get; private set; }

        /// <summary>
        /// Gets the function number.
        /// </summary>
        public byte Number { get; private set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public bool Value { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
		public CarFunctionStateChangedEventArgs(iCar car, byte number, bool value) : base()
        {
            // Number is the function index and Value is its new on or off state.
            Car = car;
            Number = number;
            Value = value;
        }
    }
}
