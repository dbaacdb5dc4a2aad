/*
 * An ICar found on the programming track that also exposes its function keys.
 */
using BrilaTor.Models.Abstracts;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IProgramingTrackCar : ICar
    {
        public IManagedCarFunctionKey[] Functions { get; }
    }
}
