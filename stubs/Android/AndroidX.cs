// Stand-in for AndroidX (AppCompatActivity, ContextCompat and ActivityCompat) of the Android host.
using System.Linq;
using Android.Runtime;

namespace AndroidX.AppCompat.App
{
    /// <summary>Stand-in: AndroidX's AppCompatActivity.</summary>
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Android.Content.PM.Permission CheckSelfPermission(Android.Content.Context context, string permission)
            => AndroidSystem.IsGranted(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>The permission dialog: the user of this device allows them.</summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
            => AndroidSystem.Grant(permissions.ToList());
    }
}
