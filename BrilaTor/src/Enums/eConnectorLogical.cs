/*
 * Models the logical connector family as a closed set of named instances, each carrying an integer
 * code through the eConnectorName base. Both implicit conversions work by reflection. On every
 * call they enumerate the public static fields of this class and match either the code or the
 * field name, returning the shared instance or null. TryParse rides on the string conversion.
 * Because the constructor is protected, code outside derived classes can only obtain the static
 * field instances, so values got through these conversions can be compared by reference against
 * them.
 */
using System;

namespace BrilaTor.Enums
{
    /// <summary>
    /// Derives from eConnectorName, so a logical connector fits wherever any connector family is
    /// accepted, and it inherits equality and ToString from the base.
    /// </summary>
    public class eConnectorLogical : eConnectorName
    {
        protected eConnectorLogical(int internalValue) : base(internalValue)
        {
        }

        /// <summary>
        /// Code 255 is the none value shared by all connector families; the base Equals treats two
        /// 255 values of different families as equal.
        /// </summary>
        public static readonly eConnectorLogical None = new eConnectorLogical(255);
        public static readonly eConnectorLogical ABV1 = new eConnectorLogical(21);
        public static readonly eConnectorLogical ABV2 = new eConnectorLogical(22);
        public static readonly eConnectorLogical ABV3 = new eConnectorLogical(23);
        public static readonly eConnectorLogical ABV_NO = new eConnectorLogical(24);
        public static readonly eConnectorLogical Staging = new eConnectorLogical(25);
        public static readonly eConnectorLogical SkipSlowAcc = new eConnectorLogical(26);
        public static readonly eConnectorLogical AVMAX = new eConnectorLogical(27);
        public static readonly eConnectorLogical CROSS = new eConnectorLogical(28);
        public static readonly eConnectorLogical DriveStop = new eConnectorLogical(30);
        /// <summary>
        /// AUX0_P2 and AUX0_FRONT_P2 share code 31. A lookup by that number returns whichever of
        /// the two GetFields yields first, and ToString on either reports that same name; .NET does
        /// not promise a field order.
        /// </summary>
        public static readonly eConnectorLogical AUX0_P2 = new eConnectorLogical(31);
        public static readonly eConnectorLogical AUX0_FRONT_P2 = new eConnectorLogical(31);
        public static readonly eConnectorLogical AUX0_REAR_P2 = new eConnectorLogical(45);
        public static readonly eConnectorLogical AUX1_P2 = new eConnectorLogical(32);
        public static readonly eConnectorLogical AUX2_P2 = new eConnectorLogical(33);
        public static readonly eConnectorLogical AUX3_P2 = new eConnectorLogical(34);
        public static readonly eConnectorLogical AUX4_P2 = new eConnectorLogical(35);
        public static readonly eConnectorLogical AUX5_P2 = new eConnectorLogical(36);
        public static readonly eConnectorLogical AUX6_P2 = new eConnectorLogical(37);
        public static readonly eConnectorLogical AUX7_P2 = new eConnectorLogical(38);
        public static readonly eConnectorLogical AUX8_P2 = new eConnectorLogical(39);
        public static readonly eConnectorLogical AUX9_P2 = new eConnectorLogical(40);
        public static readonly eConnectorLogical AUX10_P2 = new eConnectorLogical(41);
        public static readonly eConnectorLogical AUX11_P2 = new eConnectorLogical(42);
        public static readonly eConnectorLogical AUX12_P2 = new eConnectorLogical(43);
        public static readonly eConnectorLogical Mute = new eConnectorLogical(70);
        public static readonly eConnectorLogical VolumeControl = new eConnectorLogical(71);
        public static readonly eConnectorLogical Consumption1 = new eConnectorLogical(101);
        public static readonly eConnectorLogical Consumption2 = new eConnectorLogical(102);
        public static readonly eConnectorLogical Consumption3 = new eConnectorLogical(103);
        public static readonly eConnectorLogical Consumption4 = new eConnectorLogical(104);
        public static readonly eConnectorLogical Consumption5 = new eConnectorLogical(105);
        public static readonly eConnectorLogical Consumption6 = new eConnectorLogical(106);
        public static readonly eConnectorLogical Consumption7 = new eConnectorLogical(107);
        public static readonly eConnectorLogical Consumption8 = new eConnectorLogical(108);
        public static readonly eConnectorLogical Consumption9 = new eConnectorLogical(109);
        public static readonly eConnectorLogical Consumption10 = new eConnectorLogical(110);
        public static readonly eConnectorLogical Consumption11 = new eConnectorLogical(111);
        public static readonly eConnectorLogical Consumption12 = new eConnectorLogical(112);
        public static readonly eConnectorLogical TrainBusScheme1 = new eConnectorLogical(201);
        public static readonly eConnectorLogical TrainBusScheme2 = new eConnectorLogical(202);
        public static readonly eConnectorLogical TrainBusScheme3 = new eConnectorLogical(203);
        public static readonly eConnectorLogical TrainBusScheme4 = new eConnectorLogical(204);
        public static readonly eConnectorLogical TrainBusScheme5 = new eConnectorLogical(205);
        public static readonly eConnectorLogical TrainBusScheme6 = new eConnectorLogical(206);
        public static readonly eConnectorLogical TrainBusScheme7 = new eConnectorLogical(207);
        public static readonly eConnectorLogical TrainBusScheme8 = new eConnectorLogical(208);
        public static readonly eConnectorLogical TrainBusScheme9 = new eConnectorLogical(209);
        public static readonly eConnectorLogical TrainBusScheme10 = new eConnectorLogical(210);
        public static readonly eConnectorLogical TrainBusScheme11 = new eConnectorLogical(211);
        public static readonly eConnectorLogical TrainBusScheme12 = new eConnectorLogical(212);
        public static readonly eConnectorLogical TrainBusScheme13 = new eConnectorLogical(213);
        public static readonly eConnectorLogical TrainBusScheme14 = new eConnectorLogical(214);
        public static readonly eConnectorLogical TrainBusScheme15 = new eConnectorLogical(215);
        public static readonly eConnectorLogical TrainBusScheme16 = new eConnectorLogical(216);



        /// <summary>
        /// Returns the first public static field whose code equals value, or null when none does.
        /// For example, 28 gives CROSS, while 29, which no field uses, gives null. Callers must
        /// check for null, since an unknown code is not reported any other way.
        /// </summary>
        public static implicit operator eConnectorLogical(int value)
        {
            System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorLogical).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (var fi in fieldInfos)
            {
                // The cast holds because every public static field declared on this class is of
                // this type; a public static field of another type here would make the cast throw.
                eConnectorLogical temp = (eConnectorLogical)fi.GetValue(null);
                if (temp.InternalValue == value)
                    return temp;
            }
            return null;
        }

        /// <summary>
        /// Matches field names case-insensitively by lowering both sides, so "abv1", "ABV1" and
        /// "Abv1" all give ABV1 (code 21). An unknown name gives null, and a null string throws at
        /// value.ToLower().
        /// </summary>
        public static implicit operator eConnectorLogical(string value)
        {
            System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorLogical).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (var fi in fieldInfos)
            {
                if (fi.Name.ToLower().Equals(value.ToLower()))
                    return (eConnectorLogical)fi.GetValue(null);
            }
            return null;
        }

        /// <summary>
        /// Hides the base TryParse and searches this family only: it returns true with the instance
        /// when s names a field, otherwise false with result null.
        /// </summary>
        public new static bool TryParse(string s, out eConnectorLogical result)
        {
            result = s;
            return result != null;
        }
    }
}
