/*
 * Shows a page whose toolbar mirrors a shared, app-wide collection of toolbar items and adds its
 * own reset item while visible. The constructor binds the view model, copies the shared items and
 * subscribes to changes to rebuild the toolbar. OnAppearing adds the reset item to the shared
 * collection and marks the view model loaded; OnDisappearing removes it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Equipment;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ExtendedBlinkGeneratorPage : ContentPage
{
    public ViewModels.Equipment.ExtendedBlinkGeneratorViewModel ViewModel;

    #region -=-=-=- Toolbar -=-=-=-
    public ToolbarItem ToolbarItemReset { get; private set; }
    #endregion

    public ExtendedBlinkGeneratorPage()
    {
        InitializeComponent();
    }

    public ExtendedBlinkGeneratorPage(ViewModels.Equipment.ExtendedBlinkGeneratorViewModel extendedBlinkGeneratorViewModel)
    {
        // Assigned before InitializeComponent so bindings created from XAML resolve against this
        // view model straight away.
        BindingContext = ViewModel = extendedBlinkGeneratorViewModel;

        InitializeComponent();

        #region -=-=-=-=-=-=- Toolbar -=-=-=-=-=-=-
        ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = ViewModels.ToolbarItemsViewModel.GetInstance();

        // Add initial ToolbarItems
        foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
            ToolbarItems.Add(toolbarItem);

        // Add additional ToolbarItems on changement
        toolbarItemsViewModel.ToolbarItems.CollectionChanged += (sender, e) =>
        {
            // Only a visible page rebuilds; hidden pages keep their last copy of the items.
            if (IsVisible)
            {
                // Clearing and re-adding keeps order in step with the shared collection and drops
                // removed items.
                ToolbarItems.Clear();

                foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    ToolbarItems.Add(toolbarItem);
            }
        };

        #region -=-=-=-=-=- ToolbarItemReset -=-=-=-=-=-
        ToolbarItemReset = new()
        {
            Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.reset", false),
            IconImageSource = BrilaTor.Files.MaterialDesignIcon.GetMaterialDesignIconPath(BrilaTor.Files.MaterialDesignIcon.MaterialDesignIconCategory.navigation, "replay", BrilaTor.Enums.eIconColor.white)
        };
        // The page itself is passed as the command parameter.
        ToolbarItemReset.Clicked += (sender1, e1) => { ViewModel.ResetCommand.Execute(this); };
        #endregion
        #endregion
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Add current ToolbarItem to toolbar
        ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemReset);

        ViewModel.IsLoaded = true;
    }

    protected override void OnDisappearing()
    {
        // Remove current ToolbarItem from toolbar
        ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemReset);

        base.OnDisappearing();
    }
}
