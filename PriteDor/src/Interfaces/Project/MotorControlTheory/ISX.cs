/*
 * Declares an enable switch after HasControlTheorySX and two byte constants, Plus and Minus. Each
 * constant has its ConfigurationVariable array, a uint maximum and its own FactoryReset method,
 * but no Has flag or multiplier.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.MotorControlTheory
{
    public interface ISX
    {
        bool HasControlTheorySX { get; }
        bool IsControlTheorySXEnabled { get; set; }
        ConfigurationVariable[] IsControlTheorySXEnabledCv { get; }
        void IsControlTheorySXEnabledFactoryReset();

        byte ControlTheorySXConstantPlus { get; set; }
        ConfigurationVariable[] ControlTheorySXConstantPlusCv { get; }
        uint ControlTheorySXConstantPlusMaximum { get; }
        void ControlTheorySXConstantPlusFactoryReset();

        byte ControlTheorySXConstantMinus { get; set; }
        ConfigurationVariable[] ControlTheorySXConstantMinusCv { get; }
        uint ControlTheorySXConstantMinusMaximum { get; }
        void ControlTheorySXConstantMinusFactoryReset();
    }
}
