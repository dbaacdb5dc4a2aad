/*
 * Pushes the view model's current page onto the navigation stack whenever that property changes to
 * a non-null page, and keeps that page's toolbar items mirrored from a shared toolbar collection,
 * with one mirroring handler subscribed at a time. While the page is shown, the view model is
 * flagged as loaded. When it disappears with a two-page stack and the current object is a command
 * station, that station is disconnected after a short delay.
 */
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels;
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace PriteDor.Views
{
    public class MasterIosPage : MasterMenuPage
    {
        public MasterIosPage(MasterViewModel viewModel) : base(viewModel)
        {
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Holds the last subscribed handler so it can be detached before the next page's
            // handler is added; otherwise earlier pages would keep receiving toolbar updates.
            NotifyCollectionChangedEventHandler toolbarHandler = null;

            ViewModel.PropertyChanged += async (sender, e) =>
            {
                if (e.PropertyName.Equals(nameof(ViewModel.CurrentPage)))
                {
                    var page = ViewModel.CurrentPage;
                    if (page == null)
                        return;

                    if (toolbarHandler != null)
                        toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarHandler;

                    // This lambda captures this page, so changes are copied only to it, and only
                    // while it is visible.
                    toolbarHandler = (sender2, e2) =>
                    {
                        if (page.IsVisible)
                        {
                            page.ToolbarItems.Clear();
                            foreach (var ti in toolbarItemsViewModel.ToolbarItems)
                                page.ToolbarItems.Add(ti);
                        }
                    };
                    toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarHandler;

                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;

            if (Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count == 2) // this is the master page
            {
                if (ViewModel.CurrentObject is ICommandStation)
                {
                    // Not awaited, so OnDisappearing returns at once, and CurrentObject is read
                    // again after the delay.
                    _ = Task.Run(async () =>
                      {
                          await Task.Delay(500); // waiting for animation 
                          await (ViewModel.CurrentObject as ICommandStation).Disconnect();
                      });
                }
            }


            base.OnDisappearing();
        }


    }

}
