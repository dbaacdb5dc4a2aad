/*
 * Returns a new array holding length elements of source starting at index; a span that overruns
 * source makes Array.Copy throw.
 */
using System;

namespace BrilaTor.Extensions
{
    public static class ArrayExtension
    {
        public static T[] Slice<T>(this T[] source, int index, int length)
        {

            T[] slice = new T[length];
            Array.Copy(source, index, slice, 0, length);
            return slice;
        }
    }
}
