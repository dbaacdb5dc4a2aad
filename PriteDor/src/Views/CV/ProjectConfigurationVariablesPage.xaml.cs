/*
 * Shows the configuration variable groups of an IConfigurationVariables object in a Xamarin.Forms
 * page whose layout is built in code. The constructor makes a view model the binding context, then
 * InitializeComponent binds the list's items, pull-to-refresh command and refreshing state to it.
 * OnAppearing reloads the items and puts read/write toolbar items into a shared toolbar
 * collection, which OnDisappearing removes again.
 */
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels;
using PriteDor.ViewModels.CV;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.CV
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectConfigurationVariablesPage : ContentPage
    {
        public ToolbarItem ToolbarItemReadCvs;
        public ToolbarItem ToolbarItemWriteCvs;

        private ListView ConfigurationVariableGroupsListView;

        public ProjectConfigurationVariablesViewModel ViewModel { get; private set; }

        public ProjectConfigurationVariablesPage(IConfigurationVariables currentObject)
        {
            // The binding context must be set before InitializeComponent so that the bindings
            // created there resolve against this view model.
            BindingContext = ViewModel = new ProjectConfigurationVariablesViewModel(currentObject);

            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }

            // Each toolbar item is created once per page, so the same instances are added in
            // OnAppearing and removed by reference in OnDisappearing.
            ToolbarItemReadCvs = new ToolbarItem { Text = Translation.GetTranslation("toolbar.read"), IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.file, "file_upload") };
            // The command is read from the view model at click time and run with a null parameter.
            ToolbarItemReadCvs.Clicked += (sender1, e1) => { ViewModel.ReadCVsCommand.Execute(null); };
            ToolbarItemWriteCvs = new ToolbarItem { Text = Translation.GetTranslation("toolbar.write"), IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.file, "file_download") };
            ToolbarItemWriteCvs.Clicked += (sender1, e1) => { ViewModel.WriteCVsCommand.Execute(null); };
        }

        private void InitializeComponent()
        {
            SetBinding(TitleProperty, new Binding("Title"));

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(15d),
                BackgroundColor = (Color)Application.Current.Resources["BackgroundPrimary"]
            };

            ConfigurationVariableGroupsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "ConfigurationVariableGroupsListView",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorColor = Color.WhiteSmoke,
                IsPullToRefreshEnabled = true
            };
            ConfigurationVariableGroupsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("ConfigurationVariables"));
            ConfigurationVariableGroupsListView.SetBinding(ListView.RefreshCommandProperty, new Binding("LoadItemsCommand"));
            ConfigurationVariableGroupsListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            var templateLoader = new ConfigurationVariableGroupTemplate { root = this };
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, ConfigurationVariableGroupsListView, stackLayout, this };
            ConfigurationVariableGroupsListView.ItemTemplate = itemTemplate;

            stackLayout.Children.Add(ConfigurationVariableGroupsListView);
            Content = stackLayout;
        }

        // Quick and simple syntax
        private void ToolbarItemReadCvs_Clicked(object sender1, System.EventArgs e1)
        {
           ViewModel.ReadCVsCommand.Execute(null);
        }

        // Quick and simple syntax
        private void ToolbarItemWriteCvs_Clicked(object sender1, System.EventArgs e1)
        {
            ViewModel.WriteCVsCommand.Execute(null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loading on each appearance refreshes the list, and IsBusy drives the list's
            // refreshing indicator one way.
            ViewModel.LoadItemsCommand.Execute(null);

            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            // The toolbar items live in a shared instance, so they are added on appearing and
            // removed on disappearing; each appearance without a matching disappearance would add
            // the same items a second time.
            // Only a decoder on a command station has read and write (the view model gives it the commands).
            if (ViewModel.ReadCVsCommand != null)
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemReadCvs);
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemWriteCvs);
            }

            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemReadCvs);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemWriteCvs);

            base.OnDisappearing();
        }

        private sealed partial class ConfigurationVariableGroupTemplate
        {
            /// <summary>
            /// Holds the item template, list view, stack layout and page; it is filled after the
            /// DataTemplate exists, since the template is one of its values.
            /// </summary>
            internal object[] parentValues;
            internal ProjectConfigurationVariablesPage root;

            public ConfigurationVariableGroupTemplate()
            {
            }
        }
    }
}
