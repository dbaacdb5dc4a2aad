// Stand-in for Rg.Plugins.Popup's PopupNavigation: keeps the popups shown and puts them on the screen's popup
// layer above the pages, as the plugin does, on the main thread; Forms' navigation and modal stacks stay as they are.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Runtime;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        private readonly List<PopupPage> popupStack = new List<PopupPage>();

        public Task PushAsync(INavigation navigation, PopupPage page, bool animate = true)
        {
            AndroidSystem.Looper.Send(_ =>
            {
                lock (popupStack)
                    popupStack.Add(page);
                AndroidScreen.ShowPopup(page);
            }, null);
            return Task.CompletedTask;
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            AndroidSystem.Looper.Send(_ =>
            {
                lock (popupStack)
                    if (!popupStack.Remove(page))
                        return;
                AndroidScreen.HidePopup(page);
            }, null);
            return Task.CompletedTask;
        }

        public async Task PopAllAsync(bool animate = true)
        {
            PopupPage[] pages;
            lock (popupStack)
                pages = popupStack.ToArray();
            for (int i = pages.Length - 1; i >= 0; i--)
                await RemovePageAsync(pages[i], animate);
        }
    }
}
