/*
 * Presents the connectors of an IConnectors object that can be enabled at direct current as a
 * bindable list of per-connector view models, each showing and toggling that setting. The list is
 * rebuilt from CurrentObject.GetConnectors() each time IsLoaded is set true and emptied when it is
 * set false, so it holds entries only while loaded. The reset command walks the current list and
 * has each connector factory-reset its direct-current setting, then re-raises IsEnabled so bound
 * switches show the reset value.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.AnalogConfiguration
{
    public class AnalogConnectorsViewModel : BaseViewModel
    {
        public IConnectors CurrentObject { get; private set; }

        /// <summary>
        /// Filled and emptied only by the IsLoaded setter, so before IsLoaded is first set true it
        /// is empty and the reset command does nothing.
        /// </summary>
        public ObservableCollection<ConnectorViewModel> Connectors { get; } = new ObservableCollection<ConnectorViewModel>();


        public AnalogConnectorsViewModel(IConnectors currentObject)
        {
            this.CurrentObject = currentObject;

            this.Title = Translation.GetTranslation("title.analogConnectors");

            this.ResetButtonClicked = new Command(this.OnResetButtonClicked);
        }

        public ICommand ResetButtonClicked { get; private set; }

        public void OnResetButtonClicked()
        {
            for (int i = 0; i < this.Connectors.Count; i++)
            {
                this.Connectors[i].OnResetButtonClicked();
            }
        }

        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                // Clearing first keeps a repeated true assignment from adding duplicate entries;
                // connectors whose CanEnabledAtDirectCurrent is false get no entry at all.
                if (value == true)
                {
                    this.Connectors.Clear();

                    IConnector[] connectors = this.CurrentObject.GetConnectors();

                    for (int i = 0; i < connectors.Length; i++)
                    {
                        if (connectors[i].CanEnabledAtDirectCurrent)
                        {
                            this.Connectors.Add(new ConnectorViewModel(connectors[i]));
                        }
                    }
                }
                else
                {
                    this.Connectors.Clear();
                }

                OnPropertyChanged(nameof(this.Connectors));

                base.IsLoaded = value;
            }
        }

        public class ConnectorViewModel : BaseViewModel
        {
            public IConnector Connector { get; private set; }

            public ConnectorViewModel(IConnector connector)
            {
                this.Connector = connector;

                // IsLoaded is set before anything else so that the IsEnabled setter writes through
                // to the connector from the start.
                this.IsLoaded = true;
                // The name alone is used when the description is null or empty; a description of
                // up to 10 characters is shown whole, and a longer one is cut to 8 characters plus
                // " (...)". For example, name "K1" with description "Left turnout lamp" (17
                // characters) gives "K1: Left tur (...)".
                this.Title = string.IsNullOrEmpty(connector.Description) ? connector.NameString : $"{connector.NameString}: {(connector.Description.Length > 10 ? connector.Description.Substring(0, 8) + " (...)" : connector.Description)}";

                OnPropertyChanged(nameof(Description));
                OnPropertyChanged(nameof(IsEnabled));
            }

            public void OnResetButtonClicked()
            {
                this.Connector.EnabledAtDirectCurrentFactoryReset();
                OnPropertyChanged(nameof(IsEnabled));
            }

            public string Description
            {
                get => this.Connector.Description;
            }

            public bool IsEnabled
            {
                get => this.Connector.EnabledAtDirectCurrent;
                set
                {
                    // While not loaded the value is dropped, but the notification below still
                    // fires, so the binding re-reads and shows the connector's actual value.
                    if (this.IsLoaded)
                    {
                        this.Connector.EnabledAtDirectCurrent = value;
                    }

                    OnPropertyChanged(nameof(IsEnabled));
                }
            }

            public ConfigurationVariableViewModel IsEnabledCv
            {
                // A new ConfigurationVariableViewModel wrapping the connector's CV is built on
                // every read.
                get => new ConfigurationVariableViewModel(this.Connector.EnabledAtDirectCurrentCv);
            }
        }
    }
}
