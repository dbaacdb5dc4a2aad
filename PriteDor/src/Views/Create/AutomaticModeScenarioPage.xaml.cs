/*
 * Lets the user pick a scenario for an automatic mode object and continue with it. The page shares
 * toolbar items through the instance returned by ToolbarItemsViewModel.GetInstance(). The
 * constructor copies that collection into the page's own toolbar and rebuilds the toolbar on every
 * change while the page is visible. OnAppearing, OnDisappearing and the list selection handler add
 * and remove the page's Refresh and Next items in that shared collection. Scenarios are loaded on
 * a background task when the page appears and cleared when it disappears.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Create;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Create
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutomaticModeScenarioPage : ContentPage
    {
        /// <summary>
        /// Refresh item: it is added to the shared collection in OnAppearing and removed in
        /// OnDisappearing, and clicking it reloads the scenarios.
        /// </summary>
        public ToolbarItem ToolbarItemRefesh;
        /// <summary>
        /// Next item: it sits in the shared collection only while a scenario is selected, because
        /// Scenarios_ItemSelected is the only place that adds it.
        /// </summary>
        public ToolbarItem ToolbarItemNext;
        public AutomaticModeScenarioViewModel ViewModel { get; private set; }

        public AutomaticModeScenarioPage(IAutomaticMode currentObject)
        {
            // The binding context is set before InitializeComponent, so the XAML bindings already
            // have a context when they are created.
            BindingContext = ViewModel = new AutomaticModeScenarioViewModel(currentObject);

            InitializeComponent();

            // Remove back button on Android
            if(Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            }

            // On any size changed update WindowGeometry
            this.SizeChanged += (object sender, System.EventArgs e) =>
            {
                ((App)Application.Current).OnWindowSizeChanged(Width, Height);
            };

            // Apply all toolbar items
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // This is the initial copy only; later additions and removals reach the page through
            // the CollectionChanged handler below.
            foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
            {
                ToolbarItems.Add(toolbarItem);
            }

            // Subscribe to toolbar items collection changed
            toolbarItemsViewModel.ToolbarItems.CollectionChanged += (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) =>
            {
                // Update toolbar items when new toolbar items are added
                if (IsVisible)
                {
                    // Clear toolbar collection - prevention for adding already added items
                    ToolbarItems.Clear();

                    // Apply all toolbar items
                    foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    {
                        // Each change rebuilds the whole toolbar from the shared collection, so
                        // the page ends with the same items in the same order.
                        ToolbarItems.Add(toolbarItem);
                    }
                }
            };

            // Refesh button
            ToolbarItemRefesh = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.refresh"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew", eIconColor.white)
            };
            // These handlers are wired once here. The items only appear after they are added to
            // the shared collection, which triggers the rebuild above.
            ToolbarItemRefesh.Clicked += (object sender1, System.EventArgs e1) =>
            {
                // Refesh data
                ViewModel.LoadScenariosCommand.Execute(null);
            };

            // Next button
            ToolbarItemNext = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.next"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", eIconColor.white)
            };
            ToolbarItemNext.Clicked += (object sender1, System.EventArgs e1) =>
            {
                // Continue with selected scenario
                ViewModel.ContinueWithScenarioCommand.Execute(null);
            };
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Call to base method
            // The base method must be called so width and height are set in internal method
            base.OnSizeAllocated(width, height);
            
            ((App)Application.Current).OnWindowSizeChanged(width, height);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Add toolbar items
            ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemRefesh);

            // The scenarios are then loaded on a thread-pool task, so OnAppearing returns without
            // waiting and the load command runs off the UI thread.
            ViewModel.IsLoaded = true;

            // Refresh scenarios
            System.Threading.Tasks.Task.Run(() =>
            {
                // Load scenarios
                ViewModel.LoadScenariosCommand.Execute(null);
            });
        }

        protected override void OnDisappearing()
        {
            // Remove toolbar items
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // Next is removed too, because after a selection it stays in the shared collection
            // until the selection changes or the page disappears.
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemRefesh);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNext);

            // Clear all scenarios
            ViewModel.Scenarios.Clear();

            // Base is called last, after the page's shared toolbar items and scenarios are cleaned
            // up.
            base.OnDisappearing();
        }

        /// <summary>
        /// Each selection first clears SelectedItem and removes Next, then restores both only for a
        /// ScenarioViewModel. A null selection or an item of another type leaves Next hidden and
        /// nothing selected.
        /// </summary>
        private void Scenarios_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            ViewModel.SelectedItem = null;
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNext);

            // Check if selected item is of correct class
            if (e.SelectedItem is AutomaticModeScenarioViewModel.ScenarioViewModel)
            {
                ViewModel.SelectedItem = e.SelectedItem as AutomaticModeScenarioViewModel.ScenarioViewModel;

                // Add toolbar items
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemNext);
            }
        }
    }
}
