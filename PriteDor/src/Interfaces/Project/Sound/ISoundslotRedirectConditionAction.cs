/*
 * Describes one action of a redirect condition: its key, an operator, and an object value tagged
 * by an eSoundslotResultType.
 */
using System.Collections.Generic;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundslotRedirectConditionAction

    {
        ISoundslotRedirectCondition SoundslotRedirectCondition { get; }

        ISoundslotRedirectConditionActionKey Key { get; set; }

        eSoundslotRedirectConditionLineOperator Operator { get; set; }

        KeyValuePair<eSoundslotResultType, object> Value { get; set; }
    }
}
