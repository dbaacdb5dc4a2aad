using System;

// Signatures of the native callbacks through which Java calls the managed overrides
// (P = pointer, L = object reference, V = void): JNIEnv*, this/class, one reference argument.
delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
