/*
 * Maps a decoder connector's input trigger mode onto bits 3 to 5 of its A flags configuration
 * variable, and exposes the trigger timeout held in its second A parameter byte. The
 * ConnectorInputTrigger getter decodes those bits into one of five modes. The setter clears the
 * same three bits before setting the pattern for the chosen mode, so reading back gives the mode
 * that was written. ConnectorInputTriggerCv reports the three bit variables at the address built
 * from ConfigurationVariableOffset. Trigger bits are read and written only when the connector has
 * input pull-up/pull-down; otherwise the mode reads as Timeout.
 */
using BrilaTor.Enums;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Decoders;

namespace PriteDor.Models.Implementions;

public partial class DrateViaDecoderXP5_1
{
    public partial class DrateViaDecoderXP5_1Connector : BaseDecoderConnector
    {
        /// <summary>
        /// Encoding in the A flags byte: bit 5 alone is EdgeRising, bit 4 alone is EdgeFalling,
        /// bits 4 and 5 together are EdgeRising_Falling, bit 3 alone is OnBrakeSignal, and none of
        /// them is Timeout.
        /// </summary>
        public override eConnectorInputTrigger ConnectorInputTrigger
        {
            get
            {
                if (HasConnectorInputPullUpPullDown)
                {
                    // Bit 5 is tested first, so a byte with bits 5 and 3 both set reads as an edge
                    // mode. The setter clears all three bits before setting new ones, so it never
                    // writes that mix itself.
                    if ((FlagsAConfigurationVariable.Value.GetValueOrDefault(FlagsAConfigurationVariable.DefaultValue) & 32) > 0)
                    {
                        if ((FlagsAConfigurationVariable.Value.GetValueOrDefault(FlagsAConfigurationVariable.DefaultValue) & 16) > 0)
                        {
                            return eConnectorInputTrigger.EdgeRising_Falling;
                        }

                        return eConnectorInputTrigger.EdgeRising;
                    }

                    if ((FlagsAConfigurationVariable.Value.GetValueOrDefault(FlagsAConfigurationVariable.DefaultValue) & 16) > 0)
                    {
                        return eConnectorInputTrigger.EdgeFalling;
                    }

                    if ((FlagsAConfigurationVariable.Value.GetValueOrDefault(FlagsAConfigurationVariable.DefaultValue) & 8) > 0)
                    {
                        return eConnectorInputTrigger.OnBrakeSignal;
                    }
                }

                // Also reached when the connector has no pull-up/pull-down support, whatever the
                // flags hold.
                return eConnectorInputTrigger.Timeout;
            }
            set
            {
                if (HasConnectorInputPullUpPullDown)
                {
                    if (value == eConnectorInputTrigger.EdgeRising)
                    {
                        var flags =
                            FlagsAConfigurationVariable.Value.GetValueOrDefault(
                                FlagsAConfigurationVariable.DefaultValue);
                        // Masking with 0xC7 clears bits 3, 4 and 5 and keeps the other five bits,
                        // and adding 32 then sets bit 5. Example: flags 0xFF become 0xC7 and then
                        // 0xE7.
                        FlagsAConfigurationVariable.Value = (byte) ((flags & 0xC7) + 32);
                    }
                    else if (value == eConnectorInputTrigger.EdgeFalling)
                    {
                        var flags =
                            FlagsAConfigurationVariable.Value.GetValueOrDefault(
                                FlagsAConfigurationVariable.DefaultValue);
                        FlagsAConfigurationVariable.Value = (byte) ((flags & 0xC7) + 16);
                    }
                    else if (value == eConnectorInputTrigger.EdgeRising_Falling)
                    {
                        var flags =
                            FlagsAConfigurationVariable.Value.GetValueOrDefault(
                                FlagsAConfigurationVariable.DefaultValue);
                        // Adding 48 sets bits 4 and 5 together, which the getter reads back as
                        // EdgeRising_Falling.
                        FlagsAConfigurationVariable.Value = (byte) ((flags & 0xC7) + 48);
                    }
                    else if (value == eConnectorInputTrigger.OnBrakeSignal)
                    {
                        var flags =
                            FlagsAConfigurationVariable.Value.GetValueOrDefault(
                                FlagsAConfigurationVariable.DefaultValue);
                        FlagsAConfigurationVariable.Value = (byte) ((flags & 0xC7) + 8);
                    }
                    else
                    {
                        var flags =
                            FlagsAConfigurationVariable.Value.GetValueOrDefault(
                                FlagsAConfigurationVariable.DefaultValue);
                        // Timeout, and any value not handled above, leaves all three trigger bits
                        // clear.
                        FlagsAConfigurationVariable.Value = (byte) (flags & 0xC7);
                    }
                }

                // Raised even when nothing was written because pull-up/pull-down is unsupported.
                OnPropertyChanged(nameof(ConnectorInputTrigger));
            }
        }

        /// <summary>
        /// A new array is built on every read, so changing a returned array does not affect later
        /// reads.
        /// </summary>
        public override eConnectorInputTrigger[] ConnectorInputTriggers => new eConnectorInputTrigger[5]
        {
            eConnectorInputTrigger.Timeout,
            eConnectorInputTrigger.OnBrakeSignal,
            eConnectorInputTrigger.EdgeRising,
            eConnectorInputTrigger.EdgeFalling,
            eConnectorInputTrigger.EdgeRising_Falling
        };

        public override ConfigurationVariable[] ConnectorInputTriggerCv
        {
            get
            {
                // The three entries are bits 3, 4 and 5 of one byte, the same bits the
                // ConnectorInputTrigger setter masks out with 0xC7. The high byte of
                // ConfigurationVariableOffset is passed as a byte, and its low byte is added to
                // 259. For example, an offset of 0x0102 gives 1 and 261.
                ConfigurationVariable[] array = new ConfigurationVariable[3];
                array[0] = new ConfigurationVariable(
                    Decoder.Decoder.GetConfigurationVariable(18, (byte) (ConfigurationVariableOffset >> 8),
                        (ushort) (259 + (ConfigurationVariableOffset & 0xFF)),
                        eConfigurationVariableType.Bit3, Name.ToString(), "A Flags"), true);
                array[1] = new ConfigurationVariable(
                    Decoder.Decoder.GetConfigurationVariable(18, (byte) (ConfigurationVariableOffset >> 8),
                        (ushort) (259 + (ConfigurationVariableOffset & 0xFF)),
                        eConfigurationVariableType.Bit4, Name.ToString(), "A Flags"), true);
                array[2] = new ConfigurationVariable(
                    Decoder.Decoder.GetConfigurationVariable(18, (byte) (ConfigurationVariableOffset >> 8),
                        (ushort) (259 + (ConfigurationVariableOffset & 0xFF)),
                        eConfigurationVariableType.Bit5, Name.ToString(), "A Flags"), true);
                return array;
            }
        }

        /// <summary>
        /// Only the IN1 connector has a trigger timeout, and only while it is used as a control
        /// signal.
        /// </summary>
        public override bool HasConnectorInputTriggerTimeout =>
            Name.Equals(eConnectorPhysical.IN1) && ConnectorInputUsing == eConnectorInputUsing.ControlSignal;

        public override int ConnectorInputTriggerTimeout
        {
            get { return Param2AConfigurationVariable.Value.GetValueOrDefault(Param2AConfigurationVariable.DefaultValue); }
            set
            {
                // The timeout is stored in a single byte, hence the 255 maximum below; in an
                // unchecked context larger values lose their high bits in this cast.
                Param2AConfigurationVariable.Value = (byte) value;
                OnPropertyChanged(nameof(ConnectorInputTriggerTimeout));
            }
        }

        public override int ConnectorInputTriggerTimeoutMaximum => 255;

        /// <summary>
        /// The stored byte is used as the timeout without scaling.
        /// </summary>
        public override double ConnectorInputTriggerTimeoutMultiplier => 1.0;

        public override ConfigurationVariable[] ConnectorInputTriggerTimeoutCv => new ConfigurationVariable[1]
        {
            new ConfigurationVariable(Param2AConfigurationVariable, true)
        };
    }
}
