/*
 * Declares the Dcc settings of a decoder project as value properties paired with the
 * ConfigurationVariable arrays behind them, most with a Has flag and a FactoryReset method. Some
 * groups share one reset method, and the programming lock has a key setter method instead of a
 * reset.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface IDcc
    {
        bool HasDcc { get; }
        bool IsDccEnabled { get; set; }
        ConfigurationVariable[] IsDccEnabledCv { get; }
        void IsDccEnabledFactoryReset();

        /// <summary>
        /// Unlike the other Has flags, HasLongDccAddress is settable and has its own variables, so
        /// it is a stored setting rather than a get-only flag. It has no reset method of its own.
        /// </summary>
        bool HasLongDccAddress { get; set; }
        ConfigurationVariable[] HasLongDccAddressCv { get; }

        byte ShortDccAddress { get; set; }
        ConfigurationVariable[] ShortDccAddressCv { get; }
        ushort LongDccAddress { get; set; }
        ConfigurationVariable[] LongDccAddressCv { get; }
        /// <summary>
        /// One reset method is declared for both the byte short address and the ushort long
        /// address.
        /// </summary>
        void DccAddressFactoryReset();

        byte ConsistAddress { get; set; }
        ConfigurationVariable[] ConsistAddressCv { get; }
        bool IsConsistDirectionToggled { get; set; }
        ConfigurationVariable[] IsConsistDirectionToggledCv { get; }
        /// <summary>
        /// IsConsistDirectionToggled has no reset method of its own and is declared in the same
        /// group as this one.
        /// </summary>
        void ConsistAddressFactoryReset();

        byte ProgramingLock { get; set; }
        ConfigurationVariable[] ProgramingLockCv { get; }
        void SetProgramingLockKey(byte key);

        bool CanSwitchSpeedSteps14_28 { get; }
        bool IsSpeedSteps28Enabled { get; set; }
        ConfigurationVariable[] IsSpeedSteps28EnabledCv { get; }
        void IsSpeedSteps28EnabledFactoryReset();

        bool HasDccAckPulseLength { get; }
        byte DccAckPulseLength { get; set; }
        uint DccAckPulseLengthMaximum { get; }
        double DccAckPulseLengthMultiplier { get; }
        ConfigurationVariable[] DccAckPulseLengthCv { get; }
        void DccAckPulseLengthFactoryReset();

        bool HasUseDccProgAddress3 { get; }
        bool UseDccProgAddress3 { get; set; }
        ConfigurationVariable[] UseDccProgAddress3Cv { get; }
        void UseDccProgAddress3FactoryReset();

        bool HasDccAcceptProgramingCommandWithoutRepeat { get; }
        bool DccAcceptProgramingCommandWithoutRepeat { get; set; }
        ConfigurationVariable[] DccAcceptProgramingCommandWithoutRepeatCv { get; }
        void DccAcceptProgramingCommandWithoutRepeatFactoryReset();
    }
}
