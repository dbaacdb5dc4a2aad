/*
 * Declares the Selectrix on/off option as a get-only availability flag, a settable enabled value,
 * its ConfigurationVariable array and a factory reset.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface ISelectrix
    {
        #region OPTIONS

        #region OPTION_SELECTRIX

        public bool HasSelectrix { get; }

        public bool IsSelectrixEnabled { get; set; }

        public ConfigurationVariable[] IsSelectrixEnabledCv { get; }

        void IsSelectrixEnabledFactoryReset();

        #endregion OPTION_SELECTRIX

        #endregion OPTIONS
    }
}
