/*
 * Builds the measure car calibration page in code, showing the no-car message, car picker, or live
 * speed and log readouts by bound flags.
 */
using BrilaTor.Translation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine {
    
    
    /// <summary>
    /// CalibrateWithMeasureCarPage
    /// </summary>
    public partial class CalibrateWithMeasureCarPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Resource casts each app resource to Color, so every key used must hold a Color.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            string Translate(string key) => (string)((IMarkupExtension)new TranslateExtension { TranslationKey = key }).ProvideValue(null);
            Color Resource(string key) => (Color)Application.Current.Resources[key];
            double Size(NamedSize size, System.Type type) => Device.GetNamedSize(size, type);

            this.SetBinding(Page.TitleProperty, "Title");

            var scrollViewContent = new ScrollView {
                Padding = new Thickness(0, 0, 15, 0),
                Orientation = ScrollOrientation.Vertical,
                BackgroundColor = Resource("BackgroundPrimary")
            };

            var stackLayoutContainerMain = new StackLayout {
                Orientation = StackOrientation.Vertical,
                Spacing = 25,
                Padding = new Thickness(15),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            stackLayoutContainerMain.SetBinding(View.MarginProperty, "MainMargin");

            // No measure car available
            var stackLayoutMeasureCarsNone = new StackLayout();
            stackLayoutMeasureCarsNone.SetBinding(VisualElement.IsVisibleProperty, "HasNoSmartMeasureCars");
            var labelMeasureCarsNone = new Label {
                Text = Translate("label.calibrateWithMeasureCarNoCar"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Size(NamedSize.Medium, typeof(Label)),
                TextColor = Resource("LabelActive")
            };
            stackLayoutMeasureCarsNone.Children.Add(labelMeasureCarsNone);
            stackLayoutContainerMain.Children.Add(stackLayoutMeasureCarsNone);

            // Measure car selection
            var stackLayoutMeasureCars = new StackLayout();
            stackLayoutMeasureCars.SetBinding(VisualElement.IsVisibleProperty, "HasSmartMeasureCars");
            var stackLayoutMeasureCarsNotConnected = new StackLayout();
            stackLayoutMeasureCarsNotConnected.SetBinding(VisualElement.IsVisibleProperty, "IsNotConnected");
            var stackLayoutMeasureCarsList = new StackLayout();
            stackLayoutMeasureCarsList.SetBinding(StackLayout.OrientationProperty, "StackLayoutOrientation");
            stackLayoutMeasureCarsList.SetBinding(VisualElement.IsVisibleProperty, "IsCommandStationManaged");

            var stackLayoutMeasureCarsListHeader = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400
            };
            var labelMeasureCarsListHeader = new Label {
                TextColor = Resource("LabelActive"),
                Text = Translate("label.calibrateWithMeasureCarConnectedCar"),
                FontSize = Size(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            stackLayoutMeasureCarsListHeader.Children.Add(labelMeasureCarsListHeader);
            stackLayoutMeasureCarsList.Children.Add(stackLayoutMeasureCarsListHeader);

            var stackLayoutConnect = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var stackLayoutPickerMeasureCars = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var pickerMeasureCars = new Picker {
                BackgroundColor = Resource("LabelActive"),
                TextColor = Resource("TextActive"),
                FontSize = Size(NamedSize.Medium, typeof(Picker))
            };
            pickerMeasureCars.SetBinding(Picker.ItemsSourceProperty, "AvailableSmartMeasureCarsList");
            pickerMeasureCars.SetBinding(Picker.SelectedIndexProperty, "AvailableSmartMeasureCarsSelectedIndex");
            stackLayoutPickerMeasureCars.Children.Add(pickerMeasureCars);
            stackLayoutConnect.Children.Add(stackLayoutPickerMeasureCars);

            var stackLayoutConnectInner = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var buttonConnectToSmartMeasureCar = new Button {
                Text = Translate("toolbar.connect"),
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Resource("Button"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = Size(NamedSize.Medium, typeof(Button))
            };
            buttonConnectToSmartMeasureCar.Clicked += ButtonConnectToSmartMeasureCar_Clicked;
            stackLayoutConnectInner.Children.Add(buttonConnectToSmartMeasureCar);
            stackLayoutConnect.Children.Add(stackLayoutConnectInner);

            stackLayoutMeasureCarsList.Children.Add(stackLayoutConnect);
            stackLayoutMeasureCarsNotConnected.Children.Add(stackLayoutMeasureCarsList);
            stackLayoutMeasureCars.Children.Add(stackLayoutMeasureCarsNotConnected);
            stackLayoutContainerMain.Children.Add(stackLayoutMeasureCars);

            // Connected measure car
            var stackLayoutContainerStatus = new StackLayout();
            stackLayoutContainerStatus.SetBinding(VisualElement.IsVisibleProperty, "IsConnected");

            var stackLayoutLabelStatus = new StackLayout();
            var labelStatus = new Label {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Size(NamedSize.Medium, typeof(Label)),
                TextColor = Resource("LabelActive")
            };
            labelStatus.SetBinding(Label.TextProperty, "LabelStatus");
            stackLayoutLabelStatus.Children.Add(labelStatus);
            stackLayoutContainerStatus.Children.Add(stackLayoutLabelStatus);

            // Maximum speed
            var stackLayoutEntrySpeedMax = new StackLayout();
            stackLayoutEntrySpeedMax.SetBinding(StackLayout.OrientationProperty, "StackLayoutOrientation");
            stackLayoutEntrySpeedMax.SetBinding(VisualElement.IsVisibleProperty, "IsCommandStationManaged");
            var stackLayoutEntrySpeedMaxLabel = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400
            };
            var labelEntrySpeedMaxLabel = new Label {
                TextColor = Resource("LabelActive"),
                Text = Translate("label.calibrateWithMeasureCarVMax"),
                FontSize = Size(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            stackLayoutEntrySpeedMaxLabel.Children.Add(labelEntrySpeedMaxLabel);
            stackLayoutEntrySpeedMax.Children.Add(stackLayoutEntrySpeedMaxLabel);
            var stackLayoutEntrySpeedMaxOuter = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var stackLayoutEntrySpeedMaxInner = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var entrySpeedMax = new Entry {
                TextColor = Resource("TextActive"),
                PlaceholderColor = Resource("TextInactive"),
                FontSize = Size(NamedSize.Small, typeof(Entry)),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entrySpeedMax.SetBinding(Entry.TextProperty, "EntrySpeedMax");
            stackLayoutEntrySpeedMaxInner.Children.Add(entrySpeedMax);
            stackLayoutEntrySpeedMaxOuter.Children.Add(stackLayoutEntrySpeedMaxInner);
            stackLayoutEntrySpeedMax.Children.Add(stackLayoutEntrySpeedMaxOuter);
            stackLayoutContainerStatus.Children.Add(stackLayoutEntrySpeedMax);

            // Current speed step
            var stackLayoutLabelCurrentSpeedStep = new StackLayout();
            stackLayoutLabelCurrentSpeedStep.SetBinding(StackLayout.OrientationProperty, "StackLayoutOrientation");
            stackLayoutLabelCurrentSpeedStep.SetBinding(VisualElement.IsVisibleProperty, "IsCommandStationManaged");
            var stackLayoutCurrentSpeedStepLabel = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400
            };
            var labelCurrentSpeedStepLabel = new Label {
                TextColor = Resource("LabelActive"),
                Text = Translate("label.calibrateWithMeasureCarCurrentSpeedLevel"),
                FontSize = Size(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            stackLayoutCurrentSpeedStepLabel.Children.Add(labelCurrentSpeedStepLabel);
            stackLayoutLabelCurrentSpeedStep.Children.Add(stackLayoutCurrentSpeedStepLabel);
            var stackLayoutCurrentSpeedStepOuter = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var stackLayoutCurrentSpeedStepInner = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var labelCurrentSpeedStepLabelValue = new Label {
                TextColor = Resource("LabelInactive"),
                FontSize = Size(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            labelCurrentSpeedStepLabelValue.SetBinding(Label.TextProperty, "LabelCurrentSpeedStep");
            stackLayoutCurrentSpeedStepInner.Children.Add(labelCurrentSpeedStepLabelValue);
            stackLayoutCurrentSpeedStepOuter.Children.Add(stackLayoutCurrentSpeedStepInner);
            stackLayoutLabelCurrentSpeedStep.Children.Add(stackLayoutCurrentSpeedStepOuter);
            stackLayoutContainerStatus.Children.Add(stackLayoutLabelCurrentSpeedStep);

            // Current speed in km/h
            var stackLayoutLabelCurrentSpeedKmh = new StackLayout();
            stackLayoutLabelCurrentSpeedKmh.SetBinding(StackLayout.OrientationProperty, "StackLayoutOrientation");
            stackLayoutLabelCurrentSpeedKmh.SetBinding(VisualElement.IsVisibleProperty, "IsCommandStationManaged");
            var stackLayoutCurrentSpeedKmhLabel = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400
            };
            var labelCurrentSpeedKmhLabel = new Label {
                TextColor = Resource("LabelActive"),
                Text = Translate("label.calibrateWithMeasureCarCurrentSpeed1_1"),
                FontSize = Size(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            stackLayoutCurrentSpeedKmhLabel.Children.Add(labelCurrentSpeedKmhLabel);
            stackLayoutLabelCurrentSpeedKmh.Children.Add(stackLayoutCurrentSpeedKmhLabel);
            var stackLayoutCurrentSpeedKmhOuter = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var stackLayoutCurrentSpeedKmhInner = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var labelCurrentSpeedKmhLabelValue = new Label {
                TextColor = Resource("LabelInactive"),
                FontSize = Size(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            labelCurrentSpeedKmhLabelValue.SetBinding(Label.TextProperty, "LabelCurrentSpeedKmh");
            stackLayoutCurrentSpeedKmhInner.Children.Add(labelCurrentSpeedKmhLabelValue);
            stackLayoutCurrentSpeedKmhOuter.Children.Add(stackLayoutCurrentSpeedKmhInner);
            stackLayoutLabelCurrentSpeedKmh.Children.Add(stackLayoutCurrentSpeedKmhOuter);
            stackLayoutContainerStatus.Children.Add(stackLayoutLabelCurrentSpeedKmh);

            // Current speed in cm/s
            var stackLayoutLabelCurrentSpeedCms = new StackLayout();
            stackLayoutLabelCurrentSpeedCms.SetBinding(StackLayout.OrientationProperty, "StackLayoutOrientation");
            stackLayoutLabelCurrentSpeedCms.SetBinding(VisualElement.IsVisibleProperty, "IsCommandStationManaged");
            var stackLayoutCurrentSpeedCmsLabel = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400
            };
            var labelCurrentSpeedCmsLabel = new Label {
                TextColor = Resource("LabelActive"),
                Text = Translate("label.calibrateWithMeasureCarCurrentSpeed1_87"),
                FontSize = Size(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            stackLayoutCurrentSpeedCmsLabel.Children.Add(labelCurrentSpeedCmsLabel);
            stackLayoutLabelCurrentSpeedCms.Children.Add(stackLayoutCurrentSpeedCmsLabel);
            var stackLayoutCurrentSpeedCmsOuter = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var stackLayoutCurrentSpeedCmsInner = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var labelCurrentSpeedCmsLabelValue = new Label {
                TextColor = Resource("LabelInactive"),
                FontSize = Size(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            labelCurrentSpeedCmsLabelValue.SetBinding(Label.TextProperty, "LabelCurrentSpeedCms");
            stackLayoutCurrentSpeedCmsInner.Children.Add(labelCurrentSpeedCmsLabelValue);
            stackLayoutCurrentSpeedCmsOuter.Children.Add(stackLayoutCurrentSpeedCmsInner);
            stackLayoutLabelCurrentSpeedCms.Children.Add(stackLayoutCurrentSpeedCmsOuter);
            stackLayoutContainerStatus.Children.Add(stackLayoutLabelCurrentSpeedCms);

            // Protocol log
            var stackLayoutProtocol = new StackLayout {
                Orientation = StackOrientation.Vertical
            };
            stackLayoutProtocol.SetBinding(VisualElement.IsVisibleProperty, "IsCommandStationManaged");
            var stackLayoutProtocolLabel = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400
            };
            var labelProtocolLabel = new Label {
                TextColor = Resource("LabelActive"),
                Text = Translate("label.calibrateWithMeasureCarProtocol"),
                FontSize = Size(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            stackLayoutProtocolLabel.Children.Add(labelProtocolLabel);
            stackLayoutProtocol.Children.Add(stackLayoutProtocolLabel);
            var stackLayoutEditorLog = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var editorLog = new Editor {
                BackgroundColor = Resource("BackgroundPrimary"),
                TextColor = Resource("LabelInactive"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            editorLog.SetBinding(Editor.TextProperty, "EditorLog");
            stackLayoutEditorLog.Children.Add(editorLog);
            stackLayoutProtocol.Children.Add(stackLayoutEditorLog);
            stackLayoutContainerStatus.Children.Add(stackLayoutProtocol);

            stackLayoutContainerMain.Children.Add(stackLayoutContainerStatus);

            scrollViewContent.Content = stackLayoutContainerMain;
            Content = scrollViewContent;
        }
    }
}
