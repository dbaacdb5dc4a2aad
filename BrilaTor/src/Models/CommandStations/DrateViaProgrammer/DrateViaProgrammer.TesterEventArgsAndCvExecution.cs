/*
 * Turns raw device buffers into event-argument objects and reads one SUSI configuration variable
 * through whichever route the car's hardware offers. The auxiliaries arguments split a 60-byte
 * buffer into ten interval, PWM and frequency values, and the voltage/current arguments read two
 * big-endian words. ExecuteCvAsync picks POM on the main track, the programming track or a SUSI
 * module. On each route it first makes sure the needed power mode is on, then selects the SUSI
 * bank, then reads or verifies the CV with retries. Success and exhausted retries both complete
 * TaskCompletionValue and TaskCompletionCode and raise OnCompleted, and all three routes share the
 * lastCV1021 bank cache.
 */
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public partial class DrateViaProgrammer : iCommandStation
    {
        #region System.EventArgs

        /// <summary>
        /// Carries the settings of ten auxiliaries decoded from one tester notification, indexed 0
        /// to 9 in each of the three arrays.
        /// </summary>
        public class DrateViaTesterAuxiliariesChangedArgs : System.EventArgs
        {
            public ushort[] AuxiliaryIntervals { get; private set; }
            public ushort[] AuxiliaryPWMs { get; private set; }
            public ushort[] AuxiliaryFrequencies { get; private set; }

            /// <summary>
            /// The buffer must hold at least 60 bytes, since the highest index read is 59; a
            /// shorter array throws IndexOutOfRangeException.
            /// </summary>
            public DrateViaTesterAuxiliariesChangedArgs(byte[] data)
            {
                // Auxiliary k occupies four bytes starting at 4k: interval low and high byte, then
                // PWM low and high byte. For example data[0]=0x34 and data[1]=0x12 give interval
                // 0x1234 = 4660.
                this.AuxiliaryIntervals = new ushort[]
                {
                    (ushort)((data[1] << 8) + data[0]),
                    (ushort)((data[5] << 8) + data[4]),
                    (ushort)((data[9] << 8) + data[8]),
                    (ushort)((data[13] << 8) + data[12]),
                    (ushort)((data[17] << 8) + data[16]),
                    (ushort)((data[21] << 8) + data[20]),
                    (ushort)((data[25] << 8) + data[24]),
                    (ushort)((data[29] << 8) + data[28]),
                    (ushort)((data[33] << 8) + data[32]),
                    (ushort)((data[37] << 8) + data[36])
                };
                // PWM values come from bytes 4k+2 (low) and 4k+3 (high), so auxiliary 1 uses
                // data[6] and data[7].
                this.AuxiliaryPWMs = new ushort[]
                {
                    (ushort)((data[3] << 8) + data[2]),
                    (ushort)((data[7] << 8) + data[6]),
                    (ushort)((data[11] << 8) + data[10]),
                    (ushort)((data[15] << 8) + data[14]),
                    (ushort)((data[19] << 8) + data[18]),
                    (ushort)((data[23] << 8) + data[22]),
                    (ushort)((data[27] << 8) + data[26]),
                    (ushort)((data[31] << 8) + data[30]),
                    (ushort)((data[35] << 8) + data[34]),
                    (ushort)((data[39] << 8) + data[38])
                };
                // Frequencies follow as a packed block of ten little-endian pairs from byte 40, so
                // auxiliary 9 uses data[58] as low byte and data[59] as high byte.
                this.AuxiliaryFrequencies = new ushort[]
                {
                    (ushort)((data[41] << 8) + data[40]),
                    (ushort)((data[43] << 8) + data[42]),
                    (ushort)((data[45] << 8) + data[44]),
                    (ushort)((data[47] << 8) + data[46]),
                    (ushort)((data[49] << 8) + data[48]),
                    (ushort)((data[51] << 8) + data[50]),
                    (ushort)((data[53] << 8) + data[52]),
                    (ushort)((data[55] << 8) + data[54]),
                    (ushort)((data[57] << 8) + data[56]),
                    (ushort)((data[59] << 8) + data[58])
                };
            }
        }

        /// <summary>
        /// Unlike the other argument classes here, this one does not derive from System.EventArgs.
        /// </summary>
        public class DrateViaProgrammerTrackVoltageCurrentChangedArgs
        {
            public ushort Voltage { get; }
            public ushort Current { get; }

            public DrateViaProgrammerTrackVoltageCurrentChangedArgs(byte[] data)
            {
                // These words are big-endian, the reverse of the auxiliaries buffer: data {0x01,
                // 0x02, 0x00, 0x10} gives Voltage 258 and Current 16. At least four bytes are
                // required.
                this.Voltage = (ushort)((data[0] << 8) + data[1]);
                this.Current = (ushort)((data[2] << 8) + data[3]);
            }
        }

        public partial class DrateViaTesterAuxiliaryChangedArgs : System.EventArgs
        {
            /// <summary>
            /// The setters are private, so these values can only be assigned from inside the class.
            /// </summary>
            public ushort Interval { get; private set; }
            public ushort PWM { get; private set; }
            public ushort Frequency { get; private set; }
        }

        #endregion

        private partial class ExecuteCvDummy
        {
            /// <summary>
            /// The members take the values 0 to 3 in declaration order.
            /// </summary>
            public enum eExecuteCvCommands
            {
                ReadCv = 0, ReadSusiCv, WriteCv, WriteSusiCv
            }

            /// <summary>
            /// Returns true once the CV value has been obtained, and false after every retry has
            /// failed. Exceptions other than DrateViaProgrammerException leave the method without
            /// completing the results or raising OnCompleted.
            /// </summary>
            private async Task<bool> ExecuteCvAsync()
            {
                // With no SUSI module, the CV is reached through the decoder, either by POM on the
                // main track or on the programming track.
                if(Car.SusiModul == null)
                {
                    if(Car.Decoder.IsSupportingSusiOverPom)
                    {
                        // PowerMode is tested as a bit mask but assigned a single flag, which
                        // replaces any other mode. The 1.5 s wait gives the track time to power up
                        // before commands are sent.
                        if ((CommandStation.PowerMode & (byte)eDrateViaProgrammerPowerMode.PomMain) == 0)
                        {
                            CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomMain;
                            await Task.Delay(1500);
                        }

                        // This loop makes up to four attempts, 300 ms apart, and only a
                        // DrateViaProgrammerException leads to another attempt.
                        for (int retry = 0; retry < 4; retry++)
                        {
                            try
                            {
                                // The bank is written only when the cached bank differs from the
                                // one this CV needs. Any failure of the write itself is swallowed,
                                // and the 250 ms pause separates it from the read.
                                if (lastCV1021 == null || lastCV1021.Value != SusiCv.Bank)
                                {
                                    try
                                    {
                                        await CommandStation.DccConfigurationVariablePomModeWrite(Car.Decoder.Address, 1021, SusiCv.Bank);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    lastCV1021 = SusiCv.Bank;
                                    await Task.Delay(250);
                                }

                                // The CV is read at its full index by POM, addressed to the
                                // decoder's address.
                                var ret = await CommandStation.DccConfigurationVariablePomModeRead(Car.Decoder.Address, SusiCv.Index);
                                SusiCv.SetValueFromRead(ret.Value);
                                TaskCompletionValue.SetResult(ret.Value);
                                TaskCompletionCode.SetResult(true);
                                OnCompleted(new System.EventArgs());

                                return true;
                            }
                            catch (DrateViaProgrammerException)
                            {
                            }

                            await Task.Delay(300);
                        }

                        // All four attempts failed: the value completes as null and the code as
                        // false, and control falls through to return false.
                        TaskCompletionValue.SetResult(null);
                        TaskCompletionCode.SetResult(false);
                        OnCompleted(new System.EventArgs());
                    }
                    else
                    {
                        if ((CommandStation.PowerMode & (byte)eDrateViaProgrammerPowerMode.PomProgram) == 0)
                        {
                            // The assignment switches power to the programming track only, the
                            // same way as the main-track branch above.
                            CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram; // turn on power at programming track
                            await Task.Delay(1500);
                        }

                        // Guards the power cycle so it happens at most once per call.
                        bool hasPowerCycled = false;
                        for (int retry = 0; retry < 4; )
                        {
                            // The counter is incremented first, so the check below sees the
                            // 1-based attempt number.
                            retry++;
                            // The power cycle runs only if an earlier programming-track read
                            // succeeded. Trace: attempts 1 and 2 fail, retry becomes 3, power is
                            // cycled and retry drops back to 2. Attempts then run at retry 2, 3
                            // and 4, making five attempts in total.
                            if (CommandStation.hasReadDigitalProgOk && retry == 3 && !hasPowerCycled)
                            {
                                CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.Idle;
                                await Task.Delay(1500);

                                CommandStation.PowerMode = (byte)eDrateViaProgrammerPowerMode.PomProgram; // turn on power at programming track
                                await Task.Delay(1500);
                                retry--;
                                hasPowerCycled = true;
                            }

                            try
                            {
                                if (lastCV1021 == null || lastCV1021.Value != SusiCv.Bank)
                                {
                                    // Verifying first avoids the write when the decoder already
                                    // holds the bank. The write is sent twice with errors ignored,
                                    // and the cache is updated only on this path.
                                    if (!await CommandStation.DccConfigurationVariableProgModeVerify(1021, SusiCv.Bank))
                                    {
                                        try
                                        {
                                            await CommandStation.DccConfigurationVariableProgModeWrite(1021, SusiCv.Bank);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        try
                                        {
                                            await CommandStation.DccConfigurationVariableProgModeWrite(1021, SusiCv.Bank);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        lastCV1021 = SusiCv.Bank;
                                        await Task.Delay(250);
                                    }
                                }

                                // When the CV verifies as equal to its default, the default
                                // becomes the result with no full read. Otherwise the actual value
                                // is read.
                                if (!await CommandStation.DccConfigurationVariableProgModeVerify(SusiCv.Index, SusiCv.DefaultValue))
                                {
                                    var ret = await CommandStation.DccConfigurationVariableProgModeRead(SusiCv.Index);
                                    // Recording a successful read enables the power-cycle step on
                                    // later calls.
                                    CommandStation.hasReadDigitalProgOk = true;
                                    SusiCv.SetValueFromRead(ret.Value);
                                    TaskCompletionValue.SetResult(ret.Value);
                                    TaskCompletionCode.SetResult(true);
                                    OnCompleted(new System.EventArgs());

                                    return true;
                                }
                                else
                                {
                                    CommandStation.hasReadDigitalProgOk = true;
                                    SusiCv.SetValueFromRead(SusiCv.DefaultValue);
                                    TaskCompletionValue.SetResult(SusiCv.DefaultValue);
                                    TaskCompletionCode.SetResult(true);
                                    OnCompleted(new System.EventArgs());

                                    return true;
                                }
                            }
                            catch (DrateViaProgrammerException)
                            {
                            }

                            await Task.Delay(300);
                        }

                        // Five attempts, including the power-cycled one, have failed.
                        TaskCompletionValue.SetResult(null);
                        TaskCompletionCode.SetResult(false);
                        OnCompleted(new System.EventArgs());
                    }
                }
                else
                {
                    // The power flag depends on which device supplies the SUSI bus: the tester
                    // gets SusiSecondary, any other device gets SusiMain.
                    if (Car.SusiModul.SusiDevice == eDrateViaProgrammerSusiPowerDevice.DrateViaTester)
                    {
                        // This branch tests and sets flags from eCommandStationPowerMode cast to
                        // ushort, whereas the decoder branches use eDrateViaProgrammerPowerMode
                        // cast to byte.
                        if ((CommandStation.PowerMode & (ushort)eCommandStationPowerMode.SusiSecondary) == 0)
                        {
                            CommandStation.PowerMode = (ushort)eCommandStationPowerMode.SusiSecondary; // turn on power at DrateViaTester
                            await Task.Delay(1500);
                        }
                    }
                    else
                    {
                        if ((CommandStation.PowerMode & (ushort)eCommandStationPowerMode.SusiMain) == 0)
                        {
                            CommandStation.PowerMode = (ushort)eCommandStationPowerMode.SusiMain; // turn on power at SusiModul
                            await Task.Delay(1500);
                        }
                    }

                    for (int retry = 0; retry < 4; retry++)
                    {
                        try
                        {
                            // Over SUSI the bank goes to CV 124 rather than 1021, but the same
                            // lastCV1021 cache decides whether to write it. The longer 2.5 s pause
                            // follows the double write.
                            if (lastCV1021 == null || lastCV1021.Value != SusiCv.Bank)
                            {
                                try
                                {
                                    await CommandStation.SusiConfigurationVariableWrite(124, SusiCv.Bank);
                                }
                                catch (DrateViaProgrammerException)
                                {
                                }
                                try
                                {
                                    await CommandStation.SusiConfigurationVariableWrite(124, SusiCv.Bank);
                                }
                                catch (DrateViaProgrammerException)
                                {
                                }
                                lastCV1021 = SusiCv.Bank;
                                await Task.Delay(2500);
                            }

                            // The full index is shifted down by 897 and cast to byte, so Index 900
                            // addresses SUSI CV 3. An index outside 897 to 1152 wraps around in
                            // the cast.
                            if (!await CommandStation.SusiConfigurationVariableVerify((byte)(SusiCv.Index - 897), SusiCv.DefaultValue))
                            {
                                var ret = await CommandStation.SusiConfigurationVariableRead((byte)(SusiCv.Index - 897));
                                SusiCv.SetValueFromRead(ret.Value);
                                TaskCompletionValue.SetResult(ret.Value);
                                TaskCompletionCode.SetResult(true);
                                OnCompleted(new System.EventArgs());

                                return true;
                            }
                            else
                            {
                                SusiCv.SetValueFromRead(SusiCv.DefaultValue);
                                TaskCompletionValue.SetResult(SusiCv.DefaultValue);
                                TaskCompletionCode.SetResult(true);
                                OnCompleted(new System.EventArgs());

                                return true;
                            }
                        }
                        catch (DrateViaProgrammerException)
                        {
                        }

                        await Task.Delay(300);
                    }

                    // All four SUSI attempts failed, so the results are completed as a failure.
                    TaskCompletionValue.SetResult(null);
                    TaskCompletionCode.SetResult(false);
                    OnCompleted(new System.EventArgs());
                }

                // Reached only after one of the three retry loops has run out of attempts.
                return false;
            }
        }
    }
}
