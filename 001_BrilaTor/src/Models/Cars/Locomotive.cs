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
