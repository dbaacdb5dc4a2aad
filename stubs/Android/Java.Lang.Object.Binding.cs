// Stand-in for Mono.Android's Java.Lang.Object, the part that bindings use: the peer members their classes override,
// taking over a JNI reference, and wrapping a Java object returned by a call in its managed peer type.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public partial class Object : IJavaObject, IJavaPeerable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { Handle = value; }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => (T)GetObject(handle, transfer, typeof(T));

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => GetObject<T>(handle, transfer);

        internal static object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            object value = JavaVM.GetObject(handle);
            if (value == null || type.IsInstanceOfType(value))
                return value;
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
        }
    }
}
