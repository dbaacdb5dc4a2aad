/*
 * Lists function keys as checkable items and reports which ones are selected, in multi-select or
 * single-select mode. The constructor only stores the possible and the preselected keys. The items
 * are built, or rebuilt, each time `IsLoaded` becomes true. Item toggles arrive through a
 * dedicated `StatePublic` notification. Changes the view model makes itself through `SetState` do
 * not raise that notification, which keeps single-select enforcement from re-entering the handler.
 */
using System;
using System.Collections.ObjectModel;
using PriteDor.Interfaces.Project;

namespace PriteDor.ViewModels.FunctionMapping
{
    public class SelectFunctionKeysViewModel : BaseViewModel
    {
        public ObservableCollection<FunctionKeyItemViewModel> FunctionKeys { get; } = new ObservableCollection<FunctionKeyItemViewModel>();

        private IFunctionKey[] possibleFunctionKeys;
        private IFunctionKey[] selectedFunctionKeys;

        public SelectFunctionKeysViewModel(String title, IFunctionKey[] possibleFunctionKeys, IFunctionKey[] selectedFunctionKeys, bool isMultiSelect = true)
        {
            Title = title;
            this.possibleFunctionKeys = possibleFunctionKeys;
            this.selectedFunctionKeys = selectedFunctionKeys;
            this.isMultiSelect = isMultiSelect;
        }

        private bool isMultiSelect = true;

        public bool IsMultiSelect
        {
            get => isMultiSelect;
            set => SetProperty(ref isMultiSelect, value);
        }

        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                base.IsLoaded = value;
                if (value)
                {
                    // Every load discards the old items and rebuilds them from the stored arrays.
                    // The initial check marks therefore come from the constructor's selection each
                    // time, not from earlier toggles.
                    FunctionKeys.Clear();
                    foreach (IFunctionKey functionKey in possibleFunctionKeys)
                    {
                        bool state = false;
                        foreach (IFunctionKey selectedFunctionKey in selectedFunctionKeys)
                        {
                            // Keys are matched by `Number`, not by reference.
                            if (selectedFunctionKey.Number == functionKey.Number)
                            {
                                state = true;
                                break;
                            }
                        }
                        FunctionKeyItemViewModel model = new FunctionKeyItemViewModel(functionKey, state);
                        model.PropertyChanged += Item_PropertyChanged;
                        FunctionKeys.Add(model);
                    }
                }
            }
        }

        private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // `StatePublic` is raised only by the `State` setter. This is the path bindings and
            // other external callers use, as opposed to `SetState`.
            if (e.PropertyName.Equals("StatePublic"))
            {
                // In multi-select mode every toggle publishes the full array of checked keys,
                // which may be empty.
                if (IsMultiSelect)
                {
                    var list = new System.Collections.Generic.List<IFunctionKey>();
                    foreach (FunctionKeyItemViewModel item in FunctionKeys)
                    {
                        if (item.State)
                        {
                            list.Add(item.FunctionKey);
                        }
                    }
                    OnSelectedFunctionKeysChanged(new SelectedFunctionKeysChangedEventArgs(list.ToArray()));
                }
                else
                {
                    // In single-select mode the sender cannot be unchecked by the user. It is
                    // switched straight back on, and no event is raised because the selection did
                    // not change.
                    if (!(sender as FunctionKeyItemViewModel).State)
                    {
                        (sender as FunctionKeyItemViewModel).SetState(true);
                    }
                    else
                    {
                        // Unchecks every other checked item without raising `StatePublic`, and
                        // raises the event once with only the sender.
                        foreach (FunctionKeyItemViewModel item in FunctionKeys)
                        {
                            if (item.State)
                            {
                                if (item == sender)
                                {
                                    OnSelectedFunctionKeysChanged(new SelectedFunctionKeysChangedEventArgs(new IFunctionKey[] { item.FunctionKey }));
                                }
                                else
                                {
                                    item.SetState(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        public event EventHandler<SelectedFunctionKeysChangedEventArgs> SelectedFunctionKeysChanged;

        private void OnSelectedFunctionKeysChanged(SelectedFunctionKeysChangedEventArgs e)
        {
            SelectedFunctionKeysChanged?.Invoke(this, e);
        }
        public class SelectedFunctionKeysChangedEventArgs : EventArgs
        {
            public IFunctionKey[] SelectedFunctionKeys { get; private set; }

            public SelectedFunctionKeysChangedEventArgs(IFunctionKey[] selectedFunctionKeys)
            {
                SelectedFunctionKeys = selectedFunctionKeys;
            }
        }

        public class FunctionKeyItemViewModel : BaseViewModel
        {
            public IFunctionKey FunctionKey { get; }


            private bool state;

            public FunctionKeyItemViewModel(IFunctionKey functionKey, bool state)
            {
                FunctionKey = functionKey;
                this.state = state;
                isLoaded = true;

                // For example, number 3 with name "Light" gives "F3: Light", and an empty name
                // gives "F3".
                Title = String.Format("F{0}{1}", FunctionKey.Number, FunctionKey.Name.Equals(String.Empty) ? String.Empty : ": " + FunctionKey.Name);
            }

            /// <summary>
            /// Changes the state with only the ordinary property notification, which the parent
            /// ignores. It is used for corrections made by the parent itself.
            /// </summary>
            public void SetState(bool value)
            {
                if (value != State)
                {
                    SetProperty(ref state, value);
                }
            }

            /// <summary>
            /// Also raises `StatePublic` on a real change, which is the signal the parent handles.
            /// </summary>
            public bool State
            {
                get => state;
                set
                {
                    if (value != State)
                    {
                        SetProperty(ref state, value);
                        OnPropertyChanged("StatePublic");
                    }
                }
            }
        }
    }
}
