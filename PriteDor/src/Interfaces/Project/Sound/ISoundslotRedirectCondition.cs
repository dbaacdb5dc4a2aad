/*
 * Declares a redirect condition that belongs to a soundslot part. It holds a name, a priority,
 * lists of condition lines and actions, an immediate flag and a destination part.
 */
namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundslotRedirectCondition

    {
        ISoundslotPart SoundslotPart { get; }

        string? Name { get; set; }

        /// <summary>
        /// Priority is a ushort, so it runs from 0 to 65535.
        /// </summary>
        ushort Priority { get; set; }

        ISoundslotRedirectConditionLine[] GetRedirectConditionLines();

        ISoundslotRedirectConditionLine AddRedirectConditionLine();

        void RemoveRedirectConditionLine(ISoundslotRedirectConditionLine redirectConditionLine);

        ISoundslotRedirectConditionAction[] GetRedirectConditionActions();

        ISoundslotRedirectConditionAction AddRedirectConditionAction();

        void RemoveRedirectConditionAction(ISoundslotRedirectConditionAction redirectConditionAction);

        bool IsImmediate { get; set; }

        ISoundslotPart Destination { get; set; }
    }
}
