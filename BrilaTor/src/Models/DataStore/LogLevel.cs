namespace BrilaTor.Models.DataStore
{
    /// <summary>
    /// Flags of <see cref="App.LogLevel"/>: the settings use 2 (SQL), 4 (programmer messages) and 8
    /// (web service); development output uses the remaining low bit.
    /// </summary>
    public static class LogLevel
    {
        public const uint Development = 1u;
    }
}
