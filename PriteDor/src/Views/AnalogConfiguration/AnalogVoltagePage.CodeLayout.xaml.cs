/*
 * Builds the analog voltage settings page in code: a vertical list of checkbox, slider and title
 * controls in nested stack layouts inside a scroll view. Each control binds its visibility, value,
 * maximum and configuration variable to paths under ViewModel, and these paths resolve against the
 * page itself.
 */
using BrilaTor.Translation;
using PriteDor.Controls;
using PriteDor.Layouts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriteDor.Views.AnalogConfiguration
{
    public partial class AnalogVoltagePage : ContentPage
    {
        public AnalogVoltagePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Controls appear in the order they are added. A title shows only when its bound Has flag
        /// is true. The page title binds through BindingContext, unlike the controls. The
        /// background lookup needs a BackgroundPrimary resource in Application.Current.
        /// </summary>
        private void InitializeComponent()
        {
            SetBinding(TitleProperty, new Binding("Title"));

            var propertiesLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start
            };

            propertiesLayout.Children.Add(CreateCheckbox(
                "ViewModel.HasNoSpeedCheck", "analogNoSpeedCheck",
                "ViewModel.UseNoSpeedCheck", "ViewModel.UseNoSpeedCheckCv"));

            propertiesLayout.Children.Add(CreateSlider(
                "ViewModel.HasDirectVoltageSpeedAdjust", "analogDirectVoltageSpeedAdjust", 1d,
                "ViewModel.DirectVoltageSpeedAdjustMaximum", "ViewModel.DirectVoltageSpeedAdjust",
                "ViewModel.DirectVoltageSpeedAdjustCv", null));

            propertiesLayout.Children.Add(CreateCheckbox(
                "ViewModel.HasMaxSpeedCheck", "analogMaxSpeedCheck",
                "ViewModel.UseMaxSpeedCheck", "ViewModel.UseMaxSpeedCheckCv"));

            propertiesLayout.Children.Add(CreateSlider(
                "ViewModel.HasMaximumSpeed", "analogMaxSpeedValue", null,
                "ViewModel.MaximumSpeedMaximum", "ViewModel.MaximumSpeed",
                "ViewModel.MaximumSpeedCv", "ViewModel.MaximumSpeedMultiplier"));

            propertiesLayout.Children.Add(CreateTitle(
                "ViewModel.HasOnlyMaxSpeedCheckVoltage", "analogMaxSpeedCheck"));

            propertiesLayout.Children.Add(CreateCheckbox(
                "ViewModel.HasMaxSpeedCheckVoltage", "analogMaxSpeedVoltage",
                "ViewModel.UseMaxSpeedCheckVoltage", "ViewModel.UseMaxSpeedCheckVoltageCv"));

            propertiesLayout.Children.Add(CreateTitle(
                "ViewModel.HasOnlyDirectVoltageSpeedAdjust", "analogMaxSpeedVoltage"));

            propertiesLayout.Children.Add(CreateSlider(
                "ViewModel.HasMinimumVoltage", "analogMinimumVoltageValue", null,
                "ViewModel.MinimumVoltageMaximum", "ViewModel.MinimumVoltage",
                "ViewModel.MinimumVoltageCv", "ViewModel.MinimumVoltageMultiplier"));

            propertiesLayout.Children.Add(CreateSlider(
                "ViewModel.HasMinimumVoltageSound", "analogMinimumVoltageSoundValue", null,
                "ViewModel.MinimumVoltageSoundMaximum", "ViewModel.MinimumVoltageSound",
                "ViewModel.MinimumVoltageSoundCv", "ViewModel.MinimumVoltageSoundMultiplier"));

            propertiesLayout.Children.Add(CreateSlider(
                "ViewModel.HasMaximumVoltage", "analogMaximumVoltageValue", null,
                "ViewModel.MaximumVoltageMaximum", "ViewModel.MaximumVoltage",
                "ViewModel.MaximumVoltageCv", "ViewModel.MaximumVoltageMultiplier"));

            propertiesLayout.Children.Add(CreateSlider(
                "ViewModel.HasHysterese", "analogEngineHysterese", null,
                "ViewModel.HystereseMaximum", "ViewModel.Hysterese",
                "ViewModel.HystereseCv", null));

            var innerLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start
            };
            innerLayout.Children.Add(propertiesLayout);

            var outerLayout = new StackLayout
            {
                Spacing = 25d,
                Padding = new Thickness(15d)
            };
            outerLayout.Children.Add(innerLayout);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0d, 0d, 15d, 0d),
                Orientation = ScrollOrientation.Vertical,
                BackgroundColor = (Color)Application.Current.Resources["BackgroundPrimary"],
                Content = outerLayout
            };

            Content = scrollView;
        }

        /// <summary>
        /// The source is the page, so a path such as ViewModel.MaximumSpeed reads the page's own
        /// ViewModel property rather than its BindingContext.
        /// </summary>
        private Binding PageBinding(string path, BindingMode mode = BindingMode.Default)
        {
            return new Binding(path, mode, source: this);
        }

        private PropertyCheckboxControl CreateCheckbox(string visiblePath, string translationKey, string valuePath, string configurationVariablePath)
        {
            var checkbox = new PropertyCheckboxControl();
            checkbox.SetValue(View.MarginProperty, new Thickness(0d, 5d, 0d, 0d));
            checkbox.SetBinding(VisualElement.IsVisibleProperty, PageBinding(visiblePath, BindingMode.TwoWay));
            checkbox.SetValue(PropertyCheckboxControl.TranslationKeyProperty, translationKey);
            checkbox.SetValue(PropertyCheckboxControl.TitleFontSizeProperty, NamedSize.Large);
            // Binding TwoWay sends each toggle back to the ViewModel property named by valuePath.
            checkbox.SetBinding(PropertyCheckboxControl.ValueProperty, PageBinding(valuePath, BindingMode.TwoWay));
            checkbox.SetBinding(PropertyCheckboxControl.ConfigurationVariableProperty, PageBinding(configurationVariablePath));
            return checkbox;
        }

        private PropertySliderControl CreateSlider(string visiblePath, string translationKey, double? valueMinimum, string maximumPath, string valuePath, string configurationVariablePath, string multiplierPath)
        {
            var slider = new PropertySliderControl();
            slider.SetBinding(VisualElement.IsVisibleProperty, PageBinding(visiblePath, BindingMode.TwoWay));
            slider.SetValue(PropertySliderControl.TranslationKeyProperty, translationKey);
            slider.SetValue(PropertySliderControl.TitleFontSizeProperty, NamedSize.Medium);
            // A null minimum leaves the control's own default. Only the direct voltage speed
            // adjust slider passes 1.
            if (valueMinimum.HasValue)
            {
                slider.SetValue(PropertySliderControl.ValueMinimumProperty, valueMinimum.Value);
            }
            slider.SetBinding(PropertySliderControl.ValueMaximumProperty, PageBinding(maximumPath, BindingMode.TwoWay));
            slider.SetBinding(PropertySliderControl.ValueProperty, PageBinding(valuePath, BindingMode.TwoWay));
            slider.SetBinding(PropertySliderControl.ConfigurationVariableProperty, PageBinding(configurationVariablePath));
            // The direct voltage adjust and hysterese sliders pass null here, so they get no
            // multiplier binding.
            if (multiplierPath != null)
            {
                slider.SetBinding(PropertySliderControl.ValueMultiplicatorProperty, PageBinding(multiplierPath));
            }
            return slider;
        }

        private PropertyTitleControl CreateTitle(string visiblePath, string translationKey)
        {
            var title = new PropertyTitleControl();
            title.SetValue(View.MarginProperty, new Thickness(0d, 5d, 0d, 0d));
            title.SetBinding(VisualElement.IsVisibleProperty, PageBinding(visiblePath, BindingMode.TwoWay));
            title.SetValue(PropertyTitleControl.TranslationKeyProperty, translationKey);
            title.SetValue(PropertyTitleControl.TitleFontSizeProperty, NamedSize.Large);
            return title;
        }
    }
}
