/*
 * Turns the programming track on or off and fetches the car on it. GetCar may return null, so
 * callers must check the result.
 */
using BrilaTor.EventArgs;
using BrilaTor.Interfaces;
using static PriteDor.Interfaces.CommandStation.IManagedCar;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IProgramingTrack
    {
        public bool IsProgramingTrackEnabled { get; set; }

        public IProgramingTrackCar? GetCar();
    }
}
