// Stand-in for Java.Interop's JniType: a loaded Java class, found by its JNI name ("com/arthenica/mobileffmpeg/FFmpeg").
using System;

namespace Java.Interop
{
    public sealed class JniType
    {
        internal readonly Type JavaClass;

        public JniType(string classname)
        {
            JavaClass = JavaVM.FindClass(classname);
            PeerReference = new JniObjectReference(JavaVM.NewReference(JavaClass));
        }

        public JniObjectReference PeerReference { get; }
    }
}
