/*
 * Binds one sound slot of a project to a page. Its properties pass name, volume and pitch values
 * through to the slot, and its two commands trigger the slot's function key or replace its sound.
 * Replacement checks the free sound storage and offers the sources that the platform's audio
 * service allows. It then either opens a template or microphone page, or builds a one-sample
 * template from a chosen audio file. Handlers on the slot's events keep Title and the trigger icon
 * in step with the model.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static BrilaTor.Files.MaterialDesignIcon;

namespace PriteDor.ViewModels.Sound
{
    public class SoundslotViewModel : BaseViewModel
    {
        public IProject Project { get; private set; }
        public ISoundslot Soundslot { get; private set; }

        public ObservableCollection<SoundslotPartViewModel> Parts = new ObservableCollection<SoundslotPartViewModel>();

        public SoundslotViewModel(IProject iProject, ISoundslot soundslot)
        {
            Project = iProject;
            Soundslot = soundslot;

            foreach (ISoundslotPart part in Soundslot.GetSoundslotParts())
            {
            }

            Title = Soundslot.Name;

            InitializeComponent();

            // Commands
            this.RunSoundOnLocomotiveCommand = new Command(() => ExecuteRunSoundOnLocomotiveCommand());
            this.ReplaceSoundslotCommand = new Command(() => ExecuteReplaceSoundslotCommand());

            // Events
            Soundslot.TriggerFunctionStateChanged += (s, e) =>
            {
                // The handler posts the notification through BeginInvokeOnMainThread, so bindings
                // to TriggerFunctionKeyIcon are refreshed on the main thread whichever thread
                // raises the slot's event.
                Device.BeginInvokeOnMainThread(() => OnPropertyChanged("TriggerFunctionKeyIcon"));
            };

            // Events
            Soundslot.PropertyChanged += (sender, e) =>
            {
                // Only a change of the slot's Name updates Title; changes to other slot properties
                // are not handled here.
                if (e.PropertyName.Equals("Name"))
                {
                    Title = Soundslot.Name;
                }
            };
        }

        public bool IsRunnable { get => Soundslot.HasTriggerFunctionKey; }

        public string TriggerFunctionKeyIcon
        {
            get
            {
                // The icon follows TriggerFunctionState: true gives the stop icon and false gives
                // the touch icon. It is re-read whenever TriggerFunctionStateChanged raises the
                // notification wired up in the constructor.
                if (Soundslot.TriggerFunctionState == true)
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIconCategory.av, "stop", eIconColor.black);
                }
                else
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIconCategory.action, "touch_app", eIconColor.black);
                }
            }
        }

        public ICommand RunSoundOnLocomotiveCommand { private set; get; }
        async void ExecuteRunSoundOnLocomotiveCommand()
        {
            // TriggerFunctionKey runs on a thread-pool thread, so the UI thread is not held while
            // the call is in progress.
            await Task.Run(() => {
                Soundslot.TriggerFunctionKey();
            });
        }

        public bool IsReplaceable { get => Soundslot.CanEditSoundParts; }

        public ICommand ReplaceSoundslotCommand { private set; get; }
        async void ExecuteReplaceSoundslotCommand()
        {
            BrilaTor.Interfaces.IAudioRecording iAudioRecording = DependencyService.Get<BrilaTor.Interfaces.IAudioRecording>();
            // Without an IAudioRecording service the command does nothing at all: no storage
            // check, no dialog, no navigation.
            if (iAudioRecording != null)
            {
                double loadedSoundsSize = (Project as PriteDor.Interfaces.Project.ISounds).GetSoundStorageUsed(new ISoundslot[] { Soundslot });
                double maxSoundsSize = (Project as PriteDor.Interfaces.Project.ISounds).SoundStorageSize;
                // The remaining sound storage is truncated to a whole number and later passed to
                // OpenAudioFile as its limit. For example, a size of 60 with 45.7 used leaves
                // 14.3, which becomes 14.
                uint newFileMaxTime = (uint)(maxSoundsSize - loadedSoundsSize);

                // A remainder below one whole unit truncates to 0. The user then gets an alert and
                // no replacement source is offered.
                if (newFileMaxTime < 1)
                {
                    await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.soundReplaceQuestion"),
                        Translation.GetTranslation("dialog.soundReplaceQuestionMessage"), Translation.GetTranslation("dialog.ok"));
                    return;
                }

                List<string> buttons = new List<string>();

                // Soldera
                string optionSoldera = Translation.GetTranslation("dialog.soundReplaceSoldera");
                // The template option is always present; the microphone and file options are added
                // only when their checks pass. The list therefore holds one to three entries.
                buttons.Add(optionSoldera);

                // Microphon
                string optionMic = String.Empty;
                // Each check is awaited in turn, so the microphone check finishes before the file
                // check starts.
                if (await iAudioRecording.CheckMicrophonePermission())
                {
                    optionMic = Translation.GetTranslation("dialog.soundReplaceMic");
                    buttons.Add(optionMic);
                }

                // File
                string optionFile = String.Empty;
                if (await iAudioRecording.CheckAudioFile())
                {
                    optionFile = Translation.GetTranslation("dialog.soundReplaceFile");
                    buttons.Add(optionFile);
                }

                // A count of 1 means only the template option was added. The action sheet is
                // skipped and the template page opens directly.
                if (buttons.Count == 1)
                {
                    // Pages are pushed onto the Detail of the topmost modal page when that page is
                    // a FlyoutPage; otherwise they go onto MainPage. The same target is used for
                    // every push and for the pop after a file replacement.
                    await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PushAsync(new Views.Sound.CreateSoundslotFromTemplatePage(Project, Soundslot));
                }
                else
                {
                    // The cancel button is the translated cancel text, and there is no destructive
                    // button. Picking cancel returns a string that matches none of the three
                    // options, so no branch runs.
                    string action = await Application.Current.MainPage.DisplayActionSheet(Translation.GetTranslation("dialog.soundReplaceQuestion"),
                        Translation.GetTranslation("dialog.cancel"), null, buttons.ToArray());

                    // The empty strings for options that were not added never match an entry the
                    // user could choose. If the platform returns null for the action sheet, the
                    // command ends without a choice.
                    if (action == null)
                    {
                        return;
                    }
                    if (action.Equals(optionSoldera))
                    {
                        await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PushAsync(new Views.Sound.CreateSoundslotFromTemplatePage(Project, Soundslot));
                    }
                    else if (action.Equals(optionMic))
                    {
                        await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PushAsync(new Views.Sound.CreateSoundslotFromMicrophonePage(Project, Soundslot));
                    }
                    else if (action.Equals(optionFile))
                    {
                        // A null response ends the command without changing the slot. Otherwise
                        // Key supplies the template and sample name, and Value supplies the sample
                        // bytes.
                        KeyValuePair<string, byte[]>? response = await iAudioRecording.OpenAudioFile(newFileMaxTime);

                        if (response != null)
                        {
                            // Builds a minimal template around the single file sample: pitch,
                            // volume scaling, ducking, random play and drive-noise options are all
                            // switched off or zeroed. Its states are exactly those listed in
                            // Stages, starting at state 1.
                            Soundtemplate model = new Soundtemplate()
                            {
                                Name = TranslationDictionary.FromString(response.Value.Key),
                                IsGlobalAbort = false,
                                IsUnlimited = true,

                                IsDucking = false,
                                IsDuckingSource = false,
                                DuckingSourceOffset = 0,

                                UsePitch = false,
                                PitchMinimum = 0,
                                PitchMaximum = 0,
                                PitchSpeedMinimum = 0,
                                PitchSpeedMaximum = 0,

                                SetVolumeSpeed = false,
                                VolumeSpeedMinimum = 0,
                                VolumeSpeedMaximum = 0,
                                VolumeSpeedTuneMinimum = 0,
                                VolumeSpeedTuneMaximum = 0,

                                SetVolumeAcceleration = false,
                                VolumeAccelerationTuneMinimum = 0,
                                VolumeAccelerationTuneMaximum = 0,

                                SetVolumeLoad = false,
                                VolumeLoadTuneMinimum = 0,
                                VolumeLoadTuneMaximum = 0,

                                IsDriveNoise = false,
                                PlayIfDriveNoise = false,
                                Groups = 0,

                                IsRandomAtStand = false,
                                IsRandomAtDrive = false,
                                IsRandomAtDriveNoise = false,
                                RandomOnMinimum = 0,
                                RandomOnMaximum = 0,
                                RandomOffMinimum = 0,
                                RandomOffMaximum = 0,

                                StartStateId = 1,
                                Variables = new Soundtemplate.SoundslotVariable[] { },
                                Stages = new Soundtemplate.SoundslotStage[]
                                {
                                    new Soundtemplate.SoundslotStage()
                                    {
                                        // Stage 1, "Init", repeats automatically with no sample
                                        // assigned. It has one transition, to "state:2", taken
                                        // when register F equals register True.
                                        Id = 1,
                                        Name = "Init",
                                        IsPitchable = false,
                                        IsDriveLock = false,
                                        IsAutoRepeat = true,
                                        IsAbort = false,
                                        SoundsampleIds = new int[] { },
                                        SoundsampleId = null,
                                        Priority = null,
                                        IsDriveHold = false,
                                        IsDriveStop = false,
                                        IsNoGate = false,
                                        AuxiliaryDimStep = 0,
                                        IsAuxiliaryDimRandom = false,
                                        Auxiliaries = new eConnectorPhysical[] { },
                                        MacroType = "none",
                                        Transitions = new Soundtemplate.SoundslotTransition[]
                                        {
                                            new Soundtemplate.SoundslotTransition()
                                            {
                                                // With only one transition per stage, the priority
                                                // value does not choose between alternatives here.
                                                Priority = 0,
                                                Destination = "state:2",
                                                Conditions = new Soundtemplate.SoundslotCondition[]
                                                {
                                                    new Soundtemplate.SoundslotCondition() { LeftSide = "register:F", Comparer = "equal", RightSide = "register:True" }
                                                },
                                                Actions = new Soundtemplate.SoundslotAction[] { },
                                            },
                                        }
                                    },
                                    new Soundtemplate.SoundslotStage()
                                    {
                                        Id = 2,
                                        Name = "Play",
                                        IsPitchable = false,
                                        IsDriveLock = false,
                                        IsAutoRepeat = false,
                                        IsAbort = false,
                                        SoundsampleIds = new int[] { 1 },
                                        SoundsampleId = 1,
                                        Priority = null,
                                        IsDriveHold = false,
                                        IsDriveStop = false,
                                        IsNoGate = false,
                                        AuxiliaryDimStep = 0,
                                        IsAuxiliaryDimRandom = false,
                                        Auxiliaries = new eConnectorPhysical[] { },
                                        MacroType = "none",
                                        Transitions = new Soundtemplate.SoundslotTransition[]
                                        {
                                            new Soundtemplate.SoundslotTransition()
                                            {
                                                // Stage 2, "Play", plays sample 1, whose Id matches
                                                // the single entry in SoundsamplesDecrypted. It
                                                // returns to "state:1" when register F equals
                                                // register False.
                                                Priority = 0,
                                                Destination = "state:1",
                                                Conditions = new Soundtemplate.SoundslotCondition[]
                                                {
                                                    new Soundtemplate.SoundslotCondition() { LeftSide = "register:F", Comparer = "equal", RightSide = "register:False" }
                                                },
                                                Actions = new Soundtemplate.SoundslotAction[] { },
                                            },
                                        }
                                    },
                                },
                                Macros = new Soundtemplate.SoundslotMacro[] { },
                                SoundsamplesDecrypted = new Soundsample[]
                                {
                                    new Soundsample() { Id = 1, Name = response.Value.Key, DataBytes = response.Value.Value },
                                },
                            };

                            #region Execute

                            // Change sound
                            bool callStoreChangesCommand = false;
                            await Task.Delay(100);
                            // The slot is replaced before any dialog appears. Declining to store
                            // later does not undo the replacement.
                            await Soundslot.ReplaceWithTemplate(model);
                            // Only an IDecoder project is asked whether to store. A yes only sets
                            // a flag, because the store command runs after the page has been
                            // popped. A no sets StoreChangesState to false.
                            if (Project is PriteDor.Interfaces.Project.IDecoder)
                            {
                                bool responseDialog = await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.projectStoreTitle"),
                                    Translation.GetTranslation("dialog.projectStoreQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no"));
                                await Task.Delay(100);

                                if (responseDialog)
                                {
                                    callStoreChangesCommand = true;
                                }
                                else
                                {
                                    (Project as PriteDor.Interfaces.Project.IDecoder).StoreChangesState = false;
                                }
                            }
                            // FileSaveState is set to false after every file replacement, whatever
                            // the store answer was.
                            Project.FileSaveState = false;

                            // Popup page
                            await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PopAsync();

                            // Store changes
                            await Task.Delay(100);
                            if (callStoreChangesCommand)
                            {
                                // The store command is awaited inside a new thread's delegate.
                                // This command therefore finishes without waiting for the store to
                                // complete.
                                new System.Threading.Thread(async () =>
                                {
                                    await (Project as PriteDor.Interfaces.Project.IDecoder).OnStoreChangesCommand();
                                }).Start();
                            }

                            #endregion
                        }
                    }
                }
            }
        }

        public void InitializeComponent()
        {
        }

        public string Name
        {
            get => Soundslot.Name;
            set
            {
                // Writes reach the slot only while IsLoaded is true. The change notification is
                // raised either way, so the binding rereads Name from the slot.
                if (IsLoaded)
                {
                    Soundslot.Name = value;
                    Title = Soundslot.Name;
                }
                OnPropertyChanged();
            }
        }

        public int DefaultVolumeMaximum
        {
            get
            {
                return (int)Soundslot.VolumeDefaultMaximum;
            }
        }

        public int DefaultVolume
        {
            get
            {
                return Soundslot.VolumeDefault;
            }
            set
            {
                if (IsLoaded)
                {
                    // The value is cast to byte and written only when it differs from the slot's
                    // current value, which avoids a write when the binding echoes the same number
                    // back.
                    if (value != DefaultVolume)
                    {
                        Soundslot.VolumeDefault = (byte)value;
                    }
                }
                OnPropertyChanged();
            }
        }

        public double DefaultVolumeMultiplier
        {
            get
            {
                return Soundslot.VolumeDefaultMultiplier;
            }
        }

        public ConfigurationVariableViewModel DefaultVolumeCv
        {
            get
            {
                // Each read creates a new ConfigurationVariableViewModel around the slot's
                // VolumeDefaultCv, so callers do not share one instance.
                return new ConfigurationVariableViewModel(Soundslot.VolumeDefaultCv);
            }
        }

        public int VolumeMin
        {
            get => Soundslot.VolumeMin;
            set
            {
                // Unlike Name and DefaultVolume, this setter does not check IsLoaded. A differing
                // value is written to the slot at once, and both VolumeMin and VolumeMinText are
                // notified.
                if (value != VolumeMin)
                {
                    Soundslot.VolumeMin = (byte)value;
                }
                OnPropertyChanged();
                OnPropertyChanged("VolumeMinText");
            }
        }

        public string VolumeMinText
        {
            get
            {
                // The raw value is divided by 1.28 and rounded down, so 128 shows "100 %" and 100
                // shows "78 %" (78.125 floored).
                return $"{Math.Floor(VolumeMin / 1.28)} %";
            }
        }

        public int VolumeMax
        {
            get => Soundslot.VolumeMax;
            set
            {
                // Equal values are not written back. The notifications below are raised in every
                // case, so VolumeMaxText always follows VolumeMax.
                if (value != VolumeMax)
                {
                    Soundslot.VolumeMax = (byte)value;
                }
                OnPropertyChanged();
                OnPropertyChanged("VolumeMaxText");
            }
        }

        public string VolumeMaxText
        {
            get
            {
                // Uses the same scale as VolumeMinText; for example, 64 shows "50 %".
                return $"{Math.Floor(VolumeMax / 1.28)} %";
            }
        }

        public int PitchMin
        {
            get => Soundslot.PitchMin;
            set
            {
                // The setter follows the same steps as VolumeMin: it writes only when the byte
                // value differs, then notifies both PitchMin and PitchMinText.
                if (value != PitchMin)
                {
                    Soundslot.PitchMin = (byte)value;
                }
                OnPropertyChanged();
                OnPropertyChanged("PitchMinText");
            }
        }

        public string PitchMinText
        {
            get
            {
                // Pitch uses the same 1.28 divisor as volume; for example, 32 gives 25 and shows
                // "25 %".
                return $"{Math.Floor(PitchMin / 1.28)} %";
            }
        }

        public int PitchMax
        {
            get => Soundslot.PitchMax;
            set
            {
                if (value != PitchMax)
                {
                    Soundslot.PitchMax = (byte)value;
                }
                OnPropertyChanged();
                OnPropertyChanged("PitchMaxText");
            }
        }

        public string PitchMaxText
        {
            get
            {
                // A raw value of 127 gives 99.2 here, which floors to "99 %".
                return $"{Math.Floor(PitchMax / 1.28)} %";
            }
        }
    }

    public class SoundslotPartViewModel : BaseViewModel
    {
        /// <summary>
        /// The parent view model passed in is held so that the part can refer to the slot view
        /// model that owns it.
        /// </summary>
        private SoundslotViewModel soundslotViewModel;

        public ISoundslotPart Part { get; private set; }

        public uint Indent { get; }

        public SoundslotPartViewModel(SoundslotViewModel soundslotViewModel, ISoundslotPart part)
        {
            this.soundslotViewModel = soundslotViewModel;

            Part = part;
        }
    }

    public class SoundslotSubPartViewModel : BaseViewModel
    {
        public SoundslotSubPartViewModel(SoundslotPartViewModel soundslotPartViewModel)
        {
        }
    }
}
