using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.EventArgs;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Translation;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrilaTor.Models.Decoders
{
    /// <summary>
    /// A function key (F0, F1, ...) of a decoder. Setting State announces the change
    /// (BeforeStateChanged, which the car passes on to the command station) and then stores it
    /// (AfterStateChanged); SetState stores a state the command station reports.
    /// </summary>
    public class Function : INotifyPropertyChanged
    {
        private bool state;
        private TranslationDictionary name;
        private eFunctionIcon railcomIcon;
        private Enums.Mfx.eFunctionIcon mfxIcon;
        private eFunctionButtonType buttonType;
        private bool isMoment;
        private bool isInverted;

        public Function(IDecoder decoder, byte number, TranslationDictionary name = null, eFunctionIcon railcomIcon = default, bool isMoment = false, bool isInverted = false)
        {
            Decoder = decoder;
            Number = number;
            this.name = name ?? new TranslationDictionary("F" + number);
            this.railcomIcon = railcomIcon;
            this.isMoment = isMoment;
            this.isInverted = isInverted;
        }

        public IDecoder Decoder { get; }
        public byte Number { get; }

        public bool State
        {
            get { return state; }
            set
            {
                if (state == value)
                    return;
                bool oldValue = state;
                BeforeStateChanged?.Invoke(this, new DecoderFunctionStateChangedEventArgs(this, oldValue, value));
                SetState(value);
            }
        }

        public void SetState(bool value)
        {
            if (state == value)
                return;
            bool oldValue = state;
            state = value;
            OnPropertyChanged(nameof(State));
            AfterStateChanged?.Invoke(this, new DecoderFunctionStateChangedEventArgs(this, oldValue, value));
        }

        public TranslationDictionary Name
        {
            get { return name; }
            set
            {
                string oldValue = name?.Translation;
                name = value;
                OnPropertyChanged();
                NameChanged?.Invoke(this, new DecoderFunctionNameChangedEventArgs(this, oldValue, value?.Translation));
            }
        }

        public eFunctionIcon RailcomIcon
        {
            get { return railcomIcon; }
            set
            {
                eFunctionIcon oldValue = railcomIcon;
                if (SetProperty(ref railcomIcon, value))
                    RailcomIconChanged?.Invoke(this, new DecoderFunctionRailcomIconChangedEventArgs(this, oldValue, value));
            }
        }

        public Enums.Mfx.eFunctionIcon MfxIcon
        {
            get { return mfxIcon; }
            set
            {
                Enums.Mfx.eFunctionIcon oldValue = mfxIcon;
                if (SetProperty(ref mfxIcon, value))
                    MfxIconChanged?.Invoke(this, new DecoderFunctionMfxIconChangedEventArgs(this, oldValue, value));
            }
        }

        public eFunctionButtonType ButtonType
        {
            get { return buttonType; }
            set
            {
                eFunctionButtonType oldValue = buttonType;
                if (SetProperty(ref buttonType, value))
                    ButtonTypeChanged?.Invoke(this, new DecoderFunctionButtonTypeChangedEventArgs(this, oldValue, value));
            }
        }

        /// <summary>A momentary key: on while pressed only.</summary>
        public bool IsMoment
        {
            get { return isMoment; }
            set
            {
                bool oldValue = isMoment;
                if (SetProperty(ref isMoment, value))
                    IsMomentChanged?.Invoke(this, new DecoderFunctionIsMomentChangedEventArgs(this, oldValue, value));
            }
        }

        public bool IsInverted
        {
            get { return isInverted; }
            set
            {
                bool oldValue = isInverted;
                if (SetProperty(ref isInverted, value))
                    IsInvertedChanged?.Invoke(this, new DecoderFunctionIsInvertedChangedEventArgs(this, oldValue, value));
            }
        }

        public event EventHandler<DecoderFunctionStateChangedEventArgs> BeforeStateChanged;
        public event EventHandler<DecoderFunctionStateChangedEventArgs> AfterStateChanged;
        public event EventHandler<DecoderFunctionNameChangedEventArgs> NameChanged;
        public event EventHandler<DecoderFunctionRailcomIconChangedEventArgs> RailcomIconChanged;
        public event EventHandler<DecoderFunctionMfxIconChangedEventArgs> MfxIconChanged;
        public event EventHandler<DecoderFunctionButtonTypeChangedEventArgs> ButtonTypeChanged;
        public event EventHandler<DecoderFunctionIsMomentChangedEventArgs> IsMomentChanged;
        public event EventHandler<DecoderFunctionIsInvertedChangedEventArgs> IsInvertedChanged;

        public override string ToString()
        {
            return "F" + Number;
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
