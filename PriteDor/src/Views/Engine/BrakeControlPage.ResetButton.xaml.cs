/*
 * Handles a click on the brake control page by passing it on to the view model's reset command.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine
{
    public partial class BrakeControlPage : ContentPage
    {
        private void ResetButton_Clicked(Object sender1, EventArgs e1)
        {
            // The page itself, not the event sender, is given to the command as its parameter.
            ViewModel.ResetCommand.Execute(this);
        }
    }
}
