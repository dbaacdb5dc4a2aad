/*
 * Shows a GeneralViewModel built from the passed object, sets its IsLoaded flag while the page is
 * visible, and opens a detail page when a list item is picked.
 */
using PriteDor.ViewModels.Equipment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Equipment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentGeneralPage : ContentPage
    {
        public GeneralViewModel ViewModel { get; private set; }

        public EquipmentGeneralPage(object currentObject)
        {
            // The view model is set before InitializeComponent, so XAML bindings find their
            // context when the page is built.
            BindingContext = ViewModel = new GeneralViewModel(currentObject);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }

        private void ListViewExtendedBlinkGenerator_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Other item types open no page, but the selection is still cleared below.
            if (e.SelectedItem is ExtendedBlinkGeneratorViewModel obj)
            {
                this.Navigation.PushAsync(new ExtendedBlinkGeneratorPage(obj));
            }

            (sender as ListView).SelectedItem = null;
        }
    }
}
