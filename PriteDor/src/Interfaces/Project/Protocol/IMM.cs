/*
 * Declares the Motorola settings: an enable switch and extra addresses 2 to 4. Each address has a
 * Has flag, and each address enable switch has a get-only Can flag. Every value, whether a byte
 * address or a bool switch, has its own ConfigurationVariable array and FactoryReset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface IMM
    {
        bool HasMotorola { get; }
        bool IsMotorolaEnabled { get; set; }
        ConfigurationVariable[] IsMotorolaEnabledCv { get; }
        void IsMotorolaEnabledFactoryReset();

        /// <summary>
        /// HasMultipleMotorolaAddresses is declared alongside the per-address flags, and the
        /// contract does not relate them to each other.
        /// </summary>
        bool HasMultipleMotorolaAddresses { get; }
        bool HasMotorolaAddress2 { get; }
        byte MotorolaAddress2 { get; set; }
        ConfigurationVariable[] MotorolaAddress2Cv { get; }
        void MotorolaAddress2FactoryReset();

        bool CanMotorolaAddress2Enabled { get; }
        /// <summary>
        /// An address value and its enable switch are separate settings with separate variables and
        /// resets.
        /// </summary>
        bool IsMotorolaAddress2Enabled { get; set; }
        ConfigurationVariable[] IsMotorolaAddress2EnabledCv { get; }
        void IsMotorolaAddress2EnabledFactoryReset();

        bool HasMotorolaAddress3 { get; }
        byte MotorolaAddress3 { get; set; }
        ConfigurationVariable[] MotorolaAddress3Cv { get; }
        void MotorolaAddress3FactoryReset();

        bool CanMotorolaAddress3Enabled { get; }
        bool IsMotorolaAddress3Enabled { get; set; }
        ConfigurationVariable[] IsMotorolaAddress3EnabledCv { get; }
        void IsMotorolaAddress3EnabledFactoryReset();

        bool HasMotorolaAddress4 { get; }
        byte MotorolaAddress4 { get; set; }
        ConfigurationVariable[] MotorolaAddress4Cv { get; }
        void MotorolaAddress4FactoryReset();

        bool CanMotorolaAddress4Enabled { get; }
        bool IsMotorolaAddress4Enabled { get; set; }
        ConfigurationVariable[] IsMotorolaAddress4EnabledCv { get; }
        void IsMotorolaAddress4EnabledFactoryReset();
    }
}
