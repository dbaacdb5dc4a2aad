/*
 * Declares four switchable options after HasMotorControlTheoryAnalog. Each option is a get-only
 * Has flag, a bool value, the ConfigurationVariable array behind it and a parameterless
 * FactoryReset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.MotorControlTheory
{
    public interface IAnalog
    {
        bool HasMotorControlTheoryAnalog { get; }
        bool HasDirectCurrentIsEngineControlUnit { get; }
        bool IsDirectCurrentIsEngineControlUnitEnabled { get; set; }
        ConfigurationVariable[] IsDirectCurrentIsEngineControlUnitEnabledCv { get; }
        void IsDirectCurrentIsEngineControlUnitEnabledFactoryReset();

        /// <summary>
        /// These PID and SX switches are declared separately from the IPID and ISX interfaces,
        /// which have their own enable flags and constants.
        /// </summary>
        bool HasDirectCurrentUsePID { get; }
        bool DirectCurrentUsePID { get; set; }
        ConfigurationVariable[] DirectCurrentUsePIDCv { get; }
        void DirectCurrentUsePIDFactoryReset();

        bool HasDirectCurrentUseSX { get; }
        bool DirectCurrentUseSX { get; set; }
        ConfigurationVariable[] DirectCurrentUseSXCv { get; }
        void DirectCurrentUseSXFactoryReset();

        bool HasDirectCurrentIsEngineControlUnitDynamicRepeatRate { get; }
        bool UseDirectCurrentIsEngineControlUnitDynamicRepeatRate { get; set; }
        ConfigurationVariable[] UseDirectCurrentIsEngineControlUnitDynamicRepeatRateCv { get; }
        void UseDirectCurrentIsEngineControlUnitDynamicRepeatRateFactoryReset();
    }
}
