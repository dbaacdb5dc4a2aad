using System;
using System.Collections.Generic;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// The sound settings the interfaces ask for. The module carries the same SUSI sound CVs as
    /// the DrateViaDecoder4_1Sound sound decoder (volume 2/900, configuration 2/901, volume key
    /// 2/910, fader key 2/911, maximum volume 15/900), so they are read the same way.
    /// </summary>
    public partial class SolderaSoundModul4_1
    {
        public bool HasSusiConfigurationVariables => true;

        public ConfigurationVariableSusi GetSusiConfigurationVariable(byte? bank = null, ushort? index = null)
        {
            return DecoderInternal.GetSusiConfigurationVariable(bank.GetValueOrDefault(), index.GetValueOrDefault(897), null, null);
        }

        #region ISounds

        public virtual bool HasSound => true;

        public bool IsSound => HasSound;

        public bool HasSoundfiles => false;

        public bool HasVolumeDefault => true;

        private ConfigurationVariableSusi volumeDefaultConfigurationVariable;

        private ConfigurationVariableSusi VolumeDefaultConfigurationVariable =>
            volumeDefaultConfigurationVariable ??= DecoderInternal.GetSusiConfigurationVariable(2, 900, "Gesamtlautstärke", "", 128);

        public byte VolumeDefault
        {
            get => VolumeDefaultConfigurationVariable.Value ?? VolumeDefaultConfigurationVariable.DefaultValue;
            set => VolumeDefaultConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] VolumeDefaultCv => new[] { new ConfigurationVariable(VolumeDefaultConfigurationVariable) };

        public uint VolumeDefaultMaximum => (MaxVolumeDefault > 0 ? MaxVolumeDefault : 255u);

        public double VolumeDefaultMultiplier => 100.0d / VolumeDefaultMaximum;

        public bool HasMaxVolumeDefault => true;

        private ConfigurationVariableSusi maxVolumeDefaultConfigurationVariable;

        private ConfigurationVariableSusi MaxVolumeDefaultConfigurationVariable =>
            maxVolumeDefaultConfigurationVariable ??= DecoderInternal.GetSusiConfigurationVariable(15, 900, "Gesamtlautstärke Maximum", "", 255);

        public byte MaxVolumeDefault
        {
            get => MaxVolumeDefaultConfigurationVariable.Value ?? MaxVolumeDefaultConfigurationVariable.DefaultValue;
            set => MaxVolumeDefaultConfigurationVariable.Value = value;
        }

        public ConfigurationVariable[] MaxVolumeDefaultCv => new[] { new ConfigurationVariable(MaxVolumeDefaultConfigurationVariable) };

        public virtual bool HasVolumeMute => false;
        public virtual byte VolumeMute { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] VolumeMuteCv => null;
        public virtual uint VolumeMuteMaximum { get; } = 1;

        #endregion

        #region ISoundVolumeControl / ISoundFader

        private ConfigurationVariableSusi additionalConfigurationVariable;

        public ConfigurationVariableSusi AdditionalConfigurationVariable =>
            additionalConfigurationVariable ??= DecoderInternal.GetSusiConfigurationVariable(2, 901, "Soundmodul Konfiguration");

        public virtual bool HasVolumeControlByPotentiometer => false;

        /// <summary>
        /// Bit 0 of SUSI CV 901 in bank 2; the other bits of the byte are kept.
        /// </summary>
        public virtual bool IsVolumeControlByPotentiometer
        {
            get => (AdditionalConfigurationVariable.Value.GetValueOrDefault() & 0x01) > 0;
            set
            {
                if (value)
                    AdditionalConfigurationVariable.Value = (byte)(AdditionalConfigurationVariable.Value.GetValueOrDefault() | 0x01);
                else
                    AdditionalConfigurationVariable.Value = (byte)(AdditionalConfigurationVariable.Value.GetValueOrDefault() & 0xFE);
            }
        }

        public virtual ConfigurationVariable[] VolumeControlByPotentiometerCv => new[] { new ConfigurationVariable(AdditionalConfigurationVariable) };

        public bool HasFunctionKeyForVolumeControl { get; } = true;

        private ConfigurationVariableSusi functionKeyForVolumeControlConfigurationVariable;

        public ConfigurationVariableSusi FunctionKeyForVolumeControlConfigurationVariable =>
            functionKeyForVolumeControlConfigurationVariable ??= DecoderInternal.GetSusiConfigurationVariable(2, 910, "Funktionstaste für Lautstärkeregelung", "", 0xff);

        /// <summary>
        /// 0xFF stands for no key, which matches no function key, so the getter returns null.
        /// </summary>
        public IFunctionKey FunctionKeyForVolumeControl
        {
            get => FunctionKeyByNumber(FunctionKeyForVolumeControlConfigurationVariable.Value ?? FunctionKeyForVolumeControlConfigurationVariable.DefaultValue);
            set => FunctionKeyForVolumeControlConfigurationVariable.Value = value is null ? (byte)0xff : value.Number;
        }

        private ConfigurationVariableSusi functionKeyForSoundFaderConfigurationVariable;

        public ConfigurationVariableSusi FunctionKeyForSoundFaderConfigurationVariable =>
            functionKeyForSoundFaderConfigurationVariable ??= DecoderInternal.GetSusiConfigurationVariable(2, 911, "Funktionstaste für Soundfader", "", 0xff);

        public IFunctionKey FunctionKeyForSoundFader
        {
            get => FunctionKeyByNumber(FunctionKeyForSoundFaderConfigurationVariable.Value ?? FunctionKeyForSoundFaderConfigurationVariable.DefaultValue);
            set => FunctionKeyForSoundFaderConfigurationVariable.Value = value is null ? (byte)0xff : value.Number;
        }

        /// <summary>
        /// The function key of a sound slot (1 to NumberOfSupportedSoundslot): SUSI bank 8, CV 899 +
        /// slot, the variable the library's sound slot reads its key from; 255 is no key.
        /// </summary>
        public ConfigurationVariableSusi GetFunctionKeyForSoundslotConfigurationVariable(byte soundslot) =>
            DecoderInternal.GetSusiConfigurationVariable(8, (ushort)(899 + soundslot), "Funktionstaste Soundslot " + soundslot, "", 0xff);

        public IFunctionKey GetFunctionKeyForSoundslot(byte soundslot)
        {
            var cv = GetFunctionKeyForSoundslotConfigurationVariable(soundslot);
            return FunctionKeyByNumber(cv.Value ?? cv.DefaultValue);
        }

        private IFunctionKey FunctionKeyByNumber(byte number)
        {
            foreach (var fn in GetFunctionKeys())
                if (fn.Number == number)
                    return fn;
            return null;
        }

        public virtual bool HasVolumeControlSteps { get; }
        public virtual void VolumeControlStepsFactoryReset() { }
        public virtual bool HasVolumeControlStep1 { get; }
        public virtual byte VolumeControlStep1 { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] VolumeControlStep1Cv { get; }
        public virtual uint VolumeControlStepsMaximum { get; } = 1;
        public virtual bool HasVolumeControlStep2 { get; }
        public virtual byte VolumeControlStep2 { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] VolumeControlStep2Cv { get; }
        public virtual bool HasVolumeControlStep3 { get; }
        public virtual byte VolumeControlStep3 { get => 0; set => OnPropertyChanged(); }
        public virtual ConfigurationVariable[] VolumeControlStep3Cv { get; }
        public virtual double VolumeControlStepsMultiplier { get; } = 1.0d;

        #endregion

        #region ISoundStageAlternativeProcessing / ISoundSpeedStep

        public bool HasSoundStageAlternativeProcessing => true;
        public bool HasSoundStageAlternativeProcessing1 => true;
        public string SoundStageAlternativeProcessing2Information { get; } = String.Empty;
        public string SoundStageAlternativeProcessing3Information { get; } = String.Empty;
        public string SoundStageAlternativeProcessing4Information { get; } = String.Empty;
        public string SoundStageAlternativeProcessing5Information { get; } = String.Empty;
        public string SoundStageAlternativeProcessing6Information { get; } = String.Empty;
        public string SoundStageAlternativeProcessing7Information { get; } = String.Empty;
        public string SoundStageAlternativeProcessing8Information { get; } = String.Empty;

        public bool HasSoundSpeedSteps { get; } = true;
        public ushort SoundSpeedCurveSquealMaximum { get; } = 1;
        public double SoundSpeedCurveSquealMultiplier { get; } = 1;
        public ushort SoundSpeedBrakeNoiseMaximum { get; } = 1;
        public double SoundSpeedBrakeNoiseMultiplier { get; } = 1;

        #endregion

        #region IFunctionKeys (the module's own functions, as BaseDecoder lists a decoder's)

        public virtual IFunctionKey[] GetFunctionKeys()
        {
            List<SolderaSoundModulFunctionKey> functionKeys = new List<SolderaSoundModulFunctionKey>();
            foreach (Function fn in DecoderInternal.Functions)
                functionKeys.Add(new SolderaSoundModulFunctionKey(fn));
            return functionKeys.ToArray();
        }

        /// <summary>
        /// A number already present is wrapped and returned; no duplicate is added.
        /// </summary>
        public virtual IFunctionKey AddFunctionKey(byte number)
        {
            foreach (Function fn in DecoderInternal.Functions)
                if (fn.Number == number)
                    return new SolderaSoundModulFunctionKey(fn);

            Function f = new Function(DecoderInternal, number);
            DecoderInternal.Functions.Add(f);
            return new SolderaSoundModulFunctionKey(f);
        }

        public virtual void RemoveFunctionKey(IFunctionKey functionKey)
        {
            foreach (Function fn in DecoderInternal.Functions)
            {
                if (fn.Number == functionKey.Number)
                {
                    DecoderInternal.Functions.Remove(fn);
                    break;
                }
            }
        }

        public virtual bool CanToggleFunctionKey => false;
        public virtual IFunctionKey[] GetToggleFunctionKeyPossibilities(IFunctionKey functionKey) => null;
        public virtual string[] GetToggleFunctionKeyWarnings(IFunctionKey functionKey1, IFunctionKey functionKey2) => null;
        public virtual void ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2) { }

        #endregion

        #region IDecoderDetail (from the module's database entry, as the XP5.1 reads its model)

        public bool HasDecoderDetail => true;

        /// <summary>
        /// A SUSI module is addressed through its decoder and has no address of its own.
        /// </summary>
        public string DecoderAddress => string.Empty;

        public string ManufacturerId => DatabaseEntry?.Manufacturer is string manufacturer && manufacturer.Length >= 2
            ? Convert.ToInt32(manufacturer.Substring(0, 2), 16).ToString()
            : string.Empty;

        public string Model => String.Empty;

        public string Product => DatabaseEntry?.Name ?? string.Empty;

        public eConnectorPlug ConnectorPlug => eConnectorPlug.SUSI;

        #endregion

        #region IConfigurationVariables (the module's SUSI CVs)

        public virtual bool HasExportConfigurationVariables => false;
        public virtual CsvFile ExportConfigurationVariable() => null;

        public virtual bool HasChangedConfigurationVariables => true;

        public virtual void ResetChangedConfigurationVariablesState()
        {
            DecoderInternal.ResetChangedConfigurationVariablesState();
        }

        public virtual ConfigurationVariable[] ChangedConfigurationVariables
        {
            get
            {
                List<ConfigurationVariable> configurationVariables = new List<ConfigurationVariable>();
                foreach (ConfigurationVariableSusi cv in DecoderInternal.SusiConfigurationVariables)
                    if (cv.IsValueChangedInSession)
                        configurationVariables.Add(new ConfigurationVariable(cv, true));
                return configurationVariables.ToArray();
            }
        }

        #endregion
    }
}
