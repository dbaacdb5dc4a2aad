/*
 * Launcher activity shown with the splash theme. Whenever it resumes it starts MainActivity, and
 * NoHistory drops it from the back stack once it is left.
 */
using Android.App;
using AndroidX.AppCompat.App;

namespace PriteDor.Droid
{
    [Activity(Label = "@string/app_name", Icon = "@drawable/ic_launcher", Theme = "@style/splashscreen", MainLauncher = true, NoHistory = true, Exported = true)]
    public class SplashActivity : AppCompatActivity
    {
        public SplashActivity()
        {
        }

        protected override void OnResume()
        {
            base.OnResume();
            StartActivity(typeof(MainActivity));
        }
    }
}
