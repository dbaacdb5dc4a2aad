/*
 * These are the collection-change handlers of the nested function-mapping class. They turn the
 * current sets of physical and logical outputs into per-output configuration-variable flags, or
 * into sound mute and volume key assignments. Each handler first asks for a mapping line to be
 * created and writes the whole output set into it. If the line then reports itself unused, it is
 * cleared and dropped, unless the change was a Reset. The co-processor variant works differently:
 * it keeps the LocoMappingLines list in step with OutsPhysical by removing lines for lost
 * connectors and filling loco-processor lines for new ones with this mapping's Ons, Offs and
 * Direction.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using PriteDor.Enums;
using PriteDor.Interfaces;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using static PriteDor.Models.Implementions.SolderaLocoProcessor;
namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Third party decoder ZendalixIntelliDrive.
    /// </summary>
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic,
        IABC, IDC, IConstantBrakingDistance, IShuntingTango, IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight,
        IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, IEngineDirectCurrent,
        ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, IPowerManagement, System.ComponentModel.INotifyPropertyChanged, ISimulation, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        #region nested types
        public partial class ZendalixIntelliDriveFunctionComplexMapping : IFunctionMapping, System.ComponentModel.INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            #region private methods
            #region Function Complex Mapping
            /// <summary>
            /// Mirrors the OutsPhysical set onto FunctionComplexMappingLine, one byte flag per
            /// physical output.
            /// </summary>
            private void OutsPhysical_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                // This must run before the null check, since it is what may supply
                // FunctionComplexMappingLine. If the line is still null afterwards, no flags are
                // written, but OutsPhysical is still notified below.
                InitNewFunctionMappingLine();

                if (FunctionComplexMappingLine != null)
                {
                    // Convert.ToByte(bool) yields 1 when the output is in the set and 0 when it is
                    // not. All nineteen flags are rewritten on every change, so the line always
                    // matches the whole set. For example, OutsPhysical = {AUX1, AUX3} gives 1 for
                    // those two and 0 for the other seventeen.
                    FunctionComplexMappingLine.OutAUX1ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX1));
                    FunctionComplexMappingLine.OutAUX2ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX2));
                    FunctionComplexMappingLine.OutAUX3ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX3));
                    FunctionComplexMappingLine.OutAUX4ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX4));
                    FunctionComplexMappingLine.OutAUX5ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX5));
                    FunctionComplexMappingLine.OutAUX6ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX6));
                    FunctionComplexMappingLine.OutAUX7ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX7));
                    FunctionComplexMappingLine.OutAUX8ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX8));
                    FunctionComplexMappingLine.OutAUX0_FRONTConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX0_FRONT));
                    FunctionComplexMappingLine.OutAUX0_REARConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.AUX0_REAR));
                    FunctionComplexMappingLine.OutSUSICLKConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.SUSICLK));
                    FunctionComplexMappingLine.OutSUSIDATAConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.SUSIDATA));
                    FunctionComplexMappingLine.OutSUSIF22ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.SUSIF22));
                    FunctionComplexMappingLine.OutSUSIF23ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.SUSIF23));
                    FunctionComplexMappingLine.OutSUSIF24ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.SUSIF24));
                    FunctionComplexMappingLine.OutSUSIF25ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.SUSIF25));
                    FunctionComplexMappingLine.OutSUSIF26ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.SUSIF26));
                    FunctionComplexMappingLine.OutSUSIF27ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.SUSIF27));
                    FunctionComplexMappingLine.OutSUSIF28ConfigurationVariable.Value = Convert.ToByte(OutsPhysical.Contains(eConnectorPhysical.SUSIF28));
                }

                // IsUsed is tested only after the flags are written, so it sees the new state. An
                // unused line is cleared and nulled, so the next change goes through
                // InitNewFunctionMappingLine again. On a Reset action the line is kept even when
                // it is unused.
                if (FunctionComplexMappingLine != null && e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset && !FunctionComplexMappingLine.IsUsed)
                {
                    FunctionComplexMappingLine.Clear();
                    FunctionComplexMappingLine = null;

                    // Bindings to OnsCv and OffsCv are refreshed because the line they depend on
                    // has just been dropped.
                    OnPropertyChanged(nameof(OnsCv));
                    OnPropertyChanged(nameof(OffsCv));
                }

                // Raised on every path, whether or not a line exists or was dropped.
                OnPropertyChanged(nameof(OutsPhysical));
            }

            /// <summary>
            /// Keeps the co-processor mapping lines in step with OutsPhysical instead of writing
            /// flags onto FunctionComplexMappingLine.
            /// </summary>
            private void OutsPhysical_CoProcessor_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                bool onsOffsChanged = false;

                // The block runs when items were added or removed. Co-processor lines for removed
                // connectors are cleaned up first, and new lines are filled only for added items.
                if (e.NewItems != null || e.OldItems != null)
                {
                    // remove locomotive processor mappings for removed connectors 
                    List<SolderaLocoProcessorFunctionMapping> removedItems = new List<SolderaLocoProcessorFunctionMapping>();
                    // A line counts as removed when its first physical output is no longer in
                    // OutsPhysical, so every line in LocoMappingLines needs at least one entry in
                    // its OutsPhysical. The break ends the scan at the first match, so at most one
                    // line is removed per event.
                    for (int lmlIndex = 0; lmlIndex < LocoMappingLines.Count; lmlIndex++)
                    {
                        if (!OutsPhysical.Contains(LocoMappingLines[lmlIndex].OutsPhysical[0]))
                        {
                            // The line is told to remove itself first; taking it out of
                            // LocoMappingLines is deferred.
                            LocoMappingLines[lmlIndex].Remove();
                            removedItems.Add(LocoMappingLines[lmlIndex]);
                            onsOffsChanged = true;
                            break;
                        }
                    }

                    // Removal happens after the scan so that LocoMappingLines is not changed while
                    // it is being walked by index.
                    for (int rii = 0; rii < removedItems.Count; rii++)
                    {
                        LocoMappingLines.Remove(removedItems[rii]);
                    }

                    if (Decoder.LocoProcessor.HasLocoProcessor && e.NewItems != null)
                    {
                        // New lines are created only for connectors named in e.NewItems, not for
                        // the whole set, so connectors that were already present are left alone.
                        foreach (eConnectorName connectorName in e.NewItems)
                        {
                            // The "as" cast gives null for a missing or differently typed mapping,
                            // and the check below skips that connector.
                            SolderaLocoProcessorFunctionMapping locoLine = Decoder.LocoProcessor.GetFunctionMappingForConnector(connectorName) as SolderaLocoProcessorFunctionMapping;

                            // add locomotive processor mappings for new connectors 
                            if (locoLine != null && !locoLine.IsUsed)
                            {
                                // Each on and off entry of this mapping is appended to the loco
                                // line's own lists. Whatever those lists already held is kept.
                                for (int onsIndex = 0; onsIndex < Ons.Count; onsIndex++)
                                {
                                    locoLine.Ons.Add(Ons[onsIndex]);
                                }

                                for (int offsIndex = 0; offsIndex < Offs.Count; offsIndex++)
                                {
                                    locoLine.Offs.Add(Offs[offsIndex]);
                                }

                                // Direction is copied before InitFromLocoMapping so that the loco
                                // line is complete when it is read back.
                                locoLine.Direction = Direction;

                                // InitFromLocoMapping raises no OnsCv/OffsCv notifications; this
                                // handler raises them itself once all connectors are handled.
                                InitFromLocoMapping(locoLine);

                                onsOffsChanged = true;
                            }
                        }
                    }
                }

                // Notified once after all connectors are handled, and only if a line was removed
                // or filled.
                if (onsOffsChanged)
                {
                    OnPropertyChanged(nameof(OnsCv));
                    OnPropertyChanged(nameof(OffsCv));
                }

                OnPropertyChanged(nameof(OutsPhysical));
            }
            #endregion Function Complex Mapping

            #region Logical Function
            /// <summary>
            /// Same pattern as the physical handler, but over the thirteen logical outputs.
            /// </summary>
            private void OutsLogical_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                InitNewFunctionMappingLine();

                if (FunctionComplexMappingLine != null)
                {
                    // Each flag is 1 when the logical output is in OutsLogical and 0 otherwise, so
                    // the line reflects the whole set after every change.
                    FunctionComplexMappingLine.OutABV1ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.ABV1));
                    FunctionComplexMappingLine.OutABV2ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.ABV2));
                    FunctionComplexMappingLine.OutABV3ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.ABV3));
                    FunctionComplexMappingLine.OutStagingConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.Staging));
                    FunctionComplexMappingLine.OutCROSSConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.CROSS));
                    FunctionComplexMappingLine.OutAUX0_P2ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.AUX0_P2));
                    FunctionComplexMappingLine.OutAUX1_P2ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.AUX1_P2));
                    FunctionComplexMappingLine.OutAUX2_P2ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.AUX2_P2));
                    FunctionComplexMappingLine.OutAUX3_P2ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.AUX3_P2));
                    FunctionComplexMappingLine.OutAUX4_P2ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.AUX4_P2));
                    FunctionComplexMappingLine.OutAUX5_P2ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.AUX5_P2));
                    FunctionComplexMappingLine.OutAUX6_P2ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.AUX6_P2));
                    FunctionComplexMappingLine.OutAUX7_P2ConfigurationVariable.Value = Convert.ToByte(OutsLogical.Contains(eConnectorLogical.AUX7_P2));
                }

                // Unlike the physical handler, dropping an unused line here raises no OnsCv or
                // OffsCv notification. As there, a Reset keeps the line.
                if (FunctionComplexMappingLine != null && e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset && !FunctionComplexMappingLine.IsUsed)
                {
                    FunctionComplexMappingLine.Clear();
                    FunctionComplexMappingLine = null;
                }

                OnPropertyChanged(nameof(OutsLogical));
            }

            /// <summary>
            /// Assigns or releases this mapping's first on-key as the sound line's mute and
            /// volume-control key, following whether Mute and VolumeControl are in OutsLogical.
            /// </summary>
            private void OutsLogical_Sound_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                InitNewSoundMappingLine();

                if (FunctionSoundMappingLine != null)
                {
                    // Ons[0] is read whenever a sound line exists, so Ons must hold at least one
                    // entry at that point.
                    if (OutsLogical.Contains(eConnectorLogical.Mute))
                    {
                        FunctionSoundMappingLine.VolumeMuteConfigurationVariable.Value = Ons[0].Number;
                    }
                    else
                    {
                        // A key is released only if this mapping owns it, with a null value
                        // compared through its default. For example, with Ons[0].Number = 5 and
                        // the mute value 5, removing Mute writes 0xFF. With the mute value 7, it
                        // is left untouched.
                        if ((FunctionSoundMappingLine.VolumeMuteConfigurationVariable.Value ?? FunctionSoundMappingLine.VolumeMuteConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.VolumeMuteConfigurationVariable.Value = 0xFF;
                        }
                    }

                    // Volume control follows the same assign-or-release rule as mute, using its
                    // own configuration variable.
                    if (OutsLogical.Contains(eConnectorLogical.VolumeControl))
                    {
                        FunctionSoundMappingLine.VolumeRegulationConfigurationVariable.Value = Ons[0].Number;
                    }
                    else
                    {
                        if ((FunctionSoundMappingLine.VolumeRegulationConfigurationVariable.Value ?? FunctionSoundMappingLine.VolumeRegulationConfigurationVariable.DefaultValue) == Ons[0].Number)
                        {
                            FunctionSoundMappingLine.VolumeRegulationConfigurationVariable.Value = 0xFF;
                        }
                    }
                }

                // An unused sound line is cleared and nulled, except on Reset. Only HasOffs is
                // notified, and this handler raises no OutsLogical notification.
                if (FunctionSoundMappingLine != null && e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset && !FunctionSoundMappingLine.IsUsed)
                {
                    FunctionSoundMappingLine.Clear();
                    FunctionSoundMappingLine = null;

                    OnPropertyChanged(nameof(HasOffs));
                }
            }
            #endregion Logical Function
            #endregion private methods
        }
        #endregion nested types
    }
}
