using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Java.Util;
using Object = Java.Lang.Object;


namespace Zalrevel.FFmpeg.Android
{
    /// <summary>
    /// Binds to the existing Java class of this name. DoNotGenerateAcw stops a Java wrapper class
    /// being made for this type, so this name and the one in _members must stay identical.
    /// </summary>
    [Register("com/arthenica/mobileffmpeg/AsyncFFmpegExecuteTask", DoNotGenerateAcw = true)]
    public class AsyncFFmpegExecuteTask : Object
    {

		/// <summary>
		/// JNI handle of the Java class, resolved through _members.
		/// </summary>
		internal static new IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// Runtime hook; it returns _members so every call below resolves against the same Java
		/// class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members, so the Java class and managed
		/// type they report always agree.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Used by the runtime to wrap a Java instance that already exists, such as the one handed
		/// to the n_ callbacks. The transfer value says who owns javaReference.
		/// </summary>
		protected AsyncFFmpegExecuteTask(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		#line hidden 

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFmpegExecuteTask']/constructor[@name='AsyncFFmpegExecuteTask' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.arthenica.mobileffmpeg.ExecuteCallback']]"
		[Register (".ctor", "(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V", "")]
		public unsafe AsyncFFmpegExecuteTask (string command, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists, as when Java constructs the
			// instance. Going on would make a second Java object.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			// Local reference to a Java copy of command. It is freed in finally whether or not
			// construction succeeds.
			var native_command = JNIEnv.NewString (command);
			try {
				const string __id = "(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue(native_command);
				// A null callback reaches Java as null.
				__args [1] = new JniArgumentValue ((executeCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) executeCallback).Handle);
				// The handle is set between start and finish so this object is registered as the
				// peer before the Java constructor completes. TransferLocalRef replaces the local
				// reference with one this object owns.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_command);
				// Keeps the callback wrapper reachable until Java has received its handle.
				GC.KeepAlive (executeCallback);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFmpegExecuteTask']/constructor[@name='AsyncFFmpegExecuteTask' and count(parameter)=2 and parameter[1][@type='java.lang.String[]'] and parameter[2][@type='com.arthenica.mobileffmpeg.ExecuteCallback']]"
		[Register (".ctor", "([Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V", "")]
		public unsafe AsyncFFmpegExecuteTask (string [] arguments, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			// Java String[] built from arguments.
			var native_arguments = JNIEnv.NewArray (arguments);
			try {
				const string __id = "([Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue(native_arguments);
				__args [1] = new JniArgumentValue ((executeCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) executeCallback).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Copies back any element changes Java made, then frees the local array reference.
				// This is skipped for a null array.
				if (arguments != null) {
					JNIEnv.CopyArray (native_arguments, arguments);
					JNIEnv.DeleteLocalRef (native_arguments);
				}
				// Both managed objects stay reachable until the Java call has finished with their
				// handles.
				GC.KeepAlive (arguments);
				GC.KeepAlive (executeCallback);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFmpegExecuteTask']/constructor[@name='AsyncFFmpegExecuteTask' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.arthenica.mobileffmpeg.ExecuteCallback']]"
		[Register (".ctor", "(JLjava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V", "")]
		public unsafe AsyncFFmpegExecuteTask (long executionId, string command, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			var native_command = JNIEnv.NewString (command);
			try {
				const string __id = "(JLjava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// executionId goes first, matching the leading J in the signature.
				__args [0] = new JniArgumentValue(executionId);
				__args [1] = new JniArgumentValue(native_command);
				__args [2] = new JniArgumentValue ((executeCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) executeCallback).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_command);
				GC.KeepAlive (executeCallback);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFmpegExecuteTask']/constructor[@name='AsyncFFmpegExecuteTask' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String[]'] and parameter[3][@type='com.arthenica.mobileffmpeg.ExecuteCallback']]"
		[Register (".ctor", "(J[Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V", "")]
		public unsafe AsyncFFmpegExecuteTask (long executionId, string [] arguments, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			var native_arguments = JNIEnv.NewArray (arguments);
			try {
				const string __id = "(J[Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue(executionId);
				__args [1] = new JniArgumentValue(native_arguments);
				__args [2] = new JniArgumentValue ((executeCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) executeCallback).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				if (arguments != null) {
					JNIEnv.CopyArray (native_arguments, arguments);
					JNIEnv.DeleteLocalRef (native_arguments);
				}
				GC.KeepAlive (arguments);
				GC.KeepAlive (executeCallback);
			}
		}

		/// <summary>
		/// Delegate cached in a static field so it stays reachable while Java may call through it.
		/// The Register attribute on DoInBackground names the getter below.
		/// </summary>
		static Delegate cb_doInBackground_arrayLjava_lang_Void_;
#pragma warning disable 0169
		static Delegate GetDoInBackground_arrayLjava_lang_Void_Handler ()
		{
			if (cb_doInBackground_arrayLjava_lang_Void_ == null)
				cb_doInBackground_arrayLjava_lang_Void_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_DoInBackground_arrayLjava_lang_Void_);
			return cb_doInBackground_arrayLjava_lang_Void_;
		}

		/// <summary>
		/// Entry point when Java calls doInBackground on an instance with a managed override. Java
		/// owns the incoming references, hence DoNotTransfer. The result goes back as a new local
		/// reference.
		/// </summary>
		static IntPtr n_DoInBackground_arrayLjava_lang_Void_ (IntPtr jnienv, IntPtr native__this, IntPtr native_unused)
		{
			var __this = global::Java.Lang.Object.GetObject<Zalrevel.FFmpeg.Android.AsyncFFmpegExecuteTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Java.Lang.Void[] unused = (Java.Lang.Void[]) JNIEnv.GetArray (native_unused, JniHandleOwnership.DoNotTransfer, typeof (Java.Lang.Void));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DoInBackground (unused));
			// Writes changes made to the managed array back into Java's array.
			if (unused != null)
				JNIEnv.CopyArray (unused, native_unused);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFmpegExecuteTask']/method[@name='doInBackground' and count(parameter)=1 and parameter[1][@type='java.lang.Void...']]"
		[Register ("doInBackground", "([Ljava/lang/Void;)Ljava/lang/Integer;", "GetDoInBackground_arrayLjava_lang_Void_Handler")]
		protected virtual unsafe global::Java.Lang.Integer? DoInBackground (params global::Java.Lang.Void[]? unused)
		{
			var native_unused = JNIEnv.NewArray (unused);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_unused);
				// For a managed subclass this calls this class's Java method non-virtually, so an
				// override that calls base does not loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("doInBackground.([Ljava/lang/Void;)Ljava/lang/Integer;", this, __args);
				// Takes ownership of the local reference Java returned.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (unused != null) {
					JNIEnv.CopyArray (native_unused, unused);
					JNIEnv.DeleteLocalRef (native_unused);
				}
				GC.KeepAlive (unused);
			}
		}

		static Delegate cb_onPostExecute_Ljava_lang_Integer_;
#pragma warning disable 0169
		static Delegate GetOnPostExecute_Ljava_lang_Integer_Handler ()
		{
			if (cb_onPostExecute_Ljava_lang_Integer_ == null)
				cb_onPostExecute_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnPostExecute_Ljava_lang_Integer_);
			return cb_onPostExecute_Ljava_lang_Integer_;
		}

		/// <summary>
		/// Entry point when Java calls onPostExecute on an instance with a managed override. Java
		/// keeps ownership of native_rc.
		/// </summary>
		static void n_OnPostExecute_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_rc)
		{
			var __this = global::Java.Lang.Object.GetObject<Zalrevel.FFmpeg.Android.AsyncFFmpegExecuteTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var rc = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_rc, JniHandleOwnership.DoNotTransfer);
			__this.OnPostExecute (rc);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFmpegExecuteTask']/method[@name='onPostExecute' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
		[Register ("onPostExecute", "(Ljava/lang/Integer;)V", "GetOnPostExecute_Ljava_lang_Integer_Handler")]
		protected virtual unsafe void OnPostExecute (global::Java.Lang.Integer? rc)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null rc reaches Java as null.
				__args [0] = new JniArgumentValue ((rc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rc).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onPostExecute.(Ljava/lang/Integer;)V", this, __args);
			} finally {
				GC.KeepAlive (rc);
			}
		}

		/// <summary>
		/// Method lookup for the Java class. The name must match the Register attribute on the
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/arthenica/mobileffmpeg/AsyncFFmpegExecuteTask", typeof (AsyncFFmpegExecuteTask));
    }
}
