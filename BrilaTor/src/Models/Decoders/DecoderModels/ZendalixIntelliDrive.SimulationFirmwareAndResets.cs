/*
 * Simulates a Zendalix driving decoder on screen and runs its firmware update and factory resets.
 * StartSimulation starts a background loop that moves CurrentSpeed one step at a time toward the
 * requested Speed. It also subscribes a handler that turns connector switch events into brightness
 * states read from dimming configuration variables. StopSimulation cancels the loop and removes
 * that handler. UpdateFirmware goes through the programmer command station: it reads the CV block,
 * flashes the firmware, and writes the CVs back. The reset methods pick entries of
 * configurationVariableStorage by group and config indexes decoded from each key.
 */
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;



namespace BrilaTor.Models.Decoders.DecoderModels
{
    /// <summary>
    /// Abstract description of the driving decoder for the Zendalix iDecoder.
    /// </summary>
    public partial class ZendalixIntelliDrive : iDecoder
    {

        /// <summary>
        /// Method that is executed at the start of the simulation.
        /// Contains the speed simulation.
        /// </summary>
        /// <returns></returns>
        public override CancellationTokenSource StartSimulation()
        {
            // An earlier simulation loop is cancelled first, so a second call does not leave two
            // loops stepping the same CurrentSpeed.
            if (simulationToken != null)
            {
                simulationToken.Cancel();
            }
            this.simulationToken = new CancellationTokenSource();
            // The loop keeps its own reference to this token. It therefore stops only when this
            // token is cancelled, even after a later StartSimulation puts a new one in the field.
            CancellationTokenSource loopToken = this.simulationToken;

            // The loop runs on a worker thread and ticks every 200 ms. Each tick changes the speed
            // by at most one step. Each change is queued to the main thread, because CurrentSpeed
            // is bound to the UI. Because the change is queued, the next read of CurrentSpeed may
            // come before the main thread has applied it.
            _ = Task.Run(() =>
              {
                  while (!loopToken.IsCancellationRequested)
                  {
                      // The drive lock only stops a standing car from starting. A car with a
                      // nonzero step keeps ramping even while IsDriveLock is true.
                      if (this.IsDriveLock == false || (this.CurrentSpeed.Step != 0))
                      {
                          if (!this.Speed.Equals(this.CurrentSpeed))
                          {
                              // Same direction: one step toward the target per tick. For example,
                              // target 5 forward from current 3 forward gives 4, then 5.
                              if (this.Speed.Direction == this.CurrentSpeed.Direction)
                              {
                                  Device.BeginInvokeOnMainThread(() =>
                                  {
                                      this.CurrentSpeed = new Speed((byte)(this.CurrentSpeed.Step + (this.Speed.Step > this.CurrentSpeed.Step ? 1 : -1)), this.CurrentSpeed.Direction);
                                  });
                              }
                              else if (this.Speed.Direction == eDirections.Stop)
                              {
                                  Device.BeginInvokeOnMainThread(() =>
                                  {
                                      this.CurrentSpeed = new Speed(0, this.CurrentSpeed.Direction);
                                  });
                              }
                              else if (this.CurrentSpeed.Step > 0)
                              {
                                  Device.BeginInvokeOnMainThread(() =>
                                  {
                                      this.CurrentSpeed = new Speed((byte)(this.CurrentSpeed.Step - 1), this.CurrentSpeed.Direction);
                                  });
                              }
                              else
                              {
                                  // Standing at step 0 in the wrong direction: start at step 1 in
                                  // the requested direction.
                                  Device.BeginInvokeOnMainThread(() =>
                                  {
                                      this.CurrentSpeed = new Speed(1, this.Speed.Direction);
                                  });
                              }
                          }
                      }

                      Thread.Sleep(200);
                  }
              });


            // Stops the simulation when the app's Sleep event fires. Each call to StartSimulation
            // adds this handler again.
            App.Sleep += (sender, e) =>
            {
                this.StopSimulation();
            };

            // StopSimulation removes this handler again. Connector events are turned into
            // brightness states only while a simulation has been started.
            this.ConnectorStateChanged += this.DrateViaDecoder4_1_ConnectorStateChanged;

            // Initialize function mapping.
            this.InitFunctionMappings();

            return this.simulationToken;
        }

        /// <summary>
        /// Maps a connector switch event to a displayed brightness. Only an On event looks up a
        /// dimming value. A physical output reads its primary dimming CV; a logical
        /// second-brightness output reads its P2 CV. The value is then bucketed into On10 to On90,
        /// or left as On. A NewValue equal to zero yields Off. Any other new value, or an On for a
        /// connector with no matching name, changes nothing.
        /// </summary>
        private void DrateViaDecoder4_1_ConnectorStateChanged(object sender, EventArgs.ConnectorStateChangedEventArgs e)
        {
            byte? dimming = null;

            // Events whose new value is neither On nor zero leave dimming null and skip every step
            // below.
            if (e.NewValue == eConnectorState.On)
            {
                // Normal light outputs.
                if (e.Connector.NamePhysical != eConnectorPhysical.None)
                {
                    // AUX0_FRONT and AUX0_REAR share CV 116. AUX1 to AUX7 read CVs 117 to 123 in
                    // order. When a CV has no value, the default of 63 is used.
                    if (e.Connector.NamePhysical.Equals(eConnectorPhysical.AUX0_FRONT) || e.Connector.NamePhysical.Equals(eConnectorPhysical.AUX0_REAR))
                    {
                        // Without the null check the bucketing below would see no value. The
                        // fallback of 63 falls through every threshold and shows as full On.
                        dimming = this.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Byte7, "Dimmung A0", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 63;
                        }
                    }
                    else if (e.Connector.NamePhysical.Equals(eConnectorPhysical.AUX1))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 117, eConfigurationVariableType.Byte7, "Dimmung A1", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 63;
                        }
                    }
                    else if (e.Connector.NamePhysical.Equals(eConnectorPhysical.AUX2))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 118, eConfigurationVariableType.Byte7, "Dimmung A2", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 63;
                        }
                    }
                    else if (e.Connector.NamePhysical.Equals(eConnectorPhysical.AUX3))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 119, eConfigurationVariableType.Byte7, "Dimmung A3", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 63;
                        }
                    }
                    else if (e.Connector.NamePhysical.Equals(eConnectorPhysical.AUX4))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 120, eConfigurationVariableType.Byte7, "Dimmung A4", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 63;
                        }
                    }
                    else if (e.Connector.NamePhysical.Equals(eConnectorPhysical.AUX5))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 121, eConfigurationVariableType.Byte7, "Dimmung A5", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 63;
                        }
                    }
                    else if (e.Connector.NamePhysical.Equals(eConnectorPhysical.AUX6))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 122, eConfigurationVariableType.Byte7, "Dimmung A6", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 63;
                        }
                    }
                    else if (e.Connector.NamePhysical.Equals(eConnectorPhysical.AUX7))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 123, eConfigurationVariableType.Byte7, "Dimmung A7", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 63;
                        }
                    }
                }
                else if (e.Connector.NameLogical != eConnectorLogical.None)
                {
                    // Second-brightness outputs AUX0_P2 to AUX7_P2 read CVs 150 to 157. Their
                    // fallback is 32, which the thresholds below map to On50.
                    if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX0_P2))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 150, eConfigurationVariableType.Byte7, "2. Dimmung A0", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 32;
                        }
                    }
                    else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX1_P2))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 151, eConfigurationVariableType.Byte7, "2. Dimmung A1", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 32;
                        }
                    }
                    else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX2_P2))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 152, eConfigurationVariableType.Byte7, "2. Dimmung A2", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 32;
                        }
                    }
                    else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX3_P2))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 153, eConfigurationVariableType.Byte7, "2. Dimmung A3", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 32;
                        }
                    }
                    else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX4_P2))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 154, eConfigurationVariableType.Byte7, "2. Dimmung A4", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 32;
                        }
                    }
                    else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX5_P2))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 155, eConfigurationVariableType.Byte7, "2. Dimmung A5", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 32;
                        }
                    }
                    else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX6_P2))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 156, eConfigurationVariableType.Byte7, "2. Dimmung A6", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 32;
                        }
                    }
                    else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX7_P2))
                    {
                        dimming = this.GetConfigurationVariable(0, 0, 157, eConfigurationVariableType.Byte7, "2. Dimmung A7", "1 = aus, 64 = 100 %").Value;
                        if (dimming == null)
                        {
                            dimming = 32;
                        }
                    }
                }
            }

            // The thresholds split the dimming value into tenths. For example, 30 fails every test
            // up to "< 34" and becomes On50. Any value of 61 or above matches no test and keeps
            // the initial On.
            if (dimming != null || e.NewValue == 0)
            {
                eConnectorState state = eConnectorState.On;
                if (e.NewValue == 0)
                {
                    state = eConnectorState.Off;
                }
                else if (dimming < 7)
                {
                    state = eConnectorState.On10;
                }
                else if (dimming < 14)
                {
                    state = eConnectorState.On20;
                }
                else if (dimming < 20)
                {
                    state = eConnectorState.On30;
                }
                else if (dimming < 27)
                {
                    state = eConnectorState.On40;
                }
                else if (dimming < 34)
                {
                    state = eConnectorState.On50;
                }
                else if (dimming < 41)
                {
                    state = eConnectorState.On60;
                }
                else if (dimming < 48)
                {
                    state = eConnectorState.On70;
                }
                else if (dimming < 54)
                {
                    state = eConnectorState.On80;
                }
                else if (dimming < 61)
                {
                    state = eConnectorState.On90;
                }

                // Handling Mehrlichtausgang function application.
                if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX0_P2))
                {
                    // The second brightness of AUX0 is applied to the front and rear outputs
                    // separately. It is applied to each only if that output is fully On, or if the
                    // event switches it Off. An output dimmed by its own CV, or one that is off,
                    // is not overridden by a P2 brightness.
                    if (this.GetConnectorByName(eConnectorPhysical.AUX0_FRONT).State == eConnectorState.On || state == eConnectorState.Off)
                    {
                        this.GetConnectorByName(eConnectorPhysical.AUX0_FRONT).StateSecondary = state;
                    }

                    if (this.GetConnectorByName(eConnectorPhysical.AUX0_REAR).State == eConnectorState.On || state == eConnectorState.Off)
                    {
                        this.GetConnectorByName(eConnectorPhysical.AUX0_REAR).StateSecondary = state;
                    }
                }
                else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX1_P2))
                {
                    // The other P2 outputs set the secondary state of their physical output
                    // without any condition.
                    this.GetConnectorByName(eConnectorPhysical.AUX1).StateSecondary = state;
                }
                else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX2_P2))
                {
                    this.GetConnectorByName(eConnectorPhysical.AUX2).StateSecondary = state;
                }
                else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX3_P2))
                {
                    this.GetConnectorByName(eConnectorPhysical.AUX3).StateSecondary = state;
                }
                else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX4_P2))
                {
                    this.GetConnectorByName(eConnectorPhysical.AUX4).StateSecondary = state;
                }
                else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX5_P2))
                {
                    this.GetConnectorByName(eConnectorPhysical.AUX5).StateSecondary = state;
                }
                else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX6_P2))
                {
                    this.GetConnectorByName(eConnectorPhysical.AUX6).StateSecondary = state;
                }
                else if (e.Connector.NameLogical.Equals(eConnectorLogical.AUX7_P2))
                {
                    this.GetConnectorByName(eConnectorPhysical.AUX7).StateSecondary = state;
                }
                else
                {
                    // Events on the physical outputs themselves set the connector's own primary
                    // State.
                    e.Connector.State = state;
                }
            }
        }

        /// <summary>
        /// Method that is executed at the end of the simulation.
        /// Simulation is canceled.
        /// </summary>
        public virtual void StopSimulation()
        {
            // The token is cancelled only once. A later StartSimulation still cancels this old
            // token before it creates a new one.
            if (this.simulationToken != null && !this.simulationToken.IsCancellationRequested)
            {
                this.simulationToken.Cancel();
            }
            this.ConnectorStateChanged -= DrateViaDecoder4_1_ConnectorStateChanged;
        }

        /// <summary>
        /// Fetches the firmware offered for Model.FirmwareId and caches it in availableFirmware.
        /// Once the cache is filled, later calls return true without asking again. A failed lookup
        /// returns false and leaves the cache empty, so the next call tries again.
        /// </summary>
        public async Task<bool> FirmwareCheckUpdate()
        {
            if (this.availableFirmware == null)
            {
                try
                {
                    this.availableFirmware = await Models.DataStore.SoftwareVersion.GetSoftwareVersion(Model.FirmwareId);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return this.availableFirmware != null;
        }


        /// <summary>
        /// Perform firmware update procedure. If no parameter is provided, the method will try to find a matching firmware online.
        /// </summary>
        /// <param name="progressStateInfo">Progress info object to inform about progress state.</param>
        /// <param name="data">Firmware file data in Zendalix format. Optional.</param>
        /// <returns>Taks with boolean that indicates success.</returns>
        public Task<bool> UpdateFirmware(Interfaces.IProgressState progressStateInfo = null, byte[] data = null)
        {
            // The caller only ever gets the bool from this source. Exceptions thrown inside the
            // worker body do not reach the caller; the ContinueWith below turns them into a false
            // result.
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            _ = Task.Run(async () =>
             {

                 // Flashing works only through the DrateViaProgrammer command station. Any other
                 // station ends in the exception branch at the bottom, and the caller sees false.
                 if (this.Car.CommandStation is Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                 {
                     Files.ZendalixFirmwareFile firmwareFile;
                     // Without data the online firmware is used. With data, that file is flashed
                     // and no version check is done.
                     if (data == null)
                     {
                         if (await this.FirmwareCheckUpdate())
                         {
                             this.AutomaticReadConfigurationVariable = true;

                             // An empty installed version cannot be compared, so the update stops
                             // with false.
                             if (string.IsNullOrEmpty(this.FirmwareVersionString))
                             {
                                 response.SetResult(false); return;
                             }

                             // System.Version compares each component as a number. For example,
                             // "1.2" against "1.10" counts as older, so the download starts. An
                             // installed version equal to or newer than the offered one returns
                             // true and flashes nothing.
                             if (new Version(this.FirmwareVersionString) < new Version(this.availableFirmware.Version))
                             {
                                 // Automatic function-mapping refresh is switched off while
                                 // flashing. It is set back to true on the write-failure path, the
                                 // success path and the path where the file could not be loaded.
                                 this.AuroRefreshFunctionMappings = false;
                                 if (progressStateInfo != null)
                                 {
                                     progressStateInfo.Message = Translation.Translation.GetTranslation("progress.updateDownload");
                                 }
                                 firmwareFile = Files.ZendalixFirmwareFile.Load(await this.availableFirmware.GetData());
                             }
                             else
                             {
                                 response.SetResult(true); return;
                             }
                         }
                         else
                         {
                             // The result is set to false before the throw. The ContinueWith's
                             // TrySetResult then finds the task already done and changes nothing.
                             response.SetResult(false); throw new Exception("No matching firmware found.");
                         }
                     }
                     else
                     {
                         firmwareFile = Files.ZendalixFirmwareFile.Load(data);
                     }

                     if (progressStateInfo != null)
                     {
                         progressStateInfo.Message = Translation.Translation.GetTranslation("progress.updateInstall");
                     }

                     if (firmwareFile != null)
                     {

                         CommandStations.DrateViaProgrammer.DrateViaProgrammer smartProgrammer = this.Car.CommandStation as CommandStations.DrateViaProgrammer.DrateViaProgrammer;

                         // Power down the section.
                         if (progressStateInfo != null)
                         {
                             progressStateInfo.Message = Translation.Translation.GetTranslation("process.updating");
                         }

                         // The section is kept unpowered for a second before the CV block is read.
                         smartProgrammer.Mode = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;

                         await Task.Delay(1000);

                         // Read CVs from decoder
                         byte[] activeCVs = null;
                         int errorCounter = 0;

                         // Buffer CVs.
                         CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerUpdateRailCvBlockType? programmerUpdateRailCvBlockType;

                         // Model.Class selects the CV block layout the programmer reads and
                         // writes. It distinguishes the large, low-voltage and 16-bit variants. An
                         // unlisted class ends the update with false before anything is read or
                         // flashed.
                         switch (Model.Class)
                         {
                             case "IntelliDrive2":
                             case "IntelliDrive2large":
                                 {
                                     programmerUpdateRailCvBlockType = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerUpdateRailCvBlockType.DRATEVIA_DECODER_4_0_BLOCK;
                                     break;
                                 }
                             case "IntelliDrive2LowVoltage":
                             case "IntelliDrive2largeLowVoltage":
                                 {
                                     programmerUpdateRailCvBlockType = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerUpdateRailCvBlockType.DRATEVIA_DECODER_4_0_LOW_VOLTAGE_BLOCK;
                                     break;
                                 }
                             case "IntelliDrive2small":
                                 {
                                     programmerUpdateRailCvBlockType = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerUpdateRailCvBlockType.DRATEVIA_DECODER_4_0_16BIT_BLOCK;
                                     break;
                                 }
                             case "IntelliDrive2smallLowVoltage":
                             case "IntelliDrive2FD":
                                 {
                                     programmerUpdateRailCvBlockType = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerUpdateRailCvBlockType.DRATEVIA_DECODER_4_0_16BIT_LOW_VOLTAGE_BLOCK;
                                     break;
                                 }
                             default:
                                 {
                                     response.SetResult(false); return;
                                 }
                         }

                         if (programmerUpdateRailCvBlockType != null)
                         {
                             errorCounter = 0;
                             // Up to three read attempts are made, one second apart, while the
                             // result is empty. If the third read is still empty, activeCVs stays
                             // empty and the flash still goes ahead; only the CV write-back below
                             // is skipped.
                             while (errorCounter < 3)
                             {
                                 errorCounter++;
                                 activeCVs = await smartProgrammer.UpdateRailCvBlockRead(programmerUpdateRailCvBlockType.Value, progressStateInfo);

                                 if (activeCVs.Length != 0)
                                 {
                                     break;
                                 }
                                 else
                                 {
                                     await Task.Delay(1000);
                                 }
                             }
                         }

                         // Power down the section.
                         smartProgrammer.Mode = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;
                         // Power off for two seconds, then power up in UpdateOverTrackV1 mode for
                         // four seconds. Only then is the firmware written, and power is cut right
                         // after the write.
                         await Task.Delay(2000);
                         // Power on the section.
                         smartProgrammer.Mode = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.UpdateOverTrackV1;
                         await Task.Delay(4000);
                         // Write firmware.
                         bool writeOk1 = await smartProgrammer.UpdateRailUpdateDecoderFirmwareV1(firmwareFile.FirmwareData, progressStateInfo);
                         // Power down the section.
                         smartProgrammer.Mode = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;

                         // A failed flash leaves the CVs untouched, turns the mapping refresh back
                         // on and reports false.
                         if (writeOk1 == false)
                         {
                             this.AuroRefreshFunctionMappings = true;
                             response.SetResult(false); return;
                         }

                         // After a successful flash the section waits five seconds. The cached
                         // firmware version is cleared, so the new one has to be read from the
                         // decoder again.
                         await Task.Delay(5000);

                         // Reset firmware version.
                         this.FirmwareVersion = null;

                         // Power on the section.
                         smartProgrammer.Mode = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.TrackDigitalProg;
                         await Task.Delay(1000);

                         // Send reset CVs to decoder.
                         for (byte tmpCV = 1; tmpCV < 5; tmpCV++)
                         {
                             try
                             {
                                 // Send default CV
                                 _ = await smartProgrammer.DccConfigurationVariableProgModeWrite(59, tmpCV);
                             }
                             catch (Exception)
                             {
                                 // Not an issue it is timeout.
                             }
                             finally
                             {
                                 // The delay is in finally, so each of the four writes is followed
                                 // by a one-second pause, even when the write throws.
                                 await Task.Delay(1000);
                             }
                         }

                         // Power down the section.
                         smartProgrammer.Mode = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;
                         await Task.Delay(500);

                         // Write CVs to decoder if possible.
                         if (programmerUpdateRailCvBlockType != null)
                         {
                             // The saved CVs are written back only when the read returned the full
                             // 2560-byte block. A partial or empty read skips the restore.
                             if (activeCVs.Length == 2560)
                             {
                                 // Activate reset flag.
                                 activeCVs[6] = byte.Parse(firmwareFile.Version);

                                 errorCounter = 0;
                                 // Each of up to three write attempts powers the section up in
                                 // UpdateOverTrackV1 mode, writes, powers down and waits three
                                 // seconds. The loop stops at the first success. The method still
                                 // reports true after three failed attempts, because only the
                                 // flash result decides the outcome.
                                 while (errorCounter < 3)
                                 {
                                     // Power on the section.
                                     smartProgrammer.Mode = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.UpdateOverTrackV1;
                                     await Task.Delay(500);

                                     errorCounter++;
                                     bool writeOk = await smartProgrammer.UpdateRailCvBlockWrite(programmerUpdateRailCvBlockType.Value, activeCVs, progressStateInfo, false);

                                     // Power down the section.
                                     smartProgrammer.Mode = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;
                                     await Task.Delay(3000);

                                     if (writeOk)
                                     {
                                         break;
                                     }
                                 }

                                 // Power down the section.
                                 smartProgrammer.Mode = CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerPowerMode.PowerOff;
                                 await Task.Delay(500);
                             }
                         }

                         this.AuroRefreshFunctionMappings = true;
                         response.SetResult(true); return;
                     }
                     else
                     {
                         this.AuroRefreshFunctionMappings = true;
                         // A firmware file that could not be loaded gives false, after the mapping
                         // refresh is turned back on.
                         response.SetResult(false); throw new Exception("Current firmware could not be loaded.");
                     }
                 }
                 else
                 {
                     response.SetResult(false); throw new Exception("Updates can only be installed over SOLDERA SmartProgrammer.");
                 }
             }).ContinueWith(t => response.TrySetResult(false));

            return response.Task;
        }

        /// <summary>
        /// Reset basic configuration variables to factory settings.
        /// </summary>
        public override void ResetToBasicCvsToFactory()
        {
            // Keys below 257 hold plain CV numbers and are always reset. Larger keys are reset
            // only when their group is 0 and their config index is 255. Resetting copies Default
            // into Decoder and clears any Temporary value that has not been applied.
            foreach (ulong key in this.configurationVariableStorage.Keys)
            {
                // Simple description byte.
                if (key < 257ul)
                {
                    this.configurationVariableStorage[key].Decoder = this.configurationVariableStorage[key].Default;
                    this.configurationVariableStorage[key].Temporary = null;
                }
                else
                {
                    // Extract value from key.
                    byte groupIndex = (byte)(key >> 47 & 0xFF);
                    byte configIndex = (byte)(key >> 39 & 0xFF);

                    if (groupIndex == 0 && configIndex == 255)
                    {
                        this.configurationVariableStorage[key].Decoder = this.configurationVariableStorage[key].Default;
                        this.configurationVariableStorage[key].Temporary = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reset Railcom configuration variables to factory settings.
        /// </summary>
        public void ResetToRailcomCvsToFactory()
        {
            // Resets only the keys whose group is 1 and whose config index is 0 or 1. Decoder is
            // set back to Default and Temporary is cleared. Keys below 257 decode to group 0 and
            // are never touched here.
            foreach (ulong key in this.configurationVariableStorage.Keys)
            {
                // Extract value from key.
                byte groupIndex = (byte)(key >> 47 & 0xFF);
                byte configIndex = (byte)(key >> 39 & 0xFF);

                if ((groupIndex == 1 && configIndex == 0) || (groupIndex == 1 && configIndex == 1))
                {
                    this.configurationVariableStorage[key].Decoder = this.configurationVariableStorage[key].Default;
                    this.configurationVariableStorage[key].Temporary = null;
                }
            }
        }

        /// <summary>
        /// Reset function mapping configuration variables to factory settings.
        /// </summary>
        public void ResetToFunctionMappingCvsToFactory()
        {
            // Resets the keys whose group is 8 and whose config index is 0 or 1.
            foreach (ulong key in this.configurationVariableStorage.Keys)
            {
                // Extract value from key.
                byte groupIndex = (byte)(key >> 47 & 0xFF);
                byte configIndex = (byte)(key >> 39 & 0xFF);

                if ((groupIndex == 8 && configIndex == 0) || (groupIndex == 8 && configIndex == 1))
                {
                    this.configurationVariableStorage[key].Decoder = this.configurationVariableStorage[key].Default;
                    this.configurationVariableStorage[key].Temporary = null;
                }
            }

            // The function mappings are rebuilt after the reset so they reflect the restored
            // default values.
            this.InitFunctionMappings();
        }

        /// <summary>
        /// Reset blink generator configuration variables to factory settings.
        /// </summary>
        public void ResetToBlinkGeneratorsCvsToFactory()
        {
            // Resets the keys whose group is 8 and whose config index is 3 or 4. The function
            // mappings are not rebuilt here.
            foreach (ulong key in this.configurationVariableStorage.Keys)
            {
                // Extract value from key.
                byte groupIndex = (byte)(key >> 47 & 0xFF);
                byte configIndex = (byte)(key >> 39 & 0xFF);

                if ((groupIndex == 8 && configIndex == 3) || (groupIndex == 8 && configIndex == 4))
                {
                    this.configurationVariableStorage[key].Decoder = this.configurationVariableStorage[key].Default;
                    this.configurationVariableStorage[key].Temporary = null;
                }
            }
        }

    }
}
