/*
 * Shows the add-car view model as a page and merges two page-specific toolbar buttons, Detect and
 * Next, into a toolbar list shared across pages. The constructor copies the shared list into this
 * page's toolbar and builds a handler that mirrors later changes to it. OnAppearing subscribes
 * that handler and then appends this page's buttons, so the handler can copy them in.
 * OnDisappearing removes them and unsubscribes. Detect is added only when the current object
 * implements both IProgramingTrack and IConfigurationVariable, and each button click runs the
 * matching view model command.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels;
using PriteDor.ViewModels.ManagedObjects;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.ManagedObjects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCarPage : ContentPage
    {
        public AddCarViewModel ViewModel { get; private set; }

        ToolbarItem ToolbarItemDetectLocomotive;
        ToolbarItem ToolbarItemNext;
        NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;

        public AddCarPage(object currentObject)
        {
            // The binding context is set before InitializeComponent so that XAML bindings resolve
            // against the view model as they are created.
            BindingContext = this.ViewModel = new AddCarViewModel(currentObject);

            InitializeComponent();

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // This first copy picks up items already in the shared list, because the change
            // handler is only attached later, in OnAppearing.
            foreach (var item in toolbarItemsViewModel.ToolbarItems)
            {
                this.ToolbarItems.Add(item);
            }       
            
            toolbarItemsChangedHandler = (object sender, NotifyCollectionChangedEventArgs e) =>
            {
                // Every shown page subscribes to the shared list, so only a visible page rebuilds its
                // toolbar; hidden pages keep their last copy.
                if (this.IsVisible)
                {
                    this.ToolbarItems.Clear();
                    foreach (var item in toolbarItemsViewModel.ToolbarItems)
                    {
                        this.ToolbarItems.Add(item);
                    }
                }
            };

            ToolbarItemDetectLocomotive = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.detect"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "search", eIconColor.white)
            };
            ToolbarItemDetectLocomotive.Clicked += (sender1, e1) =>
            {
                ViewModel.DetectLocomotiveCommand.Execute(null);
            };

            ToolbarItemNext = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.next"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", eIconColor.white)
            };
            ToolbarItemNext.Clicked += (sender1, e1) =>
            {
                ViewModel.NextCommand.Execute(null);
            };
        }

       

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Removing before adding keeps a single subscription if OnAppearing runs twice without
            // OnDisappearing in between; removing a delegate that is not subscribed does nothing.
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
            if (ViewModel.CurrentObject is IProgramingTrack && ViewModel.CurrentObject is IConfigurationVariable)
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemDetectLocomotive);
            }
            // Next is added after Detect, so when both are present Detect comes first in the
            // shared list.
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemNext);

            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // The buttons are removed while the handler is still subscribed, so a page that is
            // still visible gets one last rebuild without them.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemDetectLocomotive);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNext);
            toolbarItemsViewModel.ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;

            base.OnDisappearing();
        }
    }
}
