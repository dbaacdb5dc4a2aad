// Stand-in for Android's document picker behind Xamarin.Essentials' FilePicker, whose served (reference) build throws:
// the user's pick is the file that the device setting ANDROID_PICK_FILE names (a path); with no file named, the pick is cancelled.
// The host puts these answers into Xamarin.Essentials' platform hooks (PlatformPickAsync, PlatformOpenReadAsync) when it loads.
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using HarmonyLib;
using Xamarin.Essentials;

namespace Android.Runtime
{
    static class FilePickerHost
    {
        [ModuleInitializer]
        internal static void Install()
        {
            Harmony harmony = new Harmony("android-host.filepicker");
            harmony.Patch(AccessTools.Method(typeof(FilePicker), "PlatformPickAsync"), new HarmonyMethod(AccessTools.Method(typeof(FilePickerHost), nameof(Pick))));
            harmony.Patch(AccessTools.Method(typeof(FileBase), "PlatformOpenReadAsync"), new HarmonyMethod(AccessTools.Method(typeof(FilePickerHost), nameof(OpenRead))));
        }

        static bool Pick(ref Task<IEnumerable<FileResult>> __result)
        {
            string path = AndroidSystem.GetSetting("ANDROID_PICK_FILE");
            __result = Task.FromResult<IEnumerable<FileResult>>(string.IsNullOrEmpty(path) ? null : new[] { new FileResult(path) });
            return false;
        }

        static bool OpenRead(FileBase __instance, ref Task<Stream> __result)
        {
            __result = Task.FromResult<Stream>(File.OpenRead(__instance.FullPath));
            return false;
        }
    }
}
