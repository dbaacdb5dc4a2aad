// Stand-in for Android.OS and Java.IO.File of the Android host (Mono.Android): bundles, the build version and
// the device's storage folders.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
    /// <summary>Stand-in: a bundle of saved state or intent extras.</summary>
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, Java.Lang.Object> values = new Dictionary<string, Java.Lang.Object>();

        public bool ContainsKey(string key) => values.ContainsKey(key);
        public Java.Lang.Object GetParcelable(string key) => values.TryGetValue(key, out var v) ? v : null;
        public void PutParcelable(string key, Java.Lang.Object value) => values[key] = value;
    }

    public enum BuildVersionCodes { Lollipop = 21, Q = 29, Tiramisu = 33 }

    /// <summary>Stand-in: the version of the device's system.</summary>
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    /// <summary>Stand-in: the device's shared storage, a folder of the stand-in device.</summary>
    public static class Environment
    {
        public static string DirectoryDownloads => "Download";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(AndroidSystem.DataRoot, "sdcard"));
    }
}

namespace Java.IO
{
    /// <summary>Stand-in: a Java file path.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }

        public string AbsolutePath { get; }
    }
}
