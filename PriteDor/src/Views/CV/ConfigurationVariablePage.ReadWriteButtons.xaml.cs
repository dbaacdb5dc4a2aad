/*
 * Forwards the page's read and write button clicks to the view model's matching CV commands, each
 * executed with a null parameter.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.CV
{
    public partial class ConfigurationVariablePage : ContentPage
    {
        private void ReadButton_Clicked(object sender1, EventArgs e1)
        {
            ViewModel.ReadCvCommand.Execute(null);
        }

        private void WriteButton_Clicked(object sender1, EventArgs e1)
        {
            ViewModel.WriteCvCommand.Execute(null);
        }
    }
}
