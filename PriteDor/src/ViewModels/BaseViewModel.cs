/*
 * Base for page view models that implements property-change notification and derives layout state
 * from the running App. Construction subscribes to the App's PropertyChanged, picks an initial
 * content margin and creates the information command. Dispose removes that subscription, and
 * setting IsLoaded to false calls Dispose. Title, HasTitle, StackLayoutOrientation, IsSmallLayout
 * and IsWideLayout are computed on each read rather than stored, so setters that affect them raise
 * those names explicitly. SetProperty stores a value and posts its notification to the main
 * thread, while OnPropertyChanged raises one at once on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Models;
using BrilaTor.Translation;
using PriteDor.Models.Implementions;
using PriteDor.Views.Common;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriteDor.ViewModels
{
    /// <summary>
    /// BaseViewModel for other Page ViewModels
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Protected so derived view models can read or set the raw flag without the side effects
        /// of the IsLoaded setter.
        /// </summary>
        protected bool isLoaded;
        bool isBusy;
        string title = string.Empty;
        Thickness mainMargin = new Thickness(0);

        /// <summary>
        /// BaseViewModel constructor
        /// </summary>
        public BaseViewModel()
        {
            ((App)App.Current).PropertyChanged += App_PropertyChanged;

            // Computed before any binding reads it, so MainMargin starts as one of the App's two
            // margins rather than the zero thickness of the field.
            SetMainMargin();

            // The command's string parameter becomes the message of a default-style hud.
            InformationButtonClicked = new Command<string>(OnInformationButtonClicked);
        }

        /// <summary>
        /// DispliceProperties Changed
        /// relevant to the layout of the app
        /// </summary>
        private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two App margin properties matter here; a change to either re-raises the
            // three layout properties so bindings re-read them from the App. MainMargin itself is
            // not recomputed here; it is refreshed only in the constructor and when IsLoaded
            // becomes true.
            switch (e.PropertyName)
            {
                case "MainStackLayoutWithoutLeftMenuMargin":
                case "MainStackLayoutWithLeftMenuMargin":
                    OnPropertyChanged("StackLayoutOrientation");
                    OnPropertyChanged("IsSmallLayout");
                    OnPropertyChanged("IsWideLayout");
                    break;
            }
        }

        /// <summary>
        /// Title on Page
        /// </summary>
        public virtual string Title
        {
            get
            {
                // Precedence: busy and not loaded gives the loading text; not loaded but idle
                // gives the loading text on Android and the back text elsewhere; only once loaded
                // is the stored title returned. Example: IsBusy false and IsLoaded false on iOS
                // yields the toolbar.back translation even if a title was set.
                if (IsBusy && !IsLoaded)
                {
                    return Translation.GetTranslation("toolbar.load", false);
                }
                else if (!IsLoaded)
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        return Translation.GetTranslation("toolbar.load", false);
                    }
                    else
                    {
                        return Translation.GetTranslation("toolbar.back", false);
                    }
                }
                else
                {
                    return title;
                }
            }

            set
            {
                // SetProperty only posts the Title notification to the main thread, but HasTitle
                // is raised at once, so listeners can see HasTitle change before Title does.
                SetProperty(ref title, value);

                OnPropertyChanged("HasTitle");
            }
        }

        /// <summary>
        /// Has title on page or not
        /// </summary>
        public bool HasTitle
        {
            get
            {
                // Reads the computed Title, so before loading this reflects the translated
                // placeholder rather than the stored title.
                return !string.IsNullOrEmpty(Title);
            }
        }

        /// <summary>
        /// Is the page completed loaded or not
        /// </summary>
        public virtual bool IsLoaded
        {
            get
            {
                return isLoaded;
            }

            set
            {
                // SetProperty returns false for an unchanged value, but the rest of this setter
                // still runs, so assigning true again re-applies the margin and re-raises the
                // layout notifications.
                SetProperty(ref isLoaded, value);

                if (value == true)
                {
                    // Along with the constructor, this is the only point where the margin is
                    // matched to the current navigation stack.
                    SetMainMargin();

                    OnPropertyChanged("StackLayoutOrientation");
                    OnPropertyChanged("IsSmallLayout");
                    OnPropertyChanged("IsWideLayout");
                }

                // remove hud
                if (value == true)
                {
                    // The hud is removed only when the page is not busy; a busy page keeps its
                    // hud. The removal is posted to the main thread.
                    if (!IsBusy)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            App.OnRemoveHud(this, new EventArgs());
                        });

                        Task.Delay(100);
                    }
                }
                else
                {
                    // Setting false unsubscribes from the App's PropertyChanged through Dispose,
                    // after which App margin changes no longer reach this view model.
                    Dispose();
                }

                // Title depends on IsLoaded, so it is re-raised on every assignment, whether true
                // or false.
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Is the page busy or not
        /// used to display a loading screen
        /// </summary>
        public virtual bool IsBusy
        {
            get
            {
                return isBusy;
            }

            set
            {
                // Unlike SetProperty, this assigns and notifies even when the value is unchanged,
                // and it notifies synchronously on the calling thread. IsNotBusy and Title both
                // derive from this flag.
                isBusy = value;

                OnPropertyChanged("IsBusy");
                OnPropertyChanged("IsNotBusy");
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Is the page not busy
        /// </summary>
        public bool IsNotBusy
        {
            get
            {
                return !isBusy;
            }
        }

        /// <summary>
        /// Margin on the content
        /// </summary>
        public Thickness MainMargin
        {
            get
            {
                return mainMargin;
            }

            set
            {
                SetProperty(ref mainMargin, value);
            }
        }

        /// <summary>
        /// Margin on the content
        /// </summary>
        private void SetMainMargin()
        {
            bool doesFound = false;

            try
            {
                // The top of the MainPage navigation stack decides the margin: only a
                // MasterDetailPage whose menu is presented selects the with-left-menu margin. Any
                // exception, such as indexing an empty stack at Count - 1 = -1, is swallowed and
                // leads to the fallback below.
                if (Xamarin.Forms.Application.Current.MainPage != null && Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count - 1] is MasterDetailPage masterDetailPage2 && masterDetailPage2.IsPresented == true)
                {
                    MainMargin = ((App)App.Current).MainStackLayoutWithLeftMenuMargin;

                    doesFound = true;
                }
            }
            catch (Exception)
            {
            }

            // Reached for a null MainPage, another page type on top, a hidden menu, or a swallowed
            // exception.
            if (doesFound == false)
            {
                MainMargin = ((App)App.Current).MainStackLayoutWithoutLeftMenuMargin;
            }
        }

        /// <summary>
        /// Returns the Stackorientation for the BindableStackLayout
        /// </summary>
        public virtual StackOrientation StackLayoutOrientation
        {
            get
            {
                try
                {
                    // Uses the same top-of-stack test as SetMainMargin, evaluated afresh on each
                    // read. The orientation can therefore shift without notice until one of the
                    // layout names is raised.
                    if (Xamarin.Forms.Application.Current.MainPage != null && Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count - 1] is MasterDetailPage masterDetailPage2 && masterDetailPage2.IsPresented == true)
                    {
                        return ((App)App.Current).StackLayoutOrientationWithLeftMenu;
                    }
                }
                catch (Exception)
                {
                }

                return ((App)App.Current).StackLayoutOrientationWithoutLeftMenu;
            }
        }

        /// <summary>
        /// Small layout
        /// </summary>
        public bool IsSmallLayout
        {
            get
            {
                // StackOrientation has only Vertical and Horizontal, so exactly one of
                // IsSmallLayout and IsWideLayout is true at any time.
                return StackLayoutOrientation == StackOrientation.Vertical;
            }
        }

        /// <summary>
        /// Wide layout
        /// </summary>
        public bool IsWideLayout
        {
            get
            {
                return StackLayoutOrientation == StackOrientation.Horizontal;
            }
        }

        /// <summary>
        /// Set property
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="backingStore">Object</param>
        /// <param name="value">Value</param>
        /// <param name="propertyName">Property name</param>
        /// <param name="onChanged">on changed method</param>
        /// <returns>True if changed, otherwhise false</returns>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName]string propertyName = "", Action onChanged = null)
        {
            // Uses default equality, which is reference equality for reference types that do not
            // override Equals. A value equal to the current one returns false, with no callback
            // and no notification.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            // onChanged runs synchronously before the notification. The notification is only
            // posted to the main thread and fires later.
            onChanged?.Invoke();

            Device.BeginInvokeOnMainThread(() =>
            {
                OnPropertyChanged(propertyName);
            });

            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify if PropertyChanged
        /// </summary>
        /// <param name="propertyName">Property name to notify about</param>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // handler list, even if a handler unsubscribes in between.
            var changed = PropertyChanged;
            if (changed == null)
            {
                return;
            }

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ICommand InformationButtonClicked { get; private set; }

        /// <summary>
        /// Show Popup
        /// </summary>
        /// <param name="text">Text</param>
        private void OnInformationButtonClicked(string text)
        {
           // The command parameter is shown as is, with no translation applied.
           App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs() { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Default, Message = text });
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Removes only the App subscription made in the constructor; the disposing flag is not
        /// consulted. Derived classes can override this to release more.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ((App)App.Current).PropertyChanged -= App_PropertyChanged;
        }
    }
}
