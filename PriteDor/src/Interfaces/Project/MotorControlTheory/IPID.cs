using PriteDor.Models;

namespace PriteDor.Interfaces.Project.MotorControlTheory
{
    public interface IPID
    {
        bool HasControlTheoryPID { get; }
        bool IsControlTheoryPIDEnabled { get; set; }
        ConfigurationVariable[] IsControlTheoryPIDEnabledCv { get; }
        void IsControlTheoryPIDEnabledFactoryReset();

        /// <summary>
        /// The three constants have no Has flag or multiplier, only a uint maximum each.
        /// </summary>
        byte ControlTheoryPIDConstantP { get; set; }
        ConfigurationVariable[] ControlTheoryPIDConstantPCv { get; }
        uint ControlTheoryPIDConstantPMaximum { get; }
        void ControlTheoryPIDConstantPFactoryReset();

        byte ControlTheoryPIDConstantI { get; set; }
        ConfigurationVariable[] ControlTheoryPIDConstantICv { get; }
        uint ControlTheoryPIDConstantIMaximum { get; }
        void ControlTheoryPIDConstantIFactoryReset();

        byte ControlTheoryPIDConstantD { get; set; }
        ConfigurationVariable[] ControlTheoryPIDConstantDCv { get; }
        uint ControlTheoryPIDConstantDMaximum { get; }
        void ControlTheoryPIDConstantDFactoryReset();
    }
}
