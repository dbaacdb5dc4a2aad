/*
 * Builds a page whose binding context is a new InitViewModel. When the page appears, it watches
 * the view model's command station collection and, three seconds later, asks the view model to
 * discover stations. Each added station gets a Button labelled with its type name, wired to pass
 * that station to a click handler. The handler connects, gets or creates a locomotive, defines two
 * functions and runs a timed light and speed sequence with track power on, ending with power off.
 * An add button offers a three-choice action sheet.
 */
using System;
using Xamarin.Forms;

namespace PriteDor.Views
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class InitStationPage : global::Xamarin.Forms.ContentPage
    {
        public InitStationPage()
        {
            InitializeComponent();
            // One instance serves as both binding context and ViewModel, so XAML bindings and
            // code-behind act on the same object.
            BindingContext = ViewModel = new ViewModels.InitViewModel();
        }
        public ViewModels.InitViewModel ViewModel { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing before discovery is scheduled lets stations added by that discovery
            // reach the handler.
            ViewModel.CommandStations.CollectionChanged += CommandStations_CollectionChanged;
            // Returning false from the callback stops the timer, so discovery runs once, three
            // seconds after the page appears.
            Device.StartTimer(TimeSpan.FromSeconds(3), () =>
            {
                ViewModel.DiscoverCommandStations();
                return false;
            });
            ViewModel.IsLoaded = true;
        }
        private void CommandStations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            foreach (object item in e.NewItems)
            {
                BrilaTor.Models.Abstracts.iCommandStation commandStation = item as BrilaTor.Models.Abstracts.iCommandStation;
                Button button = new Button()
                {
                    Text = commandStation.GetType().Name
                };
                // The lambda captures this iteration's commandStation, so each button reports its
                // own station.
                button.Clicked += (object sender1, EventArgs e1) =>
                {
                    CommandStationButton_Clicked(sender1, new CommandStationButtonClickedEventArgs(commandStation));
                    return;
                };
                Device.BeginInvokeOnMainThread(() =>
                {
                    return;
                });
            }
        }
        private async void CommandStationButton_Clicked(object sender, CommandStationButtonClickedEventArgs e)
        {
            await DisplayAlert("Start", e.CommandStation.GetType().ToString(), "OK");

            e.CommandStation.Connect();
            // If the lookup returns something other than a Locomotive, the as cast gives null and
            // a new locomotive bound to this station is created.
            BrilaTor.Models.Cars.Locomotive locomotive = e.CommandStation.GetLocomotive(1001) as BrilaTor.Models.Cars.Locomotive;
            if (locomotive == null)
            {
                locomotive = new BrilaTor.Models.Cars.Locomotive(e.CommandStation, "3");
            }
            // Functions numbered 0 and 1 are the ones GetFunction(0) and GetFunction(1) read
            // below.
            locomotive.Decoder.Functions.Add(new BrilaTor.Models.Decoders.Function(locomotive.Decoder, 0, new BrilaTor.Translation.TranslationDictionary("Licht"), BrilaTor.Enums.RailCom.eFunctionIcon.fnIconHeadlight, false, false));
            locomotive.Decoder.Functions.Add(new BrilaTor.Models.Decoders.Function(locomotive.Decoder, 1, new BrilaTor.Translation.TranslationDictionary("Licht1"), BrilaTor.Enums.RailCom.eFunctionIcon.fnIconLight, false, false));
            BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable = new BrilaTor.Models.Decoders.ConfigurationVariable(new BrilaTor.Models.Decoders.UnknowDecoder(locomotive), 0x0001);

            // Track power goes on before any function or speed change; PowerOff at the end switches it
            // off again.
            e.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain;
            locomotive.GetFunction(0).State = true;
            await System.Threading.Tasks.Task.Delay(1000);
            locomotive.GetFunction(0).State = false;


            // Ten flips one second apart leave function 1 in its starting state, since an even
            // number of toggles cancels out.
            for (int i = 0; i < 10; i++)
            {
                locomotive.GetFunction(1).State = !locomotive.GetFunction(1).State;
                await System.Threading.Tasks.Task.Delay(1000);
            }

            locomotive.GetFunction(0).State = true;
            // The run goes speed 20 left for 4 s, stop for 4 s, then speed 20 forward for 5 s;
            // with the earlier 1 s and 10 s steps that is about 24 s of delays.
            locomotive.Speed = new BrilaTor.Models.Cars.Speed(20, BrilaTor.Enums.eDirections.dirLeft);
            await System.Threading.Tasks.Task.Delay(4000);

            locomotive.Stop();
            await System.Threading.Tasks.Task.Delay(4000);

            locomotive.Speed = new BrilaTor.Models.Cars.Speed(20, BrilaTor.Enums.eDirections.dirForward);
            await System.Threading.Tasks.Task.Delay(5000);
            e.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

            await DisplayAlert("Ende", e.CommandStation.GetType().ToString(), "OK");
        }

        /// <summary>
        /// Carries the station picked by a button into CommandStationButton_Clicked.
        /// </summary>
        class CommandStationButtonClickedEventArgs : EventArgs
        {
            public BrilaTor.Models.Abstracts.iCommandStation CommandStation { get; private set; }
            public CommandStationButtonClickedEventArgs(BrilaTor.Models.Abstracts.iCommandStation commandStation)
            {
                CommandStation = commandStation;
            }
        }

        private async void ButtonAdd_Clicked(object sender, EventArgs e)
        {
            // The answer is matched against these exact labels, so renaming a label needs the
            // matching comparison changed too.
            String answer = await DisplayActionSheet("What to add", "Cancel", null, "Command Station", "Locomotive", "Switch");
            if (answer == "Command Station")
            {
            }
            else if (answer == "Locomotive")
            {
            }
            else if (answer == "Switch")
            {
            }
            else { }
        }
    }
}
