/*
 * Holds the state of one mapping line as part of a partial class nested inside the partial
 * ZendalixIntelliDrive class: a reference back to its decoder, a byte index, and
 * ConfigurationVariable properties grouped by name prefix into four driving and direction entries,
 * On and Off entries for F0 through F28, and Out entries. Every property has a public getter and a
 * private setter, so only code inside ZendalixIntelliDriveFunctionComplexMappingLine, including
 * its other partial parts, can assign them, and outside callers can only read them. No constructor
 * or logic appears here, so each property holds its type's default value until that code assigns
 * it.
 */
using BrilaTor.Models.Decoders;

// ReSharper disable StringLiteralTypo

namespace PriteDor.Models.Implementions {
    public partial class ZendalixIntelliDrive {
        public partial class ZendalixIntelliDriveFunctionComplexMappingLine {
            /// <summary>
            /// These four properties stand apart from the numbered groups below, and nothing here
            /// links Go with Stop or Forward with Backward. Any rule that keeps a pair consistent
            /// has to live in the code that assigns them.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable DrivingGoConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable DirectionForwardConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable DrivingStopConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable DirectionBackwardConfigurationVariable { get; private set; }
            /// <summary>
            /// There are twenty-nine On properties, one for each suffix from F0 to F28 with no
            /// gaps. Because they are separate named properties rather than an array, code cannot
            /// reach them by a numeric index without a switch or reflection. Supporting a further
            /// function number means declaring a new property here.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF0ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF1ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF3ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF4ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF5ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF6ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF7ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF8ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF9ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF10ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF11ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF12ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF13ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF14ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF15ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF16ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF17ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF18ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF19ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF20ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF21ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF22ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF23ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF24ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF25ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF26ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF27ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OnF28ConfigurationVariable { get; private set; }

            /// <summary>
            /// The Off group mirrors the On group exactly, with F0 to F28 and twenty-nine entries.
            /// OffFn pairs with OnFn by suffix, so adding or removing a number in one group should
            /// be matched in the other to keep the two aligned.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF0ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF1ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF3ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF4ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF5ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF6ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF7ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF8ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF9ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF10ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF11ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF12ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF13ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF14ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF15ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF16ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF17ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF18ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF19ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF20ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF21ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF22ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF23ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF24ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF25ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF26ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF27ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OffF28ConfigurationVariable { get; private set; }

            /// <summary>
            /// The Out group has thirty-two properties, and unlike On and Off its names do not form
            /// a single numbered run. It covers AUX1 to AUX8, AUX0 split into FRONT and REAR, SUSI,
            /// ABV, Staging, a _P2 set, CROSS and SUSIF22 to SUSIF28, so no numeric loop maps onto
            /// it directly.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX1ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX3ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX4ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX5ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX6ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX7ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX8ConfigurationVariable { get; private set; }
            /// <summary>
            /// AUX0 has no plain entry in this group. It appears only as the FRONT and REAR pair
            /// here and again as AUX0_P2 further down.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX0_FRONTConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX0_REARConfigurationVariable { get; private set; }
            /// <summary>
            /// The CLK and DATA pair are the only SUSI entries without a number suffix, so they are
            /// kept apart from the numbered SUSIF entries near the end of the group.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable OutSUSICLKConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutSUSIDATAConfigurationVariable { get; private set; }
            /// <summary>
            /// There are three ABV entries, numbered 1 to 3 with no zero.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable OutABV1ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutABV2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutABV3ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutStagingConfigurationVariable { get; private set; }
            /// <summary>
            /// The _P2 set runs from AUX0 to AUX7, which gives eight entries. This differs from the
            /// main run above, which has AUX1 to AUX8 plus the split AUX0, so index n does not line
            /// up across the two sets.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX0_P2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX1_P2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX2_P2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX3_P2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX4_P2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX5_P2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX6_P2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutAUX7_P2ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutCROSSConfigurationVariable { get; private set; }
            /// <summary>
            /// There are seven SUSIF entries, from 22 to 28. They match only the top of the F0 to
            /// F28 range used by the On and Off groups, so lower function numbers have no SUSIF
            /// counterpart here.
            /// </summary>
            public BrilaTor.Models.Decoders.ConfigurationVariable OutSUSIF22ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutSUSIF23ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutSUSIF24ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutSUSIF25ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutSUSIF26ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutSUSIF27ConfigurationVariable { get; private set; }
            public BrilaTor.Models.Decoders.ConfigurationVariable OutSUSIF28ConfigurationVariable { get; private set; }

            /// <summary>
            /// A nested class in C# has no implicit reference to an instance of its containing
            /// class, so this property carries the link to the owning decoder explicitly. Because
            /// the setter is private, code outside this class cannot move a line to another
            /// decoder.
            /// </summary>
            public ZendalixIntelliDrive Decoder { get; private set; }
            /// <summary>
            /// Being a byte, the index ranges from 0 to 255, and no bounds check appears here. Its
            /// default is 0, so a line whose Index has never been assigned cannot be told apart by
            /// this value alone from the line at index 0.
            /// </summary>
            public byte Index { get; private set; }
        }
    }
}
