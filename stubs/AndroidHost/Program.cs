// The start, standing in for Android: installs the app on the stand-in device, opens its launcher activity as
// the home screen does, runs the app's main thread, then shows the current page as text (the screen) and takes
// the user's touches from standard input, one a line, showing the screen again after each.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;

namespace AndroidHost
{
    public static class Program
    {
        /// <summary>
        /// args[0]: the device's storage folder (default ~/.local/share/PriteDor.Android); the app's data, its temp
        /// files and the external storage live there. Touches (see <see cref="AndroidScreen.Touch"/>) come from
        /// standard input until its end or "quit".
        /// </summary>
        public static int Main(string[] args)
        {
            // The start's end ends the app's process, whatever threads it still runs, as Android ends it.
            Environment.Exit(Run(args));
            return 0;
        }

        static int Run(string[] args)
        {
            string dataRoot = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "PriteDor.Android");
            try
            {
                string screen = Start(dataRoot);
                if (screen == null)
                {
                    Console.Error.WriteLine("The app showed no page.");
                    return 1;
                }
                Console.WriteLine(screen);
                var input = Task.Run(Console.In.ReadLine);
                while (true)
                {
                    // The app runs on while the user looks at the screen.
                    AndroidSystem.Loop(() => input.IsCompleted, TimeSpan.FromDays(1));
                    string touch = input.Result?.Trim();
                    if (touch == null || touch == "quit")
                        return 0;
                    input = Task.Run(Console.In.ReadLine);
                    if (touch.Length == 0)
                        continue;
                    Console.WriteLine("> " + touch);
                    string missed = AndroidScreen.Touch(touch);
                    if (missed != null)
                        Console.WriteLine("(" + missed + ")");
                    if (AndroidSystem.CurrentActivity == null)
                    {
                        Console.WriteLine("(the app has closed)");
                        return 0;
                    }
                    Console.WriteLine(Settle());
                }
            }
            catch (Exception e)
            {
                // What Android shows when the app crashes: "<app> has stopped".
                Console.Error.WriteLine("The app has stopped: " + e);
                return 1;
            }
        }

        /// <summary>Opens the app on the device and returns its screen as text once the first page has settled (null: no page).</summary>
        public static string Start(string dataRoot)
        {
            var app = Assembly.Load("PriteDor.Android");
            AndroidSystem.Install(app, AppContext.BaseDirectory, dataRoot);
            AndroidSystem.Post(AndroidSystem.LaunchApp);

            AndroidSystem.Loop(() => AndroidScreen.CurrentPage != null, TimeSpan.FromSeconds(60));
            return AndroidScreen.CurrentPage == null ? null : Settle();
        }

        /// <summary>Runs the main thread until the page settles (the screen stays the same for 1.5 s, at most a minute)
        /// and returns the screen: the page's own start, data it loads, dialogs it opens are done before it is read.</summary>
        static string Settle()
        {
            string screen = AndroidScreen.Render();
            var since = DateTime.UtcNow;
            var end = since + TimeSpan.FromMinutes(1);
            while (DateTime.UtcNow - since < TimeSpan.FromSeconds(1.5) && DateTime.UtcNow < end)
            {
                AndroidSystem.RunPending(TimeSpan.FromMilliseconds(100));
                string now = AndroidScreen.Render();
                if (now != screen)
                    (screen, since) = (now, DateTime.UtcNow);
            }
            return screen;
        }
    }
}
