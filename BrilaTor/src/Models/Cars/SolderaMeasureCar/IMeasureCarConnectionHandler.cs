/*
 * Two void calls, Discover and Stop, with no results or events.
 */
namespace BrilaTor.Models.Cars.SolderaMeasureCar
{
    public interface IMeasureCarConnectionHandler
    {
        void Discover();
        void Stop();
    }
}
