// Stand-in for Java.Interop's JniPeerMembers: the Java class of a bound type and the calls into its static and instance members.
using System;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        JniType jniPeerType;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            StaticMethods = new JniStaticMethods(this);
            InstanceMethods = new JniInstanceMethods(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType => jniPeerType ??= new JniType(JniPeerTypeName);
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceMethods InstanceMethods { get; }
    }

    public sealed unsafe class JniStaticMethods
    {
        readonly JniPeerMembers members;

        internal JniStaticMethods(JniPeerMembers members) { this.members = members; }

        object Invoke(string encodedMember, JniArgumentValue* parameters) => JavaVM.Invoke(members.JniPeerType.JavaClass, null, encodedMember, parameters);

        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Invoke(encodedMember, parameters);
        public int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => (int)Invoke(encodedMember, parameters);
        public long InvokeInt64Method(string encodedMember, JniArgumentValue* parameters) => (long)Invoke(encodedMember, parameters);
        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => new JniObjectReference(JavaVM.NewReference(Invoke(encodedMember, parameters)));
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;

        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        object Invoke(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) =>
            JavaVM.Invoke(members.JniPeerType.JavaClass, JavaVM.GetObject(self.PeerReference.Handle), encodedMember, parameters);

        /// <summary>Runs the Java constructor of the given signature and returns a local reference to the new object.</summary>
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) =>
            new JniObjectReference(JavaVM.NewReference(JavaVM.Invoke(members.JniPeerType.JavaClass, null, constructorSignature, parameters)));

        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(encodedMember, self, parameters);
        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference(JavaVM.NewReference(Invoke(encodedMember, self, parameters)));
    }
}
