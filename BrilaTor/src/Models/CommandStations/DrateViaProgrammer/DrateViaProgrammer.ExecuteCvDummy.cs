/*
 * Runs one queued configuration-variable job against the programmer command station. Execute
 * dispatches on Command to a read or a write of either a plain decoder CV or a SUSI CV. Each
 * routine first puts the station into the power mode the job needs: programming track, PoM on the
 * main track, or SUSI configuration mode. It then retries the hardware call a few times. Each of
 * the four routines sets TaskCompletionValue and TaskCompletionCode, raises Completed and returns
 * its success flag, so a caller can either await Execute or wait on the completion sources. The
 * static lastCV31, lastCV32 and lastCV1021 cache the most recent page, bank and SUSI bank
 * selectors across all instances, so jobs on the same page skip re-selecting them; ResetLastCV
 * clears that cache.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public partial class DrateViaProgrammer : iCommandStation
    {
        private partial class ExecuteCvDummy
        {
            /// <summary>
            /// Page selector last written to CV31. Because the field is static, every instance
            /// shares it. Null means unknown, which forces the next indexed access to select the
            /// page again.
            /// </summary>
            private static byte? lastCV31;
            /// <summary>
            /// Bank selector last written to CV32, shared and reset the same way as lastCV31. In
            /// PoM mode it is always written together with CV31.
            /// </summary>
            private static byte? lastCV32;
            /// <summary>
            /// Last SUSI bank selector sent. It covers both CV1021, used over PoM and on the
            /// programming track, and SUSI CV 124, used with an amplifier module, so a bank set
            /// through one route is seen by the other.
            /// </summary>
            private static byte? lastCV1021;

            /// <summary>
            /// Station whose PowerMode, Mode, SusiDevice and Firmware are switched and read here,
            /// and whose Dcc and Susi calls carry the job. It must be set, together with the
            /// properties below, before Execute runs.
            /// </summary>
            public DrateViaProgrammer CommandStation { get; set; }
            /// <summary>
            /// Supplies the decoder, its address, its RailCom, XPoM and SUSI-over-PoM capabilities,
            /// and the optional SUSI module that selects the amplifier route.
            /// </summary>
            public iCar Car { get; set; }
            /// <summary>
            /// Target of ReadCv and WriteCv. Its Index, Page and Bank choose direct or CV31/CV32
            /// indexed access, its Decoder decides the XPoM route, and its value is updated from
            /// the result.
            /// </summary>
            public ConfigurationVariable Cv { get; set; }
            /// <summary>
            /// Target of the SUSI commands. Index includes the 897 offset, Bank drives the bank
            /// selector, and Value is what the SUSI write sends, with null sent as 0.
            /// </summary>
            public ConfigurationVariableSusi SusiCv { get; set; }
            /// <summary>
            /// Selects which of the four routines Execute runs.
            /// </summary>
            public eExecuteCvCommands Command { get; set; }

            /// <summary>
            /// Completed with true or false by whichever routine runs.
            /// TaskCompletionSource.SetResult throws when called a second time, so one instance can
            /// carry only one job.
            /// </summary>
            public TaskCompletionSource<bool> TaskCompletionCode { get; } = new TaskCompletionSource<bool>();
            /// <summary>
            /// Receives the byte read or written, or null on failure; a failed SUSI PoM attempt
            /// reports 0 instead. It is always set before TaskCompletionCode.
            /// </summary>
            public TaskCompletionSource<byte?> TaskCompletionValue { get; } = new TaskCompletionSource<byte?>();
            /// <summary>
            /// Clears the shared selector cache, so the next indexed or SUSI job selects page, bank
            /// and SUSI bank again instead of relying on the cached values.
            /// </summary>
            public static void ResetLastCV()
            {
                lastCV31 = null;
                lastCV32 = null;
                lastCV1021 = null;
            }
            /// <summary>
            /// Raised only after both completion sources have their results, so handlers can
            /// already read them.
            /// </summary>
            public event EventHandler<System.EventArgs> Completed;

            /// <summary>
            /// Every finishing path of the four routines ends through this call, with this job as
            /// the sender.
            /// </summary>
            public virtual void OnCompleted(System.EventArgs e)
            {
                Completed?.Invoke(this, e);
            }

            /// <summary>
            /// Returns the chosen routine's success flag. An unrecognised command returns false
            /// without setting either completion source or raising Completed.
            /// </summary>
            public async Task<bool> Execute()
            {
                switch (this.Command)
                {
                    case eExecuteCvCommands.ReadCv:
                        return await ReadCV();
                    case eExecuteCvCommands.ReadSusiCv:
                        return await ReadSusiCV();
                    case eExecuteCvCommands.WriteCv:
                        return await WriteCV();
                    case eExecuteCvCommands.WriteSusiCv:
                        return await WriteSusiCV();
                    default:
                        // well? Shouldn't happen.
                        return false;
                }
            }

            /// <summary>
            /// Writes Cv to the decoder: on the programming track for decoders without RailCom,
            /// otherwise by PoM on the main track. CVs above 256 first select page and bank through
            /// CV31 and CV32, while XPoM-capable decoders on newer programmer firmware are written
            /// with one XPoM command instead. On success, Cv, both completion sources and Completed
            /// are updated from the written byte; when the loop ends, the sources get null and
            /// false.
            /// </summary>
            public async Task<bool> WriteCV()
            {
                if (this.Car.Decoder.IsSupportingRailcom == false)
                {
                    // The mode is changed by passing through Idle, with pauses of 100 ms and 300
                    // ms between steps. When the station is already in programming mode, nothing
                    // is toggled.
                    if (this.CommandStation.PowerMode != (byte)eDrateViaProgrammerPowerMode.PomProgram)
                    {
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                        await Task.Delay(100);
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram;
                        await Task.Delay(300);
                    }
                }
                else
                {
                    // RailCom decoders are written on the main track, so the station is moved into
                    // PomMain the same way.
                    if (this.CommandStation.PowerMode != (byte)eDrateViaProgrammerPowerMode.PomMain)
                    {
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                        await Task.Delay(100);
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomMain;
                        await Task.Delay(300);
                    }
                }

                // The PoM calls below address the decoder by this value; the programming-track
                // calls take no address.
                var address = this.Car.Decoder.Address;
                // In DCC, CVs 1, 17, 18 and 29 hold or select the decoder address. For them, the
                // PoM packets go to address 0 instead of the decoder's current address.
                if (this.Cv.Index == 1 || this.Cv.Index == 29 || this.Cv.Index == 17 || this.Cv.Index == 18)
                {
                    address = 0;
                }

                // Counts passes. Only DrateViaProgrammerException, and on the XPoM route any
                // exception, leads to another pass; any other exception leaves the method.
                var errorCounter = 0;
                while (errorCounter < 4)
                {
                    errorCounter++;

                    // On the third pass, if a programming-track write has succeeded before and the
                    // track is in programming mode, power is switched off and on with 1.5 s
                    // pauses. The counter is then stepped back, so this pass still makes its
                    // attempt.
                    if (errorCounter == 3 && this.CommandStation.hasWriteDigitalProgOk  && this.CommandStation.PowerMode == (byte)eDrateViaProgrammerPowerMode.PomProgram)
                    {
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                        await Task.Delay(1500);
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram;
                        await Task.Delay(1500);
                        errorCounter--;
                    }

                    // The XPoM route requires PoM mode, an XPoM-capable decoder and programmer
                    // firmware above 0.69.0.0. In every other case the CV31/CV32 route below is
                    // used.
                    if (this.CommandStation.PowerMode == (byte)eDrateViaProgrammerPowerMode.PomMain && this.Cv.Decoder.IsSupportingXPom && this.CommandStation.Firmware.Programmer > new Version(0, 69, 0, 0))
                    {
                        // those decoders need __real__ xpom.
                        try
                        {
                            // The first three bytes of the key and the value from GetFullXBlock
                            // are passed unchanged to the XPoM write, and the decoder's answer
                            // then refreshes Cv.
                            var xPageBank = ConfigurationVariable.GetFullXBlock(this.Cv);
                            var response = await this.CommandStation.DccConfigurationVariableXPomModeWrite(address, xPageBank.Key[0], xPageBank.Key[1], xPageBank.Key[2], xPageBank.Value);
                            this.Cv.SetValueFromXRead(response.Value, true);
                            // The completion value is rebuilt from Cv by GetFullByteCV after the
                            // response has been applied, rather than taken from the response
                            // directly.
                            TaskCompletionValue.SetResult(ConfigurationVariable.GetFullByteCV(this.Cv));
                            TaskCompletionCode.SetResult(true);
                            this.OnCompleted(new System.EventArgs());
                            return true;
                        }
                        catch (Exception)
                        {
                            // retry after a short delay.
                        }

                        // Reached only after the XPoM write threw, because success returns above.
                        await Task.Delay(300);
                    }
                    else
                    {
                        try
                        {
                            byte fullcv;
                            // CVs above 256 are reached through the page held in CV31 and the bank
                            // held in CV32. CVs up to 256 are written directly by their Index.
                            if (this.Cv.Index > 256)
                            {
                                // write page
                                // write bank
                                // write cv.
                                if (this.CommandStation.PowerMode == (byte)eDrateViaProgrammerPowerMode.PomMain)
                                {
                                    // instead of spamming all the time, only write if needed.
                                    if (lastCV31 != this.Cv.Page || lastCV32 != this.Cv.Bank)
                                    {
                                        // In PoM mode both selectors are written together whenever
                                        // either differs from the cache. A 250 ms pause follows
                                        // before the target CV is written.
                                        await this.CommandStation.DccConfigurationVariablePomModeWrite(address, 31, this.Cv.Page);
                                        await this.CommandStation.DccConfigurationVariablePomModeWrite(address, 32, this.Cv.Bank);
                                        // Gives the decoder time to take the new page and bank
                                        // before the indexed CV write that follows.
                                        await Task.Delay(250);
                                        lastCV31 = this.Cv.Page;
                                        lastCV32 = this.Cv.Bank;
                                    }
                                }
                                else
                                {
                                    // only write new CV31, if not already correct.
                                    if (lastCV31 != this.Cv.Page)
                                    {
                                        // On the programming track each selector is verified first
                                        // and written only when the verify fails. The cache is
                                        // updated only after such a write, so a selector that
                                        // verified correctly is checked again on the next job.
                                        if (!await this.CommandStation.DccConfigurationVariableProgModeVerify(31, this.Cv.Page))
                                        {
                                            await this.CommandStation.DccConfigurationVariableProgModeWrite(31, this.Cv.Page);
                                            await Task.Delay(250);
                                            lastCV31 = this.Cv.Page;
                                        }
                                    }

                                    // only write new CV32, if not already correct.
                                    if (lastCV32 != this.Cv.Bank)
                                    {
                                        if (!await this.CommandStation.DccConfigurationVariableProgModeVerify(32, this.Cv.Bank))
                                        {
                                            await this.CommandStation.DccConfigurationVariableProgModeWrite(32, this.Cv.Bank);
                                            await Task.Delay(250);
                                            lastCV32 = this.Cv.Bank;
                                        }
                                    }
                                }
                            }

                            // The byte sent comes from GetFullByteCV. The same byte is then stored
                            // back into Cv and reported as the completion value.
                            fullcv = ConfigurationVariable.GetFullByteCV(this.Cv);
                            if (this.CommandStation.PowerMode == (byte)eDrateViaProgrammerPowerMode.PomMain)
                            {
                                // pom write cv
                                await this.CommandStation.DccConfigurationVariablePomModeWrite(address, this.Cv.Index, fullcv);
                            }
                            else
                            {
                                // programming write cv.
                                await this.CommandStation.DccConfigurationVariableProgModeWrite(this.Cv.Index, fullcv);
                                // This flag enables the third-pass power cycle in later
                                // programming-track writes.
                                this.CommandStation.hasWriteDigitalProgOk = true; // we know that it worked now.
                            }

                            // set last values.
                            this.Cv.SetValueFromRead(fullcv, true);
                            // The value reported is the byte that was sent, not a value read back
                            // from the decoder.
                            TaskCompletionValue.SetResult(fullcv);
                            TaskCompletionCode.SetResult(true);
                            this.OnCompleted(new System.EventArgs());
                            return true;
                        }
                        catch (DrateViaProgrammerException exc)
                        {
                            // try verify before we fail!
                            if (this.Cv.Decoder is SolderaFunctionDecoder56124 pfd)
                            {
                                // fontusers often have horrible interference, verifying helps.
                                try
                                {
                                    var fullcvv = ConfigurationVariable.GetFullByteCV(this.Cv);
                                    if (await this.CommandStation.DccConfigurationVariableProgModeVerify(this.Cv.Index, fullcvv))
                                    {
                                        // set last values.
                                        this.Cv.SetValueFromRead(fullcvv, true);
                                        TaskCompletionValue.SetResult(fullcvv);
                                        TaskCompletionCode.SetResult(true);
                                        this.OnCompleted(new System.EventArgs());
                                        return true;
                                    }
                                }
                                catch (Exception)
                                {
                                    // we tried...
                                }
                            }
                            // A failed write, or a verify that failed or did not match, is
                            // followed by a 300 ms pause before the next pass.
                            await Task.Delay(300);
                        }
                    }
                }
                // Every pass failed: null and false are reported and Completed is raised.
                TaskCompletionValue.SetResult(null);
                TaskCompletionCode.SetResult(false);
                this.OnCompleted(new System.EventArgs());
                return false;
            }

            /// <summary>
            /// Writes SusiCv by one of three routes. Without a SUSI module, it writes over PoM if
            /// the decoder supports SUSI over PoM, or on the programming track if it does not. With
            /// a SUSI module, it writes through the station's SUSI configuration mode, using the
            /// module's SusiDevice. Each route first selects the SUSI bank when it differs from the
            /// cache, then writes the CV and stores the value the station returns into SusiCv.
            /// </summary>
            public async Task<bool> WriteSusiCV()
            {
                // Stays null when the car has no SUSI module; a value sends the job to the
                // amplifier route at the end of the method.
                eDrateViaProgrammerSusiPowerDevice? susiDevice = null;
                if (this.Car.SusiModul != null)
                {
                    susiDevice = this.Car.SusiModul.SusiDevice;
                }

                var errorCounter = 0;
                if (susiDevice == null)
                {
                    // pom/railcom CV write.
                    if (this.Car.Decoder.IsSupportingSusiOverPom)
                    {
                        // SUSI over PoM needs the main track in PoM mode, so the station is moved
                        // into PomMain through Idle when it is not already there.
                        if (this.CommandStation.PowerMode != (byte)eDrateViaProgrammerPowerMode.PomMain)
                        {
                            this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                            await Task.Delay(100);
                            this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomMain;
                            await Task.Delay(300);
                        }

                        errorCounter = 0;
                        while (errorCounter < 4)
                        {
                            errorCounter++;

                            if (errorCounter == 3 && this.CommandStation.hasWriteDigitalProgOk)
                            {
                                this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                                await Task.Delay(1500);
                                this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram;
                                await Task.Delay(1500);
                                errorCounter--;
                            }

                            try
                            {
                                // CV1021 selects the SUSI bank. It is written without a verify and
                                // any exception is ignored. The cache is then updated whether or
                                // not that write succeeded.
                                if (lastCV1021 != this.SusiCv.Bank)
                                {
                                    // normally used for loading a new sound project, but the working verify must be applied first.
                                    try
                                    {
                                        // try without verify, does not work for all decoders.
                                        await this.CommandStation.DccConfigurationVariablePomModeWrite(this.Car.Decoder.Address, 1021, this.SusiCv.Bank);
                                    }
                                    catch (Exception)
                                    {
                                        // No Verify
                                    }
                                    lastCV1021 = this.SusiCv.Bank;
                                    await Task.Delay(250);
                                }

                                // GetValueOrDefault sends a null SusiCv.Value as 0. The car's
                                // decoder address is used for every SUSI CV.
                                var response = await this.CommandStation.DccConfigurationVariablePomModeWrite(this.Car.Decoder.Address, this.SusiCv.Index, this.SusiCv.Value.GetValueOrDefault());

                                // The value returned by the station, not the requested one, is
                                // stored and reported.
                                this.SusiCv.SetValueFromRead(response.Value);
                                TaskCompletionValue.SetResult(response.Value);
                                TaskCompletionCode.SetResult(true);
                                this.OnCompleted(new System.EventArgs());
                                return true;
                            }
                            catch (DrateViaProgrammerException exc)
                            {
                                // just fail silently, retry.
                                await Task.Delay(300);
                            }
                            // When the write threw, the attempt ends here after the 300 ms pause.
                            // SusiCv is set to 0, and callers receive 0 and false.
                            this.SusiCv.SetValueFromRead(0);
                            TaskCompletionValue.SetResult(0);
                            TaskCompletionCode.SetResult(false);
                            this.OnCompleted(new System.EventArgs());
                            return false;
                        }
                    }
                    else
                    {
                        // Decoders without SUSI over PoM are reached on the programming track, so
                        // the station is moved into PomProgram through Idle.
                        if (this.CommandStation.PowerMode != (byte)eDrateViaProgrammerPowerMode.PomProgram)
                        {
                            this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                            await Task.Delay(100);
                            this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram;
                            await Task.Delay(300);
                        }

                        errorCounter = 0;
                        while (errorCounter < 4)
                        {
                            errorCounter++;

                            if (errorCounter == 3 && this.CommandStation.hasWriteDigitalProgOk)
                            { 
                                this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                                await Task.Delay(1500);
                                this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram;
                                await Task.Delay(1500);
                                errorCounter--;
                            }

                            try
                            {
                                if (lastCV1021 != this.SusiCv.Bank)
                                {
                                    // The bank in CV1021 is verified first. When the verify fails,
                                    // the bank is written twice, each write ignoring its
                                    // exception, and only then is the cache updated.
                                    if (!await this.CommandStation.DccConfigurationVariableProgModeVerify(1021, this.SusiCv.Bank))
                                    {

                                        // programming write.

                                        // normally used for loading a new sound project, but the working verify must be applied first.
                                        try
                                        {
                                            // try without verify, does not work for all decoders.
                                            await this.CommandStation.DccConfigurationVariableProgModeWrite(1021, this.SusiCv.Bank);
                                        }
                                        catch (Exception)
                                        {
                                            // No Verify
                                        }
                                        try
                                        {
                                            // try without verify, does not work for all decoders.
                                            await this.CommandStation.DccConfigurationVariableProgModeWrite(1021, this.SusiCv.Bank);
                                        }
                                        catch (Exception)
                                        {
                                            // No Verify
                                        }
                                        lastCV1021 = this.SusiCv.Bank;
                                        await Task.Delay(250);
                                    }
                                }

                                // Programming-track write of the SUSI CV by its full Index.
                                // Success also sets hasWriteDigitalProgOk.
                                var response = await this.CommandStation.DccConfigurationVariableProgModeWrite(this.SusiCv.Index, this.SusiCv.Value.GetValueOrDefault());
                                this.CommandStation.hasWriteDigitalProgOk = true; // we know that it worked now.

                                this.SusiCv.SetValueFromRead(response.Value);
                                TaskCompletionValue.SetResult(response.Value);
                                TaskCompletionCode.SetResult(true);
                                this.OnCompleted(new System.EventArgs());
                                return true;
                            }
                            catch (DrateViaProgrammerException exc)
                            {
                                // just fail silently, retry.
                                await Task.Delay(300);
                            }
                        }
                        if (errorCounter == 5)
                        {
                            // reset track power.
                            this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                            await Task.Delay(500);
                            this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram;
                            await Task.Delay(300);

                            while (errorCounter < 8)
                            {
                                errorCounter++;

                                try
                                {
                                    if (lastCV1021 != this.SusiCv.Bank)
                                    {
                                        if (!await this.CommandStation.DccConfigurationVariableProgModeVerify(1021, this.SusiCv.Bank))
                                        {

                                            // programming write.

                                            // normally used for loading a new sound project, but the working verify must be applied first.
                                            try
                                            {
                                                // try without verify, does not work for all decoders.
                                                await this.CommandStation.DccConfigurationVariableProgModeWrite(1021, this.SusiCv.Bank);
                                            }
                                            catch (Exception)
                                            {
                                                // No Verify
                                            }
                                            try
                                            {
                                                // try without verify, does not work for all decoders.
                                                await this.CommandStation.DccConfigurationVariableProgModeWrite(1021, this.SusiCv.Bank);
                                            }
                                            catch (Exception)
                                            {
                                                // No Verify
                                            }
                                            lastCV1021 = this.SusiCv.Bank;
                                            await Task.Delay(250);
                                        }
                                    }

                                    var response = await this.CommandStation.DccConfigurationVariableProgModeWrite(this.SusiCv.Index, this.SusiCv.Value.GetValueOrDefault());

                                    this.SusiCv.SetValueFromRead(response.Value);
                                    TaskCompletionValue.SetResult(response.Value);
                                    TaskCompletionCode.SetResult(true);
                                    this.OnCompleted(new System.EventArgs());
                                    return true;
                                }
                                catch (DrateViaProgrammerException exc)
                                {
                                    // just fail silently, retry.
                                    await Task.Delay(300);
                                }
                            }
                        }

                        // Reached when the programming-track passes are used up. The method then
                        // falls through to the final return false.
                        TaskCompletionValue.SetResult(null);
                        TaskCompletionCode.SetResult(false);
                        this.OnCompleted(new System.EventArgs());
                    }
                }
                else
                {
                    // this is a susi audio amplifier
                    if (this.CommandStation.Mode != eDrateViaProgrammerPowerMode.SusiConfigurationVariable || this.CommandStation.SusiDevice != susiDevice.Value)
                    {
                        // The station is switched only when it is not already in SUSI
                        // configuration mode for this device. Power goes to Idle, then the device
                        // is chosen, then Mode is set last, with pauses of 500 ms and 300 ms
                        // between the steps.
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                        await Task.Delay(500);
                        this.CommandStation.SusiDevice = susiDevice.Value;
                        await Task.Delay(300);
                        this.CommandStation.Mode = eDrateViaProgrammerPowerMode.SusiConfigurationVariable;
                    }

                    errorCounter = 0;
                    while (errorCounter < 4)
                    {
                        errorCounter++;

                        // Amplifier banks are selected through SUSI CV 124 but tracked in the
                        // shared lastCV1021 cache, so the cache reflects whichever SUSI route ran
                        // last.
                        if (lastCV1021 != this.SusiCv.Bank)
                        {
                            // The bank is verified first. On a mismatch it is written twice, each
                            // write ignoring DrateViaProgrammerException, and only then cached.
                            if (!await this.CommandStation.SusiConfigurationVariableVerify(124, this.SusiCv.Bank))
                            {
                                // normally used for loading a new sound project, but the working verify must be applied first.
                                try
                                {
                                    // try without verify, does not work for all decoders.
                                    await this.CommandStation.SusiConfigurationVariableWrite(124, this.SusiCv.Bank);
                                }
                                catch (DrateViaProgrammerException)
                                {
                                    // No Verify
                                }
                                try
                                {
                                    // try without verify, does not work for all decoders.
                                    await this.CommandStation.SusiConfigurationVariableWrite(124, this.SusiCv.Bank);
                                }
                                catch (DrateViaProgrammerException)
                                {
                                    // No Verify
                                }
                                lastCV1021 = this.SusiCv.Bank;
                                await Task.Delay(250);
                            }
                        }
                        try
                        {
                            // susi commands don't need the offset, while "normal" CV write/read always addes the 897, it has to be removed for SUSI usage.
                            var response = await this.CommandStation.SusiConfigurationVariableWrite((byte)(this.SusiCv.Index - 897), this.SusiCv.Value.GetValueOrDefault());
                            // A 100 ms pause follows each successful SUSI write before the result
                            // is published.
                            await Task.Delay(100);
                            this.SusiCv.SetValueFromRead(response.Value);
                            this.TaskCompletionValue.SetResult(response.Value);
                            this.TaskCompletionCode.SetResult(true);
                            this.OnCompleted(new System.EventArgs());
                            return true;
                        }
                        catch (DrateViaProgrammerException exc)
                        {
                            // just fail silently, retry.
                            await Task.Delay(300);
                        }
                    }
                    // All four amplifier passes failed. Null and false are reported, and the
                    // method returns false below.
                    TaskCompletionValue.SetResult(null);
                    TaskCompletionCode.SetResult(false);
                    this.OnCompleted(new System.EventArgs());
                }
                return false;
            }

            /// <summary>
            /// Reads Cv from the decoder, on the programming track for decoders without RailCom and
            /// by PoM otherwise. XPoM-capable decoders in PoM mode read a block of four CVs; other
            /// reads of CVs above 256 select page and bank through CV31 and CV32 first. Only
            /// DrateViaProgrammerException leads to another pass, after 300 ms.
            /// </summary>
            public async Task<bool> ReadCV()
            {
                if (this.Car.Decoder.IsSupportingRailcom == false)
                {
                    // The mode is tested with a bitwise AND, so a current PowerMode that shares a
                    // bit with PomProgram is kept. Otherwise power is cycled through Idle with
                    // pauses of 500 ms and 300 ms.
                    if ((this.CommandStation.PowerMode & (byte)eDrateViaProgrammerPowerMode.PomProgram) == 0)
                    {
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                        await Task.Delay(500);
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram;
                        await Task.Delay(300);
                    }
                }
                else
                {
                    // Uses the same bitwise test against PomMain for RailCom decoders.
                    if ((this.CommandStation.PowerMode & (byte)eDrateViaProgrammerPowerMode.PomMain) == 0)
                    {
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                        await Task.Delay(500);
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomMain;
                        await Task.Delay(300);
                    }
                }

                var errorCounter = 0;
                // Limits the power cycle to once per call. For example: passes 1 and 2 fail; pass
                // 3 cycles power and steps the counter back to 2 before reading; the counter then
                // reaches 3 and 4 with further reads. That makes up to five reads in total.
                bool hasPowerCycled = false;
                while (errorCounter < 4)
                {
                    errorCounter++;

                    // The cycle applies only on the programming track, and only after a
                    // programming read has succeeded once, as recorded in hasReadDigitalProgOk.
                    if (errorCounter == 3 && this.CommandStation.hasReadDigitalProgOk && this.CommandStation.PowerMode == (byte)eDrateViaProgrammerPowerMode.PomProgram && !hasPowerCycled)
                    {
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                        await Task.Delay(1500);
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram;
                        await Task.Delay(1500);
                        errorCounter--;
                        hasPowerCycled = true;
                    }

                    try
                    {
                        if (this.Cv.Index > 256)
                        {
                            // write page
                            // write bank
                            // write cv.
                            if (this.CommandStation.PowerMode == (byte)eDrateViaProgrammerPowerMode.PomMain)
                            {
                                // XPoM decoders skip CV31 and CV32 here, because the XPoM read
                                // below carries page and bank itself.
                                if (!this.Cv.Decoder.IsSupportingXPom)
                                {
                                    // instead of spamming all the time, only write if needed.
                                    if (lastCV31 != this.Cv.Page || lastCV32 != this.Cv.Bank)
                                    {
                                        await this.CommandStation.DccConfigurationVariablePomModeWrite(this.Car.Decoder.Address, 31, this.Cv.Page);
                                        await this.CommandStation.DccConfigurationVariablePomModeWrite(this.Car.Decoder.Address, 32, this.Cv.Bank);
                                        await Task.Delay(250);
                                        lastCV31 = this.Cv.Page;
                                        lastCV32 = this.Cv.Bank;
                                    }
                                }
                            }
                            else
                            {
                                // only write new CV31, if not already correct.
                                if (lastCV31 != this.Cv.Page)
                                {
                                    // Selector handling matches WriteCV: verify first, write only
                                    // on a mismatch, and update the cache only after a write.
                                    if (!await this.CommandStation.DccConfigurationVariableProgModeVerify(31, this.Cv.Page))
                                    {
                                        await this.CommandStation.DccConfigurationVariableProgModeWrite(31, this.Cv.Page);
                                        await Task.Delay(250);
                                        lastCV31 = this.Cv.Page;
                                    }
                                }

                                // only write new CV32, if not already correct.
                                if (lastCV32 != this.Cv.Bank)
                                {
                                    if (!await this.CommandStation.DccConfigurationVariableProgModeVerify(32, this.Cv.Bank))
                                    {
                                        await this.CommandStation.DccConfigurationVariableProgModeWrite(32, this.Cv.Bank);
                                        await Task.Delay(250);
                                        lastCV32 = this.Cv.Bank;
                                    }
                                }
                            }
                        }

                        // read cv.
                        if (this.CommandStation.PowerMode == (byte)eDrateViaProgrammerPowerMode.PomMain)
                        {
                            if (this.Cv.Decoder.IsSupportingXPom)
                            {
                                // those decoders support real xpom.
                                KeyValuePair<byte, byte[]> xpomResponse;
                                // XPoM returns four consecutive CVs starting at a multiple of
                                // four. For Index 10, (10 - 1) / 4 = 2.25 floors to 2, giving
                                // offset 8, which is the block holding CVs 9 to 12.
                                if (this.Cv.Index < 257)
                                {
                                    xpomResponse = await this.CommandStation.DccConfigurationVariableXPomModeRead(this.Car.Decoder.Address, 0, 0, (byte)(Math.Floor((this.Cv.Index - 1) / 4d) * 4d));
                                }
                                else
                                {
                                    // CVs above 256 count from 257 within their page and bank.
                                    // Index 300 gives (300 - 257) / 4 = 10.75, floored to 10, for
                                    // an offset of 40.
                                    xpomResponse = await this.CommandStation.DccConfigurationVariableXPomModeRead(this.Car.Decoder.Address, this.Cv.Page, this.Cv.Bank, (byte)(Math.Floor((this.Cv.Index - 257) / 4d) * 4d));
                                }

                                // Default values are fetched only for this decoder type on
                                // programmer firmware above 0.69.0.0. Any exception in that lookup
                                // is ignored, so the normal read still completes.
                                if (this.Cv.Decoder is DrateViaDecoderXP5_1 && (this.Cv.Decoder.Car.CommandStation as DrateViaProgrammer).Firmware.Programmer > new Version(0, 69, 0, 0))
                                {
                                    try
                                    {
                                        // Maps the CV's page and bank to the bank number used for
                                        // the default read on page 0xE0. Combinations not listed
                                        // leave defaults null, and no default read is made.
                                        byte? defaults = null;
                                        if (this.Cv.Index < 257)
                                        {
                                            // main cv.
                                            defaults = 0;
                                        }
                                        else if (this.Cv.Page == 1 && this.Cv.Bank == 0)
                                        {
                                            // second configuration.
                                            defaults = 2;
                                        }
                                        else if (this.Cv.Page == 1 && this.Cv.Bank == 1)
                                        {
                                            // third configuration.
                                            defaults = 3;
                                        }
                                        else if (this.Cv.Page == 255 && this.Cv.Bank == 8)
                                        {
                                            // speed table.
                                            defaults = 4;
                                        }
                                        else if (this.Cv.Page == 16 && this.Cv.Bank == 0)
                                        {
                                            // susi.
                                            defaults = 5;
                                        }
                                        else if (this.Cv.Page == 17 && this.Cv.Bank == 0)
                                        {
                                            // audio mapping - susi.
                                            defaults = 6;
                                        }
                                        else if (this.Cv.Page == 17 && this.Cv.Bank == 1)
                                        {
                                            // audio mapping - loksound.
                                            defaults = 7;
                                        }
                                        else if (this.Cv.Page == 18 && this.Cv.Bank == 0)
                                        {
                                            // effect
                                            defaults = 8;
                                        }
                                        else if (this.Cv.Page == 19 && this.Cv.Bank == 0)
                                        {
                                            // NMRA F Mapping
                                            defaults = 9;
                                        }
                                        else if (this.Cv.Page == 254 && this.Cv.Bank == 0)
                                        {
                                            // BiDi Scratch Pad
                                            defaults = 9;
                                        }

                                        if (defaults != null)
                                        {
                                            KeyValuePair<byte, byte[]> xpomDefaultResponse;
                                            if (this.Cv.Index < 257)
                                            {
                                                // Default reads use page 0xE0 with the same four-CV
                                                // offset as the value read. For CVs up to 256 the
                                                // bank is 0, which is what defaults holds for them.
                                                xpomDefaultResponse = await this.CommandStation.DccConfigurationVariableXPomModeRead(this.Car.Decoder.Address, 0xE0, 0, (byte)(Math.Floor((this.Cv.Index - 1) / 4d) * 4d));
                                            }
                                            else
                                            {
                                                xpomDefaultResponse = await this.CommandStation.DccConfigurationVariableXPomModeRead(this.Car.Decoder.Address, 0xE0, defaults.Value, (byte)(Math.Floor((this.Cv.Index - 257) / 4d) * 4d));
                                            }

                                            // An answer of four zero bytes is treated as having no
                                            // defaults. SetDefaultValueFromXRead is called only
                                            // when at least one of the four bytes is non-zero, and
                                            // the response has to hold at least four bytes.
                                            if (xpomDefaultResponse.Value[0] != 0 || xpomDefaultResponse.Value[1] != 0 || xpomDefaultResponse.Value[2] != 0 || xpomDefaultResponse.Value[3] != 0)
                                            {
                                                this.Cv.SetDefaultValueFromXRead(xpomDefaultResponse.Value);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // doesn't matter.
                                    }
                                }

                                // The whole block updates Cv, and the completion value picks this
                                // CV's byte at (Index - 1) % 4. Index 10 gives 1, the second byte.
                                // For Index 300, 299 % 4 = 3 matches the offset computed above,
                                // because 256 is a multiple of four.
                                this.Cv.SetValueFromXRead(xpomResponse.Value, true);
                                TaskCompletionValue.SetResult(xpomResponse.Value[(this.Cv.Index - 1) % 4]);
                                TaskCompletionCode.SetResult(true);
                                this.OnCompleted(new System.EventArgs());
                                return true;
                            }
                            else
                            {
                                // Plain PoM read of the full Index. For CVs above 256 it depends
                                // on the CV31/CV32 selection made above.
                                var readResponse = await this.CommandStation.DccConfigurationVariablePomModeRead(this.Car.Decoder.Address, this.Cv.Index);

                                this.Cv.SetValueFromRead(readResponse.Value, true);
                                TaskCompletionValue.SetResult(readResponse.Value);
                                TaskCompletionCode.SetResult(true);
                                this.OnCompleted(new System.EventArgs());
                                return true;
                            }
                        }
                        else
                        {
                            // Programming-track read. Success sets hasReadDigitalProgOk, which
                            // allows the third-pass power cycle in later reads.
                            var response = await this.CommandStation.DccConfigurationVariableProgModeRead(this.Cv.Index);

                            this.CommandStation.hasReadDigitalProgOk = true;

                            this.Cv.SetValueFromRead(response.Value, true);
                            TaskCompletionValue.SetResult(response.Value);
                            TaskCompletionCode.SetResult(true);
                            this.OnCompleted(new System.EventArgs());
                            return true;
                        }
                    }
                    catch (DrateViaProgrammerException exc)
                    {
                        // Any station error, including one from the selector writes, waits 300 ms
                        // and starts the next pass, so the selectors are retried together with the
                        // read.
                        await Task.Delay(300);
                        continue;
                    }
                }

                // Every pass failed, so null and false are published.
                TaskCompletionValue.SetResult(null);
                TaskCompletionCode.SetResult(false);
                this.OnCompleted(new System.EventArgs());
                return false;
            }

            /// <summary>
            /// Reads SusiCv by PoM when there is no SUSI module and the decoder supports SUSI over
            /// PoM, or through SUSI configuration mode when the car has a SUSI module. With no
            /// module and no PoM support, it reports failure at the end. The returned value is
            /// stored into SusiCv and published.
            /// </summary>
            public async Task<bool> ReadSusiCV()
            {
                eDrateViaProgrammerSusiPowerDevice? susiDevice = null;
                if (this.Car.SusiModul != null)
                {
                    susiDevice = this.Car.SusiModul.SusiDevice;
                }

                var errorCounter = 0;
                if (susiDevice == null)
                {
                    // pom/railcom CV read.
                    if (this.Car.Decoder.IsSupportingSusiOverPom)
                    {
                        // PoM reads need PomMain, so the station is moved there through Idle when
                        // needed.
                        if (this.CommandStation.PowerMode != (byte)eDrateViaProgrammerPowerMode.PomMain)
                        {
                            this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                            await Task.Delay(100);
                            this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomMain;
                            await Task.Delay(300);
                        }

                        errorCounter = 0;
                        while (errorCounter < 4)
                        {
                            errorCounter++;

                            if (errorCounter == 3 && this.CommandStation.hasWriteDigitalProgOk)
                            {
                                this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                                await Task.Delay(1500);
                                this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomMain;
                                await Task.Delay(1500);
                                errorCounter--;
                            }

                            try
                            {
                                // Bank selection works as in the PoM write: CV1021 is written
                                // without a verify, errors are ignored, and the cache is updated
                                // either way.
                                if (lastCV1021 != this.SusiCv.Bank)
                                {
                                    // normally used for loading a new sound project, but the working verify must be applied first.
                                    try
                                    {
                                        // try without verify, does not work for all decoders.
                                        await this.CommandStation.DccConfigurationVariablePomModeWrite(this.Car.Decoder.Address, 1021, this.SusiCv.Bank);
                                    }
                                    catch (Exception)
                                    {
                                        // No Verify
                                    }
                                    lastCV1021 = this.SusiCv.Bank;
                                    await Task.Delay(250);
                                }

                                // PoM read of the full SusiCv.Index from the car's decoder
                                // address.
                                var response = await this.CommandStation.DccConfigurationVariablePomModeRead(this.Car.Decoder.Address, this.SusiCv.Index);

                                this.SusiCv.SetValueFromRead(response.Value);
                                TaskCompletionValue.SetResult(response.Value);
                                TaskCompletionCode.SetResult(true);
                                this.OnCompleted(new System.EventArgs());
                                return true;
                            }
                            catch (DrateViaProgrammerException exc)
                            {
                                // just fail silently, retry.
                                await Task.Delay(300);
                            }
                            // After a thrown read, the attempt ends here. SusiCv becomes 0, and
                            // callers receive 0 and false.
                            this.SusiCv.SetValueFromRead(0);
                            TaskCompletionValue.SetResult(0);
                            TaskCompletionCode.SetResult(false);
                            this.OnCompleted(new System.EventArgs());
                            return false;

                        }
                    }
                }
                else
                {
                    // this is a susi audio amplifier
                    if (this.CommandStation.Mode != eDrateViaProgrammerPowerMode.SusiConfigurationVariable || this.CommandStation.SusiDevice != susiDevice.Value)
                    {
                        // Switches into SUSI configuration mode in the same order as the write:
                        // Idle, then the device, then Mode.
                        this.CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                        await Task.Delay(500);
                        this.CommandStation.SusiDevice = susiDevice.Value;
                        await Task.Delay(300);
                        this.CommandStation.Mode = eDrateViaProgrammerPowerMode.SusiConfigurationVariable;
                    }

                    errorCounter = 0;
                    while (errorCounter < 4)
                    {
                        errorCounter++;

                        // Bank selection through SUSI CV 124 shares the lastCV1021 cache with the
                        // other SUSI routes.
                        if (lastCV1021 != this.SusiCv.Bank)
                        {
                            if (!await this.CommandStation.SusiConfigurationVariableVerify(124, this.SusiCv.Bank))
                            {
                                // normally used for loading a new sound project, but the working verify must be applied first.
                                try
                                {
                                    // try without verify, does not work for all decoders.
                                    await this.CommandStation.SusiConfigurationVariableWrite(124, this.SusiCv.Bank);
                                }
                                catch (DrateViaProgrammerException)
                                {
                                    // No Verify
                                }
                                try
                                {
                                    // try without verify, does not work for all decoders.
                                    await this.CommandStation.SusiConfigurationVariableWrite(124, this.SusiCv.Bank);
                                }
                                catch (DrateViaProgrammerException)
                                {
                                    // No Verify
                                }
                                lastCV1021 = this.SusiCv.Bank;
                                await Task.Delay(250);
                            }
                        }
                        try
                        {
                            // susi commands don't need the offset, while "normal" CV write/read always addes the 897, it has to be removed for SUSI usage.
                            var response = await this.CommandStation.SusiConfigurationVariableRead((byte)(this.SusiCv.Index - 897));
                            await Task.Delay(100);

                            this.SusiCv.SetValueFromRead(response.Value);
                            this.TaskCompletionValue.SetResult(response.Value);
                            this.TaskCompletionCode.SetResult(true);
                            this.OnCompleted(new System.EventArgs());
                            return true;
                        }
                        catch (DrateViaProgrammerException exc)
                        {
                            // just fail silently, retry.
                            await Task.Delay(300);
                        }
                    }
                    // All four amplifier passes failed; null and false are published.
                    TaskCompletionValue.SetResult(null);
                    TaskCompletionCode.SetResult(false);
                    this.OnCompleted(new System.EventArgs());
                    return false;
                }
                // Reached when there is no SUSI module and the decoder does not support SUSI over
                // PoM: there is no route for the read, so callers get null and false.
                TaskCompletionValue.SetResult(null);
                TaskCompletionCode.SetResult(false);
                this.OnCompleted(new System.EventArgs());
                return false;
            }
        }
    }
}
