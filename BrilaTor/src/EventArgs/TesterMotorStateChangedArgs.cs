/*
 * Carries a motor direction and a ushort speed, both get-only and fixed at construction.
 */
using BrilaTor.Enums;
using System;

namespace BrilaTor.EventArgs
{
    public class TesterMotorStateChangedArgs
    {
        public eDirections Direction { get; }
        public ushort Speed { get; }

        public TesterMotorStateChangedArgs(eDirections direction, ushort speed)
        {
            Direction = direction;
            Speed = speed;
        }
    }
}
