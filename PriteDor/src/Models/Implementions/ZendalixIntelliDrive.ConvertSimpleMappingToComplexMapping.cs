/*
 * Converts the decoder's simple function-mapping CVs into complex function mappings. It reads the
 * CVs into a staging dictionary with one entry per function key F0 to F28. The CVs read are 33 to
 * 46, the shift CVs 100 and 101, the per-direction switch-off CVs 113 and 114, the light-off CVs
 * 107 and 108, and the key CVs 148, 149, 167 and 168. It then clears every used complex mapping
 * line and creates mappings from the staged entries. Automatic CV writing is switched off before
 * anything is read and is switched back on only after an explicit write-back, which happens only
 * when the datastore allows direct CV writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrilaTor.Models;
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project.BrakeControl;
using Newtonsoft.Json;
using System.ComponentModel;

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
        /// <summary>
        /// Returns true when the conversion has run, or when complex mapping was already enabled
        /// (in which case nothing is changed). Each entry in dummyMappings collects forward and
        /// backward logical and physical outputs plus keys to switch off. Order matters: removals
        /// from CV113/114 run before the CV107/108 and key-CV additions, so those later additions
        /// are never removed.
        /// </summary>
        public override async Task<bool> ConvertSimpleMappingToComplexMapping()
        {
            // An already-converted decoder is left untouched, so calling this twice does not wipe
            // or duplicate existing complex mappings.
            if (IsComplexMappingEnabled)
                return true;

            // Automatic CV writing stays off for the whole conversion. It is set back to true only
            // inside the write-back branch at the end, so without direct writes it remains false
            // after this method.
            Decoder.AutomaticWriteConfigurationVariable = false;

            // Keys 0 to 28 are the dictionary keys, so later lookups with a key number of 29 or
            // more would throw; every CV-derived index below is kept within this range.
            var dummyMappings = new Dictionary<byte, ConvertSimpleMappingToComplexMappingDummy>();
            for (byte i = 0; i < 29; i++)
                dummyMappings.Add(i, new ConvertSimpleMappingToComplexMappingDummy());

            // CV100 holds shift flags. Bit 4 (16) shifts CV33 and bit 5 (32) shifts CV34, while
            // bits 0 to 3 shift CV35 to CV38 in order.
            var cv100 = Decoder.GetConfigurationVariable(0, 0, 100, eConfigurationVariableType.Byte8, "Function Mapping Shift", "Änderung der Zuordnung in CV33-38", 0);

            // A missing CV100 value becomes 0, meaning no shift for any of CV33 to CV38.
            byte cv100val = cv100.Value.GetValueOrDefault();

            // CV33 fills only the forward lists of key F0; CV34 below fills the backward lists of
            // the same key.
            var cv33 = Decoder.GetConfigurationVariable(0, 0, 33, eConfigurationVariableType.Byte8, "Einfaches Function Mapping", "", 0);

            // Value is nullable, and a lifted comparison with null is false, so a missing CV33 is
            // skipped just like a value of 0.
            if (cv33.Value > 0)
            {
                // Unshifted bit order is AUX0_FRONT, AUX0_REAR, AUX1, AUX2, AUX3, AUX4, Staging,
                // ABV1. With the shift it is AUX2, AUX3, AUX4, Staging, ABV1, AUX5, AUX6, AUX7.
                // Example: CV33 = 0x05 with CV100 = 0 gives AUX0_FRONT and AUX1; with CV100 = 16
                // it gives AUX2 and AUX4.
                if ((cv33.Value & 0x01) == 1)
                {
                    //An AUX0
                    dummyMappings[0].ForwardsConnectorsPhysical.Add(
                        (cv100val & 16) == 16 ? eConnectorPhysical.AUX2 : eConnectorPhysical.AUX0_FRONT);
                }

                if ((cv33.Value & 0x02) == 2)
                    dummyMappings[0].ForwardsConnectorsPhysical.Add(
                        (cv100val & 16) == 16 ? eConnectorPhysical.AUX3 : eConnectorPhysical.AUX0_REAR);

                if ((cv33.Value & 4) == 4)
                    dummyMappings[0].ForwardsConnectorsPhysical.Add(
                        (cv100val & 16) == 16 ? eConnectorPhysical.AUX4 : eConnectorPhysical.AUX1);

                // The else binds to the inner shift test, so a set bit 3 adds exactly one output.
                // It adds the logical Staging output when shifted and physical AUX2 otherwise.
                if ((cv33.Value & 8) == 8)
                    if ((cv100val & 16) == 16)
                        dummyMappings[0].ForwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                    else
                        dummyMappings[0].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);

                // Bit 4 gives logical ABV1 when shifted, otherwise physical AUX3.
                if ((cv33.Value & 0x10) == 0x10)
                    if ((cv100val & 16) == 16)
                        dummyMappings[0].ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                    else
                        dummyMappings[0].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);

                // Bit 5 gives AUX5 when shifted, otherwise AUX4.
                if ((cv33.Value & 0x20) == 0x20)
                    dummyMappings[0].ForwardsConnectorsPhysical.Add(
                        (cv100val & 16) == 16 ? eConnectorPhysical.AUX5 : eConnectorPhysical.AUX4);

                // Bits 6 and 7 swap roles with bits 3 and 4: here the unshifted case is the
                // logical one (Staging, ABV1) and the shifted case is physical (AUX6, AUX7).
                if ((cv33.Value & 0x40) == 0x40)
                    if ((cv100val & 16) == 16)
                        dummyMappings[0].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                    else
                        dummyMappings[0].ForwardsConnectorsLogical.Add(eConnectorLogical.Staging);

                if ((cv33.Value & 0x80) == 0x80)
                    if ((cv100val & 16) == 16)
                        dummyMappings[0].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                    else
                        dummyMappings[0].ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
            }

            // CV34 uses the same bit table as CV33 but for F0's backward lists, with CV100 bit 5
            // (32) as its shift flag.
            var cv34 = Decoder.GetConfigurationVariable(0, 0, 34, eConfigurationVariableType.Byte8, "Einfaches Function Mapping", "", 0);

            // Missing or zero CV34 leaves F0 with no backward outputs from this step.
            if (cv34.Value > 0)
            {
                // Bit 0 maps to AUX2 when CV100 bit 5 is set, otherwise to AUX0_FRONT.
                if ((cv34.Value & 0x01) == 1)
                {
                    //An AUX0
                    dummyMappings[0].BackwardsConnectorsPhysical.Add(
                        (cv100val & 32) == 32 ? eConnectorPhysical.AUX2 : eConnectorPhysical.AUX0_FRONT);
                }

                if ((cv34.Value & 0x02) == 2)
                    dummyMappings[0].BackwardsConnectorsPhysical.Add(
                        (cv100val & 32) == 32 ? eConnectorPhysical.AUX3 : eConnectorPhysical.AUX0_REAR);

                if ((cv34.Value & 4) == 4)
                    dummyMappings[0].BackwardsConnectorsPhysical.Add(
                        (cv100val & 32) == 32 ? eConnectorPhysical.AUX4 : eConnectorPhysical.AUX1);

                // As for CV33, the else pairs with the inner test, choosing logical Staging
                // (shifted) or physical AUX2.
                if ((cv34.Value & 8) == 8)
                    if ((cv100val & 32) == 32)
                        dummyMappings[0].BackwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                    else
                        dummyMappings[0].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);

                if ((cv34.Value & 0x10) == 0x10)
                    if ((cv100val & 32) == 32)
                        dummyMappings[0].BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                    else
                        dummyMappings[0].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);

                if ((cv34.Value & 0x20) == 0x20)
                    dummyMappings[0].BackwardsConnectorsPhysical.Add(
                        (cv100val & 32) == 32 ? eConnectorPhysical.AUX5 : eConnectorPhysical.AUX4);

                // Bits 6 and 7 are physical AUX6/AUX7 when shifted and logical Staging/ABV1
                // otherwise.
                if ((cv34.Value & 0x40) == 0x40)
                    if ((cv100val & 32) == 32)
                        dummyMappings[0].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                    else
                        dummyMappings[0].BackwardsConnectorsLogical.Add(eConnectorLogical.Staging);

                if ((cv34.Value & 0x80) == 0x80)
                    if ((cv100val & 32) == 32)
                        dummyMappings[0].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                    else
                        dummyMappings[0].BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
            }

            // CV35 to CV38 feed keys F1 to F4 through the index i - 34 (CV35 goes to F1, CV38 goes
            // to F4). Each set bit adds the same output to both directions.
            for (byte i = 35; i < 39; i++)
            {
                // Each CV in the range is read on every iteration, whether or not its value turns
                // out to be zero.
                var cv35to38 = Decoder.GetConfigurationVariable(0, 0, i, eConfigurationVariableType.Byte8, "Einfaches Function Mapping", "", 0);

                // cv100bit keeps the masked bit value rather than 0 or 1. For example, CV37 with
                // CV100 = 4 gives 4, so only the "> 0" test below is meaningful.
                byte cv100bit = 0;

                // Each CV is tied to one CV100 bit: CV35 to bit 0, CV36 to bit 1, CV37 to bit 2,
                // CV38 to bit 3.
                switch (i)
                {
                    case 35:
                        cv100bit = (byte)(cv100val & 1);
                        break;
                    case 36:
                        cv100bit = (byte)(cv100val & 2);
                        break;
                    case 37:
                        cv100bit = (byte)(cv100val & 4);
                        break;
                    case 38:
                        cv100bit = (byte)(cv100val & 8);
                        break;
                }

                // A missing or zero value adds nothing for this key.
                if (cv35to38.Value > 0)
                {
                    // Bit table matches CV33. Unshifted: AUX0_FRONT, AUX0_REAR, AUX1, AUX2, AUX3,
                    // AUX4, Staging, ABV1. Shifted: AUX2, AUX3, AUX4, Staging, ABV1, AUX5, AUX6,
                    // AUX7.
                    if ((cv35to38.Value & 0x01) == 1)
                    {
                        //An AUX0
                        if (cv100bit > 0)
                        {
                            // Adding to both lists keeps the two directions equal, which lets the
                            // final pass merge them into one mapping unless CV113/114 later
                            // removes an output from only one side.
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_FRONT);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_FRONT);
                        }
                    }

                    if ((cv35to38.Value & 0x02) == 2)
                    {
                        if (cv100bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_REAR);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_REAR);
                        }
                    }


                    if ((cv35to38.Value & 4) == 4)
                    {
                        if (cv100bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX1);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX1);
                        }
                    }


                    // Bit 3 switches between a logical output (Staging) when shifted and physical
                    // AUX2 otherwise, in both directions.
                    if ((cv35to38.Value & 8) == 8)
                    {
                        if (cv100bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                        }
                    }


                    // Bit 4 switches between logical ABV1 when shifted and physical AUX3
                    // otherwise.
                    if ((cv35to38.Value & 0x10) == 0x10)
                    {
                        if (cv100bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                        }
                    }

                    if ((cv35to38.Value & 0x20) == 0x20)
                    {
                        if (cv100bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                        }

                    }


                    // Unlike bits 3 and 4, bit 6 is physical (AUX6) when shifted and logical
                    // Staging when not.
                    if ((cv35to38.Value & 0x40) == 0x40)
                    {
                        if (cv100bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                        }
                    }


                    // Bit 7 is physical AUX7 when shifted and logical ABV1 otherwise.
                    if ((cv35to38.Value & 0x80) == 0x80)
                    {
                        if (cv100bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                        }
                    }
                }
            }

            // CV101 holds the shift flags for CV39 to CV46, one bit each, with bit n belonging to
            // CV 39 + n.
            var cv101 = Decoder.GetConfigurationVariable(0, 0, 101, eConfigurationVariableType.Byte8, "Function Mapping Shift", "Änderung der Zuordnung in CV39-46", 0);

            // A missing CV101 becomes 0, so none of CV39 to CV46 is shifted.
            byte cv101val = cv101.Value.GetValueOrDefault();

            // CV39 to CV46 feed keys F5 to F12 through i - 34. For example, CV41 fills F7 and uses
            // CV101 bit 2 (value 4).
            for (byte i = 39; i < 47; i++)
            {
                var cv39to46 = Decoder.GetConfigurationVariable(0, 0, i, eConfigurationVariableType.Byte8, "Einfaches Function Mapping", "", 0);

                byte cv101bit = 0;

                // The mask doubles with each CV, from 1 for CV39 up to 128 for CV46.
                switch (i)
                {
                    case 39:
                        cv101bit = (byte)(cv101val & 1);
                        break;
                    case 40:
                        cv101bit = (byte)(cv101val & 2);
                        break;
                    case 41:
                        cv101bit = (byte)(cv101val & 4);
                        break;
                    case 42:
                        cv101bit = (byte)(cv101val & 8);
                        break;
                    case 43:
                        cv101bit = (byte)(cv101val & 16);
                        break;
                    case 44:
                        cv101bit = (byte)(cv101val & 32);
                        break;
                    case 45:
                        cv101bit = (byte)(cv101val & 64);
                        break;
                    case 46:
                        cv101bit = (byte)(cv101val & 128);
                        break;
                }

                // Same bit table and both-direction handling as for CV35 to CV38.
                if (cv39to46.Value > 0)
                {
                    // Bit 0 gives AUX2 when shifted, otherwise AUX0_FRONT.
                    if ((cv39to46.Value & 0x01) == 1)
                    {
                        //An AUX0
                        if (cv101bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_FRONT);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_FRONT);
                        }
                    }

                    if ((cv39to46.Value & 0x02) == 2)
                    {
                        if (cv101bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_REAR);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_REAR);
                        }
                    }

                    if ((cv39to46.Value & 4) == 4)
                    {
                        if (cv101bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX1);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX1);
                        }
                    }

                    // Bit 3 gives logical Staging when shifted, otherwise physical AUX2.
                    if ((cv39to46.Value & 8) == 8)
                    {
                        if (cv101bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                        }
                    }

                    // Bit 4 gives logical ABV1 when shifted, otherwise physical AUX3.
                    if ((cv39to46.Value & 0x10) == 0x10)
                    {
                        if (cv101bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                        }
                    }

                    if ((cv39to46.Value & 0x20) == 0x20)
                    {
                        if (cv101bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                        }
                    }

                    // Bit 6 gives physical AUX6 when shifted, otherwise logical Staging.
                    if ((cv39to46.Value & 0x40) == 0x40)
                    {
                        if (cv101bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                        }
                    }

                    // Bit 7 gives physical AUX7 when shifted, otherwise logical ABV1.
                    if ((cv39to46.Value & 0x80) == 0x80)
                    {
                        if (cv101bit > 0)
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                        }
                        else
                        {
                            dummyMappings[(byte)(i - 34)].ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                            dummyMappings[(byte)(i - 34)].BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                        }
                    }
                }
            }

            // In CV113, a set bit means that output is off when moving forward; the removals act
            // on every key's forward physical list.
            var cv113 = Decoder.GetConfigurationVariable(0, 0, 113, eConfigurationVariableType.Byte8, "Ausschalten des Funktionsausgänge in Fahrtrichtung vorwärts", "0: Ausgang ein, 1: Ausgang aus", 0);

            // A missing CV113 is treated as 0, which keeps all outputs on in every forward
            // list.
            byte cv113val = cv113.Value.HasValue ? cv113.Value.Value : (byte)0;

            // Bit 0 is never tested, so AUX0_FRONT and AUX0_REAR always survive. Bits 1 to 7
            // remove AUX1 to AUX7. List.Remove drops only the first match and does nothing when
            // the output is absent. Example: CV113 = 6 removes AUX1 and AUX2 from every forward
            // list.
            for (byte i = 0; i < 29; i++)
            {
                // Logical outputs (Staging, ABV1) are not touched here, so they survive any CV113
                // value.
                if ((cv113val & 2) > 0)
                {
                    dummyMappings[i].ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX1);
                }

                if ((cv113val & 4) > 0)
                {
                    dummyMappings[i].ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX2);
                }

                if ((cv113val & 8) > 0)
                {
                    dummyMappings[i].ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX3);
                }

                if ((cv113val & 16) > 0)
                {
                    dummyMappings[i].ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX4);
                }

                if ((cv113val & 32) > 0)
                {
                    dummyMappings[i].ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX5);
                }

                if ((cv113val & 64) > 0)
                {
                    dummyMappings[i].ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX6);
                }

                if ((cv113val & 128) > 0)
                {
                    dummyMappings[i].ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX7);
                }
            }


            // CV114 works like CV113 but for the backward direction. A missing value is likewise
            // treated as 0.
            var cv114 = Decoder.GetConfigurationVariable(0, 0, 114, eConfigurationVariableType.Byte8, "Ausschalten des Funktionsausgänge in Fahrtrichtung rückwärts", "0: Ausgang ein, 1: Ausgang aus", 0);

            byte cv114val = cv114.Value.HasValue ? cv114.Value.Value : (byte)0;

            // Mirrors the CV113 loop on the backward physical lists. Removing an output from only
            // one direction makes that key's two sides differ, which later splits it into separate
            // forward and backward mappings.
            for (byte i = 0; i < 29; i++)
            {
                if ((cv114val & 2) > 0)
                {
                    dummyMappings[i].BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX1);
                }

                if ((cv114val & 4) > 0)
                {
                    dummyMappings[i].BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX2);
                }

                if ((cv114val & 8) > 0)
                {
                    dummyMappings[i].BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX3);
                }

                if ((cv114val & 16) > 0)
                {
                    dummyMappings[i].BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX4);
                }

                if ((cv114val & 32) > 0)
                {
                    dummyMappings[i].BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX5);
                }

                if ((cv114val & 64) > 0)
                {
                    dummyMappings[i].BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX6);
                }

                if ((cv114val & 128) > 0)
                {
                    dummyMappings[i].BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX7);
                }
            }

            // CV107 and CV108 each pack an output index in the high nibble and a function key in
            // the low nibble, as their descriptions state.
            var cv107 = Decoder.GetConfigurationVariable(0, 0, 107, eConfigurationVariableType.Byte8, "Beleuchtung vorne abschalten", "Ausgang (Rotes Licht Hinten) * 16 + Funktionstaste", 0);
            var cv108 = Decoder.GetConfigurationVariable(0, 0, 108, eConfigurationVariableType.Byte8, "Beleuchtung hinten abschalten", "Ausgang (Rotes Licht Vorne) * 16 + Funktionstaste", 0);

            // Missing values become 0, which fails the check below.
            var cv107val = cv107.Value.GetValueOrDefault();
            var cv108val = cv108.Value.GetValueOrDefault();

            // Both CVs must be set, non-zero and not 0xFF; otherwise this whole light-off step is
            // skipped.
            if (cv107val > 0 && cv108val > 0 && cv107val != 0xff && cv108val != 0xff)
            {
                // The low nibble gives a key from 0 to 15, always within the 29 staged entries.
                byte FLogicalValForward = (byte)(cv107val & 0x0f);
                byte FLogicalValBackward = (byte)(cv108val & 0x0f);

                // The output is the enum value 10 plus the high nibble. For example, CV107 = 0x23
                // selects key F3 and connector value 12.
                eConnectorPhysical connectorForward = (eConnectorPhysical)(10 + (cv107val >> 4));
                eConnectorPhysical connectorBackward = (eConnectorPhysical)(10 + (cv108val >> 4));

                // The CV107 key gets the CV107 output forward and the CV108 output backward.
                dummyMappings[FLogicalValForward].ForwardsConnectorsPhysical.Add(connectorForward);
                dummyMappings[FLogicalValForward].BackwardsConnectorsPhysical.Add(connectorBackward);

                // The CV108 key gets AUX0_FRONT forward and AUX0_REAR backward.
                dummyMappings[FLogicalValBackward].ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_FRONT);
                dummyMappings[FLogicalValBackward].BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_REAR);

                // Both keys are recorded as switch-off keys on F0, and become Offs on whichever F0
                // mapping(s) the final pass creates. If both keys are equal the key appears twice.
                dummyMappings[0].FunctionKeysOff.Add(FLogicalValForward);
                dummyMappings[0].FunctionKeysOff.Add(FLogicalValBackward);
            }

            // CV148 names the key for logical output ABV2.
            var cv148 = Decoder.GetConfigurationVariable(0, 0, 148, eConfigurationVariableType.Byte8, "Funktionstastennummer für ABV 2", "255 = aus", 0);

            // A missing value becomes 0xFF, which the range check rejects, as does any value from
            // 29 to 255.
            byte cv148val = cv148.Value.HasValue ? cv148.Value.Value : (byte)0xff;

            // Only keys 0 to 28 exist in the staging dictionary, so this check prevents a
            // missing-key exception.
            if (cv148val < 29)
            {
                // ABV2 goes on both directions, so it does not by itself split the key's mapping.
                dummyMappings[cv148val].ForwardsConnectorsLogical.Add(eConnectorLogical.ABV2);
                dummyMappings[cv148val].BackwardsConnectorsLogical.Add(eConnectorLogical.ABV2);
            }


            // CV149 does the same for logical output ABV3, with 0xFF or any value from 29 upward
            // meaning no key.
            var cv149 = Decoder.GetConfigurationVariable(0, 0, 149, eConfigurationVariableType.Byte8, "Funktionstastennummer für ABV 3", "255 = aus", 0);

            byte cv149val = cv149.Value.HasValue ? cv149.Value.Value : (byte)0xff;

            if (cv149val < 29)
            {
                dummyMappings[cv149val].ForwardsConnectorsLogical.Add(eConnectorLogical.ABV3);
                dummyMappings[cv149val].BackwardsConnectorsLogical.Add(eConnectorLogical.ABV3);
            }

            // The servo keys on the SUSI pins are read only for types other than
            // DrateViaDecoder4_1G.
            if (!(this is DrateViaDecoder4_1G))
            {
                // CV167 names the key whose mapping drives the SUSICLK pin in both directions.
                var cv167 = Decoder.GetConfigurationVariable(0, 0, 167, eConfigurationVariableType.Byte8, "Funktionstastennummer für Servo 1", "An SUSI-CLK", 0);

                // A missing value becomes 0xFF, which the range check rejects.
                byte cv167val = cv167.Value.HasValue ? cv167.Value.Value : (byte)0xff;

                if (cv167val < 29)
                {
                    dummyMappings[cv167val].ForwardsConnectorsPhysical.Add(eConnectorPhysical.SUSICLK);
                    dummyMappings[cv167val].BackwardsConnectorsPhysical.Add(eConnectorPhysical.SUSICLK);
                }

                // CV168 names the key for the SUSIDATA pin, with the same range rule.
                var cv168 = Decoder.GetConfigurationVariable(0, 0, 168, eConfigurationVariableType.Byte8, "Funktionstastennummer für Servo 2", "An SUSI-Data", 0);

                byte cv168val = cv168.Value.HasValue ? cv168.Value.Value : (byte)0xff;

                if (cv168val < 29)
                {
                    dummyMappings[cv168val].ForwardsConnectorsPhysical.Add(eConnectorPhysical.SUSIDATA);
                    dummyMappings[cv168val].BackwardsConnectorsPhysical.Add(eConnectorPhysical.SUSIDATA);
                }
            }


            // The flag is set before any complex mapping line is built or cleared, and before any
            // mapping is added.
            IsComplexMappingEnabled = true;

            for (byte i = 1; i < 33; i++)
            {
                var mapping1 = new ZendalixIntelliDriveFunctionComplexMappingLine(this, i);

                if (mapping1.IsUsed)
                    mapping1.Clear();
            }

            // Each staged key becomes one direction-neutral mapping when its two sides hold the
            // same outputs. Otherwise it becomes separate forward and backward mappings.
            for (byte i = 0; i < 29; i++)
            {
                // Equal counts are checked first, so the containment loops below only need to look
                // for each forward item on the backward side.
                var enableMapping = dummyMappings[i].ForwardsConnectorsLogical.Count == dummyMappings[i].BackwardsConnectorsLogical.Count
                    && dummyMappings[i].ForwardsConnectorsPhysical.Count == dummyMappings[i].BackwardsConnectorsPhysical.Count;

                if (enableMapping)
                {
                    // One forward logical output missing from the backward list is enough to split
                    // the key.
                    for (int j = 0; j < dummyMappings[i].ForwardsConnectorsLogical.Count; j++)
                        if (!dummyMappings[i].BackwardsConnectorsLogical.Contains(dummyMappings[i].ForwardsConnectorsLogical[j]))
                        {
                            enableMapping = false;
                            break;
                        }
                }


                // Physical outputs get the same containment check. Example: F0 with CV33 = 1 and
                // CV34 = 2 gives forward AUX0_FRONT and backward AUX0_REAR, with equal counts but
                // no match, so F0 is split.
                if (enableMapping)
                {
                    for (int j = 0; j < dummyMappings[i].ForwardsConnectorsPhysical.Count; j++)
                        if (!dummyMappings[i].BackwardsConnectorsPhysical.Contains(dummyMappings[i].ForwardsConnectorsPhysical[j]))
                        {
                            enableMapping = false;
                            break;
                        }
                }


                // An entry with no outputs at all also passes every check, so a mapping holding
                // just its key is added for it.
                if (enableMapping)
                {
                    // No direction is assigned here, so the mapping keeps whatever Direction
                    // AddFunctionMapping gives it, and the name below reflects that value.
                    var mapping = this.AddFunctionMapping();
                    // GetFunctionKey turns the key number into the key object stored in Ons.
                    mapping.Ons.Add(GetFunctionKey(i));


                    // Only entry F0 ever has switch-off keys, which come from the CV107/CV108
                    // step.
                    foreach (var functionKeys in dummyMappings[i].FunctionKeysOff)
                        mapping.Offs.Add(GetFunctionKey(functionKeys));

                    foreach (var connector in dummyMappings[i].ForwardsConnectorsLogical)
                        mapping.OutsLogical.Add(connector);

                    foreach (var connector in dummyMappings[i].ForwardsConnectorsPhysical)
                        mapping.OutsPhysical.Add(connector);

                    // The name is the key number plus the direction text, for example "F3: "
                    // followed by the direction name.
                    mapping.Name = $"F{i}: {mapping.Direction.ToString()}";
                }
                else
                {
                    // In the split case, each side gets a mapping only if it has at least one
                    // logical or physical output, so an empty side produces nothing.
                    if (dummyMappings[i].ForwardsConnectorsLogical.Count > 0 || dummyMappings[i].ForwardsConnectorsPhysical.Count > 0)
                    {
                        // The forward mapping carries only the forward lists, and the same
                        // switch-off keys as the backward one.
                        var mappingf = this.AddFunctionMapping();
                        mappingf.Direction = eDirections.Forward;
                        mappingf.Ons.Add(GetFunctionKey(i));

                        foreach (var functionKeys in dummyMappings[i].FunctionKeysOff)
                            mappingf.Offs.Add(GetFunctionKey(functionKeys));

                        mappingf.Direction = eDirections.Forward;

                        foreach (var connector in dummyMappings[i].ForwardsConnectorsLogical)
                            mappingf.OutsLogical.Add(connector);

                        foreach (var connector in dummyMappings[i].ForwardsConnectorsPhysical)
                            mappingf.OutsPhysical.Add(connector);

                        mappingf.Name = $"F{i}: {mappingf.Direction.ToString()}";
                    }

                    // The backward mapping is built the same way from the backward lists, with its
                    // direction set to Backward.
                    if (dummyMappings[i].BackwardsConnectorsLogical.Count > 0 || dummyMappings[i].BackwardsConnectorsPhysical.Count > 0)
                    {
                        var mappingb = this.AddFunctionMapping();
                        mappingb.Direction = eDirections.Backward;
                        mappingb.Ons.Add(GetFunctionKey(i));

                        foreach (var functionKeys in dummyMappings[i].FunctionKeysOff)
                            mappingb.Offs.Add(GetFunctionKey(functionKeys));

                        mappingb.Direction = eDirections.Backward;

                        foreach (var connector in dummyMappings[i].BackwardsConnectorsLogical)
                            mappingb.OutsLogical.Add(connector);

                        foreach (var connector in dummyMappings[i].BackwardsConnectorsPhysical)
                            mappingb.OutsPhysical.Add(connector);

                        // The name differs from the forward one only in the direction text, so
                        // split keys show up as a pair such as "F0: Forward" and "F0: Backward".
                        mappingb.Name = $"F{i}: {mappingb.Direction.ToString()}";
                    }
                }
            }

            // The collected CV changes are written and automatic writing is restored only when
            // direct CV writing is enabled; otherwise both steps are skipped.
            if (Datastore.IsWriteCvDirectEnabled)
            {
                // The write is awaited before automatic writing is switched back on.
                await Decoder.WriteChangedConfigurationVariables();
                Decoder.AutomaticWriteConfigurationVariable = true;
            }

            // Every path that completes the conversion returns true; nothing in this method
            // returns false.
            return true;
        }

    }
}
