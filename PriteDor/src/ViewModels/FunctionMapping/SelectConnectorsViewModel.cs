/*
 * Shows connectors for selection in groups and reports the selection back. Each group item stands
 * for one physical connector, one logical connector or one sound slot. The owner builds the groups
 * and passes them in. The view model then subscribes to every item and watches its `State` flag.
 * On each toggle it rescans all groups and raises three events, one array of checked values per
 * kind, so listeners always receive the full current selection rather than a delta. Items show a
 * lazily built, translated label that can include a description taken from the decoder.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using static PriteDor.Models.Implementions.ZendalixIntelliDrive;
using PriteDor.Views.FunctionMapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;

namespace PriteDor.ViewModels.FunctionMapping
{
    public class SelectConnectorsViewModel : BaseViewModel
    {
        public object CurrentObject { get; private set; }

        public ObservableCollection<ConnectorGroupViewModel> Connectors { get; } = new ObservableCollection<ConnectorGroupViewModel>();

        /// <summary>
        /// Handlers are attached only to the items present in `groupViewModels` at this moment.
        /// Groups or items added to `Connectors` later are never watched and cannot trigger the
        /// selection events.
        /// </summary>
        public SelectConnectorsViewModel(object currentObject, ConnectorGroupViewModel[] groupViewModels)
        {
            CurrentObject = currentObject;
            foreach (ConnectorGroupViewModel groupViewModel in groupViewModels)
            {
                Connectors.Add(groupViewModel);
                foreach (ConnectorItemViewModel item in groupViewModel)
                {
                    item.PropertyChanged += Item_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Reacts only to the `State` notification raised by `ConnectorItemViewModel.State`. It
        /// builds the selection again from scratch instead of patching it. For example, with
        /// physical A checked, logical B checked and sound slot 3 being switched on, the three
        /// events carry [A], [B] and [slot 3].
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("State"))
            {
                var listPhysical = new System.Collections.Generic.List<BrilaTor.Enums.eConnectorPhysical>();
                var listLogical = new System.Collections.Generic.List<BrilaTor.Enums.eConnectorLogical>();
                var listSoundslot = new System.Collections.Generic.List<ISoundslot>();
                foreach (ConnectorGroupViewModel groupViewModel in Connectors)
                {
                    foreach (ConnectorItemViewModel item in groupViewModel)
                    {
                        // Each item has exactly one of the three values set by its constructor.
                        // The else-if chain therefore sorts every checked item into exactly one
                        // list.
                        if (item.State)
                        {
                            if (item.ConnectorPhysical != null)
                            {
                                listPhysical.Add(item.ConnectorPhysical ?? BrilaTor.Enums.eConnectorPhysical.None);
                            }
                            else if (item.ConnectorLogical != null)
                            {
                                listLogical.Add(item.ConnectorLogical ?? BrilaTor.Enums.eConnectorLogical.None);
                            }
                            else if (item.Soundslot != null)
                            {
                                listSoundslot.Add(item.Soundslot);
                            }
                        }
                    }
                }
                // All three events fire on every toggle, including for kinds whose selection did
                // not change. An empty array means nothing of that kind is checked.
                OnSelectedConnectorsPhysicalChanged(new SelectedConnectorsPhysicalChangedEventArgs(listPhysical.ToArray()));
                OnSelectedConnectorsLogicalChanged(new SelectedConnectorsLogicalChangedEventArgs(listLogical.ToArray()));
                OnSelectedSoundslotsChanged(new SelectedSoundslotsChangedEventArgs(listSoundslot.ToArray()));
            }
        }

        public event EventHandler<SelectedConnectorsPhysicalChangedEventArgs> SelectedConnectorsPhysicalChanged;

        private void OnSelectedConnectorsPhysicalChanged(SelectedConnectorsPhysicalChangedEventArgs e)
        {
            SelectedConnectorsPhysicalChanged?.Invoke(this, e);
        }

        public event EventHandler<SelectedConnectorsLogicalChangedEventArgs> SelectedConnectorsLogicalChanged;

        private void OnSelectedConnectorsLogicalChanged(SelectedConnectorsLogicalChangedEventArgs e)
        {
            SelectedConnectorsLogicalChanged?.Invoke(this, e);
        }

        public event EventHandler<SelectedSoundslotsChangedEventArgs> SelectedSoundslotsChanged;

        private void OnSelectedSoundslotsChanged(SelectedSoundslotsChangedEventArgs e)
        {
            SelectedSoundslotsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// A named group of items that is itself the collection being bound. Each constructor fills
        /// it with items of only one kind, in the order of the possible values.
        /// </summary>
        public class ConnectorGroupViewModel : ObservableCollection<ConnectorItemViewModel>
        {
            public object CurrentObject { get; private set; }
            public String Name { get; } = String.Empty;

            public ConnectorGroupViewModel(object currentObject, String group, BrilaTor.Enums.eConnectorPhysical[] possibleConnectors, BrilaTor.Enums.eConnectorPhysical[] selectedConnectors)
            {
                CurrentObject = currentObject;
                Name = group;
                foreach (BrilaTor.Enums.eConnectorPhysical item in possibleConnectors)
                {
                    // Membership is plain enum equality. A value listed twice in
                    // `possibleConnectors` produces two items, both checked if the value is
                    // selected.
                    Boolean state = Array.IndexOf(selectedConnectors, item) > -1;

                    ConnectorItemViewModel model = new ConnectorItemViewModel(CurrentObject, item, state);
                    this.Add(model);
                }
            }
            public ConnectorGroupViewModel(object currentObject, String group, BrilaTor.Enums.eConnectorLogical[] possibleConnectors, BrilaTor.Enums.eConnectorLogical[] selectedConnectors)
            {
                CurrentObject = currentObject;
                Name = group;
                foreach (BrilaTor.Enums.eConnectorLogical item in possibleConnectors)
                {
                    Boolean state = Array.IndexOf(selectedConnectors, item) > -1;

                    ConnectorItemViewModel model = new ConnectorItemViewModel(CurrentObject, item, state);
                    this.Add(model);
                }
            }

            /// <summary>
            /// Sound slots are matched to the selection by `Id`, not by reference. A selected slot
            /// therefore only needs the same `Id` as a possible one to mark it checked.
            /// </summary>
            public ConnectorGroupViewModel(object currentObject, String group, ISoundslot[] possibleSoundslots, ISoundslot[] selectedSoundslots)
            {
                CurrentObject = currentObject;
                Name = group;
                foreach (ISoundslot item in possibleSoundslots)
                {
                    bool state = false;
                    foreach (ISoundslot selectedSoundslot in selectedSoundslots)
                    {
                        if (selectedSoundslot.Id == item.Id)
                        {
                            state = true;
                            break;
                        }
                    }
                    ConnectorItemViewModel model = new ConnectorItemViewModel(CurrentObject, item, state);
                    this.Add(model);
                }
            }
        }

        public class SelectedConnectorsPhysicalChangedEventArgs : EventArgs
        {
            public BrilaTor.Enums.eConnectorPhysical[] SelectedConnectors { get; private set; }

            public SelectedConnectorsPhysicalChangedEventArgs(BrilaTor.Enums.eConnectorPhysical[] selectedConnectors)
            {
                SelectedConnectors = selectedConnectors;
            }
        }

        public class SelectedConnectorsLogicalChangedEventArgs : EventArgs
        {
            public BrilaTor.Enums.eConnectorLogical[] SelectedConnectors { get; private set; }

            public SelectedConnectorsLogicalChangedEventArgs(BrilaTor.Enums.eConnectorLogical[] selectedConnectors)
            {
                SelectedConnectors = selectedConnectors;
            }
        }

        public class SelectedSoundslotsChangedEventArgs : EventArgs
        {
            public ISoundslot[] SelectedSoundslots { get; private set; }

            public SelectedSoundslotsChangedEventArgs(ISoundslot[] selectedSoundslots)
            {
                SelectedSoundslots = selectedSoundslots;
            }
        }

        /// <summary>
        /// One selectable entry. Only one of `ConnectorPhysical`, `ConnectorLogical` and
        /// `Soundslot` is ever set, and which one is set decides both the label and the event list
        /// the item lands in.
        /// </summary>
        public class ConnectorItemViewModel : BaseViewModel
        {
            public BrilaTor.Enums.eConnectorPhysical? ConnectorPhysical { get; }
            public BrilaTor.Enums.eConnectorLogical? ConnectorLogical { get; }
            public ISoundslot Soundslot { get; }

            public object CurrentObject { get; private set; }

            /// <summary>
            /// Caches the label built by `Name`. It stays at `String.Empty` until a label is
            /// produced.
            /// </summary>
            private String name = String.Empty;

            public ConnectorItemViewModel(object currentObject, BrilaTor.Enums.eConnectorPhysical connector, bool state)
            {
                CurrentObject = currentObject;
                ConnectorPhysical = connector;
                this.state = state;
            }

            public ConnectorItemViewModel(object currentObject, BrilaTor.Enums.eConnectorLogical connector, bool state)
            {
                CurrentObject = currentObject;
                ConnectorLogical = connector;
                this.state = state;
            }

            public ConnectorItemViewModel(object currentObject, ISoundslot soundslot, bool state)
            {
                CurrentObject = currentObject;
                Soundslot = soundslot;
                this.state = state;
            }

            public String Name
            {
                get
                {
                    // The label is built on first read and reused afterwards. If the build yields
                    // an empty result, it is tried again on the next read.
                    if (name == string.Empty)
                    {
                        if (ConnectorPhysical != null)
                        {
                            name = Translation.GetTranslation("eConnectorName." + ConnectorPhysical.ToString());

                            // Only for a complex-mapping object is the decoder searched for the
                            // connector with the same name. Its description is appended after a
                            // colon if it is not empty. The search stops at the first match either
                            // way.
                            if (CurrentObject is ZendalixIntelliDriveFunctionComplexMapping)
                            {
                                foreach (IConnector connector in (CurrentObject as ZendalixIntelliDriveFunctionComplexMapping).Decoder.GetConnectors())
                                {
                                    if (connector.Name == ConnectorPhysical)
                                    {
                                        if(String.IsNullOrEmpty(connector.Description))
                                        {
                                            break;
                                        }
                                        name = name + ": " + connector.Description;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (ConnectorLogical != null)
                        {
                            name = Translation.GetTranslation("eConnectorName." + ConnectorLogical.ToString());

                            if (CurrentObject is ZendalixIntelliDriveFunctionComplexMapping)
                            {
                                foreach (IConnector connector in (CurrentObject as ZendalixIntelliDriveFunctionComplexMapping).Decoder.GetConnectors())
                                {
                                    if (connector.Name == ConnectorLogical)
                                    {
                                        if (String.IsNullOrEmpty(connector.Description))
                                        {
                                            break;
                                        }
                                        name = name + ": " + connector.Description;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (Soundslot != null)
                        {
                            // For example, `Id` 5 with name "Horn" gives "5: Horn", and an empty
                            // name gives just "5".
                            name = String.Format("{0}{1}", Soundslot.Id, Soundslot.Name.Equals(String.Empty) ? String.Empty : ": " + Soundslot.Name);
                        }
                    }
                    return name;
                }
            }

            private bool state;

            public bool State
            {
                get => state;
                set
                {
                    // The equality guard keeps the parent from rescanning and raising events when
                    // the value is set to what it already is.
                    if (value != State)
                    {
                        SetProperty(ref state, value);
                    }
                }
            }
        }
    }
}
