/*
 * Two synchronous calls start and stop discovery; neither returns a result.
 */
namespace BrilaTor.Interfaces
{
    public interface ISolderaProgrammerBoardDiscoverOverUsb
    {
        void StartDiscovering();
        void StopDiscovering();
    }
}
