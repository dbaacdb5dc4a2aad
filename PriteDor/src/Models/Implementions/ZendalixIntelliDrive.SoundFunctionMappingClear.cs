/*
 * Unassigns function-key bindings stored in a sound function mapping's configuration variables,
 * and reports which volume bindings point at the current key. Clear walks thirty-two sound slot
 * variables plus the volume regulation and volume mute variables. For each one it reads the
 * effective value, which is Value when set and DefaultValue otherwise, and writes 255 into any
 * that equal FunctionKey.Number or 254. OutsLogicalCv reads the same FunctionKey and the two
 * volume variables but only collects matches, wrapping each in a new ConfigurationVariable and
 * returning them as an array. While FunctionKey is null, Clear changes no value and OutsLogicalCv
 * returns an empty array.
 */
using PriteDor.Interfaces;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, PriteDor.Interfaces.Project.Protocol.IDirectCurrent, PriteDor.Interfaces.Project.Protocol.IRailcom, PriteDor.Interfaces.Project.Protocol.IMfx, PriteDor.Interfaces.Project.Protocol.ISelectrix, PriteDor.Interfaces.Project.Protocol.IMM, PriteDor.Interfaces.Project.IFunctionKeys, PriteDor.Interfaces.Project.IFunctionKeyManipulation, PriteDor.Interfaces.Project.IIntellimatic, PriteDor.Interfaces.Project.BrakeControl.IABC, PriteDor.Interfaces.Project.BrakeControl.IDC, PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance, PriteDor.Interfaces.Project.BrakeControl.IShuntingTango, PriteDor.Interfaces.Project.IConnectors, PriteDor.Interfaces.Project.Effects.IAdvancedConnectorSettings, PriteDor.Interfaces.Project.Effects.IBlinkGenerator1, PriteDor.Interfaces.Project.Effects.IFade, PriteDor.Interfaces.Project.Effects.IEnergySavingLamp, PriteDor.Interfaces.Project.Effects.INeonLight, PriteDor.Interfaces.Project.Effects.IFireboxesFlicker, PriteDor.Interfaces.Project.IExtendedBlinkGenerators, PriteDor.Interfaces.Project.Effects.ICoupling, PriteDor.Interfaces.Project.Effects.ISmokeUnit, PriteDor.Interfaces.Project.Effects.IServo1, PriteDor.Interfaces.Project.Effects.IServo2, PriteDor.Interfaces.Project.MotorControlTheory.IBaseControlTheory, PriteDor.Interfaces.Project.MotorControlTheory.IDynamicPeriode, PriteDor.Interfaces.Project.MotorControlTheory.IAnalog, PriteDor.Interfaces.Project.MotorControlTheory.ISX, PriteDor.Interfaces.Project.MotorControlTheory.IPID, PriteDor.Interfaces.Project.IEngineDirectCurrent, PriteDor.Interfaces.Project.ILissy, PriteDor.Interfaces.Project.IFunctionMappings, PriteDor.Interfaces.Project.IErrorLog, PriteDor.Interfaces.CommandStation.IDecoderDetail, PriteDor.Interfaces.Project.IPowerManagement, System.ComponentModel.INotifyPropertyChanged, PriteDor.Interfaces.Project.ISimulation, PriteDor.Interfaces.Project.IReset, PriteDor.Interfaces.Project.IEngineSpeedRate2, PriteDor.Interfaces.Project.IEngineSpeedRate3
    {
        public partial class DrateViaDecoder4_1SoundFunctionMapping
        {
            /// <summary>
            /// Each block reads and writes only its own variable, so the thirty-four blocks are
            /// independent and their order does not matter. Several slots bound to the same key are
            /// all cleared in one call. A second call can at most write the same 255 values again,
            /// so repeated calls leave the same result.
            /// </summary>
            public void Clear()
            {
                // Without a key there is no number to compare, so the whole method does nothing.
                // The 254 cleanup below is skipped as well, even though that condition does not
                // use the key.
                if (FunctionKey != null)
                {
                    // The effective value is Value when it is non-null and DefaultValue otherwise.
                    // For example, with FunctionKey.Number 3, Value null and DefaultValue 3, the
                    // effective value is 3 and the test matches. Value then becomes 255, which
                    // from then on takes precedence over the default. With Value 7 and
                    // DefaultValue 3, nothing changes, because only the explicit 7 is compared.
                    if ((Soundslot01ConfigurationVariable.Value ?? Soundslot01ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot01ConfigurationVariable.Value ?? Soundslot01ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot01ConfigurationVariable.Value = 255;

                    // The second condition clears a slot holding 254 whatever the key is. A Clear
                    // issued for any non-null key therefore also sweeps out every 254 entry it
                    // meets.
                    if ((Soundslot02ConfigurationVariable.Value ?? Soundslot02ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot02ConfigurationVariable.Value ?? Soundslot02ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot02ConfigurationVariable.Value = 255;

                    // Only Value is ever written; DefaultValue is read for the comparison but
                    // stays unchanged. If Value were later set back to null, the effective value
                    // would fall back to the default binding again.
                    if ((Soundslot03ConfigurationVariable.Value ?? Soundslot03ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot03ConfigurationVariable.Value ?? Soundslot03ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot03ConfigurationVariable.Value = 255;

                    if ((Soundslot04ConfigurationVariable.Value ?? Soundslot04ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot04ConfigurationVariable.Value ?? Soundslot04ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot04ConfigurationVariable.Value = 255;

                    if ((Soundslot05ConfigurationVariable.Value ?? Soundslot05ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot05ConfigurationVariable.Value ?? Soundslot05ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot05ConfigurationVariable.Value = 255;

                    if ((Soundslot06ConfigurationVariable.Value ?? Soundslot06ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot06ConfigurationVariable.Value ?? Soundslot06ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot06ConfigurationVariable.Value = 255;

                    if ((Soundslot07ConfigurationVariable.Value ?? Soundslot07ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot07ConfigurationVariable.Value ?? Soundslot07ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot07ConfigurationVariable.Value = 255;

                    if ((Soundslot08ConfigurationVariable.Value ?? Soundslot08ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot08ConfigurationVariable.Value ?? Soundslot08ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot08ConfigurationVariable.Value = 255;

                    if ((Soundslot09ConfigurationVariable.Value ?? Soundslot09ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot09ConfigurationVariable.Value ?? Soundslot09ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot09ConfigurationVariable.Value = 255;

                    if ((Soundslot10ConfigurationVariable.Value ?? Soundslot10ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot10ConfigurationVariable.Value ?? Soundslot10ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot10ConfigurationVariable.Value = 255;

                    if ((Soundslot11ConfigurationVariable.Value ?? Soundslot11ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot11ConfigurationVariable.Value ?? Soundslot11ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot11ConfigurationVariable.Value = 255;

                    if ((Soundslot12ConfigurationVariable.Value ?? Soundslot12ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot12ConfigurationVariable.Value ?? Soundslot12ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot12ConfigurationVariable.Value = 255;

                    if ((Soundslot13ConfigurationVariable.Value ?? Soundslot13ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot13ConfigurationVariable.Value ?? Soundslot13ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot13ConfigurationVariable.Value = 255;

                    if ((Soundslot14ConfigurationVariable.Value ?? Soundslot14ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot14ConfigurationVariable.Value ?? Soundslot14ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot14ConfigurationVariable.Value = 255;

                    if ((Soundslot15ConfigurationVariable.Value ?? Soundslot15ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot15ConfigurationVariable.Value ?? Soundslot15ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot15ConfigurationVariable.Value = 255;

                    // Slots 1 through 32 share one pattern and differ only in which variable is
                    // read and written. Changing the clearing rule means editing every block,
                    // including the two volume blocks that follow.
                    if ((Soundslot16ConfigurationVariable.Value ?? Soundslot16ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot16ConfigurationVariable.Value ?? Soundslot16ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot16ConfigurationVariable.Value = 255;

                    if ((Soundslot17ConfigurationVariable.Value ?? Soundslot17ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot17ConfigurationVariable.Value ?? Soundslot17ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot17ConfigurationVariable.Value = 255;

                    if ((Soundslot18ConfigurationVariable.Value ?? Soundslot18ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot18ConfigurationVariable.Value ?? Soundslot18ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot18ConfigurationVariable.Value = 255;

                    if ((Soundslot19ConfigurationVariable.Value ?? Soundslot19ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot19ConfigurationVariable.Value ?? Soundslot19ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot19ConfigurationVariable.Value = 255;

                    if ((Soundslot20ConfigurationVariable.Value ?? Soundslot20ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot20ConfigurationVariable.Value ?? Soundslot20ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot20ConfigurationVariable.Value = 255;

                    if ((Soundslot21ConfigurationVariable.Value ?? Soundslot21ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot21ConfigurationVariable.Value ?? Soundslot21ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot21ConfigurationVariable.Value = 255;

                    if ((Soundslot22ConfigurationVariable.Value ?? Soundslot22ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot22ConfigurationVariable.Value ?? Soundslot22ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot22ConfigurationVariable.Value = 255;

                    if ((Soundslot23ConfigurationVariable.Value ?? Soundslot23ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot23ConfigurationVariable.Value ?? Soundslot23ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot23ConfigurationVariable.Value = 255;

                    if ((Soundslot24ConfigurationVariable.Value ?? Soundslot24ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot24ConfigurationVariable.Value ?? Soundslot24ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot24ConfigurationVariable.Value = 255;

                    if ((Soundslot25ConfigurationVariable.Value ?? Soundslot25ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot25ConfigurationVariable.Value ?? Soundslot25ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot25ConfigurationVariable.Value = 255;

                    if ((Soundslot26ConfigurationVariable.Value ?? Soundslot26ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot26ConfigurationVariable.Value ?? Soundslot26ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot26ConfigurationVariable.Value = 255;

                    if ((Soundslot27ConfigurationVariable.Value ?? Soundslot27ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot27ConfigurationVariable.Value ?? Soundslot27ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot27ConfigurationVariable.Value = 255;

                    if ((Soundslot28ConfigurationVariable.Value ?? Soundslot28ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot28ConfigurationVariable.Value ?? Soundslot28ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot28ConfigurationVariable.Value = 255;

                    if ((Soundslot29ConfigurationVariable.Value ?? Soundslot29ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot29ConfigurationVariable.Value ?? Soundslot29ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot29ConfigurationVariable.Value = 255;

                    if ((Soundslot30ConfigurationVariable.Value ?? Soundslot30ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot30ConfigurationVariable.Value ?? Soundslot30ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot30ConfigurationVariable.Value = 255;

                    if ((Soundslot31ConfigurationVariable.Value ?? Soundslot31ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot31ConfigurationVariable.Value ?? Soundslot31ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot31ConfigurationVariable.Value = 255;

                    // This is the last sound slot. The same key may also drive volume regulation
                    // or mute, which the two blocks after it handle with the identical rule.
                    if ((Soundslot32ConfigurationVariable.Value ?? Soundslot32ConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (Soundslot32ConfigurationVariable.Value ?? Soundslot32ConfigurationVariable.DefaultValue).Equals(254))
                        Soundslot32ConfigurationVariable.Value = 255;

                    // Clear resets the volume regulation binding on either a key match or 254.
                    // OutsLogicalCv below reports it only on a FunctionKey.Number match, so a
                    // variable holding 254 is cleared here yet never listed there.
                    if ((VolumeRegulationConfigurationVariable.Value ?? VolumeRegulationConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (VolumeRegulationConfigurationVariable.Value ?? VolumeRegulationConfigurationVariable.DefaultValue).Equals(254))
                        VolumeRegulationConfigurationVariable.Value = 255;

                    // Mute is the final check. Afterwards, every variable that matched the key or
                    // 254 holds 255, and the rest keep their previous Value, including null.
                    if ((VolumeMuteConfigurationVariable.Value ?? VolumeMuteConfigurationVariable.DefaultValue).Equals(FunctionKey.Number) ||
                        (VolumeMuteConfigurationVariable.Value ?? VolumeMuteConfigurationVariable.DefaultValue).Equals(254))
                        VolumeMuteConfigurationVariable.Value = 255;
                }
            }

            /// <summary>
            /// This read-only property is recomputed on each access. It inspects only the two
            /// volume variables, never the sound slots, and ToArray hands the caller a new array
            /// rather than the internal list.
            /// </summary>
            public ConfigurationVariable[] OutsLogicalCv
            {
                get
                {
                    // The list starts empty, so a null FunctionKey or no match yields a
                    // zero-length array rather than null.
                    var cv = new List<ConfigurationVariable>();
                    // This test guards the FunctionKey.Number reads below and mirrors the guard in
                    // Clear.
                    if (FunctionKey != null)
                    {
                        // This uses the same Value-or-DefaultValue fallback as Clear, so a default
                        // binding to the key counts as a match. For example, with Value null,
                        // DefaultValue 4 and FunctionKey.Number 4, the regulation entry is added.
                        if ((VolumeRegulationConfigurationVariable.Value ?? VolumeRegulationConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            // A new ConfigurationVariable is built from the matched variable with
                            // a true argument, rather than adding the matched instance itself.
                            // What that argument selects is decided by the constructor.
                            cv.Add(new ConfigurationVariable(VolumeRegulationConfigurationVariable, true));
                        }

                        // This is checked independently of the regulation test. When both
                        // variables point at the key, the result holds two entries, regulation
                        // first and then mute.
                        if ((VolumeMuteConfigurationVariable.Value ?? VolumeMuteConfigurationVariable.DefaultValue).Equals(FunctionKey.Number))
                        {
                            cv.Add(new ConfigurationVariable(VolumeMuteConfigurationVariable, true));
                        }
                    }
                    // The array length is 0, 1 or 2, and its entries follow the order in which the
                    // checks ran.
                    return cv.ToArray();
                }
            }
        }
    }
}
