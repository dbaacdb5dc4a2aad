/*
 * Exposes decoder-dependent settings on the project by pattern-matching DecoderInternal against
 * capability interfaces. Each value is answered by the decoder when it implements the interface,
 * and otherwise by a fixed fallback (false, null, 255, 1.0) or by the project file's own stored
 * value. Setters write into File.Behavior or File.Functions first and then forward the same value
 * to a capable decoder, so the two stay in step. Factory resets and function-key toggles run on
 * the decoder first and then copy the decoder's resulting state back into the project file.
 */
using static BrilaTor.Files.LocomotiveProgrammingFile;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using BrilaTor;
using System.Collections.Generic;
using BrilaTor.Files;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : IProject, IProjectInformation
    {
        #region IEngineDirectCurrent

        /// <summary>
        /// Null means no CV list is available because the current decoder has no direct-current
        /// support.
        /// </summary>
        public ConfigurationVariable[] DirectCurrentMinimumVoltageSoundCv => (DecoderInternal is IEngineDirectCurrent decoder ? decoder.DirectCurrentMinimumVoltageSoundCv : null);
        /// <summary>
        /// Does nothing when the decoder lacks direct-current support, so the project value is left
        /// as it was.
        /// </summary>
        public void DirectCurrentMinimumVoltageSoundFactoryReset()
        {
            if (DecoderInternal is IEngineDirectCurrent decoder)
            {
                decoder.DirectCurrentMinimumVoltageSoundFactoryReset();
                // The reset runs on the decoder first; the decoder's restored value is then copied
                // into this class's own property so the project reflects the reset.
                DirectCurrentMinimumVoltageSound = decoder.DirectCurrentMinimumVoltageSound;
            }
        }

        /// <summary>
        /// Capability flags report false rather than throwing when no suitable decoder is attached,
        /// so callers can hide the setting.
        /// </summary>
        public bool HasDirectCurrentMaximumVoltage => (DecoderInternal is IEngineDirectCurrent decoder ? decoder.HasDirectCurrentMaximumVoltage : false);
        /// <summary>
        /// Reads only the project file, falling back to 255 when the file holds no value; the
        /// decoder is never read here. The setter writes the file first, then mirrors the value to
        /// a direct-current decoder if one is present.
        /// </summary>
        public short DirectCurrentMaximumVoltage { get => File.Behavior.DirectCurrentMaximumVoltage.GetValueOrDefault(255); set { File.Behavior.DirectCurrentMaximumVoltage = value; if (DecoderInternal is IEngineDirectCurrent decoder) { decoder.DirectCurrentMaximumVoltage = value; return; } } }
        /// <summary>
        /// The fallback upper bound 255 matches the getter's default, so an unset value reads as
        /// the maximum.
        /// </summary>
        public short DirectCurrentMaximumVoltageMaximum => (short)(DecoderInternal is IEngineDirectCurrent decoder ? decoder.DirectCurrentMaximumVoltageMaximum : 255);
        /// <summary>
        /// A multiplier of 1.0 leaves the raw value unscaled when no decoder supplies one.
        /// </summary>
        public double DirectCurrentMaximumVoltageMultiplier => (DecoderInternal is IEngineDirectCurrent decoder ? decoder.DirectCurrentMaximumVoltageMultiplier : 1.0);
        public ConfigurationVariable[] DirectCurrentMaximumVoltageCv => (DecoderInternal is IEngineDirectCurrent decoder ? decoder.DirectCurrentMaximumVoltageCv : null);
        public void DirectCurrentMaximumVoltageFactoryReset()
        {
            if (DecoderInternal is IEngineDirectCurrent decoder)
            {
                decoder.DirectCurrentMaximumVoltageFactoryReset();
                // Assigning through the property rather than the decoder field updates
                // File.Behavior and writes the same value back to the decoder once more.
                DirectCurrentMaximumVoltage = decoder.DirectCurrentMaximumVoltage;
            }
        }

        public bool HasDirectCurrentHysterese => (DecoderInternal is IEngineDirectCurrent decoder ? decoder.HasDirectCurrentHysterese : false);
        /// <summary>
        /// Same file-first pattern as the maximum voltage, but an unset hysteresis reads as 30
        /// instead of 255.
        /// </summary>
        public short DirectCurrentHysterese { get => File.Behavior.DirectCurrentHysterese.GetValueOrDefault(30); set { File.Behavior.DirectCurrentHysterese = value; if (DecoderInternal is IEngineDirectCurrent decoder) { decoder.DirectCurrentHysterese = value; return; } } }
        /// <summary>
        /// The cast narrows the decoder's bound, or the fallback 255, to the short type used by the
        /// value itself.
        /// </summary>
        public short DirectCurrentHystereseMaximum => (short)(DecoderInternal is IEngineDirectCurrent decoder ? decoder.DirectCurrentHystereseMaximum : 255);
        public ConfigurationVariable[] DirectCurrentHystereseCv => (DecoderInternal is IEngineDirectCurrent decoder ? decoder.DirectCurrentHystereseCv : null);
        public void DirectCurrentHystereseFactoryReset()
        {
            if (DecoderInternal is IEngineDirectCurrent decoder)
            {
                decoder.DirectCurrentHystereseFactoryReset();
                DirectCurrentHysterese = decoder.DirectCurrentHysterese;
            }
        }

        public bool HasDirectCurrentMaximumSpeed => (DecoderInternal is IEngineDirectCurrent decoder ? decoder.HasDirectCurrentMaximumSpeed : false);
        /// <summary>
        /// An unset maximum speed reads as 255; a write goes to File.Behavior and then to a
        /// direct-current decoder if present.
        /// </summary>
        public short DirectCurrentMaximumSpeed { get => File.Behavior.DirectCurrentMaximumSpeed.GetValueOrDefault(255); set { File.Behavior.DirectCurrentMaximumSpeed = value; if (DecoderInternal is IEngineDirectCurrent decoder) { decoder.DirectCurrentMaximumSpeed = value; return; } } }
        public short DirectCurrentMaximumSpeedMaximum => (short)(DecoderInternal is IEngineDirectCurrent decoder ? decoder.DirectCurrentMaximumSpeedMaximum : 255);
        public double DirectCurrentMaximumSpeedMultiplier => (DecoderInternal is IEngineDirectCurrent decoder ? decoder.DirectCurrentMaximumSpeedMultiplier : 1.0);
        public ConfigurationVariable[] DirectCurrentMaximumSpeedCv => (DecoderInternal is IEngineDirectCurrent decoder ? decoder.DirectCurrentMaximumSpeedCv : null);
        public void DirectCurrentMaximumSpeedFactoryReset()
        {
            if (DecoderInternal is IEngineDirectCurrent decoder)
            {
                decoder.DirectCurrentMaximumSpeedFactoryReset();
                DirectCurrentMaximumSpeed = decoder.DirectCurrentMaximumSpeed;
            }
        }

        #endregion IEngineDirectCurrent

        #region IFunctionKeys

        /// <summary>
        /// Builds the list from the project file alone, not from the decoder; each stored Function
        /// is wrapped in a ProjectFileFunctionKey that keeps a reference back to this project.
        /// </summary>
        public IFunctionKey[] GetFunctionKeys()
        {
            var keys = new List<ProjectFileFunctionKey>();
            foreach (var key in File.Functions.Keys)
                keys.Add(new ProjectFileFunctionKey(this, File.Functions[key]));
            // An empty Functions collection yields an empty array, never null; the order follows
            // the collection's enumeration.
            return keys.ToArray();
        }

        /// <summary>
        /// Creates the entry only when the number is absent. A second call with the same number
        /// returns a new wrapper over the existing Function and leaves its contents unchanged.
        /// </summary>
        public IFunctionKey AddFunctionKey(byte number)
        {
            if (!File.Functions.ContainsKey(number))
                File.Functions.Add(number, new BrilaTor.Files.LocomotiveProgrammingFile.Function(number));
            return new ProjectFileFunctionKey(this, File.Functions[number]);
        }

        /// <summary>
        /// Matches by each Function's No field rather than by its key, and removes at most one
        /// entry; an unknown number changes nothing.
        /// </summary>
        public void RemoveFunctionKey(IFunctionKey functionKey)
        {
            foreach (var key in File.Functions.Keys)
            {
                // The key and No are compared separately, so an entry is found even if its key and
                // No differ.
                if (File.Functions[key].No == functionKey.Number)
                {
                    File.Functions.Remove(key);
                    // Leaving right after Remove stops the enumeration from continuing over the
                    // collection it just changed.
                    return;
                }
            }
        }

        /// <summary>
        /// Copies names and icons from the decoder's function keys into the project file. Only
        /// numbers already present in File.Functions are updated; decoder keys with no matching
        /// project entry are skipped, not added.
        /// </summary>
        private void StoreDecoderFunctionKeysToProjectFile()
        {
            if (DecoderInternal is IFunctionKeys decoder)
            {
                var functionKeys = decoder.GetFunctionKeys();
                for (var i = 0; i < functionKeys.Length; i++)
                {
                    // Without this check the indexer would fail for a number the project does not
                    // hold.
                    if (File.Functions.ContainsKey(functionKeys[i].Number))
                    {
                        File.Functions[functionKeys[i].Number].Name.Translation = functionKeys[i].Name;
                        // RailCom icon and type are stored as ints, so the enum values are cast on
                        // the way into the file.
                        if (functionKeys[i] is IRailcomFunction)
                        {
                            File.Functions[functionKeys[i].Number].RailcomIcon = (int)(functionKeys[i] as IRailcomFunction).FunctionRailComIcon;
                            File.Functions[functionKeys[i].Number].EsuType = (int)(functionKeys[i] as IRailcomFunction).FunctionRailComType;
                        }
                        // A key may implement both RailCom and mfx interfaces, in which case both
                        // sets of icon fields are written.
                        if (functionKeys[i] is IMfxFunction)
                            File.Functions[functionKeys[i].Number].MfxIcon = (int)(functionKeys[i] as IMfxFunction).FunctionMfxIcon;
                    }
                }
            }
        }

        /// <summary>
        /// False and null are the fallbacks for a decoder without function-key support, so callers
        /// must check CanToggleFunctionKey before using the possibility and warning lists.
        /// </summary>
        public bool CanToggleFunctionKey => (DecoderInternal is IFunctionKeys decoder ? decoder.CanToggleFunctionKey : false);
        public IFunctionKey[] GetToggleFunctionKeyPossibilities(IFunctionKey functionKey) => (DecoderInternal is IFunctionKeys decoder ? decoder.GetToggleFunctionKeyPossibilities(functionKey) : null);
        public string[] GetToggleFunctionKeyWarnings(IFunctionKey functionKey1, IFunctionKey functionKey2) => (DecoderInternal is IFunctionKeys decoder ? decoder.GetToggleFunctionKeyWarnings(functionKey1, functionKey2) : null);
        /// <summary>
        /// With no capable decoder the call is silently ignored and neither the decoder nor the
        /// project file changes.
        /// </summary>
        public void ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
            if (DecoderInternal is IFunctionKeys decoder)
            {
                decoder.ToggleFunctionKey(functionKey1, functionKey2);
                // The decoder is toggled first so that both store steps read its new layout;
                // function keys are stored before the mapping.
                StoreDecoderFunctionKeysToProjectFile();
                StoreDecoderFunctionMappingToProjectFile();
            }
        }

        #endregion IFunctionKeys

        #region IFunctionKeyManipulation

        /// <summary>
        /// The flag reports false when the decoder lacks the manipulation interface.
        /// </summary>
        public bool HasFunctionKeyManipulation => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.HasFunctionKeyManipulation : false;
        /// <summary>
        /// The getter reads only the project file's function 22 and treats a missing function or a
        /// null flag as false. The setter writes the file only when function 22 exists but always
        /// forwards to a capable decoder. With no function 22, setting true reaches the decoder yet
        /// reads back as false.
        /// </summary>
        public bool IsManipulateSusiFunction22 { get => File.Functions.ContainsKey(22) ? File.Functions[22].ManipulateByFunctionMapping.GetValueOrDefault(false) : false; set { if (File.Functions.ContainsKey(22)) File.Functions[22].ManipulateByFunctionMapping = value; if (DecoderInternal is IFunctionKeyManipulation decoder) decoder.IsManipulateSusiFunction22 = value; } }
        public bool HasManipulateSusiFunction22 => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.HasManipulateSusiFunction22 : false;
        /// <summary>
        /// Produces "F22 - " plus the function's translated name, or just "F22" when the project
        /// has no function 22.
        /// </summary>
        public string IsManipulateSusiFunction22Caption => File.Functions.ContainsKey(22) ? $"F{22} - {File.Functions[22].Name.Translation}" : "F22";
        /// <summary>
        /// Null here means the decoder cannot list the CVs behind this setting.
        /// </summary>
        public ConfigurationVariable[] IsManipulateSusiFunction22Cv => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.IsManipulateSusiFunction22Cv : null;
        /// <summary>
        /// Functions 23 to 28 repeat the pattern of function 22: file value first, then decoder,
        /// with missing entries read as false.
        /// </summary>
        public bool IsManipulateSusiFunction23 { get => File.Functions.ContainsKey(23) ? File.Functions[23].ManipulateByFunctionMapping.GetValueOrDefault(false) : false; set { if (File.Functions.ContainsKey(23)) File.Functions[23].ManipulateByFunctionMapping = value; if (DecoderInternal is IFunctionKeyManipulation decoder) decoder.IsManipulateSusiFunction23 = value; } }
        public bool HasManipulateSusiFunction23 => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.HasManipulateSusiFunction23 : false;
        /// <summary>
        /// The caption falls back to the bare "F23" label when function 23 is absent.
        /// </summary>
        public string IsManipulateSusiFunction23Caption => File.Functions.ContainsKey(23) ? $"F{23} - {File.Functions[23].Name.Translation}" : "F23";
        public ConfigurationVariable[] IsManipulateSusiFunction23Cv => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.IsManipulateSusiFunction23Cv : null;
        public bool IsManipulateSusiFunction24 { get => File.Functions.ContainsKey(24) ? File.Functions[24].ManipulateByFunctionMapping.GetValueOrDefault(false) : false; set { if (File.Functions.ContainsKey(24)) File.Functions[24].ManipulateByFunctionMapping = value; if (DecoderInternal is IFunctionKeyManipulation decoder) decoder.IsManipulateSusiFunction24 = value; } }
        public bool HasManipulateSusiFunction24 => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.HasManipulateSusiFunction24 : false;
        public string IsManipulateSusiFunction24Caption => File.Functions.ContainsKey(24) ? $"F{24} - {File.Functions[24].Name.Translation}" : "F24";
        public ConfigurationVariable[] IsManipulateSusiFunction24Cv => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.IsManipulateSusiFunction24Cv : null;
        /// <summary>
        /// For function 25, a null ManipulateByFunctionMapping in the file also reads as false
        /// through GetValueOrDefault.
        /// </summary>
        public bool IsManipulateSusiFunction25 { get => File.Functions.ContainsKey(25) ? File.Functions[25].ManipulateByFunctionMapping.GetValueOrDefault(false) : false; set { if (File.Functions.ContainsKey(25)) File.Functions[25].ManipulateByFunctionMapping = value; if (DecoderInternal is IFunctionKeyManipulation decoder) decoder.IsManipulateSusiFunction25 = value; } }
        public bool HasManipulateSusiFunction25 => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.HasManipulateSusiFunction25 : false;
        public string IsManipulateSusiFunction25Caption => File.Functions.ContainsKey(25) ? $"F{25} - {File.Functions[25].Name.Translation}" : "F25";
        public ConfigurationVariable[] IsManipulateSusiFunction25Cv => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.IsManipulateSusiFunction25Cv : null;
        public bool IsManipulateSusiFunction26 { get => File.Functions.ContainsKey(26) ? File.Functions[26].ManipulateByFunctionMapping.GetValueOrDefault(false) : false; set { if (File.Functions.ContainsKey(26)) File.Functions[26].ManipulateByFunctionMapping = value; if (DecoderInternal is IFunctionKeyManipulation decoder) decoder.IsManipulateSusiFunction26 = value; } }
        public bool HasManipulateSusiFunction26 => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.HasManipulateSusiFunction26 : false;
        public string IsManipulateSusiFunction26Caption => File.Functions.ContainsKey(26) ? $"F{26} - {File.Functions[26].Name.Translation}" : "F26";
        public ConfigurationVariable[] IsManipulateSusiFunction26Cv => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.IsManipulateSusiFunction26Cv : null;
        /// <summary>
        /// The file entry for 27 is touched only when it exists, while the decoder receives every
        /// assignment.
        /// </summary>
        public bool IsManipulateSusiFunction27 { get => File.Functions.ContainsKey(27) ? File.Functions[27].ManipulateByFunctionMapping.GetValueOrDefault(false) : false; set { if (File.Functions.ContainsKey(27)) File.Functions[27].ManipulateByFunctionMapping = value; if (DecoderInternal is IFunctionKeyManipulation decoder) decoder.IsManipulateSusiFunction27 = value; } }
        public bool HasManipulateSusiFunction27 => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.HasManipulateSusiFunction27 : false;
        public string IsManipulateSusiFunction27Caption => File.Functions.ContainsKey(27) ? $"F{27} - {File.Functions[27].Name.Translation}" : "F27";
        public ConfigurationVariable[] IsManipulateSusiFunction27Cv => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.IsManipulateSusiFunction27Cv : null;
        /// <summary>
        /// Function 28 keeps the same getter and setter rules: it is false when absent, and decoder
        /// writes happen even without a file entry.
        /// </summary>
        public bool IsManipulateSusiFunction28 { get => File.Functions.ContainsKey(28) ? File.Functions[28].ManipulateByFunctionMapping.GetValueOrDefault(false) : false; set { if (File.Functions.ContainsKey(28)) File.Functions[28].ManipulateByFunctionMapping = value; if (DecoderInternal is IFunctionKeyManipulation decoder) decoder.IsManipulateSusiFunction28 = value; } }
        /// <summary>
        /// Reports whether the decoder offers manipulation of function 28, false without that
        /// decoder interface.
        /// </summary>
        public bool HasManipulateSusiFunction28 => DecoderInternal is IFunctionKeyManipulation decoder ? decoder.HasManipulateSusiFunction28 : false;

        #endregion IFunctionKeyManipulation
    }
}
