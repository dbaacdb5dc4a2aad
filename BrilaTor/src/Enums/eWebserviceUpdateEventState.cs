/*
 * Update event states 0 to 4, Checking through Error, in declared order.
 */
namespace BrilaTor.Enums
{
    public enum eWebserviceUpdateEventState
    {
        Checking,
        Downloading,
        Updateing,
        Finish,
        Error,
    }
}
