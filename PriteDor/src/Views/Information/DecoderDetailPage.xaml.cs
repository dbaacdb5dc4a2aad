/*
 * Shows a decoder's details through a DecoderDetailViewModel built from the given object, and
 * offers an install toolbar button in the app-wide ToolbarItemsViewModel list. The button is
 * listed only while the view model reports an update and the page is visible. It runs the view
 * model's update command when clicked. OnAppearing and OnDisappearing toggle IsLoaded, which the
 * PropertyChanged handler checks before re-adding the button.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Information;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DecoderDetailPage : ContentPage
    {
        public ToolbarItem ToolbarItemUpdate;
        public DecoderDetailViewModel ViewModel { get; private set; }

        public DecoderDetailPage(IDecoderDetail currentObject)
        {
            // Set before InitializeComponent so the elements the XAML builds inherit this binding
            // context.
            BindingContext = ViewModel = new DecoderDetailViewModel(currentObject);
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
                                                          // Remove back button
            {
                NavigationPage.SetHasBackButton(this, false);
            }

            // ToolbarItem
            ToolbarItemUpdate = new ToolbarItem { Text = Translation.GetTranslation("toolbar.install", false), IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "get_app", eIconColor.white) };
            ToolbarItemUpdate.Clicked += (sender1, e1) =>
            {
                ViewModel.UpdateDecoderCommand.Execute(null);
            };

            ViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ViewModel.DecoderUpdateAvailable))
                {
                    // PropertyChanged may be raised off the UI thread, so the toolbar list is
                    // changed on the main thread.
                    Device.BeginInvokeOnMainThread(new Action(() =>
                    {
                        ToolbarItemsViewModel TIVM = ToolbarItemsViewModel.GetInstance();
                        // Removing first keeps the shared list from holding the button twice.
                        TIVM.ToolbarItems.Remove(ToolbarItemUpdate);
                        // A change arriving after the page disappeared must not re-add the button.
                        if (ViewModel.DecoderUpdateAvailable && ViewModel.IsLoaded)
                        {
                            TIVM.ToolbarItems.Add(ToolbarItemUpdate);
                        }
                    }));
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ToolbarItemsViewModel TIVM = ToolbarItemsViewModel.GetInstance();
            TIVM.ToolbarItems.Remove(ToolbarItemUpdate);
            if (ViewModel.DecoderUpdateAvailable)
                TIVM.ToolbarItems.Add(ToolbarItemUpdate);

            // Set after the toolbar sync so later availability changes update the toolbar live.
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // Cleared before removal so a queued availability change cannot bring the button back.
            ViewModel.IsLoaded = false;
            // ToolbarItem
            ToolbarItemsViewModel TIVM = ToolbarItemsViewModel.GetInstance();
            TIVM.ToolbarItems.Remove(ToolbarItemUpdate);

            base.OnDisappearing();
        }
    }
}
