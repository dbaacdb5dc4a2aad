using BrilaTor.Models.Decoders;

// ReSharper disable StringLiteralTypo

namespace PriteDor.Models.Implementions {
    public partial class ZendalixIntelliDrive {
        public partial class ZendalixIntelliDriveFunctionComplexMappingLine {
            /// <summary>
            /// Driving state and direction conditions for this row. Go and stop, forward and
            /// backward are held as four separate configuration variables rather than one combined
            /// value, so each can be read or written on its own.
            /// </summary>
            public ConfigurationVariable DrivingGoConfigurationVariable { get; private set; }
            public ConfigurationVariable DirectionForwardConfigurationVariable { get; private set; }
            public ConfigurationVariable DrivingStopConfigurationVariable { get; private set; }
            public ConfigurationVariable DirectionBackwardConfigurationVariable { get; private set; }
            /// <summary>
            /// One configuration variable per function key for the "on" condition, F0 through F28,
            /// which is 29 properties. The numbering matches the Off group below, so keep the two
            /// lists parallel when a key is added or removed.
            /// </summary>
            public ConfigurationVariable OnF0ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF1ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF3ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF4ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF5ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF6ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF7ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF8ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF9ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF10ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF11ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF12ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF13ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF14ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF15ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF16ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF17ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF18ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF19ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF20ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF21ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF22ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF23ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF24ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF25ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF26ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF27ConfigurationVariable { get; private set; }
            public ConfigurationVariable OnF28ConfigurationVariable { get; private set; }

            /// <summary>
            /// The "off" counterpart of each On property, again F0 through F28. A key has both an
            /// On and an Off variable, so a row can state a condition for either state of the same
            /// key.
            /// </summary>
            public ConfigurationVariable OffF0ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF1ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF3ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF4ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF5ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF6ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF7ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF8ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF9ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF10ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF11ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF12ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF13ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF14ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF15ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF16ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF17ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF18ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF19ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF20ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF21ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF22ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF23ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF24ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF25ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF26ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF27ConfigurationVariable { get; private set; }
            public ConfigurationVariable OffF28ConfigurationVariable { get; private set; }

            /// <summary>
            /// Outputs this row switches, one configuration variable each. The list is not in
            /// numeric order: the AUX0 front and rear entries come after AUX8, and a second series
            /// with the P2 suffix follows further down. Code that walks these properties in a fixed
            /// order must follow this declared sequence rather than assume a numeric one.
            /// </summary>
            public ConfigurationVariable OutAUX1ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX3ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX4ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX5ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX6ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX7ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX8ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX0_FRONTConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX0_REARConfigurationVariable { get; private set; }
            public ConfigurationVariable OutSUSICLKConfigurationVariable { get; private set; }
            public ConfigurationVariable OutSUSIDATAConfigurationVariable { get; private set; }
            public ConfigurationVariable OutABV1ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutABV2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutABV3ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutStagingConfigurationVariable { get; private set; }
            /// <summary>
            /// Second series of AUX outputs, AUX0 through AUX7 with the P2 suffix. It sits beside,
            /// not in place of, the AUX1 to AUX8 entries above.
            /// </summary>
            public ConfigurationVariable OutAUX0_P2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX1_P2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX2_P2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX3_P2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX4_P2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX5_P2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX6_P2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutAUX7_P2ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutCROSSConfigurationVariable { get; private set; }
            /// <summary>
            /// Output entries named after function keys F22 through F28. These are separate
            /// properties from the On and Off key conditions with the same numbers above, so
            /// changing one group does not change the other.
            /// </summary>
            public ConfigurationVariable OutSUSIF22ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutSUSIF23ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutSUSIF24ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutSUSIF25ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutSUSIF26ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutSUSIF27ConfigurationVariable { get; private set; }
            public ConfigurationVariable OutSUSIF28ConfigurationVariable { get; private set; }

            /// <summary>
            /// The decoder this row belongs to. The setter is private, so only code inside this
            /// partial class can attach or change it; other files of the class may do so, but
            /// nothing outside can re-home a row.
            /// </summary>
            public ZendalixIntelliDrive Decoder { get; private set; }
            /// <summary>
            /// Row number within the decoder's complex mapping. It is a byte, so values run from 0
            /// to 255; callers that compute it from a wider integer must keep it in that range or
            /// the cast will wrap.
            /// </summary>
            public byte Index { get; private set; }
        }
    }
}
