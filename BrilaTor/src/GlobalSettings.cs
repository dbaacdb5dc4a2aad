using BrilaTor.Models;

namespace BrilaTor
{
    /// <summary>
    /// The app-wide log switches as the decoder code asks for them: the command station log is the
    /// programmer message log of App (log level bit 4, written to App.Logger).
    /// </summary>
    public static class GlobalSettings
    {
        public static bool CommandStationLogEnabled => ((App.LogLevel & 4u) > 0) && (App.Logger != null);

        public static void CommandStationLogAdd(string message)
        {
            if (CommandStationLogEnabled)
                App.Logger.Log(message);
        }
    }
}
