using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Models.Abstracts;
using System;

namespace BrilaTor.Models.Cars
{
    /// <summary>
    /// A driven car: a speed set on its decoder is asked of the command station as SetSpeed.
    /// </summary>
    public class Locomotive : iCar
    {
        public Locomotive(iCommandStation commandStation, string id, iDecoder decoder = null) : base(commandStation, id, decoder)
        {
            // The base set the first decoder before this ran; later decoders are followed here.
            if (Decoder != null)
                Decoder.AfterSpeedChanged += Decoder_AfterSpeedChanged;
            DecoderChanged += (sender, e) =>
            {
                if (e.OldValue != null)
                    e.OldValue.AfterSpeedChanged -= Decoder_AfterSpeedChanged;
                if (e.NewValue != null)
                    e.NewValue.AfterSpeedChanged += Decoder_AfterSpeedChanged;
            };
        }

        public Speed Speed
        {
            get { return Decoder?.Speed; }
            set
            {
                if (Decoder != null)
                    Decoder.Speed = value;
            }
        }

        /// <summary>Stops the locomotive: speed step 0 in its current direction.</summary>
        public void Stop()
        {
            Speed = new Speed(0, Speed?.Direction ?? eDirections.Forward);
        }

        /// <summary>The decoder's speed after it changed, passed on for this locomotive.</summary>
        public event EventHandler<DecoderSpeedChangedEventArgs> AfterSpeedChanged;
        private void Decoder_AfterSpeedChanged(object sender, DecoderSpeedChangedEventArgs e)
        {
            AfterSpeedChanged?.Invoke(this, e);
        }

        protected override void OnDecoderSpeedRequested(DecoderSpeedChangedEventArgs e)
        {
            OnSetSpeed(new LocomotiveSpeedChangedEventArgs(this, e.NewValue));
        }

        public event EventHandler<LocomotiveSpeedChangedEventArgs> SetSpeed;
        protected virtual void OnSetSpeed(LocomotiveSpeedChangedEventArgs e)
        {
            SetSpeed?.Invoke(this, e);
        }
    }
}
