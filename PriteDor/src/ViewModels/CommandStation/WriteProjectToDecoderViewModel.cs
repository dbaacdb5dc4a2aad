using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using Xamarin.Essentials;
using Xamarin.Forms;
using DrateViaProgrammer = BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

namespace PriteDor.ViewModels.CommandStation
{
    /// <summary>
    /// Drives the whole copy-to-decoder flow: find the device on the track, identify it, check it
    /// against the project, optionally update firmware, then write settings and sound data.
    /// </summary>
    public partial class WriteProjectToDecoderViewModel : BaseViewModel
    {


        /// <summary>
        /// Does nothing unless the view is loaded. The work runs on a pool thread, so every UI call
        /// below goes through Device.BeginInvokeOnMainThread.
        /// </summary>
        public void OnCopyProjectCommand()
        {
            if (IsLoaded)
            {
                // Nothing awaits this task, so an exception escaping it is not shown to the user.
                // Each hardware step therefore catches its own errors and counts retries.
                Task.Run(async () =>
                {
                    // Without a programmer there is no HUD, no dialog and no feedback at all.
                    if (SmartProgrammer != null)
                    {
                        // These stay 0 unless a later read succeeds. The value 0 is used as
                        // "unknown" when serial and assembly date are stored.
                        uint decoderSerial = 0,
                            decoderAssemblyDate = 0;

                        // This single instance is shown, hidden and shown again across the flow.
                        // Message and Progress are changed on it directly, so later steps update
                        // the same HUD.
                        ShowHudEventArgs hudEventArgs = new ShowHudEventArgs
                        {
                            HudType = ShowHudEventArgs.eHudType.Progress,
                            Message = Translation.GetTranslation("process.findingDecoder"),
                            Progress = 0
                        };
                        Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnShowHud(this, hudEventArgs));
                        // Gives the main thread time to show the HUD before the hardware calls
                        // start.
                        await Task.Delay(100);

                        // isDecoder means a DCC read answered. isSound means a sound device
                        // answered over SUSI or reported sound. useRailCom records that the POM
                        // read on the main track worked, so later reads use POM instead of the
                        // programming track.
                        bool isDecoder = false,
                            isSound = false,
                            useRailCom = false;
                        // Stays null unless a SUSI read succeeds. It then records which output the
                        // sound device answered on, so later writes use the same one.
                        eDrateViaProgrammerSusiPowerDevice? susiDevice = null;

                        // Shared retry counter. Every loop below resets it first, and most allow
                        // five attempts.
                        int errorCounter = 0;

                        // Test DCC Poewr Mode
                        SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain;

                        // Test DCC POM
                        while (errorCounter < 5)
                        {
                            // Incremented before the attempt, so a failing read still ends the
                            // loop after five tries.
                            errorCounter++;

                            try
                            {
                                // Pause before each attempt so the device can settle after the
                                // power mode change.
                                await Task.Delay(500);
                                // POM read of CV 1 at address 0, used only as a presence test. The
                                // value is discarded.
                                await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeRead(0, 1);
                                isDecoder = true;
                                useRailCom = true;
                            }
                            catch (Exception)
                            {
                                // A failed read only retries. After five failures isDecoder stays
                                // false and the programming track is tried next.
                                continue;
                            }
                            // Reached only after a successful read.
                            break;
                        }

                        // Fallback when the main-track POM read never answered. The decoder may
                        // still answer on the programming track, but without RailCom.
                        if (!isDecoder)
                        {
                            // Switching to programming power before the service-mode read.
                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg;

                            // Reset so the fallback gets its own five attempts.
                            errorCounter = 0;

                            while (errorCounter < 5)
                            {
                                errorCounter++;
                                try
                                {
                                    await Task.Delay(500);
                                    // Service-mode read of CV 1, used only as a presence test.
                                    await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(1);
                                    isDecoder = true;
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                break;
                            }
                        }

                        // Test SUSI only with function decoder
                        if(!isDecoder && Project is ISounds && (Project as ISounds).HasSound)
                        {
                            // SUSI is tried only when no DCC decoder answered and the project
                            // contains sound. Power goes off first so the mode switch happens
                            // without track power.
                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
                            await Task.Delay(500);
                            // Each mode change is followed by a short wait before the next
                            // command.
                            SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.SusiConfigurationVariable;
                            await Task.Delay(300);

                            // The decoder socket is only tried when the programmer reports the
                            // SusiPlusToSocket extension.
                            if (Array.IndexOf(SmartProgrammer.CommandStation.AvailableExtensions, eDrateViaProgrammerExtensions.SusiPlusToSocket) >= 0)
                            {
                                // The SUSI device is powered through the decoder socket, followed
                                // by a 2 s wait for it to start up.
                                SmartProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.DecoderSocket;

                                await Task.Delay(2000);

                                errorCounter = 0;

                                while (errorCounter < 5)
                                {
                                    errorCounter++;
                                    try
                                    {
                                        await Task.Delay(100);
                                        // Writing 0 to SUSI CV 124 comes before the read. Here a
                                        // failed write aborts the attempt, unlike the ProgOut0
                                        // loop below.
                                        await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                        await Task.Delay(100);
                                        // Only a successful read of SUSI CV 3 counts as detection.
                                        // The value is not used here.
                                        await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(3);
                                        isSound = true;
                                        susiDevice = eDrateViaProgrammerSusiPowerDevice.DecoderSocket;
                                    }
                                    catch (Exception)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                            }
                            // Also runs when the socket extension is missing, so ProgOut0 is
                            // always the last SUSI option.
                            if (!isSound)
                            {
                                SmartProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.ProgOut0;

                                await Task.Delay(2000);

                                errorCounter = 0;

                                while (errorCounter < 5)
                                {
                                    errorCounter++;
                                    try
                                    {
                                        await Task.Delay(100);
                                        // The write to CV 124 may fail without ending the attempt.
                                        // Only the CV 3 read below decides success.
                                        await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                    }
                                    catch (Exception) { }
                                    try
                                    {
                                        await Task.Delay(100);
                                        await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(3);
                                        isSound = true;
                                        susiDevice = eDrateViaProgrammerSusiPowerDevice.ProgOut0;
                                    }
                                    catch (Exception)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                            }

                            // The programmer is left in Programming mode whether or not SUSI
                            // answered.
                            SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                            await Task.Delay(500);
                        }

                        // Assigned on the decoder path and reused on the SUSI path as a scratch
                        // accumulator.
                        uint serialId;

                        if (isDecoder)
                        {
                            errorCounter = 0;

                            // Reused as a scratch byte: CV 900 here, and later the high address
                            // byte (CV 17).
                            byte cv900;

                            // Get decoder vars for POM and PROG
                            string manufacturerId = string.Empty;
                            string firmwareVersion = string.Empty;
                            string modelId = string.Empty;
                            serialId = 0;
                            // Stays 0 if every read fails. Bit 0x08 then reads clear, and the
                            // programming-track branch is taken.
                            byte cv29 = 0;
                            // Set once an XP5 identification read has run. A second descriptor
                            // read after the manufacturer check is then skipped.
                            bool xp51hasBeenIdentifiered = false;
                            DecoderModel decoderModel = null;

                            // Manufacturer, firmware version and CV 29 are read in one attempt. A
                            // failure in any of them retries all three.
                            while (errorCounter < 5)
                            {
                                errorCounter++;

                                try
                                {
                                    await Task.Delay(500);

                                    if (useRailCom)
                                    {
                                        KeyValuePair<ushort, byte> read_decoderManId = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 8);
                                        // The one-byte manufacturer id is padded to the 8-digit
                                        // form used for comparisons below. Example: 0x55 gives
                                        // "55000000".
                                        manufacturerId = string.Format("{0:X2}000000", read_decoderManId.Value);

                                        KeyValuePair<ushort, byte> read_decoderFirmVersion = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 7);
                                        // Decimal text, so int.Parse further down can read it.
                                        // Example: 9 gives "9".
                                        firmwareVersion = read_decoderFirmVersion.Value.ToString();

                                        KeyValuePair<ushort, byte> read_decoderConfig = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 29);
                                        cv29 = read_decoderConfig.Value;
                                    }
                                    else
                                    {
                                        KeyValuePair<ushort, byte> read_decoderManId = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariableProgModeRead(8);
                                        manufacturerId = string.Format("{0:X2}000000", read_decoderManId.Value);

                                        KeyValuePair<ushort, byte> read_decoderFirmVersion = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariableProgModeRead(7);
                                        firmwareVersion = read_decoderFirmVersion.Value.ToString();

                                        KeyValuePair<ushort, byte> read_decoderConfig = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariableProgModeRead(29);
                                        cv29 = read_decoderConfig.Value;
                                    }
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                break;
                            }

                            // Function-decoder projects are handled here and never reach the
                            // sound-decoder logic. Every path in this block returns.
                            if ((Project as ProjectFile).DecoderInternal is SolderaFunctionDecoder46212 || (Project as ProjectFile).DecoderInternal is SolderaFunctionDecoder56124)
                            {
                                // Needs the "55000000" manufacturer and a firmware byte below 10.
                                // If the reads failed, firmwareVersion is still empty and
                                // int.Parse throws; the unawaited task swallows that.
                                if (manufacturerId.Equals("55000000") && int.Parse(firmwareVersion) < 10)
                                {
                                    // On success the device beeps, the HUD is removed, the finish
                                    // dialog appears, and navigation pops back to the root page.
                                    bool writeResult = await WriteProjectToFunctionDecoder(hudEventArgs);

                                    if (writeResult)
                                    {
                                        // success
                                        SmartProgrammer.BeepSuccess();

                                        Device.BeginInvokeOnMainThread(
                                            () => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                        await Task.Delay(100);

                                        // Not awaited by this task: the dialog only gets queued.
                                        // The short delays that follow keep the UI steps in order.
                                        Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                            Translation.GetTranslation("dialog.finish"),
                                            Translation.GetTranslation("dialog.finishProjectMessage"),
                                            Translation.GetTranslation("dialog.ok")));

                                        await Task.Delay(100);

                                        // PopToRootAsync is queued right after the alert, so it
                                        // can run while the alert is still open.
                                        Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.Navigation.PopToRootAsync());

                                        await Task.Delay(100);
                                    }
                                    else
                                    {
                                        // error
                                        SmartProgrammer.BeepError();

                                        Device.BeginInvokeOnMainThread(
                                            () => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                        await Task.Delay(100);

                                        Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                            Translation.GetTranslation("dialog.error"),
                                            Translation.GetTranslation("dialog.errorProjectMessage"),
                                            Translation.GetTranslation("dialog.ok")));

                                        await Task.Delay(100);
                                    }
                                }
                                else
                                {
                                    // Turn Off Mode
                                    SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(100);

                                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                        Translation.GetTranslation("dialog.unsupportedDecoderSocketTitle"),
                                        Translation.GetTranslation("dialog.unsupportedDecoderFunctionMessage"),
                                        Translation.GetTranslation("dialog.ok")));
                                }

                                // Gives the queued UI work time to start before the task ends.
                                await Task.Delay(300);

                                return;
                            }

                            // fix bug from createline - only auto determined if there are more information about decoder
                            if (!manufacturerId.Equals("55000000") && !manufacturerId.Equals("A2000000"))
                            {
                                manufacturerId = string.Empty;
                            }

                            // Determine decoder type
                            if ((cv29 & 0x08) > 0)
                            {
                                // Power is cycled to Main only when it is not already Main. The
                                // off phase lasts 500 ms.
                                if(SmartProgrammer.CommandStation.PowerMode != (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain)
                                {
                                    SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
                                    await Task.Delay(500);
                                    SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain;
                                }

                                errorCounter = 0;

                                while (errorCounter < 5)
                                {
                                    errorCounter++;

                                    try
                                    {
                                        await Task.Delay(500);

                                        // Extended POM read of 16 bytes. Byte 3 tells whether this
                                        // is an XP5 descriptor, byte 1 whether it has sound, and
                                        // byte 2 which connector it uses.
                                        KeyValuePair<byte, byte[]> read_decoderDesc = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariableXPomModeRead(0, 255, 9, 16);

                                        // 0x33 marks an XP5 descriptor. Other values leave modelId
                                        // empty, and the generic identity read follows.
                                        if (read_decoderDesc.Value[3] == 0x33)
                                        {
                                            // is XP5 decoder

                                            bool tmpIsSound = read_decoderDesc.Value[1] == 1;
                                            // Codes 0x08–0x0A mark function variants. No database
                                            // lookup is done for them, so modelId stays empty and
                                            // the generic read runs.
                                            bool isFunction = false;
                                            string connector = string.Empty;

                                            switch (read_decoderDesc.Value[2])
                                            {
                                                case 0x01:
                                                    connector = "65822";
                                                    break;
                                                case 0x02:
                                                    connector = "65816";
                                                    break;
                                                case 0x03:
                                                    // Code 0x03 maps to different sockets depending on
                                                    // the sound flag, so the database lookup below
                                                    // matches the right row.
                                                    connector = tmpIsSound ? "6621" : "662";
                                                    break;
                                                case 0x04:
                                                    connector = "36511";
                                                    break;
                                                case 0x08:
                                                    connector = "65822";
                                                    isFunction = true;
                                                    break;
                                                case 0x09:
                                                    connector = "65816";
                                                    isFunction = true;
                                                    break;
                                                case 0x0A:
                                                    connector = "662";
                                                    isFunction = true;
                                                    break;
                                            }

                                            // An unknown connector code leaves the string empty
                                            // and skips the lookup.
                                            if (!string.IsNullOrEmpty(connector))
                                            {
                                                if (!isFunction)
                                                {
                                                    // Takes the first XP5_1 row matching socket and
                                                    // sound flag. With no row, decoderModel stays null
                                                    // unless the generic path finds one.
                                                    DecoderModel dbModel = await BrilaTor.Models.App.Database.Table<DecoderModel>().Where(whereModel =>
                                                        whereModel.Class == "XP5_1"
                                                        && whereModel.Socket == connector
                                                        && whereModel.HasFeatureSolderaSound == tmpIsSound).FirstOrDefaultAsync();

                                                    if (dbModel != null)
                                                    {
                                                        decoderModel = dbModel;

                                                        manufacturerId = dbModel.Manufacturer;
                                                        modelId = dbModel.Model;
                                                        
                                                        await Task.Delay(500);
                                                        // Setting CV 31 to 0 and CV 32 to 255 comes before
                                                        // reading CV 265–268. The same pair is written again
                                                        // before every later read of this range.
                                                        await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 31, 0);
                                                        await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 32, 255);

                                                        KeyValuePair<ushort, byte> read_decoderSerial;

                                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                                            .DccConfigurationVariablePomModeRead(0, 268);
                                                        // CV 268 is the most significant byte and CV 265 the
                                                        // least. Example: 0x12,0x34,0x56,0x78 combine to
                                                        // 0x12345678.
                                                        serialId |= (uint)(read_decoderSerial.Value << 24);
                                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                                            .DccConfigurationVariablePomModeRead(0, 267);
                                                        serialId |= (uint)(read_decoderSerial.Value << 16);
                                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                                            .DccConfigurationVariablePomModeRead(0, 266);
                                                        serialId |= (uint)(read_decoderSerial.Value << 8);
                                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                                            .DccConfigurationVariablePomModeRead(0, 265);
                                                        serialId |= read_decoderSerial.Value;
                                                    }
                                                }
                                            }

                                            // Set even when the lookup finds nothing, so the later
                                            // XP5 check does not repeat the descriptor read.
                                            xp51hasBeenIdentifiered = true;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        continue;
                                    }
                                    break;
                                }

                                // The generic identity read runs only when the XP5 lookup gave no
                                // model.
                                if (string.IsNullOrEmpty(modelId))
                                {
                                    errorCounter = 0;

                                    while (errorCounter < 5)
                                    {
                                        errorCounter++;

                                        try
                                        {
                                            await Task.Delay(500);
                                            // The page select is written twice, and any failure
                                            // retries the whole block.
                                            await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 31, 0);
                                            await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 32, 255);

                                            await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 31, 0);
                                            await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 32, 255);

                                            // The manufacturer is read here only if it was cleared
                                            // above. A kept "55000000" or "A2000000" is not
                                            // overwritten.
                                            if (string.IsNullOrEmpty(manufacturerId))
                                            {
                                                KeyValuePair<ushort, byte> read_decoderManId_1 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariablePomModeRead(0, 257);
                                                KeyValuePair<ushort, byte> read_decoderManId_2 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariablePomModeRead(0, 258);
                                                KeyValuePair<ushort, byte> read_decoderManId_3 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariablePomModeRead(0, 259);
                                                KeyValuePair<ushort, byte> read_decoderManId_4 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariablePomModeRead(0, 260);
                                                // Four bytes in CV order 257–260, two hex digits
                                                // each. Example: 0xA2,0,0,0 gives "A2000000".
                                                manufacturerId = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}",
                                                    read_decoderManId_1.Value, read_decoderManId_2.Value,
                                                    read_decoderManId_3.Value, read_decoderManId_4.Value);
                                            }

                                            KeyValuePair<ushort, byte> read_decoderModelId;

                                            read_decoderModelId = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeRead(0, 261);
                                            // Boxed so that string.Format can apply X2 to each
                                            // byte.
                                            object modelId1 = read_decoderModelId.Value;
                                            read_decoderModelId = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeRead(0, 262);
                                            object modelId2 = read_decoderModelId.Value;
                                            read_decoderModelId = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeRead(0, 263);
                                            object modelId3 = read_decoderModelId.Value;
                                            read_decoderModelId = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeRead(0, 264);
                                            // Example: CV 261–264 reading 0x01,0x02,0x03,0x04 give
                                            // "01020304".
                                            modelId = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", modelId1, modelId2, modelId3, read_decoderModelId.Value);

                                            KeyValuePair<ushort, byte> read_decoderSerial;

                                            read_decoderSerial = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeRead(0, 268);
                                            // serialId is never cleared between attempts. A retry
                                            // ORs new bytes onto bits already set by a partial
                                            // earlier attempt.
                                            serialId |= (uint)(read_decoderSerial.Value << 24);
                                            read_decoderSerial = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeRead(0, 267);
                                            serialId |= (uint)(read_decoderSerial.Value << 16);
                                            read_decoderSerial = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeRead(0, 266);
                                            serialId |= (uint)(read_decoderSerial.Value << 8);
                                            read_decoderSerial = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeRead(0, 265);
                                            serialId |= read_decoderSerial.Value;

                                            // Any failure before this line, including a throw from
                                            // the lookup, repeats all the reads.
                                            decoderModel = await DecoderModel.GetDecoderModel(manufacturerId, modelId);
                                        }
                                        catch (Exception)
                                        {
                                            continue;
                                        }
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Programming-track branch: the decoder did not report bit 0x08 in
                                // CV 29.
                                if (SmartProgrammer.CommandStation.PowerMode != (ushort)eCommandStationPowerMode.TrackDigitalProg)
                                {
                                    SmartProgrammer.CommandStation.PowerMode = (ushort)eCommandStationPowerMode.PowerOff;
                                    await Task.Delay(500);
                                    SmartProgrammer.CommandStation.PowerMode = (ushort)eCommandStationPowerMode.TrackDigitalProg;
                                }

                                errorCounter = 0;

                                // read serial of an xp5.1 soundmodule
                                bool isFunction;

                                // Only three attempts here, where the other loops allow five.
                                while (errorCounter < 3)
                                {
                                    errorCounter++;

                                    try
                                    {
                                        await Task.Delay(500);

                                        // CV 31 = 0xFF and CV 32 = 0x09 select the page from which
                                        // CV 274–276 are read as the descriptor.
                                        await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(0x1F, 0xFF);
                                        await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(0x20, 0x09);

                                        KeyValuePair<ushort, byte> read_decoderDesc = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariableProgModeRead(276);

                                        // CV 276 holds the XP5 marker here, CV 274 the sound flag
                                        // and CV 275 the connector code. The RailCom branch gets
                                        // the same values as bytes 3, 1 and 2.
                                        if (read_decoderDesc.Value == 0x33)
                                        {
                                            // is XP5 decoder

                                            read_decoderDesc = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariableProgModeRead(274);
                                            bool tmpIsSound = read_decoderDesc.Value == 1;
                                            isFunction = false;
                                            string connector = string.Empty;

                                            read_decoderDesc = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariableProgModeRead(275);
                                            switch (read_decoderDesc.Value)
                                            {
                                                case 0x01:
                                                    connector = "65822";
                                                    break;
                                                case 0x02:
                                                    connector = "65816";
                                                    break;
                                                case 0x03:
                                                    connector = tmpIsSound ? "6621" : "662";
                                                    break;
                                                case 0x04:
                                                    connector = "36511";
                                                    break;
                                                case 0x08:
                                                    connector = "65822";
                                                    isFunction = true;
                                                    break;
                                                case 0x09:
                                                    connector = "65816";
                                                    isFunction = true;
                                                    break;
                                                case 0x0A:
                                                    connector = "662";
                                                    isFunction = true;
                                                    break;
                                            }

                                            if (!string.IsNullOrEmpty(connector))
                                            {
                                                if (!isFunction)
                                                {
                                                    DecoderModel dbModel = await BrilaTor.Models.App.Database.Table<DecoderModel>().Where(whereModel =>
                                                        whereModel.Class == "XP5_1"
                                                        && whereModel.Socket == connector
                                                        && whereModel.HasFeatureSolderaSound == tmpIsSound).FirstOrDefaultAsync();

                                                    if (dbModel != null)
                                                    {
                                                        decoderModel = dbModel;

                                                        manufacturerId = dbModel.Manufacturer;
                                                        modelId = dbModel.Model;

                                                        await Task.Delay(500);
                                                        // The page is set back to CV 31 = 0 and CV 32 = 255
                                                        // for the serial reads.
                                                        await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(0x1F, 0);
                                                        await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(0x20, 255);

                                                        KeyValuePair<ushort, byte> read_decoderSerial;

                                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                                            .DccConfigurationVariableProgModeRead(268);
                                                        serialId |= (uint)(read_decoderSerial.Value << 24);
                                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                                            .DccConfigurationVariableProgModeRead(267);
                                                        serialId |= (uint)(read_decoderSerial.Value << 16);
                                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                                            .DccConfigurationVariableProgModeRead(266);
                                                        serialId |= (uint)(read_decoderSerial.Value << 8);
                                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                                            .DccConfigurationVariableProgModeRead(265);
                                                        serialId |= read_decoderSerial.Value;
                                                    }
                                                }
                                            }
                                        }

                                        // Unlike the RailCom branch, this is also set when the
                                        // descriptor is not XP5. The later XP5 descriptor check is
                                        // then skipped in both cases.
                                        xp51hasBeenIdentifiered = true;
                                    }
                                    catch (Exception)
                                    {
                                        continue;
                                    }
                                    break;
                                }

                                if (string.IsNullOrEmpty(modelId))
                                {
                                    errorCounter = 0;

                                    while (errorCounter < 5)
                                    {
                                        errorCounter++;

                                        try
                                        {
                                            await Task.Delay(500);
                                            await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(0x1F, 0);
                                            await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(0x20, 255);

                                            if (string.IsNullOrEmpty(manufacturerId))
                                            {
                                                KeyValuePair<ushort, byte> read_decoderManId_1 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariableProgModeRead(257);
                                                KeyValuePair<ushort, byte> read_decoderManId_2 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariableProgModeRead(258);
                                                KeyValuePair<ushort, byte> read_decoderManId_3 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariableProgModeRead(259);
                                                KeyValuePair<ushort, byte> read_decoderManId_4 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariableProgModeRead(260);
                                                manufacturerId = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}",
                                                    read_decoderManId_1.Value, read_decoderManId_2.Value,
                                                    read_decoderManId_3.Value, read_decoderManId_4.Value);
                                            }

                                            KeyValuePair<ushort, byte> read_decoderModelId;

                                            read_decoderModelId = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariableProgModeRead(261);
                                            object modelId1 = read_decoderModelId.Value;
                                            read_decoderModelId = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariableProgModeRead(262);
                                            object modelId2 = read_decoderModelId.Value;
                                            read_decoderModelId = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariableProgModeRead(263);
                                            object modelId3 = read_decoderModelId.Value;
                                            read_decoderModelId = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariableProgModeRead(264);
                                            modelId = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", modelId1, modelId2, modelId3, read_decoderModelId.Value);

                                            KeyValuePair<ushort, byte> read_decoderSerial;

                                            read_decoderSerial = await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(268);
                                            serialId |= (uint)(read_decoderSerial.Value << 24);
                                            read_decoderSerial = await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(267);
                                            serialId |= (uint)(read_decoderSerial.Value << 16);
                                            read_decoderSerial = await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(266);
                                            serialId |= (uint)(read_decoderSerial.Value << 8);
                                            read_decoderSerial = await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(265);
                                            serialId |= read_decoderSerial.Value;

                                            decoderModel = await DecoderModel.GetDecoderModel(manufacturerId, modelId);
                                        }
                                        catch (Exception)
                                        {
                                            continue;
                                        }
                                        break;
                                    }
                                }
                            }

                            errorCounter = 0;

                            // Checked again after identification. Only manufacturer "55000000" or
                            // "A2000000" may continue. This includes a cleared manufacturer whose
                            // extended read failed.
                            if (!manufacturerId.Equals("55000000") && !manufacturerId.Equals("A2000000"))
                            {
                                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                await Task.Delay(100);

                                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                    Translation.GetTranslation("dialog.unsupportedDecoderTitle"),
                                    Translation.GetTranslation("dialog.unsupportedDecoderMessage"),
                                    Translation.GetTranslation("dialog.ok")));

                                await Task.Delay(100);

                                return;
                            }

                            // decoderModel may be null here, for example when every lookup failed.
                            // The null case is handled right after this block.
                            if (decoderModel is not null)
                            {
                                if (decoderModel.Class.Equals("XP5_1"))
                                {
                                    // Only when no descriptor read happened on either branch. The
                                    // result may swap in a more specific XP5_1 model, and errors
                                    // are ignored.
                                    if (!xp51hasBeenIdentifiered)
                                    {
                                        try
                                        {
                                            KeyValuePair<byte, byte[]> read_decoderDesc = await SmartProgrammer.CommandStation
                                                        .DccConfigurationVariableXPomModeRead(0, 255, 9, 16);

                                            if (read_decoderDesc.Value[3] == 0x33)
                                            {
                                                // is XP5 decoder

                                                bool tmpIsSound = read_decoderDesc.Value[1] == 1;
                                                bool isFunction = false;
                                                string connector = string.Empty;

                                                switch (read_decoderDesc.Value[2])
                                                {
                                                    case 0x01:
                                                        connector = "65822";
                                                        break;
                                                    case 0x02:
                                                        connector = "65816";
                                                        break;
                                                    case 0x03:
                                                        connector = tmpIsSound ? "6621" : "662";
                                                        break;
                                                    case 0x04:
                                                        connector = "36511";
                                                        break;
                                                    case 0x08:
                                                        connector = "65822";
                                                        isFunction = true;
                                                        break;
                                                    case 0x09:
                                                        connector = "65816";
                                                        isFunction = true;
                                                        break;
                                                    case 0x0A:
                                                        connector = "662";
                                                        isFunction = true;
                                                        break;
                                                }

                                                if (!string.IsNullOrEmpty(connector))
                                                {
                                                    if (!isFunction)
                                                    {
                                                        DecoderModel dbModel = await BrilaTor.Models.App.Database.Table<DecoderModel>().Where(whereModel =>
                                                            whereModel.Class == "XP5_1"
                                                            && whereModel.Socket == connector
                                                            && whereModel.HasFeatureSolderaSound == tmpIsSound).FirstOrDefaultAsync();

                                                        if (dbModel != null)
                                                        {
                                                            decoderModel = dbModel;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception) { }
                                    }
                                }
                                else
                                {
                                    // A non-XP5 model with a ModelAsSound entry is checked for a
                                    // sound module. CV 900 greater than 0 switches to the A2000000
                                    // sound model.
                                    if (!string.IsNullOrEmpty(decoderModel.ModelAsSound))
                                    {
                                        cv900 = 0;

                                        SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
                                        await Task.Delay(500);

                                        SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg;

                                        // errorCounter was reset before the manufacturer check, so
                                        // this loop starts from 0.
                                        while (errorCounter < 5)
                                        {
                                            errorCounter++;

                                            try
                                            {
                                                try
                                                {
                                                    await Task.Delay(100);
                                                    // Writing 0 to CV 1021 may fail without aborting the
                                                    // CV 900 read.
                                                    await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(1021, 0);
                                                }
                                                catch (Exception) { };

                                                await Task.Delay(250);

                                                KeyValuePair<ushort, byte> read_cv900 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariableProgModeRead(900);
                                                cv900 = read_cv900.Value;
                                            }
                                            catch (Exception)
                                            {
                                                continue;
                                            }
                                            break;
                                        }

                                        // If every attempt fails, cv900 stays 0 and the plain
                                        // model is kept.
                                        if (cv900 > 0)
                                        {
                                            decoderModel = await DecoderModel.GetDecoderModel("A2000000", decoderModel.ModelAsSound);
                                            isSound = true;
                                        }
                                    }
                                }

                                // A model flagged for sound always marks the device as sound,
                                // whatever the SUSI probes found.
                                if (decoderModel.HasFeatureSolderaSound)
                                    isSound = true;
                            }

                            // Without a known model nothing is written. Power goes off and the
                            // unsupported-decoder dialog is shown.
                            if (decoderModel is null)
                            {
                                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                await Task.Delay(100);

                                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                    Translation.GetTranslation("dialog.unsupportedDecoderTitle"),
                                    Translation.GetTranslation("dialog.unsupportedDecoderMessage"),
                                    Translation.GetTranslation("dialog.ok")));

                                await Task.Delay(100);

                                return;
                            }

                            // set decoder address
                            if (ushort.TryParse(CarAddress, out ushort newDecoderAddress))
                            {
                                if (newDecoderAddress < 100)
                                {
                                    (Project as ProjectFile).ShortDccAddress = (byte)newDecoderAddress;
                                    (Project as ProjectFile).HasLongDccAddress = false;
                                }
                                else
                                {
                                    (Project as ProjectFile).LongDccAddress = newDecoderAddress;
                                    (Project as ProjectFile).HasLongDccAddress = true;
                                }
                            }

                            // Check if matching decoderModel
                            IDecoder decoder = (Project as ProjectFile).DecoderInternal;

                            // if supported, set serial to address
                            if(decoder.Decoder is iDecoder)
                            {
                                (decoder.Decoder as iDecoder).SetSerial(serialId);
                            }

                            // An XP5_1 project needs an XP5_1 device, and an ZendalixIntelliDrive
                            // project must not get one. The message names the generation the
                            // project expects.
                            if ((Project as ProjectFile).DecoderInternal is DrateViaDecoderXP5_1 && !decoderModel.Class.Equals(DecoderModel.ClassType.XP5_1.ToString()) ||
                                (Project as ProjectFile).DecoderInternal is ZendalixIntelliDrive && decoderModel.Class.Equals(DecoderModel.ClassType.XP5_1.ToString()))
                            {
                                //soundmodule might being loaded, but loader-file is XP5 or vice versa

                                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                await Task.Delay(300);

                                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                    Translation.GetTranslation("dialog.unsupportedDecoderGenerationTitle"),
                                    string.Format(Translation.GetTranslation("dialog.unsupportedDecoderGenerationMessage"),
                                    (Project as ProjectFile).DecoderInternal is DrateViaDecoderXP5_1 ? "XP 5.1" : "4.1"),
                                    Translation.GetTranslation("dialog.ok")));

                                return; // break if worong project file
                            }
                            else
                            {
                                // Socket 999 in the project matches any device. The listed pairs
                                // count as compatible even though the numbers differ. Both socket
                                // strings must be numeric, because int.Parse throws otherwise.
                                if (
                                    (int.Parse(decoderModel.Socket) != (int)(Project as ProjectFile).ConnectorPlug && 
                                    (Project as ProjectFile).ConnectorPlug != eConnectorPlug.Special) &&
                                    !(decoderModel.Socket.Equals("6621") && (Project as ProjectFile).ConnectorPlug == eConnectorPlug.NMRA_Next18) &&
                                    !(decoderModel.Socket.Equals("662") && (Project as ProjectFile).ConnectorPlug == eConnectorPlug.NMRA_Next18S) &&
                                    !(decoderModel.Socket.Equals("65822") && (Project as ProjectFile).ConnectorPlug == eConnectorPlug.NMRA_NEM652) &&
                                    !(decoderModel.Socket.Equals("65816") && (Project as ProjectFile).ConnectorPlug == eConnectorPlug.NMRA_NEM652) &&
                                    !(decoderModel.Socket.Equals("65822") && (Project as ProjectFile).ConnectorPlug == eConnectorPlug.NMRA_PluX16)
                                    ) {
                                    //soundmodul steckverbinder-indifferent

                                    SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(300);

                                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                        Translation.GetTranslation("dialog.unsupportedDecoderSocketTitle"),
                                        string.Format(Translation.GetTranslation("dialog.unsupportedDecoderSocketMessage"),
                                        Translation.GetTranslation("eConnectorPlug." + (eConnectorPlug)int.Parse(decoderModel.Socket)),
                                        Translation.GetTranslation("eConnectorPlug." + (Project as ProjectFile).ConnectorPlug)),
                                        Translation.GetTranslation("dialog.ok")));

                                    return;
                                }
                            }

                            // Only 4.1 Sound and XP5_1 projects can count as sound projects. Every
                            // other project type continues as non-sound.
                            bool decoderIsSoundProject = false;

                            if (decoder is DrateViaDecoder4_1Sound)
                            {
                                decoderIsSoundProject = (decoder as DrateViaDecoder4_1Sound).HasSound;
                            }
                            else if (decoder is DrateViaDecoderXP5_1)
                            {
                                decoderIsSoundProject = (decoder as DrateViaDecoderXP5_1).HasSound;
                            }

                            if (decoderIsSoundProject)
                            {
                                //soundmodul with sound

                                int sound_data_length = 0;

                                if (decoder is DrateViaDecoder4_1Sound)
                                {
                                    // An empty sample list triggers one attempt to load the sound
                                    // slots from web data. Load errors are ignored, and the count
                                    // is checked again right after.
                                    if ((decoder as DrateViaDecoder4_1Sound).Decoder.Soundsamples.Count == 0)
                                    {
                                        try
                                        {
                                            // load sound from webdata

                                            await (decoder as DrateViaDecoder4_1Sound).LoadSoundslotWebData();
                                        }
                                        catch (Exception) { }
                                    }

                                    sound_data_length = (decoder as DrateViaDecoder4_1Sound).Decoder.Soundsamples.Count;
                                }
                                else if (decoder is DrateViaDecoderXP5_1)
                                {
                                    if ((decoder as DrateViaDecoderXP5_1).Decoder.Soundsamples.Count == 0)
                                    {
                                        try
                                        {
                                            // load sound from webdata

#if SOUNDSLOT_WEB_DATA
                                            await (decoder as DrateViaDecoderXP5_1).LoadSoundslotWebData();
#endif
                                        }
                                        catch (Exception) { }
                                    }

                                    sound_data_length = (decoder as DrateViaDecoderXP5_1).Decoder.Soundsamples.Count;
                                }

                                // A sound project with no samples after loading is rejected as
                                // incomplete before anything is written to the device.
                                if (sound_data_length == 0)
                                {
                                    SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(100);

                                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                    Translation.GetTranslation("dialog.incompleteProjectTitle"),
                                    Translation.GetTranslation("dialog.incompleteProjectMessage"),
                                    Translation.GetTranslation("dialog.ok")));

                                    await Task.Delay(100);

                                    return;
                                }
                            }

                            byte? cv_susi_900;

                            // The project needs sound but the model has none. An IntelliDrive
                            // project then looks for an attached sound module through CV 900 and
                            // SUSI.
                            if (decoderIsSoundProject && !decoderModel.HasFeatureSolderaSound) //No soundmodul with sound project
                            {
                                cv_susi_900 = null;

                                if (decoder is ZendalixIntelliDrive)
                                {

                                    errorCounter = 0;

                                    SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg;

                                    await Task.Delay(300);

                                    // Four attempts. A CV 900 value of 0 ends the loop at once and
                                    // means no module.
                                    while (errorCounter < 4)
                                    {
                                        errorCounter++;

                                        try
                                        {
                                            try
                                            {
                                                await Task.Delay(100);
                                                await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(1021, 0);
                                            }
                                            catch (Exception) { };

                                            await Task.Delay(100);
                                            KeyValuePair<ushort, byte> read_cv900 = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariableProgModeRead(900);
                                            cv_susi_900 = read_cv900.Value;

                                            if (cv_susi_900 == 0)
                                            {
                                                cv_susi_900 = null;
                                                break;
                                            }

                                            isSound = true;
                                        }
                                        catch (Exception)
                                        {
                                            continue;
                                        }
                                        break;
                                    }

                                    SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                    // use with caution because cv900 might return might be a wired result
                                    if (!cv_susi_900.HasValue)
                                    {
                                        if (Array.IndexOf(SmartProgrammer.CommandStation.AvailableExtensions, eDrateViaProgrammerExtensions.SusiPlusToSocket) >= 0)
                                        {
                                            await Task.Delay(500);
                                            SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.SusiConfigurationVariable;
                                            await Task.Delay(300);

                                            SmartProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.DecoderSocket;

                                            await Task.Delay(2000);

                                            errorCounter = 0;

                                            while (errorCounter < 5)
                                            {
                                                errorCounter++;
                                                try
                                                {
                                                    await Task.Delay(100);
                                                    await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                                    await Task.Delay(100);
                                                    // The SUSI CV 3 value is taken as the module
                                                    // identifier and compared with 162 below.
                                                    cv_susi_900 = (await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(3)).Value;
                                                    isSound = true;

                                                    susiDevice = eDrateViaProgrammerSusiPowerDevice.DecoderSocket;
                                                }
                                                catch (Exception)
                                                {
                                                    continue;
                                                }
                                                break;
                                            }

                                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
                                        }

                                        if(!cv_susi_900.HasValue)
                                        {
                                            // XP3.6 inside
                                            await Task.Delay(500);
                                            SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.SusiConfigurationVariable;
                                            await Task.Delay(300);

                                            SmartProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.ProgOut0;

                                            await Task.Delay(2000);

                                            errorCounter = 0;

                                            while (errorCounter < 5)
                                            {
                                                errorCounter++;
                                                try
                                                {
                                                    await Task.Delay(100);
                                                    await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                                }
                                                catch (Exception) { }
                                                try
                                                {
                                                    await Task.Delay(100);
                                                    cv_susi_900 = (await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(3)).Value;
                                                    isSound = true;

                                                    susiDevice = eDrateViaProgrammerSusiPowerDevice.ProgOut0;
                                                }
                                                catch (Exception)
                                                {
                                                    continue;
                                                }
                                                break;
                                            }
                                        }

                                        SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                                    }

                                    await Task.Delay(300);
                                }

                                // Any identifier other than 162, null included, asks the user.
                                // Ignore continues, Cancel ends the flow with power off and no
                                // HUD.
                                if (cv_susi_900 != 162) // Not XP5.1
                                {
                                    CancellationTokenSource ctsDialog = new CancellationTokenSource();
                                    bool dialogResponse = false;

                                    SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    // The dialog runs on the main thread. ctsDialog is cancelled
                                    // only after it closes, which releases the WaitAny below.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Task.Delay(300);

                                        dialogResponse = await Application.Current.MainPage.DisplayAlert(
                                            Translation.GetTranslation("dialog.unsuitableDecoderTitle"),
                                            Translation.GetTranslation("dialog.unsuitableDecoderSoundRequiredMessage"),
                                            Translation.GetTranslation("dialog.ignore"),
                                            Translation.GetTranslation("dialog.cancel"));

                                        ctsDialog.Cancel();
                                    });

                                    // Blocks this pool thread until the dialog is answered.
                                    // dialogResponse is read only after that.
                                    WaitHandle.WaitAny(new[] { ctsDialog.Token.WaitHandle });

                                    if (!dialogResponse)
                                    {
                                        return;
                                    }
                                }

                                Device.BeginInvokeOnMainThread(
                                    () => BrilaTor.Models.App.OnShowHud(this, hudEventArgs));

                                await Task.Delay(100);

                                // Cleared because the SUSI value was only needed for this check.
                                cv_susi_900 = null;
                            }

                            // A sound model with a project without sound: only Expert mode offers
                            // Ignore. Every other mode only informs and then cancels.
                            if (!decoderIsSoundProject && decoderModel.HasFeatureSolderaSound) // Soundmodul with No sound project
                            {
                                CancellationTokenSource ctsDialog = new CancellationTokenSource();
                                bool dialogResponse = false;

                                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                await Task.Delay(300);

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if(Datastore.ApplicationUserInterfaceMode == Enums.eUserInterfaceMode.Expert)
                                    {
                                        dialogResponse = await Application.Current.MainPage.DisplayAlert(
                                        Translation.GetTranslation("dialog.unsuitableDecoderTitle"),
                                        Translation.GetTranslation("dialog.unsuitableDecoderNonSoundRequiredMessage") +
                                        "\n" +
                                        Translation.GetTranslation("dialog.unsuitableDecoderNonSoundRequiredWarning"),
                                        Translation.GetTranslation("dialog.ignore"),
                                        Translation.GetTranslation("dialog.cancel"));
                                    }
                                    else
                                    {
                                        await Application.Current.MainPage.DisplayAlert(
                                        Translation.GetTranslation("dialog.unsuitableDecoderTitle"),
                                        Translation.GetTranslation("dialog.unsuitableDecoderNonSoundRequiredMessage"),
                                        Translation.GetTranslation("dialog.ok"));

                                        dialogResponse = false;
                                    }

                                    ctsDialog.Cancel();
                                });

                                WaitHandle.WaitAny(new[] { ctsDialog.Token.WaitHandle });

                                if (dialogResponse)
                                {
                                    Device.BeginInvokeOnMainThread(
                                        () => BrilaTor.Models.App.OnShowHud(this, hudEventArgs));

                                    await Task.Delay(100);
                                }
                                else
                                {
                                    return;
                                }
                            }

                            // Relays progress from the update and write routines to the shared
                            // HUD. A Message change returns early and does not touch Progress.
                            ProgressStateInfo progressStateInfo = new ProgressStateInfo();

                            progressStateInfo.PropertyChanged += (sender, e) =>
                            {
                                if (e.PropertyName.Equals("Message"))
                                {
                                    hudEventArgs.Message = progressStateInfo.Message;
                                    return;
                                }

                                if (e.PropertyName.Equals("Progress"))
                                {
                                    hudEventArgs.Progress = progressStateInfo.Progress;
                                }
                            };

                            await Task.Delay(500);

                            // The programmer is switched off before the firmware or SUSI checks
                            // that follow.
                            SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;

                            // Start Check Firmware etc
                            if (decoder is DrateViaDecoder4_1Sound)
                            {
                                // Wait for turn off booster
                                await Task.Delay(10000);
                                SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.SusiConfigurationVariable;
                                await Task.Delay(300);

                                if (Array.IndexOf(SmartProgrammer.CommandStation.AvailableExtensions, eDrateViaProgrammerExtensions.SusiPlusToSocket) >= 0)
                                {
                                    SmartProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.DecoderSocket;

                                    await Task.Delay(2000);

                                    errorCounter = 0;

                                    while (errorCounter < 5)
                                    {
                                        errorCounter++;
                                        try
                                        {
                                            try
                                            {
                                                await Task.Delay(100);
                                                await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                            }
                                            catch (Exception) { }
                                            await Task.Delay(100);
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(3);
                                            isSound = true;
                                            susiDevice = eDrateViaProgrammerSusiPowerDevice.DecoderSocket;
                                        }
                                        catch (Exception)
                                        {
                                            continue;
                                        }
                                        break;
                                    }
                                }
                                // Relies on susiDevice from detection. If SUSI already answered
                                // earlier, the ProgOut0 probe is skipped even when the socket
                                // probe failed just now.
                                if (!susiDevice.HasValue)
                                {
                                    SmartProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.ProgOut0;

                                    await Task.Delay(2000);

                                    errorCounter = 0;

                                    while (errorCounter < 5)
                                    {
                                        errorCounter++;
                                        try
                                        {
                                            try
                                            {
                                                await Task.Delay(100);
                                                await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 0);
                                            }
                                            catch (Exception) { }
                                            await Task.Delay(100);
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(3);
                                            isSound = true;
                                            susiDevice = eDrateViaProgrammerSusiPowerDevice.ProgOut0;
                                        }
                                        catch (Exception)
                                        {
                                            continue;
                                        }
                                        break;
                                    }
                                }

                                SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                            }
                            else if(decoder is DrateViaDecoderXP5_1 && !string.IsNullOrEmpty(decoderModel.FirmwareId))
                            {
                                string checkFirmwareVersion = "0.0.0.0";
                                // Address 3 is used for the update if the address reads fail.
                                ushort decoderAddress = 3;

                                if (useRailCom)
                                {
                                    SmartProgrammer.CommandStation.PowerMode = (ushort)eCommandStationPowerMode.TrackDigitalMain;

                                    errorCounter = 0;

                                    // Here the counter only rises on failure, so success leaves
                                    // the loop on the first break.
                                    while (errorCounter < 3)
                                    {
                                        await Task.Delay(500);

                                        try
                                        {
                                            KeyValuePair<byte, byte[]> read_decoderFirmware = await SmartProgrammer.CommandStation.
                                                DccConfigurationVariableXPomModeRead(0, 0x00, 0xFF, 23);

                                            checkFirmwareVersion =
                                                string.Format(
                                                    "{0}.{1}.{2}.0",
                                                    read_decoderFirmware.Value[0],
                                                    read_decoderFirmware.Value[1],
                                                    read_decoderFirmware.Value[2]
                                                    );
                                        }
                                        catch (Exception)
                                        {
                                            errorCounter++;
                                            continue;
                                        };
                                        break;
                                    }

                                    errorCounter = 0;

                                    while (errorCounter < 3)
                                    {
                                        await Task.Delay(500);

                                        try
                                        {
                                            KeyValuePair<ushort, byte> read_decoderAddressMode = await SmartProgrammer.CommandStation
                                                                .DccConfigurationVariablePomModeRead(0, 0x1D);

                                            // CV 29 bit 32 (0x20) means long address from CV 17
                                            // and 18. Otherwise CV 1 holds the short address.
                                            if ((read_decoderAddressMode.Value & 32) > 0)
                                            {
                                                KeyValuePair<ushort, byte> read_decoderAddress1 = await SmartProgrammer.CommandStation
                                                                .DccConfigurationVariablePomModeRead(0, 17);
                                                cv900 = read_decoderAddress1.Value;

                                                KeyValuePair<ushort, byte> read_decoderAddress2 =
                                                                await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeRead(0, 18);

                                                decoderAddress = iDecoder.ConvertLongAddress(cv900, read_decoderAddress2.Value);

                                                break;
                                            }
                                            else
                                            {
                                                KeyValuePair<ushort, byte> read_decoderAddress1 =
                                                    await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeRead(0, 1);
                                                // After a short address read no break follows, so
                                                // control reaches the break after the try.
                                                decoderAddress = read_decoderAddress1.Value;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            errorCounter++;
                                            continue;
                                        }

                                        break;
                                    }
                                }

                                if (checkFirmwareVersion.Equals("0.0.0.0"))
                                {
                                    SmartProgrammer.CommandStation.PowerMode = (ushort)eCommandStationPowerMode.TrackDigitalProg;

                                    errorCounter = 0;

                                    while (errorCounter < 3)
                                    {
                                        await Task.Delay(500); 

                                        try
                                        {
                                            await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(0x1F, 0);
                                            await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(0x20, 255);

                                            KeyValuePair<ushort, byte> read_decoderFirmware1 =
                                                await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(280);
                                            KeyValuePair<ushort, byte> read_decoderFirmware2 =
                                                await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(281);
                                            KeyValuePair<ushort, byte> read_decoderFirmware3 =
                                                await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(282);

                                            checkFirmwareVersion =
                                                string.Format(
                                                    "{0}.{1}.{2}.0",
                                                    read_decoderFirmware1.Value,
                                                    read_decoderFirmware2.Value,
                                                    read_decoderFirmware3.Value
                                                    );
                                        }
                                        catch (Exception)
                                        {
                                            errorCounter++;
                                            continue;
                                        };
                                        break;
                                    }

                                    errorCounter = 0;

                                    while (errorCounter < 3)
                                    {
                                        await Task.Delay(500);

                                        try
                                        {
                                            KeyValuePair<ushort, byte> read_decoderAddressMode = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariableProgModeRead(0x1D);

                                            if ((read_decoderAddressMode.Value & 32) > 0)
                                            {
                                                KeyValuePair<ushort, byte> read_decoderAddress1 = await SmartProgrammer.CommandStation
                                                    .DccConfigurationVariableProgModeRead(17);
                                                cv900 = read_decoderAddress1.Value;

                                                KeyValuePair<ushort, byte> read_decoderAddress2 =
                                                    await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(18);

                                                decoderAddress = iDecoder.ConvertLongAddress(cv900, read_decoderAddress2.Value);

                                                break;
                                            }
                                            else
                                            {
                                                KeyValuePair<ushort, byte> read_decoderAddress1 =
                                                    await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(1);
                                                decoderAddress = read_decoderAddress1.Value;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            errorCounter++;
                                            continue;
                                        }

                                        break;
                                    }
                                }

                                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                // With a connected power pack the wait is 6 s, to let it
                                // discharge, before the update. Otherwise it is 2 s.
                                if (HasPowerPackConnected && IsPowerPackConnected)
                                {
                                    if(progressStateInfo != null)
                                    {
                                        progressStateInfo.Message = Translation.GetTranslation("process.dischargeEnergyStorage");
                                    }
                                    await Task.Delay(6000);
                                }
                                else
                                {
                                    if (progressStateInfo != null)
                                    {
                                        progressStateInfo.Message = Translation.GetTranslation("process.preparing");
                                    }
                                    await Task.Delay(2000);
                                }

                                SoftwareVersion firmware = await SoftwareVersion.GetSoftwareVersion(decoderModel.FirmwareId);

                                if (new Version(firmware.Version) > new Version(checkFirmwareVersion))
                                {
                                    CancellationTokenSource cts = new CancellationTokenSource();
                                    bool globalCancel = false,
                                        skipUpdate = false;

                                    Device.BeginInvokeOnMainThread(
                                        () => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(300);

                                    // The dev channel also offers Skip, which goes on to the write
                                    // without updating. Other channels only ask yes or no, and no
                                    // cancels.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        if(Datastore.UpdateChannel.Equals("dev"))
                                        {
                                            string answer = await Application.Current.MainPage.DisplayActionSheet(
                                                Translation.GetTranslation("dialog.firmwareUpdateRequiredTitle"),
                                                Translation.GetTranslation("dialog.cancel"),
                                                null,
                                                Translation.GetTranslation("dialog.install"),
                                                Translation.GetTranslation("dialog.skip"));

                                            // The answer is compared with translated labels.
                                            // Dismissing the sheet is treated as cancel.
                                            if(string.Equals(answer, Translation.GetTranslation("dialog.install")))
                                            {
                                                globalCancel = false;
                                            }
                                            else if(string.Equals(answer, Translation.GetTranslation("dialog.skip")))
                                            {
                                                globalCancel = false;
                                                skipUpdate = true;
                                            }
                                            else
                                            {
                                                globalCancel = true;
                                            }
                                        }
                                        else
                                        {
                                            globalCancel = !(await Application.Current.MainPage.DisplayAlert(
                                                Translation.GetTranslation("dialog.firmwareUpdateRequiredTitle"),
                                                Translation.GetTranslation("dialog.firmwareUpdateRequiredMessage"),
                                                Translation.GetTranslation("dialog.yes"),
                                                Translation.GetTranslation("dialog.no")));
                                        }


                                        cts.Cancel();
                                    });

                                    await Task.Delay(300);

                                    // Blocks until the dialog closes, as WaitAny does above.
                                    WaitHandle.WaitAll(new[] { cts.Token.WaitHandle });

                                    if (globalCancel)
                                    {
                                        return;
                                    }

                                    if (skipUpdate)
                                    {
                                        // skip update procedure

                                        Device.BeginInvokeOnMainThread(
                                            () => BrilaTor.Models.App.OnShowHud(this, hudEventArgs));

                                        await Task.Delay(300);
                                    }
                                    else
                                    {

                                        Device.BeginInvokeOnMainThread(
                                            () => BrilaTor.Models.App.OnShowHud(this, hudEventArgs));

                                        await Task.Delay(300);

                                        hudEventArgs.Message = Translation.GetTranslation("progress.updateDownload");

                                        SolderaDecoderFirmwareFile[] firmwareFile = SolderaDecoderFirmwareFile.Load(await firmware.GetData());

                                        hudEventArgs.Message = Translation.GetTranslation("progress.updateInstall");

                                        if (firmwareFile is not null)
                                        {
                                            hudEventArgs.Message = Translation.GetTranslation("process.updating");

                                            // Preset to failure. Only a successful update clears
                                            // it, so an exception also shows the failure dialog.
                                            globalCancel = true;

                                            try
                                            {
                                                SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.UPDATE;
                                                await Task.Delay(500);

                                                await SmartProgrammer.CommandStation
                                                    .UpdateRailV2Mode(eDrateViaProgrammerRailUpdateV2Mode.Idle);
                                                await Task.Delay(500);

                                                bool functionOk = false;

                                                // OTA SPI
                                                if (firmwareFile.Length == 1)
                                                {
                                                    functionOk = await SmartProgrammer.CommandStation
                                                        .UpdateRailV2UpdateDecoderFirmware(firmwareFile[0].FileData, decoderAddress, progressStateInfo, true);
                                                }
                                                // OTA UART
                                                else
                                                {
                                                    for (int i = 0; i < firmwareFile.Length; i++)
                                                    {
                                                        if (firmwareFile[i].Name.ToLower().Equals("main"))
                                                        {
                                                            functionOk = await SmartProgrammer.CommandStation
                                                                .UpdateRailV2UpdateDecoderFirmware(firmwareFile[i].FileData, decoderAddress, progressStateInfo, true);
                                                            if (!functionOk)
                                                                break;
                                                        }

                                                        if (firmwareFile[i].Name.ToLower().Equals("sub"))
                                                        {
                                                            // Any failed file ends the loop, so functionOk stays
                                                            // false and no later file is written.
                                                            functionOk = await SmartProgrammer
                                                                .CommandStation.UpdateRailV2WriteFlash(DrateViaProgrammerHex2Pfd.Hex2Pfd(firmwareFile[i].FileData), 0, 118784u, progressStateInfo);
                                                            if (!functionOk)
                                                                break;
                                                        }
                                                    }
                                                }

                                                // Wait for the decoder to restart before going back
                                                // to Programming mode.
                                                await Task.Delay(5000);

                                                SmartProgrammer.CommandStation.Mode =
                                                    eDrateViaProgrammerPowerMode.TrackDigitalProg;

                                                if (functionOk)
                                                {
                                                    globalCancel = false;
                                                }

                                                await Task.Delay(1000);
                                            }
                                            catch (Exception)
                                            {
                                            }

                                            if (globalCancel)
                                            {
                                                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                                Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                                await Task.Delay(100);

                                                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                                    Translation.GetTranslation("dialog.updateFirmwareFailedTitle"),
                                                    Translation.GetTranslation("dialog.updateFirmwareFailedMessage"),
                                                    Translation.GetTranslation("dialog.ok")));

                                                await Task.Delay(300);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }

                            // A 4.1 sound project where no SUSI output answered but sound was
                            // detected. The sound data must then go over the slower path, so the
                            // user confirms long transfers.
                            if (decoder is DrateViaDecoder4_1Sound && susiDevice is null && isSound)
                            {
                                //Projekt für Soundmodule, aber per POM adressiert => Datendownload nur auf Soundmodule per langsamen Datenwege

                                bool globalCancel;
                                CancellationTokenSource cts;
                                int time = 0;

                                if(decoder is DrateViaDecoder4_1Sound)
                                {
                                    // Estimated minutes at 280000 bytes each, rounded down.
                                    // Example: 3,080,000 bytes give 11, which prompts; 3,000,000
                                    // give 10, which does not.
                                    time = (int)Math.Floor((((Project as ProjectFile).DecoderInternal as DrateViaDecoder4_1Sound).Decoder.GetSoundData().DataFull.Length / 280000d));
                                }
                                else if(decoder is DrateViaDecoderXP5_1)
                                {
                                    time = (int)Math.Floor((((Project as ProjectFile).DecoderInternal as DrateViaDecoderXP5_1).Decoder.GetSoundData().DataFull.Length / 500000d));
                                }

                                if (time > 10)
                                {
                                    cts = new CancellationTokenSource();
                                    globalCancel = false;

                                    SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                    Device.BeginInvokeOnMainThread(
                                        () => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(300);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        bool result = await Application.Current.MainPage.DisplayAlert(
                                            Translation.GetTranslation("dialog.startLowSpeedDataTransferTitle"),
                                            string.Format(Translation.GetTranslation("dialog.startLowSpeedDataTransferMessage"), time),
                                            Translation.GetTranslation("dialog.startLowSpeedDataTransfer"),
                                            Translation.GetTranslation("dialog.cancel"));

                                        globalCancel = !result;

                                        cts.Cancel();
                                    });

                                    await Task.Delay(300);

                                    WaitHandle.WaitAll(new[] { cts.Token.WaitHandle });

                                    if (globalCancel)
                                    {
                                        return;
                                    }

                                    Device.BeginInvokeOnMainThread(
                                        () => BrilaTor.Models.App.OnShowHud(this, hudEventArgs));

                                    await Task.Delay(300);
                                }
                            }

                            // MULTI mode for the serial and assembly-date POM reads that follow.
                            SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.MULTI;
                            await Task.Delay(500);

                            // serial has to be read every time, in the case of power shortage
                            errorCounter = 0;
                            while (errorCounter < 5)
                            {
                                errorCounter++;
                                try
                                {
                                    await Task.Delay(100);
                                    await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 31, 0);
                                    await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 32, 255);
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                break;
                            }

                            // Serial and date are read only if the page select succeeded within
                            // five tries.
                            if (errorCounter < 5)
                            {
                                errorCounter = 0;
                                while (errorCounter < 5)
                                {
                                    errorCounter++;
                                    try
                                    {
                                        KeyValuePair<ushort, byte> read_decoderSerial;

                                        // Reset on each attempt, so a retry does not mix bytes
                                        // from a failed one.
                                        decoderSerial = 0;
                                        await Task.Delay(100);
                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 268);
                                        decoderSerial |= (uint)(read_decoderSerial.Value << 24);
                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 267);
                                        decoderSerial |= (uint)(read_decoderSerial.Value << 16);
                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 266);
                                        decoderSerial |= (uint)(read_decoderSerial.Value << 8);
                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 265);
                                        decoderSerial |= read_decoderSerial.Value;
                                    }
                                    catch (Exception)
                                    {
                                        continue;
                                    }
                                    break;
                                }

                                errorCounter = 0;

                                while (errorCounter < 5)
                                {
                                    errorCounter++;
                                    try
                                    {
                                        decoderAssemblyDate = 0;

                                        KeyValuePair<ushort, byte> read_decoderSerial;

                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 272);
                                        // CV 272 is the high byte down to CV 269 as the low byte.
                                        // Seconds since 2000-01-01 are counted from the result.
                                        decoderAssemblyDate |= (uint)(read_decoderSerial.Value << 24);
                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 271);
                                        decoderAssemblyDate |= (uint)(read_decoderSerial.Value << 16);
                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 270);
                                        decoderAssemblyDate |= (uint)(read_decoderSerial.Value << 8);
                                        read_decoderSerial = await SmartProgrammer.CommandStation
                                            .DccConfigurationVariablePomModeRead(0, 269);
                                        decoderAssemblyDate |= read_decoderSerial.Value;
                                    }
                                    catch (Exception)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                            }

                            await Task.Delay(4000);

                            bool cvWriteOk = false;

                            //do not use useRailCom here!

                            if (decoder is ZendalixIntelliDrive)
                            {
                                // This exact serial and date pair triggers a repair of the info
                                // block. The values returned replace both.
                                if (decoderSerial == 0x55FF0101 && decoderAssemblyDate == 0x08070605)
                                {
                                    KeyValuePair<uint, uint> repairInfoBlock = await UpdateDecoder4_1RepairInfoBlock(SmartProgrammer.CommandStation, decoderModel, hudEventArgs);
                                    decoderSerial = repairInfoBlock.Key;
                                    decoderAssemblyDate = repairInfoBlock.Value;
                                }

                                cvWriteOk = await UpdateDecoder4_1ConfigurationValues(SmartProgrammer.CommandStation, decoderModel, (iDecoder)decoder.Decoder, hudEventArgs);
                            }
                            else if(decoder is DrateViaDecoderXP5_1)
                            {
                                cvWriteOk = await UpdateDecoderXP5_1ConfigurationValues(SmartProgrammer.CommandStation, decoderModel, (iDecoder)decoder.Decoder, hudEventArgs, HasPowerPackConnected && IsPowerPackConnected);
                            }

                            // Waits 1 s on another pool task. The effect is the same as a plain
                            // delay.
                            await Task.Run(async () => await Task.Delay(1000));

                            if (!cvWriteOk)
                            {
                                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                SmartProgrammer.BeepError();

                                Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());

                                        await Task.Delay(300);

                                        await Application.Current.MainPage.DisplayAlert(
                                            Translation.GetTranslation("dialog.error"),
                                            Translation.GetTranslation("dialog.errorProjectMessage"),
                                            Translation.GetTranslation("dialog.ok"));
                                    }
                                );
                                return;
                            }

                            // Set serial
                            if (decoderSerial > 0)
                            {
                                decoder.Decoder.SetSerial(decoderSerial);
                            }

                            // Set decoderdate
                            if (decoderAssemblyDate > 0 && decoder.Decoder is iDecoder)
                            {
                                (decoder.Decoder as iDecoder).SetAssembledDate(new DateTime(2000, 1, 1, 0, 0, 0).AddSeconds(decoderAssemblyDate));
                            }

                            SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;

                            // sound specific or not?
                            if (decoder is DrateViaDecoder4_1Sound && isSound)
                            {
                                bool isFunction = false;

                                // A SUSI module needs 10 s to boot before the sound firmware step.
                                if (susiDevice.HasValue)
                                {
                                    // start of a soundmodule

                                    // wait for boottime reload
                                    await Task.Run(async () => await Task.Delay(10000));
                                }

                                cvWriteOk = await UpdateSoundFirmware(SmartProgrammer.CommandStation, hudEventArgs, susiDevice);
                                // Throughout this block isFunction means "failed": each step runs
                                // only if all earlier ones succeeded.
                                isFunction = !cvWriteOk;

                                if(!isFunction)
                                {
                                    DrateViaDecoder4_1Sound drateViaDecoder4_1Sound = ((Project as ProjectFile).DecoderInternal as DrateViaDecoder4_1Sound);

                                    if (decoderSerial > 0)
                                    {
                                        drateViaDecoder4_1Sound.DecoderInternal.SetSerial(decoderSerial);
                                    }

                                    // Set decoderdate
                                    if (decoderAssemblyDate > 0)
                                    {
                                        drateViaDecoder4_1Sound.DecoderInternal.SetAssembledDate(new DateTime(2000, 1, 1, 0, 0, 0).AddSeconds(decoderAssemblyDate));
                                    }

                                    byte[] data = null;

                                    // Get sound data
                                    data = drateViaDecoder4_1Sound.Decoder.GetSoundData().DataFull;

                                    cvWriteOk = await CopySoundData(SmartProgrammer.CommandStation, data, hudEventArgs, susiDevice);

                                    isFunction = !cvWriteOk;
                                }

                                if (!isFunction)
                                {
                                    cvWriteOk = await WriteProjectToLocoLightController(hudEventArgs);

                                    isFunction = !cvWriteOk;
                                }

                                await Task.Run(async () => await Task.Delay(2500));

                                SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;

                                if (!isFunction)
                                {
                                    // success
                                    SmartProgrammer.BeepSuccess();

                                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(100);

                                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                         Translation.GetTranslation("dialog.finish"),
                                         Translation.GetTranslation("dialog.finishProjectMessage"),
                                         Translation.GetTranslation("dialog.ok")));

                                    await Task.Delay(100);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    await Application.Current.MainPage.Navigation.PopToRootAsync());

                                    await Task.Delay(100);
                                }
                                else
                                {
                                    // error
                                    SmartProgrammer.BeepError();

                                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(100);

                                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                        Translation.GetTranslation("dialog.error"),
                                        Translation.GetTranslation("dialog.errorProjectMessage"),
                                        Translation.GetTranslation("dialog.ok")));

                                    await Task.Delay(100);
                                }
                                await Task.Delay(300);
                            }
                            else if(decoder is DrateViaDecoderXP5_1 && (decoder as DrateViaDecoderXP5_1).HasSound && isSound)
                            {
                                bool isFunction = false;

                                susiDevice = null;
                                if (new Version(SmartProgrammer.Firmware) > new Version("0.66.0.0"))
                                {
                                    susiDevice = SmartProgrammer.CommandStation.AvailableExtensions.Contains(eDrateViaProgrammerExtensions.SusiPlusToSocket) ?
                                        eDrateViaProgrammerSusiPowerDevice.DecoderSocket : null;

                                    // The XP5_1G variant never uses the socket SUSI path.
                                    if(decoder is DrateViaDecoderXP5_1G)
                                    {
                                        susiDevice = null;
                                    }

                                    // For sockets 65816 and 652, SUSI traffic is counted for 3 s
                                    // after enabling it through CV 47.
                                    if ((decoder as DrateViaDecoderXP5_1).Decoder.Model.Socket.Equals("65816") ||
                                        (decoder as DrateViaDecoderXP5_1).Decoder.Model.Socket.Equals("652"))
                                    {
                                        cv_susi_900 = null;

                                        int susiDataCounter = 0;
                                        try
                                        {
                                            // swith susi device to decoder-port
                                            SmartProgrammer.CommandStation.SusiDevice = eDrateViaProgrammerSusiPowerDevice.DecoderSocket;

                                            // start programming mode
                                            SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.MULTI;
                                            
                                            await AsyncHelpers.Delay(2000);

                                            // start susi mode
                                            KeyValuePair<ushort, byte> read_cv = await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeRead(0, 47);
                                            // The original CV 47 is saved and written back in the
                                            // finally block, even if the test fails.
                                            cv_susi_900 = read_cv.Value;
                                            await SmartProgrammer.CommandStation
                                                .DccConfigurationVariablePomModeWrite(0, 47, 1);

                                            EventHandler<DrateViaProgrammer.DrateViaTesterSusiDataArgs> susiDataEvent = (sender, e) =>
                                            {
                                                susiDataCounter++;
                                            };

                                            // register to susi event
                                            SmartProgrammer.CommandStation.TesterSusiData += susiDataEvent;

                                            // start auto request susi
                                            SmartProgrammer.CommandStation.IsAutoSendTesterSusi = true;
                                            await AsyncHelpers.Delay(3000);
                                            SmartProgrammer.CommandStation.IsAutoSendTesterSusi = false;

                                            SmartProgrammer.CommandStation.TesterSusiData -= susiDataEvent;
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        finally
                                        {
                                            if (cv_susi_900.HasValue)
                                            {
                                                try
                                                {
                                                    await SmartProgrammer.CommandStation
                                                            .DccConfigurationVariablePomModeWrite(0, 47, cv_susi_900.Value);
                                                }
                                                catch (Exception) { }
                                            }

                                            // end programming mode
                                            SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                                            
                                            await AsyncHelpers.Delay(2000);
                                        }

                                        // Fewer than 500 SUSI messages in the 3 s window means the
                                        // socket link is not used, and the copy falls back to
                                        // null.
                                        if(susiDataCounter < 500)
                                        {
                                            susiDevice = null;
                                        }
                                    }
                                }

                                byte[] data = null;

                                // Get sound data
                                data = (decoder as DrateViaDecoderXP5_1).Decoder.GetSoundData().DataFull;

#if PROGRAMMER_SCRIPT
                                cvWriteOk = await CopySoundDataXP5_1(SmartProgrammer.CommandStation, data, hudEventArgs, susiDevice, HasPowerPackConnected && IsPowerPackConnected);
#endif

                                isFunction = !cvWriteOk;

                                if(!isFunction)
                                {
                                    cvWriteOk = await WriteProjectToLocoLightController(hudEventArgs);
                                    isFunction = !cvWriteOk;
                                }

                                await Task.Run(async () => await Task.Delay(2500));

                                SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;

                                if (!isFunction)
                                {
                                    // success
                                    SmartProgrammer.BeepSuccess();

                                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(100);

                                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                         Translation.GetTranslation("dialog.finish"),
                                         Translation.GetTranslation("dialog.finishProjectMessage"),
                                         Translation.GetTranslation("dialog.ok")));

                                    await Task.Delay(100);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    await Application.Current.MainPage.Navigation.PopToRootAsync());

                                    await Task.Delay(100);
                                }
                                else
                                {
                                    // error
                                    SmartProgrammer.BeepError();

                                    Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                    await Task.Delay(100);

                                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                        Translation.GetTranslation("dialog.error"),
                                        Translation.GetTranslation("dialog.errorProjectMessage"),
                                        Translation.GetTranslation("dialog.ok")));

                                    await Task.Delay(100);
                                }
                                await Task.Delay(300);
                            }
                            else
                            {
                                // Project without sound on the device: only the decoder details
                                // are stored. The configuration values were already written above.
                                if (decoder.Decoder is iDecoder)
                                {
                                    await (decoder.Decoder as iDecoder).StoreDecoderDetails();
                                }

                                SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                                // success
                                SmartProgrammer.BeepSuccess();

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());

                                    await Task.Delay(300);

                                    await Application.Current.MainPage.DisplayAlert(
                                         Translation.GetTranslation("dialog.finish"),
                                         Translation.GetTranslation("dialog.finishProjectMessage"),
                                         Translation.GetTranslation("dialog.ok"));

                                    await Application.Current.MainPage.Navigation.PopToRootAsync();
                                });
                            }
                        }
                        else if (!isDecoder && isSound && susiDevice.HasValue)
                        {
                            // only susi decoder to write

                            bool cvWriteOk = false;

                            bool isFunction = false;

                            cvWriteOk = await UpdateSoundFirmware(SmartProgrammer.CommandStation, hudEventArgs, susiDevice);
                            isFunction = !cvWriteOk;


                            if (!isFunction)
                            {
                                byte[] data = null;

                                // decoderSerial is still 0 on this path, so the registration data
                                // is read over SUSI.
                                if (decoderSerial == 0u)
                                {
                                    // read registration data
                                    SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.SusiConfigurationVariable;
                                    await Task.Delay(500);

                                    SmartProgrammer.CommandStation.SusiDevice = (eDrateViaProgrammerSusiPowerDevice)susiDevice;

                                    await Task.Delay(500);
                                    // SUSI CV 124 = 10 must verify before CV 11–18 are read. The
                                    // write is tried twice, and errors are ignored.
                                    if (!await SmartProgrammer.CommandStation.SusiConfigurationVariableVerify(124, 10))
                                    {
                                        try
                                        {
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 10);
                                        }
                                        catch (Exception) { }
                                        try
                                        {
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableWrite(124, 10);
                                        }
                                        catch (Exception) { }
                                        await Task.Delay(250);
                                    }

                                    if (await SmartProgrammer.CommandStation.SusiConfigurationVariableVerify(124, 10))
                                    {
                                        decoderSerial = 0;

                                        // serialId is reused as the accumulator. Example: CV 14–11
                                        // reading 1,2,3,4 give 0x01020304.
                                        serialId = decoderSerial;

                                        KeyValuePair<byte, byte> read_decoderSerial =
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(14);
                                        decoderSerial = serialId | (uint)(read_decoderSerial.Value << 24);
                                        serialId = decoderSerial;
                                        read_decoderSerial =
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(13);
                                        decoderSerial = serialId | (uint)(read_decoderSerial.Value << 16);
                                        serialId = decoderSerial;
                                        read_decoderSerial =
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(12);
                                        decoderSerial = serialId | (uint)(read_decoderSerial.Value << 8);
                                        serialId = decoderSerial;
                                        read_decoderSerial =
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(11);
                                        decoderSerial = serialId | read_decoderSerial.Value;

                                        decoderAssemblyDate = 0;

                                        // Same scheme for the date: CV 18 is the high byte and CV
                                        // 15 the low byte.
                                        serialId = decoderAssemblyDate;
                                        read_decoderSerial =
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(18);
                                        decoderAssemblyDate = serialId | (uint)(read_decoderSerial.Value << 24);
                                        serialId = decoderAssemblyDate;
                                        read_decoderSerial =
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(17);
                                        decoderAssemblyDate = serialId | (uint)(read_decoderSerial.Value << 16);
                                        serialId = decoderAssemblyDate;
                                        read_decoderSerial =
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(16);
                                        decoderAssemblyDate = serialId | (uint)(read_decoderSerial.Value << 8);
                                        serialId = decoderAssemblyDate;
                                        read_decoderSerial =
                                            await SmartProgrammer.CommandStation.SusiConfigurationVariableRead(15);
                                        decoderAssemblyDate = serialId | read_decoderSerial.Value;
                                    }

                                    SmartProgrammer.CommandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
                                    await Task.Delay(250);
                                }

                                if ((Project as ProjectFile).DecoderInternal is DrateViaDecoder4_1Sound)
                                {
                                    DrateViaDecoder4_1Sound drateViaDecoder4_1Sound = ((Project as ProjectFile).DecoderInternal as DrateViaDecoder4_1Sound);

                                    if (decoderSerial > 0)
                                    {
                                        drateViaDecoder4_1Sound.DecoderInternal.SetSerial(decoderSerial);
                                    }

                                    // Set decoderdate
                                    if (decoderAssemblyDate > 0)
                                    {
                                        drateViaDecoder4_1Sound.DecoderInternal.SetAssembledDate(new DateTime(2000, 1, 1, 0, 0, 0).AddSeconds(decoderAssemblyDate));
                                    }

                                    // Get sound data
                                    data = drateViaDecoder4_1Sound.Decoder.GetSoundData().DataFull;
                                }
                                else if ((Project as ProjectFile).DecoderInternal is SolderaSoundModul4_1)
                                {
                                    SolderaSoundModul4_1 solderaSoundModul4_1 = ((Project as ProjectFile).DecoderInternal as SolderaSoundModul4_1);

                                    if (decoderSerial > 0)
                                    {
                                        solderaSoundModul4_1.DecoderInternal.SetSerial(decoderSerial);
                                    }

                                    // Set decoderdate
                                    if (decoderAssemblyDate > 0)
                                    {
                                        solderaSoundModul4_1.DecoderInternal.SetAssembledDate(new DateTime(2000, 1, 1, 0, 0, 0).AddSeconds(decoderAssemblyDate));
                                    }

                                    // Get sound data
                                    data = solderaSoundModul4_1.DecoderInternal.GetSoundData().DataFull;
                                }

                                // Only 4.1 Sound and SoundModul 4.1 projects provide data. Any
                                // other project counts as failed.
                                if(data is not null)
                                {
                                    cvWriteOk = await CopySoundData(SmartProgrammer.CommandStation, data, hudEventArgs, susiDevice);

                                    isFunction = !cvWriteOk;
                                }
                                else
                                {
                                    isFunction = true;
                                }
                            }

                            await Task.Run(async () => await Task.Delay(2500));

                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                            if (!isFunction)
                            {
                                // success
                                SmartProgrammer.BeepSuccess();

                                Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                await Task.Delay(100);

                                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                    Translation.GetTranslation("dialog.finish"),
                                    Translation.GetTranslation("dialog.finishProjectMessage"),
                                    Translation.GetTranslation("dialog.ok")));

                                await Task.Delay(100);

                                Device.BeginInvokeOnMainThread(async () =>
                                await Application.Current.MainPage.Navigation.PopToRootAsync());

                                await Task.Delay(100);
                            }
                            else
                            {
                                // error
                                SmartProgrammer.BeepError();

                                Device.BeginInvokeOnMainThread(() => BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs()));

                                await Task.Delay(100);

                                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(
                                    Translation.GetTranslation("dialog.error"),
                                    Translation.GetTranslation("dialog.errorProjectMessage"),
                                    Translation.GetTranslation("dialog.ok")));

                                await Task.Delay(100);
                            }
                        }
                        else
                        {
                            // No DCC decoder answered and no SUSI sound device was found. Power
                            // goes off and the no-decoder dialog is shown.
                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;

                            Device.BeginInvokeOnMainThread(async () => 
                            {
                                BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());

                                await Task.Delay(300);

                                await Application.Current.MainPage.DisplayAlert(
                                    Translation.GetTranslation("dialog.noDecoderFoundTitle"),
                                    Translation.GetTranslation("dialog.noDecoderFoundMessage"),
                                    Translation.GetTranslation("dialog.ok"));
                            });
                        }
                    }
                });
            }
        }
    }
}
