/*
 * Builds one complex function mapping from a line of decoder configuration variables.
 * InitFromFunctionMappingLine first pads the owning decoder's FunctionMappings collection with
 * empty mappings until its count reaches the line's Index. It then reads each variable as its
 * Value, or as its DefaultValue when Value is null, and treats only a result of exactly 1 as set.
 * Set flags choose the driving state and the direction, add function keys F0 to F28 to the Ons and
 * Offs condition lists, and add outputs to OutsPhysical or OutsLogical. The method only appends to
 * these lists, and it only assigns driving and direction when a matching flag is set, so state
 * from before the call survives.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using System.Linq;
using System.Runtime.CompilerServices;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive:
        BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic, IABC, IDC, IConstantBrakingDistance, IShuntingTango, IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, INotifyPropertyChanged, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        #region FunctionKeys
        public partial class ZendalixIntelliDriveFunctionComplexMapping : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            #region Init
            /// <summary>
            /// Turns the line's flags into this object's state in a fixed order: padding of the
            /// decoder's mapping collection, then driving and direction, then on-conditions,
            /// off-conditions and outputs. Every flag uses the same test, (Value ?? DefaultValue)
            /// == 1. So a variable whose Value is 0 stays clear even when its default is 1, and one
            /// whose Value is null follows its default. Any value other than 1, such as 2 or 255,
            /// also counts as clear.
            /// </summary>
            public void InitFromFunctionMappingLine(ZendalixIntelliDriveFunctionComplexMappingLine line)
            {
                 // Stored first because every later read goes through FunctionComplexMappingLine
                 // rather than through the line parameter.
                 FunctionComplexMappingLine = line;
                 // Grows the decoder-wide FunctionMappings collection with empty mappings, each
                 // with no conditions, no connectors and no sound slots, until its count equals
                 // this line's Index. Example: with 2 mappings present and Index 5, three empty
                 // ones are added and the count ends at 5. With Index 2 or less, nothing is added.
                 // Existing entries are never replaced or removed here, and the new entries are
                 // not linked to this object.
                 while (Decoder.Decoder.FunctionMappings.Count < FunctionComplexMappingLine.Index)
                 {
                     //Add new one
                     Decoder.Decoder.FunctionMappings.Add(new FunctionMapping(new FunctionMapping.Condition[0], new BrilaTor.Models.Decoders.Connector[0] ,new BrilaTor.Models.Decoders.Connector[0], new iSoundSlot[0]));
                     Task.Delay(50);
                 }

                 // Go is checked before Stop, so when both flags are 1 the later Stop check wins
                 // and driving ends up false. When neither is 1, driving keeps whatever value it
                 // had before this call.
                 if ((FunctionComplexMappingLine.DrivingGoConfigurationVariable.Value ?? FunctionComplexMappingLine.DrivingGoConfigurationVariable.DefaultValue) == 1)
                 {
                     driving = true;
                 }
                 // Forward is applied before Backward in the same way, so both set to 1 leaves
                 // direction Backward. With neither set, direction stays unchanged.
                 if ((FunctionComplexMappingLine.DirectionForwardConfigurationVariable.Value ?? FunctionComplexMappingLine.DirectionForwardConfigurationVariable.DefaultValue) == 1)
                 {
                     direction = eDirections.Forward;
                 }
                 // Example: Go = 1 and Stop = 1 give driving false. Go = 1 and Stop = 0 give true.
                 // Go = 0 and Stop = 0 assign nothing.
                 if ((FunctionComplexMappingLine.DrivingStopConfigurationVariable.Value ?? FunctionComplexMappingLine.DrivingStopConfigurationVariable.DefaultValue) == 1)
                 {
                     driving = false;
                 }
                 // Example: a Backward variable with a null Value and a DefaultValue of 1 counts
                 // as set, so direction becomes Backward even if Forward was also set above.
                 if ((FunctionComplexMappingLine.DirectionBackwardConfigurationVariable.Value ?? FunctionComplexMappingLine.DirectionBackwardConfigurationVariable.DefaultValue) == 1)
                 {
                     direction = eDirections.Backward;
                 }
 
            #endregion

                #region ConditionsOn

                // Each of F0 to F28 that is flagged adds its key to Ons, in ascending key order.
                // The number passed to GetFunctionKey matches the digit in the variable's name, so
                // adding or renumbering a key means changing both together. Ons is not cleared
                // here, so its earlier contents remain.
                if ((FunctionComplexMappingLine.OnF0ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF0ConfigurationVariable.DefaultValue) == 1)
                {
                    // The list receives whatever Decoder.GetFunctionKey returns for the number,
                    // not the number itself.
                    Ons.Add(Decoder.GetFunctionKey(0));
                }
                if ((FunctionComplexMappingLine.OnF1ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF1ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(1));
                }
                if ((FunctionComplexMappingLine.OnF2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF2ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(2));
                }
                if ((FunctionComplexMappingLine.OnF3ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF3ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(3));
                }
                if ((FunctionComplexMappingLine.OnF4ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF4ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(4));
                }
                if ((FunctionComplexMappingLine.OnF5ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF5ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(5));
                }
                if ((FunctionComplexMappingLine.OnF6ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF6ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(6));
                }
                // Example: with only F0 and F7 flagged, Ons gains two entries, key 0 and then key
                // 7. F1 to F6 are read but add nothing.
                if ((FunctionComplexMappingLine.OnF7ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF7ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(7));
                }
                if ((FunctionComplexMappingLine.OnF8ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF8ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(8));
                }
                if ((FunctionComplexMappingLine.OnF9ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF9ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(9));
                }
                if ((FunctionComplexMappingLine.OnF10ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF10ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(10));
                }
                if ((FunctionComplexMappingLine.OnF11ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF11ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(11));
                }
                if ((FunctionComplexMappingLine.OnF12ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF12ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(12));
                }
                if ((FunctionComplexMappingLine.OnF13ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF13ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(13));
                }
                if ((FunctionComplexMappingLine.OnF14ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF14ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(14));
                }
                if ((FunctionComplexMappingLine.OnF15ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF15ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(15));
                }
                if ((FunctionComplexMappingLine.OnF16ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF16ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(16));
                }
                if ((FunctionComplexMappingLine.OnF17ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF17ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(17));
                }
                if ((FunctionComplexMappingLine.OnF18ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF18ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(18));
                }
                if ((FunctionComplexMappingLine.OnF19ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF19ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(19));
                }
                if ((FunctionComplexMappingLine.OnF20ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF20ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(20));
                }
                if ((FunctionComplexMappingLine.OnF21ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF21ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(21));
                }
                if ((FunctionComplexMappingLine.OnF22ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF22ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(22));
                }
                if ((FunctionComplexMappingLine.OnF23ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF23ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(23));
                }
                if ((FunctionComplexMappingLine.OnF24ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF24ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(24));
                }
                if ((FunctionComplexMappingLine.OnF25ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF25ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(25));
                }
                if ((FunctionComplexMappingLine.OnF26ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF26ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(26));
                }
                if ((FunctionComplexMappingLine.OnF27ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF27ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(27));
                }
                // F28 is the last on-condition read. Keys above 28 have no variable on the line,
                // so this method never adds them to Ons.
                if ((FunctionComplexMappingLine.OnF28ConfigurationVariable.Value ?? FunctionComplexMappingLine.OnF28ConfigurationVariable.DefaultValue) == 1)
                {
                    Ons.Add(Decoder.GetFunctionKey(28));
                }


                #endregion

                #region ConditionsOff

                // Off-conditions follow the on-conditions exactly: the same key range F0 to F28,
                // the same test and the same GetFunctionKey lookup, but the results go to Offs.
                // The two blocks are checked independently, so a key flagged in both its On and
                // Off variables ends up in both lists.
                if ((FunctionComplexMappingLine.OffF0ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF0ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(0));
                }
                if ((FunctionComplexMappingLine.OffF1ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF1ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(1));
                }
                if ((FunctionComplexMappingLine.OffF2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF2ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(2));
                }
                // Example: F3 flagged in both OnF3 and OffF3 puts key 3 into Ons above and into
                // Offs here.
                if ((FunctionComplexMappingLine.OffF3ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF3ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(3));
                }
                if ((FunctionComplexMappingLine.OffF4ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF4ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(4));
                }
                if ((FunctionComplexMappingLine.OffF5ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF5ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(5));
                }
                if ((FunctionComplexMappingLine.OffF6ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF6ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(6));
                }
                if ((FunctionComplexMappingLine.OffF7ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF7ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(7));
                }
                if ((FunctionComplexMappingLine.OffF8ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF8ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(8));
                }
                if ((FunctionComplexMappingLine.OffF9ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF9ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(9));
                }
                if ((FunctionComplexMappingLine.OffF10ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF10ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(10));
                }
                if ((FunctionComplexMappingLine.OffF11ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF11ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(11));
                }
                if ((FunctionComplexMappingLine.OffF12ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF12ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(12));
                }
                if ((FunctionComplexMappingLine.OffF13ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF13ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(13));
                }
                if ((FunctionComplexMappingLine.OffF14ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF14ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(14));
                }
                if ((FunctionComplexMappingLine.OffF15ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF15ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(15));
                }
                if ((FunctionComplexMappingLine.OffF16ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF16ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(16));
                }
                if ((FunctionComplexMappingLine.OffF17ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF17ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(17));
                }
                if ((FunctionComplexMappingLine.OffF18ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF18ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(18));
                }
                if ((FunctionComplexMappingLine.OffF19ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF19ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(19));
                }
                if ((FunctionComplexMappingLine.OffF20ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF20ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(20));
                }
                if ((FunctionComplexMappingLine.OffF21ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF21ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(21));
                }
                if ((FunctionComplexMappingLine.OffF22ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF22ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(22));
                }
                if ((FunctionComplexMappingLine.OffF23ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF23ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(23));
                }
                if ((FunctionComplexMappingLine.OffF24ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF24ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(24));
                }
                if ((FunctionComplexMappingLine.OffF25ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF25ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(25));
                }
                if ((FunctionComplexMappingLine.OffF26ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF26ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(26));
                }
                if ((FunctionComplexMappingLine.OffF27ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF27ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(27));
                }
                // Last off-condition. As with Ons, keys above 28 cannot reach Offs through this
                // method.
                if ((FunctionComplexMappingLine.OffF28ConfigurationVariable.Value ?? FunctionComplexMappingLine.OffF28ConfigurationVariable.DefaultValue) == 1)
                {
                    Offs.Add(Decoder.GetFunctionKey(28));
                }

                #endregion
                
                #region Connectors to power housings

                // Each output flag goes to one of two lists according to its enum type. AUX1 to
                // AUX8, AUX0_FRONT, AUX0_REAR, SUSICLK, SUSIDATA and SUSIF22 to SUSIF28 go to
                // OutsPhysical as eConnectorPhysical values. ABV1 to ABV3, Staging, CROSS and
                // AUX0_P2 to AUX7_P2 go to OutsLogical as eConnectorLogical values. Moving a flag
                // to the other list also means changing the enum value it adds.
                if ((FunctionComplexMappingLine.OutAUX1ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX1ConfigurationVariable.DefaultValue) == 1)
                {
                    // AUX1 to AUX8 are checked in ascending order before the AUX0 pair, so
                    // AUX0_FRONT and AUX0_REAR come after AUX8 in OutsPhysical.
                    OutsPhysical.Add(eConnectorPhysical.AUX1);
                }
                if ((FunctionComplexMappingLine.OutAUX2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.AUX2);
                }
                if ((FunctionComplexMappingLine.OutAUX3ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX3ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.AUX3);
                }
                if ((FunctionComplexMappingLine.OutAUX4ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX4ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.AUX4);
                }
                if ((FunctionComplexMappingLine.OutAUX5ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX5ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.AUX5);
                }
                if ((FunctionComplexMappingLine.OutAUX6ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX6ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.AUX6);
                }
                if ((FunctionComplexMappingLine.OutAUX7ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX7ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.AUX7);
                }
                if ((FunctionComplexMappingLine.OutAUX8ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX8ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.AUX8);
                }
                // AUX0 has separate front and rear flags, each adding its own physical value, so
                // either one, both or neither may be added.
                if ((FunctionComplexMappingLine.OutAUX0_FRONTConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX0_FRONTConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.AUX0_FRONT);
                }
                if ((FunctionComplexMappingLine.OutAUX0_REARConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX0_REARConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.AUX0_REAR);
                }
                // SUSICLK and SUSIDATA are independent flags, and each adds its own
                // eConnectorPhysical value.
                if ((FunctionComplexMappingLine.OutSUSICLKConfigurationVariable.Value ?? FunctionComplexMappingLine.OutSUSICLKConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.SUSICLK);
                }
                if ((FunctionComplexMappingLine.OutSUSIDATAConfigurationVariable.Value ?? FunctionComplexMappingLine.OutSUSIDATAConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.SUSIDATA);
                }
                // From here the target switches to OutsLogical. OutsPhysical resumes at SUSIF22
                // further down, so its final order is AUX1 to AUX8, AUX0_FRONT, AUX0_REAR,
                // SUSICLK, SUSIDATA, then SUSIF22 to SUSIF28.
                if ((FunctionComplexMappingLine.OutABV1ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutABV1ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.ABV1);
                }
                if ((FunctionComplexMappingLine.OutABV2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutABV2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.ABV2);
                }
                if ((FunctionComplexMappingLine.OutABV3ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutABV3ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.ABV3);
                }
                if ((FunctionComplexMappingLine.OutStagingConfigurationVariable.Value ?? FunctionComplexMappingLine.OutStagingConfigurationVariable.DefaultValue) == 1)
                {
                    // Staging and CROSS land in OutsLogical between ABV3 and AUX0_P2, following
                    // the order of the checks.
                    OutsLogical.Add(eConnectorLogical.Staging);
                }
                if ((FunctionComplexMappingLine.OutCROSSConfigurationVariable.Value ?? FunctionComplexMappingLine.OutCROSSConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.CROSS);
                }
                // The _P2 group covers eight logical outputs, AUX0_P2 to AUX7_P2, added in
                // ascending number after the ABV, Staging and CROSS entries.
                if ((FunctionComplexMappingLine.OutAUX0_P2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX0_P2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.AUX0_P2);
                }
                if ((FunctionComplexMappingLine.OutAUX1_P2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX1_P2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.AUX1_P2);
                }
                if ((FunctionComplexMappingLine.OutAUX2_P2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX2_P2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.AUX2_P2);
                }
                if ((FunctionComplexMappingLine.OutAUX3_P2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX3_P2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.AUX3_P2);
                }
                if ((FunctionComplexMappingLine.OutAUX4_P2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX4_P2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.AUX4_P2);
                }
                if ((FunctionComplexMappingLine.OutAUX5_P2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX5_P2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.AUX5_P2);
                }
                if ((FunctionComplexMappingLine.OutAUX6_P2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX6_P2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.AUX6_P2);
                }
                if ((FunctionComplexMappingLine.OutAUX7_P2ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutAUX7_P2ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsLogical.Add(eConnectorLogical.AUX7_P2);
                }
                // SUSIF22 to SUSIF28 go back to OutsPhysical even though they come after the
                // logical group. Example: on an empty list with only SUSIF22 and AUX1 flagged,
                // OutsPhysical gets AUX1 first and SUSIF22 second.
                if ((FunctionComplexMappingLine.OutSUSIF22ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutSUSIF22ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.SUSIF22);
                }
                if ((FunctionComplexMappingLine.OutSUSIF23ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutSUSIF23ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.SUSIF23);
                }
                if ((FunctionComplexMappingLine.OutSUSIF24ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutSUSIF24ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.SUSIF24);
                }
                if ((FunctionComplexMappingLine.OutSUSIF25ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutSUSIF25ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.SUSIF25);
                }
                if ((FunctionComplexMappingLine.OutSUSIF26ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutSUSIF26ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.SUSIF26);
                }
                if ((FunctionComplexMappingLine.OutSUSIF27ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutSUSIF27ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.SUSIF27);
                }
                // Last output flag. Like the key lists, OutsPhysical and OutsLogical are only
                // appended to and never cleared, so a line with no output flags set leaves both as
                // they were.
                if ((FunctionComplexMappingLine.OutSUSIF28ConfigurationVariable.Value ?? FunctionComplexMappingLine.OutSUSIF28ConfigurationVariable.DefaultValue) == 1)
                {
                    OutsPhysical.Add(eConnectorPhysical.SUSIF28);
                }
                #endregion
            }
        }
        #endregion
    }
}
