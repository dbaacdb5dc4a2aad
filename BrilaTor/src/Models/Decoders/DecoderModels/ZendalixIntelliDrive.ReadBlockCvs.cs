/*
 * Reads a decoder's full block of configuration values and their defaults through a
 * DrateViaProgrammer command station, stores each byte pair, then raises an event. ReadBlockCvs
 * chooses a block type from Model.Class and tries each of the two reads up to three times. It then
 * sets the station's PowerMode to 0. Only when both arrays are non-empty does it walk them in
 * 256-byte bands, each band passing its own pair of leading arguments to
 * SetConfigurationVariableStorage. Cancellation is checked between steps but is not passed to the
 * station calls.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using System;
using System.Threading.Tasks;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;

namespace BrilaTor.Models.Decoders.DecoderModels
{
    public partial class ZendalixIntelliDrive : iDecoder
    {
        /// <summary>
        /// Returns true only when both reads produced data and it was stored; otherwise false, for
        /// another command station type, an unlisted model class, cancellation or empty reads.
        /// </summary>
        public async Task<bool> ReadBlockCvs(System.Threading.CancellationTokenSource cts = null)        {

            if (Car.CommandStation is DrateViaProgrammer soldera)
            {
                // Empty arrays mean "nothing read", so a read that fails or throws leaves both
                // Length checks below false.
                var data = new byte[0];
                var dataDefault = new byte[0];

                int errorCounter = 0;
                try
                {
                    // Model.Class chooses between the 32 and 64 variants and between high and low
                    // voltage; any class not listed returns false before anything is sent to the
                    // station.
                    eDrateViaProgrammerUpdateRailCvBlockType decoderType = eDrateViaProgrammerUpdateRailCvBlockType.ZendalixIntelliDrive32HighVoltage;
                    switch (Model.Class)
                    {
                        case "IntelliDrive2":
                        case "IntelliDrive2large":
                            decoderType = eDrateViaProgrammerUpdateRailCvBlockType.ZendalixIntelliDrive64HighVoltage;
                            break;
                        case "IntelliDrive2LowVoltage":
                        case "IntelliDrive2largeLowVoltage":
                            decoderType = eDrateViaProgrammerUpdateRailCvBlockType.ZendalixIntelliDrive64LowVoltage;
                            break;
                        case "IntelliDrive2small":
                            decoderType = eDrateViaProgrammerUpdateRailCvBlockType.ZendalixIntelliDrive32HighVoltage;
                            break;
                        case "IntelliDrive2smallLowVoltage":
                        case "IntelliDrive2FD":
                            decoderType = eDrateViaProgrammerUpdateRailCvBlockType.ZendalixIntelliDrive32LowVoltage;
                            break;

                        default:
                            return false;
                    }
                    #region
                    //-----error counter
                    errorCounter = 0;
                    // An empty result counts as a failure and is followed by a 2000 ms pause,
                    // including after the third try, so a station that never answers costs at
                    // least six seconds per read.
                    while (errorCounter < 3)
                    {
                        errorCounter++;
                        data = await (Car.CommandStation as DrateViaProgrammer).UpdateRailCvBlockRead(decoderType, null);
                        if (data.Length > 0)
                            break;
                        await Task.Delay(2000);
                    }
                    // Cancellation is only noticed here, after the first read loop ends, and again
                    // after PowerMode is reset.
                    if (cts != null && cts.IsCancellationRequested)
                        return false;
                    errorCounter = 0;
                    while (errorCounter < 3)
                    {
                        errorCounter++;
                        dataDefault = await (Car.CommandStation as DrateViaProgrammer).UpdateRailCvDefaultBlockRead(decoderType, null);
                        if (dataDefault.Length > 0)
                            break;
                        await Task.Delay(2000);
                    }
                    //-----error counter
                    #endregion
                }
                catch (Exception)
                {

                }
                (Car.CommandStation as DrateViaProgrammer).PowerMode = 0;
                // PowerMode has already been set to 0 by this point, whether the reads succeeded,
                // came back empty or threw.
                if (cts != null && cts.IsCancellationRequested)
                    return false;
                if (data.Length > 0 && dataDefault.Length > 0)
                {
                    // Each 256-byte band maps to its own leading argument pair, with a third
                    // argument that counts from 1. For example, x = 5 stores as (0, 0, 6), and x =
                    // 1300 falls in the sixth band (1280..1535) and stores as (8, 1, 1300 - 1024 +
                    // 1 = 277). Bytes at 2560 or above match no band and are not stored.
                    for (int x = 0; x < data.Length; x++)
                    {
                        if (x < 256)
                            SetConfigurationVariableStorage(0, 0, (ushort)(x + 1), data[x], dataDefault[x]);
                        else if (x < 256 * 2)
                            SetConfigurationVariableStorage(0, 255, (ushort)(x + 1), data[x], dataDefault[x]);
                        else if (x < 256 * 3)
                            SetConfigurationVariableStorage(1, 0, (ushort)(x - 256 + 1), data[x], dataDefault[x]);
                        else if (x < 256 * 4)
                            SetConfigurationVariableStorage(1, 1, (ushort)(x - (256 * 2) + 1), data[x], dataDefault[x]);
                        else if (x < 256 * 5)
                            SetConfigurationVariableStorage(8, 0, (ushort)(x - (256 * 3) + 1), data[x], dataDefault[x]);
                        else if (x < 256 * 6)
                            SetConfigurationVariableStorage(8, 1, (ushort)(x - (256 * 4) + 1), data[x], dataDefault[x]);
                        else if (x < 256 * 7)
                            SetConfigurationVariableStorage(8, 3, (ushort)(x - (256 * 5) + 1), data[x], dataDefault[x]);
                        else if (x < 256 * 8)
                            SetConfigurationVariableStorage(8, 4, (ushort)(x - (256 * 6) + 1), data[x], dataDefault[x]);
                        else if (x < 256 * 9)
                            SetConfigurationVariableStorage(8, 5, (ushort)(x - (256 * 7) + 1), data[x], dataDefault[x]);
                        else if (x < 256 * 10)
                            SetConfigurationVariableStorage(8, 6, (ushort)(x - (256 * 8) + 1), data[x], dataDefault[x]);
                    }
                    // The event is raised only on the success path, after every band has been
                    // stored, so handlers see the complete set.
                    OnBlockCvsReaded(this, new System.EventArgs());
                    return true;
                }
            }
            return false;
        }

        public event EventHandler<System.EventArgs> BlockCvsReaded;
        /// <summary>
        /// The null-conditional invoke makes raising the event with no subscribers do nothing.
        /// </summary>
        private void OnBlockCvsReaded(object sender, System.EventArgs e)
        {
            BlockCvsReaded?.Invoke(sender, e);
        }
    }
}
