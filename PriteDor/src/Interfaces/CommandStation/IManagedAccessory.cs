/*
 * Describes one stored accessory. It has a string Id, a settable address, three names, a state, a
 * symbol index and switching status, plus calls to store or dismiss edits or delete the accessory.
 * INotifyPropertyChanged lets views follow changes.
 */
using System.ComponentModel;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IManagedAccessory : INotifyPropertyChanged
    {
        public string Id { get; }

        // Database changeable properties
        public ushort Address { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        /// <summary>
        /// State, the ToggleState result and the PossibleStates entries all use byte values.
        /// </summary>
        public byte State { get; set; }
        public bool IsSwitching { get; }
        public byte ToggleState();
        public byte[] PossibleStates { get; }
        public byte SymbolIndex { get; set; }

        public void DismissChanges();
        public void StoreChanges();
        public void Delete();
        /// <summary>
        /// Pairs with StoreChanges and DismissChanges, in the same way as in ICar.
        /// </summary>
        public bool ShowSaveIcon { get; }
    }
}
