using System;

namespace PriteDor.Helper
{
    /// <summary>
    /// Writes caught exceptions to the trace listeners and, when the app has one, to its log.
    /// </summary>
    public static class TraceHelper
    {
        public static void TraceException(Exception exception)
        {
            System.Diagnostics.Trace.WriteLine(exception.ToString());
            BrilaTor.Models.App.Logger?.Log(exception.ToString(), true);
        }
    }
}
