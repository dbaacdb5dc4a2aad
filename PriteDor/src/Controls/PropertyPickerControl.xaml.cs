/*
 * A Xamarin.Forms picker control whose bindable properties pass each change, through static
 * callbacks, into a nested view model that its child views bind to. The page supplies the option
 * list, the current value, a translation key, images and a font size. The view model turns the key
 * into title, description and information texts, and turns the image paths and font size into
 * visibility flags and a margin. A selection sets ValueIndex, which writes the chosen string back
 * through the two-way Value property so the page's binding sees it; the callback for that property
 * then stores it in the view model.
 */
using BrilaTor;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.Controls
{
	using Xamarin.Forms.Xaml;
	using Device = Xamarin.Forms.Device;


	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PropertyPickerControl : StackLayout
	{
		/// <summary>
		/// Created once in the constructor and never replaced, so every property callback can
		/// dereference it without a null check.
		/// </summary>
		public PropertyPickerControlViewModel ViewModel { get; private set; }

		public PropertyPickerControl()
		{
			InitializeComponent();

			// The control's content binds to this view model; the control keeps the page's context, so the page's
			// bindings on it (Value, IsVisible, ConfigurationVariable) read the page's view model.
			ViewModel = new PropertyPickerControlViewModel(this);
			// This must follow InitializeComponent so the children built from XAML already exist.
			// Only direct children are assigned, and their descendants inherit that binding
			// context.
			foreach (View child in Children)
				child.BindingContext = ViewModel;
		}

		#region Bindable Properties

		/// <summary>
		/// The Medium default matches the view model's initial fontSizeName, so an unset property
		/// and the view model agree without the callback running.
		/// </summary>
		public static readonly BindableProperty TitleFontSizeProperty =
			BindableProperty.Create("TitleFontSize", typeof(NamedSize), typeof(PropertyPickerControl),
				NamedSize.Medium, BindingMode.OneWay, null, OnTitleFontSizeChanged);

		public NamedSize TitleFontSize
		{
			get { return (NamedSize)GetValue(TitleFontSizeProperty); }
			set { SetValue(TitleFontSizeProperty, value); }
		}

		private static void OnTitleFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((PropertyPickerControl)bindable).ViewModel.FontSizeName = (NamedSize)newValue;
		}

		public static readonly BindableProperty TranslationKeyProperty =
			BindableProperty.Create("TranslationKey", typeof(string), typeof(PropertyPickerControl),
				null, BindingMode.OneWay, null, OnTranslationKeyChanged);

		public string TranslationKey
		{
			get { return (string)GetValue(TranslationKeyProperty); }
			set { SetValue(TranslationKeyProperty, value); }
		}

		/// <summary>
		/// For key "speed" this looks up "label.speed", "info.speed" and "text.speed". The two Has
		/// flags record whether a description or information text exists, apart from whatever
		/// GetTranslation returns. A null key gives "label.", because interpolating null yields an
		/// empty string.
		/// </summary>
		private static void OnTranslationKeyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			string sKey_Title = $"label.{(string)newValue}";
			string sKey_Information = $"info.{(string)newValue}";
			string sKey_Description = $"text.{(string)newValue}";

			((PropertyPickerControl)bindable).ViewModel.Title = Translation.GetTranslation(sKey_Title, false);
			((PropertyPickerControl)bindable).ViewModel.Description = Translation.GetTranslation(sKey_Description, false);
			((PropertyPickerControl)bindable).ViewModel.HasDescription = Translation.HasTranslation(sKey_Description);
			((PropertyPickerControl)bindable).ViewModel.Information = Translation.GetTranslation(sKey_Information, false);
			((PropertyPickerControl)bindable).ViewModel.HasInformation = Translation.HasTranslation(sKey_Information);
		}

		/// <summary>
		/// Two-way by default, so a selection made inside the control flows back to the page's
		/// bound property.
		/// </summary>
		public static readonly BindableProperty ValueProperty =
			BindableProperty.Create("Value", typeof(string), typeof(PropertyPickerControl),
				string.Empty, BindingMode.TwoWay, null, OnValueChanged);

		public string Value
		{
			get { return (string)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// The value goes through the write-only ValueProperty, not Value, because Value's setter
		/// writes this bindable property again.
		/// </summary>
		private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((PropertyPickerControl)bindable).ViewModel.ValueProperty = (string)newValue;
		}

		/// <summary>
		/// The default is an empty array rather than null, so the view model's Length checks have
		/// an array to read before any list is bound.
		/// </summary>
		public static readonly BindableProperty ValuesProperty =
			BindableProperty.Create("Values", typeof(string[]), typeof(PropertyPickerControl),
				new string[0], BindingMode.TwoWay, null, OnValuesChanged);

		public string[] Values
		{
			get { return (string[])GetValue(ValuesProperty); }
			set { SetValue(ValuesProperty, value); }
		}

		private static void OnValuesChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((PropertyPickerControl)bindable).ViewModel.ValueSource = (string[])newValue;
		}

		public static readonly BindableProperty ConfigurationVariableProperty =
			BindableProperty.Create("ConfigurationVariable", typeof(ConfigurationVariableViewModel),
				typeof(PropertyPickerControl), null, BindingMode.OneWay, null, OnConfigurationVariableChanged);

		public ConfigurationVariableViewModel ConfigurationVariable
		{
			get { return (ConfigurationVariableViewModel)GetValue(ConfigurationVariableProperty); }
			set { SetValue(ConfigurationVariableProperty, value); }
		}

		private static void OnConfigurationVariableChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((PropertyPickerControl)bindable).ViewModel.ConfigurationVariable = (ConfigurationVariableViewModel)newValue;
		}

		public static readonly BindableProperty ImageBackgroundProperty =
			BindableProperty.Create("ImageBackground", typeof(string), typeof(PropertyPickerControl),
				string.Empty, BindingMode.OneWay, null, OnImageBackgroundChanged);

		public string ImageBackground
		{
			get { return (string)GetValue(ImageBackgroundProperty); }
			set { SetValue(ImageBackgroundProperty, value); }
		}

		private static void OnImageBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((PropertyPickerControl)bindable).ViewModel.ImageBackgroundSource = (string)newValue;
		}

		public static readonly BindableProperty ImageProperty =
			BindableProperty.Create("Image", typeof(string), typeof(PropertyPickerControl),
				string.Empty, BindingMode.OneWay, null, OnImageChanged);

		public string Image
		{
			get { return (string)GetValue(ImageProperty); }
			set { SetValue(ImageProperty, value); }
		}

		private static void OnImageChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((PropertyPickerControl)bindable).ViewModel.ImageSource = (string)newValue;
		}
		
		public static readonly BindableProperty ImageOpacityProperty =
			BindableProperty.Create("ImageOpacity", typeof(double), typeof(PropertyPickerControl),
				1.0, BindingMode.OneWay, null, OnImageOpacityChanged);

		public double ImageOpacity
		{
			get { return (double)GetValue(ImageOpacityProperty); }
			set { SetValue(ImageOpacityProperty, value); }
		}

		private static void OnImageOpacityChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((PropertyPickerControl)bindable).ViewModel.ImageOpacity = (double)newValue;
		}

		#endregion Bindable Properties
		/// <summary>
		/// Holds the state the child views bind to. Its Control reference lets it push a selection
		/// back into the owning control's bindable Value.
		/// </summary>
		public class PropertyPickerControlViewModel : BaseViewModel
		{
			#region Properties

			public PropertyPickerControl Control { get; private set; }

			#endregion Properties

			#region Fields

			private NamedSize fontSizeName = NamedSize.Medium;
			/// <summary>
			/// A placeholder that the constructor replaces with the platform size for Medium.
			/// </summary>
			private double titleFontSize = 8.0;

			private string description = string.Empty;
			private bool hasDescription = false;

			private string information = string.Empty;
			private bool hasInformation = false;

			private string value = string.Empty;
			private string[] valueSource = new string[0];
			/// <summary>
			/// The default is built with a null argument and stays in place until the page binds a
			/// ConfigurationVariable.
			/// </summary>
			private ConfigurationVariableViewModel configurationVariable = new ConfigurationVariableViewModel(null);

			private Thickness propertyMargin = new Thickness(0, 10, 0, 0);
			private string imageBackgroundSource = string.Empty;
			private string imageSource = string.Empty;
			private double imageOpacity = 1.0;
			#endregion Fields

			public PropertyPickerControlViewModel(PropertyPickerControl control)
			{
				Control = control;

				InformationButtonClicked = new Command(OnInformationButtonClicked);

				// This sets the title size from the Medium default, because OnTitleFontSizeChanged
				// does not run when the page never sets TitleFontSize.
				TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));
				SetProperty(ref isLoaded, true);

				OnPropertyChanged(nameof(Title));
			}

			public ICommand InformationButtonClicked { get; private set; }

			/// <summary>
			/// Shows a default HUD whose title and message are the translated title and information
			/// texts.
			/// </summary>
			private void OnInformationButtonClicked()
			{
				BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs { HudType = ShowHudEventArgs.eHudType.Default, Title = Title, Message = Information });
			}

			/// <summary>
			/// Medium gives a top margin of 10 and Large gives 17. Any other size keeps the
			/// previous margin while the font size still changes.
			/// </summary>
			public NamedSize FontSizeName
			{
				get { return fontSizeName; }
				set
				{
					SetProperty(ref fontSizeName, value);

					TitleFontSize = Device.GetNamedSize(FontSizeName, typeof(Label));

					if (FontSizeName == NamedSize.Medium)
					{
						PropertyMargin = new Thickness(0.0, 10.0, 0.0, 0.0);
					}
					else if(FontSizeName == NamedSize.Large)
					{
						PropertyMargin = new Thickness(0.0, 17.0, 0.0, 0.0);
					}
				}
			}

			public double TitleFontSize
			{
				get { return titleFontSize; }
				set { SetProperty(ref titleFontSize, value); }
			}

			public string Description
			{
				get { return description; }
				set { SetProperty(ref description, value); }
			}

			public bool HasDescription
			{
				get { return hasDescription; }
				set { SetProperty(ref hasDescription, value); }
			}

			public string Information
			{
				get { return information; }
				set { SetProperty(ref information, value); }
			}

			public bool HasInformation
			{
				get { return hasInformation; }
				set { SetProperty(ref hasInformation, value); }
			}

			/// <summary>
			/// The getter reads the field, but the setter never writes it. The write goes
			/// Control.SetValue, then OnValueChanged, then ValueProperty, which updates the field
			/// before the check below reads Value.
			/// </summary>
			public string Value
			{
				get { return value; }
				set
				{
					Control.SetValue(PropertyPickerControl.ValueProperty, value);

					// The ValueIndex notification is queued on the main thread instead of raised
					// inline. It is skipped while there is no list or no value.
					if (ValueSource.Length > 0 && !string.IsNullOrEmpty(Value))
					{
						Device.BeginInvokeOnMainThread(() =>
						{
							OnPropertyChanged(nameof(ValueIndex));
						});
					}
				}
			}

			/// <summary>
			/// Write-only entry point for OnValueChanged. It stores the value without going back
			/// through the control.
			/// </summary>
			public string ValueProperty
			{
				set
				{
					SetProperty(ref this.value, value);

					if (ValueSource.Length > 0 && !string.IsNullOrEmpty(Value))
					{
						Device.BeginInvokeOnMainThread(() =>
						{
							OnPropertyChanged(nameof(ValueIndex));
						});
					}
				}
			}

			/// <summary>
			/// A linear search that returns the first match. For Values {"A","B","C"}, Value "B"
			/// gives 1 and Value "D" gives -1, as does an empty list.
			/// </summary>
			public int ValueIndex
			{
				get
				{
					for (int iIndex = 0; iIndex < ValueSource.Length; iIndex++)
					{
						if (ValueSource[iIndex].Equals(Value))
						{
							return iIndex;
						}
					}

					return -1;
				}
				set
				{
					// An index outside the list, such as -1, is ignored. An index that already
					// matches the current value writes nothing, so the notifications raised after
					// a write do not loop back into another write.
					if (value >= 0 && value < ValueSource.Length)
					{
						if (value != ValueIndex)
						{
							Value = ValueSource[value];
						}
					}
				}
			}
			public string[] ValueSource
			{
				get { return valueSource; }
				set
				{
					// A new list can move the current value to another position, so ValueIndex is
					// announced again when both a list and a value are present.
					SetProperty(ref valueSource, value);

					if (ValueSource.Length > 0 && !string.IsNullOrEmpty(Value))
					{
						Device.BeginInvokeOnMainThread(() =>
						{
							OnPropertyChanged(nameof(ValueIndex));
						});
					}
				}
			}

			public ConfigurationVariableViewModel ConfigurationVariable
			{
				get { return configurationVariable; }
				set
				{
					SetProperty(ref configurationVariable, value);					
				}
			}

			public Thickness PropertyMargin
			{
				get { return propertyMargin; }
				set { SetProperty(ref propertyMargin, value); }
			}

			/// <summary>
			/// True when either the background path or the foreground path is non-empty.
			/// </summary>
			public bool ImageIsVisible
			{
				get { return ! string.IsNullOrEmpty(ImageBackgroundSource) || !string.IsNullOrEmpty(ImageSource); }
			}

			public bool ImageBackgroundIsVisible
			{
				get { return ! string.IsNullOrEmpty(ImageBackgroundSource); }
			}
			
			public string ImageBackgroundSource
			{
				get { return imageBackgroundSource; }
				set
				{ 
					// Both derived flags read this path, so both are announced after it changes.
					SetProperty(ref imageBackgroundSource, value); 
					
					OnPropertyChanged(nameof(ImageIsVisible));
					OnPropertyChanged(nameof(ImageBackgroundIsVisible));
				}
			}

			public string ImageSource
			{
				get { return imageSource; }
				set
				{ 
					// Only ImageIsVisible depends on the foreground path, so only that flag is
					// announced.
					SetProperty(ref imageSource, value); 
					
					OnPropertyChanged(nameof(ImageIsVisible));
				}
			}

			public double ImageOpacity
			{
				get { return imageOpacity; }
				set { SetProperty(ref imageOpacity, value); }
			}			
		}
	}
}
