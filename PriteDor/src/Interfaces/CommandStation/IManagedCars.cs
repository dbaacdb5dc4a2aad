/*
 * Lists, adds by ushort address and removes managed cars. HasManagedCars is a feature flag, and
 * NewCarDetected passes plain EventArgs, so handlers must call GetManagedCars to see the new car.
 */
using System;
using static PriteDor.Interfaces.CommandStation.IManagedCar;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IManagedCars
    {
        public bool HasManagedCars { get; }
        public IManagedCar[] GetManagedCars();

        public IManagedCar AddManagedCar(ushort address);
        public void RemoveManagedCar(IManagedCar managedCar);

        public event EventHandler<System.EventArgs>? NewCarDetected;
    }
}
