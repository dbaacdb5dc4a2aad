namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// The base Url must keep its trailing slash, because resource urls are appended directly,
    /// giving ".../psp/soundtemplatecategory".
    /// </summary>
    public class WebService
    {
        /// <summary>
        /// Writes an entry to the logfile, if <see cref="App.LogLevel"/> contains the model flag or <paramref name="isException"/> is true,
        /// and <see cref="App.Logger"/> is not null.
        /// </summary>
        /// <param name="message">The message to write</param>
        /// <param name="isException">True, if we want to log into any case, false otherwise</param>
        public static void WriteLogEntry(string message, bool isException = false)
        {
            //Write entry
            if((App.LogLevel & 8u) != 0 | isException && App.Logger != null)
            {
                // | and & bind tighter than &&, so the null check on Logger guards both cases: the
                // model flag (8) and isException.
                App.Logger.Log(message, false);
            }
        }

        /// <summary>
        /// Retrieves the url for the web service. The setting PSP_WEBSERVICE_URL (an environment
        /// variable, e.g. "http://127.0.0.1:8080/psp/") points it elsewhere.
        /// </summary>
        public static string Url { get; } = System.Environment.GetEnvironmentVariable("PSP_WEBSERVICE_URL") ?? $"http://productservice.example/psp/";
    }
}
