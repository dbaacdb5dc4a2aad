/*
 * Builds and edits the decoder's function mappings, writes changed configuration variables to the
 * decoder, and maps analog operation settings onto configuration variables. A fixed array of 64
 * slots is created once, and InitFunctionMappings walks it, turning each slot or slot pair into a
 * complex block. It then folds in the loco processor's used mappings, joining each to the first
 * block whose Ons, Offs, Direction and Driving conditions match. The slot array and the mapping
 * list are cached in fields and built lazily; FunctionMappingSlotDefrag drops the list so the next
 * call rebuilds it from the packed slots. OnStoreChangesCommand writes on a worker thread, blocks
 * until a cancellation token is signalled, then reads back values for a CRC comparison. The analog
 * properties create their configuration variable objects on first use, cache them, and convert
 * between property values and byte or nibble contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Helpers;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Forms;

using static PriteDor.Models.Implementions.SolderaLocoProcessor;
namespace PriteDor.Models.Implementions
{
    public partial class DrateViaDecoderXP5_1 : BaseDecoder, IBaseControlTheory, IControlTheoryXP5_1,
        IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio,
        ISusi,

        IExtendedBlinkGenerators,

        ISoundDucking,
        INotifyPropertyChanged,
        ISoundNoiseGate,
        IFirmware,
        IReset,
        IDC, IABC, IHLU,
        IConstantBrakingDistance,
        IEngineSpeedRate2,
        IEngineSpeedRate3,
        ICoupling,
        IEnergySavingLamp,
        INeonLight,
        IFade,
        IServo1, IServo2, IServo3, IServo4, IServo5, IServo6,
        IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4,
        IAutoOff,
        IShuntingTango,
        IWatchdog,
        IPowerManagement,
        ISounds,
        ISoundVolumeControl,
        ILoadControl,
        IEngineDirectCurrent,
        ISoundSpeedStep,
        ISoundStageAlternativeProcessing,
        IErrorLog,
        IFunctionKeyEventTrigger1,
        IEquipments
    {
        #region Function Mapping:

        #region Properties

        /// <summary>
        /// Help method creating SmartDecoderXP5_1FunctionMappingSlot for decoder functions
        /// </summary>
        private void InitFunctionMappings()
        {
            // The list is built once and reused. In this code only FunctionMappingSlotDefrag sets
            // it back to null, which makes the next call rebuild it from the current slot layout.
            if (functionMappings != null)
            {
                return;
            }

            GetSoundslots();

            if (!this.IsComplexMappingEnabled)
            {
                // When complex mapping is off, the simple mapping is converted to the complex form
                // before any slot is read. RunSync is used because this method itself is
                // synchronous.
                AsyncHelpers.RunSync(() => { return this.ConvertSimpleMappingToComplexMapping(); });
            }

            // Creates the 64 slots if they do not exist yet; the loop below reads every one of
            // them by position.
            InitFunctionMappingSlots();

            functionMappings = new ObservableCollection<IFunctionMapping>();

            for (int counter = 0; counter < functionMappingSlots.Length; counter++)
            {
                // A slot already linked to a block (the partner of a two-slot block, or every used
                // slot when the list is rebuilt after FunctionMappingSlotDefrag) gets no block of
                // its own; the block it is linked to is listed once.
                if (functionMappingSlots[counter].ConnectedFunctionMapping != null)
                {
                    // Combined function mapping slot
                    if (!functionMappings.Contains(functionMappingSlots[counter].ConnectedFunctionMapping))
                    {
                        // Contains compares against the blocks already listed, so a block reached
                        // from two slots is added only once.
                        functionMappings.Add(functionMappingSlots[counter].ConnectedFunctionMapping);
                    }
                    continue;
                }

                // A slot with no connected block is asked to produce one.
                // InitFromFunctionMappingSlot may return null, and then the slot adds nothing to
                // the list.
                SmartDecoderXP5_1FunctionMappingComplexBlock functionMappingComplexBlock =
                    SmartDecoderXP5_1FunctionMappingComplexBlock.InitFromFunctionMappingSlot(
                        this, functionMappingSlots[counter]);

                if (functionMappingComplexBlock == null)
                {
                    continue;
                }

                // Add new SmartDecoderXP5_1FunctionMappingComplexBlock
                functionMappings.Add(functionMappingComplexBlock);

                // A block that also holds a second slot takes this slot and the next one. The
                // extra increment, together with the loop's own, skips slot counter+1 as the
                // partner. Example: a two-slot block built at slot 4 makes the next pass start at
                // slot 6.
                if (functionMappingComplexBlock.FunctionMappingSlot2 != null)
                {
                    // 2Slot
                    counter++;
                }
            }

            // Loco processor mappings are merged only after all slot blocks exist, so they can
            // join a block built from the slots.
            if (LocoProcessor.HasLocoProcessor)
            {
                IFunctionMapping[] locoMappings = LocoProcessor.GetFunctionMappings();

                for (int counter = 0; counter < locoMappings.Length; counter++)
                {
                    // Unused loco mappings are skipped. Each mapping is cast to
                    // SolderaLocoProcessorFunctionMapping, so the array must hold only that type.
                    if (!((SolderaLocoProcessorFunctionMapping) locoMappings[counter]).IsUsed)
                    {
                        continue;
                    }

                    bool added = false;

                    // Searches the list in order and attaches the loco mapping to the first block
                    // whose conditions match. Blocks added for earlier loco mappings in this loop
                    // are searched too, because Count is read on every pass.
                    for (int counter2 = 0; counter2 < functionMappings.Count; counter2++)
                    {
                        // Check match
                        if (!this.CompareFunctionMappingConditions(functionMappings[counter2], locoMappings[counter]))
                        {
                            continue;
                        }

                        ((SmartDecoderXP5_1FunctionMappingComplexBlock) functionMappings[counter2]).AddLocoMapping(
                            (SolderaLocoProcessorFunctionMapping) locoMappings[counter]);

                        // The flag tells the code after the search whether a block took the
                        // mapping; the break keeps it to one block.
                        added = true;

                        break;
                    }

                    // No block matched, so the loco mapping gets a new block of its own at the end
                    // of the list.
                    if (!added)
                    {
                        // Add new SmartDecoderXP5_1FunctionMappingComplexBlock
                        functionMappings.Add(SmartDecoderXP5_1FunctionMappingComplexBlock.InitFromLocoMapping(this,
                            (SolderaLocoProcessorFunctionMapping) locoMappings[counter]));
                    }
                }
            }
        }

        /// <summary>
        /// Help method creating SmartDecoderXP5_1FunctionMappingSlot for decoder functions
        /// </summary>
        private void InitFunctionMappingSlots()
        {
            // Slots are created once; later calls keep the existing objects and their contents.
            if (functionMappingSlots != null)
            {
                return;
            }

            // There is one slot for each index from 0 to 63, each built with this decoder and its
            // index. The array length, 64, bounds every slot loop and lookup in this part.
            functionMappingSlots = new[]
            {
                new SmartDecoderXP5_1FunctionMappingSlot(this, 0),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 1),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 2),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 3),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 4),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 5),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 6),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 7),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 8),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 9),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 10),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 11),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 12),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 13),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 14),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 15),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 16),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 17),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 18),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 19),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 20),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 21),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 22),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 23),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 24),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 25),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 26),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 27),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 28),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 29),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 30),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 31),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 32),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 33),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 34),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 35),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 36),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 37),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 38),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 39),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 40),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 41),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 42),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 43),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 44),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 45),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 46),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 47),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 48),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 49),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 50),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 51),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 52),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 53),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 54),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 55),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 56),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 57),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 58),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 59),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 60),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 61),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 62),
                new SmartDecoderXP5_1FunctionMappingSlot(this, 63)
            };
        }

        /// <summary>
        /// Help method for getting a FunctionMappingSlot
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public SmartDecoderXP5_1FunctionMappingSlot GetFunctionMappingSlot(byte index)
        {
            // Builds the slots, and with them the mapping list, on first use.
            if (functionMappingSlots == null)
            {
                // Init function mapping slots
                this.InitFunctionMappings();
            }

            try
            {
                // Index 64 to 255 lies outside the array, so the lookup throws. The exception is
                // swallowed and null is returned, so callers must handle null. Example: index 63
                // gives the last slot, index 64 gives null.
                return functionMappingSlots[index];
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Help method for getting an unused FunctionMappingSlot
        /// </summary>
        /// <param name="nextUnused"></param>
        /// <returns></returns>
        private SmartDecoderXP5_1FunctionMappingSlot GetUnusedFunctionMappingSlot(bool nextUnused)
        {
            if (functionMappingSlots == null)
            {
                // Init function mapping slots
                this.InitFunctionMappings();
            }

            // Counts the free slots the scan passes. Below, the count decides whether packing the
            // slots could still produce a match.
            int unusedCounter = 0;

            for (int counter = 0; counter < functionMappingSlots.Length; counter++)
            {
                if (functionMappingSlots[counter].IsUsed)
                {
                    continue;
                }

                unusedCounter++;

                // With nextUnused set, a free slot is returned only if the slot right after it is
                // free too, giving a pair for a two-slot block.
                if (nextUnused)
                {
                    try
                    {
                        // For slot 63 the lookup of slot 64 throws. The catch ends the scan, so
                        // the last slot never starts a pair.
                        if (functionMappingSlots[counter + 1].IsUsed)
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        break;
                    }
                }

                // Without nextUnused, the first free slot is returned at once.
                return functionMappingSlots[counter];
            }

            // No fitting slot was found. For a pair, scattered free slots become adjacent once the
            // used slots are packed to the front, so the slots are defragmented and the search
            // runs again. Example: with only slots 10 and 40 free, no pair exists; after packing,
            // slots 62 and 63 are free and the retry returns slot 62.
            if ((!nextUnused && unusedCounter > 0) || (nextUnused && unusedCounter > 1))
            {
                // Maybe useful for second slot
                this.FunctionMappingSlotDefrag();

                // Try again
                return this.GetUnusedFunctionMappingSlot(nextUnused);
            }

            // Null means no free slot at all, or, for a pair, no more than one free slot.
            return null;
        }

        /// <summary>
        /// Help method for defrag all FunctionMappingSlots
        /// </summary>
        /// <returns></returns>
        private bool FunctionMappingSlotDefrag()
        {
            // The slots are built first if they do not exist yet. The cached mapping list is then
            // dropped before any slot moves, so the next InitFunctionMappings rebuilds it from the
            // new layout.
            if (functionMappingSlots == null)
            {
                // Init function mapping slots
                this.InitFunctionMappings();
            }

            // Clear list
            functionMappings = null;

            // Each free slot takes the first used slot after it, which CloneTo frees, so the used
            // slots end up packed at the front in their order. The loop stops at the first copy
            // that fails.
            for (int counter = 0; counter < functionMappingSlots.Length; counter++)
            {
                if (functionMappingSlots[counter].IsUsed)
                {
                    continue;
                }

                for (int counter2 = counter + 1; counter2 < functionMappingSlots.Length; counter2++)
                {
                    if (!functionMappingSlots[counter2].IsUsed)
                    {
                        continue;
                    }

                    // CloneTo copies the used slot into the free one. Slots moved before a failed
                    // copy stay where they are; nothing is rolled back.
                    bool result = functionMappingSlots[counter2].CloneTo(functionMappingSlots[counter]);

                    if (!result)
                    {
                        return false;
                    }

                    // The free slot is taken now; the next one is found by the outer loop.
                    break;
                }
            }

            // True when every free slot the scan found took the next used slot after it, or when
            // no move was needed.
            return true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Method for getting all function mappings (List<IFunctionMapping>)
        /// </summary>
        /// <returns></returns>
        public override IFunctionMapping[] GetFunctionMappings()
        {
            // Init function mapping slots
            this.InitFunctionMappings();

            // Convert to IFunctionMapping
            List<IFunctionMapping> ret = functionMappings.ToList();

            // Sort
            ret.Sort();

            // The cached collection is copied to a list and sorted with the elements' default
            // comparison, so its own order stays unchanged. Elements that cannot be compared make
            // Sort throw. Callers get a new array, and changing it does not change the decoder's
            // list.
            return ret.ToArray();
        }

        /// <summary>
        /// Method for adding a new function mapping
        /// </summary>
        /// <returns></returns>
        public override IFunctionMapping AddFunctionMapping()
        {
            // A new block starts with the Direction type and null for both remaining constructor
            // arguments.
            SmartDecoderXP5_1FunctionMappingComplexBlock functionMappingComplexBlock =
                new SmartDecoderXP5_1FunctionMappingComplexBlock(this,
                    eFunctionMappingComplexBlockType.Direction, null,
                    null); // Direction as default type

            // The display name comes from the translation table under label.newFunctionMapping.
            functionMappingComplexBlock.Name = Translation.GetTranslation("label.newFunctionMapping");

            // If the list has not been built yet, the block is only returned, not added. A later
            // InitFunctionMappings builds the list from the slots and the loco processor only.
            if (functionMappings != null)
            {
                functionMappings.Add(functionMappingComplexBlock);
            }

            return functionMappingComplexBlock;
        }

        /// <summary>
        /// Method for removing a function mapping
        /// </summary>
        /// <param name="functionMapping"></param>
        public override void RemoveFunctionMapping(IFunctionMapping functionMapping)
        {
            // Init function mapping slots
            this.InitFunctionMappings();

            // Blocks are matched by Index, not by reference, and only the first block with that
            // Index is handled. No match leaves the list unchanged.
            for (int counter = 0; counter < functionMappings.Count; counter++)
            {
                if (functionMappings[counter].Index != functionMapping.Index)
                {
                    continue;
                }

                // Remove runs only when CanRemove allows it, but the block leaves the list in
                // either case.
                if (functionMappings[counter].CanRemove)
                {
                    functionMappings[counter].Remove();
                }

                functionMappings.RemoveAt(counter);

                // Done
                return;
            }
        }

        /// <summary>
        /// Method for comparing conditions.
        /// Ons, Offs, Direction and Driving.
        /// </summary>
        /// <param name="functionMapping1"></param>
        /// <param name="functionMapping2"></param>
        /// <returns></returns>
        protected bool CompareFunctionMappingConditions(IFunctionMapping functionMapping1,
            IFunctionMapping functionMapping2)
        {
            // Ons
            if ((functionMapping1.Ons != null) && (functionMapping2.Ons != null))
            {
                // Both Ons lists must exist and be equal element by element in the same order. A
                // missing Ons list on either side means no match. Example: [F1, F2] and [F2, F1]
                // do not match.
                if (!functionMapping1.Ons.GetList().SequenceEqual(functionMapping2.Ons.GetList()))
                {
                    return false;
                }
            }
            else
            {
                // No conditions
                return false;
            }

            // Offs
            if (functionMapping1.HasOffs && functionMapping2.HasOffs)
            {
                // When both sides have Offs, the lists must be equal in the same order, as with
                // Ons.
                if (!functionMapping1.Offs.GetList().SequenceEqual(functionMapping2.Offs.GetList()))
                {
                    return false;
                }
            }
            else if (functionMapping1.HasOffs || functionMapping2.HasOffs)
            {
                // When only one side has Offs, that side still matches if its list is empty.
                // Example: Ons [F3] on both sides, an empty Offs list on one side and none on the
                // other, passes this check.
                if (functionMapping1.HasOffs)
                {
                    if (functionMapping1.Offs.Count > 0)
                    {
                        return false;
                    }
                }
                else if (functionMapping2.HasOffs)
                {
                    if (functionMapping2.Offs.Count > 0)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            // Direction
            if (functionMapping1.HasDirection && functionMapping2.HasDirection)
            {
                // When both sides have a direction, the values must be equal.
                if (functionMapping1.Direction != functionMapping2.Direction)
                {
                    return false;
                }
            }
            else if (functionMapping1.HasDirection || functionMapping2.HasDirection)
            {
                // When only one side has a direction, it matches only while that direction is
                // null.
                if (functionMapping1.HasDirection)
                {
                    if (functionMapping1.Direction != null)
                    {
                        return false;
                    }
                }
                else if (functionMapping2.HasDirection)
                {
                    if (functionMapping2.Direction != null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            // Driving
            if (functionMapping1.HasDriving && functionMapping2.HasDriving)
            {
                // Driving follows the same rule as Direction: values must be equal when both sides
                // have it, and the value must be null when only one side has it.
                if (functionMapping1.Driving != functionMapping2.Driving)
                {
                    return false;
                }
            }
            else if (functionMapping1.HasDriving || functionMapping2.HasDriving)
            {
                if (functionMapping1.HasDriving)
                {
                    if (functionMapping1.Driving != null)
                    {
                        return false;
                    }
                }
                else if (functionMapping2.HasDriving)
                {
                    if (functionMapping2.Driving != null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            // Reached only when the Ons, Offs, Direction and Driving checks all passed.
            return true;
        }

        #endregion

        #region Decoder Interface

        /// <summary>
        /// Method storing changes
        /// </summary>
        public override async Task<bool> OnStoreChangesCommand()
        {
            // Writing and checking are only done through the DrateViaProgrammer. With any
            // other command station the method returns false and writes nothing.
            if (!(this.DecoderInternal.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer))
            {
                return false;
            }

            // Show waiting dialog
            ShowHudEventArgs hudEventArgs = new ShowHudEventArgs
            {
                HudType = ShowHudEventArgs.eHudType.Progress,
                Message = Translation.GetTranslation("process.writingCV")
            };

            // The HUD is shown through Device.BeginInvokeOnMainThread so the UI call runs on the
            // main thread. The same hudEventArgs object is later updated with progress and shown
            // again.
            Device.BeginInvokeOnMainThread(() => { AppConstants.MessageBox.ShowHud(hudEventArgs); });

            await Task.Delay(100);

            // Write Decoder
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // The worker thread, the error callbacks and the catch blocks all set this flag when a
            // step fails.
            bool errored = false;

            // The write runs on its own thread while this method blocks further down in WaitAny
            // until the token is cancelled. Cancelling the token is the only signal that the write
            // is over.
            new System.Threading.Thread(() =>
            {
                try
                {
                    // Write Decoder
                    this.Decoder.Write(this.Decoder.GetConfigurationVariablesToWrite(() =>
                    {
                        // The error callback passed to GetConfigurationVariablesToWrite cancels
                        // the token, which releases the wait below, and marks the run as failed.
                        cancellationTokenSource.Cancel(); // Close waiting dialog
                        errored = true;
                    }), (cancellationToken, progress, length) =>
                    {
                        // Update waiting dialog
                        hudEventArgs.Progress = (byte) (progress * 100 / length);

                        // Progress is scaled to percent by integer division and cast to byte.
                        // Example: progress 30 of length 120 gives 25. The updated HUD is then
                        // shown again on the main thread.
                        Device.BeginInvokeOnMainThread(() => { AppConstants.MessageBox.ShowHud(hudEventArgs); });
                    });

                    // Cancelling after Write returns releases the WaitAny below, so the CRC read
                    // begins only after the write has finished.
                    cancellationTokenSource.Cancel(); // Close waiting dialog
                }
                catch (HardwareInterfaceError exception)
                {
                    // Forward theError
                    AsyncHelpers.RunSync(
                        () => { return AppConstants.ShowHardwareInterfaceError(exception); },
                        0, cancellationTokenSource);

                    errored = true;
                }
                catch (Exception exception)
                {
                    // Show Error message
                    AppConstants.ShowError(Translation.GetTranslation("process.error"),
                        exception.Message);

                    errored = true;
                }
            }).Start();

            // Wait for cancellation
            WaitHandle.WaitAny(new[] {cancellationTokenSource.Token.WaitHandle});

            // Get CRC values
            AsyncHelpers.RunSync(() =>
            {
                try
                {
                    // Reads back the configuration variables picked for the CRC comparison. Each
                    // mismatch reported to the callback adds a Critical entry to the error log,
                    // with the offset and both values.
                    this.Decoder.ReadStepByStep(
                        this.Decoder.GetConfigurationVariablesToCompareCrc((offset, value, comparedValue) =>
                        {
                            // CRC compare
                            AppConstants.ErrorLog.AddMessage(
                                Translation.GetTranslation("message.cv.writeCheck"),
                                ErrorLog.ErrorLog.eLevel.Critical,
                                $"{Translation.GetTranslation("label.crc")}: {value} != {comparedValue}",
                                string.Format(Translation.GetTranslation("message.cv.writeCheckValues"), offset,
                                    value, comparedValue), null);
                        }), false);
                }
                catch (HardwareInterfaceError exception)
                {
                    // Show error
                    AsyncHelpers.RunSync(
                        () => { return AppConstants.ShowHardwareInterfaceError(exception); },
                        0, cancellationTokenSource);

                    errored = true;
                }
                catch (Exception exception)
                {
                    // Show Error message
                    AppConstants.ShowError(Translation.GetTranslation("process.error"),
                        exception.Message);

                    errored = true;
                }

                // Close waiting dialog
                Device.BeginInvokeOnMainThread(() => { AppConstants.MessageBox.HideHud(); });

                // The HUD is hidden inside this step and once more after it.
                return Task.FromResult(true);
            });

            // Close waiting dialog
            Device.BeginInvokeOnMainThread(() => { AppConstants.MessageBox.HideHud(); });

            // After a 300 ms pause the method returns true. The return value does not depend on
            // errored; failures are reported only through the error dialogs and the error log.
            await Task.Delay(300);

            return true;
        }

        #endregion

        #endregion

        #region IControlTheoryXP5_1

        #region Motor Control Theory (Basic) / No Speed Check

        /// <summary>
        /// Get-only with no initializer here, so it reads false unless a constructor or an override
        /// sets it.
        /// </summary>
        public virtual bool HasMotorControlTheoryAnalogNoSpeedCheck { get; }

        /// <summary>
        /// Propertiy for enabling or disabling Motor Control Theory (Analog/Basic) / Speed Check
        /// </summary>
        public virtual bool UseMotorControlTheoryAnalogNoSpeedCheck
        {
            // The getter always returns false. The setter stores nothing and only raises
            // PropertyChanged, so bound views read false again.
            get => false;
            set => OnPropertyChanged(nameof(this.UseMotorControlTheoryAnalogNoSpeedCheck));
        }

        /// <summary>
        /// No initializer here, so the value stays null unless a constructor or an override
        /// supplies one.
        /// </summary>
        public virtual ConfigurationVariable[] UseMotorControlTheoryAnalogNoSpeedCheckCv { get; }

        /// <summary>
        /// Empty, because this setting has no stored value to reset.
        /// </summary>
        public virtual void UseMotorControlTheoryAnalogNoSpeedFactoryReset()
        {
        }

        #endregion

        #region Motor Control Theory (Analog Operation) / Speed Check

        /// <summary>
        /// Get-only with no initializer here, so it reads false unless a constructor or an override
        /// sets it.
        /// </summary>
        public virtual bool HasDirectCurrentDirectVoltageSpeedAdjust { get; }

        /// <summary>
        /// Propertiy for setting DirectCurrentDirectVoltageSpeedAdjust
        /// </summary>
        public virtual short DirectCurrentDirectVoltageSpeedAdjust
        {
            // Reads the upper four bits of CV 100, using the default when no value is present.
            // Example: a value of 0x35 gives 3, and the default 0b00010000 gives 1.
            get => (byte) ((this.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.Value ??
                            this.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.DefaultValue) >>
                           4);
            // The setter clamps to 1 through 15 so the value fits the upper nibble: 0 becomes 1,
            // and 20 becomes 15.
            set
            {
                // 1..15
                if (value < 1)
                {
                    value = 1;
                }

                if (value > 15)
                {
                    value = 15;
                }

                // Only the upper nibble is replaced. The lower four bits of the current value, or
                // of the default, are kept. Example: current 0x35 and value 7 give 0x05 | 0x70 =
                // 0x75.
                this.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.Value =
                    (byte) (((this.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.Value ??
                              this.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable.DefaultValue)
                             & 0xF) |
                            (value << 4));

                OnPropertyChanged(nameof(DirectCurrentDirectVoltageSpeedAdjust));
            }
        }

        /// <summary>
        /// Each read builds a new one-element array wrapping the cached CV 100 object, the same
        /// object the getter and setter above use.
        /// </summary>
        public virtual ConfigurationVariable[] DirectCurrentDirectVoltageSpeedAdjustCv =>
            new[]
                {new ConfigurationVariable(this.UseMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable, true)}
            ;

        public virtual void DirectCurrentDirectVoltageSpeedAdjustFactoryReset()
        {
            // Writing 1 sets the upper nibble to 1, which matches the nibble in the CV's default
            // 0b00010000, and leaves the lower bits as they are.
            DirectCurrentDirectVoltageSpeedAdjust = 1;
        }

        /// <summary>
        /// Propertiy for enabling or disabling Motor Control Theory (Analog Operation) / Speed Check
        /// </summary>
        public virtual bool UseMotorControlTheoryAnalogMaxSpeedCheck
        {
            // Always reads true. The setter stores nothing but raises PropertyChanged for this
            // property and for UseMotorControlTheoryAnalogNoSpeedCheck, so bindings to both
            // refresh together.
            get => true;
            set
            {
                OnPropertyChanged(nameof(this.UseMotorControlTheoryAnalogMaxSpeedCheck));
                OnPropertyChanged(nameof(this.UseMotorControlTheoryAnalogNoSpeedCheck));
            }
        }

        /// <summary>
        /// No initializer here, so the value stays null unless a constructor or an override
        /// supplies one.
        /// </summary>
        public virtual ConfigurationVariable[] UseMotorControlTheoryAnalogMaxSpeedCheckCv { get; }

        /// <summary>
        /// Empty, because this setting has no stored value to reset.
        /// </summary>
        public virtual void UseMotorControlTheoryAnalogMaxSpeedCheckFactoryReset()
        {
        }

        public BrilaTor.Models.Decoders.ConfigurationVariable UseMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable
        {
            get
            {
                // The object is created on first access through Decoder.GetConfigurationVariable
                // for CV 100, with default 0b00010000. It is then cached in the field, so
                // DirectCurrentDirectVoltageSpeedAdjust, its Cv array and its reset all share it.
                if (this.useMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable == null)
                {
                    this.useMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable =
                        Decoder.GetConfigurationVariable(0, 0, 100, // CVs
                            eConfigurationVariableType.Byte8,
                            "Analogspannung im  Direktmodus / DM aktiv", "1= Direkt-Modus", 0b00010000);
                }

                return this.useMotorControlTheoryAnalogMaxSpeedCheckVoltageConfigurationVariable;
            }
        }

        /// <summary>
        /// Get-only with no initializer here, so it reads false unless a constructor or an override
        /// sets it.
        /// </summary>
        public virtual bool HasMotorControlTheoryAnalogMaxSpeedCheckVoltage { get; }

        /// <summary>
        /// Propertiy for enabling or disabling Motor Control Theory (Analog Operation) / Speed Check / Voltage
        /// </summary>
        public virtual bool UseMotorControlTheoryAnalogMaxSpeedCheckVoltage
        {
            get => false;
            // The getter always returns false. The setter stores nothing and only raises
            // PropertyChanged.
            set => OnPropertyChanged(nameof(this.UseMotorControlTheoryAnalogMaxSpeedCheckVoltage));
        }

        /// <summary>
        /// No initializer here, so the value stays null unless a constructor or an override
        /// supplies one.
        /// </summary>
        public virtual ConfigurationVariable[] UseMotorControlTheoryAnalogMaxSpeedCheckVoltageCv { get; }

        /// <summary>
        /// Empty, because this setting has no stored value to reset.
        /// </summary>
        public virtual void UseMotorControlTheoryAnalogMaxSpeedCheckVoltageFactoryReset()
        {
        }

        #endregion

        #region DirectCurrentMinimumVoltage

        public BrilaTor.Models.Decoders.ConfigurationVariable DirectCurrentMinimumVoltageConfigurationVariable
        {
            get
            {
                // The object is created on first access for CV 103, with default 10, and cached.
                // The property, its Cv array and its reset all work on this one object.
                if (this.directCurrentMinimumVoltageConfigurationVariable == null)
                {
                    this.directCurrentMinimumVoltageConfigurationVariable =
                        Decoder.GetConfigurationVariable(0, 0, 103, // CVs
                            eConfigurationVariableType.Byte8,
                            "Analogspannung Schwellwert Motor starten", "Spannungsdifferenz in 100mV", 10);
                }

                return this.directCurrentMinimumVoltageConfigurationVariable;
            }
        }

        /// <summary>
        /// Propertiy for setting DirectCurrentMinimumVoltage
        /// </summary>
        public virtual short DirectCurrentMinimumVoltage
        {
            // Falls back to the default when no value is present.
            get => this.DirectCurrentMinimumVoltageConfigurationVariable.Value ??
                   this.DirectCurrentMinimumVoltageConfigurationVariable.DefaultValue;
            set
            {
                // The cast keeps only the low eight bits of the short. Example: 300 is stored as
                // 44, and -1 as 255.
                this.DirectCurrentMinimumVoltageConfigurationVariable.Value = (byte) value;

                OnPropertyChanged(nameof(this.DirectCurrentMinimumVoltage));
            }
        }

        /// <summary>
        /// A new array on each read, wrapping the cached CV 103 object.
        /// </summary>
        public virtual ConfigurationVariable[] DirectCurrentMinimumVoltageCv =>
            new[] {new ConfigurationVariable(this.DirectCurrentMinimumVoltageConfigurationVariable, true)};

        public virtual void DirectCurrentMinimumVoltageFactoryReset()
        {
            // Writes the default, 10 as passed on creation, through the setter, so PropertyChanged
            // is raised as for a user change.
            DirectCurrentMinimumVoltage = this.DirectCurrentMinimumVoltageConfigurationVariable.DefaultValue;
        }

        #endregion

        #region DirectCurrentMinimumVoltageSound

        public BrilaTor.Models.Decoders.ConfigurationVariable DirectCurrentMinimumVoltageSoundConfigurationVariable
        {
            get
            {
                // The object is created on first access for CV 102, with default 10, and cached.
                // The property, its Cv array and its reset all share it.
                if (this.directCurrentMinimumVoltageSoundConfigurationVariable == null)
                {
                    this.directCurrentMinimumVoltageSoundConfigurationVariable =
                        Decoder.GetConfigurationVariable(0, 0, 102, // CVs
                            eConfigurationVariableType.Byte8,
                            "Analogspannung Schwellwert Sound starten", "Spannungsdifferenz in 100mV", 10);
                }

                return this.directCurrentMinimumVoltageSoundConfigurationVariable;
            }
        }

        /// <summary>
        /// Propertiy for setting DirectCurrentMinimumVoltageSound
        /// </summary>
        public virtual short DirectCurrentMinimumVoltageSound
        {
            // Falls back to the default when no value is present.
            get => this.DirectCurrentMinimumVoltageSoundConfigurationVariable.Value ??
                   this.DirectCurrentMinimumVoltageSoundConfigurationVariable.DefaultValue;
            set
            {
                // As with CV 103, the cast keeps only the low eight bits. Example: 300 is stored
                // as 44.
                this.DirectCurrentMinimumVoltageSoundConfigurationVariable.Value = (byte) value;

                OnPropertyChanged(nameof(this.DirectCurrentMinimumVoltageSound));
            }
        }

        /// <summary>
        /// A new array on each read, wrapping the cached CV 102 object.
        /// </summary>
        public virtual ConfigurationVariable[] DirectCurrentMinimumVoltageSoundCv =>
            new[] {new ConfigurationVariable(this.DirectCurrentMinimumVoltageSoundConfigurationVariable, true)};

        public virtual void DirectCurrentMinimumVoltageSoundFactoryReset()
        {
            // Writes the default, 10 as passed on creation, through the setter, so PropertyChanged
            // is raised.
            DirectCurrentMinimumVoltageSound = this.DirectCurrentMinimumVoltageSoundConfigurationVariable.DefaultValue;
        }

        #endregion

        #region DirectCurrentMaximumVoltage

        public BrilaTor.Models.Decoders.ConfigurationVariable DirectCurrentMaximumVoltageConfigurationVariable
        {
            get
            {
                // The object is created on first access for CV 104, with default 130, and cached
                // in the field, like the other analog configuration variables.
                if (this.directCurrentMaximumVoltageConfigurationVariable == null)
                {
                    this.directCurrentMaximumVoltageConfigurationVariable =
                        Decoder.GetConfigurationVariable(0, 0, 104, // CVs
                            eConfigurationVariableType.Byte8,
                            "Analogspannung für Höchsgeschwindigkeit", "Spannungsdifferenz in 100mV", 130);
                }

                return this.directCurrentMaximumVoltageConfigurationVariable;
            }
        }

        #endregion

        #endregion
    }
}
