/*
 * Decides whether the function key of one sound function mapping entry of the ZendalixIntelliDrive
 * decoder is referenced by any sound setting. The nested mapping class keeps a reference to its
 * owning decoder and exposes IsUsed. IsUsed reads the effective number held by the volume
 * regulation variable, the volume mute variable and thirty-two sound slot configuration variables,
 * and compares each one with the key's number. A variable without a value is judged by its
 * default, so a key can count as used before anything has been written to the decoder. The
 * property assigns nothing itself and stops at the first match.
 */
using BrilaTor;
using BrilaTor.Exceptions;
using BrilaTor.Extensions;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.ViewModels;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using static System.Collections.Specialized.BitVector32;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IPID, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic, IABC, IDC, IConstantBrakingDistance, IShuntingTango, IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IDirectCurrent, IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, INotifyPropertyChanged, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        public partial class DrateViaDecoder4_1SoundFunctionMapping
        {
            /// <summary>
            /// Decoder instance that owns this mapping entry, exposed so callers can reach the
            /// decoder from the entry.
            /// </summary>
            public ZendalixIntelliDrive Decoder
            {
                get;
                // The private setter means only code inside this class can assign or change the
                // owner; outside callers can only read it.
                private set;
            }

            /// <summary>
            /// True when at least one of the thirty-four sound configuration variables resolves to
            /// the same number as this entry's function key. Callers can use it to tell whether the
            /// key already drives a sound or volume function.
            /// </summary>
            public bool IsUsed
            {
                get
                {
                    // Without a function key there is nothing to compare against, so the entry
                    // reports unused at once and reads none of the configuration variables.
                    if(FunctionKey == null)
                    {
                        return false;
                    }

                    // Each check uses the stored Value and falls back to DefaultValue only when
                    // Value is null. For example, if Value is null, DefaultValue is 5 and the key
                    // number is 5, the key counts as used. The comparison goes through Equals, so
                    // the result follows that method's equality rules for the two operands.
                    if ((VolumeRegulationConfigurationVariable.Value ?? VolumeRegulationConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        // Volume regulation is checked first; a match here skips reading all later
                        // variables.
                        return true;
                    }
                    // Volume mute is resolved the same way, with its value or else its default.
                    if ((VolumeMuteConfigurationVariable.Value ?? VolumeMuteConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    // The sound slots are checked in order from 1 up to 32, each with the same
                    // value-or-default rule. The order changes only how many variables are read,
                    // never the result, because any single match is enough.
                    if ((Soundslot01ConfigurationVariable.Value ?? Soundslot01ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        // A key assigned to slot 1 returns here, so slots 2 to 32 are not
                        // consulted.
                        return true;
                    }
                    if ((Soundslot02ConfigurationVariable.Value ?? Soundslot02ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot03ConfigurationVariable.Value ?? Soundslot03ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot04ConfigurationVariable.Value ?? Soundslot04ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot05ConfigurationVariable.Value ?? Soundslot05ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot06ConfigurationVariable.Value ?? Soundslot06ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot07ConfigurationVariable.Value ?? Soundslot07ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot08ConfigurationVariable.Value ?? Soundslot08ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    // Slot 9 follows the same rule: a slot whose stored value is null but whose
                    // default equals the key number still marks the key as used.
                    if ((Soundslot09ConfigurationVariable.Value ?? Soundslot09ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot10ConfigurationVariable.Value ?? Soundslot10ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot11ConfigurationVariable.Value ?? Soundslot11ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot12ConfigurationVariable.Value ?? Soundslot12ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot13ConfigurationVariable.Value ?? Soundslot13ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot14ConfigurationVariable.Value ?? Soundslot14ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot15ConfigurationVariable.Value ?? Soundslot15ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot16ConfigurationVariable.Value ?? Soundslot16ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    // Slot 17 is the first slot past the halfway point, and it is still reached
                    // only after the volume variables and slots 1 to 16 have all failed to match.
                    if ((Soundslot17ConfigurationVariable.Value ?? Soundslot17ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot18ConfigurationVariable.Value ?? Soundslot18ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot19ConfigurationVariable.Value ?? Soundslot19ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot20ConfigurationVariable.Value ?? Soundslot20ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot21ConfigurationVariable.Value ?? Soundslot21ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot22ConfigurationVariable.Value ?? Soundslot22ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot23ConfigurationVariable.Value ?? Soundslot23ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    // Slot 24 is reached only after every earlier variable has been read and found
                    // different from the key number.
                    if ((Soundslot24ConfigurationVariable.Value ?? Soundslot24ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot25ConfigurationVariable.Value ?? Soundslot25ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot26ConfigurationVariable.Value ?? Soundslot26ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot27ConfigurationVariable.Value ?? Soundslot27ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot28ConfigurationVariable.Value ?? Soundslot28ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot29ConfigurationVariable.Value ?? Soundslot29ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    if ((Soundslot30ConfigurationVariable.Value ?? Soundslot30ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    // Slot 31 is the last slot handled by an early return; only slot 32 remains
                    // after it.
                    if ((Soundslot31ConfigurationVariable.Value ?? Soundslot31ConfigurationVariable.DefaultValue).Equals(functionKey.Number))
                    {
                        return true;
                    }
                    // The result of the slot 32 comparison is returned directly, so false comes
                    // back only when none of the thirty-four variables matched the key number.
                    return (Soundslot32ConfigurationVariable.Value ?? Soundslot32ConfigurationVariable.DefaultValue).Equals(functionKey.Number);
                }
            }
        }
    }
}
