// Stand-in for Mono.Android's boxed Java types that the FFmpeg binding names: java.lang.Integer, Long and Void.
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Integer", DoNotGenerateAcw = true)]
    public sealed class Integer : Object
    {
        public Integer(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/Long", DoNotGenerateAcw = true)]
    public sealed class Long : Object
    {
        public Long(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/Void", DoNotGenerateAcw = true)]
    public sealed class Void : Object
    {
        public Void(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
