/*
 * Registers this renderer for every FlyoutPage on Android through the assembly attribute; the
 * renderer derives from the platform flyout renderer and only passes element changes to the base.
 */
using BrilaTor.Translation;
using PriteDor.Droid.CustomRenderiers;
using PriteDor.Layouts;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(FlyoutPage), typeof(FlyoutShellRenderer))]
namespace PriteDor.Droid.CustomRenderiers
{
    public class FlyoutShellRenderer : Xamarin.Forms.Platform.Android.FlyoutPageRenderer
    {
        protected override void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
            base.OnElementChanged(oldElement, newElement);
        }
    }
}
