/*
 * Lets the user reset a decoder's configuration through an IReset object, either per selected
 * advanced group or as one basic reset, and copy the active settings into the factory settings.
 * The Has... properties report whether each advanced group key is listed in
 * ResetAvailableAdvancedSettings. The IsReset...Checked flags store the user's choices, but only
 * once IsLoaded is true. OnExecuteResetCommand prefers the advanced path whenever
 * CanResetAdvancedSettings is set, asks for confirmation, and runs the reset on a worker task
 * behind an activity HUD. After a confirmed reset it pops two pages.
 */
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Models;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Information
{
    public class DecoderResetViewModel : BaseViewModel
    {
        /// <summary>
        /// All availability flags and reset operations come from this object, and it is never
        /// replaced after construction.
        /// </summary>
        public IReset ResetObject { private set; get; }

        public DecoderResetViewModel(IReset resetObject)
        {
            ResetObject = resetObject;
            ExecuteResetCommand = new Command(OnExecuteResetCommand);
            OverwriteFactorySettingsCommand = new Command(OnOverwriteFactorySettingsCommand);
            Title = Translation.GetTranslation("title.decoderReset");
        }

        #region reset

        /// <summary>
        /// The advanced mode takes priority: when it is available the result is true only if at
        /// least one group is checked. In basic-only mode the result is always true, and with
        /// neither mode it is false.
        /// </summary>
        public bool IsOptionChecked
        {
            get
            {
                // checked advanced settings
                if (ResetObject.CanResetAdvancedSettings)
                {
                    if (IsResetBasisChecked) return true;
                    if (IsResetRailcomChecked) return true;
                    if (IsResetFunctionMappingChecked) return true;
                    if (IsResetSoundChecked) return true;
                    if (IsResetBlinkGeneratorsChecked) return true;
                    if (IsResetLocoProcessorChecked) return true;
                }
                else if (ResetObject.CanResetBasicSettings) 
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Property for the command that executes the selected options
        /// </summary>
        public ICommand ExecuteResetCommand { private set; get; }
        /// <summary>
        /// Method to perform the selected reset options
        /// </summary>
        public async void OnExecuteResetCommand()
        {
            // nutzer hat mindestens eine option ausgewählt
            if (IsOptionChecked)
            {
                // erweiterte optionen
                if (ResetObject.CanResetAdvancedSettings)
                {
                    // Declining the confirmation leaves the checked flags and the page as they
                    // are.
                    if (await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.resetAdvancedCvTitle"), Translation.GetTranslation("dialog.resetAdvancedCvQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
                    {
                        // advanced liste bilden
                        List<string> response = new List<string>();

                        // gehäse
                        if (IsResetBasisChecked)
                        {
                            // The key strings added here are the same ones the Has... properties
                            // look up in ResetAvailableAdvancedSettings, so checked groups map
                            // one-to-one onto reset keys. A group the user never checked is left
                            // out, so only checked groups are sent.
                            response.Add("resetAdvancedCvBasis");
                        }
                        // railcom
                        if (IsResetRailcomChecked)
                        {
                            response.Add("resetAdvancedCvRailcom");
                        }
                        // function mapping
                        if (IsResetFunctionMappingChecked)
                        {
                            response.Add("resetAdvancedCvFunctionMapping");
                        }
                        // sound
                        if (IsResetSoundChecked)
                        {
                            response.Add("resetAdvancedCvSound");
                        }
                        // blink genarators
                        if (IsResetBlinkGeneratorsChecked)
                        {
                            response.Add("resetAdvancedCvBlinkGenerators");
                        }
                        // loco processor
                        if (IsResetLocoProcessorChecked)
                        {
                            response.Add("resetAdvancedCvLocoProcessor");
                        }

                        // hud aktivieren
                        App.OnShowHud(this, new ShowHudEventArgs() { Message = Translation.GetTranslation("process.reseting"), HudType = ShowHudEventArgs.eHudType.Activity });
                        // Short pause after showing the activity HUD and before the reset starts.
                        await Task.Delay(100);

                        // reset auf seperaten task starten
                        System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
                        // The advanced reset runs on the thread pool, and this method resumes only
                        // after it has completed.
                        await Task.Run(async () =>
                        {
                            await ResetObject.ResetAdvancedSettings(response.ToArray());
                            cts.Cancel();

                        });
                        // Task.Run has already been awaited, so the token is cancelled by this
                        // point and the wait returns at once.
                        System.Threading.WaitHandle.WaitAny(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });
                        await Task.Delay(100);

                        // hud deaktivieren
                        App.OnRemoveHud(this, new System.EventArgs());

                        // 2 seiten nach oben navigieren
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // Two pops leave both this reset page and the page below it.
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else if (ResetObject.CanResetBasicSettings)
                {
                    // Basic mode has no per-group choice, so a confirmed dialog resets everything
                    // that ResetBasicSettings covers.
                    if (await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.resetBasicCvTitle"), Translation.GetTranslation("dialog.resetBasicCvQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
                    {
                        // hud aktivieren
                        App.OnShowHud(this, new ShowHudEventArgs() { Message = Translation.GetTranslation("process.reseting"), HudType = ShowHudEventArgs.eHudType.Activity });
                        await Task.Delay(100);

                        // reset auf seperaten task starten
                        System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
                        // Same worker-task and token pattern as the advanced branch, with no keys
                        // passed.
                        await Task.Run(async () =>
                        {
                            await ResetObject.ResetBasicSettings();
                            cts.Cancel();

                        });
                        // Returns at once, because the awaited task has already cancelled the
                        // token.
                        System.Threading.WaitHandle.WaitAny(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });
                        await Task.Delay(100);

                        // hud deaktivieren
                        App.OnRemoveHud(this, new System.EventArgs());

                        // 2 seiten nach oben navigieren
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // As in the advanced branch, the method returns two pages up after the
                        // reset.
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else
                {
                    IsResetBasisChecked = false;
                    IsResetRailcomChecked = false;
                    IsResetFunctionMappingChecked = false;
                    IsResetBlinkGeneratorsChecked = false;
                    IsResetLocoProcessorChecked = false;
                    IsResetSoundChecked = false;
                }
            }
        }

        #endregion

        #region OverwriteFactorySettings

        /// <summary>
        /// Property for writing the current settings to the advanced settings
        /// </summary>
        public ICommand OverwriteFactorySettingsCommand { private set; get; }
        /// <summary>
        /// Method to write the current settings to the advanced settings
        /// </summary>
        private async void OnOverwriteFactorySettingsCommand()
        {
            // If the decoder cannot copy its settings, the command does nothing and shows no
            // dialog.
            if (ResetObject.CanCopyActiveSettingsToFactorySettings)
            {
                if (await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.setFactoryCvTitle"), Translation.GetTranslation("dialog.setFactoryCvQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
                {
                    // copy aktuell programmierter cv's aus einstellungen in fabrikwerte
                    bool setOk = false;
                    System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
                    // setOk is written on the worker task and read only after the await, so the
                    // result is in place by the check below.
                    await Task.Run(async () =>
                    {
                        setOk = await ResetObject.CopyActiveSettingsToFactorySettings();
                        cts.Cancel();
                    });
                    System.Threading.WaitHandle.WaitAny(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });
                    await Task.Delay(100);

                    // Only the boolean result decides which message the user sees; no other error
                    // text is passed on.
                    if (setOk)
                    {
                        await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.setFactoryCvOkTitle"), Translation.GetTranslation("dialog.setFactoryCvOkMessage"), Translation.GetTranslation("dialog.ok"));
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.setFactoryCvErrorTitle"), Translation.GetTranslation("dialog.setFactoryCvErrorMessage"), Translation.GetTranslation("dialog.ok"));
                    }
                }
            }
        }

        #endregion

        #region checked Methods

        /// <summary>
        /// True when none of the six advanced group keys is listed, for example when
        /// ResetAvailableAdvancedSettings is empty.
        /// </summary>
        public bool HasNoOptions
        {
            get => !HasResetBasis && !HasResetBlinkGenerators && !HasResetFunctionMapping && !HasResetRailcom && !HasResetSound && !HasResetLocoProcessor;
        }

        public bool HasResetBasis
        {
            // Array.IndexOf returns -1 when the key is missing, so ">= 0" means the Basis group is
            // offered.
            get => Array.IndexOf(ResetObject.ResetAvailableAdvancedSettings, "resetAdvancedCvBasis") >= 0;
        }

        bool isResetBasisChecked = false;
        public bool IsResetBasisChecked
        {
            set
            {
                // Before IsLoaded the new value is discarded but the change is still announced, so
                // a bound control re-reads the stored value (false by default). Each of the six
                // IsReset...Checked setters works this way.
                if (IsLoaded)
                {
                    isResetBasisChecked = value;
                    OnPropertyChanged(nameof(IsOptionChecked));
                }
                OnPropertyChanged(nameof(IsResetBasisChecked));
            }
            get => isResetBasisChecked;
        }

        public bool HasResetRailcom
        {
            // Same lookup as HasResetBasis, for the Railcom group key.
            get => Array.IndexOf(ResetObject.ResetAvailableAdvancedSettings, "resetAdvancedCvRailcom") >= 0;
        }

        bool isResetRailcomChecked = false;
        public bool IsResetRailcomChecked
        {
            set
            {
                if (IsLoaded)
                {
                    // Stored only after IsLoaded, and IsOptionChecked is re-announced because it
                    // depends on this flag.
                    isResetRailcomChecked = value;
                    OnPropertyChanged(nameof(IsOptionChecked));
                }
                OnPropertyChanged(nameof(IsResetRailcomChecked));
            }
            get => isResetRailcomChecked;
        }

        public bool HasResetFunctionMapping
        {
            // Same lookup as HasResetBasis, for the function mapping group key.
            get => Array.IndexOf(ResetObject.ResetAvailableAdvancedSettings, "resetAdvancedCvFunctionMapping") >= 0;
        }
        bool isResetFunctionMappingChecked = false;
        public bool IsResetFunctionMappingChecked
        {
            set
            {
                if (IsLoaded)
                {
                    // Same IsLoaded gate as IsResetBasisChecked.
                    isResetFunctionMappingChecked = value;
                    OnPropertyChanged(nameof(IsOptionChecked));
                }
                OnPropertyChanged(nameof(IsResetFunctionMappingChecked));
            }
            get => isResetFunctionMappingChecked;
        }

        public bool HasResetSound
        {
            // Same lookup as HasResetBasis, for the sound group key.
            get => Array.IndexOf(ResetObject.ResetAvailableAdvancedSettings, "resetAdvancedCvSound") >= 0;
        }

        bool isResetSoundChecked = false;
        public bool IsResetSoundChecked
        {
            set
            {
                if (IsLoaded)
                {
                    // Same IsLoaded gate as IsResetBasisChecked.
                    isResetSoundChecked = value;
                    OnPropertyChanged(nameof(IsOptionChecked));
                }
                OnPropertyChanged(nameof(IsResetSoundChecked));
            }
            get => isResetSoundChecked;
        }

        public bool HasResetBlinkGenerators
        {
            // Same lookup as HasResetBasis, for the blink generator group key.
            get => Array.IndexOf(ResetObject.ResetAvailableAdvancedSettings, "resetAdvancedCvBlinkGenerators") >= 0;
        }

        bool isResetBlinkGeneratorsChecked = false;
        public bool IsResetBlinkGeneratorsChecked
        {
            set
            {
                if (IsLoaded)
                {
                    // Same IsLoaded gate as IsResetBasisChecked.
                    isResetBlinkGeneratorsChecked = value;
                    OnPropertyChanged(nameof(IsOptionChecked));
                }
                OnPropertyChanged(nameof(IsResetBlinkGeneratorsChecked));
            }
            get => isResetBlinkGeneratorsChecked;
        }

        public bool HasResetLocoProcessor
        {
            // Same lookup as HasResetBasis, for the loco processor group key.
            get => Array.IndexOf(ResetObject.ResetAvailableAdvancedSettings, "resetAdvancedCvLocoProcessor") >= 0;
        }

        bool isResetLocoProcessorChecked = false;
        public bool IsResetLocoProcessorChecked
        {
            set
            {
                if (IsLoaded)
                {
                    // Same IsLoaded gate as IsResetBasisChecked. This flag adds
                    // "resetAdvancedCvLocoProcessor" to the reset list.
                    isResetLocoProcessorChecked = value;
                    OnPropertyChanged(nameof(IsOptionChecked));
                }
                OnPropertyChanged(nameof(IsResetLocoProcessorChecked));
            }
            get => isResetLocoProcessorChecked;
        }
     

        #endregion
    }
}
