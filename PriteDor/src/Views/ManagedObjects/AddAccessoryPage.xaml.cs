/*
 * Builds an add-accessory page whose toolbar mirrors a shared toolbar collection and, while shown,
 * adds its own "next" item to that collection. The constructor copies the shared items once.
 * OnAppearing subscribes before adding the next item, so the page's toolbar is rebuilt to include
 * it. OnDisappearing removes the item before unsubscribing, so the page's toolbar also drops it.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using BrilaTor.Enums;
using BrilaTor.Files;
using PriteDor.ViewModels.ManagedObjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using static BrilaTor.Files.MaterialDesignIcon;

namespace PriteDor.Views.ManagedObjects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAccessoryPage : ContentPage
    {

        public AddAccessoryViewModel ViewModel { get; private set; }

        private ToolbarItem ToolbarItemNext;

        private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        public AddAccessoryPage(object currentObject)
        {

            // Set before InitializeComponent so bindings created while the XAML loads already find
            // the view model.
            BindingContext = ViewModel = new AddAccessoryViewModel(currentObject);

            InitializeComponent();

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            foreach (ToolbarItem t in toolbarItemsViewModel.ToolbarItems)
            {
                ToolbarItems.Add(t);
            }

            // Ignores the change details and rebuilds the whole list from the shared collection,
            // but only while the page is visible.
            toolbarItemsChangedHandler = (sender, e) =>
            {
                if (IsVisible)
                {
                    ToolbarItems.Clear();
                    foreach (ToolbarItem t in toolbarItemsViewModel.ToolbarItems)
                    {
                        ToolbarItems.Add(t);
                    }
                }
            };

            ToolbarItemNext = new ToolbarItem
            {
                Text = Translation.GetTranslation("toolbar.next"),
                IconImageSource = GetMaterialDesignIconPath(MaterialDesignIconCategory.navigation, "navigate_next", eIconColor.black)
            };
            // A click runs the view model's NextCommand with a null parameter.
            ToolbarItemNext.Clicked += (sender1, e1) => { ViewModel.NextCommand.Execute(null); };

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemNext);
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemNext);
            ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            base.OnDisappearing();
        }
    }
}
