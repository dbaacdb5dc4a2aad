/*
 * Lists the sound files of an object supplied at construction in an observable collection.
 * LoadFilesCommand clears and refills the collection from ISounds.GetSoundfiles, and IsBusy blocks
 * re-entry while a load runs.
 */
using BrilaTor;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Sound
{
    public class SoundfilesViewModel
        : BaseViewModel
    {
        public Command LoadFilesCommand { get; set; }

        public ObservableCollection<ISoundfile> Files { get; private set; } = new ObservableCollection<ISoundfile>();

        public object CurrentObject { get; private set; }

        public SoundfilesViewModel(object currentObject)
        {
            CurrentObject = currentObject;

            Title = "Soundfiles";

            LoadFilesCommand = new Command(() => ExecuteLoadFilesCommand());
        }

        private void ExecuteLoadFilesCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                Files.Clear();

                // If CurrentObject is not ISounds, the as-cast yields null and the call throws.
                // The empty catch swallows that, leaving Files empty or partly filled.
                foreach (var soundfile in (CurrentObject as ISounds).GetSoundfiles())
                    Files.Add(soundfile);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
