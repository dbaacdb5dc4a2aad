/*
 * Describes a decoder model. It names itself, keeps the given decoder model and registers eleven
 * output connectors (three ABV and eight AUX lines), each starting Off. The car and optional
 * configuration variables go to the iDecoder base constructor, which runs before this body fills
 * the Connectors collection. RailCom support is reported as fixed true.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.DataStore;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace BrilaTor.Models.Decoders.DecoderModels
{
    /// <summary>
    /// This class is used to support the Zendalix IntelliDrive Decoder
    /// </summary>
    public partial class ZendalixIntelliDrive : iDecoder
    {
        private bool refreshFunctionMappingCountdown;
        private Thread refreshFunctionMappingThread;
        private CancellationTokenSource simulationToken;

        /// <summary>
        /// Storage for an available firmware
        /// </summary>
        private SoftwareVersion availableFirmware;

        /// <summary>
        /// Storage for Extended Blinkgenerator Names
        /// </summary>
        private Dictionary<byte, string> extendedBlinkGeneratorNames = new Dictionary<byte, string>();

        /// <summary>
        /// Intializes the IntelliDrive
        /// </summary>
        /// <param name="car"></param>
        /// <param name="model"></param>
        /// <param name="configurationVariables"></param>
        public ZendalixIntelliDrive(iCar car, DecoderModel model, ConfigurationVariable[] configurationVariables = null) : base(car, configurationVariables)
        {
            // Name is fixed text, while Model comes from the caller, so this one class can be
            // built for different DecoderModel values.
            Name = "Zendalix IntelliDrive";
            Model = model;

            /* Connectors */
            Connectors.Add(new Connector(Enums.eConnectorLogical.ABV1, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            // The ABV outputs are added first, so they take the first three positions in
            // Connectors.
            Connectors.Add(new Connector(Enums.eConnectorLogical.ABV2, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            Connectors.Add(new Connector(Enums.eConnectorLogical.ABV3, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            // AUX0_P2 to AUX7_P2 follow the ABV outputs; with the three ABV lines they make eleven
            // outputs, all created in the Off state.
            Connectors.Add(new Connector(Enums.eConnectorLogical.AUX0_P2, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            Connectors.Add(new Connector(Enums.eConnectorLogical.AUX1_P2, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            Connectors.Add(new Connector(Enums.eConnectorLogical.AUX2_P2, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            Connectors.Add(new Connector(Enums.eConnectorLogical.AUX3_P2, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            Connectors.Add(new Connector(Enums.eConnectorLogical.AUX4_P2, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            Connectors.Add(new Connector(Enums.eConnectorLogical.AUX5_P2, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            Connectors.Add(new Connector(Enums.eConnectorLogical.AUX6_P2, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
            Connectors.Add(new Connector(Enums.eConnectorLogical.AUX7_P2, Enums.eConnectorType.Output, Enums.eConnectorState.Off));
        }

        /// <summary>
        /// Determines wether the decoder supports railcom or not
        /// For zendalix IntelliDrive: Yes, it supports railcom
        /// </summary>
        public override bool IsSupportingRailcom
        {
            get
            {
                // The result is constant and depends on no field, so every instance reports
                // RailCom support.
                return true;
            }
            set
            {
                // Assigning to value changes only the setter's own parameter, so setting false
                // still leaves the getter returning true.
                value = true;
            }
        }
    }
}
