/*
 * Binds one row of an extended function-mapping table to single bits of configuration variables,
 * so that each row condition and each row output becomes its own property. The constructor turns
 * the row index into a bank selector and a stride offset of 16. It then asks the outer object's
 * Decoder for every bit, passing a constant first argument, the bank, a base number plus the
 * offset, the bit position and two label strings. Each row spans sixteen consecutive numbers
 * starting at 257 plus its offset. They hold four bytes of on-conditions, four bytes of
 * off-conditions six numbers later, and four bytes of outputs at 269 through 272.
 */
using System;
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;

namespace PriteDor.Models.Implementions;

public partial class ZendalixIntelliDrive
{
    public partial class ZendalixIntelliDriveFunctionComplexMappingLine
    {
        /// <summary>
        /// Expects index to be a 1-based row number. Rows 1 to 16 use bank 0 and rows 17 to 32 use
        /// bank 1, and both banks have the same layout, so only 1 through 32 give distinct
        /// addresses. For example, 33 gives bank 1 and offset 0, the same as 17. Every lookup runs
        /// here in the constructor: 94 GetConfigurationVariable calls per row.
        /// </summary>
        public ZendalixIntelliDriveFunctionComplexMappingLine( ZendalixIntelliDrive decoder, byte index )
        {
            // Both values are stored before the lookups, but the lookups read the decoder
            // parameter rather than this property, so the order of these assignments does not
            // affect them.
            this.Decoder = decoder;
            // The stored index is the unadjusted 1-based value, and it is the value that appears
            // in every group label. Row 18 is therefore labelled 18, even though its numbers
            // repeat those of row 2 in the other bank.
            this.Index = index;

            // The same constant first argument goes to every lookup in this constructor; only the
            // bank, number, bit and labels vary between calls.
            byte cv = 8;
            // Bank selector: index 16 gives 0 and index 17 gives 1. Because index is a byte, every
            // value from 17 to 255 selects bank 1.
            byte inCvIndex = index < 17 ? (byte)0 : (byte)1;
            // Offset of this row inside its bank is ((index - 1) mod 16) * 16. Index 1 gives 0,
            // index 2 gives 16, index 16 gives 240, and index 17 wraps back to 0, so rows 1 and 17
            // share numbers and differ only in bank. The byte operand is promoted to int before
            // the subtraction, and the product is cast afterwards. With offset 240 the highest
            // number used is 272 + 240 = 512.
            UInt16 inCvNumber = (UInt16)( ( ( index - 1 ) % 16 ) * 16 );

            // The first on-condition byte, 257 plus offset, packs flags in a fixed layout. Bits 0
            // to 3 hold F1 to F4, bit 4 holds F0, bit 6 the driving condition and bit 7 the
            // forward direction. Bit 5 is not bound here. For row 2 this byte is number 273.
            this.DrivingGoConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 257 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung Fahren Ja" );
            // Uses the same number as the line above and differs only in the bit, so both
            // properties address one byte.
            this.DirectionForwardConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 257 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung Richtung Vorwärts" );
            // The off-condition byte sits six numbers after the on-condition byte (263 versus 257)
            // and repeats its layout. Bit 6 is the stop condition, bit 7 the backward direction,
            // and bits 0 to 4 are F1 to F4 and F0. For row 2 it is number 279.
            this.DrivingStopConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 263 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung Fahren Nein " );
            // The fifth argument is the same text in every call with the row index appended, so
            // index 7 yields a label ending in 7. The sixth argument is the per-bit caption. Apart
            // from number and bit, it is the only argument that changes from call to call.
            this.DirectionBackwardConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 263 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung Richtung Rückwärts" );

            // F0 is bit 4 rather than bit 0, because the low four bits of this byte carry F1 to
            // F4. This way every later group of functions starts at bit 0 of its own byte.
            this.OnF0ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 257 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F0" );
            // F1 sits at bit 0, so for F1 to F4 the bit is the function number minus 1.
            this.OnF1ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 257 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F1" );
            this.OnF2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 257 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F2" );
            this.OnF3ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 257 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F3" );
            this.OnF4ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 257 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F4" );
            // From F5 on, functions fill whole bytes in order: F5 to F12 in 258 plus offset, F13
            // to F20 in 259, and F21 to F28 in 260. For function n of 5 or more, the byte is 258 +
            // (n - 5) / 8 and the bit is (n - 5) mod 8. F13 gives 259, bit 0.
            this.OnF5ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 258 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F5" );
            this.OnF6ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 258 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F6" );
            this.OnF7ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 258 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F7" );
            this.OnF8ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 258 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F8" );
            this.OnF9ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 258 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F9" );
            this.OnF10ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 258 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F10" );
            this.OnF11ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 258 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F11" );
            this.OnF12ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 258 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F12" );
            // Third on-condition byte. With offset 16 (row 2 or row 18) this is number 275, and
            // F13 to F20 take bits 0 to 7.
            this.OnF13ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 259 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F13" );
            this.OnF14ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 259 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F14" );
            this.OnF15ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 259 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F15" );
            this.OnF16ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 259 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F16" );
            this.OnF17ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 259 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F17" );
            this.OnF18ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 259 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F18" );
            this.OnF19ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 259 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F19" );
            this.OnF20ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 259 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F20" );
            // Last on-condition byte, which ends the on block at 260 plus offset. Numbers 261 and
            // 262 plus offset are not requested by this constructor.
            this.OnF21ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 260 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F21" );
            this.OnF22ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 260 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F22" );
            this.OnF23ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 260 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F23" );
            this.OnF24ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 260 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F24" );
            this.OnF25ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 260 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F25" );
            this.OnF26ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 260 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F26" );
            this.OnF27ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 260 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F27" );
            this.OnF28ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 260 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung EIN: F28" );

            // Off-conditions mirror the on-conditions exactly, with each number shifted by 6. F0
            // is again bit 4 of the first byte, so for row 1 it is number 263, bit 4.
            this.OffF0ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 263 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F0" );
            // Same rule as for the on-conditions: the F1 to F4 off flags are bits 0 to 3, so the
            // bit is the function number minus 1.
            this.OffF1ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 263 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F1" );
            this.OffF2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 263 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F2" );
            this.OffF3ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 263 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F3" );
            this.OffF4ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 263 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F4" );
            // The F5 to F12 off flags are at 264 plus offset. For row 16 (offset 240) that is
            // number 504.
            this.OffF5ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 264 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F5" );
            this.OffF6ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 264 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F6" );
            this.OffF7ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 264 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F7" );
            this.OffF8ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 264 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F8" );
            this.OffF9ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 264 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F9" );
            this.OffF10ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 264 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F10" );
            this.OffF11ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 264 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F11" );
            this.OffF12ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 264 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F12" );
            // The F13 to F20 off flags are at 265 plus offset, and the bit is the function number
            // minus 13.
            this.OffF13ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 265 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F13" );
            this.OffF14ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 265 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F14" );
            this.OffF15ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 265 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F15" );
            this.OffF16ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 265 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F16" );
            this.OffF17ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 265 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F17" );
            this.OffF18ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 265 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F18" );
            this.OffF19ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 265 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F19" );
            this.OffF20ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 265 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F20" );
            // Last off-condition byte, 266 plus offset. The rule byte = 264 + (n - 5) / 8 holds
            // here. F28 gives 264 + 23 / 8 = 266 and bit 23 mod 8 = 7.
            this.OffF21ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 266 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F21" );
            this.OffF22ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 266 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F22" );
            this.OffF23ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 266 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F23" );
            this.OffF24ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 266 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F24" );
            this.OffF25ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 266 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F25" );
            this.OffF26ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 266 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F26" );
            this.OffF27ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 266 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F27" );
            this.OffF28ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 266 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Bedingung AUS: F28" );

            // The output block begins at 269 plus offset, three numbers after the last
            // off-condition byte, so numbers 267 and 268 plus offset are not requested. In this
            // byte AUX1 to AUX8 take bits 0 to 7 in order, so AUXn is bit n - 1.
            this.OutAUX1ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 269 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX1" );
            this.OutAUX2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 269 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX2" );
            this.OutAUX3ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 269 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX3" );
            this.OutAUX4ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 269 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX4" );
            this.OutAUX5ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 269 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX5" );
            this.OutAUX6ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 269 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX6" );
            this.OutAUX7ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 269 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX7" );
            this.OutAUX8ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 269 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX8" );
            // Second output byte, 270 plus offset. It holds the two AUX0 variants, the SUSI clock
            // and data lines, ABV1 to ABV3 and Staging, one per bit from 0 to 7. The names follow
            // no numeric bit rule, so each position must be read from its own line.
            this.OutAUX0_FRONTConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 270 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX0_FRONT" );
            this.OutAUX0_REARConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 270 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX0_REAR" );
            this.OutSUSICLKConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 270 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang SUSICLK" );
            this.OutSUSIDATAConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 270 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang SUSIDATA" );
            // ABVn is bit n + 3 of this byte; ABV1 gives bit 4.
            this.OutABV1ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 270 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang ABV1" );
            this.OutABV2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 270 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang ABV2" );
            this.OutABV3ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 270 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang ABV3" );
            // Staging takes the top bit of the second output byte, which completes all eight bits
            // of 270 plus offset.
            this.OutStagingConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 270 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang Staging" );
            // Third output byte, 271 plus offset. AUX0_P2 to AUX7_P2 take bits 0 to 7, so AUXn_P2
            // is bit n. In the first output byte, by contrast, AUXn is bit n - 1.
            this.OutAUX0_P2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 271 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX0_P2" );
            this.OutAUX1_P2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 271 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX1_P2" );
            this.OutAUX2_P2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 271 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX2_P2" );
            this.OutAUX3_P2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 271 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX3_P2" );
            this.OutAUX4_P2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 271 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX4_P2" );
            this.OutAUX5_P2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 271 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX5_P2" );
            this.OutAUX6_P2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 271 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX6_P2" );
            this.OutAUX7_P2ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 271 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang AUX7_P2" );
            // The final byte, 272 plus offset, is the sixteenth number of the row (257 + 15).
            // CROSS takes bit 0 and SUSIF22 to SUSIF28 take bits 1 to 7, so SUSIFn is bit n - 21.
            this.OutCROSSConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 272 + inCvNumber ), eConfigurationVariableType.Bit0, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang CROSS" );
            this.OutSUSIF22ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 272 + inCvNumber ), eConfigurationVariableType.Bit1, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang SUSIF22" );
            this.OutSUSIF23ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 272 + inCvNumber ), eConfigurationVariableType.Bit2, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang SUSIF23" );
            this.OutSUSIF24ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 272 + inCvNumber ), eConfigurationVariableType.Bit3, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang SUSIF24" );
            this.OutSUSIF25ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 272 + inCvNumber ), eConfigurationVariableType.Bit4, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang SUSIF25" );
            this.OutSUSIF26ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 272 + inCvNumber ), eConfigurationVariableType.Bit5, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang SUSIF26" );
            this.OutSUSIF27ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 272 + inCvNumber ), eConfigurationVariableType.Bit6, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang SUSIF27" );
            // Last lookup of the row. For the highest distinct row in a bank (index 16 or 32,
            // offset 240) this is number 512. The 16 rows of a bank therefore cover 257 through
            // 512 with no gaps or overlaps between rows.
            this.OutSUSIF28ConfigurationVariable = decoder.Decoder.GetConfigurationVariable( cv, inCvIndex, (UInt16)( 272 + inCvNumber ), eConfigurationVariableType.Bit7, "Erweitertes Fkt.-Mapping, Zeilen " + index.ToString( ), "Ausgang SUSIF28" );
        }
    };
}
