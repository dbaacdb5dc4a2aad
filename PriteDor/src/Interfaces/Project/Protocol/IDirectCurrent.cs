/*
 * Declares the direct and alternating current options as three get-only flags followed by settable
 * switches. Each switch carries a ConfigurationVariable array and a FactoryReset method.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface IDirectCurrent
    {
        // DC
        bool HasDirectCurrent { get; }
        bool HasAlternatingCurrent { get; }
        bool IsDirectCurrentAlternatingCurrentSeperated { get; }
        /// <summary>
        /// The direct and alternating current switches are declared without Has flags of their own;
        /// only the automatic switch further down gets one.
        /// </summary>
        bool IsDirectCurrentEnabled { get; set; }
        ConfigurationVariable[] IsDirectCurrentEnabledCv { get; }
        void IsDirectCurrentEnabledFactoryReset();

        bool IsAlternatingCurrentEnabled { get; set; }
        ConfigurationVariable[] IsAlternatingCurrentEnabledCv { get; }
        void IsAlternatingCurrentEnabledFactoryReset();
        bool HasDirectCurrentAutomaticSwitch { get; }

        bool IsDirectCurrentAutomaticSwitchEnabled { get; set; }
        ConfigurationVariable[] IsDirectCurrentAutomaticSwitchEnabledCv { get; }
        void IsDirectCurrentAutomaticSwitchEnabledFactoryReset();
    }
}
