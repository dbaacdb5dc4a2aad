/*
 * One logging method; callers that omit hasTimestamp pass false.
 */
namespace BrilaTor.Interfaces
{
    public interface ILogger
    {
        void Log(string message, bool hasTimestamp = false);
    }
}
