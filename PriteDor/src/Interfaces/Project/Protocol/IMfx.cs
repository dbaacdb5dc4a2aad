/*
 * Declares the mfx enable switch, the locomotive name as a string and the locomotive icon as an
 * eLocoIcon, each with its ConfigurationVariable array. The three FactoryReset methods are grouped
 * at the end.
 */
using BrilaTor.Enums.Mfx;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface IMfx
    {
        bool HasMfx { get; }

        bool IsMfxEnabled { get; set; }
        ConfigurationVariable[] IsMfxEnabledCv { get; }

        string MfxLocomotiveName { get; set; }
        ConfigurationVariable[] MfxLocomotiveNameCv { get; }

        eLocoIcon MfxLocomotiveIcon { get; set; }
        ConfigurationVariable[] MfxLocomotiveIconCv { get; }

        void IsMfxEnabledFactoryReset();
        void MfxLocomotiveNameFactoryReset();
        void MfxLocomotiveIconFactoryReset();
    }
}
