// Stand-in for the Android part of Xamarin.Essentials: Platform.Init, which the served reference build (netstandard2.0)
// does not hold, and Android's answers to the Essentials calls the app makes whose reference-build members throw
// (Clipboard.SetTextAsync, Launcher.TryOpenAsync), put into Essentials' platform hooks when the host loads, as the
// FilePicker answers are (Xamarin.Essentials.FilePicker.cs).
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using HarmonyLib;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;
    }
}

namespace Android.Runtime
{
    /// <summary>The device's clipboard and its launcher (which apps open a link), as Essentials reaches them on Android.</summary>
    public static class EssentialsHost
    {
        /// <summary>The text on the device's clipboard.</summary>
        public static string ClipboardText { get; private set; }

        [ModuleInitializer]
        internal static void Install()
        {
            var harmony = new Harmony("android-host.essentials");
            harmony.Patch(AccessTools.Method(typeof(Xamarin.Essentials.Clipboard), "PlatformSetTextAsync"), new HarmonyMethod(AccessTools.Method(typeof(EssentialsHost), nameof(SetText))));
            harmony.Patch(AccessTools.Method(typeof(Xamarin.Essentials.Launcher), "PlatformTryOpenAsync"), new HarmonyMethod(AccessTools.Method(typeof(EssentialsHost), nameof(TryOpen))));
        }

        static bool SetText(string text, ref Task __result)
        {
            ClipboardText = text;
            __result = Task.CompletedTask;
            return false;
        }

        /// <summary>Opens the link with the app that views it; this device has no such app, so the answer is false.</summary>
        static bool TryOpen(Uri uri, ref Task<bool> __result)
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uri.OriginalString));
            bool canOpen = AndroidSystem.CanHandle(intent);
            if (canOpen)
                Application.Context.StartActivity(intent);
            __result = Task.FromResult(canOpen);
            return false;
        }
    }
}
