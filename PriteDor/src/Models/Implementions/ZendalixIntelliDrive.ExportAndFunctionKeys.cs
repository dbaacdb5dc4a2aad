/*
 * Exports the decoder's configuration-variable values as a CSV table and manages its function
 * keys, including swapping two keys. The export reads every known CV, plus the SUSI CVs when the
 * internal decoder offers them, and packs each address into one ulong key. It sorts those keys and
 * unpacks each one into a table row. Function keys are wrapper objects created anew around the
 * Function objects in Decoder.Functions, and the toggle methods work on these wrappers.
 * ToggleFunctionKey blocks its caller until the mappings, loco-processor data, key properties and
 * stored decoder details have all been updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Files;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using Exception = System.Exception;
using IFunctionKey = PriteDor.Interfaces.Project.IFunctionKey;
using IFunctionMapping = PriteDor.Interfaces.Project.IFunctionMapping;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM,
        Interfaces.Project.IFunctionKeys, Interfaces.Project.IFunctionKeyManipulation, Interfaces.Project.IIntellimatic,
        Interfaces.Project.BrakeControl.IABC, Interfaces.Project.BrakeControl.IDC,
        Interfaces.Project.BrakeControl.IConstantBrakingDistance, Interfaces.Project.BrakeControl.IShuntingTango,
        Interfaces.Project.IConnectors, IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp,
        INeonLight, IFireboxesFlicker, Interfaces.Project.IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1,
        IServo2, IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, Interfaces.Project.IEngineDirectCurrent,
        Interfaces.Project.ILissy, Interfaces.Project.IFunctionMappings, Interfaces.Project.IErrorLog,
        Interfaces.CommandStation.IDecoderDetail, Interfaces.Project.IPowerManagement,
        System.ComponentModel.INotifyPropertyChanged, Interfaces.Project.ISimulation, Interfaces.Project.IReset,
        Interfaces.Project.IEngineSpeedRate2, Interfaces.Project.IEngineSpeedRate3
    {
        /// <summary>
        /// Builds one row per distinct CV address, ordered by the packed key. The page, bank and
        /// SUSI bank columns are filled only where they apply to the CV number and hold "-"
        /// otherwise. The SUSI bank header and column exist only when DecoderInternal implements
        /// ISusi, so every row has as many cells as there are headers.
        /// </summary>
        public override CsvFile ExportConfigurationVariable()
        {
            GetLocomotiveProgrammingFile();

            GC.Collect();

            // Null when the internal decoder has no SUSI support; this value switches both the
            // extra column and the SUSI loop on or off.
            BrilaTor.Interfaces.Decoder.ISusi susi = DecoderInternal as BrilaTor.Interfaces.Decoder.ISusi;

            CsvFile file = new CsvFile();
            file.Headers.Add("CV 31");
            file.Headers.Add("CV 32");

            if (susi != null)
            {
                file.Headers.Add("CV 1021");
            }

            file.Headers.Add("CV Index");
            file.Headers.Add("CV Value");

            // Each key packs the page at bit 47, the bank at bit 39 and the CV number in the low
            // bits. For example, page 1, bank 2 and CV 300 give 300 + 2^47 + 2×2^39, which the row
            // loop unpacks again. An address already present is skipped, so the first value read
            // for it is kept.
            Dictionary<ulong, byte> configurationVariableValues = new Dictionary<ulong, byte>();
            for (int i = 0; i < DecoderInternal.ConfigurationVariables.Count; i++)
            {
                ulong index = DecoderInternal.ConfigurationVariables[i].Index;
                index += (ulong)DecoderInternal.ConfigurationVariables[i].Page << 47;
                index += (ulong)DecoderInternal.ConfigurationVariables[i].Bank << 39;
                if (!configurationVariableValues.ContainsKey(index))
                {
                    BrilaTor.Models.Decoders.ConfigurationVariableValue cv =
                        DecoderInternal.GetConfigurationVariableStorage(
                            DecoderInternal.ConfigurationVariables[i].Page, DecoderInternal.ConfigurationVariables[i].Bank,
                            DecoderInternal.ConfigurationVariables[i].Index);

                    if (cv != null)
                    {
                        // The Temporary value takes precedence over the Decoder value, and 0 is
                        // exported when both are null.
                        configurationVariableValues.Add(index, cv.Temporary ?? cv.Decoder ?? 0);
                    }
                }
            }

            if (susi != null)
            {
                for (int i = 0; i < susi.SusiConfigurationVariables.Count; i++)
                {
                    ulong index = susi.SusiConfigurationVariables[i].Index;
                    // SUSI addresses put the bank at bit 23 instead: bank 3 and CV 900 give 900 +
                    // 3×2^23 = 25166724. A SUSI key equal to one already stored from the main list
                    // is skipped.
                    index += (ulong)susi.SusiConfigurationVariables[i].Bank << 23;
                    if (!configurationVariableValues.ContainsKey(index))
                    {
                        ConfigurationVariableValue cv =
                            DecoderInternal.GetConfigurationVariableStorage(susi.SusiConfigurationVariables[i].Bank,
                                susi.SusiConfigurationVariables[i].Index);

                        if (cv != null)
                        {
                            configurationVariableValues.Add(index, cv.Temporary ?? cv.Decoder ?? 0);
                        }
                    }
                }
            }

            ulong[] indexes = configurationVariableValues.Keys.ToArray();
            // Because each part of the key sits in higher bits than the next, ascending order
            // groups rows by page, then bank, then SUSI bank, then CV number.
            Array.Sort(indexes);

            for (int i = 0; i < indexes.Length; i++)
            {
                // The casts undo the packing by keeping the low 16 bits for the CV number and the
                // low 8 bits above each shift. For key 25166724 this gives CV 900 and SUSI bank 3,
                // since 3×2^23 leaves the low 16 bits at zero.
                ushort cvNumber = (ushort)indexes[i];
                byte cvPage = (byte)(indexes[i] >> 47);
                byte cvBank = (byte)(indexes[i] >> 39);
                byte cvSusiBank = (byte)(indexes[i] >> 23);

                List<object> fileData = new List<object>();

                // CVs 257 to 896 carry page and bank, and CVs 900 to 1020 carry the SUSI bank. All
                // other numbers, including 897 to 899, get "-" in every address column.
                if (cvNumber > 256 && cvNumber < 897)
                {
                    fileData.Add(cvPage);
                    fileData.Add(cvBank);

                    if (susi != null)
                    {
                        fileData.Add("-");
                    }
                }
                else if (cvNumber > 899 && cvNumber < 1021)
                {
                    fileData.Add("-");
                    fileData.Add("-");
                    if (susi != null)
                    {
                        fileData.Add(cvSusiBank);
                    }
                }
                else
                {
                    fileData.Add("-");
                    fileData.Add("-");
                    if (susi != null)
                    {
                        fileData.Add("-");
                    }
                }

                fileData.Add(cvNumber);
                fileData.Add(configurationVariableValues[indexes[i]]);
                file.Datas.Add(fileData);
            }

            return file;
        }

        #region Functionkeys

        /// <summary>
        /// Returns a new wrapper around the existing Function with that number, or else creates,
        /// registers and wraps a new Function. No Function is added when one with that number
        /// already exists. Each call returns a fresh wrapper object, even for the same Function.
        /// </summary>
        public override IFunctionKey AddFunctionKey(byte number)
        {
            foreach (BrilaTor.Models.Decoders.Function function in Decoder.Functions)
            {
                if (function.Number == number)
                {
                    return function.Number < 22
                        ? new ZendalixIntelliDriveFunctionKeyWithMfx(function)
                        : new ZendalixIntelliDriveFunctionKey(function);
                }
            }

            // The new function is created with null, the generic Function icon and two false
            // flags, then appended to the decoder's list so GetFunctionKeys sees it afterwards.
            BrilaTor.Models.Decoders.Function newFunction =
                new BrilaTor.Models.Decoders.Function(Decoder, number, null,
                    BrilaTor.Enums.RailCom.eFunctionIcon.Function, false, false);

            Decoder.Functions.Add(newFunction);

            return number < 22
                ? new ZendalixIntelliDriveFunctionKeyWithMfx(newFunction)
                : new ZendalixIntelliDriveFunctionKey(newFunction);
        }

        /// <summary>
        /// Wraps every Function of the decoder, in list order, in a new key object. Functions
        /// numbered below 21 get the mfx-capable wrapper and the rest get the plain one.
        /// </summary>
        public override IFunctionKey[] GetFunctionKeys()
        {
            List<ZendalixIntelliDriveFunctionKey> functionKeys = new List<ZendalixIntelliDriveFunctionKey>();

            foreach (BrilaTor.Models.Decoders.Function function in Decoder.Functions)
            {
                if (function.Number < 21)
                {
                    functionKeys.Add(new ZendalixIntelliDriveFunctionKeyWithMfx(function));
                }
                else
                {
                    functionKeys.Add(new ZendalixIntelliDriveFunctionKey(function));
                }
            }

            return functionKeys.ToArray();
        }

        #endregion

        #region Function Mapping

        public override bool CanToggleFunctionKey => true;

        /// <summary>
        /// Collects every key of the decoder except the one with the same number. The
        /// CanToggleFunctionKey check reads the passed key, so when that key reports false every
        /// iteration is skipped and the result is empty.
        /// </summary>
        public override Interfaces.Project.IFunctionKey[] GetToggleFunctionKeyPossibilities(
            Interfaces.Project.IFunctionKey functionKey)
        {
            List<Interfaces.Project.IFunctionKey> possibilities = new List<Interfaces.Project.IFunctionKey>();

            foreach (Interfaces.Project.IFunctionKey currentFunctionKey in GetFunctionKeys())
            {
                if (functionKey.Number.Equals(currentFunctionKey.Number))
                {
                    continue;
                }

                if (!functionKey.CanToggleFunctionKey)
                {
                    continue;
                }

                possibilities.Add(currentFunctionKey);
            }

            return possibilities.ToArray();
        }

        /// <summary>
        /// Adds a direct-current warning only when both EnabledAtDirectCurrent and
        /// CanEnabledAtDirectCurrent differ between the keys. Adds a RailCom or mfx warning when
        /// only one key implements the matching interface, then appends the loco processor's
        /// warnings. With no warnings the method returns null, not an empty array, so callers must
        /// check for null.
        /// </summary>
        public override string[] GetToggleFunctionKeyWarnings(Interfaces.Project.IFunctionKey functionKey1, Interfaces.Project.IFunctionKey functionKey2)
        {
            List<string> warnings = new List<string>();

            if (functionKey1.EnabledAtDirectCurrent != functionKey2.EnabledAtDirectCurrent &&
                functionKey1.CanEnabledAtDirectCurrent != functionKey2.CanEnabledAtDirectCurrent)
            {
                warnings.Add("dialog.functionKeySwapWarningDirectCurrent");
            }

            if ((functionKey1 is IRailcomFunction) != (functionKey2 is IRailcomFunction))
            {
                warnings.Add("dialog.functionKeySwapWarningRailcom");
            }

            if ((functionKey1 is IMfxFunction) != (functionKey2 is IMfxFunction))
            {
                warnings.Add("dialog.functionKeySwapWarningMfx");
            }

            string[] data = LocoProcessor.GetToggleFunctionKeyWarnings(functionKey1, functionKey2);
            if (data.Length > 0)
            {
                warnings.AddRange(data);
            }

            if (warnings.Count == 0)
            {
                return null;
            }

            return warnings.ToArray();
        }

        /// <summary>
        /// Swaps everything tied to two function keys and blocks the caller until done. The body
        /// runs on the thread pool, so its awaits can resume without the blocked caller's context.
        /// cts is cancelled at the end of the body and again by the continuation, which also runs
        /// when the body throws, so the wait below ends either way.
        /// </summary>
        public override void ToggleFunctionKey(Interfaces.Project.IFunctionKey functionKey1, Interfaces.Project.IFunctionKey functionKey2)
        {
            CancellationTokenSource cts = new CancellationTokenSource();

            Task task = Task.Run(async () =>
            {
                if (IsComplexMappingEnabled == false)
                {
                    // Swapping works only on complex mappings, so simple mappings are converted
                    // first. A failed conversion throws, and GetResult at the end rethrows that
                    // exception to the caller.
                    if (await this.ConvertSimpleMappingToComplexMapping() == false)
                    {
                        throw new Exception();
                    }
                }

                // Automatic CV writing is switched off while the properties below change, and the
                // changed values are written in one call near the end.
                Decoder.AutomaticWriteConfigurationVariable = false;

                IFunctionMapping[] mappings = this.GetFunctionMappings();

                bool toggle = false;
                foreach (IFunctionMapping mapping in mappings)
                {
                    if (mapping is ZendalixIntelliDriveFunctionComplexMapping)
                    {
                        if ((mapping as ZendalixIntelliDriveFunctionComplexMapping).FunctionComplexMappingLine != null)
                        {
                            (mapping as ZendalixIntelliDriveFunctionComplexMapping).FunctionComplexMappingLine.ToggleFunctionKey(functionKey1, functionKey2);
                        }

                        // Only the first mapping that has a sound mapping line gets it toggled;
                        // the flag makes every later mapping skip its sound line.
                        if (toggle == false && (mapping as ZendalixIntelliDriveFunctionComplexMapping).FunctionSoundMappingLine != null)
                        {
                            (mapping as ZendalixIntelliDriveFunctionComplexMapping).FunctionSoundMappingLine.ToggleFunctionKey(functionKey1, functionKey2);
                            toggle = true;
                        }
                    }
                }

                if (LocoProcessor.HasLocoProcessor)
                {
                    LocoProcessor.ToggleFunctionKey(functionKey1, functionKey2);
                }

                // Direct-current enablement moves between the keys only when exactly one of them
                // has it; when both match, a swap would change nothing.
                if (functionKey1.EnabledAtDirectCurrent && functionKey2.EnabledAtDirectCurrent == false)
                {
                    functionKey1.EnabledAtDirectCurrent = false;
                    functionKey2.EnabledAtDirectCurrent = true;
                }
                else if (functionKey1.EnabledAtDirectCurrent == false && functionKey2.EnabledAtDirectCurrent)
                {
                    functionKey1.EnabledAtDirectCurrent = true;
                    functionKey2.EnabledAtDirectCurrent = false;
                }

                string name = functionKey2.Name;
                functionKey2.Name = functionKey1.Name;
                functionKey1.Name = name;

                // Records whether the RailCom swap ran, because that swap already covers
                // IsFunctionMoment.
                bool enableExtended = false;
                if (functionKey1 is IRailcomFunction && functionKey2 is IRailcomFunction)
                {
                    IRailcomFunction railcomFunctionKey1 = functionKey1 as IRailcomFunction;
                    IRailcomFunction railcomFunctionKey2 = functionKey2 as IRailcomFunction;

                    BrilaTor.Enums.RailCom.eFunctionType typeSave = railcomFunctionKey2.FunctionRailComType;
                    bool inverseSave = railcomFunctionKey2.IsFunctionInverse;
                    bool momentSave = railcomFunctionKey2.IsFunctionMoment;
                    BrilaTor.Enums.RailCom.eFunctionIcon iconSave = railcomFunctionKey2.FunctionRailComIcon;

                    railcomFunctionKey2.FunctionRailComType = railcomFunctionKey1.FunctionRailComType;
                    railcomFunctionKey2.IsFunctionInverse = railcomFunctionKey1.IsFunctionInverse;
                    railcomFunctionKey2.IsFunctionMoment = railcomFunctionKey1.IsFunctionMoment;
                    railcomFunctionKey2.FunctionRailComIcon = railcomFunctionKey1.FunctionRailComIcon;

                    railcomFunctionKey1.FunctionRailComType = typeSave;
                    railcomFunctionKey1.IsFunctionInverse = inverseSave;
                    railcomFunctionKey1.IsFunctionMoment = momentSave;
                    railcomFunctionKey1.FunctionRailComIcon = iconSave;

                    enableExtended = true;
                }

                if (functionKey1 is IMfxFunction && functionKey2 is IMfxFunction)
                {
                    IMfxFunction mfxFunctionKey1 = functionKey1 as IMfxFunction;
                    IMfxFunction mfxFunctionKey2 = functionKey2 as IMfxFunction;

                    BrilaTor.Enums.Mfx.eFunctionIcon iconSave = mfxFunctionKey2.FunctionMfxIcon;
                    mfxFunctionKey2.FunctionMfxIcon = mfxFunctionKey1.FunctionMfxIcon;
                    mfxFunctionKey1.FunctionMfxIcon = iconSave;

                    // When both keys implement both interfaces, IsFunctionMoment was already
                    // swapped in the RailCom block. Swapping it again here would undo that where
                    // both interfaces reach the same setting.
                    if (enableExtended == false)
                    {
                        bool extendedSave = mfxFunctionKey2.IsFunctionMoment;
                        mfxFunctionKey2.IsFunctionMoment = mfxFunctionKey1.IsFunctionMoment;
                        mfxFunctionKey1.IsFunctionMoment = extendedSave;
                    }
                }

                // The changed CVs are written, and automatic writing is restored, only when direct
                // writing is enabled in the Datastore.
                if (Datastore.IsWriteCvDirectEnabled)
                {
                    await this.Decoder.WriteChangedConfigurationVariables();
                    this.Decoder.AutomaticWriteConfigurationVariable = true;
                }

                await this.Decoder.StoreDecoderDetails();
                cts.Cancel();
            });
            task.ContinueWith(t => cts.Cancel());

            // Blocks until cts is cancelled; GetResult then waits for the task to finish and
            // rethrows any exception the task raised.
            WaitHandle.WaitAll(new WaitHandle[]
            {
                cts.Token.WaitHandle
            });
            task.GetAwaiter().GetResult();
        }
        #endregion
    }
}
