/*
 * Shows one accessory item and merges this page's own toolbar buttons into a shared, singleton
 * toolbar collection. At construction the page copies the shared items. While it is on screen it
 * adds its own button and mirrors later changes to the shared collection. A new item gets a Next
 * button that stores changes and navigates back; an existing item gets a Delete button that runs
 * the item's delete command. The back button deletes a new item but stores changes to an existing
 * one.
 */
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Controls;
using PriteDor.ViewModels;
using PriteDor.ViewModels.ManagedObjects;
using Rg.Plugins.Popup.Services;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.ManagedObjects;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AccessoryItemPage
{
    public AccessoryListViewModel.AccessoryItem ViewModel { get; private set; }
    /// <summary>
    /// Kept in a field so OnDisappearing can unsubscribe the same delegate instance it subscribed
    /// in OnAppearing.
    /// </summary>
    private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;
    public AccessoryItemPage(AccessoryListViewModel.AccessoryItem viewModel)
    {
        // The binding context is set before InitializeComponent, so the item is already in place
        // when the XAML bindings are created.
        BindingContext = ViewModel = viewModel;
        InitializeComponent();

        ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
        foreach (var toolbarItem in toolbarItemsViewModel.ToolbarItems)
        {
            ToolbarItems.Add(toolbarItem);
        }

        toolbarItemsChangedHandler = (sender, e) =>
        {
            // The handler runs only while the page is visible; then it rebuilds the page's toolbar
            // from the full shared list.
            if (IsVisible)
            {
                this.ToolbarItems.Clear();
                foreach (var toolbarItem in toolbarItemsViewModel.ToolbarItems)
                {
                    this.ToolbarItems.Add(toolbarItem);
                }
            }
        };

        // Only one of the two buttons is ever created, so the other property stays null.
        if(ViewModel.IsNew)
        {
            ToolbarItemNext = new() 
            {
                Text = "toolbar.next".Translate(),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next")
            };
            ToolbarItemNext.Clicked += (async (sender, e) =>
            {
                ViewModel.Accessory.StoreChanges();

                // Closes the page the way it was likely shown: with no modal pages it pops the
                // navigation stack, otherwise it pops the top modal page.
                if (Application.Current.MainPage.Navigation.ModalStack.Count == 0)
                {
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                }
            });
        }
        else
        {
            ToolbarItemDelete = new() 
            {
                Text = "toolbar.delete".Translate(),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "delete")
            };
            ToolbarItemDelete.Clicked += ((sender, e) =>
            {
                ViewModel.DeleteCommand.Execute(null);
            });
        }
    }

    public ToolbarItem ToolbarItemNext { get; private set; }
    public ToolbarItem ToolbarItemDelete { get; private set; }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
        // Subscribing before the adds below means each add fires the handler, so this page's own
        // button shows up in its toolbar.
        toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;

        if (ToolbarItemDelete != null)
        {
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemDelete);
        }

        if (ToolbarItemNext != null)
        {
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemNext);
        }

        ViewModel.IsLoaded = true;
    }

    protected override void OnDisappearing()
    {
        ViewModel.IsLoaded = false;

        var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

        toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemDelete);
        toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNext);
        // Unsubscribing comes after the removals, so this page's toolbar still tracks them while
        // it is visible.
        toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;

        base.OnDisappearing();
    }

    protected override bool OnBackButtonPressed()
    {
        // Going back from a new item discards it, while going back from an existing item keeps its
        // edits.
        if (ViewModel.IsNew)
        {
            ViewModel.Accessory.Delete();
        }
        else
        {
            ViewModel.Accessory.StoreChanges();
        }

        return base.OnBackButtonPressed();
    }
}
