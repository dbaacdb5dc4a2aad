using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Models;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.Models
{
    /// <summary>
    /// Bindable model for one pressable side-menu entry; every setter raises PropertyChanged so
    /// bound views refresh, and computed properties are re-announced when their inputs change.
    /// </summary>
    public class LeftMenuItem : ILeftMenuItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Represents an event handler for the task of a left menu item.
        /// </summary>
        /// <returns>The content page associated with the menu item.</returns>
        public delegate ContentPage LeftMenuItemTask();

        private ImageSource icon = null;
        private bool isExpert = false;
        private LeftMenuItemTask task = null;
        private bool isActive = false;
        public Type destination = null;
        public object[] parameters = null;
        private bool informationIsShown = false;
        private string search = null;

        public LeftMenuItem()
        {
            // Created once per item, so each item's information button always routes to its own
            // text.
            this.InformationButtonClicked = new Command(this.OnInformationButtonClicked);
        }

        public bool IsMenuItem
        {
            get
            {
                // Always true, which lets a shared template tell entries apart from separators.
                return true;
            }
        }
        private string main = string.Empty;
        /// <summary>
        /// Gets or sets a value that is used to display a main menu item that can not be pressed.
        /// </summary>
        public string Main
        {
            get
            {
                return this.main;
            }

            set
            {
                this.SetProperty(ref this.main, value);
            }
        }
        private string title = string.Empty;
        /// <summary>
        /// Gets or sets a value that represents this menu item's title.
        /// If a translation key is specified, the translated title is used instead.
        /// </summary>
        public string Title
        {
            get
            {
                // A non-empty translation key overrides any title set directly; the stored title
                // is only used when the key is null or empty.
                if (!string.IsNullOrEmpty(this.TranslationKey))
                {
                    // For example, key "settings" looks up "menu.settings".
                    return Translation.GetTranslation(string.Format("menu.{0}", this.TranslationKey));
                }
                else
                {
                    return this.title;
                }
            }

            set
            {
                this.SetProperty(ref this.title, value);
            }
        }
        /// <summary>
        /// Gets or sets a value that represents an icon for this menu item.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return this.icon;
            }

            set
            {
                this.SetProperty(ref this.icon, value);
            }
        }
        /// <summary>
        /// Gets or sets a value to indicate that this menu item is only available for experts.
        /// </summary>
        public bool IsExpert
        {
            get
            {
                return this.isExpert;
            }

            set
            {
                this.SetProperty(ref this.isExpert, value);
                // Title is re-announced here even though its getter does not read IsExpert.
                this.OnPropertyChanged("Title");
            }
        }
        /// <summary>
        /// Gets an icon for this expert menu item.
        /// </summary>
        public ImageSource ExpertIcon
        {
            get
            {
                if (this.IsActive)
                {
                    // Same icon in both branches; only the colour follows the active state, to
                    // match the active background.
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "lock_open", eIconColor.white);
                }
                else
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "lock_open", eIconColor.grey);
                }
            }
        }
        /// <summary>
        /// Gets a value to indicate whether a chevron should be shown for this item.
        /// </summary>
        public bool IsChevronShown
        {
            get
            {
                // True only on an iOS phone; on Android this is always false.
                return Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS && Xamarin.Forms.Device.Idiom == TargetIdiom.Phone;
            }
        }
        /// <summary>
        /// Gets or sets a value that represents the task that should be performed when this menu item has been pressed.
        /// This must be used as LeftMenuItem.LeftMenuItemTask.
        /// </summary>
        public LeftMenuItemTask Task
        {
            get
            {
                return this.task;
            }

            set
            {
                this.SetProperty(ref this.task, value);
            }
        }
        public Type Destination
        {
            get
            {
                return destination;
            }

            set
            {
                SetProperty(ref this.destination, value);
            }
        }
        public object[] Parameters
        {
            get
            {
                return parameters;
            }

            set
            {
                SetProperty(ref this.parameters, value);
            }
        }
        /// <summary>
        /// Gets or sets a value to indicate that this menu item is active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }

            set
            {
                // Guard keeps the dependent notifications from firing when the value is unchanged.
                if (this.isActive != value)
                {
                    this.SetProperty(ref this.isActive, value);
                    // The colours and info icon are computed from IsActive, so bindings must be
                    // told to re-read them.
                    this.OnPropertyChanged("Title");
                    this.OnPropertyChanged("TextColor");
                    this.OnPropertyChanged("BackgroundColor");
                    this.OnPropertyChanged("InformationIcon");
                }
            }
        }
        /// <summary>
        /// Gets the text color for this menu item, depending on whether it is active.
        /// </summary>
        public Color TextColor
        {
            get
            {
                return this.IsActive ? (Color)Xamarin.Forms.Application.Current.Resources["BackgroundPrimary"] : (Color)Xamarin.Forms.Application.Current.Resources["LabelActive"];
            }
        }
        /// <summary>
        /// Gets the background color for this menu item, depending on whether it is active.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return this.IsActive ? (Color)Xamarin.Forms.Application.Current.Resources["LabelInactive"] : (Color)Xamarin.Forms.Application.Current.Resources["BackgroundPrimary"];
            }
        }
        public string Search
        {
            get
            {
                // Computed once and cached; later changes to Destination do not refresh it.
                if (search == null)
                {
                    if (this.Destination != null)
                    {
                        // Substring(29) drops the first 29 characters of the type's full name, so
                        // the full name must be longer than 29 characters or this throws.
                        search = Translation.GetTranslation("search." + this.Destination.ToString().Substring(29));
                    }
                    else
                    {
                        // Cached as empty so the lookup is not retried when there is no
                        // destination.
                        this.search = "";
                    }
                }
                return this.search;
            }
        }
        private string information = string.Empty;
        /// <summary>
        /// Gets or sets a value that represents some arbitrary information.
        /// This is used in connection with the translation key. If a translation key is specified and a translation is available, that will be used.
        /// </summary>
        public string Information
        {
            get
            {
                // Like Title, a non-empty key replaces the stored text with the "info.{key}"
                // translation.
                if (!string.IsNullOrEmpty(this.TranslationKey))
                {
                    return Translation.GetTranslation(string.Format("info.{0}", this.TranslationKey));
                }
                else
                {
                    return this.information;
                }
            }

            set
            {
                this.SetProperty(ref this.information, value);
                // HasInformation depends on this text when no key is set.
                this.OnPropertyChanged("HasInformation");
            }
        }
        /// <summary>
        /// Gets a value representing a command that is called when the user has clicked on the information button.
        /// </summary>
        public ICommand InformationButtonClicked
        {
            get;
            private set;
        }
        private void OnInformationButtonClicked()
        {
            // Flag blocks a second pop-up from being queued while one is pending; it is cleared
            // right after the event is raised, inside the main-thread callback.
            if (!this.informationIsShown)
            {
                this.informationIsShown = true;
                Device.BeginInvokeOnMainThread(() =>
                {
                    BrilaTor.Models.App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Default, Message = this.Information });
                    this.informationIsShown = false;
                });
            }
        }

        /// <summary>
        /// Gets a value to indicate that there is actually some information available.
        /// </summary>
        public bool HasInformation
        {
            get
            {
                // With a key, availability depends only on a translation existing, not on the
                // stored text.
                if (!string.IsNullOrEmpty(this.TranslationKey))
                {
                    return Translation.HasTranslation(string.Format("info.{0}", this.TranslationKey));
                }
                else if (string.IsNullOrEmpty(this.Information))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        private string translationKey = string.Empty;
        /// <summary>
        /// Gets or sets a value to indicate that translated strings are used for menu item title and information.
        /// </summary>
        public string TranslationKey
        {
            get
            {
                return this.translationKey;
            }

            set
            {
                this.SetProperty(ref this.translationKey, value);
                // Notifications are deferred to the main thread so bound views are updated there
                // even if the key is set from another thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.OnPropertyChanged("Title");
                    this.OnPropertyChanged("HasInformation");
                    this.OnPropertyChanged("Information");
                });
            }
        }
        /// <summary>
        /// Gets an icon for this information menu item.
        /// </summary>
        public ImageSource InformationIcon
        {
            get
            {
                if (this.IsActive)
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "info", eIconColor.white);
                }
                else
                {
                    return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "info", eIconColor.grey);
                }
            }
        }
        #region INotifyPropertyChanged
        /// <summary>
        /// Returns false and raises nothing when the value is equal under the default comparer;
        /// onChanged runs before the notification.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);

            return true;
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copied to a local so a handler removed between the check and the call cannot cause a
            // null invocation.
            var changed = PropertyChanged;
            if (changed == null)
            {
                return;
            }

            changed.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
