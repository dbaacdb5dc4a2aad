/*
 * Soundslot part kinds stored as int: Macro is 0, Stage 1.
 */
namespace PriteDor.Interfaces.Project.Sound
{
    public enum eSoundslotPartType : int
#nullable disable
    {
        Macro,
        Stage,
    }
}
