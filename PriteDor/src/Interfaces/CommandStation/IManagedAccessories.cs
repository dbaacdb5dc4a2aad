/*
 * Lists managed accessories, adds one by ushort address and returns the new object, and removes
 * one given that object.
 */
namespace PriteDor.Interfaces.CommandStation
{
    public interface IManagedAccessories
    {
        public IManagedAccessory[] GetManagedAccessories();

        public IManagedAccessory AddManagedAccessory(ushort address);
        public void RemoveManagedAccessory(IManagedAccessory managedAccessory);
    }
}
