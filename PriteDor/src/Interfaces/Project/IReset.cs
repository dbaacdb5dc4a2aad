/*
 * Declares three asynchronous reset operations, each with a Can flag to check before calling it;
 * every operation reports success as a Task of bool.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace PriteDor.Interfaces.Project
{
    [SuppressMessage("ReSharper", "StyleCop.SA1507")]
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    public interface IReset
    {
        // === General ===

        // === Reset basic settings ===

        bool CanResetBasicSettings { get; }
        Task<bool> ResetBasicSettings();


        // === Reset advanced setting ===

        bool CanResetAdvancedSettings { get; }
        /// <summary>
        /// ResetAvailableAdvancedSettings lists strings, the same type the advanced reset takes as
        /// its options.
        /// </summary>
        string[] ResetAvailableAdvancedSettings { get; }
        Task<bool> ResetAdvancedSettings(string[] options);


        // === Copy the active settings to factory settings ===

        bool CanCopyActiveSettingsToFactorySettings { get; }
        Task<bool> CopyActiveSettingsToFactorySettings();
    }
}
