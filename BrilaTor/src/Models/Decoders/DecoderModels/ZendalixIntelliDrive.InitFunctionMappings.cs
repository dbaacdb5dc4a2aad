/*
 * Rebuilds the decoder's list of function mappings from its configuration variables. One flag bit
 * chooses between a simple layout with up to ten mappings and an extended layout with exactly
 * thirty-two. Before the list is cleared, the name of each existing mapping is saved by its
 * 1-based position. The code then reads configuration bits one lookup at a time through
 * GetConfigurationVariable and turns each set bit into a condition (function on or off, direction,
 * driving) or a connector (physical or logical); these are packed into new FunctionMapping
 * objects. AutomaticReadConfigurationVariable is switched off for the reads and put back
 * afterwards, and the rebuild is skipped entirely while AuroRefreshFunctionMappings is false.
 */
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Linq;
using static BrilaTor.Models.Decoders.ConfigurationVariable;

namespace BrilaTor.Models.Decoders.DecoderModels
{
    public partial class ZendalixIntelliDrive : iDecoder
    {
        /// <summary>
        /// Returns false and changes nothing when refreshing is disabled. Otherwise it empties
        /// FunctionMappings, refills it only from the configuration bits read below, and returns
        /// true. Saved names are reapplied only in the extended layout; in the simple layout every
        /// new mapping keeps whatever name its constructor gives it.
        /// </summary>
        public override bool InitFunctionMappings()
        {
            // This exit comes before the auto-read flag is touched, so there is nothing to restore
            // on this path, and the existing mappings and their names stay as they were.
            if (!AuroRefreshFunctionMappings)
                return false;

            // The caller's current setting is kept so that the end of the method restores exactly
            // that value instead of forcing it on; a caller that had automatic reading off still
            // has it off afterwards.
            bool autoReadValueBefore = AutomaticReadConfigurationVariable;
            // Stays off for the whole rebuild, which makes one lookup per checked bit. The
            // extended layout checks 94 bits per mapping, so 32 mappings give 3008 lookups; the
            // simple layout checks 8 bits on each of 10 variables, which is 80 lookups. The mode
            // lookup on the next line adds one more.
            AutomaticReadConfigurationVariable = false;
            // Uses the overload that takes an address triple (0, 0, 96), a label, a description
            // and a default of 0. GetValueOrDefault turns a missing value into 0, so an unset or
            // unread bit selects the simple layout. Any non-zero value selects the extended
            // layout.
            bool isSimpleFunctionMapping = (GetConfigurationVariable(0, 0, 96, eConfigurationVariableType.Bit0, "Art des Function Mappings", "0: einfaches Function Mapping, 1: erweitertes Function Mapping", 0).Value.GetValueOrDefault() == 0);
            // Keys are 1-based positions in the old list, so they line up with
            // functionMappingNummer in the extended loop; the name of the n-th old mapping goes to
            // the n-th new one. Only the extended branch reads this dictionary.
            Dictionary<int, TranslationDictionary> functionNames = new Dictionary<int, TranslationDictionary>();

            #region Functionsnamen sichern
            // *******************************
            // Functionsnamen sichern
            // *******************************
            int index = 1;
            // If enumerating the old list throws, the exception is dropped. The names gathered up
            // to that point are kept, and the rebuild goes on with them.
            try
            {
                // Enumeration order sets the position, and so the key, of each saved name;
                // reordering FunctionMappings before this call changes which new mapping inherits
                // which name.
                foreach (FunctionMapping fm in FunctionMappings)
                {
                    // A null entry still gets a key, with a placeholder built from "FM" and its
                    // position; for example, a null third entry is stored as "FM3". Positions
                    // after a null therefore keep their own numbers.
                    if (fm == null)
                        functionNames.Add(index, new TranslationDictionary(String.Format("FM{0}", index)));
                    else
                        functionNames.Add(index, fm.Name);
                    // Incremented for null and non-null entries alike, so the keys run 1, 2, 3, …
                    // without gaps or duplicates, and Add cannot hit an existing key.
                    index++;
                }
            }
            catch (Exception)
            {
                
            }
            #endregion


            // Cleared only after the names are saved, because the saving loop enumerates this same
            // collection. From here on the list holds only what the selected branch adds.
            FunctionMappings.Clear();

            // True means the mode bit read 0 or had no value; everything else takes the extended
            // branch.
            if (isSimpleFunctionMapping)
            {
                #region Einfaches Function Mapping
                // *******************************
                // Function Mappings anlegen
                // *******************************
                for (ushort cv = 33; cv < 43; cv++)
                {
                    // *******************************
                    // Zeitig Condition- und Connector-Liste anlegen, die zu einer 
                    // Function Mapping gehören.
                    // *******************************
                    List<FunctionMapping.Condition> fmCoditions = new List<FunctionMapping.Condition>();
                    // Each pass over variables 33 to 42 builds at most one mapping. Its conditions
                    // come from the variable number alone, and its connectors come from the eight
                    // bits of that variable. Both lists are created fresh on each pass, so nothing
                    // carries over between variables.
                    List<Connector> fmConnectors = new List<Connector>();

                    // *******************************
                    // Function Mapping Menü label (Die Condition zum
                    // Ein-/Ausschalten des Licht/Scheinwerfermenüs)
                    // *******************************
                    if (cv == 33)
                    {
                        // Variable 33 gets two conditions: function F0 switched on, and forward
                        // direction.
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F0)));
                        // Stored next to the F0 condition in the same list. Variable 34 differs
                        // from this one only in the direction it adds.
                        fmCoditions.Add(FunctionMapping.Condition.ConditionDirection(this, eDirections.Forward));
                    }
                    else if (cv == 34)
                    {
                        // Variable 34 also starts from F0 switched on.
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F0)));
                        // Backward direction, the counterpart of the forward condition stored for
                        // variable 33.
                        fmCoditions.Add(FunctionMapping.Condition.ConditionDirection(this, eDirections.Backward));
                    }
                    else
                    {
                        // Variables 35 to 42 pass cv − 34 straight to GetFunction: variable 35
                        // gives function number 1, and variable 42 gives 8. These mappings carry
                        // no direction condition, unlike the first two.
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)(cv - 34))));
                    }

                    // *******************************
                    // Welche Licht-/Scheinwerferconnectors sollen einer Function Mapping zugeordnet werden?
                    // *******************************
                    if (GetConfigurationVariable(cv, eConfigurationVariableType.Bit0).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorPhysical.AUX0_FRONT));

                    // Bits are checked from low to high, so connectors enter the list in the order
                    // AUX0_FRONT (bit 0), AUX0_REAR (bit 1), then AUX1 to AUX6 (bits 2 to 7). A
                    // connector is added only when the bit reads exactly 1. Here, bit 1 adds
                    // AUX0_REAR.
                    if (GetConfigurationVariable(cv, eConfigurationVariableType.Bit1).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorPhysical.AUX0_REAR));

                    // Bit 2 adds AUX1. For example, if variable 35 has only bits 0 and 2 set, its
                    // connector list is AUX0_FRONT followed by AUX1.
                    if (GetConfigurationVariable(cv, eConfigurationVariableType.Bit2).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorPhysical.AUX1));

                    // Bit 3 adds AUX2.
                    if (GetConfigurationVariable(cv, eConfigurationVariableType.Bit3).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorPhysical.AUX2));

                    // Bit 4 adds AUX3.
                    if (GetConfigurationVariable(cv, eConfigurationVariableType.Bit4).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorPhysical.AUX3));

                    // Bit 5 adds AUX4.
                    if (GetConfigurationVariable(cv, eConfigurationVariableType.Bit5).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorPhysical.AUX4));

                    // Bit 6 adds AUX5.
                    if (GetConfigurationVariable(cv, eConfigurationVariableType.Bit6).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorPhysical.AUX5));

                    // Bit 7 adds AUX6, the last output this layout can assign; AUX7, AUX8 and the
                    // SUSI connectors appear only in the extended layout.
                    if (GetConfigurationVariable(cv, eConfigurationVariableType.Bit7).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorPhysical.AUX6));

                    // *******************************
                    // Einfachen Function Mapping anlegen
                    // *******************************
                    if (fmConnectors.Count > 0)
                    {
                        // A variable with all eight bits clear produces no mapping, so this layout
                        // yields between 0 and 10 entries. Once any variable is skipped, a
                        // mapping's position in the list no longer equals cv − 32. The physical
                        // connectors go into the second constructor argument, and the third and
                        // fourth arguments are null.
                        FunctionMapping fm = new FunctionMapping(fmCoditions.ToArray(), fmConnectors.ToArray(), null, null);
                        // Appended in variable order, so the mappings for 33 and 34 come first
                        // whenever they exist.
                        FunctionMappings.Add(fm);
                    }
                }
                #endregion
            }
            else
            {
                #region Erweiterte Function Mappings
                // Builds mappings 1 to 32 in order, and each one is added even if no bit is set.
                // Per mapping, addresses 0x101 to 0x104 hold "function on" conditions and 0x107 to
                // 0x10A hold the matching "function off" conditions. In the first byte of each
                // set, bits 0 to 3 select F1 to F4, bit 4 selects F0, bit 6 adds a driving
                // condition (true for on, false for off), bit 7 adds forward or backward, and bit
                // 5 is not read. The following three bytes of each set cover F5 to F28, eight per
                // byte.
                for (int functionMappingNummer = 1; functionMappingNummer < 33; functionMappingNummer++)
                {
                    // Konfigurationsvariablenadressen bestimmen
                    byte adressByte = 8;
                    // Mappings 1 to 16 use sub-coordinate 0 and mappings 17 to 32 use 1, and both
                    // halves share the same addresses. The offset on the next line is (n − 1) % 16
                    // × 16. Mapping 1 gets 0 and reads from 0x101. Mapping 2 gets 16 and reads
                    // from 0x111. Mapping 16 gets 240 and reads from 0x1F1, up to 0x200 for its
                    // last byte. Mapping 17 starts again at offset 0 with sub-coordinate 1.
                    byte subCoordinate = (byte)(functionMappingNummer < 17 ? 0 : 1);

                    // 1. Konfigurationsvariablenadresse bestimmen
                    ushort functionMappingLinenNummer1 = (ushort)((functionMappingNummer - 1) % 16 * 16);

                    // *******************************
                    // Zeitig Condition- und Connector-Liste anlegen, die zu einer 
                    // neuen Function Mapping gehören.
                    // *******************************
                    List<FunctionMapping.Condition> fmCoditions = new List<FunctionMapping.Condition>();
                    // Collects the logical connectors, which go into the third constructor
                    // argument. These are ABV1, ABV2 and ABV3 and Staging from bits 4 to 7 of
                    // 0x10E; AUX0_P2 to AUX7_P2 from 0x10F, read from bit 7 down to bit 0 so that
                    // bit 7 gives AUX0_P2; and CROSS from bit 0 of 0x110.
                    List<Connector> fmConnectors = new List<Connector>();
                    // Collects the physical connectors, which go into the second constructor
                    // argument, the same slot the simple layout uses. The order is: AUX1 to AUX8
                    // from 0x10D; AUX0_FRONT, AUX0_REAR, SUSICLK and SUSIDATA from bits 0 to 3 of
                    // 0x10E; then SUSIF22 to SUSIF28 from bits 1 to 7 of 0x110.
                    List<Connector> fmExtendedConnector = new List<Connector>();

                    // Wenn condition function 1 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x101 + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F1)));

                    // Wenn condition function 2 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x101 + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F2)));

                    // Wenn condition function 3 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x101 + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F3)));

                    // Wenn condition function 4 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x101 + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F4)));

                    // Wenn condition function 5 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x101 + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F0)));

                    // Wenn Fahrtrichtungsunabhängig gesetzt ist
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x101 + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionDriving(this, true));

                    // Wenn Fahrtrichtung forward gesetzt ist
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x101 + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionDirection(this, eDirections.Forward));


                    // Wenn condition function 6 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x102 + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F5)));

                    // Wenn condition function 7 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x102 + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F6)));

                    // Wenn condition function 8 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x102 + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F7)));

                    // Wenn condition function 9 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x102 + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F8)));

                    // Wenn condition function 10 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x102 + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F9)));

                    // Wenn condition function 11 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x102 + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F10)));

                    // Wenn condition function 12 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x102 + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F11)));

                    // Wenn condition function 13 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x102 + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F12)));


                    // Wenn condition function 14 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x103 + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F13)));

                    // Wenn condition function 15 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x103 + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F14)));

                    // Wenn condition function 16 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x103 + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F15)));

                    // Wenn condition function 17 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x103 + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F16)));

                    // Wenn condition function 18 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x103 + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F17)));

                    // Wenn condition function 19 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x103 + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F18)));

                    // Wenn condition function 20 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x103 + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F19)));

                    // Wenn condition function 21 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x103 + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F20)));


                    // Wenn condition function 22 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x104 + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F21)));

                    // Wenn condition function 23 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x104 + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F22)));

                    // Wenn condition function 24 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x104 + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F23)));

                    // Wenn condition function 25 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x104 + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F24)));

                    // Wenn condition function 26 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x104 + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F25)));

                    // Wenn condition function 27 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x104 + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F26)));

                    // Wenn condition function 28 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x104 + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F27)));

                    // Wenn condition function 29 gesetzt ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x104 + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOn(GetFunction((byte)eFunctionNumber.F28)));

                    

                    // Wenn condition function 1 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x107 + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F1)));

                    // Wenn condition function 2 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x107 + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F2)));

                    // Wenn condition function 3 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x107 + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F3)));

                    // Wenn condition function 4 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x107 + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F4)));

                    // Wenn condition function 5 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x107 + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F0)));

                    // Wenn Fahrtrichtungsunabhängig gesetzt ist
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x107 + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionDriving(this, false));

                    // Wenn Fahrtrichtung backward gesetzt ist
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x107 + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionDirection(this, eDirections.Backward));


                    // Wenn condition function 6 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x108 + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F5)));

                    // Wenn condition function 7 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x108 + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F6)));

                    // Wenn condition function 8 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x108 + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F7)));

                    // Wenn condition function 9 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x108 + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F8)));

                    // Wenn condition function 10 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x108 + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F9)));

                    // Wenn condition function 11 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x108 + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F10)));

                    // Wenn condition function 12 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x108 + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F11)));

                    // Wenn condition function 13 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x108 + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F12)));


                    // Wenn condition function 14 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x109 + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F13)));

                    // Wenn condition function 15 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x109 + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F14)));

                    // Wenn condition function 16 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x109 + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F15)));

                    // Wenn condition function 17 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x109 + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F16)));

                    // Wenn condition function 18 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x109 + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F17)));

                    // Wenn condition function 19 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x109 + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F18)));

                    // Wenn condition function 20 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x109 + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F19)));

                    // Wenn condition function 21 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x109 + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F20)));


                    // Wenn condition function 22 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10A + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F21)));

                    // Wenn condition function 23 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10A + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F22)));

                    // Wenn condition function 24 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10A + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F23)));

                    // Wenn condition function 25 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10A + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F24)));

                    // Wenn condition function 26 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10A + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F25)));

                    // Wenn condition function 27 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10A + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F26)));

                    // Wenn condition function 28 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10A + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F27)));

                    // Wenn condition function 29 ausgeschaltet ist:
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10A + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmCoditions.Add(FunctionMapping.Condition.ConditionFunctionOff(GetFunction((byte)eFunctionNumber.F28)));


                    // Address 0x10D plus the offset is the first output byte; for mapping 2 it is
                    // 0x11D. Every one of its eight bits adds a physical output to the extended
                    // list, in bit order, so bit 0 adds AUX1. Addresses 0x105, 0x106, 0x10B and
                    // 0x10C are not read for any mapping.
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10D + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX1));

                    // Bit 1 adds AUX2.
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10D + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX2));

                    // Bit 2 adds AUX3.
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10D + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX3));

                    // Bit 3 adds AUX4.
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10D + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX4));

                    // Bit 4 adds AUX5.
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10D + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX5));

                    // Bit 5 adds AUX6.
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10D + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX6));

                    // Bit 6 adds AUX7, an output the simple layout cannot assign.
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10D + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX7));

                    // Bit 7 adds AUX8. This completes the byte, so a value of 0xFF at this address
                    // attaches all of AUX1 to AUX8, in that order, ahead of any outputs from the
                    // next bytes.
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10D + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX8));

                    // ON duration for AUX0-front
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10E + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX0_FRONT));

                    // ON duration for AUX0–rear
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10E + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.AUX0_REAR));

                    // ON duration for SUSI0
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10E + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.SUSICLK));
                    
                    // ON duration for SUSI1
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10E + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.SUSIDATA));

                    // ON duration for Staging A
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10E + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.ABV1));

                    // ON duration for Staging B
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10E + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.ABV2));

                    // ON duration for Staging C
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10E + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.ABV3));

                    // ON duration for Staging D
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10E + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.Staging));

                    // ON duration for Interface 2
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10F + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.AUX0_P2));

                    // ON duration for Interface 2
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10F + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.AUX1_P2));

                    // ON duration for Interface 2
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10F + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.AUX2_P2));

                    // ON duration for Interface 2
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10F + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.AUX3_P2));

                    // ON duration for Interface 2
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10F + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.AUX4_P2));

                    // ON duration for Interface 2
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10F + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.AUX5_P2));

                    // ON duration for Interface 2
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10F + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.AUX6_P2));

                    // ON duration for Interface 2
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x10F + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.AUX7_P2));

                    // ON duration for Connection D
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x110 + functionMappingLinenNummer1), eConfigurationVariableType.Bit0).Value == 1)
                        fmConnectors.Add(GetConnectorByName(eConnectorLogical.CROSS));

                    // ON duration for SUSI2
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x110 + functionMappingLinenNummer1), eConfigurationVariableType.Bit1).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.SUSIF22));

                    // ON duration for SUSI3
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x110 + functionMappingLinenNummer1), eConfigurationVariableType.Bit2).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.SUSIF23));

                    // ON duration for SUSI4
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x110 + functionMappingLinenNummer1), eConfigurationVariableType.Bit3).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.SUSIF24));

                    // ON duration for SUSI5
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x110 + functionMappingLinenNummer1), eConfigurationVariableType.Bit4).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.SUSIF25));

                    // ON duration for SUSI6
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x110 + functionMappingLinenNummer1), eConfigurationVariableType.Bit5).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.SUSIF26));

                    // ON duration for SUSI7
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x110 + functionMappingLinenNummer1), eConfigurationVariableType.Bit6).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.SUSIF27));

                    // ON duration for SUSI8
                    if (GetConfigurationVariable(adressByte, subCoordinate, (ushort)(0x110 + functionMappingLinenNummer1), eConfigurationVariableType.Bit7).Value == 1)
                        fmExtendedConnector.Add(GetConnectorByName(eConnectorPhysical.SUSIF28));



                    // *******************************
                    // Create Extended Function Mapping
                    // *******************************
                    FunctionMapping fm = new FunctionMapping(fmCoditions.ToArray(), fmExtendedConnector.ToArray(), fmConnectors.ToArray(), null);
                    // Reapplies the saved name for the same 1-based position. When the old list
                    // was shorter, for example three entries left by the simple layout, mappings 4
                    // to 32 keep the name given by the constructor. A null old entry at that
                    // position passes on its "FM" placeholder.
                    if (functionNames.ContainsKey(functionMappingNummer))
                        fm.Name = functionNames[functionMappingNummer];

                    // Added even when both connector lists and the condition list are empty, so
                    // after this branch the list always holds exactly 32 mappings, in order 1 to
                    // 32.
                    FunctionMappings.Add(fm);
                }
                #endregion
            }

            // Puts back the value saved before the rebuild. This is reached after either branch,
            // whatever the mode bit read.
            AutomaticReadConfigurationVariable = autoReadValueBefore;

            // True reports that the list was rebuilt. It does not say how many mappings were
            // produced; in the simple layout that can be zero.
            return true;
        }
    }
}
