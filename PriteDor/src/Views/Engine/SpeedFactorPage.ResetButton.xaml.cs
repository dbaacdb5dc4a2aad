/*
 * Handles a click event by running the view model's ResetCommand.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine
{
    public partial class SpeedFactorPage : ContentPage
    {
        private void ResetButton_Clicked(object sender1, EventArgs e1)
        {
            // Passes this page itself as the command parameter.
            ViewModel.ResetCommand.Execute(this);
        }
    }
}
