/*
 * Groups the configuration variables of one complex function-mapping line into fixed-order arrays
 * and reports whether the line drives any output. The nested line class reads its own per-line
 * variables, from OnF0ConfigurationVariable through OutCROSSConfigurationVariable. The input side
 * is offered as four arrays: function-on, function-off, direction and driving. The output side is
 * split into a physical array of 19 entries and a logical array of 13. IsUsed tests exactly the 32
 * outputs those two arrays hold, so input settings alone never mark a line as used.
 */
using System.ComponentModel;

using Newtonsoft.Json;

using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Models.Implementions;


namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive
        : BaseDecoder,
        IDirectCurrent,
        IRailcom,
        IMfx,
        ISelectrix,
        IMM,
        IFunctionKeys,
        IFunctionKeyManipulation,
        IIntellimatic,
        IABC,
        IDC,
        IConstantBrakingDistance,
        IShuntingTango,
        IConnectors,
        IAdvancedConnectorSettings,
        IBlinkGenerator1,
        IFade,
        IEnergySavingLamp,
        INeonLight,
        IFireboxesFlicker,
        IExtendedBlinkGenerators,
        ICoupling,
        ISmokeUnit,
        IServo1,
        IServo2,
        IBaseControlTheory,
        IDynamicPeriode,
        IAnalog,
        ISX,
        IPID,
        IEngineDirectCurrent,
        ILissy,
        IFunctionMappings,
        IErrorLog,
        IDecoderDetail,
        IPowerManagement,
        INotifyPropertyChanged,
        ISimulation,
        IReset,
        IEngineSpeedRate2,
        IEngineSpeedRate3

    {
        #region Subclasses

        public partial class ZendalixIntelliDriveFunctionComplexMappingLine
        {
            #region Properties

            /// <summary>
            /// Indicator for CVs in use
            /// </summary>
            public bool IsUsed
            {
                // Tests the outputs one at a time and returns true at the first whose Value is
                // exactly 1, so later variables are not read once a match is found. For example,
                // AUX1 at 0, AUX2 at 0 and AUX3 at 1 returns true on the third test. A line whose
                // outputs all hold 0, or hold 2, returns false.
                get
                {
                    // The eight numbered AUX outputs come first; any Value other than 1, such as 2
                    // or 255, is not counted as set.
                    if (OutAUX1ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX2ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX3ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX4ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX5ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX6ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX7ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX8ConfigurationVariable.Value == 1)
                        return true;
                    // The front and rear halves of AUX0 are tested separately, so either one
                    // holding 1 is enough to mark the line as used.
                    if (OutAUX0_FRONTConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX0_REARConfigurationVariable.Value == 1)
                        return true;
                    // SUSI clock and data belong to the physical group and sit in OutsPhysicalCv
                    // right after the AUX0 front and rear pair.
                    if (OutSUSICLKConfigurationVariable.Value == 1)
                        return true;
                    if (OutSUSIDATAConfigurationVariable.Value == 1)
                        return true;
                    // From here the tests cover the logical group held by OutsLogicalCv, starting
                    // with the three ABV outputs and then Staging.
                    if (OutABV1ConfigurationVariable.Value == 1)
                        return true;
                    if (OutABV2ConfigurationVariable.Value == 1)
                        return true;
                    if (OutABV3ConfigurationVariable.Value == 1)
                        return true;
                    if (OutStagingConfigurationVariable.Value == 1)
                        return true;
                    // The _P2 outputs run from AUX0_P2 to AUX7_P2, eight in all, unlike the
                    // physical AUX range, which runs from AUX1 to AUX8 plus the separate AUX0
                    // front and rear pair.
                    if (OutAUX0_P2ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX1_P2ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX2_P2ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX3_P2ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX4_P2ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX5_P2ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX6_P2ConfigurationVariable.Value == 1)
                        return true;
                    if (OutAUX7_P2ConfigurationVariable.Value == 1)
                        return true;
                    // CROSS is the last entry of OutsLogicalCv and closes the logical group.
                    if (OutCROSSConfigurationVariable.Value == 1)
                        return true;
                    // SUSIF22 to SUSIF28 belong to the physical array but are tested last here;
                    // the order of tests does not change the result, since any single match
                    // returns true.
                    if (OutSUSIF22ConfigurationVariable.Value == 1)
                        return true;
                    if (OutSUSIF23ConfigurationVariable.Value == 1)
                        return true;
                    if (OutSUSIF24ConfigurationVariable.Value == 1)
                        return true;
                    if (OutSUSIF25ConfigurationVariable.Value == 1)
                        return true;
                    if (OutSUSIF26ConfigurationVariable.Value == 1)
                        return true;
                    if (OutSUSIF27ConfigurationVariable.Value == 1)
                        return true;
                    if (OutSUSIF28ConfigurationVariable.Value == 1)
                        return true;
                    // Reached only when none of the 32 output variables holds 1; the On, Off,
                    // Direction and Driving variables play no part, so a line with inputs set but
                    // no output set still counts as unused.
                    return false;
                }
            }

            /// <summary>
            /// Builds a new array on every read, with one entry per function key from F0 to F28, 29
            /// in all; the array position equals the function number, so index 5 wraps
            /// OnF5ConfigurationVariable.
            /// </summary>
            public ConfigurationVariable[] OnsCv
            {
                get
                {
                    // Each element is a new ConfigurationVariable built from the line's variable
                    // and true; because the array is created per call, two reads never return the
                    // same array reference, and assigning into the returned array leaves the
                    // line's own properties untouched.
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(OnF0ConfigurationVariable, true),
                        new ConfigurationVariable(OnF1ConfigurationVariable, true),
                        new ConfigurationVariable(OnF2ConfigurationVariable, true),
                        new ConfigurationVariable(OnF3ConfigurationVariable, true),
                        new ConfigurationVariable(OnF4ConfigurationVariable, true),
                        new ConfigurationVariable(OnF5ConfigurationVariable, true),
                        new ConfigurationVariable(OnF6ConfigurationVariable, true),
                        new ConfigurationVariable(OnF7ConfigurationVariable, true),
                        new ConfigurationVariable(OnF8ConfigurationVariable, true),
                        new ConfigurationVariable(OnF9ConfigurationVariable, true),
                        new ConfigurationVariable(OnF10ConfigurationVariable, true),
                        new ConfigurationVariable(OnF11ConfigurationVariable, true),
                        new ConfigurationVariable(OnF12ConfigurationVariable, true),
                        new ConfigurationVariable(OnF13ConfigurationVariable, true),
                        new ConfigurationVariable(OnF14ConfigurationVariable, true),
                        new ConfigurationVariable(OnF15ConfigurationVariable, true),
                        new ConfigurationVariable(OnF16ConfigurationVariable, true),
                        new ConfigurationVariable(OnF17ConfigurationVariable, true),
                        new ConfigurationVariable(OnF18ConfigurationVariable, true),
                        new ConfigurationVariable(OnF19ConfigurationVariable, true),
                        new ConfigurationVariable(OnF20ConfigurationVariable, true),
                        new ConfigurationVariable(OnF21ConfigurationVariable, true),
                        new ConfigurationVariable(OnF22ConfigurationVariable, true),
                        new ConfigurationVariable(OnF23ConfigurationVariable, true),
                        new ConfigurationVariable(OnF24ConfigurationVariable, true),
                        new ConfigurationVariable(OnF25ConfigurationVariable, true),
                        new ConfigurationVariable(OnF26ConfigurationVariable, true),
                        new ConfigurationVariable(OnF27ConfigurationVariable, true),
                        new ConfigurationVariable(OnF28ConfigurationVariable, true)
                    };
                }
            }
            /// <summary>
            /// Mirrors OnsCv for the off side with the same 29 positions, F0 at index 0 through F28
            /// at index 28, so an on array and an off array read together line up index by index.
            /// </summary>
            public ConfigurationVariable[] OffsCv
            {
                get
                {
                    // Like the on array, this one is rebuilt on each read, so callers that need a
                    // stable array across several uses should keep the result rather than reading
                    // the property repeatedly.
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(OffF0ConfigurationVariable, true),
                        new ConfigurationVariable(OffF1ConfigurationVariable, true),
                        new ConfigurationVariable(OffF2ConfigurationVariable, true),
                        new ConfigurationVariable(OffF3ConfigurationVariable, true),
                        new ConfigurationVariable(OffF4ConfigurationVariable, true),
                        new ConfigurationVariable(OffF5ConfigurationVariable, true),
                        new ConfigurationVariable(OffF6ConfigurationVariable, true),
                        new ConfigurationVariable(OffF7ConfigurationVariable, true),
                        new ConfigurationVariable(OffF8ConfigurationVariable, true),
                        new ConfigurationVariable(OffF9ConfigurationVariable, true),
                        new ConfigurationVariable(OffF10ConfigurationVariable, true),
                        new ConfigurationVariable(OffF11ConfigurationVariable, true),
                        new ConfigurationVariable(OffF12ConfigurationVariable, true),
                        new ConfigurationVariable(OffF13ConfigurationVariable, true),
                        new ConfigurationVariable(OffF14ConfigurationVariable, true),
                        new ConfigurationVariable(OffF15ConfigurationVariable, true),
                        new ConfigurationVariable(OffF16ConfigurationVariable, true),
                        new ConfigurationVariable(OffF17ConfigurationVariable, true),
                        new ConfigurationVariable(OffF18ConfigurationVariable, true),
                        new ConfigurationVariable(OffF19ConfigurationVariable, true),
                        new ConfigurationVariable(OffF20ConfigurationVariable, true),
                        new ConfigurationVariable(OffF21ConfigurationVariable, true),
                        new ConfigurationVariable(OffF22ConfigurationVariable, true),
                        new ConfigurationVariable(OffF23ConfigurationVariable, true),
                        new ConfigurationVariable(OffF24ConfigurationVariable, true),
                        new ConfigurationVariable(OffF25ConfigurationVariable, true),
                        new ConfigurationVariable(OffF26ConfigurationVariable, true),
                        new ConfigurationVariable(OffF27ConfigurationVariable, true),
                        new ConfigurationVariable(OffF28ConfigurationVariable, true)
                    };
                }
            }
            /// <summary>
            /// Two entries in fixed order: forward at index 0 and backward at index 1.
            /// </summary>
            public ConfigurationVariable[] DirectionCv
            {
                get
                {
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(DirectionForwardConfigurationVariable, true),
                        new ConfigurationVariable(DirectionBackwardConfigurationVariable, true),
                    };
                }
            }

            /// <summary>
            /// Two entries in fixed order: stop at index 0 and go at index 1; swapping them would
            /// change which variable a caller finds at each position.
            /// </summary>
            public ConfigurationVariable[] DrivingCv
            {
                get
                {
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(DrivingStopConfigurationVariable, true),
                        new ConfigurationVariable(DrivingGoConfigurationVariable, true),
                    };
                }
            }

            /// <summary>
            /// Holds 19 outputs: AUX1 to AUX8 at indexes 0 to 7, the AUX0 front and rear pair at 8
            /// and 9, SUSI clock and data at 10 and 11, and SUSIF22 to SUSIF28 at 12 to 18.
            /// </summary>
            public ConfigurationVariable[] OutsPhysicalCv
            {
                get
                {
                    // The order here differs from the order of tests in IsUsed, where the SUSIF
                    // entries come after CROSS; only this array's order fixes the index a caller
                    // sees.
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(OutAUX1ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX2ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX3ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX4ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX5ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX6ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX7ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX8ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX0_FRONTConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX0_REARConfigurationVariable, true),
                        new ConfigurationVariable(OutSUSICLKConfigurationVariable, true),
                        new ConfigurationVariable(OutSUSIDATAConfigurationVariable, true),
                        new ConfigurationVariable(OutSUSIF22ConfigurationVariable, true),
                        new ConfigurationVariable(OutSUSIF23ConfigurationVariable, true),
                        new ConfigurationVariable(OutSUSIF24ConfigurationVariable, true),
                        new ConfigurationVariable(OutSUSIF25ConfigurationVariable, true),
                        new ConfigurationVariable(OutSUSIF26ConfigurationVariable, true),
                        new ConfigurationVariable(OutSUSIF27ConfigurationVariable, true),
                        new ConfigurationVariable(OutSUSIF28ConfigurationVariable, true),
                    };
                }
            }
            /// <summary>
            /// Holds the remaining 13 outputs: ABV1 to ABV3 at indexes 0 to 2, Staging at 3,
            /// AUX0_P2 to AUX7_P2 at 4 to 11 and CROSS at 12. Together with OutsPhysicalCv it
            /// covers every output IsUsed tests, so an output added to either array has to be added
            /// to IsUsed as well to keep the two in step.
            /// </summary>
            public ConfigurationVariable[] OutsLogicalCv
            {
                get
                {
                    // Like the other arrays, a new one is created on each read with a fresh
                    // wrapper per entry, so the 13 positions stay fixed while the objects differ
                    // from call to call.
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(OutABV1ConfigurationVariable, true),
                        new ConfigurationVariable(OutABV2ConfigurationVariable, true),
                        new ConfigurationVariable(OutABV3ConfigurationVariable, true),
                        new ConfigurationVariable(OutStagingConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX0_P2ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX1_P2ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX2_P2ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX3_P2ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX4_P2ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX5_P2ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX6_P2ConfigurationVariable, true),
                        new ConfigurationVariable(OutAUX7_P2ConfigurationVariable, true),
                        new ConfigurationVariable(OutCROSSConfigurationVariable, true),
                    };
                }
            }
            #endregion
        }
        #endregion
    }
}
