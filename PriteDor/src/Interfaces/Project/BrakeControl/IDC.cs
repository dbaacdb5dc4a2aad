using System.Diagnostics;

using PriteDor.Models;

namespace PriteDor.Interfaces.Project.BrakeControl
{
    /// <summary>
    /// DC brake control; HasDcBrakeControl gates the enabled and in-direction settings.
    /// </summary>
    public interface IDC
    {
        // === General ===

        // --- Has DC brake control ---

        bool HasDcBrakeControl { get; }


        // --- Is DC brake enabled ---

        bool IsDcBrakeEnabled { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the enabled flag.
        /// </summary>
        ConfigurationVariable[] IsDcBrakeEnabledCv { get; }
        /// <summary>
        /// Restores only the enabled flag.
        /// </summary>
        [DebuggerHidden]
        void IsDcBrakeEnabledFactoryReset();


        // --- Is DC brake activated if operating direction is detected ---

        bool IsDcBrakeInDirection { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the in-direction flag.
        /// </summary>
        ConfigurationVariable[] IsDcBrakeInDirectionCv { get; }
        /// <summary>
        /// Restores only the in-direction flag.
        /// </summary>
        [DebuggerHidden]
        void IsDcBrakeInDirectionFactoryReset();


        // === Drive against the direction of travel ===

        // --- Has DC brake control contrariwise direction ---

        bool HasDcBrakeContrariwiseDirection { get; }


        // --- Is DC brake activated if operating against direction is detected ---

        bool IsDcBrakeContrariwiseDirection { get; set; }
        /// <summary>
        /// Lists the configuration variables that hold the against-direction flag.
        /// </summary>
        ConfigurationVariable[] IsDcBrakeContrariwiseDirectionCv { get; }
        /// <summary>
        /// Restores only the against-direction flag.
        /// </summary>
        [DebuggerHidden]
        void IsDcBrakeContrariwiseDirectionFactoryReset();
    }
}
