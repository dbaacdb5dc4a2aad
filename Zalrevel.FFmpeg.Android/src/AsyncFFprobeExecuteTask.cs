using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Java.Util;
using Object = Java.Lang.Object;


namespace Zalrevel.FFmpeg.Android
{
    /// <summary>
    /// Binds to the existing Java class of this name. No Java wrapper is made for this type, so
    /// this name and the one in _members must match.
    /// </summary>
    [Register("com/arthenica/mobileffmpeg/AsyncFFprobeExecuteTask", DoNotGenerateAcw = true)]
    public class AsyncFFprobeExecuteTask : Object
    {

		internal static new IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Used by the runtime to wrap an existing Java instance, including those passed to the n_
		/// callbacks.
		/// </summary>
		protected AsyncFFprobeExecuteTask(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		#line hidden 

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFprobeExecuteTask']/constructor[@name='AsyncFFprobeExecuteTask' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.arthenica.mobileffmpeg.ExecuteCallback']]"
		[Register (".ctor", "(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V", "")]
		public unsafe AsyncFFprobeExecuteTask (string command, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists. Creating another would leave
			// two Java objects.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			// Local Java string, freed in finally even when construction throws.
			var native_command = JNIEnv.NewString (command);
			try {
				const string __id = "(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue(native_command);
				// A null callback reaches Java as null.
				__args [1] = new JniArgumentValue ((executeCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) executeCallback).Handle);
				// Setting the handle between start and finish registers this object as the peer
				// before the Java constructor completes.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_command);
				GC.KeepAlive (executeCallback);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFprobeExecuteTask']/constructor[@name='AsyncFFprobeExecuteTask' and count(parameter)=2 and parameter[1][@type='java.lang.String[]'] and parameter[2][@type='com.arthenica.mobileffmpeg.ExecuteCallback']]"
		[Register (".ctor", "([Ljava/lang/String;Lcom/arthenica/mobileffmpeg/ExecuteCallback;)V", "")]
		public unsafe AsyncFFprobeExecuteTask (string [] arguments, global::Zalrevel.FFmpeg.Android.IExecuteCallback executeCallback) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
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
				// Copies back element changes made by Java, then frees the local array. This is
				// skipped for a null array.
				if (arguments != null) {
					JNIEnv.CopyArray (native_arguments, arguments);
					JNIEnv.DeleteLocalRef (native_arguments);
				}
				GC.KeepAlive (arguments);
				GC.KeepAlive (executeCallback);
			}
		}

		/// <summary>
		/// Static cache keeps the delegate reachable while Java can still call it.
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
		/// Called from Java for managed overrides. Incoming references stay owned by Java, and the
		/// result goes back as a new local reference.
		/// </summary>
		static IntPtr n_DoInBackground_arrayLjava_lang_Void_ (IntPtr jnienv, IntPtr native__this, IntPtr native_unused)
		{
			var __this = global::Java.Lang.Object.GetObject<Zalrevel.FFmpeg.Android.AsyncFFprobeExecuteTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Java.Lang.Void[] unused = (Java.Lang.Void[]) JNIEnv.GetArray (native_unused, JniHandleOwnership.DoNotTransfer, typeof (Java.Lang.Void));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DoInBackground (unused));
			// Writes managed changes back into Java's array.
			if (unused != null)
				JNIEnv.CopyArray (unused, native_unused);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFprobeExecuteTask']/method[@name='doInBackground' and count(parameter)=1 and parameter[1][@type='java.lang.Void...']]"
		[Register ("doInBackground", "([Ljava/lang/Void;)Ljava/lang/Integer;", "GetDoInBackground_arrayLjava_lang_Void_Handler")]
		protected virtual unsafe global::Java.Lang.Integer? DoInBackground (params global::Java.Lang.Void[]? unused)
		{
			var native_unused = JNIEnv.NewArray (unused);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_unused);
				// For a subclass this reaches this class's Java method non-virtually, so calling
				// base from an override does not recurse.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("doInBackground.([Ljava/lang/Void;)Ljava/lang/Integer;", this, __args);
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
		/// Java keeps ownership of native_rc. rc may be null.
		/// </summary>
		static void n_OnPostExecute_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_rc)
		{
			var __this = global::Java.Lang.Object.GetObject<Zalrevel.FFmpeg.Android.AsyncFFprobeExecuteTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var rc = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_rc, JniHandleOwnership.DoNotTransfer);
			__this.OnPostExecute (rc);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncFFprobeExecuteTask']/method[@name='onPostExecute' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
		[Register ("onPostExecute", "(Ljava/lang/Integer;)V", "GetOnPostExecute_Ljava_lang_Integer_Handler")]
		protected virtual unsafe void OnPostExecute (global::Java.Lang.Integer? rc)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((rc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rc).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onPostExecute.(Ljava/lang/Integer;)V", this, __args);
			} finally {
				GC.KeepAlive (rc);
			}
		}

		/// <summary>
		/// The name must match the Register attribute on the class.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/arthenica/mobileffmpeg/AsyncFFprobeExecuteTask", typeof (AsyncFFprobeExecuteTask));
    }
}
