/*
 * Keeps a set of configuration variables in step with the function key assigned to one sound
 * function mapping of the decoder. The FunctionKey setter compares the old key in the backing
 * field with the incoming one. It rewrites each of the 32 sound slot variables, plus the volume
 * regulation and volume mute variables, whose effective value (the explicit Value, or DefaultValue
 * when Value is null) matches the old key number or 254. Clearing the key writes 254, assigning a
 * key to an empty mapping replaces 254 with the key number, and changing keys moves matches from
 * the old number to the new one. The backing field is updated only after those writes, because
 * every comparison reads the old key through the getter.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Views;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic, IABC, IDC, IConstantBrakingDistance, IShuntingTango, IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, INotifyPropertyChanged, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        public partial class DrateViaDecoder4_1SoundFunctionMapping
        {
            /// <summary>
            /// The getter hands back the stored key, while the setter can change up to 34
            /// configuration variables. Setting null twice or setting a key with the same Number as
            /// the stored one returns before any variable is touched. In the equal-Number case the
            /// stored object is also kept, not replaced.
            /// </summary>
            public IFunctionKey FunctionKey
            {
                // Returns the backing field directly; the setter's branches read this getter as
                // FunctionKey, so during a set it still yields the previous key until the last
                // statement runs.
                get => functionKey;
                // One of four cases is chosen from whether the stored key and the incoming value
                // are null. Only the both-null case and the equal-number case leave before the
                // final field assignment.
                set
                {
                    // Both null: there is nothing to clear or assign, and returning here also
                    // skips the field write, which would only store null again.
                    if (value == null && functionKey == null) return;
                    // Removing a key: the stored key is non-null here because the both-null case
                    // has already returned, so FunctionKey.Number below reads a real key. Each
                    // variable whose effective value equals that number is set to 254, and
                    // variables pointing at other numbers are left alone.
                    if (value == null)
                    {
                        // Example with old key number 5: if Soundslot01 has Value null and
                        // DefaultValue 5, the effective value is 5, so Value becomes 254. If its
                        // Value is 3 it stays 3 even when DefaultValue is 5, since an explicit
                        // Value hides the default. The write turns a default-derived match into an
                        // explicit 254.
                        if ((Soundslot01ConfigurationVariable.Value ?? Soundslot01ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot01ConfigurationVariable.Value = 254;
                        // Each slot is tested on its own, so every slot bound to this key is
                        // cleared in one set, not just the first match.
                        if ((Soundslot02ConfigurationVariable.Value ?? Soundslot02ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot02ConfigurationVariable.Value = 254;
                        if ((Soundslot03ConfigurationVariable.Value ?? Soundslot03ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot03ConfigurationVariable.Value = 254;
                        if ((Soundslot04ConfigurationVariable.Value ?? Soundslot04ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot04ConfigurationVariable.Value = 254;
                        if ((Soundslot05ConfigurationVariable.Value ?? Soundslot05ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot05ConfigurationVariable.Value = 254;
                        if ((Soundslot06ConfigurationVariable.Value ?? Soundslot06ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot06ConfigurationVariable.Value = 254;
                        if ((Soundslot07ConfigurationVariable.Value ?? Soundslot07ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot07ConfigurationVariable.Value = 254;
                        if ((Soundslot08ConfigurationVariable.Value ?? Soundslot08ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot08ConfigurationVariable.Value = 254;
                        if ((Soundslot09ConfigurationVariable.Value ?? Soundslot09ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot09ConfigurationVariable.Value = 254;
                        if ((Soundslot10ConfigurationVariable.Value ?? Soundslot10ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot10ConfigurationVariable.Value = 254;
                        if ((Soundslot11ConfigurationVariable.Value ?? Soundslot11ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot11ConfigurationVariable.Value = 254;
                        if ((Soundslot12ConfigurationVariable.Value ?? Soundslot12ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot12ConfigurationVariable.Value = 254;
                        if ((Soundslot13ConfigurationVariable.Value ?? Soundslot13ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot13ConfigurationVariable.Value = 254;
                        if ((Soundslot14ConfigurationVariable.Value ?? Soundslot14ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot14ConfigurationVariable.Value = 254;
                        if ((Soundslot15ConfigurationVariable.Value ?? Soundslot15ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot15ConfigurationVariable.Value = 254;
                        if ((Soundslot16ConfigurationVariable.Value ?? Soundslot16ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot16ConfigurationVariable.Value = 254;
                        if ((Soundslot17ConfigurationVariable.Value ?? Soundslot17ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot17ConfigurationVariable.Value = 254;
                        if ((Soundslot18ConfigurationVariable.Value ?? Soundslot18ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot18ConfigurationVariable.Value = 254;
                        if ((Soundslot19ConfigurationVariable.Value ?? Soundslot19ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot19ConfigurationVariable.Value = 254;
                        if ((Soundslot20ConfigurationVariable.Value ?? Soundslot20ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot20ConfigurationVariable.Value = 254;
                        if ((Soundslot21ConfigurationVariable.Value ?? Soundslot21ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot21ConfigurationVariable.Value = 254;
                        if ((Soundslot22ConfigurationVariable.Value ?? Soundslot22ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot22ConfigurationVariable.Value = 254;
                        if ((Soundslot23ConfigurationVariable.Value ?? Soundslot23ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot23ConfigurationVariable.Value = 254;
                        if ((Soundslot24ConfigurationVariable.Value ?? Soundslot24ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot24ConfigurationVariable.Value = 254;
                        if ((Soundslot25ConfigurationVariable.Value ?? Soundslot25ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot25ConfigurationVariable.Value = 254;
                        if ((Soundslot26ConfigurationVariable.Value ?? Soundslot26ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot26ConfigurationVariable.Value = 254;
                        if ((Soundslot27ConfigurationVariable.Value ?? Soundslot27ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot27ConfigurationVariable.Value = 254;
                        if ((Soundslot28ConfigurationVariable.Value ?? Soundslot28ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot28ConfigurationVariable.Value = 254;
                        if ((Soundslot29ConfigurationVariable.Value ?? Soundslot29ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot29ConfigurationVariable.Value = 254;
                        if ((Soundslot30ConfigurationVariable.Value ?? Soundslot30ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot30ConfigurationVariable.Value = 254;
                        if ((Soundslot31ConfigurationVariable.Value ?? Soundslot31ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot31ConfigurationVariable.Value = 254;
                        if ((Soundslot32ConfigurationVariable.Value ?? Soundslot32ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot32ConfigurationVariable.Value = 254;

                        // The volume regulation and mute variables follow the same rule as the
                        // sound slots, so if either pointed at this key it is also set to 254 when
                        // the mapping's key is cleared.
                        if ((VolumeRegulationConfigurationVariable.Value ?? VolumeRegulationConfigurationVariable.DefaultValue) == FunctionKey.Number) VolumeRegulationConfigurationVariable.Value = 254;
                        // After this the mapping holds no key, and the 254 left in the matched
                        // variables is exactly what the assign branch below looks for when a key
                        // is set again.
                        if ((VolumeMuteConfigurationVariable.Value ?? VolumeMuteConfigurationVariable.DefaultValue) == FunctionKey.Number) VolumeMuteConfigurationVariable.Value = 254;
                    }
                    else if (functionKey == null)
                    {
                        // Assigning to an empty mapping: the stored key is null, so there is no
                        // old number to search for, and every variable whose effective value is
                        // 254 takes the new key number instead. The test is on the value alone, so
                        // it also picks up variables holding 254 for other reasons, such as their
                        // default. Example: new key number 7, Soundslot01 with Value null and
                        // DefaultValue 254 ends with Value 7.
                        if ((Soundslot01ConfigurationVariable.Value ?? Soundslot01ConfigurationVariable.DefaultValue) == 254) Soundslot01ConfigurationVariable.Value = value.Number;
                        // A slot whose effective value is anything other than 254, including the
                        // number of some other key, keeps that value.
                        if ((Soundslot02ConfigurationVariable.Value ?? Soundslot02ConfigurationVariable.DefaultValue) == 254) Soundslot02ConfigurationVariable.Value = value.Number;
                        if ((Soundslot03ConfigurationVariable.Value ?? Soundslot03ConfigurationVariable.DefaultValue) == 254) Soundslot03ConfigurationVariable.Value = value.Number;
                        if ((Soundslot04ConfigurationVariable.Value ?? Soundslot04ConfigurationVariable.DefaultValue) == 254) Soundslot04ConfigurationVariable.Value = value.Number;
                        if ((Soundslot05ConfigurationVariable.Value ?? Soundslot05ConfigurationVariable.DefaultValue) == 254) Soundslot05ConfigurationVariable.Value = value.Number;
                        if ((Soundslot06ConfigurationVariable.Value ?? Soundslot06ConfigurationVariable.DefaultValue) == 254) Soundslot06ConfigurationVariable.Value = value.Number;
                        if ((Soundslot07ConfigurationVariable.Value ?? Soundslot07ConfigurationVariable.DefaultValue) == 254) Soundslot07ConfigurationVariable.Value = value.Number;
                        if ((Soundslot08ConfigurationVariable.Value ?? Soundslot08ConfigurationVariable.DefaultValue) == 254) Soundslot08ConfigurationVariable.Value = value.Number;
                        if ((Soundslot09ConfigurationVariable.Value ?? Soundslot09ConfigurationVariable.DefaultValue) == 254) Soundslot09ConfigurationVariable.Value = value.Number;
                        if ((Soundslot10ConfigurationVariable.Value ?? Soundslot10ConfigurationVariable.DefaultValue) == 254) Soundslot10ConfigurationVariable.Value = value.Number;
                        if ((Soundslot11ConfigurationVariable.Value ?? Soundslot11ConfigurationVariable.DefaultValue) == 254) Soundslot11ConfigurationVariable.Value = value.Number;
                        if ((Soundslot12ConfigurationVariable.Value ?? Soundslot12ConfigurationVariable.DefaultValue) == 254) Soundslot12ConfigurationVariable.Value = value.Number;
                        if ((Soundslot13ConfigurationVariable.Value ?? Soundslot13ConfigurationVariable.DefaultValue) == 254) Soundslot13ConfigurationVariable.Value = value.Number;
                        if ((Soundslot14ConfigurationVariable.Value ?? Soundslot14ConfigurationVariable.DefaultValue) == 254) Soundslot14ConfigurationVariable.Value = value.Number;
                        if ((Soundslot15ConfigurationVariable.Value ?? Soundslot15ConfigurationVariable.DefaultValue) == 254) Soundslot15ConfigurationVariable.Value = value.Number;
                        if ((Soundslot16ConfigurationVariable.Value ?? Soundslot16ConfigurationVariable.DefaultValue) == 254) Soundslot16ConfigurationVariable.Value = value.Number;
                        if ((Soundslot17ConfigurationVariable.Value ?? Soundslot17ConfigurationVariable.DefaultValue) == 254) Soundslot17ConfigurationVariable.Value = value.Number;
                        if ((Soundslot18ConfigurationVariable.Value ?? Soundslot18ConfigurationVariable.DefaultValue) == 254) Soundslot18ConfigurationVariable.Value = value.Number;
                        if ((Soundslot19ConfigurationVariable.Value ?? Soundslot19ConfigurationVariable.DefaultValue) == 254) Soundslot19ConfigurationVariable.Value = value.Number;
                        if ((Soundslot20ConfigurationVariable.Value ?? Soundslot20ConfigurationVariable.DefaultValue) == 254) Soundslot20ConfigurationVariable.Value = value.Number;
                        if ((Soundslot21ConfigurationVariable.Value ?? Soundslot21ConfigurationVariable.DefaultValue) == 254) Soundslot21ConfigurationVariable.Value = value.Number;
                        if ((Soundslot22ConfigurationVariable.Value ?? Soundslot22ConfigurationVariable.DefaultValue) == 254) Soundslot22ConfigurationVariable.Value = value.Number;
                        if ((Soundslot23ConfigurationVariable.Value ?? Soundslot23ConfigurationVariable.DefaultValue) == 254) Soundslot23ConfigurationVariable.Value = value.Number;
                        if ((Soundslot24ConfigurationVariable.Value ?? Soundslot24ConfigurationVariable.DefaultValue) == 254) Soundslot24ConfigurationVariable.Value = value.Number;
                        if ((Soundslot25ConfigurationVariable.Value ?? Soundslot25ConfigurationVariable.DefaultValue) == 254) Soundslot25ConfigurationVariable.Value = value.Number;
                        if ((Soundslot26ConfigurationVariable.Value ?? Soundslot26ConfigurationVariable.DefaultValue) == 254) Soundslot26ConfigurationVariable.Value = value.Number;
                        if ((Soundslot27ConfigurationVariable.Value ?? Soundslot27ConfigurationVariable.DefaultValue) == 254) Soundslot27ConfigurationVariable.Value = value.Number;
                        if ((Soundslot28ConfigurationVariable.Value ?? Soundslot28ConfigurationVariable.DefaultValue) == 254) Soundslot28ConfigurationVariable.Value = value.Number;
                        if ((Soundslot29ConfigurationVariable.Value ?? Soundslot29ConfigurationVariable.DefaultValue) == 254) Soundslot29ConfigurationVariable.Value = value.Number;
                        if ((Soundslot30ConfigurationVariable.Value ?? Soundslot30ConfigurationVariable.DefaultValue) == 254) Soundslot30ConfigurationVariable.Value = value.Number;
                        if ((Soundslot31ConfigurationVariable.Value ?? Soundslot31ConfigurationVariable.DefaultValue) == 254) Soundslot31ConfigurationVariable.Value = value.Number;
                        if ((Soundslot32ConfigurationVariable.Value ?? Soundslot32ConfigurationVariable.DefaultValue) == 254) Soundslot32ConfigurationVariable.Value = value.Number;

                        // Volume regulation and mute are filled in under the same 254 test, so a
                        // newly assigned key also takes over these two roles when they were at
                        // 254.
                        if ((VolumeRegulationConfigurationVariable.Value ?? VolumeRegulationConfigurationVariable.DefaultValue) == 254) VolumeRegulationConfigurationVariable.Value = value.Number;
                        // If this variable holds any number other than 254, it keeps that number
                        // even though the mapping now has a key.
                        if ((VolumeMuteConfigurationVariable.Value ?? VolumeMuteConfigurationVariable.DefaultValue) == 254) VolumeMuteConfigurationVariable.Value = value.Number;
                    }
                    else if (functionKey != null)
                    {
                        // Both keys present: the check compares Number, not object identity, so a
                        // different key object with the same number returns here. Nothing is
                        // rewritten and the new object is not stored; the field keeps the earlier
                        // instance.
                        if (functionKey.Number == value.Number) return;

                        // Moving to a new key: FunctionKey still returns the old key, so each
                        // variable whose effective value equals the old number is rewritten to the
                        // new number. Example: old 5, new 7; Soundslot05 with Value 5 becomes 7,
                        // and Soundslot06 with Value null and DefaultValue 5 becomes 7.
                        // Soundslot07 with Value 9 stays 9. No 254 is written in this branch.
                        if ((Soundslot01ConfigurationVariable.Value ?? Soundslot01ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot01ConfigurationVariable.Value = value.Number;
                        // A slot that already holds the new number is not touched. After the move,
                        // both the moved slots and that slot carry the same number.
                        if ((Soundslot02ConfigurationVariable.Value ?? Soundslot02ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot02ConfigurationVariable.Value = value.Number;
                        if ((Soundslot03ConfigurationVariable.Value ?? Soundslot03ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot03ConfigurationVariable.Value = value.Number;
                        if ((Soundslot04ConfigurationVariable.Value ?? Soundslot04ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot04ConfigurationVariable.Value = value.Number;
                        if ((Soundslot05ConfigurationVariable.Value ?? Soundslot05ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot05ConfigurationVariable.Value = value.Number;
                        if ((Soundslot06ConfigurationVariable.Value ?? Soundslot06ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot06ConfigurationVariable.Value = value.Number;
                        if ((Soundslot07ConfigurationVariable.Value ?? Soundslot07ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot07ConfigurationVariable.Value = value.Number;
                        if ((Soundslot08ConfigurationVariable.Value ?? Soundslot08ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot08ConfigurationVariable.Value = value.Number;
                        if ((Soundslot09ConfigurationVariable.Value ?? Soundslot09ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot09ConfigurationVariable.Value = value.Number;
                        if ((Soundslot10ConfigurationVariable.Value ?? Soundslot10ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot10ConfigurationVariable.Value = value.Number;
                        if ((Soundslot11ConfigurationVariable.Value ?? Soundslot11ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot11ConfigurationVariable.Value = value.Number;
                        if ((Soundslot12ConfigurationVariable.Value ?? Soundslot12ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot12ConfigurationVariable.Value = value.Number;
                        if ((Soundslot13ConfigurationVariable.Value ?? Soundslot13ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot13ConfigurationVariable.Value = value.Number;
                        if ((Soundslot14ConfigurationVariable.Value ?? Soundslot14ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot14ConfigurationVariable.Value = value.Number;
                        if ((Soundslot15ConfigurationVariable.Value ?? Soundslot15ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot15ConfigurationVariable.Value = value.Number;
                        // Each test reads only its own variable, so rewriting one slot cannot
                        // change whether a later slot matches; the result is the same in any
                        // order.
                        if ((Soundslot16ConfigurationVariable.Value ?? Soundslot16ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot16ConfigurationVariable.Value = value.Number;
                        if ((Soundslot17ConfigurationVariable.Value ?? Soundslot17ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot17ConfigurationVariable.Value = value.Number;
                        if ((Soundslot18ConfigurationVariable.Value ?? Soundslot18ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot18ConfigurationVariable.Value = value.Number;
                        if ((Soundslot19ConfigurationVariable.Value ?? Soundslot19ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot19ConfigurationVariable.Value = value.Number;
                        if ((Soundslot20ConfigurationVariable.Value ?? Soundslot20ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot20ConfigurationVariable.Value = value.Number;
                        if ((Soundslot21ConfigurationVariable.Value ?? Soundslot21ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot21ConfigurationVariable.Value = value.Number;
                        if ((Soundslot22ConfigurationVariable.Value ?? Soundslot22ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot22ConfigurationVariable.Value = value.Number;
                        if ((Soundslot23ConfigurationVariable.Value ?? Soundslot23ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot23ConfigurationVariable.Value = value.Number;
                        if ((Soundslot24ConfigurationVariable.Value ?? Soundslot24ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot24ConfigurationVariable.Value = value.Number;
                        if ((Soundslot25ConfigurationVariable.Value ?? Soundslot25ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot25ConfigurationVariable.Value = value.Number;
                        if ((Soundslot26ConfigurationVariable.Value ?? Soundslot26ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot26ConfigurationVariable.Value = value.Number;
                        if ((Soundslot27ConfigurationVariable.Value ?? Soundslot27ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot27ConfigurationVariable.Value = value.Number;
                        if ((Soundslot28ConfigurationVariable.Value ?? Soundslot28ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot28ConfigurationVariable.Value = value.Number;
                        if ((Soundslot29ConfigurationVariable.Value ?? Soundslot29ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot29ConfigurationVariable.Value = value.Number;
                        if ((Soundslot30ConfigurationVariable.Value ?? Soundslot30ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot30ConfigurationVariable.Value = value.Number;
                        if ((Soundslot31ConfigurationVariable.Value ?? Soundslot31ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot31ConfigurationVariable.Value = value.Number;
                        if ((Soundslot32ConfigurationVariable.Value ?? Soundslot32ConfigurationVariable.DefaultValue) == FunctionKey.Number) Soundslot32ConfigurationVariable.Value = value.Number;

                        // Volume regulation and mute move with the key in the same way, so any of
                        // them that pointed at the old number now point at the new one.
                        if ((VolumeRegulationConfigurationVariable.Value ?? VolumeRegulationConfigurationVariable.DefaultValue) == FunctionKey.Number) VolumeRegulationConfigurationVariable.Value = value.Number;
                        if ((VolumeMuteConfigurationVariable.Value ?? VolumeMuteConfigurationVariable.DefaultValue) == FunctionKey.Number) VolumeMuteConfigurationVariable.Value = value.Number;
                    }

                    // Stored last on purpose: every comparison above reads FunctionKey, which
                    // returns this field. Writing it first would compare against the new number,
                    // and the clear and move branches would look for the wrong value. This line is
                    // reached when a key is removed, when a key is assigned from null, and when
                    // the key moves to a different number.
                    functionKey = value;
                }
            }
        }
    }
}
