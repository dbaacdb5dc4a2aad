/*
 * Extends ICar with the fields of a stored locomotive: a ushort address, a name, an eEsuLocoType,
 * an image index and function keys. It also adds a string Id and a Delete call.
 */
using BrilaTor.Enums.RailCom;
using BrilaTor.Models.Abstracts;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IManagedCar : ICar
    {
        public string Id { get; }

        // Database changeable properties
        public ushort Address { get; set; }
        public string Name { get; set; }
        public eEsuLocoType LocomotiveType { get; set; }
        public int ImageIndex { get; set; }

        /// <summary>
        /// Read-only array of keys, and each key has its own store and dismiss calls.
        /// </summary>
        public IManagedCarFunctionKey[] Functions { get; }

        public void Delete();
    }
}
