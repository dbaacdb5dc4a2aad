/*
 * Exposes a car's locomotive object with the odd-named iCar type, a ShowSaveIcon flag, and calls
 * to store or dismiss changes.
 */
using BrilaTor.Models.Abstracts;

namespace PriteDor.Interfaces.CommandStation
{
    public interface ICar
    {
        public void StoreChanges();
        public void DismissChanges();

        public iCar Locomotive { get; }
        public bool ShowSaveIcon { get; }
    }
}
