/*
 * Takes an accessory address typed by the user. When the next command runs, it adds an accessory
 * with that number to the object passed in, gives it a default symbol and name, stores it and
 * returns to the previous page.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.ManagedObjects
{
    public class AddAccessoryViewModel : BaseViewModel
    {
        public object CurrentObject { get; private set; }

        string address = String.Empty;

        public AddAccessoryViewModel(object currentObject)
        {
            CurrentObject = currentObject;

            // Commands
            this.NextCommand = new Command(() => ExecuteNextCommand());

            Title = Translation.GetTranslation("title.managedAccessoryAdd");
        }

        public ICommand NextCommand { private set; get; }
        async void ExecuteNextCommand()
        {
            ushort result = 0;
            // Only 1 to 2040 passes. Text that fails to parse, 0, or 2041 and above adds nothing
            // and leaves the page open. For example, "12" adds accessory 12, and the translated
            // name template receives 12 as its argument.
            if (ushort.TryParse(Address, out result) && result > 0 && result < 2041)
            {
                // Add accessory
                IManagedAccessory managedAccessory = (CurrentObject as IManagedAccessories).AddManagedAccessory(result);
                managedAccessory.SymbolIndex = 0;
                managedAccessory.Name1 = String.Format(Translation.GetTranslation("name.accessory"), result);
                managedAccessory.StoreChanges();

                // Go back to last page
                await Application.Current.MainPage.Navigation.PopAsync();
            }
        }

        public string Address { get => address; set => SetProperty(ref address, value); }
    }
}
