/*
 * Exposes an error log as a Has flag, the last messages as strings, and a reset.
 */
namespace PriteDor.Interfaces.Project
{
    public interface IErrorLog
    {
        bool HasErrorLog
        { get; }
        string[] LastErrorMessages
        { get; }
        void ResetErrorLog();
    }
}
