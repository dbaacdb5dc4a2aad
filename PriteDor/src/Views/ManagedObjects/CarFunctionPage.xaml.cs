/*
 * Shows one car function on a page bound to the given CarItemFunction, and flags it as loaded
 * whenever the page appears.
 */
using PriteDor.ViewModels;
using PriteDor.ViewModels.ManagedObjects;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static PriteDor.ViewModels.ManagedObjects.CarListViewModel;

namespace PriteDor.Views.ManagedObjects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarFunctionPage : ContentPage
    {
        public CarItemFunction ViewModel { get; private set; }

        /// <summary>
        /// Starts empty; nothing on this page fills it.
        /// </summary>
        public Dictionary<int, string> RailComFunctionIcons = new Dictionary<int, string>();

        public CarFunctionPage(CarItemFunction function)
        {
            // The view model becomes the binding context before the XAML loads.
            BindingContext = ViewModel = function;

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not just the first.
            ViewModel.IsLoaded = true;
        }
    }
}
