// Stand-in for Android.App of the Android host (Mono.Android): activities, the application, and the
// manifest attributes that the app's activities carry.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    /// <summary>Stand-in: an Android activity; the stand-in's activity manager drives its lifecycle.</summary>
    public class Activity : Context
    {
        bool created;

        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public Android.App.Application Application => AndroidSystem.Application;
        public bool IsFinishing { get; private set; }

        internal void Attach(Intent intent) { Intent = intent; }

        protected virtual void OnCreate(Bundle savedInstanceState) { created = true; }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }

        internal void PerformCreate(Bundle bundle)
        {
            OnCreate(bundle);
            if (!created)
                throw new InvalidOperationException(GetType().Name + " did not call through to base.OnCreate()");
        }
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        /// <summary>Android's back button on this activity: it closes.</summary>
        public virtual void OnBackPressed() => Finish();

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            OnDestroy();
            AndroidSystem.Finished(this);
        }
    }

    /// <summary>Stand-in: the app's Application object; Application.Context is the app's context.</summary>
    public class Application : Context
    {
        public static new Context Context => AndroidSystem.Application;
    }

    /// <summary>Stand-in: a pending intent handed to the system (here only to the USB permission request).</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent { Intent = intent };
    }

    [Flags]
    public enum PendingIntentFlags { None = 0, OneShot = 1073741824, NoCreate = 536870912, CancelCurrent = 268435456, UpdateCurrent = 134217728, Immutable = 67108864 }

    /// <summary>Stand-in: the system's download list, which shows files the app wrote into Download.</summary>
    public class DownloadManager : Java.Lang.Object
    {
        public static DownloadManager FromContext(Context context) => new DownloadManager();

        public long AddCompletedDownload(string title, string description, bool isMediaScannerScannable, string mimeType, string path, long length, bool showNotification)
            => System.IO.File.Exists(path) ? 1 : throw new ArgumentException("Not a file: " + path);
    }

    /// <summary>Thrown when no activity on the device handles an intent.</summary>
    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    /// <summary>Stand-in: the manifest entry of an activity.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    /// <summary>Stand-in: a manifest intent-filter of an activity.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string[] DataSchemes { get; set; }
        public string DataPathPattern { get; set; }
        public string DataMimeType { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
    }

    /// <summary>Stand-in: a manifest meta-data entry of an activity.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Resource { get; set; }
        public string Value { get; set; }
    }
}

namespace Android.App.Backup
{
    /// <summary>Stand-in: Android's backup service (the app only names its namespace).</summary>
    public sealed class BackupManager : Java.Lang.Object
    {
    }
}
