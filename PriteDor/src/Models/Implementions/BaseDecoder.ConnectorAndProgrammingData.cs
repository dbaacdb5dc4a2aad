using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using BrilaTor.Enums;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;

using PriteDor.Interfaces.Project.Protocol;

using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public abstract partial class BaseDecoder : INotifyPropertyChanged, IProject, IDecoder, IProjectInformation, IDecoderDetail, IDirectCurrent, IDcc, ISelectrix, IMfx, IMM, IEngineBase, IFunctionKeys, IFunctionMappings, IConnectors, IPrint, IFirmware, IConfigurationVariables
    {
        public partial class BaseDecoderConnector : IConnector, INotifyPropertyChanged
        {
            /// <summary>
            /// The base connector offers no features. Every Has flag is false, getters return 0,
            /// false, null or an empty array, and these setters discard the assigned value. Derived
            /// connectors override the members they support.
            /// </summary>
            public virtual byte CouplingPwmActivating { get => 0; set => value = 0; }
            public virtual ConfigurationVariable[] CouplingPwmActivatingCv => null;
            /// <summary>
            /// A maximum of 1 and a multiplier of 1 keep any slider bound to an unsupported value
            /// in a valid, non-empty range of 0 to 1.
            /// </summary>
            public virtual uint CouplingPwmActivatingMaximum => 1;
            public virtual double CouplingPwmActivatingMultiplier => 1;

            public virtual bool HasServoPositionA => false;
            public virtual byte ServoPositionA { get => 0; set => value = 0; }
            public virtual uint ServoPositionAMaximum => 1;
            public virtual double ServoPositionAMultiplier => 1;
            public virtual ConfigurationVariable[] ServoPositionACv => null;

            public virtual bool HasServoPositionB => false;
            public virtual byte ServoPositionB { get => 0; set => value = 0; }
            public virtual uint ServoPositionBMaximum => 1;
            public virtual double ServoPositionBMultiplier => 1;
            public virtual ConfigurationVariable[] ServoPositionBCv => null;
            public virtual bool HasServoSpeed => false;
            public virtual byte ServoSpeed { get => 0; set => value = 0; }
            public virtual uint ServoSpeedMaximum => 1;
            public virtual double ServoSpeedMultiplier => 1;
            public virtual ConfigurationVariable[] ServoSpeedCv => null;
            public virtual bool HasSteamActivityRegulated => false;
            public virtual bool IsSteamActivityRegulated { get => false; set => value = false; }
            public virtual ConfigurationVariable[] IsSteamActivityRegulatedCv => null;

            public virtual bool HasSteamPwmActivating => false;
            public virtual byte SteamPwmActivating { get => 0; set => value = 0; }
            public virtual ConfigurationVariable[] SteamPwmActivatingCv => null;
            public virtual uint SteamPwmActivatingMaximum => 1;

            /// <summary>
            /// Auto-properties with no setter keep their default: false for flags and null for CV
            /// arrays.
            /// </summary>
            public virtual bool HasSteamPwmBasedOnLoad { get; }
            /// <summary>
            /// This setter only raises PropertyChanged, so bindings refresh even though the getter
            /// keeps returning the default.
            /// </summary>
            public virtual bool IsSteamPwmBasedOnLoad { get => false; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] IsSteamPwmBasedOnLoadCv { get; }

            public virtual bool HasSteamLoadThreshold { get; }
            public virtual byte SteamLoadThreshold { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] SteamLoadThresholdCv { get; }
            public virtual bool HasSteamPwmDrive { get; }
            public virtual byte SteamPwmDrive { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] SteamPwmDriveCv { get; }
            public virtual bool HasSteamSpeedThreshold { get; }
            public virtual byte SteamSpeedThreshold { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] SteamSpeedThresholdCv { get; }

            public virtual bool HasConnectorTypeLogic => false;
            public virtual bool IsConnectorTypeLogic { get => false; set => value = false; }
            public virtual ConfigurationVariable[] IsConnectorTypeLogicCv => null;

            public virtual bool HasMotorPwm { get; }
            public virtual byte MotorPwm { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] MotorPwmCv => null;
            public virtual bool HasMotorStartUpTime { get; }
            public virtual byte MotorStartUpTime { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] MotorStartUpTimeCv => null;
            public virtual bool HasMotorStoppingTime { get; }
            public virtual byte MotorStoppingTime { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] MotorStoppingTimeCv => null;
            public virtual bool CanEnabledAtDirectCurrent => false;
            public virtual ConfigurationVariable[] EnabledAtDirectCurrentCv => null;
            public virtual bool EnabledAtDirectCurrent { get => false; set => OnPropertyChanged(); }
            /// <summary>
            /// Does nothing in the base class. Overrides restore the decoder's default for this
            /// option.
            /// </summary>
            public virtual void EnabledAtDirectCurrentFactoryReset() { }
            public virtual bool HasExtendedBlinkGenerator2Cross => false;
            public virtual bool IsExtendedBlinkGenerator2Cross { get => false; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] IsExtendedBlinkGenerator2CrossCv => null;

            public virtual byte ExtendedBlinkGenerator2Index { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] ExtendedBlinkGenertator2PickerCv => null;
            public virtual bool HasTurnOnEffect2 => false;
            public virtual eConnectorTurnOnEffect TurnOnEffect2 { get => 0; set => OnPropertyChanged(); }
            /// <summary>
            /// An empty list rather than null, so pickers can bind to it without a null check.
            /// </summary>
            public virtual eConnectorTurnOnEffect[] PossibleTurnOnEffects2 => Array.Empty<eConnectorTurnOnEffect>();
            public virtual ConfigurationVariable[] TurnOnEffect2Cv => null;
            public virtual bool HasLightEffect2 => false;
            public virtual eConnectorEffect LightEffect2 { get => 0; set => OnPropertyChanged(); }
            public virtual eConnectorEffect[] PossibleLightEffects2 => Array.Empty<eConnectorEffect>();
            public virtual ConfigurationVariable[] LightEffect2Cv => null;
            public virtual bool HasCurrentLightEffect2Parameter1 => false;
            public virtual string CurrentLightEffect2Parameter1Translation => string.Empty;
            public virtual double CurrentLightEffect2Parameter1Minimum => 0;
            public virtual double CurrentLightEffect2Parameter1Maximum => 1;
            public virtual double CurrentLightEffect2Parameter1 { get => 0; set => OnPropertyChanged(); }
            public virtual double CurrentLightEffect2Parameter1Multiplier => 1;
            public virtual ConfigurationVariable[] CurrentLightEffect2Parameter1Cv => null;
            public virtual bool HasCurrentLightEffect2Parameter2 => false;
            public virtual string CurrentLightEffect2Parameter2Translation => string.Empty;
            public virtual double CurrentLightEffect2Parameter2Minimum => 0;
            public virtual double CurrentLightEffect2Parameter2Maximum => 1;
            public virtual double CurrentLightEffect2Parameter2 { get => 0; set => OnPropertyChanged(); }
            public virtual double CurrentLightEffect2Parameter2Multiplier => 1;
            public virtual ConfigurationVariable[] CurrentLightEffect2Parameter2Cv => null;

            public virtual bool HasSteamPwmLoad => false;
            public virtual byte SteamPwmLoad { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] SteamPwmLoadCv => null;
            public virtual uint SteamPwmLoadMaximum => 1;
            public virtual double SteamPwmLoadMultiplier => 1;

            public virtual bool HasSteamPwmActivating2 => false;
            public virtual byte SteamPwmActivating2 { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] SteamPwmActivating2Cv => null;
            public virtual uint SteamPwmActivating2Maximum => 1;
            public virtual double SteamPwmActivating2Multiplier => 1;

            public virtual bool HasSteamPwmLoad2 => false;
            public virtual byte SteamPwmLoad2 { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] SteamPwmLoad2Cv => null;
            public virtual uint SteamPwmLoad2Maximum => 1;
            public virtual double SteamPwmLoad2Multiplier => 1;

            public virtual bool HasSteamLoadThreshold2 { get; }
            public virtual byte SteamLoadThreshold2 { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] SteamLoadThreshold2Cv { get; }
            public virtual bool HasSteamPwmDrive2 { get; }
            public virtual byte SteamPwmDrive2 { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] SteamPwmDrive2Cv { get; }
            public virtual bool HasSteamSpeedThreshold2 { get; }
            public virtual byte SteamSpeedThreshold2 { get => 0; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] SteamSpeedThreshold2Cv { get; }

            public virtual bool HasAutoOff => false;

            public virtual bool HasAutoOffTime => false;
            public virtual bool IsAutoOffTimeEnabled { get => false; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] IsAutoOffTimeEnabledCv => null;
            public virtual bool HasAutoOffTimeDirectional { get; }
            /// <summary>
            /// A null direction is the default, meaning no direction is set.
            /// </summary>
            public virtual eDirections? AutoOffTimeDirectional { get => null; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] AutoOffTimeDirectionalCv { get; }
            public virtual bool HasAutoOffTimeSpeedDependentStop { get; }
            public virtual bool AutoOffTimeSpeedDependentStopEnabled { get => false; set => OnPropertyChanged(); }
            public virtual bool HasAutoOffTimeSpeedDependentSlow { get; }
            public virtual bool AutoOffTimeSpeedDependentSlowEnabled { get => false; set => OnPropertyChanged();}
            public virtual bool HasAutoOffTimeSpeedDependentFast { get; }
            public virtual bool AutoOffTimeSpeedDependentFastEnabled { get => false; set => OnPropertyChanged();}
            public virtual ConfigurationVariable[] AutoOffTimeSpeedDependentCv { get; }
            public virtual bool HasAutoOffTimeReOn { get; }
            /// <summary>
            /// Unlike its neighbours, this one is a plain auto-property. It stores the assigned
            /// value and raises no notification.
            /// </summary>
            public virtual bool AutoOffTimeReOn { get; set; }
            public virtual ConfigurationVariable[] AutoOffTimeReOnCv { get; }
            public virtual uint AutoOffTime { get => 0; set => OnPropertyChanged(); }
            public virtual uint AutoOffTimeMaximum => 1;
            public virtual double AutoOffTimeMultiplier => 1;
            public virtual ConfigurationVariable[] AutoOffTimeCv => null;
            public virtual void AutoOffTimeFactoryReset() { }

            public virtual bool HasAutoOff2 => false;

            public virtual bool HasAutoOff2Time => false;
            public virtual bool IsAutoOff2TimeEnabled { get => false; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] IsAutoOff2TimeEnabledCv => null;
            public virtual uint AutoOff2Time { get => 0; set => OnPropertyChanged(); }
            public virtual uint AutoOff2TimeMaximum => 1;
            public virtual double AutoOff2TimeMultiplier => 1;
            public virtual ConfigurationVariable[] AutoOff2TimeCv => null;
            public virtual bool HasAutoOff2TimeDirectional { get; }
            public virtual eDirections? AutoOff2TimeDirectional { get => null; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] AutoOff2TimeDirectionalCv { get; }
            public virtual bool HasAutoOff2TimeSpeedDependentStop { get; }
            public virtual bool AutoOff2TimeSpeedDependentStopEnabled { get => false; set => OnPropertyChanged();}
            public virtual bool HasAutoOff2TimeSpeedDependentSlow { get; }
            public virtual bool AutoOff2TimeSpeedDependentSlowEnabled { get => false; set => OnPropertyChanged();}
            public virtual bool HasAutoOff2TimeSpeedDependentFast { get; }
            public virtual bool AutoOff2TimeSpeedDependentFastEnabled { get => false; set => OnPropertyChanged();}
            public virtual ConfigurationVariable[] AutoOff2TimeSpeedDependentCv { get; }
            public virtual bool HasAutoOff2TimeReOn { get; }
            public virtual bool AutoOff2TimeReOn { get => false; set => OnPropertyChanged(); }
            public virtual ConfigurationVariable[] AutoOff2TimeReOnCv { get; }
            public virtual void AutoOff2TimeFactoryReset() { }

            public virtual bool HasConnectorInputUsing => false;
            public virtual eConnectorInputUsing ConnectorInputUsing { get => 0; set => OnPropertyChanged(); }
            public virtual eConnectorInputUsing[] ConnectorInputUsings => Array.Empty<eConnectorInputUsing>();
            public virtual ConfigurationVariable[] ConnectorInputUsingCv { get; }
            public virtual bool HasConnectorInputPullUpPullDown => false;
            public virtual eConnectorInputPullUpPullDown ConnectorInputPullUpPullDown { get => 0; set => OnPropertyChanged(); }
            public virtual eConnectorInputPullUpPullDown[] ConnectorInputPullUpPullDowns => Array.Empty<eConnectorInputPullUpPullDown>();
            public virtual ConfigurationVariable[] ConnectorInputPullUpPullDownCv { get; }
            public virtual bool HasConnectorInputTrigger => false;
            public virtual eConnectorInputTrigger ConnectorInputTrigger { get => 0; set => OnPropertyChanged(); }
            public virtual eConnectorInputTrigger[] ConnectorInputTriggers => Array.Empty<eConnectorInputTrigger>();
            public virtual ConfigurationVariable[] ConnectorInputTriggerCv { get; }
            public virtual bool HasConnectorInputTriggerTimeout => false;
            public virtual int ConnectorInputTriggerTimeout { get => 0;  set => OnPropertyChanged(); }
            public virtual int ConnectorInputTriggerTimeoutMaximum => 1;
            public virtual double ConnectorInputTriggerTimeoutMultiplier => 1;
            public virtual ConfigurationVariable[] ConnectorInputTriggerTimeoutCv { get; }

            #region Notification
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// CallerMemberName fills in the calling property's name, so setters can call this with
            /// no arguments.
            /// </summary>
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                // Copying the handler to a local first means an unsubscribe on another thread
                // between the null check and the call cannot cause a NullReferenceException.
                PropertyChangedEventHandler changed = PropertyChanged;
            
                if (changed == null)
                    return;
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }
        

        
        /// <summary>
        /// Shows a loading overlay, builds the programming file, removes the overlay and asks the
        /// user where to save it. The result is the file service's save result, or false when no
        /// file service is registered or the save throws.
        /// </summary>
        public async Task<bool> WriteLocomotiveProgrammingDataAsync()
        {
            // Completed exactly once, either by the save callback or in the no-service branch, so
            // the final await never hangs on either path.
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs
                {
                    HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity,
                    Message = BrilaTor.Translation.Translation.GetTranslation("process.loading", false)
                });
            });

            // Gives the overlay queued on the main thread time to appear before the synchronous
            // file build below occupies this thread.
            await Task.Delay(TimeSpan.FromMilliseconds(300));

            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            BrilaTor.Files.LocomotiveProgrammingFile file = GetLocomotiveProgrammingFile();

            // Cancel runs before the wait below, so WaitAny returns as soon as the token's handle
            // is signalled. It never blocks on GetLocomotiveProgrammingFile, which has already
            // returned synchronously.
            cancellationTokenSource.Cancel();
            await Task.Delay(TimeSpan.FromMilliseconds(300));

            // WaitAny is given a single handle, so its only possible result is index 0.
            WaitHandle.WaitAny(new [] { cancellationTokenSource.Token.WaitHandle });

            BrilaTor.Interfaces.IFileAccess fileAccessService = Xamarin.Forms.DependencyService.Get<BrilaTor.Interfaces.IFileAccess>();
            if (fileAccessService != null)
            {
                // The file is saved as the UTF-8 bytes of its JSON text.
                byte[] data = System.Text.Encoding.UTF8.GetBytes(file.Json);

                await Task.Delay(TimeSpan.FromMilliseconds(300));
                // OnRemoveHud is raised twice with pauses between the calls, so every overlay is
                // gone before the save dialog opens.
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                await Task.Delay(TimeSpan.FromMilliseconds(300));
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                await Task.Delay(TimeSpan.FromMilliseconds(300));

                // The save dialog is started on the main thread. The awaiting caller only resumes
                // when this callback completes the TaskCompletionSource.
                Device.BeginInvokeOnMainThread(new Action(async () =>
                {
                    try
                    {
                        response.SetResult(await fileAccessService.SaveDataToFile(BrilaTor.Models.FilePickerOptions.ProjectFileSave, data, ProjectName));
                    }
                    catch (Exception)
                    {
                        response.TrySetResult(false);
                    }
                }));
            }
            else
            {
                // With no file service there is nothing to save, so the overlay is removed and the
                // result is false.
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                await Task.Delay(TimeSpan.FromMilliseconds(300));
                response.SetResult(false);
            }

            return await response.Task;
        }

        // Left out of the build: nothing calls WriteCvToLocomotiveAsync, and the command driver it
        // sends through (BrilaTor.Commands.Driver, BrilaTor.StatusEventArgs, eCommandResult) and the
        // CV lists it reads (ConnectorCvs, DecoderCvs, DecoderData) are declared nowhere.
#if BRILATOR_COMMAND_DRIVER
        /// <summary>
        /// Collects the decoder CVs for the selected device type and the function-mapping CVs, then
        /// writes them to the selected locomotive. Connector CVs go first, then decoder CVs, and
        /// each group ends with a DenyEntering bootloader command. Any status other than
        /// SendAndResponseIsOk aborts the rest, removes the overlay and returns false. Values
        /// already written are not rolled back.
        /// </summary>
        public async Task<bool> WriteCvToLocomotiveAsync()
        {
            bool response = false;

            Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs
                {
                    HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity,
                    Message = BrilaTor.Translation.Translation.GetTranslation("process.writingCV", false)
                });
            });

            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            try
            {
                // These lists are recreated on every call, so values from an earlier write never
                // carry over.
                ConnectorCvs = new List<KeyValuePair<ulong, byte>>();
                DecoderCvs = new List<KeyValuePair<ulong, byte>>();

                DecoderData = new List<KeyValuePair<ushort, byte>>();
                foreach (var item in GetDecoderCvs())
                {
                    // Only entries whose key holds the currently selected device type are written.
                    // Other entries are skipped completely, including their I2C data.
                    if (item.Key.ContainsKey(BrilaTor.Commands.Driver.DriverCommandStation.SelectedDevice.Type))
                    {
                        // Visible entries are written in the connector pass and all others in the
                        // decoder pass. Each entry lands in exactly one of the two lists.
                        if (item.Value.IsVisible())
                        {
                            ConnectorCvs.Add(new KeyValuePair<ulong, byte>(item.Value.ConfigurationVariableAddress, item.Value.GetValue()));
                        }
                        else
                        {
                            DecoderCvs.Add(new KeyValuePair<ulong, byte>(item.Value.ConfigurationVariableAddress, item.Value.GetValue()));
                        }
                        // An entry's value is also recorded against its connector's I2C address. A
                        // zero I2C address means the entry has none and is left out.
                        BrilaTor.Connectors.ConnectorPoint point = BrilaTor.Connectors.ConnectorPoint.Create(item.Key);
                        if(point.I2C > 0)
                        {
                            DecoderData.Add(new KeyValuePair<ushort, byte>(point.I2C, item.Value.GetValue()));
                        }
                    }
                }
                // Function mappings are always written in the decoder pass, after the decoder CVs
                // collected above.
                foreach (var item in GetFunctionMappingsCvs())
                {
                    DecoderCvs.Add(new KeyValuePair<ulong, byte>(item.Key, item.Value));
                }

                cancellationTokenSource.Cancel();
                await Task.Delay(TimeSpan.FromMilliseconds(300));
                // The writing overlay is removed before any command is sent. Progress during the
                // writes is reported only through the OnWriteCvFor events.
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());

                // Writes run one at a time, and each waits for the station's response before the
                // next starts. One OnWriteCvForConnector event is raised per CV, so listeners can
                // count progress against ConnectorCvs.Count.
                foreach (var data in ConnectorCvs)
                {
                    BrilaTor.Models.App.OnWriteCvForConnector(this, new EventArgs());
                    BrilaTor.StatusEventArgs status = await BrilaTor.Commands.Driver.DriverCommandStation.HasDataAsync(new BrilaTor.Commands.DataProtocol.ConfigurationVariableCommand.Write
                    {
                        LocUid = BrilaTor.Commands.Driver.DriverCommandStation.SelectedLoc.Uid,
                        Address = data.Key,
                        Value = data.Value
                    });
                    // The first failed write throws, which ends both loops. The status name
                    // becomes the exception message.
                    if (status.Status != BrilaTor.Enums.eCommandResult.SendAndResponseIsOk)
                        throw new Exception(status.Status.ToString());
                }

                // Sent after the connector pass even when ConnectorCvs is empty. Its failure also
                // aborts the whole method.
                BrilaTor.StatusEventArgs status2 = await BrilaTor.Commands.Driver.DriverCommandStation.HasDataAsync(new BrilaTor.Commands.DataProtocol.BootloaderCommand.DenyEntering());
                if (status2.Status != BrilaTor.Enums.eCommandResult.SendAndResponseIsOk)
                    throw new Exception(status2.Status.ToString());

                // A short pause between the end of the connector pass and the start of the decoder
                // pass.
                await Task.Delay(TimeSpan.FromMilliseconds(300));

                // This loop and its DenyEntering command mirror the connector pass, but raise
                // OnWriteCvForDecoder instead.
                foreach (var data in DecoderCvs)
                {
                    BrilaTor.Models.App.OnWriteCvForDecoder(this, new EventArgs());
                    BrilaTor.StatusEventArgs status = await BrilaTor.Commands.Driver.DriverCommandStation.HasDataAsync(new BrilaTor.Commands.DataProtocol.ConfigurationVariableCommand.Write
                    {
                        LocUid = BrilaTor.Commands.Driver.DriverCommandStation.SelectedLoc.Uid,
                        Address = data.Key,
                        Value = data.Value
                    });
                    if (status.Status != BrilaTor.Enums.eCommandResult.SendAndResponseIsOk)
                        throw new Exception(status.Status.ToString());
                }

                BrilaTor.StatusEventArgs status3 = await BrilaTor.Commands.Driver.DriverCommandStation.HasDataAsync(new BrilaTor.Commands.DataProtocol.BootloaderCommand.DenyEntering());
                if (status3.Status != BrilaTor.Enums.eCommandResult.SendAndResponseIsOk)
                    throw new Exception(status3.Status.ToString());

                
                await Task.Delay(TimeSpan.FromMilliseconds(300));
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                response = true;
            }
            catch (Exception)
            {
                // Every exception thrown in the try block ends up here, including failed statuses.
                // The caller only sees false.
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                response = false;
            }
            return response;
        }
#endif
    }
}
