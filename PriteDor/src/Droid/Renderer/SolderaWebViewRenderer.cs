/*
 * Renders WebViewControl with the standard Android web view and hands the native view back to the
 * control through PlatformControl. It also turns on pinch zoom while hiding the on-screen zoom
 * buttons.
 */
using Android.Content;
using PriteDor.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(WebViewControl), typeof(PriteDor.Droid.Renderer.SolderaWebViewRenderer))]
namespace PriteDor.Droid.Renderer
{
    public class SolderaWebViewRenderer : WebViewRenderer
    {
        public SolderaWebViewRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            // Nothing is wired up when the element is being detached or the native control doesn't
            // exist yet.
            if (e.NewElement == null || Element == null || Control == null)
                return;
            ((WebViewControl)Element).PlatformControl = Control;
            Control.Settings.BuiltInZoomControls = true;
            Control.Settings.DisplayZoomControls = false;
        }
    }
}
