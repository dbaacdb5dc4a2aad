using System.Collections.Generic;
using System.ComponentModel;
using BrilaTor.Enums;
using PriteDor.Interfaces.Project;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive
    {
        /// <summary>
        /// Hides the base Decoder so this class reads the library's IntelliDrive model, as the
        /// derived DrateViaDecoder4_1 does with its own model.
        /// </summary>
        public new BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive Decoder { get; private set; }

        /// <summary>
        /// Wraps the library model; BaseDecoder.Load and DrateViaDecoder4_1 hand it in.
        /// </summary>
        public ZendalixIntelliDrive(BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive decoder) : base(decoder)
        {
            Decoder = decoder;
        }

        /// <summary>
        /// This decoder has no battery timeout (HasPowerLostBatteryTimeout is false); decoders that
        /// have one override both values.
        /// </summary>
        public virtual uint PowerLostBatteryTimeoutMaximum => 255;
        public virtual double PowerLostBatteryTimeoutMultiplier => 1;

        #region RailCom (the IRailcom members the pieces lack; CV 28 and CV 29 as the sibling XP5.1 reads them)

        private BrilaTor.Models.Decoders.ConfigurationVariable isRailcomChannel1EnabledConfigurationVariable = null;
        private BrilaTor.Models.Decoders.ConfigurationVariable isRailcomChannel1AutoOffEnabledConfigurationVariable = null;
        private BrilaTor.Models.Decoders.ConfigurationVariable isRailcomChannel2EnabledConfigurationVariable = null;

        public bool HasRailcom => IsDccEnabled;
        public bool HasRailcomChannel1 => true;
        public bool HasRailcomChannel1AutoOff => true;
        public bool HasRailcomChannel2 => true;
        public bool HasRailcomPlus => true;

        /// <summary>
        /// CV 29 bit 3 switches RailCom on.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomEnabledConfigurationVariable =>
            isRailcomEnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 29, eConfigurationVariableType.Bit3, "Use Railcom", "", 0);

        public bool IsRailcomEnabled
        {
            get => (IsRailcomEnabledConfigurationVariable.Value ?? IsRailcomEnabledConfigurationVariable.DefaultValue) == 1;
            set => IsRailcomEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        public ConfigurationVariable[] IsRailcomEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsRailcomEnabledConfigurationVariable, true) };

        public void IsRailcomEnabledFactoryReset()
        {
            IsRailcomEnabledConfigurationVariable.Value = IsRailcomEnabledConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Channel 1, channel 2, channel 1 auto-off and RailCom Plus share CV 28 at bits 0, 1, 2
        /// and 7.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomChannel1EnabledConfigurationVariable =>
            isRailcomChannel1EnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit0, "Railcom", "Channel 1", 1);

        public bool IsRailcomChannel1Enabled
        {
            get => (IsRailcomChannel1EnabledConfigurationVariable.Value ?? IsRailcomChannel1EnabledConfigurationVariable.DefaultValue) == 1;
            set => IsRailcomChannel1EnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        public ConfigurationVariable[] IsRailcomChannel1EnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsRailcomChannel1EnabledConfigurationVariable, true) };

        public void IsRailcomChannel1EnabledFactoryReset()
        {
            IsRailcomChannel1EnabledConfigurationVariable.Value = IsRailcomChannel1EnabledConfigurationVariable.DefaultValue;
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomChannel1AutoOffEnabledConfigurationVariable =>
            isRailcomChannel1AutoOffEnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit2, "Railcom", "Channel 1 AutoOff", 0);

        public bool IsRailcomChannel1AutoOffEnabled
        {
            get => (IsRailcomChannel1AutoOffEnabledConfigurationVariable.Value ?? IsRailcomChannel1AutoOffEnabledConfigurationVariable.DefaultValue) == 1;
            set => IsRailcomChannel1AutoOffEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        public ConfigurationVariable[] IsRailcomChannel1AutoOffEnabledCv => new ConfigurationVariable[] { new ConfigurationVariable(IsRailcomChannel1AutoOffEnabledConfigurationVariable, true) };

        public void IsRailcomChannel1AutoOffEnabledFactoryReset()
        {
            IsRailcomChannel1AutoOffEnabledConfigurationVariable.Value = IsRailcomChannel1AutoOffEnabledConfigurationVariable.DefaultValue;
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable IsRailcomChannel2EnabledConfigurationVariable =>
            isRailcomChannel2EnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 28, eConfigurationVariableType.Bit1, "Railcom", "Channel 2", 1);

        /// <summary>
        /// The RailCom Plus name: 28 characters, one per CV, from CV 261 on index 1, 0, as the
        /// locomotive icon CVs 257 to 260 before it.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable[] RailComLocomotiveNameConfigurationVariable
        {
            get
            {
                if (railComLocomotiveNameConfigurationVariable == null)
                {
                    List<BrilaTor.Models.Decoders.ConfigurationVariable> result = new List<BrilaTor.Models.Decoders.ConfigurationVariable>();
                    for (ushort aIndex = 0x105; aIndex < 0x105 + 28; aIndex++)
                        result.Add(Decoder.GetConfigurationVariable(1, 0, aIndex, eConfigurationVariableType.Byte8, "RailCom Plus", "Lok Name", 0));
                    railComLocomotiveNameConfigurationVariable = result.ToArray();
                }
                return railComLocomotiveNameConfigurationVariable;
            }
        }

        #endregion
    }
}
