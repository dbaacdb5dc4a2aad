/*
 * Exposes a settable user control overwrite switch and a flag that tells whether the station
 * offers it.
 */
namespace PriteDor.Interfaces.CommandStation
{
    public interface IUserControlOverwrite
    {
        public bool HasUserControlOverwrite { get; }
        public bool IsUserControlOverwriteEnabled { get; set; }
    }
}
