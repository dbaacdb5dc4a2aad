/*
 * Shows the detail page for one function key: binds to a view model built from the function-key
 * collection and the chosen key, and copies the shared toolbar items into its own toolbar. While
 * the page is shown it listens for changes to those items and rebuilds its toolbar, and it reports
 * its size to the app.
 */
namespace PriteDor.Views.FunctionKeys
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FunctionDetailPage : global::Xamarin.Forms.ContentPage
    {
        public PriteDor.ViewModels.FunctionKeys.FunctionDetailViewModel ViewModel { get; private set; }

        private System.Collections.Specialized.NotifyCollectionChangedEventHandler toolbarItemsChanged;

        public FunctionDetailPage(PriteDor.Interfaces.Project.IFunctionKeys functionGeneral, PriteDor.Interfaces.Project.IFunctionKey function)
        {
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against the view model as soon as they load.
            BindingContext = this.ViewModel = new PriteDor.ViewModels.FunctionKeys.FunctionDetailViewModel(functionGeneral, function);
            this.InitializeComponent();
            SizeChanged += delegate
            {
                ((App)Xamarin.Forms.Application.Current).OnWindowSizeChanged(this.Width, this.Height);
            };
            ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = ViewModels.ToolbarItemsViewModel.GetInstance();

            foreach (var item in toolbarItemsViewModel.ToolbarItems)
            {
                this.ToolbarItems.Add(item);
            }

            // Clearing before re-adding keeps items from being duplicated. The rebuild is skipped
            // while the page is hidden.
            this.toolbarItemsChanged = (sender, e) =>
            {
                if (this.IsVisible)
                {
                    this.ToolbarItems.Clear();
                    foreach (var item in toolbarItemsViewModel.ToolbarItems)
                    {
                        this.ToolbarItems.Add(item);
                    }
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsLoaded = true;
            ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged += this.toolbarItemsChanged;
            // Called directly with null arguments to pick up toolbar changes made while the page
            // was hidden.
            this.toolbarItemsChanged(this, null);
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;
            // Removing the stored delegate stops the singleton collection from calling this page
            // once it is gone.
            ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged -= this.toolbarItemsChanged;
            base.OnDisappearing();
        }

        private void btn(object sender, System.EventArgs e)
        {
            ((App)Xamarin.Forms.Application.Current).OnWindowSizeChanged(this.Width, this.Height);
        }
    }
}
