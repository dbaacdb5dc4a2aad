using System;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Bit operations on enum values.
    /// </summary>
    public static class FlagManipulation
    {
        /// <summary>
        /// The value with every bit of every member of T set.
        /// </summary>
        public static T SetAll<T>() where T : struct, Enum
        {
            ulong all = 0;
            foreach (T value in Enum.GetValues(typeof(T)))
                all |= Convert.ToUInt64(value);
            return (T)Enum.ToObject(typeof(T), all);
        }
    }
}
