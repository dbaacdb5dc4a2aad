using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Translation;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrilaTor.Models.Decoders
{
    /// <summary>
    /// An output or input of a decoder or car, named by its physical pin (eConnectorPhysical)
    /// or by a logical function (eConnectorLogical), with its type and current state.
    /// </summary>
    public class Connector : INotifyPropertyChanged
    {
        private TranslationDictionary name;
        private eConnectorType type;
        private eConnectorState state;
        private eConnectorState stateSecondary;

        public Connector(eConnectorName name, eConnectorType type, eConnectorState state)
        {
            NamePhysical = name as eConnectorPhysical ?? eConnectorPhysical.None;
            NameLogical = name as eConnectorLogical ?? eConnectorLogical.None;
            this.type = type;
            this.state = state;
            this.name = new TranslationDictionary(name?.ToString() ?? string.Empty);
        }

        public eConnectorPhysical NamePhysical { get; }
        public eConnectorLogical NameLogical { get; }

        public TranslationDictionary Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged(); }
        }

        public eConnectorType Type
        {
            get { return type; }
            set
            {
                eConnectorType oldValue = type;
                if (SetProperty(ref type, value))
                    TypeChanged?.Invoke(this, new ConnectorTypeChangedEventArgs(this, oldValue, value));
            }
        }

        public eConnectorState State
        {
            get { return state; }
            set
            {
                eConnectorState oldValue = state;
                if (SetProperty(ref state, value))
                    StateChanged?.Invoke(this, new ConnectorStateChangedEventArgs(this, oldValue, value));
            }
        }

        /// <summary>The second (dimmed) state of an output, set through its P2 logical output.</summary>
        public eConnectorState StateSecondary
        {
            get { return stateSecondary; }
            set { SetProperty(ref stateSecondary, value); }
        }

        public event EventHandler<ConnectorStateChangedEventArgs> StateChanged;
        public event EventHandler<ConnectorTypeChangedEventArgs> TypeChanged;

        /// <summary>
        /// Adds the function outputs that the decoder interface (plug) carries and the decoder
        /// does not list yet, after the NEM/NMRA interface norms.
        /// </summary>
        public static void InitializePlug(IHasDecoderConnector decoder, eConnectorPlug plug)
        {
            if (decoder?.Connectors == null)
                return;
            eConnectorPhysical[] outputs;
            switch (plug)
            {
                case eConnectorPlug.NMRA_NEM651:
                case eConnectorPlug.NMRA_PluX8:
                    outputs = new[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR };
                    break;
                case eConnectorPlug.NMRA_NEM652:
                    outputs = new[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1 };
                    break;
                case eConnectorPlug.NMRA_PluX12:
                    outputs = new[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2 };
                    break;
                case eConnectorPlug.NMRA_PluX16:
                case eConnectorPlug.NMRA_21mtc:
                case eConnectorPlug.NMRA_Next18:
                case eConnectorPlug.NMRA_Next18S:
                    outputs = new[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4 };
                    break;
                case eConnectorPlug.NMRA_PluX22:
                    outputs = new[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7 };
                    break;
                default:
                    outputs = new eConnectorPhysical[0];
                    break;
            }
            foreach (var output in outputs)
            {
                if (decoder.GetConnectorByName(output) == null)
                    decoder.Connectors.Add(new Connector(output, eConnectorType.Output, eConnectorState.Off));
            }
        }

        public override string ToString()
        {
            return NamePhysical != eConnectorPhysical.None ? NamePhysical.ToString() : NameLogical.ToString();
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
