// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res of the Android host (Mono.Android):
// contexts, intents, broadcast receivers, the content resolver, the package manager and the app's resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Android.Content
{
    /// <summary>Stand-in: an Android context; the system services and folders come from the stand-in device.</summary>
    public class Context : Java.Lang.Object
    {
        public const string UsbService = "usb";
        public const string WifiService = "wifi";
        public const string PrintService = "print";

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    service = name switch
                    {
                        UsbService => new Android.Hardware.Usb.UsbManager(),
                        WifiService => new Android.Net.Wifi.WifiManager(),
                        PrintService => new Android.Print.PrintManager(),
                        _ => null,
                    };
                    if (service != null)
                        services[name] = service;
                }
                return service;
            }
        }

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
        public virtual Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
        public virtual string PackageName => AndroidSystem.PackageName;
        public virtual Context ApplicationContext => AndroidSystem.Application;
        public virtual Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

        public virtual void StartActivity(Intent intent) => AndroidSystem.StartActivity(intent);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            AndroidSystem.RegisterReceiver(receiver, filter, this);
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => AndroidSystem.UnregisterReceiver(receiver);
    }

    /// <summary>Stand-in: an intent (an action with its data, extras and, when explicit, the activity class).</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionEdit = "android.intent.action.EDIT";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";

        readonly List<string> categories = new List<string>();

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public Android.OS.Bundle Extras { get; private set; }
        public IList<string> Categories => categories;

        /// <summary>The activity class of an explicit intent.</summary>
        public Type ComponentType { get; private set; }

        public Intent AddCategory(string category) { categories.Add(category); return this; }
        public Intent SetClass(Context packageContext, Type type) { ComponentType = type; return this; }

        public Intent PutExtra(string name, Java.Lang.Object value)
        {
            Extras ??= new Android.OS.Bundle();
            Extras.PutParcelable(name, value);
            return this;
        }

        public override string ToString() => $"Intent {{ act={Action} dat={Data} }}";
    }

    /// <summary>Stand-in: the actions a receiver listens for.</summary>
    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter(string action) { actions.Add(action); }

        public bool HasAction(string action) => actions.Contains(action);
    }

    /// <summary>Stand-in: receives broadcasts the system sends to the actions it registered for.</summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>Stand-in: the column values of a new media-store row.</summary>
    public sealed class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void Put(string key, string value) => Values[key] = value;
        public void Put(string key, int value) => Values[key] = value;

        internal string GetString(string key) => Values.TryGetValue(key, out var v) ? v?.ToString() : null;
    }

    /// <summary>
    /// Stand-in: the content resolver. file: URIs are the files themselves; a row inserted into the media store's
    /// downloads becomes a file in the device's external storage at the row's relative path and display name.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(PathOf(uri));

        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            string path = PathOf(uri);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return File.Create(path);
        }

        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
        {
            if (url != Android.Provider.MediaStore.Downloads.ExternalContentUri)
                throw new ArgumentException("Unknown URL " + url);
            string folder = values.GetString(Android.Provider.MediaStore.IMediaColumns.RelativePath) ?? Android.OS.Environment.DirectoryDownloads;
            string name = values.GetString(Android.Provider.MediaStore.IMediaColumns.DisplayName);
            string path = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, folder, name);
            return Android.Net.Uri.FromFile(new Java.IO.File(path));
        }

        static string PathOf(Android.Net.Uri uri)
        {
            if (uri.Scheme == "file")
                return uri.Path;
            throw new FileNotFoundException("No content provider: " + uri);
        }
    }
}

namespace Android.Content.PM
{
    /// <summary>Stand-in: the result of a permission check.</summary>
    public enum Permission { Denied = -1, Granted = 0 }

    /// <summary>Stand-in: configuration changes an activity handles itself (manifest value).</summary>
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    [Flags]
    public enum PackageInfoFlags { None = 0 }

    /// <summary>Stand-in: the package manager, answering from the installed app's manifest.</summary>
    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != AndroidSystem.PackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = AndroidSystem.VersionName };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }
}

namespace Android.Content.Res
{
    /// <summary>Stand-in: the app's resources: ids from the app's Resource class, contents from its Resources folder.</summary>
    public class Resources : Java.Lang.Object
    {
        /// <summary>The id of a resource by name and type, as the app's Resource class lists it; 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var resource = AndroidSystem.AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null && t.Namespace != null);
            var kind = resource?.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, defType, StringComparison.OrdinalIgnoreCase));
            var field = kind?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            return field == null ? 0 : (int)field.GetValue(null);
        }

        /// <summary>Opens a resource's file under the app's Resources folder.</summary>
        public Stream OpenRawResource(int id)
        {
            var resource = AndroidSystem.AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null && t.Namespace != null);
            foreach (var kind in resource?.GetNestedTypes() ?? Type.EmptyTypes)
                foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (field.FieldType == typeof(int) && (int)field.GetValue(null) == id)
                    {
                        string folder = Path.Combine(AndroidSystem.AppResourcesPath, kind.Name.ToLowerInvariant());
                        string file = Directory.Exists(folder) ? Directory.GetFiles(folder, field.Name + ".*").FirstOrDefault() : null;
                        if (file != null)
                            return File.OpenRead(file);
                    }
            throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
