// Stand-in for Java.Interop's IJavaPeerable: a managed object that has a Java peer.
namespace Java.Interop
{
    public interface IJavaPeerable
    {
        JniPeerMembers JniPeerMembers { get; }
        JniObjectReference PeerReference { get; }
    }
}
