/*
 * Starts automatic mode on the station and drives the analog track. AutomaticModeStart sets the
 * station's power mode, then sends the active scenario's data, with fixed pauses between the
 * steps. It shows progress in a HUD posted to the main thread. Any exception removes the HUD and
 * shows an invalid-configuration alert instead of propagating. SetAnalogTrack scales a signed
 * value into a voltage and passes the direction separately.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrilaTor;
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.Esu;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.Common;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Implementation BaseCommandStation for Soldera SmartProgrammer
    /// </summary>
    public partial class DrateViaProgrammer : BaseCommandStation, IDecoderDetail, IDecoderDetails, IProtocolConfiguration, INotifyPropertyChanged, IManagedCars, IManagedAccessories, IAutomaticMode, IProgramingTrack, IAnalogTrack, ITester, IConfigurationVariable, IFirmware, ISusi, IWiFiConfiguration, IEquipmentSensors, ICurrentStateInformation, IBeep
    {
        /// <inheritdoc />
        public async Task AutomaticModeStart()
        {
            try
            {
                // The posted lambda is not awaited by this method, so its inner delay holds back
                // only the lambda and not the station commands that follow.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    //Hud Anzeigen
                    BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.preparing") });
                    await Task.Delay(1000);
                });

                // The pauses around switching to automatic mode space out consecutive commands to the
                // station: 500 ms before, 1000 ms after.
                await Task.Delay(500);
                CommandStation.PowerMode = (ushort)eCommandStationPowerMode.AutomaticMode;
                await Task.Delay(1000);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    //Aktualisiere Hud - Die Konfiguration wird vorbereitet
                    BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.updating") });
                    await Task.Delay(1000);
                });

                // If the active scenario is not an AutomaticModeScenario, or is null, this line
                // throws and the catch below shows the alert.
                await CommandStation.AutomaticModeUpdate(((AutomaticModeScenario)AutomaticModeActiveScenario).Data);
                await Task.Delay(1000);

                //Beende Hud nach den Automatikstart
                Device.BeginInvokeOnMainThread(async () =>
                {
                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                    await Task.Delay(1000);
                });
            }
            catch (Exception)
            {
                // The HUD is removed before the alert is queued, so the alert does not appear on
                // top of a spinner that is still visible.
                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                });

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.automaticModeInvalidConfigurationTitle"), Translation.GetTranslation("dialog.automaticModeInvalidConfigurationMessage"), Translation.GetTranslation("dialog.ok"));
                });
            }
        }

        /// <inheritdoc />
        public async Task SetAnalogTrack(sbyte value = 0, eDirections direction = default(eDirections))
        {
            // Only the magnitude is scaled, and the direction carries the sign. For example, -100
            // becomes 1024 and 127 becomes 1300 after truncation. -128 also works because the
            // value is widened to int before Math.Abs.
            await CommandStation.AnalogSetVoltage((ushort)(10.24 * Math.Abs((int)value)), direction);
        }
    }
}
