/*
 * Interface modes; Default is 0, the value any unset field holds.
 */
namespace PriteDor.Enums
{
    public enum eUserInterfaceMode
    {
        Default,
        Expert
    }
}
