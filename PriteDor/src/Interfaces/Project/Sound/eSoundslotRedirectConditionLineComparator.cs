/*
 * Byte-sized line comparators, numbered implicitly from Equal at 0 to BitNotEqual at 7.
 */
namespace PriteDor.Interfaces.Project.Sound
{
    public enum eSoundslotRedirectConditionLineComparator : byte
#nullable disable
    {
        Equal,
        NotEqual,
        Lesser,
        LesserOrEqual,
        Greater,
        GreaterOrEqual,
        BitEqual,
        BitNotEqual,
    }
}
