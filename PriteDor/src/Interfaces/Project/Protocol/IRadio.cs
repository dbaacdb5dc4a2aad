/*
 * Declares one radio switch: a Has flag, a bool value, its ConfigurationVariable array and a
 * FactoryReset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface IRadio
    {
        bool HasRadio { get; }
        bool IsRadioEnabled { get; set; }
        ConfigurationVariable[] IsRadioEnabledCv { get; }
        void IsRadioEnabledFactoryReset();
    }
}
