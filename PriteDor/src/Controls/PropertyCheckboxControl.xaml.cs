/*
 * A checkbox row whose bindable properties each forward their new value into a nested view model,
 * which the XAML children bind to. Value makes a round trip. A tap sets the view model's Value,
 * which writes the control's two-way ValueProperty. OnValueChanged then stores the value back
 * through the write-only ValueProperty and raises Value. TranslationKey selects the title,
 * description and information texts, and the information button shows the title and information
 * text in a HUD.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrilaTor.EventArgs;
using BrilaTor.Models;
using PriteDor.ViewModels;
using BrilaTor.Translation;


namespace PriteDor.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PropertyCheckboxControl : StackLayout
	{
		public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create("TitleFontSize", typeof(NamedSize), typeof(PropertyCheckboxControl), NamedSize.Medium, BindingMode.OneWay, propertyChanged: OnTitleFontSizeChanged);
		public static readonly BindableProperty TranslationKeyProperty = BindableProperty.Create("TranslationKey", typeof(string), typeof(PropertyCheckboxControl), null, BindingMode.OneWay, propertyChanged: OnTranslationKeyChanged);
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create("IsEnabled", typeof(bool), typeof(PropertyCheckboxControl), true, BindingMode.OneWay, propertyChanged: OnIsEnabledChanged);
		public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(bool), typeof(PropertyCheckboxControl), false, BindingMode.TwoWay, propertyChanged: OnValueChanged);
		public static readonly BindableProperty ConfigurationVariableProperty = BindableProperty.Create("ConfigurationVariable", typeof(ConfigurationVariableViewModel), typeof(PropertyCheckboxControl), null, BindingMode.OneWay, propertyChanged: OnConfigurationVariableChanged);
		public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(PropertyCheckboxControl), string.Empty, BindingMode.TwoWay, propertyChanged: OnTextChanged);


		public PropertyCheckboxControlViewModel ViewModel { get; private set; }
		public PropertyCheckboxControl() {
			InitializeComponent();
			// The control's content binds to this view model; the control keeps the page's context, so the page's
			// bindings on it (Value, IsVisible, ConfigurationVariable) read the page's view model.
			ViewModel = new PropertyCheckboxControlViewModel(this);
			// Every property-changed callback below dereferences ViewModel, so it must exist
			// before the page assigns any bindable property. Defaults set at registration do not
			// invoke the callbacks.
			foreach (View child in Children)
				child.BindingContext = ViewModel;
		}

		public NamedSize TitleFontSize {
			get { return (NamedSize)GetValue(TitleFontSizeProperty); }
			set { SetValue(TitleFontSizeProperty, value); }
		}
		/// <summary>
		/// The view model turns the NamedSize into a point size and a margin.
		/// </summary>
		private static void OnTitleFontSizeChanged(BindableObject bindable, object oldValue, object newValue) {
			((PropertyCheckboxControl)bindable).ViewModel.FontSizeName = (NamedSize)newValue;
		}

		public string TranslationKey {
			get { return (string)GetValue(TranslationKeyProperty); }
			set { SetValue(TranslationKeyProperty, value); }
		}
		private static void OnTranslationKeyChanged(BindableObject bindable, object oldValue, object newValue) {
			// The key is prefixed three ways, so TranslationKey "wifi" looks up "label.wifi",
			// "info.wifi" and "text.wifi". A null key concatenates to bare "label.", "info." and
			// "text.".
			string titleKey = "label." + (string)newValue;
			string informationKey = "info." + (string)newValue;
			string descriptionKey = "text." + (string)newValue;
			((PropertyCheckboxControl)bindable).ViewModel.Title = Translation.GetTranslation(titleKey);
			((PropertyCheckboxControl)bindable).ViewModel.Description = Translation.GetTranslation(descriptionKey);
			((PropertyCheckboxControl)bindable).ViewModel.HasDescription = Translation.HasTranslation(descriptionKey);
			((PropertyCheckboxControl)bindable).ViewModel.Information = Translation.GetTranslation(informationKey);
			((PropertyCheckboxControl)bindable).ViewModel.HasInformation = Translation.HasTranslation(informationKey);
		}

		private static void OnIsEnabledChanged(BindableObject bindable, object oldValue, object newValue) {
			((PropertyCheckboxControl)bindable).ViewModel.IsEnabled = (bool)newValue;
		}

		public bool Value {
			get {
				return (bool)GetValue(ValueProperty);
			}
			set { SetValue(ValueProperty, value); }
		}
		/// <summary>
		/// This is reached both from page bindings and from the view model's own Value setter, and
		/// it closes the loop without calling that setter again.
		/// </summary>
		private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue) {
			((PropertyCheckboxControl)bindable).ViewModel.ValueProperty = (bool)newValue;
		}

		public ConfigurationVariableViewModel ConfigurationVariable {
			get { return (ConfigurationVariableViewModel)GetValue(ConfigurationVariableProperty); }
			set { SetValue(ConfigurationVariableProperty, value); }
		}
		private static void OnConfigurationVariableChanged(BindableObject bindable, object oldValue, object newValue) {
			((PropertyCheckboxControl)bindable).ViewModel.ConfigurationVariable = ((ConfigurationVariableViewModel)newValue);
		}

		public string Text {
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}
		private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue) {
			((PropertyCheckboxControl)bindable).ViewModel.Text = (string)newValue;
		}




		public class PropertyCheckboxControlViewModel : BaseViewModel
		{
			public PropertyCheckboxControlViewModel(PropertyCheckboxControl control) {
				Control = control;
				InformationButtonClicked = new Command(OnInformationButtonClicked);

				// The FontSizeName setter is not run for its default, so the point size for Medium
				// is computed here. Until then TitleFontSize holds 8.
				TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));

				// isLoaded and Title are declared in BaseViewModel. Title is raised so bindings
				// read it once the view model is ready.
				SetProperty(ref isLoaded, true);
				OnPropertyChanged("Title");
			}

			public PropertyCheckboxControl Control { get; private set; }
			

			public System.Windows.Input.ICommand InformationButtonClicked { get; private set; }
			void OnInformationButtonClicked() {
				// The HUD takes Title and Information as they are when the button is pressed, both
				// set by OnTranslationKeyChanged.
				BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Title = Title, Message = Information });
			}

			NamedSize fontSizeName = NamedSize.Medium;
			public NamedSize FontSizeName {
				get { return fontSizeName; }
				set {
					SetProperty(ref fontSizeName, value);
					// The point size is recomputed from the stored name on every assignment.
					TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));

					// Medium and Large both clear the margin. Any other size leaves the margin as
					// it was, which is initially 10 on top.
					if (FontSizeName == NamedSize.Medium) {
						PropertyMargin = new Thickness(0, 0, 0, 0);
					} else if (FontSizeName == NamedSize.Large) {
						PropertyMargin = new Thickness(0, 0, 0, 0);
					}
				}
			}

			double titleFontSize = 8;
			public double TitleFontSize {
				get { return titleFontSize; }
				set { SetProperty(ref titleFontSize, value); }
			}

			string description = string.Empty;
			public string Description {
				get { return description; }
				set { SetProperty(ref description, value); }
			}

			bool hasDescription;
			public bool HasDescription {
				get { return hasDescription; }
				set { SetProperty(ref hasDescription, value); }
			}

			string information = string.Empty;
			public string Information {
				get { return information; }
				set { SetProperty(ref information, value); }
			}

			bool hasInformation;
			public bool HasInformation {
				get { return hasInformation; }
				set { SetProperty(ref hasInformation, value); }
			}
		


			bool value;
			/// <summary>
			/// The getter returns the field, which only ValueProperty writes.
			/// </summary>
			public bool Value {
				get { return value; }
				set {
					// The setter does not store the value. It logs a telemetry entry with the
					// current Title and the new value, then hands the value to the control's
					// bindable property. From there the two-way binding updates the page's source,
					// and OnValueChanged feeds the value back into the field.
					BrilaTor.Models.DataStore.Telemetry.CreateEntry("controls.checkbox", new Dictionary<string, string> { { "text", Title }, { "value", value.ToString() } });
					Control.SetValue(PropertyCheckboxControl.ValueProperty, value);
				}
			}

			/// <summary>
			/// This setter is write-only and assigns the field directly, so it skips the telemetry
			/// and the write to the control that the Value setter performs. The Value notification
			/// is posted to the main thread because bindings may update off it.
			/// </summary>
			public bool ValueProperty {
				set {
					this.value = value;
					Device.BeginInvokeOnMainThread(() => {
						OnPropertyChanged("Value");
					});
				}
			}

			/// <summary>
			/// This starts as a fresh instance, so bindings have a non-null object before the page
			/// supplies one.
			/// </summary>
			ConfigurationVariableViewModel configurationVariable = new ConfigurationVariableViewModel();
			public ConfigurationVariableViewModel ConfigurationVariable {
				get { return configurationVariable; }
				set { SetProperty(ref configurationVariable, value); }
			}



			/// <summary>
			/// This top margin of 10 stays in effect until FontSizeName is set to Medium or Large.
			/// </summary>
			Thickness propertyMargin = new Thickness(0, 10, 0, 0);
			public Thickness PropertyMargin {
				get { return propertyMargin; }
				set { SetProperty(ref propertyMargin, value); }
			}

			string text = string.Empty;
			public string Text {
				get { return text; }
				set { SetProperty(ref text, value); }
			}

			bool isEnabled = true;
			public bool IsEnabled {
				get { return isEnabled; }
				set { SetProperty(ref isEnabled, value); }
			}
		}
	}
}
