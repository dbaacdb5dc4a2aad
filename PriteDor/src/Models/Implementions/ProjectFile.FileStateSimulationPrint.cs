/*
 * Exposes a project's XP5.1 motor-control settings, file saving, the write-to-decoder flow,
 * simulation and printing, combining the stored project data with whatever optional capabilities
 * the attached decoder has. Capability flags, CV arrays and maximums are read from DecoderInternal
 * when it implements the matching interface; otherwise they fall back to false, null or a fixed
 * default. Setters write into File.Behavior first, then copy the value to the decoder if it
 * supports the interface, and each factory reset goes through those setters so both sides change
 * together. The store-changes command moves work between the thread pool and the main thread, and
 * its task completes only when navigation returns to the starting page.
 */
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.Common;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.ViewModels.Common;
using PriteDor.Views.CommandStation;
using PriteDor.Views.Common;
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using IPrint = PriteDor.Interfaces.Project.IPrint;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Provides a project for easier editing of the decoder
    /// </summary>
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments, IRailcom,
        IMM, ISelectrix, IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog,
        IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings, IABC, IDC,
        IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2,
        IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight,
        IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds,
        IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch,
        ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing,
        IPrint, IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1,
        ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
    {
        #region Control Theory XP5.1 and Functions

        /// <summary>
        /// If DecoderInternal is null or lacks IControlTheoryXP5_1, the null-conditional yields
        /// null and GetValueOrDefault turns it into 1.
        /// </summary>
        public double ControlTheoryProportionalFallingLimitAnalogMultiplier => ((DecoderInternal as IControlTheoryXP5_1)?.ControlTheoryProportionalFallingLimitAnalogMultiplier).GetValueOrDefault(1);

        public void ControlTheoryProportionalFallingLimitAnalogFactoryReset()
        {
            // Assigning the property rather than storage lets its setter update both the project
            // file and the decoder; 128 is the reset value used here.
            ControlTheoryProportionalFallingLimitAnalog = 128;
        }

        /// <summary>
        /// Every Has flag in this region follows this pattern: it is false whenever no decoder is
        /// attached or the decoder lacks the XP5.1 interface.
        /// </summary>
        public bool HasControlTheoryOffsetFastPushDown => ((DecoderInternal as IControlTheoryXP5_1)?.HasControlTheoryOffsetFastPushDown).GetValueOrDefault(false);

        public byte ControlTheoryOffsetFastPushDown
        {
            // The getter reads only the project file, so a value never stored reads as 0 and a
            // decoder-side change made elsewhere does not show here.
            get => File.Behavior.MotorControlTheory.OffsetFastPushDown.GetValueOrDefault();
            set
            {
                // The file is written unconditionally, so the setting is kept in the project even
                // when no XP5.1 decoder is attached.
                File.Behavior.MotorControlTheory.OffsetFastPushDown = value;

                // Only a decoder implementing the interface receives the value; for any other
                // decoder the setter only changes the file.
                if (DecoderInternal is IControlTheoryXP5_1 decoder)
                {
                    decoder.ControlTheoryOffsetFastPushDown = value;
                }
            }
        }

        /// <summary>
        /// Returns null when no XP5.1 decoder is present, so callers must handle a null array.
        /// </summary>
        public ConfigurationVariable[] ControlTheoryOffsetFastPushDownCv => (DecoderInternal as IControlTheoryXP5_1)?.ControlTheoryOffsetFastPushDownCv;

        /// <summary>
        /// A maximum of 0 is reported when the capability is missing.
        /// </summary>
        public uint ControlTheoryOffsetFastPushDownMaximum => ((DecoderInternal as IControlTheoryXP5_1)?.ControlTheoryOffsetFastPushDownMaximum).GetValueOrDefault(0);

        public void ControlTheoryOffsetFastPushDownFactoryReset()
        {
            // Resetting through the setter keeps the file and the decoder at the same value, 0.
            ControlTheoryOffsetFastPushDown = 0;
        }

        public bool HasControlTheoryDampingWhenSlipping => ((DecoderInternal as IControlTheoryXP5_1)?.HasControlTheoryDampingWhenSlipping).GetValueOrDefault(false);

        public byte ControlTheoryDampingWhenSlipping
        {
            get => File.Behavior.MotorControlTheory.DampingWhenSlipping.GetValueOrDefault();
            set
            {
                File.Behavior.MotorControlTheory.DampingWhenSlipping = value;

                if (DecoderInternal is IControlTheoryXP5_1 decoder)
                {
                    decoder.ControlTheoryDampingWhenSlipping = value;
                }
            }
        }

        public ConfigurationVariable[] ControlTheoryDampingWhenSlippingCv => (DecoderInternal as IControlTheoryXP5_1)?.ControlTheoryDampingWhenSlippingCv;

        public uint ControlTheoryDampingWhenSlippingMaximum => ((DecoderInternal as IControlTheoryXP5_1)?.ControlTheoryDampingWhenSlippingMaximum).GetValueOrDefault(0);

        public void ControlTheoryDampingWhenSlippingFactoryReset()
        {
            ControlTheoryDampingWhenSlipping = 0;
        }

        public bool HasControlTheoryIncreaseMinimumControlVoltage => ((DecoderInternal as IControlTheoryXP5_1)?.HasControlTheoryIncreaseMinimumControlVoltage).GetValueOrDefault(false);

        public bool IsControlTheoryIncreaseMinimumControlVoltage
        {
            // A missing stored flag reads as false.
            get => File.Behavior.MotorControlTheory.IsIncreaseMinimumControlVoltage.GetValueOrDefault();
            set
            {
                File.Behavior.MotorControlTheory.IsIncreaseMinimumControlVoltage = value;

                if (DecoderInternal is IControlTheoryXP5_1 decoder)
                {
                    decoder.IsControlTheoryIncreaseMinimumControlVoltage = value;
                }
            }
        }

        public ConfigurationVariable[] IsControlTheoryIncreaseMinimumControlVoltageCv => (DecoderInternal as IControlTheoryXP5_1)?.IsControlTheoryIncreaseMinimumControlVoltageCv;

        public void IsControlTheoryIncreaseMinimumControlVoltageFactoryReset()
        {
            IsControlTheoryIncreaseMinimumControlVoltage = false;
        }

        public bool HasControlTheorySlowerAutomaticAdaptationOfParameterP => ((DecoderInternal as IControlTheoryXP5_1)?.HasControlTheorySlowerAutomaticAdaptationOfParameterP).GetValueOrDefault(false);

        public bool IsControlTheorySlowerAutomaticAdaptationOfParameterP
        {
            get => File.Behavior.MotorControlTheory.IsSlowerAutomaticAdaptationOfParameterP.GetValueOrDefault();
            set
            {
                File.Behavior.MotorControlTheory.IsSlowerAutomaticAdaptationOfParameterP = value;

                if (DecoderInternal is IControlTheoryXP5_1 decoder)
                {
                    decoder.IsControlTheorySlowerAutomaticAdaptationOfParameterP = value;
                }
            }
        }

        public ConfigurationVariable[] IsControlTheorySlowerAutomaticAdaptationOfParameterPCv => (DecoderInternal as IControlTheoryXP5_1)?.IsControlTheorySlowerAutomaticAdaptationOfParameterPCv;

        public void IsControlTheorySlowerAutomaticAdaptationOfParameterPFactoryReset()
        {
            IsControlTheorySlowerAutomaticAdaptationOfParameterP = false;
        }

        public bool HasControlTheoryFlatteningCharacteristicCurveNearTargetSpeed => ((DecoderInternal as IControlTheoryXP5_1)?.HasControlTheoryFlatteningCharacteristicCurveNearTargetSpeed).GetValueOrDefault(false);

        public uint ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed
        {
            get => File.Behavior.MotorControlTheory.FlatteningCharacteristicCurveNearTargetSpeed.GetValueOrDefault();
            set
            {
                // The file keeps only the low eight bits of the uint: 300 is stored as 44 (300 −
                // 256), while the decoder below receives 300 unchanged.
                File.Behavior.MotorControlTheory.FlatteningCharacteristicCurveNearTargetSpeed = (byte)value;

                if (DecoderInternal is IControlTheoryXP5_1 decoder)
                {
                    decoder.ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed = value;
                }
            }
        }

        /// <summary>
        /// Unlike the other maximums in this region, this one falls back to 1 rather than 0.
        /// </summary>
        public uint ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedMaximum => ((DecoderInternal as IControlTheoryXP5_1)?.ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedMaximum).GetValueOrDefault(1);

        public ConfigurationVariable[] ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedCv => (DecoderInternal as IControlTheoryXP5_1)?.ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedCv;

        public void ControlTheoryFlatteningCharacteristicCurveNearTargetSpeedFactoryReset()
        {
            ControlTheoryFlatteningCharacteristicCurveNearTargetSpeed = 0;
        }

        public bool HasControlTheoryDisableMotor => ((DecoderInternal as IControlTheoryXP5_1)?.HasControlTheoryDisableMotor).GetValueOrDefault(false);

        public bool IsControlTheoryDisableMotor
        {
            // Stored in the file under MotorControlDisableMotor; no factory reset exists for this
            // setting in this region.
            get => File.Behavior.MotorControlTheory.MotorControlDisableMotor.GetValueOrDefault();
            set
            {
                File.Behavior.MotorControlTheory.MotorControlDisableMotor = value;

                if (DecoderInternal is IControlTheoryXP5_1 decoder)
                {
                    decoder.IsControlTheoryDisableMotor = value;
                }
            }
        }

        public ConfigurationVariable[] IsControlTheoryDisableMotorCv => (DecoderInternal as IControlTheoryXP5_1)?.IsControlTheoryDisableMotorCv;

        #endregion

        #region File Operation

        public event EventHandler<EventArgs> FileSaveStateChanged;

        /// <summary>
        /// Holds the result of the last save; the event fires only on a real change, so two saves
        /// in a row with the same result raise it once.
        /// </summary>
        public bool FileSaveState
        {
            get => fileSaveState;
            set
            {
                if (fileSaveState != value)
                {
                    fileSaveState = value;
                    OnFileSaveStateChanged(new EventArgs());
                }
            }
        }

        protected virtual void OnFileSaveStateChanged(EventArgs e)
        {
            FileSaveStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Always returns true, even when no file service exists or the save fails; the actual
        /// outcome is in FileSaveState.
        /// </summary>
        public async Task<bool> OnFileSaveCommand()
        {
            // Runs before serialization so the saved JSON includes the current function mappings
            // from the decoder.
            StoreDecoderFunctionMappingToProjectFile();

            IFileAccess fileAccess;
            // Without a registered IFileAccess, nothing is written and FileSaveState keeps its
            // previous value.
            if ((fileAccess = DependencyService.Get<IFileAccess>()) != null)
            {
                // Saves the project JSON as UTF-8 bytes; the awaited save result becomes the new
                // save state.
                FileSaveState = await fileAccess.SaveDataToFile(FilePickerOptions.ProjectFileSave, Encoding.UTF8.GetBytes(File.Json));
            }

            return true;
        }

        #endregion

        #region Event Store Changes

        /// <summary>
        /// False when no decoder is attached.
        /// </summary>
        public bool HasStoreChangesState => DecoderInternal?.HasStoreChangesState ?? false;

        public bool StoreChangesState
        {
            get => storeChangesState;
            set
            {
                // The comparison ensures StoreChangesStateChanged fires only when the value
                // actually changes.
                if (storeChangesState != value)
                {
                    SetProperty(ref storeChangesState, value);
                    OnStoreChangesStateChanged(new EventArgs());
                }
            }
        }

        public event EventHandler<EventArgs> StoreChangesStateChanged;

        protected virtual void OnStoreChangesStateChanged(EventArgs e)
        {
            StoreChangesStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Opens the programmer connection page and, after a connection, either offers a firmware
        /// update or opens the page that writes the project to the decoder.
        /// </summary>
        public Task<bool> OnStoreChangesCommand()
        {
            // Bridges navigation to the returned task; in this code it is only ever completed with
            // true.
            var ts = new TaskCompletionSource<bool>();
            // The setup is moved off the caller's thread; every UI step inside is sent back to the
            // main thread.
            _ = Task.Run(() =>
            {
                var connectDrateViaProgrammerView = new ConnectDrateViaProgrammerViewModel();
                // Each connection is handled on the thread pool, because the update branch blocks
                // while waiting for a dialog.
                connectDrateViaProgrammerView.SmartProgrammerConnected += (sender, e) =>
                {
                    _ = Task.Run(async () =>
                    {
                        // If the connection fails, the progress overlay is removed and the flow
                        // stops, leaving the user on the connection page.
                        if (!await e.DrateViaProgrammer.Connect())
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                            });
                            return;
                        }

                        // Captured now so the connection page can be removed once the next page
                        // has been pushed over it.
                        var currentPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];

                        if (e.DrateViaProgrammer.IsFirmwareUpdateAvailable)
                        {
                            // Used as a one-shot signal: the dialog callback cancels it after the
                            // user dismisses the alert, which releases the wait below.
                            var cts = new CancellationTokenSource();
                            bool installUpdate = false;

                            // Over the network listener connection the alert is informational
                            // only, so installUpdate stays false and no update page opens.
                            if (e.DrateViaProgrammer.CommandStation.Connection is DrateViaProgrammerNetworkListener)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());

                                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdatePspRequiredTitle", false), Translation.GetTranslation("dialog.firmwareUpdatePspRequiredMessage", false), Translation.GetTranslation("dialog.ok", false));
                                    cts.Cancel();
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());

                                    installUpdate = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.firmwareUpdatePspRequiredTitle", false), Translation.GetTranslation("dialog.drateViaProgrammerUpdateMessage", false), Translation.GetTranslation("dialog.install", false), Translation.GetTranslation("dialog.cancel", false));
                                    cts.Cancel();
                                });
                            }

                            // Blocks this background thread until the dialog closes; on the main
                            // thread this wait would never end, because the callback that cancels
                            // it runs there.
                            WaitHandle.WaitAll(new[] { cts.Token.WaitHandle });

                            // installUpdate is set on the main thread before cts.Cancel, so after
                            // the wait it holds the user's answer.
                            if (installUpdate)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new Views.Debugger.FirmwarePage(e.DrateViaProgrammer));
                                    Application.Current.MainPage.Navigation.RemovePage(currentPage);
                                });
                            }

                            // When an update is available, the write page is never opened,
                            // whatever the user chose.
                            return;
                        }

                        // Set before the programmer is handed to the write page.
                        e.DrateViaProgrammer.UseManagedCars = false;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new WriteProjectToDecoderPage(this, e.DrateViaProgrammer));
                            // Removing the page underneath means going back from the write page
                            // skips the connection page.
                            Application.Current.MainPage.Navigation.RemovePage(currentPage);
                        });
                    });
                };

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The task completes once the flow's pages are popped and the page it started
                    // from shows again, so a caller that pops after awaiting it leaves that page.
                    var navigationPage = (NavigationPage)Application.Current.MainPage;
                    var startPage = navigationPage.CurrentPage;
                    // Declared as null first so the lambda can refer to itself to unsubscribe.
                    EventHandler<NavigationEventArgs> popped = null;
                    popped = (sender, e) =>
                    {
                        // Pops of intermediate pages are ignored; only returning to the original
                        // page completes the task.
                        if (navigationPage.CurrentPage != startPage)
                            return;
                        navigationPage.Popped -= popped;
                        ts.TrySetResult(true);
                    };
                    // Subscribed before the push so that no pop back to the start page is missed.
                    navigationPage.Popped += popped;
                    await Application.Current.MainPage.Navigation.PushAsync(new ConnectDrateViaProgrammerPage(connectDrateViaProgrammerView));
                });
            });
            return ts.Task;
        }

        #endregion

        #region Simulation as Extension

        public bool HasSimulation => (DecoderInternal as ISimulation)?.HasSimulation ?? false;

        public CancellationTokenSource SimulationStart()
        {
            // Returns null when the decoder cannot simulate, so callers must check before using
            // the token source.
            return DecoderInternal is ISimulation simulation ? simulation.SimulationStart() : null;
        }

        public void SimulationCancel()
        {
            if (DecoderInternal is ISimulation simulation)
            {
                simulation.SimulationCancel();
            }
        }

        public bool HasSimulationSpeed => (DecoderInternal as ISimulation)?.HasSimulationSpeed ?? false;

        public Speed SimulationSpeed
        {
            // The getter gives null without a simulation decoder; the setter below does nothing in
            // that case.
            get => (DecoderInternal as ISimulation)?.SimulationSpeed;
            set
            {
                if (DecoderInternal is ISimulation simulation)
                {
                    simulation.SimulationSpeed = value;
                }
            }
        }

        public Speed SimulationSpeedCurrent => (DecoderInternal as ISimulation)?.SimulationSpeedCurrent;

        public Function[] GetCarFunctionKeys()
        {
            // Null when simulation is unsupported, as with GetCarConnectors.
            return (DecoderInternal as ISimulation)?.GetCarFunctionKeys();
        }

        public Connector[] GetCarConnectors()
        {
            return (DecoderInternal as ISimulation)?.GetCarConnectors();
        }

        #endregion

        #region Printing as Extension

        public IPrintDocumentWebView GetPrintWebview()
        {
            // Builds a new print document on each call and renders it as HTML.
            return GeneratePrintDocument().RenderHTML();
        }

        /// <summary>
        /// Get-only auto-property: it can be set only during construction, and nothing in this part
        /// assigns it.
        /// </summary>
        public bool HasPrintAsPdf { get; }

        public IPrintDocumentPdfView GetPrintPdf()
        {
            // Same document generation as the web view, rendered as a PDF instead.
            return GeneratePrintDocument().RenderPDF();
        }

        #endregion
    }
}
