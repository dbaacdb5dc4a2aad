/*
 * Lets .NET code call the static methods of a Java probe class through JNI, using one static
 * member table, _members, that every property and method here shares. Each method turns its
 * managed arguments into JNI references and packs them into a stack-allocated argument array. It
 * then calls the Java method by a "name.signature" key and releases any local references it
 * created in a finally block, so they are freed even when the Java call throws. Integer results
 * come back directly, while object results are wrapped as MediaInformation peers that take
 * ownership of the returned reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Zalrevel.FFmpeg.Android {
	[Register ("com/arthenica/mobileffmpeg/FFprobe", DoNotGenerateAcw=true)]
	public class FFprobe : global::Java.Lang.Object {

		internal static IntPtr class_ref {
			// Gives the same class handle as ThresholdClass, taken from the shared _members table.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Ties the JNI class name to this managed type; every key passed to StaticMethods below
		/// must match a Java method's name and JNI signature exactly, or the lookup fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/arthenica/mobileffmpeg/FFprobe", typeof (FFprobe));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer says whether the wrapper
		/// takes over the given reference.
		/// </summary>
		protected FFprobe (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFprobe']/method[@name='execute' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("execute", "(Ljava/lang/String;)I", "")]
		public static unsafe int Execute (string command)
		{
			var native_command = JNIEnv.NewString (command);
			try {
				// The array has one slot per Java parameter, and its size must match the parameter
				// count in the signature key.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_command);
				var __rm = _members.StaticMethods.InvokeInt32Method ("execute.(Ljava/lang/String;)I", __args);
				return __rm;
			} finally {
				// JNI local reference tables are limited, so the string reference is deleted after
				// each call rather than left until the thread returns to Java.
				JNIEnv.DeleteLocalRef (native_command);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFprobe']/method[@name='execute' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[Register ("execute", "([Ljava/lang/String;)I", "")]
		public static unsafe int Execute (string[] arguments)
		{
			var native_arguments = JNIEnv.NewArray (arguments);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_arguments);
				var __rm = _members.StaticMethods.InvokeInt32Method ("execute.([Ljava/lang/String;)I", __args);
				return __rm;
			} finally {
				// When arguments is null, neither the copy-back nor the delete is attempted.
				if (arguments != null) {
					// Copies the Java array's elements back into the managed array, so any element
					// the Java side replaced shows up in arguments.
					JNIEnv.CopyArray (native_arguments, arguments);
					JNIEnv.DeleteLocalRef (native_arguments);
				}
				// Keeps the managed array reachable until the call and copy-back have finished.
				GC.KeepAlive (arguments);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFprobe']/method[@name='getMediaInformation' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getMediaInformation", "(Ljava/lang/String;)Lcom/arthenica/mobileffmpeg/MediaInformation;", "")]
		public static unsafe global::Zalrevel.FFmpeg.Android.MediaInformation GetMediaInformation (string path)
		{
			var native_path = JNIEnv.NewString (path);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_path);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getMediaInformation.(Ljava/lang/String;)Lcom/arthenica/mobileffmpeg/MediaInformation;", __args);
				// TransferLocalRef hands the returned local reference to the wrapper, which is why
				// no DeleteLocalRef is done for __rm here.
				return global::Java.Lang.Object.GetObject<global::Zalrevel.FFmpeg.Android.MediaInformation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_path);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFprobe']/method[@name='getMediaInformation' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Long']]"
		[Obsolete ("deprecated")]
		[Register ("getMediaInformation", "(Ljava/lang/String;Ljava/lang/Long;)Lcom/arthenica/mobileffmpeg/MediaInformation;", "")]
		public static unsafe global::Zalrevel.FFmpeg.Android.MediaInformation GetMediaInformation (string path, global::Java.Lang.Long timeout)
		{
			var native_path = JNIEnv.NewString (path);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_path);
				// A null timeout is passed as a zero handle, which Java receives as a null Long;
				// otherwise the existing peer handle is passed without creating a new reference,
				// so the finally block deletes only native_path.
				__args [1] = new JniArgumentValue ((timeout == null) ? IntPtr.Zero : ((global::Java.Lang.Object) timeout).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getMediaInformation.(Ljava/lang/String;Ljava/lang/Long;)Lcom/arthenica/mobileffmpeg/MediaInformation;", __args);
				return global::Java.Lang.Object.GetObject<global::Zalrevel.FFmpeg.Android.MediaInformation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_path);
				// Keeps timeout, and with it the handle passed above, alive until the Java call
				// has returned.
				GC.KeepAlive (timeout);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFprobe']/method[@name='getMediaInformationFromCommand' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getMediaInformationFromCommand", "(Ljava/lang/String;)Lcom/arthenica/mobileffmpeg/MediaInformation;", "")]
		public static unsafe global::Zalrevel.FFmpeg.Android.MediaInformation GetMediaInformationFromCommand (string command)
		{
			var native_command = JNIEnv.NewString (command);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_command);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getMediaInformationFromCommand.(Ljava/lang/String;)Lcom/arthenica/mobileffmpeg/MediaInformation;", __args);
				// Takes ownership of the result the same way as GetMediaInformation, while
				// native_command is still deleted in the finally block.
				return global::Java.Lang.Object.GetObject<global::Zalrevel.FFmpeg.Android.MediaInformation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_command);
			}
		}
	}
}
