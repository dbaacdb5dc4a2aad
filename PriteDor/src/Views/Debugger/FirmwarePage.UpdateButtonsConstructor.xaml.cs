/*
 * Sets up the firmware page's constructor. It builds a handler that copies the shared toolbar
 * singleton's items into this page's toolbar while the page is visible. It sends taps on the check
 * and install buttons to the view model's commands. It re-evaluates the update button on the main
 * thread whenever either firmware version property changes.
 */
using PriteDor.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Debugger
{
    public partial class FirmwarePage : ContentPage
    {
        public FirmwarePage()
        {
            // This must run first, since the buttons used below are created from the XAML here.
            InitializeComponent();
            // The handler joins the shared singleton's list in OnAppearing and leaves it in
            // OnDisappearing; the visibility check limits it to when this page is shown.
            var toolbarItemsViewModel = ToolbarItemsViewModel.Instance;
            toolbarItemsChangedHandler = (sender, e) =>
            {
                if (IsVisible)
                {
                    // Clearing before re-adding mirrors the shared list instead of piling up
                    // duplicates on each change.
                    ToolbarItems.Clear();
                    foreach (var toolbarItem in toolbarItemsViewModel.ToolbarItems)
                    {
                        ToolbarItems.Add(toolbarItem);
                    }
                }
            };
            btnCheckUpdate.Tapped += BtnCheckUpdate_Tapped;
            btnInstallUpdate.Tapped += BtnInstallUpdate_Tapped;

            // With no view model yet, version changes won't refresh the button.
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        private void BtnCheckUpdate_Tapped(object sender1, EventArgs e1)
        {
            ViewModel.CheckForUpdateCommand.Execute(true);
        }

        private void BtnInstallUpdate_Tapped(object sender1, EventArgs e1)
        {
            ViewModel.InstallUpdateCommand.Execute(true);
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ViewModel.Firmware1CurrentVersion)) || e.PropertyName.Equals(nameof(ViewModel.Firmware1AvailableVersion)))
            {
                // The event may arrive off the UI thread, and page controls must be touched on the
                // main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    CheckUpdateButton();
                });
            }
        }
    }
}
