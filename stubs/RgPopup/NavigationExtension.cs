// Stand-in for Rg.Plugins.Popup's INavigation extensions: they hand popups to PopupNavigation.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.PushAsync(navigation, page, animate);

        public static Task RemovePopupPageAsync(this INavigation navigation, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.RemovePageAsync(page, animate);

        public static Task PopAllPopupAsync(this INavigation navigation, bool animate = true)
            => PopupNavigation.Instance.PopAllAsync(animate);
    }
}
