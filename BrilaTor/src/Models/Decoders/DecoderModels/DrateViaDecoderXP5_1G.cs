/*
 * Makes sure a decoder model carries a fixed set of auxiliary and I/O connectors on top of
 * whatever its base class has already set up. The base constructor runs first, and then each
 * connector is checked by name in turn. A connector is appended, in the Off state, only when that
 * lookup returns null. Each numbered AUX output also gets a logical partner whose name ends in
 * _P2. The extended AUX and extended IO outputs, and the two inputs IN1 and IN2, are added without
 * a partner.
 */
namespace BrilaTor.Models.Decoders.DecoderModels
{
    using Enums;
    using Abstracts;
    using DataStore;

    /// <summary>
    /// Adds no members of its own; its only behaviour is the connector setup in the constructor.
    /// </summary>
    public class DrateViaDecoderXP5_1G : DrateViaDecoderXP5_1
    {
        /// <summary>
        /// The base constructor has finished before this body runs, so GetConnectorByName sees the
        /// connectors it created. Those are kept as they are and are not added twice.
        /// configurationVariables is passed on unchanged, including when it is left at its null
        /// default.
        /// </summary>
        public DrateViaDecoderXP5_1G(iCar car, DecoderModel model, ConfigurationVariable[] configurationVariables=null) : base(car, model, configurationVariables)
        {
            // Only the physical name is checked. If AUX0_FRONT already exists, neither it nor
            // AUX0_FRONT_P2 is added, even when the logical partner is absent. If AUX0_FRONT is
            // missing, both are appended.
            if (GetConnectorByName(eConnectorPhysical.AUX0_FRONT) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX0_FRONT, eConnectorType.Output, eConnectorState.Off));
                // The logical connector is added straight after its physical one, so each new pair
                // sits next to each other in Connectors. It is always an output and starts Off,
                // the same as its physical connector.
                Connectors.Add( new Connector(eConnectorLogical.AUX0_FRONT_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX0_REAR) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX0_REAR, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX0_REAR_P2, eConnectorType.Output, eConnectorState.Off));
            }
            // AUX1 to AUX7 repeat the AUX0 pattern. A pair is added only when its physical
            // connector is absent, and each pair is checked on its own.
            if (GetConnectorByName(eConnectorPhysical.AUX1) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX1, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX1_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX2) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX2, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX2_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX3) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX3, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX3_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX4) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX4, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX4_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX5) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX5, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX5_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX6) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX6, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX6_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX7) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX7, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX7_P2, eConnectorType.Output, eConnectorState.Off));
            }
            // The extended AUX outputs have no logical partner, so at most one entry is added for
            // each.
            if (GetConnectorByName(eConnectorPhysical.ExtendedAUX1) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.ExtendedAUX1, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.ExtendedAUX2) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.ExtendedAUX2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.ExtendedAUX3) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.ExtendedAUX3, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.ExtendedAUX4) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.ExtendedAUX4, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.ExtendedAUX5) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.ExtendedAUX5, eConnectorType.Output, eConnectorState.Off));
            }
            // AUX8 and AUX9 follow the paired pattern again. Because they are checked after the
            // extended AUX outputs, any entries added for them come after those outputs in the
            // list.
            if (GetConnectorByName(eConnectorPhysical.AUX8) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX8, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX8_P2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.AUX9) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.AUX9, eConnectorType.Output, eConnectorState.Off));
                Connectors.Add( new Connector(eConnectorLogical.AUX9_P2, eConnectorType.Output, eConnectorState.Off));
            }
            // ExtendedIO2 is checked before ExtendedIO1, so if both are missing, ExtendedIO2's
            // entry comes first in Connectors. All four extended IO connectors are created as
            // outputs.
            if (GetConnectorByName(eConnectorPhysical.ExtendedIO2) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.ExtendedIO2, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.ExtendedIO1) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.ExtendedIO1, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.ExtendedIO3) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.ExtendedIO3, eConnectorType.Output, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.ExtendedIO4) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.ExtendedIO4, eConnectorType.Output, eConnectorState.Off));
            }
            // IN1 and IN2 are the only connectors created here as inputs, and both start Off. Like
            // the rest, each is added only when the name lookup returns null.
            if (GetConnectorByName(eConnectorPhysical.IN1) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.IN1, eConnectorType.Input, eConnectorState.Off));
            }
            if (GetConnectorByName(eConnectorPhysical.IN2) == null)
            {
                Connectors.Add( new Connector(eConnectorPhysical.IN2, eConnectorType.Input, eConnectorState.Off));
            }
        }
    }
}
