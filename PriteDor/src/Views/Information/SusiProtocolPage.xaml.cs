/*
 * Builds a view model from the object passed in, binds the page to it, hides the Android back
 * button, and keeps the view model's IsLoaded flag true only while the page is on screen.
 */
using PriteDor.Models;
using PriteDor.ViewModels.Information;
using System;
using Xamarin.Forms;

namespace PriteDor.Views.Information
{
    public partial class SusiProtocolPage : ContentPage
    {
        public SusiProtocolViewModel ViewModel { get; private set; }
        public SusiProtocolPage(System.Object currentObject)
        {
            // The binding context is set before InitializeComponent, so XAML bindings find it as
            // the controls are created.
            BindingContext = ViewModel = new SusiProtocolViewModel(currentObject);
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasBackButton(this, false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // Cleared before the base call, mirroring OnAppearing, which sets it after.
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
    }
}
