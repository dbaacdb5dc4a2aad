/*
 * Shows the accessories of an IManagedAccessories source as a bindable list of AccessoryItem
 * wrappers, and lets the user reload, add and clear them. Loading rebuilds the list from
 * CurrentObject.GetManagedAccessories(), guarded by IsBusy. Adding creates and stores an
 * accessory, then opens its page with IsNew set. Clearing asks for confirmation and then removes
 * each accessory. AccessoryItem reads every value live from its IManagedAccessory and writes only
 * once IsLoaded is true, raising a change notice for the edited property and for ShowSaveIcon. The
 * symbol picker maps translated labels to the byte values kept in SymbolIndex.
 */
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Files;
using BrilaTor.Models;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Views.ManagedObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.ManagedObjects
{
    /// <summary>
    /// Lists a station's accessories and lets the user add, clear and open them.
    /// </summary>
    public class AccessoryListViewModel : BaseViewModel
    {
        /// <summary>
        /// The source every command reads or changes; Accessories only mirrors what it returned at
        /// the last load or edit.
        /// </summary>
        public IManagedAccessories CurrentObject { get; private set; }

        /// <summary>
        /// Rebuilt by LoadItemsCommand and emptied by ClearAccessoriesCommand; AddAccessoryCommand
        /// does not append here, so a new accessory shows up in the list only after the next load.
        /// </summary>
        public ObservableCollection<AccessoryItem> Accessories { get; private set; } = new ObservableCollection<AccessoryItem>();

        /// <summary>
        /// No load happens here, so Accessories stays empty until LoadItemsCommand runs.
        /// </summary>
        public AccessoryListViewModel(IManagedAccessories currentObject)
        {
            this.CurrentObject = currentObject;

            Title = Translation.GetTranslation("title.accessories");

            LoadItemsCommand = new Command(() => ExecuteLoadItemsCommand());
            AddAccessoryCommand = new Command(() => ExecuteAddAccessoryCommand());
            ClearAccessoriesCommand = new Command(() => ExecuteClearAccessoriesCommand());
        }


        public Command LoadItemsCommand { get; private set; }

        private void ExecuteLoadItemsCommand()
        {
            // A second load while one runs is dropped.
            if (IsBusy)
            {
                return;
            }

            // Set before the try so that the finally resets it even when GetManagedAccessories
            // throws, which keeps later loads from being dropped forever.
            IsBusy = true;

            try
            {
                // Errors while loading are swallowed, so the list can be left partly filled.
                Accessories.Clear();
                // Each accessory gets a fresh AccessoryItem, so wrappers from an earlier load, and
                // their IsNew flags, are discarded.
                foreach (var acc in CurrentObject.GetManagedAccessories())
                {
                    Accessories.Add(new AccessoryItem(acc));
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

        public Command AddAccessoryCommand { get; private set; }

        private async void ExecuteAddAccessoryCommand()
        {
            // A new accessory starts at address 3 with the default name built from that address
            // and is stored before its page opens.
            var acc = this.CurrentObject.AddManagedAccessory(3);
            // SymbolIndex and the name are set before StoreChanges, so the stored record already
            // holds them. For example, the name is the "name.accessory" translation with 3 put
            // into its format slot.
            acc.SymbolIndex = 0;
            acc.Name1 = string.Format(Translation.GetTranslation("name.accessory"), 3);
            acc.StoreChanges();
            // IsNew is set by the object initializer after the constructor has copied Id and
            // Title, so the new page sees a fully built item.
            await App.Current.MainPage.Navigation.PushAsync(new AccessoryItemPage(new AccessoryItem(acc) { IsNew = true }));
        }

        public Command ClearAccessoriesCommand { get; private set; }

        private async void ExecuteClearAccessoriesCommand()
        {
            // DisplayAlert returns true only for the first button; on the second one nothing is
            // removed and the list keeps its items.
            if (await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.clearAccessoriesTitle"), Translation.GetTranslation("dialog.clearAccessoriessQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
            {
                // Each accessory is removed from the station first, then the shown list is
                // emptied.
                foreach (var acc in CurrentObject.GetManagedAccessories())
                {
                    this.CurrentObject.RemoveManagedAccessory(acc);
                }
                // Cleared only after the removal loop finishes, so the view keeps showing the old
                // items until every RemoveManagedAccessory call has returned.
                this.Accessories.Clear();
            }
        }

        /// <summary>
        /// Wraps one accessory for binding; setters change it only after IsLoaded.
        /// </summary>
        public class AccessoryItem : BaseViewModel
        {
            /// <summary>
            /// Backing field of IsNew. Only a set through the property raises a change notice;
            /// assigning the field directly does not.
            /// </summary>
            public bool isNew;

            /// <summary>
            /// Bound properties read this object on each get rather than caching values; only Id
            /// and Title are copies.
            /// </summary>
            public IManagedAccessory Accessory { get; private set; }

            /// <summary>
            /// The symbol picker offers only these icons; their byte values are what SymbolIndex
            /// stores.
            /// </summary>
            private eEsuAccessoryIcon[] possibleSymbols = new eEsuAccessoryIcon[]
            {
                eEsuAccessoryIcon.Desktop,
                eEsuAccessoryIcon.Ape,
                eEsuAccessoryIcon.Traffic_lights,
                eEsuAccessoryIcon.Traffic_lights_3_aspect_1_lens_yellow_line,
                eEsuAccessoryIcon.Traffic_lights_3_aspect_2_lens_yellow_line,
                eEsuAccessoryIcon.Traffic_lights_2_aspect_1_lens_yellow_line,
                eEsuAccessoryIcon.Traffic_lights_2_aspect_2_lens_yellow_line,
                eEsuAccessoryIcon.Traffic_lights_combined
            };

            /// <summary>
            /// Id and Title are copied once here. The Name1 and Address setters keep Title in step
            /// after that, but Id never changes.
            /// </summary>
            public AccessoryItem(IManagedAccessory accessory)
            {
                Accessory = accessory;

                this.DeleteCommand = new Command(OnDeleteCommand);

                this.Id = this.Accessory.Id;
                // Reads Accessory.Name1 through the getter, which has no IsLoaded check, so the
                // title is correct even before loading.
                this.Title = this.Name1;
            }

            public string Id { get; private set; }

            public bool IsNew
            {
                get
                {
                    return this.isNew;
                }
                set
                {
                    SetProperty(ref this.isNew, value);
                }
            }

            public ushort Address
            {
                get
                {
                    return this.Accessory.Address;
                }
                set
                {
                    if (IsLoaded)
                    {
                        // Example: the default name for address 3 is stored and the user sets the
                        // address to 5. The check matches the address-3 name, so the name becomes
                        // the one for address 5. A name the user typed fails the check and stays
                        // as it is.
                        bool autoChangeName = false;
                        // The name is updated only while it still matches the default name for the
                        // old address, so a name the user typed is kept.
                        if (this.Accessory.Name1.Equals(string.Format(Translation.GetTranslation("name.accessory"), this.Accessory.Address)))
                        {
                            autoChangeName = true;
                        }
                        // The default-name check must use the old address, so it runs before the
                        // address is changed.
                        this.Accessory.Address = value;
                        if (autoChangeName)
                        {
                            this.Accessory.Name1 = string.Format(Translation.GetTranslation("name.accessory"), this.Accessory.Address);
                            // Title is kept equal to Name1, which is the same rule the Name1
                            // setter follows.
                            this.Title = Name1;
                            OnPropertyChanged("Name1");
                        }
                        OnPropertyChanged("Address");
                        // Each edit raises ShowSaveIcon because the accessory reports whether
                        // unsaved changes exist.
                        OnPropertyChanged("ShowSaveIcon");
                    }
                }
            }

            /// <summary>
            /// Always true for accessories.
            /// </summary>
            public bool IsIconRailComVisible
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Always returns null for accessories.
            /// </summary>
            public ConfigurationVariableViewModel AddressCV
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// Constant: accessories show a Name2 field but not a Name3 field, although the Name3
            /// setter still writes through.
            /// </summary>
            public bool HasName2 => true;

            public bool HasName3 => false;

            public string Name1
            {
                get
                {
                    return this.Accessory.Name1;
                }
                set
                {
                    if (IsLoaded)
                    {
                        this.Accessory.Name1 = value;
                        this.Title = Name1;
                        OnPropertyChanged("Name1");
                        OnPropertyChanged("ShowSaveIcon");
                    }
                }
            }

            public string Name2
            {
                get
                {
                    return this.Accessory.Name2;
                }
                set
                {
                    if (IsLoaded)
                    {
                        this.Accessory.Name2 = value;
                        OnPropertyChanged("Name2");
                        OnPropertyChanged("ShowSaveIcon");
                    }
                }
            }

            public string Name3
            {
                get
                {
                    return this.Accessory.Name3;
                }
                set
                {
                    if (IsLoaded)
                    {
                        this.Accessory.Name3 = value;
                        OnPropertyChanged("Name3");
                        OnPropertyChanged("ShowSaveIcon");
                    }
                }
            }

            /// <summary>
            /// Read-only; the accessory decides its value, and each setter raises this notice so
            /// that the view asks again.
            /// </summary>
            public bool ShowSaveIcon
            {
                get
                {
                    return this.Accessory.ShowSaveIcon;
                }
            }

            public ImageSource Symbol
            {
                get
                {
                    // Built again on each get from SymbolIndex, with fixed arguments 0 and white,
                    // so raising "Symbol" is enough to refresh the icon.
                    return ImageSource.FromFile(SolderaAccessorySymbol.GetSolderaAccessorySymbolIconPath(this.Accessory.SymbolIndex, 0, eIconColor.white));
                }
            }

            public string[] PickerSymbolItemsSource
            {
                get
                {
                    // Labels come out in possibleSymbols order and use the key
                    // "eEsuAccessoryIcon." plus the enum name, the same key the PickerSymbol
                    // getter and setter build.
                    List<string> tmp = new List<string>();
                    foreach (var value in this.possibleSymbols)
                    {
                        tmp.Add(Translation.GetTranslation($"eEsuAccessoryIcon.{value.ToString()}"));
                    }
                    return tmp.ToArray();
                }
            }

            public ConfigurationVariableViewModel PickerSymbolCv
            {
                get
                {
                    // Always returns null.
                    return null;
                }
            }

            public string PickerSymbol
            {
                get
                {
                    // Compares each listed icon's byte value with SymbolIndex and returns the
                    // translated label of the first match.
                    for (int i = 0; i < possibleSymbols.Length; i++)
                    {
                        if ((byte)possibleSymbols[i] == Accessory.SymbolIndex)
                        {
                            return Translation.GetTranslation($"eEsuAccessoryIcon.{possibleSymbols[i].ToString()}");
                        }
                    }
                    // A SymbolIndex outside the list shows as no selection.
                    return string.Empty;
                }
                set
                {
                    if (IsLoaded)
                    {
                        for (int i = 0; i < possibleSymbols.Length; i++)
                        {
                            // Matches on the translated text, so two symbols with the same
                            // translation resolve to the first one.
                            if (Translation.GetTranslation($"eEsuAccessoryIcon.{possibleSymbols[i].ToString()}").Equals(value))
                            {
                                this.Accessory.SymbolIndex = (byte)possibleSymbols[i];
                                break;
                            }
                        }
                    }
                    // Raised even before IsLoaded or when no label matches, so the picker reads
                    // the getter again and goes back to the stored symbol.
                    OnPropertyChanged("PickerSymbol");
                    OnPropertyChanged("Symbol");
                }
            }

            public ICommand DeleteCommand { get; private set; }

            private async void OnDeleteCommand()
            {
                if (await App.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.deleteAccessoryTitle"), Translation.GetTranslation("dialog.deleteAccessoryQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
                {
                    // Only the accessory is deleted here; the enclosing list's Accessories still
                    // holds this item until the next load.
                    this.Accessory.Delete();
                    // Closes this page with the navigation it was shown with: a pop when no modal
                    // is open, otherwise a modal pop.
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
    }
}
