/*
 * Declares two bool options. Each is a get-only Has flag, a settable value, the
 * ConfigurationVariable array that backs it and its own FactoryReset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface IDccCommandStationImprovments
    {
        bool HasNceAcceptDcc28StopAtDcc128Mode { get; }
        bool NceAcceptDcc28StopAtDcc128Mode { get; set; }
        ConfigurationVariable[] NceAcceptDcc28StopAtDcc128ModeCv { get; }
        void NceAcceptDcc28StopAtDcc128ModeFactoryReset();

        bool HasNceDccLegacyCommandRegistrymodeAndPagedMode { get; }
        bool NceDccLegacyCommandRegistrymodeAndPagedMode { get; set; }
        ConfigurationVariable[] NceDccLegacyCommandRegistrymodeAndPagedModeCv { get; }
        void NceDccLegacyCommandRegistrymodeAndPagedModeFactoryReset();
    }
}
