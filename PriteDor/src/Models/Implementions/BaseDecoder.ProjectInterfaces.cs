/*
 * Implements the project-facing interfaces of the abstract decoder base by forwarding to the
 * wrapped DecoderInternal and Decoder models and their configuration variables. Where a feature is
 * absent, members return false, null, empty values or do nothing, and derived decoders override
 * them to expose the feature. Value properties read a CV's Value, fall back to its DefaultValue,
 * and write straight back into the same CV object. Function keys and connectors are wrapped in new
 * BaseDecoderFunctionKey or BaseDecoderConnector objects on each call. Saving to file first reads
 * the decoder back through the command station and only then writes the programming data, while
 * storing changes into the decoder runs only through the DrateViaProgrammer command station.
 */
using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Files;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

using ConfigurationVariable = BrilaTor.Models.Decoders.ConfigurationVariable;
using IConnector = PriteDor.Interfaces.Project.IConnector;
using IFunctionKey = PriteDor.Interfaces.Project.IFunctionKey;
using IFunctionMapping = PriteDor.Interfaces.Project.IFunctionMapping;

namespace PriteDor.Models.Implementions
{
    public abstract partial class BaseDecoder : INotifyPropertyChanged,
                                                Interfaces.Project.IProject,
                                                Interfaces.Project.IDecoder,
                                                Interfaces.Project.IProjectInformation,
                                                Interfaces.CommandStation.IDecoderDetail,
                                                Interfaces.Project.Protocol.IDirectCurrent,
                                                Interfaces.Project.Protocol.IDcc,
                                                Interfaces.Project.Protocol.ISelectrix,
                                                Interfaces.Project.Protocol.IMfx,
                                                Interfaces.Project.Protocol.IMM,
                                                Interfaces.Project.IEngineBase,
                                                Interfaces.Project.IFunctionKeys,
                                                Interfaces.Project.IFunctionMappings,
                                                Interfaces.Project.IConnectors,
                                                Interfaces.Project.IPrint,
                                                Interfaces.Project.IFirmware,
                                                Interfaces.Project.IConfigurationVariables
    {
        #region Interfaces.EngineBase

        #region Interfaces.Project.IEngineBase

        /// <summary>
        /// A null Value means the CV has not been read or set yet, so the getter falls back to
        /// DefaultValue. The getter therefore always yields a byte. The setter writes into the same
        /// CV object, and GetLocomotiveProgrammingFile later reads step 25 back through this
        /// getter.
        /// </summary>
        public virtual byte SpeedStep25
        {
            get => SpeedStep25ConfigurationVariable.Value ?? SpeedStep25ConfigurationVariable.DefaultValue;
            set => SpeedStep25ConfigurationVariable.Value = value;
        }

        /// <summary>
        /// Builds a new one-element array on each get, wrapping the CV that backs SpeedStep25.
        /// Every Cv wrapper in this file passes true as the second constructor argument.
        /// </summary>
        public virtual Models.ConfigurationVariable[] SpeedStep25Cv
        {
            get => new[]
            {
                new Models.ConfigurationVariable(SpeedStep25ConfigurationVariable, true)
            };
        }

        #region Decoder mit 32-Fahrstufen

        /// <summary>
        /// Steps 26 to 28 follow the same Value-or-DefaultValue rule as step 25. For example, with
        /// Value null and DefaultValue 200, the getter returns 200 until the setter stores a byte,
        /// and from then on it returns that byte.
        /// </summary>
        public virtual byte SpeedStep26
        {
            get => SpeedStep26ConfigurationVariable.Value ?? SpeedStep26ConfigurationVariable.DefaultValue;
            set => SpeedStep26ConfigurationVariable.Value = value;
        }

        /// <summary>
        /// Like every speed step Cv property, this returns exactly one element and never null,
        /// unlike the connector Cv properties further down.
        /// </summary>
        public virtual Models.ConfigurationVariable[] SpeedStep26Cv
        {
            get => new[]
            {
                new Models.ConfigurationVariable(SpeedStep26ConfigurationVariable, true)
            };
        }


        /// <summary>
        /// Same read-with-default and write-through pattern, backed by
        /// SpeedStep27ConfigurationVariable.
        /// </summary>
        public virtual byte SpeedStep27
        {
            get => SpeedStep27ConfigurationVariable.Value ?? SpeedStep27ConfigurationVariable.DefaultValue;
            set => SpeedStep27ConfigurationVariable.Value = value;
        }

        public virtual Models.ConfigurationVariable[] SpeedStep27Cv
        {
            get => new[]
            {
                new Models.ConfigurationVariable(SpeedStep27ConfigurationVariable, true)
            };
        }


        /// <summary>
        /// Step 28 is the last entry that GetLocomotiveProgrammingFile appends to the speed step
        /// list.
        /// </summary>
        public virtual byte SpeedStep28
        {
            get => SpeedStep28ConfigurationVariable.Value ?? SpeedStep28ConfigurationVariable.DefaultValue;
            set => SpeedStep28ConfigurationVariable.Value = value;
        }

        public virtual Models.ConfigurationVariable[] SpeedStep28Cv
        {
            get => new[]
            {
                new Models.ConfigurationVariable(SpeedStep28ConfigurationVariable, true)
            };
        }

        #endregion

        #endregion

        #endregion

        #region Interfaces.FunctionKeys


        /// <summary>
        /// Fügt einen zusätzlichen Funktionstasten zur vorhandenen Liste der Funktionstasten hinzu
        /// </summary>
        /// <param name="number">Die Nummer der Funktionstaste, die als neu erkannt werden soll.</param>
        public virtual IFunctionKey AddFunctionKey(byte number)
        {
            // Adding a number that already exists does not create a duplicate. The first Function
            // with that number is wrapped and returned instead, so calling AddFunctionKey(5) twice
            // leaves a single function 5 in the list.
            foreach (Function fn in DecoderInternal.Functions)
            {
                if (fn.Number == number)
                {
                    return new BaseDecoderFunctionKey(fn);
                }
            }

            // A new function starts with a null name, the Light1 icon and both flags false. It is
            // appended to DecoderInternal.Functions so later GetFunctionKeys calls include it.
            Function f = new Function(DecoderInternal, number,
                                                        null,
                                                        eFunctionIcon.Light1,
                                                        false,
                                                        false);

            DecoderInternal.Functions.Add(f);

            return new BaseDecoderFunctionKey(f);
        }

        /// <summary>
        /// Die vorhandenen Funktionstasten des Decoders
        /// </summary>
        public virtual IFunctionKey[] GetFunctionKeys()
        {
            // New wrappers are created in list order on every call, so two calls return distinct
            // wrapper objects over the same Function entries.
            List<BaseDecoderFunctionKey> functionKeys = new List<BaseDecoderFunctionKey>();
            foreach (Function fn in DecoderInternal.Functions)
            {
                functionKeys.Add(new BaseDecoderFunctionKey(fn));
            }

            return functionKeys.ToArray();
        }

        /// <summary>
        /// Entfernt einen zusätzlich definierten Funktionsausgang
        /// </summary>
        public virtual void RemoveFunctionKey(IFunctionKey functionKey)
        {
            // Matching is by number only, not by wrapper identity. Only the first function with
            // that number is removed. The loop stops right after Remove so it does not keep
            // enumerating the collection it has just changed. An unknown number leaves the list as
            // it was.
            foreach (Function fn in DecoderInternal.Functions)
            {
                if (fn.Number == functionKey.Number)
                {
                    DecoderInternal.Functions.Remove(fn);
                    break;
                }
            }
        }



        /// <summary>
        /// Gibt an, ob Funktionstasten ummappbar sind
        /// </summary>
        public virtual bool CanToggleFunctionKey
        {
            // No remapping here: the possibilities and warnings below are null and
            // ToggleFunctionKey does nothing. Callers should check this flag before using them.
            get => false;
        }

        /// <summary>
        /// Gibt die mappbaren Funktionsstasten für die Funktion functionKey zurück
        /// </summary>
        public virtual IFunctionKey[] GetToggleFunctionKeyPossibilities(IFunctionKey functionKey)
        {
            // Returns null rather than an empty array when toggling is unsupported, so callers
            // need a null check.
            return null;
        }


        /// <summary>
        /// Gibt an, ob die ummappten Funktionstasten ein Fehler oder eine Warnung enthalten 
        /// </summary>
        public virtual string[] GetToggleFunctionKeyWarnings(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
            // Null also means no warnings list exists, not that the pair was checked and found
            // clean.
            return null;
        }

        /// <summary>
        /// Mappt einen Funktionsausgang
        /// </summary>
        public virtual void ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2)
        {
        }

        #endregion

        #region Interfaces.FunctionMappings

        /// <summary>
        /// Ist Function Mapping zugänglich
        /// </summary>
        public virtual bool HasFunctionMapping
        {
            // Both mapping flags are false here, which matches the members below:
            // GetFunctionMappings yields an empty array and AddFunctionMapping yields null.
            get => false;
        }

        /// <summary>
        /// Gibt an, ob neue function-mappings angelegt werden dürfen
        /// </summary>
        public virtual bool CanAddFunctionMapping
        {
            get => false;
        }

        #region Complex-Function-Mapping

        /// <summary>
        /// Gibt an, ob das Complex-Function-Mapping unterstützt wird
        /// </summary>
        public virtual bool IsComplexMappingSupported
        {
            // Complex mapping is unsupported by default, so ConvertSimpleMappingToComplexMapping
            // reports false without touching any CV.
            get => false;
        }

        /// <summary>
        /// Konvertiert Simple-Function-Mapping zu Complex-Function-Mapping
        /// </summary>
        public virtual async Task<bool> ConvertSimpleMappingToComplexMapping()
        {
            // Awaits a 10 ms delay so the call completes asynchronously, then always reports that
            // no conversion happened.
            await Task.Delay(10);
            return false;
        }

        /// <summary>
        /// Gibt die Function Mappings zurück
        /// </summary>
        public virtual IFunctionMapping[] GetFunctionMappings()
        {
            // Returns an empty array rather than null, so callers can iterate the result directly.
            return new IFunctionMapping[] { };
        }

        /// <summary>
        /// Erzeugt einen neuen Eintrag im Function Mapping
        /// </summary>
        public virtual IFunctionMapping AddFunctionMapping()
        {
            // Null signals that no entry was created, consistent with CanAddFunctionMapping being
            // false.
            return null;
        }

        /// <summary>
        /// Löscht eine Function Mapping
        /// </summary>
        public virtual void RemoveFunctionMapping(IFunctionMapping functionMapping)
        {

        }


        /// <summary>
        /// Gibt an, ob die Function Mappings als Complex-Function-Mapping aktiviert sind
        /// </summary>
        public virtual bool IsComplexMappingEnabled
        {
            // Only bit 0 of the CV counts. A stored 0x03 reads as true and 0x02 as false. The
            // setter overwrites the whole byte with 0x01 or 0x00, so any other bits held in that
            // CV are cleared on write.
            get => ((IsComplexMappingEnabledConfigurationVariable.Value ?? IsComplexMappingEnabledConfigurationVariable.DefaultValue) & 0x01) > 0;
            set => IsComplexMappingEnabledConfigurationVariable.Value = (byte)(value ? 0x01 : 0x00);
        }

        /// <summary>
        /// Exposes the CV behind IsComplexMappingEnabled as a one-element array, like the speed
        /// step Cv properties.
        /// </summary>
        public virtual Models.ConfigurationVariable[] IsComplexMappingEnabledCv
        {
            get => new[]
            {
                new Models.ConfigurationVariable(IsComplexMappingEnabledConfigurationVariable, true)
            };
        }

        /// <summary>
        /// Get-only auto-property. Only a constructor of this class can assign it, and derived
        /// decoders may override it instead; otherwise it reads false.
        /// </summary>
        public virtual bool HasMappingSoundFlag { get; }
        #endregion

        #endregion

        #region Interfaces.Connectors

        /// <summary>
        /// Analoge Beleuchtung bzw. 
        /// zusätzliche Funktionsausgänge an den Funktionsgang-Anschlüssen Aux(1 - 4) bzw Logic-Ausgangskanäle
        /// (spezielle Fahrzeugkomponenten nicht im Lieferumfang enthalten)
        /// </summary>
        public virtual IConnector[] GetConnectors()
        {
            // Each connector is wrapped together with this decoder instance. The order follows
            // DecoderInternal.Connectors, and GetLocomotiveProgrammingFile relies on each
            // wrapper's Name and Description.
            List<BaseDecoderConnector> connectors = new List<BaseDecoderConnector>();
            foreach (Connector connector in DecoderInternal.Connectors)
            {
                connectors.Add(new BaseDecoderConnector(this, connector));
            }

            return connectors.ToArray();
        }

        /// <summary>
        /// The base decoder has no input connectors, so both input getters return null.
        /// </summary>
        public virtual IConnector GetInputConnector1()
        {
            return null;
        }

        public virtual IConnector GetInputConnector2()
        {
            return null;
        }

        /// <summary>
        /// Gibt an, ob die Aux-Funktionsausgänge logisch als Logic-Output abgebildet werden können
        /// </summary>
        public virtual bool HasConnectorsLogicalSeparateConfiguration
        {
            // Capability flags come in pairs with value and Cv properties: the Can/Has flag says
            // whether the feature exists, the value property holds its state, and the Cv property
            // lists the backing CVs. In this base class every such feature is absent.
            get => false;
        }


        /// <summary>
        /// Abweichende PWM Ausgabefrequenz für Servo
        /// </summary>
        public virtual bool CanUseHighPwmFrequency
        {
            // Because this flag is false, UseHighPwmFrequency reads false and its Cv list is null.
            get => false;
        }

        /// <summary>
        /// Ein- / Ausschalten
        /// </summary>
        public virtual bool UseHighPwmFrequency
        {
            get => false;
            set => value = false;
        }

        /// <summary>
        /// Empty text, not null, so bound labels show nothing.
        /// </summary>
        public virtual string UseHighPwmFrequencyText
        {
            get => string.Empty;
        }

        public virtual Models.ConfigurationVariable[] UseHighPwmFrequencyCv
        {
            // Null here, unlike the speed step Cv properties, which always return one element;
            // callers must check before iterating.
            get => null;
        }

        /// <summary>
        /// Vertauschen-Mapping für Front-Rear-Licht und Mittelstellung-Mapping für Front-Rear-Licht
        /// </summary>
        public virtual bool CanInterchangeFrontRearLights
        {
            // Front/rear light swapping is unavailable by default. GetLocomotiveProgrammingFile
            // still copies AreFrontRearLightsInterchanged, which reads false here.
            get => false;
        }

        /// <summary>
        /// Ein- / Ausschalten
        /// </summary>
        public virtual bool AreFrontRearLightsInterchanged
        {
            get => false;
            set => value = false;
        }

        /// <summary>
        /// Null, as for every Cv property of an absent connector feature.
        /// </summary>
        public virtual Models.ConfigurationVariable[] AreFrontRearLightsInterchangedCv
        {
            get => null;
        }

        /// <summary>
        /// Aux8 Anschluß verwenden
        /// <para/>
        /// Die Aux-Ausgangskanäle dienen primär nicht der Helligkeitssteuerung und werden meist mit
        /// Funktionsausgängen gemappt. Außerdem lässt sich der Ausgangskanal Aux8 nur mit spezieller
        /// Hardware verwenden, die nicht zum normalen Lieferumfang dieses Lokdecoders gehört.
        /// </summary>
        public virtual bool HasAux8
        {
            // Aux8 is absent in the base, so both Aux8 switches below read false.
            get => false;
        }

        /// <summary>
        /// Ein- / Ausschalten
        /// </summary>
        public virtual bool UseAux8ConnectorForLogicOutput
        {
            get => false;
            set => value = false;
        }

        /// <summary>
        /// Ein- / Ausschalten
        /// </summary>
        public virtual bool UseAux8ConnectorForLogicInput
        {
            get => false;
            set => value = false;
        }

        /// <summary>
        /// Jeden Servo-/Funktions-/Logikausgang-/Motorausgang-Anschluss einzeln mappen
        /// <para/>
        /// (Die Aux-Ausgangskanäle dienen primär nicht der Helligkeitssteuerung und werden meist mit Funktionsausgängen gemappt)
        /// </summary>
        public virtual bool CanUseSusiConnectorsAsLogicOutputs
        {
            // SUSI-as-logic-output is absent by default, so the switch reads false and its Cv list
            // is null.
            get => false;
        }

        public virtual bool UseSusiConnectorsAsLogicOutputs
        {
            get => false;
            set => value = false;
        }

        public virtual Models.ConfigurationVariable[] UseSusiConnectorsAsLogicOutputsCv
        {
            get => null;
        }

        /// <summary>
        /// Jeden SUSI Anschluss als binären Eingang konfigurieren
        /// </summary>
        public virtual bool CanUseSusiConnectorsAsLogicInputs
        {
            // SUSI-as-logic-input follows the same absent-feature pattern.
            get => false;
        }

        public virtual bool UseSusiConnectorsAsLogicInputs
        {
            get => false;
            set => value = false;
        }

        public virtual Models.ConfigurationVariable[] SusiConnectorsAsLogicInputsCv
        {
            get => null;
        }

        /// <summary>
        /// Servo Modus
        /// </summary>
        public virtual bool CanUseSusiConnectorsAsServos
        {
            // Servo mode on SUSI connectors is likewise reported as unavailable.
            get => false;
        }

        public virtual bool UseSusiConnectorsAsServos
        {
            get => false;
            set => value = false;
        }

        public virtual Models.ConfigurationVariable[] UseSusiConnectorsAsServosCv
        {
            get => null;
        }

        

        #region Dampfgenerator

        /// <summary>
        /// Get-only auto-property; unless a constructor or an override sets it, it is false and the
        /// calibration members below stay inactive.
        /// </summary>
        public virtual bool HasSmokeUnitCalibrationWheelTrigger { get; }

        /// <summary>
        /// Anzahl der Sensorimpulse pro Umdrehung
        /// </summary>
        public virtual byte SmokeUnitCalibrationWheelTrigger
        {
            // The getter is fixed at 1 pulse per revolution. The setter stores nothing and only
            // raises a change notification, so bound views read 1 again.
            get => 1;
            set => OnPropertyChanged();
        }

        /// <summary>
        /// Anzahl der Sensorimpulse pro Umdrehung
        /// </summary>
        public virtual uint SmokeUnitCalibrationWheelTriggerMaximum { get; }

        /// <summary>
        /// Get-only auto-property; without a constructor assignment or override it is null.
        /// </summary>
        public virtual Models.ConfigurationVariable[] SmokeUnitCalibrationWheelTriggerCv { get; }

        /// <summary>
        /// Einkreisdampfgenerator Regelparameter auf Standardwert zurücksetzen
        /// </summary>
        public virtual void SmokeUnitCalibrationWheelTriggerFactoryReset()
        {

        }
        #endregion

        #endregion

        #region Interfaces.Project.IProjectFile


        /// <summary>
        /// The equality check comes first, so FileSaveStateChanged fires only on a real change.
        /// SetProperty updates the field and raises the property notification before the event, so
        /// event handlers already see the new value.
        /// </summary>
        public bool FileSaveState
        {
            get => fileSaveState;
            set
            {
                if (fileSaveState != value)
                {
                    SetProperty(ref fileSaveState, value);
                    OnFileSaveStateChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Raised after FileSaveState changes, in addition to the PropertyChanged notification.
        /// </summary>
        public event EventHandler<EventArgs> FileSaveStateChanged;

        protected virtual void OnFileSaveStateChanged(EventArgs e)
        {
            // The null-conditional call makes an event with no subscribers a no-op.
            FileSaveStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Datei auf Datenträger speichern
        /// </summary>
        /// <returns return="false">Abgebrochen</returns>
        /// <returns return="true">Erfolgreich gespeichert</returns>
        public Task<bool> OnFileSaveCommand()
        {
            // The work runs in a background task while the caller gets the completion source's
            // task. That task completes with false when the band check fails, or with the result
            // of writing the file once the read is done.
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();
            Task.Run(async () =>
            {
                // Cancelled from the progress dialog's cancel action.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

                // The dialog is opened on the current activity and titled with the description of
                // the Read firmware operation. The same overlay is passed as progress state to
                // each refresh, and the retry loop rewrites its message.
                var progressOverlay =
                 Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ProgressDialog(FirmwareOperation.Read.ToDescription()
                                                                                                    , new Action(() =>
                                                                                                    {
                                                                                                        cancellationTokenSource.Cancel();
                                                                                                    })
                 );

                // The do/while(true) only serves as a block that each path can leave with break.
                // Every path ends in break, so the body runs at most once.
                do
                {
                    // When the car sits on the programmer, one refresh is done with no band
                    // check, no stop and no retries.
                    if (DecoderInternal.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer soldera)
                    {
                        await DecoderInternal.RefreshDecoderDetail(progressState: progressOverlay);
                        break;
                    }

                    // An empty band name ends the attempt with false before the station is
                    // stopped. ResumeAsync below is still called, and no file is written.
                    string bandName = DecoderInternal.Car.CommandStation.GetBandName();
                    if (bandName == string.Empty)
                    {
                        response.SetResult(false);
                        break;
                    }

                    // The command station is stopped before reading and resumed after the loop.
                    await DecoderInternal.Car.CommandStation.StopAsync();

                    // Tries up to ReadDecoderRetries times. Example with a limit of 3: attempt 1
                    // shows the standard information text, and attempts 2 and 3 show the retry
                    // label followed by 2/3 and 3/3. A failed refresh waits 300 ms before the next
                    // try. If every attempt fails, the loop ends and the file is still written.
                    for (byte t = 1; t <= Constants.DecoderConstants.ReadDecoderRetries; ++t)
                    {
                        string statusBarMessage = Localization.GetInformation02();
                        if (t > 1)
                        {
                            statusBarMessage = $"{Localization.InformationRetry} {t}/{Constants.DecoderConstants.ReadDecoderRetries}";
                        }

                        progressOverlay.MessageBuilder.Clear();
                        progressOverlay.MessageBuilder.Append(statusBarMessage);
                        // The message text changes on the worker thread, but its change
                        // notification is posted to the main thread, where bound UI is updated.
                        Device.BeginInvokeOnMainThread(() => progressOverlay.OnPropertyChanged("MessageBuilder"));

                        // A false result from the refresh means the read failed, which leads to
                        // the delay and the next attempt. A true result breaks out of the retry
                        // loop.
                        if (!await DecoderInternal.RefreshDecoderDetail(true, false, false, 66000, progressState: progressOverlay))
                        {
                            await Task.Delay(300);
                            continue;
                        }
                        break;
                    }
                    break;
                } while (true);

                // Reached after every path out of the loop, including the programmer path, which
                // never called StopAsync.
                await DecoderInternal.Car.CommandStation.ResumeAsync();
                // The decoder read, its file is saved where the user picks; the band-name path has
                // already set the result to false and saves nothing.
                if (!response.Task.IsCompleted)
                    response.TrySetResult(await WriteLocomotiveProgrammingDataAsync());
            });
            // Returned at once, before the background work has finished.
            return response.Task;
        }

        /// <summary>
        /// Builds the file content from current property values, so values that were never read
        /// come from CV defaults through the getters. The address is LongDccAddress when
        /// HasLongDccAddress is set and ShortDccAddress otherwise.
        /// </summary>
        protected virtual LocomotiveProgrammingFile GetLocomotiveProgrammingFile()
        {
            LocomotiveProgrammingFile locomotiveProgrammingFile = new LocomotiveProgrammingFile();
            // DateTime.Now.ToString() uses the current culture, so the stored date text depends on
            // the device's locale settings.
            locomotiveProgrammingFile.Information.Date = DateTime.Now.ToString();
            locomotiveProgrammingFile.Information.Project = SolderaArticleNumber;
            locomotiveProgrammingFile.Information.Version = SolderaArticleVersion;

            locomotiveProgrammingFile.Behavior.LocomotiveName = ProjectName;
            locomotiveProgrammingFile.Behavior.Address = HasLongDccAddress ? LongDccAddress : ShortDccAddress;

            locomotiveProgrammingFile.Behavior.EngineVoltageMinimum = EngineVoltageMinimum;
            locomotiveProgrammingFile.Behavior.SpeedRateAcceleration = SpeedRateAcceleration;
            locomotiveProgrammingFile.Behavior.SpeedRateDeceleration = SpeedRateDeceleration;
            locomotiveProgrammingFile.Behavior.EngineVoltageMaximum = EngineVoltageMaximum;
            locomotiveProgrammingFile.Behavior.EngineVoltageMedium = EngineVoltageMedium;
            locomotiveProgrammingFile.Behavior.ConsistAddress = ConsistAddress;
            locomotiveProgrammingFile.Behavior.SpeedTrimForward = SpeedTrimForward;
            locomotiveProgrammingFile.Behavior.SpeedTrimReverse = SpeedTrimReverse;
            locomotiveProgrammingFile.Behavior.IsEngineDirectionToggled = IsEngineDirectionToggled;

            locomotiveProgrammingFile.Behavior.UseExtendedSpeedCharacteristics = UseExtendedSpeedCharacteristics;

            locomotiveProgrammingFile.Behavior.AreFrontRearLightsInterchanged = AreFrontRearLightsInterchanged;

            // The speed-step flag is stored alongside the table, but the table below is filled the
            // same way whatever the flag says.
            locomotiveProgrammingFile.Behavior.HasSpeedSteps28 = IsSpeedSteps28Enabled;
            // All 28 steps are written in order, index 0 for step 1 through index 27 for step 28.
            // The list is typed byte? although each getter shown here yields a byte.
            locomotiveProgrammingFile.Behavior.SpeedSteps = new List<byte?>();
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep1);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep2);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep3);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep4);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep5);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep6);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep7);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep8);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep9);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep10);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep11);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep12);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep13);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep14);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep15);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep16);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep17);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep18);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep19);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep20);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep21);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep22);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep23);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep24);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep25);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep26);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep27);
            locomotiveProgrammingFile.Behavior.SpeedSteps.Add(SpeedStep28);

            // Connector descriptions are stored under the current language's two-letter code in
            // lower case. Only connectors that the new file already lists with a NamePhysical
            // equal to the connector's Name are updated; others are skipped. Example: in German, a
            // connector named Aux1 with description Licht sets Name["de"] to Licht and replaces
            // any earlier text.
            foreach (Interfaces.Project.IConnector connector in GetConnectors())
            {
                foreach (LocomotiveProgrammingFile.Connector connector2 in locomotiveProgrammingFile.Connectors)
                {
                    // A null NamePhysical cannot match, so such file entries are skipped before
                    // the comparison.
                    if (connector2.NamePhysical != null && connector.Name.Equals(connector2.NamePhysical))
                    {
                        // Updates an existing translation in place or adds a new one, so each
                        // language code appears once per connector.
                        if (connector2.Name.ContainsKey(Translation.Language.TwoLetterISOLanguageName.ToLower()))
                        {
                            connector2.Name[Translation.Language.TwoLetterISOLanguageName.ToLower()] = connector.Description;
                        }
                        else
                        {
                            connector2.Name.Add(Translation.Language.TwoLetterISOLanguageName.ToLower(), connector.Description);
                        }
                    }
                }
            }

            // Function names are copied only for numbers that the file already has an entry for.
            // Keys added with AddFunctionKey but missing from the file's Functions are left out.
            foreach (Interfaces.Project.IFunctionKey fn in GetFunctionKeys())
            {
                if (locomotiveProgrammingFile.Functions.ContainsKey(fn.Number))
                {
                    locomotiveProgrammingFile.Functions[fn.Number].Name.Translation = fn.Name;
                }
            }

            return locomotiveProgrammingFile;
        }

        /// <summary>
        /// Same change-guarded pattern as FileSaveState: the field is updated and notified first,
        /// then StoreChangesStateChanged fires, and only on a real change.
        /// </summary>
        public bool StoreChangesState
        {
            get => storeChangesState;
            set
            {
                if (storeChangesState != value)
                {
                    SetProperty(ref storeChangesState, value);
                    OnStoreChangesStateChanged(new EventArgs());
                }
            }
        }

        public event EventHandler<EventArgs> StoreChangesStateChanged;

        /// <summary>
        /// A null-safe raise, as for FileSaveStateChanged.
        /// </summary>
        protected virtual void OnStoreChangesStateChanged(EventArgs e)
        {
            StoreChangesStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Änderungen im Decoder speichern
        /// </summary>
        /// <returns return="false">Abgebrochen</returns>
        /// <returns return="true">Erfolgreich gespeichert</returns>
        public virtual async Task<bool> OnStoreChangesCommand()
        {
            // Storing is only supported through the DrateViaProgrammer command station. Any other
            // station returns false without writing.
            if (!(DecoderInternal.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer))
            {
                return false;
            }

            // The programmer keyboard mode is switched on, on the main thread, before storing and
            // switched off again at the end.
            Device.BeginInvokeOnMainThread(() =>
            {
                PriteDor.Pages.Decoder.Keyboard.DrateViaProgrammer.Mode(true);
            });
            bool response = false;

            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // The store runs on the thread pool and cancels the token source when it finishes,
            // which signals the token's WaitHandle used below.
            await Task.Run(async () =>
            {
                response = await DecoderInternal.StoreDecoderDetails();
                cancellationTokenSource.Cancel();
            });

            await Task.Delay(3000);
            // The store task was awaited and cancelled the token, so this wait on its handle
            // returns without blocking.
            WaitHandle.WaitAll(new WaitHandle[] { cancellationTokenSource.Token.WaitHandle });
            await DecoderInternal.StoreDecoderDetails();

            Device.BeginInvokeOnMainThread(() =>
            {
                PriteDor.Pages.Decoder.Keyboard.DrateViaProgrammer.Mode(false);
            });
            // The mode switch is only posted to the main thread, not awaited, and this 300 ms
            // pause follows it before returning.
            await Task.Delay(300);

            // Returns the value set inside the background task.
            return response;
        }

        #endregion


        #region Interfaces.Protocol.IFirmware

        public virtual bool HasFirmwareUpdate
        {
            // Firmware updates are reported as possible by default.
            get => true;
        }


        /// <summary>
        /// A single entry labelled Firmware whose value is the firmware CV byte as decimal text,
        /// using the default when no value was read. For example, a value of 42 shows "42".
        /// </summary>
        public virtual KeyValuePair<string, string>[] FirmwareVersionCurrent
        {
            get => new[]
            {
                new KeyValuePair<string, string>("Firmware", (FirmwareConfigurationVariable.Value ?? FirmwareConfigurationVariable.DefaultValue).ToString())
            };
        }

        /// <summary>
        /// Empty in the base, so FirmwareUpdateAvailable changes only through its protected setter.
        /// </summary>
        public virtual void CheckFirmwareUpdateAvailable()
        {

        }

        public virtual string[] FirmwareUpdateAvailable
        {
            get => firmwareUpdateAvailable;
            // The setter is protected, so only the decoder classes set the list, and SetProperty
            // raises the change notification.
            protected set => SetProperty(ref firmwareUpdateAvailable, value);
        }

        /// <summary>
        /// Aktualisiert die Decoder-Firmware
        /// </summary>
        /// <param name="data"></param>
        public virtual async Task<bool> InstallFirmwareUpdate(BrilaTor.Interfaces.IProgressState progressState, byte[] data = null)
        {
            // The base installs nothing and reports false. The data argument defaults to null and
            // progressState is unused here.
            return false;
        }
        #endregion

        #region Interfaces.Project.IConfigurationVariables

        /// <summary>
        /// Gibt an ob der Decoder die Verwaltung von Configurationsvariabeln unterstützt
        /// </summary>
        public virtual bool HasConfigurationVariables
        {
            // The GetConfigurationVariable method below replaces missing arguments with page 0,
            // bank 0 and index 1, and always asks for an 8-bit variable, so a call without
            // arguments returns index 1 of bank 0 on page 0.
            get => true;
        }

        /// <summary>
        /// Gibt die Configurationsvariable an
        /// </summary>
        /// <param name="page">Zu ladende Seite</param>
        /// <param name="bank">Bank innerhalb der Seite</param>
        /// <param name="index">Index in der Bank</param>
        public virtual BrilaTor.Models.Decoders.ConfigurationVariable GetConfigurationVariable(byte? page = null, byte? bank = null, ushort? index = null)
            => DecoderInternal.GetConfigurationVariable(page ?? 0, bank ?? 0, index ?? 1, eConfigurationVariableType.Byte8);

        /// <summary>
        /// Gibt an ob der Decoder die Verwaltung von SUSI-Configurationsvariabeln unterstützt
        /// </summary>
        public virtual bool HasSusiConfigurationVariables
        {
            // SUSI CVs are reported as unsupported, though GetSusiConfigurationVariable still
            // answers for decoder models that implement ISusi.
            get => false;
        }

        /// <summary>
        /// Gibt die SUSI-Configurationsvariable an
        /// </summary>
        /// <param name="bank">Bank innerhalb der Seite</param>
        /// <param name="index">Index in der Bank</param>
        public virtual ConfigurationVariableSusi GetSusiConfigurationVariable(byte? bank = null, ushort? index = null)
        {
            // Only decoder models that implement ISusi return a SUSI CV, with missing bank and
            // index defaulting to 0 and 1. Any other model gets null.
            if (DecoderInternal is BrilaTor.Interfaces.Decoder.ISusi susi)
            {
                return susi.GetSusiConfigurationVariable(bank ?? 0, index ?? 1);
            }
            return null;
        }

        /// <summary>
        /// Gibt an ob der Decoder die Verwaltung von Configurationsvariabeln in den Export unterstützt
        /// </summary>
        public virtual bool HasExportConfigurationVariables
        {
            // Export is off by default, and ExportConfigurationVariable returns null instead of a
            // CSV file.
            get => false;
        }

        public virtual CsvFile ExportConfigurationVariable()
        {
            return null;
        }

        /// <summary>
        /// Gibt an ob der Decoder die Anzeige geänderter Configurationsvariabeln unterstützt
        /// </summary>
        public virtual bool HasChangedConfigurationVariables
        {
            // Changed-CV display is supported by default, and ChangedConfigurationVariables below
            // provides the list.
            get => true;
        }

        /// <summary>
        /// Setzt die geänderte Variablen auf den Ursprungszustand 
        /// </summary>
        public virtual void ResetChangedConfigurationVariablesState()
        {
            // Delegates to the Decoder model, whose per-CV IsValueChangedInSession flags are what
            // ChangedConfigurationVariables reads.
            Decoder.ResetChangedConfigurationVariablesState();
        }

        /// <summary>
        /// Gibt die geänderten Configurationsvariable an
        /// </summary>
        public virtual Models.ConfigurationVariable[] ChangedConfigurationVariables
        {
            get
            {
                // Standard CVs come first in Decoder's order, followed by SUSI CVs when Decoder
                // implements ISusi. Each changed CV is wrapped in a new object, so the array is
                // rebuilt on every get. Example: if two standard CVs and one SUSI CV changed, the
                // result has three entries in that order.
                List<Models.ConfigurationVariable> configurationVariables = new List<Models.ConfigurationVariable>();
                for (int i = 0; i < Decoder.ConfigurationVariables.Count; ++i)
                {
                    if (Decoder.ConfigurationVariables[i].IsValueChangedInSession)
                    {
                        configurationVariables.Add(new Models.ConfigurationVariable(Decoder.ConfigurationVariables[i], true));
                    }
                }
                // The SUSI part is added only when the model implements ISusi; otherwise the list
                // holds standard CVs alone.
                if (Decoder is BrilaTor.Interfaces.Decoder.ISusi susi)
                {
                    for (int i = 0; i < susi.SusiConfigurationVariables.Count; ++i)
                    {
                        if (susi.SusiConfigurationVariables[i].IsValueChangedInSession)
                        {
                            configurationVariables.Add(new Models.ConfigurationVariable(susi.SusiConfigurationVariables[i], true));
                        }
                    }
                }
                return configurationVariables.ToArray();
            }
        }

        #endregion

        #region Interfaces.Project.IPrint

        /// <summary>
        /// Decoderdaten als Webpage zurückgeben
        /// </summary>
        public Interfaces.Common.IPrintDocumentWebView GetPrintWebview()
        {
            // Prepares the document and renders it as HTML for a web view, while GetPrintPdf
            // renders a prepared document as PDF.
            return PreparePdfDocument().RenderHTML();
        }

        /// <summary>
        /// Get-only and not virtual, so only a constructor of this class can set it; otherwise it
        /// reads false.
        /// </summary>
        public bool HasPrintAsPdf { get; }

        /// <summary>
        /// Decoderdaten als Pdf zurückgeben
        /// </summary>
        public Interfaces.Common.IPrintDocumentPdfView GetPrintPdf()
        {
            return PreparePdfDocument().RenderPDF();
        }

        #endregion
    }
}
