/*
 * Declares the HLU brake setting as a capability flag, an enabled switch, the configuration
 * variables tied to that switch, and its factory reset.
 */
using System.Diagnostics;

using PriteDor.Models;

namespace PriteDor.Interfaces.Project.BrakeControl
{
    public interface IHLU
    {
        // === General ===

        // --- Has HLU ---

        bool HasHluBrake { get; }


        // --- Is HLU Brake enabled ---

        bool IsHluBrakeEnabled { get; set; }
        ConfigurationVariable[] IsHluBrakeEnabledCv { get; }
        [DebuggerHidden]
        void IsHluBrakeEnabledFactoryReset();
    }
}
