/*
 * These jobs write to a sound decoder through a DrateViaProgrammer. One reads the installed
 * firmware version and installs a newer published one. Two others copy sound data over either the
 * rail-update, SUSI or RailV2 paths. Each job switches power modes with fixed settle delays,
 * passes progress to the HUD on the main thread, and ends by completing its
 * TaskCompletionSource<bool>; an exception turns into false. The handler classes at the end repeat
 * the same progress forwarding for callers that subscribe them to a ProgressStateInfo.
 */
namespace PriteDor.ViewModels.CommandStation
{
    public partial class WriteProjectToDecoderViewModel : BaseViewModel
    {
        private sealed partial class UpdateSoundFirmwareWork
        {
            /// <summary>
            /// The hudEventArgs, drateViaProgrammer, response and device members must be set before
            /// this runs. The job reads the decoder's version, compares it with the published
            /// firmware, installs the firmware when it is newer, and completes response with the
            /// outcome.
            /// </summary>
            internal async System.Threading.Tasks.Task RunAsync()
            {
hudEventArgs.ShowPercentage = true;
// This fetches the published firmware entry for a fixed identifier; its Version string is compared
// below, and its GetData supplies the image.
BrilaTor.Models.DataStore.SoftwareVersion availableFirmware = await BrilaTor.Models.DataStore.SoftwareVersion.GetSoftwareVersion("cb4a0545-3261-c82d-a60d-000000032510");
var progressState = new BrilaTor.Models.ProgressStateInfo
{
    Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize"),
};
// Every progress change is copied to the HUD on the UI thread, whatever thread the programmer
// reports from. Because the handler is async, the 100 ms delay runs after control has returned to
// the sender and does not slow it.
progressState.PropertyChanged += async (sender, e) =>
{
    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
    {
        hudEventArgs.Message = progressState.Message;
        hudEventArgs.Progress = progressState.Progress;
    });

    await System.Threading.Tasks.Task.Delay(100);
};
// A reported error puts the programmer into emergency stop and completes the job with false.
progressState.Error += (sender, e) =>
{
    drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
    hudEventArgs.ShowPercentage = false;
    response.SetResult(false);
};
byte versionHigh = 0;
byte versionLow = 0;
// Without a SUSI device the decoder is read on the programming track with DCC CV access; with a
// device it is read over SUSI after that device is selected.
if (!device.HasValue)
{
    drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.TrackDigitalProg;
    await System.Threading.Tasks.Task.Delay(1500);
    // There are up to five attempts. A failed write is ignored, while a failed read falls to the
    // outer catch and the loop tries again; the first attempt whose two reads both succeed ends
    // the loop. versionHigh is read after writing 0 and versionLow after writing 1, so the pairs
    // must keep this order.
    for (int errorCounter = 0; errorCounter < 5; ++errorCounter)
    {
        try
        {
            try
            {
                await System.Threading.Tasks.Task.Delay(100);
                await drateViaProgrammer.DccConfigurationVariableProgModeWrite(1021, 0);
            }
            catch (System.Exception)
            {
            }
            await System.Threading.Tasks.Task.Delay(250);
            versionHigh = (await drateViaProgrammer.DccConfigurationVariableProgModeRead(901)).Value;
            try
            {
                await System.Threading.Tasks.Task.Delay(100);
                await drateViaProgrammer.DccConfigurationVariableProgModeWrite(1021, 1);
            }
            catch (System.Exception)
            {
            }
            await System.Threading.Tasks.Task.Delay(250);
            versionLow = (await drateViaProgrammer.DccConfigurationVariableProgModeRead(901)).Value;
            break;
        }
        catch (System.Exception)
        {
        }
    }

    // Power goes to emergency stop after the reads, whether or not any attempt succeeded.
    drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
    await System.Threading.Tasks.Task.Delay(500);
}
else
{
    drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.TrackDigital;
    await System.Threading.Tasks.Task.Delay(300);
    drateViaProgrammer.SusiDevice = device.Value;
    await System.Threading.Tasks.Task.Delay(2000);

    // This uses the same retry scheme as the DCC path, writing SUSI CV 124 before each read of
    // SUSI CV 4.
    for (int errorCounter = 0; errorCounter < 5; ++errorCounter)
    {
        try
        {
            try
            {
                await System.Threading.Tasks.Task.Delay(100);
                await drateViaProgrammer.SusiConfigurationVariableWrite(124, 0);
            }
            catch (System.Exception)
            {
            }
            await System.Threading.Tasks.Task.Delay(100);
            versionHigh = (await drateViaProgrammer.SusiConfigurationVariableRead(4)).Value;

            try
            {
                await System.Threading.Tasks.Task.Delay(100);
                await drateViaProgrammer.SusiConfigurationVariableWrite(124, 1);
            }
            catch (System.Exception)
            {
            }
            await System.Threading.Tasks.Task.Delay(100);
            versionLow = (await drateViaProgrammer.SusiConfigurationVariableRead(4)).Value;
            break;
        }
        catch (System.Exception)
        {
        }
    }

    drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
    await System.Threading.Tasks.Task.Delay(500);
}

try
{
var deviceImpletented = new System.Version(string.Format("{0}.{1}.0.0", versionHigh, versionLow));
var availableVersion = new System.Version(availableFirmware.Version);

if (availableVersion > deviceImpletented)
{
    progressState.Message = BrilaTor.Translation.Translation.GetTranslation("progress.updateDownload");
    var firmwareData = await availableFirmware.GetData();
    progressState.Message = BrilaTor.Translation.Translation.GetTranslation("progress.updateInstall");
    // An empty download skips installing but still completes with true below.
    if (firmwareData.Length > 0)
    {
        bool firmwareUpdateResponse = false;
        // There are up to four install attempts, stopping at the first that reports success. Each
        // attempt switches to its path's update mode, installs, and returns to emergency stop
        // before the next attempt.
        for (int errorCounter = 0; errorCounter < 4 && !firmwareUpdateResponse; ++errorCounter)
        {
            if (!device.HasValue)
            {
                drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.RailUpdate;
                await System.Threading.Tasks.Task.Delay(500);
                firmwareUpdateResponse = await drateViaProgrammer.UpdateRailUpdateSusiFirmware(firmwareData, progressState);
                drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
                await System.Threading.Tasks.Task.Delay(200);
            }
            else
            {
                drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.UpdateOverSusi;
                await System.Threading.Tasks.Task.Delay(500);
                drateViaProgrammer.SusiDevice = device.Value;
                await System.Threading.Tasks.Task.Delay(500);
                firmwareUpdateResponse = await drateViaProgrammer.SusiUpdateFirmware(firmwareData, progressState);
                drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
                await System.Threading.Tasks.Task.Delay(200);
            }
        }

        hudEventArgs.ShowPercentage = false;
        await System.Threading.Tasks.Task.Delay(300);
        // The job completes with the last attempt's result, which is false only if all four
        // attempts failed.
        response.SetResult(firmwareUpdateResponse);
        return;
    }

    response.SetResult(true);
    hudEventArgs.ShowPercentage = false;
    return;
}

// The installed firmware is as new as the published one or newer, so nothing is written.
response.SetResult(true);
hudEventArgs.ShowPercentage = false;
}
catch (System.Exception)
{
    // TrySetResult is used so that an exception thrown after response was already completed does
    // not throw again here.
    hudEventArgs.ShowPercentage = false;
    response.TrySetResult(false);
}
            }
        }

        /// <summary>
        /// Copies a sound data image to the decoder. Its public fields must all be set before
        /// RunAsync is called, and response is completed exactly once on every path shown.
        /// </summary>
        private sealed class CopySoundDataWork
        {
            public BrilaTor.EventArgs.ShowHudEventArgs hudEventArgs;
            public BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer drateViaProgrammer;
            public System.Threading.Tasks.TaskCompletionSource<bool> response;
            public System.Nullable<BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice> device;
            public byte[] data;
            public System.EventHandler<System.EventArgs> fxx;
            public CopySoundDataWork()
            {
            }
            internal async System.Threading.Tasks.Task RunAsync()
            {
// Waits briefly before the HUD switches to percentage display.
await System.Threading.Tasks.Task.Delay(300);
hudEventArgs.ShowPercentage = true;
var progressState = new BrilaTor.Models.ProgressStateInfo
{
    Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize"),
};
progressState.PropertyChanged += async (sender, e) =>
{
    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
    {
        hudEventArgs.Message = progressState.Message;
        hudEventArgs.Progress = progressState.Progress;
    });

    await System.Threading.Tasks.Task.Delay(100);
};
progressState.Error += (sender, e) =>
{
    drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
    hudEventArgs.ShowPercentage = false;
    response.SetResult(false);
};
progressState.Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize");

try
{
    bool firmwareInstalledResponse;

    // Without a device the data goes over the rail-update path, with a 2 s settle after switching
    // mode. With a device it goes over SUSI after the device is selected. Both paths return to
    // emergency stop before completing.
    if (!device.HasValue)
    {
        drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.RailUpdate;
        await System.Threading.Tasks.Task.Delay(2000);
        firmwareInstalledResponse = await drateViaProgrammer.UpdateRailUpdateSusiData(data, progressState);
        drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
        await System.Threading.Tasks.Task.Delay(500);
        hudEventArgs.ShowPercentage = false;
        response.SetResult(firmwareInstalledResponse);
        return;
    }

    // The mode is switched before the device is selected, each followed by a 500 ms settle, in the
    // same order as the firmware install path.
    drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.UpdateOverSusi;
    await System.Threading.Tasks.Task.Delay(500);
    drateViaProgrammer.SusiDevice = device.Value;
    await System.Threading.Tasks.Task.Delay(500);
    firmwareInstalledResponse = await drateViaProgrammer.SusiUpdateSounddata(data, progressState);
    drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
    await System.Threading.Tasks.Task.Delay(500);
    hudEventArgs.ShowPercentage = false;
    response.SetResult(firmwareInstalledResponse);
}
catch (System.Exception)
{
    // Any exception hides the percentage and reports failure.
    hudEventArgs.ShowPercentage = false;
    response.SetResult(false);
}
            }
        }

        /// <summary>
        /// Copies sound data through the RailV2 programmer calls. Unlike the other jobs it switches
        /// no power mode itself, and it passes hasPowerPackConnected through unchanged.
        /// </summary>
        private sealed class CopySoundDataXP5_1Work
        {
            public BrilaTor.EventArgs.ShowHudEventArgs hudEventArgs;
            public BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer drateViaProgrammer;
            public System.Threading.Tasks.TaskCompletionSource<bool> response;
            public System.Nullable<BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerSusiPowerDevice> device;
            public byte[] data;
            public bool hasPowerPackConnected;
            public System.EventHandler<System.EventArgs> fzb;
            public CopySoundDataXP5_1Work()
            {
            }
            internal async System.Threading.Tasks.Task RunAsync()
            {
await System.Threading.Tasks.Task.Delay(300);
hudEventArgs.ShowPercentage = true;
var progressState = new BrilaTor.Models.ProgressStateInfo
{
    Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize"),
};
progressState.PropertyChanged += async (sender, e) =>
{
    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
    {
        hudEventArgs.Message = progressState.Message;
        hudEventArgs.Progress = progressState.Progress;
    });

    await System.Threading.Tasks.Task.Delay(100);
};
progressState.Error += (sender, e) =>
{
    drateViaProgrammer.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
    hudEventArgs.ShowPercentage = false;
    response.SetResult(false);
};
progressState.Message = BrilaTor.Translation.Translation.GetTranslation("progress.initialize");

try
{
    // With a device the high-speed call gets that device; without one, address 0 is passed to the
    // plain RailV2 call.
    if (device.HasValue)
    {
        var result = await drateViaProgrammer.UpdateRailV2SoundDataHighSpeed(device.Value, data, progressState, hasPowerPackConnected);
        hudEventArgs.ShowPercentage = false;
        response.SetResult(result);
    }
    else
    {
        var result = await drateViaProgrammer.UpdateRailV2SoundData((ushort)0, data, progressState, hasPowerPackConnected);
        hudEventArgs.ShowPercentage = false;
        response.SetResult(result);
    }
}
catch (System.Exception)
{
    // Any exception from either call completes the job with false.
    hudEventArgs.ShowPercentage = false;
    response.SetResult(false);
}
            }
        }

        /// <summary>
        /// Provides progress handlers for a ProgressStateInfo's PropertyChanged and Error events.
        /// progressState must be the same instance being observed, because values are read from
        /// this field and not from sender.
        /// </summary>
        private sealed class HudProgressHandlers
        {
            public BrilaTor.EventArgs.ShowHudEventArgs hudEventArgs;
            public BrilaTor.Models.ProgressStateInfo progressState;
            internal async void OnProgressChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
// The HUD is updated on the UI thread; the delay that follows runs only after the handler has
// returned to the sender.
Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
{
    hudEventArgs.Message = progressState.Message;
    hudEventArgs.Progress = progressState.Progress;
});

await System.Threading.Tasks.Task.Delay(100);
            }
            /// <summary>
            /// This only hides the percentage: it leaves the power mode unchanged and completes
            /// nothing.
            /// </summary>
            internal void OnError(object sender, System.EventArgs e)
            {
hudEventArgs.ShowPercentage = false;
            }
        }
        /// <summary>
        /// Forwards progress in the same way as HudProgressHandlers, but OnError also puts
        /// commandStation into emergency stop. hudEventArgs, progressState and commandStation must
        /// be set before the handlers are attached.
        /// </summary>
        private sealed class acv
        {
            public BrilaTor.EventArgs.ShowHudEventArgs hudEventArgs;
            public BrilaTor.Models.ProgressStateInfo progressState;
            public BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer commandStation;
            internal async void OnProgressChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
{
    hudEventArgs.Message = progressState.Message;
    hudEventArgs.Progress = progressState.Progress;
});

await System.Threading.Tasks.Task.Delay(100);
            }
            internal void OnError(object sender, System.EventArgs e)
            {
// Power is cut before the percentage is hidden, the same order the jobs use in their own Error
// handlers.
commandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
hudEventArgs.ShowPercentage = false;
            }
        }
        /// <summary>
        /// Behaves the same as acv, with the same fields to set before its handlers are attached.
        /// </summary>
        private sealed class acx
        {
            public BrilaTor.EventArgs.ShowHudEventArgs hudEventArgs;
            public BrilaTor.Models.ProgressStateInfo progressState;
            public BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer commandStation;
            internal async void OnProgressChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
{
    hudEventArgs.Message = progressState.Message;
    hudEventArgs.Progress = progressState.Progress;
});

await System.Threading.Tasks.Task.Delay(100);
            }
            internal void OnError(object sender, System.EventArgs e)
            {
// The error path puts the programmer into emergency stop and hides the percentage, but leaves any
// pending result untouched.
commandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
hudEventArgs.ShowPercentage = false;
            }
        }
        /// <summary>
        /// Behaves the same as acv and acx.
        /// </summary>
        private sealed class acz
        {
            public BrilaTor.EventArgs.ShowHudEventArgs hudEventArgs;
            public BrilaTor.Models.ProgressStateInfo progressState;
            public BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer commandStation;
            internal async void OnProgressChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
{
    hudEventArgs.Message = progressState.Message;
    hudEventArgs.Progress = progressState.Progress;
});

await System.Threading.Tasks.Task.Delay(100);
            }
            internal void OnError(object sender, System.EventArgs e)
            {
// As in acv, an error stops the track but completes no TaskCompletionSource.
commandStation.Mode = BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.EmergencyStop;
hudEventArgs.ShowPercentage = false;
            }
        }
    }
}
