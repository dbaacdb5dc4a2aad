/*
 * Declares Intellimatic support: a capability flag, an enabled switch with its configuration
 * variables, and a list of programs that callers read, add to and remove from.
 */
using BrilaTor.Models.Decoders;

namespace PriteDor.Interfaces.Project
{
    public interface IIntellimatic
    {
        // === General ===

        // --- Has Intellimatic ---

        bool HasIntellimatic { get; }

        // --- Is Intellimatic enabled ---

        bool IsIntellimaticEnabled { get; set; }
        Models.ConfigurationVariable[] IsIntellimaticEnabledCv { get; }

        // --- Intellimatic programs ---

        IIntellimaticProgram[] GetIntellimaticPrograms();
        IIntellimaticProgram AddIntellimaticProgram();

        void RemoveIntellimaticProgram(IIntellimaticProgram intellimaticProgram);
    }

    /// <summary>
    /// Each program is only a name and a byte array; the interface sets no format on its lines.
    /// </summary>
    public interface IIntellimaticProgram
    {
        string Name { get; set; }

        byte[] ProgramLines { get; set; }
    }
}
