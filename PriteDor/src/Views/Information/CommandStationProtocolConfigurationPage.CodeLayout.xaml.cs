/*
 * Builds the command station protocol configuration page in code as a vertically scrolling stack
 * of sections: loco takeover, DCC with its RailCom options, mfx, track power limits and an
 * expandable RailCom calibration slider. Most bindings go through PageBinding, whose source is the
 * page, so their "ViewModel." paths resolve against a ViewModel member of the page. A few bindings
 * have no source and follow the page's BindingContext instead. CreateCheckbox and CreateSlider
 * hold the setup shared by the repeated rows, and the page gets its content only at the last step
 * of InitializeComponent.
 */
using PriteDor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PriteDor.Views.Information
{
	public partial class CommandStationProtocolConfigurationPage : ContentPage
	{
		/// <summary>
		/// Refers to the page itself once InitializeComponent has run, and is null before that.
		/// </summary>
		private Xamarin.Forms.ContentPage page;

		private void InitializeComponent ()
		{
			// Reuses a name scope already attached to the page, or attaches a new one, and then
			// registers the page under "page" so that name lookups in that scope return it.
			var nameScope = NameScope.GetNameScope (this) ?? new NameScope ();
			NameScope.SetNameScope (this, nameScope);
			nameScope.RegisterName ("page", this);
			// Only fills in a missing StyleId, so a value set before this call is kept.
			if (StyleId == null)
				StyleId = "page";
			page = this;

			// This binding has no source, so Title is read from the page's BindingContext rather
			// than from the page.
			SetBinding (Page.TitleProperty, new Binding ("Title"));

			var scrollView = new ScrollView ();
			// Thickness takes left, top, right and bottom in that order, so only the right edge
			// gets 15 units of padding.
			scrollView.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0d, 0d, 15d, 0d));
			scrollView.SetValue (ScrollView.OrientationProperty, ScrollOrientation.Vertical);
			// The unboxing cast throws if the resource entry is not a Color.
			scrollView.BackgroundColor = (Color) Application.Current.Resources ["BackgroundPrimary"];

			var mainLayout = new StackLayout ();
			// Puts 25 units between sections and 15 units of padding on every side of the stack.
			mainLayout.SetValue (StackLayout.SpacingProperty, 25d);
			mainLayout.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (15d));

			// Loco takeover
			var locoTakeOver = new PropertyCheckboxControl ();
			// Visibility and checked state are separate flags, so the control can be hidden while
			// its value stays set.
			locoTakeOver.SetBinding (VisualElement.IsVisibleProperty, PageBinding ("ViewModel.HasUserControlOverwrite", BindingMode.TwoWay));
			locoTakeOver.SetValue (PropertyCheckboxControl.TranslationKeyProperty, "commandStationLocoTakeOver");
			locoTakeOver.SetValue (PropertyCheckboxControl.TitleFontSizeProperty, NamedSize.Large);
			locoTakeOver.SetBinding (PropertyCheckboxControl.ValueProperty, PageBinding ("ViewModel.IsUserControlOverwriteEnabled", BindingMode.TwoWay));
			mainLayout.Children.Add (locoTakeOver);

			// DCC
			var dccLayout = new StackLayout ();
			dccLayout.SetValue (StackLayout.OrientationProperty, StackOrientation.Vertical);
			dccLayout.SetValue (View.VerticalOptionsProperty, LayoutOptions.Start);
			// Resolves HasProtocolDcc against BindingContext, while the checkboxes inside use
			// page-relative ViewModel paths. Each row therefore shows only when both this section
			// and its own Has flag are visible.
			dccLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("HasProtocolDcc"));

			var dccTitle = new PropertyTitleControl ();
			dccTitle.SetValue (PropertyTitleControl.TranslationKeyProperty, "commandStationDcc");
			dccTitle.SetValue (PropertyTitleControl.TitleFontSizeProperty, NamedSize.Large);
			dccLayout.Children.Add (dccTitle);

			dccLayout.Children.Add (CreateCheckbox ("ViewModel.HasProtocolDccEnabled", "commandStationDccEnabled", NamedSize.Medium, "ViewModel.IsProtocolDccEnabled"));
			dccLayout.Children.Add (CreateCheckbox ("ViewModel.HasProtocolRailcomEnabled", "commandStationDccRailcomEnabled", NamedSize.Medium, "ViewModel.IsProtocolRailcomEnabled"));
			dccLayout.Children.Add (CreateCheckbox ("ViewModel.HasProtocolRailcomPlusEnabled", "commandStationDccRailcomPlusEnabled", NamedSize.Medium, "ViewModel.IsProtocolRailcomPlusEnabled"));
			mainLayout.Children.Add (dccLayout);

			// mfx
			mainLayout.Children.Add (CreateCheckbox ("ViewModel.HasProtocolMfxEnabled", "commandStationMfx", NamedSize.Large, "ViewModel.IsProtocolMfxEnabled"));

			// Track power
			var trackLayout = new StackLayout ();
			trackLayout.SetValue (StackLayout.OrientationProperty, StackOrientation.Vertical);
			trackLayout.SetValue (View.VerticalOptionsProperty, LayoutOptions.Start);
			trackLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("HasTrack"));

			var trackTitle = new PropertyTitleControl ();
			trackTitle.SetValue (PropertyTitleControl.TranslationKeyProperty, "commandStationTrackPower");
			trackTitle.SetValue (PropertyTitleControl.TitleFontSizeProperty, NamedSize.Large);
			trackLayout.Children.Add (trackTitle);

			trackLayout.Children.Add (CreateCheckbox ("ViewModel.HasTrackDigitalVoltageAuto", "commandStationTrackPowerDigitalVoltageAuto", NamedSize.Medium, "ViewModel.IsTrackDigitalVoltageAuto"));
			// Both digital voltage sliders share the same minimum, maximum and multiplier paths,
			// so they have one range. They differ only in visibility flag, label and the value
			// they write.
			trackLayout.Children.Add (CreateSlider ("ViewModel.HasTrackDigitalVoltageMinimum", "commandStationTrackPowerDigitalVoltageMin",
				"ViewModel.TrackDigitalVoltageValueMinimum", "ViewModel.TrackDigitalVoltageValueMaximum",
				"ViewModel.TrackDigitalVoltageMinimum", "ViewModel.TrackDigitalVoltageValueMultiplier"));
			trackLayout.Children.Add (CreateSlider ("ViewModel.HasTrackDigitalVoltageMaximum", "commandStationTrackPowerDigitalVoltageMax",
				"ViewModel.TrackDigitalVoltageValueMinimum", "ViewModel.TrackDigitalVoltageValueMaximum",
				"ViewModel.TrackDigitalVoltageMaximum", "ViewModel.TrackDigitalVoltageValueMultiplier"));
			// The two DC voltage sliders share a range but bind separate multiplier paths, so each
			// can scale its value differently.
			trackLayout.Children.Add (CreateSlider ("ViewModel.HasTrackDirectCurrentVoltageMinimum", "commandStationTrackPowerDCVoltageMin",
				"ViewModel.TrackDirectCurrentVoltageValueMinimum", "ViewModel.TrackDirectCurrentVoltageValueMaximum",
				"ViewModel.TrackDirectCurrentVoltageMinimum", "ViewModel.TrackDirectCurrentVoltageMinimumMultiplier"));
			trackLayout.Children.Add (CreateSlider ("ViewModel.HasTrackDirectCurrentVoltageMaximum", "commandStationTrackPowerDCVoltageMax",
				"ViewModel.TrackDirectCurrentVoltageValueMinimum", "ViewModel.TrackDirectCurrentVoltageValueMaximum",
				"ViewModel.TrackDirectCurrentVoltageMaximum", "ViewModel.TrackDirectCurrentVoltageMaximumMultiplier"));
			trackLayout.Children.Add (CreateSlider ("ViewModel.HasTrackCurrentMaximum", "commandStationTrackPowerCurrentMax",
				"ViewModel.TrackCurrentValueMinimum", "ViewModel.TrackCurrentValueMaximum",
				"ViewModel.TrackCurrentMaximum", "ViewModel.TrackCurrentValueMultiplier"));
			mainLayout.Children.Add (trackLayout);

			// RailCom calibration
			var railComTitle = new PropertyTitleControl ();
			railComTitle.SetValue (PropertyTitleControl.TranslationKeyProperty, "commandStationRailComCalibration");
			railComTitle.SetValue (PropertyTitleControl.TitleFontSizeProperty, NamedSize.Large);
			// The title shows an expand toggle, and its two-way IsExpanded binding writes each
			// toggle back to IsRailComCalibrationExpand.
			railComTitle.SetBinding (VisualElement.IsVisibleProperty, PageBinding ("ViewModel.HasRailComCalibration", BindingMode.TwoWay));
			railComTitle.SetValue (PropertyTitleControl.HasExpandProperty, true);
			railComTitle.SetBinding (PropertyTitleControl.IsExpandedProperty, PageBinding ("ViewModel.IsRailComCalibrationExpand", BindingMode.TwoWay));
			mainLayout.Children.Add (railComTitle);

			var railComLayout = new StackLayout ();
			railComLayout.SetValue (StackLayout.OrientationProperty, StackOrientation.Vertical);
			railComLayout.SetValue (View.MarginProperty, new Thickness (0d));
			// Reads IsRailComCalibrationExpand from BindingContext, not through the page as the
			// title does. Expanding the title shows this layout only when BindingContext is the
			// same object as ViewModel.
			railComLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsRailComCalibrationExpand"));
			railComLayout.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

			var railComSlider = new PropertySliderControl ();
			// The caption key comes from RailComCalibrationState rather than a fixed key, so the
			// slider's label follows the calibration state.
			railComSlider.SetBinding (PropertySliderControl.TranslationKeyProperty, PageBinding ("ViewModel.RailComCalibrationState", BindingMode.TwoWay));
			railComSlider.SetValue (PropertySliderControl.TitleFontSizeProperty, NamedSize.Medium);
			railComSlider.SetBinding (PropertySliderControl.ValueMinimumProperty, PageBinding ("ViewModel.RailComCalibrationValueMinimum", BindingMode.TwoWay));
			railComSlider.SetBinding (PropertySliderControl.ValueMaximumProperty, PageBinding ("ViewModel.RailComCalibrationValueMaximum", BindingMode.TwoWay));
			railComSlider.SetBinding (PropertySliderControl.ValueProperty, PageBinding ("ViewModel.RailComCalibrationValue", BindingMode.TwoWay));
			railComLayout.Children.Add (railComSlider);
			mainLayout.Children.Add (railComLayout);

			// Assigns the content only after the whole tree is built, so the page shows nothing
			// until this point.
			scrollView.Content = mainLayout;
			SetValue (ContentPage.ContentProperty, scrollView);
		}

		/// <summary>
		/// Uses the page as the binding source, so a path such as "ViewModel.X" is read from the
		/// page's ViewModel member. With BindingMode.Default, the target property's own default
		/// mode applies.
		/// </summary>
		private Binding PageBinding (string path, BindingMode mode = BindingMode.Default)
		{
			return new Binding (path, mode, source: this);
		}

		/// <summary>
		/// Sets up one checkbox row: a two-way visibility binding, a fixed translation key and font
		/// size, and a two-way value binding. For example, "ViewModel.HasProtocolDccEnabled" and
		/// "ViewModel.IsProtocolDccEnabled" produce the DCC enable row.
		/// </summary>
		private PropertyCheckboxControl CreateCheckbox (string visiblePath, string translationKey, NamedSize titleFontSize, string valuePath)
		{
			var checkbox = new PropertyCheckboxControl ();
			checkbox.SetBinding (VisualElement.IsVisibleProperty, PageBinding (visiblePath, BindingMode.TwoWay));
			checkbox.SetValue (PropertyCheckboxControl.TranslationKeyProperty, translationKey);
			checkbox.SetValue (PropertyCheckboxControl.TitleFontSizeProperty, titleFontSize);
			checkbox.SetBinding (PropertyCheckboxControl.ValueProperty, PageBinding (valuePath, BindingMode.TwoWay));
			return checkbox;
		}

		/// <summary>
		/// Sets up one slider row with a fixed Medium font and two-way visibility, minimum, maximum
		/// and value bindings. The multiplier binding keeps the default mode, so it is the only
		/// binding in these rows not forced to TwoWay.
		/// </summary>
		private PropertySliderControl CreateSlider (string visiblePath, string translationKey, string minimumPath, string maximumPath, string valuePath, string multiplierPath)
		{
			var slider = new PropertySliderControl ();
			slider.SetBinding (VisualElement.IsVisibleProperty, PageBinding (visiblePath, BindingMode.TwoWay));
			slider.SetValue (PropertySliderControl.TranslationKeyProperty, translationKey);
			slider.SetValue (PropertySliderControl.TitleFontSizeProperty, NamedSize.Medium);
			slider.SetBinding (PropertySliderControl.ValueMinimumProperty, PageBinding (minimumPath, BindingMode.TwoWay));
			slider.SetBinding (PropertySliderControl.ValueMaximumProperty, PageBinding (maximumPath, BindingMode.TwoWay));
			slider.SetBinding (PropertySliderControl.ValueProperty, PageBinding (valuePath, BindingMode.TwoWay));
			slider.SetBinding (PropertySliderControl.ValueMultiplicatorProperty, PageBinding (multiplierPath));
			return slider;
		}
	}
}
