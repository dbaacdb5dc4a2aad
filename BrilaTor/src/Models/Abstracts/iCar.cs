using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.EventArgs;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.Abstracts
{
    /// <summary>
    /// A vehicle on a command station: its id (the address as text for DCC), decoder, optional
    /// SUSI sound module, connectors and equipment. A function switched on its decoder is passed
    /// on as SetFunctionState, which the command station turns into the track command.
    /// </summary>
    public abstract class iCar : INotifyPropertyChanged
    {
        private string id;
        private string name;
        private iDecoder decoder;
        private ISusi susiModul;
        private eConnectorPlug connectorPlug;
        private byte[] image;
        private eEsuLocoIcon railcomIcon;
        private bool showSaveIcon;
        private ushort realSpeed;

        protected iCar(iCommandStation commandStation, string id, iDecoder decoder = null)
        {
            CommandStation = commandStation;
            this.id = id;
            Decoder = decoder ?? new UnknowDecoder(this);
        }

        public iCommandStation CommandStation { get; protected set; }

        public string Id { get => id; set => SetProperty(ref id, value); }
        public string Name { get => name; set => SetProperty(ref name, value); }
        public byte[] Image { get => image; set => SetProperty(ref image, value); }
        public eEsuLocoIcon RailcomIcon { get => railcomIcon; set => SetProperty(ref railcomIcon, value); }
        public bool ShowSaveIcon { get => showSaveIcon; set => SetProperty(ref showSaveIcon, value); }

        /// <summary>Speed reported back by the vehicle (RailCom), in the device's unit.</summary>
        public ushort RealSpeed { get => realSpeed; set => SetProperty(ref realSpeed, value); }

        public iDecoder Decoder
        {
            get { return decoder; }
            set
            {
                if (decoder == value)
                    return;
                iDecoder oldValue = decoder;
                if (oldValue != null)
                    UnhookDecoder(oldValue);
                decoder = value;
                if (decoder != null)
                    HookDecoder(decoder);
                OnPropertyChanged();
                DecoderChanged?.Invoke(this, new DecoderChangedEventArgs(this, oldValue, value));
            }
        }

        public ISusi SusiModul
        {
            get { return susiModul; }
            set
            {
                if (susiModul == value)
                    return;
                ISusi oldValue = susiModul;
                if (oldValue != null)
                    oldValue.SetFunctionState -= Decoder_SetFunctionState;
                susiModul = value;
                if (susiModul != null && !ReferenceEquals(susiModul, decoder))
                    susiModul.SetFunctionState += Decoder_SetFunctionState;
                OnPropertyChanged();
                SusiModulChanged?.Invoke(this, new SusiModulChangedEventArgs(this, oldValue, value));
            }
        }

        public ObservableCollection<Connector> Connectors { get; } = new ObservableCollection<Connector>();

        public ObservableCollection<Equipment> Equipments { get; } = new ObservableCollection<Equipment>();

        public eConnectorPlug ConnectorPlug { get => connectorPlug; set => SetProperty(ref connectorPlug, value); }

        /// <summary>
        /// The car's own connectors first, then the decoder's and the sound module's.
        /// </summary>
        public Connector GetConnectorByName(eConnectorName name)
        {
            foreach (var connector in Connectors)
            {
                if (connector.NamePhysical == name || connector.NameLogical == name)
                    return connector;
            }
            return Decoder?.GetConnectorByName(name) ?? SusiModul?.GetConnectorByName(name);
        }

        public Function GetFunction(byte number)
        {
            return Decoder?.GetFunction(number) ?? SusiModul?.GetFunction(number);
        }

        /// <summary>
        /// Detects the decoder at the address the id names and puts it in place of the current one.
        /// </summary>
        public async Task<iDecoder> DetectDecoder(CancellationTokenSource cts = null)
        {
            ushort address;
            if (!ushort.TryParse(Id, out address))
                address = Decoder != null ? Decoder.Address : (ushort)3;
            iDecoder detected = await iDecoder.DetectDecoder(this, address, cts);
            if (cts == null || !cts.IsCancellationRequested)
                Decoder = detected;
            return detected;
        }

        /// <summary>
        /// Finds out again whether the decoder answers over RailCom (and XPoM).
        /// </summary>
        public async Task<bool> InitRailcom(CancellationTokenSource cts = null)
        {
            if (Decoder == null || (cts != null && cts.IsCancellationRequested))
                return false;
            if (!(CommandStation is CommandStations.DrateViaProgrammer.DrateViaProgrammer))
                return Decoder.IsSupportingRailcom;
            return await Decoder.DetectIsSupportingRailcom();
        }

        private void HookDecoder(iDecoder value)
        {
            value.SetFunctionState += Decoder_SetFunctionState;
            value.BeforeSpeedChanged += Decoder_BeforeSpeedChanged;
        }

        private void UnhookDecoder(iDecoder value)
        {
            value.SetFunctionState -= Decoder_SetFunctionState;
            value.BeforeSpeedChanged -= Decoder_BeforeSpeedChanged;
        }

        private void Decoder_SetFunctionState(object sender, DecoderFunctionStateChangedEventArgs e)
        {
            OnSetFunctionState(new CarFunctionStateChangedEventArgs(this, e.Function.Number, e.NewValue));
        }

        private void Decoder_BeforeSpeedChanged(object sender, DecoderSpeedChangedEventArgs e)
        {
            OnDecoderSpeedRequested(e);
        }

        /// <summary>A new speed was set on the decoder; a locomotive asks its station for it.</summary>
        protected virtual void OnDecoderSpeedRequested(DecoderSpeedChangedEventArgs e)
        {
        }

        public event EventHandler<CarFunctionStateChangedEventArgs> SetFunctionState;
        protected virtual void OnSetFunctionState(CarFunctionStateChangedEventArgs e)
        {
            SetFunctionState?.Invoke(this, e);
        }

        public event EventHandler<DecoderChangedEventArgs> DecoderChanged;
        public event EventHandler<SusiModulChangedEventArgs> SusiModulChanged;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
