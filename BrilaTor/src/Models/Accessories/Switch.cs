using BrilaTor.Models.Abstracts;

namespace BrilaTor.Models.Accessories
{
    /// <summary>
    /// An accessory that stays in the state it was switched to (turnout, signal).
    /// </summary>
    public class Switch : iAccessory
    {
        public Switch(iCommandStation commandStation, string id = null, iDecoder decoder = null, ushort address = 0)
            : base(commandStation, id, decoder, address)
        {
        }
    }

    /// <summary>
    /// An accessory that is switched for a pulse only (uncoupler, pulse output).
    /// </summary>
    public class Pulse : iAccessory
    {
        public Pulse(iCommandStation commandStation, string id = null, iDecoder decoder = null, ushort address = 0)
            : base(commandStation, id, decoder, address)
        {
        }
    }
}
