using System;

namespace PriteDor
{
    /// <summary>
    /// An error of the hardware interface (the programmer) while the decoder is written or read.
    /// </summary>
    public class HardwareInterfaceError : Exception
    {
        public HardwareInterfaceError(string message) : base(message)
        {
        }
    }
}
