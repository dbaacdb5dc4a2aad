/*
 * Gives access to a project's configuration variables. It looks up a standard or SUSI variable by
 * optional page, bank and index, exports the variables to a CsvFile, and tracks which variables
 * have changed. Each group has a Has flag.
 */
using BrilaTor.Files;
using BrilaTor.Models.Decoders;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project
{
    public interface IConfigurationVariables
    {
        public bool HasConfigurationVariables { get; }
        /// <summary>
        /// All lookup parameters default to null. The return type is fully qualified because the
        /// ConfigurationVariable name exists in both imported namespaces, BrilaTor.Models.Decoders
        /// and PriteDor.Models.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable? GetConfigurationVariable(byte? page = null, byte? bank = null, ushort? index = null);

        public bool HasSusiConfigurationVariables { get; }
        public ConfigurationVariableSusi? GetSusiConfigurationVariable(byte? bank = null, ushort? index = null);

        public bool HasExportConfigurationVariables { get; }
        public CsvFile? ExportConfigurationVariable();

        public bool HasChangedConfigurationVariables { get; }
        /// <summary>
        /// Clears the changed tracking that HasChangedConfigurationVariables and
        /// ChangedConfigurationVariables report.
        /// </summary>
        public void ResetChangedConfigurationVariablesState();
        /// <summary>
        /// Uses the PriteDor.Models ConfigurationVariable type, not the one returned by
        /// GetConfigurationVariable.
        /// </summary>
        public PriteDor.Models.ConfigurationVariable[]? ChangedConfigurationVariables { get; }
    }
}
