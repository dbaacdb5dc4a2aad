/*
 * Builds, in code, the row template for this page's equipment list: each row is a ViewCell holding
 * a horizontal stack with a label bound to the item's Name and a chevron image on the right. The
 * label's color comes from a lookup that tries the page's resources before the application's.
 */
using BrilaTor.Files;
using PriteDor.ViewModels.Equipment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Equipment
{
    public partial class EquipmentGeneralPage : ContentPage
    {
        private DataTemplate CreateEquipmentItemTemplate()
        {
            // The factory runs for each cell the list creates, so every row gets its own label and
            // image.
            return new DataTemplate(() =>
            {
                var nameLabel = new Label
                {
                    TextColor = (Color)FindStaticResource("LabelActive"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // The path is resolved against each row's bound item at runtime.
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var chevronIcon = new MaterialDesignIconExtension
                {
                    IconCategory = MaterialDesignIcon.MaterialDesignIconCategory.navigation,
                    IconName = "chevron_right"
                };

                // The markup extension is called directly with a null service provider, and its
                // result is cast to ImageSource.
                var chevronImage = new Image
                {
                    Source = (ImageSource)((IMarkupExtension)chevronIcon).ProvideValue(null),
                    HorizontalOptions = LayoutOptions.End
                };

                var rowLayout = new StackLayout
                {
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                rowLayout.Children.Add(nameLabel);
                rowLayout.Children.Add(chevronImage);

                return new ViewCell { View = rowLayout };
            });
        }

        private object FindStaticResource(string key)
        {
            // A page entry wins over an application entry with the same key, and a key in neither
            // makes the application indexer throw.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
