// Stand-in for Plugin.CurrentActivity: keeps the activity the app handed it and the app's context.
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }

        public Context AppContext => Application.Context;

        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}
