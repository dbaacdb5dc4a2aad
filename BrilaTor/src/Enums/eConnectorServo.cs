/*
 * Defines six servo connectors with codes 61 to 66 plus none at 255. Like the other connector
 * families, they can be looked up by code or by case-insensitive name, and the lookups return null
 * when nothing matches.
 */
using System;

namespace BrilaTor.Enums
{
    public class eConnectorServo : eConnectorName
    {
        protected eConnectorServo(int internalValue) : base(internalValue)
        { }

        public static readonly eConnectorServo None = new eConnectorServo(255);
        public static readonly eConnectorServo Servo1 = new eConnectorServo(61);
        public static readonly eConnectorServo Servo2 = new eConnectorServo(62);
        public static readonly eConnectorServo Servo3 = new eConnectorServo(63);
        public static readonly eConnectorServo Servo4 = new eConnectorServo(64);
        public static readonly eConnectorServo Servo5 = new eConnectorServo(65);
        public static readonly eConnectorServo Servo6 = new eConnectorServo(66);


        /// <summary>
        /// No other family uses codes 61 to 66, so the base int conversion still ends here for them
        /// even though it tries logical and physical first; 67 gives null.
        /// </summary>
        public static implicit operator eConnectorServo(int value)
        {
            System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorServo).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (var fi in fieldInfos)
            {
                eConnectorServo temp = (eConnectorServo)fi.GetValue(null);
                if (temp.InternalValue == value)
                    return temp;
            }
            return null;
        }

        /// <summary>
        /// The name match ignores case, so "servo3" gives Servo3 (63); a null string throws.
        /// </summary>
        public static implicit operator eConnectorServo(string value)
        {
            System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorServo).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (var fi in fieldInfos)
            {
                if (fi.Name.ToLower().Equals(value.ToLower()))
                    return (eConnectorServo)fi.GetValue(null);
            }
            return null;
        }

        /// <summary>
        /// True only when s names a servo field.
        /// </summary>
        public new static bool TryParse(string s, out eConnectorServo result)
        {
            result = s;
            return result != null;
        }
    }
}
