/*
 * Drives a compact page for one model object: it takes the page title from the object, exposes
 * visibility flags for the buttons the object supports, and opens the matching pages. Visibility
 * depends on which model interfaces the object implements and on their Has/Can flags, read on each
 * access. Most commands show a loading hud, build the next page (several on a background task),
 * and push it onto the main page's navigation. iOS phones get a MasterIosPage instead of a
 * MasterPage, and the throttle, function key and sound pages open modally on Android.
 * PropertyChanged handlers added in the constructor keep the title in step with the object's name.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Threading.Tasks;
using BrilaTor;
using Xamarin.Forms;
using BrilaTor.Translation;
using PriteDor.Models.Implementions;
using BrilaTor.Models;
using PriteDor.ViewModels;
using PriteDor.Views;
using PriteDor.Views.Common;
using Xamarin.Essentials;
using BrilaTor.EventArgs;
using Application = Xamarin.Forms.Application;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Views.CV;
using MasterPage = PriteDor.Views.MasterPage;

namespace PriteDor.ViewModels
{
    /// <summary>
    /// Compact Page Viewmodel
    /// </summary>
    public class MainCompactViewModel : BaseViewModel
    {
        /// <summary>
        /// View current model
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// CompactViewModel constructor
        /// </summary>
        /// <param name="currentObject">current object to show in this page</param>
        public MainCompactViewModel(object currentObject)
        {
            CurrentObject = currentObject;

            // IProjectInformation is tested first, so an object implementing both interfaces takes
            // its title from ProjectName. Any other object leaves the stored title empty.
            if (CurrentObject is IProjectInformation)
            {
                Title = (CurrentObject as IProjectInformation).ProjectName;

                (CurrentObject as IProjectInformation).PropertyChanged += delegate (object sender, PropertyChangedEventArgs e)
                {
                    // The handler is an anonymous delegate with no stored reference, so it cannot
                    // be detached later. The new title is assigned on whatever thread raised the
                    // event.
                    if (e.PropertyName.Equals("ProjectName"))
                    {
                        Title = (CurrentObject as IProjectInformation).ProjectName;
                    }
                };
            }
            else if (CurrentObject is ICommandStation)
            {
                Title = (CurrentObject as ICommandStation).Name;

                (CurrentObject as ICommandStation).PropertyChanged += delegate (object sender, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName.Equals("Name"))
                    {
                        // Unlike the project branch, a command station rename is marshalled to the
                        // main thread before Title is assigned.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Title = (CurrentObject as ICommandStation).Name;
                        });
                    }
                };
            }

            BasicConfigurationCommand = new Xamarin.Forms.Command(OnBasicConfigurationCommand);
            ThrottleCommand = new Xamarin.Forms.Command(OnThrottleCommand);
            FunctionKeysCommand = new Xamarin.Forms.Command(OnFunctionKeysCommand);
            EditSoundCommand = new Xamarin.Forms.Command(OnEditSoundCommand);
            PrintCommand = new Xamarin.Forms.Command(OnPrintCommand);
        }


        /// <summary>
        /// Submit current basic configuration
        /// </summary>
        public ICommand BasicConfigurationCommand { get; private set; }

        /// <summary>
        /// ControlPage "Basic Configuration" Button Comand
        /// </summary>
        public async void OnBasicConfigurationCommand()
        {
            // Sequence: post the activity hud and wait 100 ms so it can appear, build the page on
            // a background task, post the push, wait 100 ms, then post the hud removal. The push
            // is not awaited, so the removal is timed by the delay rather than by navigation
            // finishing.
            Device.BeginInvokeOnMainThread(() =>
            {
                App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs() { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.loading", false) });
            });

            await Task.Delay(100);

            Page page = null;

            await Task.Run(() =>
            {
                // The page is constructed off the main thread. The captured local is read only
                // after the awaited task has completed.
                page = new BasicConfigurationPage(this.CurrentObject);
            });

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Always a non-modal push, unlike the throttle, function key and sound commands,
                // which go modal on Android.
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
            });

            await Task.Delay(100);

            Device.BeginInvokeOnMainThread(() =>
            {
                App.OnRemoveHud(this, new EventArgs());
            });
        }

        /// <summary>
        /// Is Throttle Button in compact mode for currentObject visible
        /// </summary>
        public bool IsButtonThrottleVisible
        {
            get
            {
                // True for decoders and command stations, the two cases that OnThrottleCommand
                // distinguishes.
                return CurrentObject is BaseDecoder || CurrentObject is ICommandStation;
            }
        }

        /// <summary>
        /// Show Throttle
        /// </summary>
        public ICommand ThrottleCommand { get; private set; }

        /// <summary>
        /// ControlPage "Throttle" Button Comand
        /// </summary>
        private void OnThrottleCommand()
        {
            Page page = null;
            // For a decoder, the throttle runs through a new DrateViaProgrammer wrapper around the
            // car's command station, with UseManagedCars turned off. The car itself is handed over
            // through App.TemporaryCar. Any other object is passed unchanged in plain throttle
            // mode.
            if (CurrentObject is BaseDecoder)
            {
                (App.Current as App).TemporaryCar = (CurrentObject as BaseDecoder).Decoder.Car;

                var tmpCommandStation = new PriteDor.Models.Implementions.DrateViaProgrammer((CurrentObject as BaseDecoder).Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer);
                tmpCommandStation.UseManagedCars = false;

                // iOS phones get MasterIosPage; every other platform and idiom, including iOS
                // tablets, gets MasterPage.
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(tmpCommandStation, "throttle_compact", null));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(tmpCommandStation, "throttle_compact", null));
                }
            }
            else
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "throttle", null));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "throttle", null));
                }
            }

            // The page is built synchronously on the calling thread, and only the push is posted
            // to the main thread; this command shows no hud.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(page);
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                }
            });
        }

        /// <summary>
        /// Is Information Button in compact mode for currentObject visible
        /// </summary>
        public bool IsButtonInformationVisible
        {
            get
            {
                // Checks run in order and the first match returns true. Example: an IDecoderDetail
                // whose HasDecoderDetail is false is not rejected; it falls through to the later
                // checks and is visible if it also implements IErrorLog. IProjectInformation,
                // IProtocolConfiguration, IDirectCurrent and IErrorLog count by type alone, while
                // the others also need their Has flag.
                if (this.CurrentObject is IDecoderDetail && (this.CurrentObject as IDecoderDetail).HasDecoderDetail)
                {
                    return true;
                }
                else if (this.CurrentObject is IProjectInformation)
                {
                    return true;
                }
                else
                {
                    if (CurrentObject is PriteDor.Interfaces.Project.Protocol.IRailcom && (this.CurrentObject as PriteDor.Interfaces.Project.Protocol.IRailcom).HasRailcom)
                    {
                        return true;
                    }

                    if (CurrentObject is PriteDor.Interfaces.Project.Protocol.IMfx && (this.CurrentObject as PriteDor.Interfaces.Project.Protocol.IMfx).HasMfx)
                    {
                        return true;
                    }

                    if (this.CurrentObject is IProtocolConfiguration)
                    {
                        return true;
                    }

                    if (CurrentObject is PriteDor.Interfaces.Project.Protocol.IDirectCurrent)
                    {
                        return true;
                    }

                    if (this.CurrentObject is IErrorLog)
                    {
                        return true;
                    }

                    if (this.CurrentObject is PriteDor.Interfaces.CommandStation.IWiFiConfiguration && (this.CurrentObject as PriteDor.Interfaces.CommandStation.IWiFiConfiguration).HasWiFiConfiguration)
                    {
                        return true;
                    }

                    if (this.CurrentObject is IPowerManagement && (this.CurrentObject as IPowerManagement).HasPowerManagement)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Is FunctionKeys Button in compact mode for currentObject visible
        /// </summary>
        public bool IsButtonFunctionKeysVisible
        {
            get
            {
                // Objects without the interface are hidden; otherwise the object's own
                // CanToggleFunctionKey decides.
                if (!(this.CurrentObject is PriteDor.Interfaces.Project.IFunctionKeys))
                {
                    return false;
                }

                return (this.CurrentObject as PriteDor.Interfaces.Project.IFunctionKeys).CanToggleFunctionKey;
            }
        }

        /// <summary>
        /// Show Functionkeys
        /// </summary>
        public ICommand FunctionKeysCommand { get; private set; }

        /// <summary>
        /// ControlPage "Function Keys" Button Comand
        /// </summary>
        public async void OnFunctionKeysCommand()
        {
            // Follows the same hud, delay and background-construction pattern as
            // OnBasicConfigurationCommand, but no hud removal follows in this method.
            Device.BeginInvokeOnMainThread(() =>
            {
                App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs() { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.loading", false) });
            });

            await Task.Delay(100);

            Page page = null;

            await Task.Run(() =>
            {
                // The mode string differs per command: function_compact here, sound in
                // OnEditSoundCommand, and throttle or throttle_compact in OnThrottleCommand.
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "function_compact", null));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "function_compact", null));
                }
            });

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Android opens the page modally; other platforms push it onto the navigation
                // stack.
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(page);
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                }
            });
        }

        /// <summary>
        /// Show Edit Sound
        /// </summary>
        public ICommand EditSoundCommand { get; private set; }

        /// <summary>
        /// ControlPage "Sound" Button Comand
        /// </summary>
        public async void OnEditSoundCommand()
        {
            // Matches OnFunctionKeysCommand step for step, apart from the sound mode string.
            Device.BeginInvokeOnMainThread(() =>
            {
                App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs() { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.loading", false) });
            });

            await Task.Delay(100);

            Page page = null;

            await Task.Run(() =>
            {
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    page = new MasterIosPage(new MasterViewModel(this.CurrentObject, "sound", null));
                }
                else
                {
                    page = new MasterPage(new MasterViewModel(this.CurrentObject, "sound", null));
                }
            });

            Device.BeginInvokeOnMainThread(async () =>
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(page);
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                }
            });
        }


        /// <summary>
        /// Is Mappings Button in compact mode for currentObject visible
        /// </summary>
        public bool IsButtonMappingsVisible
        {
            get
            {
                // Objects without IFunctionMappings are hidden; otherwise HasFunctionMapping
                // decides.
                if (!(this.CurrentObject is IFunctionMappings))
                {
                    return false;
                }

                return (this.CurrentObject as IFunctionMappings).HasFunctionMapping;
            }
        }

        /// <summary>
        /// Is Edit Sound Button in compact mode for currentObject visible
        /// </summary>
        public bool IsButtonSoundVisible
        {
            get
            {
                // Objects without ISounds are hidden; otherwise HasSound decides, which gates
                // EditSoundCommand in the view.
                if (!(this.CurrentObject is ISounds))
                {
                    return false;
                }

                return (this.CurrentObject as ISounds).HasSound;
            }
        }

        /// <summary>
        /// Is Print Button in compact mode for currentObject visible
        /// </summary>
        public bool IsButtonPrintVisible
        {
            get
            {
                if (!(this.CurrentObject is IPrint))
                {
                    return false;
                }

                // Visible if either output is available. OnPrintCommand prefers the web view when
                // both are.
                return (this.CurrentObject as IPrint).HasPrintAsPdf || (this.CurrentObject as IPrint).HasPrintAsWebView;
            }
        }

        /// <summary>
        /// Print command
        /// </summary>
        public ICommand PrintCommand { get; private set; }

        /// <summary>
        /// ControlPage "Print" Button Comand
        /// </summary>
        private async void OnPrintCommand()
        {
            // Raised directly on the calling thread, unlike the other commands, which post the hud
            // to the main thread.
            App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs() { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity, Message = Translation.GetTranslation("process.loading", false) });

            await Task.Delay(100);

            if (this.CurrentObject is IPrint)
            {
                Page page = null;
                // Web view output wins over PDF when both flags are set. Each document is built on
                // a background task and yields a page only when its getter returns non-null.
                if ((this.CurrentObject as IPrint).HasPrintAsWebView)
                {
                    await Task.Run(() =>
                    {
                        var print = ((IPrint)this.CurrentObject).GetPrintWebview();
                        if (print != null)
                        {
                            page = new WebViewPrintPage(print);
                        }
                    });
                }
                else if ((this.CurrentObject as IPrint).HasPrintAsPdf)
                {
                    await Task.Run(() =>
                    {
                        var print = ((IPrint)this.CurrentObject).GetPrintPdf();
                        if (print != null)
                        {
                            page = new PdfPrintPage(print);
                        }
                    });
                }

                // A null page covers both a null document and an object with neither flag set. In
                // that case the hud is removed and, after a 100 ms pause, an alert with the
                // translated not-implemented title is shown.
                if (page != null)
                {
                    // The page is pushed from the method's own continuation rather than posted
                    // through BeginInvokeOnMainThread.
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                }
                else
                {
                    App.OnRemoveHud(this, new EventArgs());

                    await Task.Delay(100);

                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.functionNotImplementedTitle", false), String.Empty, Translation.GetTranslation("dialog.ok", false));
                }
            }
        }
    }
}
