using BrilaTor.Translation;
using Xamarin.Forms;

namespace PriteDor.Views.CV
{
    public partial class ProjectConfigurationVariablesPage
    {
        /// <summary>
        /// Cell factory of the CV list: one row per configuration variable view model, with its
        /// index, CV31/CV32/CV1021, description, the value in decimal and hex, its bits (a tap
        /// toggles one) and the value read from the decoder.
        /// </summary>
        private sealed partial class ConfigurationVariableGroupTemplate
        {
            public object LoadDataTemplate()
            {
                Color labelActive = (Color)Application.Current.Resources["LabelActive"];

                var index = new Label { TextColor = labelActive, FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), WidthRequest = 100 };
                index.SetBinding(Label.TextProperty, new Binding("Index", stringFormat: "CV {0}"));

                var header = new StackLayout { Orientation = StackOrientation.Horizontal };
                header.Children.Add(index);
                header.Children.Add(CreateLabel(labelActive, "CV31", "HasCV31", "CV31 = {0}"));
                header.Children.Add(CreateLabel(labelActive, "CV32", "HasCV32", "CV32 = {0}"));
                header.Children.Add(CreateLabel(labelActive, "CV1021", "HasCV1021", "CV1021 = {0}"));

                var valueDec = new Entry { Keyboard = Keyboard.Numeric, BackgroundColor = labelActive, TextColor = Color.Black, WidthRequest = 80, HorizontalTextAlignment = TextAlignment.End };
                valueDec.SetBinding(Entry.TextProperty, new Binding("ValueDec", BindingMode.TwoWay));
                var valueHex = new Entry { BackgroundColor = labelActive, TextColor = Color.Black, WidthRequest = 80, HorizontalTextAlignment = TextAlignment.End };
                valueHex.SetBinding(Entry.TextProperty, new Binding("ValueHex", BindingMode.TwoWay));

                var values = new StackLayout { Orientation = StackOrientation.Horizontal };
                values.Children.Add(valueDec);
                values.Children.Add(valueHex);
                for (int bit = 7; bit >= 0; bit--)
                {
                    var bitLabel = new Label { Text = bit.ToString(), TextColor = Color.White, HeightRequest = 25, WidthRequest = 25, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
                    bitLabel.SetBinding(VisualElement.BackgroundColorProperty, "ValueBin" + bit);
                    var tap = new TapGestureRecognizer();
                    tap.SetBinding(TapGestureRecognizer.CommandProperty, "ValueBin" + bit + "ToggleCommand");
                    bitLabel.GestureRecognizers.Add(tap);
                    values.Children.Add(bitLabel);
                }

                var description = new Label { TextColor = labelActive, FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) };
                description.SetBinding(Label.TextProperty, "Description");

                var row = new StackLayout { Padding = new Thickness(10), Orientation = StackOrientation.Vertical };
                row.Children.Add(header);
                row.Children.Add(description);
                row.Children.Add(values);
                row.Children.Add(CreateLabel(labelActive, "ValueDecoder", "HasValueDecoder", Translation.GetTranslation("label.cvValueDecoder") + " {0}"));

                return new ViewCell { View = row };
            }

            private static Label CreateLabel(Color textColor, string textPath, string visiblePath, string format)
            {
                var label = new Label { TextColor = textColor, FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), VerticalTextAlignment = TextAlignment.Center };
                label.SetBinding(Label.TextProperty, new Binding(textPath, stringFormat: format));
                label.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                return label;
            }
        }
    }
}
