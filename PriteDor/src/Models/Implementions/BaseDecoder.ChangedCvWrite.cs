/*
 * Writes the decoder's changed configuration variables through the command station, either as
 * main-track writes to the decoder's address or as programming-track writes. The list of changes
 * is read once and scanned to pick the mode, then written in order. Paging writes to CV31/CV32, or
 * to CV1021 for variables above 896 on the programming track, are sent only when a key's page bits
 * differ from those last sent. Each variable gets up to four attempts, and the result is left in
 * response while the shared token is canceled.
 */
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace PriteDor.Models.Implementions
{
    public abstract partial class BaseDecoder : INotifyPropertyChanged, IProject, IDecoder, IProjectInformation, IDecoderDetail, IDirectCurrent, IDcc, ISelectrix, IMfx, IMM, IEngineBase, IFunctionKeys, IFunctionMappings, IConnectors, IPrint, IFirmware, IConfigurationVariables
    {

        #region Warteschlange

        /// <summary>
        /// Outcome of the last queued write and the token that ends the wait for it.
        /// </summary>
        private bool response;
        private System.Threading.CancellationTokenSource cancellationTokenSource = new System.Threading.CancellationTokenSource();

        /// <summary>
        /// Decoders that hold a storage image of their CVs set it back to the defaults; the base
        /// decoder holds none and reports false.
        /// </summary>
        protected virtual Task<bool> ResetConfigurationVariableStorageToDefault()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Decoders that can be tested for a short circuit on the programming track run the test;
        /// the base decoder offers none and reports false.
        /// </summary>
        public virtual Task<bool> ProgrammingTrackShortCircuitTestAsync(uint testWaitTime)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// The outcome is not returned but left in response, and the token is canceled before the
        /// method ends, so a caller waiting on the token reads response afterwards.
        /// </summary>
        private async Task
    WriteChangedConfigurationVariables()
        {
            // Key layout as read below: bits 0–15 hold the CV number, bits 47–54 the CV31 value,
            // bits 39–46 the CV32 value and bits 23–30 the CV1021 index; e.g. (1UL << 47) | (2UL
            // << 39) | 300 writes 1 to CV31, 2 to CV32, then CV 300.
            List<KeyValuePair<ulong, byte>> changedVariables = new List<KeyValuePair<ulong, byte>>
            (DecoderInternal.GetConfigurationVariablesWithChange());

            // Main-track writes start as an option only for decoders with RailCom support, and the
            // scan below can still turn them off.
            bool isPomConform = DecoderInternal.IsSupportingRailcom;

            // Last page and index sent, shared across variables so a run on one page writes it
            // once; starting at zero, a first variable with all-zero page bits sends no paging
            // write.
            byte cvMsbOld = 0, cvLsbOld = 0, cvIdx = 0;


            foreach (KeyValuePair<ulong, byte> dataRow in changedVariables)
            {

                ushort variableNumber = (ushort)(dataRow.Key & 0xFFFF);

                // A single changed CV1, CV17, CV18 or CV29 moves the whole batch to the
                // programming track, since nothing sets the flag back to true.
                switch (variableNumber)
                {
                    case 1:
                    case 17:
                    case 18:
                    case 29:
                        isPomConform = false;
                        break;
                }

                // Variables from 897 upward also force the programming track, where they are
                // reached through CV1021.
                if (variableNumber > 896)
                {
                    isPomConform = false;
                }
            }

            // True unless a variable fails all its attempts below; that false is kept to the end.
            response = true;
            if (isPomConform)
            {
                foreach (KeyValuePair<ulong, byte> dataRow in changedVariables)
                {


                    ushort variableNumber = (ushort)(dataRow.Key & 0xFFFF);
                    byte cvMsb = (byte)((dataRow.Key >> 47) & 0xFF),
                     cvLsb = (byte)((dataRow.Key >> 39) & 0xFF);
                    // errorDelay counts attempts and error marks whether the latest one threw;
                    // after four failures the loop ends with error still 1.
                    int errorDelay = 0, error = 0;


                    while (errorDelay < 4)
                    {
                        errorDelay++;
                        error = 0;

                        try
                        {

                            if (cvMsbOld != cvMsb || cvLsbOld != cvLsb)
                            {


                                cvMsbOld = cvMsb;
                                cvLsbOld = cvLsb;
                                await
                                (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                                     .DccConfigurationVariablePomModeWrite(DecoderInternal.Address, 31, cvMsbOld)
                                     ;
                                await
                                    (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                                        .DccConfigurationVariablePomModeWrite(DecoderInternal.Address, 32, cvLsbOld)
                                        ;

                            }


                            await
                             (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                                   .DccConfigurationVariablePomModeWrite(DecoderInternal.Address, variableNumber, dataRow.Value)
                                   ;
                            break;


                        }
                        catch (Exception)
                        {
                            error = 1;
                        }



                        if (error == 1)
                        {
                            // Every failed attempt waits 300 ms, the fourth included, so a
                            // variable that never succeeds holds the batch about 1.2 s plus call
                            // time.
                            await Task.Delay(300);
                        }



                    }

                    if (error == 1)
                    {

                        // A failure marks the whole run false and cancels the token early, yet the
                        // remaining variables are still written.
                        response = false;
                        cancellationTokenSource.Cancel();
                    }


                }

            }
            else
            {


                foreach (KeyValuePair<ulong, byte> dataRow in changedVariables)
                {


                    ushort variableNumber = (ushort)(dataRow.Key & 0xFFFF);
                    byte cvMsb = (byte)((dataRow.Key >> 47) & 0xFF),
                     cvLsb = (byte)((dataRow.Key >> 39) & 0xFF),
                     index = (byte)((dataRow.Key >> 23) & 0xFF);
                    int errorDelay = 0, error = 0;
                    while (errorDelay < 4)
                    {
                        errorDelay++;
                        error = 0;

                        try
                        {




                            // Variables up to 896 use CV31/CV32 paging as on the main track;
                            // higher ones select their index through CV1021 instead.
                            if (variableNumber < 897)
                            {



                                if (cvMsbOld != cvMsb || cvLsbOld != cvLsb)
                                {


                                    cvMsbOld = cvMsb;
                                    cvLsbOld = cvLsb;
                                    await
                                    (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                                         .DccConfigurationVariableProgModeWrite(31, cvMsbOld)
                                         ;
                                    await
                                        (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                                            .DccConfigurationVariableProgModeWrite(32, cvLsbOld)
                                            ;

                                }

                                await
                                (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                                     .DccConfigurationVariableProgModeWrite(variableNumber, dataRow.Value)
                                     ;

                                break;
                            }
                            else
                            {
                                // CV1021 is written only when the index changes; e.g. CV 900 and
                                // CV 901 both with index 5 give one write of 5 to CV1021, then two
                                // data writes.
                                if (cvIdx != index)
                                {
                                    cvIdx = index;
                                    await
                                      (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                                           .DccConfigurationVariableProgModeWrite(1021, cvIdx)
                                                 ;

                                }

                                await
                                (DecoderInternal.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                                     .DccConfigurationVariableProgModeWrite(variableNumber, dataRow.Value)
                                     ;
                                break;


                            }


                        }
                        catch (Exception)
                        {
                            error = 1;
                        }



                        if (error == 1)
                        {
                            await Task.Delay(300);
                        }

                    }

                    if (error == 1)
                    {

                        response = false;
                        cancellationTokenSource.Cancel();
                    }


                }

            }
            // Reached on every path, success included, so cancellation only signals the run has
            // ended; after a failure this second Cancel has no further effect.
            cancellationTokenSource.Cancel();

        }


        #endregion
    }
}
