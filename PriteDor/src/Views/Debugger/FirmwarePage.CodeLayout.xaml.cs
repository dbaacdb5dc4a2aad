/*
 * Builds the firmware page's view tree in code: a vertical scroll containing an installed-firmware
 * section of five rows and an updating section. Nearly every displayed value, visibility flag and
 * row orientation is bound by property-name string to the page's binding context, so those names
 * must match the bound object exactly. Colors are resolved from resources and static captions come
 * from translation keys as the tree is built.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.Translation;

namespace PriteDor.Views.Debugger {
    public partial class FirmwarePage : global::Xamarin.Forms.ContentPage {

        /// <summary>
        /// A missing color key throws here, before Content is assigned, so the page is left without
        /// content.
        /// </summary>
        private void InitializeComponent() {
            this.SetBinding(Page.TitleProperty, "Title");

            ScrollView scrollView = new ScrollView
            {
                Padding = new Thickness(0, 0, 15, 0),
                Orientation = ScrollOrientation.Vertical,
                BackgroundColor = ResourceColor("BackgroundPrimary")
            };

            StackLayout content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 25d,
                Padding = new Thickness(15)
            };

            StackLayout installed = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start
            };
            installed.Children.Add(new Label
            {
                Text = Translate("label.firmwareVersionInstalled"),
                TextColor = ResourceColor("LabelActive"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            for (int index = 1; index <= 5; index++)
            {
                installed.Children.Add(CreateFirmwareRow(index));
            }
            content.Children.Add(installed);

            StackLayout updating = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start
            };
            updating.SetBinding(VisualElement.IsVisibleProperty, "IsUpdating");
            updating.Children.Add(new Label
            {
                Text = Translate("label.firmwareVersionUpdating"),
                TextColor = ResourceColor("LabelActive"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand
            });

            StackLayout updateRow = new StackLayout();
            updateRow.SetBinding(StackLayout.OrientationProperty, "StackLayoutOrientation");

            StackLayout updateStateColumn = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400d
            };
            Label updateState = new Label
            {
                TextColor = ResourceColor("LabelActive"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center
            };
            updateState.SetBinding(Label.TextProperty, "FirmwareUpdateState");
            updateStateColumn.Children.Add(updateState);
            updateRow.Children.Add(updateStateColumn);

            StackLayout updateMessageColumn = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Label updateMessage = new Label
            {
                TextColor = ResourceColor("LabelInactive"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                VerticalTextAlignment = TextAlignment.End
            };
            updateMessage.SetBinding(Label.TextProperty, "FirmwareUpdateMessage");
            updateMessageColumn.Children.Add(updateMessage);
            updateRow.Children.Add(updateMessageColumn);

            updating.Children.Add(updateRow);
            content.Children.Add(updating);

            scrollView.Content = content;
            Content = scrollView;
        }

        private StackLayout CreateFirmwareRow(int index) {
            StackLayout row = new StackLayout();
            // Binding the orientation lets the name and version columns sit side by side or stack
            // vertically without rebuilding the row.
            row.SetBinding(StackLayout.OrientationProperty, "StackLayoutOrientation");
            // For index 3 this row binds HasFirmware3, Firmware3CurrentName,
            // Firmware3CurrentVersion and Firmware3AvailableVersion.
            row.SetBinding(VisualElement.IsVisibleProperty, "HasFirmware" + index);

            // The fixed 400 width keeps the version columns of all rows, and the update row,
            // aligned.
            StackLayout nameColumn = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400d
            };
            Label name = new Label
            {
                TextColor = ResourceColor("LabelActive"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center
            };
            name.SetBinding(Label.TextProperty, "Firmware" + index + "CurrentName");
            nameColumn.Children.Add(name);
            row.Children.Add(nameColumn);

            StackLayout versionColumn = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Label currentVersion = new Label
            {
                TextColor = ResourceColor("LabelInactive"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                VerticalTextAlignment = TextAlignment.End
            };
            currentVersion.SetBinding(Label.TextProperty, "Firmware" + index + "CurrentVersion");
            versionColumn.Children.Add(currentVersion);

            Label availableVersion = new Label
            {
                TextColor = ResourceColor("LabelInactive"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.End
            };
            availableVersion.SetBinding(Label.TextProperty, "Firmware" + index + "AvailableVersion");
            versionColumn.Children.Add(availableVersion);
            row.Children.Add(versionColumn);

            return row;
        }

        private Color ResourceColor(string key) {
            object value;
            // Page resources win over application resources, and the cast throws if the stored
            // value is not a Color.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (Color)value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Color)value;
            throw new KeyNotFoundException(key);
        }

        private static string Translate(string key) {
            IMarkupExtension extension = new TranslateExtension { TranslationKey = key };
            // Uses the markup extension outside XAML by calling ProvideValue directly with a null
            // service provider.
            return (string)extension.ProvideValue(null);
        }
    }
}
