// Stand-in for the Android system itself (the activity manager, the main looper, the device's folders,
// settings and permissions): what the real device does around an app's activities.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

namespace Android.Runtime
{
    /// <summary>Stand-in: the device that runs the app. The host program sets it up and launches the app through it.</summary>
    public static class AndroidSystem
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        static readonly HashSet<string> granted = new HashSet<string>();
        static readonly List<Activity> activities = new List<Activity>();

        /// <summary>The app's main (UI) thread, the one running <see cref="Loop"/>.</summary>
        public static Thread MainThread { get; private set; }

        /// <summary>The main looper's synchronization context: Send runs inline on the main thread, else posts and waits.</summary>
        public static SynchronizationContext Looper { get; } = new LooperSynchronizationContext();

        /// <summary>Folder standing in for the device's storage: files/ (app data), cache/ (temp), sdcard/ (external storage).</summary>
        public static string DataRoot { get; private set; }

        public static string PackageName { get; private set; } = "";
        public static string VersionName { get; private set; } = "1.0";

        /// <summary>The app's assembly (the one holding its activities and its Resource class).</summary>
        public static Assembly AppAssembly { get; private set; }

        /// <summary>Where the app's Resources folder was installed.</summary>
        public static string AppResourcesPath { get; private set; }

        public static Android.App.Application Application { get; private set; }

        /// <summary>The activity on top (resumed last).</summary>
        public static Activity CurrentActivity => activities.LastOrDefault(a => !a.IsFinishing);

        /// <summary>Settings of the device: environment variables of the host, e.g. ANDROID_USB_DEVICES.</summary>
        public static string GetSetting(string name) => System.Environment.GetEnvironmentVariable(name) ?? "";

        /// <summary>
        /// Installs the app (the calling thread becomes its main thread): reads its manifest, points the process's app-data and temp folders into
        /// <paramref name="dataRoot"/> as Android gives each app its own.
        /// </summary>
        public static void Install(Assembly appAssembly, string appFolder, string dataRoot)
        {
            AppAssembly = appAssembly;
            MainThread = Thread.CurrentThread;
            DataRoot = Path.GetFullPath(dataRoot);
            AppResourcesPath = Path.Combine(appFolder, "Resources");
            foreach (var dir in new[] { "files", "cache", "sdcard" })
                Directory.CreateDirectory(Path.Combine(DataRoot, dir));
            // LocalApplicationData is <XDG_DATA_HOME>, the temp path is <TMPDIR> on this system.
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(DataRoot, "files"));
            System.Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(DataRoot, "cache") + "/");

            string manifest = Path.Combine(appFolder, "AndroidManifest.xml");
            if (File.Exists(manifest))
            {
                var doc = System.Xml.Linq.XDocument.Load(manifest);
                System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
                PackageName = (string)doc.Root.Attribute("package") ?? "";
                VersionName = (string)doc.Root.Attribute(android + "versionName") ?? VersionName;
            }
            Application = new Android.App.Application();
            // The device's language and region (its locale setting): ANDROID_LOCALE, en-US when unset.
            var locale = CultureInfo.GetCultureInfo(GetSetting("ANDROID_LOCALE") is { Length: > 0 } tag ? tag : "en-US");
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = locale;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = locale;
        }

        /// <summary>Posts an action to the main thread's queue (Android's Handler.Post on the main looper).</summary>
        public static void Post(Action action) => queue.Add(action);

        /// <summary>Runs the main looper on the calling thread until <paramref name="until"/> is true or the time is up.</summary>
        public static void Loop(Func<bool> until, TimeSpan timeout)
        {
            MainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(Looper);
            var end = DateTime.UtcNow + timeout;
            while (!until() && DateTime.UtcNow < end)
            {
                if (queue.TryTake(out var action, 20))
                    action();
            }
        }

        /// <summary>Runs what is queued on the main thread now, for up to the given time.</summary>
        public static void RunPending(TimeSpan time)
        {
            var end = DateTime.UtcNow + time;
            while (DateTime.UtcNow < end)
            {
                if (queue.TryTake(out var action, 20))
                    action();
            }
        }

        /// <summary>Opens the app's launcher activity as the home screen does: the activity whose manifest entry says MainLauncher.</summary>
        public static void LaunchApp()
        {
            var launcher = AppAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("The app has no launcher activity.");
            var intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryLauncher);
            intent.SetClass(Application, launcher);
            StartActivity(intent);
        }

        /// <summary>Whether an activity on this device handles the intent: only the app's own, named explicitly.</summary>
        public static bool CanHandle(Intent intent) => intent.ComponentType != null;

        /// <summary>The activity manager: creates the activity the intent names and takes it through its start.</summary>
        internal static void StartActivity(Intent intent)
        {
            var type = intent.ComponentType;
            // An implicit intent (a web page, the store, a mail): no app on this device handles it.
            if (!CanHandle(intent))
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            Post(() =>
            {
                var previous = CurrentActivity;
                previous?.PerformPause();
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Attach(intent);
                activities.Add(activity);
                activity.PerformCreate(null);
                activity.PerformStart();
                activity.PerformResume();
                if (previous != null)
                {
                    previous.PerformStop();
                    if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                        previous.Finish();
                }
            });
        }

        internal static void Finished(Activity activity)
        {
            activities.Remove(activity);
        }

        internal static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, Context context)
        {
            lock (receivers)
                receivers.Add((receiver, filter, context));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
                receivers.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>Delivers a broadcast on the main thread to every receiver whose filter names its action.</summary>
        public static void SendBroadcast(Intent intent)
        {
            List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> targets;
            lock (receivers)
                targets = receivers.Where(r => r.Filter.HasAction(intent.Action)).ToList();
            foreach (var target in targets)
                Post(() => target.Receiver.OnReceive(target.Context, intent));
        }

        internal static bool IsGranted(string permission)
        {
            lock (granted)
                return granted.Contains(permission);
        }

        /// <summary>The permission dialog: the user of this device allows what the app asks for.</summary>
        internal static void Grant(IEnumerable<string> permissions)
        {
            lock (granted)
                foreach (var permission in permissions)
                    granted.Add(permission);
        }

        class LooperSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => AndroidSystem.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == MainThread)
                    d(state);
                else
                {
                    using var done = new ManualResetEventSlim();
                    AndroidSystem.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
