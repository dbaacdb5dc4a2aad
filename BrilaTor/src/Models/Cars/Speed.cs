using BrilaTor.Enums;

namespace BrilaTor.Models.Cars
{
    /// <summary>
    /// A speed step with its direction. As one byte (DCC 128-step form) bit 7 is the direction
    /// (set = forward) and bits 0-6 the step.
    /// </summary>
    public class Speed
    {
        public byte Step { get; }
        public eDirections Direction { get; }

        public Speed(byte step, eDirections direction)
        {
            Step = step;
            Direction = direction;
        }

        public Speed(byte value) : this((byte)(value & 0x7F), (value & 0x80) != 0 ? eDirections.Forward : eDirections.Backward)
        {
        }

        public byte ToByte()
        {
            return (byte)((Direction == eDirections.Forward ? 0x80 : 0x00) | (Step & 0x7F));
        }

        public override bool Equals(object obj)
        {
            return obj is Speed other && other.Step == Step && other.Direction == Direction;
        }

        public override int GetHashCode()
        {
            return (Step << 8) | (byte)Direction;
        }

        public override string ToString()
        {
            return $"{Step} {Direction}";
        }
    }

    /// <summary>
    /// An emergency stop: step 0, stop; the command station stops the locomotive at once.
    /// </summary>
    public class SpeedEmergencyStop : Speed
    {
        public SpeedEmergencyStop() : base(0, eDirections.Stop)
        {
        }
    }
}
