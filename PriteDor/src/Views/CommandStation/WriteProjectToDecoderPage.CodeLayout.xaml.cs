/*
 * Builds this page's view tree in code: a scrolling vertical stack whose "no details" title and
 * decoder-details section switch visibility through opposite binding flags. Controls built with
 * source: this read and write through the page's ViewModel property, while the other bindings
 * resolve against the BindingContext. Static helpers assemble each caption-and-value row.
 */
namespace PriteDor.Views.CommandStation {
    using System;
    using BrilaTor.Enums;
    using BrilaTor.Files;
    using BrilaTor.Translation;
    using PriteDor.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class WriteProjectToDecoderPage : global::Xamarin.Forms.ContentPage {
        
        private Xamarin.Forms.ContentPage page;

        private void InitializeComponent() {
            page = this;
            SetBinding(Page.TitleProperty, new Binding("Title"));

            var contentLayout = new StackLayout {
                Orientation = StackOrientation.Vertical,
                Spacing = 25D,
                Margin = new Thickness(25D),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var noDetailsLayout = new StackLayout {
                Orientation = StackOrientation.Vertical
            };
            noDetailsLayout.SetBinding(VisualElement.IsVisibleProperty, "HasNoDecoderDetails");
            var noDetailsTitle = new PropertyTitleControl();
            noDetailsTitle.SetValue(PropertyTitleControl.TranslationKeyProperty, "decoderNoDetails");
            noDetailsTitle.SetValue(PropertyTitleControl.TitleFontSizeProperty, NamedSize.Large);
            noDetailsTitle.HorizontalOptions = LayoutOptions.CenterAndExpand;
            noDetailsTitle.Margin = new Thickness(0D, 50D, 0D, 0D);
            noDetailsLayout.Children.Add(noDetailsTitle);
            contentLayout.Children.Add(noDetailsLayout);

            var detailsLayout = new StackLayout {
                Orientation = StackOrientation.Vertical
            };
            detailsLayout.SetBinding(VisualElement.IsVisibleProperty, "HasDecoderDetails");

            var carAddressControl = new PropertyNumericControl();
            carAddressControl.SetValue(PropertyNumericControl.TranslationKeyProperty, "carAddress");
            carAddressControl.SetValue(PropertyNumericControl.TitleFontSizeProperty, NamedSize.Large);
            carAddressControl.SetValue(PropertyNumericControl.MinimumProperty, 1);
            carAddressControl.SetValue(PropertyNumericControl.MaximumProperty, 9999);
            carAddressControl.SetBinding(PropertyNumericControl.ValueProperty, new Binding("ViewModel.CarAddress", source: this));
            carAddressControl.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewModel.HasCarAddress", source: this));
            detailsLayout.Children.Add(carAddressControl);

            detailsLayout.Children.Add(CreateDetailRow(
                CreateTranslatedLabel("label.decoderDetailsManufacturerName"),
                CreateBoundLabel("ManufacturerName", "LabelInactive")));

            detailsLayout.Children.Add(CreateDetailRow(
                CreateTranslatedLabel("label.decoderDetailsProduct"),
                CreateBoundLabel("Product", "LabelInactive")));

            var modelLabel = CreateBoundLabel("Model", "LabelInactive");
            modelLabel.HorizontalOptions = LayoutOptions.Start;
            var iconExtension = new MaterialDesignIconExtension {
                IconCategory = MaterialDesignIcon.MaterialDesignIconCategory.action,
                IconName = "info",
                IconColor = eIconColor.white
            };
            var updateInfoImage = new Image {
                Source = (string)((IMarkupExtension)iconExtension).ProvideValue(null),
                Scale = 0.8D,
                HorizontalOptions = LayoutOptions.Start
            };
            updateInfoImage.SetBinding(VisualElement.IsVisibleProperty, "HasUpdateInfo");
            var updateInfoTap = new TapGestureRecognizer();
            updateInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowUpdateInfoCommand");
            updateInfoImage.GestureRecognizers.Add(updateInfoTap);
            detailsLayout.Children.Add(CreateDetailRow(
                CreateBoundLabel("ModelDescription", "LabelActive"),
                modelLabel,
                updateInfoImage));

            var serialRow = CreateDetailRow(
                CreateTranslatedLabel("label.decoderDetailsSerial"),
                CreateBoundLabel("Serial", "LabelInactive"));
            serialRow.SetBinding(VisualElement.IsVisibleProperty, "HasSerial");
            detailsLayout.Children.Add(serialRow);

            var assembledDateRow = CreateDetailRow(
                CreateTranslatedLabel("label.decoderDetailsAssembledDate"),
                CreateBoundLabel("AssembledDate", "LabelInactive"));
            assembledDateRow.SetBinding(VisualElement.IsVisibleProperty, "HasAssembledDate");
            detailsLayout.Children.Add(assembledDateRow);

            var articleNumberRow = CreateDetailRow(
                CreateTranslatedLabel("label.decoderDetailsSolderaNumber"),
                CreateBoundLabel("SolderaArticleNumber", "LabelInactive"));
            articleNumberRow.SetBinding(VisualElement.IsVisibleProperty, "HasSolderaArticleNumber");
            detailsLayout.Children.Add(articleNumberRow);

            contentLayout.Children.Add(detailsLayout);

            var powerPackControl = new PropertyCheckboxControl();
            powerPackControl.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewModel.HasPowerPackConnected", BindingMode.TwoWay, source: this));
            powerPackControl.SetValue(PropertyCheckboxControl.TranslationKeyProperty, "hasPowerPackConnected");
            powerPackControl.SetValue(PropertyCheckboxControl.TitleFontSizeProperty, NamedSize.Large);
            powerPackControl.SetBinding(PropertyCheckboxControl.ValueProperty, new Binding("ViewModel.IsPowerPackConnected", BindingMode.TwoWay, source: this));
            contentLayout.Children.Add(powerPackControl);

            var scrollView = new ScrollView {
                Orientation = ScrollOrientation.Vertical,
                BackgroundColor = ResourceColor("BackgroundPrimary"),
                Content = contentLayout
            };
            Content = scrollView;
        }

        /// <summary>
        /// Puts the caption in a fixed 400-unit column and all values in one horizontal row after
        /// it.
        /// </summary>
        private static StackLayout CreateDetailRow(Label caption, params View[] values) {
            var captionColumn = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400D
            };
            captionColumn.Children.Add(caption);

            var valueRow = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            foreach (var value in values) {
                valueRow.Children.Add(value);
            }

            var row = new StackLayout();
            // The row's orientation comes from the binding context, so a caption and its values
            // can either stack vertically or sit side by side.
            row.SetBinding(StackLayout.OrientationProperty, "StackLayoutOrientation");
            row.Children.Add(captionColumn);
            row.Children.Add(valueRow);
            return row;
        }

        private static Label CreateDetailLabel(string colorKey) {
            return new Label {
                TextColor = ResourceColor(colorKey),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
        }

        private static Label CreateTranslatedLabel(string translationKey) {
            var label = CreateDetailLabel("LabelActive");
            var translation = new TranslateExtension { TranslationKey = translationKey };
            // The translation is resolved once while the page is built; the label's text is a
            // plain string and does not update afterwards.
            label.Text = (string)((IMarkupExtension)translation).ProvideValue(null);
            return label;
        }

        private static Label CreateBoundLabel(string path, string colorKey) {
            var label = CreateDetailLabel(colorKey);
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// The key must exist in the application resources and hold a Color, or the lookup or the
        /// cast throws.
        /// </summary>
        private static Color ResourceColor(string key) {
            return (Color)Application.Current.Resources[key];
        }
    }
}
