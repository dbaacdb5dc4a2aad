// Stand-in for the device parts of the Android host (Mono.Android) that the app reaches: Android.Views.Window,
// Android.Graphics.Color, Android.Net (Uri, Wifi), Android.Hardware.Usb, Android.Webkit, Android.Print,
// Android.Provider.MediaStore, Android.Util.Log, Android.Manifest and Android.Runtime.ResourceIdManager.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128, TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = -2147483648 }

    /// <summary>Stand-in: the activity's window (its flags and status bar colour).</summary>
    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public Android.Graphics.Color StatusBarColor { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
    }
}

namespace Android.Graphics
{
    /// <summary>Stand-in: an ARGB colour.</summary>
    public struct Color
    {
        public Color(int argb) { ToArgb = argb; }
        public int ToArgb { get; }
        public static Color Rgb(int red, int green, int blue) => new Color(unchecked((int)0xFF000000) | (red << 16) | (green << 8) | blue);
    }
}

namespace Android.Net
{
    /// <summary>Stand-in: an Android URI.</summary>
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public string Scheme => text.Contains(':') ? text.Substring(0, text.IndexOf(':')) : null;
        public string Path => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.LocalPath : null;

        public override string ToString() => text;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public enum DetailedState { Idle, Scanning, Connecting, Authenticating, ObtainingIpaddr, Connected, Suspended, Disconnecting, Disconnected, Failed }
    }
}

namespace Android.Net.Wifi
{
    public enum SupplicantState { Disconnected, Scanning, Associating, Completed }

    /// <summary>
    /// Stand-in: the Wi-Fi manager. The device's networks come from the setting ANDROID_WIFI_NETWORKS
    /// ("ssid;ssid", the first one connected), none by default: then Wi-Fi is off.
    /// </summary>
    public class WifiManager : Java.Lang.Object
    {
        public const string ScanResultsAvailableAction = "android.net.wifi.SCAN_RESULTS";

        static string[] Networks => AndroidSystem.GetSetting("ANDROID_WIFI_NETWORKS").Split(';', StringSplitOptions.RemoveEmptyEntries);

        public bool IsWifiEnabled => Networks.Length > 0;

        public WifiInfo ConnectionInfo => IsWifiEnabled ? new WifiInfo("\"" + Networks[0] + "\"", SupplicantState.Completed) : null;

        public IList<ScanResult> ScanResults => Networks.Select(n => new ScanResult { Ssid = n }).ToList();

        public bool StartScan()
        {
            AndroidSystem.SendBroadcast(new Android.Content.Intent(ScanResultsAvailableAction));
            return true;
        }
    }

    public class WifiInfo : Java.Lang.Object
    {
        public WifiInfo(string ssid, SupplicantState state) { SSID = ssid; SupplicantState = state; }

        public string SSID { get; }
        public SupplicantState SupplicantState { get; }

        public static Android.Net.NetworkInfo.DetailedState GetDetailedStateOf(SupplicantState state) => state switch
        {
            SupplicantState.Completed => Android.Net.NetworkInfo.DetailedState.Connected,
            SupplicantState.Scanning => Android.Net.NetworkInfo.DetailedState.Scanning,
            SupplicantState.Associating => Android.Net.NetworkInfo.DetailedState.Connecting,
            _ => Android.Net.NetworkInfo.DetailedState.Disconnected,
        };
    }

    public class ScanResult : Java.Lang.Object
    {
        public string Ssid { get; set; }
    }
}

namespace Android.Hardware.Usb
{
    /// <summary>
    /// Stand-in: the USB manager. The attached devices come from the setting ANDROID_USB_DEVICES, entries
    /// "vendorId:productId:path" separated by ';' (ids in hex, path of the serial device file), none by default.
    /// </summary>
    public class UsbManager : Java.Lang.Object
    {
        public const string ActionUsbDeviceAttached = "android.hardware.usb.action.USB_DEVICE_ATTACHED";

        public IDictionary<string, UsbDevice> DeviceList
        {
            get
            {
                var devices = new Dictionary<string, UsbDevice>();
                int id = 1000;
                foreach (var entry in AndroidSystem.GetSetting("ANDROID_USB_DEVICES").Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = entry.Split(':', 3);
                    var device = new UsbDevice(parts[2], id++, Convert.ToInt32(parts[0], 16), Convert.ToInt32(parts[1], 16));
                    devices[device.DeviceName] = device;
                }
                return devices;
            }
        }

        /// <summary>
        /// The user of this device allows each USB device the app asks for, and each one that the app's manifest names
        /// to be opened with it when attached (the device filter of its USB_DEVICE_ATTACHED meta-data).
        /// </summary>
        public bool HasPermission(UsbDevice device) => AndroidSystem.IsGranted("usb:" + device.DeviceName) || OpensOnAttach(device);

        static bool OpensOnAttach(UsbDevice device)
        {
            var filters = AndroidSystem.AppAssembly?.GetTypes()
                .SelectMany(t => t.GetCustomAttributes(typeof(Android.App.MetaDataAttribute), false).Cast<Android.App.MetaDataAttribute>())
                .Where(m => m.Name == ActionUsbDeviceAttached && m.Resource != null && m.Resource.StartsWith("@xml/"))
                .Select(m => System.IO.Path.Combine(AndroidSystem.AppResourcesPath, "xml", m.Resource.Substring(5) + ".xml"))
                .Where(System.IO.File.Exists) ?? Enumerable.Empty<string>();
            return filters.SelectMany(f => System.Xml.Linq.XDocument.Load(f).Root.Elements("usb-device"))
                .Any(d => (string)d.Attribute("vendor-id") == device.VendorId.ToString()
                    && ((string)d.Attribute("product-id") == null || (string)d.Attribute("product-id") == device.ProductId.ToString()));
        }

        public void RequestPermission(UsbDevice device, Android.App.PendingIntent pi) => AndroidSystem.Grant(new[] { "usb:" + device.DeviceName });
    }

    public class UsbDevice : Java.Lang.Object
    {
        public UsbDevice(string deviceName, int deviceId, int vendorId, int productId)
        {
            DeviceName = deviceName; DeviceId = deviceId; VendorId = vendorId; ProductId = productId;
        }

        public string DeviceName { get; }
        public int DeviceId { get; }
        public int VendorId { get; }
        public int ProductId { get; }

        public override string ToString() => $"UsbDevice[{DeviceName}, vendor {VendorId:x4}, product {ProductId:x4}]";
    }
}

namespace Android.Media
{
    /// <summary>Stand-in: the media namespace of Android (the app only names it).</summary>
    public sealed class MediaScannerConnection : Java.Lang.Object
    {
    }
}

namespace Android.Webkit
{
    /// <summary>Stand-in: Android's web view, the native control behind a Xamarin.Forms WebView.</summary>
    public class WebView : Java.Lang.Object
    {
        public WebView(Android.Content.Context context) { }

        public WebSettings Settings { get; } = new WebSettings();

        public Android.Print.PrintDocumentAdapter CreatePrintDocumentAdapter() => new Android.Print.PrintDocumentAdapter(this);
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; }
    }
}

namespace Android.Print
{
    public class PrintAttributes : Java.Lang.Object
    {
    }

    public class PrintDocumentAdapter : Java.Lang.Object
    {
        internal PrintDocumentAdapter(Android.Webkit.WebView view) { View = view; }
        internal Android.Webkit.WebView View { get; }
    }

    public class PrintJob : Java.Lang.Object
    {
        internal PrintJob(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Stand-in: the print manager; a job is queued in <see cref="Jobs"/> (this device has no printer).</summary>
    public class PrintManager : Java.Lang.Object
    {
        public List<PrintJob> Jobs { get; } = new List<PrintJob>();

        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            var job = new PrintJob(printJobName);
            Jobs.Add(job);
            return job;
        }
    }
}

namespace Android.Provider
{
    /// <summary>Stand-in: the media store's downloads collection and its column names.</summary>
    public static class MediaStore
    {
        public static class IMediaColumns
        {
            public const string Title = "title";
            public const string MimeType = "mime_type";
            public const string Size = "_size";
            public const string DisplayName = "_display_name";
            public const string RelativePath = "relative_path";
        }

        public static class Downloads
        {
            public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/downloads");
        }
    }
}

namespace Android.Util
{
    /// <summary>Stand-in: logcat, written to the host's standard error.</summary>
    public static class Log
    {
        public static int Info(string tag, string msg)
        {
            Console.Error.WriteLine($"I/{tag}: {msg}");
            return 0;
        }
    }
}

namespace Android
{
    /// <summary>Stand-in: the permission names of the manifest.</summary>
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Runtime
{
    /// <summary>Stand-in: updates resource ids of library projects; the app's ids here are final, so nothing changes.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
