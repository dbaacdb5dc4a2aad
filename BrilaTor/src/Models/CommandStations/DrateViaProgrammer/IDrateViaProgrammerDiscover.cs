/*
 * Async start and stop of discovery, each returning a bool result.
 */
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public interface IDrateViaProgrammerDiscover
    {
        Task<bool> StartDiscovering();
        Task<bool> StopDiscovering();
    }
}
