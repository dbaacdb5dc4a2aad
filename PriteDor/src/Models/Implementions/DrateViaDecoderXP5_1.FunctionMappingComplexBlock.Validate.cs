/*
 * Rebuilds one decoder function-mapping entry from its key presses (Ons, Offs) and its physical,
 * logical and sound outputs. Loco outputs A1–A7 and train bus outputs and schemes are handled by
 * separate mapping lines on the loco processor and the train bus, and these lines are rebuilt
 * first. The remaining outputs then decide whether a complex block is needed. If it is, the code
 * picks one of five layouts, AuxShort, AuxLong, SoundShort, SoundLong or AuxSound, and binds
 * information, key, aux and sound variables to one or two decoder slots. Every path ends by
 * setting DirectionCv, OnsCv and OutsCv, and the lines' key variables always come before the
 * block's own in OnsCv.
 */
using BrilaTor.Enums;
using PriteDor.Interfaces.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using static PriteDor.Models.Implementions.SolderaLocoProcessor;
namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1
    {
        public partial class SmartDecoderXP5_1FunctionMappingComplexBlock : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            #region common

            /// <summary>
            /// The order of steps matters: the loco and train bus lines are rebuilt before a layout
            /// is chosen, because the no-block case and every layout branch read LocoMappingLines
            /// and TrainBusMappingLines to build OnsCv.
            /// </summary>
            private void Validate()
            {
		        // count actual Key-Press
                int iCountOnOff = Ons.Count + Offs.Count;
                // count actual outputs physical
                List<eConnectorName> lstRelevantOutsPhysical = new List<eConnectorName>(OutsPhysical);
                // List.Remove drops only the first match and does nothing when the value is
                // absent, so outputs that were never chosen need no check. Loco A1–A7 and train
                // bus A9–A13 are served by their own lines below, so on their own they never make
                // the block needed.
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.LocoA1);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.LocoA2);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.LocoA3);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.LocoA4);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.LocoA5);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.LocoA6);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.LocoA7);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.TrainBusA9);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.TrainBusA10);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.TrainBusA11);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.TrainBusA12);
                lstRelevantOutsPhysical.Remove(eConnectorPhysical.TrainBusA13);

                // count actual outputs logical
                List<eConnectorName> lstRelevantOutsLogical = new List<eConnectorName>(OutsLogical);
                // Train bus schemes 1 to 16 are removed from the copied logical outputs in the
                // same way, so a scheme alone does not count as an aux-relevant output.
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme1);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme2);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme3);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme4);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme5);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme6);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme7);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme8);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme9);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme10);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme11);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme12);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme13);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme14);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme15);
                lstRelevantOutsLogical.Remove(eConnectorLogical.TrainBusScheme16);

                // Set when any extended IO or AUX output is chosen. These outputs make the block
                // needed but are not counted as aux-relevant. An entry whose only remaining
                // outputs are these fails every aux and sound test below and falls through to the
                // AuxSound layout.
                bool bHasOut8 = false;

                foreach (eConnectorName eCurrentLogicalOut in new eConnectorName[] { eConnectorPhysical.ExtendedIO1, eConnectorPhysical.ExtendedIO2, eConnectorPhysical.ExtendedIO3, 
                    eConnectorPhysical.ExtendedAUX1, eConnectorPhysical.ExtendedAUX2, eConnectorPhysical.ExtendedAUX3, eConnectorPhysical.ExtendedAUX4, eConnectorPhysical.ExtendedAUX5 })
                {
                    // Each extended output is removed whether or not it was found, so after the
                    // loop the physical copy holds only plain outputs.
                    if (lstRelevantOutsPhysical.Contains(eCurrentLogicalOut))
                    {
                        bHasOut8 = true;
                    }

                    lstRelevantOutsPhysical.Remove(eCurrentLogicalOut);
                }

                // True when any physical output remains after the loco, train bus and extended
                // outputs are removed, or any logical output remains after the schemes are
                // removed.
                bool bHasAuxRelevantOuts = ((lstRelevantOutsPhysical.Count + lstRelevantOutsLogical.Count) > 0);

                // Sound outputs are not filtered; any one of them counts.
                bool bHasSoundRelevantOuts = (OutsSound.Count > 0);

                // The lines are also rebuilt when they exist but are no longer wanted, so the loop
                // below empties the list and no old line is left for an output this entry has
                // dropped.
                if (UseLocoMappingLines() || LocoMappingLines.Count > 0)
                {
                    while (LocoMappingLines.Count > 0)
                    {
                        // Each old line gets its own Remove call before it leaves the list. Lines
                        // are then created again only for loco outputs still in OutsPhysical.
                        LocoMappingLines[0].Remove();
                        LocoMappingLines.RemoveAt(0);
                    }

                    foreach (eConnectorName eCurrentLocoProcOut in new eConnectorName[] { eConnectorPhysical.LocoA1,  eConnectorPhysical.LocoA2, eConnectorPhysical.LocoA3, 
                        eConnectorPhysical.LocoA4, eConnectorPhysical.LocoA5, eConnectorPhysical.LocoA6, eConnectorPhysical.LocoA7 })
                    {
                        // The check uses OutsPhysical itself, because the filtered copy no longer
                        // holds A1–A7.
                        if (OutsPhysical.Contains(eCurrentLocoProcOut))
                        {
                            // One line is made per chosen loco output. For example, with A1 and A3
                            // chosen the list ends with two lines, fetched from the loco processor
                            // in A1 to A7 order.
                            IFunctionMapping locoProcFunctionMapping = Decoder.LocoProcessor.GetFunctionMappingForConnector(eCurrentLocoProcOut);
                            locoProcFunctionMapping.Remove();

                            // Loco lines receive this entry's Ons, Offs and Direction. The train
                            // bus lines below receive Ons only.
                            for (int i = 0; i < Ons.Count; i++)
                            {
                                locoProcFunctionMapping.Ons.Add(Ons[i]);
                            }

                            for (int i = 0; i < Offs.Count; i++)
                            {
                                locoProcFunctionMapping.Offs.Add(Offs[i]);
                            }

                            locoProcFunctionMapping.Direction = Direction;

                            // The list holds the loco processor's own mapping type, so the
                            // returned IFunctionMapping is cast to it.
                            LocoMappingLines.Add((SolderaLocoProcessorFunctionMapping)locoProcFunctionMapping);
                        }
                    }
                }

                // Train bus lines are rebuilt the same way, on the train bus the old lines belong
                // to: an entry gets its train bus outputs only together with their lines
                // (AddTrainBusMapping).
                if (UseTrainBusMappingLines() || TrainBusMappingLines.Count > 0)
                {
                    // The train bus is read from the first old line before the list is emptied.
                    // With no old lines it stays null, and then no train bus line is added even
                    // when UseTrainBusMappingLines() is true.
                    SolderaTrainBus trainBus = TrainBusMappingLines.Count > 0 ? TrainBusMappingLines[0].Decoder : null;
                    while (TrainBusMappingLines.Count > 0)
                    {
                        TrainBusMappingLines[0].Remove();
                        TrainBusMappingLines.RemoveAt(0);
                    }

                    // The train bus has a line for each of its outputs and schemes, and none for
                    // any other output.
                    foreach (eConnectorName eCurrentTrainBusOut in OutsPhysical.Concat(OutsLogical))
                    {
                        // With a null trainBus the null-conditional call yields null, and the type
                        // pattern fails, so the output is skipped. Outputs the train bus has no
                        // line for are skipped the same way.
                        if (trainBus?.GetFunctionMappingForConnector(eCurrentTrainBusOut) is SolderaTrainBus.SolderaTrainBusFunctionMapping trainBusFunctionMapping)
                        {
                            trainBusFunctionMapping.Remove();
                            for (int i = 0; i < Ons.Count; i++)
                            {
                                trainBusFunctionMapping.Ons.Add(Ons[i]);
                            }

                            // The line keeps its key in its own variable, which Ons alone does
                            // not set.
                            trainBusFunctionMapping.SetFunctionKeyConfigurationVariable();

                            // Lines are added in output order, physical outputs first, then
                            // logical outputs.
                            TrainBusMappingLines.Add(trainBusFunctionMapping);
                        }
                    }
                }

                // Loco and train bus outputs were removed before this test, so an entry that has
                // only those outputs frees its slots here. The slot references, DirectionCv and
                // OutsCv are cleared, but OnsCv still lists the key variables of any remaining
                // lines.
                if (!bHasOut8 && !bHasAuxRelevantOuts && !bHasSoundRelevantOuts)
                {
                    // function mapping complex block is not needed -> delete it
                    FunctionMappingSlot1 = null;
                    FunctionMappingSlot2 = null;
                    DirectionCv = null;

                    // With no lines at all, OnsCv becomes null rather than an empty array.
                    if (LocoMappingLines.Count > 0 || TrainBusMappingLines.Count > 0)
                    {
                        List<ConfigurationVariable> bufferOut = new List<ConfigurationVariable>();

                        for (int i = 0; i < LocoMappingLines.Count; i++)
                        {
                            bufferOut.AddRange(LocoMappingLines[i].OnsCv);
                        }

                        for (int i = 0; i < TrainBusMappingLines.Count; i++)
                        {
                            bufferOut.AddRange(TrainBusMappingLines[i].OnsCv);
                        }

                        OnsCv = bufferOut.ToArray();
                    }
                    else
                    {
                        OnsCv = null;
                    }

                    OutsCv = null;
                }
                else
                {
                    // function mapping complex block is needed -> ensure correct type and parameters

                    if (iCountOnOff < 4)
                    {
                        // AuxShort needs aux-relevant outputs, no sound, and fewer than 4 key
                        // presses; otherwise the checks below take over. An existing Slot1 is
                        // kept, even one that was paired in a long layout, and the second slot is
                        // dropped.
                        if (bHasAuxRelevantOuts && !bHasSoundRelevantOuts)
                        {
                            if (FunctionMappingSlot1 == null)
                            {
                                // Only a single slot is requested here. The two-slot layouts below
                                // pass true and then take the next index as the second slot.
                                FunctionMappingSlot1 = Decoder.GetUnusedFunctionMappingSlot(false);
                            }
                            FunctionMappingSlot2 = null;
                            BlockType = eFunctionMappingComplexBlockType.AuxShort;

                            // AuxShort slot layout: CV0 holds information, CV1–CV3 hold the three
                            // key variables, and CV4–CV7 hold the four aux variables. The eight
                            // unused key positions are passed as null.
                            SetInformationConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0);
                            SetFunctionKeysConfigurationVariables(FunctionMappingSlot1.ConfigurationVariable1, FunctionMappingSlot1.ConfigurationVariable2,
                                FunctionMappingSlot1.ConfigurationVariable3, null, null, null, null, 
                                null, null, null, null);
                            SetAuxConfigurationVariables(FunctionMappingSlot1.ConfigurationVariable4, FunctionMappingSlot1.ConfigurationVariable5, 
                                FunctionMappingSlot1.ConfigurationVariable6, FunctionMappingSlot1.ConfigurationVariable7);

                            // Direction shares CV0 with the information variable in every layout.
                            DirectionCv = new ConfigurationVariable[] { new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0, true) };
                            
                            // OnsCv lists line variables first and the block's own keys last.
                            // Example: with one loco line, OnsCv is that line's OnsCv followed by
                            // CV1, CV2 and CV3 of Slot1.
                            List<ConfigurationVariable> tmpOnsCv = new List<ConfigurationVariable>();
                            for (int i = 0; i < LocoMappingLines.Count; i++)
                            {
                                tmpOnsCv.AddRange(LocoMappingLines[i].OnsCv);
                            }
                            for (int i = 0; i < TrainBusMappingLines.Count; i++)
                            {
                                tmpOnsCv.AddRange(TrainBusMappingLines[i].OnsCv);
                            }
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable1, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable2, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable3, true));
                            OnsCv = tmpOnsCv.ToArray();

                            List<ConfigurationVariable> tmpOutsCv = new List<ConfigurationVariable>();
                            tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable4, true));
                            tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable5, true));
                            tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable6, true));
                            tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable7, true));
                            // OutsCv has exactly the four aux variables, in the same order they
                            // were passed to SetAuxConfigurationVariables.
                            OutsCv = tmpOutsCv.ToArray();

                            return;
                        }
                    }

                    // This branch is reached with aux outputs, no sound, and 4 or more key
                    // presses, so the short form was skipped.
                    if (bHasAuxRelevantOuts && !bHasSoundRelevantOuts)
                    {
                        // Long layouts need two adjacent slots, with the second always at the
                        // first slot's Index + 1. With no first slot, a new pair is taken. With a
                        // first slot but no second, its neighbour is adopted when it is free. When
                        // both are already set, they are kept as they are.
                        if (FunctionMappingSlot1 == null)
                        {
                            FunctionMappingSlot1 = Decoder.GetUnusedFunctionMappingSlot(true);
                            FunctionMappingSlot2 = Decoder.GetFunctionMappingSlot((byte)(FunctionMappingSlot1.Index + 1));
                        }
                        else if (FunctionMappingSlot2 == null)
                        {
                            SmartDecoderXP5_1FunctionMappingSlot tmpFmSlot2 = Decoder.GetFunctionMappingSlot((byte)(FunctionMappingSlot1.Index + 1));
                            // If the neighbour of the current first slot is taken, the pair moves:
                            // both slots are replaced by a fresh pair, and the old Slot1 reference
                            // is dropped.
                            if (!tmpFmSlot2.IsUsed)
                            {
                                FunctionMappingSlot2 = tmpFmSlot2;
                            }
                            else
                            {
                                FunctionMappingSlot1 = Decoder.GetUnusedFunctionMappingSlot(true);
                                FunctionMappingSlot2 = Decoder.GetFunctionMappingSlot((byte)(FunctionMappingSlot1.Index + 1));
                            }
                        }
                        BlockType = eFunctionMappingComplexBlockType.AuxLong;

                        SetInformationConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0);
                        // AuxLong offers eleven key variables, CV1–CV7 of Slot1 followed by
                        // CV0–CV3 of Slot2. The four aux variables sit in CV4–CV7 of Slot2.
                        SetFunctionKeysConfigurationVariables(FunctionMappingSlot1.ConfigurationVariable1, FunctionMappingSlot1.ConfigurationVariable2, 
                            FunctionMappingSlot1.ConfigurationVariable3, FunctionMappingSlot1.ConfigurationVariable4, FunctionMappingSlot1.ConfigurationVariable5, FunctionMappingSlot1.ConfigurationVariable6, FunctionMappingSlot1.ConfigurationVariable7, 
                            FunctionMappingSlot2.ConfigurationVariable0, FunctionMappingSlot2.ConfigurationVariable1, FunctionMappingSlot2.ConfigurationVariable2, FunctionMappingSlot2.ConfigurationVariable3);
                        SetAuxConfigurationVariables(FunctionMappingSlot2.ConfigurationVariable4, 
                            FunctionMappingSlot2.ConfigurationVariable5, FunctionMappingSlot2.ConfigurationVariable6, FunctionMappingSlot2.ConfigurationVariable7);

                        DirectionCv = new ConfigurationVariable[] { new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0, true) };

                        List<ConfigurationVariable> tmpOnsCv = new List<ConfigurationVariable>();
                        for (int i = 0; i < LocoMappingLines.Count; i++)
                        {
                            tmpOnsCv.AddRange(LocoMappingLines[i].OnsCv);
                        }
                        for (int i = 0; i < TrainBusMappingLines.Count; i++)
                        {
                            tmpOnsCv.AddRange(TrainBusMappingLines[i].OnsCv);
                        }
                        // The block's own key entries follow the same eleven variables, in the
                        // same order as passed to SetFunctionKeysConfigurationVariables.
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable1, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable2, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable3, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable4, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable5, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable6, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable7, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable0, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable1, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable2, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable3, true));
                        OnsCv = tmpOnsCv.ToArray();

                        List<ConfigurationVariable> tmpOutsCv = new List<ConfigurationVariable>();
                        // OutsCv lists the four aux variables of Slot2.
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable4, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable5, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable6, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable7, true));
                        OutsCv = tmpOutsCv.ToArray();

                        return;
                    }

                    // SoundShort needs sound outputs, no aux outputs, and fewer than 3 key
                    // presses. An existing Slot1 is kept and Slot2 is dropped, as in AuxShort.
                    if (iCountOnOff < 3)
                    {
                        if (!bHasAuxRelevantOuts)
                        {
                            if (bHasSoundRelevantOuts)
                            {
                                if (FunctionMappingSlot1 == null)
                                {
                                    FunctionMappingSlot1 = Decoder.GetUnusedFunctionMappingSlot(false);
                                }
                                FunctionMappingSlot2 = null;
                                BlockType = eFunctionMappingComplexBlockType.SoundShort;

                                SetInformationConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0);
                                SetFunctionKeysConfigurationVariables(FunctionMappingSlot1.ConfigurationVariable1, FunctionMappingSlot1.ConfigurationVariable2, 
                                    null, null, null, null, null, 
                                    null, null, null, null);
                                // SoundShort slot layout: CV1–CV2 hold keys, CV3–CV6 hold sound,
                                // and CV7 holds the output sound flag.
                                SetSoundConfigurationVariables(FunctionMappingSlot1.ConfigurationVariable3, FunctionMappingSlot1.ConfigurationVariable4, 
                                    FunctionMappingSlot1.ConfigurationVariable5, FunctionMappingSlot1.ConfigurationVariable6);
                                // The flag is written straight into the variable's Value, while
                                // the other variables go through the Set helpers.
                                FunctionMappingSlot1.ConfigurationVariable7.Value = OutSoundFlag;

                                DirectionCv = new ConfigurationVariable[] { new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0, true) };

                                List<ConfigurationVariable> tmpOnsCv = new List<ConfigurationVariable>();
                                for (int i = 0; i < LocoMappingLines.Count; i++)
                                {
                                    tmpOnsCv.AddRange(LocoMappingLines[i].OnsCv);
                                }
                                for (int i = 0; i < TrainBusMappingLines.Count; i++)
                                {
                                    tmpOnsCv.AddRange(TrainBusMappingLines[i].OnsCv);
                                }
                                // Only two key variables belong to the block here, after all line
                                // variables.
                                tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable1, true));
                                tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable2, true));
                                OnsCv = tmpOnsCv.ToArray();

                                List<ConfigurationVariable> tmpOutsCv = new List<ConfigurationVariable>();
                                // OutsCv has five entries: the four sound variables plus the flag
                                // variable CV7.
                                tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable3, true));
                                tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable4, true));
                                tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable5, true));
                                tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable6, true));
                                tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable7, true));
                                OutsCv = tmpOutsCv.ToArray();

                                return;
                            }
                        }
                    }

                    // SoundLong is reached with sound outputs, no aux outputs, and 3 or more key
                    // presses. It pairs slots by the same rules as AuxLong.
                    if (!bHasAuxRelevantOuts)
                    {
                        if (bHasSoundRelevantOuts)
                        {
                            if (FunctionMappingSlot1 == null)
                            {
                                FunctionMappingSlot1 = Decoder.GetUnusedFunctionMappingSlot(true);
                                FunctionMappingSlot2 = Decoder.GetFunctionMappingSlot((byte)(FunctionMappingSlot1.Index + 1));
                            }
                            else if (FunctionMappingSlot2 == null)
                            {
                                SmartDecoderXP5_1FunctionMappingSlot tmpFmSlot2 = Decoder.GetFunctionMappingSlot((byte)(FunctionMappingSlot1.Index + 1));
                                if (!tmpFmSlot2.IsUsed)
                                {
                                    FunctionMappingSlot2 = tmpFmSlot2;
                                }
                                else
                                {
                                    FunctionMappingSlot1 = Decoder.GetUnusedFunctionMappingSlot(true);
                                    FunctionMappingSlot2 = Decoder.GetFunctionMappingSlot((byte)(FunctionMappingSlot1.Index + 1));
                                }
                            }
                            BlockType = eFunctionMappingComplexBlockType.SoundLong;

                            SetInformationConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0);
                            // SoundLong offers ten key variables, CV1–CV7 of Slot1 and CV0–CV2 of
                            // Slot2, and the eleventh key position is null. Sound uses CV3–CV6 of
                            // Slot2.
                            SetFunctionKeysConfigurationVariables(FunctionMappingSlot1.ConfigurationVariable1, FunctionMappingSlot1.ConfigurationVariable2,
                                FunctionMappingSlot1.ConfigurationVariable3, FunctionMappingSlot1.ConfigurationVariable4, FunctionMappingSlot1.ConfigurationVariable5, FunctionMappingSlot1.ConfigurationVariable6, FunctionMappingSlot1.ConfigurationVariable7,
                                FunctionMappingSlot2.ConfigurationVariable0, FunctionMappingSlot2.ConfigurationVariable1, FunctionMappingSlot2.ConfigurationVariable2, null);
                            SetSoundConfigurationVariables(FunctionMappingSlot2.ConfigurationVariable3,
                                FunctionMappingSlot2.ConfigurationVariable4, FunctionMappingSlot2.ConfigurationVariable5, FunctionMappingSlot2.ConfigurationVariable6);
                            // The flag takes the last variable of the second slot.
                            FunctionMappingSlot2.ConfigurationVariable7.Value = OutSoundFlag;

                            DirectionCv = new ConfigurationVariable[] { new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0, true) };

                            List<ConfigurationVariable> tmpOnsCv = new List<ConfigurationVariable>();
                            for (int i = 0; i < LocoMappingLines.Count; i++)
                            {
                                tmpOnsCv.AddRange(LocoMappingLines[i].OnsCv);
                            }
                            for (int i = 0; i < TrainBusMappingLines.Count; i++)
                            {
                                tmpOnsCv.AddRange(TrainBusMappingLines[i].OnsCv);
                            }
                            // The block's ten key variables follow the line variables, in the same
                            // order as passed to SetFunctionKeysConfigurationVariables.
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable1, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable2, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable3, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable4, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable5, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable6, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable7, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable0, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable1, true));
                            tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable2, true));
                            OnsCv = tmpOnsCv.ToArray();

                            List<ConfigurationVariable> tmpOutsCv = new List<ConfigurationVariable>();
                            // OutsCv has five entries: the four sound variables and the flag, all
                            // from Slot2.
                            tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable3, true));
                            tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable4, true));
                            tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable5, true));
                            tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable6, true));
                            tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable7, true));
                            OutsCv = tmpOutsCv.ToArray();

                            return;
                        }
                    }

                    {
                        // AuxSound is the fallback. It is reached when aux and sound outputs are
                        // both present, or when only extended outputs set bHasOut8. It pairs slots
                        // by the same rules as the other long layouts.
                        if (FunctionMappingSlot1 == null)
                        {
                            FunctionMappingSlot1 = Decoder.GetUnusedFunctionMappingSlot(true);
                            FunctionMappingSlot2 = Decoder.GetFunctionMappingSlot((byte)(FunctionMappingSlot1.Index + 1));
                        }
                        else if (FunctionMappingSlot2 == null)
                        {
                            SmartDecoderXP5_1FunctionMappingSlot tmpFmSlot2 = Decoder.GetFunctionMappingSlot((byte)(FunctionMappingSlot1.Index + 1));
                            if (!tmpFmSlot2.IsUsed)
                            {
                                FunctionMappingSlot2 = tmpFmSlot2;
                            }
                            else
                            {
                                FunctionMappingSlot1 = Decoder.GetUnusedFunctionMappingSlot(true);
                                FunctionMappingSlot2 = Decoder.GetFunctionMappingSlot((byte)(FunctionMappingSlot1.Index + 1));
                            }
                        }
                        BlockType = eFunctionMappingComplexBlockType.AuxSound;

                        SetInformationConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0);
                        // AuxSound offers six key variables, CV1–CV6 of Slot1. The aux variables
                        // span both slots: CV7 of Slot1 and then CV0–CV2 of Slot2.
                        SetFunctionKeysConfigurationVariables(FunctionMappingSlot1.ConfigurationVariable1, FunctionMappingSlot1.ConfigurationVariable2, 
                            FunctionMappingSlot1.ConfigurationVariable3, FunctionMappingSlot1.ConfigurationVariable4, FunctionMappingSlot1.ConfigurationVariable5, FunctionMappingSlot1.ConfigurationVariable6, 
                            null, null, null, null, null);
                        SetAuxConfigurationVariables(FunctionMappingSlot1.ConfigurationVariable7, FunctionMappingSlot2.ConfigurationVariable0, 
                            FunctionMappingSlot2.ConfigurationVariable1, FunctionMappingSlot2.ConfigurationVariable2);
                        // Sound uses CV3–CV6 of Slot2, and CV7 of Slot2 holds the output sound
                        // flag.
                        SetSoundConfigurationVariables(FunctionMappingSlot2.ConfigurationVariable3, 
                            FunctionMappingSlot2.ConfigurationVariable4, FunctionMappingSlot2.ConfigurationVariable5, FunctionMappingSlot2.ConfigurationVariable6);
                        FunctionMappingSlot2.ConfigurationVariable7.Value = OutSoundFlag;

                        DirectionCv = new ConfigurationVariable[] { new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable0, true) };

                        List<ConfigurationVariable> tmpOnsCv = new List<ConfigurationVariable>();
                        for (int i = 0; i < LocoMappingLines.Count; i++)
                        {
                            tmpOnsCv.AddRange(LocoMappingLines[i].OnsCv);
                        }
                        for (int i = 0; i < TrainBusMappingLines.Count; i++)
                        {
                            tmpOnsCv.AddRange(TrainBusMappingLines[i].OnsCv);
                        }
                        // Six key variables of Slot1 follow the line variables.
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable1, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable2, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable3, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable4, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable5, true));
                        tmpOnsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable6, true));
                        OnsCv = tmpOnsCv.ToArray();

                        List<ConfigurationVariable> tmpOutsCv = new List<ConfigurationVariable>();
                        // OutsCv has nine entries across both slots: four aux variables, four
                        // sound variables, then the flag.
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot1.ConfigurationVariable7, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable0, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable1, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable2, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable3, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable4, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable5, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable6, true));
                        tmpOutsCv.Add(new ConfigurationVariable(FunctionMappingSlot2.ConfigurationVariable7, true));
                        OutsCv = tmpOutsCv.ToArray();

                        return;
                    }
                }
            }

            #endregion
        }
    }
}
