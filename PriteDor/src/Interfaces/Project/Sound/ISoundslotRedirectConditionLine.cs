/*
 * Describes one line of a redirect condition: its key, a comparator, and an object result tagged
 * by an eSoundslotResultType.
 */
using System.Collections.Generic;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundslotRedirectConditionLine

    {
        ISoundslotRedirectCondition SoundslotRedirectCondition { get; }

        ISoundslotRedirectConditionLineKey Key { get; set; }

        eSoundslotRedirectConditionLineComparator Comparator { get; set; }

        KeyValuePair<eSoundslotResultType, object> Result { get; set; }
    }
}
