/*
 * Drives a screen that records sound from a microphone for a project's sound slot. The constructor
 * gets the platform IAudioRecording service, fetches its device list synchronously and picks the
 * first device on the main thread. The record command toggles. The first call starts a background
 * recording capped at the project's free sound storage, and a second call cancels it through the
 * shared CancellationTokenSource. That source also serves as the is-recording flag that the icon
 * property reads. The captured bytes are kept in recordData, and their presence enables playback.
 */
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Sound
{
    public class CreateSoundslotFromMicrophoneViewModel : BaseViewModel
    {
        public ISoundslot Soundslot { get; private set; }
        public IProject Project { get; private set; }
        public IAudioRecording DependencyInterface { get; private set; }

        public CreateSoundslotFromMicrophoneViewModel(IProject iProject, ISoundslot soundslot)
        {
            Title = Translation.GetTranslation("title.soundslotFromMicrophone");
            Project = iProject;
            Soundslot = soundslot;
            DependencyInterface = Xamarin.Forms.DependencyService.Get<IAudioRecording>();
            RecordAudioCommand = new Command(OnRecordAudioCommand);
            PlayAudioCommand = new Command(OnPlayAudioCommand);
            SoundImportCommand = new Command(OnSoundImportCommand);


            // Blocks the constructor until the device list arrives; the change notification and
            // the default choice are then queued to the main thread. With no devices,
            // MicrophonesSelected stays an empty string.
            AsyncHelpers.RunSync(async () => MicrophonesAvailable = await DependencyInterface.GetRecordAudioDevices());
            Device.BeginInvokeOnMainThread(() =>
            {
                OnPropertyChanged("MicrophonesAvailable");
                if (MicrophonesAvailable.Length > 0)
                {
                    MicrophonesSelected = MicrophonesAvailable[0];
                }
            });
        }


        private string microphonesSelected = string.Empty;
        public string[] MicrophonesAvailable { get; private set; }

        public string MicrophonesSelected
        {
            get { return microphonesSelected; }
            set { SetProperty(ref microphonesSelected, value); }
        }



        public string MaximumRecordingTime
        {
            get
            {
                // Only projects that implement ISounds and report HasSoundStorageUsage get a
                // figure; any other project shows "-".
                if (Project is ISounds && (Project as ISounds).HasSoundStorageUsage)
                {
                    double used = (Project as ISounds).GetSoundStorageUsed(new ISoundslot[] { Soundslot });
                    // The free byte count is scaled by /12*16/2 and then by 22500: with 270000
                    // bytes free, 270000/12*16/2/22500 = 8.00, shown as "8.00 s".
                    double available = (Project as ISounds).SoundStorageSize;
                    // 22500 Byte = 1 s,
                    return string.Format("{0:0.00} s", ((available - used) / 12 * 16 / 2 / 22500));
                }
                return "-";
            }
        }

        #region SOUND IMPORT

        public Command SoundImportCommand { get; set; }

        private void OnSoundImportCommand()
        {
           
        }

        #endregion

        #region RECORD AUDIO COMMAND
        public Command RecordAudioCommand { get; set; }
        private CancellationTokenSource isRecording = null;
        private byte[] recordData = null;

        private void OnRecordAudioCommand()
        {
            // A null source means idle, so this branch starts a recording; otherwise the call
            // skips to Cancel and ends the running one.
            if (isRecording == null)
            {
                Task.Run(async () =>
                {
                    double used = (Project as ISounds).GetSoundStorageUsed(new ISoundslot[] { Soundslot });
                    double available = (Project as ISounds).SoundStorageSize;
                    // The source is created inside the task, so RecordAudioCommandIcon reports
                    // "stop" only once this line has run; the notification after it is queued to
                    // the main thread.
                    isRecording = new CancellationTokenSource();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged("RecordAudioCommandIcon");
                    });
                    // The free storage in bytes, truncated to uint, is passed as the recording
                    // limit. Only after the awaited data comes back is the source cleared and the
                    // icon and CanPlayAudioCommand notifications raised.
                    recordData = await DependencyInterface.RecordAudioData(MicrophonesSelected, isRecording, (uint)(available - used));
                    isRecording = null;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged("RecordAudioCommandIcon");
                    });
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged("CanPlayAudioCommand");
                    });
                });
                return;
            }
            isRecording.Cancel();
        }

        public string RecordAudioCommandIcon
        {
            get { return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, isRecording == null ? "fiber_manual_record" : "stop"); }
        }
        #endregion

        #region PLAY AUDIO COMMAND
        public Command PlayAudioCommand { get; set; }
        private string playAudioCommandIcon = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "play_arrow");

        public void OnPlayAudioCommand()
        {
        }

        /// <summary>
        /// True once a recording has returned non-null data; bindings re-read it only when the
        /// record task raises its notification.
        /// </summary>
        public bool CanPlayAudioCommand
        {
            get { return recordData != null; }
        }


        public string PlayAudioCommandIcon
        {
            get
            {
                return playAudioCommandIcon;
            }
            set
            {
                SetProperty(ref playAudioCommandIcon, value);
            }
        }
        #endregion

    }
}
