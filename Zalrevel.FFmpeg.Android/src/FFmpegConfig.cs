using System;
using Android.Runtime;
using Java.Interop;

namespace Zalrevel.FFmpeg {
	/// <summary>
	/// Binds mobile-ffmpeg's Java class Config, the library-wide settings such as the signals the
	/// native library leaves to the app.
	/// </summary>
	[Register ("com/arthenica/mobileffmpeg/Config", DoNotGenerateAcw=true)]
	public class FFmpegConfig : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/arthenica/mobileffmpeg/Config", typeof (FFmpegConfig));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected FFmpegConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// The signal is passed by its number, e.g. 24 for SIGXCPU.
		[Register ("ignoreSignal", "(I)V", "")]
		public static unsafe void IgnoreSignal (int signal)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (signal);
			_members.StaticMethods.InvokeVoidMethod ("ignoreSignal.(I)V", __args);
		}
	}
}
