/*
 * Writes a project's loco-processor configuration variables to a decoder through the command
 * station. The work runs on a background task, and its outcome reaches the awaiting caller through
 * a TaskCompletionSource. The task first checks for a loco processor. It then repeatedly powers
 * the track, writes 0 to CV 1021 and reads CV 980 until it reads 162, or until the user chooses to
 * go on without it. It then walks the variable list, rewriting CV 1021 whenever the page changes
 * and writing only CVs 980 to 1019, while the shared HUD arguments are updated on the main thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Models;
using BrilaTor.Translation;
using PriteDor.Models.Implementions;
using Xamarin.Forms;

namespace PriteDor.ViewModels.CommandStation
{
    public partial class WriteProjectToDecoderViewModel : BaseViewModel
    {
        /// <summary>
        /// Returns true when there is no loco processor or the user goes on without it, and false
        /// if the background task faults. Otherwise it returns whether every in-range write
        /// succeeded.
        /// </summary>
        public override async Task<bool> Start()
        {
            // These HUD arguments are the same object later passed to App.OnShowHud, so message
            // and progress changes stay visible after the HUD is hidden and shown again.
            var (hudEventArgs, drateViaProgrammer) = App.CurrentInterface;
            var response = new TaskCompletionSource<bool>();

            // The task is discarded, so its outcome reaches the caller only through response; each
            // exit path sets it, and the fault continuation covers exceptions that escape.
            _ = Task.Run(async () =>
            {
                if (
                    Project is ProjectFile projectFile &&
                    projectFile.DecoderInternal is BaseDecoder baseDecoder &&
                    baseDecoder.LocoProcessor.HasLocoProcessor)
                {

                    Device.BeginInvokeOnMainThread(() => hudEventArgs.Message = Translation.GetTranslation("process.discoverDecoder"));
                    await Task.Delay(300);

                    bool decoderFound = false;
                    ulong? value;

                    // Discovery repeats until 162 is read; the only other way out is the return
                    // taken when the user declines to retry.
                    do
                    {
                        value = null;
                        var retryCounter = 0;

                        // Decoders supporting SUSI over POM are reached on the main track with POM
                        // accesses, the others on the programming track; the same choice is
                        // repeated before every access below.
                        if ((projectFile.DecoderInternal as BaseDecoder).Decoder.IsSupportingSusiOverPom)
                        {
                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalMain;
                        }
                        else
                        {
                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.TrackDigitalProg;
                        }
                        await Task.Delay(300);

                        // Up to four attempts. A write failure is ignored and only a read
                        // exception causes another attempt; any successful read leaves the loop at
                        // once, even when the value is not 162.
                        do
                        {
                            retryCounter++;
                            try
                            {
                                await Task.Delay(100);

                                if ((projectFile.DecoderInternal as BaseDecoder).Decoder.IsSupportingSusiOverPom)
                                {
                                    await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 1021, 0);
                                }
                                else
                                {
                                    await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(1021, 0);
                                }
                            }
                            catch (Exception e)
                            { }
                            await Task.Delay(100);

                            try
                            {
                                if ((projectFile.DecoderInternal as BaseDecoder).Decoder.IsSupportingSusiOverPom)
                                {
                                    value = (await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeRead(0, 980)).Value;
                                }
                                else
                                {
                                    value = (await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeRead(980)).Value;
                                }
                                // A read of 0 counts as no answer, leaving value null so the retry
                                // dialog follows.
                                if (value == 0)
                                {
                                    value = null;
                                }
                                else if (value == 162)
                                {
                                    decoderFound = true;
                                }
                                break;
                            }
                            catch (Exception)
                            { }
                        }
                        while (retryCounter < 4);

                        // Reached for null, 0 or any other value: the HUD is removed and power cut
                        // before the user is asked.
                        if (value != 162)
                        {
                            var cts = new CancellationTokenSource();
                            bool dialogResponse = false;

                            Device.BeginInvokeOnMainThread(() => App.OnRemoveHud(this, new EventArgs()));
                            SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
                            await Task.Delay(300);

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                dialogResponse = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.writePlcNotFoundTitle"), Translation.GetTranslation("dialog.writePlcNotFoundMessage"), Translation.GetTranslation("dialog.retry"), Translation.GetTranslation("dialog.goOnWithoutPlc"));
                                cts.Cancel();
                            });
                            // Blocks this background thread until the dialog closes and cancels
                            // the token, so dialogResponse is set before it is read.
                            WaitHandle.WaitAny(new WaitHandle[] { cts.Token.WaitHandle });
                            Device.BeginInvokeOnMainThread(() => App.OnShowHud(this, hudEventArgs));
                            await Task.Delay(300);

                            // False means the user chose to go on without the processor, which
                            // completes the operation as a success; true loops back to repeat
                            // discovery.
                            if (!dialogResponse)
                            {
                                await Task.Delay(300);
                                response.SetResult(true);
                                return;
                            }
                        }
                    }
                    while (!decoderFound);

                    if (decoderFound)
                    {
                        Device.BeginInvokeOnMainThread(() => hudEventArgs.Message = Translation.GetTranslation("process.preparing"));
                        await Task.Delay(300);

                        var cvs = (projectFile.DecoderInternal as BaseDecoder).LocoProcessor.GetConfigurationVariables();

                        Device.BeginInvokeOnMainThread(() => hudEventArgs.Progress = 0);
                        Device.BeginInvokeOnMainThread(() => hudEventArgs.Message = Translation.GetTranslation("process.writing"));
                        await Task.Delay(500);

                        // Starts at 0 because discovery already wrote 0 to CV 1021, so entries on
                        // page 0 need no page write.
                        byte lastPage = 0;
                        bool allWritten = true;
                        for (var i = 0; i < cvs.Length; i++)
                        {
                            // The key holds the CV number in its low 16 bits and the page from bit
                            // 23 upward; for example, key (2 << 23) | 985 gives cv 985 and page 2.
                            var cv = (ushort)(cvs[i].Key & 0xffff);
                            var page = (byte)(cvs[i].Key >> 23);

                            // Paging
                            if (lastPage != page)
                            {
                                try
                                {
                                    if ((projectFile.DecoderInternal as BaseDecoder).Decoder.IsSupportingSusiOverPom)
                                    {
                                        // A failed page write skips this entry, and the page is
                                        // written again before the next one.
                                        await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, 1021, page);
                                    }
                                    else
                                    {
                                        await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(1021, page);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Only an entry in the written range is lost.
                                    if (cv > 979 && cv < 1020) allWritten = false;
                                    continue;
                                }
                                // Updated only after a successful page write, so the page is not
                                // recorded as selected when its write failed.
                                lastPage = page;
                            }

                            // Only CVs 980 to 1019 are written; entries outside that range still
                            // select their page and advance the progress.
                            if (cv > 979 && cv < 1020)
                            {
                                try
                                {
                                    if ((projectFile.DecoderInternal as BaseDecoder).Decoder.IsSupportingSusiOverPom)
                                    {
                                        await SmartProgrammer.CommandStation.DccConfigurationVariablePomModeWrite(0, cv, cvs[i].Value);
                                    }
                                    else
                                    {
                                        await SmartProgrammer.CommandStation.DccConfigurationVariableProgModeWrite(cv, cvs[i].Value);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failed value write marks the result false, but the loop
                                    // carries on with the remaining entries.
                                    allWritten = false;
                                }
                                await Task.Delay(100);
                            }

                            // Progress is i divided by the entry count, so with four entries it
                            // shows 0, 0.25, 0.5 and 0.75.
                            Device.BeginInvokeOnMainThread(() => hudEventArgs.Progress = 1.0 / cvs.Length * i);
                            await Task.Delay(50);
                        }

                        Device.BeginInvokeOnMainThread(() => hudEventArgs.Message = Translation.GetTranslation("process.finishing"));

                        // Power is cut, and the result is held back five seconds before the caller
                        // resumes.
                        SmartProgrammer.CommandStation.PowerMode = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff;
                        await Task.Delay(5000);

                        response.SetResult(allWritten);
                    }
                    else
                    {
                        response.SetResult(false);
                    }
                }
                else
                {
                    // Without a loco processor there is nothing to write, which is reported as
                    // success.
                    response.SetResult(true);
                }
            }).ContinueWith(t => response.TrySetResult(false), TaskContinuationOptions.OnlyOnFaulted);

            // The fault continuation uses TrySetResult, so a result already set stays in place;
            // the caller gets whichever result was set first.
            return await response.Task;
        }
    }
}
