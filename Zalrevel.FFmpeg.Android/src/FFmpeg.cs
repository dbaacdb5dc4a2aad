/*
 * Exposes the static methods of the Java class com/arthenica/mobileffmpeg/FFmpeg to C# by
 * converting arguments into JNI values and calling each Java method by name and JNI signature
 * through one shared peer-members object. Managed strings and string arrays become JNI local
 * references, which are packed into a stack-allocated argument block and deleted in a finally
 * block so they are released even when the Java call throws. Callback and executor arguments are
 * passed by their existing Java handle, or a zero handle for null, and are kept reachable until
 * the call returns. Results come back unchanged: an int from Execute, a long from ExecuteAsync,
 * and a wrapped Java list from ListExecutions.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Zalrevel.FFmpeg.Android {
	/// <summary>
	///  Java class mapping:
	///  Class path: "com.arthenica.mobileffmpeg.FFmpeg"
	///  Bound type: "Zalrevel.FFmpeg.Android.FFmpeg"
	/// </summary>
	[global::Android.Runtime.Register ("com/arthenica/mobileffmpeg/FFmpeg", DoNotGenerateAcw=true)]
	public class FFmpeg : Java.Lang.Object {
		/// <summary>
		/// Every member resolves the Java class and its method IDs through this one object, so the
		/// class path string must match the Java class exactly or every lookup fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/arthenica/mobileffmpeg/FFmpeg", typeof (FFmpeg));

		/// <summary>
		/// Gives the raw JNI class handle, the same one ThresholdClass returns.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "'JniPeerMembers.JniPeerType' will be overridden by derived types. It is only called in the constructor, but the derived type's members will still all be preserved.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning the shared _members makes instance-level JNI dispatch resolve against this
			// Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "'GetType()' will be overridden by derived types. It is only called in the constructor, but the derived type's members will still all be preserved.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Taken from _members, so this class handle and the type from ThresholdType always
			// describe the same peer.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "'GetType()' will be overridden by derived types. It is only called in the constructor, but the derived type's members will still all be preserved.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			// The managed type registered with _members, paired with the class handle above.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping an existing Java reference, and transfer tells the base class whether
		/// to take over that handle (for example TransferLocalRef) or make its own reference.
		/// </summary>
		protected FFmpeg (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='cancel' and count(parameter)=0]"
		[Register ("cancel", "()V", "")]
		public static unsafe void Cancel ()
		{
			// The argument pointer is null because the "()V" signature takes no parameters. Each
			// lookup key is the Java method name and its JNI signature joined by a dot.
			_members.StaticMethods.InvokeVoidMethod ("cancel.()V", null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='cancel' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("cancel", "(J)V", "")]
		public static void Cancel (long executionId)
		{
			unsafe {
				// One slot per parameter in the signature. The block lives on this method's stack,
				// so it needs no freeing but must not be used after the method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A C# long maps directly to the JNI 'J' type, so no conversion or local reference
				// is needed.
				__args [0] = new JniArgumentValue (executionId);
				_members.StaticMethods.InvokeVoidMethod ("cancel.(J)V", __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='execute' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("execute", "(Ljava/lang/String;)I", "")]
		public static unsafe int Execute (string command)
		{
			// Creates a Java string copy of command as a local reference, which must be deleted on
			// every path.
			IntPtr native_command = JNIEnv.NewString (command);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_command);
				// InvokeInt32Method matches the 'I' return type in the signature, and the value is
				// returned as is.
				var __rm = _members.StaticMethods.InvokeInt32Method ("execute.(Ljava/lang/String;)I", __args);
				return __rm;
			} finally {
				// Deleting in finally releases the reference even if the Java call throws, so
				// repeated calls do not fill the limited JNI local reference table.
				JNIEnv.DeleteLocalRef (native_command);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='execute' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Obsolete ("deprecated")]
		[Register ("execute", "(Ljava/lang/String;Ljava/lang/String;)I", "")]
		public static unsafe int Execute (string command, string delimiter)
		{
			IntPtr native_command = JNIEnv.NewString (command);
			// Each string gets its own local reference, and both are deleted together in the
			// finally block.
			IntPtr native_delimiter = JNIEnv.NewString (delimiter);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_command);
				__args [1] = new JniArgumentValue (native_delimiter);
				// The two-String signature selects the delimiter overload on the Java side.
				var __rm = _members.StaticMethods.InvokeInt32Method ("execute.(Ljava/lang/String;Ljava/lang/String;)I", __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_command);
				JNIEnv.DeleteLocalRef (native_delimiter);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='execute' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[Register ("execute", "([Ljava/lang/String;)I", "")]
		public static unsafe int Execute (string[] arguments)
		{
			// Builds a Java String[] holding the elements of arguments.
			IntPtr native_arguments = JNIEnv.NewArray (arguments);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_arguments);
				var __rm = _members.StaticMethods.InvokeInt32Method ("execute.([Ljava/lang/String;)I", __args);
				return __rm;
			} finally {
				// Both steps are skipped for a null arguments array.
				if (arguments != null) {
					// Copies the Java array's elements back into the managed array, so any element
					// the Java side changed becomes visible to the caller before the reference is
					// released.
					JNIEnv.CopyArray (native_arguments, arguments);
					JNIEnv.DeleteLocalRef (native_arguments);
				}
				// Keeps the managed array reachable until the call and the copy-back have
				// finished.
				global::System.GC.KeepAlive (arguments);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='executeAsync' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.arthenica.mobileffmpeg.ExecuteCallback']]"
		[Register ("executeAsync", "(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)J", "")]
		public static unsafe long ExecuteAsync (string command, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback)
		{
			IntPtr native_command = JNIEnv.NewString (command);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_command);
				// The cast to Java.Lang.Object is how the callback's JNI handle is reached, so it
				// throws InvalidCastException for an implementation that does not derive from
				// Java.Lang.Object. A null callback is passed as a zero handle, which Java sees as
				// null.
				__args [1] = new JniArgumentValue (executeCallback == null ? IntPtr.Zero : ((Java.Lang.Object) executeCallback).Handle);
				// InvokeInt64Method matches the 'J' return type, and the long is returned
				// unchanged.
				var __rm = _members.StaticMethods.InvokeInt64Method ("executeAsync.(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)J", __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_command);
				// Stops the callback wrapper from being collected while Java still uses its handle
				// during the call.
				global::System.GC.KeepAlive (executeCallback);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='executeAsync' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.arthenica.mobileffmpeg.ExecuteCallback'] and parameter[3][@type='java.util.concurrent.Executor']]"
		[Register ("executeAsync", "(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;Ljava/util/concurrent/Executor;)J", "")]
		public static unsafe long ExecuteAsync (string command, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback, global::Java.Util.Concurrent.IExecutor executor)
		{
			IntPtr native_command = JNIEnv.NewString (command);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_command);
				__args [1] = new JniArgumentValue (executeCallback == null ? IntPtr.Zero : ((Java.Lang.Object) executeCallback).Handle);
				// The executor gets the same treatment as the callback: its handle, or zero for
				// null.
				__args [2] = new JniArgumentValue ((executor == null) ? IntPtr.Zero : ((Java.Lang.Object) executor).Handle);
				var __rm = _members.StaticMethods.InvokeInt64Method ("executeAsync.(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;Ljava/util/concurrent/Executor;)J", __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_command);
				global::System.GC.KeepAlive (executeCallback);
				// Keeps the executor wrapper reachable for the whole call, just as the callback is
				// kept above.
				global::System.GC.KeepAlive (executor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='executeAsync' and count(parameter)=2 and parameter[1][@type='java.lang.String[]'] and parameter[2][@type='com.arthenica.mobileffmpeg.ExecuteCallback']]"
		[Register ("executeAsync", "([Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)J", "")]
		public static unsafe long ExecuteAsync (string[] arguments, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback)
		{
			IntPtr native_arguments = JNIEnv.NewArray (arguments);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_arguments);
				__args [1] = new JniArgumentValue (executeCallback == null ? IntPtr.Zero : ((Java.Lang.Object) executeCallback).Handle);
				// Same 'J' return as the string overloads; only the first parameter type in the
				// signature differs.
				var __rm = _members.StaticMethods.InvokeInt64Method ("executeAsync.([Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)J", __args);
				return __rm;
			} finally {
				if (arguments != null) {
					// As in the synchronous array overload, the elements are copied back into
					// arguments before the local reference is deleted.
					JNIEnv.CopyArray (native_arguments, arguments);
					JNIEnv.DeleteLocalRef (native_arguments);
				}
				global::System.GC.KeepAlive (arguments);
				global::System.GC.KeepAlive (executeCallback);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='executeAsync' and count(parameter)=3 and parameter[1][@type='java.lang.String[]'] and parameter[2][@type='com.arthenica.mobileffmpeg.ExecuteCallback'] and parameter[3][@type='java.util.concurrent.Executor']]"
		[Register ("executeAsync", "([Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;Ljava/util/concurrent/Executor;)J", "")]
		public static unsafe long ExecuteAsync (string[] arguments, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback, global::Java.Util.Concurrent.IExecutor executor)
		{
			IntPtr native_arguments = JNIEnv.NewArray (arguments);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_arguments);
				__args [1] = new JniArgumentValue (executeCallback == null ? IntPtr.Zero : ((Java.Lang.Object) executeCallback).Handle);
				__args [2] = new JniArgumentValue ((executor == null) ? IntPtr.Zero : ((Java.Lang.Object) executor).Handle);
				// The three-parameter array signature, with the same argument layout as the
				// string-plus-executor overload.
				var __rm = _members.StaticMethods.InvokeInt64Method ("executeAsync.([Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;Ljava/util/concurrent/Executor;)J", __args);
				return __rm;
			} finally {
				if (arguments != null) {
					// The copy-back and deletion happen only for a non-null arguments array.
					JNIEnv.CopyArray (native_arguments, arguments);
					JNIEnv.DeleteLocalRef (native_arguments);
				}
				global::System.GC.KeepAlive (arguments);
				global::System.GC.KeepAlive (executeCallback);
				// All three managed arguments stay reachable until the finally block, so none of
				// their handles go stale during the call.
				global::System.GC.KeepAlive (executor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='FFmpeg']/method[@name='listExecutions' and count(parameter)=0]"
		[Register ("listExecutions", "()Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Zalrevel.FFmpeg.Android.FFmpegExecution> ListExecutions ()
		{
			// InvokeObjectMethod returns a reference to the Java List, and FromJniHandle wraps it
			// as an IList of FFmpegExecution. With TransferLocalRef the wrapper takes over the
			// local reference, so no separate DeleteLocalRef is needed here.
			return global::Android.Runtime.JavaList<global::Zalrevel.FFmpeg.Android.FFmpegExecution>.FromJniHandle (_members.StaticMethods.InvokeObjectMethod ("listExecutions.()Ljava/util/List;", null).Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
