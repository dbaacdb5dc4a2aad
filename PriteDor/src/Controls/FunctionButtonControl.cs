using BrilaTor.Models.Decoders;
using Xamarin.Forms;

namespace PriteDor.Controls
{
    /// <summary>
    /// One function key tile of the throttle pages: number, name and icon; a tap toggles State, and
    /// with a decoder function behind it the function's state follows.
    /// </summary>
    public class FunctionButtonControl : Frame
    {
        public static readonly BindableProperty StateProperty = BindableProperty.Create(nameof(State), typeof(bool), typeof(FunctionButtonControl), false,
            propertyChanged: (bindable, oldValue, newValue) => ((FunctionButtonControl)bindable).OnStateChanged((bool)newValue));

        private readonly Label labelNumber = new Label { FontSize = 12, HorizontalOptions = LayoutOptions.Center };
        private readonly Label labelName = new Label { FontSize = 10, HorizontalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
        private readonly Image image = new Image { HeightRequest = 32, WidthRequest = 32, HorizontalOptions = LayoutOptions.Center };
        private string number = string.Empty;
        private string imageDark = string.Empty;
        private string imageLight = string.Empty;

        public Function Function { get; private set; }

        public FunctionButtonControl()
        {
            WidthRequest = 80;
            HeightRequest = 80;
            Padding = new Thickness(2);
            Content = new StackLayout { Spacing = 0, Children = { labelNumber, image, labelName } };
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => State = !State) });
            OnStateChanged(false);
        }

        public FunctionButtonControl(Function function) : this()
        {
            Function = function;
            Number = function.Number.ToString();
            Text = function.Name?.Translation;
            State = function.State;
        }

        public string Number
        {
            get => number;
            set { number = value; labelNumber.Text = $"F{value}"; OnPropertyChanged(); }
        }

        public string Text
        {
            get => labelName.Text;
            set { labelName.Text = value; OnPropertyChanged(); }
        }

        /// <summary>Icon path shown while the key is off.</summary>
        public string ImageDark
        {
            get => imageDark;
            set { imageDark = value; OnStateChanged(State); OnPropertyChanged(); }
        }

        /// <summary>Icon path shown while the key is on.</summary>
        public string ImageLight
        {
            get => imageLight;
            set { imageLight = value; OnStateChanged(State); OnPropertyChanged(); }
        }

        public bool State
        {
            get => (bool)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        private void OnStateChanged(bool state)
        {
            if (Function != null && Function.State != state)
                Function.State = state;

            string path = state ? imageLight : imageDark;
            image.Source = string.IsNullOrEmpty(path) ? null : ImageSource.FromFile(path);
            BackgroundColor = state ? Color.FromHex("#2196F3") : Color.FromHex("#424242");
            labelNumber.TextColor = labelName.TextColor = state ? Color.White : Color.LightGray;
        }
    }
}
