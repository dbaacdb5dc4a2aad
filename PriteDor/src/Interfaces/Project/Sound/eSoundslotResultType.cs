/*
 * Int tags for typed values: Register 0, Byte 1, SByte 2, Variable 3.
 */
namespace PriteDor.Interfaces.Project.Sound
{
    public enum eSoundslotResultType : int
#nullable disable
    {
        Register,
        Byte,
        SByte,
        Variable,
    }
}
