/*
 * Names a line key and gives, as arrays, the comparators and typed results offered for it.
 */
using System.Collections.Generic;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundslotRedirectConditionLineKey

    {
        string Name { get; }

        eSoundslotRedirectConditionLineComparator[] GetPossibleComparators();

        KeyValuePair<eSoundslotResultType, object>[] GetPossibleResults();
    }
}
