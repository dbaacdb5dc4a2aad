/*
 * Defines the physical connector family: named instances with integer codes, plus reflection-based
 * conversions from a code or from a case-insensitive field name, and a TryParse built on the name
 * conversion. Each conversion walks this class's public static fields on every call and returns
 * the matching shared instance, or null when none matches. The codes are not contiguous; nothing
 * uses 2 to 10 or 21 to 25, for example, so such codes convert to null.
 */
using System;

namespace BrilaTor.Enums
{
    public class eConnectorPhysical : eConnectorName
    {
        protected eConnectorPhysical(int internalValue) : base(internalValue)
        { }

        /// <summary>
        /// Code 255 is shared with the none value of the other families, and the base Equals treats
        /// it as equal to them.
        /// </summary>
        public static readonly eConnectorPhysical None = new eConnectorPhysical(255);
        public static readonly eConnectorPhysical AUX0_FRONT = new eConnectorPhysical(0);
        public static readonly eConnectorPhysical AUX0_REAR = new eConnectorPhysical(1);
        public static readonly eConnectorPhysical AUX1 = new eConnectorPhysical(11);
        public static readonly eConnectorPhysical AUX2 = new eConnectorPhysical(12);
        public static readonly eConnectorPhysical AUX3 = new eConnectorPhysical(13);
        public static readonly eConnectorPhysical AUX4 = new eConnectorPhysical(14);
        public static readonly eConnectorPhysical AUX5 = new eConnectorPhysical(15);
        public static readonly eConnectorPhysical AUX6 = new eConnectorPhysical(16);
        public static readonly eConnectorPhysical AUX7 = new eConnectorPhysical(17);
        public static readonly eConnectorPhysical AUX8 = new eConnectorPhysical(18);
        public static readonly eConnectorPhysical AUX9 = new eConnectorPhysical(19);
        public static readonly eConnectorPhysical AUX10 = new eConnectorPhysical(20);
        /// <summary>
        /// Codes 26 and 27 are also used by logical connectors. The base eConnectorName conversions
        /// try logical first, so from those numbers only this class's own conversion reaches
        /// SUSICLK or SUSIDATA.
        /// </summary>
        public static readonly eConnectorPhysical SUSICLK = new eConnectorPhysical(26);
        public static readonly eConnectorPhysical SUSIDATA = new eConnectorPhysical(27);
        public static readonly eConnectorPhysical Speaker = new eConnectorPhysical(29);
        public static readonly eConnectorPhysical SUSIF22 = new eConnectorPhysical(52);
        public static readonly eConnectorPhysical SUSIF23 = new eConnectorPhysical(53);
        public static readonly eConnectorPhysical SUSIF24 = new eConnectorPhysical(54);
        public static readonly eConnectorPhysical SUSIF25 = new eConnectorPhysical(55);
        public static readonly eConnectorPhysical SUSIF26 = new eConnectorPhysical(56);
        public static readonly eConnectorPhysical SUSIF27 = new eConnectorPhysical(57);
        public static readonly eConnectorPhysical SUSIF28 = new eConnectorPhysical(58);
        public static readonly eConnectorPhysical LocoA1 = new eConnectorPhysical(81);
        public static readonly eConnectorPhysical LocoA2 = new eConnectorPhysical(82);
        public static readonly eConnectorPhysical LocoA3 = new eConnectorPhysical(83);
        public static readonly eConnectorPhysical LocoA4 = new eConnectorPhysical(84);
        public static readonly eConnectorPhysical LocoA5 = new eConnectorPhysical(85);
        public static readonly eConnectorPhysical LocoA6 = new eConnectorPhysical(86);
        public static readonly eConnectorPhysical LocoA7 = new eConnectorPhysical(87);
        /// <summary>
        /// ExtendedAUX1 to ExtendedAUX5 use 91 to 95, and ExtendedIO1 to ExtendedIO4 continue at 96
        /// to 99 with no gap.
        /// </summary>
        public static readonly eConnectorPhysical ExtendedAUX1 = new eConnectorPhysical(91);
        public static readonly eConnectorPhysical ExtendedAUX2 = new eConnectorPhysical(92);
        public static readonly eConnectorPhysical ExtendedAUX3 = new eConnectorPhysical(93);
        public static readonly eConnectorPhysical ExtendedAUX4 = new eConnectorPhysical(94);
        public static readonly eConnectorPhysical ExtendedAUX5 = new eConnectorPhysical(95);
        public static readonly eConnectorPhysical ExtendedIO1 = new eConnectorPhysical(96);
        public static readonly eConnectorPhysical ExtendedIO2 = new eConnectorPhysical(97);
        public static readonly eConnectorPhysical ExtendedIO3 = new eConnectorPhysical(98);
        public static readonly eConnectorPhysical ExtendedIO4 = new eConnectorPhysical(99);
        public static readonly eConnectorPhysical IN1 = new eConnectorPhysical(77);
        public static readonly eConnectorPhysical IN2 = new eConnectorPhysical(78);
        public static readonly eConnectorPhysical TrainBusA1 = new eConnectorPhysical(221);
        public static readonly eConnectorPhysical TrainBusA2 = new eConnectorPhysical(222);
        public static readonly eConnectorPhysical TrainBusA3 = new eConnectorPhysical(223);
        public static readonly eConnectorPhysical TrainBusA4 = new eConnectorPhysical(224);
        public static readonly eConnectorPhysical TrainBusA5 = new eConnectorPhysical(225);
        public static readonly eConnectorPhysical TrainBusA6 = new eConnectorPhysical(226);
        public static readonly eConnectorPhysical TrainBusA7 = new eConnectorPhysical(227);
        public static readonly eConnectorPhysical TrainBusA8 = new eConnectorPhysical(228);
        public static readonly eConnectorPhysical TrainBusA9 = new eConnectorPhysical(229);
        public static readonly eConnectorPhysical TrainBusA10 = new eConnectorPhysical(230);
        public static readonly eConnectorPhysical TrainBusA11 = new eConnectorPhysical(231);
        public static readonly eConnectorPhysical TrainBusA12 = new eConnectorPhysical(232);
        public static readonly eConnectorPhysical TrainBusA13 = new eConnectorPhysical(233);

        /// <summary>
        /// Returns the first public static field whose code equals value: 29 gives Speaker, 0 gives
        /// AUX0_FRONT, and 21 gives null. No two physical fields share a code, so unlike the
        /// logical family the result does not depend on field order.
        /// </summary>
        public static implicit operator eConnectorPhysical(int value)
        {
            System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorPhysical).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (var fi in fieldInfos)
            {
                // The cast holds because every public static field declared on this class is of
                // this type.
                eConnectorPhysical temp = (eConnectorPhysical)fi.GetValue(null);
                if (temp.InternalValue == value)
                    return temp;
            }
            return null;
        }

        /// <summary>
        /// Lowers both the field name and value before comparing, so "susiclk" finds SUSICLK. An
        /// unknown name returns null, and a null string throws at value.ToLower().
        /// </summary>
        public static implicit operator eConnectorPhysical(string value)
        {
            System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorPhysical).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (var fi in fieldInfos)
            {
                if (fi.Name.ToLower().Equals(value.ToLower()))
                    return (eConnectorPhysical)fi.GetValue(null);
            }
            return null;
        }

        /// <summary>
        /// Searches the physical family only, unlike the hidden base TryParse, which tries all
        /// four; true means a field name matched.
        /// </summary>
        public new static bool TryParse(string s, out eConnectorPhysical result)
        {
            result = s;
            return result != null;
        }

    }
}
