// Stand-in for the Android-only part of Xamarin.Essentials (Platform.Init), which the served reference build
// (netstandard2.0) does not hold: it keeps the activity Essentials works for.
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;
    }
}
