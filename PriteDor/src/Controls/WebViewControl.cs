/*
 * Extends the Xamarin.Forms WebView with a public, untyped platform-object field.
 */
namespace PriteDor.Controls
{
    public class WebViewControl : Xamarin.Forms.WebView
    {
        public object PlatformControl;
    }
}
