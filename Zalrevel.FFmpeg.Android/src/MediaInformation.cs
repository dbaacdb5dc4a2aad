using System;
using Android.Runtime;
using Java.Interop;

namespace Zalrevel.FFmpeg.Android {
	/// <summary>
	/// The mobile-ffmpeg Java classes that the binding's methods and callbacks hand over: they are
	/// wrapped as peers only, no member of theirs is bound.
	/// </summary>
	[Register ("com/arthenica/mobileffmpeg/MediaInformation", DoNotGenerateAcw=true)]
	public class MediaInformation : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/arthenica/mobileffmpeg/MediaInformation", typeof (MediaInformation));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;
		protected MediaInformation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[Register ("com/arthenica/mobileffmpeg/LogMessage", DoNotGenerateAcw=true)]
	public class LogMessage : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/arthenica/mobileffmpeg/LogMessage", typeof (LogMessage));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;
		protected LogMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[Register ("com/arthenica/mobileffmpeg/Statistics", DoNotGenerateAcw=true)]
	public class Statistics : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/arthenica/mobileffmpeg/Statistics", typeof (Statistics));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;
		protected Statistics (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[Register ("com/arthenica/mobileffmpeg/FFmpegExecution", DoNotGenerateAcw=true)]
	public class FFmpegExecution : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/arthenica/mobileffmpeg/FFmpegExecution", typeof (FFmpegExecution));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;
		protected FFmpegExecution (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
