/*
 * Wraps the library's decoder model and keeps a typed reference to it. Whenever the decoder's
 * locomotive speed changes, it raises a change notice for SimulationSpeedCurrent. It names the PDF
 * document after the RailCom locomotive name and derives the manufacturer id from the model.
 */
using BrilaTor.EventArgs;
using BrilaTor.Interfaces;
using BrilaTor.Models.Decoders.DecoderModels;
using System;

namespace PriteDor.Models.Implementions
{
    public class DrateViaDecoder4_1 : ZendalixIntelliDrive
    {
        public new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1 Decoder { get; private set; }
        public DrateViaDecoder4_1(BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1 decoder) : base(decoder)
        {
            Decoder = decoder;

            decoder.LocomotiveSpeedChanged += (sender, e) =>
            {
                OnPropertyChanged(nameof(SimulationSpeedCurrent));
            };
        }

        internal override DecoderInformationDocument PreparePdfDocument()
        {
            var document = base.PreparePdfDocument();
            document.Name = RailComLocomotiveName;
            return document;
        }

        /// <summary>
        /// Reads the first two characters as hex and returns them as decimal text, so "2A…" gives
        /// "42". A string that is shorter or not hex throws here.
        /// </summary>
        public override string ManufacturerId => Convert.ToInt32(Decoder.Model.Manufacturer.Substring(0, 2), 16).ToString();
        public override string ManufacturerName => "SOLDERA Spielwaren GmbH, Germany";
    }
}
