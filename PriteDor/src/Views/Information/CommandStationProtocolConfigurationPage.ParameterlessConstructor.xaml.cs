/*
 * Supplies the page's parameterless constructor, which builds its XAML-declared layout on
 * creation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Information
{
    public partial class CommandStationProtocolConfigurationPage : ContentPage
    {
        public CommandStationProtocolConfigurationPage()
        {
            // Generated from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
