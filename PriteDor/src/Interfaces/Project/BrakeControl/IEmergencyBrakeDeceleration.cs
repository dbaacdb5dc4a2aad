/*
 * Declares the emergency brake deceleration setting: a capability flag, a byte value with its
 * maximum and multiplier, the configuration variables tied to it, and a factory reset.
 */
using System.Diagnostics;

using PriteDor.Models;

namespace PriteDor.Interfaces.Project.BrakeControl
{
    public interface IEmergencyBrakeDeceleration
    {
        // === General ===

        // --- Has emergency brake deceleration ---

        bool HasEmergencyBrakeDeceleration { get; }


        // --- Emergency brake deceleration ---

        byte EmergencyBrakeDeceleration { get; set; }
        uint EmergencyBrakeDecelerationMaximum { get; }
        double EmergencyBrakeDecelerationMultiplier { get; }
        ConfigurationVariable[] EmergencyBrakeDecelerationCv { get; }
        [DebuggerHidden]
        void EmergencyBrakeDecelerationFactoryReset();
    }
}
