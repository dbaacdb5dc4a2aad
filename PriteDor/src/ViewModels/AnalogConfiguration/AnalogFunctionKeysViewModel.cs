/*
 * Presents the function keys of an IFunctionKeys object that can be enabled at direct current as a
 * bindable list of per-key view models, each showing and toggling that setting. IsLoaded true
 * rebuilds the list from CurrentObject.GetFunctionKeys(), keeping only keys whose
 * CanEnabledAtDirectCurrent is true, and IsLoaded false empties it. The reset command runs each
 * listed key's factory reset of the direct-current setting and re-raises IsEnabled so bound
 * switches refresh.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.AnalogConfiguration
{
    public class AnalogFunctionKeysViewModel : BaseViewModel
    {
        public IFunctionKeys CurrentObject { get; private set; }

        /// <summary>
        /// Filled and emptied only by the IsLoaded setter; while it is empty the reset command has
        /// nothing to reset.
        /// </summary>
        public ObservableCollection<FunctionKeyViewModel> FunctionKeys { get; } = new ObservableCollection<FunctionKeyViewModel>();


        public AnalogFunctionKeysViewModel(IFunctionKeys currentObject)
        {
            this.CurrentObject = currentObject;

            this.Title = Translation.GetTranslation("title.analogFunctionKeys");

            this.ResetButtonClicked = new Command(this.OnResetButtonClicked);
        }

        public ICommand ResetButtonClicked { get; private set; }

        public void OnResetButtonClicked()
        {
            for (int i = 0; i < this.FunctionKeys.Count; i++)
            {
                this.FunctionKeys[i].OnResetButtonClicked();
            }
        }

        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                // Clearing first keeps a repeated true assignment from duplicating entries.
                if (value == true)
                {
                    this.FunctionKeys.Clear();

                    IFunctionKey[] functionKeys = this.CurrentObject.GetFunctionKeys();

                    for (int i = 0; i < functionKeys.Length; i++)
                    {
                        if (functionKeys[i].CanEnabledAtDirectCurrent)
                        {
                            this.FunctionKeys.Add(new FunctionKeyViewModel(functionKeys[i]));
                        }
                    }
                }
                else
                {
                    this.FunctionKeys.Clear();
                }

                OnPropertyChanged(nameof(this.FunctionKeys));

                base.IsLoaded = value;
            }
        }

        public class FunctionKeyViewModel : BaseViewModel
        {
            public IFunctionKey FunctionKey { get; private set; }

            public FunctionKeyViewModel(IFunctionKey functionKey)
            {
                this.FunctionKey = functionKey;

                // Set first so that the IsEnabled setter writes through to the function key rather
                // than only raising a notification.
                this.IsLoaded = true;
                // The title is "F" followed by the key number, e.g. number 3 gives "F3"; the key's
                // Name is shown through Description instead.
                this.Title = $"F{this.FunctionKey.Number}";

                OnPropertyChanged(nameof(Description));
                OnPropertyChanged(nameof(IsEnabled));
            }

            public void OnResetButtonClicked()
            {
                this.FunctionKey.EnabledAtDirectCurrentFactoryReset();
                OnPropertyChanged(nameof(IsEnabled));
            }

            public string Description
            {
                get => this.FunctionKey.Name;
            }

            public bool IsEnabled
            {
                get => this.FunctionKey.EnabledAtDirectCurrent;
                set
                {
                    // While not loaded the value is discarded, but the notification below still
                    // fires, so the binding re-reads the key's actual setting.
                    if (this.IsLoaded)
                    {
                        this.FunctionKey.EnabledAtDirectCurrent = value;
                    }

                    OnPropertyChanged(nameof(IsEnabled));
                }
            }

            public ConfigurationVariableViewModel IsEnabledCv
            {
                // A new ConfigurationVariableViewModel wrapping the key's CV is built on every
                // read.
                get => new ConfigurationVariableViewModel(this.FunctionKey.EnabledAtDirectCurrentCv);
            }
        }
    }
}
