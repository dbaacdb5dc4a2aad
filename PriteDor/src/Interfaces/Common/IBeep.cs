/*
 * Plays a success beep or an error beep.
 */
namespace PriteDor.Interfaces.Common
{
    public interface IBeep
    {
        public void BeepSuccess();
        public void BeepError();
    }
}
