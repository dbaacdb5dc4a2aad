// Stand-in for Mono.Android's Android.Runtime.IJavaObject: a managed object wrapping a Java object by its handle.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
