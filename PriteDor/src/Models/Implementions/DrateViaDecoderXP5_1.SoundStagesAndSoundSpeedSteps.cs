/*
 * Exposes decoder sound settings as typed properties backed by configuration variables. These
 * cover seven sound customer bytes, the curve squeal and brake noise speeds, and the
 * load-dependent sound control flag, offset and hysteresis. Most settings follow one path: a
 * ConfigurationVariable is fetched from DecoderInternal.GetConfigurationVariable on first access
 * and kept in a field. A typed property reads its Value, or DefaultValue while no value is known,
 * and its setter writes Value before raising OnPropertyChanged with the property's name. A Cv
 * property wraps the cached variable in a fresh one-element array, and Information properties take
 * a translated description from the matching SolderaProduct auxiliary.
 */
using System.Collections.Generic;
using System.Text;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Sound;
using BrilaTor.Models.Decoders;
using BrilaTor.Models;
using BrilaTor.Enums;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Soldera Smart-Decoder XP5.1 specific implementation
    /// </summary>
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, PriteDor.Interfaces.Project.MotorControlTheory.IBaseControlTheory, PriteDor.Interfaces.Project.MotorControlTheory.IControlTheoryXP5_1, PriteDor.Interfaces.Project.Protocol.IRailcom, PriteDor.Interfaces.Project.Protocol.IDccCommandStationImprovments, PriteDor.Interfaces.Project.Protocol.IMfx, PriteDor.Interfaces.Project.Protocol.ISelectrix, PriteDor.Interfaces.Project.Protocol.IMM, PriteDor.Interfaces.Project.Protocol.IRadio, PriteDor.Interfaces.Project.Protocol.ISusi, PriteDor.Interfaces.Project.IExtendedBlinkGenerators, PriteDor.Interfaces.Project.Sound.ISoundDucking, System.ComponentModel.INotifyPropertyChanged, PriteDor.Interfaces.Project.Sound.ISoundNoiseGate, PriteDor.Interfaces.Project.IFirmware, PriteDor.Interfaces.Project.IReset, PriteDor.Interfaces.Project.BrakeControl.IDC, PriteDor.Interfaces.Project.BrakeControl.IABC, PriteDor.Interfaces.Project.BrakeControl.IHLU, PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance, PriteDor.Interfaces.Project.IEngineSpeedRate2, PriteDor.Interfaces.Project.IEngineSpeedRate3, PriteDor.Interfaces.Project.Effects.ICoupling, PriteDor.Interfaces.Project.Effects.IEnergySavingLamp, PriteDor.Interfaces.Project.Effects.INeonLight, PriteDor.Interfaces.Project.Effects.IFade, PriteDor.Interfaces.Project.Effects.IServo1, PriteDor.Interfaces.Project.Effects.IServo2, PriteDor.Interfaces.Project.Effects.IServo3, PriteDor.Interfaces.Project.Effects.IServo4, PriteDor.Interfaces.Project.Effects.IServo5, PriteDor.Interfaces.Project.Effects.IServo6, PriteDor.Interfaces.Project.Effects.IBlinkGenerator1, PriteDor.Interfaces.Project.Effects.IBlinkGenerator2, PriteDor.Interfaces.Project.Effects.IBlinkGenerator3, PriteDor.Interfaces.Project.Effects.IBlinkGenerator4, PriteDor.Interfaces.Project.Effects.IAutoOff, PriteDor.Interfaces.Project.BrakeControl.IShuntingTango, PriteDor.Interfaces.Project.IWatchdog, PriteDor.Interfaces.Project.IPowerManagement, PriteDor.Interfaces.Project.ISounds, PriteDor.Interfaces.Project.Sound.ISoundVolumeControl, PriteDor.Interfaces.Project.Sound.ILoadControl, PriteDor.Interfaces.Project.IEngineDirectCurrent, PriteDor.Interfaces.Project.Sound.ISoundSpeedStep, PriteDor.Interfaces.Project.Sound.ISoundStageAlternativeProcessing, PriteDor.Interfaces.Project.IErrorLog, PriteDor.Interfaces.Project.IFunctionKeyEventTrigger1, PriteDor.Interfaces.Project.IEquipments
    {
        // Fetched on first access and stored in its field, so once the field is set the getter
        // returns that same object. The arguments request variable 282 as a full 8-bit value named
        // "Sound Customer Variable 2" with a default of 0.
        public BrilaTor.Models.Decoders.ConfigurationVariable SoundStageAlternativeProcessing2ConfigurationVariable
        {
            get {
                 if (this.soundStageAlternativeProcessing2ConfigurationVariable == null) { this.soundStageAlternativeProcessing2ConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(16, 0, 282, eConfigurationVariableType.Byte8, "Sound Customer Variable 2", "", 0); }; return this.soundStageAlternativeProcessing2ConfigurationVariable;
            }
        }
        
        // The getter falls back to DefaultValue only while Value has no value, so a stored 0 reads
        // as 0 rather than as the default. The setter writes the byte before raising the
        // notification, so listeners are told only after the variable holds the new value.
        public byte SoundStageAlternativeProcessing2
        {
            get {
                byte? value = this.SoundStageAlternativeProcessing2ConfigurationVariable.Value; if (!value.HasValue) { return this.SoundStageAlternativeProcessing2ConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.SoundStageAlternativeProcessing2ConfigurationVariable.Value = value; this.OnPropertyChanged("SoundStageAlternativeProcessing2");
            }
        }
        
        // Scans SolderaProduct.Auxiliaries for the first entry named SoundCv2 and keeps its
        // translated description. With no product, no auxiliaries or no match, the kept result is
        // the empty string. Once the field holds a string, the getter returns it without scanning
        // again, so a product assigned after the first read is not looked at.
        public string SoundStageAlternativeProcessing2Information
        {
            get {
                 if (this.soundStageAlternativeProcessing2Information == null) { this.soundStageAlternativeProcessing2Information = string.Empty; if (this.SolderaProduct != null && this.SolderaProduct.Auxiliaries != null) { for (int i = 0; i < this.SolderaProduct.Auxiliaries.Length; i++) { if (this.SolderaProduct.Auxiliaries[i].Name == eConnectorSoundCv.SoundCv2) { this.soundStageAlternativeProcessing2Information = this.SolderaProduct.Auxiliaries[i].Description.Translation; break; } } } }; return this.soundStageAlternativeProcessing2Information;
            }
        }
        
        // Builds a new one-element array on every call, each time wrapping the same cached
        // variable in a ConfigurationVariable constructed with true, so callers never share an
        // array instance.
        public ConfigurationVariable[] SoundStageAlternativeProcessing2Cv
        {
            get {
                 return new[] { new ConfigurationVariable(this.SoundStageAlternativeProcessing2ConfigurationVariable, true) };
            }
        }
        
        // Same scheme as customer variable 2. Index N of these sound customer variables maps to
        // variable 280 + N, so index 3 requests variable 283, again as an 8-bit value with a
        // default of 0.
        public BrilaTor.Models.Decoders.ConfigurationVariable SoundStageAlternativeProcessing3ConfigurationVariable
        {
            get {
                 if (this.soundStageAlternativeProcessing3ConfigurationVariable == null) { this.soundStageAlternativeProcessing3ConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(16, 0, 283, eConfigurationVariableType.Byte8, "Sound Customer Variable 3", "", 0); }; return this.soundStageAlternativeProcessing3ConfigurationVariable;
            }
        }
        
        // Any byte from 0 to 255 is accepted by the setter and written without a range check. The
        // getter returns the default of 0 only while the variable has no value.
        public byte SoundStageAlternativeProcessing3
        {
            get {
                byte? value = this.SoundStageAlternativeProcessing3ConfigurationVariable.Value; if (!value.HasValue) { return this.SoundStageAlternativeProcessing3ConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.SoundStageAlternativeProcessing3ConfigurationVariable.Value = value; this.OnPropertyChanged("SoundStageAlternativeProcessing3");
            }
        }
        
        // The loop breaks at the first auxiliary named SoundCv3. If several auxiliaries carry that
        // name, only the first one's description is used and kept.
        public string SoundStageAlternativeProcessing3Information
        {
            get {
                 if (this.soundStageAlternativeProcessing3Information == null) { this.soundStageAlternativeProcessing3Information = string.Empty; if (this.SolderaProduct != null && this.SolderaProduct.Auxiliaries != null) { for (int i = 0; i < this.SolderaProduct.Auxiliaries.Length; i++) { if (this.SolderaProduct.Auxiliaries[i].Name == eConnectorSoundCv.SoundCv3) { this.soundStageAlternativeProcessing3Information = this.SolderaProduct.Auxiliaries[i].Description.Translation; break; } } } }; return this.soundStageAlternativeProcessing3Information;
            }
        }
        
        // Returns a fresh array on each call around the variable for index 3.
        public ConfigurationVariable[] SoundStageAlternativeProcessing3Cv
        {
            get {
                 return new[] { new ConfigurationVariable(this.SoundStageAlternativeProcessing3ConfigurationVariable, true) };
            }
        }
        
        // Index 4 maps to variable 284 (280 + 4). It is requested with the same leading arguments
        // 16 and 0 and the same default of 0 as the other customer variables.
        public BrilaTor.Models.Decoders.ConfigurationVariable SoundStageAlternativeProcessing4ConfigurationVariable
        {
            get {
                 if (this.soundStageAlternativeProcessing4ConfigurationVariable == null) { this.soundStageAlternativeProcessing4ConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(16, 0, 284, eConfigurationVariableType.Byte8, "Sound Customer Variable 4", "", 0); }; return this.soundStageAlternativeProcessing4ConfigurationVariable;
            }
        }
        
        // Reads and writes variable 284 through the cached object. A write replaces the whole
        // byte, since the variable is an 8-bit type rather than a bit field.
        public byte SoundStageAlternativeProcessing4
        {
            get {
                byte? value = this.SoundStageAlternativeProcessing4ConfigurationVariable.Value; if (!value.HasValue) { return this.SoundStageAlternativeProcessing4ConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.SoundStageAlternativeProcessing4ConfigurationVariable.Value = value; this.OnPropertyChanged("SoundStageAlternativeProcessing4");
            }
        }
        
        // Looks for SoundCv4. When nothing matches, the empty string is kept and returned from
        // then on, not null.
        public string SoundStageAlternativeProcessing4Information
        {
            get {
                 if (this.soundStageAlternativeProcessing4Information == null) { this.soundStageAlternativeProcessing4Information = string.Empty; if (this.SolderaProduct != null && this.SolderaProduct.Auxiliaries != null) { for (int i = 0; i < this.SolderaProduct.Auxiliaries.Length; i++) { if (this.SolderaProduct.Auxiliaries[i].Name == eConnectorSoundCv.SoundCv4) { this.soundStageAlternativeProcessing4Information = this.SolderaProduct.Auxiliaries[i].Description.Translation; break; } } } }; return this.soundStageAlternativeProcessing4Information;
            }
        }
        
        // One-element array around variable 284, rebuilt on each call.
        public ConfigurationVariable[] SoundStageAlternativeProcessing4Cv
        {
            get {
                 return new[] { new ConfigurationVariable(this.SoundStageAlternativeProcessing4ConfigurationVariable, true) };
            }
        }
        
        // Index 5 gives variable 285 (280 + 5) with a default of 0.
        public BrilaTor.Models.Decoders.ConfigurationVariable SoundStageAlternativeProcessing5ConfigurationVariable
        {
            get {
                 if (this.soundStageAlternativeProcessing5ConfigurationVariable == null) { this.soundStageAlternativeProcessing5ConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(16, 0, 285, eConfigurationVariableType.Byte8, "Sound Customer Variable 5", "", 0); }; return this.soundStageAlternativeProcessing5ConfigurationVariable;
            }
        }
        
        // Value when known, otherwise the default of 0. The setter notifies under the name
        // SoundStageAlternativeProcessing5 after writing.
        public byte SoundStageAlternativeProcessing5
        {
            get {
                byte? value = this.SoundStageAlternativeProcessing5ConfigurationVariable.Value; if (!value.HasValue) { return this.SoundStageAlternativeProcessing5ConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.SoundStageAlternativeProcessing5ConfigurationVariable.Value = value; this.OnPropertyChanged("SoundStageAlternativeProcessing5");
            }
        }
        
        // Same first-match scan as the other indexes, here for SoundCv5. The result is kept after
        // the first call, even when it is empty.
        public string SoundStageAlternativeProcessing5Information
        {
            get {
                 if (this.soundStageAlternativeProcessing5Information == null) { this.soundStageAlternativeProcessing5Information = string.Empty; if (this.SolderaProduct != null && this.SolderaProduct.Auxiliaries != null) { for (int i = 0; i < this.SolderaProduct.Auxiliaries.Length; i++) { if (this.SolderaProduct.Auxiliaries[i].Name == eConnectorSoundCv.SoundCv5) { this.soundStageAlternativeProcessing5Information = this.SolderaProduct.Auxiliaries[i].Description.Translation; break; } } } }; return this.soundStageAlternativeProcessing5Information;
            }
        }
        
        // New array per call around variable 285.
        public ConfigurationVariable[] SoundStageAlternativeProcessing5Cv
        {
            get {
                 return new[] { new ConfigurationVariable(this.SoundStageAlternativeProcessing5ConfigurationVariable, true) };
            }
        }
        
        // Index 6 gives variable 286 (280 + 6), requested as an 8-bit value with a default of 0.
        public BrilaTor.Models.Decoders.ConfigurationVariable SoundStageAlternativeProcessing6ConfigurationVariable
        {
            get {
                 if (this.soundStageAlternativeProcessing6ConfigurationVariable == null) { this.soundStageAlternativeProcessing6ConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(16, 0, 286, eConfigurationVariableType.Byte8, "Sound Customer Variable 6", "", 0); }; return this.soundStageAlternativeProcessing6ConfigurationVariable;
            }
        }
        
        // Reads the stored byte or the default of 0. A write stores the full byte and then raises
        // the change for this property name.
        public byte SoundStageAlternativeProcessing6
        {
            get {
                byte? value = this.SoundStageAlternativeProcessing6ConfigurationVariable.Value; if (!value.HasValue) { return this.SoundStageAlternativeProcessing6ConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.SoundStageAlternativeProcessing6ConfigurationVariable.Value = value; this.OnPropertyChanged("SoundStageAlternativeProcessing6");
            }
        }
        
        // Finds the first auxiliary named SoundCv6 and keeps its translated description, or the
        // empty string when there is none.
        public string SoundStageAlternativeProcessing6Information
        {
            get {
                 if (this.soundStageAlternativeProcessing6Information == null) { this.soundStageAlternativeProcessing6Information = string.Empty; if (this.SolderaProduct != null && this.SolderaProduct.Auxiliaries != null) { for (int i = 0; i < this.SolderaProduct.Auxiliaries.Length; i++) { if (this.SolderaProduct.Auxiliaries[i].Name == eConnectorSoundCv.SoundCv6) { this.soundStageAlternativeProcessing6Information = this.SolderaProduct.Auxiliaries[i].Description.Translation; break; } } } }; return this.soundStageAlternativeProcessing6Information;
            }
        }
        
        // New one-element array around variable 286 on every call.
        public ConfigurationVariable[] SoundStageAlternativeProcessing6Cv
        {
            get {
                 return new[] { new ConfigurationVariable(this.SoundStageAlternativeProcessing6ConfigurationVariable, true) };
            }
        }
        
        // Index 7 gives variable 287 (280 + 7) with a default of 0.
        public BrilaTor.Models.Decoders.ConfigurationVariable SoundStageAlternativeProcessing7ConfigurationVariable
        {
            get {
                 if (this.soundStageAlternativeProcessing7ConfigurationVariable == null) { this.soundStageAlternativeProcessing7ConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(16, 0, 287, eConfigurationVariableType.Byte8, "Sound Customer Variable 7", "", 0); }; return this.soundStageAlternativeProcessing7ConfigurationVariable;
            }
        }
        
        // Same read and write path as the other customer variables, for variable 287.
        public byte SoundStageAlternativeProcessing7
        {
            get {
                byte? value = this.SoundStageAlternativeProcessing7ConfigurationVariable.Value; if (!value.HasValue) { return this.SoundStageAlternativeProcessing7ConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.SoundStageAlternativeProcessing7ConfigurationVariable.Value = value; this.OnPropertyChanged("SoundStageAlternativeProcessing7");
            }
        }
        
        // Matches SoundCv7. After the first call, the kept string is returned without another
        // scan.
        public string SoundStageAlternativeProcessing7Information
        {
            get {
                 if (this.soundStageAlternativeProcessing7Information == null) { this.soundStageAlternativeProcessing7Information = string.Empty; if (this.SolderaProduct != null && this.SolderaProduct.Auxiliaries != null) { for (int i = 0; i < this.SolderaProduct.Auxiliaries.Length; i++) { if (this.SolderaProduct.Auxiliaries[i].Name == eConnectorSoundCv.SoundCv7) { this.soundStageAlternativeProcessing7Information = this.SolderaProduct.Auxiliaries[i].Description.Translation; break; } } } }; return this.soundStageAlternativeProcessing7Information;
            }
        }
        
        // New one-element array around variable 287 on every call.
        public ConfigurationVariable[] SoundStageAlternativeProcessing7Cv
        {
            get {
                 return new[] { new ConfigurationVariable(this.SoundStageAlternativeProcessing7ConfigurationVariable, true) };
            }
        }
        
        // Index 8 gives variable 288 (280 + 8), the highest of these customer variables, with a
        // default of 0.
        public BrilaTor.Models.Decoders.ConfigurationVariable SoundStageAlternativeProcessing8ConfigurationVariable
        {
            get {
                 if (this.soundStageAlternativeProcessing8ConfigurationVariable == null) { this.soundStageAlternativeProcessing8ConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(16, 0, 288, eConfigurationVariableType.Byte8, "Sound Customer Variable 8", "", 0); }; return this.soundStageAlternativeProcessing8ConfigurationVariable;
            }
        }
        
        // Reads variable 288 or its default of 0. Writes store the full byte before notifying.
        public byte SoundStageAlternativeProcessing8
        {
            get {
                byte? value = this.SoundStageAlternativeProcessing8ConfigurationVariable.Value; if (!value.HasValue) { return this.SoundStageAlternativeProcessing8ConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.SoundStageAlternativeProcessing8ConfigurationVariable.Value = value; this.OnPropertyChanged("SoundStageAlternativeProcessing8");
            }
        }
        
        // Matches SoundCv8. When no product or auxiliaries are present, the empty string is kept
        // and the loop never runs.
        public string SoundStageAlternativeProcessing8Information
        {
            get {
                 if (this.soundStageAlternativeProcessing8Information == null) { this.soundStageAlternativeProcessing8Information = string.Empty; if (this.SolderaProduct != null && this.SolderaProduct.Auxiliaries != null) { for (int i = 0; i < this.SolderaProduct.Auxiliaries.Length; i++) { if (this.SolderaProduct.Auxiliaries[i].Name == eConnectorSoundCv.SoundCv8) { this.soundStageAlternativeProcessing8Information = this.SolderaProduct.Auxiliaries[i].Description.Translation; break; } } } }; return this.soundStageAlternativeProcessing8Information;
            }
        }
        
        // New one-element array around variable 288 on every call.
        public ConfigurationVariable[] SoundStageAlternativeProcessing8Cv
        {
            get {
                 return new[] { new ConfigurationVariable(this.SoundStageAlternativeProcessing8ConfigurationVariable, true) };
            }
        }
        
        public bool HasSoundSpeedSteps { get; }
        
        public byte SoundSpeedStepsCount { get; }
        
        public byte SoundSpeedStep1
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep1");
            }
        }
        
        public byte SoundSpeedStep2
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep2");
            }
        }
        
        public byte SoundSpeedStep3
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep3");
            }
        }
        
        public byte SoundSpeedStep4
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep4");
            }
        }
        
        public byte SoundSpeedStep5
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep5");
            }
        }
        
        public byte SoundSpeedStep6
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep6");
            }
        }
        
        public byte SoundSpeedStep7
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep7");
            }
        }
        
        public byte SoundSpeedStep8
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep8");
            }
        }
        
        public byte SoundSpeedStep9
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep9");
            }
        }
        
        public byte SoundSpeedStep10
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep10");
            }
        }
        
        public byte SoundSpeedStep11
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep11");
            }
        }
        
        public byte SoundSpeedStep12
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep12");
            }
        }
        
        public byte SoundSpeedStep13
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep13");
            }
        }
        
        public byte SoundSpeedStep14
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep14");
            }
        }
        
        public byte SoundSpeedStep15
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep15");
            }
        }
        
        public byte SoundSpeedStep16
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep16");
            }
        }
        
        public byte SoundSpeedStep17
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep17");
            }
        }
        
        public byte SoundSpeedStep18
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep18");
            }
        }
        
        public byte SoundSpeedStep19
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep19");
            }
        }
        
        public byte SoundSpeedStep20
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep20");
            }
        }
        
        public byte SoundSpeedStep21
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep21");
            }
        }
        
        public byte SoundSpeedStep22
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep22");
            }
        }
        
        public byte SoundSpeedStep23
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep23");
            }
        }
        
        public byte SoundSpeedStep24
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep24");
            }
        }
        
        public byte SoundSpeedStep25
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep25");
            }
        }
        
        public byte SoundSpeedStep26
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep26");
            }
        }
        
        public byte SoundSpeedStep27
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep27");
            }
        }
        
        public byte SoundSpeedStep28
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep28");
            }
        }
        
        public byte SoundSpeedStep29
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep29");
            }
        }
        
        public byte SoundSpeedStep30
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep30");
            }
        }
        
        public byte SoundSpeedStep31
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep31");
            }
        }
        
        public byte SoundSpeedStep32
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep32");
            }
        }
        
        public byte SoundSpeedStep33
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep33");
            }
        }
        
        public byte SoundSpeedStep34
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep34");
            }
        }
        
        public byte SoundSpeedStep35
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep35");
            }
        }
        
        public byte SoundSpeedStep36
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep36");
            }
        }
        
        public byte SoundSpeedStep37
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep37");
            }
        }
        
        public byte SoundSpeedStep38
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep38");
            }
        }
        
        public byte SoundSpeedStep39
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep39");
            }
        }
        
        public byte SoundSpeedStep40
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("SoundSpeedStep40");
            }
        }
        
        public void SoundSpeedStepsFactoryReset()
        {
        }
        
        // Requests variable 273 as an 8-bit value with a default of 30. The description string
        // passed along with it documents what a value of 0 means.
        public BrilaTor.Models.Decoders.ConfigurationVariable SoundSpeedCurveSquealConfigurationVariable
        {
            get {
                 if (this.soundSpeedCurveSquealConfigurationVariable == null) { this.soundSpeedCurveSquealConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(16, 0, 273, eConfigurationVariableType.Byte8, "Kurvenquietschen Geschwindigkeit", "0= immer an, wenn aktiviert", 30); }; return this.soundSpeedCurveSquealConfigurationVariable;
            }
        }
        
        // The property is ushort while the variable holds a byte. The getter widens the stored
        // byte, and the setter casts down keeping only the low eight bits. Values 0 to 255
        // round-trip, but 300 would be written as 44, since 300 minus 256 is 44.
        public ushort SoundSpeedCurveSqueal
        {
            get {
                byte? value = this.SoundSpeedCurveSquealConfigurationVariable.Value; if (!value.HasValue) { return this.SoundSpeedCurveSquealConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.SoundSpeedCurveSquealConfigurationVariable.Value = (byte)value; this.OnPropertyChanged("SoundSpeedCurveSqueal");
            }
        }
        
        // Wraps the cached variable 273 in a new one-element array on every call.
        public ConfigurationVariable[] SoundSpeedCurveSquealCv
        {
            get {
                 return new[] { new ConfigurationVariable(this.SoundSpeedCurveSquealConfigurationVariable, true) };
            }
        }
        
        // Resets through the property setter, so the variable is written and a change for
        // SoundSpeedCurveSqueal is raised. The 30 matches the default given when the variable is
        // requested, so after a reset the getter returns the same value it shows before anything
        // is read.
        public void SoundSpeedCurveSquealFactoryReset()
        {
            this.SoundSpeedCurveSqueal = 30;
        }
        
        // Requests variable 274 as an 8-bit value with a default of 30. The description string
        // passed along documents the meaning of 0.
        public BrilaTor.Models.Decoders.ConfigurationVariable SoundSpeedBrakeNoiseConfigurationVariable
        {
            get {
                 if (this.soundSpeedBrakeNoiseConfigurationVariable == null) { this.soundSpeedBrakeNoiseConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(16, 0, 274, eConfigurationVariableType.Byte8, "Bremsen Geschwindigkeit", "0= aus", 30); }; return this.soundSpeedBrakeNoiseConfigurationVariable;
            }
        }
        
        // Same widening and narrowing as the curve squeal speed. For example, 256 would be stored
        // as 0 and read back as 0, because the cast keeps only the low byte.
        public ushort SoundSpeedBrakeNoise
        {
            get {
                byte? value = this.SoundSpeedBrakeNoiseConfigurationVariable.Value; if (!value.HasValue) { return this.SoundSpeedBrakeNoiseConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.SoundSpeedBrakeNoiseConfigurationVariable.Value = (byte)value; this.OnPropertyChanged("SoundSpeedBrakeNoise");
            }
        }
        
        // Wraps the cached variable 274 in a new one-element array on every call.
        public ConfigurationVariable[] SoundSpeedBrakeNoiseCv
        {
            get {
                 return new[] { new ConfigurationVariable(this.SoundSpeedBrakeNoiseConfigurationVariable, true) };
            }
        }
        
        // Writes 30 through the setter, matching the requested default, and raises the
        // SoundSpeedBrakeNoise change.
        public void SoundSpeedBrakeNoiseFactoryReset()
        {
            this.SoundSpeedBrakeNoise = 30;
        }
        
        public BrilaTor.Models.Decoders.ConfigurationVariable IsLoadControlEnabledConfigurationVariable
        {
            get {
                 // The variable is created on first access as bit 7 of variable 54 with a default
                 // of 0, so an unread decoder reports load control as disabled.
                 if (this.isLoadControlEnabledConfigurationVariable == null) { this.isLoadControlEnabledConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Bit7, "Load-dependent sound control", "Is Enabled", 0); }; return this.isLoadControlEnabledConfigurationVariable;
            }
        }
        
        public bool IsLoadControlEnabled
        {
            get {
                // A set bit 7 reads as enabled, whatever the zero offset in bits 0-6 holds. When
                // nothing has been read or written, the default value is compared instead.
                byte? value = this.IsLoadControlEnabledConfigurationVariable.Value; return (value.HasValue ? value.GetValueOrDefault() : this.IsLoadControlEnabledConfigurationVariable.DefaultValue) == 1;
            }
            // Writes exactly 1 or 0, the only values the getter compares against, so a value
            // written here reads back unchanged.
            set {
                this.IsLoadControlEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); this.OnPropertyChanged("IsLoadControlEnabled");
            }
        }
        
        // Wraps the bit-7 variable only. The zero offset in bits 0-6 of the same variable 54 is
        // exposed through its own Cv property.
        public ConfigurationVariable[] IsLoadControlEnabledCv
        {
            get {
                 return new[] { new ConfigurationVariable(this.IsLoadControlEnabledConfigurationVariable, true) };
            }
        }
        
        public BrilaTor.Models.Decoders.ConfigurationVariable LoadControlZeroOffsetSlowConfigurationVariable
        {
            get {
                 // The variable is created on first access with a default of 0. It is bits 0-6 of
                 // variable 54, so the enable flag above in bit 7 keeps its state.
                 if (this.loadControlZeroOffsetSlowConfigurationVariable == null) { this.loadControlZeroOffsetSlowConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Byte7, "Load-dependent sound control", "Zero offset parameter", 0); }; return this.loadControlZeroOffsetSlowConfigurationVariable;
            }
        }
        
        // Declared virtual, so a subclass may override it. Here it returns bits 0-6 of variable 54
        // when known, otherwise the default of 0, and the setter passes the byte unchanged to the
        // Byte7 variable before notifying.
        public virtual byte LoadControlZeroOffsetSlow
        {
            get {
                byte? value = this.LoadControlZeroOffsetSlowConfigurationVariable.Value; if (!value.HasValue) { return this.LoadControlZeroOffsetSlowConfigurationVariable.DefaultValue; }; return value.GetValueOrDefault();
            }
            set {
                this.LoadControlZeroOffsetSlowConfigurationVariable.Value = value; this.OnPropertyChanged("LoadControlZeroOffsetSlow");
            }
        }
        
        // Declared virtual like the property. It returns a new one-element array around the bits
        // 0-6 variable on each call.
        public virtual ConfigurationVariable[] LoadControlZeroOffsetSlowCv
        {
            get {
                 return new[] { new ConfigurationVariable(this.LoadControlZeroOffsetSlowConfigurationVariable, true) };
            }
        }
        
        public virtual bool HasLoadControlZeroOffsetFast { get; }
        
        public virtual byte LoadControlZeroOffsetFast
        {
            get {
                 return 0;
            }
            set {
                this.OnPropertyChanged("LoadControlZeroOffsetFast");
            }
        }
        
        public virtual ConfigurationVariable[] LoadControlZeroOffsetFastCv { get; }
        
        public virtual uint LoadControlZeroOffsetFastMaximum { get; }
        
        // Sets both offsets through their property setters, slow first. A change notification is
        // raised for each name, and the slow offset's variable gets the value 0.
        public virtual void LoadControlZeroOffsetFactoryReset()
        {
            this.LoadControlZeroOffsetSlow = 0;
            this.LoadControlZeroOffsetFast = 0;
        }
        
        // Requests variable 55 as a full 8-bit value with a default of 0. It uses the same leading
        // arguments 0 and 0 as variable 54 and is kept in its field after the first call.
        public BrilaTor.Models.Decoders.ConfigurationVariable LoadControlZeroHysteresisConfigurationVariable
        {
            get {
                 if (this.loadControlZeroHysteresisConfigurationVariable == null) { this.loadControlZeroHysteresisConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(0, 0, 55, eConfigurationVariableType.Byte8, "Lastregelung", "Minimum ", 0); }; return this.loadControlZeroHysteresisConfigurationVariable;
            }
        }
    }
}
