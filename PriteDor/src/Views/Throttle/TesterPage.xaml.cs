/*
 * A Xamarin.Forms page for testing a vehicle decoder through a command station. The constructor
 * builds the view model and creates each toolbar item that its flags and the current object allow.
 * OnAppearing and OnDisappearing add and remove those items in the shared ToolbarItemsViewModel
 * list and attach or detach the short-circuit alert. View model property changes are handled on
 * the main thread: they refresh toolbar icons, swap the Detect and Edit items, or rebuild the car
 * layout in InitCar. The picker, slider and direction button write the selected car and the
 * locomotive speed back through the view model.
 */
using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.Files;
using Translation = BrilaTor.Translation;
using PriteDor.Controls;
using PriteDor.Interfaces.CommandStation;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Throttle;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Throttle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TesterPage : ContentPage
    {
        /// <summary>
        /// These toolbar items are created in the constructor only when their condition holds, and
        /// stay null otherwise. Code that adds or updates them checks for null first.
        /// </summary>
        public ToolbarItem ToolbarItemTrackPowerState;
        public ToolbarItem ToolbarItemDetect;
        public ToolbarItem ToolbarItemEdit;
        public ToolbarItem ToolbarItemNem651PowerState;

        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public TesterViewModel ViewModel { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="T:PriteDor.Views.Throttle.TesterPage"></see> class.
        /// </summary>
        /// <param name="currentObject">Object of current tester</param>
        public TesterPage(object currentObject) : this(currentObject, true, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="T:PriteDor.Views.Throttle.TesterPage"></see> class.
        /// </summary>
        /// <param name="currentObject">Object of current tester</param>
        /// <param name="withToolbarRefresh">Flag to show detect button in toolbar</param>
        /// <param name="withToolbarEdit">Flag to show edit button in toolbar</param>
        public TesterPage(object currentObject, bool withToolbarRefresh, bool withToolbarEdit)
        {
            // The binding context and both toolbar flags are set before InitializeComponent, so
            // XAML bindings resolve against this view model from the start.
            BindingContext = ViewModel = new TesterViewModel(currentObject);
            ViewModel.WithToolbarRefresh = withToolbarRefresh;
            ViewModel.WithToolbarEdit = withToolbarEdit;
            InitializeComponent();

            // Notifications may arrive from any thread, so each one is moved to the main thread
            // before it touches toolbar items or layout. The handler is attached before the
            // toolbar items exist; the null checks cover items that were never created.
            ViewModel.PropertyChanged += delegate (object sender, PropertyChangedEventArgs e)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // A single shared toolbar collection is used by all pages, so this page adds
                    // and removes only its own items.
                    ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

                    switch (e.PropertyName)
                    {
                        case nameof(ViewModel.TrackPowerState):
                            // Only the icon changes. The lightning icon shows flash_on when track
                            // power is on and flash_off when it is off.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (ToolbarItemTrackPowerState != null)
                                {
                                    ToolbarItemTrackPowerState.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, (ViewModel.TrackPowerState) ? "flash_on" : "flash_off", eIconColor.black);
                                }
                            });
                            break;

                        case nameof(ViewModel.Car):
                            // A new car invalidates every dynamic tile, so the function, connector
                            // and image areas are rebuilt.
                            InitCar();
                            break;

                        // Detect and Edit are mutually exclusive. Both are removed first so
                        // neither is added twice. Then Detect is added when the address has
                        // changed, and Edit is added otherwise. For example, when
                        // CarAddressHasChanged becomes true, Edit disappears and Detect appears.
                        // If the constructor did not create the chosen item, no item is added.
                        case nameof(ViewModel.CarAddressHasChanged):
                            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemDetect);
                            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemEdit);

                            if (ViewModel.CarAddressHasChanged)
                            {
                                if (ToolbarItemDetect != null)
                                {
                                    toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemDetect);
                                }
                            }
                            else if (ToolbarItemEdit != null)
                            {
                                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemEdit);
                            }
                            break;

                        // Only the icon is refreshed, to match the new enabled state. The item
                        // exists only for testers, as set up below.
                        case nameof(ViewModel.IsTesterNem651Enabled):
                            if (ToolbarItemNem651PowerState != null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    ToolbarItemNem651PowerState.IconImageSource = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(3, ViewModel.IsTesterNem651Enabled, eIconColor.black);
                                });
                            }
                            break;
                    }
                });
            };

            // CurrentObject must implement ICommandStation. Otherwise the as-cast gives null and
            // this property access throws.
            if ((ViewModel.CurrentObject as ICommandStation).HasTrackPowerState)
            {
                ToolbarItemTrackPowerState = new ToolbarItem
                {
                    Text = Translation.Translation.GetTranslation("toolbar.power"),
                    IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, (ViewModel.TrackPowerState) ? "flash_on" : "flash_off", eIconColor.black)
                };

                // Tapping toggles track power. When power is switched on and the object is also an
                // ITester, the tester is enabled as well. Switching power off leaves the tester
                // flag untouched. The Command is built and run immediately, and its action ignores
                // the true parameter.
                ToolbarItemTrackPowerState.Clicked += delegate (Object sender1, EventArgs e1)
                {
                    new Command(() =>
                    {
                        if ((ViewModel.CurrentObject as ICommandStation).TrackPowerState)
                        {
                            (ViewModel.CurrentObject as ICommandStation).TrackPowerState = false;
                        }
                        else
                        {
                            (ViewModel.CurrentObject as ICommandStation).TrackPowerState = true;

                            if (ViewModel.CurrentObject is ITester)
                            {
                                (ViewModel.CurrentObject as ITester).IsTesterEnabled = true;
                            }
                        }
                    }).Execute(true);
                };
            }

            if (ViewModel.WithToolbarRefresh)
            {
                // The Detect item is only created here; OnAppearing does not add it. It is shown
                // or hidden through the CarAddressHasChanged case above.
                ToolbarItemDetect = new ToolbarItem
                {
                    Text = Translation.Translation.GetTranslation("toolbar.detect"),
                    IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "search", eIconColor.black)
                };

                ToolbarItemDetect.Clicked += delegate
                {
                    // With no car address yet, the address itself is detected. Once an address
                    // exists, the decoder behind it is detected instead.
                    if (String.IsNullOrEmpty(ViewModel.CarAddress))
                    {
                        ViewModel.DetectLocoAddressCommand.Execute(null);
                    }
                    else
                    {
                        ViewModel.DetectLocoDecoderCommand.Execute(null);
                    }
                };
            }

            if (ViewModel.WithToolbarEdit)
            {
                // The Edit item, like Detect, enters the toolbar only through the
                // CarAddressHasChanged notification.
                ToolbarItemEdit = new ToolbarItem
                {
                    Text = Translation.Translation.GetTranslation("toolbar.edit"),
                    IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, "edit", eIconColor.black)
                };

                ToolbarItemEdit.Clicked += delegate
                {
                    // The page is passed as the command parameter.
                    ViewModel.EditCurrentCarDecoderCommand.Execute(this);
                };
            }

            // The NEM651 power item exists only when the current object is an ITester that reports
            // HasTester.
            if ((ViewModel.CurrentObject is ITester && (ViewModel.CurrentObject as ITester).HasTester))
            {
                ToolbarItemNem651PowerState = new ToolbarItem
                {
                    Text = Translation.Translation.GetTranslation("toolbar.powerNem651"),
                    IconImageSource = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(3, ViewModel.IsTesterNem651Enabled, eIconColor.black)
                };

                ToolbarItemNem651PowerState.Clicked += delegate (Object sender1, EventArgs e1)
                {
                    ViewModel.ToggleTesterNem651StateCommand.Execute(this);
                };
            }
        }

        /// <summary>
        /// Only the power items are added here; Detect and Edit follow CarAddressHasChanged.
        /// IsLoaded is set last, after the items and the short-circuit handler are in place.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();

            if (ToolbarItemNem651PowerState != null)
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemNem651PowerState);
            }

            if (ToolbarItemTrackPowerState != null)
            {
                toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemTrackPowerState);
            }

            (ViewModel.CurrentObject as ICommandStation).ShortCircuitOccurred += CommandStation_ShortCircuitOccurred;
            // Setting IsLoaded tells the view model the page is visible. OnDisappearing clears it
            // before any teardown.
            ViewModel.IsLoaded = true;
        }

        /// <summary>
        /// Every add and subscribe done in OnAppearing is undone here. This way, showing the page
        /// again does not add toolbar items twice or attach the short-circuit handler a second
        /// time.
        /// </summary>
        protected override void OnDisappearing()
        {
            ViewModel.IsLoaded = false;

            ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemTrackPowerState);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemDetect);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemEdit);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemNem651PowerState);

            (ViewModel.CurrentObject as ICommandStation).ShortCircuitOccurred -= CommandStation_ShortCircuitOccurred;

            base.OnDisappearing();
        }

        /// <summary>
        /// The event can be raised off the UI thread, so the work is posted to the main thread.
        /// App.OnRemoveHud is raised first, then there is a 300 ms pause, then a translated alert
        /// is shown on the current main page.
        /// </summary>
        private void CommandStation_ShortCircuitOccurred(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                await Task.Delay(300);
                await Application.Current.MainPage.DisplayAlert(Translation.Translation.GetTranslation("dialog.shortCircuitTitle"), Translation.Translation.GetTranslation("dialog.shortCircuitMessage"), Translation.Translation.GetTranslation("dialog.ok"));
            });
        }

        private void PickerCars_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is range-checked on both sides. SelectedIndex is -1 when nothing is
            // chosen. With 3 cars, index 3 or higher is ignored. Setting Car reaches InitCar
            // through the Car case of the PropertyChanged handler, provided the view model raises
            // that notification.
            if (((Picker)sender).SelectedIndex >= 0 && ViewModel.Cars.Length > ((Picker)sender).SelectedIndex)
            {
                ViewModel.Car = ViewModel.Cars[((Picker)sender).SelectedIndex].Locomotive;
            }
        }

        /// <summary>
        /// All three containers are cleared first, so repeated calls for new cars do not pile up
        /// old tiles.
        /// </summary>
        private void InitCar()
        {
            WrapLayoutFunctions.Children.Clear();
            WrapLayoutConnectors.Children.Clear();
            LocInfo.Children.Clear();

            // The function button controls come ready-made from the view model and are only placed
            // here.
            foreach (FunctionButtonControl control in ViewModel.Functions)
            {
                WrapLayoutFunctions.Children.Add(control);
            }

            // The speed tile has no binding context of its own. Its bindings therefore resolve
            // against the page's TesterViewModel through the inherited context.
            Grid TrainSpeed = new Grid()
            {
                BackgroundColor = (Color)Application.Current.Resources["ButtonDark"],
                WidthRequest = 80,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            BoxView speedBar = new BoxView
            {
                BackgroundColor = (Color)Application.Current.Resources["LabelInactive"],
                WidthRequest = 80,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            // The bar height follows CurrentSpeed directly in layout units, and EndAndExpand
            // anchors it to the bottom of the 80-unit tile. A value of 40 therefore fills the
            // lower half.
            speedBar.SetBinding(VisualElement.HeightRequestProperty, "CurrentSpeed");
            TrainSpeed.Children.Add(speedBar);

            Image speedIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            speedIcon.SetBinding(Image.SourceProperty, "CurrentSpeedIcon");
            TrainSpeed.Children.Add(speedIcon);

            // The text "0 U/s" is shown only until the CurrentSpeedRpm binding below replaces it.
            // The top margin of 45 keeps the text in the lower part of the tile.
            Label rpmLabel = new Label
            {
                FontSize = 10,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(2, 45, 2, 2),
                Text = "0 U/s"
            };

            Label titleLabel = new Label
            {
                FontSize = 10,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translation.Translation.GetTranslation("label.testEngine")
            };

            // The top and bottom text colours are bound separately, so each can contrast with
            // whatever is behind it.
            titleLabel.SetBinding(Label.TextColorProperty, "CurrentSpeedTopTextColor");
            rpmLabel.SetBinding(Label.TextColorProperty, "CurrentSpeedBottomTextColor");
            rpmLabel.SetBinding(Label.TextProperty, "CurrentSpeedRpm");
            TrainSpeed.Children.Add(titleLabel);
            TrainSpeed.Children.Add(rpmLabel);

            Frame TrainSpeedFrame = new Frame
            {
                WidthRequest = 80,
                HeightRequest = 80,
                Padding = 0,
                Margin = 10,
                Content = TrainSpeed
            };
            // The speed tile is added before the loop, so it always comes first among the
            // connector tiles.
            WrapLayoutConnectors.Children.Add(TrainSpeedFrame);

            for (int i = 0; i < ViewModel.Car.Connectors.Count; i++)
            {
                // Only the AUX0 front/rear and AUX1 to AUX8 connectors get a tile. Every other
                // connector on the car is skipped.
                if (ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX0_FRONT ||
                    ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX0_REAR ||
                    ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX1 ||
                    ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX2 ||
                    ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX3 ||
                    ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX4 ||
                    ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX5 ||
                    ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX6 ||
                    ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX7 ||
                    ViewModel.Car.Connectors[i].NamePhysical == eConnectorPhysical.AUX8)
                {
                    // Each tile gets its own connector view model. CurrentObject is passed as
                    // ITester, which is null when the object is not a tester.
                    ThrottleCarsViewModel.CarConnectorViewModel carConnectorViewModel = new ThrottleCarsViewModel.CarConnectorViewModel(ViewModel.Car.Connectors[i], ViewModel.CurrentObject as ITester);

                    // The image, both labels and the grid all bind to the same connector view
                    // model. Their bindings use member names taken with nameof.
                    Image image = new Image { };
                    image.BindingContext = carConnectorViewModel;
                    image.HorizontalOptions = LayoutOptions.Center;
                    image.VerticalOptions = LayoutOptions.Center;
                    image.SetBinding(Image.SourceProperty, nameof(carConnectorViewModel.Image));

                    Label pwmLabel = new Label
                    {
                        FontSize = 10,
                        BindingContext = carConnectorViewModel,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.End,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(2, 45, 2, 2)
                    };
                    pwmLabel.SetBinding(Label.TextColorProperty, nameof(carConnectorViewModel.TextColor));
                    pwmLabel.SetBinding(Label.TextProperty, nameof(carConnectorViewModel.PwmText));

                    // Title is copied once when the tile is built. Only the text colour of this
                    // label is bound, so later Title changes do not appear.
                    Label connectorTitleLabel = new Label
                    {
                        FontSize = 10,
                        BindingContext = carConnectorViewModel,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Text = carConnectorViewModel.Title,
                        Margin = 1,
                        LineBreakMode = LineBreakMode.TailTruncation,
                    };
                    connectorTitleLabel.SetBinding(Label.TextColorProperty, nameof(carConnectorViewModel.TextColor));

                    Grid connector = new Grid
                    {
                        WidthRequest = 80,
                        BindingContext = carConnectorViewModel,
                        HeightRequest = 80,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            image,
                            pwmLabel,
                            connectorTitleLabel
                        }
                    };
                    // The tile background follows the connector view model's BackgroundColor.
                    connector.SetBinding(VisualElement.BackgroundColorProperty, nameof(carConnectorViewModel.BackgroundColor));

                    Frame TrainSpeedConnector = new Frame
                    {
                        WidthRequest = 80,
                        HeightRequest = 80,
                        Content = connector,
                        Margin = 10,
                        Padding = 0
                    };

                    WrapLayoutConnectors.Children.Add(TrainSpeedConnector);
                }
            }

            // Two boxes with negative margins are added before any image: a dark outer one and a
            // lighter inner one. The images added afterwards are placed over them.
            LocInfo.Children.Add(
                new BoxView
                {
                    Margin = new Thickness(-10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)Application.Current.Resources["ButtonDark"]
                });
            LocInfo.Children.Add(new BoxView
            {
                Margin = new Thickness(-5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.WhiteSmoke
            });

            // The car picture area is built only when the view model has an image path. Otherwise
            // the whole LocInfo area is hidden.
            if (ViewModel.ImagePath != null)
            {
                Image carImage = new Image();
                // The picture is bound to the page's context, so a later change to ImagePath
                // updates it without rebuilding.
                carImage.BindingContext = BindingContext;
                carImage.SetBinding(Image.SourceProperty, nameof(ViewModel.ImagePath));
                carImage.VerticalOptions = LayoutOptions.FillAndExpand;
                carImage.HorizontalOptions = LayoutOptions.FillAndExpand;
                LocInfo.Children.Add(carImage);

                // Each equipment image is added after the car picture and binds to its own
                // equipment entry. Its opacity can fade it in or out over the car.
                foreach (var carImageEquipment in ViewModel.Equipments)
                {
                    Image equipmentImage = new Image();
                    equipmentImage.BindingContext = carImageEquipment;
                    equipmentImage.SetBinding(Image.SourceProperty, nameof(carImageEquipment.ImagePath));
                    equipmentImage.SetBinding(VisualElement.OpacityProperty, nameof(carImageEquipment.Opacity));
                    equipmentImage.VerticalOptions = LayoutOptions.FillAndExpand;
                    equipmentImage.HorizontalOptions = LayoutOptions.FillAndExpand;
                    LocInfo.Children.Add(equipmentImage);
                }

                LocInfo.IsVisible = true;
            }
            else
            {
                LocInfo.IsVisible = false;
            }
        }

        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The slider value is cast to byte, which drops the fraction: 42.7 becomes step 42.
            // The current direction is kept. Speed is replaced with a new Speed object rather than
            // changed in place.
            if (ViewModel.Car != null && ViewModel.Car is BrilaTor.Models.Cars.Locomotive)
            {
                (ViewModel.Car as BrilaTor.Models.Cars.Locomotive).Speed = new BrilaTor.Models.Cars.Speed((byte)e.NewValue, (ViewModel.Car as BrilaTor.Models.Cars.Locomotive).Speed.Direction);
            }
        }

        /// <summary>
        /// The button flips direction and keeps the current step. BACKWARD becomes FORWARD, and any
        /// other direction becomes BACKWARD. For example, step 12 BACKWARD becomes step 12 FORWARD.
        /// </summary>
        private void Button_Direction_Clicked(object sender, EventArgs e)
        {
            if (ViewModel.Car != null && ViewModel.Car is BrilaTor.Models.Cars.Locomotive)
            {
                if ((ViewModel.Car as BrilaTor.Models.Cars.Locomotive).Speed.Direction == eDirections.BACKWARD)
                {
                    (ViewModel.Car as BrilaTor.Models.Cars.Locomotive).Speed = new BrilaTor.Models.Cars.Speed((ViewModel.Car as BrilaTor.Models.Cars.Locomotive).Speed.Step, eDirections.FORWARD);
                }
                else
                {
                    (ViewModel.Car as BrilaTor.Models.Cars.Locomotive).Speed = new BrilaTor.Models.Cars.Speed((ViewModel.Car as BrilaTor.Models.Cars.Locomotive).Speed.Step, eDirections.BACKWARD);
                }
            }
        }
    }
}
