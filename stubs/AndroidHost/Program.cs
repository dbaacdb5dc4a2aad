// The start, standing in for Android: installs the app on the stand-in device, opens its launcher activity as
// the home screen does, runs the app's main thread, then shows the current page as text (the screen).
using System;
using System.IO;
using System.Reflection;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;

namespace AndroidHost
{
    public static class Program
    {
        /// <summary>
        /// args[0]: the device's storage folder (default ~/.local/share/PriteDor.Android); the app's data, its temp
        /// files and the external storage live there.
        /// </summary>
        public static int Main(string[] args)
        {
            string dataRoot = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "PriteDor.Android");
            string screen;
            try
            {
                screen = Start(dataRoot);
            }
            catch (Exception e)
            {
                // What Android shows when the app crashes: "<app> has stopped".
                Console.Error.WriteLine("The app has stopped: " + e);
                return 1;
            }
            if (screen == null)
            {
                Console.Error.WriteLine("The app showed no page.");
                return 1;
            }
            Console.WriteLine(screen);
            return 0;
        }

        /// <summary>Opens the app on the device and returns its screen as text once the first page has settled (null: no page).</summary>
        public static string Start(string dataRoot)
        {
            var app = Assembly.Load("PriteDor.Android");
            AndroidSystem.Install(app, AppContext.BaseDirectory, dataRoot);
            AndroidSystem.Post(AndroidSystem.LaunchApp);

            // The main thread runs until the app shows a page, then a little longer so the page's own start
            // (appearing, data it loads and posts to the main thread) is done before the screen is read.
            AndroidSystem.Loop(() => AndroidScreen.CurrentPage != null, TimeSpan.FromSeconds(60));
            if (AndroidScreen.CurrentPage == null)
                return null;
            AndroidSystem.RunPending(TimeSpan.FromSeconds(2));
            return AndroidScreen.Render();
        }
    }
}
