
/*
 * Declares one part of a sound slot. It has a back-reference to its slot, a get-only ushort Id and
 * type, loop and lock flags, and redirect conditions. A part holds sub-parts of the same type, so
 * parts form a tree that is read as arrays and changed one item at a time.
 */
namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundslotPart
    {
        public ISoundslot Soundslot { get; }

        #region PART_INFORMATION

        public ushort Id { get; }

        public eSoundslotPartType SoundslotPartType { get; }
            
        public bool IsLoop { get; set; }

        public int MaximumLoops { get; set; }

        public bool IsDriveLocked { get; set; }

        public bool IsSteamSynchron { get; set; }

        #endregion PART_INFORMATION

        #region REDIRECT_CONDTIONS

        public ISoundslotRedirectCondition[] GetRedirectConditions();

        public ISoundslotRedirectCondition AddRedirectCondition();

        public void RemoveRedirectCondition(ISoundslotRedirectCondition soundslotRedirectCondition);

        #endregion REDIRECT_CONDITIONS

        #region PART_SELECTION

        public ISoundslotPart[] GetSubParts();

        public ISoundslotPart AddSubPart(ushort? id);

        public void RemoveSubPart(ISoundslotPart subPart);

        #endregion PART_SELECTION
    }
}
