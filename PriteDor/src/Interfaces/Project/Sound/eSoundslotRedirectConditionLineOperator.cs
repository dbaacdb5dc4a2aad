/*
 * Byte-sized action operators, numbered implicitly from Set 0 to BitAnd 4.
 */
namespace PriteDor.Interfaces.Project.Sound
{
    public enum eSoundslotRedirectConditionLineOperator : byte
#nullable disable
    {
        Set,
        Add,
        Subtract,
        BitOr,
        BitAnd,
    }
}
