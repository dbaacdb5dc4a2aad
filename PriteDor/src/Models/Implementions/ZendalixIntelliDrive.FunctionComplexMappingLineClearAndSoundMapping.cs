/*
 * Keeps the function-mapping data of a decoder model in configuration-variable objects and edits
 * it in place. ZendalixIntelliDriveFunctionComplexMappingLine can zero every shown variable of one
 * mapping line, or swap which of two function keys is marked in its On and Off variables. It finds
 * those variables by building property names and reading them through reflection.
 * DrateViaDecoder4_1SoundFunctionMapping fetches SUSI variables for 32 sound slots and two volume
 * entries, but only for a DrateViaDecoder4_1Sound decoder. Its ToggleFunctionKey exchanges two key
 * numbers wherever a variable holds one of them.
 */
using BrilaTor.Models;
using BrilaTor.Models.Decoders;
using PriteDor.Enums;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic,
        IABC, IDC, IConstantBrakingDistance, IShuntingTango, IConnectors,
        IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators,
        ICoupling, ISmokeUnit, IServo1, IServo2,
        IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID,
        IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement,
        INotifyPropertyChanged, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        #region ZendalixIntelliDriveFunctionComplexMappingLine
        public partial class ZendalixIntelliDriveFunctionComplexMappingLine
        {
            /// <summary>
            /// Writes 0 into Value of each variable it lists, one per statement. It writes Value,
            /// not DefaultValue, so a later read of "Value ?? DefaultValue" (as in
            /// ToggleFunctionKey) sees 0 rather than falling back to the default. A variable added
            /// to this class stays untouched until a line for it is added here.
            /// </summary>
            public void Clear()
            {
                // Condition columns: drive and stop state and the two directions.
                DrivingGoConfigurationVariable.Value = 0;
                DirectionForwardConfigurationVariable.Value = 0;
                DrivingStopConfigurationVariable.Value = 0;
                DirectionBackwardConfigurationVariable.Value = 0;
                // One On entry per function key F0 to F28, 29 in all. ToggleFunctionKey reaches
                // these same properties by the name pattern "OnF{n}ConfigurationVariable", so
                // renaming them breaks that lookup silently.
                OnF0ConfigurationVariable.Value = 0;
                OnF1ConfigurationVariable.Value = 0;
                OnF2ConfigurationVariable.Value = 0;
                OnF3ConfigurationVariable.Value = 0;
                OnF4ConfigurationVariable.Value = 0;
                OnF5ConfigurationVariable.Value = 0;
                OnF6ConfigurationVariable.Value = 0;
                OnF7ConfigurationVariable.Value = 0;
                OnF8ConfigurationVariable.Value = 0;
                OnF9ConfigurationVariable.Value = 0;
                OnF10ConfigurationVariable.Value = 0;
                OnF11ConfigurationVariable.Value = 0;
                OnF12ConfigurationVariable.Value = 0;
                OnF13ConfigurationVariable.Value = 0;
                OnF14ConfigurationVariable.Value = 0;
                OnF15ConfigurationVariable.Value = 0;
                OnF16ConfigurationVariable.Value = 0;
                OnF17ConfigurationVariable.Value = 0;
                OnF18ConfigurationVariable.Value = 0;
                OnF19ConfigurationVariable.Value = 0;
                OnF20ConfigurationVariable.Value = 0;
                OnF21ConfigurationVariable.Value = 0;
                OnF22ConfigurationVariable.Value = 0;
                OnF23ConfigurationVariable.Value = 0;
                OnF24ConfigurationVariable.Value = 0;
                OnF25ConfigurationVariable.Value = 0;
                OnF26ConfigurationVariable.Value = 0;
                OnF27ConfigurationVariable.Value = 0;
                OnF28ConfigurationVariable.Value = 0;
                // Off entries for F0 to F28, matched by ToggleFunctionKey through
                // "OffF{n}ConfigurationVariable".
                OffF0ConfigurationVariable.Value = 0;
                OffF1ConfigurationVariable.Value = 0;
                OffF2ConfigurationVariable.Value = 0;
                OffF3ConfigurationVariable.Value = 0;
                OffF4ConfigurationVariable.Value = 0;
                OffF5ConfigurationVariable.Value = 0;
                OffF6ConfigurationVariable.Value = 0;
                OffF7ConfigurationVariable.Value = 0;
                OffF8ConfigurationVariable.Value = 0;
                OffF9ConfigurationVariable.Value = 0;
                OffF10ConfigurationVariable.Value = 0;
                OffF11ConfigurationVariable.Value = 0;
                OffF12ConfigurationVariable.Value = 0;
                OffF13ConfigurationVariable.Value = 0;
                OffF14ConfigurationVariable.Value = 0;
                OffF15ConfigurationVariable.Value = 0;
                OffF16ConfigurationVariable.Value = 0;
                OffF17ConfigurationVariable.Value = 0;
                OffF18ConfigurationVariable.Value = 0;
                OffF19ConfigurationVariable.Value = 0;
                OffF20ConfigurationVariable.Value = 0;
                OffF21ConfigurationVariable.Value = 0;
                OffF22ConfigurationVariable.Value = 0;
                OffF23ConfigurationVariable.Value = 0;
                OffF24ConfigurationVariable.Value = 0;
                OffF25ConfigurationVariable.Value = 0;
                OffF26ConfigurationVariable.Value = 0;
                OffF27ConfigurationVariable.Value = 0;
                OffF28ConfigurationVariable.Value = 0;
                // Output columns of the line; these are cleared here but never touched by
                // ToggleFunctionKey.
                OutAUX1ConfigurationVariable.Value = 0;
                OutAUX2ConfigurationVariable.Value = 0;
                OutAUX3ConfigurationVariable.Value = 0;
                OutAUX4ConfigurationVariable.Value = 0;
                OutAUX5ConfigurationVariable.Value = 0;
                OutAUX6ConfigurationVariable.Value = 0;
                OutAUX7ConfigurationVariable.Value = 0;
                OutAUX8ConfigurationVariable.Value = 0;
                OutAUX0_FRONTConfigurationVariable.Value = 0;
                OutAUX0_REARConfigurationVariable.Value = 0;
                OutSUSICLKConfigurationVariable.Value = 0;
                OutSUSIDATAConfigurationVariable.Value = 0;
                OutABV1ConfigurationVariable.Value = 0;
                OutABV2ConfigurationVariable.Value = 0;
                OutABV3ConfigurationVariable.Value = 0;
                OutStagingConfigurationVariable.Value = 0;
                OutAUX0_P2ConfigurationVariable.Value = 0;
                OutAUX1_P2ConfigurationVariable.Value = 0;
                OutAUX2_P2ConfigurationVariable.Value = 0;
                OutAUX3_P2ConfigurationVariable.Value = 0;
                OutAUX4_P2ConfigurationVariable.Value = 0;
                OutAUX5_P2ConfigurationVariable.Value = 0;
                OutAUX6_P2ConfigurationVariable.Value = 0;
                OutAUX7_P2ConfigurationVariable.Value = 0;
                OutCROSSConfigurationVariable.Value = 0;
                OutSUSIF22ConfigurationVariable.Value = 0;
                OutSUSIF23ConfigurationVariable.Value = 0;
                OutSUSIF24ConfigurationVariable.Value = 0;
                OutSUSIF25ConfigurationVariable.Value = 0;
                OutSUSIF26ConfigurationVariable.Value = 0;
                OutSUSIF27ConfigurationVariable.Value = 0;
                OutSUSIF28ConfigurationVariable.Value = 0;
            }

            /// <summary>
            /// Moves a mark between two keys, first among the On variables, then among the Off
            /// variables. A key counts as marked only when its effective value is exactly 1, so a
            /// value such as 2 counts as unmarked. If exactly one key is marked, the mark moves to
            /// the other; if both or neither are, nothing changes. Example: OnF3 = 1 and OnF7 = 0
            /// (or null with a default of 0); calling it with F3 and F7 leaves OnF3 = 0 and OnF7 =
            /// 1.
            /// </summary>
            public bool ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2)
            {
                // Reset again before the Off pass, because the On pass may have set them.
                bool isFunctionKey1 = false;
                bool isFunctionKey2 = false;

                /* On */
                try
                {
                    // The property is looked up on the runtime type by name. A key number with no
                    // matching property, such as 29, makes GetProperty return null and GetValue
                    // throw, which the catch absorbs. Both lookups happen before any write, so a
                    // failed lookup leaves the block with no changes.
                    BrilaTor.Models.Decoders.ConfigurationVariable functionKey1ConfigurationVariable = GetType().GetProperty(string.Format("OnF{0}ConfigurationVariable", functionKey1.Number)).GetValue(this) as BrilaTor.Models.Decoders.ConfigurationVariable;
                    // A null Value falls back to DefaultValue, so an unchanged variable is judged
                    // by its default.
                    if ((functionKey1ConfigurationVariable.Value ?? functionKey1ConfigurationVariable.DefaultValue) == 1)
                        isFunctionKey1 = true;
                    BrilaTor.Models.Decoders.ConfigurationVariable functionKey2ConfigurationVariable = GetType().GetProperty(string.Format("OnF{0}ConfigurationVariable", functionKey2.Number)).GetValue(this) as BrilaTor.Models.Decoders.ConfigurationVariable;
                    if ((functionKey2ConfigurationVariable.Value ?? functionKey2ConfigurationVariable.DefaultValue) == 1)
                        isFunctionKey2 = true;
                    // Only the one-marked cases swap. Two marked keys stay as they are, so the two
                    // keys are never both cleared.
                    if (isFunctionKey1 && !isFunctionKey2)
                    {
                        // Writes Value explicitly, so a variable that only had a default now
                        // carries a stored value.
                        functionKey1ConfigurationVariable.Value = 0;
                        functionKey2ConfigurationVariable.Value = 1;
                    }
                    else if (!isFunctionKey1 && isFunctionKey2)
                    {
                        // Mirror case: the mark moves from key2 back to key1.
                        functionKey1ConfigurationVariable.Value = 1;
                        functionKey2ConfigurationVariable.Value = 0;
                    }
                }
                catch (Exception)
                {

                }
                
                /* Off */
                try
                {
                    // The Off pass runs even when the On pass threw, because each pass has its own
                    // try/catch. The two passes are decided separately, so On may swap while Off
                    // does not.
                    isFunctionKey1 = false;
                    isFunctionKey2 = false;
                    // Same lookup as the On pass, using the "OffF{n}" name pattern.
                    BrilaTor.Models.Decoders.ConfigurationVariable functionKey1ConfigurationVariable = GetType().GetProperty(string.Format("OffF{0}ConfigurationVariable", functionKey1.Number)).GetValue(this) as BrilaTor.Models.Decoders.ConfigurationVariable;
                    if ((functionKey1ConfigurationVariable.Value ?? functionKey1ConfigurationVariable.DefaultValue )== 1)
                        isFunctionKey1 = true;
                    BrilaTor.Models.Decoders.ConfigurationVariable functionKey2ConfigurationVariable = GetType().GetProperty(string.Format("OffF{0}ConfigurationVariable", functionKey2.Number)).GetValue(this) as BrilaTor.Models.Decoders.ConfigurationVariable;
                    if ((functionKey2ConfigurationVariable.Value ?? functionKey2ConfigurationVariable.DefaultValue )== 1)
                        isFunctionKey2 = true;
                    // Same exactly-one rule as the On pass, applied to the Off values.
                    if (isFunctionKey1 && !isFunctionKey2)
                    {
                        functionKey1ConfigurationVariable.Value = 0;
                        functionKey2ConfigurationVariable.Value = 1;
                    }
                    else if (!isFunctionKey1 && isFunctionKey2)
                    {
                        functionKey1ConfigurationVariable.Value = 1;
                        functionKey2ConfigurationVariable.Value = 0;
                    }
                }
                catch (Exception) { }

                // Returns true in every case, including when both passes failed. The result tells
                // the caller nothing about whether anything changed.
                return true;
            }
        }
        #endregion

        #region DrateViaDecoder4_1SoundFunctionMapping
        public partial class DrateViaDecoder4_1SoundFunctionMapping
        {
            /// <summary>
            /// Key passed to the constructor; kept by this instance.
            /// </summary>
            private IFunctionKey functionKey;

            /// <summary>
            /// Each slot property is set only in the constructor and stays null unless the decoder
            /// is a DrateViaDecoder4_1Sound. The names end in "ConfigurationVariable", which
            /// ToggleFunctionKey relies on to find them.
            /// </summary>
            public ConfigurationVariableSusi Soundslot01ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot02ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot03ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot04ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot05ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot06ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot07ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot08ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot09ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot10ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot11ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot12ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot13ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot14ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot15ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot16ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot17ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot18ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot19ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot20ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot21ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot22ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot23ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot24ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot25ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot26ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot27ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot28ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot29ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot30ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot31ConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi Soundslot32ConfigurationVariable { get; private set; }
            /// <summary>
            /// The two volume entries also end in "ConfigurationVariable", so ToggleFunctionKey
            /// swaps their key numbers together with the slots.
            /// </summary>
            public ConfigurationVariableSusi VolumeRegulationConfigurationVariable { get; private set; }
            public ConfigurationVariableSusi VolumeMuteConfigurationVariable { get; private set; }

            /// <summary>
            /// Stores the decoder and key, then fills the SUSI properties when the decoder type
            /// allows. For any other decoder the object holds only nulls, and ToggleFunctionKey
            /// becomes a no-op.
            /// </summary>
            public DrateViaDecoder4_1SoundFunctionMapping(ZendalixIntelliDrive decoder, IFunctionKey functionKey)
            {
                // Must come before the type test below, which reads Decoder.
                Decoder = decoder;
                this.functionKey = functionKey;

                // Nur bei Decoderversion 4.1 Sound
                if (Decoder is DrateViaDecoder4_1Sound)
                {
                    // The slots use a first argument of 8 and a second argument of 899 plus the
                    // slot number: slot 01 gets 900, slot 10 gets 909 and slot 32 gets 931. Keep
                    // that sequence when adding or moving slots.
                    Soundslot01ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 900);
                    Soundslot02ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 901);
                    Soundslot03ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 902);
                    Soundslot04ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 903);
                    Soundslot05ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 904);
                    Soundslot06ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 905);
                    Soundslot07ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 906);
                    Soundslot08ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 907);
                    Soundslot09ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 908);
                    Soundslot10ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 909);
                    Soundslot11ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 910);
                    Soundslot12ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 911);
                    Soundslot13ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 912);
                    Soundslot14ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 913);
                    Soundslot15ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 914);
                    Soundslot16ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 915);
                    Soundslot17ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 916);
                    Soundslot18ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 917);
                    Soundslot19ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 918);
                    Soundslot20ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 919);
                    Soundslot21ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 920);
                    Soundslot22ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 921);
                    Soundslot23ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 922);
                    Soundslot24ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 923);
                    Soundslot25ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 924);
                    Soundslot26ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 925);
                    Soundslot27ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 926);
                    Soundslot28ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 927);
                    Soundslot29ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 928);
                    Soundslot30ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 929);
                    Soundslot31ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 930);
                    Soundslot32ConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(8, 931);
                    // The volume entries use a first argument of 2. Their second arguments, 910
                    // and 911, repeat numbers the slots use with 8, so the first argument is what
                    // tells them apart.
                    VolumeRegulationConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(2, 910);
                    VolumeMuteConfigurationVariable = (Decoder as DrateViaDecoder4_1Sound).GetSusiConfigurationVariable(2, 911);
                }
            }

            /// <summary>
            /// Swaps two key numbers across all variables of this mapping. Every public property
            /// whose name ends in "ConfigurationVariable" is checked. One that holds key1's number
            /// gets key2's, and one that holds key2's gets key1's. Example: Soundslot05 = 3 and
            /// Soundslot09 = 7; calling it with F3 and F7 leaves Soundslot05 = 7 and Soundslot09 =
            /// 3. Each variable is changed on its own, so the order of GetProperties does not
            /// affect the result.
            /// </summary>
            public bool ToggleFunctionKey(PriteDor.Interfaces.Project.IFunctionKey functionKey1, PriteDor.Interfaces.Project.IFunctionKey functionKey2)
            {
                foreach (PropertyInfo property in GetType().GetProperties())
                {
                    if (property.Name.EndsWith("ConfigurationVariable"))
                    {
                        // The cast yields null for properties of another type, and the property
                        // itself is null on decoders that are not 4.1 Sound. Both cases are
                        // skipped below.
                        ConfigurationVariableSusi configurationVariableSusi = property.GetValue(this) as ConfigurationVariableSusi;
                        if (configurationVariableSusi != null)
                        {
                            // Compares the effective value (stored, else default) with the key
                            // number. A match that came from the default becomes an explicit
                            // stored value once it is written.
                            if ((configurationVariableSusi.Value ?? configurationVariableSusi.DefaultValue) == functionKey1.Number)
                            {
                                configurationVariableSusi.Value = functionKey2.Number;
                            }
                            else if ((configurationVariableSusi.Value ?? configurationVariableSusi.DefaultValue) == functionKey2.Number)
                            {
                                configurationVariableSusi.Value = functionKey1.Number;
                            }
                        }
                    }
                }

                // Always true. This method has no try/catch, so an exception, such as one from a
                // null key, reaches the caller, unlike the On/Off toggle above.
                return true;
            }
        }
        #endregion
    }
}
