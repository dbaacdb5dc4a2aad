// Stand-in for Rg.Plugins.Popup's PopupNavigation: keeps the popups shown and pushes/pops them
// as modal pages on the navigation they were shown on.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        private readonly List<(PopupPage Page, INavigation Navigation)> popupStack = new List<(PopupPage, INavigation)>();

        public async Task PushAsync(INavigation navigation, PopupPage page, bool animate = true)
        {
            popupStack.Add((page, navigation));
            await navigation.PushModalAsync(page, animate);
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            int index = popupStack.FindIndex(p => p.Page == page);
            if (index < 0)
                return;
            INavigation navigation = popupStack[index].Navigation;
            popupStack.RemoveAt(index);

            // Modal pages leave from the top only: take off the pages above it and put them back.
            var above = new Stack<Page>();
            while (navigation.ModalStack.Count > 0)
            {
                Page top = await navigation.PopModalAsync(animate);
                if (top == page)
                    break;
                above.Push(top);
            }
            while (above.Count > 0)
                await navigation.PushModalAsync(above.Pop(), animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (popupStack.Count > 0)
                await RemovePageAsync(popupStack[popupStack.Count - 1].Page, animate);
        }
    }
}
