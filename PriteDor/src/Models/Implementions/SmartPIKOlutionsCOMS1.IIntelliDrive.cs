/*
 * Describes one function-mapping entry of the decoder: which function keys must be on or off, and
 * which driving and direction conditions apply, before which physical, logical or sound-slot
 * outputs are switched. The entry's current state (Ons, Offs, Driving, Direction and the output
 * collections) comes from the other parts of the partial class. The getters here compute the
 * choices open to that state from the decoder model's connector features and its sound
 * configuration. They also turn the state into lists of configuration variables taken from the
 * complex mapping line, the loco mapping lines and the sound mapping line, but only from lines
 * that exist and report IsUsed. CompareTo orders entries by a bitmask of their conditions, Clear
 * resets an entry, and the nested collection types turn their contents into arrays.
 */
using System.Collections.Generic;
using System.Text;
using BrilaTor.Models.Abstracts;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.Services;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder,
        IDirectCurrent,
        IRailcom,
        IMfx,
        ISelectrix,
        IMM,
        IFunctionKeys,
        IFunctionKeyManipulation,
        IIntellimatic,
        IABC,
        IDC,
        IConstantBrakingDistance,
        IShuntingTango,
        IConnectors,
        IAdvancedConnectorSettings,
        IBlinkGenerator1,
        IFade,
        IEnergySavingLamp,
        INeonLight,
        IFireboxesFlicker,
        IExtendedBlinkGenerators,
        ICoupling,
        ISmokeUnit,
        IServo1,
        IServo2,
        IBaseControlTheory,
        IDynamicPeriode,
        IAnalog,
        ISX,
        IPID,
        IEngineDirectCurrent,
        ILissy,
        IFunctionMappings,
        IErrorLog,
        IDecoderDetail,
        IPowerManagement,
        INotifyPropertyChanged,
        ISimulation,
        IReset,
        IEngineSpeedRate2,
        IEngineSpeedRate3
    {



        public partial class ZendalixIntelliDriveFunctionComplexMapping : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            /// <summary>
            /// Builds, on each read, the logical outputs this entry may switch, given its current
            /// on-keys, off-keys and conditions and the decoder's features.
            /// </summary>
            public eConnectorName[] PossibleOutsLogical
            {
                get
                {
                    // With no on-key the entry has no trigger, so it offers no outputs at all and
                    // returns an empty array rather than null.
                    if (Ons.Count == 0) return new eConnectorName[0];
                    var result = new List<eConnectorName>();

                    // These six logical outputs are offered to every entry that has at least one
                    // on-key, whatever the decoder model is.
                    result.AddRange(
                        new []
                        {
                            eConnectorLogical.ABV1,
                            eConnectorLogical.ABV2,
                            eConnectorLogical.ABV3,
                            eConnectorLogical.Staging,
                            eConnectorLogical.CROSS,
                            eConnectorLogical.AUX0_P2,
                        }
                        );

                    // Each auxiliary logical output is offered only when the decoder model reports
                    // the matching connector feature. A model with A1 and A3 only adds AUX1_P2 and
                    // AUX3_P2, in that order, after the six fixed entries.
                    if (Decoder.Decoder.Model.HasFeatureConnectorA1) result.Add(eConnectorLogical.AUX1_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA2) result.Add(eConnectorLogical.AUX2_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA3) result.Add(eConnectorLogical.AUX3_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA4) result.Add(eConnectorLogical.AUX4_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA5) result.Add(eConnectorLogical.AUX5_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA6) result.Add(eConnectorLogical.AUX6_P2);
                    if (Decoder.Decoder.Model.HasFeatureConnectorA7) result.Add(eConnectorLogical.AUX7_P2);

                    // The sound-related outputs need the simplest trigger: exactly one on-key, no
                    // off-keys, and neither a driving nor a direction condition. Any extra
                    // condition leaves only the outputs gathered above.
                    if (Ons.Count == 1 && Offs.Count == 0)
                    {
                        if (!Driving.HasValue)
                        {
                            if (!Direction.HasValue)
                            {
                                // Mute and volume control are offered only when the decoder is the
                                // sound type and reports HasSound. Any other decoder, or one
                                // without sound, skips this block.
                                if (Decoder is DrateViaDecoder4_1Sound && (Decoder as DrateViaDecoder4_1Sound).HasSound)
                                {
                                    //Mute
                                    if ((Decoder as DrateViaDecoder4_1Sound).FunctionKeyForSoundFader == null)
                                    {
                                        // No key has been given the sound-fader role yet, so any
                                        // single on-key may take Mute.
                                        result.Add(eConnectorLogical.Mute);
                                    }
                                    else if ((Decoder as DrateViaDecoder4_1Sound).FunctionKeyForSoundFader.Number.Equals(Ons[0].Number))
                                    {
                                        // A key already holds the fader role, so Mute is offered
                                        // only to the entry that uses that same key. With the
                                        // fader on key 8, an entry whose on-key is 8 gets Mute and
                                        // one with on-key 5 does not.
                                        result.Add(eConnectorLogical.Mute);
                                    }

                                    //Lautstärkeregelung
                                    if ((Decoder as DrateViaDecoder4_1Sound).FunctionKeyForVolumeControl == null)
                                    {
                                        // Volume control follows the same rule as Mute, but checks
                                        // the key given the volume-control role.
                                        result.Add(eConnectorLogical.VolumeControl);
                                    }
                                    else if ((Decoder as DrateViaDecoder4_1Sound).FunctionKeyForVolumeControl.Number.Equals(Ons[0].Number))
                                    {
                                        // This offers volume control again only to the entry whose
                                        // single on-key matches the key already given the
                                        // volume-control role.
                                        result.Add(eConnectorLogical.VolumeControl);
                                    }
                                }
                            }
                        }
                    }

                    return result.ToArray();
                }
            }

            /// <summary>
            /// Lists the sound slots this entry may trigger. It returns null, not an empty array,
            /// when the entry does not qualify or no slot fits, so callers must check for null.
            /// </summary>
            public Interfaces.Project.Sound.ISoundslot[] PossibleOutsSound
            {
                get
                {
                    // Sound slots need the same simple trigger as Mute: a sound decoder with
                    // HasSound, exactly one on-key and no off-keys.
                    if ((Decoder is DrateViaDecoder4_1Sound) 
                        && (Decoder as DrateViaDecoder4_1Sound).HasSound 
                        && Ons.Count == 1 
                        && Offs.Count == 0)
                    {
                        if (!Driving.HasValue)
                        {
                            if (!Direction.HasValue)
                            {
                                var tmp = new List<Interfaces.Project.Sound.ISoundslot>();

                                foreach (var soundslot in (Decoder as DrateViaDecoder4_1Sound).GetSoundslots())
                                {
                                    // A slot fits if it has no function assigned yet, or if its
                                    // function equals this entry's single on-key. This stops a
                                    // slot that is already bound to another key from being offered
                                    // here.
                                    if (((DrateViaDecoder4_1Sound.Soundslot)soundslot).Function == null ||
                                        (((DrateViaDecoder4_1Sound.Soundslot)soundslot).Function != null &&
                                         ((DrateViaDecoder4_1Sound.Soundslot)soundslot).Function == Ons[0].Number))
                                    {
                                        tmp.Add(soundslot);
                                    }
                                }

                                // This returns only when at least one slot fits. Otherwise control
                                // falls through to the null return below.
                                if (tmp.Count > 0) return tmp.ToArray();
                            }
                        }
                    }

                    return null;
                }
            }

            /// <summary>
            /// Function: Turn On
            /// </summary>
            public ConfigurationVariable[] OnsCv
            {
                // Gathers the configuration variables for the on-keys of every mapping line that
                // belongs to this entry.
                get
                {
                    var result = new List<ConfigurationVariable>();

                    // The complex mapping line contributes only when it exists and is marked as
                    // used. Its variables come first, before those of the loco lines.
                    if (FunctionComplexMappingLine != null && FunctionComplexMappingLine.IsUsed)
                    {
                        result.AddRange(FunctionComplexMappingLine.OnsCv);
                    }

                    // Every loco mapping line adds its on-key variables in list order. An entry
                    // with no used complex line and no loco lines returns an empty array.
                    for (var i = 0; i < LocoMappingLines.Count; i++)
                    {
                        result.AddRange(LocoMappingLines[i].OnsCv);
                    }

                    return result.ToArray();
                }
            }

            /// <summary>
            /// Function: Turn Off
            /// </summary>
            public bool HasOffs  => 
                (FunctionSoundMappingLine == null || !FunctionSoundMappingLine.IsUsed);

            /// <summary>
            /// Mirrors OnsCv for the off-keys: first the used complex line, then each loco mapping
            /// line in order.
            /// </summary>
            public ConfigurationVariable[] OffsCv
            {
                get
                {
                    var result = new List<ConfigurationVariable>();

                    if (FunctionComplexMappingLine != null && FunctionComplexMappingLine.IsUsed)
                    {
                        result.AddRange(FunctionComplexMappingLine.OffsCv);
                    }

                    for (var i = 0; i < LocoMappingLines.Count; i++)
                    {
                        result.AddRange(LocoMappingLines[i].OffsCv);
                    }

                    return result.ToArray();
                }
            }

            /// <summary>
            /// Function: Driving
            /// </summary>
            public bool HasDriving => (FunctionSoundMappingLine == null || !FunctionSoundMappingLine.IsUsed) && (LocoMappingLines.Count == 0);
            /// <summary>
            /// Only the complex mapping line carries a driving condition, so the loco lines add
            /// nothing here. The result is empty when that line is missing or unused.
            /// </summary>
            public ConfigurationVariable[] DrivingCv
            {
                get
                {
                    var result = new List<ConfigurationVariable>();

                    if (FunctionComplexMappingLine != null && FunctionComplexMappingLine.IsUsed)
                    {
                        result.AddRange(FunctionComplexMappingLine.DrivingCv);
                    }

                    return result.ToArray();
                }
            }

            /// <summary>
            /// Function: Direction
            /// </summary>
            public bool HasDirection => (FunctionSoundMappingLine == null || !FunctionSoundMappingLine.IsUsed);
            /// <summary>
            /// As with DrivingCv, only a used complex mapping line supplies direction variables.
            /// </summary>
            public ConfigurationVariable[] DirectionCv
            {
                get
                {
                    var result = new List<ConfigurationVariable>();

                    if (FunctionComplexMappingLine != null && FunctionComplexMappingLine.IsUsed)
                    {
                        result.AddRange(FunctionComplexMappingLine.DirectionCv);
                    }

                    return result.ToArray();
                }
            }

            /// <summary>
            /// Gathers the output variables from the complex line, then adds the sound outputs from
            /// the sound mapping line when that line is used.
            /// </summary>
            public ConfigurationVariable[] OutsCv
            {
                get
                {
                    var result = new List<ConfigurationVariable>();

                    // The complex line adds its physical output variables before its logical ones,
                    // so the physical ones come first in the result.
                    if (FunctionComplexMappingLine != null && FunctionComplexMappingLine.IsUsed)
                    {
                        result.AddRange(FunctionComplexMappingLine.OutsPhysicalCv);
                        result.AddRange(FunctionComplexMappingLine.OutsLogicalCv);
                    }

                    // Sound outputs are read from this entry's chosen logical outputs and sound
                    // slots, not from the choices computed above. Each one is written as a new
                    // variable built from the sound line's matching variable and true.
                    if (FunctionSoundMappingLine != null && FunctionSoundMappingLine.IsUsed)
                    {
                        // Mute and volume control each add one variable, but only if the entry's
                        // chosen logical outputs contain them.
                        if (OutsLogical.Contains(eConnectorLogical.Mute)) result.Add(
                            new ConfigurationVariable(
                                FunctionSoundMappingLine.VolumeMuteConfigurationVariable,
                                true));

                        if (OutsLogical.Contains(eConnectorLogical.VolumeControl)) result.Add(
                            new ConfigurationVariable(
                                FunctionSoundMappingLine.VolumeRegulationConfigurationVariable,
                                true));

                        // Each chosen sound slot adds the variable for its own slot number. Two
                        // chosen slots with Ids 3 and 17 add the slot-03 and slot-17 variables, in
                        // the order the slots appear in OutsSound.
                        for (var i = 0; i < OutsSound.Count; i++)
                        {
                            // Slot Ids 1 to 32 each have a case. An Id outside that range matches
                            // no case and adds nothing.
                            switch (OutsSound[i].Id)
                            {
                                case 1:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot01ConfigurationVariable,
                                            true));
                                    break;
                                case 2:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot02ConfigurationVariable,
                                            true));
                                    break;
                                case 3:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot03ConfigurationVariable,
                                            true));
                                    break;
                                case 4:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot04ConfigurationVariable,
                                            true));
                                    break;
                                case 5:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot05ConfigurationVariable,
                                            true));
                                    break;
                                case 6:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot06ConfigurationVariable,
                                            true));
                                    break;
                                case 7:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot07ConfigurationVariable,
                                            true));
                                    break;
                                case 8:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot08ConfigurationVariable,
                                            true));
                                    break;
                                case 9:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot09ConfigurationVariable,
                                            true));
                                    break;
                                case 10:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot10ConfigurationVariable,
                                            true));
                                    break;
                                case 11:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot11ConfigurationVariable,
                                            true));
                                    break;
                                case 12:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot12ConfigurationVariable,
                                            true));
                                    break;
                                case 13:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot13ConfigurationVariable,
                                            true));
                                    break;
                                case 14:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot14ConfigurationVariable,
                                            true));
                                    break;
                                case 15:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot15ConfigurationVariable,
                                            true));
                                    break;
                                case 16:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot16ConfigurationVariable,
                                            true));
                                    break;
                                case 17:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot17ConfigurationVariable,
                                            true));
                                    break;
                                case 18:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot18ConfigurationVariable,
                                            true));
                                    break;
                                case 19:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot19ConfigurationVariable,
                                            true));
                                    break;
                                case 20:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot20ConfigurationVariable,
                                            true));
                                    break;
                                case 21:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot21ConfigurationVariable,
                                            true));
                                    break;
                                case 22:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot22ConfigurationVariable,
                                            true));
                                    break;
                                case 23:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot23ConfigurationVariable,
                                            true));
                                    break;
                                case 24:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot24ConfigurationVariable,
                                            true));
                                    break;
                                case 25:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot25ConfigurationVariable,
                                            true));
                                    break;
                                case 26:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot26ConfigurationVariable,
                                            true));
                                    break;
                                case 27:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot27ConfigurationVariable,
                                            true));
                                    break;
                                case 28:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot28ConfigurationVariable,
                                            true));
                                    break;
                                case 29:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot29ConfigurationVariable,
                                            true));
                                    break;
                                case 30:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot30ConfigurationVariable,
                                            true));
                                    break;
                                case 31:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot31ConfigurationVariable,
                                            true));
                                    break;
                                case 32:
                                    result.Add(
                                        new ConfigurationVariable(
                                            FunctionSoundMappingLine.Soundslot32ConfigurationVariable,
                                            true));
                                    break;
                            }
                        }
                    }

                    return result.ToArray();
                }
            }

            /// <summary>
            /// This is always true for this type.
            /// </summary>
            public bool HasFunctionMappingInfo
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// This always returns the empty string; no extra info text is built here.
            /// </summary>
            public string FunctionMappingInfo
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Listeners receive property names through OnPropertyChanged. A raise with no
            /// subscriber does nothing, because of the null-conditional invoke.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// When no name is passed, the compiler fills in the name of the calling member through
            /// CallerMemberName.
            /// </summary>
            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Resets the entry to having no outputs, no conditions and no keys.
            /// </summary>
            public void Clear()
            {
                // The output collections are emptied first, so an entry whose key lists are
                // cleared afterwards is never left pointing at stale outputs.
                OutsPhysical.Clear();
                OutsLogical.Clear();
                // The null-conditional call lets the sound-slot collection be absent on this entry
                // without throwing.
                OutsSound?.Clear();

                // The loop runs backwards, so RemoveAt(i) never shifts an index that is still to
                // be visited. Each line is told to Remove itself before it leaves the list.
                for (int i = LocoMappingLines.Count - 1; i >= 0; i--)
                {
                    LocoMappingLines[i].Remove();
                    LocoMappingLines.RemoveAt(i);
                }

                OutsLogical.Clear();
                // Setting Driving and Direction to null marks them as having no condition, which
                // the possible-output getters test with HasValue.
                Direction = null;
                Driving = null;
                Ons.Clear();
                Offs.Clear();
            }

            /// <summary>
            /// Observable list of the on-keys. GetList returns their numbers as bytes, in the
            /// collection's order.
            /// </summary>
            public class ZendalixIntelliDriveFunctionComplexMappingOns : ObservableCollection<IFunctionKey>, IFunctionMappingOns
            {
                /// <summary>
                /// It copies the numbers into a new array, so the caller cannot change the
                /// collection through the result. An empty collection gives an empty array.
                /// </summary>
                public byte[] GetList()
                {
                    var result = new List<byte>();
                    foreach (var item in this)
                    {
                        result.Add(item.Number);
                    }
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Observable list of the off-keys, flattened in the same way as the on-keys.
            /// </summary>
            public class ZendalixIntelliDriveFunctionComplexMappingOffs : ObservableCollection<IFunctionKey>, IFunctionMappingOffs
            {
                public byte[] GetList()
                {
                    var result = new List<byte>();
                    foreach (var item in this)
                    {
                        result.Add(item.Number);
                    }
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Observable list of the chosen physical connectors. GetList returns them as a new
            /// array in insertion order.
            /// </summary>
            public class ZendalixIntelliDriveFunctionComplexMappingOutsPhysical : ObservableCollection<eConnectorName>, IFunctionMappingOutsPhysical
            {
                public eConnectorName[] GetList()
                {
                    var result = new List<eConnectorName>();
                    foreach (var item in this)
                    {
                        result.Add(item);
                    }
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Observable list of the chosen logical outputs, such as Mute or the AUX entries,
            /// copied the same way.
            /// </summary>
            public class ZendalixIntelliDriveFunctionComplexMappingOutsLogical : ObservableCollection<eConnectorName>, IFunctionMappingOutsLogical
            {
                public eConnectorName[] GetList()
                {
                    var result = new List<eConnectorName>();
                    foreach (var item in this)
                    {
                        result.Add(item);
                    }
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Orders two mappings by packing their conditions into an int bitmask and comparing
            /// the two numbers. A larger mask sorts after a smaller one.
            /// </summary>
            public int CompareTo(IFunctionMapping other)
            {
                // Bit 0 is set for a driving condition and bit 1 for a backward direction
                // condition. Each on-key number n sets bit n + 2.
                var s = 0;
                var o = 0;
                // Driving and direction count only when the mapping reports that it supports them
                // through HasDriving and HasDirection.
                if (HasDriving && Driving == true)
                    s |= (1 << 0);
                if (other.HasDriving && other.Driving == true)
                    o |= (1 << 0);
                if (HasDirection && Direction == eDirections.Backward)
                    s |= (1 << 1);
                if (other.HasDirection && other.Direction == eDirections.Backward)
                    o |= (1 << 1);
                // Take an entry with on-keys 0 and 3 and no conditions. Bits 2 and 5 are set, so
                // its mask is 4 + 32 = 36. The same keys with a driving condition give 37, which
                // sorts just after.
                for (int i = 0; i < Ons.Count; i++)
                {
                    s |= (1 << (Ons[i].Number + 2));
                }
                for (int i = 0; i < other.Ons.Count; i++)
                {
                    o |= (1 << (other.Ons[i].Number + 2));
                }

                // The result is negative, zero or positive in the same way as int.CompareTo.
                // Entries with identical keys and conditions compare as equal.
                return s.CompareTo(o);
            }

            /// <summary>
            /// In this type the getter always returns 0, and the setter ignores the value it is
            /// given. It still raises a change notification, so bindings refresh. Being virtual, a
            /// derived type can store and return a real flag.
            /// </summary>
            public virtual byte OutSoundFlag
            {
                get { return 0; }
                // The property name is passed on explicitly here instead of being filled in by the
                // compiler.
                set
                {
                    OnPropertyChanged(nameof(OutSoundFlag));
                }
            }

            /// <summary>
            /// This type supplies no variables for the sound flag and returns null, so callers must
            /// handle null. A derived type may override it.
            /// </summary>
            public virtual ConfigurationVariable[] OutSoundFlagCv 
            { 
                get { return null; } 
            }
        }
    }
}
