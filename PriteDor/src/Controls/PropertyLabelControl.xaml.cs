/*
 * Implements a labelled property row: a StackLayout whose bindable properties are set by the
 * hosting page and copied, through their propertyChanged callbacks, into a nested view model that
 * the XAML children bind to. A translation key fills the title, description and info text in one
 * step. The info command raises an app-wide HUD with the title and the info text. Font size names
 * become device point sizes and a top margin inside the view model. Each callback goes through
 * ViewModel, which the constructor assigns.
 */
using BrilaTor.EventArgs;
using BrilaTor.Models;
using BrilaTor.Translation;
using PriteDor.ViewModels;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PropertyLabelControl : StackLayout
    {
        /// <summary>
        /// Created once in the constructor and never replaced; every propertyChanged callback below
        /// writes into this instance.
        /// </summary>
        public PropertyLabelControlViewModel ViewModel { get; private set; }
        public PropertyLabelControl()
        {
            InitializeComponent();
            // The control's content binds to this view model; the control keeps the page's context, so the page's
            // bindings on it (Value, IsVisible, ConfigurationVariable) read the page's view model.
            this.ViewModel = new PropertyLabelControlViewModel(this);
            // Only direct children get the view model here; their descendants inherit it. Children
            // added after construction keep the page's context.
            foreach (View child in Children)
                child.BindingContext = this.ViewModel;
        }

        /// <summary>
        /// The default Medium equals the view model's starting name, so the callback fires only
        /// when a page sets a different size.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(nameof(TitleFontSize), typeof(NamedSize), typeof(PropertyLabelControl), NamedSize.Medium, BindingMode.OneWay, propertyChanged: OnTitleFontSizeChanged);
        public NamedSize TitleFontSize { get => (NamedSize)GetValue(TitleFontSizeProperty); set => SetValue(TitleFontSizeProperty, value); }
        /// <summary>
        /// Example: setting Large passes NamedSize.Large on, and the view model converts it to a
        /// device point size and sets a 7-unit top margin.
        /// </summary>
        private static void OnTitleFontSizeChanged(BindableObject bindable, object oldValue, object newValue) => ((PropertyLabelControl)bindable).ViewModel.TitleFontSizeName = (NamedSize)newValue;

        public static readonly BindableProperty ValueFontSizeProperty = BindableProperty.Create(nameof(ValueFontSize), typeof(NamedSize), typeof(PropertyLabelControl), NamedSize.Medium, BindingMode.OneWay, propertyChanged: OnValueFontSizeChanged);
        public NamedSize ValueFontSize { get => (NamedSize)GetValue(ValueFontSizeProperty); set => SetValue(ValueFontSizeProperty, value); }
        private static void OnValueFontSizeChanged(BindableObject bindable, object oldValue, object newValue) => ((PropertyLabelControl)bindable).ViewModel.ValueFontSizeName = (NamedSize)newValue;

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(PropertyLabelControl), string.Empty, BindingMode.OneWay, propertyChanged: OnTitleChanged);
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue) => ((PropertyLabelControl)bindable).ViewModel.Title = (string)newValue;

        /// <summary>
        /// The callback copies the value onto the IsEnabled the control inherits from
        /// VisualElement.
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(PropertyLabelControl), true, BindingMode.OneWay, propertyChanged: OnIsEnabledChanged);
        private static void OnIsEnabledChanged(BindableObject bindable, object oldValue, object newValue) => ((PropertyLabelControl)bindable).IsEnabled = (bool)newValue;

        public static readonly BindableProperty TranslationKeyProperty = BindableProperty.Create(nameof(TranslationKey), typeof(string), typeof(PropertyLabelControl), null, BindingMode.OneWay, propertyChanged: OnTranslationKeyChanged);
        public string TranslationKey
        {
            get => (string)GetValue(TranslationKeyProperty);
            set => SetValue(TranslationKeyProperty, value);
        }

        /// <summary>
        /// Example: key "speed" looks up "label.speed" for the title, "text.speed" for the
        /// description and "info.speed" for the information text.
        /// </summary>
        static void OnTranslationKeyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            string key;

            // Title and TranslationKey both write ViewModel.Title, so whichever is set last
            // decides the shown title.
            key = $"label.{newValue}";
            ((PropertyLabelControl)bindable).ViewModel.Title = Translation.GetTranslation(key);

            key = $"info.{newValue}";
            ((PropertyLabelControl)bindable).ViewModel.Description = Translation.GetTranslation($"text.{newValue}");
            ((PropertyLabelControl)bindable).ViewModel.HasDescription = Translation.HasTranslation($"text.{newValue}");
            ((PropertyLabelControl)bindable).ViewModel.Information = Translation.GetTranslation(key);
            ((PropertyLabelControl)bindable).ViewModel.HasInformation = Translation.HasTranslation(key);
        }

        /// <summary>
        /// TwoWay affects only the link between page and control. The callback copies the value
        /// into the view model, and nothing in this file copies it back.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(PropertyLabelControl), string.Empty, BindingMode.TwoWay, propertyChanged: OnValueChanged);
        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue) => ((PropertyLabelControl)bindable).ViewModel.Value = (string)newValue;

        /// <summary>
        /// The default is read from Application.Current.Resources when the type initializes, so the
        /// application and its "LabelInactive" entry must exist before the first
        /// PropertyLabelControl is created.
        /// </summary>
        public readonly static BindableProperty ValueTextColorProperty = BindableProperty.Create(nameof(ValueTextColor), typeof(Color), typeof(PropertyLabelControl), (Color)Application.Current.Resources["LabelInactive"], BindingMode.TwoWay, propertyChanged: OnValueTextColorChanged);
        /// <summary>
        /// The CLR wrapper is a string while the bindable stores a Color. The setter parses hex,
        /// for example "#FF0000" gives red, and the getter returns ToHex output, which includes
        /// alpha.
        /// </summary>
        public string ValueTextColor { get => ((Color)GetValue(ValueTextColorProperty)).ToHex(); set => SetValue(ValueTextColorProperty, Color.FromHex(value)); }
        private static void OnValueTextColorChanged(BindableObject bindable, object oldValue, object newValue) => ((PropertyLabelControl)bindable).ViewModel.TextColor = (Color)newValue;

        public readonly static BindableProperty HorizontalValueAlignmentProperty = BindableProperty.Create($"{nameof(HorizontalValueAlignmentProperty)}", typeof(TextAlignment), typeof(PropertyLabelControl), TextAlignment.End, BindingMode.TwoWay, propertyChanged: OnHorizontalValueAlignmentChanged);
        public TextAlignment HorizontalValueAlignment { get => (TextAlignment)GetValue(HorizontalValueAlignmentProperty); set => SetValue(HorizontalValueAlignmentProperty, value); }
        /// <summary>
        /// Forwards the alignment used for the value text; End is the default on both sides.
        /// </summary>
        private static void OnHorizontalValueAlignmentChanged(BindableObject bindable, object oldValue, object newValue) => ((PropertyLabelControl)bindable).ViewModel.HorizontalValueAlignment = (TextAlignment)newValue;

        public static readonly BindableProperty ConfigurationVariableProperty = BindableProperty.Create(nameof(ConfigurationVariable), typeof(ConfigurationVariableViewModel), typeof(PropertyLabelControl), null, BindingMode.OneWay, propertyChanged: OnConfigurationVariableChanged);
        public ConfigurationVariableViewModel ConfigurationVariable { get => (ConfigurationVariableViewModel)GetValue(ConfigurationVariableProperty); set => SetValue(ConfigurationVariableProperty, value); }
        /// <summary>
        /// A null from the page is passed through, replacing the view model's initial instance.
        /// </summary>
        private static void OnConfigurationVariableChanged(BindableObject bindable, object oldValue, object newValue) => ((PropertyLabelControl)bindable).ViewModel.ConfigurationVariable = (ConfigurationVariableViewModel)newValue;


        /// <summary>
        /// Holds everything the child views bind to, plus a back reference to the owning control.
        /// </summary>
        public class PropertyLabelControlViewModel : BaseViewModel
        {
            public PropertyLabelControl Control { get; private set; }
            public PropertyLabelControlViewModel(PropertyLabelControl control)
            {
                this.Control = control;
                this.InformationButtonClicked = new Command(OnInformationButtonClicked);
                // Field initializers have already run, so both names are Medium here and the
                // starting value of 8 is replaced by the device's Medium label size.
                this.TitleFontSize = Device.GetNamedSize(this.TitleFontSizeName, typeof(Label));
                this.ValueFontSize = Device.GetNamedSize(this.ValueFontSizeName, typeof(Label));

                // Both steps go through the change notification inherited from BaseViewModel, so
                // any listener re-reads the loaded flag and Title.
                SetProperty(ref this.isLoaded, true);
                this.OnPropertyChanged(nameof(this.Title));
            }

            public ICommand InformationButtonClicked { get; private set; }
            /// <summary>
            /// Sends the current Title and Information to App.OnShowHud with this view model as
            /// sender and the default HUD type.
            /// </summary>
            private void OnInformationButtonClicked() => BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Title = this.Title, Message = this.Information });

            /// <summary>
            /// Overwritten in the constructor; 8 is only the value before that.
            /// </summary>
            double titleFontSize = 8;
            public double TitleFontSize { get => this.titleFontSize; set => SetProperty(ref this.titleFontSize, value); }
            double valueFontSize = 8;
            public double ValueFontSize { get => this.valueFontSize; set => SetProperty(ref this.valueFontSize, value); }

            NamedSize titleFontSizeName = NamedSize.Medium;
            public NamedSize TitleFontSizeName
            {
                get => this.titleFontSizeName;
                set
                {
                    // Size and margin are recomputed even when the name did not change. Medium
                    // clears the margin and Large adds 7 on top; any other size leaves the margin
                    // as it was.
                    SetProperty(ref this.titleFontSizeName, value);
                    this.TitleFontSize = Device.GetNamedSize(this.TitleFontSizeName, typeof(Label));
                    if (this.TitleFontSizeName == NamedSize.Medium)
                        this.PropertyMargin = new Thickness(0, 0, 0, 0);
                    else if (this.TitleFontSizeName == NamedSize.Large)
                        this.PropertyMargin = new Thickness(0, 7, 0, 0);
                }
            }
            NamedSize valueFontSizeName = NamedSize.Medium;
            public NamedSize ValueFontSizeName
            {
                get => this.valueFontSizeName;
                set
                {
                    // Shares PropertyMargin with the title setter, so the later of the two wins.
                    // For example, a Large title followed by a Medium value ends with a zero
                    // margin.
                    SetProperty(ref this.valueFontSizeName, value);
                    this.ValueFontSize = Device.GetNamedSize(this.ValueFontSizeName, typeof(Label));
                    if (ValueFontSizeName == NamedSize.Medium)
                        this.PropertyMargin = new Thickness(0, 0, 0, 0);
                    else if (ValueFontSizeName == NamedSize.Large)
                        this.PropertyMargin = new Thickness(0, 7, 0, 0);
                }
            }


            /// <summary>
            /// Description and information start empty and their flags false until a translation
            /// key is set.
            /// </summary>
            string description = string.Empty;
            public string Description { get => this.description; set => SetProperty(ref this.description, value); }
            bool hasDescription;
            public bool HasDescription { get => this.hasDescription; set => SetProperty(ref this.hasDescription, value); }
            string information = string.Empty;
            public string Information { get => this.information; set => SetProperty(ref this.information, value); }
            bool hasInformation;
            public bool HasInformation { get => this.hasInformation; set => SetProperty(ref this.hasInformation, value); }

            string value = string.Empty;
            public string Value { get => this.value; set => SetProperty(ref this.value, value); }

            TextAlignment horizontalValueAlignment = TextAlignment.End;
            public TextAlignment HorizontalValueAlignment { get => this.horizontalValueAlignment; set => SetProperty(ref this.horizontalValueAlignment, value); }

            /// <summary>
            /// Starts as an instance built from null and false, so child bindings have an object
            /// before the page supplies one.
            /// </summary>
            ConfigurationVariableViewModel configurationVariable = new ConfigurationVariableViewModel(null, false);
            public ConfigurationVariableViewModel ConfigurationVariable { get => this.configurationVariable; set => SetProperty(ref this.configurationVariable, value); }

            Thickness propertyMargin = new Thickness(0, 0, 0, 0);
            public Thickness PropertyMargin { get => this.propertyMargin; set => SetProperty(ref this.propertyMargin, value); }

            /// <summary>
            /// Uses the same resource as the control's ValueTextColor default and has the same need
            /// for that resource to exist at construction.
            /// </summary>
            Color textColor = (Color)Application.Current.Resources["LabelInactive"];
            public Color TextColor { get => this.textColor; set => SetProperty(ref this.textColor, value); }
        }
    }
}
