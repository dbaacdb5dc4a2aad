/*
 * Defines eight sound CV connectors with codes 281 to 288 plus none at 255. They can be resolved
 * by code or by case-insensitive field name through reflection over this class's public static
 * fields.
 */
using System;

namespace BrilaTor.Enums
{
    public class eConnectorSoundCv : eConnectorName
    {
        protected eConnectorSoundCv(int internalValue) : base(internalValue)
        { }

        /// <summary>
        /// Sound CV is the last family tried by the base conversions, so 255 or "None" given there
        /// resolves to logical None rather than this instance; the base Equals still treats the two
        /// as equal.
        /// </summary>
        public static readonly eConnectorSoundCv None = new eConnectorSoundCv(255);
        public static readonly eConnectorSoundCv SoundCv1 = new eConnectorSoundCv(281);
        public static readonly eConnectorSoundCv SoundCv2 = new eConnectorSoundCv(282);
        public static readonly eConnectorSoundCv SoundCv3 = new eConnectorSoundCv(283);
        public static readonly eConnectorSoundCv SoundCv4 = new eConnectorSoundCv(284);
        public static readonly eConnectorSoundCv SoundCv5 = new eConnectorSoundCv(285);
        public static readonly eConnectorSoundCv SoundCv6 = new eConnectorSoundCv(286);
        public static readonly eConnectorSoundCv SoundCv7 = new eConnectorSoundCv(287);
        public static readonly eConnectorSoundCv SoundCv8 = new eConnectorSoundCv(288);


        /// <summary>
        /// Returns the matching instance or null: 284 gives SoundCv4, and 289 gives null.
        /// </summary>
        public static implicit operator eConnectorSoundCv(int value)
        {
            System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorSoundCv).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (var fi in fieldInfos)
            {
                eConnectorSoundCv temp = (eConnectorSoundCv)fi.GetValue(null);
                if (temp.InternalValue == value)
                    return temp;
            }
            return null;
        }

        /// <summary>
        /// Matches names case-insensitively; an unknown name gives null, and a null string throws.
        /// </summary>
        public static implicit operator eConnectorSoundCv(string value)
        {
            System.Reflection.FieldInfo[] fieldInfos = typeof(eConnectorSoundCv).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (var fi in fieldInfos)
            {
                if (fi.Name.ToLower().Equals(value.ToLower()))
                    return (eConnectorSoundCv)fi.GetValue(null);
            }
            return null;
        }

        /// <summary>
        /// True only when s names a sound CV field.
        /// </summary>
        public new static bool TryParse(string s, out eConnectorSoundCv result)
        {
            result = s;
            return result != null;
        }
    }
}
