using BrilaTor.Translation;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// The status texts shown while a decoder is read, taken from the translation table.
    /// </summary>
    public static class Localization
    {
        public static string GetInformation02() => Translation.GetTranslation("information.02");

        public static string InformationRetry => Translation.GetTranslation("information.retry");
    }
}
