// Stand-in for the Android part of Rg.Plugins.Popup (Popup.Init with the activity), which the shared stand-in in
// stubs/RgPopup does not hold: its popups go on the screen's popup layer (AndroidScreen), so Init only keeps the context.
using Android.Content;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static Context Context { get; private set; }

        public static void Init(Context context) => Context = context;
    }
}
