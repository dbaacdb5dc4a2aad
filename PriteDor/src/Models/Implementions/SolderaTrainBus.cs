/*
 * Presents a train-bus lighting controller reached over SUSI as connectors, function keys and
 * function mappings, translating each property into a bit field of a single SUSI configuration
 * variable. Detection in HasTrainBus runs its reads on separate threads while the caller blocks on
 * a cancellation token's wait handle. The answer is cached in a nullable flag that the firmware
 * queries, the toggle warning and the resets consult. Each configuration-variable object is
 * created on first use and kept in a field; most getters fall back to DefaultValue while Value is
 * null, and setters rewrite only their own bits. Connectors and mappings are nested classes
 * holding a back-reference to this object, and the mappings are built once into a dictionary keyed
 * by connector name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;

using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;
namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Exposes the train-bus lighting controller behind a decoder through the connector,
    /// function-key and mapping interfaces. Most members from those interfaces are fixed stubs that
    /// report the feature as absent.
    /// </summary>
    public class SolderaTrainBus : INotifyPropertyChanged, IReset, IConnectors, IFunctionKeys, IFunctionMappings, ITrainBusMapping
    {

        /// <summary>
        /// Every SUSI value, connector record, function key and product record is reached through
        /// this decoder. It is get-only, so the constructor is the only place it is set and it is
        /// never replaced afterwards.
        /// </summary>
        public BaseDecoder Decoder { get; }

        /// <summary>
        /// Null means detection has not run yet. It is filled lazily by HasTrainBus or set directly
        /// through SetHasTrainBus.
        /// </summary>
        private bool? hasTrainBus = null;

        /// <summary>
        /// A constant scale of 1, so any raw calibration value would be shown unscaled. It sits
        /// beside the smoke-unit calibration members further down, whose values are fixed.
        /// </summary>
        public double SmokeUnitCalibrationWheelTriggerMultiplier { get; } = 1;

        /// <summary>
        /// Only the decoder is stored; no SUSI value is created or read here. All bus access is
        /// deferred to the first property that needs it, which keeps construction cheap even when
        /// no controller is attached.
        /// </summary>
        public SolderaTrainBus(BaseDecoder baseDecoder) 
        {
            Decoder = baseDecoder;
        }
        
        /// <summary>
        /// This blocks the calling thread while the controller is probed over SUSI. The first probe
        /// alone can take up to 3 s.
        /// </summary>
        public bool HasTrainBus
        {
            get
            {
                // Once hasTrainBus holds true or false, the whole probe below is skipped and the
                // cached answer is returned directly. Only the null state leads into detection.
                if (hasTrainBus == null)
                {
                    // Only the smart programmer can read SUSI values. Any other command station
                    // falls back to the product catalogue flag.
                    if (Decoder.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                    {
                        // The SUSI values below come from the ISusi cast of DecoderInternal. A
                        // decoder without SUSI support skips the probe entirely and leaves the
                        // cache null, so the check is repeated on the next access and reported as
                        // false each time.
                        if (Decoder.DecoderInternal is ISusi)
                        {
                            if (Decoder != null)
                            {
                                // These early returns leave the cache unset, so the check runs
                                // again on the next access. A SUSI port used for logic inputs,
                                // logic outputs or servos rules out a bus controller.
                                if (Decoder.CanUseSusiConnectorsAsLogicInputs && Decoder.UseSusiConnectorsAsLogicInputs)
                                    return false;

                                if (Decoder.CanUseSusiConnectorsAsLogicOutputs && Decoder.UseSusiConnectorsAsLogicOutputs)
                                    return false;

                                if (Decoder.CanUseSusiConnectorsAsServos && Decoder.UseSusiConnectorsAsServos)
                                    return false;
                            }

                            // The result is cached as false before probing, so a timeout or an
                            // exception below leaves a definite "no".
                            hasTrainBus = false;

                            // The outer catch absorbs any failure while creating the values or
                            // starting the threads. The false stored just above then stays as the
                            // cached answer.
                            try
                            {
                                // The token acts as a one-shot signal between threads: the caller
                                // waits on its wait handle, and either the timer or the reading
                                // thread sets it, whichever comes first.
                                var cts = new CancellationTokenSource();
                                // This caps the first read at 3 s. The reading thread also cancels
                                // the token as soon as the read finishes, so the wait below ends
                                // early on success.
                                cts.CancelAfter(3000);

                                // Bank 0, index 980 is the first value probed. Only the result
                                // read at this index decides whether the second stage with the
                                // firmware-information value runs at all.
                                var cv = (Decoder.DecoderInternal as ISusi).GetSusiConfigurationVariable(0, 980, "Manufactor ID");

                                // The read runs from a new thread, which has no synchronization
                                // context. Its continuations therefore resume on the thread pool
                                // rather than on the thread that is blocked in WaitAny below.
                                new Thread (async () => {
                                    try
                                    {
                                        // Read exceptions are discarded here. The cancel below
                                        // still runs, so the caller is released at once and then
                                        // inspects whatever cv.Value holds at that moment.
                                        await cv.Read();
                                    }
                                    catch (Exception) { }
                                    // If the 3 s timer has already fired, this second Cancel does
                                    // nothing further, because cancelling an already cancelled
                                    // source has no additional effect.
                                    cts.Cancel();
                                }).Start();

                                // This blocks until the read thread signals or the timeout fires.
                                // cv.Value is then whatever was read, or unchanged if the read did
                                // not complete.
                                WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });

                                // Only this exact byte at 980 continues to the second stage. Any
                                // other value, or a null left by a read that never completed,
                                // fails the lifted comparison and leaves hasTrainBus at false.
                                if (cv.Value == 0xa2)
                                {
                                    // Written by the second reading thread and read here only
                                    // after the wait below returns. That happens after the
                                    // thread's final cts.Cancel, so the loop has finished by then.
                                    bool is_cv_susi_1005_alternating = false;

                                    // This source has no timeout. The wait below ends only when
                                    // the reading thread reaches cts.Cancel after its loop.
                                    cts = new CancellationTokenSource();

                                    new Thread(async () => {

                                        // Holds the previous sample. The first read therefore only
                                        // records a baseline, and a comparison becomes possible
                                        // from the second read onward.
                                        byte? cv_susi_1005_last_value = null;

                                        // Created inside the thread, so each probe asks the
                                        // decoder for the object at 1005 afresh instead of reusing
                                        // one kept in a field.
                                        var cv1005 = (Decoder.DecoderInternal as ISusi).GetSusiConfigurationVariable(0, 1005, "Firmware Information");

                                        // The controller is recognised when the value at 1005
                                        // changes between consecutive reads. Up to four reads are
                                        // made 100 ms apart, and the first difference stops the
                                        // loop.
                                        for (var i = 0; i < 4; i++)
                                        {
                                            try
                                            {
                                                // The 100 ms delay comes before every read,
                                                // including the first. Four successful reads with no
                                                // change therefore take at least 400 ms plus the
                                                // time of the reads themselves.
                                                await Task.Delay(100);

                                                await cv1005.Read();

                                                // Example: reads of 0x12, 0x12 and 0x52 stop on the
                                                // third read with the flag set. Four equal reads run
                                                // the loop to its end and leave the flag false.
                                                if (cv_susi_1005_last_value != null)
                                                {
                                                    if (cv_susi_1005_last_value != cv1005.Value)
                                                    {
                                                        is_cv_susi_1005_alternating = true;
                                                        break;
                                                    }
                                                }

                                                // Updated only after the comparison, so each read is
                                                // compared with the one directly before it and not
                                                // with the first sample.
                                                cv_susi_1005_last_value = cv1005.Value;
                                            }
                                            catch (Exception e)
                                            {
                                                // A failed read ends the sampling. The result stays
                                                // at whatever the flag holds, normally false.
                                                break;
                                            }
                                        }

                                        // Both the break on a change and the break on a failed
                                        // read fall through to here. Every way out of the loop
                                        // therefore reaches this cancel and releases the waiting
                                        // caller.
                                        cts.Cancel();

                                    }).Start();

                                    WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });

                                    // Assigned only after both stages have completed. Until then
                                    // the cache holds the false that was stored before probing.
                                    hasTrainBus = is_cv_susi_1005_alternating;
                                }
                            }
                            catch (Exception ex) { }
                        }
                    }
                    else
                    {
                        // For other command stations no SUSI read happens. The answer comes from
                        // the product record alone and is cached, including the false used when
                        // that record is missing.
                        hasTrainBus = false;

                        // With a product record present, its HasTrainBusController flag overrides
                        // the false set just above.
                        if (Decoder.SolderaProduct != null)
                            hasTrainBus = Decoder.SolderaProduct.HasTrainBusController;
                    }

                    // A detected bus controller disables the loco-processor feature on the same
                    // decoder.
                    if (hasTrainBus == true)
                        Decoder.LocoProcessor.SetHasLocoProcessor(false);
                }

                // A null cache, left by the early returns or by a decoder without SUSI support, is
                // reported as false here without being stored.
                return hasTrainBus == true;
            }

        }


        /// <summary>
        /// This overrides or clears the cached detection. Passing null forces a fresh probe on the
        /// next HasTrainBus access.
        /// </summary>
        public void SetHasTrainBus(bool? value)
        {
            // No probe and no side effect run here. Setting true does not switch off the
            // loco-processor feature the way a detection result of true does inside HasTrainBus.
            hasTrainBus = value;
        }

        #region TrainBusMappingAlternativeFunctionKeys

        public bool HasTrainBusMappingAlternativeFunctionKeys { get; }

        /// <summary>
        /// Shared by alternative key 1 and both head-disable flags, because all three live in the
        /// same byte at 998. A write by one of them is read back by the others from this single
        /// object.
        /// </summary>
        ConfigurationVariableSusi trainBusMappingAlternativeFunctionKey1ConfigurationVariable = null;
        public ConfigurationVariableSusi TrainBusMappingAlternativeFunctionKey1ConfigurationVariable
        {
            get
            {
                // Created once and kept, so later reads and writes act on this same object. A
                // value written by one property is therefore seen by every other property that
                // shares it.
                if (trainBusMappingAlternativeFunctionKey1ConfigurationVariable == null)
                {
                    // This requires DecoderInternal to implement ISusi. The as-cast yields null
                    // otherwise, and the call would then throw a NullReferenceException.
                    trainBusMappingAlternativeFunctionKey1ConfigurationVariable = (Decoder.DecoderInternal as ISusi).GetSusiConfigurationVariable(0, 998, "Alternative Function Key", "1");
                }

                return trainBusMappingAlternativeFunctionKey1ConfigurationVariable;
            }
        }

        /// <summary>
        /// Only keys 1 to 31 fit the 5-bit key field of the alternative-key value.
        /// </summary>
        public IFunctionKey[] GetTrainBusMappingAlternativeFunctionKey1PossibleFunctionKeys()
        {
            // Key 0 and keys from 32 upward are filtered out. With keys F0 to F40 defined, for
            // example, this yields F1 to F31.
            return Decoder.GetFunctionKeys().Where(fk => fk.Number > 0 && fk.Number < 32).ToArray();
        }

        /// <summary>
        /// Bits 0 to 4 hold the key number, and 0 means no key. For example, a value of 0xE5 maps
        /// to key 5.
        /// </summary>
        public IFunctionKey TrainBusMappingAlternativeFunctionKey1
        {
            get
            {
                // When the value has never been read, the default value is decoded instead.
                if (((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0x1f) > 0)
                    foreach (var functionKey in Decoder.GetFunctionKeys())
                        if (functionKey.Number == ((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0x1f))
                            return functionKey;

                // Reached when the key field is 0, or when no defined function key carries the
                // stored number, for example a stored 12 after F12 was removed.
                return null;
            }
            // Only bits 0 to 4 are rewritten and bits 5 to 7 are kept. For example, setting key 12
            // on 0xE5 gives 0xE0 + 12 = 0xEC. Null or an out-of-range key clears the field to 0.
            set
            {
                // Null clears the key field but keeps bits 5 to 7, so the head-disable flags
                // stored in the same byte survive. For example, 0xC5 becomes 0xC0.
                if (value == null)
                {
                    TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value = (byte)((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0xe0);
                }
                else
                {
                    if (value.Number > 0 && value.Number < 32)
                    {
                        // The addition cannot carry into bit 5, because the masked base has bits 0
                        // to 4 clear and the key is at most 31.
                        TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value = (byte)(((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0xe0) + value.Number);
                    }
                    else
                    {
                        // A key such as F0 or F32 takes this path and clears the field without any
                        // error. It reads back as no key afterwards.
                        TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value = (byte)((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0xe0);
                    }

                }
            }
        }

        public ConfigurationVariable[] TrainBusMappingAlternativeFunctionKey1Cv
        {
            get
            {
                // A new array and a new wrapper are built on each access, around the same cached
                // SUSI object for 998.
                return new ConfigurationVariable[] { new ConfigurationVariable(TrainBusMappingAlternativeFunctionKey1ConfigurationVariable) };
            }
        }
        /// <summary>
        /// Holds value 999. Unlike key 1's value, it is not shared with the head-disable flags, so
        /// bits 5 to 7 here are only preserved by the setter.
        /// </summary>
        ConfigurationVariableSusi trainBusMappingAlternativeFunctionKey2ConfigurationVariable = null;
        public ConfigurationVariableSusi TrainBusMappingAlternativeFunctionKey2ConfigurationVariable
        {
            get
            {
                if (trainBusMappingAlternativeFunctionKey2ConfigurationVariable == null)
                {
                    trainBusMappingAlternativeFunctionKey2ConfigurationVariable = (Decoder.DecoderInternal as ISusi).GetSusiConfigurationVariable(0, 999, "Alternative Function Key", "2");
                }

                return trainBusMappingAlternativeFunctionKey2ConfigurationVariable;
            }
        }

        public IFunctionKey[] GetTrainBusMappingAlternativeFunctionKey2PossibleFunctionKeys()
        {
            // Both alternative keys follow the same 1 to 31 rule, so key 2 simply reuses key 1's
            // list.
            return GetTrainBusMappingAlternativeFunctionKey1PossibleFunctionKeys();
        }

        public IFunctionKey TrainBusMappingAlternativeFunctionKey2
        {
            get
            {
                // Decodes exactly like key 1: bits 0 to 4 of 999 name the key, and the default
                // value is used while the value is unread.
                if (((TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.DefaultValue) & 0x1f) > 0)
                    foreach (var functionKey in Decoder.GetFunctionKeys())
                        if (functionKey.Number == ((TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.DefaultValue) & 0x1f))
                            return functionKey;

                return null;
            }
            // Same masking as key 1: bits 5 to 7 are kept and the key goes into bits 0 to 4. Like
            // key 1's setter, this one raises no change event.
            set
            {
                if (value == null)
                {
                    TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.Value = (byte)((TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.DefaultValue) & 0xe0);
                }
                else
                {
                    if (value.Number > 0 && value.Number < 32)
                    {
                        TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.Value = (byte)(((TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.DefaultValue) & 0xe0) + value.Number);
                    }
                    else
                    {
                        TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.Value = (byte)((TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey2ConfigurationVariable.DefaultValue) & 0xe0);
                    }

                }
            }
        }

        /// <summary>
        /// Wraps value 999 in a fresh one-element array on each access.
        /// </summary>
        public ConfigurationVariable[] TrainBusMappingAlternativeFunctionKey2Cv { get => new ConfigurationVariable[] { new ConfigurationVariable(TrainBusMappingAlternativeFunctionKey2ConfigurationVariable) }; }

        #endregion TrainBusMappingAlternativeFunctionKeys

        #region TrainBusMappingHeadsOffFunctionKeys

        /// <summary>
        /// This is false when no product record is known, because the feature is taken only from
        /// the product configuration.
        /// </summary>
        public bool HasTrainBusMappingHeadsOffFunctionKeys
        {
            get
            {
                if (Decoder.SolderaProduct == null)
                    return false;
                else
                    return Decoder.SolderaProduct.Configuration.TrainBusHasHeadOffFunctionKeys == true;
            }
        }

        /// <summary>
        /// Backs both head-off keys. Head 1 uses bits 0 to 4 of value 1003, and head 2 stores its
        /// offset from head 1 in bits 5 to 7.
        /// </summary>
        ConfigurationVariableSusi trainBusMappingHeadsOffFunctionKeysConfigurationVariable = null;
        public ConfigurationVariableSusi TrainBusMappingHeadsOffFunctionKeysConfigurationVariable
        {
            get
            {
                if (trainBusMappingHeadsOffFunctionKeysConfigurationVariable == null)
                {
                    trainBusMappingHeadsOffFunctionKeysConfigurationVariable = (Decoder.DecoderInternal as ISusi).GetSusiConfigurationVariable(0, 1003, "Head turn off function keys");
                }

                return trainBusMappingHeadsOffFunctionKeysConfigurationVariable;
            }
        }

        /// <summary>
        /// The same 1 to 31 range as the alternative keys applies, because the key is stored in a
        /// 5-bit field.
        /// </summary>
        public IFunctionKey[] GetTrainBusMappingHead1OffPossibleFunctionKeys()
        {
            return Decoder.GetFunctionKeys().Where(fk => fk.Number > 0 && fk.Number < 32).ToArray();
        }

        public IFunctionKey TrainBusMappingHead1OffFunctionKey
        {
            get
            {
                // This is read exactly like the alternative keys, so head 2's bits 5 to 7 do not
                // affect which key head 1 reports. Example: 0x44 gives head 1 = F4.
                if (((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0x1f) > 0)
                    foreach (var functionKey in Decoder.GetFunctionKeys())
                        if (functionKey.Number == ((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0x1f))
                            return functionKey;

                return null;
            }
            set
            {
                if (value == null)
                {
                    // Clearing head 1 keeps head 2's offset bits, so a later choice for head 1
                    // reinterprets that offset. For example, 0x44 cleared gives 0x40; choosing F10
                    // then gives 0x4A, and head 2 reads as F13.
                    TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value = (byte)((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0xe0);
                }
                else if (value.Number > 0 && value.Number < 32)
                {
                    // Example: F6 on 0x44 gives 0x40 + 6 = 0x46. This moves head 2 from F7 to F9,
                    // because its stored offset stays unchanged.
                    TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value = (byte)(((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0xe0) + value.Number);
                }
                else
                {
                    // Keys outside 1 to 31 clear the head-1 field. Because the head-2 getter
                    // requires a non-zero head-1 field, head 2 then reads as null as well.
                    TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value = (byte)((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0xe0);
                }

                // Head 2 is notified too, because its allowed range is defined relative to head 1.
                OnPropertyChanged("TrainBusMappingHead1OffFunctionKey");
                OnPropertyChanged("TrainBusMappingHead2OffFunctionKey");
            }
        }

        public ConfigurationVariable[] TrainBusMappingHead1OffFunctionKeyCv
        {
            get
            {
                return new ConfigurationVariable[] { new ConfigurationVariable(TrainBusMappingHeadsOffFunctionKeysConfigurationVariable) };
            }
        }

        /// <summary>
        /// This is empty until head 1 is set. Otherwise it offers the eight keys after head 1; with
        /// head 1 = F4 that is F5 to F12.
        /// </summary>
        public IFunctionKey[] GetTrainBusMappingHead2OffPossibleFunctionKeys()
        {
            // Head 2 cannot be chosen without head 1, because its stored form is only an offset
            // from head 1.
            if (TrainBusMappingHead1OffFunctionKey == null)
                return new IFunctionKey[0];

            // The upper bound, head 1 + 9 exclusive, matches the 3-bit stored offset of 0 to 7
            // plus one. For example, head 1 = F20 offers F21 to F28.
            return Decoder.GetFunctionKeys().Where(fk => fk.Number > TrainBusMappingHead1OffFunctionKey.Number && fk.Number < TrainBusMappingHead1OffFunctionKey.Number + 9).ToArray();
        }

        /// <summary>
        /// It shares the heads-off value with head 1: the key is the low 5 bits (head 1) plus the
        /// top 3 bits shifted down, plus one. For example, 0x44 gives 4 + 2 + 1 = key 7.
        /// </summary>
        public IFunctionKey TrainBusMappingHead2OffFunctionKey
        {
            get
            {
                // When head 1's field is 0, head 2 is reported as none, whatever bits 5 to 7 hold.
                if (((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0x1f) > 0)
                    foreach (var functionKey in Decoder.GetFunctionKeys())
                        if (functionKey.Number == ((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0x1f) + (((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0xe0) >> 5) + 1)
                            return functionKey;

                return null;
            }
            // Only offsets of 1 to 8 above head 1 are stored, as (offset - 1) in bits 5 to 7 with
            // bits 0 to 4 kept. For example, head 1 = F4 and value F7 give offset 3, so 2 << 5 =
            // 0x40 is added. Anything else clears bits 5 to 7.
            set
            {
                // With head 1 unset, any value for head 2 is discarded and bits 5 to 7 are
                // cleared, so head 2 cannot be stored ahead of head 1.
                if (value == null || TrainBusMappingHead1OffFunctionKey == null)
                {
                    TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value = (byte)((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0x1f);
                }
                else if (value.Number - TrainBusMappingHead1OffFunctionKey.Number > 0 && value.Number - TrainBusMappingHead1OffFunctionKey.Number < 9)
                {
                    TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value = (byte)(((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0x1f) + ((value.Number - TrainBusMappingHead1OffFunctionKey.Number - 1) << 5));
                }
                else
                {
                    // Keys at or below head 1, or more than 8 above it, land here. With head 1 =
                    // F4, choosing F13 clears the offset, and head 2 then reads as F5, because an
                    // offset of 0 decodes as head 1 + 1.
                    TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value = (byte)((TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.Value ?? TrainBusMappingHeadsOffFunctionKeysConfigurationVariable.DefaultValue) & 0x1f);
                }
            }
        }

        public ConfigurationVariable[] TrainBusMappingHead2OffFunctionKeyCv
        {
            get
            {
                return null;
            }
        }



        /// <summary>
        /// Bits 6 and 7 of the alternative-key value act as per-head disable flags. They are
        /// independent of the key number in bits 0 to 4.
        /// </summary>
        public bool CanTrainBusMappingHeadsDisabled { get => true; }

        public bool IsTrainBusMappingHead1Disabled
        {
            get
            {
                // Bit 6 (0x40) is the disable flag for head 1.
                return ((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0x40) > 0;
            }
            set
            {
                // True adds 0x40 to the value with bit 6 cleared; false only clears it. Example:
                // 0x05 becomes 0x45 and then returns to 0x05, leaving the key field intact.
                if (value)
                {
                    // Masking with 0xbf clears bit 6 before it is set, so repeated sets do not
                    // carry into bit 7.
                    TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value = (byte)(((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0xbf) + 0x40);
                }
                else
                {
                    TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value = (byte)((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0xbf);
                }


                // The key in bits 0 to 4 and the other flag in bit 7 are left unchanged, so only
                // this property's event is raised.
                OnPropertyChanged("IsTrainBusMappingHead1Disabled");
            }
        }

        /// <summary>
        /// Points at 998, the same value as alternative key 1, because this flag is a bit in that
        /// byte.
        /// </summary>
        public ConfigurationVariable[] IsTrainBusMappingHead1DisabledCv { get => new ConfigurationVariable[] { new ConfigurationVariable(TrainBusMappingAlternativeFunctionKey1ConfigurationVariable) }; }

        public bool IsTrainBusMappingHead2Disabled
        {
            get
            {
                // Bit 7 (0x80) is the disable flag for head 2.
                return ((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0x80) > 0;
            }
            set
            {
                if (value)
                {
                    // Mask 0x7f clears bit 7 before 0x80 is added, so the sum never exceeds 0xff
                    // and the byte cast cannot wrap. Example: 0x45 becomes 0xC5.
                    TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value = (byte)(((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0x7f) + 0x80);
                }
                else
                {
                    TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value = (byte)((TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.Value ?? TrainBusMappingAlternativeFunctionKey1ConfigurationVariable.DefaultValue) & 0x7f);
                }


                OnPropertyChanged("IsTrainBusMappingHead2Disabled");
            }
        }

        public ConfigurationVariable[] IsTrainBusMappingHead2DisabledCv { get => new ConfigurationVariable[] { new ConfigurationVariable(TrainBusMappingAlternativeFunctionKey1ConfigurationVariable) }; }


        #endregion TrainBusMappingAlternativeFunctionKeys

        #region TrainBusMappingConfig

        /// <summary>
        /// Cached object for value 1019. It is shared by the speed-source and power-timeout
        /// properties, so each of them must preserve the other's bits when writing.
        /// </summary>
        ConfigurationVariableSusi trainBusMappingConfigConfigurationVariable = null;
        /// <summary>
        /// This single value holds the speed-source flag in bit 6 and the power timeout in bits 0
        /// to 4.
        /// </summary>
        public ConfigurationVariableSusi TrainBusMappingConfigConfigurationVariable
        {
            get
            {
                if (trainBusMappingConfigConfigurationVariable == null)
                {
                    // 1019 is also the index that ResetBasicSettings writes through the command
                    // station in its second step.
                    trainBusMappingConfigConfigurationVariable = (Decoder.DecoderInternal as ISusi).GetSusiConfigurationVariable(0, 1019, "Konfiguration");
                }

                return trainBusMappingConfigConfigurationVariable;
            }
        }


        public string[] GetTrainBusMappingSusiSpeedPossibleIdentifiers()
        {
            // The getter below only ever returns one of these two strings, so a picker built from
            // this list always contains the current value.
            return new string[] { "throttleSpeedToBeValue", "throttleSpeedIsValue" };
        }

        /// <summary>
        /// When bit 6 is set the actual speed is reported; when it is clear the target speed is
        /// reported.
        /// </summary>
        public string TrainBusMappingSusiSpeedIdentifier
        {
            get
            {
                // Example: 0x4A reports the actual speed and 0x0A the target speed; bits other
                // than bit 6 do not matter here.
                if (((TrainBusMappingConfigConfigurationVariable.Value ?? TrainBusMappingConfigConfigurationVariable.DefaultValue) & 0x40) > 0)
                    return "throttleSpeedIsValue";
                else
                    return "throttleSpeedToBeValue";
            }
            // The comparison ignores case and also accepts "desired" for the target speed. Any
            // other string sets bit 6, and a null value throws on ToLower.
            set
            {
                if (value.ToLower().Equals("throttlespeedtobevalue") || value.ToLower().Equals("desired"))
                    TrainBusMappingConfigConfigurationVariable.Value = (byte)((TrainBusMappingConfigConfigurationVariable.Value ?? TrainBusMappingConfigConfigurationVariable.DefaultValue) & 0xbf);
                else
                    TrainBusMappingConfigConfigurationVariable.Value = (byte)((TrainBusMappingConfigConfigurationVariable.Value ?? TrainBusMappingConfigConfigurationVariable.DefaultValue) | 0x40);

                OnPropertyChanged("TrainBusMappingSusiSpeedIdentifier");
            }
        }

        public ConfigurationVariable[] TrainBusMappingSusiSpeedIdentifierCv { get => new ConfigurationVariable[] { new ConfigurationVariable(TrainBusMappingConfigConfigurationVariable) }; }

        /// <summary>
        /// The low 5 bits are read back as they stand, so a value above 16 written elsewhere is
        /// shown unclamped.
        /// </summary>
        public uint TrainBusMappingPowerTimeOut
        {
            // Example: 0x50 gives 16, and 0x5F gives 31, which is above
            // TrainBusMappingPowerTimeOutMax.
            get { return (TrainBusMappingConfigConfigurationVariable.Value ?? TrainBusMappingConfigConfigurationVariable.DefaultValue) & (uint)0x1f; }
            set
            {
                // Input is clamped to 16 and bits 5 to 7 are kept. For example, 20 on 0x40 becomes
                // 0x40 + 16 = 0x50.
                if (value > 16)
                    value = 16;

                // The clamped value is at most 16 and the masked base has bits 0 to 4 clear, so
                // the sum stays inside the byte and the speed flag in bit 6 is untouched.
                TrainBusMappingConfigConfigurationVariable.Value = (byte)(((TrainBusMappingConfigConfigurationVariable.Value ?? TrainBusMappingConfigConfigurationVariable.DefaultValue) & 0xe0) + value); 
                OnPropertyChanged("TrainBusMappingPowerTimeOut");
            }
        }

        /// <summary>
        /// This is the display scale for the timeout steps. The maximum of 16 steps shows as 16 ×
        /// 0.075 = 1.2.
        /// </summary>
        public double TrainBusMappingPowerTimeOutMultiplier { get => 0.075; }

        /// <summary>
        /// Matches the clamp in the setter, so a control bounded by this maximum cannot produce a
        /// value that the setter would change.
        /// </summary>
        public uint TrainBusMappingPowerTimeOutMax { get => 16; }

        public ConfigurationVariable[] TrainBusMappingPowerTimeOutCv { get => new ConfigurationVariable[] { new ConfigurationVariable(TrainBusMappingConfigConfigurationVariable) }; }

        #endregion TrainBusMappingConfig

        #region Connectors

        /// <summary>
        /// This wraps one train-bus output or lighting scheme as a light-only connector. Only
        /// brightness and DC enabling are backed by SUSI values; all other members are fixed
        /// placeholders.
        /// </summary>
        public class SolderaTrainBusConnector : INotifyPropertyChanged, IConnector
        {
            /// <summary>
            /// Both objects are looked up lazily per connector wrapper. For connectors without a
            /// matching output they stay null, and the getters repeat the lookup on every access.
            /// </summary>
            private ConfigurationVariableSusi dim1ConfigurationVariable = null;
            private ConfigurationVariableSusi enabledAtDirectCurrentConfigurationVariable = null;

            /// <summary>
            /// No SUSI value is touched here. The objects are created the first time brightness or
            /// DC enabling is accessed on this wrapper.
            /// </summary>
            public SolderaTrainBusConnector(SolderaTrainBus decoder, Connector decoderConnector)
            {
                Decoder = decoder;
                DecoderConnector = decoderConnector;
            }

            /// <summary>
            /// The owning bus object. Its Decoder property leads to the decoder whose SUSI
            /// interface supplies this connector's values.
            /// </summary>
            public SolderaTrainBus Decoder { get; private set; }

            /// <summary>
            /// The decoder's own connector record, found or created by GetConnectors. Its name
            /// entry is read and written by Description.
            /// </summary>
            public Connector DecoderConnector { get; private set; }

            /// <summary>
            /// The physical name is preferred. Scheme connectors have no physical name and fall
            /// back to their logical one.
            /// </summary>
            public eConnectorName Name
            {
                get
                {
                    if (!DecoderConnector.NamePhysical.Equals(eConnectorPhysical.None))
                        return DecoderConnector.NamePhysical;
                    else
                        return DecoderConnector.NameLogical;
                }
            }

            public string NameString
            {
                get
                {
                    // The translation key is built from the enum member's name, so renaming an
                    // enum member changes which text is looked up.
                    return Translation.GetTranslation("eConnectorName." + Name.ToString(), false);
                }
            }
			
			public string Description
            {
                get
                {
                    return DecoderConnector.Name.Translation;
                }
                set
                {
                    // This writes straight into the shared connector record, so the new text is
                    // visible to anything else holding that record. No SUSI value changes.
                    DecoderConnector.Name.Translation = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// The Has flags advertise light as the only connector type, and the Is properties
            /// below report light as the permanently selected type.
            /// </summary>
            public bool HasConnectorTypeOff { get => false; }
            public bool HasConnectorTypeLogic { get => false; }

            public bool HasConnectorTypeSusi { get => false; }
            public bool HasConnectorTypeCoupling { get => false; }
            public bool HasConnectorTypeLight { get => true; }
            public bool HasConnectorTypeMotor { get => false; }
            public bool HasConnectorTypeServo { get => false; }
            public bool HasConnectorTypeSteam { get => false; }

            /// <summary>
            /// These setters ignore the value and only raise the event. A view that tries to change
            /// the type therefore reverts when it rereads the getter.
            /// </summary>
            public bool IsConnectorTypeOff { get => false; set { OnPropertyChanged("IsConnectorTypeOff"); } }
            public bool IsConnectorTypeLogic { get => false; set { OnPropertyChanged("IsConnectorTypeLogic"); } }
            public bool IsConnectorTypeSusi { get => false; set { OnPropertyChanged("IsConnectorTypeSusi"); } }
            public bool IsConnectorTypeCoupling { get => false; set { OnPropertyChanged("IsConnectorTypeCoupling"); } }
            public bool IsConnectorTypeLight { get => true; set { OnPropertyChanged("IsConnectorTypeLight"); } }
            public bool IsConnectorTypeMotor { get => false; set { OnPropertyChanged("IsConnectorTypeMotor"); } }
            public bool IsConnectorTypeServo { get => false; set { OnPropertyChanged("IsConnectorTypeServo"); } }
            public bool IsConnectorTypeSteam { get => false; set { OnPropertyChanged("IsConnectorTypeSteam"); } }
            /// <summary>
            /// Null arrays signal that no stored value backs the type choice.
            /// </summary>
            public ConfigurationVariable[] IsConnectorTypeOffCv { get => null; }
            public ConfigurationVariable[] IsConnectorTypeLogicCv { get => null; }
            public ConfigurationVariable[] IsConnectorTypeSusiCv { get => null; }
            public ConfigurationVariable[] IsConnectorTypeLightCv { get => null; }
            public ConfigurationVariable[] IsConnectorTypeCouplingCv { get => null; }
            public ConfigurationVariable[] IsConnectorTypeSteamCv { get => null; }
            public ConfigurationVariable[] IsConnectorTypeServoCv { get => null; }
            public ConfigurationVariable[] IsConnectorTypeMotorCv { get => null; }




            /// <summary>
            /// This depends on the lazy lookup below, so asking HasDim1 is enough to create the
            /// brightness object for A1 to A10, A12 and A13.
            /// </summary>
            public bool HasDim1
            {
                get
                {
                    return Dim1ConfigurationVariable != null;
                }
            }

            /// <summary>
            /// A1 to A10 map to 1006 to 1015 and A12 and A13 map to 1017 and 1018, each with a
            /// default of 255. A11 and the schemes get none, so the value stays null and HasDim1 is
            /// false.
            /// </summary>
            public ConfigurationVariableSusi Dim1ConfigurationVariable
            {
                get
                {
                    // The checks compare the connector's name against each output in turn. Because
                    // the lookup runs only while the field is null, a connector that matches none
                    // of them repeats all twelve comparisons on every access.
                    if (dim1ConfigurationVariable == null)
                    {
                        if (Name.Equals(eConnectorPhysical.TrainBusA1))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1006, "PWM", Name.ToString(), 255);
                        }
                        if (Name.Equals(eConnectorPhysical.TrainBusA2))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1007, "PWM", Name.ToString(), 255);
                        }
                        if (Name.Equals(eConnectorPhysical.TrainBusA3))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1008, "PWM", Name.ToString(), 255);
                        }
                        if (Name.Equals(eConnectorPhysical.TrainBusA4))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1009, "PWM", Name.ToString(), 255);
                        }
                        if (Name.Equals(eConnectorPhysical.TrainBusA5))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1010, "PWM", Name.ToString(), 255);
                        }
                        if (Name.Equals(eConnectorPhysical.TrainBusA6))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1011, "PWM", Name.ToString(), 255);
                        }
                        if (Name.Equals(eConnectorPhysical.TrainBusA7))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1012, "PWM", Name.ToString(), 255);
                        }
                        if (Name.Equals(eConnectorPhysical.TrainBusA8))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1013, "PWM", Name.ToString(), 255);
                        }

                        // A10 uses 1015 and A12 continues at 1017, so no connector in this class
                        // takes 1016.
                        if (Name.Equals(eConnectorPhysical.TrainBusA9))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1014, "PWM", Name.ToString(), 255);
                        }
                        if (Name.Equals(eConnectorPhysical.TrainBusA10))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1015, "PWM", Name.ToString(), 255);
                        }

                        if (Name.Equals(eConnectorPhysical.TrainBusA12))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1017, "PWM", Name.ToString(), 255);
                        }
                        if (Name.Equals(eConnectorPhysical.TrainBusA13))
                        {
                            dim1ConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1018, "PWM", Name.ToString(), 255);
                        }
                    }

                    return dim1ConfigurationVariable;
                }
            }

            /// <summary>
            /// The motor and steam limits and multipliers are fixed at 1. Together with the false
            /// or unset Has flags, they describe features that this light-only output does not
            /// offer.
            /// </summary>
            public virtual uint MotorPwmMaximum { get; } = 1;
            public virtual double MotorPwmMultiplier { get; } = 1;
            public virtual uint MotorStartUpTimeMaximum { get; } = 1;
            public virtual double MotorStartUpTimeMultiplier { get; } = 1;
            public virtual uint MotorStoppingTimeMaximum { get; } = 1;
            public virtual double MotorStoppingTimeMultiplier { get; } = 1;
            public virtual uint SteamLoadThresholdMaximum { get; } = 1;
            public virtual double SteamLoadThresholdMultiplier { get; } = 1;
            public virtual uint SteamPwmDriveMaximum { get; } = 1;
            public virtual double SteamPwmDriveMultiplier { get; } = 1;
            public virtual uint SteamSpeedThresholdMaximum { get; } = 1;
            public virtual double SteamSpeedThresholdMultiplier { get; } = 1;
            public virtual uint SteamLoadThreshold2Maximum { get; } = 1;
            public virtual double SteamLoadThreshold2Multiplier { get; } = 1;
            public virtual uint SteamPwmDrive2Maximum { get; } = 1;
            public virtual double SteamPwmDrive2Multiplier { get; } = 1;
            public virtual uint SteamSpeedThreshold2Maximum { get; } = 1;
            public virtual double SteamSpeedThreshold2Multiplier { get; } = 1;




            /// <summary>
            /// Connectors without a brightness value read as 0xff. Writing to them only raises the
            /// change event.
            /// </summary>
            public byte Dim1
            {
                get
                {
                    // 0xff equals the 255 maximum, so A11 and the schemes show as fully bright:
                    // 255 × 0.392 ≈ 100 %.
                    if (Dim1ConfigurationVariable == null)
                        return 0xff;

                    // This falls back to the object's default while unread, and that default is
                    // 255 for every output created above.
                    return Dim1ConfigurationVariable.Value ?? Dim1ConfigurationVariable.DefaultValue;
                }
                set
                {
                    // On a connector with a value, writing 0 stores 0. For A11 or a scheme the
                    // written value is dropped, and the getter keeps returning 0xff.
                    if (Dim1ConfigurationVariable != null)
                        Dim1ConfigurationVariable.Value = value;

                    OnPropertyChanged();
                }
            }

            public ConfigurationVariable[] Dim1Cv
            {
                get
                {
                    return new ConfigurationVariable[] { new ConfigurationVariable(Dim1ConfigurationVariable) };
                }
            }

            public uint Dim1Maximum { get => 255; }

            /// <summary>
            /// This scales the 0 to 255 raw brightness to a percentage: 255 × 0.3922 ≈ 100, and 128
            /// gives about 50.
            /// </summary>
            public double Dim1Multiplier { get => 0.3921568627451; }




            /// <summary>
            /// Only one brightness per connector is backed. The second is fixed at 0 with a maximum
            /// of 1 and has no value array.
            /// </summary>
            public bool HasDim2 { get; } = false;
            public byte Dim2
            {
                get
                {
                    return 0;
                }
                set
                {
                    OnPropertyChanged();
                }
            }
            public ConfigurationVariable[] Dim2Cv { get => null; }
            public uint Dim2Maximum { get => 1; }
            public double Dim2Multiplier { get => 1d; }



            /// <summary>
            /// Blink generators, turn-on effects and light effects are fixed off. Their setters
            /// only raise change events.
            /// </summary>
            public bool HasExtendedBlinkGeneratorCross { get; } = false;
            public bool IsExtendedBlinkGeneratorCross
            {
                get { return false; }
                set { OnPropertyChanged(); }
            }
            public ConfigurationVariable[] IsExtendedBlinkGeneratorCrossCv { get => null; }
            public byte ExtendedBlinkGeneratorIndex
            {
                get { return 0; }
                set { OnPropertyChanged(); }
            }
            public ConfigurationVariable[] ExtendedBlinkGenertatorPickerCv { get => null; }

            public bool HasTurnOnEffect { get => false; }
            public eConnectorTurnOnEffect TurnOnEffect { get => default(eConnectorTurnOnEffect); set { OnPropertyChanged(); } }
            public eConnectorTurnOnEffect[] PossibleTurnOnEffects { get => new eConnectorTurnOnEffect[] { }; }
            public ConfigurationVariable[] TurnOnEffectCv { get => null; }

            public bool HasLightEffect { get => false; }
            public eConnectorEffect LightEffect { get => default(eConnectorEffect); set { OnPropertyChanged(); } }
            /// <summary>
            /// Unlike PossibleTurnOnEffects, this offers one entry, None, so an effect picker has a
            /// single choice.
            /// </summary>
            public eConnectorEffect[] PossibleLightEffects { get => new eConnectorEffect[] { eConnectorEffect.None }; }
            /// <summary>
            /// The effect parameters are virtual, so a subclass can supply real values. Here they
            /// report absent with a range of 0 to 1 and a value of 0.
            /// </summary>
            public virtual bool HasCurrentLightEffectParameter1 { get => false; }
            public virtual string CurrentLightEffectParameter1Translation { get => string.Empty; }
            public virtual double CurrentLightEffectParameter1Minimum { get => 0; }
            public virtual double CurrentLightEffectParameter1Maximum { get => 1; }
            public virtual double CurrentLightEffectParameter1 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffectParameter1Multiplier { get => 1; }
            public virtual ConfigurationVariable[] CurrentLightEffectParameter1Cv { get => null; }
            public virtual bool HasCurrentLightEffectParameter2 { get => false; }
            public virtual string CurrentLightEffectParameter2Translation { get => string.Empty; }
            public virtual double CurrentLightEffectParameter2Minimum { get => 0; }
            public virtual double CurrentLightEffectParameter2Maximum { get => 1; }
            public virtual double CurrentLightEffectParameter2 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffectParameter2Multiplier { get => 1; }
            public virtual ConfigurationVariable[] CurrentLightEffectParameter2Cv { get => null; }
            public virtual bool HasCurrentLightEffect2Parameter1 { get => false; }
            public virtual string CurrentLightEffect2Parameter1Translation { get => string.Empty; }
            public virtual double CurrentLightEffect2Parameter1Minimum { get => 0; }
            public virtual double CurrentLightEffect2Parameter1Maximum { get => 1; }
            public virtual double CurrentLightEffect2Parameter1 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffect2Parameter1Multiplier { get => 1; }
            public virtual ConfigurationVariable[] CurrentLightEffect2Parameter1Cv { get => null; }
            public virtual bool HasCurrentLightEffect2Parameter2 { get => false; }
            public virtual string CurrentLightEffect2Parameter2Translation { get => string.Empty; }
            public virtual double CurrentLightEffect2Parameter2Minimum { get => 0; }
            public virtual double CurrentLightEffect2Parameter2Maximum { get => 1; }
            public virtual double CurrentLightEffect2Parameter2 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffect2Parameter2Multiplier { get => 1; }
            public virtual ConfigurationVariable[] CurrentLightEffect2Parameter2Cv { get => null; }

            /// <summary>
            /// These auto-properties are never assigned here, so they read false. The motor values
            /// below are fixed at 0.
            /// </summary>
            public virtual bool HasMotorPwm { get; }
            public virtual byte MotorPwm
            {
                get { return 0; }
                set { OnPropertyChanged(); }
            }
            public virtual ConfigurationVariable[] MotorPwmCv { get => null; }

            public virtual bool HasMotorStartUpTime { get; }
            public virtual byte MotorStartUpTime
            {
                get { return 0; }
                set { OnPropertyChanged(); }
            }
            public virtual ConfigurationVariable[] MotorStartUpTimeCv { get => null; }

            public virtual bool HasMotorStoppingTime { get; }
            public virtual byte MotorStoppingTime
            {
                get { return 0; }
                set { OnPropertyChanged(); }
            }
            public virtual ConfigurationVariable[] MotorStoppingTimeCv { get => null; }

            public ConfigurationVariable[] LightEffectCv { get => null; }

            /// <summary>
            /// Coupling, servo and steam values follow the same pattern: Has is false, the value
            /// reads 0, the maximum is 1 and there is no value array.
            /// </summary>
            public bool HasCouplingPwmActivating { get => false; }
            public byte CouplingPwmActivating { get => 0; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] CouplingPwmActivatingCv { get => null; }
            public uint CouplingPwmActivatingMaximum { get => 1; }
            public double CouplingPwmActivatingMultiplier { get => 1d; }

            public bool HasServoPositionA { get => false; }
            public byte ServoPositionA { get => 0; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] ServoPositionACv { get => null; }
            public uint ServoPositionAMaximum { get => 1; }
            public double ServoPositionAMultiplier { get => 1d; }

            public bool HasServoPositionB { get => false; }
            public byte ServoPositionB { get => 0; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] ServoPositionBCv { get => null; }
            public uint ServoPositionBMaximum { get => 1; }
            public double ServoPositionBMultiplier { get => 1d; }

            public bool HasServoSpeed { get => false; }
            public byte ServoSpeed { get => 0; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] ServoSpeedCv { get => null; }
            public uint ServoSpeedMaximum { get => 1; }
            public double ServoSpeedMultiplier { get => 1d; }

            public bool HasSteamActivityRegulated { get => false; }
            public bool IsSteamActivityRegulated { get => false; set { value = false; } }
            public ConfigurationVariable[] IsSteamActivityRegulatedCv { get => null; }

            public bool HasSteamPwmActivating { get => false; }
            public byte SteamPwmActivating { get => 0; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] SteamPwmActivatingCv { get => null; }
            public uint SteamPwmActivatingMaximum { get => 1; }
            public double SteamPwmActivatingMultiplier { get => 1; }

            public bool CanEnabledAtDirectCurrent { get => EnabledAtDirectCurrentConfigurationVariable != null;  }
			/// <summary>
			/// Only A9, A10, A12 and A13 have one. These are the same values that hold those
			/// outputs' function mappings (1000, 1001, 1002, 1004), so bit 5 here is also the
			/// mapping's analog bit.
			/// </summary>
			public ConfigurationVariableSusi EnabledAtDirectCurrentConfigurationVariable
			{
				get
				{
					if (enabledAtDirectCurrentConfigurationVariable == null)
					{
						if (Name.Equals(eConnectorPhysical.TrainBusA9))
						{
							enabledAtDirectCurrentConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1000, "Mapping A9", Name.ToString());
						}
						if (Name.Equals(eConnectorPhysical.TrainBusA10))
						{
							enabledAtDirectCurrentConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1001, "Mapping A10", Name.ToString());
						}

						if (Name.Equals(eConnectorPhysical.TrainBusA12))
						{
							enabledAtDirectCurrentConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1002, "Mapping A12", Name.ToString());
						}
						if (Name.Equals(eConnectorPhysical.TrainBusA13))
						{
							enabledAtDirectCurrentConfigurationVariable = (Decoder.Decoder.Decoder as ISusi).GetSusiConfigurationVariable(0, 1004, "Mapping A13", Name.ToString());
						}
					}

					return enabledAtDirectCurrentConfigurationVariable;
				}
			}

			public bool EnabledAtDirectCurrent
			{
				get
				{

					// Connectors without such a value report false, and their setter changes
					// nothing.
					if (EnabledAtDirectCurrentConfigurationVariable == null)
						return false;

					// An unread value counts as 0, so the output reads as disabled rather than
					// using a default.
					return ((EnabledAtDirectCurrentConfigurationVariable.Value ?? 0) & 0x20) > 0;
				}
				set
				{
					if (EnabledAtDirectCurrentConfigurationVariable != null)
					{
						if (value)
							EnabledAtDirectCurrentConfigurationVariable.Value = (byte?)((EnabledAtDirectCurrentConfigurationVariable.Value ?? 0) | 0x20);
						else
							EnabledAtDirectCurrentConfigurationVariable.Value = (byte?)((EnabledAtDirectCurrentConfigurationVariable.Value ?? 0) & 0x1f);
					}

					// The event is raised even for connectors without the value, where the setter
					// above changed nothing.
					OnPropertyChanged();
				}
			}
			public ConfigurationVariable[] EnabledAtDirectCurrentCv
			{
				get
				{
					// Returns null instead of an array, so callers see no backing value for A1 to
					// A8, A11 and the schemes.
					if (EnabledAtDirectCurrentConfigurationVariable == null)
						return null;

					return new ConfigurationVariable[] { new ConfigurationVariable(EnabledAtDirectCurrentConfigurationVariable) };
				}
			}


			/// <summary>
			/// The second blink generator, turn-on effect and light effect are fixed off, like the
			/// first set.
			/// </summary>
			public bool HasExtendedBlinkGenerator2Cross { get; } = false;
            public bool IsExtendedBlinkGenerator2Cross
            {
                get { return false; }
                set { OnPropertyChanged(); }
            }
            public ConfigurationVariable[] IsExtendedBlinkGenerator2CrossCv { get => null; }
            public byte ExtendedBlinkGenerator2Index
            {
                get { return 0; }
                set { OnPropertyChanged(); }
            }
            public ConfigurationVariable[] ExtendedBlinkGenertator2PickerCv { get => null; }

            public bool HasTurnOnEffect2 { get => false; }
            public eConnectorTurnOnEffect TurnOnEffect2 { get => default(eConnectorTurnOnEffect); set { OnPropertyChanged(); } }
            public eConnectorTurnOnEffect[] PossibleTurnOnEffects2 { get => new eConnectorTurnOnEffect[] { }; }
            public ConfigurationVariable[] TurnOnEffect2Cv { get => null; }

            public bool HasLightEffect2 { get => false; }
            public eConnectorEffect LightEffect2 { get => default(eConnectorEffect); set { OnPropertyChanged(); } }
            /// <summary>
            /// Empty, unlike PossibleLightEffects, which offers None.
            /// </summary>
            public eConnectorEffect[] PossibleLightEffects2 { get => new eConnectorEffect[] { }; }
            public ConfigurationVariable[] LightEffect2Cv { get => null; }



            /// <summary>
            /// Steam load, auto-off and their second-channel counterparts are all reported absent.
            /// Their values read 0, false or null, and their reset methods do nothing.
            /// </summary>
            public bool HasSteamPwmLoad { get => false; }
            public byte SteamPwmLoad { get => 0; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] SteamPwmLoadCv { get => null; }
            public uint SteamPwmLoadMaximum { get => 1; }
            public double SteamPwmLoadMultiplier { get => 1d; }

            public bool HasAutoOff { get => false; }

            public bool HasAutoOffTime { get => false; }
            public bool IsAutoOffTimeEnabled { get => false; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] IsAutoOffTimeEnabledCv { get => null; }

            public bool HasAutoOffTimeDirectional { get; }  = false;
            public eDirections? AutoOffTimeDirectional { get => null; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOffTimeDirectionalCv { get; } = null;

            public bool HasAutoOffTimeSpeedDependentStop { get; } = false;
            public bool AutoOffTimeSpeedDependentStopEnabled { get => false; set { OnPropertyChanged(); } }

            public bool HasAutoOffTimeSpeedDependentSlow { get; } = false;
            public bool AutoOffTimeSpeedDependentSlowEnabled { get => false; set { OnPropertyChanged(); } }

            public bool HasAutoOffTimeSpeedDependentFast { get; } = false;
            public bool AutoOffTimeSpeedDependentFastEnabled { get => false; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOffTimeSpeedDependentCv { get; } = null;

            public bool HasAutoOffTimeReOn { get; } = false;
            public bool AutoOffTimeReOn { get => false; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOffTimeReOnCv { get; } = null;

            public uint AutoOffTime { get => 0; set { OnPropertyChanged(); } }
            public uint AutoOffTimeMaximum { get => 1; }
            public double AutoOffTimeMultiplier { get => 1; }
            public ConfigurationVariable[] AutoOffTimeCv { get => null; }
            /// <summary>
            /// There is nothing to reset, because the auto-off time has no backing value.
            /// </summary>
            public void AutoOffTimeFactoryReset() { }

            public bool HasSteamPwmBasedOnLoad { get => false; }
            public bool IsSteamPwmBasedOnLoad { get => false; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] IsSteamPwmBasedOnLoadCv { get => null; }

            public virtual bool HasSteamLoadThreshold { get; } = false;
            public virtual byte SteamLoadThreshold { get => 0; set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamLoadThresholdCv { get; } = null;

            public virtual bool HasSteamPwmDrive { get; } = false;
            public virtual byte SteamPwmDrive { get => 0; set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamPwmDriveCv { get; } = null;

            public virtual bool HasSteamSpeedThreshold { get; } = false;
            public virtual byte SteamSpeedThreshold { get => 0; set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamSpeedThresholdCv { get; } = null;


            public bool HasSteamPwmActivating2 { get => false; }
            public byte SteamPwmActivating2 { get => 0; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] SteamPwmActivating2Cv { get => null; }
            public uint SteamPwmActivating2Maximum { get => 1; }
            public double SteamPwmActivating2Multiplier { get => 1d; }

            public bool HasSteamPwmLoad2 { get => false; }
            public byte SteamPwmLoad2 { get => 0; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] SteamPwmLoad2Cv { get => null; }
            public uint SteamPwmLoad2Maximum { get => 1; }
            public double SteamPwmLoad2Multiplier { get => 1d; }

            public virtual bool HasSteamLoadThreshold2 { get; } = false;
            public virtual byte SteamLoadThreshold2 { get => 0; set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamLoadThreshold2Cv { get; } = null;

            public virtual bool HasSteamPwmDrive2 { get; } = false;
            public virtual byte SteamPwmDrive2 { get => 0; set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamPwmDrive2Cv { get; } = null;

            public virtual bool HasSteamSpeedThreshold2 { get; } = false;
            public virtual byte SteamSpeedThreshold2 { get => 0; set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamSpeedThreshold2Cv { get; } = null;


            public bool HasAutoOff2 { get => false; }

            public bool HasAutoOff2Time { get => false; }
            public bool IsAutoOff2TimeEnabled { get => false; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] IsAutoOff2TimeEnabledCv { get => null; }

            public uint AutoOff2Time { get => 0; set { OnPropertyChanged(); } }
            public uint AutoOff2TimeMaximum { get => 1; }
            public double AutoOff2TimeMultiplier { get => 1; }
            public ConfigurationVariable[] AutoOff2TimeCv { get => null; }

            public bool HasAutoOff2TimeDirectional { get; } = false;
            public eDirections? AutoOff2TimeDirectional { get => null; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOff2TimeDirectionalCv { get; } = null;
            public bool HasAutoOff2TimeSpeedDependentStop { get; } = false;
            public bool AutoOff2TimeSpeedDependentStopEnabled { get => false; set { OnPropertyChanged(); } }

            public bool HasAutoOff2TimeSpeedDependentSlow { get; } = false;
            public bool AutoOff2TimeSpeedDependentSlowEnabled { get => false; set { OnPropertyChanged(); } }

            public bool HasAutoOff2TimeSpeedDependentFast { get; } = false;
            public bool AutoOff2TimeSpeedDependentFastEnabled { get => false; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOff2TimeSpeedDependentCv { get; } = null;

            public bool HasAutoOff2TimeReOn { get; } = false;
            public bool AutoOff2TimeReOn { get => false; set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOff2TimeReOnCv { get; } = null;

            public void AutoOff2TimeFactoryReset() { }
			/// <summary>
			/// This throws on connectors that have no DC-enable value, because the value object is
			/// null there.
			/// </summary>
			public void EnabledAtDirectCurrentFactoryReset() { EnabledAtDirectCurrentConfigurationVariable.Value = (byte?)((EnabledAtDirectCurrentConfigurationVariable.Value ?? 0) & 0x1f); }


			#region InputConfiguration

			/// <summary>
			/// Input configuration is virtual and reports no input use, pull resistor or trigger.
			/// Its Cv getters have no setter, so they stay null.
			/// </summary>
			public virtual bool HasConnectorInputUsing { get => false; }
            public virtual eConnectorInputUsing ConnectorInputUsing { get => eConnectorInputUsing.None; set { OnPropertyChanged(); } }
            public virtual eConnectorInputUsing[] ConnectorInputUsings { get => new eConnectorInputUsing[] {  }; }
            public virtual ConfigurationVariable[] ConnectorInputUsingCv { get; }

            public virtual bool HasConnectorInputPullUpPullDown { get => false; }
            public virtual eConnectorInputPullUpPullDown ConnectorInputPullUpPullDown { get => eConnectorInputPullUpPullDown.None; set { OnPropertyChanged(); } }
            public virtual eConnectorInputPullUpPullDown[] ConnectorInputPullUpPullDowns { get => new eConnectorInputPullUpPullDown[] { }; }
            public virtual ConfigurationVariable[] ConnectorInputPullUpPullDownCv { get; }

            public virtual bool HasConnectorInputTrigger { get => false; }
            public virtual eConnectorInputTrigger ConnectorInputTrigger { get => default(eConnectorInputTrigger); set { OnPropertyChanged(); } }
            public virtual eConnectorInputTrigger[] ConnectorInputTriggers { get => new eConnectorInputTrigger[] {  }; }
            public virtual ConfigurationVariable[] ConnectorInputTriggerCv { get; }

            public virtual bool HasConnectorInputTriggerTimeout { get => false; }
            public virtual int ConnectorInputTriggerTimeout { get => 0; set { OnPropertyChanged(); } }
            public virtual int ConnectorInputTriggerTimeoutMaximum { get => 1; }
            public virtual double ConnectorInputTriggerTimeoutMultiplier { get => 1; }
            public virtual ConfigurationVariable[] ConnectorInputTriggerTimeoutCv { get; }

            #endregion InputConfiguration




            /// <summary>
            /// The change event is posted to the UI thread, so a caller on a worker thread does not
            /// raise it directly.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
            {
                // Equal values return false before anything is stored, so neither the callback nor
                // the event follows.
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;       
                onChanged?.Invoke();
                // Unlike OnPropertyChanged, which raises the event on the calling thread, this
                // posts it to the main thread. The event therefore arrives after SetProperty has
                // returned.
                Device.BeginInvokeOnMainThread(() => OnPropertyChanged(propertyName));
                return true;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                // Raised synchronously on the caller's thread. The stub setters above call this
                // directly.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool HasConnectors { get => true; }

        /// <summary>
        /// Each call finds or creates the decoder's connector records. Missing ones are added to
        /// the decoder's list once and reused afterwards, so repeated calls do not duplicate them.
        /// The order is A1 to A13 and then schemes 1 to 15.
        /// </summary>
        public IConnector[] GetConnectors()
        {
            // A new wrapper is created for every connector on every call. Wrappers from different
            // calls do not share their cached SUSI objects, while the underlying connector records
            // are shared.
            var connectors = new List<IConnector>();

            // Each output is looked up by physical name. A missing record is created as an output
            // in the off state and appended to the decoder's list.
            var decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA1);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA1, eConnectorType.Output, eConnectorState.Off);
                // Adding to Connectors changes the decoder's own list, so the new record persists
                // beyond this call and is found by the next lookup.
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA2);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA2, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA3);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA3, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA4);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA4, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA5);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA5, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA6);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA6, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA7);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA7, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA8);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA8, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA9);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA9, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA10);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA10, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            // A11 gets a record and a wrapper like the others, although neither brightness nor DC
            // enabling is backed for it.
            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA11);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA11, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA12);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA12, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorPhysical.TrainBusA13);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorPhysical.TrainBusA13, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            // Scheme records are created from their logical names, and their wrappers then take
            // the fallback branch in Name.
            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme1);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme1, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme2);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme2, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme3);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme3, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme4);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme4, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme5);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme5, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme6);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme6, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme7);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme7, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme8);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme8, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme9);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme9, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme10);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme10, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme11);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme11, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme12);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme12, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme13);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme13, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme14);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme14, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));

            decoderConnector = Decoder.DecoderInternal.GetConnectorByName(eConnectorLogical.TrainBusScheme15);
            if (decoderConnector == null)
            {
                decoderConnector = new Connector(eConnectorLogical.TrainBusScheme15, eConnectorType.Output, eConnectorState.Off);
                Decoder.DecoderInternal.Connectors.Add(decoderConnector);
            }
            connectors.Add(new SolderaTrainBusConnector(this, decoderConnector));


            // The result holds 28 entries: the 13 outputs followed by the 15 schemes.
            return connectors.ToArray();
        }


        /// <summary>
        /// No input connectors are exposed, so both accessors return null. They are virtual, so a
        /// subclass can override them.
        /// </summary>
        public virtual IConnector GetInputConnector1()
        {
            return null;
        }

        public virtual IConnector GetInputConnector2()
        {
            return null;
        }


        public virtual bool HasConnectorsLogicalSeparateConfiguration
        {
            get
            {
                return false;
            }
        }

        #region CanInterchangeFrontRearLights

        /// <summary>
        /// Swapping front and rear lights is not offered. The setter below only raises an event.
        /// </summary>
        public bool CanInterchangeFrontRearLights { get => false; }

        public bool AreFrontRearLightsInterchanged
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged();
            }
        }

        public ConfigurationVariable[] AreFrontRearLightsInterchangedCv { get => null; }

        #endregion CanInterchangeFrontRearLights

        #region Aux8

        /// <summary>
        /// Aux8 is not available. Both of its use flags read false, and their setters only raise
        /// events.
        /// </summary>
        public bool HasAux8 { get => false; }

        public bool UseAux8ConnectorForLogicOutput
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged();
            }
        }

        public bool UseAux8ConnectorForLogicInput
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged();
            }
        }


        #endregion Aux8

        #region High frequency PWM

        public bool CanUseHighPwmFrequency { get => false; }

        public bool UseHighPwmFrequency
        {
            get { return false; }
            set { OnPropertyChanged(); }
        }

        public string UseHighPwmFrequencyText { get => string.Empty; }

        public ConfigurationVariable[] UseHighPwmFrequencyCv { get => null; }

        #endregion High frequency PWM
        #region SUSI as LogiKKs

        #region Outputs

        /// <summary>
        /// These members of this object are fixed stubs. The HasTrainBus probe consults the
        /// decoder's own SUSI-use flags, not these.
        /// </summary>
        public bool CanUseSusiConnectorsAsLogicOutputs { get => false; }

        public bool UseSusiConnectorsAsLogicOutputs
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged();
            }
        }

        public ConfigurationVariable[] UseSusiConnectorsAsLogicOutputsCv { get => null; }

        #endregion Outputs

        #region Inputs

        public bool CanUseSusiConnectorsAsLogicInputs { get => false; }

        public bool UseSusiConnectorsAsLogicInputs
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged();
            }
        }

        public ConfigurationVariable[] SusiConnectorsAsLogicInputsCv { get => null; }

        #endregion Inputs

        #endregion LogiKKs

        #region SUSI as Servos

        public bool CanUseSusiConnectorsAsServos { get => false; }

        public bool UseSusiConnectorsAsServos
        {
            get
            {
                return false;
            }
            set
            {
                OnPropertyChanged();
            }
        }

        public ConfigurationVariable[] UseSusiConnectorsAsServosCv { get => null; }

        #endregion SUSI as Servos

        #region FirmwareUpdate

        /// <summary>
        /// This depends only on the command station type, not on HasTrainBus. It can therefore be
        /// true before detection runs and for a decoder without a controller.
        /// </summary>
        public bool HasTrainBusFirmwareUpdate => Decoder.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

        /// <summary>
        /// This blocks the caller while 1005 is read four times, 250 ms apart. It returns null when
        /// there is no bus, when the station is not the smart programmer, or when nothing was read.
        /// </summary>
        public Dictionary<eTrainBusFirmwareIdentifier, Version> TrainBusFirmwareVersionsCurrent
        {
            get
            {
                // HasTrainBus is evaluated first, so this getter can itself run the full detection
                // probe before the firmware reads start.
                if (HasTrainBus && Decoder.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                {
                    // The dictionary is filled from the reading thread and read here only after
                    // the wait has returned.
                    var response = new Dictionary<eTrainBusFirmwareIdentifier, Version>();

                    var cts = new CancellationTokenSource();

                    // Like the detection probe, the reads run from a separate thread while the
                    // caller waits on the token. Here there is no timeout, so the caller waits for
                    // all four iterations.
                    var t = new Thread(async () => {

                        var firmware_cv = (Decoder.DecoderInternal as ISusi).GetSusiConfigurationVariable(0, 1005, "Firmware Information");

                        for (var i = 0; i < 4; i++)
                        {
                            try
                            {
                                // Each iteration can yield a different slot. When a later read
                                // lands in a slot that is already filled, Add throws, the catch
                                // absorbs the exception, and the first version for that slot is
                                // kept.
                                await firmware_cv.Read();

                                // The top two bits select the firmware slot and the low four bits
                                // give the major version. For example, 0x43 becomes Secondary
                                // 3.0.0.0. An unread value is treated as 0xff, which matches no
                                // slot.
                                if (((firmware_cv.Value ?? 0xff) & 0xc0) == 0)
                                    response.Add(eTrainBusFirmwareIdentifier.MainController, new Version((firmware_cv.Value ?? 0xff) & 0x0f, 0, 0, 0));

                                if (((firmware_cv.Value ?? 0xff) & 0xc0) == 0x40)
                                    response.Add(eTrainBusFirmwareIdentifier.Head1Controller, new Version((firmware_cv.Value ?? 0xff) & 0x0f, 0, 0, 0));

                                // A top-bits value of 0xc0 matches none of the three checks and
                                // adds nothing.
                                if (((firmware_cv.Value ?? 0xff) & 0xc0) == 0x80)
                                    response.Add(eTrainBusFirmwareIdentifier.Head2Controller, new Version((firmware_cv.Value ?? 0xff) & 0x0f, 0, 0, 0));
                            }
                            catch (Exception ex) { }

                            // The 250 ms pause follows every read, including a failed one, so the
                            // loop takes at least one second.
                            await AsyncHelpers.Delay(250);
                        }

                        // Every read error is caught inside the loop, so this line is reached
                        // after the fourth iteration and releases the caller.
                        cts.Cancel();
                        
                    });

                    t.Start();

                    WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });

                    // An empty dictionary is turned into null, so a caller cannot tell an
                    // unreadable value apart from a missing controller.
                    if (response.Count > 0)
                        return response;
                }

                return null;
            }
        }
        public bool IsTrainBusFirmwareUpdateAvailable { get; }
        public void CheckTrainBusFirmwareUpdateAvailable()
        {
        }
        /// <summary>
        /// This blocks on a version lookup. The same available version is reported for the
        /// secondary and tertiary slots and none for the primary. It is null if there is no
        /// product, no id, or the lookup fails.
        /// </summary>
        public Dictionary<eTrainBusFirmwareIdentifier, SoftwareVersion> TrainBusFirmwareUpdateAvailable {
            get
            {
                SoftwareVersion softwareVersion = null;

                try
                {
                    // A null product record makes this line throw. The exception is caught below,
                    // and the property then returns null.
                    var id = Decoder.SolderaProduct.Configuration.TrainBusFirmwareId;

                    // The lookup runs only with a non-empty id; an empty id leaves the version
                    // null and the result null.
                    if (!string.IsNullOrEmpty(id))
                        softwareVersion = AsyncHelpers.RunSync(async () => await SoftwareVersion.GetSoftwareVersion(id));
                }
                catch (Exception ex) { }

                if (softwareVersion != null)
                    return new Dictionary<eTrainBusFirmwareIdentifier, SoftwareVersion>()
                    {
                        { eTrainBusFirmwareIdentifier.Head1Controller, softwareVersion },
                        { eTrainBusFirmwareIdentifier.Head2Controller, softwareVersion },
                        { eTrainBusFirmwareIdentifier.MainController, null }
                    };

                return null;
            }
        }
        /// <summary>
        /// Returns false without contacting the decoder. The body contains no await, so the
        /// returned task is already complete when the method returns.
        /// </summary>
        public async Task<bool> TrainBusFirmwareUpdateInstall(IProgressState progressState, byte[] data = null) 
        { 
            return false;
        }

        #endregion FirmwareUpdate

        #region SmokeUnitCalibrationWheelTrigger

        /// <summary>
        /// Smoke-unit calibration is not backed: the flag, the maximum and the value array keep
        /// their default values, and the value reads 0.
        /// </summary>
        public bool HasSmokeUnitCalibrationWheelTrigger { get; }
        public byte SmokeUnitCalibrationWheelTrigger
        {
            get
            {
                return 0;
            }
            set
            {
                OnPropertyChanged();
            }
        }

        public uint SmokeUnitCalibrationWheelTriggerMaximum { get; }
        public ConfigurationVariable[] SmokeUnitCalibrationWheelTriggerCv { get; }
        public void SmokeUnitCalibrationWheelTriggerFactoryReset() { }

        #endregion SmokeUnitCalibrationWheelTrigger

        #endregion Connectors

        #region SharedFunctionKeys

        /// <summary>
        /// Key management is delegated to the decoder, so keys added here appear in every list
        /// built from Decoder.GetFunctionKeys.
        /// </summary>
        public IFunctionKey AddFunctionKey(byte number)
        {
            return Decoder.AddFunctionKey(number);
        }
        public IFunctionKey[] GetFunctionKeys()
        {
            return Decoder.GetFunctionKeys();
        }
        public IFunctionKey GetFunctionKey(byte number)
        {
            // A linear scan that returns the first key with the given number, or null when none
            // matches. The mapping constructor relies on that null to leave Ons empty.
            var functionKeys = GetFunctionKeys();

            for (int i = 0; i < functionKeys.Length; i++)
                if (functionKeys[i].Number == number)
                    return functionKeys[i];

            return null;
        }
        public void RemoveFunctionKey(IFunctionKey functionKey)
        {
            Decoder.RemoveFunctionKey(functionKey);
        }

        #endregion SharedFunctionKeys

        #region ToggleFunctionKey

        public bool CanToggleFunctionKey { get => true; }
        /// <summary>
        /// The key itself and keys above 31 are excluded, because mappings store the key in 5 bits.
        /// </summary>
        public IFunctionKey[] GetToggleFunctionKeyPossibilities(IFunctionKey functionKey)
        {
            var list = new List<IFunctionKey>();

            var allFunctionKeys = GetFunctionKeys();

            // Example: for F3 with keys F0 to F40 defined, the result is F0 to F2 and F4 to F31.
            foreach (var f in allFunctionKeys)
                if (f.Number != functionKey.Number && f.Number <= 31)
                    list.Add(f);

            return list.ToArray();
        }

        public string[] GetToggleFunctionKeyWarnings(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
            var list = new List<string>();

            // The warning applies only to products with a loco light controller and no detected
            // bus controller.
            if (Decoder.SolderaProduct != null && !HasTrainBus && Decoder.SolderaProduct.HasLocoLightController)
                list.Add("dialog.functionKeySwapWarningPlc");

            return list.ToArray();
        }

        /// <summary>
        /// In each mapping, keys are swapped only when exactly one of the two is present; a mapping
        /// holding both or neither is left alone. Every mapping's stored value is then rewritten
        /// from its Ons list.
        /// </summary>
        public void ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
            // GetFunctionMappings builds the mappings on first use, so a toggle can trigger their
            // construction and the reads that come with it.
            var functionMappings = GetFunctionMappings();
            // Every mapping is rewritten after the swap, even one the swap did not touch, so each
            // toggle sets Value on all 19 mapping objects.
            foreach (var functionMapping in functionMappings)
            {
                var ons = functionMapping.Ons.GetList();
                var offs = functionMapping.Offs.GetList();

                // Keys are located by number here, while Remove and Add below take the key objects
                // that were passed in.
                var ons1Index = Array.IndexOf(ons, functionKey1.Number);
                var ons2Index = Array.IndexOf(ons, functionKey2.Number);
                var offs1Index = Array.IndexOf(offs, functionKey1.Number);
                var offs2Index = Array.IndexOf(offs, functionKey2.Number);

                // Example: a mapping with Ons [F2] and a toggle of F2 and F5 ends with Ons [F5],
                // while Ons [F2, F5] is left as it is.
                if (ons1Index <= -1 || ons2Index <= -1)
                {
                    if (ons1Index > -1)
                    {
                        // Removing first and then adding puts the new key at the end of the list.
                        // Only the first entry in Ons is stored in the byte.
                        functionMapping.Ons.Remove(functionKey1);
                        functionMapping.Ons.Add(functionKey2);
                    }
                    else if (ons2Index > -1)
                    {
                        functionMapping.Ons.Remove(functionKey2);
                        functionMapping.Ons.Add(functionKey1);
                    }
                }

                // Offs is swapped the same way. The mapping classes in this file never add to Offs
                // themselves.
                if (offs1Index <= -1 || offs2Index <= -1)
                {
                    if (offs1Index > -1)
                    {
                        functionMapping.Offs.Remove(functionKey1);
                        functionMapping.Offs.Add(functionKey2);
                    }
                    else if (offs2Index > -1)
                    {
                        functionMapping.Offs.Remove(functionKey2);
                        functionMapping.Offs.Add(functionKey1);
                    }
                }

                (functionMapping as SolderaTrainBusFunctionMapping).SetFunctionKeyConfigurationVariable();
            }
        }

        #endregion ToggleFunctionKey

        #region FunctionMappings

        /// <summary>
        /// The mappings are fixed: none can be added or removed, and complex mapping is not
        /// supported.
        /// </summary>
        public bool HasFunctionMapping { get; } = true;
        public bool IsComplexMappingSupported { get; } = false;
        public bool IsComplexMappingEnabled { get => false; set { OnPropertyChanged(); } }
        public ConfigurationVariable[] IsComplexMappingEnabledCv { get => null; }
        public virtual bool HasMappingSoundFlag { get; }
        /// <summary>
        /// Completes after a 10 ms delay and reports true without changing any mapping.
        /// </summary>
        public virtual async Task<bool> ConvertSimpleMappingToComplexMapping() { await Task.Delay(10); return true; }
        public bool CanAddFunctionMapping { get => false; }

        

        /// <summary>
        /// The mappings are built once and reused. The first call constructs every mapping, and
        /// each one may read its value synchronously.
        /// </summary>
        public IFunctionMapping[] GetFunctionMappings()
        {
            InitFunctionMappings();

            // Values are returned in dictionary enumeration order. Callers that need a defined
            // order can sort them with CompareTo, which compares Index.
            return functionMappings.Values.ToArray();
        }

        public IFunctionMapping AddFunctionMapping() { return null; }
        public void RemoveFunctionMapping(IFunctionMapping functionMapping) { }


        /// <summary>
        /// Null until InitFunctionMappings runs. Afterwards it holds 19 entries keyed by connector
        /// name and is not replaced in this class.
        /// </summary>
        Dictionary<eConnectorName, IFunctionMapping> functionMappings = null;
        public IFunctionMapping GetFunctionMappingForConnector(eConnectorName connectorName)
        {
            InitFunctionMappings();

            // Connectors without a mapping, such as A1 to A8, A11 and A12's neighbours outside the
            // list, return null here.
            if (functionMappings.ContainsKey(connectorName))
                return functionMappings[connectorName];

            return null;
        }

        /// <summary>
        /// Schemes 1 to 15 use values 982 to 996. Outputs A9, A10, A12 and A13 use 1000, 1001, 1002
        /// and 1004, the same values the connectors use for DC enabling.
        /// </summary>
        private void InitFunctionMappings()
        {
            if (functionMappings == null)
            {
                // Each constructor below may read its value from the decoder, so building the
                // dictionary can involve up to 19 blocking reads.
                functionMappings = new Dictionary<eConnectorName, IFunctionMapping>();

                functionMappings.Add(eConnectorLogical.TrainBusScheme1, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme1, 982));
                functionMappings.Add(eConnectorLogical.TrainBusScheme2, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme2, 983));
                functionMappings.Add(eConnectorLogical.TrainBusScheme3, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme3, 984));
                functionMappings.Add(eConnectorLogical.TrainBusScheme4, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme4, 985));
                functionMappings.Add(eConnectorLogical.TrainBusScheme5, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme5, 986));
                functionMappings.Add(eConnectorLogical.TrainBusScheme6, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme6, 987));
                functionMappings.Add(eConnectorLogical.TrainBusScheme7, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme7, 988));
                functionMappings.Add(eConnectorLogical.TrainBusScheme8, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme8, 989));
                functionMappings.Add(eConnectorLogical.TrainBusScheme9, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme9, 990));
                functionMappings.Add(eConnectorLogical.TrainBusScheme10, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme10, 991));
                functionMappings.Add(eConnectorLogical.TrainBusScheme11, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme11, 992));
                functionMappings.Add(eConnectorLogical.TrainBusScheme12, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme12, 993));
                functionMappings.Add(eConnectorLogical.TrainBusScheme13, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme13, 994));
                functionMappings.Add(eConnectorLogical.TrainBusScheme14, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme14, 995));
                functionMappings.Add(eConnectorLogical.TrainBusScheme15, new SolderaTrainBusFunctionMappingScheme(this, eConnectorLogical.TrainBusScheme15, 996));

                // Auxiliary mappings are given physical connector names, which is what gives them
                // the analog flag through HasAnalog.
                functionMappings.Add(eConnectorPhysical.TrainBusA9, new SolderaTrainBusFunctionMappingAuxiliary(this, eConnectorPhysical.TrainBusA9, 1000));
                functionMappings.Add(eConnectorPhysical.TrainBusA10, new SolderaTrainBusFunctionMappingAuxiliary(this, eConnectorPhysical.TrainBusA10, 1001));

                functionMappings.Add(eConnectorPhysical.TrainBusA12, new SolderaTrainBusFunctionMappingAuxiliary(this, eConnectorPhysical.TrainBusA12, 1002));
                // 1003, which lies between 1002 and 1004, is the heads-off value and is not given
                // a mapping in this dictionary.
                functionMappings.Add(eConnectorPhysical.TrainBusA13, new SolderaTrainBusFunctionMappingAuxiliary(this, eConnectorPhysical.TrainBusA13, 1004));
            }
        }

        /// <summary>
        /// This is one function mapping backed by a single SUSI value. Bits 0 to 4 hold the
        /// switching key, where 31 means none, and bit 5 holds the analog flag for physical
        /// outputs.
        /// </summary>
        public abstract class SolderaTrainBusFunctionMapping : IFunctionMapping
        {
            /// <summary>
            /// Each mapping owns its own lists. Ons is filled by the constructor from the stored
            /// key, and OutsPhysical or OutsLogical holds the single connector.
            /// </summary>
            public IFunctionMappingOns Ons { get; } = new SolderaTrainBusFunctionMappingOns();
            public IFunctionMappingOffs Offs { get; } = new SolderaTrainBusFunctionMappingOffs();
            public IFunctionMappingOutsPhysical OutsPhysical { get; } = new SolderaTrainBusFunctionMappingOutsPhysical();
            public IFunctionMappingOutsLogical OutsLogical { get; } = new SolderaTrainBusFunctionMappingOutsLogical();
            public IFunctionMappingOutsSound OutsSound { get; } = new SolderaTrainBusFunctionMappingOutsSound();

            private ushort cvindex = 0;
            private string name = string.Empty;
            private ConfigurationVariableSusi configurationVariable = null;
            private eDirections? direction = null;
            /// <summary>
            /// Cached copy of bit 5. It is set in the constructor and by IsAnalog, and it is not
            /// refreshed when the stored byte changes later through other paths.
            /// </summary>
            private bool isAnalog = false;

            public SolderaTrainBusFunctionMapping(SolderaTrainBus decoder, eConnectorName connector, ushort cvIndex)
            {
                Decoder = decoder;
                CvIndex = cvIndex;

                // This turns on automatic reading for the whole decoder, not just this mapping.
                Decoder.Decoder.DecoderInternal.AutomaticReadConfigurationVariable = true;

                // A mapping for an eConnectorPhysical goes into OutsPhysical and one for an
                // eConnectorLogical into OutsLogical. That choice later decides HasAnalog and
                // Index.
                if (connector is eConnectorPhysical)
                    OutsPhysical.Add(connector);

                if (connector is eConnectorLogical)
                    OutsLogical.Add(connector);

                // On any other command station nothing is read: Ons stays empty and isAnalog stays
                // false, so the mapping reports itself as unused.
                if (Decoder.Decoder.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                {
                    // Touching ConfigurationVariable here triggers a synchronous read when no
                    // decoder value is present yet.
                    var functionKeyNumber = (byte)((ConfigurationVariable.Value ?? ConfigurationVariable.DefaultValue) & 0x1f);

                    // A value of 31 in the key field means "no key", so Ons stays empty.
                    if (functionKeyNumber != 0x1f)
                    {
                        // A key number with no defined key yields null, and Ons then stays empty
                        // even though the stored byte names a key.
                        var ons = Decoder.GetFunctionKey(functionKeyNumber);

                        if (ons != null)
                            Ons.Add(ons);
                    }

                    // Example: a stored 0x27 on A9 gives key F7 with analog on, while the same
                    // byte on a scheme gives F7 and leaves isAnalog false.
                    if (HasAnalog)
                        isAnalog = ((ConfigurationVariable.Value ?? ConfigurationVariable.DefaultValue) & 0x20) > 0;
                }

            }


            public SolderaTrainBus Decoder { get; private set; }
            public ushort CvIndex
            {
                get { return cvindex; }
                private set { cvindex = value; }
            }
            /// <summary>
            /// A logical connector takes precedence, and 0 is returned when neither is set.
            /// CompareTo orders mappings by this value.
            /// </summary>
            public int Index
            {
                get
                {
                    if (OutsLogical.Count > 0)
                        return OutsLogical[0].InternalValue;

                    if (OutsPhysical.Count > 0)
                        return OutsPhysical[0].InternalValue;

                    return 0;
                }
            }
            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    // Name starts out empty and changes only through this setter, which posts its
                    // change event to the main thread.
                    SetProperty(ref name, value);
                }
            }
            public bool CanRemove { get => false; }
            public bool IsOnsMultiSelect { get => false; }
            public IFunctionKey[] PossibleSwitchingFunctions 
            {
                get
                {
                    var functionKeys = new List<IFunctionKey>();

                    // Keeps keys numbered 0 to 31, the numbers that fit the 5-bit key field of the
                    // mapping byte.
                    var allFunctionKeys = Decoder.GetFunctionKeys();
                    foreach (var f in allFunctionKeys)
                        if (f.Number <= 31)
                            functionKeys.Add(f);

                    return functionKeys.ToArray();
                }
            }
            /// <summary>
            /// The first access on the smart programmer performs a blocking read whenever the
            /// decoder value is still null.
            /// </summary>
            public ConfigurationVariableSusi ConfigurationVariable
            {
                get
                {
                    if (configurationVariable == null)
                    {
                       // Every mapping passes the same label strings, so only CvIndex tells their
                       // values apart.
                       configurationVariable = (Decoder.Decoder.DecoderInternal as ISusi).GetSusiConfigurationVariable(0, CvIndex, "Function Mapping", "AUX1");
                    }

                    // The read check runs on every access, not only the first, so a value still
                    // missing from the decoder is read again each time the property is used.
                    if (configurationVariable != null)
                        if (Decoder.Decoder.Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                            if (configurationVariable.DecoderValue == null)
                                AsyncHelpers.RunSync(() => configurationVariable.Read());

                    return configurationVariable;
                }
            }
            public ConfigurationVariable[] OnsCv { get => new ConfigurationVariable[] { new ConfigurationVariable(ConfigurationVariable) }; }
            /// <summary>
            /// Offs, shift mode, driving and direction are not stored in the byte, so they are
            /// reported as absent.
            /// </summary>
            public bool HasOffs { get => false; }
            public ConfigurationVariable[] OffsCv { get => null; }
            public bool HasShiftMode { get => false; }
            public bool IsShiftMode { get => false; set { value = false; } }
            public ConfigurationVariable[] IsShiftModeCv { get => null; }
            public bool HasDriving { get => false; }
            public bool? Driving { get => null; set { value = null; } }
            public ConfigurationVariable[] DrivingCv { get => null; }
            public bool HasDirection { get => false; }
            public eDirections? Direction {
                get { return direction; }
                set { OnPropertyChanged(); }
            }
            public ConfigurationVariable[] DirectionCv { get => null; }

            eConnectorName[] possibleOutsPhysical = null;
            public eConnectorName[] PossibleOutsPhysical { get => possibleOutsPhysical; }
            public eConnectorName[] PossibleOutsLogical { get => new eConnectorName[] { }; }
            public ISoundslot[] PossibleOutsSound { get => new ISoundslot[] { }; }

            public ConfigurationVariable[] OutsCv { get => null; }
            public bool HasFunctionMappingInfo { get => false; }
            public string FunctionMappingInfo { get => string.Empty; }

            public bool IsUsed
            {
                get
                {
                    // A mapping whose stored byte is 31, or whose stored key is not defined,
                    // counts as unused.
                    return Ons.Count > 0;
                }
            }

            /// <summary>
            /// Only physical outputs (A9, A10, A12, A13) carry the analog bit. For schemes bit 5 is
            /// ignored on write.
            /// </summary>
            public bool HasAnalog { get => OutsPhysical.Count > 0; }
            public bool IsAnalog
            {
                get
                {
                    return isAnalog;
                }
                set
                {
                    // The value is written only when the flag actually changes.
                    if (SetProperty(ref isAnalog, value))
                        SetFunctionKeyConfigurationVariable();
                }
            }

            public int CompareTo(IFunctionMapping other)
            {
                // Mappings are sorted by their connector's internal value, and equal indexes
                // compare as equal.
                return Index.CompareTo(other.Index);
            }
            public bool Remove()
            {
                // Both lists are cleared first, so Truncate sees them empty and stores 31.
                Ons.Clear();
                Offs.Clear();

                Truncate();

                return true;
            }
            /// <summary>
            /// The value is reset to 31 only when both lists are empty. Otherwise the stored value
            /// is left as is.
            /// </summary>
            public bool Truncate()
            {
                if (Ons.Count == 0 && Offs.Count == 0)
                    SetFunctionKeyConfigurationVariable();

                return true;
            }

            /// <summary>
            /// Only the first key in Ons is stored. For example, key 7 with analog on a physical
            /// output gives 7 + 32 = 39, and an empty list gives 31.
            /// </summary>
            public void SetFunctionKeyConfigurationVariable()
            {
                // Analog only counts when HasAnalog is true, so scheme bytes never get bit 5 from
                // this method.
                if (Ons.Count > 0)
                    ConfigurationVariable.Value = (byte)(Ons[0].Number + (HasAnalog ? (IsAnalog ? 32 : 0) : 0));
                else
                    ConfigurationVariable.Value = 31;
            }

            /// <summary>
            /// Sound flags are not part of this byte, so the value reads 0 and the array null.
            /// </summary>
            public virtual byte OutSoundFlag
            {
                get { return 0; }
                set { OnPropertyChanged(); }
            }
            public virtual ConfigurationVariable[] OutSoundFlagCv
            {
                get { return null; }
            }



            /// <summary>
            /// Same pattern as the connector's helper: equal values return false without storing
            /// anything or raising an event.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;       
                onChanged?.Invoke();
                Device.BeginInvokeOnMainThread(() => OnPropertyChanged(propertyName));
                return true;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            public class SolderaTrainBusFunctionMappingOns : ObservableCollection<IFunctionKey>, IFunctionMappingOns
            {
                /// <summary>
                /// Returns the key numbers in list order. ToggleFunctionKey searches these arrays
                /// by number.
                /// </summary>
                public byte[] GetList()
                {
                    var list = new List<byte>();

                    foreach (var item in this)
                        list.Add(item.Number);

                    return list.ToArray();
                }
            }

            public class SolderaTrainBusFunctionMappingOffs : ObservableCollection<IFunctionKey>, IFunctionMappingOffs
            {
                public byte[] GetList()
                {
                    var list = new List<byte>();

                    foreach (var item in this)
                        list.Add(item.Number);

                    return list.ToArray();
                }
            }

            public class SolderaTrainBusFunctionMappingOutsPhysical : ObservableCollection<eConnectorName>, IFunctionMappingOutsPhysical
            {
                /// <summary>
                /// Copies the collection into an array, so callers can inspect it without holding
                /// the live collection.
                /// </summary>
                public eConnectorName[] GetList()
                {
                    var list = new List<eConnectorName>();

                    foreach (var item in this)
                        list.Add(item);

                    return list.ToArray();
                }
            }

            public class SolderaTrainBusFunctionMappingOutsLogical : ObservableCollection<eConnectorName>, IFunctionMappingOutsLogical
            {
                public eConnectorName[] GetList()
                {
                    var list = new List<eConnectorName>();

                    foreach (var item in this)
                        list.Add(item);

                    return list.ToArray();
                }
            }

            public class SolderaTrainBusFunctionMappingOutsSound : ObservableCollection<ISoundslot>, IFunctionMappingOutsSound
            {
                /// <summary>
                /// Returns sound slot ids. Nothing in these mapping classes adds a sound slot.
                /// </summary>
                public byte[] GetList()
                {
                    var list = new List<byte>();

                    foreach (var item in this)
                        list.Add(item.Id);

                    return list.ToArray();
                }
            }
        }

        public class SolderaTrainBusFunctionMappingScheme : SolderaTrainBusFunctionMapping
        {
            /// <summary>
            /// Adds nothing to the base class. The parameter type limits schemes to logical
            /// connector names.
            /// </summary>
            public SolderaTrainBusFunctionMappingScheme(SolderaTrainBus decoder, eConnectorLogical connector, ushort cvIndex) : base(decoder, connector, cvIndex) { }
        }

        public class SolderaTrainBusFunctionMappingAuxiliary : SolderaTrainBusFunctionMapping
        {
            /// <summary>
            /// Adds nothing to the base class. The parameter type limits auxiliary mappings to
            /// physical connector names.
            /// </summary>
            public SolderaTrainBusFunctionMappingAuxiliary(SolderaTrainBus decoder, eConnectorPhysical connector, ushort cvIndex) : base(decoder, connector, cvIndex) { }
        }

        /// <summary>
        /// Built with a logical connector, so as a mapping it would decode the low five bits of
        /// 1003 as its switching key, the same field that head 1 off uses.
        /// </summary>
        public class SolderaTrainBusFunctionMappingHeadOff : SolderaTrainBusFunctionMapping
        {
            /// <summary>
            /// This fixes the value index at 1003, the head turn-off keys value.
            /// </summary>
            public SolderaTrainBusFunctionMappingHeadOff(SolderaTrainBus decoder, eConnectorLogical connector) : base(decoder, connector, 1003) { }
        }

        #endregion FunctionMappings

        #region ResetBasicSettings



        public bool CanResetBasicSettings => true;

        /// <summary>
        /// This writes 0 to 1021 and then 0xff to 1019, each twice with 500 ms pauses, and waits 1
        /// s and 3 s afterwards. The order and waits are part of the sequence. Write failures are
        /// swallowed, so true means only that the sequence ran on the smart programmer.
        /// </summary>
        public async Task<bool> ResetBasicSettings()
        {
            // Evaluating HasTrainBus first may run the blocking detection probe on the caller's
            // thread before any reset step.
            if (HasTrainBus && Decoder.Decoder is ISusi)
            {
                // The cast yields null for other command stations, and the method then returns
                // false without any write.
                var commandStation = Decoder.Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

                if (commandStation != null)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        try
                        {
                            // These writes go to the command station directly with plain indices,
                            // so no SUSI value object in this class is changed by them.
                            await commandStation.DccConfigurationVariableProgModeWrite(1021, 0);
                            await Task.Delay(500);
                        }
                        catch (Exception ex) { }
                    }

                    // With successful writes, the whole sequence takes at least 2 × 500 ms + 1 s +
                    // 2 × 500 ms + 3 s = 6 s.
                    await Task.Delay(1000);

                    for (int i = 0; i < 2; i++)
                    {
                        try
                        {
                            await commandStation.DccConfigurationVariableProgModeWrite(1019, 0xff);
                            await Task.Delay(500);
                        }
                        catch (Exception ex) { }
                    }

                    await Task.Delay(3000);

                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        #endregion ResetBasicSettings

        #region ResetAdvancedSettings

        public bool CanResetAdvancedSettings => false;

        /// <summary>
        /// Only the "resetAdvancedCvTrainBus" option acts. The reset is started without awaiting,
        /// so this returns before it finishes.
        /// </summary>
        public async Task<bool> ResetAdvancedSettings(string[] options)
        {
            // options must not be null, because Array.IndexOf throws ArgumentNullException for a
            // null array.
            if (Array.IndexOf(options, "resetAdvancedCvTrainBus") > -1)
            {
                ResetBasicSettings();
            }

            // True is returned whether or not the option was present.
            return true;
        }
        
        /// <summary>
        /// This is empty when no bus controller is detected, so the reset option is not offered.
        /// </summary>
        public string[] ResetAvailableAdvancedSettings
        {
            get
            {
                // Calling this may run detection, because HasTrainBus probes on first use.
                if (!HasTrainBus)
                    return new string[] { };

                return new string[] { "resetAdvancedCvTrainBus" };
            }
        }

        #endregion ResetAdvancedSettings

        #region ResetEeprom            



        /// <summary>
        /// Copying active settings to the factory settings is not offered; the method waits 1 ms
        /// and returns false.
        /// </summary>
        public bool CanCopyActiveSettingsToFactorySettings { get; }

        public async Task<bool> CopyActiveSettingsToFactorySettings() { await Task.Delay(1); return false; }

        #endregion ResetEeprom            

        #region INotifyPropertyChanged

        /// <summary>
        /// Same pattern as the nested classes: the event is posted to the main thread after the
        /// value is stored and the callback has run.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;       
            onChanged?.Invoke();
            Device.BeginInvokeOnMainThread(() => OnPropertyChanged(propertyName));
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The stub setters in this class call this directly, so their events fire on the
            // caller's thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged

        /// <summary>
        /// This collects every function-mapping value and every brightness value as key/value
        /// pairs. The DC-enable values are covered by the auxiliary mappings that share them.
        /// </summary>
        public KeyValuePair<ulong, byte>[] GetConfigurationVariables()
        {
            var l = new List<KeyValuePair<ulong, byte>>();

            // Ensures that the dictionary exists, which may construct all mappings and read their
            // values.
            InitFunctionMappings();

            var functionMappings2 = functionMappings.Values.ToArray();
            for (var i = 0; i < functionMappings2.Length; i++)
                if (functionMappings2[i] is SolderaTrainBusFunctionMapping)
                {
                    var functionMapping = functionMappings2[i] as SolderaTrainBusFunctionMapping;
                    // Reading ConfigurationVariable can perform a blocking read for each mapping
                    // whose decoder value is still null.
                    l.Add(ConfigurationVariableBankAndIndexToKeyValuePair(functionMapping.ConfigurationVariable));
                }

            // GetConnectors is called anew, so fresh wrappers are built and each brightness object
            // is looked up again.
            var connectors2 = GetConnectors();
            for (var i = 0; i < connectors2.Length; i++)
                if (connectors2[i] is SolderaTrainBusConnector)
                {
                    var connector = connectors2[i] as SolderaTrainBusConnector;
                    // A11 and the schemes have no brightness value and are skipped, which leaves
                    // 12 brightness entries.
                    if (connector.Dim1ConfigurationVariable != null)
                        l.Add(ConfigurationVariableBankAndIndexToKeyValuePair(connector.Dim1ConfigurationVariable));
                }

            // With every mapping present, the result holds 19 mapping entries followed by 12
            // brightness entries, 31 in all.
            return l.ToArray();
        }

        private KeyValuePair<ulong, byte> ConfigurationVariableBankAndIndexToKeyValuePair(ConfigurationVariableSusi configurationVariable)
        {
            // The bank goes above bit 23 and the index below it. Bank 0 with index 1019 gives
            // 1019; bank 1 gives 8388608 + 1019 = 8389627.
            var key = ((ulong)configurationVariable.Bank << 23) + configurationVariable.Index;
            // An unread value is exported as its default.
            var value = configurationVariable.Value ?? configurationVariable.DefaultValue;

            // Keys stay distinct across banks as long as each index stays below 2^23 = 8388608.
            return new KeyValuePair<ulong, byte>(key, value);
        }


    }
}
