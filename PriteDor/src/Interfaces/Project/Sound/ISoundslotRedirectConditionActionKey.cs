/*
 * Names an action key and gives, as arrays, the operators and typed values offered for it.
 */
using System.Collections.Generic;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundslotRedirectConditionActionKey

    {
        string Name { get; }

        eSoundslotRedirectConditionLineOperator[] GetPossibleOperators();

        KeyValuePair<eSoundslotResultType, object>[] GetPossibleValues();
    }
}
