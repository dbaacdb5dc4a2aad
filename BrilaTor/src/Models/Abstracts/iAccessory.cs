using BrilaTor.Enums.RailCom;
using BrilaTor.EventArgs;
using BrilaTor.Models.Decoders;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrilaTor.Models.Abstracts
{
    /// <summary>
    /// A switched item on the layout (turnout, signal, pulse output). Setting State asks the
    /// command station to switch (BeforeStateChanged); the station confirms with SetState, which
    /// stores the state and raises AfterStateChanged.
    /// </summary>
    public abstract class iAccessory : INotifyPropertyChanged
    {
        private byte state;
        private bool isSwitching;
        private string name1;
        private string name2;
        private string name3;
        private eEsuAccessoryIcon symbol;
        private byte symbolIndex;

        protected iAccessory(iCommandStation commandStation, string id = null, iDecoder decoder = null, ushort address = 0)
        {
            CommandStation = commandStation;
            Id = id;
            Decoder = decoder ?? new UnknowDecoder(this);
            if (address > 0)
                Decoder.Address = address;
        }

        public iCommandStation CommandStation { get; protected set; }
        public iDecoder Decoder { get; protected set; }
        public string Id { get; set; }

        public ushort Address
        {
            get { return Decoder.Address; }
            set { Decoder.Address = value; OnPropertyChanged(); }
        }

        public string Name => name1;
        public string Name1 { get => name1; set => SetProperty(ref name1, value); }
        public string Name2 { get => name2; set => SetProperty(ref name2, value); }
        public string Name3 { get => name3; set => SetProperty(ref name3, value); }

        public eEsuAccessoryIcon Symbol { get => symbol; set => SetProperty(ref symbol, value); }
        public byte SymbolIndex { get => symbolIndex; set => SetProperty(ref symbolIndex, value); }

        public byte[] PossibleStates { get; set; } = new byte[] { 0, 1 };

        public byte State
        {
            get { return state; }
            set
            {
                if (state != value)
                    OnBeforeStateChanged(new AccessoryStateChangedEventArgs(this, state, value));
            }
        }

        /// <summary>Stores a state reported by the command station.</summary>
        public void SetState(byte value)
        {
            byte oldValue = state;
            if (SetProperty(ref state, value, nameof(State)))
                OnAfterStateChanged(new AccessoryStateChangedEventArgs(this, oldValue, value));
        }

        /// <summary>Requests the next of PossibleStates and returns it.</summary>
        public byte ToogleState()
        {
            int index = Array.IndexOf(PossibleStates, State);
            byte next = PossibleStates.Length == 0 ? (byte)0 : PossibleStates[(index + 1) % PossibleStates.Length];
            State = next;
            return next;
        }

        public bool IsSwitching => isSwitching;
        public void SetIsSwitching(bool value)
        {
            if (SetProperty(ref isSwitching, value, nameof(IsSwitching)))
            {
                if (value)
                    SwitchingBeginn?.Invoke(this, new System.EventArgs());
                else
                    SwitchingFinished?.Invoke(this, new System.EventArgs());
            }
        }

        public event EventHandler<System.EventArgs> SwitchingBeginn;
        public event EventHandler<System.EventArgs> SwitchingFinished;

        public event EventHandler<AccessoryStateChangedEventArgs> BeforeStateChanged;
        protected virtual void OnBeforeStateChanged(AccessoryStateChangedEventArgs e)
        {
            BeforeStateChanged?.Invoke(this, e);
        }

        public event EventHandler<AccessoryStateChangedEventArgs> AfterStateChanged;
        protected virtual void OnAfterStateChanged(AccessoryStateChangedEventArgs e)
        {
            AfterStateChanged?.Invoke(this, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
