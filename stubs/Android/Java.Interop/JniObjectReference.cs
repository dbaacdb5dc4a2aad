// Stand-in for Java.Interop's JniObjectReference: a JNI reference to a Java object or class.
using System;

namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }

        public IntPtr Handle { get; }
    }
}
