using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using PriteDor.Enums;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using PriteDor.Views.Create;
using Plugin.SimpleAudioPlayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Create
{
    /// <summary>
    /// Lists the product templates for one decoder model, filtered by search text, sound and
    /// scale; the selected template is opened for editing, saved as a file, written to a
    /// locomotive's decoder, or its sound preview is played.
    /// </summary>
    public class BeginWithTemplateViewModel : BaseViewModel
    {
        private Product[] products = new Product[0];
        private string entryFilter = string.Empty;
        private ProductViewModel selectedItem;
        /// <summary>null: all templates; true: with sound; false: without sound.</summary>
        private bool? filterSound = null;
        /// <summary>Scale code shown; null shows every scale.</summary>
        private string filterScale = null;
        private bool isPlayingPreview = false;
        private ISimpleAudioPlayer player;

        public eDecoderModel DecoderType { get; private set; }

        public ObservableCollection<ProductViewModel> Templates { get; } = new ObservableCollection<ProductViewModel>();

        public BeginWithTemplateViewModel(eDecoderModel decoderType)
        {
            DecoderType = decoderType;
            Title = Translation.GetTranslation("title.createWithTemplate");

            LoadProductsCommand = new Command(async () => await ExecuteLoadProductsCommand());
            ContinueWithoutTemplateCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushAsync(new BeginWithEmptyPage(DecoderType)));
            EditTemplateCommand = new Command(async () => await ExecuteEditTemplateCommand());
            SaveTemplateCommand = new Command(async () => await ExecuteSaveTemplateCommand());
            StoreTemplateCommand = new Command(async () => await ExecuteStoreTemplateCommand());
            PlayPreviewCommand = new Command(async () => await ExecutePlayPreviewCommand());
            SetFilterSoundCommand = new Command(ExecuteSetFilterSoundCommand);
            SetFilterScaleCommand = new Command(ExecuteSetFilterScaleCommand);
        }

        public bool HasTemplates => Templates.Count > 0;

        public bool HasNoTemplates => !HasTemplates;

        public string EntryFilter
        {
            get => entryFilter;
            set
            {
                entryFilter = value ?? string.Empty;
                OnPropertyChanged(nameof(EntryFilter));
                ApplyFilter();
            }
        }

        public ProductViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                StopPreview();
                OnPropertyChanged(nameof(IsPlayPreviewVisible));
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        #region load and filter

        public ICommand LoadProductsCommand { get; private set; }

        private async Task ExecuteLoadProductsCommand()
        {
            App.OnShowHud(this, new ShowHudEventArgs { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.solderaTemplateProcessing") });
            try
            {
                Product[] list = await Product.GetList(new CancellationTokenSource());
                if (list == null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.solderaTemplateNoConnectionTitle"), Translation.GetTranslation("dialog.solderaTemplateNoConnectionMessage"), Translation.GetTranslation("dialog.ok"));
                    });
                    return;
                }

                // Unknown (no decoder model chosen, as the compact start page opens it) lists them all.
                products = DecoderType == eDecoderModel.Unknown ? list : list.Where(p => GetDecoderModel(p) == DecoderType).ToArray();
                Device.BeginInvokeOnMainThread(ApplyFilter);
            }
            finally
            {
                App.OnRemoveHud(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// The decoder model a template is written for, chosen as the template's programming file
        /// chooses it (category, function decoder, generation, sound).
        /// </summary>
        private static eDecoderModel GetDecoderModel(Product product)
        {
            if (product.Category == null)
                return eDecoderModel.Unknown;
            if (product.Category.Id == 3 || ((product.Category.Id == 1 || product.Category.Id == 4) && product.IsFunctionDecoder))
                return eDecoderModel.Soldera56126;
            if (product.Category.Id == 1 || product.Category.Id == 4)
            {
                if ((product.DecoderGeneration ?? string.Empty).ToLower().Equals("xp_51"))
                    return product.IsSound ? eDecoderModel.SolderaXP5_1S : eDecoderModel.SolderaXP5_1;
                return product.IsSound ? eDecoderModel.Soldera4_1S : eDecoderModel.Soldera4_1;
            }
            return eDecoderModel.Unknown;
        }

        /// <summary>
        /// Shows the loaded templates whose number or name holds the search text and that pass the
        /// sound and scale filters.
        /// </summary>
        private void ApplyFilter()
        {
            string text = entryFilter.Trim().ToLower();
            SelectedItem = null;
            Templates.Clear();
            foreach (Product product in products)
            {
                if (filterSound.HasValue && product.IsSound != filterSound.Value)
                    continue;
                if (filterScale != null && product.Scale?.Code != filterScale)
                    continue;
                ProductViewModel item = new ProductViewModel(product);
                if (text.Length > 0 && !item.Number.ToLower().Contains(text) && !item.Name.ToLower().Contains(text))
                    continue;
                Templates.Add(item);
            }
            OnPropertyChanged(nameof(HasTemplates));
            OnPropertyChanged(nameof(HasNoTemplates));
        }

        public ICommand SetFilterSoundCommand { get; private set; }

        private void ExecuteSetFilterSoundCommand()
        {
            // all -> with sound -> without sound -> all
            filterSound = !filterSound.HasValue ? true : (filterSound.Value ? false : null);
            OnPropertyChanged(nameof(FilterSoundText));
            OnPropertyChanged(nameof(FilterSoundIcon));
            ApplyFilter();
        }

        public string FilterSoundText => Translation.GetTranslation(!filterSound.HasValue ? "toolbar.filterSoundAll" : (filterSound.Value ? "toolbar.filterSound" : "toolbar.filterNoSound"), false);

        public ImageSource FilterSoundIcon => ImageSource.FromFile(MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, !filterSound.HasValue ? "library_music" : (filterSound.Value ? "volume_up" : "volume_off")));

        public ICommand SetFilterScaleCommand { get; private set; }

        private void ExecuteSetFilterScaleCommand()
        {
            // Steps through the scales of the loaded templates, then back to all.
            List<string> scales = products.Where(p => p.Scale?.Code != null).Select(p => p.Scale.Code).Distinct().OrderBy(s => s).ToList();
            int index = filterScale == null ? -1 : scales.IndexOf(filterScale);
            filterScale = index + 1 < scales.Count ? scales[index + 1] : null;
            OnPropertyChanged(nameof(FilterScaleText));
            OnPropertyChanged(nameof(FilterScaleIcon));
            ApplyFilter();
        }

        public string FilterScaleText => filterScale ?? Translation.GetTranslation("toolbar.filterScaleAll", false);

        public ImageSource FilterScaleIcon => ImageSource.FromFile(MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, "straighten"));

        #endregion

        #region the selected template

        public ICommand ContinueWithoutTemplateCommand { get; private set; }

        public ICommand EditTemplateCommand { get; private set; }

        private async Task ExecuteEditTemplateCommand()
        {
            ProjectFile project = await GetSelectedProject();
            if (project == null)
                return;

            Page page = Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert ? new MainPage(project) : new MainCompactPage(project);
            Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.Navigation.PushAsync(page));
        }

        public ICommand SaveTemplateCommand { get; private set; }

        private async Task ExecuteSaveTemplateCommand()
        {
            ProjectFile project = await GetSelectedProject();
            if (project != null)
                await project.OnFileSaveCommand();
        }

        public ICommand StoreTemplateCommand { get; private set; }

        private async Task ExecuteStoreTemplateCommand()
        {
            ProjectFile project = await GetSelectedProject();
            if (project != null)
                await project.OnStoreChangesCommand();
        }

        /// <summary>
        /// Loads the whole selected template and builds the project the app works on; null when
        /// nothing is selected or the template gives no programming file.
        /// </summary>
        private async Task<ProjectFile> GetSelectedProject()
        {
            if (SelectedItem == null)
                return null;

            App.OnShowHud(this, new ShowHudEventArgs { HudType = ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.solderaTemplateProcessing") });
            try
            {
                LocomotiveProgrammingFile file = await SelectedItem.Model.ToLocomotiveProgrammingFile();
                return file == null ? null : new ProjectFile(file);
            }
            finally
            {
                App.OnRemoveHud(this, new System.EventArgs());
            }
        }

        public bool IsPlayPreviewVisible => SelectedItem != null && SelectedItem.Model.HasSoundPreview;

        public ICommand PlayPreviewCommand { get; private set; }

        private async Task ExecutePlayPreviewCommand()
        {
            if (isPlayingPreview)
            {
                StopPreview();
                return;
            }
            if (SelectedItem == null)
                return;

            byte[] preview = await SelectedItem.Model.LoadSoundPreview();
            if (preview == null)
                return;

            player = CrossSimpleAudioPlayer.Current;
            player.Load(new System.IO.MemoryStream(preview));
            player.Play();
            isPlayingPreview = true;
            OnPropertyChanged(nameof(PlayPreviewIcon));
        }

        private void StopPreview()
        {
            if (isPlayingPreview)
            {
                player?.Stop();
                isPlayingPreview = false;
                OnPropertyChanged(nameof(PlayPreviewIcon));
            }
        }

        public ImageSource PlayPreviewIcon => ImageSource.FromFile(MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, isPlayingPreview ? "stop" : "play_arrow"));

        protected override void Dispose(bool disposing)
        {
            StopPreview();
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// One template in the list: number, picture, name and the symbols of its properties.
        /// </summary>
        public class ProductViewModel : BaseViewModel
        {
            private Color backgroundColor = Color.Transparent;

            public Product Model { get; private set; }

            public ProductViewModel(Product model)
            {
                Model = model;
            }

            public Color BackgroundColor
            {
                get => backgroundColor;
                set => SetProperty(ref backgroundColor, value);
            }

            public string Number => Model.Number == null ? string.Empty : string.Join(", ", Model.Number);

            public string Name => Model.Name?.Translation ?? string.Empty;

            public ImageSource Graphic => Model.Graphic?.Data == null ? null : ImageSource.FromStream(() => new System.IO.MemoryStream(Model.Graphic.Data));

            public bool HasAdministration => !string.IsNullOrEmpty(Model.Administration?.Icon);
            public ImageSource Administration => HasAdministration ? Symbol(SolderaInformationSymbol.SolderaInformationSymbolCategory.administration, Model.Administration.Icon) : null;

            // Era and electrical system carry no icon name; their symbols are named by id.
            public bool HasEra => Model.Era != null;
            public ImageSource Era => HasEra ? Symbol(SolderaInformationSymbol.SolderaInformationSymbolCategory.era, Model.Era.Id.ToString()) : null;

            public bool HasElectricalSystem => Model.ElectricalSystem != null;
            public ImageSource ElectricalSystem => HasElectricalSystem ? Symbol(SolderaInformationSymbol.SolderaInformationSymbolCategory.feature, Model.ElectricalSystem.Id.ToString()) : null;

            public bool HasSocket => !string.IsNullOrEmpty(Model.Socket?.Icon);
            public ImageSource Socket => HasSocket ? Symbol(SolderaInformationSymbol.SolderaInformationSymbolCategory.socket, Model.Socket.Icon) : null;

            public bool HasSound => Model.IsSound;
            public ImageSource Sound => Symbol(SolderaInformationSymbol.SolderaInformationSymbolCategory.feature, "sound");

            public bool IsXP5_1 => (Model.DecoderGeneration ?? string.Empty).ToLower().Equals("xp_51");

            private static ImageSource Symbol(SolderaInformationSymbol.SolderaInformationSymbolCategory category, string icon) =>
                ImageSource.FromFile(SolderaInformationSymbol.GetSolderaInformationSymbolIconPath(category, icon));
        }
    }
}
