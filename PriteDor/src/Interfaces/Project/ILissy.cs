/*
 * Declares Lissy support: a capability flag, an enabled switch and a byte category, each of the
 * last two paired with its own configuration variables.
 */
using System.Diagnostics.CodeAnalysis;

namespace PriteDor.Interfaces.Project
{
    [SuppressMessage("ReSharper", "StyleCop.SA1649")]
    public interface ILissy
    {
        // === General ===

        // --- Has Lissy ---

        bool HasLissy { get; }

        // --- Is Lissy enabled ---

        bool IsLissyEnabled { get; set; }
        Models.ConfigurationVariable[] IsLissyEnabledCv { get; }

        // --- Used Lissy Code ---

        byte LissyCategory { get; set; }
        Models.ConfigurationVariable[] LissyCategoryCv { get; }
    }
}
