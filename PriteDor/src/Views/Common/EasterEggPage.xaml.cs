/*
 * Fills a 21-by-21 grid with labels whose background colors are bound to per-cell view model
 * properties, and sets the view model's IsLoaded flag while the page is shown.
 */
using PriteDor.ViewModels.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EasterEggPage : ContentPage
    {
        public EasterEggViewModel ViewModel { get; private set; }
        public EasterEggPage()
        {
            // The view model is assigned before the loop because each label copies this
            // BindingContext.
            BindingContext = ViewModel = new EasterEggViewModel();
            InitializeComponent();
            for (int y = 0; y < 21; y += 1)
            {
                for(int x = 0; x < 21; x += 1)
                {
                    Label label = new Label();
                    label.HorizontalOptions = LayoutOptions.Fill;
                    label.VerticalOptions = LayoutOptions.Fill;

                    label.BindingContext = BindingContext;
                    label.Margin = new Thickness(0.0);
                    // The property name is built from a row letter and a column number, e.g. y=2,
                    // x=10 gives "FieldC10".
                    string field = string.Format("Field{0}{1}", (char)('A' + y), x);
                    label.SetBinding(Label.BackgroundColorProperty, field);
                    // Grid's Add takes the column before the row, so the letter index y picks the
                    // column and x picks the row.
                    GameGrid.Children.Add(label, y, x);
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsLoaded = true;
        }

        protected override void OnDisappearing()
        {
            // IsLoaded is cleared before the base handler runs.
            ViewModel.IsLoaded = false;

            base.OnDisappearing();
        }
    }
}
