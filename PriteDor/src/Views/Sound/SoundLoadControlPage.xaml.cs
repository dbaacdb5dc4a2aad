/*
 * Wraps a load-control object in a view model, makes it the page's binding context, and builds
 * toolbar items whose clicks run the view model's commands. The items are not attached to the
 * page; they go into a shared toolbar collection when the page appears and come out when it
 * disappears. The view model's IsLoaded flag follows the same cycle.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Sound;
using Rg.Plugins.Popup.Extensions;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Sound
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundLoadControlPage : ContentPage
    {
        #region ----- Translation -----
        public ToolbarItem ToolbarItemTestDrive;
        public ToolbarItem ToolbarItemReset;
        #endregion

        public SoundLoadControlViewModel ViewModel { get; }

        public SoundLoadControlPage(ILoadControl loadControl)
        {
            // The view model is set before InitializeComponent so the XAML elements it creates
            // inherit it as their binding context.
            BindingContext = ViewModel = new SoundLoadControlViewModel(loadControl);
            InitializeComponent();


            #region ----- Load control test drive -----
            // When this flag is false the test-drive item is never created and its field stays
            // null, which OnAppearing checks for.
            if (ViewModel.IsLoadControlTestDriveVisible)
            {
                //Toolbar items
                ToolbarItemTestDrive = new ToolbarItem { Text = Translation.GetTranslation("toolbar.measure") };
                // The toolbar item gets the view model as its context so its icon follows the
                // StartLoadControlTestDriveIcon property.
                ToolbarItemTestDrive.BindingContext = BindingContext;
                ToolbarItemTestDrive.SetBinding(ToolbarItem.IconImageSourceProperty, "StartLoadControlTestDriveIcon");
                ToolbarItemTestDrive.Clicked += (sender1, e1) => { ViewModel.StartLoadControlTestDriveCommand.Execute(null); };
            }

            //Toolbar items
            ToolbarItemReset = new ToolbarItem { Text = Translation.GetTranslation("toolbar.reset") };
            // Unlike the test-drive item, the reset icon is fixed and not bound.
            ToolbarItemReset.IconImageSource = (FileImageSource)MaterialDesignIcon.GetMaterialDesignIconPath(
                MaterialDesignIcon.MaterialDesignIconCategory.content, "replay", eIconColor.white);
            ToolbarItemReset.Clicked += (sender1, e1) => { ViewModel.ResetLoadControlToFactorySettingsCommand.Execute(null); };
            #endregion
        }

     
        #region ----- Protected Methods -----
        protected override void OnAppearing()
        {
            base.OnAppearing();

            //Init toolbar
            ToolbarItemsViewModel viewModel = ToolbarItemsViewModel.GetInstance();

            // Skips the test-drive item when the constructor did not create it.
            if (ToolbarItemTestDrive != null) { viewModel.ToolbarItems.Add(ToolbarItemTestDrive); }
            if (ToolbarItemReset != null) { viewModel.ToolbarItems.Add(ToolbarItemReset); }

            ViewModel.IsLoaded = true;
        }


        protected override void OnDisappearing()
        {
            //Clear toolbar
            ToolbarItemsViewModel viewModel = ToolbarItemsViewModel.GetInstance();
            // Both items leave the shared collection so the next page does not inherit this page's
            // buttons.
            viewModel.ToolbarItems.Remove(ToolbarItemTestDrive);
            viewModel.ToolbarItems.Remove(ToolbarItemReset);
            

            // Cleared before the base call, mirroring OnAppearing, which sets the flag after it.
            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
        #endregion
    }
}
