/*
 * Exposes the decoder's settings as typed properties backed by configuration variables. It covers
 * the analog (direct current) motor control flags in CV 102, the Lissy category in CV 115, the
 * function mapping list, the per-connector direction disable bits in CVs 113 and 114, simulation
 * control, and snapshots of function keys and connectors. Most settings follow one pattern: a
 * lazily fetched configuration variable, a typed property that falls back to the default when no
 * value has been read, an array of that variable for the UI, and a factory reset that copies the
 * default back. GetFunctionMappings converts simple mapping to complex mapping first if needed,
 * reloads the decoder's mapping table, and then merges in the loco processor's mappings.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder,
                                          PriteDor.Interfaces.Project.Protocol.IDirectCurrent,
                                          PriteDor.Interfaces.Project.Protocol.IRailcom,
                                          PriteDor.Interfaces.Project.Protocol.IMfx,
                                          PriteDor.Interfaces.Project.Protocol.ISelectrix,
                                          PriteDor.Interfaces.Project.Protocol.IMM,
                                          PriteDor.Interfaces.Project.IFunctionKeys,
                                          PriteDor.Interfaces.Project.IFunctionKeyManipulation,
                                          PriteDor.Interfaces.Project.IIntellimatic,
                                          PriteDor.Interfaces.Project.BrakeControl.IABC,
                                          PriteDor.Interfaces.Project.BrakeControl.IDC,
                                          PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance,
                                          PriteDor.Interfaces.Project.BrakeControl.IShuntingTango,
                                          PriteDor.Interfaces.Project.IConnectors,
                                          PriteDor.Interfaces.Project.Effects.IAdvancedConnectorSettings,
                                          PriteDor.Interfaces.Project.Effects.IBlinkGenerator1,
                                          PriteDor.Interfaces.Project.Effects.IFade,
                                          PriteDor.Interfaces.Project.Effects.IEnergySavingLamp,
                                          PriteDor.Interfaces.Project.Effects.INeonLight,
                                          PriteDor.Interfaces.Project.Effects.IFireboxesFlicker,
                                          PriteDor.Interfaces.Project.IExtendedBlinkGenerators,
                                          PriteDor.Interfaces.Project.Effects.ICoupling,
                                          PriteDor.Interfaces.Project.Effects.ISmokeUnit,
                                          PriteDor.Interfaces.Project.Effects.IServo1,
                                          PriteDor.Interfaces.Project.Effects.IServo2,
                                          PriteDor.Interfaces.Project.MotorControlTheory.IBaseControlTheory,
                                          PriteDor.Interfaces.Project.MotorControlTheory.IDynamicPeriode,
                                          PriteDor.Interfaces.Project.MotorControlTheory.IAnalog,
                                          PriteDor.Interfaces.Project.MotorControlTheory.ISX,
                                          PriteDor.Interfaces.Project.MotorControlTheory.IPID,
                                          PriteDor.Interfaces.Project.IEngineDirectCurrent,
                                          PriteDor.Interfaces.Project.ILissy,
                                          PriteDor.Interfaces.Project.IFunctionMappings,
                                          PriteDor.Interfaces.Project.IErrorLog,
                                          PriteDor.Interfaces.CommandStation.IDecoderDetail,
                                          PriteDor.Interfaces.Project.IPowerManagement,
                                          System.ComponentModel.INotifyPropertyChanged,
                                          PriteDor.Interfaces.Project.ISimulation,
                                          PriteDor.Interfaces.Project.IReset,
                                          PriteDor.Interfaces.Project.IEngineSpeedRate2,
                                          PriteDor.Interfaces.Project.IEngineSpeedRate3
    {
        #region direct current
        #region direct current - use motor control theory analog speed check
        // Asks the decoder for the CV 102 Bit1 entry on the first read only and keeps it in the
        // backing field. Every later read, and every property that goes through this one, works on
        // the same object, so a value set through one path is seen by the others.
        public BrilaTor.Models.Decoders.ConfigurationVariable HasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable
        {
            get
            {
                if (this.hasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable == null)
                    this.hasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable =
                        this.Decoder.GetConfigurationVariable(0, 0, 102, BrilaTor.Enums.eConfigurationVariableType.Bit1, "Analog Motor Control Theory", "Check Voltage", 1);

                return this.hasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable;

            }
        }

        public virtual bool UseMotorControlTheoryAnalogMaxSpeedCheckVoltage
        {
            get
            {
                // Uses the stored Value, or DefaultValue when nothing has been read or written
                // yet. Only 1 counts as true; any other byte reads as false.
                return (this.HasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.Value ?? this.HasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.DefaultValue) == 1 ? true : false;
            }
            set
            {
                // Writes the bit as 1 or 0 into the shared CV 102 Bit1 object.
                this.HasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.Value = (byte)(value ? 1 : 0);
                
                // Turning this check on forces the other analog max speed check variable to 0, so
                // the two flags are never both set through this setter. Turning it off leaves the
                // other flag unchanged.
                if (value)
                    this.UseMotorControlTheoryAnalogMaxSpeedCheckConfigurationVariable?.Value = 0;
            }
        }

        // Returns both variables that this setting touches, so a caller writing or reading it
        // handles them together. A new array with new wrapper objects is built on every call.
        public ConfigurationVariable[] UseMotorControlTheoryAnalogMaxSpeedCheckVoltageCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.UseMotorControlTheoryAnalogMaxSpeedCheckConfigurationVariable, true), 
                                                     new ConfigurationVariable(this.HasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable, true) };
            }
        }

        // Resets both variables to their defaults, matching the pair that the setter can change.
        public void UseMotorControlTheoryAnalogMaxSpeedCheckVoltageFactoryReset()
        {
            this.UseMotorControlTheoryAnalogMaxSpeedCheckConfigurationVariable?.Value = this.UseMotorControlTheoryAnalogMaxSpeedCheckConfigurationVariable.DefaultValue;
            this.HasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.Value = this.HasMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.DefaultValue;
        }
        #endregion

        #region direct current - is ecu enabled
        // Bit2 of the same CV 102 used by the check-voltage flag. Fetched once and then cached in
        // the backing field.
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDirectCurrentIsEngineControlUnitEnabledConfigurationVariable
        {
            get
            {
                if (this.isDirectCurrentIsEngineControlUnitEnabledConfigurationVariable == null)
                    this.isDirectCurrentIsEngineControlUnitEnabledConfigurationVariable =
                        this.Decoder.GetConfigurationVariable(0, 0, 102, BrilaTor.Enums.eConfigurationVariableType.Bit2, "Analog Motor Control Theory", "Use Engine Control Unit", 1);

                return this.isDirectCurrentIsEngineControlUnitEnabledConfigurationVariable;
            }
        }

        public virtual bool IsDirectCurrentIsEngineControlUnitEnabled
        {
            get
            {
                // Reads as true only when the bit (or its default when unread) equals 1.
                return (this.IsDirectCurrentIsEngineControlUnitEnabledConfigurationVariable.Value ?? this.IsDirectCurrentIsEngineControlUnitEnabledConfigurationVariable.DefaultValue) == 1 ? true : false;
            }
            set
            {
                this.IsDirectCurrentIsEngineControlUnitEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
            }
        }

        // Builds a new single-element array on every call.
        public virtual ConfigurationVariable[] IsDirectCurrentIsEngineControlUnitEnabledCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(this.IsDirectCurrentIsEngineControlUnitEnabledConfigurationVariable, true) };
            }
        }

        public void IsDirectCurrentIsEngineControlUnitEnabledFactoryReset()
        {
            this.IsDirectCurrentIsEngineControlUnitEnabledConfigurationVariable.Value = this.IsDirectCurrentIsEngineControlUnitEnabledConfigurationVariable.DefaultValue;
        }
        #endregion

        #region direct current - use PID
        // Bit3 of CV 102. Its label states the meaning as 0 = PID and 1 = SX, so the bool property
        // below is inverted against the raw bit.
        public BrilaTor.Models.Decoders.ConfigurationVariable DirectCurrentUsePIDConfigurationVariable
        {
            get
            {
                if (this.directCurrentUsePIDConfigurationVariable == null)
                    this.directCurrentUsePIDConfigurationVariable =
                        this.Decoder.GetConfigurationVariable(0, 0, 102, BrilaTor.Enums.eConfigurationVariableType.Bit3, "Analog Motor Control Theory", "0 = PID Regler, 1 = SX-Regler", 1);

                return this.directCurrentUsePIDConfigurationVariable;
            }
        }

        public virtual bool DirectCurrentUsePID
        {
            get
            {
                // Inverted mapping: a raw 0 (or a default of 0) gives true. For example, a stored
                // value of 1 makes DirectCurrentUsePID false and DirectCurrentUseSX true.
                return (this.DirectCurrentUsePIDConfigurationVariable.Value ?? this.DirectCurrentUsePIDConfigurationVariable.DefaultValue) == 0 ? true : false;
            }
            set
            {
                // Writes 0 for PID and 1 for SX, the mirror of the getter, so a set followed by a
                // get returns the same bool.
                this.DirectCurrentUsePIDConfigurationVariable.Value = (byte)(value ? 0 : 1);
            }
        }

        // Unlike the sibling Cv properties, this array is built once and cached, so every call
        // returns the same array instance. DirectCurrentUseSXCv hands out this same array too.
        public virtual ConfigurationVariable[] DirectCurrentUsePIDCv
        {
            get
            {
                if (this.directCurrentUsePIDCv == null)
                    this.directCurrentUsePIDCv = new ConfigurationVariable[] { new ConfigurationVariable(this.DirectCurrentUsePIDConfigurationVariable, true) };

                return this.directCurrentUsePIDCv;
            }
        }

        public void DirectCurrentUsePIDFactoryReset()
        {
            this.DirectCurrentUsePIDConfigurationVariable.Value = this.DirectCurrentUsePIDConfigurationVariable.DefaultValue;
        }
        #endregion

        #region direct current - use SX
        // Has no storage of its own. It is the logical inverse of DirectCurrentUsePID and so reads
        // and writes the same CV 102 Bit3.
        public virtual bool DirectCurrentUseSX
        {
            get
            {
                return !this.DirectCurrentUsePID;
            }
            set
            {
                this.DirectCurrentUsePID = !value;
            }
        }

        public virtual ConfigurationVariable[] DirectCurrentUseSXCv
        {
            get
            {
                // SX and PID share one bit, so both settings report the same variable array.
                return this.DirectCurrentUsePIDCv;
            }
        }

        // Resets the shared bit. This has the same effect as DirectCurrentUsePIDFactoryReset.
        public void DirectCurrentUseSXFactoryReset()
        {
            this.DirectCurrentUsePIDConfigurationVariable.Value = this.DirectCurrentUsePIDConfigurationVariable.DefaultValue;
        }
        #endregion

        #region direct current - use dynamic repeat rate
        // Bit4 of CV 102, fetched lazily and cached like the other bits of this CV.
        public BrilaTor.Models.Decoders.ConfigurationVariable UseDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable
        {
            get
            {
                if (this.useDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable == null)
                    this.useDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable =
                        this.Decoder.GetConfigurationVariable(0, 0, 102, BrilaTor.Enums.eConfigurationVariableType.Bit4, "Analog Motor Control Theory", "Use Dynamic Repeat Rate", 1);

                return this.useDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable;
            }
        }

        public virtual bool UseDirectCurrentIsEngineControlUnitDynamicRepeatRate
        {
            get
            {
                // True only when the value, or the default when no value is present, equals 1.
                return (this.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable.Value ?? this.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable.DefaultValue) == 1 ? true : false;
            }
            set
            {
                this.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable.Value = (byte)(value ? 1 : 0);
            }
        }

        public virtual ConfigurationVariable[] UseDirectCurrentIsEngineControlUnitDynamicRepeatRateCv
        {
            get
            {
                // Builds a new single-element array on every call.
                return new ConfigurationVariable[] { new ConfigurationVariable(this.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable, true) };
            }
        }

        public void UseDirectCurrentIsEngineControlUnitDynamicRepeatRateFactoryReset()
        {
            // Copies the default into Value. After this, the getter result no longer depends on
            // any value read from the device.
            this.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable.Value = this.UseDirectCurrentIsEngineControlUnitDynamicRepeatRateConfigurationVariable.DefaultValue;
        }
        #endregion
        #endregion

        #region lissy

        // Always false for this decoder, whatever CV 115 holds.
        public bool HasLissy
        {
            get
            {
                return false;
            }
        }

        public bool IsLissyEnabled
        {
            get
            {
                // Any category above 0 counts as enabled. For example, a category of 3 reads as
                // enabled.
                return this.LissyCategory > 0;
            }
            set
            {
                // Enabling writes category 1 and disabling writes 0. Setting true on a decoder
                // whose category is 3 therefore changes it to 1.
                this.LissyCategory = value ? (byte)1 : (byte)0;
            }
        }

        public ConfigurationVariable[] IsLissyEnabledCv
        {
            get
            {
                // Returns the category variable only while Lissy reads as disabled, and null while
                // it is enabled.
                if (!this.IsLissyEnabled)
                    return new ConfigurationVariable[] { new ConfigurationVariable(this.LissyCategoryConfigurationVariable, true) };
                else
                    return null;
            }
        }

        // CV 115 as a full byte. Its label gives the category range 1 to 4. Fetched once and
        // cached.
        public BrilaTor.Models.Decoders.ConfigurationVariable LissyCategoryConfigurationVariable
        {
            get
            {
                if (this.lissyCategoryConfigurationVariable == null)
                    this.lissyCategoryConfigurationVariable =
                        this.Decoder.GetConfigurationVariable(0, 0, 115, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Lissy Zugkategorie", "1-4", 1);

                return this.lissyCategoryConfigurationVariable;
            }
        }

        public byte LissyCategory
        {
            get
            {
                // Returns the stored byte, or the default when nothing is stored. No range check
                // is made on the way in or out.
                return this.LissyCategoryConfigurationVariable.Value ?? this.LissyCategoryConfigurationVariable.DefaultValue;
            }
            set
            {
                this.LissyCategoryConfigurationVariable.Value = value;
            }
        }

        public ConfigurationVariable[] LissyCategoryCv
        {
            get
            {
                // The reverse of IsLissyEnabledCv: null while disabled, and the category variable
                // while enabled.
                if (!this.IsLissyEnabled)
                    return null;
                else
                    return new ConfigurationVariable[] { new ConfigurationVariable(this.LissyCategoryConfigurationVariable, true) };
            }
        }
        #endregion

        #region function mapping
        /// <summary>
        /// function mapping available
        /// </summary>
        public override bool HasFunctionMapping
        {
            // Always true, so callers always offer function mapping for this decoder.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Complex mapping is supported
        /// </summary>
        public override bool IsComplexMappingSupported
        {
            get
            {
                // Complex mapping is always supported. Whether it is active is decided by
                // IsComplexMappingEnabled.
                return true;
            }
        }

        /// <summary>
        /// simple mapping does not support adding functions and direction mapping does not support AuxMapping
        /// </summary>
        public override bool CanAddFunctionMapping
        {
            get
            {
                // Adding is only offered while complex mapping is active. This matches
                // AddFunctionMapping, which returns null otherwise.
                return this.IsComplexMappingEnabled;
            }
        }
        /// <summary>
        /// is the columns mapping active
        /// </summary>
        public override bool IsComplexMappingEnabled
        {
            get
            {
                // Reading is left to the base class. Only the write path is specific to this
                // decoder.
                return base.IsComplexMappingEnabled;
            }
            set
            {
                // Writes 3 for complex mode and 2 for simple mode.
                this.IsComplexMappingEnabledConfigurationVariable.Value = (byte)(value ? 3 : 2);
                // Sets the refresh flag and reinitialises the decoder's mapping table straight
                // away, so anything read afterwards reflects the new mode.
                Decoder.AuroRefreshFunctionMappings = true;
                Decoder.InitFunctionMappings();
            }
        }

        /// <summary>
        /// returns the function mapping
        /// </summary>
        public override Interfaces.Project.IFunctionMapping[] GetFunctionMappings()
        {
            // This token source is used only as a signal that the background conversion has ended.
            // It is not passed to the conversion.
            var cts = new CancellationTokenSource();
            List<Interfaces.Project.IFunctionMapping> functionsMappings = new List<Interfaces.Project.IFunctionMapping>();

            // If Mapping is Simple, it needs to convert to complex first
            if (!this.IsComplexMappingEnabled)
            {
                // Runs the async conversion on the thread pool, and the calling thread blocks
                // until it is done. Cancel sits in finally, so the signal fires even when the
                // conversion throws.
                var conversion = Task.Run(async () =>
                {
                    try
                    {
                        await ConvertSimpleMappingToComplexMapping();
                    }
                    finally
                    {
                        cts.Cancel();
                    }
                });
                // Blocks until the token's wait handle is signalled, which happens only after the
                // conversion has returned or thrown.
                WaitHandle.WaitAny(new[] { cts.Token.WaitHandle });
                // Rethrows any exception from the conversion on the calling thread, so a failed
                // conversion stops the method before the table is reloaded.
                conversion.GetAwaiter().GetResult();
            }

            // refresh function mapping
            Decoder.AuroRefreshFunctionMappings = true;
            // Reloads the decoder's mapping table, so the lines below are read from current data
            // and not from an earlier load.
            Decoder.InitFunctionMappings();

            for (byte i = 1; i < 33; i++)
            {
                if (i < this.Decoder.FunctionMappings.Count)
                {
                    // Creates a view on mapping line i of this decoder.
                    var functionComplexMappingLine = new ZendalixIntelliDriveFunctionComplexMappingLine(this, i);

                    // Only lines whose IsUsed is true become mappings. Unused slots are skipped.
                    if (functionComplexMappingLine.IsUsed == true)
                        functionsMappings.Add(new ZendalixIntelliDriveFunctionComplexMapping(this, functionComplexMappingLine, null, null));
                }
            }

            // The loco processor's mappings are merged in only when it reports that one is
            // present.
            if (LocoProcessor.HasLocoProcessor == true)
            {
                foreach (var locoFunctionMapping in this.LocoProcessor.GetFunctionMappings())
                {
                    // Each loco mapping is cast to the SolderaLocoProcessor mapping type; any
                    // other type would throw InvalidCastException here. Mappings with IsUsed not
                    // true are ignored.
                    if (((SolderaLocoProcessor.SolderaLocoProcessorFunctionMapping)locoFunctionMapping).IsUsed == true)
                    {
                        bool found = false;

                        // Linear search for the first decoder mapping whose conditions match. At
                        // most one decoder mapping is updated for each loco mapping, because of
                        // the break.
                        for (int i = 0; i < functionsMappings.Count; i++)
                        {
                            // A match folds the loco mapping into the existing decoder mapping
                            // rather than adding a second entry.
                            if (CompareFunctionMappingConditions(functionsMappings[i], locoFunctionMapping))
                            {
                                ((ZendalixIntelliDriveFunctionComplexMapping)functionsMappings[i]).InitFromLocoMapping((SolderaLocoProcessor.SolderaLocoProcessorFunctionMapping)locoFunctionMapping, false);

                                found = true;
                                break;
                            }
                        }

                        // A loco mapping with no matching conditions becomes its own entry, with
                        // no decoder line behind it.
                        if (!found)
                            functionsMappings.Add(new ZendalixIntelliDriveFunctionComplexMapping(this, null, null, (SolderaLocoProcessor.SolderaLocoProcessorFunctionMapping)locoFunctionMapping));
                    }
                }
            }

            // Sorts with the default comparer, so the list order depends on how the mapping type
            // compares. An element type that is not comparable makes List.Sort throw
            // InvalidOperationException.
            functionsMappings.Sort();

            return functionsMappings.ToArray();
        }

        /// <summary>
        /// Compares the conditions of the function direction
        /// </summary>
        protected bool CompareFunctionMappingConditions(Interfaces.Project.IFunctionMapping functionMapping1, Interfaces.Project.IFunctionMapping functionMapping2)
        {
            // on functionskeys
            if (functionMapping1.Ons != null && functionMapping2.Ons != null)
            {
                // The On key lists must be non-null on both sides and equal element by element in
                // the same order. If either is null, the mappings never match.
                if (!functionMapping1.Ons.GetList().SequenceEqual(functionMapping2.Ons.GetList()))
                    return false;
            }
            else
            {
                return false;
            }

            // off functionskeys
            if (functionMapping1.HasOffs && functionMapping2.HasOffs)
            {
                // When both mappings have Off keys, the lists must be equal in order.
                if (!functionMapping1.Offs.GetList().SequenceEqual(functionMapping2.Offs.GetList()))
                    return false;
            }
            else if (functionMapping1.HasOffs || functionMapping2.HasOffs)
            {
                // When only one mapping has Offs, it still matches as long as that list is empty.
                // For example, Offs present but empty on one side and absent on the other does not
                // prevent a match.
                if (functionMapping1.HasOffs)
                {
                    if (functionMapping1.Offs.Count() > 0) return false;
                }
                else if (functionMapping2.HasOffs)
                {
                    if (functionMapping2.Offs.Count() > 0) return false;
                }
                else
                {
                    return false;
                }
            }

            // direction
            if (functionMapping1.HasDirection && functionMapping2.HasDirection)
            {
                // Direction must be equal when both mappings carry one.
                if (functionMapping1.Direction != functionMapping2.Direction)
                    return false;
            }
            else if (functionMapping1.HasDirection || functionMapping2.HasDirection)
            {
                // When only one side has a direction, that side's value must be null for the
                // mappings to match.
                if (functionMapping1.HasDirection)
                {
                    if (functionMapping1.Direction != null) return false;
                }
                else if (functionMapping2.HasDirection)
                {
                    if (functionMapping2.Direction != null) return false;
                }
                else
                {
                    return false;
                }
            }

            // driving
            if (functionMapping1.HasDriving && functionMapping2.HasDriving)
            {
                // Driving is compared the same way as direction: equal when both have it,
                // otherwise the side that has it must be null.
                if (functionMapping1.Driving != functionMapping2.Driving)
                    return false;
            }
            else if (functionMapping1.HasDriving || functionMapping2.HasDriving)
            {
                if (functionMapping1.HasDriving)
                {
                    if (functionMapping1.Driving != null) return false;
                }
                else if (functionMapping2.HasDriving)
                {
                    if (functionMapping2.Driving != null) return false;
                }
                else
                {
                    return false;
                }
            }

            // Reached only when Ons, Offs, direction and driving all passed. For example, both
            // with Ons [F1], no Offs, and the same direction compare as equal.
            return true;
        }

        /// <summary>
        /// return function key by number from list
        /// </summary>
        protected Interfaces.Project.IFunctionKey GetFunctionKey(byte number)
        {
            // Linear search over GetFunctionKeys. The first key with a matching number is
            // returned, and null if none matches.
            foreach (var functionKey in this.GetFunctionKeys())
            {
                if (functionKey.Number == number)
                    return functionKey;
            }

            return null;
        }

        /// <summary>
        /// Add a new function mapping
        /// </summary>
        public override Interfaces.Project.IFunctionMapping AddFunctionMapping()
        {
            // Returns a new, empty complex mapping that is not linked to any line or loco mapping.
            // In simple mode it returns null, in line with CanAddFunctionMapping.
            if (this.IsComplexMappingEnabled)
                return new ZendalixIntelliDriveFunctionComplexMapping(this, null, null, null);
            else
                return null;
        }

        /// <summary>
        /// removes a function mapping
        /// </summary>
        public override void RemoveFunctionMapping(Interfaces.Project.IFunctionMapping functionMapping)
        {
            // Only complex mappings of this decoder's own type are removed, and only while complex
            // mode is active. Any other call does nothing.
            if (this.IsComplexMappingEnabled && functionMapping is ZendalixIntelliDriveFunctionComplexMapping)
            {
                ((ZendalixIntelliDriveFunctionComplexMapping)functionMapping).Remove();
            }
        }
        #endregion

        #region effects - connectors settings
        public bool? IsConnectorDisabledInDirection(BrilaTor.Enums.eConnectorName connector)
        {
            BrilaTor.Enums.eConfigurationVariableType? eConfigurationVariableType = null;

            // Picks the bit position for AUX1 to AUX7, as Bit1 to Bit7. Any other connector leaves
            // the type null, and the method returns null.
            if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX1))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit1;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX2))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit2;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX3))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit3;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX4))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit4;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX5))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit5;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX6))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit6;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX7))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit7;

            // CV 113 holds the forward-disabled bits and CV 114 the backward-disabled bits, one
            // bit per connector.
            if (eConfigurationVariableType != null)
            {
                //DirectionForwardDisabled = false;  = 113  FXf_f
                if (this.Decoder.GetConfigurationVariable(0, 0, 113, eConfigurationVariableType.Value, null, null, 0).Value == 1)
                    return false;

                //DirectionBackwardDisabled = true; 114  FXf_b
                if (this.Decoder.GetConfigurationVariable(0, 0, 114, eConfigurationVariableType.Value, null, null, 0).Value == 1)
                    return true;
            }

            // Null means neither bit is set, so the connector is not disabled in either direction.
            // When both bits are set, the CV 113 check comes first and the result is false.
            return null;
        }

        // The inverse of IsConnectorDisabledInDirection. It uses the same AUX1 to AUX7 to Bit1 to
        // Bit7 mapping, and any other connector writes nothing.
        public void SetConnectorDisabledInDirection(BrilaTor.Enums.eConnectorName connector, bool? value)
        {
            BrilaTor.Enums.eConfigurationVariableType? eConfigurationVariableType = null;

            if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX1))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit1;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX2))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit2;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX3))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit3;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX4))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit4;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX5))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit5;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX6))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit6;
            else if (connector.Equals(BrilaTor.Enums.eConnectorPhysical.AUX7))
                eConfigurationVariableType = BrilaTor.Enums.eConfigurationVariableType.Bit7;

            if (eConfigurationVariableType != null)
            {
                // Null clears both direction bits, so the connector is active in both directions.
                if (value == null)
                {
                    this.Decoder.GetConfigurationVariable(0, 0, 113, eConfigurationVariableType.Value, null, null, 0).Value = 0;
                    this.Decoder.GetConfigurationVariable(0, 0, 114, eConfigurationVariableType.Value, null, null, 0).Value = 0;
                }
                else if (value == true)
                {
                    // True sets only the backward bit in CV 114 and clears the forward bit, so the
                    // getter reads true back.
                    this.Decoder.GetConfigurationVariable(0, 0, 113, eConfigurationVariableType.Value, null, null, 0).Value = 0;
                    this.Decoder.GetConfigurationVariable(0, 0, 114, eConfigurationVariableType.Value, null, null, 0).Value = 1;
                }
                else
                {
                    // False sets only the forward bit in CV 113, so the getter reads false back.
                    this.Decoder.GetConfigurationVariable(0, 0, 113, eConfigurationVariableType.Value, null, null, 0).Value = 1;
                    this.Decoder.GetConfigurationVariable(0, 0, 114, eConfigurationVariableType.Value, null, null, 0).Value = 0;
                }
            }
        }
        #endregion
        #region simulation

        /// <summary>
        /// start simulation, returns cancellationToken to stop simulation
        /// </summary>
        public System.Threading.CancellationTokenSource SimulationStart()
        {
            // Hands off to the decoder, which returns the token source that the caller uses to
            // stop the run.
            return this.Decoder.StartSimulation();
        }

        /// <summary>
        /// Cancel simulation
        /// </summary>
        public void SimulationCancel()
        {
            // Stops through the decoder rather than through the token source returned by
            // SimulationStart.
            this.Decoder.StopSimulation();
        }

        /// <summary>
        /// Set speed for simulation
        /// </summary>
        public BrilaTor.Models.Cars.Speed SimulationSpeed
        {
            get
            {
                return this.Decoder.Speed;
            }
            set
            {
                // Sets the decoder's target speed, which the running simulation uses.
                this.Decoder.Speed = value;
            }
        }

        /// <summary>
        /// Get current simulated speed
        /// </summary>
        public BrilaTor.Models.Cars.Speed SimulationSpeedCurrent
        {
            get
            {
                // Read-only. Reports the decoder's current simulated speed, which can differ from
                // the target speed in SimulationSpeed.
                return this.Decoder.CurrentSpeed;
            }
        }
        #endregion

        #region functionskeys
        public BrilaTor.Models.Decoders.Function[] GetCarFunctionKeys()
        {
            // ToArray copies the list, so adding or removing items in the returned array does not
            // change the decoder's collection. The Function objects themselves are shared.
            return this.Decoder.Functions.ToArray();
        }
        #endregion

        #region connector
        public BrilaTor.Models.Decoders.Connector[] GetCarConnectors()
        {
            // Returns a copy of the connector list; the Connector objects inside it are shared
            // with the decoder.
            return this.Decoder.Connectors.ToArray();
        }
        #endregion
    }
}
