/*
 * Declares the dynamic period settings in two blocks. The first follows
 * HasControlTheoryDynamicPeriode and holds the enable switch and the duration. The second follows
 * HasControlTheoryDynamicPeriodeSpeedDependent and holds the speed dependent switch plus the
 * minimum speed, maximum speed and maximum duration. Every byte value carries its
 * ConfigurationVariable array, a uint maximum, a double multiplier and its own FactoryReset
 * method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.MotorControlTheory
{
    public interface IDynamicPeriode
    {
        bool HasControlTheoryDynamicPeriode { get; }
        bool IsControlTheoryDynamicPeriodeEnabled { get; set; }
        ConfigurationVariable[] IsControlTheoryDynamicPeriodeEnabledCv { get; }
        void IsControlTheoryDynamicPeriodeEnabledFactoryReset();

        /// <summary>
        /// The duration has no Has flag of its own and is declared directly after the enable
        /// switch.
        /// </summary>
        byte ControlTheoryDynamicPeriodeDuration { get; set; }
        ConfigurationVariable[] ControlTheoryDynamicPeriodeDurationCv { get; }
        uint ControlTheoryDynamicPeriodeDurationMaximum { get; }
        double ControlTheoryDynamicPeriodeDurationMultiplier { get; }
        void ControlTheoryDynamicPeriodeDurationFactoryReset();

        bool HasControlTheoryDynamicPeriodeSpeedDependent { get; }
        bool IsControlTheoryDynamicPeriodeSpeedDependentEnabled { get; set; }
        ConfigurationVariable[] IsControlTheoryDynamicPeriodeSpeedDependentEnabledCv { get; }
        void IsControlTheoryDynamicPeriodeSpeedDependentEnabledFactoryReset();

        /// <summary>
        /// Minimum speed, maximum speed and maximum duration are likewise declared without Has
        /// flags, after the speed dependent switch.
        /// </summary>
        byte ControlTheoryDynamicPeriodeMinimumSpeed { get; set; }
        ConfigurationVariable[] ControlTheoryDynamicPeriodeMinimumSpeedCv { get; }
        uint ControlTheoryDynamicPeriodeMinimumSpeedMaximum { get; }
        double ControlTheoryDynamicPeriodeMinimumSpeedMultiplier { get; }
        void ControlTheoryDynamicPeriodeMinimumSpeedFactoryReset();

        byte ControlTheoryDynamicPeriodeMaximumSpeed { get; set; }
        ConfigurationVariable[] ControlTheoryDynamicPeriodeMaximumSpeedCv { get; }
        uint ControlTheoryDynamicPeriodeMaximumSpeedMaximum { get; }
        double ControlTheoryDynamicPeriodeMaximumSpeedMultiplier { get; }
        void ControlTheoryDynamicPeriodeMaximumSpeedFactoryReset();

        byte ControlTheoryDynamicPeriodeMaximumDuration { get; set; }
        ConfigurationVariable[] ControlTheoryDynamicPeriodeMaximumDurationCv { get; }
        uint ControlTheoryDynamicPeriodeMaximumDurationMaximum { get; }
        double ControlTheoryDynamicPeriodeMaximumDurationMultiplier { get; }
        void ControlTheoryDynamicPeriodeMaximumDurationFactoryReset();
    }
}
