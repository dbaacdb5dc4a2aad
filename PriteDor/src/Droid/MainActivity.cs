/*
 * Android activity that boots the shared Forms app and hands it a startup file taken from the
 * launching intent. It is declared for USB-device-attached intents and for view, send, edit and
 * similar intents on content or file data. OnCreate runs in a fixed order. It sets up window and
 * permissions, then initialises the plugins and the logger before constructing App. It then
 * empties the temp directory before writing any new temp file, so the copied startup file
 * survives. Only then does it pass the app to LoadApplication.
 */
using Android.App;
using Android.Content.PM;
using Android.Hardware.Usb;
using Android.OS;
using System;
using System.IO;
using AndroidX.Core.Content;
using Android.Views;
using Permission = Android.Content.PM.Permission;
using Android;
using Android.Content;

namespace PriteDor.Droid
{
    /// <summary>
    /// Listing ScreenSize and Orientation under ConfigurationChanges keeps rotation from recreating
    /// the activity and rerunning OnCreate.
    /// </summary>
    [Activity(Label = "@string/app_name", Icon = "@drawable/ic_launcher", Theme = "@style/MainTheme", MainLauncher = false,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, Exported = true)]
    [IntentFilter(new[] { UsbManager.ActionUsbDeviceAttached })]
    [MetaData(UsbManager.ActionUsbDeviceAttached, Resource = "@xml/device_filter")]

    // compatibility with text file manager apps
    [IntentFilter(new[] {
            Android.Content.Intent.ActionView,
            Android.Content.Intent.ActionSend,
            Android.Content.Intent.ActionEdit,
            Android.Content.Intent.ActionGetContent,
            Android.Content.Intent.ActionSendto},
        DataPathPattern = @".*\\\\.spp",
        DataSchemes = new string[] { "content", "file" },
        Categories = new string[] {
            Android.Content.Intent.CategoryDefault,
            Android.Content.Intent.CategoryBrowsable,
            Android.Content.Intent.CategoryOpenable
        },
        Icon = "@drawable/ic_launcher",
        Label = "SOLDERA SmartProgrammer Projekt",
        DataMimeType = "application/octet-stream")]

    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        // Set in OnCreate, so it stays null until the first OnCreate and then refers to the most
        // recently created activity.
        internal static MainActivity Instance { get; private set; }

        UsbManager usbManager;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            MainActivity.Instance = this;

            //request storage permissions
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                AndroidX.Core.App.ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.WriteExternalStorage }, 0);
            // Each permission is requested in its own call, and both use request code 0.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadExternalStorage) != Permission.Granted)
                AndroidX.Core.App.ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.ReadExternalStorage}, 0);

            //colored systembar
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // Any exception from styling is swallowed, which leaves the default status bar
                // instead of failing startup.
                try
                {
                    Window window = Window;
                    window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    window.SetStatusBarColor(Android.Graphics.Color.Rgb(34, 34, 34));
                }
                catch (Exception)
                {
                }
                
            }
            //STAY ON
            Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

            // The `as` cast yields null rather than throwing if the service is not a UsbManager.
            usbManager = this.GetSystemService(Android.Content.Context.UsbService) as UsbManager;

            Rg.Plugins.Popup.Popup.Init(this);

            // The logger is assigned before App is constructed, so the app can use it from the
            // start.
            BrilaTor.Models.App.Logger = new Models.Logger();

            // These initialisations must come before new App() and before CrossCurrentActivity is
            // read in the ActionView branch.
            Xamarin.Forms.Forms.Init(this, bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, bundle);

            App app = new App();
            //purge temp
            string[] files = Directory.GetFiles(System.IO.Path.GetTempPath());
            // Only files directly in the temp directory are removed; subdirectories are left
            // alone.
            foreach (string file in files)
            {
                File.Delete(file);
            }

            // For a share, the stream URI's string form is passed as-is, so the argument is a URI
            // rather than a local path.
            if (Intent.Action == Intent.ActionSend && Intent.Extras.ContainsKey("android.intent.extra.STREAM"))
            {
                app.StartupArguments = new string[] { (Intent.Extras.GetParcelable("android.intent.extra.STREAM") as Android.Net.Uri).ToString() };
            }
            // For a view, the content is copied into a fresh temp file so the app receives a plain
            // file path.
            if (Intent.Action == Intent.ActionView)
            {
                System.IO.Stream input = Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext.ContentResolver.OpenInputStream(Intent.Data);
                string tmpfilename = System.IO.Path.GetTempFileName();
                using (var output = new System.IO.MemoryStream())
                {
                    // The whole stream is buffered in memory before being written out in one call.
                    input.CopyTo(output);
                    File.WriteAllBytes(tmpfilename, output.ToArray());

                    app.StartupArguments = new string[] { tmpfilename };
                }
            }

            // The app is loaded with whatever StartupArguments the intent branches set, or none.
            LoadApplication(app);
        }
    }
}
