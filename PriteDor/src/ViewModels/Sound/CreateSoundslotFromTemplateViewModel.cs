/*
 * Lists sound templates downloaded as JSON, lets the user preview one and replaces a project's
 * sound slot with the chosen template. LoadProducts fills Templates by wrapping each deserialized
 * Soundtemplate in a TemplateViewModel, and unloading the page clears the list. Preview and import
 * both act on SelectedTemplate. Preview loads the template's record and plays its Base64 Preview
 * through the shared audio player. Import asks for confirmation, replaces the slot, optionally
 * stores the changes to an IDecoder project and closes the page. HUD messages and dialogs are
 * queued to the main thread.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.SimpleAudioPlayer;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using BrilaTor.Models;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;


namespace PriteDor.ViewModels.Sound
{
    public class CreateSoundslotFromTemplateViewModel : BaseViewModel
    {
        public class TemplateViewModel : BaseViewModel
        {
            public Soundtemplate Model
            {
                get;
                private set;
            }

            public TemplateViewModel(Soundtemplate model)
            {
                Model = model;
            }

            public string Name
            {
                get { return Model.Name.Translation; }
            }


            public void ExecuteSoundPlayCommand()
            {
                // Runs on the main thread: the HUD is shown, Load runs on the thread pool, and the
                // HUD is removed in both the preview and the no-preview branch before anything
                // plays.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs() { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.preparing") });
                    await System.Threading.Tasks.Task.Run(async () => await Model.Load());
                    if (!string.IsNullOrEmpty(Model.Preview))
                    {
                        // Preview holds Base64 audio; when it is null or empty there is nothing to
                        // play, and the else branch only removes the HUD.
                        MemoryStream stream = new MemoryStream(Convert.FromBase64String(Model.Preview));
                        ISimpleAudioPlayer player = CrossSimpleAudioPlayer.Current;
                        BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                        try
                        {
                            // The player is the shared CrossSimpleAudioPlayer.Current instance; it
                            // is rewound and loaded with the new stream before Play. If any of
                            // these steps throws, the player is stopped and disposed and the error
                            // is not reported.
                            player.Loop = false;
                            player.Seek(0);
                            player.Load(stream);
                            player.PlaybackEnded += Player_PlaybackEnded;
                            player.Play();
                        }
                        catch (Exception)
                        {
                            player.Stop();
                            player.Dispose();
                            player = null;
                        }
                    }
                    else
                    {
                        BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                    }
                    
                });
            }

            private void Player_PlaybackEnded(object sender, EventArgs e)
            {
                
            }
        }


        public TemplateViewModel SelectedTemplate { get; set; }

        public ObservableCollection<TemplateViewModel> Templates { get; private set; }

        public ISoundslot Soundslot { get; private set; }
        public IProject Project { get; private set; }

        public CreateSoundslotFromTemplateViewModel(IProject iProject, ISoundslot soundslot)
        {
            Title = Translation.GetTranslation("title.soundslotFromTemplate");
            Project = iProject;
            Soundslot = soundslot;
            Templates = new ObservableCollection<TemplateViewModel>();
            SoundPlayCommand = new Xamarin.Forms.Command(() => ExecuteSoundPlayCommand());
            SoundImportCommand = new Xamarin.Forms.Command(() => ExecuteSoundImportCommand());
        }

        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                // Clearing on unload means the next LoadProducts starts from an empty list, since
                // it only appends.
                if (value == false)
                {
                    Templates.Clear();
                }
                base.IsLoaded = value;
            }
        }

        public async Task LoadProducts()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs() { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Default, Message = Translation.GetTranslation("process.solderaTemplateLoading") });
            });
            await Task.Delay(250);

            try
            {
                // The response at Soundtemplate.Url must be a JSON array of templates; each one
                // becomes a list entry in the response's order. A failed download or parse goes to
                // the catch below.
                string content = await (new HttpClient()).GetStringAsync(Soundtemplate.Url);
                foreach (Soundtemplate templateModel in JsonConvert.DeserializeObject<Soundtemplate[]>(content))
                {
                    TemplateViewModel vm = new TemplateViewModel(templateModel);
                    Templates.Add(vm);
                }
            }
            catch (Exception)
            {
                // On failure the HUD is removed, an alert is shown and, once it is dismissed, the
                // page is popped so the user leaves the empty template list.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                    await System.Threading.Tasks.Task.Delay(100);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.solderaTemplateNoConnectionTitle"), Translation.GetTranslation("dialog.solderaTemplateNoConnectionMessage"), Translation.GetTranslation("dialog.ok"));
                    await System.Threading.Tasks.Task.Delay(250);
                    // Pops from the Detail of the topmost modal page when that page is a
                    // FlyoutPage, and from MainPage otherwise.
                    await ((Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as Xamarin.Forms.FlyoutPage)?.Detail ?? Xamarin.Forms.Application.Current.MainPage).Navigation.PopAsync();
                });
            }
            finally
            {
                // Runs after both success and failure, so the list notification and HUD removal
                // happen even when the download fails.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged("Templates");
                });
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
                });
                await Task.Delay(250);
            }

            return;
        }


        #region SOUND IMPORT

        public Xamarin.Forms.Command SoundImportCommand { get; set; }

        private async void ExecuteSoundImportCommand()
        {
            // Does nothing without a selection; answering "no" to the replace question leaves the
            // slot untouched.
            if (SelectedTemplate != null)
            {
                if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.soundslotReplaceTitle"), Translation.GetTranslation("dialog.soundslotReplaceQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no")))
                {
                    bool callStoreChangesCommand = false;
                    await System.Threading.Tasks.Task.Delay(100);
                    // The slot is replaced before anything else is asked, so it holds the template
                    // even if the user declines to store the changes. The list holds no template's
                    // samples and states: its full record is loaded first (as its preview does).
                    await SelectedTemplate.Model.Load();
                    await Soundslot.ReplaceWithTemplate(SelectedTemplate.Model);
                    
                    // Only IDecoder projects are asked whether to store the changes. A "no" clears
                    // StoreChangesState, and a "yes" defers the store until after the page has
                    // closed.
                    if (Project is IDecoder)
                    {
                        bool response = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.projectStoreTitle"), Translation.GetTranslation("dialog.projectStoreQuestion"), Translation.GetTranslation("dialog.yes"), Translation.GetTranslation("dialog.no"));
                        await System.Threading.Tasks.Task.Delay(100);
                        if (response)
                        {
                            callStoreChangesCommand = true;
                        }
                        else
                        {
                            (Project as IDecoder).StoreChangesState = false;
                        }
                    }

                    // Set for every confirmed replacement, whatever the answer to the store
                    // question.
                    Project.FileSaveState = false;
                    // Uses the same page lookup as the failure path in LoadProducts.
                    await ((Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as Xamarin.Forms.FlyoutPage)?.Detail ?? Xamarin.Forms.Application.Current.MainPage).Navigation.PopAsync();

                    await System.Threading.Tasks.Task.Delay(100);
                    if (callStoreChangesCommand)
                    {
                        // Started on a separate thread after the page has been popped and a short
                        // pause, so this handler does not wait for the store to finish.
                        new System.Threading.Thread(async () => await (Project as IDecoder).OnStoreChangesCommand()).Start();
                    }

                }
            }
        }

        #endregion

        #region SOUND PLAY
        public Xamarin.Forms.Command SoundPlayCommand { get; set; }

        public void ExecuteSoundPlayCommand()
        {
            // Without a selection the play command does nothing.
            if (SelectedTemplate != null)
            {
                SelectedTemplate.ExecuteSoundPlayCommand();
            }
        }

        #endregion
    }
}
