#pragma warning disable 1591

namespace PriteDor.Views.FunctionMapping {
    using PriteDor.ViewModels.FunctionMapping;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LightFunctionsPage : global::Xamarin.Forms.ContentPage {
        
        public LightFunctionsViewModel ViewModel { get; private set; }
        
        public LightFunctionsPage(PriteDor.Interfaces.Project.IEquipments equipments) {
            this.BindingContext = ViewModel = new LightFunctionsViewModel(equipments);
            InitializeComponent();
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            InitCar();
            ViewModel.IsLoaded = true;
        }
        
        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
        
        private void InitCar()
        {
            if (ViewModel == null)
                return;
            
            WrapLayoutConnectors.Children.Clear();
            LocInfo.Children.Clear();
            
            for (int i = 0; i < ViewModel.Auxiliaries.Count; i++)
            {
                //Event
                var eventTapGestureRecognizer = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };
                eventTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "AuxiliaryToogleCommand");
                
                //Image
                var image = new Image
                {
                    BindingContext = ViewModel.Auxiliaries[i],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                image.SetBinding(Image.SourceProperty, "Image");
                image.GestureRecognizers.Add(eventTapGestureRecognizer);
            
                Grid content = new Grid()
                {
                    WidthRequest = 80,
                    
                    BindingContext = ViewModel.Auxiliaries[i],
                    HeightRequest = 80,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                content.Children.Add(image, 0, 0);
                
                //Label1
                var label = new Label
                {
                    FontSize = 10,
                    BindingContext = ViewModel.Auxiliaries[i],
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Text = ViewModel.Auxiliaries[i].Title,
                    Margin = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                label.SetBinding(Label.TextColorProperty, "TextColor");
                label.GestureRecognizers.Add(eventTapGestureRecognizer);            
                content.Children.Add(label, 0, 0);
                
                //Label2
                var label2 = new Label
                {
                    FontSize = 10,
                    BindingContext = ViewModel.Auxiliaries[i],
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Text = ViewModel.Auxiliaries[i].Name,
                    Margin = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                label2.SetBinding(Label.TextColorProperty, "TextColor");
                label2.GestureRecognizers.Add(eventTapGestureRecognizer);
                content.Children.Add(label2, 0, 0);
                
                content.SetBinding(Grid.BackgroundColorProperty, "BackgroundColor");
                content.GestureRecognizers.Add(eventTapGestureRecognizer);
                
                Frame frame = new Frame
                {
                    WidthRequest = 80,
                    HeightRequest = 80,
                    Padding = 0,
                    Margin = 10,
                    Content = content
                };
                
                WrapLayoutConnectors.Children.Add(frame);
            }

            LocInfo.Children.Add(new BoxView
            {
                Margin = new Thickness(-10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ButtonDark"]
            },0,0);
            
            LocInfo.Children.Add(new BoxView
            {
                Margin = new Thickness(-5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions  = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.WhiteSmoke
            },0,0);
            
            if(ViewModel.ImagePath != null)
            {
                var image = new Image()
                {
                    BindingContext = this.BindingContext,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                image.SetBinding(Image.SourceProperty, "ImagePath");
                LocInfo.Children.Add(image,0,0);

                foreach (var equipment in ViewModel.Equipments)
                {
                    image = new Image()
                    {
                        BindingContext = equipment,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    image.SetBinding(Image.SourceProperty, "ImagePath");
                    image.SetBinding(Image.OpacityProperty, "Opacity");
                    LocInfo.Children.Add(image,0,0);
                }
                
                LocInfo.IsVisible = true;
            }
            else
            {
                LocInfo.IsVisible = false;
            }
        }
    }
}
