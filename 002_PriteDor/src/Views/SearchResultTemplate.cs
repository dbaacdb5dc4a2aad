using Xamarin.Forms;

namespace PriteDor.Views
{
    /// <summary>
    /// Cell of MainPage's search result list: one left menu item (ViewModels' LeftMenuItems) with
    /// the menu it belongs to above its title, drawn as the left menu draws its items.
    /// </summary>
    public class SearchResultTemplate
    {
        public MainPage root;

        public object LoadDataTemplate()
        {
            var mainLabel = new Label
            {
                FontSize = 12,
                TextColor = (Color)Application.Current.Resources["LabelInactive"],
                LineBreakMode = LineBreakMode.NoWrap
            };
            mainLabel.SetBinding(Label.TextProperty, "Main");

            var titleLabel = new Label
            {
                FontSize = 16,
                LineBreakMode = LineBreakMode.NoWrap
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetBinding(Label.TextColorProperty, "TextColor");

            var layout = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 2,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            layout.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
            layout.Children.Add(mainLabel);
            layout.Children.Add(titleLabel);

            return new ViewCell { View = layout };
        }
    }
}
