using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BrilaTor.Enums.RailCom;
using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.CommandStation;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// A locomotive the SmartProgrammer keeps. Edits go straight to the locomotive and its decoder;
    /// StoreChanges saves the programmer's details, DismissChanges puts the values back that the
    /// locomotive had when this wrapper was made or last stored.
    /// </summary>
    public class DrateViaProgrammerManagedCar : IManagedCar, INotifyPropertyChanged
    {
        private ushort addressOriginal;
        private string nameOriginal;

        public DrateViaProgrammer DrateViaProgrammer { get; private set; }

        public iCar Car { get; private set; }

        public DrateViaProgrammerManagedCar(DrateViaProgrammer drateViaProgrammer, iCar car)
        {
            DrateViaProgrammer = drateViaProgrammer;
            Car = car;
            addressOriginal = Car.Decoder.Address;
            nameOriginal = Car.Name;
        }

        public string Id => Car.Id;

        public ushort Address
        {
            get => Car.Decoder.Address;
            set
            {
                Car.Decoder.Address = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowSaveIcon));
            }
        }

        public string Name
        {
            get => Car.Name;
            set
            {
                Car.Name = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowSaveIcon));
            }
        }

        // The programmer keeps no locomotive type or picture number.
        public eEsuLocoType LocomotiveType { get; set; } = eEsuLocoType.LOCO_TYPE_MISC;

        public int ImageIndex { get; set; }

        public IManagedCarFunctionKey[] Functions =>
            Car.Decoder.Functions.Select((function, index) => (IManagedCarFunctionKey)new DrateViaProgrammerManagedCarFunctionKey(this, index, function)).ToArray();

        public iCar Locomotive => Car;

        public bool ShowSaveIcon => Car.Decoder.Address != addressOriginal || Car.Name != nameOriginal;

        public void DismissChanges()
        {
            Car.Decoder.Address = addressOriginal;
            Car.Name = nameOriginal;
            OnPropertyChanged(nameof(Address));
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(ShowSaveIcon));
        }

        public void StoreChanges()
        {
            AsyncHelpers.RunSync(() => DrateViaProgrammer.StoreDrateViaProgrammerDetails());
            addressOriginal = Car.Decoder.Address;
            nameOriginal = Car.Name;
            OnPropertyChanged(nameof(ShowSaveIcon));
        }

        public void Delete()
        {
            DrateViaProgrammer.RemoveManagedCar(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// One function key of a managed locomotive, read from and written to the decoder's function.
    /// </summary>
    public class DrateViaProgrammerManagedCarFunctionKey : IManagedCarFunctionKey
    {
        public DrateViaProgrammerManagedCar Car { get; private set; }

        public Function Function { get; private set; }

        public int Index { get; private set; }

        public DrateViaProgrammerManagedCarFunctionKey(DrateViaProgrammerManagedCar car, int index, Function function)
        {
            Car = car;
            Index = index;
            Function = function;
        }

        public bool IsNameEditable => true;

        public string Name
        {
            get => Function.Name?.Translation;
            set => Function.Name.Translation = value;
        }

        public bool IsActive
        {
            get => Function.State;
            set => Function.State = value;
        }

        public eFunctionIcon Icon
        {
            get => Function.RailcomIcon;
            set => Function.RailcomIcon = value;
        }

        public bool IsMoment
        {
            get => Function.IsMoment;
            set => Function.IsMoment = value;
        }

        public bool IsInverted
        {
            get => Function.IsInverted;
            set => Function.IsInverted = value;
        }

        public bool ShowSaveIcon => Car.ShowSaveIcon;

        public void StoreChanges()
        {
            Car.StoreChanges();
        }

        public void DismissChanges()
        {
            Car.DismissChanges();
        }
    }

    /// <summary>
    /// An accessory the SmartProgrammer keeps. Edits are held here until StoreChanges writes them
    /// to the accessory and saves the programmer's details.
    /// </summary>
    public class DrateViaProgrammerManagedAccessory : IManagedAccessory
    {
        private ushort? address;
        private string name1;
        private string name2;
        private string name3;
        private byte? symbolIndex;
        private bool isSwitching;

        public DrateViaProgrammer DrateViaProgrammer { get; private set; }

        public iAccessory Accessory { get; private set; }

        public DrateViaProgrammerManagedAccessory(DrateViaProgrammer drateViaProgrammer, iAccessory accessory)
        {
            DrateViaProgrammer = drateViaProgrammer;
            Accessory = accessory;
            Accessory.SwitchingBeginn += (sender, e) => IsSwitching = true;
            Accessory.SwitchingFinished += (sender, e) => IsSwitching = false;
            Accessory.AfterStateChanged += (sender, e) => OnPropertyChanged(nameof(State));
        }

        public string Id => Accessory.Id;

        public ushort Address
        {
            get => address ?? Accessory.Decoder.Address;
            set { address = value; OnPropertyChanged(); OnPropertyChanged(nameof(ShowSaveIcon)); }
        }

        public string Name1
        {
            get => name1 ?? Accessory.Name1;
            set { name1 = value; OnPropertyChanged(); OnPropertyChanged(nameof(ShowSaveIcon)); }
        }

        public string Name2
        {
            get => name2 ?? Accessory.Name2;
            set { name2 = value; OnPropertyChanged(); OnPropertyChanged(nameof(ShowSaveIcon)); }
        }

        public string Name3
        {
            get => name3 ?? Accessory.Name3;
            set { name3 = value; OnPropertyChanged(); OnPropertyChanged(nameof(ShowSaveIcon)); }
        }

        public byte SymbolIndex
        {
            get => symbolIndex ?? (byte)Accessory.Symbol;
            set { symbolIndex = value; OnPropertyChanged(); OnPropertyChanged(nameof(ShowSaveIcon)); }
        }

        public byte State
        {
            get => Accessory.State;
            set => Accessory.State = value;
        }

        public bool IsSwitching
        {
            get => isSwitching;
            private set { isSwitching = value; OnPropertyChanged(); }
        }

        public byte ToggleState()
        {
            var response = Accessory.ToogleState();
            OnPropertyChanged(nameof(State));
            return response;
        }

        public byte[] PossibleStates => Accessory.PossibleStates;

        public bool ShowSaveIcon => address.HasValue || name1 != null || name2 != null || name3 != null || symbolIndex.HasValue;

        public void DismissChanges()
        {
            address = null;
            name1 = name2 = name3 = null;
            symbolIndex = null;
            OnPropertyChanged(string.Empty);
        }

        public void StoreChanges()
        {
            if (address.HasValue) Accessory.Decoder.Address = address.Value;
            if (name1 != null) Accessory.Name1 = name1.Trim();
            if (name2 != null) Accessory.Name2 = name2.Trim();
            if (name3 != null) Accessory.Name3 = name3.Trim();
            if (symbolIndex.HasValue) Accessory.Symbol = (eEsuAccessoryIcon)symbolIndex.Value;
            AsyncHelpers.RunSync(() => DrateViaProgrammer.StoreDrateViaProgrammerDetails());
            DismissChanges();
        }

        public void Delete()
        {
            DrateViaProgrammer.RemoveManagedAccessory(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
