using Android.Runtime;
using System;
using Java.Interop;


namespace Zalrevel.FFmpeg.Android {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/interface[@name='ExecuteCallback']"
	[Register ("com/arthenica/mobileffmpeg/ExecuteCallback", "", "Zalrevel.FFmpeg.Android.IExecuteCallbackInvoker")]
	public interface IExecuteCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/interface[@name='ExecuteCallback']/method[@name='apply' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
		[Register ("apply", "(JI)V", "GetApply_JIHandler:Zalrevel.FFmpeg.Android.IExecuteCallbackInvoker, Zalrevel.FFmpeg")]
		void Apply (long p0, int p1);
	}
	
	/// <summary>
	/// The Java interface name, the invoker type name and the method connector strings are matched
	/// by text at run time, so renaming this namespace, the invokers or the Zalrevel.FFmpeg
	/// assembly breaks the binding without a compile error.
	/// </summary>
	[Register ("com/arthenica/mobileffmpeg/GetMediaInformationCallback", "", "Zalrevel.FFmpeg.Android.IGetMediaInformationCallbackInvoker")]
	public interface IGetMediaInformationCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/interface[@name='GetMediaInformationCallback']/method[@name='apply' and count(parameter)=1 and parameter[1][@type='com.arthenica.mobileffmpeg.MediaInformation']]"
		[Register ("apply", "(Lcom/arthenica/mobileffmpeg/MediaInformation;)V", "GetApply_Lcom_arthenica_mobileffmpeg_MediaInformation_Handler:Zalrevel.FFmpeg.Android.IGetMediaInformationCallbackInvoker, Zalrevel.FFmpeg")]
		void Apply (MediaInformation p0);
	}
	
	/// <summary>
	/// Each Apply descriptor, here "(Lcom/arthenica/mobileffmpeg/LogMessage;)V", must match the
	/// Java method exactly; a changed C# parameter type needs a matching descriptor.
	/// </summary>
	[Register ("com/arthenica/mobileffmpeg/LogCallback", "", "Zalrevel.FFmpeg.Android.ILogCallbackInvoker")]
	public interface ILogCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/interface[@name='LogCallback']/method[@name='apply' and count(parameter)=1 and parameter[1][@type='com.arthenica.mobileffmpeg.LogMessage']]"
		[Register ("apply", "(Lcom/arthenica/mobileffmpeg/LogMessage;)V", "GetApply_Lcom_arthenica_mobileffmpeg_LogMessage_Handler:Zalrevel.FFmpeg.Android.ILogCallbackInvoker, Zalrevel.FFmpeg")]
		void Apply (LogMessage p0);
	}
	
	/// <summary>
	/// Because these interfaces extend IJavaObject, an app's implementation must inherit
	/// Java.Lang.Object so the native library has a Java peer to call.
	/// </summary>
	[Register ("com/arthenica/mobileffmpeg/StatisticsCallback", "", "Zalrevel.FFmpeg.Android.IStatisticsCallbackInvoker")]
	public interface IStatisticsCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.arthenica.mobileffmpeg']/interface[@name='StatisticsCallback']/method[@name='apply' and count(parameter)=1 and parameter[1][@type='com.arthenica.mobileffmpeg.Statistics']]"
		[Register ("apply", "(Lcom/arthenica/mobileffmpeg/Statistics;)V", "GetApply_Lcom_arthenica_mobileffmpeg_Statistics_Handler:Zalrevel.FFmpeg.Android.IStatisticsCallbackInvoker, Zalrevel.FFmpeg")]
		void Apply (Statistics p0);
	}
}
