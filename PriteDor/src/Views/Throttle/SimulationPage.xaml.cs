/*
 * Builds the simulation screen in code each time the page appears, using the SimulationViewModel
 * created from the ISimulation passed in. OnAppearing empties three layouts from the XAML and
 * refills them: the view model's function buttons, a speed tile, one tile per connector, and a
 * picture made by stacking the locomotive image and one image per equipment in a single grid cell.
 * Elements with no BindingContext of their own inherit the page's, so their bindings resolve on
 * the view model. Per-item elements bind to their own connector or equipment object instead.
 * IsLoaded is true only between a finished build and OnDisappearing.
 */
using PriteDor.Interfaces.Project;
using PriteDor.Models;
using PriteDor.ViewModels.Throttle;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Throttle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimulationPage
    {
        /// <summary>
        /// Holds the same instance that the constructor assigns to BindingContext, so the bindings
        /// and OnAppearing's loops read the same object.
        /// </summary>
        public SimulationViewModel ViewModel { get; set; }
        
        public SimulationPage(ISimulation currentObject)
        {
            // The binding context is set before InitializeComponent, so bindings declared in the
            // XAML resolve against the view model as soon as they are created.
            BindingContext = ViewModel = new SimulationViewModel(currentObject);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs every time the page is shown, so the layouts are emptied first;
            // otherwise returning to the page would add a second copy of every button and tile.
            WrapLayoutFunctions.Children.Clear();
            WrapLayoutConnectors.Children.Clear();
            LocInfo.Children.Clear();

            // The items of Functions are added to the layout as they are, so each one must already
            // be a view.
            foreach (var button in ViewModel.Functions)
            {
                WrapLayoutFunctions.Children.Add(button);
            }
            
            // The engine tile; every child below goes into cell 0,0, so they overlap, and each
            // later child is drawn over the earlier ones.
            Grid locGrid = new Grid
            {
                BackgroundColor = ((Color) Application.Current.Resources["ButtonDark"]),
                WidthRequest = 75,
                HeightRequest = 75,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var speedBar = new BoxView
            {
                WidthRequest = 75,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = (Color) Application.Current.Resources["LabelInactive"],
            };
            // The bar is pinned to the bottom of the cell with its height bound to SpeedIsProcess,
            // so a larger value makes the bar grow upward inside the 75-unit tile.
            speedBar.SetBinding(VisualElement.HeightRequestProperty, "SpeedIsProcess");
            locGrid.Children.Add(speedBar, 0, 0);

            var speedIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            speedIcon.SetBinding(Image.SourceProperty, "CurrentSpeedIcon");
            locGrid.Children.Add(speedIcon, 0, 0);

            //Speed rpm values
            var speedLabel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(2,43,2,2),
                Text = "0/s",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End
            };
            // The title is translated and set once per appearance, not bound, so it changes only
            // when the page is shown again.
            var titleLabel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = BrilaTor.Translation.Translation.GetTranslation("label.testEngine"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
            };
            titleLabel.SetBinding(Label.TextColorProperty, "CurrentSpeedTopTextColor");
            speedLabel.SetBinding(Label.TextColorProperty, "CurrentSpeedBottomTextColor");
            // The "0/s" text is only the starting value until this binding supplies
            // CurrentSpeedRpm. The top margin of 43 keeps this label in the lower part of the
            // 75-unit tile, below the title.
            speedLabel.SetBinding(Label.TextProperty, "CurrentSpeedRpm");
            locGrid.Children.Add(titleLabel, 0, 0);
            locGrid.Children.Add(speedLabel, 0, 0);
            
            // The Frame has zero padding, so the grid fills it. Connector tiles use the same 75 by
            // 75 size and 10 margin, so all tiles line up in the wrap layout.
            WrapLayoutConnectors.Children.Add(
                new Frame
                {
                    WidthRequest = 75,
                    HeightRequest = 75,
                    Padding = 0,
                    Margin = 10,
                    Content = locGrid
                }
            );
            
            //Connectors
            foreach (var equip in ViewModel.Connectors)
            {
                // Each connector element gets the connector as its BindingContext, so "Image",
                // "PwmText", "TextColor" and "BackgroundColor" are looked up on that connector and
                // not on the view model.
                var icon = new Image {BindingContext = equip, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center};
                icon.SetBinding(Image.SourceProperty, "Image");

                Grid connectorGrid = new Grid
                {
                    WidthRequest = 75,
                    BindingContext = equip,
                    HeightRequest = 75,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                connectorGrid.Children.Add(icon, 0, 0);

                var pwmLabel = new Label
                {
                    FontSize = 10,
                    BindingContext = equip,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(2,43,2,2)
                };
                // Title is copied once instead of bound, so a later change to the connector's
                // title is not shown until the page reappears.
                var connectorTitle = new Label
                {
                    FontSize = 10,
                    BindingContext = equip,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Text = equip.Title,
                    Margin = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                pwmLabel.SetBinding(Label.TextColorProperty, "TextColor");
                pwmLabel.SetBinding(Label.TextProperty, "PwmText");
                connectorTitle.SetBinding(Label.TextColorProperty, "TextColor");
                connectorGrid.Children.Add(pwmLabel, 0, 0);
                connectorGrid.Children.Add(connectorTitle, 0, 0);
                connectorGrid.SetBinding(Grid.BackgroundColorProperty, "BackgroundColor");

                WrapLayoutConnectors.Children.Add(
                    new Frame
                    {
                        WidthRequest = 75,
                        HeightRequest = 75,
                        Padding = 0,
                        Margin = 10,
                        Content = connectorGrid
                    }
                );
            }
            
            
            //Locomotive Images
            LocInfo.Children.Add(new Label
            {
                Margin = -10,
                HorizontalOptions =  LayoutOptions.Fill,
                VerticalOptions =  LayoutOptions.Fill,
                BackgroundColor = (Color) Application.Current.Resources["ButtonDark"]
            }
            
            , 0, 0);
            // This label and the one before it fill the same cell with negative margins of 5 and
            // 10. The dark, wider one therefore shows as a band around the lighter one behind the
            // picture.
            LocInfo.Children.Add(new Label
            {
                Margin = -5,
                HorizontalOptions =  LayoutOptions.Fill,
                VerticalOptions =  LayoutOptions.Fill,
                BackgroundColor = Color.WhiteSmoke
            }
            
            , 0, 0);

            // The base image is given the page's BindingContext directly, so ImagePath is read
            // from the view model.
            var locImage = new Image { BindingContext = BindingContext, VerticalOptions =  LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            locImage.SetBinding(Image.SourceProperty, "ImagePath");
            LocInfo.Children.Add(locImage, 0, 0);

            foreach (var equip in ViewModel.Equipments)
            {
                // Equipment images are stacked over the base image in the same cell, and each
                // one's Opacity binding lets that equipment fade in or out over the locomotive.
                var equipImage = new Image {BindingContext = equip, VerticalOptions =  LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand};
                equipImage.SetBinding(Image.SourceProperty, "ImagePath");
                equipImage.SetBinding(VisualElement.OpacityProperty, "Opacity");
                LocInfo.Children.Add(equipImage, 0, 0);
            }
            
            // IsLoaded is set only after every element and binding exists.
            ViewModel.IsLoaded = true;
        }
        
        protected override void OnDisappearing()
        {
            // IsLoaded is cleared before the base handler runs, so the view model sees the page as
            // unloaded while it disappears.
            ViewModel.IsLoaded = false;
            base.OnDisappearing();
        }
    }
}
