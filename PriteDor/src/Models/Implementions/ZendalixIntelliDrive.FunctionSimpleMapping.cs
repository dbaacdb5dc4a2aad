/*
 * Keeps one function key's output selection and the decoder's per-output configuration variables
 * in step. InitializeOuts reads the variables into the OutsPhysical and OutsLogical lists, and
 * Outs_CollectionChanged writes the lists back into the variables whenever items are added or
 * removed. Shift mode changes which connector each flag variable stands for, so setting
 * IsShiftMode rebuilds the lists from the same variables under the other reading. ABV2, ABV3 and
 * the two servo variables hold a function key number instead of a 0/1 flag, so a mapping claims
 * them only when they hold its own number. CompareTo orders mappings by a bit mask built from
 * driving, direction and switching functions.
 */
using System;
using System.Linq;
using System.Text;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using Xamarin.Essentials;
using BrilaTor.Enums;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Zendalix IntelliDrive Locomotive Decoder
    /// </summary>
    public partial class ZendalixIntelliDrive
    {
        /// <summary>
        /// Zendalix IntelliDrive Locomotive Decoder function mapping
        /// </summary>
        public partial class ZendalixIntelliDriveFunctionSimpleMapping : IFunctionMapping, System.ComponentModel.INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            /// <summary>
            /// Re-Initializes the output configuration
            /// </summary>
            private void InitializeOuts()
            {
                // The handler is detached before the lists are refilled because each Add would
                // otherwise run Outs_CollectionChanged, which zeroes every flag variable; with
                // AUX0_FRONT and AUX1 both at 1, the first Add would clear AUX1 before its own
                // check is reached.
                OutsLogical.CollectionChanged -= Outs_CollectionChanged;
                // Clearing first means the lists come only from the variables, so repeated calls,
                // such as one per IsShiftMode change, never pile up duplicate entries.
                OutsLogical.Clear();
                OutsPhysical.CollectionChanged -= Outs_CollectionChanged;
                OutsPhysical.Clear();

                // Only a value of exactly 1 selects an output; any other value leaves it out. In
                // shift mode the front flag stands for AUX2, so a variable at 1 appears as AUX2
                // rather than AUX0_FRONT.
                if (AUX0_FRONTConfigurationVariable.Value == 1)
                    OutsPhysical.Add(IsShiftMode ? eConnectorPhysical.AUX2 : eConnectorPhysical.AUX0_FRONT);
                if (AUX0_REARConfigurationVariable.Value == 1)
                    OutsPhysical.Add(IsShiftMode ? eConnectorPhysical.AUX3 : eConnectorPhysical.AUX0_REAR);
                if (AUX1ConfigurationVariable.Value == 1)
                    OutsPhysical.Add(IsShiftMode ? eConnectorPhysical.AUX4 : eConnectorPhysical.AUX1);
                // In shift mode the AUX2 and AUX3 flags name the Staging and ABV1 logical outputs
                // instead of pins, while the Staging and ABV1 flags below move to the physical
                // AUX6 and AUX7.
                if (AUX2ConfigurationVariable.Value == 1)
                    if (IsShiftMode)
                        OutsLogical.Add(eConnectorLogical.Staging);
                    else
                        OutsPhysical.Add(eConnectorPhysical.AUX2);
                if (AUX3ConfigurationVariable.Value == 1)
                    if (IsShiftMode)
                        OutsLogical.Add(eConnectorLogical.ABV1);
                    else
                        OutsPhysical.Add(eConnectorPhysical.AUX3);
                // Like AUX0_FRONT to AUX2, AUX0_REAR to AUX3 and AUX1 to AUX4, the AUX4 flag
                // shifts to AUX5 in shift mode.
                if (AUX4ConfigurationVariable.Value == 1)
                    OutsPhysical.Add(IsShiftMode ? eConnectorPhysical.AUX5 : eConnectorPhysical.AUX4);
                if (StagingConfigurationVariable.Value == 1)
                    if (IsShiftMode)
                        OutsPhysical.Add(eConnectorPhysical.AUX6);
                    else
                        OutsLogical.Add(eConnectorLogical.Staging);
                if (ABV1ConfigurationVariable.Value == 1)
                    if (IsShiftMode)
                        OutsPhysical.Add(eConnectorPhysical.AUX7);
                    else
                        OutsLogical.Add(eConnectorLogical.ABV1);
                // These variables store a key number rather than 1, so the output is listed only
                // when the stored number equals Key.Number; with Key.Number 4, ABV2 holding 4 is
                // added and ABV2 holding 7 is not.
                if (ABV2ConfigurationVariable.Value == Key.Number)
                    OutsLogical.Add(eConnectorLogical.ABV2);
                if (ABV3ConfigurationVariable.Value == Key.Number)
                    OutsLogical.Add(eConnectorLogical.ABV3);
                // Servo connectors go into the physical list under their eConnectorServo names,
                // the same way PossibleOutsPhysical offers them.
                if (Servo1ConfigurationVariable.Value == Key.Number)
                    OutsPhysical.Add(eConnectorServo.Servo1);
                if (Servo2ConfigurationVariable.Value == Key.Number)
                    OutsPhysical.Add(eConnectorServo.Servo2);
                // Direction is derived only for keys above F0 that have at least one physical
                // output; key 0 or an empty list keeps the current Direction.
                if (Key.Number > 0 && OutsPhysical.Count > 0)
                {
                    // Only the first physical entry is asked, and its place follows the order of
                    // the checks above, so AUX0_REAR wins over AUX1. A true answer sets Backward,
                    // false sets Forward, and a result equal to neither leaves Direction
                    // unchanged.
                    if (Decoder.IsConnectorDisabledInDirection(OutsPhysical[0]) == true)
                        Direction = eDirections.Backward;
                    else if (Decoder.IsConnectorDisabledInDirection(OutsPhysical[0]) == false)
                        Direction = eDirections.Forward;
                }
                // Reattached only once the lists match the variables, so later edits to either
                // list are written back through the handler.
                OutsLogical.CollectionChanged += Outs_CollectionChanged;
                OutsPhysical.CollectionChanged += Outs_CollectionChanged;
            }

            /// <summary>
            /// On outs collection changed
            /// </summary>
            private void Outs_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                //Everything is off
                if (!(e.NewItems is null) || !(e.OldItems is null))
                {
                    // Every flag variable is cleared first and then set again from the full
                    // current lists, so additions and removals are both covered by the rebuild.
                    AUX0_FRONTConfigurationVariable.Value = 0;
                    AUX0_REARConfigurationVariable.Value = 0;
                    AUX1ConfigurationVariable.Value = 0;
                    AUX2ConfigurationVariable.Value = 0;
                    AUX3ConfigurationVariable.Value = 0;
                    AUX4ConfigurationVariable.Value = 0;
                    ABV1ConfigurationVariable.Value = 0;
                    StagingConfigurationVariable.Value = 0;
                    // These variables are reset to 255 only when they hold this key's number, so a
                    // number written there for another key survives; the loops below claim them
                    // again if the output is still listed.
                    if (ABV2ConfigurationVariable.Value == Key.Number)
                        ABV2ConfigurationVariable.Value = 255;
                    if (ABV3ConfigurationVariable.Value == Key.Number)
                        ABV3ConfigurationVariable.Value = 255;
                    if (Servo1ConfigurationVariable.Value == Key.Number)
                        Servo1ConfigurationVariable.Value = 255;
                    if (Servo2ConfigurationVariable.Value == Key.Number)
                        Servo2ConfigurationVariable.Value = 255;

                    // Reached only for notifications that carry NewItems or OldItems; one with
                    // neither, such as a reset, returns without touching any variable. Each
                    // physical entry is turned back into the flag InitializeOuts read it from, so
                    // the two methods round-trip.
                    foreach (var po in OutsPhysical)
                    {
                        // AUX0_FRONT, AUX0_REAR and AUX1 are offered only outside shift mode, so
                        // in shift mode such entries set no variable.
                        if (po.Equals(eConnectorPhysical.AUX0_FRONT))
                        {
                            if (!IsShiftMode)
                                AUX0_FRONTConfigurationVariable.Value = 1;
                        }
                        else if (po.Equals(eConnectorPhysical.AUX0_REAR))
                        {
                            if (!IsShiftMode)
                                AUX0_REARConfigurationVariable.Value = 1;
                        }
                        else if (po.Equals(eConnectorPhysical.AUX1))
                        {
                            if (!IsShiftMode)
                                AUX1ConfigurationVariable.Value = 1;
                        }
                        else if (po.Equals(eConnectorPhysical.AUX2))
                        {
                            // In shift mode AUX2 is stored in the AUX0_FRONT flag, the inverse of
                            // the read in InitializeOuts; adding AUX2 with shift mode on sets
                            // AUX0_FRONT to 1 and leaves AUX2 at 0.
                            if (IsShiftMode)
                                AUX0_FRONTConfigurationVariable.Value = 1;
                            else
                                AUX2ConfigurationVariable.Value = 1;
                        }
                        else if (po.Equals(eConnectorPhysical.AUX3))
                        {
                            if (IsShiftMode)
                                AUX0_REARConfigurationVariable.Value = 1;
                            else
                                AUX3ConfigurationVariable.Value = 1;
                        }
                        else if (po.Equals(eConnectorPhysical.AUX4))
                        {
                            if (IsShiftMode)
                                AUX1ConfigurationVariable.Value = 1;
                            else
                                AUX4ConfigurationVariable.Value = 1;
                        }
                        else if (po.Equals(eConnectorPhysical.AUX5))
                        {
                            // AUX5 to AUX7 exist only in shift mode and map back to the AUX4,
                            // Staging and ABV1 flags; outside shift mode they are ignored.
                            if (IsShiftMode)
                                AUX4ConfigurationVariable.Value = 1;
                        }
                        else if (po.Equals(eConnectorPhysical.AUX6))
                        {
                            if (IsShiftMode)
                                StagingConfigurationVariable.Value = 1;
                        }
                        else if (po.Equals(eConnectorPhysical.AUX7))
                        {
                            if (IsShiftMode)
                                ABV1ConfigurationVariable.Value = 1;
                        }
                        else if (po.Equals(eConnectorServo.Servo1))
                            Servo1ConfigurationVariable.Value = Key.Number;
                        else if (po.Equals(eConnectorServo.Servo2))
                            Servo2ConfigurationVariable.Value = Key.Number;
                    }
                    // Logical entries are written after physical ones, but in either mode each
                    // variable is the target of at most one connector, so the order of the two
                    // loops does not change the result.
                    foreach (var p in OutsLogical)
                    {
                        if (p.Equals(eConnectorLogical.ABV1))
                        {
                            // In shift mode ABV1 lives on the AUX3 flag, mirroring the read in
                            // InitializeOuts.
                            if (IsShiftMode)
                                AUX3ConfigurationVariable.Value = 1;
                            else
                                ABV1ConfigurationVariable.Value = 1;
                        }
                        else if (p.Equals(eConnectorLogical.ABV2))
                            ABV2ConfigurationVariable.Value = Key.Number;
                        else if (p.Equals(eConnectorLogical.ABV3))
                            ABV3ConfigurationVariable.Value = Key.Number;
                        else if (p.Equals(eConnectorLogical.Staging))
                        {
                            // Staging likewise lives on the AUX2 flag in shift mode.
                            if (IsShiftMode)
                                AUX2ConfigurationVariable.Value = 1;
                            else
                                StagingConfigurationVariable.Value = 1;
                            // Processing continues with any logical output still to come after
                            // Staging.
                            continue;
                        }
                    }
                }
            }
            /// <summary>
            /// Returns the function key object
            /// </summary>
            public IFunctionKey Key { get; private set; }
            /// <summary>
            /// Gets ot seths the desired direction
            /// </summary>
            public eDirections? Direction { get; set; } = eDirections.Forward;
            /// <summary>
            /// Returns the outputs physical
            /// </summary>
            public IFunctionMappingOutsPhysical OutsPhysical { get; }
            /// <summary>
            /// Returns the possible outputs physical
            /// </summary>
            public eConnectorName[] PossibleOutsPhysical { get => IsShiftMode ? new eConnectorName[] { eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorServo.Servo1, eConnectorServo.Servo2 } : new eConnectorName[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorServo.Servo1, eConnectorServo.Servo2, }; }
            /// <summary>
            /// Returns the outputs logical
            /// </summary>
            public IFunctionMappingOutsLogical OutsLogical { get; }
            /// <summary>
            /// Returns the possible outputs logical
            /// </summary>
            public eConnectorName[] PossibleOutsLogical { get => new eConnectorName[] { eConnectorLogical.ABV1, eConnectorLogical.ABV2, eConnectorLogical.ABV3, eConnectorLogical.Staging }; }
            /// <summary>
            /// Gets or sets the shift mode
            /// </summary>
            public bool IsShiftMode
            {
                // Value is nullable; when it is unset the variable's DefaultValue decides, and
                // only a value of 1 means shift mode, so 0, 2 or 255 all read as off.
                get => (IsShiftModeConfigurationVariable.Value ?? IsShiftModeConfigurationVariable.DefaultValue) == 1;
                set
                {
                    // The new value is stored before InitializeOuts runs, because InitializeOuts
                    // reads IsShiftMode to decide how each flag is interpreted.
                    IsShiftModeConfigurationVariable.Value = (byte)(value ? 1 : 0);
                    // The lists are rebuilt without the handler attached, so switching modes
                    // reinterprets the existing flags instead of rewriting them; an AUX0_FRONT
                    // flag at 1 shows as AUX0_FRONT before shift mode is turned on and as AUX2
                    // after.
                    InitializeOuts();
                }
            }
            /// <summary>
            /// Returns the configuration variables of IsShiftMode
            /// </summary>
            public ConfigurationVariable[] IsShiftModeCv { get => new ConfigurationVariable[] { new ConfigurationVariable(IsShiftModeConfigurationVariable, true) }; }
            /// <summary>
            /// Returns the outputs sound
            /// </summary>
            public IFunctionMappingOutsSound OutsSound { get; }
            /// <summary>
            /// Returns the possible outputs sound
            /// </summary>
            public ISoundslot[] PossibleOutsSound { get => null; }
            /// <summary>
            /// Returns the index
            /// </summary>
            public int Index => Key.Number;
            /// <summary>
            /// Returns and sets the name
            /// </summary>
            public string Name { get => $"F{Key.Number}" + (Direction == eDirections.Forward ? ", vorwärts" : Direction == eDirections.Backward ? ", rückwärts" : string.Empty); set => value = string.Empty; }
            /// <summary>
            /// Not used
            /// </summary>
            public IFunctionKey[] PossibleSwitchingFunctions { get; } = null;
            /// <summary>
            /// Returns the configuration variables of outs on
            /// </summary>
            public ConfigurationVariable[] OnsCv { get => null; }
            /// <summary>
            /// Returns is on multi selecteable
            /// </summary>
            public bool IsOnsMultiSelect { get => false; }
            /// <summary>
            /// Is not used
            /// </summary>
            public bool HasOffs { get => false; }
            /// <summary>
            /// Is not used
            /// </summary>
            public IFunctionMappingOffs Offs { get => null; }
            /// <summary>
            /// Returns the configuration variables for offs
            /// </summary>
            public ConfigurationVariable[] OffsCv { get => null; }
            /// <summary>
            /// Is not used
            /// </summary>
            public bool HasDriving { get => false; }
            /// <summary>
            /// Is not used
            /// </summary>
            public bool? Driving { get => null; set => value = null; }
            /// <summary>
            /// Returns the configuration variables of driving
            /// </summary>
            public ConfigurationVariable[] DrivingCv { get => null; }
            /// <summary>
            /// Returns the flag has direction
            /// </summary>
            public bool HasDirection { get => true; }
            /// <summary>
            /// Returns the actual configuration variables of the output
            /// </summary>
            public ConfigurationVariable[] OutsCv
            {
                // Each read builds a fresh array of twelve wrappers in a fixed order from
                // AUX0_FRONT to Servo2, each passing true as the second constructor argument.
                get => new ConfigurationVariable[]
                {
                    new ConfigurationVariable(AUX0_FRONTConfigurationVariable, true),
                    new ConfigurationVariable(AUX0_REARConfigurationVariable, true),
                    new ConfigurationVariable(AUX1ConfigurationVariable, true),
                    new ConfigurationVariable(AUX2ConfigurationVariable, true),
                    new ConfigurationVariable(AUX3ConfigurationVariable, true),
                    new ConfigurationVariable(AUX4ConfigurationVariable, true),
                    new ConfigurationVariable(StagingConfigurationVariable, true),
                    new ConfigurationVariable(ABV1ConfigurationVariable, true),
                    new ConfigurationVariable(ABV2ConfigurationVariable, true),
                    new ConfigurationVariable(ABV3ConfigurationVariable, true),
                    new ConfigurationVariable(Servo1ConfigurationVariable, true),
                    new ConfigurationVariable(Servo2ConfigurationVariable, true)
                };
            }

            /// <summary>
            /// Is not used
            /// </summary>
            public bool HasFunctionMappingInfo => false;
            /// <summary>
            /// Is not used
            /// </summary>
            public string FunctionMappingInfo => string.Empty;

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// CallerMemberName fills in the calling member's name, so OutSoundFlag's setter raises
            /// the event for "OutSoundFlag" without naming it.
            /// </summary>
            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                // The null-conditional call skips raising the event when there are no subscribers.
                PropertyChanged?.Invoke(this, new(propertyName));
            }

            /// <summary>
            /// no fade direction function mapping dosent have fade direction
            /// </summary>
            public ConfigurationVariable[] DirectionCv => null;

            /// <summary>
            /// Each side is packed into an int mask and the masks are compared as numbers, so a
            /// mapping with more or higher bits set sorts later.
            /// </summary>
            public int CompareTo(IFunctionMapping other)
            {
                int _cmp1 = 0;
                int _cmp2 = 0;
                // Bit 0 marks an active driving condition; HasDriving is false for this class, so
                // the bit stays clear on this side.
                if (HasDriving && Driving == true)
                    _cmp1 |= 0x01;
                if (other.HasDriving && other.Driving == true)
                    _cmp2 |= 0x01;
                // Bit 1 marks backward direction; Forward or null leaves it clear.
                if (HasDirection && Direction == eDirections.Backward)
                    _cmp1 |= 0x02;
                if (other.HasDirection && other.Direction == eDirections.Backward)
                    _cmp2 |= 0x02;
                // Each switching function sets bit Number + 2, keeping bits 0 and 1 free. For
                // example, Backward with Ons numbers 0 and 1 gives 2 + 4 + 8 = 14, while Driving
                // with Ons number 0 gives 1 + 4 = 5, so this mapping compares greater.
                for (int i = 0; i < Ons.Count; i++)
                    _cmp1 |= 1 << (Ons[i].Number + 2);
                for (int i = 0; i < other.Ons.Count; i++)
                    _cmp2 |= 1 << (other.Ons[i].Number + 2);

                // Returns negative, zero or positive as Int32.CompareTo does; equal masks tie even
                // when other properties differ.
                return _cmp1.CompareTo( _cmp2 );
            }

            /// <summary>
            /// Always reads 0; assigning discards the value but still raises PropertyChanged for
            /// OutSoundFlag. This member and OutSoundFlagCv are virtual, so a derived class can
            /// override them.
            /// </summary>
            public virtual byte OutSoundFlag { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] OutSoundFlagCv { get => null; }
        }
    }
}
