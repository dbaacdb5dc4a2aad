using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Views.ManagedObjects;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.ManagedObjects
{
    /// <summary>
    /// Lists a station's cars and lets the user add, clear and open them.
    /// </summary>
    public class CarListViewModel : BaseViewModel
    {
        public IManagedCars CurrentObject { get; private set; }

        public ObservableCollection<CarItem> Cars { get; private set; } = new ObservableCollection<CarItem>();

        public CarListViewModel(IManagedCars currentObject)
        {
            this.CurrentObject = currentObject;

            Title = Translation.GetTranslation("title.managedCars");

            LoadItemsCommand = new Command(() => ExecuteLoadItemsCommand());
            AddLocomotiveCommand = new Command(() => ExecuteAddLocomotiveCommand());
            ClearLocomotivesCommand = new Command(() => ExecuteClearLocomotivesCommand());
        }

        public Command LoadItemsCommand { get; private set; }

        private void ExecuteLoadItemsCommand()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                Cars.Clear();
                foreach (var car in CurrentObject.GetManagedCars())
                {
                    Cars.Add(new CarItem(car));
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        public Command AddLocomotiveCommand { get; private set; }

        private async void ExecuteAddLocomotiveCommand()
        {
            await App.Current.MainPage.Navigation.PushAsync(new AddCarPage(CurrentObject));
        }

        public Command ClearLocomotivesCommand { get; private set; }

        private async void ExecuteClearLocomotivesCommand()
        {
            if (await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.clearLocomotivesTitle"), Translation.GetTranslation("dialog.clearLocomotivesQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
            {
                foreach (var car in CurrentObject.GetManagedCars())
                {
                    this.CurrentObject.RemoveManagedCar(car);
                }
                this.Cars.Clear();
            }
        }

        /// <summary>
        /// Wraps one car for binding; setters change it only after IsLoaded.
        /// </summary>
        public class CarItem : BaseViewModel
        {
            public IManagedCar Car { get; private set; }

            public CarItem(IManagedCar car)
            {
                Car = car;

                DeleteCommand = new Command(OnDeleteCommand);
                RefreshRailcomCommand = new Command(OnRefreshRailcomCommand);

                Id = Car.Id;
                Title = Car.Name;
                LoadFunctions();
            }

            public string Id { get; private set; }

            /// <summary>
            /// Cleared by the page while it moves on to one of the car's function keys, so leaving
            /// for that page does not ask to save.
            /// </summary>
            public bool ShowSaveDialog { get; set; } = true;

            public bool ShowSaveIcon => Car.ShowSaveIcon;

            public string Name
            {
                get => Car.Name;
                set
                {
                    if (IsLoaded)
                    {
                        Car.Name = value;
                        Title = value;
                        OnPropertyChanged(nameof(Name));
                        OnPropertyChanged(nameof(ShowSaveIcon));
                    }
                }
            }

            public string CarNamePlaceholder => string.Format(Translation.GetTranslation("placeholder.description"), Car.Address);

            /// <summary>
            /// Text that is not an address from 1 to 9999 is ignored.
            /// </summary>
            public string Address
            {
                get => Car.Address.ToString();
                set
                {
                    if (IsLoaded && ushort.TryParse(value, out ushort address) && address >= 1 && address <= 9999)
                    {
                        Car.Address = address;
                        OnPropertyChanged(nameof(Address));
                        OnPropertyChanged(nameof(ShowSaveIcon));
                    }
                }
            }

            public ObservableCollection<CarItemFunction> Functions { get; private set; } = new ObservableCollection<CarItemFunction>();

            private void LoadFunctions()
            {
                Functions.Clear();
                foreach (var key in Car.Functions ?? new IManagedCarFunctionKey[0])
                {
                    Functions.Add(new CarItemFunction(key));
                }
            }

            public void StoreChanges()
            {
                Car.StoreChanges();
                OnPropertyChanged(nameof(ShowSaveIcon));
            }

            public void DismissChanges()
            {
                Car.DismissChanges();
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged(nameof(Address));
                OnPropertyChanged(nameof(ShowSaveIcon));
            }

            public ICommand RefreshRailcomCommand { get; private set; }

            /// <summary>
            /// Shows again what the station now reports for the car: name, address and keys.
            /// </summary>
            private void OnRefreshRailcomCommand()
            {
                Title = Car.Name;
                LoadFunctions();
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged(nameof(Address));
            }

            public ICommand DeleteCommand { get; private set; }

            private async void OnDeleteCommand()
            {
                if (await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.deleteLocomotiveTitle"), Translation.GetTranslation("dialog.deleteLocomotiveQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
                {
                    ShowSaveDialog = false;
                    this.Car.Delete();
                    if (App.Current.MainPage.Navigation.ModalStack.Count == 0)
                    {
                        await App.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        await App.Current.MainPage.Navigation.PopModalAsync();
                    }
                }
            }
        }

        /// <summary>
        /// One function key of a car in the car's list: the key editor, with the list colour.
        /// </summary>
        public class CarItemFunction : CarFunctionViewModel
        {
            public CarItemFunction(IManagedCarFunctionKey currentObject) : base(currentObject)
            {
            }

            public Color FontColor => (Color)Application.Current.Resources[CurrentObject.IsActive ? "LabelActive" : "LabelInactive"];
        }
    }
}
