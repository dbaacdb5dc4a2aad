/*
 * Base for the four connector families (logical, physical, servo and sound CV), each a set of
 * named static instances holding an integer code. Conversions from int, long and string try the
 * families in a fixed order and return the first match. ToString maps a code back to its field
 * name within the instance's own family. Equality compares codes within one family, with 255
 * matching across families.
 */
using System;

namespace BrilaTor.Enums
{
    public abstract class eConnectorName : IEquatable<eConnectorName>, IEquatable<int>
    {
        public int InternalValue { get; protected set; }

        protected eConnectorName(int internalValue)
        {
            InternalValue = internalValue;
        }

        /// <summary>
        /// Picks the family by runtime type and reflects over that family's public static fields,
        /// returning the name of the first field with the same code, such as "Speaker" for physical
        /// 29. If no field matches, or the instance is of another subclass, the code is returned as
        /// digits.
        /// </summary>
        public override string ToString()
        {
            if (this is eConnectorLogical)
            {
                System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorLogical).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                foreach (var fi in fieldInfos)
                {
                    eConnectorLogical temp = (eConnectorLogical)fi.GetValue(null);
                    if (temp.InternalValue == InternalValue)
                        return fi.Name;
                }
            }
            else if (this is eConnectorPhysical)
            {
                System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorPhysical).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                foreach (var fi in fieldInfos)
                {
                    eConnectorPhysical temp = (eConnectorPhysical)fi.GetValue(null);
                    if (temp.InternalValue == InternalValue)
                        return fi.Name;
                }
            }
            else if (this is eConnectorServo)
            {
                System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorServo).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                foreach (var fi in fieldInfos)
                {
                    eConnectorServo temp = (eConnectorServo)fi.GetValue(null);
                    if (temp.InternalValue == InternalValue)
                        return fi.Name;
                }
            }
            else if (this is eConnectorSoundCv)
            {
                System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorSoundCv).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                foreach (var fi in fieldInfos)
                {
                    eConnectorSoundCv temp = (eConnectorSoundCv)fi.GetValue(null);
                    if (temp.InternalValue == InternalValue)
                        return fi.Name;
                }
            }
            return InternalValue.ToString();
        }

        /// <summary>
        /// Instances of the same runtime type compare codes; different types are unequal unless
        /// both codes are 255. So logical SkipSlowAcc and physical SUSICLK, both 26, are unequal. A
        /// null argument throws at other.GetType().
        /// </summary>
        public bool Equals(eConnectorName other)
        {
            if (this.GetType().Equals(other.GetType()))
            {
                return InternalValue == other.InternalValue;
            }
            else
            {
                if ((InternalValue == 255) && (other.InternalValue == 255))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the raw code only and ignores the family, so both physical SUSICLK and logical
        /// SkipSlowAcc equal 26.
        /// </summary>
        public bool Equals(int value)
        {
            return InternalValue == value;
        }

        /// <summary>
        /// Tries logical, then physical, servo and sound CV, keeping the first non-null result; the
        /// null checks compare references because == is not overloaded. A code shared between
        /// families resolves to the earlier family: 26 gives logical SkipSlowAcc, never physical
        /// SUSICLK, and 255 gives logical None.
        /// </summary>
        public static implicit operator eConnectorName(int value)
        {
            eConnectorName result = (eConnectorLogical)value;
            if (result == null)
                result = (eConnectorPhysical)value;
            if (result == null)
                result = (eConnectorServo)value;
            if (result == null)
                result = (eConnectorSoundCv)value;
            return result;
        }

        /// <summary>
        /// Narrows to int and resolves through the int conversion.
        /// </summary>
        public static implicit operator eConnectorName(long value)
        {
            return (eConnectorName)(int)value;
        }

        /// <summary>
        /// Uses the same family order as the int conversion, so "None" yields logical None; a null
        /// string throws in the first lookup.
        /// </summary>
        public static implicit operator eConnectorName(string value)
        {
            eConnectorName result = (eConnectorLogical)value;
            if (result == null)
                result = (eConnectorPhysical)value;
            if (result == null)
                result = (eConnectorServo)value;
            if (result == null)
                result = (eConnectorSoundCv)value;
            return result;
        }

        /// <summary>
        /// Returns true when any family matched the name, otherwise false with result null.
        /// </summary>
        public static bool TryParse(string s, out eConnectorName result)
        {
            result = s;
            if (result == null)
                result = (eConnectorPhysical)s;
            if (result == null)
                result = (eConnectorLogical)s;
            if (result == null)
                result = (eConnectorServo)s;
            if (result == null)
                result = (eConnectorSoundCv)s;

            return result != null;
        }
    }
}
