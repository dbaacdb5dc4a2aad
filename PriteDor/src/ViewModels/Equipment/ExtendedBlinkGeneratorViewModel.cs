using BrilaTor.Translation;
using PriteDor.Interfaces.Project.Effects;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Equipment
{
    /// <summary>
    /// One extended blink generator: its name, its step values (each shown as the raw value times
    /// ValueMultiplier) and a reset to the factory values after confirmation.
    /// </summary>
    public class ExtendedBlinkGeneratorViewModel : BaseViewModel
    {
        public IExtendedBlinkGenerator CurrentObject { get; private set; }

        public ExtendedBlinkGeneratorViewModel(IExtendedBlinkGenerator currentObject)
        {
            CurrentObject = currentObject;
            Title = CurrentObject.Name;

            ResetCommand = new Command(OnResetCommand);
        }

        public string Name
        {
            get => CurrentObject.Name;
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.Name = value;
                    Title = value;
                }
                OnPropertyChanged(nameof(Name));
            }
        }

        public byte[] Values
        {
            get => CurrentObject.Values;
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.Values = value;
                }
                OnPropertyChanged(nameof(Values));
            }
        }

        public int ValueMaximum => CurrentObject.ValueMaximum;

        public double ValueMultiplier => CurrentObject.ValueMultiplier;

        public ICommand ResetCommand { get; }
        void OnResetCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool result = await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.resetSettingsCvTitle", false), Translation.GetTranslation("dialog.resetSettingsCvQuestion", false), Translation.GetTranslation("dialog.yes", false), Translation.GetTranslation("dialog.no", false));
                if (result == true)
                {
                    CurrentObject.ValuesFactoryReset();
                    OnPropertyChanged(nameof(Values));
                }
            });
        }
    }
}
