/*
 * Handles the Wi-Fi configuration page's save button by running the view model's
 * StoreConfigurationCommand with the argument true.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PriteDor.ViewModels.Information;

namespace PriteDor.Views.Information
{
    public partial class WiFiConfigurationPage : ContentPage
    {
        private void SaveButton_Clicked(object sender1, EventArgs e1)
        {
            ViewModel.StoreConfigurationCommand.Execute(true);
        }
    }
}
