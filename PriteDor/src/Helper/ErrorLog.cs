using System;

namespace PriteDor.ErrorLog
{
    /// <summary>
    /// The app's log of errors found while a job runs (e.g. a CV that reads back other than
    /// written). Each message goes to the library's App.Logger, which MainActivity sets up.
    /// </summary>
    public class ErrorLog
    {
        public enum eLevel
        {
            Critical
        }

        public void AddMessage(string title, eLevel level, string shortMessage, string message, Exception exception)
        {
            BrilaTor.Models.App.Logger?.Log($"{level}: {title}: {shortMessage}: {message}" +
                (exception == null ? string.Empty : $": {exception}"), true);
        }
    }
}
