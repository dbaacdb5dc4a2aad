using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1
    {
        #region XP5.1

        #region DirectCurrentMaximumVoltage

        /// <summary>
        /// Gets or sets direct current maximum voltage.
        /// </summary>
        public virtual short DirectCurrentMaximumVoltage
        {
            // A null Value means the decoder setting was never set, so the default is shown
            // instead.
            get => DirectCurrentMaximumVoltageConfigurationVariable.Value ?? DirectCurrentMaximumVoltageConfigurationVariable.DefaultValue;
            set
            {
                // The cast keeps only the low 8 bits; in an unchecked context 300 becomes 44 and
                // -1 becomes 255, so callers must keep the value within 0 to 255.
                DirectCurrentMaximumVoltageConfigurationVariable.Value = (byte)value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets all configuration variables which need to be set for DirectCurrentMaximumVoltage.
        /// </summary>
        public virtual ConfigurationVariable[] DirectCurrentMaximumVoltageCv => new[]
        {
            new ConfigurationVariable(DirectCurrentMaximumVoltageConfigurationVariable, true)
        };

        /// <summary>
        /// Sets DirectCurrentMaximumVoltage to default value.
        /// </summary>
        public virtual void DirectCurrentMaximumVoltageFactoryReset()
        {
            // Goes through the property setter, so Value becomes a stored, non-null default and
            // PropertyChanged is raised for the UI.
            DirectCurrentMaximumVoltage = DirectCurrentMaximumVoltageConfigurationVariable.DefaultValue;
        }

        #endregion

        #region DirectCurrentHysterese

        /// <summary>
        /// Stays null until the property below is first read.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable directCurrentHystereseConfigurationVariable;

        /// <summary>
        /// Gets UI data for Direct current Hysterese configuration variable.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable DirectCurrentHystereseConfigurationVariable
        {
            // Built on first access and then cached in the field, so every later read returns the
            // same instance and a Value written through the setter is still there on the next
            // read.
            get => directCurrentHystereseConfigurationVariable ??= Decoder.GetConfigurationVariable(
                0, 0, 101, eConfigurationVariableType.Byte8, "Analog-Hysterese", "", 100);
        }

        /// <summary>
        /// Gets or sets DirectCurrentHystereseConfigurationVariable.
        /// </summary>
        public virtual short DirectCurrentHysterese
        {
            // A null Value means the decoder setting was never set, so the default is shown
            // instead.
            get => DirectCurrentHystereseConfigurationVariable.Value ?? DirectCurrentHystereseConfigurationVariable.DefaultValue;
            set
            {
                // The cast keeps only the low 8 bits; in an unchecked context 300 becomes 44 and
                // -1 becomes 255, so callers must keep the value within 0 to 255.
                DirectCurrentHystereseConfigurationVariable.Value = (byte)value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets all configuration variables which need to be set for DirectCurrentHysterese.
        /// </summary>
        public virtual ConfigurationVariable[] DirectCurrentHystereseCv => new[]
        {
            new ConfigurationVariable(DirectCurrentHystereseConfigurationVariable, true)
        };

        /// <summary>
        /// Sets DirectCurrentHysterese to default value.
        /// </summary>
        public virtual void DirectCurrentHystereseFactoryReset()
        {
            // Goes through the property setter, so Value becomes a stored, non-null default and
            // PropertyChanged is raised for the UI.
            DirectCurrentHysterese = DirectCurrentHystereseConfigurationVariable.DefaultValue;
        }
        #endregion

        #region HasDirectCurrentMaximumSpeed

        /// <summary>
        /// Gets if the <see cref="IEngineDirectCurrent.DirectCurrentMaximumSpeed"/> has a rate group.
        /// </summary>
        public virtual bool HasDirectCurrentMaximumSpeed { get; }

        #endregion

        #region DirectCurrentMaximumSpeed

        /// <summary>
        /// Gets or sets the <see cref="IEngineDirectCurrent.DirectCurrentMaximumSpeed"/>.
        /// </summary>
        public virtual short DirectCurrentMaximumSpeed
        {
            get => default;
            set
            {
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets all configuration variables which need to be set for <see cref="IEngineDirectCurrent.DirectCurrentMaximumSpeed"/>.
        /// </summary>
        public virtual ConfigurationVariable[] DirectCurrentMaximumSpeedCv { get; }

        /// <summary>
        /// Sets DirectCurrentMaximumSpeed to default value.
        /// </summary>
        public virtual void DirectCurrentMaximumSpeedFactoryReset()
        {
        }
        #endregion

        #endregion
    }
}
