/*
 * Async discovery start and stop, each yielding bool, in the same shape as
 * IDrateViaProgrammerDiscover.
 */
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.SolderaBatchTester
{
    public interface ISolderaBatchTesterDiscover
    {
        Task<bool> StartDiscovering();
        Task<bool> StopDiscovering();
    }
}
