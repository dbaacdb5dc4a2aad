using System;
using Android.Runtime;
using Java.Interop;
using Java.Util;
using Object = Java.Lang.Object;


namespace Zalrevel.FFmpeg.Android
{
    /// <summary>
    /// Binds to the existing Java class. No Java wrapper is made for this type, so this name must
    /// match the one in _members.
    /// </summary>
    [Register("com/arthenica/mobileffmpeg/AsyncGetMediaInformationTask", DoNotGenerateAcw = true)]
    public class AsyncGetMediaInformationTask : Object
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
		/// Used by the runtime to wrap an existing Java instance, such as those passed to the n_
		/// callbacks.
		/// </summary>
		protected AsyncGetMediaInformationTask(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		#line hidden 

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncGetMediaInformationTask']/constructor[@name='AsyncGetMediaInformationTask' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.arthenica.mobileffmpeg.GetMediaInformationCallback']]"
		[Register (".ctor", "(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/GetMediaInformationCallback;)V", "")]
		public unsafe AsyncGetMediaInformationTask (string path, global::Zalrevel.FFmpeg.Android.IGetMediaInformationCallback getMediaInformationCallback) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists. Going on would create a
			// second one.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			// Local Java string for path, freed in finally even if construction throws.
			var native_path = JNIEnv.NewString (path);
			try {
				const string __id = "(Ljava/lang/String;Lcom/arthenica/mobileffmpeg/GetMediaInformationCallback;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue(native_path);
				// A null callback reaches Java as null.
				__args [1] = new JniArgumentValue ((getMediaInformationCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) getMediaInformationCallback).Handle);
				// The handle is set between start and finish so this object is the registered peer
				// before the Java constructor completes.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_path);
				GC.KeepAlive (getMediaInformationCallback);
			}
		}

		/// <summary>
		/// Static cache keeps the delegate reachable while Java may call through it.
		/// </summary>
		static Delegate cb_doInBackground_arrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetDoInBackground_arrayLjava_lang_String_Handler ()
		{
			if (cb_doInBackground_arrayLjava_lang_String_ == null)
				cb_doInBackground_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_DoInBackground_arrayLjava_lang_String_);
			return cb_doInBackground_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Called from Java when a managed subclass overrides doInBackground. Java keeps ownership
		/// of the incoming array, and the result is returned as a new local reference.
		/// </summary>
		static IntPtr n_DoInBackground_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_arguments)
		{
			var __this = global::Java.Lang.Object.GetObject<Zalrevel.FFmpeg.Android.AsyncGetMediaInformationTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string[] arguments = (string[]) JNIEnv.GetArray (native_arguments, JniHandleOwnership.DoNotTransfer, typeof (string));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DoInBackground (arguments));
			// Writes changes made to the managed strings back into Java's array.
			if (arguments != null)
				JNIEnv.CopyArray (arguments, native_arguments);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncGetMediaInformationTask']/method[@name='doInBackground' and count(parameter)=1 and parameter[1][@type='java.lang.String...']]"
		[Register ("doInBackground", "([Ljava/lang/String;)Lcom/arthenica/mobileffmpeg/MediaInformation;", "GetDoInBackground_arrayLjava_lang_String_Handler")]
		protected virtual unsafe global::Zalrevel.FFmpeg.Android.MediaInformation? DoInBackground (params string []? arguments)
		{
			// Java String[] built from the varargs.
			var native_arguments = JNIEnv.NewArray (arguments);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_arguments);
				// For a subclass this reaches this class's Java method non-virtually, so an
				// override calling base does not recurse.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("doInBackground.([Ljava/lang/String;)Lcom/arthenica/mobileffmpeg/MediaInformation;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Zalrevel.FFmpeg.Android.MediaInformation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Copies back changes Java made, then frees the local array. This is skipped for a
				// null array.
				if (arguments != null) {
					JNIEnv.CopyArray (native_arguments, arguments);
					JNIEnv.DeleteLocalRef (native_arguments);
				}
				GC.KeepAlive (arguments);
			}
		}

		static Delegate cb_onPostExecute_Lcom_arthenica_mobileffmpeg_MediaInformation_;
#pragma warning disable 0169
		static Delegate GetOnPostExecute_Lcom_arthenica_mobileffmpeg_MediaInformation_Handler ()
		{
			if (cb_onPostExecute_Lcom_arthenica_mobileffmpeg_MediaInformation_ == null)
				cb_onPostExecute_Lcom_arthenica_mobileffmpeg_MediaInformation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnPostExecute_Lcom_arthenica_mobileffmpeg_MediaInformation_);
			return cb_onPostExecute_Lcom_arthenica_mobileffmpeg_MediaInformation_;
		}

		/// <summary>
		/// Java keeps ownership of native_mediaInformation, which may be null.
		/// </summary>
		static void n_OnPostExecute_Lcom_arthenica_mobileffmpeg_MediaInformation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mediaInformation)
		{
			var __this = global::Java.Lang.Object.GetObject<Zalrevel.FFmpeg.Android.AsyncGetMediaInformationTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var mediaInformation = global::Java.Lang.Object.GetObject<global::Zalrevel.FFmpeg.Android.MediaInformation> (native_mediaInformation, JniHandleOwnership.DoNotTransfer);
			__this.OnPostExecute (mediaInformation);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/class[@name='AsyncGetMediaInformationTask']/method[@name='onPostExecute' and count(parameter)=1 and parameter[1][@type='com.arthenica.mobileffmpeg.MediaInformation']]"
		[Register ("onPostExecute", "(Lcom/arthenica/mobileffmpeg/MediaInformation;)V", "GetOnPostExecute_Lcom_arthenica_mobileffmpeg_MediaInformation_Handler")]
		protected virtual unsafe void OnPostExecute (global::Zalrevel.FFmpeg.Android.MediaInformation? mediaInformation)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null mediaInformation reaches Java as null.
				__args [0] = new JniArgumentValue ((mediaInformation == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mediaInformation).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onPostExecute.(Lcom/arthenica/mobileffmpeg/MediaInformation;)V", this, __args);
			} finally {
				GC.KeepAlive (mediaInformation);
			}
		}

		/// <summary>
		/// The name must match the Register attribute on the class.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/arthenica/mobileffmpeg/AsyncGetMediaInformationTask", typeof (AsyncGetMediaInformationTask));
    }
}
