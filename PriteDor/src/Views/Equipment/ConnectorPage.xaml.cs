/*
 * Shows a connector screen whose view model, built from the passed object and connector, serves as
 * binding context and is flagged loaded only while the page is visible.
 */
using BrilaTor.Enums;
using PriteDor.ViewModels.Equipment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Equipment;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ConnectorPage : ContentPage
{
    public ConnectorViewModel ViewModel { get; private set; }
    public ConnectorPage(object currentObject, eConnectorPhysical connectorName = null)
    {
        // The object cast makes this a plain reference null check.
        if ((object)connectorName == null)
        {
            connectorName = eConnectorPhysical.None;
        }
        // Set before InitializeComponent so the XAML bindings find the view model.
        BindingContext = ViewModel = new ConnectorViewModel(currentObject, connectorName);
        InitializeComponent();
    }
    protected override void OnAppearing()
    {     
        base.OnAppearing();
        ViewModel.IsLoaded = true;
       
    }

    protected override void OnDisappearing()
    {
        // Cleared before the base call, mirroring OnAppearing's order.
        ViewModel.IsLoaded = false;
        base.OnDisappearing();
    }
}
